/*
 * Defines the COM contract a host uses to drive the editor. Through it the host loads, appends and
 * reads script text, locks editing, picks a language, and supplies document and API sources. It
 * also shows, titles and closes the window, tags a report code, registers event callbacks and
 * writes log entries. Two enums go with it: one for search mode, and one for log categories that
 * is hidden from COM.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using ActiproSoftware.SyntaxEditor;
using System.Diagnostics;

namespace MatrixScriptEditor {
    public enum enSearchType {
        None = 0,
        Find = 1,
        Replace = 2
    }

    [ComVisible(false)]
    public enum enDebugType {
        env = 0,
        Performance = 1,
        Error = 2,
        Debug = 3,
        SQL = 4
    }
    #region IEditor

    /// <summary>
    /// With InterfaceIsIDispatch, late-bound callers such as script reach each member only through
    /// its fixed DispId. Renumbering or reusing an id silently breaks existing callers.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("52735353-316F-4133-A0EA-E66B01E1784F")]
    public interface IEditor {
        [DispId(1)]
        void setScript(string script);
        [DispId(2)]
        string getScript();
        [DispId(3)]
        void addScript(string script);

        [DispId(4)]
        void setReadOnly(bool isReadOnly);

        [DispId(5)]
        void setLanguage(string language);

        [DispId(6)]
        void setDocument(string url, string docXml);

        [DispId(7)]
        void addClassAPI(string url);

        [DispId(8)]
        void setAPIRoot(string url);

        [DispId(9)]
        void Show();

        [DispId(10)]
        void SetTitle(string title);
        [DispId(11)]
        void Close();

        [DispId(12)]
        void SetReportCode(string reportCode);

        [DispId(13)]
        string GetReportCode();
        [DispId(14)]
        void attachEventListener(string eventname, object callBackfunction);

        [DispId(15)]
        void WriteLog(int type, string key, string value);

        [DispId(16)]
        void ReloadDocument(string xml);
    }

    #endregion
}
