using System;
using System.Net;

namespace IXRIRIA.ZENRELIO.Core.Data
{
    /// <summary>
    /// CookieWebClient 클래스
    ///     * 쿠키 확인용 webclient
    /// </summary>
    public class CookieWebClient : WebClient
    {
        /// <summary>
        /// 쿠키 컨테이너
        /// </summary>
        public CookieContainer CookieContainer { get; set; }

        /// <summary>
        /// cookiewebclient 생성자
        /// </summary>
        public CookieWebClient()
            : base()
        { }

        /// <summary>
        /// cookiewebclient 생성자
        /// </summary>
        /// <param name="cookieContainer"></param>
        public CookieWebClient(CookieContainer cookieContainer)
            : base()
        {
            CookieContainer = cookieContainer;
        }

        /// <summary>
        /// GetWebRequest 함수
        ///     * 쿠키 컨테이너에 key '.IXRIRIACOOKIE'에 해당하는 member 가 있는지 확인하기 위해 쿠키 컨테이너를 저장한다.
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        protected override WebRequest GetWebRequest(Uri address)
        {
            // Non-HTTP addresses give no HttpWebRequest; those fall back to a plain request with
            // no cookies.
            HttpWebRequest request = base.GetWebRequest(address) as HttpWebRequest;

            if (request == null)
                return base.GetWebRequest(address);
            
            // A shared container keeps cookies across requests; when it is null, cookies are not
            // kept.
            request.CookieContainer = CookieContainer;
           
            return request;
        }
    }
}
