using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace IXRIRIA.MATRIX6.DesignerModule.CommonUI.CRUD.Controls.Tab
{
    /// <summary>
    /// Shows the pages of an ITabModel as tabs, with a "+" tab that asks the model for a new page
    /// and a context menu that deletes a deletable page; selecting a tab makes it the model's
    /// active tab.
    /// </summary>
    public class TabView : UserControl
    {
        private readonly TabControl _tabs = new TabControl();
        private readonly TabItem _newTab = new TabItem { Header = "+" };
        private ITabModel _model;
        private bool _filling;

        public TabView()
        {
            Content = _tabs;
            _tabs.SelectionChanged += Tabs_SelectionChanged;
        }

        public ITabModel Model
        {
            get { return _model; }
            set
            {
                _model = value;
                Fill();
            }
        }

        private void Fill()
        {
            _filling = true;
            _tabs.Items.Clear();
            if (_model != null)
            {
                foreach (ITabPage page in _model.TabPages) _tabs.Items.Add(MakeItem(page));
                if (_model.CanCreateTab) _tabs.Items.Add(_newTab);
                _tabs.SelectedItem = _tabs.Items.OfType<TabItem>().FirstOrDefault(t => t.Tag == _model.ActiveTab) ?? _tabs.Items.OfType<TabItem>().FirstOrDefault();
            }
            _filling = false;
            if (_model != null && _tabs.SelectedItem is TabItem item && item != _newTab) _model.ActiveTab = (ITabPage)item.Tag;
        }

        private TabItem MakeItem(ITabPage page)
        {
            var item = new TabItem { Header = page.Caption, Content = page.Content, Tag = page };
            page.PropertyChanged += (s, e) => { if (e.PropertyName == "Caption") item.Header = page.Caption; };
            if (page.CanDelete)
            {
                var delete = new MenuItem { Header = "Delete" };
                delete.Click += (s, e) => { _model.DeleteTab(page); Fill(); };
                item.ContextMenu = new ContextMenu();
                item.ContextMenu.Items.Add(delete);
            }
            return item;
        }

        private void Tabs_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_filling || _model == null || e.Source != _tabs) return;
            var item = _tabs.SelectedItem as TabItem;
            if (item == null) return;
            if (item == _newTab)
            {
                ITabPage page = _model.CreateTab();
                _model.ActiveTab = page;
                Fill();
            }
            else
            {
                _model.ActiveTab = (ITabPage)item.Tag;
            }
        }
    }
}
