using IXRIRIA.WPF.Common.Interfaces;
using IXRIRIA.WPF.Common.Models;

namespace IXRIRIA.WPF.QueryEditor.Managers
{
    /// <summary>
    /// The status bar texts of the query states, from the language file ("{0}"-style placeholders of
    /// the result text take the tab's name and the row count).
    /// </summary>
    public class StatusManager : ISingletonManager<StatusManager>
    {
        private static readonly StatusManager instance = new StatusManager();
        private UIText waitingText, processingText, procResultText, exportText;

        private StatusManager()
        {
        }

        public static StatusManager Instance
        {
            get { return instance; }
        }

        StatusManager ISingletonManager<StatusManager>.Instance
        {
            get { return instance; }
        }

        public void SetCaption(UIText waiting, UIText processing, UIText procResult, UIText export)
        {
            waitingText = waiting;
            processingText = processing;
            procResultText = procResult;
            exportText = export;
        }

        /// <summary>
        /// The text of the editor's current state.
        /// </summary>
        public string GetCurrentStatusText(string tabName, string rowCount)
        {
            return GetCurrentStatusText(EditorManager.Instance.QueryStatus, tabName, rowCount);
        }

        public string GetCurrentStatusText(QueryStatus status)
        {
            return GetCurrentStatusText(status, null, null);
        }

        public string GetCurrentStatusText(QueryStatus status, string tabName, string rowCount)
        {
            UIText text;
            switch (status)
            {
                case QueryStatus.EXECUTE: text = processingText; break;
                case QueryStatus.COMPLETED: text = procResultText; break;
                case QueryStatus.FILE: text = exportText; break;
                default: text = waitingText; break;
            }
            if (text == null)
                return string.Empty;
            string result = text.Text;
            string[] values = { tabName, rowCount };
            for (int i = 0; i < text.ParamList.Count && i < values.Length; i++)
                result = result.Replace(text.ParamList[i], values[i] ?? string.Empty);
            return result;
        }
    }
}
