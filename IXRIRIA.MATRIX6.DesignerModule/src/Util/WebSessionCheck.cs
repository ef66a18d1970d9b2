/*
 * Keeps the user's web portal session alive for the designer. The start call first does an SSO
 * login with a fresh token and stores that token in the shared MatrixProperty. It then schedules
 * repeated posts to the portal's updateSession page without waiting for them. A separate variant
 * posts the same check and blocks until it completes or five seconds pass. Every request goes
 * through the connection from MatrixProperty.GetConnection, and failures are only logged.
 */
using System;
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using System.Threading;

namespace IXRIRIA.MATRIX6.DesignerModule.Util
{
    public class WebSessionCheck
    {
        MatrixProperty Property;

        public WebSessionCheck(MatrixProperty property)
        {
            this.Property = property;
        }

        /// <summary>
        /// 웹 세션 유지 체크
        /// Start i-MATRIX Designer시 작동
        /// 웹 페이지 호출후 주기적으로 세션 유지 URL을 호출
        /// </summary>
        public void TimerPostSessionCheck(int interval)
        {
            // The login is requested before the timer is set up, so the repeated posts follow a
            // fresh login. The interval is passed to Global.TimerFuntionCall unchanged.
            try
            {
                //Matrixcore Re-Login 작업
                PostMatrixCoreLogin();

                //updateSession 호출로 웹세션 유지
                Global.TimerFuntionCall(() => PostSessionCheck(), interval, false);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        /// <summary>
        /// Matrixcore 로그인 세션 유지 작업(로그아웃후 접속시 로그인 불가 방지)
        /// </summary>
        public void PostMatrixCoreLogin()
        {
            try
            {
                DataSourceBase m_DataSource = Property.GetConnection("");

                //토큰을 받을 때는 DesignerModule의 기본 정보를 사용
                string newToken = Common.Util.GetSSOToken(Property.BaseURL, Property.UserCode, "");
                // The new token replaces Property.Token, so other users of the same MatrixProperty
                // see it as well.
                Property.Token = newToken;

                string url = string.Format("{0}/portal/sso/sso_url_login.jsp?token={1}&targetPage=/portal/initUrl.jsp", Property.BaseURL, Property.Token);

                // The post starts without waiting and with no state object, so its outcome is
                // never checked here.
                m_DataSource.BeginPost(url, "", enRequestType.UserDefined, null, "application/x-www-form-urlencoded", null);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        public void PostSessionCheck()
        {
            try
            {
                DataSourceBase m_DataSource = Property.GetConnection("");

                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.INFORMATION, "PostSessionCheck Start");
       
                string url = string.Format("{0}/portal/updateSession.jsp", Property.BaseURL);

                m_DataSource.BeginPost(url, "", enRequestType.UserDefined, this, "application/x-www-form-urlencoded", null);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        public void PostSessionSyncCheck()
        {
            try
            {
                DataSourceBase m_DataSource = Property.GetConnection("");

                AutoResetEvent evt = new AutoResetEvent(false);

                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.INFORMATION, "PostSessionSyncCheck Start");

                string targetURL = string.Format("{0}/portal/updateSession.jsp", Property.BaseURL);
                // The value returned for the target URL is itself used as the address of the post.
                string updateSessionCheck = Common.Util.GetSSOToken(Property.BaseURL, Property.UserCode, targetURL);

                // The handler is subscribed before BeginPost so that a completion arriving at once
                // still signals the event.
                m_DataSource.ExecuteCompleted += (s, e) =>
                {
                    evt.Set();
                };

                m_DataSource.BeginPost(updateSessionCheck, "", enRequestType.UserDefined, this, "application/x-www-form-urlencoded", null);

                // Blocks the calling thread for up to 5000 ms. A timeout is treated the same as a
                // completion.
                evt.WaitOne(5000);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }
    }
}
