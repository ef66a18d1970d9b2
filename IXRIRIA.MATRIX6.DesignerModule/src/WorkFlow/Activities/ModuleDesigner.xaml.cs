/*
 * Opens a modal ModuleWindow for the workflow activity being designed, seeding it from the
 * activity's "ModuleInfo" property and writing the edited model back once the window closes.
 * Before the window is shown, it receives two name lists: the names of the controls in the book's
 * control viewer, and the Excel names visible from the active worksheet.
 */
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.Util;
using IXRIRIA.MATRIX6.DesignerModule.Views;
using IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Model;
using Microsoft.Office.Interop.Excel;
using System;
using IXRIRIA.MATRIX6.DesignerModule.Plugin;
using System.Collections.Generic;
using System.Windows;
using Name = Microsoft.Office.Interop.Excel.Name;

namespace IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities
{
    public partial class ModuleDesigner
    {
        /// <summary>
        /// Replaced with a new window each time the dialog opens; SetModuleResource writes into it,
        /// so it must be assigned first.
        /// </summary>
        ModuleWindow _window;

        /// <summary>
        /// マトリックス入力デザイナーコンストラクタ
        /// </summary>
        public ModuleDesigner()
        {
            this.InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            ShowModuleWindow();
        }

        private void ShowModuleWindow()
        {
            var _parameter = ModelItem.Properties["ModuleInfo"];
            var _moduleInfo = (ModuleModel)_parameter.ComputedValue;
            // Created before SetModuleResource runs, because the resources are pushed into this
            // instance.
            _window = new ModuleWindow(Global.Property, enModuleMode.Use, _moduleInfo);
            //テキスト置換機能のcombobox選択肢追加のため引数を取得
            SetModuleResource();
            var windowHandle = new System.Windows.Interop.WindowInteropHelper(_window);
            // ShowDialog blocks until the window closes, and its result is not checked, so the
            // window's ModuleInfo is written back however the dialog was closed.
            _window.ShowDialog();
            _parameter.SetValue(_window.ModuleInfo);
        }

        private void SetModuleResource()
        {
            //セルマッピングや数式のメモ列に値を自動設定するためのリソース
            var names = new List<string>();
            // Without a control viewer, MINP05 is never set, while MINP06 is set on every call.
            if (XLWorkFlowModel.CurrentInstance.Book.ControlViewer != null)
            {
                foreach (var control in XLWorkFlowModel.CurrentInstance.Book.ControlViewer.Document.AllControls)
                {
                    names.Add(control.Name);
                }
                _window.SetResource("MINP05", names);
            }

            _window.SetResource("MINP06", GetNames());
        }

        private List<string> GetNames()
        {
            Worksheet activeSheet = XLWorkFlowModel.CurrentInstance.XLApp.ActiveSheet;
            bool CellReferenceNotFound = true;

            var retVal = new List<string>();

            try
            {
                Workbook activeWorkbook = activeSheet.Parent;
                // Names scoped to the active sheet are added first; qualifying workbook names are
                // appended after them.
                foreach (Name name in activeSheet.Names)
                {
                    retVal.Add(name.Name);
                }
                foreach (Name name in activeWorkbook.Names)
                {
                    // Names whose definition contains "#NAME?" are left out of the list.
                    if (name.RefersTo.ToString().IndexOf("#NAME?") >= 0)
                    {
                        continue;
                    }
                    // Workbook-level names are kept only when the range they refer to lies on the
                    // active sheet; a name that is not a range is skipped.
                    if (CellReferenceNotFound)
                    {
                        try
                        {
                            if (name.RefersToRange.Parent != activeSheet)
                                continue;
                        }
                        catch (Exception)
                        {
                            continue;
                        }
                    }
                    retVal.Add(name.Name);
                }
            }
            catch (Exception)
            {
                // If any Excel call fails, the names gathered up to that point are returned, so a
                // failure in the workbook loop still yields the sheet names.
                return retVal;
            }

            return retVal;
        }
    }
}
