/*
 * Hosts the action-plan editor, with its OK and Cancel buttons and a filter row. The caller sets
 * the public properties, chiefly actionPlanModel, actionElementList and dataSetCollection, before
 * the control loads. On its first Loaded event the control passes the model, element list and
 * Document to FActionControls and builds its items, then wires both child views back to itself.
 * That first load also gathers the names of the non-fixed sheets from the element tree.
 * GetCellAdress lets child views get a cell address rewritten by whoever subscribes to
 * OnGetCellAdress. The buttons record a WinForms DialogResult and close the host window.
 */
namespace IXRIRIA.MATRIX6.DesignerModule.ActionPlan
{
    #region using

    using IXRIRIA.MATRIX.MultiLanguagePack;
    using IXRIRIA.ZENRELIO.Core.Util;
    using IXRIRIA.MATRIX6.DesignerModule.CommonUI.ActionPlan;
    using IXRIRIA.MATRIX6.DesignerModule.Model;
    using IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan;
    using IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan.Elements;
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;

    #endregion
    /// <summary>
    /// UIActionPlanMain.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UIActionPlanMain : UserControl
    {
        #region Property

        public ActionPlanModel actionPlanModel { get; set; }
        public ActionPlanModel cloneActionPlanModel { get; set; }

        public List<ActionElementBase> actionElementList { get; set; }

        public Document Document { get; set; }
        public List<string> Sheets { get; set; }
        public List<string> ConditionSheets { get; set; }
        public List<string> PlanList { get; set; }

        public DatasetCollection dataSetCollection { get; set; }
        /// <summary>
        /// Set to OK or Cancel by the buttons; the caller reads it after the host window closes.
        /// </summary>
        public System.Windows.Forms.DialogResult Result { get; set; }
        public MatrixProperty Property { get; set; }

        public int Handle { get; set; }

        #endregion
        public ActionPlanMainWindow MainWindow = null;

        /// <summary>
        /// Makes the setup in the Loaded handler run once, because WPF can raise Loaded again when
        /// the control is re-added to the visual tree.
        /// </summary>
        private bool _loaded = false;

        #region Constructor
        public UIActionPlanMain()
        {
            try
            {
                InitializeComponent();

                Sheets = new List<string>();
                // Document is created here so the Loaded handler has an instance to share with
                // FActionControls.
                Document = new Document();
                Document.ActionPlanModel = actionPlanModel;

                this.Loaded += UIActionPlanMain_Loaded;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }
        #endregion
        #region Event

        #region UIActionPlanMain_Loaded
        private void UIActionPlanMain_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {


                if (_loaded) return;
                _loaded = true;
                // The model, element list and Document must be assigned before MakeItems builds
                // the items. If actionElementList is null, the foreach below throws, and the error
                // is only logged.
                FActionControls.ActionPlanModel = actionPlanModel;
                FActionControls.actionElementlList = actionElementList;
                FActionControls.Document = Document;

                FActionControls.MakeItems();
                FActionControls.MainUI = this;
                UIActionSub.MainUI = this;
                UIActionSub.dataSetCollection = dataSetCollection;

                // Sheets is never cleared, so the _loaded guard is what stops this from adding the
                // same names again.
                foreach (ActionElementBase item in actionElementList)
                {
                    GetSheets(item, Sheets);
                }

               
                // When the model does not use a workflow, the filter row is collapsed to zero
                // height.
                if (!actionPlanModel.UseWorkFlow) FillterRow.Height = new GridLength(0);

                btnOK.Content = LanguageManager.lblOK;
                btnCancel.Content = LanguageManager.lblCancel;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }
        #endregion

        #region GetSheets
        /// <summary>
        /// Walks the tree depth-first in pre-order and appends the Name of each Sheet element whose
        /// IsFixed is false; duplicates are kept. For example, Sheet B (not fixed) with child Sheet
        /// C, next to a fixed Sheet A, yields B, C. An exception is logged and ends only the
        /// current call, so siblings later in that level are skipped.
        /// </summary>
        public void GetSheets(ActionElementBase item, List<string> sheets)
        {
            try
            {
                if (item.Type == enElementType.Sheet)
                {
                    if (!item.IsFixed) sheets.Add(item.Name);
                }

                foreach (ActionElementBase subItem in item.Childs)
                {
                    GetSheets(subItem, sheets);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }
        #endregion

        #region SetActionList
        public void SetActionList(ActionEvent actionEvent)
        {
            try
            {
                UIActionSub.SetActionList(actionEvent);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }
        #endregion

        #region SetEelementList
        public void SetEelementList(ActionElementBase actionElement)
        {
            try
            {
                UIActionSub.SetEelementList(actionElement);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        #endregion
        #region GetSelectedElement
        public ActionElementBase GetSelectedElement()
        {
            return FActionControls.GetSelectedElement();
        }
        #endregion

        #region btnCancel_Click

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // If MainWindow is null, Result is still set but nothing is closed.
                this.Result = System.Windows.Forms.DialogResult.Cancel;
                if (MainWindow != null) MainWindow.Close();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }
        #endregion

        #region btnOK_Click

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Result = System.Windows.Forms.DialogResult.OK;
                if (MainWindow != null) MainWindow.Close();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        #endregion

        #region GetCellAdress

        public event EventHandler<GetCellArgs> OnGetCellAdress;

        /// <summary>
        /// Raises OnGetCellAdress with model as the sender. A handler writes the rewritten address
        /// into args.Adress, and the value left after all handlers have run is returned. Returns an
        /// empty string when there is no subscriber and null when a handler throws.
        /// </summary>
        public String GetCellAdress(object model, String adress, GetCellArgs.enGetAddressType getAddressType = GetCellArgs.enGetAddressType.typeRange)
        {
            try
            {
                string newAdress = "";
                if (OnGetCellAdress != null)
                {
                    GetCellArgs args = new GetCellArgs(adress) { GetAddressType = getAddressType };
                    OnGetCellAdress(model, args);
                    newAdress = args.Adress;
                }

                return newAdress;
            }
            catch (Exception)
            {
                return null;
            }
        }

        #endregion

        #region Checked

        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {

            // FActionControls is checked because this handler can run before that element exists.
            // The full list is shown only when rbAll is checked; a null IsChecked counts as false.
            if (FActionControls != null) FActionControls.ShowList(rbAll.IsChecked == true);
                
        }
        #endregion

        #endregion
    }

    public class GetCellArgs : EventArgs
    {
        public enum enGetAddressType
        {
            typeRange,
            typeRowColumn,
            /// <summary>
            /// Range is an alias with the same value as typeRange, so the two compare as equal.
            /// </summary>
            Range = typeRange,
        }

        public string Adress { get; set; }

        public enGetAddressType GetAddressType { get; set; }

        public GetCellArgs(string adress)
        {
            Adress = adress;
        }
    }
}
