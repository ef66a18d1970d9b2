using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using IXRIRIA.WPF.Common.Models;
using IXRIRIA.WPF.Common.Others;
using IXRIRIA.WPF.QueryEditor.Enumerations;
using IXRIRIA.WPF.QueryEditor.Models;

namespace IXRIRIA.WPF.QueryEditor.ViewModels
{
    /// <summary>
    /// The variable dialog: the query's variables, each with its type and value; OK accepts them,
    /// unless a numeric variable has a value that is no number.
    /// </summary>
    public class VarSettingViewModel : MenuViewModel
    {
        public VarSettingViewModel()
        {
            Model = new VarSettingModel();
            OKButtonClickCommand = new DelegateCommand(OKButtonClick, param => true);
        }

        private VarSettingModel VarModel
        {
            get { return Model as VarSettingModel; }
        }

        public ICommand OKButtonClickCommand { get; set; }

        public Array VariableTypes
        {
            get { return Enum.GetValues(typeof(VariableType)); }
        }

        public string VSListText { get { return VarModel.VSListText; } set { VarModel.VSListText = value; FirePropertyChanged("VSListText"); } }
        public string VSSettingText { get { return VarModel.VSSettingText; } set { VarModel.VSSettingText = value; FirePropertyChanged("VSSettingText"); } }
        public string VSNameText { get { return VarModel.VSNameText; } set { VarModel.VSNameText = value; FirePropertyChanged("VSNameText"); } }
        public string VSTypeText { get { return VarModel.VSTypeText; } set { VarModel.VSTypeText = value; FirePropertyChanged("VSTypeText"); } }
        public string VSInitValueText { get { return VarModel.VSInitValueText; } set { VarModel.VSInitValueText = value; FirePropertyChanged("VSInitValueText"); } }
        public string OKButton { get { return VarModel.OKButton; } set { VarModel.OKButton = value; FirePropertyChanged("OKButton"); } }
        public string CancelButton { get { return VarModel.CancelButton; } set { VarModel.CancelButton = value; FirePropertyChanged("CancelButton"); } }

        public ObservableCollection<Variable> VarList
        {
            get { return VarModel.VarList; }
            set { VarModel.VarList = value; FirePropertyChanged("VarList"); }
        }

        public void SetLanguage(Dictionary<string, UIText> langDict)
        {
            if (langDict == null)
                return;
            MenuHeaderText = langDict["qemiVarSetting"].ToString();
            VSListText = langDict["ctxtVSList"].ToString();
            VSSettingText = langDict["ctxtVSSetting"].ToString();
            VSNameText = langDict["ctxtVSName"].ToString();
            VSTypeText = langDict["ctxtVSType"].ToString();
            VSInitValueText = langDict["ctxtVSInitValue"].ToString();
            VarModel.VSValidateErrorInitValue = langDict["ctxtVSValidateErrorInitValue"].ToString();
            OKButton = langDict["cbtnOK"].ToString();
            CancelButton = langDict["cbtnCancel"].ToString();
        }

        public void SetSubForms(Window window, ObservableCollection<Variable> varList)
        {
            window.Title = MenuHeaderText;
            VarList = varList;
        }

        public void OKButtonClick(object param)
        {
            Window window = param as Window;
            double number;
            foreach (Variable variable in VarList)
            {
                if (variable.Type == VariableType.Numeric && !double.TryParse(Convert.ToString(variable.InitValue), out number))
                {
                    MessageBoxShower.ShowMessageBox(string.Format("{0} : {1}", variable.Name, VarModel.VSValidateErrorInitValue), MessageBoxButton.OK);
                    return;
                }
            }
            window.DialogResult = true;
        }
    }
}
