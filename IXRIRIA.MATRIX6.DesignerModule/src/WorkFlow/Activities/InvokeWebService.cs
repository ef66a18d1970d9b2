/*
 * Workflow activity that POSTs form-encoded data to a web address and returns the response as raw
 * text or as a DataTable. Execute resolves a relative URL against the model's BaseURL and, when
 * the model's SSOTokenOpen flag is not yet set, first posts to an SSO token address. It then
 * builds the body from ReportArgs, whose values are read from sheet ranges, posts it, and blocks
 * on an AutoResetEvent until the connection's ExecuteCompleted handler supplies the response.
 * Tabulate turns the first JSON array in that response into a table.
 */
using System;
using System.Linq;
using System.Activities;
using System.Collections.ObjectModel;
using System.Activities.Presentation.View;
using System.Activities.Presentation.Model;
using IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Model;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using System.Windows.Controls;
using System.ComponentModel;
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Util;
using System.Activities.Expressions;
using System.Windows;
using System.Threading;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.MATRIX6.DesignerModule.Common;
using IXRIRIA.MATRIX.MultiLanguagePack;
using System.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Xml.Linq;
using IXRIRIA.MATRIX6.DesignerModule.ActionPlan;

using IXRIRIA.MATRIX6.WorkFlowCore.Activities;

namespace IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities
{
    [Designer(typeof(InvokeWebServiceDesigner))]
    public sealed class InvokeWebService : XL.XLActivityBase<Object>
    {
        public static Uri CombineUri(string baseUri, string relativeOrAbsoluteUri)
        {
            return new Uri(new Uri(baseUri), relativeOrAbsoluteUri);
        }

        public static string CombineUriToString(string baseUri, string relativeOrAbsoluteUri)
		{
			// Base B and path p become "B/p", which Uri then normalizes; a result that is not an
			// absolute URI throws.
			string str = string.Format("{0}/{1}", baseUri, relativeOrAbsoluteUri);
			str = new Uri(str).AbsoluteUri;
			return str;
		}

        public InArgument<Object> URL { get; set; }
        public bool ConvertToTable { get; set; }
        /// <summary>
        /// B,E,K등을 Key=Value&amp;Key=Value형태로 파라메터로 날릴수 잇게 만들어진 것
        /// </summary>
        public ObservableCollection<KeyValueItem> ReportArgs { get; set; }

        public InvokeWebService()
        {
            this.DisplayName = LanguageManager.ActInvokeWebService;
            this.ReportArgs = new ObservableCollection<KeyValueItem>();
            this.ConvertToTable = true;
        }

        protected override void Execute(NativeActivityContext context)
        {
            string newURL = Convert.ToString(this.URL.Get(context));
            // Anything not starting with "http", in any letter case, is treated as relative; a
            // null URL value converts to an empty string and is also combined with the base.
            if (!newURL.StartsWith("http", StringComparison.CurrentCultureIgnoreCase))
            {
                // web url 인경우에는 
                newURL = InvokeWebService.CombineUriToString(_wfmodel.Property.BaseURL, newURL);

                // SSOTokenOpen is set after the first token request completes, so later runs on
                // the same model skip this block.
                if (!_wfmodel.SSOTokenOpen)
                {
                    string ssoUrl = Common.Util.GetSSOToken(_wfmodel.Property.BaseURL, _wfmodel.Property.UserCode, newURL);
                    DataSourceBase connection = _wfmodel.Property.GetConnection("");
                    AutoResetEvent sevt = new AutoResetEvent(false);
                    connection.ExecuteCompleted += (s, e) =>
                    {
                        sevt.Set();
                    };
                    connection.BeginPost(ssoUrl, "", enRequestType.TYPE_APPLICATION_FORMURLENCORD, null);
                    // Only completion is awaited; the token response itself is not read.
                    sevt.WaitOne();
                    _wfmodel.SSOTokenOpen = true;
                }

            }
            string customStr = "";
            foreach (KeyValueItem item in this.ReportArgs)
            {
                // Example: items K1 and K2 whose ranges hold "a b" and "c" give "K1=a%20b&K2=c";
                // an empty ReportArgs sends an empty body.
                if (!string.IsNullOrEmpty(customStr))
                    customStr += "&";
                // Each value is read as a sheet range address, so Value must hold an address, not
                // a literal. Keys and values are URL-encoded.
                string getValue = _wfmodel.ViewModel.GetRangeValue(item.Value, item.Value);
                customStr += string.Format("{0}={1}", Uri.EscapeDataString(item.Key ?? ""), Uri.EscapeDataString(getValue ?? ""));
            }

            AutoResetEvent evt = new AutoResetEvent(false);
            string response = "";
            DataSourceBase conn = _wfmodel.Property.GetConnection("");
            conn.StreamOption = 0;
            conn.ExecuteCompleted += (s, e) =>
            {
                // An error message is shown, but response is still taken from ResponseData and the
                // event is set, so Execute never waits on a failed call.
                if (!string.IsNullOrEmpty(e.Status.ErrorMessage))
                    _wfmodel.ViewModel.ShowMessageBox(e.Status.ErrorMessage);
                response = e.ResponseData;
                evt.Set();
            };
            conn.BeginPost(newURL, customStr, enRequestType.TYPE_APPLICATION_FORMURLENCORD, null);
            // Execute blocks here until the handler above runs; the handler's assignment to
            // response happens before Set, so response is filled in when WaitOne returns.
            evt.WaitOne();

            // ConvertToTable defaults to true in the constructor; when conversion fails Result
            // receives null, not the raw text.
            if (this.ConvertToTable)
                this.Result.Set(context, Tabulate(response)); 
            else
                this.Result.Set(context, response); //json

        }

        protected override void CacheMetadata(NativeActivityMetadata metadata)
        {
            base.CacheMetadata(metadata);
        }
        /// <summary>
        /// Returns null if the text is not a JSON object, holds no array, or cannot become a table;
        /// the error is logged.
        /// </summary>
        public static DataTable Tabulate(string json)
        {
            DataTable result = null;
            try
            {
                var jsonLinq = JObject.Parse(json);

                // Find the first array using Linq
                var srcArray = jsonLinq.Descendants().Where(d => d is JArray).First();
                var trgArray = new JArray();
                // Elements that are not objects, such as bare numbers in the array, are skipped.
                foreach (JObject row in srcArray.Children<JObject>())
                {
                    var cleanRow = new JObject();
                    foreach (JProperty column in row.Properties())
                    {
                        // Only include JValue types

                        if (column.Value is JValue)
                        {

                            cleanRow.Add(column.Name, column.Value);
                        }

                    }
                    trgArray.Add(cleanRow);
                }
                result = JsonConvert.DeserializeObject<DataTable>(trgArray.ToString());
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.MSG_DEBUG, ex.ToString());
            }
            return result;
        }
         
    }
}
