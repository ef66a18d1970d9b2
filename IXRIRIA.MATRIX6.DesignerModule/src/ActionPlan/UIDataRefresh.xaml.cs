/*
 * Edits the comma-separated dataset list of the RefreshAction held in DataContext through a WPF
 * context menu on btnRange and the txtDataSets text box. BuildMenu makes one checkable item per
 * dataset in dataSetCollection, then a separator and a final item named "contextLast".
 * InitControls builds that menu once and checks the items named in DataSets. Button_Click re-syncs
 * the check marks before opening the menu, and ContextMenu_Click writes each toggle back into
 * DataSets and shows the result in txtDataSets. Every handler catches exceptions and logs them
 * through MTXTrace instead of rethrowing.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;

using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.ZENRELIO.Core.Util;

namespace IXRIRIA.MATRIX6.DesignerModule.ActionPlan
{
    public partial class UIDataRefresh : UserControl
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


        public UIDataRefresh()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        #region //컨텍스트메뉴 생성
        /// <summary>
        /// Re-marks the menu from the current DataSets before opening it, so the marks follow the
        /// action's value now rather than the value when the menu was built.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                //먼저 선택된 상태로 설정된 메뉴 활성화
                IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan.RefreshAction refreshAction = this.DataContext as IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan.RefreshAction;

                if (refreshAction != null && refreshAction.DataSets != null)
                {

                    // Split is an exact split on ',' with no trimming, so "A, B" gives "A" and "
                    // B", and " B" matches no Tag. A group such as "A@,B" gives "A@" and "B", so
                    // only B gets checked.
                    string[] dataSets = refreshAction.DataSets.Split(((new System.Char[] { ',' })));

                    for (int i = 0; i < btnRange.ContextMenu.Items.Count; i++)
                    {
                        MenuItem menuitem = btnRange.ContextMenu.Items[i] as MenuItem;

                        // The Separator fails the MenuItem cast and the "contextLast" item has no
                        // Tag, so both are skipped here.
                        if (menuitem != null && menuitem.Tag != null)
                        {
                            // Clearing first unchecks datasets that have since been removed from
                            // DataSets.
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

                // With no datasets the menu has no items; the click is marked handled and the menu
                // closed so no empty popup shows.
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

                foreach (KeyValuePair<string, DatasetModel> element in dataSetCollection)
                {
                    MenuItem menuItem = new MenuItem();
                    // WPF reads a single underscore in a Header as an access-key marker, so each
                    // "_" is doubled to show it literally. Tag keeps the raw name, which is what
                    // DataSets entries are matched against.
                    menuItem.Header = element.Value.Name.Replace("_", "__");
                    menuItem.Tag = element.Value.Name;

                    contextMenu.Items.Add(menuItem);
                    menuItem.Click += new RoutedEventHandler(ContextMenu_Click);

                    // HasRefreshData returns false, so the initial marks come from InitControls
                    // and Button_Click, not from here.
                    if (this.HasRefreshData(element.Value.Name)) menuItem.IsChecked = true;
                    // With IsCheckable set, WPF flips IsChecked before raising Click, so
                    // ContextMenu_Click sees the new state.
                    menuItem.IsCheckable = true;

                }

                // The separator and trailing item are added only when at least one dataset exists,
                // so an empty collection leaves the menu empty.
                if (contextMenu.Items.Count > 0)
                {
                    contextMenu.Items.Add(new Separator());

                    MenuItem menu = new MenuItem();
                    // ContextMenu_Click uses this Name to tell the trailing item apart from the
                    // dataset items.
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

        /// <summary>
        /// 컨텍스트 초기화
        /// </summary>
        /// <param name="element"></param>
        public void InitControls(IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan.ActionElementBase element)
        {
            try
            {
                Model.ActionPlan.RefreshAction refreshAction = this.DataContext as Model.ActionPlan.RefreshAction;

                if (refreshAction == null) return;

                if (refreshAction.DataSets == null) return;

                // The menu is built only once; later calls reuse it and only update the marks. If
                // dataSetCollection is null, the foreach in BuildMenu throws, the error is logged
                // and an empty menu is kept.
                if (btnRange.ContextMenu == null) btnRange.ContextMenu = this.BuildMenu();

                string[] dataSets = refreshAction.DataSets.Split(((new System.Char[] { ',' })));

                // This loop only sets marks and never clears them; Button_Click clears the marks
                // before setting them again.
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
                Model.ActionPlan.RefreshAction refreshAction = this.DataContext as Model.ActionPlan.RefreshAction;

                if (refreshAction == null) return;

                // For the trailing item, "@" goes into the text box at the caret and the whole
                // text is copied into DataSets, so here the text box is the source.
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
                        // The value gets a leading comma and then TrimStart, which handles an
                        // empty or null start. "" or null becomes ",A" and then "A", while "A"
                        // becomes "A,B".
                        refreshAction.DataSets += separation + Convert.ToString(menu.Tag);

                        refreshAction.DataSets = refreshAction.DataSets.TrimStart(separation);
                    }
                    else
                    {
                        // Unchecking rebuilds the list without the entry. "A,B,C" with B unchecked
                        // becomes "A,C," and then TrimEnd gives "A,C". Every entry equal to the
                        // Tag is dropped.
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

        #endregion //컨텍스트메뉴 생성

        #region //상단 체크

        private void InsertText(TextBox txtCtl, string text)
        {
            try
            {
                // A caret at 0 counts as the end of the text. For "A,B" with the caret at 0, "@"
                // is appended to give "A,B@", so text can never be inserted at the very start.
                if (txtCtl.CaretIndex == 0)
                    txtCtl.CaretIndex = txtCtl.Text.Length;

                int caretPosition = txtCtl.CaretIndex;

                txtCtl.Text = txtCtl.Text.Insert(caretPosition, text);
                // The caret is moved past the inserted text so that the next insertion follows it.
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

                // Each checked macro adds its name followed by "@" if synchronized or "," if not.
                // With M1 synchronized and M2 plain, this gives "M1@M2,", and the TrimEnd below
                // makes it "M1@M2". A trailing "@" is kept.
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

                // When no macro is checked, DataSets is left as it was rather than cleared.
                if (itemString != string.Empty)
                {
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
        /// 선택된 객체 변경시
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComboBox_SelectionChanged_1(object sender, SelectionChangedEventArgs e)

        {
        }


        /// <summary>
        /// The checkbox's Tag must hold the MacroModel. Its IsCheck takes the checkbox state, and
        /// then the DataSets string is rebuilt.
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

                SelectAllCheck();
            }
            catch (Exception er)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, er.ToString());
            }

        }

        /// <summary>
        /// Same as ckbCheck_Click, but it sets IsSynchronization, which picks whether "@" or ","
        /// follows the macro's name.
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
                SelectAllCheck();
            }
            catch (Exception er)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, er.ToString());
            }
        }

        private void chkSelectAll_Click(object sender, RoutedEventArgs e)
        {

        }

        private void SelectAllCheck()
        {
       
        }

        private void txtBeforeMacro_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        private void txtAfterMacro_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        #endregion

        public void bindingItemSource()
        {

           
        }

    }

}
