using System;
using IXRIRIA.MATRIX6.DesignerModule.Model.CRUD;

namespace IXRIRIA.MATRIX6.DesignerModule.CommonUI.CRUD
{
    /// <summary>
    /// The batch save (CRUD) window: the plans of a book as tabs (UIBatchManager). It tells the
    /// host how it was closed (OnDialogResult) and asks the host for linked cells (OnLinkedCell).
    /// </summary>
    public class WinCRUDMain : MahApps.Metro.Controls.MetroWindow
    {
        public ExecutePlanList ExecutePlanList { get; private set; }
        public UIBatchManager Manager { get; private set; }
        public System.Windows.Forms.DialogResult Result { get; private set; }

        public event EventHandler<OnDialogResultEventArgs> OnDialogResult;
        public event EventHandler<OnLinkedCellCellEventArgs> OnLinkedCell;

        public WinCRUDMain(string serverURL, string userCode, string depts, string mtxrpty, ExecutePlanList executePlanList)
        {
            Title = "Batch Save";
            Width = 900;
            Height = 640;
            ExecutePlanList = executePlanList;
            Manager = new UIBatchManager(serverURL, userCode, depts, mtxrpty, executePlanList, this);
            Content = Manager;
            Result = System.Windows.Forms.DialogResult.Cancel;
        }

        public void RaiseOnDialogResult(OnDialogResultEventArgs args)
        {
            Result = args.DialogResultOK ? System.Windows.Forms.DialogResult.OK : System.Windows.Forms.DialogResult.Cancel;
            OnDialogResult?.Invoke(this, args);
        }

        public void GetLinkedCell(OnLinkedCellCellEventArgs args)
        {
            OnLinkedCell?.Invoke(this, args);
        }
    }
}
