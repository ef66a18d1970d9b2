// Stand-in for the DevExpress WinForms controls: called members only, built on the nearest WinForms control.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class XtraForm : Form
    {
    }

    public class XtraUserControl : UserControl
    {
    }

    public static class XtraMessageBox
    {
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, caption, buttons, icon);
        }
    }

    public class SimpleButton : Button
    {
    }

    public class LabelControl : Label
    {
        public LabelControl()
        {
            AutoSize = true;
            Appearance = new AppearanceObject();
            Appearance.Changed += () =>
            {
                if (Appearance.Options.UseBackColor) BackColor = Appearance.BackColor;
                if (Appearance.Options.UseForeColor) ForeColor = Appearance.ForeColor;
                if (Appearance.Options.UseFont && Appearance.Font != null) Font = Appearance.Font;
            };
        }
        public AppearanceObject Appearance { get; private set; }
    }

    public class PanelControl : Panel, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class GroupControl : GroupBox, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class SplitterControl : Splitter
    {
    }

    public class SplitContainerControl : SplitContainer, ISupportInitialize
    {
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
        public int SplitterPosition { get { return SplitterDistance; } set { SplitterDistance = value; } }
    }

    public class PopupContainerControl : Panel
    {
    }

    public class ListBoxControl : ListBox, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>A one-line text editor; EditValueChanged is raised when its text changes.</summary>
    public class TextEdit : TextBox
    {
        public TextEdit() { Properties = new RepositoryItemTextEdit(); }
        public RepositoryItemTextEdit Properties { get; private set; }
        public event EventHandler EditValueChanged;
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            EditValueChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public class MemoEdit : TextEdit
    {
        public MemoEdit() { Multiline = true; ScrollBars = ScrollBars.Vertical; }
    }

    /// <summary>A check box; EditValue is its checked state.</summary>
    public class CheckEdit : CheckBox
    {
        public CheckEdit() { Properties = new RepositoryItemCheckEdit(this); }
        public RepositoryItemCheckEdit Properties { get; private set; }
        public object EditValue { get { return Checked; } set { Checked = Convert.ToBoolean(value); } }
    }

    /// <summary>A drop-down list of objects; EditValue is the selected object, else the typed text.</summary>
    public class ComboBoxEdit : ComboBox
    {
        public ComboBoxEdit()
        {
            Properties = new RepositoryItemComboBox();
            Properties.Items.Changed += (s, e) => { Items.Clear(); foreach (object item in Properties.Items) Items.Add(item); };
        }
        public RepositoryItemComboBox Properties { get; private set; }
        public object EditValue
        {
            get { return SelectedItem ?? Text; }
            set { int i = Items.IndexOf(value); if (i >= 0) SelectedIndex = i; else { SelectedIndex = -1; Text = Convert.ToString(value); } }
        }
    }

    /// <summary>A drop-down list of ImageComboBoxItems; EditValue is the Value of the selected item.</summary>
    public class ImageComboBoxEdit : ComboBox
    {
        public ImageComboBoxEdit()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            Properties = new RepositoryItemImageComboBox();
            Properties.Items.Changed += (s, e) => { Items.Clear(); foreach (ImageComboBoxItem item in Properties.Items) Items.Add(item); };
        }
        public RepositoryItemImageComboBox Properties { get; private set; }
        public object EditValue
        {
            get { ImageComboBoxItem item = SelectedItem as ImageComboBoxItem; return item == null ? null : item.Value; }
            set { SelectedIndex = Properties.Items.IndexOfValue(value); }
        }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>The strings the controls show; the application sets its own.</summary>
    public class Localizer
    {
        public static Localizer Active { get; set; }
    }

    /// <summary>An entry of an image combo box: the text shown and the value it stands for.</summary>
    public class ImageComboBoxItem
    {
        public ImageComboBoxItem(string description, object value) { Description = description; Value = value; }
        /// <summary>The image is not shown by the plain combo box.</summary>
        public ImageComboBoxItem(string description, object value, int imageIndex) : this(description, value) { }
        internal string Description { get; private set; }
        internal object Value { get; private set; }
        public override string ToString() { return Description; }
    }

    public enum ButtonPredefines { Combo }

    public class EditorButton
    {
        /// <summary>The drop-down button; the combo box draws its own.</summary>
        public EditorButton(ButtonPredefines kind) { }
    }

    public enum PopupCloseMode { Normal, Cancel }

    public class ClosedEventArgs : EventArgs
    {
        internal ClosedEventArgs(PopupCloseMode closeMode) { CloseMode = closeMode; }
        public PopupCloseMode CloseMode { get; private set; }
    }

    public class QueryDisplayTextEventArgs : EventArgs
    {
    }

    public class QueryResultValueEventArgs : EventArgs
    {
    }

    /// <summary>A list that tells its editor when it changes, so the editor shows the new items.</summary>
    public class EditorItemCollection<T> : Collection<T>
    {
        internal event EventHandler Changed;
        public void AddRange(T[] items) { foreach (T item in items) Items.Add(item); OnChanged(); }
        protected override void InsertItem(int index, T item) { base.InsertItem(index, item); OnChanged(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); OnChanged(); }
        protected override void SetItem(int index, T item) { base.SetItem(index, item); OnChanged(); }
        protected override void ClearItems() { base.ClearItems(); OnChanged(); }
        private void OnChanged() { Changed?.Invoke(this, EventArgs.Empty); }
    }

    public class ImageComboBoxItemCollection : EditorItemCollection<ImageComboBoxItem>
    {
        internal int IndexOfValue(object value)
        {
            for (int i = 0; i < Count; i++) if (Equals(this[i].Value, value)) return i;
            return -1;
        }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>The settings of an editor, held apart from it so that a grid column or a bar item can share them.</summary>
    public class RepositoryItem : Component, ISupportInitialize
    {
        public string Name { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        public bool AutoHeight { get; set; }
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        private readonly CheckEdit owner;
        internal RepositoryItemCheckEdit(CheckEdit owner) { this.owner = owner; }
        public string Caption { get { return owner.Text; } set { owner.Text = value; } }
    }

    public class RepositoryItemComboBox : RepositoryItem
    {
        public RepositoryItemComboBox() { Items = new EditorItemCollection<object>(); Buttons = new List<EditorButton>(); }
        public EditorItemCollection<object> Items { get; private set; }
        public List<EditorButton> Buttons { get; private set; }
    }

    public class RepositoryItemImageComboBox : RepositoryItem
    {
        public RepositoryItemImageComboBox() { Items = new ImageComboBoxItemCollection(); Buttons = new List<EditorButton>(); }
        public ImageComboBoxItemCollection Items { get; private set; }
        public List<EditorButton> Buttons { get; private set; }
        public ImageList SmallImages { get; set; }
        public HorzAlignment GlyphAlignment { get; set; }
    }

    public class RepositoryItemMemoExEdit : RepositoryItem
    {
    }

    public class RepositoryItemPopupContainerEdit : RepositoryItem
    {
    }
}
