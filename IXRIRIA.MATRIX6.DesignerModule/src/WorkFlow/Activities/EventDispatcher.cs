/*
 * Declares plain classes for event and action entries, with public string fields and parameterless
 * constructors.
 */
using IXRIRIA.MATRIX6.DesignerModule.Views;

using System.Windows;

using Microsoft.Office.Interop.Excel;
using System.Windows.Controls;
using HorizontalAlignment = System.Windows.HorizontalAlignment;

namespace IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities
{
    #region JSon Pattern
    public class EventItem
    {
        public string ActionType;
        public string EventType;
    }

    public class ActionInfo
    {
        public string Name;
        public string ActionType;
        public string Priority;
        public string Offset;

        public ActionInfo()
        {
        }

        /// <summary>
        /// Sets only Name; ActionType, Priority and Offset stay null until assigned.
        /// </summary>
        public ActionInfo(string name)
        {
            Name = name;
        }
    }
    #endregion
}
