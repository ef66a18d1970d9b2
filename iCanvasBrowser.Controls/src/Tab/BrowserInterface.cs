/*
 * Exposes a COM-visible object that page scripts in a browser tab call to change the tab caption,
 * create a fixed set of COM controls, open or reuse popup windows, close the hosting window and
 * start an external designer program. Each instance is bound to one TabItemContent, whose Model,
 * Opener and CloseWindow it uses. Named popups are kept in a static dictionary shared by all
 * instances. A later OpenWindow call with the same name, from any tab, therefore reuses that
 * window, and its entry is removed when the window closes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.IO;

namespace iCanvasBrowser.Controls.Tab
{
    /// <summary>
    /// 网站中使用js调用地接口
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
    public class BrowserInterface
    {
        private TabItemContent mContent;
        /// <summary>
        /// 允许页面创建的COM组件: 本套件为页面脚本提供的控件(IObjectSafety)
        /// </summary>
        private static readonly HashSet<string> mAllowedProgIds = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "MATRIXQueryBuilder.Host", "MatrixScriptEditor.Editor" };
        public BrowserInterface(TabItemContent content)
        {
            mContent = content;
        }
        /// <summary>
        /// 设置标题
        /// </summary>
        /// <param name="title"></param>
        public void setTitle(string title)
        {
            mContent.Model.Caption = title;
        }
        /// <summary>
        /// 添加插件
        /// </summary>
        /// <param name="pgmName"></param>
        /// <returns></returns>
        public object ActiveXObject(string pgmName)
        {

            // This ProgID is served by constructing the managed host directly, before the
            // allow-list check and without going through COM registration.
            switch (pgmName)
            {
                case "MatrixReportEditor.Host":
                    return new MatrixReportEditor.ReportEditorHost();

            }
            // Any other name, including null, must be in the allow-list; otherwise the same error
            // is raised as for a failed creation, so scripts always see one message form.
            if (pgmName == null || !mAllowedProgIds.Contains(pgmName))
            {
                throw new Exception("Unsupport type:" + pgmName);
            }
            // GetTypeFromProgID returns null for an unregistered ProgID, and
            // Activator.CreateInstance then throws; the catch turns that, and any creation error,
            // into the same "Unsupport type" exception.
            try
            {
                Type type = Type.GetTypeFromProgID(pgmName);

                return Activator.CreateInstance(type);
            }
            catch
            {
                throw new Exception("Unsupport type:" + pgmName);
            }

        }
        /// <summary>
        ///检查当前页面是否是在MATRIXBrowser中
        /// </summary>
        /// <returns></returns>
        public bool IsMATRIXBrowser()
        {
            return true;
        }

        public object getOpener()
        {
            
            return mContent.Opener;
        }
        static Dictionary<string, PopupWindow> mPopUpWIndows;
        public object OpenWindow(string url, string name, string spec, object parent)
        {
            // The shared dictionary is created lazily on the first call from any instance.
            if (PopUpWIndows == null) PopUpWIndows = new Dictionary<string, PopupWindow>();
            Rect winRect = Utility.getRectByParameter(spec);
            // A zero or negative width or height falls back to the work area's size, e.g. a spec
            // parsed to width 0 opens a window as wide as the work area; Left and Top are used as
            // parsed.
            if (winRect.Width <= 0)
            {
                winRect.Width = SystemParameters.WorkArea.Width;
            }
           
            if (winRect.Height <= 0)
            {
                winRect.Height = SystemParameters.WorkArea.Height;
            }
            PopupWindow win = null;
            // Only named windows are reused: an existing window with this name is navigated to the
            // new url and focused, and this call's spec and parent are not applied to it.
            if (!string.IsNullOrEmpty(name))
            {
                if (PopUpWIndows.ContainsKey(name))
                {
                    win = PopUpWIndows[name];
                    win.Navigate(url);
                    win.Focus();
                    return win.getBrowserScriptObject();
                }
            }
            win = new PopupWindow(url);
            win.WindowName = name;
            win.Left = winRect.Left;
            win.Top = winRect.Top;
            win.Width = winRect.Width;
            win.Height = winRect.Height;
            win.Opener = parent;
            // On close the entry is removed under the window's current WindowName, then
            // MainWindow.MemoryRelease is called.
            win.Closed += delegate
            {
                if (!string.IsNullOrEmpty(win.WindowName))
                {
                    PopUpWIndows.Remove(win.WindowName);
                }
                MainWindow.MemoryRelease();
            };
            win.Show();
            // Registered after Show and only when named; unnamed popups are never tracked, so each
            // call with an empty name opens a new window.
            if (!string.IsNullOrEmpty(name)) PopUpWIndows.Add(name, win);
            return win.getBrowserScriptObject();

        }

        public static Dictionary<string, PopupWindow> PopUpWIndows
        {
            get { return mPopUpWIndows; }
            set { mPopUpWIndows = value; }
        }
        /// <summary>
        /// 关闭当前窗口
        /// </summary>
        public void Close()
        {
            mContent.CloseWindow();
        }
        /// <summary>
        /// 运行MetaDesinger
        /// </summary>
        /// <param name="serviceUrl"></param>
        public void RunMetaDesinger(string serviceUrl,string userCode,string deptCode,string languageCode)
        {

            try
            {
                string path = System.IO.Path.Combine( Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86),"IxriRia");
                path = System.IO.Path.Combine(path,"Matrix 4.0");
                path = System.IO.Path.Combine(path, "MatrixMetaDesigner.exe");

                // Each caller-supplied value is escaped for its double-quoted slot; the -l, -c and
                // -r values are fixed literals.
                System.Diagnostics.Process.Start(path, string.Format(" -s \"{0}\" -u \"{1}\" -l \"{2}\" -c \"{3}\" -r \"{4}\" -d \"{5}\" -g \"{6}\" ",
                    EscapeArgument(serviceUrl),
                    EscapeArgument(userCode),
                    "",
                    "BIM",
                    "",
                    EscapeArgument(deptCode),
                    EscapeArgument(languageCode)
                    ));
                // The hosting window closes only after Process.Start returns; if starting fails,
                // the exception is caught and ignored and the window stays open.
                mContent.CloseWindow();
            }
            catch (Exception ex)
            {

            }

        }
        /// <summary>
        /// 转义放在双引号中的命令行参数
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeArgument(string value)
        {
            // Null and empty pass through unchanged; string.Format renders null as an empty quoted
            // argument.
            if (string.IsNullOrEmpty(value)) return value;
            // Backslashes before a quote are doubled and the quote itself escaped, e.g. a\"b
            // becomes a\\\"b, so Windows argument parsing keeps the quote inside the value.
            value = System.Text.RegularExpressions.Regex.Replace(value, @"(\\*)""", @"$1$1\""");
            // Trailing backslashes are doubled so the closing quote added by the format string is
            // not escaped, e.g. C:\dir\ becomes C:\dir\\.
            return System.Text.RegularExpressions.Regex.Replace(value, @"(\\+)$", @"$1$1");
        }
    }
}
