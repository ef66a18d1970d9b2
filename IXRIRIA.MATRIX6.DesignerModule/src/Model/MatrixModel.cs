/*
 * Root of the designer's data: it owns the collection of BookModel objects tied to open Excel
 * workbooks, along with the session property, a default output property and a recent-files list.
 * Books are looked up by workbook object through the collection's indexer, or by code through a
 * linear scan. GetBook creates books on demand, and AddBook simply calls it. Disposing the model
 * disposes the book collection.
 */
using System;
using System.Collections.Generic;
using System.Data.Odbc;

using IXRIRIA.ZENRELIO.Core.Util;

using IXRIRIA.MATRIX6.DesignerModule.Interface;
using IXRIRIA.MATRIX6.DesignerModule.Collection;
using Microsoft.Office.Interop.Excel;
using IXRIRIA.MATRIX6.DesignerModule.Views;

namespace IXRIRIA.MATRIX6.DesignerModule.Model
{
    public class MatrixModel : BelveLiaModel, IDisposable
    {
        private MatrixProperty _property;
        private BookCollection _books;

        // 기본 출력속성. 보관용.
        private DataOutputProperty _defaultOutputProperty;

        public MatrixProperty Property { get { return _property; } }
        public BookCollection Books { get { return _books; } }
       
        public bool IsDesignerMode
        {
            get
            {
                bool rtn = false;
                // A missing property counts as not being in designer mode.
                if (_property != null)
                { 
                    rtn = _property.IsDesignerMode;
                }
                return rtn;
            }
        }

        public DataOutputProperty DefaultOutputProperty{
            get
            {
                return _defaultOutputProperty;
            }
        }

        private RecentFiles _recentFiles;

        public MatrixModel(MatrixProperty property)
        {
            _property = property;
            _books = new BookCollection();
            _defaultOutputProperty = new DataOutputProperty();
            _recentFiles = new RecentFiles();
        }

        public void Dispose()
        {
            Books.Dispose();
        }

        public BookModel GetBook(Microsoft.Office.Interop.Excel.Workbook wbobj, bool addNoExist = true)
        {
            BookModel book = _books[wbobj];
            // The collection indexer yields null for an unknown workbook. With addNoExist false
            // that null is returned; otherwise a new BookModel linked back to this model is
            // created and stored.
            if (book == null && addNoExist)
            {
                 book = new BookModel(wbobj, this);
                _books.Add(book);
            }
            return book;
        }

        public BookModel GetBook ( string code )
        {
            BookModel book = null;
            // Returns the first book whose Code matches, or null when none does.
            foreach ( BookModel bm in _books )
            {
                if ( bm.Code == code )
                {
                    book = bm;
                    break;
                }
            }
            return book;
        }

        public void RemoveBook(Microsoft.Office.Interop.Excel.Workbook wbobj)
        {
            BookModel book = _books[wbobj];
            if (book != null)
            {
                _books.Remove(book);
                // The book is disposed only after it has left the collection.
                book.Dispose();
            }
        }

        public void RemoveBook ( BookModel wb )
        {
            // Unlike the Workbook overload, this one does not dispose the book, so the caller
            // remains responsible for it.
            _books.Remove(wb);
        }

        public BookModel AddBook(Microsoft.Office.Interop.Excel.Workbook wbObj)
        {
            return this.GetBook(wbObj, true);
        }

        public void UpdateRecentFileList(MatrixFileArgs args)
        {
            _recentFiles.Add(args);
            // The list is saved to the registry after every single addition.
            _recentFiles.SaveRegistry();
        }
        public string GetRecentFileList()
        {
            return _recentFiles.GetJSonData();
        }
    }
}
