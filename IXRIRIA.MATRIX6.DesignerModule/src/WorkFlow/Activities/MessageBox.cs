/*****************************************
* 메세지박스
******************************************/
using System;
using System.Activities;
using System.ComponentModel;
using System.Windows;
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities.XL;
using IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Model;
using IXRIRIA.ZENRELIO.Core.Util;

namespace IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities
{
    /// <summary>
    /// Shows a message box through the workflow model's XAPI object and stores the button the user
    /// chose as this activity's MessageBoxResult.
    /// </summary>
    [Designer(typeof(MessageBoxDesigner))]
    public sealed class MessageBox : XLActivityBase<MessageBoxResult>
    {
        #region Argument
        public InArgument<object> Message { get; set; }

        public InArgument<string> Caption { get; set; }

        public InArgument<int> Options { get; set; }

        public MessageBoxImage Icon { get; set; }

        public MessageBoxButton Button { get; set; }

        public MessageBoxResult DefaultResult { get; set; }
        #endregion

        /// <summary>
        /// Diagram label: the bound Message expression's text, or empty when none is bound or
        /// reading it throws, in which case the error is logged.
        /// </summary>
        public override string DiagramText {
            get {
                string text = "";
                try {
                    if (Message != null && Message.Expression != null) {
                        // Visual Basic expressions are read through dynamic to get ExpressionText,
                        // the text as typed; other expression types fall back to ToString.
                        if (Message.Expression.GetType() == typeof(Microsoft.VisualBasic.Activities.VisualBasicValue<object>)) {
                            dynamic value = Message.Expression;
                            text = value.ExpressionText;
                        }
                        else {
                            text = Message.Expression.ToString();
                        }
                    }
                }
                catch (Exception ex) {
                    MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
                }
                return text;
            }
        }

        public MessageBox() {
            DisplayName = LanguageManager.ActMessageBox;
        }

        //ActionLogic 이 들어감
        protected override void Execute(NativeActivityContext context) {
            GetArguments(context);
            var caption = Caption.Get(context);
            // A null or empty caption falls back to the localized default title.
            if(string.IsNullOrEmpty(caption)) caption = LanguageManager.MessageTitile;
            // Convert.ToString gives an empty string for a null message and the object's text
            // otherwise.
            var message = Convert.ToString(Message.Get(context));
            // XAPI's MessageBox method is called by name with the message, Button as an int and
            // the caption; the returned object is unboxed to MessageBoxResult.
            var result = (MessageBoxResult)InvokeHelper.InvokeMethod(_wfmodel.XAPI, "MessageBox", message, (int)Button, caption);
            Result.Set(context, result);
        }

        protected override void CacheMetadata(NativeActivityMetadata metadata) {                        
            base.CacheMetadata(metadata);
        }
    }

    /// <summary>
    /// Holds one value of type T, writable through Value and also readable as Object.
    /// </summary>
    public class Wrapped<T> {
        public Wrapped(T init) {
            Value = init;
        }
        public T Value {
            get;
            set;
        }
        public T Object {
            get { return Value; }
        }
    }
}
