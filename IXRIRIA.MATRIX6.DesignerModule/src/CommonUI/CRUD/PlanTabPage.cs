using System.ComponentModel;
using System.Windows;
using IXRIRIA.MATRIX6.DesignerModule.CommonUI.CRUD.Controls.Tab;
using IXRIRIA.MATRIX6.DesignerModule.Model.CRUD;

namespace IXRIRIA.MATRIX6.DesignerModule.CommonUI.CRUD
{
    /// <summary>A tab of the batch save window: one plan, edited in a UIBatchPlanItem.</summary>
    public class PlanTabPage : ITabPage
    {
        private bool _isActivated;

        public ExecutePlan PlanModel { get; private set; }
        public FrameworkElement Content { get; set; }

        public PlanTabPage(ExecutePlan plan, string serverURL, string userCode, string depts, string mtxrpty, WinCRUDMain winMain)
        {
            PlanModel = plan;
            Content = new UIBatchPlanItem
            {
                ExecutePlan = plan,
                ServerURL = serverURL,
                UserCode = userCode,
                Depts = depts,
                Mtxrpty = mtxrpty,
                winMain = winMain
            };
        }

        public string Caption
        {
            get { return PlanModel.Name; }
            set { PlanModel.Name = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Caption")); }
        }

        public bool IsActivated { get { return _isActivated; } }
        public bool CanDelete { get { return true; } }
        public bool CanEditName { get { return true; } }

        public void SetActivate(bool active)
        {
            _isActivated = active;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsActivated"));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
