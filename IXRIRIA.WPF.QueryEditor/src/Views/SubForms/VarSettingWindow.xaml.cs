/*
 * Runs a variable-setting dialog whose logic lives in a view model stored in the window's
 * resources. SetSubForms hands the variable list to that view model and then selects the first
 * list entry, while SetLanguage passes UI text to both the view model and a shared context menu.
 * SetSubFormsForMatrix needs no prior setup: it stores the base path and repository settings on
 * the editor manager singleton, registers that manager with the query manager store, sets up the
 * window, loads its own language text, and then calls SetSubForms.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.WPF.Common.Interfaces;
using IXRIRIA.WPF.Common.Managers;
using IXRIRIA.WPF.Common.Models;
using IXRIRIA.WPF.Common.Views.SubForms;
using IXRIRIA.WPF.QueryEditor.Managers;
using IXRIRIA.WPF.QueryEditor.Models;
using IXRIRIA.WPF.QueryEditor.Others;
using IXRIRIA.WPF.QueryEditor.ViewModels;

namespace IXRIRIA.WPF.QueryEditor.Views.SubForms
{
    /// <summary>
    /// VarSettingWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class VarSettingWindow : Window, ILanguageControl
    {
        public VarSettingWindow()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Both resources are fetched with "as", so a missing or wrongly typed resource turns into
        /// a NullReferenceException here.
        /// </summary>
        public void SetLanguage(Dictionary<string, UIText> langDict)
        {
            (Resources["viewModel"] as VarSettingViewModel).SetLanguage(langDict);
            (Resources["baseContextMenu"] as BaseContextMenu).SetLanguage(langDict);
        }

        public void SetSubForms(ObservableCollection<Variable> varList)
        {
            (Resources["viewModel"] as VarSettingViewModel).SetSubForms(this, varList);
            // The selection is set only after the view model has the list, so index 0 points at
            // the first variable.
            lbVarList.SelectedIndex = 0;
        }

        private void SetLanguageForMatrix()
        {
            string xmlPath = QueryXMLLoader.GetXMLDirectoryPath();
            this.SetLanguage(QueryXMLLoader.LoadXMLForControl(xmlPath));

        }

        public void SetSubFormsForMatrix(string baseFilePath, RepositoryProperty repoProp, ObservableCollection<Variable> varList)
        {
            // The shared manager state is set before the language is loaded and the form is
            // filled.
            EditorManager.Instance.BaseFilePath = baseFilePath;
            EditorManager.Instance.RepoProperty = repoProp;
            QueryManagerStore.Instance.QueryManager = EditorManager.Instance;

            
            this.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            this.ShowInTaskbar = false;
            this.Icon = System.Windows.Media.Imaging.BitmapFrame.Create(new Uri("pack://application:,,,/IXRIRIA.WPF.Common;component/Icons/logo.ico", UriKind.RelativeOrAbsolute));
            // Unlike the plain SetSubForms path, the text here comes from the XML directory
            // instead of from the caller.
            this.SetLanguageForMatrix();
            this.SetSubForms(varList);
        }
    }
}
