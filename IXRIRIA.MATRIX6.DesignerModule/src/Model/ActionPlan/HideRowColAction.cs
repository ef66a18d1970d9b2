using System;
using System.Runtime.Serialization;
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.MATRIX6.DesignerModule.Util;
using IXRIRIA.ZENRELIO.Core.Util;
using Range = Microsoft.Office.Interop.Excel.Range;

namespace IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan
{
    /// <summary>
    /// Hides, shows or toggles the rows (an entire-row address) or else the columns of a range.
    /// HideOption: 0 toggle, 1 hide, 2 show (the workflow's enShowHide).
    /// </summary>
    [DataContract]
    public class HideRowColAction : ActionItem
    {
        private Range _rng = null;

        public override string HelpText { get { return LanguageManager.ActHideRowCol; } }

        public string Range
        {
            get { return getParamString("Range", ""); }
            set { setParam("Range", value); }
        }

        public int HideOption
        {
            get { return getParamInt("HideOption", 0); }
            set { setParam("HideOption", value); }
        }

        public HideRowColAction()
        {
            Name = "HideRowCol";
        }

        public override void SyncAddressFromRangeObject()
        {
            try
            {
                Range = ExcelSheetViewModel.GetAddress(_rng);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        public override void SyncRangeObjectFromAddress(Microsoft.Office.Interop.Excel.Application xlapp)
        {
            try
            {
                _rng = xlapp.Range[Range];
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        public override object Execute(Interface.BelveLiaViewModel vm, BookModel wb, object[] args)
        {
            bool result = false;
            try
            {
                if (_rng != null)
                {
                    Range rowCol = _rng.Address == _rng.EntireRow.Address ? _rng.EntireRow : _rng.EntireColumn;
                    bool hide = HideOption == 1 || (HideOption == 0 && !(bool)rowCol.Hidden);
                    rowCol.Hidden = hide;
                    result = true;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
            finally
            {
                RaiseOnExecuteComplete(wb.GetFileArgs());
            }
            return result;
        }

        public override object Clone()
        {
            return Global.DeSerializeXML<HideRowColAction>(Global.SerializeXML<HideRowColAction>(this));
        }
    }
}
