/*
 * Holds the label strings for a variable settings dialog along with its working state: a list of
 * Variable entries and the index of the chosen one. The strings are plain storage that default to
 * empty. SelectedIndex and VarList are separate fields, so nothing here keeps the index within the
 * list's bounds or in step with its contents.
 */
using System.Collections.ObjectModel;
using IXRIRIA.WPF.Common.Interfaces;
using IXRIRIA.WPF.QueryEditor.Interfaces;

namespace IXRIRIA.WPF.QueryEditor.Models
{
    /// <summary>
    /// VarSettingModel
    /// </summary>
    public class VarSettingModel : IMenuModel, IModel
    {
        private string strMenuHeaderText = string.Empty;
        private string strVSListText = string.Empty;
        private string strVSSettingText = string.Empty;
        private string strVSNameText = string.Empty;
        private string strVSTypeText = string.Empty;
        private string strVSInitValueText = string.Empty;
        private string strVSValidateErrorInitValue = string.Empty;
        private string strOKButton = string.Empty;
        private string strCancelButton = string.Empty;
        /// <summary>
        /// -1 means nothing is selected, which matches the WPF selector convention for
        /// SelectedIndex.
        /// </summary>
        private int numSelectedIndex = -1;
        /// <summary>
        /// The list is created at construction, so VarList is non-null until a caller assigns null.
        /// </summary>
        private ObservableCollection<Variable> varList = new ObservableCollection<Variable>();

        public string MenuHeaderText
        {
            get { return strMenuHeaderText; }
            set { strMenuHeaderText = value; }
        }

        public string VSListText
        {
            get { return strVSListText; }
            set { strVSListText = value; }
        }

        public string VSSettingText
        {
            get { return strVSSettingText; }
            set { strVSSettingText = value; }
        }

        public string VSNameText
        {
            get { return strVSNameText; }
            set { strVSNameText = value; }
        }

        public string VSTypeText
        {
            get { return strVSTypeText; }
            set { strVSTypeText = value; }
        }

        public string VSInitValueText
        {
            get { return strVSInitValueText; }
            set { strVSInitValueText = value; }
        }

        public string VSValidateErrorInitValue
        {
            get { return strVSValidateErrorInitValue; }
            set { strVSValidateErrorInitValue = value; }
        }

        public string OKButton
        {
            get { return strOKButton; }
            set { strOKButton = value; }
        }

        public string CancelButton
        {
            get { return strCancelButton; }
            set { strCancelButton = value; }
        }

        /// <summary>
        /// The value is stored as given, with no range check against VarList.Count.
        /// </summary>
        public int SelectedIndex
        {
            get { return numSelectedIndex; }
            set { numSelectedIndex = value; }
        }

        /// <summary>
        /// Setting this replaces the collection instance. Anything still holding the old
        /// ObservableCollection or subscribed to its CollectionChanged keeps watching the old list,
        /// and SelectedIndex is not reset.
        /// </summary>
        public ObservableCollection<Variable> VarList
        {
            get { return varList; }
            set { varList = value; }
        }
    }
}
