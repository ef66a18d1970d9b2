/*
 * Converts filter prompt metadata into descriptors for on-screen input controls, and converts
 * those descriptors into control models. GetControlItem and GetControlItemV2 each take a dataset
 * and a MetaItemBase and produce a MetaControlItem. The choice of control type and select type
 * depends on the item's prompt type, category and operator. A range operator chains extra
 * descriptors through ToControl. ConvertBaseControlModel walks that chain and turns each
 * descriptor into a string property collection. The private createModel method reads the "Type"
 * and "SelectType" strings to pick a concrete model class. Layout defaults are static and shared
 * by every instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXRIRIA.ZENRELIO.Core.Util;
using MCV.Controls;

namespace IXRIRIA.MATRIX6.DesignerModule.Model.iMETA
{
    public class MetaControlItem
    {
        /// <summary>
        /// Shared layout defaults, set once by the static constructor. GetControlItemV2 reads
        /// DefaultWidth and DefaultToLableWidth when it builds a range pair. Because the setters
        /// are public, changing a value affects every descriptor built afterwards.
        /// </summary>
        public static int DefaultWidth { get; set; }
        public static int DefaultHeight { get; set; }
        public static int DefaultToLableWidth { get; set; }
        public static int DefaultMarginLeft { get; set; }
        public static int DefaultMarginTop { get; set; }
        public static int DefaultMarginLabel { get; set; }

        #region == 속성(Properties) ==

        /// <summary>
        /// Control name in the form "CTL_{dataset}_{variable}" (see GetControlName). Chained
        /// descriptors append "_TO" or "_TO_Label" to it.
        /// </summary>
        public string Name { get; set; }

        public string Description { get; set; }

        public string VarialbeName { get; set; }

        public string TargetName { get; set; }

        public string Left { get; set; }

        public string Top { get; set; }

        /// <summary>
        /// Layout values are kept as strings and are copied verbatim into the "Width", "Left",
        /// "Top" and "Height" properties of the control model. GetControlItemV2 writes DefaultWidth
        /// here as text, for example "120".
        /// </summary>
        public string Width { get; set; }

        public string Height { get; set; }

        public string InitCell { get; set; }

        public string LinkedCell { get; set; }

        public string AfterRefresh { get; set; }

        public string DataSource { get; set; }

        /// <summary>
        /// ControlType.ToString() becomes the "Type" property, so the enum member name must match a
        /// case label in createModel. Otherwise no model is produced.
        /// </summary>
        public enControlType ControlType { get; set; }
        public enControlRefreshType RefreshType { get; set; }
        /// <summary>
        /// Semicolon-separated control names of the parent prompts in the same prompt group, built
        /// only when the item has a GroupCode.
        /// </summary>
        public string RefControls { get; set; }


        //DateControl의 enCalendarSelect 타입...
        public enControlSelectType ControlSelectType { get; set; }


        /// <summary>
        /// Next descriptor in a range chain. It is the "to" half of a between range. In V2 it can
        /// also be a "~" label that in turn points to the "to" input. ConvertBaseControlModel
        /// follows this link recursively.
        /// </summary>
        public MetaControlItem ToControl { get; set; }
        /// <summary>
        /// Default value in semicolon-separated form, produced from DefaultPromptValue by the comma
        /// conversion in the builder methods. It is passed on as the model's "Value".
        /// </summary>
        public string DefaultValue { get; set; }
        public string FormatString { get; set; }

        public bool IsUpdate { get; set; }

        /// <summary>
        /// True by default, set in the instance constructor. GetControlItemV2 clears it for
        /// FixedValue prompts. It is not passed into the property collection.
        /// </summary>
        public bool IsCreateControl { get; set; }

        #endregion

        /// <summary>
        /// The defaults are 120 wide, 23 high, a 20-wide "~" label, and 10 for both margins.
        /// </summary>
        static MetaControlItem()
        {
            DefaultWidth = 120;
            DefaultHeight = 23;
            DefaultToLableWidth = 20;
            DefaultMarginLeft = 10;
            DefaultMarginTop = 10;
            DefaultMarginLabel = 0;
        }

        public MetaControlItem()
        {
            IsCreateControl = true;
        }

        #region == Class Function Member ==

        /// <summary>
        /// MemberwiseClone is shallow. The clone shares the same ToControl instance, so changes
        /// made through clone.ToControl also affect the source's chain.
        /// </summary>
        public MetaControlItem Clone()
        {
            return (MetaControlItem)this.MemberwiseClone();
        }


        /// <summary>
        /// Meta 아이템에서 컨트롤을 생성한다.
        /// </summary>
        /// <param name="ds"></param>
        /// <param name="item"></param>
        /// <returns></returns>
        public static MetaControlItem GetControlItem(DatasetModel ds, MetaItemBase item)
        {
            // Version 1 builder. It maps the prompt type to TextBox, NumberBox, Calendar or
            // MultiCombo, and uses SingleRow or MultiRow as the select type.
            MetaControlItem ctrlItem = new MetaControlItem();

            ctrlItem.Name = GetControlName(ds, item);
            // The description falls back to the item name. A "*" is appended for not-null prompts,
            // and a "- " prefix is added later for prompts inside a prompt group.
            ctrlItem.Description = string.IsNullOrEmpty(item.Description) ? item.Name : item.Description;
            ctrlItem.VarialbeName = MetaItemBase.GetVariableName(item);

            if (item.PromptValidate == enPromptValidate.vldNotNull) ctrlItem.Description += "*";
            ctrlItem.RefreshType = enControlRefreshType.Click;
            ctrlItem.FormatString = "";
            ctrlItem.DefaultValue = "";

            switch (item.PromptType)
            {
                case enPromptType.Input:

                    // Measure items get a numeric box, and every other category gets a plain text
                    // box.
                    if (item.Category == enMetaItemCategory.Measure)
                        ctrlItem.ControlType = enControlType.NumberBox;
                    else
                        ctrlItem.ControlType = enControlType.TextBox;

                    break;

                case enPromptType.Calendar:
                    ctrlItem.ControlType = enControlType.Calendar;
                    // Default calendar format. A non-empty DefaultFormat on the item replaces it a
                    // few lines below.
                    ctrlItem.FormatString = "YYYY-MM-DD;YYYYMMDD";
                    break;

                case enPromptType.ListOfValue:
                case enPromptType.ListValue:
                    switch (item.Category)
                    {
                        case enMetaItemCategory.Measure:
                            ctrlItem.ControlType = enControlType.NumberBox;
                            break;
                        default:
                            ctrlItem.ControlType = enControlType.MultiCombo;
                            break;
                    }
                    break;

                case enPromptType.FixedValue:
                    // FixedValue yields ControlType None. createModel has no case for "None", so
                    // no model is created for this descriptor. A prompt type not listed here keeps
                    // the enum's default value.
                    ctrlItem.ControlType = enControlType.None;
                    break;
            }

            if (!string.IsNullOrEmpty(item.DefaultFormat)) ctrlItem.FormatString = item.DefaultFormat;

            switch (item.Operator)
            {
                case enOperator.opEqual: //equal 인 경우는 무조건 단일 값 선택
                    ctrlItem.ControlSelectType = enControlSelectType.SingleRow;
                    break;

                case enOperator.opBetween:
                case enOperator.opNotBetween:
                    // The clone below is taken at this point. It therefore copies Description
                    // (including any "*"), ControlType and the empty DefaultValue. The default
                    // value, the group prefix and RefControls are set afterwards, and only on the
                    // "from" control.
                    ctrlItem.ControlSelectType = enControlSelectType.SingleRow;

                    if (item.PromptType == enPromptType.Calendar)
                    {
                        ctrlItem.ControlType = enControlType.CalendarFromTo;
                        // A calendar range becomes a CalendarFromTo control plus a "_TO" twin.
                        // createModel turns each of these into its own DatePickerBetweenModel.
                        ctrlItem.ToControl = (MetaControlItem)ctrlItem.MemberwiseClone();
                        ctrlItem.ToControl.Name += "_TO";
                    }
                    else
                    {
                        // Non-calendar ranges use fixed width strings for the "from" and "to"
                        // controls. The "to" twin is captioned "~" and gets "_TO" appended to its
                        // name and DataSource.
                        ctrlItem.Width = "80;100";
                        ctrlItem.ToControl = (MetaControlItem)ctrlItem.MemberwiseClone();
                        ctrlItem.ToControl.Name += "_TO";
                        ctrlItem.ToControl.DataSource += "_TO";
                        ctrlItem.ToControl.Description = "~";
                        ctrlItem.ToControl.Width = "10;100";
                    }
                    break;

                default: //그외는 다중선택이 기본
                    ctrlItem.ControlSelectType = enControlSelectType.MultiRow;
                    break;
            }

            if (!string.IsNullOrEmpty(item.DefaultPromptValue))
            {
                // Escaped commas are protected, plain commas become semicolons, and then the
                // escaped ones are restored. The placeholder must not occur in the input. For
                // example, "A\,B,C" becomes "A,B;C", which is two values with the first containing
                // a comma.
                ctrlItem.DefaultValue = item.DefaultPromptValue.Replace("\\,", "<@c@>").Replace(",", ";").Replace("<@c@>", ",");
            }

            // This runs even when no default was given, so it also receives the empty string.
            ctrlItem.DefaultValue = MetaItemBase.GetVariableName(ctrlItem.DefaultValue);

            //프롬트 그룹인 경우 선행프롬트에 연결하기...
            if (!string.IsNullOrEmpty(item.GroupCode))
            {
                // AfterRefresh names the control of the first child prompt, so refreshing this
                // control can drive the dependent one. Only the first child is used.
                if (0 < item.Childs.Count) ctrlItem.AfterRefresh = GetControlName(ds, item.Childs[0]);
                // Only nested group members are indented with "- ". Items whose parent group is
                // "*ROOT*" keep their caption.
                if (item.ParentGroupCode != "*ROOT*") ctrlItem.Description = string.Format("- {0}", ctrlItem.Description);

                // Parents of type filterOperator are skipped. Each remaining parent contributes
                // its control name. For example, parents P1 and P2 give "CTL_ds_P1;CTL_ds_P2" when
                // their variable names are P1 and P2. The empty check prevents a leading
                // semicolon.
                List<MetaItemBase> list = MetaItemBase.GetParentCodeList(item, ds.MetaLayout.FilterItems);
               
                foreach (var parent in list)
                {
                    if (parent.Type == enMetaItemType.filterOperator)
                        continue;

                    if (!string.IsNullOrEmpty(ctrlItem.RefControls)) ctrlItem.RefControls += ";";
                    ctrlItem.RefControls += GetControlName(ds, parent);
                }
            }

            return ctrlItem;
        }

        /// <summary>
        /// Meta Item로부터 항목을 가지고온다.(v2.0)
        /// </summary>
        /// <param name="ds"></param>
        /// <param name="item"></param>
        /// <returns></returns>
        public static MetaControlItem GetControlItemV2(DatasetModel ds, MetaItemBase item)
        {
            // Version 2 builder. It uses InputBox, ComboBox, Calendar and PickList with finer
            // select types. It decides in three steps: first from the prompt type, then from the
            // control type, and finally from the operator, which can override both earlier steps.
            MetaControlItem ctrlItem = new MetaControlItem();

            ctrlItem.Name = GetControlName(ds, item);
            ctrlItem.Description = string.IsNullOrEmpty(item.Description) ? item.Name : item.Description;
            // A non-empty CaptionDesc wins over both Description and Name.
            if (!string.IsNullOrEmpty(item.CaptionDesc))
                ctrlItem.Description = item.CaptionDesc;

            ctrlItem.VarialbeName = MetaItemBase.GetVariableName(item);

            if (item.PromptValidate == enPromptValidate.vldNotNull) ctrlItem.Description += "*";
            ctrlItem.RefreshType = enControlRefreshType.Click;
            ctrlItem.FormatString = "";
            ctrlItem.DefaultValue = "";

            switch (item.PromptType)
            {
                case enPromptType.Input:
                    ctrlItem.ControlType = enControlType.InputBox;
                    break;

                case enPromptType.Calendar:
                    ctrlItem.ControlType = enControlType.Calendar;
                    ctrlItem.FormatString = "YYYY-MM-DD;YYYYMMDD";
                    break;

                case enPromptType.ListOfValue:
                case enPromptType.ListValue:
                case enPromptType.FixedValue:
                    ctrlItem.ControlType = enControlType.ComboBox;
                    // FixedValue prompts still get a ComboBox descriptor but are marked as not to
                    // be created. ConvertBaseControlModel ignores the flag and builds their model
                    // anyway.
                    if(item.PromptType == enPromptType.FixedValue) ctrlItem.IsCreateControl = false;
                    break;
                case enPromptType.PickList:
                    ctrlItem.ControlType = enControlType.PickList;
                    break;
            }

            if (!string.IsNullOrEmpty(item.DefaultFormat)) ctrlItem.FormatString = item.DefaultFormat;

            // Initial select type. ComboBox gets Multi here, but this is always overwritten
            // further down to Single or Multi depending on the operator. A calendar derives its
            // type from FormatString. For example, "YYYY-MM-DD;YYYYMMDD" contains "dd" and gives
            // YMD.
            switch(ctrlItem.ControlType)
            {
                case enControlType.ComboBox:
                    ctrlItem.ControlSelectType = enControlSelectType.Multi;
                    break;
                case enControlType.Calendar:
                    ctrlItem.ControlSelectType = GetControlSelectType(ctrlItem, false);
                    break;
                case enControlType.InputBox:
                    if(item.Category == enMetaItemCategory.Measure)
                        ctrlItem.ControlSelectType = enControlSelectType.Number;
                    else
                        ctrlItem.ControlSelectType = enControlSelectType.Text;
                    break;
                case enControlType.PickList:
                    ctrlItem.ControlSelectType = enControlSelectType.None;
                    break;
                default :
                    ctrlItem.ControlSelectType = enControlSelectType.Single;
                    break;
            }

            bool isFromTo = false;
            MetaControlItem comboCtrlItem = null;
            MetaControlItem lableCtrlItem = null;
            switch (item.Operator)
            {
                

                case enOperator.opBetween:
                case enOperator.opNotBetween:


                    if (item.PromptType == enPromptType.Calendar)
                    {
                        ctrlItem.ControlType = enControlType.Calendar;
                        // Recomputed with the range flag, so "dd" formats yield YMD_FromTo. The
                        // "_TO" twin is cloned afterwards and inherits that select type.
                        ctrlItem.ControlSelectType = GetControlSelectType(ctrlItem, true);
                        ctrlItem.ToControl = (MetaControlItem)ctrlItem.MemberwiseClone();
                        ctrlItem.ToControl.Name += "_TO";
                    }
                    else
                    {
                        // A non-calendar range becomes three descriptors chained as "from"
                        // control, then "~" label, then "to" control. Both clones are taken before
                        // any ToControl is assigned, so the chain ends at the "to" control. Its
                        // DataSource is cleared and "_TO" is added to its caption.
                        ctrlItem.Width = string.Format("{0}", Convert.ToString(DefaultWidth));
                        comboCtrlItem = (MetaControlItem)ctrlItem.MemberwiseClone();
                        lableCtrlItem = (MetaControlItem)ctrlItem.MemberwiseClone();

                        comboCtrlItem.Name += "_TO";
                        comboCtrlItem.DataSource = "";
                        comboCtrlItem.Description += "_TO";

                        lableCtrlItem.Name += "_TO_Label";
                        lableCtrlItem.ControlType = enControlType.Label;
                        lableCtrlItem.ControlSelectType = enControlSelectType.None;
                        lableCtrlItem.Description = "~";
                        lableCtrlItem.DataSource = "";
                        // The label width is the string form of DefaultToLableWidth, for example
                        // "20".
                        lableCtrlItem.Width = Convert.ToString(DefaultToLableWidth);
                        lableCtrlItem.ToControl = comboCtrlItem;
                        ctrlItem.ToControl = lableCtrlItem;
                    }
                    break;

                case enOperator.opIn:
                case enOperator.opNotIn:
                    // In and NotIn are the only operators that keep a combo box multi-select. The
                    // flag is read by the ComboBox adjustment below.
                    isFromTo = true;
                    break;
                case enOperator.opLike:
                case enOperator.opNotLike:
                case enOperator.opStartWith:
                case enOperator.opEndWith:
                case enOperator.opContains:
                case enOperator.opNotContains:
                    // Text-matching operators always force a text input box, whatever the prompt
                    // type chose.
                    ctrlItem.ControlType = enControlType.InputBox;
                    ctrlItem.ControlSelectType = enControlSelectType.Text;
                    break;
            }
            // Only combo boxes are adjusted here. The range "to" combo is given the same select
            // type as the "from" combo. The label keeps None because it was changed after cloning.
            if(ctrlItem.ControlType == enControlType.ComboBox)
            {
                if (isFromTo)
                {
                    ctrlItem.ControlSelectType = enControlSelectType.Multi;
                    if(comboCtrlItem != null) comboCtrlItem.ControlSelectType = enControlSelectType.Multi;
                }
                else
                {
                    ctrlItem.ControlSelectType = enControlSelectType.Single;
                    if (comboCtrlItem != null) comboCtrlItem.ControlSelectType = enControlSelectType.Single;
                }
            }
            
            if (!string.IsNullOrEmpty(item.DefaultPromptValue))
            {
                // Same escaped-comma conversion as in GetControlItem, so "A\,B,C" becomes "A,B;C".
                ctrlItem.DefaultValue = item.DefaultPromptValue.Replace("\\,", "<@c@>").Replace(",", ";").Replace("<@c@>", ",");
            }

            ctrlItem.DefaultValue = MetaItemBase.GetVariableName(ctrlItem.DefaultValue);

            //프롬트 그룹인 경우 선행프롬트에 연결하기...
            if (!string.IsNullOrEmpty(item.GroupCode))
            {
                // Unlike GetControlItem, AfterRefresh stores the child's variable name without the
                // "CTL_{dataset}_" prefix.
                if (0 < item.Childs.Count) ctrlItem.AfterRefresh = MetaItemBase.GetVariableName(item.Childs[0]);
                if (item.ParentGroupCode != "*ROOT*") ctrlItem.Description = string.Format("- {0}", ctrlItem.Description);

                List<MetaItemBase> list = MetaItemBase.GetParentCodeList(item, ds.MetaLayout.FilterItems);
               
                foreach (var parent in list)
                {
                    if (parent.Type == enMetaItemType.filterOperator)
                        continue;

                    if (!string.IsNullOrEmpty(ctrlItem.RefControls)) ctrlItem.RefControls += ";";
                    ctrlItem.RefControls += GetControlName(ds, parent);
                }
            }

            return ctrlItem;
        }

        /// <summary>
        /// Only calendars get a specific type. Any other control type returns None. The checks run
        /// in order on the lower-cased format: "dd" gives a day type, then "ww" gives a week type,
        /// then exactly "yyyy" gives a year type, and anything else gives a year-month type. For
        /// example, "YYYY-MM" gives YM, and "" also gives YM. An exception, such as a null
        /// FormatString, is swallowed and None is returned.
        /// </summary>
        private static enControlSelectType GetControlSelectType(MetaControlItem ctrl, bool isFromto)
        {

            enControlSelectType ret = enControlSelectType.None;
            try
            {
                switch (ctrl.ControlType)
                {
                    case enControlType.Calendar:
                        string format = ctrl.FormatString.ToLower();
                        if (0 <= format.IndexOf("dd"))
                            ret = isFromto ? enControlSelectType.YMD_FromTo : enControlSelectType.YMD;
                        else if (0 <= format.IndexOf("ww"))
                            ret = isFromto ? enControlSelectType.W_FromTo : enControlSelectType.W;
                        else if (format == "yyyy")
                            ret = isFromto ? enControlSelectType.Y_FromTo : enControlSelectType.Y;
                        else
                            ret = isFromto ? enControlSelectType.YM_FromTo : enControlSelectType.YM;
                        break;

                }
            }
            catch (Exception)
            {
            }
            return ret;
        }

        public static string GetControlName(DatasetModel ds, MetaItemBase item)
        {
            // For dataset "DS1" and variable name "AREA" this yields "CTL_DS1_AREA". Range twins
            // derive their names from this value.
            return string.Format("CTL_{0}_{1}", ds.Name, MetaItemBase.GetVariableName(item));
        }

        /// <summary>
        /// 콘트롤 item을 컨트롤 모델로 변경해 목록에 추가한다.(V2)
        /// </summary>
        /// <param name="items"></param>
        /// <param name="item"></param>
        public static void ConvertBaseControlModel(List<MCV.Model.BaseControlModel> items, MetaControlItem item)
        {
            // Adds the model for this descriptor, then recurses into ToControl, so a V2 range adds
            // its models in the order "from", label, "to". A descriptor that yields no model is
            // skipped, but its chain is still followed. Each level catches and logs its own
            // exception, and an exception ends the traversal below that level.
            try
            {
                var basemodel = ConvertBaseControlModel(item);
                if (basemodel != null) items.Add(basemodel);

                if (item.ToControl != null) ConvertBaseControlModel(items, item.ToControl);


                return;

                
            }
            catch (System.Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Critical, ex.ToString());
            }
        }
        /// <summary>
        /// 콘트롤 item을 컨트롤 모델로 변경한다.(V2)
        /// </summary>
        /// <param name="item"></param>
        public static MCV.Model.BaseControlModel ConvertBaseControlModel(MetaControlItem item)
        {
            // Every value is stored as a string, and enums are stored by member name. createModel
            // matches on those names and BindPropertyCollection receives the whole collection.
            // Null layout values such as Left and Top are added as they are.
            MCV.Model.BaseControlModel basemodel = null; 
            
            MCV.Collection.KeyValueCollection propperties = new MCV.Collection.KeyValueCollection();
            propperties.Add("Version", "2.0");
            propperties.Add("Type",item.ControlType.ToString());
            propperties.Add("SelectType", item.ControlSelectType.ToString());
            propperties.Add("Name", item.Name);
            propperties.Add("Caption", item.Description);
            propperties.Add("Left", item.Left);
            propperties.Add("Top", item.Top);
            propperties.Add("Width", item.Width);
            propperties.Add("Height", item.Height);
            propperties.Add("RefreshType", item.RefreshType.ToString());
            propperties.Add("DataSource", item.DataSource);
            propperties.Add("InitCell", item.InitCell);
            propperties.Add("Format", item.FormatString);
            propperties.Add("AfterRefresh", item.AfterRefresh);
            propperties.Add("RefControls", item.RefControls);
            propperties.Add("UseMeta", "true");
            propperties.Add("Value", item.DefaultValue);

            basemodel = createModel(propperties);
            return basemodel;
        }


        /// <summary>
        /// 콘트롤 속성값으로 컨트롤 모델을 만든다.
        /// </summary>
        /// <param name="propperties"></param>
        /// <returns></returns>
        private static MCV.Model.BaseControlModel createModel(MCV.Collection.KeyValueCollection propperties)
        {
            try
            {
                // The model class is selected from "Type" and, for InputBox, ComboBox, MultiCombo
                // and Calendar, from "SelectType". The two-argument getValue calls pass the select
                // type string to use when the property is absent.
                string type = propperties.getValue("Type");
                if (string.IsNullOrEmpty(type)) return null; //type이 없다면 바로 처리 중단...

                MCV.Model.BaseControlModel basemodel = null;

                switch (type)
                {
                    case "InputBox":
                        // Only Text, Number and Mask produce an input box model. Any other select
                        // type leaves the model null.
                        switch (propperties.getValue("SelectType", "Single"))
                        {
                            case "Text":
                                basemodel = new MCV.Controls.TextBoxExModel();
                                break;
                            case "Number":
                                basemodel = new MCV.Controls.NumberBoxModel();
                                break;
                            case "Mask":
                                basemodel = new MCV.Controls.MaskBoxExModel();
                                break;
                        }
                        break;
                    case "MultiCombo":
                         string seltype = propperties.getValue("SelectType", "SingleRow");

                        // This branch serves V1 descriptors, where SingleRow gives a single-select
                        // combo and MultiRow or any other value gives a multi-select combo.
                        if (seltype == "SingleRow")
                        {
                            basemodel = new MCV.Controls.SelectComboBoxModel();
                        }
                        else
                        {
                            basemodel = new MCV.Controls.MultiComboBoxModel();
                        }
                       
                        break;
                    case "ComboBox":
                        switch (propperties.getValue("SelectType", "Single"))
                        {
                            case "Multi":
                                basemodel = new MCV.Controls.MultiComboBoxModel();
                                break;
                            // CommonPopup deliberately yields no model.
                            case "CommonPopup":
                                break;
                            case "Single":
                            default:
                                basemodel = new MCV.Controls.SelectComboBoxModel();
                                break;


                        }
                        break;
                    case "Calendar":
                        // Maps the select type from GetControlSelectType to a picker. The _FromTo
                        // values pick the between variants. V1 calendars carry SingleRow or
                        // MultiRow and fall to the default day picker.
                        switch (propperties.getValue("SelectType", "YMD"))
                        {
                            case "YM_FromTo":
                                basemodel = new MCV.Controls.MDatePickerBetweenModel();
                                break;
                            case "YMD_FromTo":
                                basemodel = new MCV.Controls.DatePickerBetweenModel();
                                break;

                            case "Y_FromTo":
                                basemodel = new MCV.Controls.YearDatePickerBetweenModel();
                                break;
                            case "W_FromTo":
                                basemodel = new MCV.Controls.WeekDatePickerBetweenModel();
                                break;

                            case "YMD":
                                basemodel = new MCV.Controls.DatePickerModel();
                                break;

                            case "YM":
                                basemodel = new MCV.Controls.MDatePickerModel();
                                break;
                            case "Y":
                                basemodel = new MCV.Controls.YearDatePickerModel();
                                break;
                            case "W":
                                basemodel = new MCV.Controls.WeekDatePickerModel();
                                break;

                            default:
                                basemodel = new MCV.Controls.DatePickerModel();
                                break;
                        }
                        break;

                    case "CalendarFromTo":
                        basemodel = new MCV.Controls.DatePickerBetweenModel();
                        break;

                    case "CalendarYM":
                        basemodel = new MCV.Controls.MDatePickerModel();
                        break;

                    case "CalendarYM2":
                        basemodel = new MCV.Controls.MDatePickerBetweenModel();
                        break;

                    case "Button":
                        basemodel = new MCV.Controls.ButtonExModel();
                        break;

                    case "CheckBox":
                        // CheckBox, RadioButton and TreeComboBox, like any unlisted type such as
                        // "None", produce no model.
                        break;

                    case "RadioButton":
                        break;

                    case "Image":
                        basemodel = new MCV.Controls.ImageModel();
                        break;

                    case "Label":
                        basemodel = new MCV.Controls.LabelControlModel();
                        break;

                    case "TextBox":
                        basemodel = new MCV.Controls.TextBoxExModel();
                        break;

                    case "MaskTextBox":
                        basemodel = new MCV.Controls.MaskBoxExModel();
                        break;
                    case "NumberBox":
                        basemodel = new MCV.Controls.NumberBoxModel();
                        break;

                    case "TreeComboBox":
                        break;



                    case "PickList":
                        basemodel = new MCV.Controls.PickListModel();
                        break;
                }

                // A successfully created model gets a fresh key with the "CTL" prefix. It is then
                // bound to the full property collection, and its value is set from "Value" last.
                // Any exception during creation or binding makes the method return null instead of
                // a partly built model.
                if (basemodel != null)
                {

                    basemodel.Key = MCV.Common.Utility.getUniqueKey("CTL");
                    basemodel.BindPropertyCollection(propperties, null);
                    basemodel.ControlValue = propperties.getValue("Value");



                }

                return basemodel;



            }
            catch (System.Exception)
            {
                return null;
            }
        }

        #endregion
    }
}
