/*
 * Designer code-behind that keeps two combo boxes in step with the activity's SheetName and
 * ControlName properties. Selecting an item writes its name into the model; when a combo box
 * loads, its text is restored from the model, and it falls back to its first item when the model
 * holds nothing.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using System.Activities.Presentation.Model;
using System.Activities.Presentation.View;
using IXRIRIA.MATRIX6.WorkFlowCore.Activities;
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.ZENRELIO.Core.Util;
using MCV.Model;

namespace IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities
{
    public partial class ControlPropertyDesigner
    {

        public ControlPropertyDesigner()
        {
            InitializeComponent();

            ActivityHelper.SetToolTip(this.layoutRoot, LanguageManager.msgWFShowControl);


        }

        private void cbSheetName_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                ModelProperty prop = this.ModelItem.Properties["SheetName"];
                // When the selection is cleared, AddedItems is empty, so the index throws and the
                // catch logs it without touching the model.
                WorkSheet sheet = (MCV.Model.WorkSheet)e.AddedItems[0];
                prop.SetValue(sheet.Name);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("WorkFlow", MTXTrace.enDebugType.MSG_DEBUG, ex.ToString());
            }
        }

        private void CbControlName_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                ModelProperty prop = this.ModelItem.Properties["ControlName"];
                // Items in this combo box are plain control-name strings; any other item type
                // fails the cast and is only logged.
                prop.SetValue((string)e.AddedItems[0]);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("WorkFlow", MTXTrace.enDebugType.MSG_DEBUG, ex.ToString());
            }
        }

        private void ComboBox_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                var cb = sender as ComboBox;

                // One Loaded handler serves both combo boxes, so it tells them apart by their
                // element Name.
                if (cb.Name == "cbSheetName")
                {
                    cb.Text = (string)this.ModelItem.GetPropertyValue("SheetName");
                }
                else if (cb.Name == "cbControlName")
                {
                    cb.Text = (string)this.ModelItem.GetPropertyValue("ControlName");
                }


                // A null or empty stored value falls back to index 0, which changes the selection
                // and so raises the selection handler for that combo box.
                if (String.IsNullOrEmpty(cb.Text))
                    cb.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("WorkFlow", MTXTrace.enDebugType.MSG_DEBUG, ex.ToString());
            }

        }

      
    }
}
