/*
 * Loads API documentation from a server-side XML source and resolves tokens to the classes it
 * describes. LoadDocument fetches the XML through WebClient and hands it to the inherited
 * DeSerializeXML, which fills Classes. getClass then finds a base token by class name, or resolves
 * a member token through its parent class's return type.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml.Schema;
using System.Xml.Serialization;
using IXRIRIA.ZENRELIO.Core;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;

namespace MatrixReportEditor
{
    /// <summary>
    /// 서버용 API 문서 정보를 관리한다
    /// </summary>
    [ComVisible(false)]
    public class APIDocumentServer : APIDocument
    {

        #region 생성자/소멸자

        public APIDocumentServer()
        {
        }

        #endregion



        #region 오버라이드 메서드

        /// <summary>
        /// A token with no parent matches a class whose Name equals the token, or whose Name plus
        /// "[]" equals it, so "Row[]" resolves to class "Row". A null Classes or no match yields
        /// null.
        /// </summary>
        public override Class getClass(Token tocken, Class parentClass)
        {
            string fullName = "";
            if (parentClass == null)
            {
                //Base class의 경우
                if (Classes == null) return null;
                foreach (Class cls in Classes)
                {
                    if (cls.Name.Equals(tocken.Name)) return cls;
                    if (cls.Name + "[]" == tocken.Name) return cls;
                }
                return null;
            }
            else
            {
                //Member의 경우
                fullName = parentClass.getMemberReturnTypeName(tocken.Name);
                return getClass(fullName, null);
            }
        }


        public override void LoadDocument(string url, string data)
        {
            try
            {
                // The root path is the URL up to its last slash, so "docs/api/index.xml" gives
                // "docs/api". A URL with no slash makes Substring throw, which the catch below
                // logs.
                API_ROOT_PATH = url.Substring(0, url.LastIndexOf("/"));
                string xmlData = WebClient.ReadServerXML(url);
                // A null or empty response skips deserialization.
                if (!string.IsNullOrEmpty(xmlData))
                {
                    API_ROOT_PATH = url.Substring(0, url.LastIndexOf("/"));
                    DeSerializeXML(xmlData);
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a read error or malformed XML, is logged rather than thrown
                // to the caller.
                LogManager.WriteLog("APIDocumentServer.LoadDocument(" + url + ")", ex);
            }
        }

        #endregion
    }
}
