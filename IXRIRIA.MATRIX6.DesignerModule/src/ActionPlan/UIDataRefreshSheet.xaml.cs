/*
 * Gives each sheet its own refresh dataset list. DataContext holds a RefreshSheetAction whose
 * Items dictionary maps a sheet name to a RefreshAction. InitControls first makes Items match
 * Sheets, then binds combo_Sheet to it. From then on the menu, the text box and the handlers edit
 * only the RefreshAction selected in combo_Sheet, not DataContext itself. The menu building,
 * toggling and caret insertion work as in the single-list control. Sheets and dataSetCollection
 * must be set before InitControls runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using IXRIRIA.MATRIX6.DesignerModule.Model;
using System.Collections.ObjectModel;
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan;

namespace IXRIRIA.MATRIX6.DesignerModule.ActionPlan
{
    public partial class UIDataRefreshSheet : UserControl
    {
        /// <summary>
        /// Read by MakeMacroString; only entries whose IsCheck is set add to the string it builds.
        /// </summary>
        private ObservableCollection<MacroModel> macroList = new ObservableCollection<MacroModel>();
        
        /// <summary>
        /// 데이터셋 컬렉션
        /// </summary>
        public DatasetCollection dataSetCollection { get; set; }

        /// <summary>
        /// 시트타입 여부
        /// </summary>
        public bool IsSheetType { get; set; }

        /// <summary>
        /// 시트 목록
        /// </summary>
        public List<string> Sheets { get; set; }
        

        public UIDataRefreshSheet()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 액션의 초기화
        /// </summary>
        /// <param name="element"></param>
        public void InitControls(IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan.ActionElementBase element)
        {
            try
            {
                RefreshSheetAction refreshAction = DataContext as RefreshSheetAction;
                if (refreshAction != null)
                {
                    // With no dictionary yet, each sheet in Sheets starts with a new, empty
                    // RefreshAction.
                    if (refreshAction.Items == null)
                    {
                       refreshAction.Items = new Dictionary<string, RefreshAction>();

                        foreach (string sheet in Sheets)
                        {
                            refreshAction.Items.Add(sheet, new RefreshAction());
                        }
                    }
                    else
                    {
                        // Existing entries are kept and only sheets with no entry yet are added,
                        // so datasets already chosen survive a re-init.
                        foreach (string sheet in Sheets)
                        {
                            if (!refreshAction.Items.ContainsKey(sheet))
                                refreshAction.Items.Add(sheet, new RefreshAction());
                        }

                        // The index loop runs backwards, so a removal never shifts an entry that
                        // is still to be checked into an index already passed.
                        for (int i = refreshAction.Items.Count - 1; i >= 0; i-- )
                        {
                            // ElementAt walks the dictionary from the start on each call, and
                            // Sheets.Contains is a linear scan, so this loop is quadratic in the
                            // number of sheets.
                            string getSheet= refreshAction.Items.ElementAt(i).Key;

                            if (!Sheets.Contains(getSheet))
                            {
                                refreshAction.Items.Remove(getSheet);
                            }
                        }
                    }

                    // The items are KeyValuePair entries. The combo shows the sheet name, and
                    // SelectedValue gives that sheet's RefreshAction, which every handler below
                    // reads. A Dictionary raises no change events, so later edits to Items do not
                    // show up until ItemsSource is set again.
                    this.combo_Sheet.ItemsSource = refreshAction.Items;
                    this.combo_Sheet.DisplayMemberPath = "Key";
                    this.combo_Sheet.SelectedValuePath = "Value";

                    if (btnRange.ContextMenu == null) btnRange.ContextMenu = this.BuildMenu();

                    // Marks from all sheets are combined and never cleared, and txtDataSets is
                    // overwritten on each pass. The lines after the loop then set it to the
                    // selected sheet's list.
                    foreach (RefreshAction element2 in refreshAction.Items.Values)
                    {
                        // Any sheet whose DataSets is null throws here; the exception is caught
                        // and logged, and the rest of the setup is skipped.
                        string[] dataSets = element2.DataSets.Split(((new System.Char[] { ',' })));

                        txtDataSets.Text = element2.DataSets;

                        for (int i = 0; i < btnRange.ContextMenu.Items.Count; i++)
                        {
                            MenuItem menuitem = btnRange.ContextMenu.Items[i] as MenuItem;

                            if (menuitem != null && menuitem.Tag != null)
                            {
                                foreach (string txt in dataSets)
                                {
                                    if (menuitem.Tag.ToString() == txt)
                                    {
                                        menuitem.IsChecked = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // When this changes the index, SelectionChanged is raised and
                    // Combo_Sheet_SelectionChanged also loads the text and marks.
                    this.combo_Sheet.SelectedIndex = 0;
                    txtDataSets.Text = ((combo_Sheet.SelectedValue as RefreshAction)).DataSets;
                }


            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        #region //컨텍스트메뉴 생성
        /// <summary>
        /// Re-marks the menu from the selected sheet's DataSets before opening it, so the marks
        /// belong to the sheet now showing.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                //먼저 선택된 상태로 설정된 메뉴 활성화
                RefreshAction refreshAction = (combo_Sheet.SelectedValue as RefreshAction);

                if (refreshAction != null && refreshAction.DataSets!= null )
                {

                    // Entries are matched exactly after a split on ','; a group such as "A@,B"
                    // gives "A@", which matches no Tag.
                    string[] dataSets = refreshAction.DataSets.Split(((new System.Char[] { ',' })));

                    for (int i = 0; i < btnRange.ContextMenu.Items.Count; i++)
                    {
                        MenuItem menuitem = btnRange.ContextMenu.Items[i] as MenuItem;

                        if (menuitem != null && menuitem.Tag != null)
                        {
                            // Clearing first removes marks left by another sheet or by earlier
                            // edits.
                            menuitem.IsChecked = false;

                            foreach (string txt in dataSets)
                            {
                                if (menuitem.Tag.ToString() == txt)
                                {
                                    menuitem.IsChecked = true;
                                    break;
                                }
                            }
                        }
                    }

                }

                (sender as Button).ContextMenu.IsOpen = true;

                // With no datasets the menu has no items, so the click is marked handled and the
                // menu closed.
                if ((sender as Button).ContextMenu.Items.Count > 0) { }
                else
                {
                    e.Handled = true;
                    (sender as Button).ContextMenu.IsOpen = false;
                }

            }
            catch (Exception er)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, er.ToString());
            }
        }

        
        /// <summary>
        /// 컨텍스트 메뉴 생성
        /// </summary>
        /// <returns></returns>
        private ContextMenu BuildMenu()
        {
            ContextMenu contextMenu = null;

            try
            {
                contextMenu = new ContextMenu();

                // If dataSetCollection is null, this throws, the error is logged and the
                // still-empty menu is returned.
                foreach (KeyValuePair<string, DatasetModel> element in dataSetCollection)
                {
                    MenuItem menuItem = new MenuItem();
                    // A single underscore in a WPF Header marks an access key, so each one is
                    // doubled. Tag keeps the raw name used for matching.
                    menuItem.Header = element.Value.Name.Replace("_", "__");
                    menuItem.Tag = element.Value.Name;

                    contextMenu.Items.Add(menuItem);
                    menuItem.Click += new RoutedEventHandler(ContextMenu_Click);

                    // HasRefreshData returns false, so the marks come from the sheet handlers
                    // instead.
                    if (this.HasRefreshData(element.Value.Name)) menuItem.IsChecked = true;
                    // IsCheckable makes WPF flip IsChecked before Click, and ContextMenu_Click
                    // reads that new state.
                    menuItem.IsCheckable = true;

                }

                // The separator and the "contextLast" item appear only when at least one dataset
                // exists.
                if (contextMenu.Items.Count > 0)
                {
                    contextMenu.Items.Add(new Separator());

                    MenuItem menu = new MenuItem();
                    menu.Name = "contextLast";
                    menu.Header = LanguageManager.lblExecuteGroup;
                    menu.IsCheckable = false;

                    menu.Click += new RoutedEventHandler(ContextMenu_Click);
                    contextMenu.Items.Add(menu);
                }
            }
            catch (Exception er)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, er.ToString());
            }
            return contextMenu;
        }

        #endregion //컨텍스트메뉴 생성

        /// <summary>
        /// 컨텍스트 메뉴 클릭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ContextMenu_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem menu = sender as MenuItem;
                if (menu == null) return;
                // Only the selected sheet's RefreshAction changes; the other sheets keep their
                // lists.
                RefreshAction refreshAction = (combo_Sheet.SelectedValue as RefreshAction);


                if (refreshAction == null) return;

                // For the trailing item, "@" is inserted at the caret and the whole text box
                // becomes that sheet's DataSets.
                if (menu.Name == "contextLast")
                {
                    this.InsertText(txtDataSets, "@");
                    refreshAction.DataSets = this.txtDataSets.Text;
                }
                else
                {

                    char separation = ',';

                    if (menu.IsChecked)
                    {
                        // Appending with a leading comma and then trimming it handles an empty or
                        // null start. "" becomes "A", and "A" becomes "A,B".
                        refreshAction.DataSets += separation + Convert.ToString(menu.Tag);

                        refreshAction.DataSets = refreshAction.DataSets.TrimStart(separation);
                    }
                    else
                    {
                        // Unchecking rebuilds the list without every entry equal to the Tag.
                        // "A,B,C" with B removed gives "A,C," and then "A,C".
                        string[] dataSets = refreshAction.DataSets.Split((new char[] { separation }));
                        refreshAction.DataSets = "";

                        foreach (string dataset in dataSets)
                        {
                            if (dataset != menu.Tag.ToString())
                                refreshAction.DataSets += dataset + separation;
                        }

                        refreshAction.DataSets = refreshAction.DataSets.TrimEnd(separation);

                    }

                    this.txtDataSets.Text = refreshAction.DataSets;
                }

            }
            catch (Exception er)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, er.ToString());
            }

        }

        #region //상단 체크

        private void InsertText(TextBox txtCtl, string text)
        {
            try
            {
                // A caret at 0 is moved to the end, so for "A,B" the result is "A,B@"; inserting
                // at the very start is not possible.
                if (txtCtl.CaretIndex == 0)
                    txtCtl.CaretIndex = txtCtl.Text.Length;

                int caretPosition = txtCtl.CaretIndex;

                txtCtl.Text = txtCtl.Text.Insert(caretPosition, text);
                txtCtl.CaretIndex = caretPosition + text.Length;
                txtCtl.Focus();
            }
            catch (Exception er)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, er.ToString());
            }
        }
        private void MakeMacroString()
        {
            try
            {
                string itemString = string.Empty;

                // Checked macros are joined with "@" after synchronized ones and "," after the
                // rest; for example "M1@M2," trims to "M1@M2".
                foreach (MacroModel item in macroList)
                {
                    if (item.IsCheck)
                    {
                        itemString += item.MacroName;

                        if (item.IsSynchronization)
                            itemString += "@";
                        else
                            itemString += ",";
                    }
                }

                itemString = itemString.TrimEnd(new char[] { ',' });

                // An empty result leaves DataSets untouched.
                if (itemString != string.Empty)
                {
                    // This reads DataContext, not the sheet selected in combo_Sheet.
                    Model.ActionPlan.RefreshAction refreshAction = this.DataContext as Model.ActionPlan.RefreshAction;
                    if (refreshAction != null)
                    {
                        refreshAction.DataSets = itemString;
                    }
                }
            }
            catch (Exception er)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, er.ToString());
            }
        }

        private bool HasRefreshData(string name)
        {
            bool rtnVal = false;

            return rtnVal;
        }

        private bool IsSynchronization(string name)
        {
            bool rtnVal = false;

            return rtnVal;
        }

        /// <summary>
        /// The checkbox's Tag must hold the MacroModel; its IsCheck follows the checkbox, and then
        /// the string is rebuilt.
        /// </summary>
        private void ckbCheck_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CheckBox ckbMacro = sender as CheckBox;
                MacroModel macroModel = ckbMacro.Tag as MacroModel;

                if (ckbMacro != null && ckbMacro.IsChecked.Value)
                {
                    macroModel.IsCheck = true;
                    MakeMacroString();
                }
                else
                {
                    macroModel.IsCheck = false;
                    MakeMacroString();
                }

            }
            catch (Exception er)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, er.ToString());
            }

        }

        /// <summary>
        /// Sets IsSynchronization from the checkbox, which picks whether "@" or "," follows that
        /// macro's name.
        /// </summary>
        private void ckbSynchroization_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CheckBox ckbMacro = sender as CheckBox;
                MacroModel macroModel = ckbMacro.Tag as MacroModel;

                if (ckbMacro != null && ckbMacro.IsChecked.Value)
                {
                    macroModel.IsSynchronization = true;
                    MakeMacroString();
                }
                else
                {
                    macroModel.IsSynchronization = false;
                    MakeMacroString();
                }
            }
            catch (Exception er)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, er.ToString());
            }
        }

        #endregion

        /// <summary>
        /// 시트 선택 변경시
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Combo_Sheet_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // SelectedValue is the selected sheet's RefreshAction, because SelectedValuePath
                // is "Value".
                RefreshAction refreshAction = (combo_Sheet.SelectedValue as RefreshAction);

                if (refreshAction == null) return;

                

                if (refreshAction.DataSets == null) return;

                // The menu is built here too, in case the selection changes before InitControls
                // has built it.
                if (btnRange.ContextMenu == null) btnRange.ContextMenu = this.BuildMenu();

                this.txtDataSets.Text = refreshAction.DataSets;

                string[] dataSets = refreshAction.DataSets.Split(((new System.Char[] { ',' })));

                // Marks are only added here, so marks from the previous sheet stay until
                // Button_Click or TxtDataSets_LostFocus clears and recomputes them.
                for (int i = 0; i < btnRange.ContextMenu.Items.Count; i++)
                {
                    MenuItem menuitem = btnRange.ContextMenu.Items[i] as MenuItem;

                    if (menuitem != null && menuitem.Tag != null)
                    {
                        foreach (string txt in dataSets)
                        {
                            if (menuitem.Tag.ToString() == txt)
                            {
                                menuitem.IsChecked = true;
                                break;
                            }
                        }
                    }
                }

            }
            catch (Exception er)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, er.ToString());
            }
        }

        /// <summary>
        /// Copies the typed text into the selected sheet's DataSets and recomputes the marks.
        /// Typing "A,C" over "A,B" unchecks B and checks C, so after an edit the text box is the
        /// source.
        /// </summary>
        private void TxtDataSets_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                RefreshAction refreshAction = (combo_Sheet.SelectedValue as RefreshAction);


                // Text typed while the sheet's DataSets is null is not saved.
                if (refreshAction != null && refreshAction.DataSets != null )
                {
                    refreshAction.DataSets = this.txtDataSets.Text;

                    string[] dataSets = refreshAction.DataSets.Split(((new System.Char[] { ',' })));

                    for (int i = 0; i < btnRange.ContextMenu.Items.Count; i++)
                    {
                        MenuItem menuitem = btnRange.ContextMenu.Items[i] as MenuItem;

                        if (menuitem != null && menuitem.Tag != null)
                        {
                            menuitem.IsChecked = false;

                            foreach (string txt in dataSets)
                            {
                                if (menuitem.Tag.ToString() == txt)
                                {
                                    menuitem.IsChecked = true;
                                    break;
                                }
                            }
                        }
                    }

                }

            }
            catch (Exception er)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, er.ToString());
            }
        }

        

    }

}
