// Example host of iCanvasBrowser.Controls (035): the tabbed browser program the controls were written for is not in
// the repository. This does the host's part: a window holding the tab control, whose first tab opens the URL given
// on the command line (Utility.getCommandParamURL); closing the window closes the tabs' pages first.
// Usage: iCanvasBrowserExample <URL>
using System;
using System.Windows;
using iCanvasBrowser.Controls.Tab;

static class iCanvasBrowserExample
{
    [STAThread]
    static void Main()
    {
        TabControl tabs = new TabControl();
        Window window = new Window { Title = "iCanvasBrowser", Width = 1024, Height = 768, Content = tabs };
        // A page that refuses to close keeps the window open.
        window.Closing += (s, e) => e.Cancel = !tabs.CloseAll();
        new Application().Run(window);
    }
}
