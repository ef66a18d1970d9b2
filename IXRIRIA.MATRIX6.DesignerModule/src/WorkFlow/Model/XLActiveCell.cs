/*
 * Exposes the address, row, column and values of the active cell of an Excel application reached
 * through COM interop. Each property reads the application's ActiveCell again, so a result
 * reflects whichever cell is active at the moment of the read.
 */
using Microsoft.Office.Interop.Excel;
using System.Reflection;

namespace IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Model
{
    public class XLActiveCell
    {
        private Microsoft.Office.Interop.Excel.Application _xlapp;

        public string Address
        {
            get
            {
                // Missing.Value leaves the optional arguments at Excel's defaults. With xlA1 the
                // address is returned in absolute A1 style, so row 3, column 2 gives $B$3.
                return this._xlapp.ActiveCell.get_Address(Missing.Value, Missing.Value, XlReferenceStyle.xlA1, Missing.Value, Missing.Value);
            }
        }

        public int Row
        {
            get
            {
                return this._xlapp.ActiveCell.Row;
            }
        }

        public int Column
        {
            get
            {
                return this._xlapp.ActiveCell.Column;
            }
        }
        public object Value
        {
            get
            {
                return this._xlapp.ActiveCell.get_Value(Missing.Value);
            }
        }

        public object Value2
        {
            get
            {
                // Value2 returns the raw cell content, without the currency and date conversion
                // that Value applies.
                return this._xlapp.ActiveCell.Value2;
            }
        }

        public XLActiveCell(Microsoft.Office.Interop.Excel.Application xlapp)
        {
            this._xlapp = xlapp;
        }



    }
}
