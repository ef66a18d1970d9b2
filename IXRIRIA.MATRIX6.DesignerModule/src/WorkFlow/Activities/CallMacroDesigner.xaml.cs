/*
 * Designer code-behind for the macro-call activity: it sets the tooltip, appends placeholder
 * argument rows to the Args collection and caps the length of typed expression text.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

using System.Activities.Presentation.Model;
using System.Activities.Presentation.PropertyEditing;
using System.Activities.Presentation.View;
using System;
using System.Activities.Expressions;
using System.Activities.Presentation;
using IXRIRIA.MATRIX6.DesignerModule.Common;
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.WorkFlowCore.Activities;

namespace IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities
{
    public partial class CallMacroDesigner
    {
        public CallMacroDesigner()
        {
            InitializeComponent();
            ActivityHelper.SetToolTip(this.layoutRoot, LanguageManager.msgWFCallMacro);
            
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // ComputedValue is the collection instance itself, so the new row is added to it
                // directly and the grid is then rebound.
                var obj = this.ModelItem.Properties["Args"];
                var keyValueList = (ObservableCollection<KeyValueItem>)obj.ComputedValue;

                // The key comes from MTXEncoder.GetUniqueKey with the prefix "VAR"; the value is a
                // fixed placeholder for the user to overwrite.
                keyValueList.Add(new KeyValueItem(MTXEncoder.GetUniqueKey("VAR"), "추가해주세요"));

                //추가후 rebind
                var gridargs = this.cpMain.ContentTemplate.FindName("grdArgs", this.cpMain) as global::System.Windows.Controls.DataGrid;
                gridargs.ItemsSource = keyValueList;
                // Writing the same collection back through the model property lets the designer's
                // model see the change made outside it.
                obj.SetValue(keyValueList);
            }
            catch (Exception ex)
            {
                // A missing grid in the template ends up here as a logged exception; the added row
                // stays in the collection.
                MTXTrace.WriteLog("WorkFlow", MTXTrace.enDebugType.MSG_DEBUG, ex.ToString());


            }
        }

        /// <summary>
        /// MaxLength limits only what the user types next, so text already longer than 300
        /// characters is not cut.
        /// </summary>
        private void ExpressionTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
			(e.OriginalSource as TextBox).MaxLength = 300;
        }
    }
}
