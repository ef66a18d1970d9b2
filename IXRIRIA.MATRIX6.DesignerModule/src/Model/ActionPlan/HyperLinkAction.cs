using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.MATRIX6.DesignerModule.Util;
using IXRIRIA.ZENRELIO.Core.Util;
using KeyValueItem = IXRIRIA.MATRIX6.DesignerModule.Common.KeyValueItem;
using Worksheet = Microsoft.Office.Interop.Excel.Worksheet;

namespace IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan
{
    /// <summary>
    /// A link from a cell: to a sheet of the book (activated, and refreshed when IsRefresh) or to
    /// another report opened with the link parameters.
    /// </summary>
    [DataContract]
    public class HyperLinkAction : ActionItem
    {
        public override string HelpText { get { return LanguageManager.ActReportOpen; } }

        public string ReportCode
        {
            get { return getParamString("ReportCode", ""); }
            set { setParam("ReportCode", value); }
        }

        public string ReportName
        {
            get { return getParamString("ReportName", ""); }
            set { setParam("ReportName", value); }
        }

        public string SheetName
        {
            get { return getParamString("SheetName", ""); }
            set { setParam("SheetName", value); }
        }

        public bool IsRefresh
        {
            get { return getParamBoolean("IsRefresh", true); }
            set { setParam("IsRefresh", value); }
        }

        /// <summary>Where and how large the linked report's window opens (1024 x 768 at 0,0 unless set).</summary>
        public int Left
        {
            get { return getParamInt("Left", 0); }
            set { setParam("Left", value); }
        }

        public int Top
        {
            get { return getParamInt("Top", 0); }
            set { setParam("Top", value); }
        }

        public int Width
        {
            get { return getParamInt("Width", 1024); }
            set { setParam("Width", value); }
        }

        public int Height
        {
            get { return getParamInt("Height", 768); }
            set { setParam("Height", value); }
        }

        [DataMember]
        public ObservableCollection<KeyValueItem> LinkParameters { get; set; }

        public HyperLinkAction()
        {
            Name = "HyperLink";
            LinkParameters = new ObservableCollection<KeyValueItem>();
        }

        public void AddLinkParam(string key, string value)
        {
            LinkParameters.Add(new KeyValueItem(key, value));
        }

        public void RemoveLinkParam(KeyValueItem item)
        {
            LinkParameters.Remove(item);
        }

        /// <summary>
        /// A sheet link activates the sheet (and refreshes it through the view model's events when
        /// IsRefresh); a report link is run as the workflow's ReportOpen step.
        /// </summary>
        public override object Execute(Interface.BelveLiaViewModel vm, BookModel wb, object[] args)
        {
            bool result = false;
            try
            {
                if (!string.IsNullOrEmpty(SheetName))
                {
                    Worksheet sheet = wb.BookObject.Worksheets[SheetName] as Worksheet;
                    sheet.Activate();
                    if (IsRefresh) vm.RaiseOnSheetActivate(sheet);
                    result = true;
                }
                else if (!string.IsNullOrEmpty(ReportCode))
                {
                    // ReportOpen works through the current workflow model (property, view model); a book
                    // run without the workflow designer has none for it yet.
                    if (WorkFlow.Model.XLWorkFlowModel.CurrentInstance == null || WorkFlow.Model.XLWorkFlowModel.CurrentInstance.Book != wb)
                        new WorkFlow.Model.XLWorkFlowModel(null, vm, wb);
                    var open = new WorkFlow.Activities.ReportOpen()
                    {
                        OpenMethod = enOpenMethod.Report,
                        Code = ReportCode,
                        Name = ReportName,
                        Width = Width,
                        Height = Height,
                        IsRefresh = IsRefresh,
                        ReportArgs = Global.DeepClone<ObservableCollection<KeyValueItem>>(LinkParameters)
                    };
                    System.Activities.WorkflowInvoker.Invoke(open);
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
            return Global.DeSerializeXML<HyperLinkAction>(Global.SerializeXML<HyperLinkAction>(this));
        }
    }
}
