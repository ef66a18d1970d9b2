/*
 * Models one configurable data item: its group function, filter operator and values, prompt
 * settings, sort order and child items. It notifies bound views through PropertyChanged when key
 * properties change. Items are stored in two ways. Serialize(XmlWriter) and DeSerialize(XmlReader)
 * write and read a MetaItemProperty element whose attributes carry the settings, with nested
 * FormulaItems and Childs elements. Serialize() and DeSerialize(string) round-trip the
 * [DataMember] properties through DataContractSerializer, and DeepClone tries that path first and
 * falls back to the XML one. Filter values move between display text and stored text through
 * GetDisplayValue, GetExceptionValue and ReplaceValue, while static helpers sort items, walk
 * ParentCode chains and map group functions to and from text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Xml;
using Microsoft.Win32;
using IXRIRIA.MATRIX6.DesignerModule.Util;
using System.Runtime.Serialization;
using System.Windows;

namespace IXRIRIA.MATRIX6.DesignerModule.Model.iMETA
{
    /// <summary>
    /// The DataContract round trip in Serialize() and DeSerialize(string) copies only [DataMember]
    /// properties. ParentGroupCode, IsChecked, IsExpand, ViewIndex, MergeType, LanguageCode and
    /// CaptionDesc come back at their type defaults, because DataContractSerializer does not run
    /// the constructor.
    /// </summary>
    [DataContract()]
    [Serializable]
    public class MetaItemBase : IMetaItem, INotifyPropertyChanged, IComparable<MetaItemBase>
    {
        #region Field

        
        /// <summary>
        /// Backing fields for properties whose setters transform the value or raise
        /// PropertyChanged. The formula fields hold text already passed through ReplaceXMLText, so
        /// they hold "" rather than null once set.
        /// </summary>
        private string _name;
        private string _promptName;
        private string _imagePath;

        private enGroupFunc _groupFunction;
        private enOperator _operator;
        private enFilterType _filterType;
        private string _value1;
        private string _value2;
        private string _having;
        /// <summary>
        /// Cache filled by the HavingOperator getter from the first word of Having. Assigning
        /// Having does not clear it, so a changed Having shows the old operator until this is set
        /// to null or empty.
        /// </summary>
        private string _havingOperator;

        private string _description;
        private string _tooltipText;
        private string _formula;
        private string _formulaEx;
        private string _userdefineformula;
        
        private Boolean _isExpand;
        
        private Boolean _selected;

        private enMetaItemType _type;
        private enMetaItemCategory _category;
        private enDataType _dataType;
        #endregion

        [DataMember()]
        public Boolean NotTrim { get; set; }
        [DataMember()]
        public string BaseSummaryField { get; set; }
        [DataMember()]
        public string BaseSummaryColumnName { get; set; }

        [DataMember()]
        public enRollupType RollupType { get; set; }

        [DataMember()]
        public enGroupFunc AfterRollUpType { get; set; }

        /// <summary>
        /// These lists are static, so every instance shares them. The constructor creates the empty
        /// lists on first use, and the Operators and GroupOperators setters replace the list for
        /// all items at once.
        /// </summary>
        private static List<string> _groupFunctions;
        private static List<string> _groupFunctionsDimension;
        private static List<string> _operators;
        private static List<string> _operatorsPicklist;
        private static List<string> _groupOperators;

        [DataMember()]
        public Boolean ChangeGroupCaption { get; set; }

        [DataMember()]
        public String DatasetDescription { get; set; }

        //Physical Code for Schema Selector 
        [DataMember()]
        public String PhysicalCode { get; set; }
        /// <summary>
        /// Metaitem 참조
        /// </summary>
        [DataMember()]
        public object Tag { get; set; }

        [DataMember()]
        public enMetaItemType Type 
        {
            get { return _type; }
            set 
            {
                // Clearing the cached image path makes ImagePath read "" until a new path is
                // assigned, so a view bound to it refreshes after the type changes.
                _imagePath = "";
                _type = value;
                RaisePropertyChanged("ImagePath");
            }
        }

        [DataMember()]
        public enMetaItemCategory Category 
        {
            get { return _category; }
            set 
            {
                // Category also selects which static list Groupfunctions returns (Measure gets
                // _groupFunctions, every other category gets _groupFunctionsDimension). Only
                // ImagePath is announced here, though.
                _category = value;
                RaisePropertyChanged("ImagePath");
            }
        }
        
        [DataMember()]
        public string Code { get; set; }

        [DataMember()]
        public string ColumnName { get; set; }

        [DataMember()]
        public string ColumnAlias { get; set; }
        
        [DataMember()]
        public string Name 
        {
            get { return _name; }
            set 
            {
                _name = value;
            }
        }

        [DataMember()]
        public string SourceCode { get; set; }

        //Merge일 경우 원본 item을 가지고 있음 
        [DataMember()]
        public MetaItemBase MergeSourceItem { get; set; }
        
        [DataMember()]
        public string Description 
        { 
            get
            {
                var ret = _description;
                
                return ret; 
            }
            set     
            { 
                // WithHavingDescription is built from Description, so both names are raised to
                // keep bound text in step.
                _description = value;
                RaisePropertyChanged("Description");
                RaisePropertyChanged("WithHavingDescription");
            }
        }

        public string FormatDescription
        {
            get
            {
                // Prefixes the group function name when one is set. For example, GroupFunction Sum
                // with description "Sales" gives "Sum Sales", and None gives just "Sales".
                string str = "";
                if (GroupFunction != enGroupFunc.None)
                    str = string.Format("{0} {1}", GetGroupFunctionDescription(GroupFunction), _description);
                else
                    str = _description;
                
                return str;
            }
        }

        public string WithHavingDescription
        {
            get
            {
                string str = "";
            
                // Having is appended only for a grouped item. For example, GroupFunction Sum,
                // Description "Sales" and Having "> 100" give "Sales > 100"; with GroupFunction
                // None the Having text is left out.
                if (GroupFunction != enGroupFunc.None && !string.IsNullOrEmpty(Having))
                    str = string.Format("{0} {1}", Description, Having);
                else
                    str = Description;

                return str;
            }
        }
        [DataMember()]
        public string ParentCode { get; set; }


        [DataMember()]
        public string GroupCode { get; set; }

        public string ParentGroupCode { get; set; }

        [DataMember()]
        public string Formula 
        {
            get { return _formula; }
            set 
            {
                // Incoming text is decoded from XML character references (line breaks, quotes,
                // tabs). A null or empty value is stored as "".
                _formula = ReplaceXMLText(value);
            }
        }
        [DataMember()]
        public string FormulaEx
        {
            get { return _formulaEx; }
            set
            {
                _formulaEx = ReplaceXMLText(value);
            }
        }

        [DataMember()]
        public string UserDefineItemFormula
        {
            get { return _userdefineformula; }
            // Decoded like Formula; the TooltipText notice lets views reread the tooltip after the
            // user-defined formula changes.
            set { _userdefineformula = ReplaceXMLText(value); RaisePropertyChanged("TooltipText"); }
        }
        
        [DataMember()]
        public string MetaitemCode { get; set; }
        
        [DataMember()]
        public string ImagePath
        { 
            get 
            {
                // Callers always get a string: a null backing value is returned as "".
                if (string.IsNullOrEmpty(_imagePath))
                    return "";
                else
                    return _imagePath;
            }
            set
            {
                _imagePath = value;
            }
        }
        [DataMember()]
        public Int64 FilterLevel { get; set; }
        MetaItemCollection _childs;
        [DataMember()]
        public MetaItemCollection Childs 
        {
            get 
            { 
                return _childs; 
            }
            set 
            {
                // Notifies only when a different collection instance is assigned; adding to or
                // removing from the existing collection raises nothing here.
                if (_childs != value)
                {
                    _childs = value;
                    RaisePropertyChanged("Childs");
                }
            }
        }

        MetaItemCollection _formulaitems;
        [DataMember()]
        public MetaItemCollection FormulaItems
        {
            get
            {
                return _formulaitems;
            }
            set
            {
                // Null by default. Serialize(XmlWriter) writes a FormulaItems element and the
                // HasFormulaChild flag only when this is non-null, even if the collection is
                // empty.
                if (_formulaitems != value)
                {
                    _formulaitems = value;
                }
            }
        }

        [DataMember()]
        public enGroupFunc DefaultGroupFunction { get; set; }
        [DataMember()]
        public enGroupFunc GroupFunction 
        {
            get { return _groupFunction; }
            set 
            { 
                // Three notices are raised because GroupFunctionDescription and
                // WithHavingDescription both depend on the group function.
                _groupFunction = value;
                RaisePropertyChanged("GroupFunction");
                RaisePropertyChanged("GroupFunctionDescription");
                RaisePropertyChanged("WithHavingDescription");
            }
        }
        [DataMember()]
        public enDataType DataType 
        {
            get { return _dataType; }
            set 
            {
                RaisePropertyChanged("ImagePath");
                _dataType = value;
            }
        }
        [DataMember()]
        public String Path { get; set; }

        [DataMember()]
        public enItemProtectLevel ProtectLevel {get;set;}

        [DataMember()]
        public bool IsUserMode {get;set;}

        [DataMember()]
        public string DefaultFormat {get;set; }

        [DataMember()]
        public string PeriodConvertCommand {get;set;}
        [DataMember()]
        public string FilterMask {get;set;}

        [DataMember()]
        public string TooltipText { get { string sResult = null; return sResult; } set { _tooltipText = value; } }

        [DataMember()]
        public string TableName { get; set; }
        [DataMember()]
        public string TableDesc { get; set; }
        [DataMember()]
        public string ColumnDesc { get; set; }

        [DataMember()]
        public bool AutoRemoveQueryLine { get; set; }

        /// <summary>
        /// 필터 타입
        /// </summary>


        #region Filter
        [DataMember]
        public enFilterType FilterType {
            // FilterType drives several dependent values (prompt visibility,
            // FilterTypeDescription, the operator list), so the setter raises a notice for each.
            // IsPromptValidate and therefore FormatValue also read it.
            get { return _filterType; }
            set 
            {
                _filterType = value;
                RaisePropertyChanged("FilterType");
                RaisePropertyChanged("PromptVisible");
                RaisePropertyChanged("Visible");
                RaisePropertyChanged("FilterTypeDescription");
                RaisePropertyChanged("Operators");
            }
        }
        [DataMember()]
        public enPromptValidate PromptValidate {get;set;}
        [DataMember()]
        public enPromptType PromptType {get;set;}
        [DataMember()]
        public string DefaultPromptValue {get;set;}

        [DataMember()]
        public string PromptName { get {
            // Built once from the name and then kept. For example, Name "Region" gives ":Region";
            // renaming the item later does not change a PromptName that was already read or set.
            if (_promptName == null)
             _promptName = string.Format(":{0}", _name);

            return _promptName;

            } set { _promptName = value; } }
        
        [DataMember()]
        public string PromptSQL {get;set;}
        [DataMember()]
        public string Value1 {
            get 
            { 
                return _value1; 
            }
            set 
            {
                // Collapses doubled line breaks in one pass: "a\n\nb" becomes "a\nb", but three
                // breaks in a row become two. Null and empty values are stored as given.
                if (!string.IsNullOrEmpty(value))
                    _value1 = value.Replace("\n\n", "\n");
                else
                    _value1 = value;

                // FormatValue is derived from Value1 and Value2, so it is raised together with the
                // value.
                RaisePropertyChanged("Value1");
                RaisePropertyChanged("FormatValue");
            }
        }
        [DataMember()]
        public string Value2 
        {
            get
            {
                return _value2;
            }
            set
            {
                // Same single-pass newline collapsing as Value1, so Value1 and Value2 always hold
                // text in the same form.
                if (!string.IsNullOrEmpty(value))
                    _value2 = value.Replace("\n\n", "\n");
                else
                    _value2 = value;
                RaisePropertyChanged("Value2");
                RaisePropertyChanged("FormatValue");
            }
        }
        
        public string FormatValue
        {
            get
            {
                // Builds "<operator> <value>" or, for the between operators, "<operator> <v1> AND
                // <v2>". GetDisplayValue turns stored commas into line breaks, so Value1 "a,b" is
                // shown as "a" and "b" on separate lines.
                string sValue = Value1;

                if (!string.IsNullOrEmpty(Value1))
                {
                    if (Operator == enOperator.opBetween || Operator == enOperator.opNotBetween)
                        sValue = string.Format("{0} {1} AND {2}", OperatorDescription, GetDisplayValue(Value1), GetDisplayValue(Value2));
                    else
                        sValue = string.Format("{0} {1}", OperatorDescription, GetDisplayValue(Value1));
                }

                // An empty result marks a required prompt that has no value; callers show nothing
                // instead of a partial condition.
                if (!IsPromptValidate) sValue = "";

                // Every read of FormatValue raises PromptValidaColor, so a view bound to both
                // refreshes the colour whenever the value text is reread.
                RaisePropertyChanged("PromptValidaColor");

                return sValue;
            }
        }

        public Boolean IsPromptValidate
        {
            get
            {
                Boolean ret = true;

                // Only a prompt filter marked vldNotNull can fail, and only when Value1 is null or
                // empty. Every other combination counts as valid.
                if(FilterType == enFilterType.fltPrompt && PromptValidate == enPromptValidate.vldNotNull)
                {
                    if(string.IsNullOrEmpty(Value1))
                        ret = false;
                }

                return ret;
            }
        }

        [DataMember()]
        public enOperator Operator 
        {
            get
            {
                return _operator;
            }
            set
            {
                // Value2Visible is raised because the between operators use a second value. The
                // Value2Visible property itself is assigned elsewhere.
                _operator = value;
                RaisePropertyChanged("Operator");
                RaisePropertyChanged("OperatorDescription");
                RaisePropertyChanged("Value2Visible");
            }
        }

        public Boolean OperatorEnabled
        {
            get
            {
                Boolean ret = true;

                // Operators are disabled when rollup happens after grouping (rollupAfter or
                // rollupBoth); rollupBefore and the default value leave them enabled.
                if(RollupType == enRollupType.rollupAfter || RollupType == enRollupType.rollupBoth)
                    ret = false;

                return ret;
            }
        }


        [DataMember()]
        public Int64 SortOrder { get; set; }

        [DataMember()]
        public enSortDriection SortDirection { get; set; }
        
        /// <summary>
        /// Exposes the enum's integer value, for example for an index-bound selector.
        /// </summary>
        public Int64 SortDirectionIndex { get { return (int)SortDirection; } }

        [DataMember()]
        public string Having 
        {
            get { return _having; }
            set 
            {
                _having = value;
                RaisePropertyChanged("WithHavingDescription");
            }
        }

        [DataMember()]
        public string DataSetSourceCode { get; set; }

        [DataMember()]
        public string DataSetSourceName { get; set; }

        [DataMember()]
        public string DataSetUseFieldCode { get; set; }

        [DataMember()]
        public string DataSetUseFieldName { get; set; }

        public string HavingOperator
        {
            get
            {
                // Derives the operator from the text before the first space in Having and caches
                // it. For example, ">= 100" gives ">=". With no space, or a space at position 0,
                // nothing is taken and the result falls back to "=".
                if (string.IsNullOrEmpty(_havingOperator))
                {
                    if (!string.IsNullOrEmpty(Having))
                    {
                        int iIndex = Having.IndexOf(" ");
                        if (0 < iIndex)
                            _havingOperator = Having.Substring(0, iIndex);
                    }

                    if (string.IsNullOrEmpty(_havingOperator))
                        _havingOperator = "=";
                }

                return _havingOperator;
            }
            set
            {
                _havingOperator = value;
            }
        }

        [DataMember()]
        public string HavingText { get; set; }


        public string FilterTypeDescription
        {
            get
            {
                // Only picklist, prompt and dataset filters get a label; any other filter type,
                // including the constructor's default fltList, gives "". The dataset label reads,
                // for example, "Dataset - Orders.Region".
                string str = "";
                switch (FilterType)
                {
                    case enFilterType.fltPicklist:
                        str = "PickList Value";
                        break;
                    case enFilterType.fltPrompt:
                        str = "Prompt Value";
                        break;
                    case enFilterType.fltDataset:
                        str = string.Format("Dataset - {0}.{1}", DataSetSourceName, DataSetUseFieldName);
                        break;
                }

                return str;
            }
        }

        public Boolean IsChecked { get; set; }
        [DataMember()]
        public Boolean IsGroupChild { get; set; }

        /// <summary>
        /// Data암호
        /// </summary>
        [DataMember()]
        public Boolean Encryped {get; set; }

        /// <summary>
        /// Data Masking Rule
        /// </summary>
        [DataMember()]
        public string DataMaskRule {get;set;}

        /// <summary>
        /// User VariableName
        /// </summary>
        [DataMember()]
        public string VariableName { get; set; }
#endregion

        public Boolean IsExpand
        {
            get
            {
                return _isExpand;
            }
            set
            {
                // ExpandImage and HierarchyGroupDesc depend on the expanded state, so both are
                // announced.
                _isExpand = value;
                RaisePropertyChanged("ExpandImage");
                RaisePropertyChanged("HierarchyGroupDesc");
            }
            
        }

        [DataMember()]
        public Visibility Value2Visible { get; set; }

        [DataMember()]
        public Visibility ValueVisible { get; set; }

        public string OperatorDescription
        {
            get
            {
                return "";
            }
            
        }

        public string GroupFunctionDescription
        {
            get
            {
                return "";
            }

        }




        public  int ViewIndex { get; set; }
        [DataMember()]
        public Boolean Selected
        {
            get { return _selected; }
            set
            {
                // Changing the selection changes BackgroundColor, which views rebind through this
                // notice.
                _selected = value;
                RaisePropertyChanged("BackgroundColor");
            }
        }
     

        [DataMember()]
        public string LabelField {get;set;}

        [DataMember()]
        public string LOV_SQL { get; set; }

        public string BackgroundColor
        {
            get
            {
                // Selected items get "WhiteSmoke", unselected ones the grey "#FFB0B0B0".
                if (_selected)
                    return "WhiteSmoke";
                else
                    return "#FFB0B0B0";
            }
        }

        
        /// <summary>
        /// 사용자에게 표시할 조건 문자열
        /// </summary>
        public string FilterInfoText
        {
            get
            {
                // Uses ReplaceValue rather than GetDisplayValue, so the values appear in stored
                // form. For example, Value1 "a\nb" shows as "a,b", and single quotes may be
                // doubled.
                string value = "";

                if (Operator == enOperator.opBetween || Operator == enOperator.opNotBetween)
                {
                    value = string.Format("{0} {1} {2} AND {3}", Description, OperatorDescription, ReplaceValue(Value1), ReplaceValue(Value2));
                }
                else
                    value = string.Format("{0} {1} {2}", Description, OperatorDescription, ReplaceValue(Value1));

                return value;

            }
        }

#region Merge

        public enMergeType MergeType { get; set; }
        public String LanguageCode { get; set; }

        public String CaptionDesc { get; set; }

#endregion
        
        /// <summary>
        /// Reads and writes the shared static list, so assigning through any instance affects every
        /// item.
        /// </summary>
        public List<string> GroupOperators { get { return _groupOperators; } set { _groupOperators = value;}}

        public List<string> Operators
        {
            get
            {
                return _operators;
            }
            set
            {
                // Replaces the static list for every instance; SetLanguage clears it back to null.
                _operators = value;
            }
        }

        public List<string> Groupfunctions
        {
            get 
            {
                // Measures get the measure group-function list; every other category, including
                // Dimension and Period, gets the dimension list.
                List<string> groupfunc = _groupFunctions;
                if (this.Category != enMetaItemCategory.Measure)
                {
                    groupfunc = _groupFunctionsDimension;
                }

                return groupfunc; 
            }
        }

        public MetaItemBase()
        {
            // The property setters run here, so the Formula and Description setters apply their
            // decoding and notifications. Formula set to string.Empty is stored as "" through
            // ReplaceXMLText.
            _isExpand = false;
            ChangeGroupCaption = false;
            Description = string.Empty;
            ParentCode = string.Empty;
            
            Formula = string.Empty;
            MetaitemCode = string.Empty;
            ProtectLevel = enItemProtectLevel.protectNone;
            FilterType = enFilterType.fltList;
            AfterRollUpType = enGroupFunc.None;
            Selected = true;
            Encryped = false;
            NotTrim = false;

            AutoRemoveQueryLine = true;

            // Every item built through this constructor starts with an empty Childs collection, so
            // Childs.Add is valid right away. Objects read back by DataContractSerializer skip
            // this constructor.
            Childs = new MetaItemCollection();

            PromptType = enPromptType.ListOfValue;

           
            // The static lists are created only once for the process, on the first construction;
            // later instances reuse them.
            if(_groupFunctions == null)
            {
                _groupFunctions = new List<string>();
            }

            if(_groupFunctionsDimension == null)
            {
                _groupFunctionsDimension = new List<string>();
            }
            
            #region Operator
            // opIn is the default operator, so a new item is a non-between filter and FormatValue
            // uses only Value1.
            Operator = enOperator.opIn;
            

            if (_groupOperators == null)
            {
                _groupOperators = new List<string>();
            }

            SortDirection = enSortDriection.sortAscending;
            SortOrder = 0;

            #endregion
        }

        public static void SetLanguage()
        {
            // Clears the shared operator list and drops it to null. The picklist operator list is
            // emptied but kept. Both affect every instance at once.
            if (_operators != null)
                _operators.Clear();
            _operators = null;
            if (_operatorsPicklist != null)
                _operatorsPicklist.Clear();

        }
        
        public void Serialize(XmlWriter writer, bool isMerge = false)
        {
            // Writes one MetaItemProperty element. XmlWriter requires all attributes to come
            // before any child element, which is why the HasChild and HasFormulaChild flags are
            // written ahead of the nested FormulaItems and Childs elements.
            writer.WriteStartElement("MetaItemProperty");


            writer.WriteAttributeString("Code", Code);
            writer.WriteAttributeString("MetaItemCode", MetaitemCode);
            writer.WriteAttributeString("Name", this.Name);
            writer.WriteAttributeString("Description", this.Description);
            writer.WriteAttributeString("SourceCode", this.SourceCode);
            writer.WriteAttributeString("Formula", this.Formula);
            writer.WriteAttributeString("FormulaEx", this.FormulaEx);
            writer.WriteAttributeString("UserDefineItemFormula", this.UserDefineItemFormula);
            // These enums are written as their integer values. DeSerialize reads them with
            // Enum.Parse, which accepts numeric strings as well as names.
            writer.WriteAttributeString("ItemType", ((int)this.Type).ToString());
            writer.WriteAttributeString("Category", ((int)Category).ToString());
            writer.WriteAttributeString("GroupFunction", ((int)this.GroupFunction).ToString());
            writer.WriteAttributeString("RollupType", ((int)this.RollupType).ToString());
            writer.WriteAttributeString("AfterRollUpType", ((int)this.AfterRollUpType).ToString());
            // ParentCode is written twice, as ParentOpCode and as ParentCode. On reading, a
            // non-empty ParentOpCode overrides ParentCode.
            writer.WriteAttributeString("ParentOpCode", this.ParentCode);
            writer.WriteAttributeString("Operator", ((int)this.Operator).ToString());
            writer.WriteAttributeString("FilterType", ((int)this.FilterType).ToString());
            writer.WriteAttributeString("PromptType", ((int)this.PromptType).ToString());
            writer.WriteAttributeString("PromptValidate", ((int)this.PromptValidate).ToString());
            writer.WriteAttributeString("DefaultValue", this.DefaultPromptValue);
            writer.WriteAttributeString("GroupCode", this.GroupCode);
            
            string value = Value1;
            // For between operators both values go into one attribute separated by a comma. For
            // example, Value1 "10" and Value2 "20" give "10,20", which DeSerialize splits on the
            // comma again.
            if (Operator == enOperator.opBetween || Operator == enOperator.opNotBetween)
                value += "," + Value2;

            // ReplaceValue converts line breaks to commas, turns the comma and colon markers into
            // escaped forms and may double single quotes before the value is stored.
            writer.WriteAttributeString("FilterValue", ReplaceValue(value));
            writer.WriteAttributeString("PromptName", this.PromptName);
            writer.WriteAttributeString("PhysicalCode", this.PhysicalCode);
            writer.WriteAttributeString("ColumnName",ColumnName);
            writer.WriteAttributeString("IsUserMode", IsUserMode.ToString());
            writer.WriteAttributeString("ParentCode", ParentCode);
            // DataType, ProtectLevel and SortDirection are written as enum names instead of
            // numbers; Enum.Parse with ignoreCase reads either form.
            writer.WriteAttributeString("DataType", DataType.ToString());
            writer.WriteAttributeString("Having", Having);
            writer.WriteAttributeString("DefaultFormat", DefaultFormat);
            writer.WriteAttributeString("PeriodConvertCommand", PeriodConvertCommand);
            writer.WriteAttributeString("FilterMask", FilterMask);
            writer.WriteAttributeString("IsGroupChild", IsGroupChild.ToString());
            writer.WriteAttributeString("ProtectLevel", ProtectLevel.ToString());
            writer.WriteAttributeString("SortOrder", SortOrder.ToString());
            writer.WriteAttributeString("SortDirection", SortDirection.ToString());
            writer.WriteAttributeString("Selected", Selected.ToString());
            writer.WriteAttributeString("VariableName", VariableName);
            writer.WriteAttributeString("LabelField", LabelField);
            writer.WriteAttributeString("LOV_SQL", LOV_SQL);
            
            writer.WriteAttributeString("LanguageCode", LanguageCode);
            writer.WriteAttributeString("AutoRemoveQueryLine", AutoRemoveQueryLine.ToString());
            // A missing mask rule is written as an empty attribute, so the attribute is always
            // present.
            if (!string.IsNullOrEmpty(DataMaskRule))
            {
                string xmldata;

                xmldata = DataMaskRule.ToString();

                writer.WriteAttributeString("DataMaskRule", xmldata);
            }
            else
            {
                writer.WriteAttributeString("DataMaskRule", "");
            }
            writer.WriteAttributeString("Encryped", Encryped.ToString());

            // The four dataset attributes are written only when a dataset source code exists,
            // matching DeSerialize, which reads them only in that case.
            if(!string.IsNullOrEmpty(DataSetSourceCode))
            {
                writer.WriteAttributeString("DataSetSourceCode", DataSetSourceCode);
                writer.WriteAttributeString("DataSetSourceName", DataSetSourceName);
                writer.WriteAttributeString("DataSetUseFieldCode", DataSetUseFieldCode);
                writer.WriteAttributeString("DataSetUseFieldName", DataSetUseFieldName);
            }

            if (Childs != null && 0 < Childs.Count)
                writer.WriteAttributeString("HasChild", true.ToString());

            // A non-null FormulaItems is always announced with HasFormulaChild. When it holds no
            // items, XmlWriter closes the element as an empty element, which the reader detects
            // through IsEmptyElement.
            if (FormulaItems != null)
            {
                writer.WriteAttributeString("HasFormulaChild", true.ToString());

                writer.WriteStartElement("FormulaItems");
                foreach (MetaItemBase child in FormulaItems)
                    child.Serialize(writer, false);
                writer.WriteEndElement();
            }

            if (Childs != null && 0 < Childs.Count)
            {
                writer.WriteStartElement("Childs");
                // Each child writes its own complete MetaItemProperty subtree recursively, so the
                // whole tree nests under this element.
                foreach (MetaItemBase child in Childs)
                    child.Serialize(writer, isMerge);
                writer.WriteEndElement();
            }
            
            
            writer.WriteEndElement();
        }

        public MetaItemBase Clone()
        {
            // Shallow copy: reference members such as Childs, FormulaItems, MergeSourceItem and
            // Tag are shared with the original. The PropertyChanged delegate is copied as well, so
            // the clone notifies the same handlers.
            return this.MemberwiseClone() as MetaItemBase;
        }

        /// <summary>
        /// Makes an independent copy of the item and its children. The DataContract round trip runs
        /// first; if it throws, the item is written with Serialize(XmlWriter) into a string and
        /// read back with DeSerialize(XmlReader).
        /// </summary>
        public MetaItemBase DeepClone()
        {
            MetaItemBase item = null;
            try
            {
                item = MetaItemBase.DeSerialize(Serialize());
            }
            catch
            {
                StringBuilder sb = new StringBuilder();
                XmlWriterSettings settings = new XmlWriterSettings();
                // The fallback writes into a StringBuilder, so the output is a .NET string and a
                // byte order mark is not wanted.
                settings.Encoding = new UTF8Encoding(false); // no BOM in a .NET string 
                settings.ConformanceLevel = ConformanceLevel.Document;
                settings.Indent = true;
                XmlWriter xw = XmlWriter.Create(sb, settings);
                this.Serialize(xw);
                xw.Close();

                System.IO.StringReader sr = new System.IO.StringReader(sb.ToString());
                XmlReader reader = XmlReader.Create(sr);

                // Scans for MetaItemProperty elements. The nested DeSerialize call consumes the
                // child elements of the item it reads, so the last top-level match decides the
                // returned item.
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (reader.Name == "MetaItemProperty")
                            item = MetaItemBase.DeSerialize(reader);
                    }
                }


            }
            return item;
        }

        public string Serialize()
        {
            string ret = "";

            using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
            {
                // DataContractSerializer writes every [DataMember] property, including nested
                // Childs, FormulaItems and MergeSourceItem, as XML into the stream.
                DataContractSerializer ser = new DataContractSerializer(typeof(MetaItemBase));

                ser.WriteObject(stream, this);

                // The stream is rewound so the StreamReader reads from the first byte the
                // serializer wrote.
                stream.Seek(0, System.IO.SeekOrigin.Begin);
                System.IO.StreamReader reader = new System.IO.StreamReader(stream);
                ret = reader.ReadToEnd();
            }

            return ret;
        }

        public static MetaItemBase DeSerialize(XmlReader reader)
        {
            // Starts from a fully constructed default item, so any attribute that is missing or
            // fails to parse keeps its constructor default. The reader must be positioned on a
            // MetaItemProperty element; otherwise the default item comes back unchanged.
            MetaItemBase item = new MetaItemBase();
            try
            {
                if (reader.Name == "MetaItemProperty")
                {
                    item.Code = reader.GetAttribute("Code");
                    // An item without a Code is returned with defaults right away. The child loops
                    // below use that empty Code to skip nodes that are not real items.
                    if (string.IsNullOrEmpty(item.Code))
                        return item;
                    item.Name = reader.GetAttribute("Name");

                    item.Description = reader.GetAttribute("Description");

                    item.Formula = reader.GetAttribute("Formula");
                    item.FormulaEx = reader.GetAttribute("FormulaEx");

                    if (!string.IsNullOrEmpty(item.Formula))
                    {
                        item.Formula = item.Formula;
                    }
                    

                    if (!string.IsNullOrEmpty(reader.GetAttribute("UserDefineItemFormula")))
                        item.UserDefineItemFormula = reader.GetAttribute("UserDefineItemFormula");

                    //Source Code
                    item.SourceCode = reader.GetAttribute("SourceCode");
                    // SourceCode and, below, MetaitemCode fall back to Code when the attribute is
                    // absent or empty.
                    if (string.IsNullOrEmpty(item.SourceCode))
                        item.SourceCode = item.Code;

                    item.Path = reader.GetAttribute("Path");

                    item.TableName = reader.GetAttribute("TableName");

                    item.TableDesc = reader.GetAttribute("TableDesc");
                    item.ColumnName = reader.GetAttribute("ColumnName");

                    item.ColumnDesc = reader.GetAttribute("ColumnDesc");

                    // The SummaryType attribute is honoured only when bit 8192 of
                    // Global.Property.EnableFeature is set.
                    if(0 < (Global.Property.EnableFeature & 8192))
                    {
                        if (!string.IsNullOrEmpty(reader.GetAttribute("SummaryType")))
                            item.DefaultGroupFunction = MetaItemBase.GetSummaryType(reader.GetAttribute("SummaryType"));
                    }
                    

                    item.ParentCode = reader.GetAttribute("ParentCode");
                    if (!string.IsNullOrEmpty(reader.GetAttribute("DataType")))
                        item.DataType = (enDataType)Enum.Parse(typeof(enDataType), reader.GetAttribute("DataType"), true);
                    item.Having = reader.GetAttribute("Having");

                    item.MetaitemCode = reader.GetAttribute("MetaItemCode");
                    if (string.IsNullOrEmpty(item.MetaitemCode))
                        item.MetaitemCode = item.Code;

                    // ItemType, GroupFunction and Operator are parsed without a presence check. If
                    // one is missing or invalid, Enum.Parse throws, the catch block logs it, and
                    // the item filled so far is returned.
                    item.Type = (enMetaItemType)Enum.Parse(typeof(enMetaItemType), reader.GetAttribute("ItemType"), true);

                    // User-defined hint fields are moved under "USERDEFINED_ROOT", although a
                    // non-empty ParentOpCode read further down replaces this again.
                    if (item.Type == enMetaItemType.sqlHintField)
                        item.ParentCode = "USERDEFINED_ROOT";

                    if (!string.IsNullOrEmpty(reader.GetAttribute("Category")))
                    {
                        item.Category = (enMetaItemCategory)Enum.Parse(typeof(enMetaItemCategory), reader.GetAttribute("Category"), true);
                        // A category stored as a negative number is treated as Dimension.
                        if ((Int32)item.Category < 0)
                            item.Category = enMetaItemCategory.Dimension;
                    }

                    ////Group Function
                    item.GroupFunction = (enGroupFunc)Enum.Parse(typeof(enGroupFunc), reader.GetAttribute("GroupFunction"), true);
                    // A stored LastPeriod is mapped to DistinctCount here, before the later
                    // FirstPeriod/LastPeriod check.
                    if (item.GroupFunction == enGroupFunc.LastPeriod)
                        item.GroupFunction = enGroupFunc.DistinctCount;

                    if (!string.IsNullOrEmpty(reader.GetAttribute("AfterRollUpType")))
                        item.AfterRollUpType = (enGroupFunc)Enum.Parse(typeof(enGroupFunc), reader.GetAttribute("AfterRollUpType"), true);


                    item.DefaultFormat = reader.GetAttribute("DefaultFormat");
                    item.PeriodConvertCommand = reader.GetAttribute("PeriodConvertCommand");
                    item.FilterMask = reader.GetAttribute("FilterMask");


                    // By this point a stored LastPeriod has already become DistinctCount, so the
                    // value this check turns into Sum is FirstPeriod.
                    if (item.GroupFunction == enGroupFunc.FirstPeriod ||
                        item.GroupFunction == enGroupFunc.LastPeriod)
                        item.GroupFunction = enGroupFunc.Sum;

                    if (!string.IsNullOrEmpty(reader.GetAttribute("RollupType")))
                        item.RollupType = (enRollupType)Enum.Parse(typeof(enRollupType), reader.GetAttribute("RollupType"), true);
                    //Parent Operand Code
                    if (!string.IsNullOrEmpty(reader.GetAttribute("ParentOpCode")))
                        item.ParentCode = reader.GetAttribute("ParentOpCode");

                    //Group Code
                    if (!string.IsNullOrEmpty(reader.GetAttribute("GroupCode")))
                    {
                        // ParentCode already includes any ParentOpCode override, so
                        // ParentGroupCode records the parent as it stands at this step, before the
                        // Childs loop of an enclosing item overwrites ParentCode.
                        item.GroupCode = reader.GetAttribute("GroupCode");
                        item.ParentGroupCode = item.ParentCode;
                    }


                    // Operator must be set before the values are read, because the between
                    // operators store both values in the one FilterValue attribute.
                    item.Operator = (enOperator)Enum.Parse(typeof(enOperator), reader.GetAttribute("Operator"), true);

                    if(!string.IsNullOrEmpty(reader.GetAttribute("FilterType")))
                        item.FilterType = (enFilterType)Enum.Parse(typeof(enFilterType), reader.GetAttribute("FilterType"), true);

                    // When FilterValueType is present it overrides FilterType: "1" means a prompt
                    // filter, and any other value means a list filter.
                    if (!string.IsNullOrEmpty(reader.GetAttribute("FilterValueType")))
                    {
                        if (reader.GetAttribute("FilterValueType") == "1")
                            item.FilterType = item.FilterType = enFilterType.fltPrompt;
                        else
                            item.FilterType = item.FilterType = enFilterType.fltList;
                    }

                    if(!string.IsNullOrEmpty(reader.GetAttribute("PromptType")))
                        item.PromptType = (enPromptType)Enum.Parse(typeof(enPromptType), reader.GetAttribute("PromptType"), true);
                    if (!string.IsNullOrEmpty(reader.GetAttribute("PromptValidate")))
                        item.PromptValidate = (enPromptValidate)Enum.Parse(typeof(enPromptValidate), reader.GetAttribute("PromptValidate"), true);
                    if (!string.IsNullOrEmpty(reader.GetAttribute("PromptName")))
                        item.PromptName = reader.GetAttribute("PromptName");

                    if (!string.IsNullOrEmpty(reader.GetAttribute("DefaultValue")))
                    {
                        // Only the text before the first "<@u@>" marker is kept. For example,
                        // "10<@u@>x" gives "10".
                        if (!reader.GetAttribute("DefaultValue").Contains("<@u@>"))
                            item.DefaultPromptValue = reader.GetAttribute("DefaultValue");
                        else
                            item.DefaultPromptValue = reader.GetAttribute("DefaultValue").Split(new string[] { "<@u@>" }, StringSplitOptions.None)[0];
                    }

                    if (!string.IsNullOrEmpty(reader.GetAttribute("DataSetSourceCode")))
                    {
                        item.DataSetSourceCode = reader.GetAttribute("DataSetSourceCode");
                        item.DataSetSourceName = reader.GetAttribute("DataSetSourceName");
                        item.DataSetUseFieldCode = reader.GetAttribute("DataSetUseFieldCode");
                        item.DataSetUseFieldName = reader.GetAttribute("DataSetUseFieldName");
                    }

                    if (item.Operator == enOperator.opBetween || item.Operator == enOperator.opNotBetween)
                    {
                        string[] x = new string[2];
                        // The decoded text is split on every comma: Value1 is the first piece and
                        // Value2 the second. For example, "10,20" gives "10" and "20"; any further
                        // pieces are ignored.
                        x = ReplaceXMLText(reader.GetAttribute("FilterValue")).Split(',');
                        item.Value1 = x[0];
                        item.Value2 = x[1];
                    }
                    else
                        item.Value1 = ReplaceXMLText(reader.GetAttribute("FilterValue"));


                    item.PhysicalCode = reader.GetAttribute("PhysicalCode");
                    // Convert.ToBoolean returns false for a null string, so a missing IsUserMode
                    // or IsGroupChild attribute reads as false; any text other than "True" or
                    // "False" throws.
                    item.IsUserMode = Convert.ToBoolean(reader.GetAttribute("IsUserMode"));
                    item.IsGroupChild = Convert.ToBoolean(reader.GetAttribute("IsGroupChild"));


                    if (!string.IsNullOrEmpty(reader.GetAttribute("DataType")))
                        item.DataType = (enDataType)Enum.Parse(typeof(enDataType), reader.GetAttribute("DataType"), true);
                    if (string.IsNullOrEmpty(item.ParentCode))
                        item.ParentCode = "";

                    if(!string.IsNullOrEmpty(reader.GetAttribute("BaseSummaryField")))
                        item.BaseSummaryField = reader.GetAttribute("BaseSummaryField");

                    if (!string.IsNullOrEmpty(reader.GetAttribute("SortOrder")))
                        item.SortOrder = Convert.ToInt16(reader.GetAttribute("SortOrder"));

                    if (!string.IsNullOrEmpty(reader.GetAttribute("SortDirection")))
                        item.SortDirection = (enSortDriection)Enum.Parse(typeof(enSortDriection), reader.GetAttribute("SortDirection"), true);

                    // Selected defaults to true and Encryped to false when their attributes are
                    // absent, matching the constructor defaults.
                    if (!string.IsNullOrEmpty(reader.GetAttribute("Selected")))
                        item.Selected = Convert.ToBoolean(reader.GetAttribute("Selected"));
                    else
                        item.Selected = true;

                    
                    if (!string.IsNullOrEmpty(reader.GetAttribute("Encryped")))
                        item.Encryped = Convert.ToBoolean(reader.GetAttribute("Encryped"));
                    else
                        item.Encryped = false;

                    if (!string.IsNullOrEmpty(reader.GetAttribute("DataMaskRule")))
                    {
                        string xmldata;
                        xmldata = reader.GetAttribute("DataMaskRule");
                        item.DataMaskRule = xmldata;
                    }
                    else
                    {
                        string xmldata;
                        xmldata = "";
                        item.DataMaskRule = xmldata;
                    }

                    // VariableName, LabelField, LOV_SQL, LanguageCode and CaptionDesc are
                    // normalised to "" when absent, so later code can use them without null
                    // checks.
                    if (!string.IsNullOrEmpty(reader.GetAttribute("VariableName")))
                        item.VariableName = reader.GetAttribute("VariableName");
                    else
                        item.VariableName = "";

                    if (!string.IsNullOrEmpty(reader.GetAttribute("LabelField")))
                        item.LabelField = reader.GetAttribute("LabelField");
                    else
                        item.LabelField = string.Empty;

                    if (!string.IsNullOrEmpty(reader.GetAttribute("LOV_SQL")))
                        item.LOV_SQL = reader.GetAttribute("LOV_SQL");
                    else
                        item.LOV_SQL = string.Empty;

                    if (!string.IsNullOrEmpty(reader.GetAttribute("LanguageCode")))
                    {
                        item.LanguageCode = reader.GetAttribute("LanguageCode");

                        // A language code beginning with "ITM" is dropped and stored as "".
                        if (item.LanguageCode.StartsWith("ITM"))
                            item.LanguageCode = "";
                        
                    }
                    else
                        item.LanguageCode = string.Empty;

                    if (!string.IsNullOrEmpty(reader.GetAttribute("CaptionDesc")))
                        item.CaptionDesc = reader.GetAttribute("CaptionDesc");
                    else
                        item.CaptionDesc = string.Empty;



                    if (!string.IsNullOrEmpty(reader.GetAttribute("ProtectLevel")))
                        item.ProtectLevel = (enItemProtectLevel)Enum.Parse(typeof(enItemProtectLevel), reader.GetAttribute("ProtectLevel"), true);
                    

                    if (!string.IsNullOrEmpty(reader.GetAttribute("AutoRemoveQueryLine")))
                        item.AutoRemoveQueryLine = Convert.ToBoolean(reader.GetAttribute("AutoRemoveQueryLine"));

                    if (!string.IsNullOrEmpty(reader.GetAttribute("HasFormulaChild")))
                    {
                        //readChildInfomation
                        while (reader.Read())
                        {
                            if (reader.NodeType == XmlNodeType.Element && reader.Name == "FormulaItems")
                            {
                                if (item.FormulaItems == null)
                                    item.FormulaItems = new MetaItemCollection();
                                if (reader.IsEmptyElement)
                                    break;
                            }
                            else if(reader.Name == "MetaItemProperty")
                            {
                                // This branch does not check the node type. A node named
                                // MetaItemProperty that carries no Code, such as a closing tag,
                                // returns an item with an empty Code, which the next lines skip.
                                MetaItemBase temp2 = MetaItemBase.DeSerialize(reader);
                                if (string.IsNullOrEmpty(temp2.Code))
                                    continue;
                                item.FormulaItems.Add(temp2,false);
                            }

                            if (reader.NodeType == XmlNodeType.EndElement && reader.Name == "FormulaItems")
                            {
                                break;
                            }
                        }
                    }

                    if (!string.IsNullOrEmpty(reader.GetAttribute("HasChild")))
                    {
                        //readChildInfomation
                        while (reader.Read())
                        {
                            if (reader.NodeType == XmlNodeType.Element && reader.Name == "Childs")
                            {
                                if(item.Childs == null)
                                    item.Childs = new MetaItemCollection();
                            }
                            else if(reader.Name == "MetaItemProperty")
                            {
                                MetaItemBase temp2 = MetaItemBase.DeSerialize(reader);
                                if (string.IsNullOrEmpty(temp2.Code))
                                    continue;
                                // A child's ParentCode is always forced to this item's Code,
                                // whatever its own attributes said.
                                temp2.ParentCode = item.Code;
                                item.Childs.Add(temp2,false);
                            }

                            if (reader.NodeType == XmlNodeType.EndElement && reader.Name == "Childs")
                            {
                                break;
                            }
                        }
                    }

                    // Caption handling also depends on bit 8192 of Global.Property.EnableFeature.
                    // For root items (empty ParentCode), CaptionDesc takes the Name. For other
                    // items, when a language service URL is configured, a stored CaptionDesc
                    // replaces Description; without the URL, CaptionDesc copies Description.
                    if(0 < (Global.Property.EnableFeature & 8192))
                    {
                        if(string.IsNullOrEmpty(item.ParentCode))
                        {
                            item.CaptionDesc = item.Name;
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(Global.Property.LanguageServiceURL))
                            {
                                if (!string.IsNullOrEmpty(item.CaptionDesc))
                                    item.Description = item.CaptionDesc;
                            }
                            else
                            {
                                item.CaptionDesc = item.Description;
                            }

                        }

                        // Calculated fields that roll up before grouping (rollupBefore or
                        // rollupBoth) and have a formula are added to the shared
                        // MetaFormulaItemManager list each time such an item is read.
                        if (item.Type == enMetaItemType.CalcField)
                        {
                            switch (item.RollupType)
                            {
                                case enRollupType.rollupBefore:
                                case enRollupType.rollupBoth:
                                    if (!string.IsNullOrEmpty(item.Formula) ||
                                        !string.IsNullOrEmpty(item.FormulaEx))
                                        MetaFormulaItemManager.Instance.ItemList.Add(item);
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                // Any failure is logged and swallowed, so callers always get an item back,
                // possibly only partly filled.
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Exception, ex.ToString());
            }
            return item;
        }

        public static MetaItemBase DeSerialize(string xmlText)
        {
            // Counterpart of Serialize(): the text is turned into UTF-8 bytes and read back by
            // DataContractSerializer, which does not run the constructor.
            System.Runtime.Serialization.DataContractSerializer ser = new System.Runtime.Serialization.DataContractSerializer(typeof(MetaItemBase));

            System.IO.MemoryStream mss = new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(xmlText));

            return ser.ReadObject(mss) as MetaItemBase;
        }


        /// <summary>
        /// Character String To Full Text
        /// </summary>
        public static string ReplaceValue(string value, bool NotTrim = false, bool isConst = false)
        {
            // Converts display text to stored text; null or empty input is returned as it is.
            string orgString = value;
            if (!string.IsNullOrEmpty(value))
            {
                if (NotTrim)
                {
                    // With NotTrim, the escape conversions run, single quotes are always doubled
                    // and surrounding spaces are kept. For example, "a\nb" gives "a,b".
                    orgString = value.Replace("<@c@>", "\\,").Replace("\n", ",").Replace("\r", "").Replace("<@v@>", "\\:").Replace("'", "''");
                }
                else
                {
                    // Existing "''" pairs are parked under a placeholder while lone quotes are
                    // doubled, so already doubled quotes are not doubled again. For example,
                    // "it''s o'k" gives "it''s o''k". Quotes stay untouched for constants or for
                    // text containing ":".
                    string convertText = "''";
                    string changeText = "*chr*";
                    if (!isConst && !value.Contains(":"))
                    {
                        value = value.Replace(convertText, changeText);
                        value = value.Replace("'", "''");
                        value = value.Replace(changeText, convertText);
                    }
                    // The markers become escaped forms: "<@c@>" becomes "\," and "<@v@>" becomes
                    // "\:". Line breaks become commas, carriage returns are removed and the result
                    // is trimmed. For example, "x<@c@>y\nz" gives "x\,y,z".
                    orgString = value.Replace("<@c@>", "\\,").Replace("\n", ",").Replace("\r", "").Replace("<@v@>", "\\:").Trim();
                }
            }
            return orgString;
        }
        
        /// <summary>
        /// Full Text To Character String
        /// </summary>
        public static string GetDisplayValue(string value)
        {
            string retString = "";

            // Converts stored text back for display. An escaped "\," is parked as "<@c@>" so it
            // survives as a literal comma while plain commas become line breaks. For example,
            // "a\,b,c" gives "a,b" and "c" on separate lines.
            if (!string.IsNullOrEmpty(value))
                retString = value.Replace("\\,", "<@c@>").Replace(",", "\n").Replace("<@c@>", ",").Replace("<@v@>", ":");

            return retString;
        }

        /// <summary>
        /// Replace Exception Value For Parse
        /// </summary>
        public static string GetExceptionValue(string value)
        {
            string retString = "";

            // Masks commas and colons as markers so they survive the comma and line-break
            // conversions. For example, "1,2:3" gives "1<@c@>2<@v@>3", which ReplaceValue then
            // turns into "1\,2\:3".
            if (!string.IsNullOrEmpty(value))
                retString = value.Replace(",", "<@c@>").Replace(":", "<@v@>");

            return retString;
        }

        //XML Encoding된 값을 디코딩
        public static string ReplaceXMLText(string value)
        {
            string retString = "";

            // "&#xD;&#xA;" is replaced first so a CRLF pair becomes one "\n", not two. Null or
            // empty input gives "", so properties set through this never hold null.
            if (!string.IsNullOrEmpty(value))
                retString = value.Replace("&#xD;&#xA;", "\n").Replace("&#xA;", "\n").Replace("&#xD;", "\n").Replace("&quot;", "\"").Replace("&#x9;", "\t");


            return retString;
        }
        
        public void RaisePropertyChanged(string propertyName)
        {
            // All property notices of this class go through here with the property name as given,
            // so a misspelt name simply matches no binding.
            this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // Exceptions thrown by any handler are swallowed, so a failing subscriber cannot
            // interrupt a property setter.
            try
            {
                if(null != PropertyChanged)
                    PropertyChanged(this, e);
            }
            catch
            {
            }
        }

        #region Sorting

        public static int CompareByMerge(MetaItemBase x,MetaItemBase y)
        {
            int iResult = 0;

            try
            {
                // Items compare by Name when their categories match or both are Dimension or
                // Period. Otherwise Measure and Attribute items sort after the rest. For example,
                // Measure against Dimension gives 1.
                if (x.Category == y.Category ||
                    ((x.Category == enMetaItemCategory.Dimension || x.Category == enMetaItemCategory.Period) &&
                    (y.Category == enMetaItemCategory.Dimension || y.Category == enMetaItemCategory.Period)))
                {
                    iResult = x.Name.CompareTo(y.Name);
                }
                else
                {
                    // When the categories differ and neither is Measure or Attribute, the result
                    // stays 0. Any exception, such as a null Name, also yields 0.
                    if(x.Category == enMetaItemCategory.Measure || x.Category == enMetaItemCategory.Attribute)
                        iResult = 1;
                    else if(y.Category == enMetaItemCategory.Measure || y.Category == enMetaItemCategory.Attribute)
                        iResult = -1;
                    
                }
            }
            catch { }

            return iResult; 
        }

        public static int CompareByFormulaLength(MetaItemBase x, MetaItemBase y)
        {
            int iResult = 0;

            // Longer formulas sort first, and a null formula counts as length 0. Ties return 1, so
            // this comparer never returns 0; for lengths 5 and 3 it gives -1.
            int iRankX = string.IsNullOrEmpty(x.Formula) ? 0 : x.Formula.Length;
            int iRankY = string.IsNullOrEmpty(y.Formula) ? 0 : y.Formula.Length;

            if (iRankX > iRankY)
                iResult = -1;
            else
                iResult = 1;

            return iResult;
        }
        
        
        public static int CompareByDescriptionLength(MetaItemBase x, MetaItemBase y)
        {
            int iResult = 0;

            // Same rule as CompareByFormulaLength applied to Description: longer first, ties give
            // 1.
            int iRankX = string.IsNullOrEmpty(x.Description) ? 0 : x.Description.Length;
            int iRankY = string.IsNullOrEmpty(y.Description) ? 0 : y.Description.Length;

            if (iRankX > iRankY)
                iResult = -1;
            else
                iResult = 1;

            return iResult;
        }

        
        public static int CompareBySortOrder(MetaItemBase x, MetaItemBase y)
        {
            int iResult = 0;

            // Ascending by SortOrder, truncated to int; equal orders give 1 rather than 0.
            int iRankX = (int)x.SortOrder;
            int iRankY = (int)y.SortOrder;

            if (iRankX < iRankY)
                iResult = -1;
            else
                iResult = 1;

            return iResult;
        }

        #endregion

        public static MetaItemBase GetHierarchyGroupItem(MetaItemCollection items, MetaItemBase item)
        {
            MetaItemBase temp = null;
            // Walks up through group children until an ancestor with category HierarchyGroup is
            // found. The recursive call repeats the IsGroupChild check on the parent, so the walk
            // returns null as soon as it reaches a parent that is not a group child or a
            // ParentCode missing from items.
            if (item.IsGroupChild)
            {
                if (items.ContainsKey(item.ParentCode))
                {
                    MetaItemBase parent = items[item.ParentCode];
                    if (parent.Category != enMetaItemCategory.HierarchyGroup)
                        temp = GetHierarchyGroupItem(items, parent);
                    else
                        temp = parent;
                }
            }
            return temp;
        }

        public static string GetVariableName(MetaItemBase item)
        {
            try
            {
                // A Value1 starting with ":" is copied into VariableName as a side effect, then
                // the name is cleaned by the string overload. For example, ":CUST%" gives "CUST".
                if (!string.IsNullOrEmpty(item.Value1))
                {
                    if (item.Value1[0] == ':')
                    {
                        item.VariableName = item.Value1;
                    }
                }
            }
            catch { }

            string returnValue = item.VariableName;
            returnValue = GetVariableName(returnValue);
            return returnValue;
        }

        public static bool IsVariableName(string name)
        {
            bool bIsVariableName = false;
            // Recognises names starting with "vs_" or "vn_", ignoring case under the current
            // culture; a null name throws.
            if (name.StartsWith("vs_", StringComparison.CurrentCultureIgnoreCase) || name.StartsWith("vn_", StringComparison.CurrentCultureIgnoreCase))
                bIsVariableName = true;

            return bIsVariableName;
        }

        public static string SetOptionalValue(string value)
        {
            string retValue = value;

            // Adds a leading "@" unless one is already there, so "x" gives "@x" and "@x" stays
            // "@x".
            if (!value.StartsWith("@"))
                retValue = string.Format("@{0}", value);

            return retValue;
        }

        public static string GetVariableName(string value)
        {
            string retValue = value;

            if (!string.IsNullOrEmpty(value))
            {
                // Only a value with a leading ":" is changed: the colon is removed and every "%"
                // is dropped. Other values, including those with "%", are returned unchanged.
                if (value[0] == ':')
                {
                    retValue = value.Substring(1).Replace("%", "");
                }
            }

            return retValue;
        }

        public static List<MetaItemBase> GetParentCodeList(MetaItemBase item, MetaItemCollection items)
        {
            List<MetaItemBase> result = new List<MetaItemBase>();
            MetaItemBase parentItem = item;

            while (true)
            {
                // Collects ancestors from the nearest parent upward and stops at the first
                // ParentCode not found in items. An item whose parent is absent gives an empty
                // list.
                if (items.ContainsKey(parentItem.ParentCode))
                {
                    parentItem = items[parentItem.ParentCode];
                }
                else
                    parentItem = null;

                if (parentItem == null)
                    break;

                result.Add(parentItem);
            }

            return result;
        }

        public int CompareTo(MetaItemBase other)
        {
            // Default ordering is by Name using string.CompareTo, which compares by the current
            // culture.
            return Name.CompareTo(other.Name);
        }


        #region GroupFunctionDescription
        /// <summary>
        /// Enum Group Function To Text
        /// </summary>

        public static string GetGroupFunctionDescription(enGroupFunc groupFunc)
        {
            // Maps a group function to its display word, the inverse of GetSummaryType except for
            // "DistinctCount After", which has a space. Unlisted values give "".
            string str = "";

            switch (groupFunc)
            {
                case enGroupFunc.None:
                    str = "None";
                    break;

                case enGroupFunc.Avg:
                    str = "Avg";

                    break;

                case enGroupFunc.Count:
                    str = "Count";

                    break;

                case enGroupFunc.DistinctCount:
                    str = "DistinctCount";
                    break;
                case enGroupFunc.DistinctCountAfter:
                    str = "DistinctCount After";
                    break;

                case enGroupFunc.Max:
                    str = "Max";
                    break;

                case enGroupFunc.Min:
                    str = "Min";
                    break;

                case enGroupFunc.Sum:
                    str = "Sum";
                    break;

                case enGroupFunc.FirstPeriod:
                    str = "FirstPeriod";
                    break;

                case enGroupFunc.LastPeriod:
                    str = "LastPeriod";
                    break;
            };

            return str;
        }

        /// <summary>
        /// Text To Enum Group Function(Summary_Type)
        /// </summary>

        public static enGroupFunc GetSummaryType(string groupFuncDesc)
        {
            enGroupFunc result = enGroupFunc.None;

            // Matching ignores case through ToUpper, so "sum" gives Sum. Unknown text gives None,
            // and null throws. DeSerialize calls this only for non-empty attributes.
            switch (groupFuncDesc.ToUpper())
            {
                case "AVG":
                    result = enGroupFunc.Avg;

                    break;

                case "COUNT":
                    result = enGroupFunc.Count;

                    break;

                case "DISTINCTCOUNT":
                    result = enGroupFunc.DistinctCount;
                    break;
                case "DISTINCTCOUNTAFTER":
                    result = enGroupFunc.DistinctCountAfter;
                    break;

                case "MAX":
                    result = enGroupFunc.Max;
                    break;

                case "MIN":
                    result = enGroupFunc.Min;
                    break;

                case "SUM":
                    result = enGroupFunc.Sum;
                    break;

                case "FIRSTPERIOD":
                    result = enGroupFunc.FirstPeriod;
                    break;

                case "LASTPERIOD":
                    result = enGroupFunc.LastPeriod;
                    break;

                default:
                    result = enGroupFunc.None;
                    break;
            }

            return result;
        }

        #endregion
    }
}
