namespace IxriRia.Meta.Base
{
    /// <summary>The localizer the designer makes active for the DevExpress editors (which ask it nothing here).</summary>
    public class DevExpressLocalizer : DevExpress.XtraEditors.Controls.Localizer
    {
        public DevExpressLocalizer(BaseGlobal global)
        {
        }
    }
}
