namespace IXRIRIA.WPF.Common.Views
{
    /// <summary>
    /// The header of a schema tree item: the object's name, code, description and kind.
    /// </summary>
    public class TreeListObject
    {
        public TreeListObject(string name, string description, TreeListObjectType type) : this(name, string.Empty, description, type)
        {
        }

        public TreeListObject(string name, string code, string description, TreeListObjectType type)
        {
            Name = name;
            Code = code;
            Description = description;
            Type = type;
        }

        public string Name { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        public TreeListObjectType Type { get; set; }

        public override string ToString()
        {
            return string.IsNullOrEmpty(Description) ? Name : string.Format("{0} ({1})", Name, Description);
        }
    }
}
