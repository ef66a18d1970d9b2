/*
 * Carries a user code, which starts as an empty string rather than null.
 */
namespace iCANVAS.Module.WebService
{
    public class AuthInfo
    {
        public string UserCode
        {
            get { return mUserCode; }
            set { mUserCode = value; }
        }
        private string mUserCode = "";
    }
}
