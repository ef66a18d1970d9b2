/*
 * Holds one attribute row for a table-editing grid as a bindable model that can be serialised as a
 * data contract. Each setter stores its value and raises PropertyChanged with the property name,
 * so bound WPF controls refresh. Two setters have side effects. ATTR_LINKCELL flips a pair of
 * Visibility flags depending on whether the link cell equals the localized custom label.
 * enAttr_USERSETTING writes a localized label into ATTR_USESETTING and re-announces the computed
 * IsCustom and IsAddress. Both constructors seed the link cell with the custom label, and Clone
 * rebuilds a copy through the same setters.
 */
using IXRIRIA.MATRIX.MultiLanguagePack;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Windows;

namespace IXRIRIA.MATRIX6.DesignerModule.CommonUI.CRUD
{
    [DataContract]
    public class TableModel : INotifyPropertyChanged
    {
        private string _attrName;
        private string _attrComments;
        private string _attrKeyYesNo;
        private string _attrType;
        private string _attrRef;
        private string _attrLinkcell;
        private string _attrUserSetting;
        /// <summary>
        /// Backing value that drives both the ATTR_USESETTING text and the computed IsCustom and
        /// IsAddress visibilities.
        /// </summary>
        private DirectionType _enAttr_USERSETTING;
        private string _condition;
        private string _conditionValue;

        [DataMember]
        public string ATTR_NAME
        {
            get { return _attrName; }
            set
            {
                _attrName = value;
                NofityPropertyChange("ATTR_NAME");
            }
        }

        [DataMember]
        public string ATTR_COMMENTS
        {
            get { return _attrComments; }
            set
            {
                _attrComments = value;
                NofityPropertyChange("ATTR_COMMENTS");
            }
        }

        [DataMember]
        public string ATTR_KEY_YESNO
        {
            get { return _attrKeyYesNo; }
            set
            {
                _attrKeyYesNo = value;
                NofityPropertyChange("ATTR_KEY_YESNO");
            }
        }

        [DataMember]
        public string ATTR_TYPE
        {
            get { return _attrType; }
            set
            {
                _attrType = value;
                NofityPropertyChange("ATTR_TYPE");
            }
        }

        [DataMember]
        public string ATTR_REF
        {
            get { return _attrRef; }
            set
            {
                _attrRef = value;
                NofityPropertyChange("ATTR_REF");
            }
        }

        [DataMember]
        public string ATTR_LINKCELL
        {
            get { return _attrLinkcell; }
            set
            {
                // An empty string is ignored unless the stored value is already empty. For
                // example, setting "" over "A1" keeps "A1", while null passes the first test and
                // is stored.
                if (value != "" || ((value == "") && (_attrLinkcell == "")))
                {
                    _attrLinkcell = value;
                }

                // This runs even when the assignment above was skipped, so the flags always
                // reflect the stored value rather than the incoming one.
                if (_attrLinkcell == LanguageManager.lblCustom)
                {
                    UserSettingVisibility = Visibility.Collapsed;
                    UserSettingNoneVisibility = Visibility.Visible;
                }
                else
                {
                    UserSettingVisibility = Visibility.Visible;
                    UserSettingNoneVisibility = Visibility.Collapsed;
                }
                NofityPropertyChange("ATTR_LINKCELL");
            }
        }
        [DataMember]
        public string ATTR_USESETTING
        {
            get { return _attrUserSetting; }
            set
            {
                _attrUserSetting = value;
                NofityPropertyChange("ATTR_USESETTING");
            }
        }
        [DataMember]
        public DirectionType enAttr_USERSETTING
        {
            get { return _enAttr_USERSETTING; }
            set
            {
                _enAttr_USERSETTING = value;
                // Only these three values map to labels. UserInput or any other value leaves
                // ATTR_USESETTING unchanged.
                if (value == DirectionType.Right)
                {
                    ATTR_USESETTING = LanguageManager.lblRight;
                }
                else if (value == DirectionType.Bottom)
                {
                    ATTR_USESETTING = LanguageManager.lblBottom;
                }
                else if (value == DirectionType.Data)
                {
                    ATTR_USESETTING = LanguageManager.lblData;
                }
                // IsCustom and IsAddress have no setters, so raising their names here is the only
                // way bindings learn that they changed.
                NofityPropertyChange("enAttr_USERSETTING");
                NofityPropertyChange("IsCustom");
                NofityPropertyChange("IsAddress");
            }
        }

