/*
 * Builds a WinForms right-click menu for the editor whose items forward to the undo, redo, cut,
 * copy, paste, delete and select-all commands of the main frame's edit menu. SetLanguage creates
 * the items in a fixed order: 0 undo, 1 redo, 2 separator, 3 cut, 4 copy, 5 paste, 6 delete, 7
 * separator, 8 select all. OnPopup relies on those positions to enable each item from its
 * command's CanExecute, so SetLanguage must run before the menu first opens.
 */
using System;
using System.Collections.Generic;
using IXRIRIA.WPF.Common.Interfaces;
using IXRIRIA.WPF.Common.Models;
using MenuItem = System.Windows.Forms.MenuItem;
using IXRIRIA.WPF.QueryEditor.Managers;

namespace IXRIRIA.WPF.QueryEditor.Views.SubForms
{
    public class ContextMenuForEditor : System.Windows.Forms.ContextMenu, ILanguageControl
    {
        public ContextMenuForEditor() { }

        public void SetLanguage(Dictionary<string, UIText> langDict)
        {
            // Clearing first lets the language be switched more than once without duplicating
            // items.
            MenuItems.Clear();
            // Each key must be present in the dictionary, since the indexer throws
            // KeyNotFoundException for a missing key.
            MenuItems.Add(new MenuItem(langDict["qemiUndo"].ToString(), ClickOnUndoMenuItem));
            MenuItems.Add(new MenuItem(langDict["qemiRedo"].ToString(), ClickOnRedoMenuItem));
            MenuItems.Add(new MenuItem("-"));

            MenuItems.Add(new MenuItem(langDict["qemiCut"].ToString(), ClickOnCutMenuItem));
            MenuItems.Add(new MenuItem(langDict["qemiCopy"].ToString(), ClickOnCopyMenuItem));
            MenuItems.Add(new MenuItem(langDict["qemiPaste"].ToString(), ClickOnPasteMenuItem));
            MenuItems.Add(new MenuItem(langDict["qemiDelete"].ToString(), ClickOnDeleteMenuItem));

            MenuItems.Add(new MenuItem("-"));

            MenuItems.Add(new MenuItem(langDict["qemiAllSelect"].ToString(), ClickOnSelectAllMenuItem));
        }

        /// <summary>
        /// Each handler runs the matching edit menu command with a null parameter, so the menu and
        /// the main edit menu act the same way.
        /// </summary>
        void ClickOnUndoMenuItem(object sender, EventArgs args)
        {
            EditorManager.Instance.MainFrame.mainMenu.miEdit.UndoEditorCommand.Execute(null);
        }

        void ClickOnRedoMenuItem(object sender, EventArgs args)
        {
            EditorManager.Instance.MainFrame.mainMenu.miEdit.RedoEditorCommand.Execute(null);
        }

        void ClickOnCutMenuItem(object sender, EventArgs args)
        {
            EditorManager.Instance.MainFrame.mainMenu.miEdit.CutEditorCommand.Execute(null);
        }

        void ClickOnCopyMenuItem(object sender, EventArgs args)
        {
            EditorManager.Instance.MainFrame.mainMenu.miEdit.CopyEditorCommand.Execute(null);
        }

        void ClickOnPasteMenuItem(object sender, EventArgs args)
        {
            EditorManager.Instance.MainFrame.mainMenu.miEdit.PasteEditorCommand.Execute(null);
        }

        void ClickOnDeleteMenuItem(object sender, EventArgs args)
        {
            EditorManager.Instance.MainFrame.mainMenu.miEdit.DeleteEditorCommand.Execute(null);
        }

        void ClickOnSelectAllMenuItem(object sender, EventArgs args)
        {
            EditorManager.Instance.MainFrame.mainMenu.miEdit.AllSelectEditorCommand.Execute(null);
        }

        /// <summary>
        /// Enables each item from its command's CanExecute as the menu opens. The separators at 2
        /// and 7 are skipped.
        /// </summary>
        protected override void OnPopup(EventArgs e)
        {
            base.OnPopup(e);

            MenuItems[0].Enabled = EditorManager.Instance.MainFrame.mainMenu.miEdit.UndoEditorCommand.CanExecute(null);
            MenuItems[1].Enabled = EditorManager.Instance.MainFrame.mainMenu.miEdit.RedoEditorCommand.CanExecute(null);

            MenuItems[3].Enabled = EditorManager.Instance.MainFrame.mainMenu.miEdit.CutEditorCommand.CanExecute(null);
            MenuItems[4].Enabled = EditorManager.Instance.MainFrame.mainMenu.miEdit.CopyEditorCommand.CanExecute(null);
            MenuItems[5].Enabled = EditorManager.Instance.MainFrame.mainMenu.miEdit.PasteEditorCommand.CanExecute(null);
            MenuItems[6].Enabled = EditorManager.Instance.MainFrame.mainMenu.miEdit.DeleteEditorCommand.CanExecute(null);

            MenuItems[8].Enabled = EditorManager.Instance.MainFrame.mainMenu.miEdit.AllSelectEditorCommand.CanExecute(null);
        }
    }
}
