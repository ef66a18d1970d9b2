/*
 * Performs a command-line single sign-on. Login reads the server address and user from the
 * arguments, opens the core connection, logs in without a password, and then pumps the Windows
 * message loop until the login sequence ends. The sequence runs in the OnExecuteComplete handler,
 * which stores each reply's table in the shared BaseGlobal and requests the next look-up. IsEnd
 * stops both the wait loop and the handler. IsLogin is set only after the last reply and is what
 * Login returns.
 */
using System;
using System.Data;
using IxriRia.Meta.Base;
using MatrixCoreLib;
using IxriRia.Meta.Const;
using IxriRia.Meta.Util;


namespace IxriRia.Meta.Biz
{
    public class SSO
    {
        BaseGlobal FGlobal;
        ReturnPacket FPacketConnectionInfo;
        ReturnPacket FPacketDBList;
        ReturnPacket FPacketMetaLinkInfo;
        ReturnPacket FUserRoll;
        ReturnPacket FServerOptions;
        string FUserName;
        DataTable FConnectionList;
        DataTable FDBMSList;

        public DataTable ConnectionList
        {
            get { return this.FConnectionList; }
        }

        public DataTable DBMSList
        {
            get { return this.FDBMSList; }
            set { this.FDBMSList = value; }
        }
        bool IsEnd;
        bool IsLogin;
        BizObject FBiz;

        /// <summary>
        /// The handler is attached here, so this object must exist before Login is called for any
        /// reply to be seen.
        /// </summary>
        public SSO(BaseGlobal global)
        {
            FGlobal = global;
            FGlobal.CoreConnection.OnExecuteComplete += CoreConnection_OnExecuteComplete;
        }

        /// <summary>
        /// The login's completion, then the replies to the look-ups it starts one after the other: meta
        /// links (the connections' SIDs are mapped through them), connections, DBMS list, the user's roles
        /// and the server options, whose reply ends the login. A failed step ends it unsuccessfully.
        /// </summary>
        private void CoreConnection_OnExecuteComplete(enRequestType code, object tag, int wParam, object lParam)
        {
            // Replies that arrive after the sequence has ended, successfully or not, are ignored.
            if (IsEnd)
                return;
            if (code == enRequestType.reqLogin)
            {
                if (wParam != 0) { IsEnd = true; return; }
                stUserInfo userInfo = FGlobal.UserInfo;
                userInfo.User.code = FUserName;
                FGlobal.UserInfo = userInfo;
                // FBiz is created here, before any look-up, because every later branch uses it to
                // build its request.
                FBiz = BizFactory.GetBizObject(FGlobal);
                Request(FPacketMetaLinkInfo = FBiz.getMetaLinkInfo(FGlobal, false));
            }
            else if (Received(FPacketMetaLinkInfo, code, tag, wParam, lParam))
            {
                FGlobal.MetaLinkTable = FPacketMetaLinkInfo.ReturnDataTable;
                Request(FPacketConnectionInfo = FBiz.GetConnectionInfo(FGlobal));
            }
            else if (Received(FPacketConnectionInfo, code, tag, wParam, lParam))
            {
                FConnectionList = FPacketConnectionInfo.ReturnDataTable;
                FGlobal.ConnectionList = FConnectionList;
                Request(FPacketDBList = FBiz.GetDBMSList(FGlobal));
            }
            else if (Received(FPacketDBList, code, tag, wParam, lParam))
            {
                FDBMSList = FPacketDBList.ReturnDataTable;
                FGlobal.DBMSList = FDBMSList;
                Request(FUserRoll = FBiz.getUserRoll(FGlobal));
            }
            else if (Received(FUserRoll, code, tag, wParam, lParam))
            {
                FGlobal.setUserRole(FUserRoll.ReturnDataTable);
                Request(FServerOptions = FBiz.getServerOptions(FGlobal));
            }
            else if (Received(FServerOptions, code, tag, wParam, lParam))
            {
                FGlobal.setServerOptions(FServerOptions.ReturnDataTable);
                IsLogin = true;
                IsEnd = true;
            }
        }

        /// <summary>
        /// Receives the packet a look-up returned, which the caller also stores in a field so
        /// Received can match the later reply to it. An error message that is already present ends
        /// the login, which releases the wait loop with IsLogin false.
        /// </summary>
        private void Request(ReturnPacket packet)
        {
            if (!string.IsNullOrEmpty(packet.ErrorMessage))
                IsEnd = true;
        }

