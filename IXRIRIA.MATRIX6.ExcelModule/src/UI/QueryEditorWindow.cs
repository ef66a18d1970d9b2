using System;
using IXRIRIA.MATRIX6.DesignerModule.CommonUI;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.WPF.Common.Enumerations;
using System.Windows;
using System.Windows.Interop;

namespace IXRIRIA.MATRIX6.ExcelModule.UI
{
    /// <summary>
    /// The add-in's query editor window (the application's main WPF window while it is open): the
    /// designer module's query editor host, which shows the WPF query editor on the active book's
    /// datasets, the given dataset (a new query tab when none) and the last dataset's connection.
    /// The editor's play hands its dataset back: it joins the book (a new one asks for its output,
    /// which writes it), and is written at WriteArgs, the sheet write it was opened for, if any.
    /// A range variable is answered with its value in the book; a table's definition or input
    /// screen becomes a sheet.
    /// </summary>
    public class QueryEditorWindow : WndQueryEditorHost
    {
        private readonly AddinModule _module;

        public QueryEditorWindow(AddinModule module, DatasetModel ds)
            : base(module.Property, new QueryEditorArgs(module.ViewModel.Activebook, ds, ds == null ? null : ds.DSRef)
            {
                LastDataset = module.ViewModel.DSViewModel.LastDataset
            })
        {
            _module = module;
            Dataset = ds;
            Width = 1024;
            Height = 768;
            OnCommand += args => Dispatcher.Invoke(new Action(() => ExecuteEditorCommand(args)));
            Closed += (s, e) =>
            {
                if (Application.Current != null && Application.Current.MainWindow == this)
                    Application.Current.MainWindow = null;
            };
        }

        public DatasetModel Dataset { get; private set; }

        public SheetWriteArgs WriteArgs { get; set; }

        private void ExecuteEditorCommand(ExecuteCommandArgs args)
        {
            try
            {
                switch (args.Command)
                {
                    // PLAY;event<@p@>dataOnly<@p@>data source XML<@p@>DB type<@p@>owner<@p@>service; the
                    // event is the editor's play type, under either of its names: the OLAP play
                    // outputs a pivot, the list play a list.
                    case "PLAY":
                        var dsViewModel = _module.ViewModel.DSViewModel;
                        var outputType = (QueryEventType)Enum.Parse(typeof(QueryEventType), args.Param[0]) == QueryEventType.OLAPPLAY ? enOutputType.Pivot : enOutputType.List;
                        if (!dsViewModel.SetDataset(args.Param[2], outputType, WriteArgs == null)) return;
                        Dataset = dsViewModel.LastDataset;
                        if (WriteArgs != null)
                        {
                            WriteArgs.Dataset = Dataset;
                            _module.ViewModel.WriteDataset(WriteArgs);
                        }
                        break;
                    // GETRANGEVALUE;range variable name: its value in the book, answered on the
                    // plugin's pipe (empty keeps the variable's value).
                    case "GETRANGEVALUE":
                        args.Result = _module.ViewModel.GetRangeValue(args.Param[0], "") ?? "";
                        break;
                    // TABLE_DEFINE / CREATE_INPUT_SCREEN;table XML: a sheet of the table's columns
                    // in the active book, as the dataset manager's table commands make it.
                    case "TABLE_DEFINE":
                        var table = TableInfo.Deserialize(args.Param[0]);
                        _module.ViewModel.DSViewModel.CreateTableDefinitionSheet(_module.ViewModel.Activebook.BookObject, table);
                        _module.ViewModel.ShowMessageBox(string.Format(LanguageManager.msgCreateTableInfo, table.Name), "", MessageBoxButton.OK, (int)new WindowInteropHelper(this).Handle, "");
                        break;
                    case "CREATE_INPUT_SCREEN":
                        table = TableInfo.Deserialize(args.Param[0]);
                        _module.ViewModel.DSViewModel.CreateCRUDTemplateSheet(_module.ViewModel.Activebook.BookObject, table);
                        _module.ViewModel.ShowMessageBox(string.Format(LanguageManager.msgCreateCRUDSheet, table.Name), "", MessageBoxButton.OK, (int)new WindowInteropHelper(this).Handle, "");
                        break;
                    case "ClOSE":
                        Close();
                        break;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }
    }
}
