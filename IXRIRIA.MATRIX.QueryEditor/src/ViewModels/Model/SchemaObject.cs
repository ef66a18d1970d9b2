using System.Collections.Generic;
using System.ComponentModel;

namespace IXRIRIA.MATRIX.QueryEditor.ViewModels.Model
{
    /// <summary>
    /// A node of the schema tree: a database, schema, folder, table, view or column, with its children
    /// (loaded when it is expanded) and, for a column, its type, position, key position and nullability.
    /// </summary>
    public class SchemaObject : INotifyPropertyChanged
    {
        private bool isExpanded;
        private bool isSelected;

        public event PropertyChangedEventHandler PropertyChanged;

        public SchemaObject()
        {
        }

        public SchemaObject(string name, string description, enSchemaObjectType type)
        {
            Name = name;
            Description = description;
            Type = type;
        }

        /// <summary>A table list row: TABLE_TYPE is the name of an enSchemaObjectType (TABLE, VIEW, ...).</summary>
        public SchemaObject(string name, string description, string tableType)
            : this(name, description, ParseType(tableType))
        {
        }

        private static enSchemaObjectType ParseType(string tableType)
        {
            enSchemaObjectType type;
            return System.Enum.TryParse(tableType, true, out type) ? type : enSchemaObjectType.TABLE;
        }

        public string Name { get; set; }
        public string Description { get; set; }
        public enSchemaObjectType Type { get; set; }
        public string DataTypeDescription { get; set; }
        public string Position { get; set; }
        public string PKPosition { get; set; }
        public bool Nullable { get; set; }
        public SchemaObject Parent { get; set; }
        public List<SchemaObject> Childs { get; set; } = new List<SchemaObject>();

        public bool IsExpanded
        {
            get { return isExpanded; }
            set { isExpanded = value; OnPropertyChanged("IsExpanded"); }
        }

        public bool IsSelected
        {
            get { return isSelected; }
            set { isSelected = value; OnPropertyChanged("IsSelected"); }
        }

        private void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
