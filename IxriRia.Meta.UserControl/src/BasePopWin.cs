using System;
using System.Windows.Forms;
using IxriRia.Meta.Base;

namespace IxriRia.Meta.UserControl
{
    /// <summary>
    /// Base of the designer's dialogs: holds the application's BaseGlobal; initColtrols ends by applying the texts
    /// (initLocalization), which the dialogs override.
    /// </summary>
    public class BasePopWin : DevExpress.XtraEditors.XtraForm
    {
        private BaseGlobal FGlobal = null;

        public BasePopWin()
        {
        }

        public BasePopWin(BaseGlobal global)
        {
            FGlobal = global;
            this.StartPosition = FormStartPosition.CenterParent;
        }

        public BaseGlobal Global
        {
            get { return FGlobal; }
            set { FGlobal = value; }
        }

        public virtual void initColtrols()
        {
            initLocalization();
        }

        public virtual void initLocalization()
        {
        }
    }
}
