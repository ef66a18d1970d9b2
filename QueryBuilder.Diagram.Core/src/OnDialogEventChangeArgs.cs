using System;

namespace QueryBuilder.Diagram.Core
{
    /// <summary>
    /// Raised after a dialog opened from the diagram closed with OK; names the dialog
    /// ("TableFilter", "JoinSetting", "CalculateField").
    /// </summary>
    public class OnDialogEventChangeArgs : EventArgs
    {
        public OnDialogEventChangeArgs(string dialogName)
        {
            DialogName = dialogName;
        }

        public string DialogName { get; private set; }
    }
}
