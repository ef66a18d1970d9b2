using System;
using IXRIRIA.MATRIX6.DesignerModule.CommonUI;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.ZENRELIO.Core.Util;
using System.Windows;

namespace IXRIRIA.MATRIX6.ExcelModule.UI
{
    /// <summary>
    /// The add-in's query editor window (the application's main WPF window while it is open): the
    /// designer module's query editor host, which shows the WPF query editor on the active book's
    /// datasets, the given dataset (a new query tab when none) and the last dataset's connection.
    /// The editor's play hands its dataset back: it joins the book (a new one asks for its output,
    /// which writes it), and is written at WriteArgs, the sheet write it was opened for, if any.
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
                    // PLAY;event<@p@>dataOnly<@p@>data source XML<@p@>DB type<@p@>owner<@p@>service
                    case "PLAY":
                        var dsViewModel = _module.ViewModel.DSViewModel;
                        if (!dsViewModel.SetDataset(args.Param[2], enOutputType.List, WriteArgs == null)) return;
                        Dataset = dsViewModel.LastDataset;
                        if (WriteArgs != null)
                        {
                            WriteArgs.Dataset = Dataset;
                            _module.ViewModel.WriteDataset(WriteArgs);
                        }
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
