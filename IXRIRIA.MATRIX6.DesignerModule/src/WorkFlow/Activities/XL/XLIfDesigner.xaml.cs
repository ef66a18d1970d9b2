/*
 * Runs the design-surface view for the conditional activity. It keeps the activity's
 * ConditionToolTipText in step with the activity's own CheckExpression whenever a property that
 * affects the condition changes. It also lets the user pick the left-hand cell range from Excel
 * and switch the value source through a context menu built from the enum names.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Activities.Presentation.Model;
using System.Activities.Presentation.Metadata;
using System.Activities.Presentation.PropertyEditing;
using System.Activities.Presentation.Services;
using System.Activities.Presentation;
using System.Activities.Presentation.Hosting;
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Model;
using IXRIRIA.MATRIX6.DesignerModule.ActionPlan;

namespace IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities.XL
{
    public partial class XLIfDesigner
    {
        public XLIfDesigner()
        {
            InitializeComponent();

            // The designer opens expanded, so both branch bodies are visible.
            this.ExpandState = true;
        }

        private void Grid_Initialized(object sender, EventArgs e)
        {
            ActivityHelper.SetToolTip(sender, LanguageManager.msgWFIf);
        }

        /// <summary>
        /// Subscribes to the new model item's property changes and fills the tooltip straight away,
        /// so it is correct before any edit is made.
        /// </summary>
        protected override void OnModelItemChanged(object newItem)
        {
            base.OnModelItemChanged(newItem);

            ModelItem item = newItem as ModelItem;

            item.PropertyChanged += new PropertyChangedEventHandler(OnPropertyChanged);

            CheckExpression();
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            string propertyName = e.PropertyName;

            switch (propertyName)
            {
                // Only these four properties change the condition text, so only they trigger a new
                // check.
                case "LValueType":
                case "StringCondition":
                case "LValueActivity":
                case "LValueRange":
                    {
                        CheckExpression();
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Runs the activity's CheckExpression on the current object and writes the result to
        /// ConditionToolTipText. A thrown validation message is caught and the tooltip is cleared;
        /// if no current object exists, the tooltip is set to an empty string.
        /// </summary>
        private void CheckExpression()
        {
            XLIf item = (XLIf)ModelItem.GetCurrentValue();
            ModelProperty toolTipProp = this.ModelItem.Properties["ConditionToolTipText"];
            string value = "";

            try
            {
                if (item != null) value = item.CheckExpression();

                toolTipProp.SetValue(value);
            }
            catch (Exception ex)
            {
                value = ex.Message;
                toolTipProp.SetValue("");
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Has the user pick a range address, which is written into the LValueRange
                // property of the model item.
                XLWorkFlowModel.GetAddressToModelItem(ModelItem, "LValueRange", ActionPlan.GetCellArgs.enGetAddressType.typeRange);
            }
            catch (Exception exp)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, exp.ToString());
            }
        }

        private void BtnSetting_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            BuildValueTypeMenu(btn);

            btn.ContextMenu.IsOpen = true;
        }

        /// <summary>
        /// The menu is rebuilt on every click, so the check mark always reflects the current
        /// LValueType. Each item's header is an enum name, and checking an item parses that header
        /// back, ignoring case, and writes it to the model property.
        /// </summary>
        private void BuildValueTypeMenu(Button btn)
        {
            try
            {
                btn.ContextMenu = new ContextMenu();

                string[] EnumNames = Enum.GetNames(typeof(enValueType));
                ModelProperty prop = this.ModelItem.Properties["LValueType"];

                foreach (string str in EnumNames)
                {
                    MenuItem mnu = new MenuItem() { Header = str, IsCheckable = true };

                    if (str == Convert.ToString(prop.ComputedValue)) mnu.IsChecked = true;

                    mnu.Checked += (s, e) =>
                    {
                        if (mnu.IsChecked)
                        {
                            enValueType val = enValueType.Range;
                            Enum.TryParse<enValueType>(Convert.ToString(mnu.Header), true, out val);
                            prop.SetValue(val);
                        }
                    };

                    btn.ContextMenu.Items.Add(mnu);
                }
            }
            catch (Exception exp)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, exp.ToString());
            }
        }
    }
}
