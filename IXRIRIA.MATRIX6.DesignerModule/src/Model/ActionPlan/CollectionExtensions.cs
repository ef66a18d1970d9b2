/*
 * Copies any sequence into a new ObservableCollection in enumeration order, and returns null
 * rather than an empty collection when the input is null.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;


namespace IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan
{
    /// <summary>
    /// Collection拡張メソッドします。
    /// </summary>
    public static class CollectionExtensions
    {
        /// <summary>
        /// IEnumerable<T> から ObservableCollection<T> に変換するメソッド
        /// </summary>
        /// <typeparam name="T">Tはclass</typeparam>
        /// <param name="enumerableList">IEnumerable<T>インスタンス</param>
        /// <returns>ObservableCollection<T></returns>
        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> enumerableList)
        {
            if (enumerableList == null)
            {
                return null;
            }

            var collection = new ObservableCollection<T>();
            // The whole sequence is read now, so later changes to the source are not reflected in
            // the returned collection.
            foreach (var cur in enumerableList)
            {
                collection.Add(cur);
            }
            return collection;
        }
    }
}
