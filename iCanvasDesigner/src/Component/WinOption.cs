using System;
using System.Windows;
using System.Windows.Controls;
using iCANVAS.Common;

namespace iCanvasDesigner.Component
{
    /// <summary>
    /// Tools → Options: the editor font and size, the record and log counts of a query run, and the report backup
    /// folder and cycle, kept in the designer's settings file (ConfigManager).
    /// </summary>
    public class WinOption : Window
    {
        private readonly TextBox txtFont = new TextBox { Text = ConfigManager.EditorFont };
        private readonly TextBox txtFontSize = new TextBox { Text = ConfigManager.DefaultFontSize.ToString() };
        private readonly TextBox txtRecordCount = new TextBox { Text = ConfigManager.DefaultMaxRecordCount.ToString() };
        private readonly TextBox txtLogCount = new TextBox { Text = ConfigManager.DefaultMaxLogCount.ToString() };
        private readonly TextBox txtBackupDir = new TextBox { Text = ConfigManager.DefaultBackupDirectory };
        private readonly TextBox txtBackupCycle = new TextBox { Text = ConfigManager.DefaultBackupCycle.ToString() };
        private readonly Grid grid = new Grid { Margin = new Thickness(8) };

        public WinOption()
        {
            Title = "Options";
            Width = 420;
            SizeToContent = SizeToContent.Height;
            ResizeMode = ResizeMode.NoResize;
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            AddRow("Editor font", txtFont);
            AddRow("Font size", txtFontSize);
            AddRow("Max records", txtRecordCount);
            AddRow("Max log lines", txtLogCount);
            AddRow("Backup folder", txtBackupDir);
            AddRow("Backup cycle (days)", txtBackupCycle);

            Button ok = new Button { Content = "OK", IsDefault = true, Width = 80, Margin = new Thickness(4) };
            Button cancel = new Button { Content = "Cancel", IsCancel = true, Width = 80, Margin = new Thickness(4) };
            ok.Click += (sender, e) => { if (Apply()) DialogResult = true; };
            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);
            AddRow("", buttons);
            Content = grid;
        }

        private void AddRow(string label, FrameworkElement editor)
        {
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            Label text = new Label { Content = label };
            Grid.SetRow(text, grid.RowDefinitions.Count - 1);
            Grid.SetRow(editor, grid.RowDefinitions.Count - 1);
            Grid.SetColumn(editor, 1);
            editor.Margin = new Thickness(2);
            grid.Children.Add(text);
            grid.Children.Add(editor);
        }

        /// <summary>
        /// Numbers that do not parse leave the window open; the settings are saved only when all of them do.
        /// </summary>
        private bool Apply()
        {
            int fontSize, records, logs, cycle;
            if (!int.TryParse(txtFontSize.Text, out fontSize) || !int.TryParse(txtRecordCount.Text, out records)
                || !int.TryParse(txtLogCount.Text, out logs) || !int.TryParse(txtBackupCycle.Text, out cycle))
                return false;
            ConfigManager.EditorFont = txtFont.Text;
            ConfigManager.DefaultFontSize = fontSize;
            ConfigManager.DefaultMaxRecordCount = records;
            ConfigManager.DefaultMaxLogCount = logs;
            ConfigManager.DefaultBackupDirectory = txtBackupDir.Text;
            ConfigManager.DefaultBackupCycle = cycle;
            MainWindow.mConfigManager.Save();
            return true;
        }
    }
}
