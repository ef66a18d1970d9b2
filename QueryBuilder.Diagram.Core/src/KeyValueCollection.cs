using System.Collections.ObjectModel;

namespace QueryBuilder.Diagram.Core
{
    /// <summary>
    /// A set of keys in the order they were first added: adding a key already held does nothing.
    /// </summary>
    public class KeyValueCollection : Collection<string>
    {
        protected override void InsertItem(int index, string item)
        {
            if (Contains(item)) return;
            base.InsertItem(index, item);
        }
    }
}
