/*
 * Shared base for the Excel workflow activities. CacheMetadata picks up
 * XLWorkFlowModel.CurrentInstance into _wfmodel, and GetArguments later replaces it with the "app"
 * value read from the running activity's data context. The protected Sync helpers convert between
 * string arguments and live Excel Range or Worksheet objects through the static
 * XLWorkFlowModel.ExcelApp. Range arguments are only synced when they are plain literals. Every
 * helper catches its exceptions and writes them to MTXTrace, so a failure leaves the ref target
 * unchanged or returns a default value instead of throwing.
 */
using System;
using System.Activities;
using System.Activities.Expressions;
using System.Activities.Presentation.Metadata;
using System.ComponentModel;
using System.Drawing.Design;

using Microsoft.Office.Interop.Excel;
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Model;
using IXRIRIA.ZENRELIO.Core.Util;


namespace IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities.XL
{
    public class XLActivityBase<T> : NativeActivity< T>
    {
        #region プロパティ
      
        /// <summary>
        /// Written both at metadata time and at run time; after a failed GetArguments it is null.
        /// </summary>
        protected XLWorkFlowModel _wfmodel;
        public XLWorkFlowModel WFModel{get {return _wfmodel;}}

        /// <summary>
        /// Falls back to DisplayName unless a derived activity overrides it.
        /// </summary>
        public virtual string DiagramText
        {
            get
            {
                return DisplayName;
            }
        }
        #endregion

        #region public method
        /// <summary>
        /// Both sync hooks do nothing by default; a derived activity that keeps Range or Worksheet
        /// objects can override them by calling the protected Sync helpers below.
        /// </summary>
        public virtual void SyncRangeObjectFromAddress(Microsoft.Office.Interop.Excel.Application xlapp)
        {
        }
        public virtual void SyncAddressFromRangeObject()
        {
        }

        #endregion

        #region private methods

        protected override void CacheMetadata(NativeActivityMetadata metadata)
        {
            try
            {
                base.CacheMetadata(metadata);
                // Runs after base.CacheMetadata, so if the base call throws, _wfmodel keeps its
                // previous value.
                _wfmodel = XLWorkFlowModel.CurrentInstance;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        /// <summary>
        /// Does nothing here, so an activity that does not override Execute never sets its Result.
        /// </summary>
        protected override void Execute(NativeActivityContext context)
        {

        }

        

        /// <summary>
        /// workflowのアーギュメント取得
        /// </summary>
        /// <param name="context"></param>
        protected void GetArguments(ActivityContext context)
        {
            try
            {
                // GetArgument returns null on any failure, so this can overwrite the instance
                // captured in CacheMetadata with null.
                _wfmodel = GetArgument(context, "app");
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        /// <summary>
        /// アーギュメント取得
        /// </summary>
        /// <param name="context"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        protected XLWorkFlowModel GetArgument(ActivityContext context, string name)
        {
            XLWorkFlowModel CompatApp = null;

            try
            {
                // Obtain the runtime value of the Excel Application input argument
                PropertyDescriptor Prop = context.DataContext.GetProperties()[name];
                // If no property has this name, the indexer yields null and GetValue throws. If
                // the value is not an XLWorkFlowModel, the cast throws. Either way the catch logs
                // the error and null is returned.
                CompatApp = (XLWorkFlowModel)Prop.GetValue(context.DataContext);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
            return CompatApp;
        }
        /// <summary>
        /// InArgumentがアドレスか判定する
        /// 判定基準はリテラルかどうかのみにしている。
        /// </summary>
        /// <param name="arg"></param>
        /// <returns></returns>
        protected bool IsAddress(InArgument<string> arg)
        {
            bool IsAddress = false;
            try
            {
                if (arg != null && arg.Expression != null)
                {
                    // The check needs an exact type match, so a literal such as "A1:B2" counts as
                    // an address, while a variable or any other expression gives false.
                    if (arg.Expression.GetType() == typeof(System.Activities.Expressions.Literal<string>))
                    {
                        IsAddress = true;
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
            return IsAddress;
        }

        /// <summary>
        /// XLRange * XLRangeEntity
        /// </summary>
        /// <param name="arg"></param>
        /// <param name="rng"></param>
        protected void SyncArgumentFromObject(ref InArgument<string> arg, Microsoft.Office.Interop.Excel.Range rng)
        {
            try
            {
                if (IsAddress(arg))
                {
                    // Only literal arguments are rewritten, so an argument bound to an expression
                    // is kept as it is; a null range also leaves arg untouched.
                    if(rng != null) arg.Expression = new Literal<string> { Value = IXRIRIA.MATRIX6.DesignerModule.Model.ExcelSheetViewModel.GetAddress(rng) };
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }
        protected void SyncObjectFromArgument(ref Microsoft.Office.Interop.Excel.Range rng, InArgument<string> arg)
        {
            try
            {
                if (XLWorkFlowModel.ExcelApp != null)
                    if (IsAddress(arg)) rng = XLWorkFlowModel.ExcelApp.Range[arg.Expression.ToString()];
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        /// <summary>
        /// XLSheet * XLSheet
        /// </summary>
        /// <param name="sh"></param>
        /// <param name="arg"></param>
        protected void SyncArgumentFromObject(ref string arg, Microsoft.Office.Interop.Excel.Worksheet sh)
        {
            try
            {
                // Logs the incoming value before it may be replaced by the sheet name.
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.SYSTEM, "SyncArgumentFromObject start arg:{0}", arg);
                if (sh != null) arg = sh.Name;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }
        protected void SyncObjectFromArgument(ref Microsoft.Office.Interop.Excel.Worksheet sh, string arg)
        {
            MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.SYSTEM, "SyncObjectFromArgument start arg:{0}", arg);
            try
            {
                // Only the active workbook is searched. The == comparison is case-sensitive, so
                // "sheet1" does not match a sheet named "Sheet1". With no match, sh keeps its
                // previous value.
                if ((XLWorkFlowModel.ExcelApp != null) && (!string.IsNullOrEmpty(arg)) && (XLWorkFlowModel.ExcelApp.ActiveWorkbook  != null))
                    foreach (Microsoft.Office.Interop.Excel.Worksheet xlsh in XLWorkFlowModel.ExcelApp.ActiveWorkbook.Worksheets)
                    {
                        if (xlsh.Name == arg) sh = (Microsoft.Office.Interop.Excel.Worksheet)XLWorkFlowModel.ExcelApp.ActiveWorkbook.Worksheets[arg];
                    }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, "arg:{0} err:{1}",arg,  ex.ToString());
            }
        }
        #endregion

    }
}
