/*
 * Asks a remote agent which report-level permissions the current user has, and applies the answer
 * either to the controls on the document's sheets or to the main window's buttons and menus.
 * Execute collects every sheet control that carries an authorization code and posts them with the
 * tag "CONTROL"; the reply sets each control's HasAuthorization. ExecuteMainButtons posts a fixed
 * list of button codes with the tag "MAIN", and the reply is turned into a key-to-bool dictionary
 * raised through OnMainButtonauthorityReadComplete. Successful replies are handled on the
 * control's Dispatcher thread. MainButtonAuthorityEventArgs wraps that dictionary in named
 * properties that fall back to a default when a key is absent.
 */
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Util;
using MCV.Common;
using MCV.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Controls;
using System.Xml;

namespace MCV.UI
{
    /// <summary>
    /// Deriving from UserControl gives the class a Dispatcher, which both completion handlers use
    /// to run reply processing on the thread that owns this control.
    /// </summary>
    public class AuthorizationClient : UserControl
    {
        DataSourceBase mConnection = null;
        Document mDocument = null;

        /// <summary>
        /// 문서의 Document 정보
        /// </summary>
        public Document Document
        {
            get { return mDocument; }
            set { mDocument = value; }
        }

        /// <summary>
        /// 해당 문서에서 권한연동하는 대상 목록
        /// </summary>
        List<IAuthorityCodeSupport> mAuthorityControls = null;


        /// <summary>
        /// 버튼 권한연동 완료시 메인에서 처리
        /// </summary>
        public event EventHandler<MainButtonAuthorityEventArgs> OnMainButtonauthorityReadComplete;

        /// <summary>
        /// 생성자
        /// </summary>
        /// <param name="doc"></param>
        public AuthorizationClient(Document doc)
        {
            // The document is stored as given; a null doc makes Execute and ExecuteMainButtons
            // throw inside their try blocks, where the error is only logged.
            this.mDocument = doc;
        }

        /// <summary>
        /// 소멸자
        /// </summary>
        ~AuthorizationClient()
        {
            // Runs on the finalizer thread and only drops references; nothing here is released
            // explicitly.
            mDocument = null;
            mConnection = null;
            mAuthorityControls = null;
        }

        /// <summary>
        /// 각 시트의 컨트롤 권한 체크
        /// </summary>
        public void Execute()
        {
            // Every failure inside, including a null document or setting, is caught and logged, so
            // callers never see an exception and get no signal that nothing was applied.
            try
            {
                // With no report code nothing is gathered or sent, so each control keeps whatever
                // HasAuthorization value it already had.
                if (string.IsNullOrEmpty(mDocument.Setting.ReportCode))
                    return;
                // 경로 구분자가 포함되면 권한연동 하지 않음
                if (mDocument.Setting.ReportCode.IndexOf(@"\") >= 0)
                    return;

                // A new connection is created for each call, and the handler is attached before
                // BeginPost so the completion cannot arrive unobserved.
                DataSourceBase mConnection = new DataSourceBase();
                mConnection.ExecuteCompleted += (s, e) =>
                    {
                        // Any status other than errNone is logged and the reply body is not read
                        // at all.
                        if (e.Status.Code != IXRIRIA.ZENRELIO.Core.enErrorCode.errNone)
                        {
                            MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ERROR, "AuthorizationClient.Error : " + e.Status.ErrorMessage);
                            // Controls gathered below already had HasAuthorization reset to false,
                            // so a failed request leaves all of them without authorization.
                            mAuthorityControls = null;
                        }
                        else
                            this.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    // e.Tag carries the string passed as the tag argument of
                                    // BeginPost, which is how one handler shape tells control
                                    // replies from main-button replies.
                                    if ("CONTROL".Equals(e.Tag))
                                    {
                                        updateAuthorization(e.ResponseData);
                                        // The list is dropped after use; the next Execute builds a
                                        // fresh one, so only controls present at request time are
                                        // updated.
                                        mAuthorityControls = null;
                                    }
                                    else if ("MAIN".Equals(e.Tag))
                                    {
                                        NotifyMainAuthorityInfo(e.ResponseData); //상위메뉴
                                    }
                                }));
                    };

