/*
 * Copies one configured cell range onto another through the clipboard, pasting values, formats or
 * both as the CopyValue and CopyFormat flags choose. Source and destination are stored as address
 * strings (From, To) and used as live Excel ranges. SyncRangeObjectFromAddress must resolve them
 * before Execute runs, and SyncAddressFromRangeObject writes the ranges back. Execute reports true
 * only when both ranges exist and no paste step throws, and it raises completion from finally.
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
    #region CopyPasteAction

    [DataContract]
    public class CopyPasteAction : ActionItem
    {

        //不做序列化(内部用)
        private Microsoft.Office.Interop.Excel.Range _rngTo = null;
        /// <summary>
        /// Live ranges used by Execute; if either is null, Execute skips the copy and returns
        /// false.
        /// </summary>
        private Microsoft.Office.Interop.Excel.Range _rngFrom = null;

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
        /// Report Address(Data)
        /// 配置元
        /// </summary>
        public string From
        {
            get
            {
                return getParamString("From", "");
            }
            set
            {
                setParam("From", value);
            }
        }

        /// <summary>
        /// Input Address(Data)
        /// 配置先
        /// </summary>
        public string To
        {
            get
            {
                return getParamString("To", "");
            }
            set
            {
                // This setter catches and logs its own failure, so a failed write of To does not
                // stop SyncAddressFromRangeObject from updating From afterwards.
                try
                {
                    setParam("To", value);
                }
                catch (Exception ex)
                {
                    IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.ERROR, ex.ToString());
                }
            }
        }

        /// <summary>
        /// CopyValue
        /// 値をコピーする
        /// </summary>
        public bool CopyValue
        {
            get
            {
                return getParamBoolean("CopyValue", true);
            }
            set
            {
                setParam("CopyValue", value);
            }
        }

        /// <summary>
        /// CopyFormat
        /// 書式をコピーする
        /// </summary>
        public bool CopyFormat
        {
            get
            {
                return getParamBoolean("CopyFormat", true);
            }
            set
            {
                setParam("CopyFormat", value);
            }
        }
        #endregion

        //Serialize=false(編集用)
        #region 編集用

        //なし

        #endregion

        #endregion

        public CopyPasteAction()
        {
            Name = "Copy & Paste";
        }

        public override void SyncAddressFromRangeObject()
        {
            try
            {

                // To is written first. A failing GetAddress call for To jumps to the catch and
                // skips From, but a failure inside To's setter does not.
                To = ExcelSheetViewModel.GetAddress(_rngTo);
                From = ExcelSheetViewModel.GetAddress(_rngFrom);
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
                // An unparseable address throws here; if To fails, From is not resolved either and
                // keeps its previous range.
                _rngTo = xlapp.Range[To];//リテラルアドレスから求まる
                _rngFrom = xlapp.Range[From];//リテラルアドレスから求まる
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

            try
            {
                // From -> Toのコピー
                Microsoft.Office.Interop.Excel.Application xlapp = (Microsoft.Office.Interop.Excel.Application)vm.AppObject;
                // Worked cases: with both flags true (the getters' fallback), the source is copied
                // once and values are pasted, then formats. Formats only takes the first branch.
                // Values only copies the source and pastes its values, not its formulas. Both
                // false copies and pastes nothing.
                if (_rngFrom != null && _rngTo != null)
                {

                    // Format + Valueのみ
                    if (CopyFormat == true && CopyValue == false)
                    {
                        // Formats only: copy to the clipboard and paste just the formats.
                        _rngFrom.Copy(Type.Missing);
                        // Only formats are pasted here, so the destination's existing values stay
                        // as they are.
                        _rngTo.PasteSpecial(XlPasteType.xlPasteFormats, XlPasteSpecialOperation.xlPasteSpecialOperationNone, Type.Missing, Type.Missing);
                    }
                    else
                    {
                        // Valueありの場合はコピー
                        if (CopyValue == true || CopyFormat == true)
                            _rngFrom.Copy(Type.Missing);
                        
                        // Valueのコピー
                        if (CopyValue == true)
                            _rngTo.PasteSpecial(XlPasteType.xlPasteValues, XlPasteSpecialOperation.xlPasteSpecialOperationNone, Type.Missing, Type.Missing);
                        
                        // Formatのコピー
                        if (CopyFormat == true)
                            _rngTo.PasteSpecial(XlPasteType.xlPasteFormats, XlPasteSpecialOperation.xlPasteSpecialOperationNone, Type.Missing, Type.Missing);
                        
                    }
                    // Reached even when both flags are false and nothing was pasted, so true means
                    // only that both ranges existed and no call threw.
                    result = true;

                }

            }
            catch (Exception ex)
            {
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.ERROR, ex.ToString());
            }
            finally
            {
                // Completion is raised after a success, a failure or a skipped copy alike.
                RaiseOnExecuteComplete(wb.GetFileArgs());
            }
            return result;
        }


        /// <summary>
        /// Duplicates the action through an XML round-trip into a new instance.
        /// </summary>
        public override object Clone()
        {
            //ACTION複製
            String serial = Global.SerializeXML<CopyPasteAction>(this);
            return Global.DeSerializeXML<CopyPasteAction>(serial);
        }

    }

    #endregion

}
