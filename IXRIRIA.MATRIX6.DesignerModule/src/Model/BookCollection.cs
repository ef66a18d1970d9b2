using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Excel;

namespace IXRIRIA.MATRIX6.DesignerModule.Model
{
    /// <summary>The open books of a session, found by their Excel workbook.</summary>
    public class BookCollection : List<BookModel>, IDisposable
    {
        /// <summary>The book of the workbook, or null.</summary>
        public BookModel this[Workbook wbobj]
        {
            get { return this.FirstOrDefault(b => b.BookObject == wbobj); }
        }

        /// <summary>The book with the report code, or null.</summary>
        public BookModel this[string code]
        {
            get { return this.FirstOrDefault(b => b.Code == code); }
        }

        /// <summary>True when a book has the name (case-insensitive).</summary>
        public bool ContainName(string name)
        {
            return this.Any(b => string.Compare(b.Name, name, true) == 0);
        }

        /// <summary>True when a book's name, without the extension ext, is bookName.</summary>
        public bool ContainBookName(string bookName, string ext)
        {
            return GetBookContainBookName(bookName, ext) != null;
        }

        public BookModel GetBookContainBookName(string bookName, string ext)
        {
            return this.FirstOrDefault(b => b.Name != null && string.Compare(ReplaceBookName(b.Name, ext), ReplaceBookName(bookName, ext), true) == 0);
        }

        /// <summary>The book name without the extension ext (compared without case).</summary>
        public static string ReplaceBookName(string name, string ext)
        {
            return !string.IsNullOrEmpty(ext) && name.EndsWith(ext, StringComparison.OrdinalIgnoreCase) ? name.Substring(0, name.Length - ext.Length) : name;
        }

        public void Dispose()
        {
            foreach (BookModel book in this.ToList()) book.Dispose();
            Clear();
        }
    }
}
