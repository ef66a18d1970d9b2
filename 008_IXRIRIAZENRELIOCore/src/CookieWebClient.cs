/*
 * WebClient subclass that gives the same CookieContainer to every HTTP request it creates, so
 * cookies carry over between calls.
 */
using System;
using System.Net;

namespace IXRIRIA.ZENRELIO.Core
{
    public class CookieWebClient : WebClient
    {
        public CookieContainer CookieContainer { get; set; }

        public CookieWebClient()
        {
        }

        public CookieWebClient(CookieContainer cookieContainer)
        {
            CookieContainer = cookieContainer;
        }

        protected override WebRequest GetWebRequest(Uri address)
        {
            var request = base.GetWebRequest(address) as HttpWebRequest;
            // A request that is not HTTP is created again by a second base call and returned
            // without a cookie container.
            if (request == null)
                return base.GetWebRequest(address);

            request.CookieContainer = CookieContainer;

            return request;
        }
    }
}
