namespace IXRIRIA.WPF.QueryEditor.Views.SubForms {
    
    
    /// <summary>
    /// VarSettingWindow
    /// </summary>
    public partial class VarSettingWindow : System.Windows.Window, IXRIRIA.WPF.Common.Interfaces.ILanguageControl, System.Windows.Markup.IComponentConnector {
    }
}
