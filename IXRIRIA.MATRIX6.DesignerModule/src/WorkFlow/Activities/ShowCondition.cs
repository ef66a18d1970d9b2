/*****************************************
* UI 를 show/hide 한다.(현재는 @Condition만 적용돼있다)
******************************************/
using System;
using System.Activities;
using System.Activities.Presentation;
using System.ComponentModel;
using System.Windows.Controls;
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities.XL;
using IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Model;
using IXRIRIA.ZENRELIO.Core.Util;

namespace IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities
{
    /// <summary>
    /// Asks the current workflow's view model to show or hide the condition UI named by Name for
    /// the current book.
    /// </summary>
    [Designer(typeof(ShowConditionDesigner))]
    public sealed class ShowCondition : XLActivityBase<Boolean>
    {
        #region Argument
        public String Name { get; set; }

        /// <summary>
        /// Shown by default; when false, Execute sends an empty name instead of Name.
        /// </summary>
        public Boolean IsShow { get; set; }

        public enConditionPosition Position { get; set; }
        public Int32 Width { get; set; }
        public Int32 Height { get; set; }
        public Boolean UseSplitter { get; set; }
        #endregion

        /// <summary>
        /// Starts shown, at the top position, with the localized display name.
        /// </summary>
        public ShowCondition() {
            IsShow = true;
            Position = enConditionPosition.Top;
            DisplayName = LanguageManager.ActShowHideCondition;
        }

        //ActionLogic 이 들어감
        protected override void Execute(NativeActivityContext context) {
            try {
                GetArguments(context);
                // Book and view model come from the shared XLWorkFlowModel.CurrentInstance; if it
                // or the call fails, the exception is only logged and the activity completes.
                var book = XLWorkFlowModel.CurrentInstance.Book;
                var name = Name;
                if (!IsShow) name = "";
                // The name goes in a SheetModel as both Code and Name.
                var sheet = new SheetModel() { Code = name, Name = name };
                // ShowHideCondition is called on the view model by name, passing the book, that
                // sheet and the IsShow flag.
                InvokeHelper.InvokeMethod(XLWorkFlowModel.CurrentInstance.ViewModel, "ShowHideCondition", book, sheet, this.IsShow);
            }
            catch (Exception ex) {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        protected override void CacheMetadata(NativeActivityMetadata metadata) {                        
            base.CacheMetadata(metadata);
        }
    }
}