                // Gathering also sets HasAuthorization to false on each collected control, before
                // the request is sent.
                mAuthorityControls = getAuthorizationControlList();

                // If no control has a code, no request is made and the handler is never called.
                if (mAuthorityControls.Count > 0)
                {
                    // Codes are joined with commas in sheet-then-control order; codes A1, B2, A1
                    // give "A1,B2,A1", and repeated codes are kept.
                    string codeList = "";
                    foreach (IAuthorityCodeSupport item in mAuthorityControls)
                    {
                        if (!string.IsNullOrEmpty(codeList))
                            codeList += ",";

                        codeList += item.AuthorizationCode;
                    }

                    string strRTxml;
                    #region 문자열로 합치기
                    // UID and sqlparam are URL-encoded; sqlparam carries "BUTTON;" plus the code
                    // list, so codes A1 and B2 become BUTTON;A1,B2 before encoding.
                    strRTxml = "UID=" + System.Web.HttpUtility.UrlEncode(Common.Utility.getEncrypt(mDocument.Setting.UserCode))
                                + "&SID=#A53" 
                                + "&object=" + "R0"
                                + "&ojcode=" + mDocument.Setting.ReportCode
                                + "&rtntype=7"
                                + "&sqlparam=" + System.Web.HttpUtility.UrlEncode("BUTTON;" + codeList);
                    #endregion
                    // The tag "CONTROL" routes the reply to updateAuthorization, and the content
                    // type matches the form-style body built above.
                    mConnection.BeginPost(mDocument.Setting.getAgentURL(), strRTxml, enRequestType.XML, "CONTROL", "application/x-www-form-urlencoded", null);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        /// <summary>
        /// Posts the main-button codes for the report and raises OnMainButtonauthorityReadComplete
        /// with the result; for a report code containing a backslash it raises the event at once
        /// with a built-in dictionary instead.
        /// </summary>
        public void ExecuteMainButtons()
        {
            try
            {
                // An empty report code returns before any event, so subscribers receive nothing at
                // all for this call.
                if (string.IsNullOrEmpty(mDocument.Setting.ReportCode))
                    return;
                // 경로 구분자가 포함되면 기본 권한으로 처리
                if (mDocument.Setting.ReportCode.IndexOf(@"\") >= 0)
                {
                    // This fixed dictionary is raised synchronously on the caller's thread,
                    // without any network request.
                    Dictionary<string, bool> mAuthorityList = new Dictionary<string, bool>();
                    mAuthorityList.Add("PV_REFRESH", true);           //새로고침
                    // Save As is the only entry turned off in the defaults.
                    mAuthorityList.Add("PV_SAVEAS", false);           //다른이름으로 저장
                    mAuthorityList.Add("PV_EXPORT", true);            //내보내기
                    mAuthorityList.Add("PV_PRINT", true);             //보기메뉴-인쇄...
                    mAuthorityList.Add("PV_PROP", true);              //보기메뉴-속성...
                    mAuthorityList.Add("PV_MHeading", true);          //메뉴:머리글
                    mAuthorityList.Add("PV_MSheetTab", true);         //메뉴:시트탭
                    mAuthorityList.Add("PV_MFormulas", true);         //메뉴:수식
                    mAuthorityList.Add("PV_MFreezePanes", true);      //메뉴:틀고정
                    mAuthorityList.Add("PV_MStatBar", true);          //메뉴:상태표시줄
                    // PV_EDIT is not added here, so the Edit property of the event args reads its
                    // own default of false.
                    mAuthorityList.Add("PV_MAppMenu", true);          //메뉴:응용프로그램메뉴

                    if (OnMainButtonauthorityReadComplete != null)
                    {
                        OnMainButtonauthorityReadComplete(this, new MainButtonAuthorityEventArgs(mAuthorityList));
                    }
                    return;
                }

                // This request uses its own connection, separate from any one created by Execute.
                DataSourceBase mConnection = new DataSourceBase();
                mConnection.ExecuteCompleted += (s, e) =>
                {
                    if (e.Status.Code != IXRIRIA.ZENRELIO.Core.enErrorCode.errNone)
                    {
                        MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ERROR, "AuthorizationClient.Error : " + e.Status.ErrorMessage);
                        mAuthorityControls = null;
                    }
                    else
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            // Only a successful reply reaches NotifyMainAuthorityInfo; on error
                            // the event is not raised.
                            NotifyMainAuthorityInfo(e.ResponseData); //상위메뉴
                        }));
                };

                // Twelve codes are requested; PV_EDIT appears here but not in the backslash
                // defaults above.
                string codeList = "PV_REFRESH,PV_SAVEAS,PV_EXPORT,PV_PRINT,PV_PROP,PV_MHeading,PV_MSheetTab,PV_MFormulas,PV_MFreezePanes,PV_MStatBar,PV_MAppMenu,PV_EDIT";

                string strRTxml;

                #region 문자열로 합치기
                // Compared with the control request, this body adds module and default; default
                // encodes "PV_SAVEAS:none;", and NotifyMainAuthorityInfo maps a value of none for
                // PV_SAVEAS to false.
                strRTxml = "UID=" + System.Web.HttpUtility.UrlEncode(Common.Utility.getEncrypt(mDocument.Setting.UserCode))
                            + "&SID=#A53" 
                            + "&object=" + "R0"
                            + "&ojcode=" + mDocument.Setting.ReportCode
                            + "&rtntype=7"
                            + "&module=" + "D0"        //DESIGNER모드에서 SAVE AS 버튼막힘 처리
                            + "&default=" + System.Web.HttpUtility.UrlEncode("PV_SAVEAS" + ":none;")
                            + "&sqlparam=" + System.Web.HttpUtility.UrlEncode("BUTTON;" + codeList);
                #endregion

                // The tag "MAIN" sends the reply through NotifyMainAuthorityInfo rather than
                // updateAuthorization.
                mConnection.BeginPost(mDocument.Setting.getAgentURL(), strRTxml, enRequestType.XML, "MAIN", "application/x-www-form-urlencoded", null);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        /// <summary>
        /// 하부DATA READ완료시 호출됨
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void mConnection_ExecuteCompleted(object sender, RequestArgs e)
        {
            if (mConnection.IsCanceled)
            {
                MTXTrace.WriteLog(Common.LogManager.ModuleName, MTXTrace.enDebugType.ERROR, "AuthorizationClient.IsCance");
                mAuthorityControls = null;
                return;
            }

            if (e.Status.Code != IXRIRIA.ZENRELIO.Core.enErrorCode.errNone)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ERROR, "AuthorizationClient.Error : " + e.Status.ErrorMessage);
                mAuthorityControls = null;
            }
            else
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if ("CONTROL".Equals(e.Tag))
                    {
                        updateAuthorization(e.ResponseData);
                        mAuthorityControls = null;
                    }
                    else if ("MAIN".Equals(e.Tag))
                    {
                        NotifyMainAuthorityInfo(e.ResponseData); //상위메뉴
                    }
                }));
        }


        /// <summary>
        /// 권한연동 대상이 되는 리스트를 추출한다.
        /// </summary>
        /// <returns></returns>
        List<IAuthorityCodeSupport> getAuthorizationControlList()
        {
            // Walks every worksheet and each of its controls, keeping those that implement
            // IAuthorityCodeSupport and have a non-empty code.
            List<IAuthorityCodeSupport> retList = new List<IAuthorityCodeSupport>();
            foreach (WorkSheet sheet in mDocument.WorkSheets)
            {
                IAuthorityCodeSupport item;
                foreach (BaseControlModel data in sheet.Controls)
                {
                    if (data is IAuthorityCodeSupport)
                    {
                        item = data as IAuthorityCodeSupport;
                        // Controls with an empty code are neither collected nor reset, so their
                        // HasAuthorization is left untouched.
                        if (!string.IsNullOrEmpty(item.AuthorizationCode))
                        {
                            // Resetting to false means only codes that the reply explicitly grants
                            // end up true; codes missing from the reply stay denied.
                            item.HasAuthorization = false;
                            retList.Add(item);
                        }
                    }
                }
            }

            return retList;
        }



        /// <summary>
        /// Applies one reply item to the gathered controls by matching AuthorizationCode exactly,
        /// with case-sensitive string equality.
        /// </summary>
        void updateAuthToControl(string authCode, string authValue)
        {
            try
            {
                bool bAuth = false;

                // Only a value equal to "true" after lowercasing grants access: "True" gives true,
                // while "yes", "1" or a missing value give false.
                if (authValue != null)
                    bAuth = authValue.ToLower().Equals("true");

                // Every control sharing the code is updated, so duplicates on different sheets all
                // receive the same result.
                foreach (IAuthorityCodeSupport item in mAuthorityControls)
                {
                    if (item.AuthorizationCode == authCode)
                    {
                        item.HasAuthorization = bAuth;
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure here is logged and swallowed, so updateAuthorization carries on with
                // the next item.
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }


        /// <summary>
        /// Reads the reply with a forward-only XmlReader, finds each AuthResult element and hands
        /// the key and value of each Item inside it to updateAuthToControl.
        /// </summary>
        void updateAuthorization(string xml)
        {
            try
            {
                using (XmlReader reader = XmlReader.Create(new StringReader(xml)))
                {
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            if (reader.Name.Equals("AuthResult"))
                            {
                                if (reader.HasAttributes)
                                {
                                    // A non-empty message attribute marks the whole result as
                                    // failed; the exception is caught below, so none of its Items
                                    // are applied and their controls stay false.
                                    string message = reader.GetAttribute("message");
                                    if (!string.IsNullOrEmpty(message))
                                    {
                                        throw new Exception("check Authorization  fail!! " + message);
                                    }
                                }

                                // ReadSubtree limits the inner loop to this AuthResult's
                                // descendants, so Item elements outside an AuthResult are never
                                // applied.
                                XmlReader subReader = reader.ReadSubtree();
                                while (subReader.Read())
                                {
                                    if (subReader.NodeType == XmlNodeType.Element)
                                    {
                                        if (subReader.Name.Equals("Item"))
                                        {
                                            string key = subReader.GetAttribute("key");
                                            string value = subReader.GetAttribute("value");
                                            updateAuthToControl(key, value);
                                        }
                                    }
                                }

                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                 // Malformed XML or a reported failure is only logged, and controls not yet
                 // updated keep the false value set when they were gathered.
                 MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        /// <summary>
        /// MainControl에게 통보.(메인메뉴_ApplicationMenu, 내보내기, 인쇄, 새로고침, 속성, 다른이름으로저장, 응용프로그램메뉴, 시투탭, 수식, 틀고정, 상태표시줄, 머리글)
        /// </summary>
        /// <param name="xml"></param>
        void NotifyMainAuthorityInfo(string xml)
        {
            // Parses the same AuthResult/Item reply format as updateAuthorization, but builds a
            // dictionary instead of touching controls, then raises
            // OnMainButtonauthorityReadComplete with it.
            try
            {
                // Starts empty, so a reply without any Item still raises the event with an empty
                // dictionary, and every property then reads its own default.
                Dictionary<string, bool> mAuthorityList = new Dictionary<string, bool>();

                using (XmlReader reader = XmlReader.Create(new StringReader(xml)))
                {
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            if (reader.Name.Equals("AuthResult"))
                            {
                                if (reader.HasAttributes)
                                {
                                    string message = reader.GetAttribute("message");
                                    if (!string.IsNullOrEmpty(message))
                                    {
                                        throw new Exception("check Authorization  fail!! " + message);
                                    }
                                }

                                XmlReader subReader = reader.ReadSubtree();
                                while (subReader.Read())
                                {
                                    if (subReader.NodeType == XmlNodeType.Element)
                                    {
                                        if (subReader.Name.Equals("Item"))
                                        {
                                            string key = subReader.GetAttribute("key");
                                            string value = subReader.GetAttribute("value");


                                            // Values are normalised to lower case, with a missing
                                            // value treated as empty; "FALSE" becomes "false", and
                                            // no attribute becomes "".
                                            if (value == null)
                                                value = "";
                                            else
                                                value = value.ToLower();

                                            // Only an explicit false denies; anything else falls
                                            // through to the two branches below.
                                            if ("false".Equals(value))
                                            {
                                            // Add throws on a repeated key or a null key; the
                                            // catch below then logs it and the event is not raised
                                            // for this reply.
                                            mAuthorityList.Add(key, false);
                                            }
                                            else if ("none".Equals(value) && "PV_SAVEAS".Equals(key))
                                            {
                                                // "none" denies only for PV_SAVEAS, which matches
                                                // the default sent in the MAIN request body.
                                                mAuthorityList.Add(key, false);
                                            }
                                            else
                                            {
                                                // Everything else grants: "true", an empty or
                                                // missing value, unknown text, or "none" for any key
                                                // other than PV_SAVEAS.
                                                mAuthorityList.Add(key, true);
                                            }
                                        }
                                    }
                                }

                            }
                        }
                    }
                }

                // The event is raised only after parsing finishes without an exception; a failed
                // message or malformed XML skips it entirely.
                if (OnMainButtonauthorityReadComplete != null)
                {
                    OnMainButtonauthorityReadComplete(this, new MainButtonAuthorityEventArgs(mAuthorityList));
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

    }

    /// <summary>
    /// Carries the permission dictionary to event subscribers and exposes each known key as a bool
    /// property with a fixed default for absent keys.
    /// </summary>
    public class MainButtonAuthorityEventArgs : EventArgs
    {
        /// <summary>
        /// 권한 연동 리스트
        /// </summary>
        public Dictionary<string,bool> mAuthorityList;

        /// <summary>
        /// 생성자
        /// </summary>
        public MainButtonAuthorityEventArgs()
        {
        }
        /// <summary>
        /// Keeps a reference to the given dictionary rather than a copy, so the setters below
        /// change the same dictionary the raiser built.
        /// </summary>
        public MainButtonAuthorityEventArgs(Dictionary<string, bool> authList)
        {
            mAuthorityList = authList;
        }


        #region 권한연동 인터페이스...
        /// <summary>
        /// Reads the stored value when PV_MAppMenu is present and true otherwise; with the
        /// parameterless constructor mAuthorityList stays null and any access throws.
        /// </summary>
        public bool ApplicagtionMenu
        {
            get 
            {
                if (mAuthorityList.ContainsKey("PV_MAppMenu"))
                {
                    return mAuthorityList["PV_MAppMenu"];
                }
                else 
                {
                    return true;
                }
            }
            set 
            {
                // Setters only overwrite keys already present; with no PV_MAppMenu entry, setting
                // false is ignored and the getter still returns true.
                if (mAuthorityList.ContainsKey("PV_MAppMenu"))
                {
                    mAuthorityList["PV_MAppMenu"] = value;
                }
            }
        }


        /// <summary>
        /// Read-only: there is no setter, so this value can only change through the dictionary
        /// itself.
        /// </summary>
        public bool StatBar
        {
            get
            {
                if (mAuthorityList.ContainsKey("PV_MStatBar"))
                {
                    return mAuthorityList["PV_MStatBar"];
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Same lookup as the other read-only properties, defaulting to true when PV_MFreezePanes
        /// is absent.
        /// </summary>
        public bool FreezePanes
        {
            get
            {
                if (mAuthorityList.ContainsKey("PV_MFreezePanes"))
                {
                    return mAuthorityList["PV_MFreezePanes"];
                }
                else
                {
                    return true;
                }
            }
        }

        public bool Formulas
        {
            get
            {
                if (mAuthorityList.ContainsKey("PV_MFormulas"))
                {
                    return mAuthorityList["PV_MFormulas"];
                }
                else
                {
                    return true;
                }
            }
        }

        public bool SheetTab
        {
            get
            {
                if (mAuthorityList.ContainsKey("PV_MSheetTab"))
                {
                    return mAuthorityList["PV_MSheetTab"];
                }
                else
                {
                    return true;
                }
            }
        }

        public bool Heading
        {
            get
            {
                if (mAuthorityList.ContainsKey("PV_MHeading"))
                {
                    return mAuthorityList["PV_MHeading"];
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Maps to PV_PROP, defaulting to true when the key is absent.
        /// </summary>
        public bool Properties
        {
            get
            {
                if (mAuthorityList.ContainsKey("PV_PROP"))
                {
                    return mAuthorityList["PV_PROP"];
                }
                else
                {
                    return true;
                }
            }
        }

        public bool Print
        {
            get
            {
                if (mAuthorityList.ContainsKey("PV_PRINT"))
                {
                    return mAuthorityList["PV_PRINT"];
                }
                else
                {
                    return true;
                }
            }
            // As with the other setters, a missing PV_PRINT key makes this assignment have no
            // effect.
            set 
            {
                if (mAuthorityList.ContainsKey("PV_PRINT"))
                {
                    mAuthorityList["PV_PRINT"] = value;
                }
            }
        }

        public bool Export
        {
            get
            {
                if (mAuthorityList.ContainsKey("PV_EXPORT"))
                {
                    return mAuthorityList["PV_EXPORT"];
                }
                else
                {
                    return true;
                }
            }
            set 
            {
                if (mAuthorityList.ContainsKey("PV_EXPORT"))
                {
                    mAuthorityList["PV_EXPORT"] = value;
                }
            }
        }

        /// <summary>
        /// Defaults to false rather than true, in line with the backslash defaults, which also turn
        /// Save As off.
        /// </summary>
        public bool SaveAs
        {
            get
            {
                if (mAuthorityList.ContainsKey("PV_SAVEAS"))
                {
                    return mAuthorityList["PV_SAVEAS"];
                }
                else
                {
                    return false;
                }
            }
            set
            {
                if (mAuthorityList.ContainsKey("PV_SAVEAS"))
                {
                    mAuthorityList["PV_SAVEAS"] = value;
                }
            }
        }

        public bool Refresh
        {
            get
            {
                if (mAuthorityList.ContainsKey("PV_REFRESH"))
                {
                    return mAuthorityList["PV_REFRESH"];
                }
                else
                {
                    return true;
                }
            }
            set 
            {
                if (mAuthorityList.ContainsKey("PV_REFRESH"))
                {
                    mAuthorityList["PV_REFRESH"] = value;
                }
            }
        }

        /// <summary>
        /// Also defaults to false; the backslash defaults never add PV_EDIT, so Edit is false on
        /// that path.
        /// </summary>
        public bool Edit
        {
            get
            {
                if (mAuthorityList.ContainsKey("PV_EDIT"))
                {
                    return mAuthorityList["PV_EDIT"];
                }
                else
                {
                    return false;
                }
            }
            set
            {
                if (mAuthorityList.ContainsKey("PV_EDIT"))
                {
                    mAuthorityList["PV_EDIT"] = value;
                }
            }
        }


        /// <summary>
        /// This key and the ones below are not in the MAIN request's code list, so they read true
        /// unless the reply or whoever built the dictionary supplies them.
        /// </summary>
        public bool MataView
        {
            get
            {
                if (mAuthorityList.ContainsKey("MataView"))
                {
                    return mAuthorityList["MataView"];
                }
                else
                {
                    return true;
                }
            }
            set
            {
                if (mAuthorityList.ContainsKey("MataView"))
                {
                    mAuthorityList["MataView"] = value;
                }
            }
        }

        public bool SaveMetaView
        {
            get
            {
                if (mAuthorityList.ContainsKey("SaveMetaView"))
                {
                    return mAuthorityList["SaveMetaView"];
                }
                else
                {
                    return true;
                }
            }
            set
            {
                if (mAuthorityList.ContainsKey("SaveMetaView"))
                {
                    mAuthorityList["SaveMetaView"] = value;
                }
            }
        }

        public bool LoadMetaView
        {
            get
            {
                if (mAuthorityList.ContainsKey("LoadMetaView"))
                {
                    return mAuthorityList["LoadMetaView"];
                }
                else
                {
                    return true;
                }
            }
            set
            {
                if (mAuthorityList.ContainsKey("LoadMetaView"))
                {
                    mAuthorityList["LoadMetaView"] = value;
                }
            }
        }

        public bool OpenMeta
        {
            get
            {
                if (mAuthorityList.ContainsKey("OpenMeta"))
                {
                    return mAuthorityList["OpenMeta"];
                }
                else
                {
                    return true;
                }
            }
            set
            {
                if (mAuthorityList.ContainsKey("OpenMeta"))
                {
                    mAuthorityList["OpenMeta"] = value;
                }
            }
        }

        public bool MetaViewQuery
        {
            get
            {
                if (mAuthorityList.ContainsKey("MetaViewQuery"))
                {
                    return mAuthorityList["MetaViewQuery"];
                }
                else
                {
                    return true;
                }
            }
            set
            {
                if (mAuthorityList.ContainsKey("MetaViewQuery"))
                {
                    mAuthorityList["MetaViewQuery"] = value;
                }
            }
        }

        public bool CloseMetaViewDataWindow
        {
            get
            {
                if (mAuthorityList.ContainsKey("CloseMetaViewDataWindow"))
                {
                    return mAuthorityList["CloseMetaViewDataWindow"];
                }
                else
                {
                    return true;
                }
            }
            set
            {
                if (mAuthorityList.ContainsKey("CloseMetaViewDataWindow"))
                {
                    mAuthorityList["CloseMetaViewDataWindow"] = value;
                }
            }
        }

        public bool MaxMetaViewDataWindow
        {
            get
            {
                if (mAuthorityList.ContainsKey("MaxMetaViewDataWindow"))
                {
                    return mAuthorityList["MaxMetaViewDataWindow"];
                }
                else
                {
                    return true;
                }
            }
            set
            {
                if (mAuthorityList.ContainsKey("MaxMetaViewDataWindow"))
                {
                    mAuthorityList["MaxMetaViewDataWindow"] = value;
                }
            }
        }

        public bool MetaViewTemplate
        {
            get
            {
                if (mAuthorityList.ContainsKey("MetaViewTemplate"))
                {
                    return mAuthorityList["MetaViewTemplate"];
                }
                else
                {
                    return true;
                }
            }
            set
            {
                if (mAuthorityList.ContainsKey("MetaViewTemplate"))
                {
                    mAuthorityList["MetaViewTemplate"] = value;
                }
            }
        }

        public bool MetaViewOption
        {
            get
            {
                if (mAuthorityList.ContainsKey("MetaViewOption"))
                {
                    return mAuthorityList["MetaViewOption"];
                }
                else
                {
                    return true;
                }
            }
            set
            {
                if (mAuthorityList.ContainsKey("MetaViewOption"))
                {
                    mAuthorityList["MetaViewOption"] = value;
                }
            }
        }

        /// <summary>
        /// 스케줄 버튼 권한연동
        /// </summary>
        public bool btnSchedule
        {
            // Same pattern: an absent btnSchedule key reads true, and setting it has no effect
            // until the key exists.
            get
            {
                if (mAuthorityList.ContainsKey("btnSchedule"))
                {
                    return mAuthorityList["btnSchedule"];
                }
                else
                {
                    return true;
                }
            }
            set
            {
                if (mAuthorityList.ContainsKey("btnSchedule"))
                {
                    mAuthorityList["btnSchedule"] = value;
                }
            }
        }

        /// <summary>
        /// 스케줄작업실행 버튼 권한연동
        /// </summary>
        public bool btnScheduleExecute
        {
            // Defaults to true when btnScheduleExecute is absent; the setter only overwrites an
            // existing entry.
            get
            {
                if (mAuthorityList.ContainsKey("btnScheduleExecute"))
                {
                    return mAuthorityList["btnScheduleExecute"];
                }
                else
                {
                    return true;
                }
            }
            set
            {
                if (mAuthorityList.ContainsKey("btnScheduleExecute"))
                {
                    mAuthorityList["btnScheduleExecute"] = value;
                }
            }
        }

        #endregion

    }
}
