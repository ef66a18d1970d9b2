/*
 * Keeps the Excel view model given at construction for subclasses and declares the task pane hooks
 * they can override or subscribe to. One instance stays tied to one view model for its whole
 * lifetime.
 */
#region Using Directives

using System;

using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.ExcelModule.UI;
using IXRIRIA.MATRIX6.ExcelModule.UI.TaskPane;

using IXRIRIA.MATRIX.MultiLanguagePack;
#endregion

namespace IXRIRIA.MATRIX6.ExcelModule.UI.TaskPane
{
    /// <summary>
    /// TaskPaneViewModelBase
    /// </summary>
    public class TaskPaneViewModelBase
    {
        /// <summary>
        /// Assigned once by the constructor and reachable from subclasses; the value is stored
        /// exactly as passed, with no null check.
        /// </summary>
        protected IXRIRIA.MATRIX6.ExcelModule.Model.ExcelViewModel _vm;
        public event EventHandler<MatrixFileArgs> OnCreateTaskPaneBefore=null;
        public event EventHandler<MatrixFileArgs> OnCreateTaskPaneAfter=null;
        /// <summary>
        /// TaskPaneViewModelBase
        /// </summary>
        public TaskPaneViewModelBase(IXRIRIA.MATRIX6.ExcelModule.Model.ExcelViewModel vm)
        {
            _vm = vm;
        }

        /// <summary>
        /// Create task pane
        /// </summary>
        public void Create(BookModel wb)
        {

        }

        /// <summary>
        /// manual create, show
        /// </summary>
        public void Show(BookModel wb, SheetModel sh)
        {

        }
        /// <summary>
        /// ADXBeforeTaskPaneInstanceCreate
        /// </summary>
        public virtual void ADXBeforeTaskPaneInstanceCreate(object sender, AddinExpress.XL.ADXBeforeTaskPaneInstanceCreateEventArgs e)
        {

        }

    }
}
