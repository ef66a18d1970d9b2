/*
 * Records where a cell sits and what it holds: when run with a range argument, it writes that
 * range's row number, column number and value into three configured cells. The three targets are
 * kept both as address strings (Row, Column, Value) and as live Excel ranges.
 * SyncRangeObjectFromAddress must resolve the strings into ranges before Execute can write, and
 * SyncAddressFromRangeObject copies the ranges back into the strings. Each method logs and
 * swallows its own exceptions, and Execute raises the completion event from finally whether or not
 * the writes succeeded.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Windows;
using IXRIRIA.MATRIX6.DesignerModule.Interface;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.MATRIX6.DesignerModule.Util;
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.MATRIX6.DesignerModule.Helper;
using Microsoft.Office.Interop.Excel;
using Application = Microsoft.Office.Interop.Excel.Application;

namespace IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan
{
    #region CellInfoAction

    [DataContract]
    public class CellInfoAction : ActionItem
    {

        //不做序列化(内部用)
        private Microsoft.Office.Interop.Excel.Range _rngRow = null;
        /// <summary>
        /// Live target ranges used by Execute; they stay null until SyncRangeObjectFromAddress
        /// resolves the stored addresses.
        /// </summary>
        private Microsoft.Office.Interop.Excel.Range _rngColumn = null;
        private Microsoft.Office.Interop.Excel.Range _rngValue = null;

        #region プロパティ(基底クラスのオーバーライド)
        public override string HelpText
        {
            get
            {
                return "";
            }
        }

        //Serialize
        #region 基本データ
        //Addressベースのデータ
        /// <summary>
        /// Row Address(Data)
        /// 先頭行
        /// </summary>
        public string Row
        {
            get
            {
                return getParamString("Row", "");


            }
            set
            {
                setParam("Row", value);
            }
        }

        /// <summary>
        /// Column Address(Data)
        /// 先頭列
        /// </summary>
        public string Column
        {
            get
            {
                return getParamString("Column", "");


            }
            set
            {
                setParam("Column", value);
            }
        }

        /// <summary>
        /// Value Address(Data)
        /// 値
        /// </summary>
        public string Value
        {
            get
            {
                return getParamString("Value", "");


            }
            set
            {
                setParam("Value", value);
            }
        }



        #endregion

        //Serialize=false(編集用)
        #region 編集用

        //なし

        #endregion

        #endregion

        public CellInfoAction()
        {
            Name = "Get Cell Info";
        }

        public override void SyncAddressFromRangeObject()
        {
            try
            {
                Row = ExcelSheetViewModel.GetAddress(_rngRow); //行
                Column = ExcelSheetViewModel.GetAddress(_rngColumn); //列
                Value = ExcelSheetViewModel.GetAddress(_rngValue); //値
            }
            catch (Exception ex)
            {
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.ERROR, ex.ToString());
            }

        }

        public override void SyncRangeObjectFromAddress(Microsoft.Office.Interop.Excel.Application xlapp)
        {
            try
            {
                // Application.Range parses each address string; an address Excel cannot parse
                // throws here, so the fields after it keep their previous range objects.
                _rngRow = xlapp.Range[Row];//リテラルアドレスから求まる
                _rngColumn = xlapp.Range[Column];//リテラルアドレスから求まる
                _rngValue = xlapp.Range[Value];//リテラルアドレスから求まる
            }
            catch (Exception ex)
            {
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }


        public override object Execute(Interface.BelveLiaViewModel vm, BookModel wb, object[] args)
        {
            //true:処理成功
            //false:失敗
            bool result = false;
            Microsoft.Office.Interop.Excel.Range rng = null;

            try
            {
                Microsoft.Office.Interop.Excel.Application xlapp = (Microsoft.Office.Interop.Excel.Application)vm.AppObject;
                // args[0] is expected to be the source range. A null entry skips the writes, while
                // an empty args array or a non-Range object throws and is only logged.
                rng = (Microsoft.Office.Interop.Excel.Range)args[0];
                if (rng != null)
                {
                    // Row and Column give the 1-based position of the source's first cell, so a
                    // source at C5 writes 5 and 3.
                    _rngRow.Value = rng.Row;
                    _rngColumn.Value = rng.Column;
                    _rngValue.Value = rng.Value;
                }

            }
            catch (Exception ex)
            {
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.ERROR, ex.ToString());
            }
            finally
            {
                // Raised even after a failed write, so whoever waits on this action still hears
                // that it ended.
                RaiseOnExecuteComplete(wb.GetFileArgs());
            }
            return result;
        }


        /// <summary>
        /// Duplicates the action by writing it to XML text and reading that text back into a new,
        /// separate instance.
        /// </summary>
        public override object Clone()
        {
            //ACTION複製
            String serial = Global.SerializeXML<CellInfoAction>(this);
            return Global.DeSerializeXML<CellInfoAction>(serial);
        }

    }

    #endregion


}
