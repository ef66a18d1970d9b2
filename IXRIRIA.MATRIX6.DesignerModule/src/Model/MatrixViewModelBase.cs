/*
 * Base for view models: it creates the MatrixModel from the session property and keeps protected
 * slots for the active workbook and sheet, which derived classes fill.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Office.Interop.Excel;
using IXRIRIA.MATRIX6.DesignerModule.Interface;

namespace IXRIRIA.MATRIX6.DesignerModule.Model
{
    public class MatrixViewModelBase 
    {
        protected MatrixModel _model;
        protected BookModel _activeWorkbook;
        protected SheetModel _activeSheet;

        public MatrixModel Model { get { return _model; } }
        /// <summary>
        /// Only usable after the MatrixProperty constructor. The parameterless constructor leaves
        /// _model null, so this getter then throws NullReferenceException.
        /// </summary>
        public MatrixProperty Property { get { return this.Model.Property; } }
       
        public virtual bool IsRunning { get; set; }
        public virtual bool DisplayHeadings { get; set; }
        protected bool _isAppEnable = true;

        public MatrixViewModelBase()
        {
            
        }
        public MatrixViewModelBase(MatrixProperty property)
            : this()
        {
            _model = new MatrixModel ( property );
        }

        public void SendRepositoryLog()
        {
        }
    }
}
