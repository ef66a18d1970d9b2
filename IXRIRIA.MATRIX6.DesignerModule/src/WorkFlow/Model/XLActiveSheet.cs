/*
 * Reads the name and code name of an Excel application's active worksheet, and looks up ranges on
 * that sheet by address. Each member fetches ActiveSheet again at call time and binds to it
 * dynamically, because the interop types ActiveSheet as object.
 */
using System;
using Microsoft.Office.Interop.Excel;
using IXRIRIA.ZENRELIO.Core.Util;

namespace IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Model
{
    public class XLActiveSheet
    {
        private Microsoft.Office.Interop.Excel.Application _xlapp;


        public string Name
        {
            get
            {
                dynamic sheet = null;
                sheet = this._xlapp.ActiveSheet;

                return sheet.Name;
            }
        }

        public string CodeName
        {
            get
            {
                dynamic sheet = null;
                sheet = this._xlapp.ActiveSheet;

                return sheet.CodeName;
            }
        }

        public XLActiveSheet(Microsoft.Office.Interop.Excel.Application xlapp)
        {
            this._xlapp = xlapp;
        }
        
        public Microsoft.Office.Interop.Excel.Range Range(string address)
        {
            Microsoft.Office.Interop.Excel.Range range = null;
            try
            {
                dynamic sheet = null;
                sheet = this._xlapp.ActiveSheet;
                // If the address is invalid, the lookup throws. The exception is logged as FATAL
                // and the method returns null, so callers must check for null.
                range = sheet.Range[address];
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.FATAL, ex.ToString());
            }

            return range;
        }
    }
}