        /// <summary>Whether the reply is the one the packet waits for; a failed reply ends the login.</summary>
        private bool Received(ReturnPacket packet, enRequestType code, object tag, int wParam, object lParam)
        {
            // A null packet has not been requested yet, and a packet with a ReturnDataTable has
            // already been answered, so neither claims the reply. This is what lets the handler's
            // else-if chain move from one step to the next.
            if (packet == null || packet.ReturnDataTable != null)
                return false;
            BizReturnType type = BizFactory.GetReturnPacket(code, tag, wParam, lParam, packet, FGlobal);
            if (type == BizReturnType.ReviceNG)
                IsEnd = true;
            return type == BizReturnType.ReciveOK;
        }
        /// <summary>
        /// Returns false without connecting when args is empty or when -s or -u is missing.
        /// Otherwise it returns whether the whole look-up sequence finished.
        /// </summary>
        public Boolean Login(string[] args)
        {
            if (args.Length >= 1)
            {
                /* argument(s) exist */
                String vs_Url = "";
                String vs_UserID = "";
                String vs_LicneseKey = "";
                String vs_CompanyName = "";

                for (int i = 0; i < args.Length; i++)
                {
                    // Options are read as pairs, so a flag in the last position has no value and
                    // is skipped, and unknown flags are ignored. For example, -s host -u user01
                    // sets the URL to host and the user to user01.
                    if (i + 1 >= args.Length)
                        continue;

                    switch (Convert.ToString(args[i]))
                    {
                        case "-s":
                            vs_Url = args[i + 1];
                            break;
                        case "-u":
                            vs_UserID = args[i + 1];
                            this.FUserName = vs_UserID;
                            break;
                        case "-l":
                            vs_LicneseKey = args[i + 1];
                            break;

                        case "-c":
                            vs_CompanyName = args[i + 1];
                            break;
                    }
                }


                this.FGlobal.ServiceURL = vs_Url;

                // License fields are set only when -l is given. The license name is the -u user
                // name, and the company comes from -c, or is empty if -c is absent.
                if (!String.IsNullOrEmpty(vs_LicneseKey))
                {
                    this.FGlobal.Company = vs_CompanyName;
                    this.FGlobal.LicenseName = this.FUserName;
                    this.FGlobal.LicenseKey = vs_LicneseKey;
                }

                if (String.IsNullOrEmpty(vs_Url) || String.IsNullOrEmpty(vs_UserID)) /* option이 없는 경우 - 바로로그인*/
                    return IsLogin;


                this.FGlobal.CoreConnection.DisplayAlert = false;
                this.FGlobal.CoreConnection.LogWrite(FGlobal.AppModuleType, "Try Connect:" + vs_Url, enMessageType.Information);
                Int32 vi_Ret = this.FGlobal.CoreConnection.Open(vs_Url);
                // Whether Open succeeded is judged from the connection's last error after waiting
                // for the response.
                FGlobal.CoreConnection.WaitForResponse();
                if (FGlobal.CoreConnection.GetLastError().ErrorCode != enErrorCode.enNOERROR)
                {
                    /* Login Fail */
                    FGlobal.CoreConnection.LogWrite(FGlobal.AppModuleType, "Login Fail:"+ FGlobal.CoreConnection.GetLastError().ErrorMessage, enMessageType.Information);
                    MsgBox.Error("Login fail(SSO)", FGlobal.CoreConnection.GetLastError().ErrorMessage);
                    return false;
                }

                // Logs in with an empty password and SHA-256 encoding. A negative result, or a
                // last error afterwards, ends with a message box and false.
                vi_Ret = this.FGlobal.CoreConnection.Login(vs_UserID, "", this.FGlobal.AppModuleType, enEncodeType.tepSHA256, null, true);
                if (vi_Ret < 0)
                {
                    /* Login Fail */
                    MsgBox.Error("Login fail(SSO)", FGlobal.CoreConnection.GetLastError().ErrorMessage);
                    return false;
                }

                if (this.FGlobal.CoreConnection.GetLastError().ErrorCode != enErrorCode.enNOERROR)
                {

                    /* Login Fail */
                    MsgBox.Error("Login fail(SSO)", FGlobal.CoreConnection.GetLastError().ErrorMessage);
                    return false;
                }
                else
                {
                    // Blocks here while processing window messages so the OnExecuteComplete
                    // replies can arrive. The loop ends only when a handler step sets IsEnd.
                    while (!IsEnd)
                        System.Windows.Forms.Application.DoEvents();
                }    
            }

            return IsLogin;
        }

        BaseGlobal Global
        {
            get { return this.FGlobal; }
        }
    }
}
