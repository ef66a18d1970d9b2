using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using IXRIRIA.MATRIX6.DesignerModule.Common;

namespace IXRIRIA.MATRIX6.DesignerModule.CommonUI.CRUD.Controls
{
    /// <summary>
    /// A node of the CRUD tree views: key and caption, its data row, children by key, a
    /// three-state check that follows children and parent, expansion and filter visibility.
    /// </summary>
    public class TreeViewNode : KeyValueItem, INotifyPropertyChanged
    {
        private bool? _checked = false;
        private bool _visible;
        private bool _isExpanded;
        private bool _expandDataOnly;

        public TreeViewNode()
        {
            Childrens = new KeyValueCollection();
        }

        public string Caption { get; set; }
        public string ParentKey { get; set; }
        public string ImageName { get; set; }
        public string ToolTipString { get; set; }
        public DataRow DataRow { get; set; }
        public TreeViewNode ParentNode { get; set; }
        public KeyValueCollection Childrens { get; set; }
        public ITreeViewNodeContainer View { get; set; }
        public int IndentSize { get; set; }
        public int FieldIndex { get; set; }
        public bool HideByFilter { get; set; }
        public bool HideCheckBox { get; set; }

        public int Depth { get; set; }

        public bool HasChildrens
        {
            get { return Childrens != null && Childrens.Count > 0; }
        }

        public bool? Checked
        {
            get { return _checked; }
            set { _checked = value; NotifyPropertyChanged("Checked"); }
        }

        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; NotifyPropertyChanged("Visible"); }
        }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set { setIsExpanded(value); View?.UpdateExpandList(); }
        }

        /// <summary>Sets the expansion (and the children's visibility) without telling the view.</summary>
        public void setIsExpanded(bool value)
        {
            _isExpanded = value;
            if (Childrens != null)
                foreach (TreeViewNode child in Childrens.OfType<TreeViewNode>())
                    child.Visible = value && (!_expandDataOnly || !child.HideByFilter);
            NotifyPropertyChanged("IsExpanded");
        }

        /// <summary>While set, expanding shows only the children the filter left visible.</summary>
        public void setExpandDataOnly(bool value)
        {
            _expandDataOnly = value;
        }

        public void Expand()
        {
            IsExpanded = true;
        }

        public void Collapsed()
        {
            IsExpanded = false;
        }

        public bool HasColumn(string column)
        {
            return DataRow != null && DataRow.Table.Columns.Contains(column);
        }

        public Type getColumnType(string column)
        {
            return HasColumn(column) ? DataRow.Table.Columns[column].DataType : null;
        }

        public object getData(string column)
        {
            return HasColumn(column) ? DataRow[column] : null;
        }

        public string getValue()
        {
            return Value;
        }

        public string getValue(string column)
        {
            return Convert.ToString(getData(column));
        }

        /// <summary>Gives node and all its descendants the check state.</summary>
        public void UpdateChildCheckState(TreeViewNode node, bool? isChecked)
        {
            node.Checked = isChecked;
            if (node.Childrens == null) return;
            foreach (TreeViewNode child in node.Childrens.OfType<TreeViewNode>())
                UpdateChildCheckState(child, isChecked);
        }

        /// <summary>Sets each ancestor to checked, unchecked or undetermined (null) from its children.</summary>
        public void UpdateParentCheckState(TreeViewNode parent)
        {
            while (parent != null && parent.HasChildrens)
            {
                var states = parent.Childrens.OfType<TreeViewNode>().Select(c => c.Checked).Distinct().ToList();
                parent.Checked = states.Count == 1 ? states[0] : null;
                parent = parent.ParentNode;
            }
        }

        public override object Clone()
        {
            return MemberwiseClone();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
