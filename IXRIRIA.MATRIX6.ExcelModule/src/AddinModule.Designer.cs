using AddinExpress.MSO;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace IXRIRIA.MATRIX6.ExcelModule
{
    public partial class AddinModule : ADXAddinModule
    {
        /// <summary>
        /// Designer setup; image indexes must match each ImageList's key order.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddinModule));
    this.mtxRibbonTab = new AddinExpress.MSO.ADXRibbonTab(this.components);
    this.grupFile = new AddinExpress.MSO.ADXRibbonGroup(this.components);
    this.adxRibbonBox1 = new AddinExpress.MSO.ADXRibbonBox(this.components);
    this.btnNew = new AddinExpress.MSO.ADXRibbonButton(this.components);
    this.imageList6 = new System.Windows.Forms.ImageList(this.components);
    this.btnOpen = new AddinExpress.MSO.ADXRibbonButton(this.components);
    this.btnSave = new AddinExpress.MSO.ADXRibbonButton(this.components);
    this.btnSaveAs = new AddinExpress.MSO.ADXRibbonButton(this.components);
    this.imglist = new System.Windows.Forms.ImageList(this.components);
    this.grupData = new AddinExpress.MSO.ADXRibbonGroup(this.components);
    this.btnSplitDataSet = new AddinExpress.MSO.ADXRibbonSplitButton(this.components);
    this.adxRibbonMenu1 = new AddinExpress.MSO.ADXRibbonMenu(this.components);
    this.btnDBbot = new AddinExpress.MSO.ADXRibbonButton(this.components);
    this.btnDataSetManager = new AddinExpress.MSO.ADXRibbonButton(this.components);
    this.btnDatasetPlan = new AddinExpress.MSO.ADXRibbonButton(this.components);
    this.btnQueryEditory = new AddinExpress.MSO.ADXRibbonButton(this.components);
    this.btnEPA = new AddinExpress.MSO.ADXRibbonButton(this.components);
    this.btnDatasetEdit = new AddinExpress.MSO.ADXRibbonButton(this.components);
    this.btnWorkFlow = new AddinExpress.MSO.ADXRibbonButton(this.components);
    this.btnSplitModule = new AddinExpress.MSO.ADXRibbonSplitButton(this.components);
    this.adxRibbonMenu3 = new AddinExpress.MSO.ADXRibbonMenu(this.components);
    this.btnVBAEditor = new AddinExpress.MSO.ADXRibbonButton(this.components);
    this.iml16 = new System.Windows.Forms.ImageList(this.components);
    this.btnModuleEditor = new AddinExpress.MSO.ADXRibbonButton(this.components);
    this.grupTool = new AddinExpress.MSO.ADXRibbonGroup(this.components);
    this.btnDataRefresh = new AddinExpress.MSO.ADXRibbonButton(this.components);
    this.btnFixReport = new AddinExpress.MSO.ADXRibbonButton(this.components);
    this.btnASDK = new AddinExpress.MSO.ADXRibbonSplitButton(this.components);
    this.adxRibbonMenu2 = new AddinExpress.MSO.ADXRibbonMenu(this.components);
    this.adxRibbonButton1 = new AddinExpress.MSO.ADXRibbonButton(this.components);
    this.adxRibbonButton4 = new AddinExpress.MSO.ADXRibbonButton(this.components);
    this.adxRibbonButton5 = new AddinExpress.MSO.ADXRibbonButton(this.components);
    this.adxRibbonButton6 = new AddinExpress.MSO.ADXRibbonButton(this.components);
    this.btnConditionDesign = new AddinExpress.MSO.ADXRibbonButton(this.components);
    this.btnSKI = new AddinExpress.MSO.ADXRibbonButton(this.components);
    this.btnReportUtility = new AddinExpress.MSO.ADXRibbonButton(this.components);
    this.btnICheck = new AddinExpress.MSO.ADXRibbonButton(this.components);
    this.btnOption = new AddinExpress.MSO.ADXRibbonButton(this.components);
    this.grupInfo = new AddinExpress.MSO.ADXRibbonGroup(this.components);
    this.btnLogin = new AddinExpress.MSO.ADXRibbonButton(this.components);
    this.adxExcelEvents = new AddinExpress.MSO.ADXExcelAppEvents(this.components);
    this.TPManager = new AddinExpress.XL.ADXExcelTaskPanesManager(this.components);
    this.TPCollectionItemDatasetManager = new AddinExpress.XL.ADXExcelTaskPanesCollectionItem(this.components);
    this.tpConditionView = new AddinExpress.XL.ADXExcelTaskPanesCollectionItem(this.components);
    this.ExcelContextMenu = new AddinExpress.MSO.ADXContextMenu(this.components);
    this.btnSheetCopy = new AddinExpress.MSO.ADXCommandBarButton(this.components);
    this.ContextMenuCell = new AddinExpress.MSO.ADXContextMenu(this.components);
    this.btnbelveLiaGroup = new AddinExpress.MSO.ADXCommandBarPopup(this.components);
    this.btnDataContext = new AddinExpress.MSO.ADXCommandBarButton(this.components);
    this.btnExecutePlanContext = new AddinExpress.MSO.ADXCommandBarButton(this.components);
    this.btnActionPlan = new AddinExpress.MSO.ADXCommandBarButton(this.components);
    // 
    // mtxRibbonTab
    // 
    this.mtxRibbonTab.Caption = "i-MATRIX";
    this.mtxRibbonTab.Controls.Add(this.grupFile);
    this.mtxRibbonTab.Controls.Add(this.grupData);
    this.mtxRibbonTab.Controls.Add(this.grupTool);
    this.mtxRibbonTab.Controls.Add(this.grupInfo);
    this.mtxRibbonTab.Id = "adxRibbonTab_ab3cc391b9fa4e7b9bace7e25f26f581";
    this.mtxRibbonTab.InsertBeforeId = "TabHome";
    this.mtxRibbonTab.Ribbons = AddinExpress.MSO.ADXRibbons.msrExcelWorkbook;
    // 
    // grupFile
    // 
    this.grupFile.Controls.Add(this.adxRibbonBox1);
    this.grupFile.Id = "adxRibbonGroup_3b162a51aab14e2285a3d6141c3096af";
    this.grupFile.Image = 16;
    this.grupFile.ImageList = this.imglist;
    this.grupFile.ImageTransparentColor = System.Drawing.Color.Transparent;
    this.grupFile.Ribbons = AddinExpress.MSO.ADXRibbons.msrExcelWorkbook;
    // 
    // adxRibbonBox1
    // 
    this.adxRibbonBox1.Controls.Add(this.btnNew);
    this.adxRibbonBox1.Controls.Add(this.btnOpen);
    this.adxRibbonBox1.Controls.Add(this.btnSave);
    this.adxRibbonBox1.Controls.Add(this.btnSaveAs);
    this.adxRibbonBox1.Id = "adxRibbonBox_26171c85b4dc43619c906b40c239041c";
    this.adxRibbonBox1.Ribbons = AddinExpress.MSO.ADXRibbons.msrExcelWorkbook;
    // 
    // btnNew
    // 
    this.btnNew.Caption = "               ";
    this.btnNew.Id = "idNew";
    this.btnNew.Image = 6;
    this.btnNew.ImageList = this.imageList6;
    this.btnNew.ImageTransparentColor = System.Drawing.Color.Transparent;
    this.btnNew.Ribbons = AddinExpress.MSO.ADXRibbons.msrExcelWorkbook;
    this.btnNew.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonXControlSizeLarge;
    this.btnNew.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.btn_OnClick);
    // 
    // imageList6
    // 
    this.imageList6.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList6.ImageStream")));
    this.imageList6.TransparentColor = System.Drawing.Color.Transparent;
    this.imageList6.Images.SetKeyName(0, "about.png");
    this.imageList6.Images.SetKeyName(1, "control.png");
    this.imageList6.Images.SetKeyName(2, "dataSetManager.png");
    this.imageList6.Images.SetKeyName(3, "dbBot.png");
    this.imageList6.Images.SetKeyName(4, "dbUploadPlan.png");
    this.imageList6.Images.SetKeyName(5, "logTracer.png");
    this.imageList6.Images.SetKeyName(6, "new.png");
    this.imageList6.Images.SetKeyName(7, "open.png");
    this.imageList6.Images.SetKeyName(8, "processBot.png");
    this.imageList6.Images.SetKeyName(9, "run.png");
    this.imageList6.Images.SetKeyName(10, "save.png");
    this.imageList6.Images.SetKeyName(11, "saveAs.png");
    this.imageList6.Images.SetKeyName(12, "uiBot.png");
    this.imageList6.Images.SetKeyName(13, "utility.png");
    this.imageList6.Images.SetKeyName(14, "dbDownload_24px.png");
    this.imageList6.Images.SetKeyName(15, "logTracer_New.png");
    this.imageList6.Images.SetKeyName(16, "uiBot_New.png");
    this.imageList6.Images.SetKeyName(17, "module.png");
    // 
    // btnOpen
    // 
    this.btnOpen.Caption = "                    ";
    this.btnOpen.Description = "                    ";
    this.btnOpen.Id = "idOpen";
    this.btnOpen.Image = 7;
    this.btnOpen.ImageList = this.imageList6;
    this.btnOpen.ImageTransparentColor = System.Drawing.Color.Transparent;
    this.btnOpen.Ribbons = AddinExpress.MSO.ADXRibbons.msrExcelWorkbook;
    this.btnOpen.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonXControlSizeLarge;
    this.btnOpen.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.btn_OnClick);
    // 
    // btnSave
    // 
    this.btnSave.Caption = "               ";
    this.btnSave.Id = "idSave";
    this.btnSave.Image = 10;
    this.btnSave.ImageList = this.imageList6;
    this.btnSave.ImageTransparentColor = System.Drawing.Color.Transparent;
    this.btnSave.Ribbons = AddinExpress.MSO.ADXRibbons.msrExcelWorkbook;
    this.btnSave.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonXControlSizeLarge;
    this.btnSave.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.btn_OnClick);
    // 
    // btnSaveAs
    // 
    this.btnSaveAs.Caption = "               ";
    this.btnSaveAs.Id = "idSaveAs";
    this.btnSaveAs.Image = 11;
    this.btnSaveAs.ImageList = this.imageList6;
    this.btnSaveAs.ImageTransparentColor = System.Drawing.Color.Transparent;
    this.btnSaveAs.Ribbons = AddinExpress.MSO.ADXRibbons.msrExcelWorkbook;
    this.btnSaveAs.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonXControlSizeLarge;
    this.btnSaveAs.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.btn_OnClick);
    // 
    // imglist
    // 
    this.imglist.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imglist.ImageStream")));
    this.imglist.TransparentColor = System.Drawing.Color.Transparent;
    this.imglist.Images.SetKeyName(0, "info_32.png");
    this.imglist.Images.SetKeyName(1, "setting.png");
    this.imglist.Images.SetKeyName(2, "SQL.png");
    this.imglist.Images.SetKeyName(3, "login.png");
    this.imglist.Images.SetKeyName(4, "refresh.png");
    this.imglist.Images.SetKeyName(5, "datasource.png");
    this.imglist.Images.SetKeyName(6, "edit.png");
    this.imglist.Images.SetKeyName(7, "dataset-admin.png");
    this.imglist.Images.SetKeyName(8, "refreshsetting.png");
    this.imglist.Images.SetKeyName(9, "option.png");
    this.imglist.Images.SetKeyName(10, "logout.png");
    this.imglist.Images.SetKeyName(11, "fixreport.png");
    this.imglist.Images.SetKeyName(12, "i-meta.png");
    this.imglist.Images.SetKeyName(13, "data-edit.png");
    this.imglist.Images.SetKeyName(14, "asdk.png");
    this.imglist.Images.SetKeyName(15, "open.png");
    this.imglist.Images.SetKeyName(16, "save.png");
    this.imglist.Images.SetKeyName(17, "saveas.png");
    this.imglist.Images.SetKeyName(18, "icon_32px_add6.png");
    this.imglist.Images.SetKeyName(19, "icon_32px_add5.png");
    this.imglist.Images.SetKeyName(20, "icon_32px_add4.png");
    this.imglist.Images.SetKeyName(21, "dataset_manager.png");
    this.imglist.Images.SetKeyName(22, "icon_32px_add2.png");
    this.imglist.Images.SetKeyName(23, "icon_32px_add1.png");
    this.imglist.Images.SetKeyName(24, "fixreport.png");
    this.imglist.Images.SetKeyName(25, "iControlSheetDesign.png");
    this.imglist.Images.SetKeyName(26, "EPA.png");
    this.imglist.Images.SetKeyName(27, "icheck.png");
    this.imglist.Images.SetKeyName(28, "reportutility.png");
    this.imglist.Images.SetKeyName(29, "workflow32.png");
    // 
    // grupData
    // 
    this.grupData.Caption = "                                       ";
    this.grupData.Controls.Add(this.btnSplitDataSet);
    this.grupData.Controls.Add(this.btnQueryEditory);
    this.grupData.Controls.Add(this.btnEPA);
    this.grupData.Controls.Add(this.btnDatasetEdit);
    this.grupData.Controls.Add(this.btnWorkFlow);
    this.grupData.Controls.Add(this.btnSplitModule);
    this.grupData.Id = "adxRibbonGroup_ef39e2a052dc424c94e293e11d460236";
    this.grupData.Image = 21;
    this.grupData.ImageList = this.imglist;
    this.grupData.ImageTransparentColor = System.Drawing.Color.Transparent;
    this.grupData.Ribbons = AddinExpress.MSO.ADXRibbons.msrExcelWorkbook;
    // 
    // btnSplitDataSet
    // 
    this.btnSplitDataSet.Controls.Add(this.adxRibbonMenu1);
    this.btnSplitDataSet.Id = "idDataSet";
    this.btnSplitDataSet.Image = 3;
    this.btnSplitDataSet.ImageList = this.imageList6;
    this.btnSplitDataSet.ImageTransparentColor = System.Drawing.Color.Transparent;
    this.btnSplitDataSet.Ribbons = AddinExpress.MSO.ADXRibbons.msrExcelWorkbook;
    this.btnSplitDataSet.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonXControlSizeLarge;
    this.btnSplitDataSet.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.btn_OnClick);
    // 
    // adxRibbonMenu1
    // 
    this.adxRibbonMenu1.Caption = "adxRibbonMenu1";
    this.adxRibbonMenu1.Controls.Add(this.btnDBbot);
    this.adxRibbonMenu1.Controls.Add(this.btnDataSetManager);
    this.adxRibbonMenu1.Controls.Add(this.btnDatasetPlan);
    this.adxRibbonMenu1.Id = "adxRibbonMenu_cb97465c71c44a87ae8b0fe91194963d";
    this.adxRibbonMenu1.Image = 6;
    this.adxRibbonMenu1.ImageList = this.imageList6;
    this.adxRibbonMenu1.ImageTransparentColor = System.Drawing.Color.Transparent;
    this.adxRibbonMenu1.Ribbons = AddinExpress.MSO.ADXRibbons.msrExcelWorkbook;
    // 
    // btnDBbot
    // 
    this.btnDBbot.Caption = "btnDBbot";
    this.btnDBbot.Id = "idDBbot";
    this.btnDBbot.Image = 14;
    this.btnDBbot.ImageList = this.imageList6;
    this.btnDBbot.ImageTransparentColor = System.Drawing.Color.Transparent;
    this.btnDBbot.Ribbons = AddinExpress.MSO.ADXRibbons.msrExcelWorkbook;
    this.btnDBbot.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.btn_OnClick);
    // 
    // btnDataSetManager
    // 
    this.btnDataSetManager.Id = "idDatasetManager";
    this.btnDataSetManager.Image = 2;
    this.btnDataSetManager.ImageList = this.imageList6;
    this.btnDataSetManager.ImageTransparentColor = System.Drawing.Color.Transparent;
    this.btnDataSetManager.Ribbons = AddinExpress.MSO.ADXRibbons.msrExcelWorkbook;
    this.btnDataSetManager.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.btn_OnClick);
    // 
    // btnDatasetPlan
    // 
    this.btnDatasetPlan.Id = "idExecutePlan";
    this.btnDatasetPlan.Image = 4;
    this.btnDatasetPlan.ImageList = this.imageList6;
    this.btnDatasetPlan.ImageTransparentColor = System.Drawing.Color.Transparent;
    this.btnDatasetPlan.Ribbons = AddinExpress.MSO.ADXRibbons.msrExcelWorkbook;
    this.btnDatasetPlan.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.btn_OnClick);
    // 
    // btnQueryEditory
    // 
    this.btnQueryEditory.Caption = "쿼리에디터";
    this.btnQueryEditory.Id = "idQueryEditor";
    this.btnQueryEditory.Image = 13;
    this.btnQueryEditory.ImageList = this.imglist;
    this.btnQueryEditory.ImageTransparentColor = System.Drawing.Color.Transparent;
    this.btnQueryEditory.Ribbons = AddinExpress.MSO.ADXRibbons.msrExcelWorkbook;
    this.btnQueryEditory.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonXControlSizeLarge;
    this.btnQueryEditory.Visible = false;
    this.btnQueryEditory.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.btn_OnClick);
    // 
    // btnEPA
    // 
    this.btnEPA.Caption = "EPA";
    this.btnEPA.Id = "idEPA";
    this.btnEPA.Image = 16;
    this.btnEPA.ImageList = this.imageList6;
    this.btnEPA.ImageTransparentColor = System.Drawing.Color.Transparent;
    this.btnEPA.Ribbons = AddinExpress.MSO.ADXRibbons.msrExcelWorkbook;
    this.btnEPA.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonXControlSizeLarge;
    this.btnEPA.Visible = false;
    this.btnEPA.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.btn_OnClick);
    // 
    // btnDatasetEdit
    // 
    this.btnDatasetEdit.Caption = "편집";
    this.btnDatasetEdit.Id = "idDatasetEdit";
    this.btnDatasetEdit.Image = 13;
    this.btnDatasetEdit.ImageList = this.imglist;
    this.btnDatasetEdit.ImageTransparentColor = System.Drawing.Color.Transparent;
    this.btnDatasetEdit.Ribbons = AddinExpress.MSO.ADXRibbons.msrExcelWorkbook;
    this.btnDatasetEdit.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonXControlSizeLarge;
    this.btnDatasetEdit.Visible = false;
    this.btnDatasetEdit.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.btn_OnClick);
    // 
    // btnWorkFlow
    // 
    this.btnWorkFlow.Caption = "               ";
    this.btnWorkFlow.Id = "idWorkFlow";
    this.btnWorkFlow.Image = 8;
    this.btnWorkFlow.ImageList = this.imageList6;
    this.btnWorkFlow.ImageTransparentColor = System.Drawing.Color.Transparent;
    this.btnWorkFlow.Ribbons = AddinExpress.MSO.ADXRibbons.msrExcelWorkbook;
    this.btnWorkFlow.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonXControlSizeLarge;
    this.btnWorkFlow.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.btn_OnClick);
    // 
    // btnSplitModule
    // 
    this.btnSplitModule.Controls.Add(this.adxRibbonMenu3);
    this.btnSplitModule.Id = "idModule";
    this.btnSplitModule.Image = 17;
    this.btnSplitModule.ImageList = this.imageList6;
    this.btnSplitModule.ImageTransparentColor = System.Drawing.Color.Transparent;
    this.btnSplitModule.Ribbons = AddinExpress.MSO.ADXRibbons.msrExcelWorkbook;
    this.btnSplitModule.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonXControlSizeLarge;
    this.btnSplitModule.Visible = false;
    this.btnSplitModule.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.btn_OnClick);
    // 
    // adxRibbonMenu3
    // 
    this.adxRibbonMenu3.Caption = "adxRibbonMenu3";
    this.adxRibbonMenu3.Controls.Add(this.btnVBAEditor);
    this.adxRibbonMenu3.Controls.Add(this.btnModuleEditor);
    this.adxRibbonMenu3.Id = "adxRibbonMenu_49c14aecd8c341568251259da6ef4f1a";
    this.adxRibbonMenu3.ImageTransparentColor = System.Drawing.Color.Transparent;
    this.adxRibbonMenu3.Ribbons = AddinExpress.MSO.ADXRibbons.msrExcelWorkbook;
    // 
    // btnVBAEditor
    // 
    this.btnVBAEditor.Caption = "VBA Editor";
    this.btnVBAEditor.Id = "idVBAEditor";
    this.btnVBAEditor.Image = 6;
    this.btnVBAEditor.ImageList = this.iml16;
    this.btnVBAEditor.ImageTransparentColor = System.Drawing.Color.Transparent;
    this.btnVBAEditor.Ribbons = AddinExpress.MSO.ADXRibbons.msrExcelWorkbook;
    this.btnVBAEditor.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.btn_OnClick);
    // 
    // iml16
    // 
    this.iml16.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("iml16.ImageStream")));
    this.iml16.TransparentColor = System.Drawing.Color.Transparent;
    this.iml16.Images.SetKeyName(0, "datagen_16px.png");
    this.iml16.Images.SetKeyName(1, "merge_16px.png");
    this.iml16.Images.SetKeyName(2, "style_edit_16px.png");
    this.iml16.Images.SetKeyName(3, "tabke_form_16px.png");
    this.iml16.Images.SetKeyName(4, "imeta_r.png");
    this.iml16.Images.SetKeyName(5, "moduleEditor_16px.png");
    this.iml16.Images.SetKeyName(6, "VBAEditor_16px.png");
    // 
    // btnModuleEditor
    // 
    this.btnModuleEditor.Caption = "Module Editor";
    this.btnModuleEditor.Id = "idModuleEditor";
    this.btnModuleEditor.Image = 5;
    this.btnModuleEditor.ImageList = this.iml16;
    this.btnModuleEditor.ImageTransparentColor = System.Drawing.Color.Transparent;
    this.btnModuleEditor.Ribbons = AddinExpress.MSO.ADXRibbons.msrExcelWorkbook;
    this.btnModuleEditor.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.btn_OnClick);
    // 
    // grupTool
    // 
    this.grupTool.Caption = "                                        ";
    this.grupTool.Controls.Add(this.btnDataRefresh);
    this.grupTool.Controls.Add(this.btnFixReport);
    this.grupTool.Controls.Add(this.btnASDK);
    this.grupTool.Controls.Add(this.btnConditionDesign);
    this.grupTool.Controls.Add(this.btnSKI);
    this.grupTool.Controls.Add(this.btnReportUtility);
    this.grupTool.Controls.Add(this.btnICheck);
    this.grupTool.Controls.Add(this.btnOption);
    this.grupTool.Id = "adxRibbonGroup_36a55855c1d14e81b3f8a08082be4d5a";
    this.grupTool.Image = 24;
    this.grupTool.ImageList = this.imglist;
    this.grupTool.ImageTransparentColor = System.Drawing.Color.Transparent;
    this.grupTool.Ribbons = AddinExpress.MSO.ADXRibbons.msrExcelWorkbook;
    // 
    // btnDataRefresh
    // 
    this.btnDataRefresh.Caption = "               ";
    this.btnDataRefresh.Id = "idDataRefresh";
    this.btnDataRefresh.Image = 9;
    this.btnDataRefresh.ImageList = this.imageList6;
    this.btnDataRefresh.ImageTransparentColor = System.Drawing.Color.Transparent;
    this.btnDataRefresh.Ribbons = AddinExpress.MSO.ADXRibbons.msrExcelWorkbook;
    this.btnDataRefresh.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonXControlSizeLarge;
    this.btnDataRefresh.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.btn_OnClick);
    // 
    // btnFixReport
    // 
    this.btnFixReport.Caption = "               ";
    this.btnFixReport.Id = "idFixReport";
    this.btnFixReport.Image = 24;
    this.btnFixReport.ImageList = this.imglist;
    this.btnFixReport.ImageTransparentColor = System.Drawing.Color.Transparent;
    this.btnFixReport.Ribbons = AddinExpress.MSO.ADXRibbons.msrExcelWorkbook;
    this.btnFixReport.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonXControlSizeLarge;
    this.btnFixReport.Visible = false;
    this.btnFixReport.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.btn_OnClick);
    // 
    // btnASDK
    // 
    this.btnASDK.Caption = "ASDK";
    this.btnASDK.Controls.Add(this.adxRibbonMenu2);
    this.btnASDK.Id = "adxRibbonSplitButton_5a1908f0d5d0444796a03c6201a46457";
    this.btnASDK.Image = 14;
    this.btnASDK.ImageList = this.imglist;
    this.btnASDK.ImageTransparentColor = System.Drawing.Color.Transparent;
    this.btnASDK.Ribbons = AddinExpress.MSO.ADXRibbons.msrExcelWorkbook;
    this.btnASDK.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonXControlSizeLarge;
    this.btnASDK.Visible = false;
    this.btnASDK.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.btn_OnClick);
    // 
    // adxRibbonMenu2
    // 
    this.adxRibbonMenu2.Caption = "adxRibbonMenu2";
    this.adxRibbonMenu2.Controls.Add(this.adxRibbonButton1);
    this.adxRibbonMenu2.Controls.Add(this.adxRibbonButton4);
    this.adxRibbonMenu2.Controls.Add(this.adxRibbonButton5);
    this.adxRibbonMenu2.Controls.Add(this.adxRibbonButton6);
    this.adxRibbonMenu2.Id = "adxRibbonMenu_f6f06ddfe7a34d10ad53f835ddf6d97d";
    this.adxRibbonMenu2.ImageTransparentColor = System.Drawing.Color.Transparent;
    this.adxRibbonMenu2.Ribbons = AddinExpress.MSO.ADXRibbons.msrExcelWorkbook;
    // 
    // adxRibbonButton1
    // 
    this.adxRibbonButton1.Caption = "화면통합";
    this.adxRibbonButton1.Id = "adxRibbonButton_875e437e5a194c43afbafe0c277d3793";
    this.adxRibbonButton1.Image = 1;
    this.adxRibbonButton1.ImageList = this.iml16;
    this.adxRibbonButton1.ImageTransparentColor = System.Drawing.Color.Transparent;
    this.adxRibbonButton1.Ribbons = AddinExpress.MSO.ADXRibbons.msrExcelWorkbook;
    // 
    // adxRibbonButton4
    // 
    this.adxRibbonButton4.Caption = "스타일 편집";
    this.adxRibbonButton4.Id = "adxRibbonButton_5c11c552457c49cf95b4180ade841884";
    this.adxRibbonButton4.Image = 2;
    this.adxRibbonButton4.ImageList = this.iml16;
    this.adxRibbonButton4.ImageTransparentColor = System.Drawing.Color.Transparent;
    this.adxRibbonButton4.Ribbons = AddinExpress.MSO.ADXRibbons.msrExcelWorkbook;
    // 
    // adxRibbonButton5
    // 
    this.adxRibbonButton5.Caption = "테이블 양식";
    this.adxRibbonButton5.Id = "adxRibbonButton_8750fea2047c4271a18cd3f274f66538";
    this.adxRibbonButton5.Image = 3;
    this.adxRibbonButton5.ImageList = this.iml16;
    this.adxRibbonButton5.ImageTransparentColor = System.Drawing.Color.Transparent;
    this.adxRibbonButton5.Ribbons = AddinExpress.MSO.ADXRibbons.msrExcelWorkbook;
    // 
    // adxRibbonButton6
    // 
    this.adxRibbonButton6.Caption = "데이터 생성기";
    this.adxRibbonButton6.Id = "adxRibbonButton_1c69f70a201d4c0bb8cdbba5c10e13fc";
    this.adxRibbonButton6.Image = 0;
    this.adxRibbonButton6.ImageList = this.iml16;
    this.adxRibbonButton6.ImageTransparentColor = System.Drawing.Color.Transparent;
    this.adxRibbonButton6.Ribbons = AddinExpress.MSO.ADXRibbons.msrExcelWorkbook;
    // 
    // btnConditionDesign
    // 
    this.btnConditionDesign.Caption = "               ";
    this.btnConditionDesign.Id = "ConditionDesign";
    this.btnConditionDesign.Image = 1;
    this.btnConditionDesign.ImageList = this.imageList6;
    this.btnConditionDesign.ImageTransparentColor = System.Drawing.Color.Transparent;
    this.btnConditionDesign.Ribbons = AddinExpress.MSO.ADXRibbons.msrExcelWorkbook;
    this.btnConditionDesign.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonXControlSizeLarge;
    this.btnConditionDesign.Visible = false;
    this.btnConditionDesign.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.btn_OnClick);
    // 
    // btnSKI
    // 
    this.btnSKI.Caption = "SKI Report";
    this.btnSKI.Id = "SKIReport";
    this.btnSKI.ImageMso = "DatabaseModelingReverse";
    this.btnSKI.ImageTransparentColor = System.Drawing.Color.Transparent;
    this.btnSKI.Ribbons = AddinExpress.MSO.ADXRibbons.msrExcelWorkbook;
    this.btnSKI.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonXControlSizeLarge;
    this.btnSKI.Visible = false;
    this.btnSKI.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.btn_OnClick);
    // 
    // btnReportUtility
    // 
    this.btnReportUtility.Id = "idUtility";
    this.btnReportUtility.Image = 13;
    this.btnReportUtility.ImageList = this.imageList6;
    this.btnReportUtility.ImageTransparentColor = System.Drawing.Color.Transparent;
    this.btnReportUtility.Ribbons = AddinExpress.MSO.ADXRibbons.msrExcelWorkbook;
    this.btnReportUtility.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonXControlSizeLarge;
    this.btnReportUtility.Visible = false;
    this.btnReportUtility.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.btn_OnClick);
    // 
    // btnICheck
    // 
    this.btnICheck.Id = "idICheck";
    this.btnICheck.Image = 15;
    this.btnICheck.ImageList = this.imageList6;
    this.btnICheck.ImageTransparentColor = System.Drawing.Color.Transparent;
    this.btnICheck.Ribbons = AddinExpress.MSO.ADXRibbons.msrExcelWorkbook;
    this.btnICheck.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonXControlSizeLarge;
    this.btnICheck.Visible = false;
    this.btnICheck.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.btn_OnClick);
    // 
    // btnOption
    // 
    this.btnOption.Caption = "               ";
    this.btnOption.Id = "idOption";
    this.btnOption.Image = 0;
    this.btnOption.ImageList = this.imageList6;
    this.btnOption.ImageTransparentColor = System.Drawing.Color.Transparent;
    this.btnOption.Ribbons = AddinExpress.MSO.ADXRibbons.msrExcelWorkbook;
    this.btnOption.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonXControlSizeLarge;
    this.btnOption.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.btn_OnClick);
    // 
    // grupInfo
    // 
    this.grupInfo.Caption = "                       ";
    this.grupInfo.Controls.Add(this.btnLogin);
    this.grupInfo.Id = "adxRibbonGroup_a9d6d4675ef848e7ac2f0f85c955d62c";
    this.grupInfo.Image = 1;
    this.grupInfo.ImageList = this.imglist;
    this.grupInfo.ImageTransparentColor = System.Drawing.Color.Transparent;
    this.grupInfo.Ribbons = AddinExpress.MSO.ADXRibbons.msrExcelWorkbook;
    this.grupInfo.Visible = false;
    // 
    // btnLogin
    // 
    this.btnLogin.Caption = "로그인       .";
    this.btnLogin.Id = "idLogin";
    this.btnLogin.Image = 3;
    this.btnLogin.ImageList = this.imglist;
    this.btnLogin.ImageTransparentColor = System.Drawing.Color.Transparent;
    this.btnLogin.Ribbons = AddinExpress.MSO.ADXRibbons.msrExcelWorkbook;
    this.btnLogin.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonXControlSizeLarge;
    this.btnLogin.Visible = false;
    this.btnLogin.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.btn_OnClick);
    // 
    // adxExcelEvents
    // 
    this.adxExcelEvents.NewWorkbook += new AddinExpress.MSO.ADXHostActiveObject_EventHandler(this.adxExcelEvents_NewWorkbook);
    this.adxExcelEvents.SheetSelectionChange += new AddinExpress.MSO.ADXExcelSheet_EventHandler(this.adxExcelEvents_SheetSelectionChange);
    this.adxExcelEvents.SheetBeforeDoubleClick += new AddinExpress.MSO.ADXExcelSheetBefore_EventHandler(this.adxExcelEvents_SheetBeforeDoubleClick);
    this.adxExcelEvents.SheetBeforeRightClick += new AddinExpress.MSO.ADXExcelSheetBefore_EventHandler(this.adxExcelEvents_SheetBeforeRightClick);
    this.adxExcelEvents.SheetActivate += new AddinExpress.MSO.ADXHostActiveObject_EventHandler(this.adxExcelEvents_SheetActivate);
    this.adxExcelEvents.SheetDeactivate += new AddinExpress.MSO.ADXHostActiveObject_EventHandler(this.adxExcelEvents_SheetDeactivate);
    this.adxExcelEvents.SheetCalculate += new AddinExpress.MSO.ADXHostActiveObject_EventHandler(this.adxExcelEvents_SheetCalculate);
    this.adxExcelEvents.WorkbookOpen += new AddinExpress.MSO.ADXHostActiveObject_EventHandler(this.adxExcelEvents_WorkbookOpen);
    this.adxExcelEvents.WorkbookActivate += new AddinExpress.MSO.ADXHostActiveObject_EventHandler(this.adxExcelEvents_WorkbookActivate);
    this.adxExcelEvents.WorkbookDeactivate += new AddinExpress.MSO.ADXHostActiveObject_EventHandler(this.AdxExcelEvents_WorkbookDeactivate);
    this.adxExcelEvents.WorkbookBeforeClose += new AddinExpress.MSO.ADXHostBeforeAction_EventHandler(this.adxExcelEvents_WorkbookBeforeClose);
    this.adxExcelEvents.WorkbookBeforeSave += new AddinExpress.MSO.ADXHostBeforeSave_EventHandler(this.adxExcelEvents_WorkbookBeforeSave);
    this.adxExcelEvents.WorkbookNewSheet += new AddinExpress.MSO.ADXExcelWorkbook_EventHandler(this.adxExcelEvents_WorkbookNewSheet);
    this.adxExcelEvents.WindowResize += new AddinExpress.MSO.ADXHostWindow_EventHandler(this.adxExcelEvents_WindowResize);
    this.adxExcelEvents.WindowActivate += new AddinExpress.MSO.ADXHostWindow_EventHandler(this.adxExcelEvents_WindowActivate);
    // 
    // TPManager
    // 
    this.TPManager.Items.Add(this.TPCollectionItemDatasetManager);
    this.TPManager.Items.Add(this.tpConditionView);
    this.TPManager.ADXInitialize += new AddinExpress.XL.ADXInitializeEventHandler(this.TPManager_ADXInitialize);
    this.TPManager.ADXError += new AddinExpress.XL.ADXErrorEventHandler(this.TPManager_ADXError);
    this.TPManager.SetOwner(this);
    // 
    // TPCollectionItemDatasetManager
    // 
    this.TPCollectionItemDatasetManager.AlwaysShowHeader = true;
    this.TPCollectionItemDatasetManager.CloseButton = true;
    this.TPCollectionItemDatasetManager.RegionBorder = AddinExpress.XL.ADXRegionBorderStyle.None;
    this.TPCollectionItemDatasetManager.Splitter = AddinExpress.XL.ADXExcelSplitter.None;
    this.TPCollectionItemDatasetManager.TaskPaneClassName = "IXRIRIA.MATRIX6.ExcelModule.UI.TaskPane.TPDatasetManager";
    // 
    // tpConditionView
    // 
    this.tpConditionView.IsHiddenStateAllowed = false;
    this.tpConditionView.IsMinimizedStateAllowed = false;
    this.tpConditionView.Position = AddinExpress.XL.ADXExcelTaskPanePosition.Right;
    this.tpConditionView.RegionBorder = AddinExpress.XL.ADXRegionBorderStyle.None;
    this.tpConditionView.Splitter = AddinExpress.XL.ADXExcelSplitter.None;
    this.tpConditionView.TaskPaneClassName = "IXRIRIA.MATRIX6.ExcelModule.UI.TaskPane.TPConditionView";
    // 
    // ExcelContextMenu
    // 
    this.ExcelContextMenu.CommandBarName = "Ply";
    this.ExcelContextMenu.CommandBarTag = "731cdee2-f6a3-4aef-a6d3-2412e6f84175";
    this.ExcelContextMenu.Controls.Add(this.btnSheetCopy);
    this.ExcelContextMenu.SupportedApp = AddinExpress.MSO.ADXOfficeHostApp.ohaExcel;
    this.ExcelContextMenu.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaExcel;
    this.ExcelContextMenu.Temporary = true;
    this.ExcelContextMenu.UpdateCounter = 15;
    // 
    // btnSheetCopy
    // 
    this.btnSheetCopy.BeforeID = 848;
    this.btnSheetCopy.Caption = "MATRIX 이동/복사";
    this.btnSheetCopy.ControlTag = "a36ecfc8-a90d-452a-aa4a-d73080793ff3";
    this.btnSheetCopy.ImageTransparentColor = System.Drawing.Color.Transparent;
    this.btnSheetCopy.Temporary = true;
    this.btnSheetCopy.UpdateCounter = 13;
    this.btnSheetCopy.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.btnSheetCopy_Click);
    // 
    // ContextMenuCell
    // 
    this.ContextMenuCell.CommandBarName = "Cell";
    this.ContextMenuCell.CommandBarTag = "89291c64-87ff-4924-925d-e2205b8bc2f0";
    this.ContextMenuCell.Controls.Add(this.btnbelveLiaGroup);
    this.ContextMenuCell.SupportedApp = AddinExpress.MSO.ADXOfficeHostApp.ohaExcel;
    this.ContextMenuCell.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaExcel;
    this.ContextMenuCell.Temporary = true;
    this.ContextMenuCell.UpdateCounter = 9;
    // 
    // btnbelveLiaGroup
    // 
    this.btnbelveLiaGroup.Before = 1;
    this.btnbelveLiaGroup.Caption = "i-MATRIX";
    this.btnbelveLiaGroup.Controls.Add(this.btnDataContext);
    this.btnbelveLiaGroup.Controls.Add(this.btnExecutePlanContext);
    this.btnbelveLiaGroup.Controls.Add(this.btnActionPlan);
    this.btnbelveLiaGroup.ControlTag = "a90fb634-3c1d-4bde-b807-e22e8be8f857";
    this.btnbelveLiaGroup.Temporary = true;
    this.btnbelveLiaGroup.UpdateCounter = 5;
    // 
    // btnDataContext
    // 
    this.btnDataContext.Caption = "데이터 가져오기";
    this.btnDataContext.ControlTag = "9f17f7fe-e26f-4a21-81ff-4400e8e18a1f";
    this.btnDataContext.Image = 4;
    this.btnDataContext.ImageList = this.iml16;
    this.btnDataContext.ImageTransparentColor = System.Drawing.Color.Transparent;
    this.btnDataContext.Tag = "idDataSet";
    this.btnDataContext.Temporary = true;
    this.btnDataContext.UpdateCounter = 11;
    this.btnDataContext.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.btnContext_Click);
    // 
    // btnExecutePlanContext
    // 
    this.btnExecutePlanContext.Caption = "데이터 저장";
    this.btnExecutePlanContext.ControlTag = "11851b80-ae5e-469c-b921-42376e69db25";
    this.btnExecutePlanContext.ImageTransparentColor = System.Drawing.Color.Transparent;
    this.btnExecutePlanContext.Tag = "idExecutePlan";
    this.btnExecutePlanContext.Temporary = true;
    this.btnExecutePlanContext.UpdateCounter = 7;
    this.btnExecutePlanContext.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.btnContext_Click);
    // 
    // btnActionPlan
    // 
    this.btnActionPlan.Caption = "동작 설정";
    this.btnActionPlan.ControlTag = "3d2a2011-0921-4ec4-98f1-0509a0057fe6";
    this.btnActionPlan.ImageTransparentColor = System.Drawing.Color.Transparent;
    this.btnActionPlan.Tag = "idActionPlan";
    this.btnActionPlan.Temporary = true;
    this.btnActionPlan.UpdateCounter = 9;
    this.btnActionPlan.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.btnContext_Click);
    // 
    // AddinModule
    // 
    this.AddinName = "IXRIRIA.MATRIX6.ExcelModule";
    this.RegisterForAllUsers = true;
    this.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaExcel;
    this.AddinInitialize += new AddinExpress.MSO.ADXEvents_EventHandler(this.AddinModule_AddinInitialize);
    this.AddinStartupComplete += new AddinExpress.MSO.ADXEvents_EventHandler(this.AddinModule_AddinStartupComplete);
    this.AddinFinalize += new AddinExpress.MSO.ADXEvents_EventHandler(this.AddinModule_AddinFinalize);
    this.AddinBeginShutdown += new AddinExpress.MSO.ADXEvents_EventHandler(this.AddinModule_AddinBeginShutdown);
    this.OnSendMessage += new AddinExpress.MSO.ADXSendMessage_EventHandler(this.AddinModule_OnSendMessage);
    this.OnKeyDown += new AddinExpress.MSO.ADXKeyDown_EventHandler(this.AddinModule_OnKeyDown);
    this.OnTaskPaneAfterCreate += new AddinExpress.MSO.ADXTaskPaneAfterCreate_EventHandler(this.AddinModule_OnTaskPaneAfterCreate);
    this.OnRibbonBeforeCreate += new AddinExpress.MSO.ADXRibbonBeforeCreate_EventHandler(this.AddinModule_OnRibbonBeforeCreate);
    this.OnRibbonBeforeLoad += new AddinExpress.MSO.ADXRibbonBeforeLoad_EventHandler(this.AddinModule_OnRibbonBeforeLoad);

        }
    }
}
