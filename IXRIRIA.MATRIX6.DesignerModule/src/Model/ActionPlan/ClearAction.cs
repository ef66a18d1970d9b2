/*
 * Clears a configured cell range when run. The target is held both as an address string and as an
 * Excel range. SyncRangeObjectFromAddress resolves the string, SyncAddressFromRangeObject writes
 * the range's address back, and Execute acts only on the resolved range. Errors are logged rather
 * than thrown, and completion is raised from finally.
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
    #region ClearAction

    [DataContract]
    public class ClearAction : ActionItem
    {

        //不做序列化(内部用)
        private Microsoft.Office.Interop.Excel.Range _rng = null;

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
        /// Range Address(Data)
        /// クリア対象範囲
        /// </summary>
        public string Range
        {
            get
            {
                return getParamString("Range", "");
            }
            set
            {
                setParam("Range", value);
            }
        }

        #endregion

        //Serialize=false(編集用)
        #region 編集用

        //なし

        #endregion

        #endregion

        public ClearAction()
        {
            Name = "Clear";
        }

        public override void SyncAddressFromRangeObject()
        {
            try
            {
                // Replaces the stored address with that of the live range; if GetAddress throws,
                // the old address is kept.
                Range = ExcelSheetViewModel.GetAddress(_rng); //選択範囲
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
                // If the address cannot be resolved, the exception is logged and _rng keeps
                // whatever it held before. Execute may then act on an earlier range, or do nothing
                // if none was ever resolved.
                _rng = xlapp.Range[Range];//リテラルアドレスから求まる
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
                // Range.Clear removes both contents and formatting. With no resolved range nothing
                // is cleared, but completion is still raised.
                if (_rng != null) _rng.Clear();
            }
            catch (Exception ex)
            {
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.ERROR, ex.ToString());
            }
            finally
            {
                RaiseOnExecuteComplete(wb.GetFileArgs());
            }
            return result;
        }


        /// <summary>
        /// Duplicates the action through an XML round-trip, giving a separate instance with the
        /// same stored address.
        /// </summary>
        public override object Clone()
        {
            //ACTION複製
            String serial = Global.SerializeXML<ClearAction>(this);
            return Global.DeSerializeXML<ClearAction>(serial);
        }

    }

    #endregion


}
