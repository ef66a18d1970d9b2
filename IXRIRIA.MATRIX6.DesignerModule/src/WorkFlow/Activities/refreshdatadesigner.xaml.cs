/*
 * Runs the designer for the dataset refresh activity: a button whose context menu edits the
 * activity's DataSets argument. The menu is built once, with an All entry tagged "*", one
 * checkable entry per dataset tagged with its name, and an '@' entry. Opening the menu checks the
 * entries named in the current expression. Each click rebuilds the quoted list and writes it
 * through the ModelItem property.
 */
using System;
using System.Activities;
using System.Activities.Presentation;
using System.Activities.Presentation.Model;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Model;
using IXRIRIA.ZENRELIO.Core.Util;

namespace IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities
{
	public partial class RefreshDataDesigner
	{
        public RefreshDataDesigner()
		{
			this.InitializeComponent();

            this.btnDataset.ContextMenu = BuildMenu(XLWorkFlowModel.GetDataSets());
            ActivityHelper.SetToolTip(this.layoutRoot, LanguageManager.msgWFRefresh);
		}

        private void Button_Click(object sender, RoutedEventArgs e)
		{
			try
			{
                var btn = sender as Button;

                var datasetsArg = (InArgument<Object>)XLWorkFlowModel.GetModelItemProperty(this.ModelItem, "DataSets");

                string ds = "";
                if (datasetsArg != null && datasetsArg.Expression != null)
                {
                    dynamic expr = datasetsArg.Expression;
                    ds = expr.ExpressionText;

                    if (string.IsNullOrEmpty(ds) == false)
                        ds = ds.Replace("\"", "");
                }

                if (string.IsNullOrEmpty(ds) == false)
                {
                    // Splitting on both separators lets an entry such as "B@C" check both B and C.
                    var set = ds.Split(new char[] { ',', '@' });
                    for (int i = 0; i < btn.ContextMenu.Items.Count; i++)

                    {
                        var item = btn.ContextMenu.Items[i] as MenuItem;
                        if (item != null && item.Tag != null)
                        {
                            // Only tagged MenuItems are touched, so separators are skipped; each
                            // check is reset first so names no longer in the list lose their mark.
                            item.IsChecked = false;
                            foreach (string s in set)
                            {
                                if (item.Tag.ToString() == s)
                                {
                                    item.IsChecked = true;
                                    break;
                                }
                            }
                        }
                    }
                }

                // With no datasets, the click is marked handled and the menu stays closed. A null
                // collection falls through and opens it.
                if (XLWorkFlowModel.GetDataSets() != null && XLWorkFlowModel.GetDataSets().Count == 0)
                {
                    e.Handled = true;
                    btn.ContextMenu.IsOpen = false;
                }
                else
                {
                    // Show it
                    btn.ContextMenu.IsOpen = true; 
                }
 
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog("WorkFlow", MTXTrace.enDebugType.Error, ex.ToString());
			}
        }

        private void AddMenu(ContextMenu target, string name, string tag)
        {
            MenuItem menuItem = new MenuItem();
            menuItem.Header = name;
            menuItem.Tag = tag;
            // StaysOpenOnClick lets several datasets be picked in one opening. The '@' entry is
            // not checkable, so it acts as a one-shot command rather than a toggle.
            menuItem.StaysOpenOnClick = true;
            menuItem.Click += ContextMenu_Click;
            if (tag == "@")
                menuItem.IsCheckable = false;
            else
                menuItem.IsCheckable = true;
            target.Items.Add(menuItem);
        }

        // Context Menu생성.
        private ContextMenu BuildMenu(DatasetCollection items)
        {
            ContextMenu result = null;
            try
            {
                result = new ContextMenu();
                AddMenu(result, "All", "*");
                result.Items.Add(new System.Windows.Controls.Separator());
                foreach (var temp in items)
                    AddMenu(result, temp.Value.Name.Replace("_", "__"), temp.Value.Name);

                result.Items.Add(new System.Windows.Controls.Separator());
                AddMenu(result, "실행순서 구분", "@");
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("WorkFlow", MTXTrace.enDebugType.Error, ex.ToString());
            }
            return result;
        }

        // 메뉴 선택 이벤트.
        private void ContextMenu_Click(Object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem item = sender as MenuItem;
                if (item == null)
                    return;

                ModelProperty p = this.ModelItem.Properties.FirstOrDefault(x => x.Name == "DataSets");

                var arg = (InArgument<Object>)p.ComputedValue;
          
                string ds = "";
                ContextMenu contextMenu = item.Parent as ContextMenu;

                // Choosing All unchecks every other entry, closes the menu and stores the literal
                // "*" in place of any list.
                if (item.Tag.ToString() == "*")
                {
                    if (contextMenu != null)
                    {
                        foreach (Object obj in contextMenu.Items)
                        {
                            if (((obj as MenuItem) != null) && (((obj as MenuItem)).Tag.ToString() != "*"))
                                (((obj as MenuItem))).IsChecked = false;
                        }
                    }                
                    contextMenu.IsOpen = false;

                    p.SetValue(new InArgument<Object>() { Expression = new Microsoft.VisualBasic.Activities.VisualBasicValue<Object>("\"*\"") });

                    return;
                }

                // Any other choice clears the All mark, and a stored "*" is treated as an empty
                // list below.
                if (contextMenu != null)
                {
                    foreach (Object obj in contextMenu.Items)
                    {
                        if (((obj as MenuItem) != null) && (((obj as MenuItem)).Tag.ToString() == "*"))
                            (((obj as MenuItem))).IsChecked = false;
                    }
                }

                if (arg != null && arg.Expression != null)
                {
                    dynamic expr = arg.Expression;
                    ds = expr.ExpressionText;

                    if (string.IsNullOrEmpty(ds) == false)
                        ds = ds.Replace("\"", "");

                    if (ds == "*")
                        ds = "";
                }

                char sep = ',';

                // IsChecked already holds the state after this click's toggle. '@' is appended
                // with no comma, so "A,B" becomes "A,B@", and picking C next gives "A,B@,C".
                if (item.Tag.ToString() == "@")
                {
                    ds = ds + item.Tag.ToString();
                }
                else if (item.IsChecked == true)
                {
                    ds = ds + sep.ToString() + item.Tag.ToString();
                    // Drops the leading comma when the list was empty: "" plus ",C" gives "C".
                    ds = ds.TrimStart(new char[] { sep });
                }
                else
                {
                    // Splits on commas only and drops entries equal to the tag: removing B from
                    // "A,B,C" gives "A,C", but "A,B@C" stays as it is.
                    var set = ds.Split(new char[] { sep });
                    ds = "";
                    foreach (string s in set)
                    {
                        if (s != item.Tag.ToString())
                        {
                            ds = ds + s + sep.ToString();
                        }
                    }
                    ds = ds.TrimEnd(new char[] { sep });
                }
              
                ds = string.Format("\"{0}\"", ds);
                p.SetValue(new InArgument<Object>() { Expression = new Microsoft.VisualBasic.Activities.VisualBasicValue<Object>(ds) });
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }
	}
}
