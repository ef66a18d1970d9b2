using IXRIRIA.WPF.Common.Interfaces;

namespace IXRIRIA.WPF.Common.Models
{
    /// <summary>
    /// The tag a query request carries to its result: the tab that ran it and its result receiver.
    /// </summary>
    public class QuerySelectTagData
    {
        public object SelectedItem { get; set; }
        public IDBBindingObject ViewModel { get; set; }
        public string Query { get; set; }
        public string SyntaxCheckQuery { get; set; }
        public int OffsetRow { get; set; }
        public bool IsiBigQuery { get; set; }
        public object Tag { get; set; }
    }
}
