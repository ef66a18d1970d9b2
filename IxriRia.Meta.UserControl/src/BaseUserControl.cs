using System;
using IxriRia.Meta.Base;

namespace IxriRia.Meta.UserControl
{
    /// <summary>
    /// Base of the designer's panels: holds the application's BaseGlobal. Subclasses set up their controls in
    /// initColtrols and their texts in initLocalization.
    /// </summary>
    public class BaseUserControl : DevExpress.XtraEditors.XtraUserControl
    {
        private BaseGlobal FGlobal = null;

        public BaseUserControl()
        {
        }

        public BaseUserControl(BaseGlobal global)
        {
            FGlobal = global;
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