        [DataMember]
        public string Condition
        {
            get { return _condition; }
            set
            {
                _condition = value;
                NofityPropertyChange("Condition");
            }
        }

        [DataMember]
        public string ConditionValue
        {
            get { return _conditionValue; }
            set
            {
                _conditionValue = value;
                NofityPropertyChange("ConditionValue");
            }
        }

        /// <summary>
        /// Not a data member, so it is not serialised; the ATTR_LINKCELL setter keeps it and the
        /// paired flag opposite each other.
        /// </summary>
        private Visibility userSettingVisibility;

        public Visibility UserSettingVisibility
        {
            get { return userSettingVisibility; }
            set
            {
                userSettingVisibility = value;
                NofityPropertyChange("UserSettingVisibility");
            }
        }


        private Visibility userSettingNoneVisibility;

        public Visibility UserSettingNoneVisibility
        {
            get { return userSettingNoneVisibility; }
            set
            {
                userSettingNoneVisibility = value;
                NofityPropertyChange("UserSettingNoneVisibility");
            }
        }

        /// <summary>
        /// 用户自定义行列区显示值
        /// </summary>
        public Visibility IsCustom
        {
            get
            {
                // Uses Hidden rather than Collapsed, so the hidden control still reserves its
                // layout space.
                return enAttr_USERSETTING == DirectionType.UserInput ? Visibility.Visible : Visibility.Hidden;
            }
        }

        /// <summary>
        /// 选择式行列区显示值
        /// </summary>
        public Visibility IsAddress
        {
            get
            {
                return enAttr_USERSETTING != DirectionType.UserInput ? Visibility.Visible : Visibility.Hidden;
            }
        }

        /// <summary>
        /// The name must match the property name exactly, or bound controls will not refresh.
        /// </summary>
        private void NofityPropertyChange(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// After this sequence, UserSettingVisibility is Collapsed, UserSettingNoneVisibility is
        /// Visible, and IsCustom is Visible.
        /// </summary>
        public TableModel(string attrType)
        {
            ATTR_TYPE = attrType;
            ATTR_LINKCELL = LanguageManager.lblCustom;
            enAttr_USERSETTING = DirectionType.UserInput;
        }
        /// <summary>
        /// The direction stays at DirectionType's default value, and ATTR_USESETTING stays null.
        /// </summary>
        public TableModel()
        {
            ATTR_LINKCELL = LanguageManager.lblCustom;
        }

        public TableModel Clone()
        {
            TableModel _insert = new TableModel();
            // Copying the handler first means every setter below notifies the original's
            // subscribers, with the clone as sender.
            _insert.PropertyChanged = this.PropertyChanged;
            _insert.ATTR_NAME = this.ATTR_NAME;
            _insert.ATTR_COMMENTS = this.ATTR_COMMENTS;
            _insert.ATTR_KEY_YESNO = this.ATTR_KEY_YESNO;
            _insert.ATTR_TYPE = this.ATTR_TYPE;
            _insert.ATTR_REF = this.ATTR_REF;
            // An empty source value is skipped, so the clone keeps the custom label set by its
            // constructor unless that label is itself empty.
            _insert.ATTR_LINKCELL = this.ATTR_LINKCELL;
            _insert.Condition = this.Condition;
            _insert.ConditionValue = this.ConditionValue;
            // The text is copied before the direction. For Right, Bottom or Data the enum setter
            // then overwrites it with the label; for other values the copied text remains.
            _insert.ATTR_USESETTING = this.ATTR_USESETTING;
            _insert.enAttr_USERSETTING = this.enAttr_USERSETTING;

            return _insert;
        }
    }
}
