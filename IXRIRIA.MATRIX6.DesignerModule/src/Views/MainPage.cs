using System.Windows;
using System.Windows.Controls;
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.MATRIX6.DesignerModule.Model;

namespace IXRIRIA.MATRIX6.DesignerModule.Views
{
    /// <summary>
    /// The first page of the report wizard: start a new report or open one; the choice goes to
    /// the host through the broker (cmdNew / cmdOpen).
    /// </summary>
    public class MainPage : UserControl, IWizardPage
    {
        private readonly MatrixModel _model;
        private readonly BrowserBroker _broker;

        public MainPage(MatrixModel model, BrowserBroker broker)
        {
            _model = model;
            _broker = broker;
            var panel = new StackPanel { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
            panel.Children.Add(MakeButton(LanguageManager.lblDSNew, enCommand.cmdNew));
            panel.Children.Add(MakeButton(LanguageManager.lblButtonOpen, enCommand.cmdOpen));
            Content = panel;
        }

        private Button MakeButton(string text, enCommand command)
        {
            var button = new Button { Content = text, Width = 200, Margin = new Thickness(8) };
            button.Click += (s, e) => _broker.RaiseOnCommand(new CommandArgs(command));
            return button;
        }

        public void Dispose()
        {
        }
    }
}
