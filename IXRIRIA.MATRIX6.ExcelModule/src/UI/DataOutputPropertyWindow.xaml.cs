/*
 * Edits a dataset reference's output settings in a fixed-size tool dialog centred on its owner,
 * binding the form to a private copy so changes reach the reference only when OK is pressed.
 */
namespace IXRIRIA.MATRIX6.ExcelModule.UI
{
    using System.Windows;
    using System.Windows.Controls;
    using IXRIRIA.MATRIX6.DesignerModule.Model;

    /// <summary>
    /// Interaction logic for DataOutputPropertyWindow.xaml
    /// </summary>
    public partial class DataOutputPropertyWindow : Window
    {
        private DataOutputProperty _oproperty;
        private DatasetRef _dsref;

        public DataOutputPropertyWindow()
        {
            this.InitializeComponent();

            this.ShowInTaskbar = false;
            // Centring relies on the caller setting Owner before the dialog is shown.
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            this.WindowStyle = System.Windows.WindowStyle.ToolWindow;
            this.ResizeMode = ResizeMode.NoResize;
        }

        public DataOutputPropertyWindow(DatasetRef dsref)
            : this()
        {
            // The form's bindings act on this copy; dsref keeps its values until OK.
            this._oproperty = new DataOutputProperty();
            DataOutputProperty.CopyValue(dsref.OutputProperty, this._oproperty);

            this._dsref = dsref;

            this.DataContext = this._oproperty;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {

            DataOutputProperty.CopyValue(this._oproperty, this._dsref.OutputProperty);
            
            this.Close();
        }


        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closing without copying back leaves the reference's settings as they were.
            this.Close();
        }



    }
}
