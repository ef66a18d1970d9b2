namespace IXRIRIA.MATRIX.MultiLanguagePack.Properties
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0"), System.Diagnostics.DebuggerNonUserCodeAttribute(), System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class MultiLanguage
    {
        private static System.Resources.ResourceManager resourceMan;

        private static System.Globalization.CultureInfo resourceCulture;

        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal MultiLanguage()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("IXRIRIA.MATRIX.MultiLanguagePack.Properties.MultiLanguage", typeof(MultiLanguage).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        public static string ActAssign
        {
            get
            {
                return ResourceManager.GetString("ActAssign", resourceCulture);
            }
        }

        public static string ActCallMacro
        {
            get
            {
                return ResourceManager.GetString("ActCallMacro", resourceCulture);
            }
        }

        public static string ActClear
        {
            get
            {
                return ResourceManager.GetString("ActClear", resourceCulture);
            }
        }

        public static string ActControlProperty
        {
            get
            {
                return ResourceManager.GetString("ActControlProperty", resourceCulture);
            }
        }

        public static string ActCopyPaste
        {
            get
            {
                return ResourceManager.GetString("ActCopyPaste", resourceCulture);
            }
        }

        public static string ActHideRowCol
        {
            get
            {
                return ResourceManager.GetString("ActHideRowCol", resourceCulture);
            }
        }

        public static string ActIf
        {
            get
            {
                return ResourceManager.GetString("ActIf", resourceCulture);
            }
        }

        public static string ActInvokeWebService
        {
            get
            {
                return ResourceManager.GetString("ActInvokeWebService", resourceCulture);
            }
        }

        public static string ActInvokeXAPI
        {
            get
            {
                return ResourceManager.GetString("ActInvokeXAPI", resourceCulture);
            }
        }

        public static string ActiSequence
        {
            get
            {
                return ResourceManager.GetString("ActiSequence", resourceCulture);
            }
        }

        public static string ActMessageBox
        {
            get
            {
                return ResourceManager.GetString("ActMessageBox", resourceCulture);
            }
        }

        public static string ActPivotFieldValue
        {
            get
            {
                return ResourceManager.GetString("ActPivotFieldValue", resourceCulture);
            }
        }

        public static string ActRange
        {
            get
            {
                return ResourceManager.GetString("ActRange", resourceCulture);
            }
        }

        public static string ActRefreshData
        {
            get
            {
                return ResourceManager.GetString("ActRefreshData", resourceCulture);
            }
        }

        public static string ActReportOpen
        {
            get
            {
                return ResourceManager.GetString("ActReportOpen", resourceCulture);
            }
        }

        public static string ActSaveData
        {
            get
            {
                return ResourceManager.GetString("ActSaveData", resourceCulture);
            }
        }

        public static string ActSheetActivate
        {
            get
            {
                return ResourceManager.GetString("ActSheetActivate", resourceCulture);
            }
        }

        public static string ActShowHideCondition
        {
            get
            {
                return ResourceManager.GetString("ActShowHideCondition", resourceCulture);
            }
        }

        public static string AppLocked
        {
            get
            {
                return ResourceManager.GetString("AppLocked", resourceCulture);
            }
        }

        public static string BeforeMacroCanceled
        {
            get
            {
                return ResourceManager.GetString("BeforeMacroCanceled", resourceCulture);
            }
        }

        public static string Canceled
        {
            get
            {
                return ResourceManager.GetString("Canceled", resourceCulture);
            }
        }

        public static string CancelPressESCKey
        {
            get
            {
                return ResourceManager.GetString("CancelPressESCKey", resourceCulture);
            }
        }

        public static string CategoryActivity
        {
            get
            {
                return ResourceManager.GetString("CategoryActivity", resourceCulture);
            }
        }

        public static string CategoryExcel
        {
            get
            {
                return ResourceManager.GetString("CategoryExcel", resourceCulture);
            }
        }

        public static string CategoryFlow
        {
            get
            {
                return ResourceManager.GetString("CategoryFlow", resourceCulture);
            }
        }

        public static string CategoryMining
        {
            get
            {
                return ResourceManager.GetString("CategoryMining", resourceCulture);
            }
        }

        public static string CategoryStat
        {
            get
            {
                return ResourceManager.GetString("CategoryStat", resourceCulture);
            }
        }

        public static string cbtnAllReplace
        {
            get
            {
                return ResourceManager.GetString("cbtnAllReplace", resourceCulture);
            }
        }

        public static string cbtnConnect
        {
            get
            {
                return ResourceManager.GetString("cbtnConnect", resourceCulture);
            }
        }

        public static string cbtnNextFind
        {
            get
            {
                return ResourceManager.GetString("cbtnNextFind", resourceCulture);
            }
        }

        public static string cbtnReplace
        {
            get
            {
                return ResourceManager.GetString("cbtnReplace", resourceCulture);
            }
        }

        public static string cbtnSearch
        {
            get
            {
                return ResourceManager.GetString("cbtnSearch", resourceCulture);
            }
        }

        public static string cbtnSelect
        {
            get
            {
                return ResourceManager.GetString("cbtnSelect", resourceCulture);
            }
        }

        public static string COMMON_001
        {
            get
            {
                return ResourceManager.GetString("COMMON_001", resourceCulture);
            }
        }

        public static string COMMON_006
        {
            get
            {
                return ResourceManager.GetString("COMMON_006", resourceCulture);
            }
        }

        public static string COMMON_007
        {
            get
            {
                return ResourceManager.GetString("COMMON_007", resourceCulture);
            }
        }

        public static string COMMON_008
        {
            get
            {
                return ResourceManager.GetString("COMMON_008", resourceCulture);
            }
        }

        public static string COMMON_009
        {
            get
            {
                return ResourceManager.GetString("COMMON_009", resourceCulture);
            }
        }

        public static string COMMON_010
        {
            get
            {
                return ResourceManager.GetString("COMMON_010", resourceCulture);
            }
        }

        public static string COMMON_010_01
        {
            get
            {
                return ResourceManager.GetString("COMMON_010_01", resourceCulture);
            }
        }

        public static string COMMON_011
        {
            get
            {
                return ResourceManager.GetString("COMMON_011", resourceCulture);
            }
        }

        public static string COMMON_011_01
        {
            get
            {
                return ResourceManager.GetString("COMMON_011_01", resourceCulture);
            }
        }

        public static string COMMON_011_02
        {
            get
            {
                return ResourceManager.GetString("COMMON_011_02", resourceCulture);
            }
        }

        public static string COMMON_012
        {
            get
            {
                return ResourceManager.GetString("COMMON_012", resourceCulture);
            }
        }

        public static string COMMON_013
        {
            get
            {
                return ResourceManager.GetString("COMMON_013", resourceCulture);
            }
        }

        public static string COMMON_014
        {
            get
            {
                return ResourceManager.GetString("COMMON_014", resourceCulture);
            }
        }

        public static string COMMON_015
        {
            get
            {
                return ResourceManager.GetString("COMMON_015", resourceCulture);
            }
        }

        public static string COMMON_016
        {
            get
            {
                return ResourceManager.GetString("COMMON_016", resourceCulture);
            }
        }

        public static string COMMON_017
        {
            get
            {
                return ResourceManager.GetString("COMMON_017", resourceCulture);
            }
        }

        public static string COMMON_018
        {
            get
            {
                return ResourceManager.GetString("COMMON_018", resourceCulture);
            }
        }

        public static string COMMON_019
        {
            get
            {
                return ResourceManager.GetString("COMMON_019", resourceCulture);
            }
        }

        public static string COMMON_020
        {
            get
            {
                return ResourceManager.GetString("COMMON_020", resourceCulture);
            }
        }

        public static string COMMON_021
        {
            get
            {
                return ResourceManager.GetString("COMMON_021", resourceCulture);
            }
        }

        public static string COMMON_MEMU_001
        {
            get
            {
                return ResourceManager.GetString("COMMON_MEMU_001", resourceCulture);
            }
        }

        public static string COMMON_MEMU_001_02
        {
            get
            {
                return ResourceManager.GetString("COMMON_MEMU_001_02", resourceCulture);
            }
        }

        public static string COMMON_MEMU_001_04
        {
            get
            {
                return ResourceManager.GetString("COMMON_MEMU_001_04", resourceCulture);
            }
        }

        public static string COMMON_MEMU_002
        {
            get
            {
                return ResourceManager.GetString("COMMON_MEMU_002", resourceCulture);
            }
        }

        public static string COMMON_MEMU_003
        {
            get
            {
                return ResourceManager.GetString("COMMON_MEMU_003", resourceCulture);
            }
        }

        public static string COMMON_MEMU_004
        {
            get
            {
                return ResourceManager.GetString("COMMON_MEMU_004", resourceCulture);
            }
        }

        public static string COMMON_MEMU_005
        {
            get
            {
                return ResourceManager.GetString("COMMON_MEMU_005", resourceCulture);
            }
        }

        public static string COMMON_MEMU_006
        {
            get
            {
                return ResourceManager.GetString("COMMON_MEMU_006", resourceCulture);
            }
        }

        public static string COMMON_MEMU_007
        {
            get
            {
                return ResourceManager.GetString("COMMON_MEMU_007", resourceCulture);
            }
        }

        public static string COMMON_MEMU_008
        {
            get
            {
                return ResourceManager.GetString("COMMON_MEMU_008", resourceCulture);
            }
        }

        public static string COMMON_MEMU_009
        {
            get
            {
                return ResourceManager.GetString("COMMON_MEMU_009", resourceCulture);
            }
        }

        public static string COMMON_MEMU_010
        {
            get
            {
                return ResourceManager.GetString("COMMON_MEMU_010", resourceCulture);
            }
        }

        public static string COMMON_MEMU_011
        {
            get
            {
                return ResourceManager.GetString("COMMON_MEMU_011", resourceCulture);
            }
        }

        public static string COMMON_MEMU_011_2
        {
            get
            {
                return ResourceManager.GetString("COMMON_MEMU_011_2", resourceCulture);
            }
        }

        public static string COMMON_MEMU_012
        {
            get
            {
                return ResourceManager.GetString("COMMON_MEMU_012", resourceCulture);
            }
        }

        public static string COMMON_MEMU_014
        {
            get
            {
                return ResourceManager.GetString("COMMON_MEMU_014", resourceCulture);
            }
        }

        public static string COMMON_MEMU_014_01
        {
            get
            {
                return ResourceManager.GetString("COMMON_MEMU_014_01", resourceCulture);
            }
        }

        public static string COMMON_MEMU_015
        {
            get
            {
                return ResourceManager.GetString("COMMON_MEMU_015", resourceCulture);
            }
        }

        public static string COMMON_MEMU_015_1
        {
            get
            {
                return ResourceManager.GetString("COMMON_MEMU_015_1", resourceCulture);
            }
        }

        public static string COMMON_MEMU_016
        {
            get
            {
                return ResourceManager.GetString("COMMON_MEMU_016", resourceCulture);
            }
        }

        public static string COMMON_MEMU_017
        {
            get
            {
                return ResourceManager.GetString("COMMON_MEMU_017", resourceCulture);
            }
        }

        public static string COMMON_MEMU_018
        {
            get
            {
                return ResourceManager.GetString("COMMON_MEMU_018", resourceCulture);
            }
        }

        public static string COMMON_MEMU_019
        {
            get
            {
                return ResourceManager.GetString("COMMON_MEMU_019", resourceCulture);
            }
        }

        public static string COMMON_MEMU_020
        {
            get
            {
                return ResourceManager.GetString("COMMON_MEMU_020", resourceCulture);
            }
        }

        public static string COMMON_MEMU_022
        {
            get
            {
                return ResourceManager.GetString("COMMON_MEMU_022", resourceCulture);
            }
        }

        public static string COMMON_SCRIPT_01
        {
            get
            {
                return ResourceManager.GetString("COMMON_SCRIPT_01", resourceCulture);
            }
        }

        public static string ConditionResult
        {
            get
            {
                return ResourceManager.GetString("ConditionResult", resourceCulture);
            }
        }

        public static string ConditionTipText
        {
            get
            {
                return ResourceManager.GetString("ConditionTipText", resourceCulture);
            }
        }

        public static string CONTEXT_MENU_mAlign
        {
            get
            {
                return ResourceManager.GetString("CONTEXT_MENU_mAlign", resourceCulture);
            }
        }

        public static string CONTEXT_MENU_mAlignCenter
        {
            get
            {
                return ResourceManager.GetString("CONTEXT_MENU_mAlignCenter", resourceCulture);
            }
        }

        public static string CONTEXT_MENU_mAlignLeft
        {
            get
            {
                return ResourceManager.GetString("CONTEXT_MENU_mAlignLeft", resourceCulture);
            }
        }

        public static string CONTEXT_MENU_mAlignMiddle
        {
            get
            {
                return ResourceManager.GetString("CONTEXT_MENU_mAlignMiddle", resourceCulture);
            }
        }

        public static string CONTEXT_MENU_mAlignRight
        {
            get
            {
                return ResourceManager.GetString("CONTEXT_MENU_mAlignRight", resourceCulture);
            }
        }

        public static string CONTEXT_MENU_mAlignTop
        {
            get
            {
                return ResourceManager.GetString("CONTEXT_MENU_mAlignTop", resourceCulture);
            }
        }

        public static string CONTEXT_MENU_mBringForward
        {
            get
            {
                return ResourceManager.GetString("CONTEXT_MENU_mBringForward", resourceCulture);
            }
        }

        public static string CONTEXT_MENU_mBringToFront
        {
            get
            {
                return ResourceManager.GetString("CONTEXT_MENU_mBringToFront", resourceCulture);
            }
        }

        public static string CONTEXT_MENU_mDistribute
        {
            get
            {
                return ResourceManager.GetString("CONTEXT_MENU_mDistribute", resourceCulture);
            }
        }

        public static string CONTEXT_MENU_mDistributeHorizontally
        {
            get
            {
                return ResourceManager.GetString("CONTEXT_MENU_mDistributeHorizontally", resourceCulture);
            }
        }

        public static string CONTEXT_MENU_mDistributeVertically
        {
            get
            {
                return ResourceManager.GetString("CONTEXT_MENU_mDistributeVertically", resourceCulture);
            }
        }

        public static string CONTEXT_MENU_mSendBackward
        {
            get
            {
                return ResourceManager.GetString("CONTEXT_MENU_mSendBackward", resourceCulture);
            }
        }

        public static string CONTEXT_MENU_mSendToBack
        {
            get
            {
                return ResourceManager.GetString("CONTEXT_MENU_mSendToBack", resourceCulture);
            }
        }

        public static string ConvertToTable
        {
            get
            {
                return ResourceManager.GetString("ConvertToTable", resourceCulture);
            }
        }

        public static string CopyColumWidth
        {
            get
            {
                return ResourceManager.GetString("CopyColumWidth", resourceCulture);
            }
        }

        public static string CopyFormula
        {
            get
            {
                return ResourceManager.GetString("CopyFormula", resourceCulture);
            }
        }

        public static string CopyNote
        {
            get
            {
                return ResourceManager.GetString("CopyNote", resourceCulture);
            }
        }

        public static string CopyOnlyContent
        {
            get
            {
                return ResourceManager.GetString("CopyOnlyContent", resourceCulture);
            }
        }

        public static string CopyShiftRC
        {
            get
            {
                return ResourceManager.GetString("CopyShiftRC", resourceCulture);
            }
        }

        public static string CopyValidation
        {
            get
            {
                return ResourceManager.GetString("CopyValidation", resourceCulture);
            }
        }

        public static string CreateVariable
        {
            get
            {
                return ResourceManager.GetString("CreateVariable", resourceCulture);
            }
        }

        public static string ctxtDCMColumn1
        {
            get
            {
                return ResourceManager.GetString("ctxtDCMColumn1", resourceCulture);
            }
        }

        public static string ctxtDCMTip
        {
            get
            {
                return ResourceManager.GetString("ctxtDCMTip", resourceCulture);
            }
        }

        public static string ctxtDisconnectedDBStatus
        {
            get
            {
                return ResourceManager.GetString("ctxtDisconnectedDBStatus", resourceCulture);
            }
        }

        public static string ctxtExportStatus
        {
            get
            {
                return ResourceManager.GetString("ctxtExportStatus", resourceCulture);
            }
        }

        public static string ctxtProcessingStatus
        {
            get
            {
                return ResourceManager.GetString("ctxtProcessingStatus", resourceCulture);
            }
        }

        public static string ctxtProcResultStatus
        {
            get
            {
                return ResourceManager.GetString("ctxtProcResultStatus", resourceCulture);
            }
        }

        public static string ctxtWaitingStatus
        {
            get
            {
                return ResourceManager.GetString("ctxtWaitingStatus", resourceCulture);
            }
        }

        public static string DownSecurityWarning
        {
            get
            {
                return ResourceManager.GetString("DownSecurityWarning", resourceCulture);
            }
        }

        public static string DownVolume
        {
            get
            {
                return ResourceManager.GetString("DownVolume", resourceCulture);
            }
        }

        public static string DropActivityHere
        {
            get
            {
                return ResourceManager.GetString("DropActivityHere", resourceCulture);
            }
        }

        public static string dsTypeiMETA
        {
            get
            {
                return ResourceManager.GetString("dsTypeiMETA", resourceCulture);
            }
        }

        public static string ErrFileInUse
        {
            get
            {
                return ResourceManager.GetString("ErrFileInUse", resourceCulture);
            }
        }

        public static string ErrNoRefreshData
        {
            get
            {
                return ResourceManager.GetString("ErrNoRefreshData", resourceCulture);
            }
        }

        public static string ErrRefreshData
        {
            get
            {
                return ResourceManager.GetString("ErrRefreshData", resourceCulture);
            }
        }

        public static string errVersionRead
        {
            get
            {
                return ResourceManager.GetString("errVersionRead", resourceCulture);
            }
        }

        public static string ExportFileFilter
        {
            get
            {
                return ResourceManager.GetString("ExportFileFilter", resourceCulture);
            }
        }

        public static string ExportFileFilterXlsb
        {
            get
            {
                return ResourceManager.GetString("ExportFileFilterXlsb", resourceCulture);
            }
        }

        public static string ExportFileFilterXlsx
        {
            get
            {
                return ResourceManager.GetString("ExportFileFilterXlsx", resourceCulture);
            }
        }

        public static string FullScreen
        {
            get
            {
                return ResourceManager.GetString("FullScreen", resourceCulture);
            }
        }

        public static string InputCelAddress
        {
            get
            {
                return ResourceManager.GetString("InputCelAddress", resourceCulture);
            }
        }

        public static string InputExpression
        {
            get
            {
                return ResourceManager.GetString("InputExpression", resourceCulture);
            }
        }

        public static string InputMessage
        {
            get
            {
                return ResourceManager.GetString("InputMessage", resourceCulture);
            }
        }

        public static string InputURL
        {
            get
            {
                return ResourceManager.GetString("InputURL", resourceCulture);
            }
        }

        public static string InputVariableValue
        {
            get
            {
                return ResourceManager.GetString("InputVariableValue", resourceCulture);
            }
        }

        public static string InsufficientPrivilege
        {
            get
            {
                return ResourceManager.GetString("InsufficientPrivilege", resourceCulture);
            }
        }

        public static string InvalidDropActivity
        {
            get
            {
                return ResourceManager.GetString("InvalidDropActivity", resourceCulture);
            }
        }

        public static string InvalidFileName
        {
            get
            {
                return ResourceManager.GetString("InvalidFileName", resourceCulture);
            }
        }

        public static string InvalidSelectedTarget
        {
            get
            {
                return ResourceManager.GetString("InvalidSelectedTarget", resourceCulture);
            }
        }

        public static string lblAbout
        {
            get
            {
                return ResourceManager.GetString("lblAbout", resourceCulture);
            }
        }

        public static string lblActDataSet
        {
            get
            {
                return ResourceManager.GetString("lblActDataSet", resourceCulture);
            }
        }

        public static string lblActionPlan
        {
            get
            {
                return ResourceManager.GetString("lblActionPlan", resourceCulture);
            }
        }

        public static string lblAdd
        {
            get
            {
                return ResourceManager.GetString("lblAdd", resourceCulture);
            }
        }

        public static string lblAddDataset
        {
            get
            {
                return ResourceManager.GetString("lblAddDataset", resourceCulture);
            }
        }

        public static string lblAddress
        {
            get
            {
                return ResourceManager.GetString("lblAddress", resourceCulture);
            }
        }

        public static string lblAddTab
        {
            get
            {
                return ResourceManager.GetString("lblAddTab", resourceCulture);
            }
        }

        public static string lblAddWriteDataset
        {
            get
            {
                return ResourceManager.GetString("lblAddWriteDataset", resourceCulture);
            }
        }

        public static string lblAddWriteDatasetTip
        {
            get
            {
                return ResourceManager.GetString("lblAddWriteDatasetTip", resourceCulture);
            }
        }

        public static string lblAfter
        {
            get
            {
                return ResourceManager.GetString("lblAfter", resourceCulture);
            }
        }

        public static string lblAllExpandOrCollapse
        {
            get
            {
                return ResourceManager.GetString("lblAllExpandOrCollapse", resourceCulture);
            }
        }

        public static string lblAnotherReport
        {
            get
            {
                return ResourceManager.GetString("lblAnotherReport", resourceCulture);
            }
        }

        public static string lblApply
        {
            get
            {
                return ResourceManager.GetString("lblApply", resourceCulture);
            }
        }

        public static string lblAutoBackPath
        {
            get
            {
                return ResourceManager.GetString("lblAutoBackPath", resourceCulture);
            }
        }

        public static string lblAutoLogin
        {
            get
            {
                return ResourceManager.GetString("lblAutoLogin", resourceCulture);
            }
        }

        public static string lblAutoRefreshDesc
        {
            get
            {
                return ResourceManager.GetString("lblAutoRefreshDesc", resourceCulture);
            }
        }

        public static string lblBackupCreate
        {
            get
            {
                return ResourceManager.GetString("lblBackupCreate", resourceCulture);
            }
        }

        public static string lblBackupPeriod
        {
            get
            {
                return ResourceManager.GetString("lblBackupPeriod", resourceCulture);
            }
        }

        public static string lblBaseCell
        {
            get
            {
                return ResourceManager.GetString("lblBaseCell", resourceCulture);
            }
        }

        public static string lblBefore
        {
            get
            {
                return ResourceManager.GetString("lblBefore", resourceCulture);
            }
        }

        public static string lblBeforeSheet
        {
            get
            {
                return ResourceManager.GetString("lblBeforeSheet", resourceCulture);
            }
        }

        public static string lblBottom
        {
            get
            {
                return ResourceManager.GetString("lblBottom", resourceCulture);
            }
        }

        public static string lblButtonAbout
        {
            get
            {
                return ResourceManager.GetString("lblButtonAbout", resourceCulture);
            }
        }

        public static string lblButtonConditionControl
        {
            get
            {
                return ResourceManager.GetString("lblButtonConditionControl", resourceCulture);
            }
        }

        public static string lblButtonDataLookup
        {
            get
            {
                return ResourceManager.GetString("lblButtonDataLookup", resourceCulture);
            }
        }

        public static string lblButtonDatasetManager
        {
            get
            {
                return ResourceManager.GetString("lblButtonDatasetManager", resourceCulture);
            }
        }

        public static string lblButtonDBBot
        {
            get
            {
                return ResourceManager.GetString("lblButtonDBBot", resourceCulture);
            }
        }

        public static string lblButtonLog
        {
            get
            {
                return ResourceManager.GetString("lblButtonLog", resourceCulture);
            }
        }

        public static string lblButtonNew
        {
            get
            {
                return ResourceManager.GetString("lblButtonNew", resourceCulture);
            }
        }

        public static string lblButtonOpen
        {
            get
            {
                return ResourceManager.GetString("lblButtonOpen", resourceCulture);
            }
        }

        public static string lblButtonProcessBot
        {
            get
            {
                return ResourceManager.GetString("lblButtonProcessBot", resourceCulture);
            }
        }

        public static string lblButtonSave
        {
            get
            {
                return ResourceManager.GetString("lblButtonSave", resourceCulture);
            }
        }

        public static string lblButtonSaveAs
        {
            get
            {
                return ResourceManager.GetString("lblButtonSaveAs", resourceCulture);
            }
        }

        public static string lblButtonUIBot
        {
            get
            {
                return ResourceManager.GetString("lblButtonUIBot", resourceCulture);
            }
        }

        public static string lblButtonUploadPlan
        {
            get
            {
                return ResourceManager.GetString("lblButtonUploadPlan", resourceCulture);
            }
        }

        public static string lblButtonUtility
        {
            get
            {
                return ResourceManager.GetString("lblButtonUtility", resourceCulture);
            }
        }

        public static string lblCache
        {
            get
            {
                return ResourceManager.GetString("lblCache", resourceCulture);
            }
        }

        public static string lblCacheList
        {
            get
            {
                return ResourceManager.GetString("lblCacheList", resourceCulture);
            }
        }

        public static string lblCacheManagement
        {
            get
            {
                return ResourceManager.GetString("lblCacheManagement", resourceCulture);
            }
        }

        public static string lblCancel
        {
            get
            {
                return ResourceManager.GetString("lblCancel", resourceCulture);
            }
        }

        public static string lblCategory
        {
            get
            {
                return ResourceManager.GetString("lblCategory", resourceCulture);
            }
        }

        public static string lblCellLocation
        {
            get
            {
                return ResourceManager.GetString("lblCellLocation", resourceCulture);
            }
        }

        public static string lblCellSelected
        {
            get
            {
                return ResourceManager.GetString("lblCellSelected", resourceCulture);
            }
        }

        public static string lblCellType
        {
            get
            {
                return ResourceManager.GetString("lblCellType", resourceCulture);
            }
        }

        public static string lblChildFolderAllExpand
        {
            get
            {
                return ResourceManager.GetString("lblChildFolderAllExpand", resourceCulture);
            }
        }

        public static string lblClearData
        {
            get
            {
                return ResourceManager.GetString("lblClearData", resourceCulture);
            }
        }

        public static string lblClearDataTip
        {
            get
            {
                return ResourceManager.GetString("lblClearDataTip", resourceCulture);
            }
        }

        public static string lblClearSheet
        {
            get
            {
                return ResourceManager.GetString("lblClearSheet", resourceCulture);
            }
        }

        public static string lblClose
        {
            get
            {
                return ResourceManager.GetString("lblClose", resourceCulture);
            }
        }

        public static string lblColumn
        {
            get
            {
                return ResourceManager.GetString("lblColumn", resourceCulture);
            }
        }

        public static string lblCondition
        {
            get
            {
                return ResourceManager.GetString("lblCondition", resourceCulture);
            }
        }

        public static string lblConditionControlArea
        {
            get
            {
                return ResourceManager.GetString("lblConditionControlArea", resourceCulture);
            }
        }

        public static string lblConditionDesign
        {
            get
            {
                return ResourceManager.GetString("lblConditionDesign", resourceCulture);
            }
        }

        public static string lblConditionFalse
        {
            get
            {
                return ResourceManager.GetString("lblConditionFalse", resourceCulture);
            }
        }

        public static string lblConditionTrue
        {
            get
            {
                return ResourceManager.GetString("lblConditionTrue", resourceCulture);
            }
        }

        public static string lblConditionWindow
        {
            get
            {
                return ResourceManager.GetString("lblConditionWindow", resourceCulture);
            }
        }

        public static string lblConfirmPassword
        {
            get
            {
                return ResourceManager.GetString("lblConfirmPassword", resourceCulture);
            }
        }

        public static string lblContact
        {
            get
            {
                return ResourceManager.GetString("lblContact", resourceCulture);
            }
        }

        public static string lblControl
        {
            get
            {
                return ResourceManager.GetString("lblControl", resourceCulture);
            }
        }

        public static string lblControlAdd
        {
            get
            {
                return ResourceManager.GetString("lblControlAdd", resourceCulture);
            }
        }

        public static string lblControlSheetAync
        {
            get
            {
                return ResourceManager.GetString("lblControlSheetAync", resourceCulture);
            }
        }

        public static string lblCopy
        {
            get
            {
                return ResourceManager.GetString("lblCopy", resourceCulture);
            }
        }

        public static string lblCopyright
        {
            get
            {
                return ResourceManager.GetString("lblCopyright", resourceCulture);
            }
        }

        public static string lblCreateCondition
        {
            get
            {
                return ResourceManager.GetString("lblCreateCondition", resourceCulture);
            }
        }

        public static string lblCreateCopy
        {
            get
            {
                return ResourceManager.GetString("lblCreateCopy", resourceCulture);
            }
        }

        public static string lblCRUD
        {
            get
            {
                return ResourceManager.GetString("lblCRUD", resourceCulture);
            }
        }

        public static string lblCurrentPassword
        {
            get
            {
                return ResourceManager.GetString("lblCurrentPassword", resourceCulture);
            }
        }

        public static string lblCurrentReport
        {
            get
            {
                return ResourceManager.GetString("lblCurrentReport", resourceCulture);
            }
        }

        public static string lblCustom
        {
            get
            {
                return ResourceManager.GetString("lblCustom", resourceCulture);
            }
        }

        public static string lblData
        {
            get
            {
                return ResourceManager.GetString("lblData", resourceCulture);
            }
        }

        public static string lblDataCount
        {
            get
            {
                return ResourceManager.GetString("lblDataCount", resourceCulture);
            }
        }

        public static string lblDataHeader
        {
            get
            {
                return ResourceManager.GetString("lblDataHeader", resourceCulture);
            }
        }

        public static string lblDataOnly
        {
            get
            {
                return ResourceManager.GetString("lblDataOnly", resourceCulture);
            }
        }

        public static string lblDataOnlyDesc
        {
            get
            {
                return ResourceManager.GetString("lblDataOnlyDesc", resourceCulture);
            }
        }

        public static string lblDataset
        {
            get
            {
                return ResourceManager.GetString("lblDataset", resourceCulture);
            }
        }

        public static string lblDatasetList
        {
            get
            {
                return ResourceManager.GetString("lblDatasetList", resourceCulture);
            }
        }

        public static string lblDatasetManager
        {
            get
            {
                return ResourceManager.GetString("lblDatasetManager", resourceCulture);
            }
        }

        public static string lblDatasetName
        {
            get
            {
                return ResourceManager.GetString("lblDatasetName", resourceCulture);
            }
        }

        public static string lblDatasetOnly
        {
            get
            {
                return ResourceManager.GetString("lblDatasetOnly", resourceCulture);
            }
        }

        public static string lblDatasetRename
        {
            get
            {
                return ResourceManager.GetString("lblDatasetRename", resourceCulture);
            }
        }

        public static string lblDatasetType
        {
            get
            {
                return ResourceManager.GetString("lblDatasetType", resourceCulture);
            }
        }

        public static string lblDatasetWindow
        {
            get
            {
                return ResourceManager.GetString("lblDatasetWindow", resourceCulture);
            }
        }

        public static string lblDate
        {
            get
            {
                return ResourceManager.GetString("lblDate", resourceCulture);
            }
        }

        public static string lblDay
        {
            get
            {
                return ResourceManager.GetString("lblDay", resourceCulture);
            }
        }

        public static string lblDefault
        {
            get
            {
                return ResourceManager.GetString("lblDefault", resourceCulture);
            }
        }

        public static string lblDefaultSetting
        {
            get
            {
                return ResourceManager.GetString("lblDefaultSetting", resourceCulture);
            }
        }

        public static string lblDescription
        {
            get
            {
                return ResourceManager.GetString("lblDescription", resourceCulture);
            }
        }

        public static string lblDesignerExcuteOption
        {
            get
            {
                return ResourceManager.GetString("lblDesignerExcuteOption", resourceCulture);
            }
        }

        public static string lblDetail
        {
            get
            {
                return ResourceManager.GetString("lblDetail", resourceCulture);
            }
        }

        public static string lblDisconnect
        {
            get
            {
                return ResourceManager.GetString("lblDisconnect", resourceCulture);
            }
        }

        public static string lblDisconnectDataset
        {
            get
            {
                return ResourceManager.GetString("lblDisconnectDataset", resourceCulture);
            }
        }

        public static string lblDisconnectDatasetTip
        {
            get
            {
                return ResourceManager.GetString("lblDisconnectDatasetTip", resourceCulture);
            }
        }

        public static string lblDisplayFreezePaness
        {
            get
            {
                return ResourceManager.GetString("lblDisplayFreezePaness", resourceCulture);
            }
        }

        public static string lblDownload
        {
            get
            {
                return ResourceManager.GetString("lblDownload", resourceCulture);
            }
        }

        public static string lblDSNew
        {
            get
            {
                return ResourceManager.GetString("lblDSNew", resourceCulture);
            }
        }

        public static string lblEASELInfo
        {
            get
            {
                return ResourceManager.GetString("lblEASELInfo", resourceCulture);
            }
        }

        public static string lblEdit
        {
            get
            {
                return ResourceManager.GetString("lblEdit", resourceCulture);
            }
        }

        public static string lblEditReport
        {
            get
            {
                return ResourceManager.GetString("lblEditReport", resourceCulture);
            }
        }

        public static string lblElapsedTime
        {
            get
            {
                return ResourceManager.GetString("lblElapsedTime", resourceCulture);
            }
        }

        public static string lblEmptyDatasetName
        {
            get
            {
                return ResourceManager.GetString("lblEmptyDatasetName", resourceCulture);
            }
        }

        public static string lblExcelDwonload
        {
            get
            {
                return ResourceManager.GetString("lblExcelDwonload", resourceCulture);
            }
        }

        public static string lblExecuteGroup
        {
            get
            {
                return ResourceManager.GetString("lblExecuteGroup", resourceCulture);
            }
        }

        public static string lblExecuteType
        {
            get
            {
                return ResourceManager.GetString("lblExecuteType", resourceCulture);
            }
        }

        public static string lblExpandCurrentRegion
        {
            get
            {
                return ResourceManager.GetString("lblExpandCurrentRegion", resourceCulture);
            }
        }

        public static string lblFAQ
        {
            get
            {
                return ResourceManager.GetString("lblFAQ", resourceCulture);
            }
        }

        public static string lblFavorites
        {
            get
            {
                return ResourceManager.GetString("lblFavorites", resourceCulture);
            }
        }

        public static string lblFile
        {
            get
            {
                return ResourceManager.GetString("lblFile", resourceCulture);
            }
        }

        public static string lblFileDown
        {
            get
            {
                return ResourceManager.GetString("lblFileDown", resourceCulture);
            }
        }

        public static string lblFileFilter
        {
            get
            {
                return ResourceManager.GetString("lblFileFilter", resourceCulture);
            }
        }

        public static string lblFileOpen
        {
            get
            {
                return ResourceManager.GetString("lblFileOpen", resourceCulture);
            }
        }

        public static string lblFinish
        {
            get
            {
                return ResourceManager.GetString("lblFinish", resourceCulture);
            }
        }

        public static string lblFixReport
        {
            get
            {
                return ResourceManager.GetString("lblFixReport", resourceCulture);
            }
        }

        public static string lblFlow
        {
            get
            {
                return ResourceManager.GetString("lblFlow", resourceCulture);
            }
        }

        public static string lblFormat
        {
            get
            {
                return ResourceManager.GetString("lblFormat", resourceCulture);
            }
        }

        public static string lblFormatLayout
        {
            get
            {
                return ResourceManager.GetString("lblFormatLayout", resourceCulture);
            }
        }

        public static string lblFormulaBar
        {
            get
            {
                return ResourceManager.GetString("lblFormulaBar", resourceCulture);
            }
        }

        public static string lblFunctionName
        {
            get
            {
                return ResourceManager.GetString("lblFunctionName", resourceCulture);
            }
        }

        public static string lblGotoDataTip
        {
            get
            {
                return ResourceManager.GetString("lblGotoDataTip", resourceCulture);
            }
        }

        public static string lblGotoOutput
        {
            get
            {
                return ResourceManager.GetString("lblGotoOutput", resourceCulture);
            }
        }

        public static string lblHeader
        {
            get
            {
                return ResourceManager.GetString("lblHeader", resourceCulture);
            }
        }

        public static string lblHomepage
        {
            get
            {
                return ResourceManager.GetString("lblHomepage", resourceCulture);
            }
        }

        public static string lbliMETA
        {
            get
            {
                return ResourceManager.GetString("lbliMETA", resourceCulture);
            }
        }

        public static string lblInfo
        {
            get
            {
                return ResourceManager.GetString("lblInfo", resourceCulture);
            }
        }

        public static string lblInputDatasetName
        {
            get
            {
                return ResourceManager.GetString("lblInputDatasetName", resourceCulture);
            }
        }

        public static string lblInputFormula
        {
            get
            {
                return ResourceManager.GetString("lblInputFormula", resourceCulture);
            }
        }

        public static string lblInputMacroName
        {
            get
            {
                return ResourceManager.GetString("lblInputMacroName", resourceCulture);
            }
        }

        public static string lblitem
        {
            get
            {
                return ResourceManager.GetString("lblitem", resourceCulture);
            }
        }

        public static string lblKeepFormat
        {
            get
            {
                return ResourceManager.GetString("lblKeepFormat", resourceCulture);
            }
        }

        public static string lblLabel
        {
            get
            {
                return ResourceManager.GetString("lblLabel", resourceCulture);
            }
        }

        public static string lblLanguage
        {
            get
            {
                return ResourceManager.GetString("lblLanguage", resourceCulture);
            }
        }

        public static string lblLastUpdateDate
        {
            get
            {
                return ResourceManager.GetString("lblLastUpdateDate", resourceCulture);
            }
        }

        public static string lblLimitWorkbook
        {
            get
            {
                return ResourceManager.GetString("lblLimitWorkbook", resourceCulture);
            }
        }

        public static string lblLinkedCell
        {
            get
            {
                return ResourceManager.GetString("lblLinkedCell", resourceCulture);
            }
        }

        public static string lblList
        {
            get
            {
                return ResourceManager.GetString("lblList", resourceCulture);
            }
        }

        public static string lblLoadRefresh
        {
            get
            {
                return ResourceManager.GetString("lblLoadRefresh", resourceCulture);
            }
        }

        public static string lblLogin
        {
            get
            {
                return ResourceManager.GetString("lblLogin", resourceCulture);
            }
        }

        public static string lblLogout
        {
            get
            {
                return ResourceManager.GetString("lblLogout", resourceCulture);
            }
        }

        public static string lblManagement
        {
            get
            {
                return ResourceManager.GetString("lblManagement", resourceCulture);
            }
        }

        public static string lblMax
        {
            get
            {
                return ResourceManager.GetString("lblMax", resourceCulture);
            }
        }

        public static string lblMin
        {
            get
            {
                return ResourceManager.GetString("lblMin", resourceCulture);
            }
        }

        public static string lblModify
        {
            get
            {
                return ResourceManager.GetString("lblModify", resourceCulture);
            }
        }

        public static string lblMoveOrCopy
        {
            get
            {
                return ResourceManager.GetString("lblMoveOrCopy", resourceCulture);
            }
        }

        public static string lblMoveToEnd
        {
            get
            {
                return ResourceManager.GetString("lblMoveToEnd", resourceCulture);
            }
        }

        public static string lblMultiControl
        {
            get
            {
                return ResourceManager.GetString("lblMultiControl", resourceCulture);
            }
        }

        public static string lblMyFolder
        {
            get
            {
                return ResourceManager.GetString("lblMyFolder", resourceCulture);
            }
        }

        public static string lblName
        {
            get
            {
                return ResourceManager.GetString("lblName", resourceCulture);
            }
        }

        public static string lblNameDefineTitle
        {
            get
            {
                return ResourceManager.GetString("lblNameDefineTitle", resourceCulture);
            }
        }

        public static string lblNewBook
        {
            get
            {
                return ResourceManager.GetString("lblNewBook", resourceCulture);
            }
        }

        public static string lblNewBookName
        {
            get
            {
                return ResourceManager.GetString("lblNewBookName", resourceCulture);
            }
        }

        public static string lblNewiMETA
        {
            get
            {
                return ResourceManager.GetString("lblNewiMETA", resourceCulture);
            }
        }

        public static string lblNewPassword
        {
            get
            {
                return ResourceManager.GetString("lblNewPassword", resourceCulture);
            }
        }

        public static string lblNewQueryEditor
        {
            get
            {
                return ResourceManager.GetString("lblNewQueryEditor", resourceCulture);
            }
        }

        public static string lblNext
        {
            get
            {
                return ResourceManager.GetString("lblNext", resourceCulture);
            }
        }

        public static string lblNotice
        {
            get
            {
                return ResourceManager.GetString("lblNotice", resourceCulture);
            }
        }

        public static string lblOK
        {
            get
            {
                return ResourceManager.GetString("lblOK", resourceCulture);
            }
        }

        public static string lblOpenorDownQuestion
        {
            get
            {
                return ResourceManager.GetString("lblOpenorDownQuestion", resourceCulture);
            }
        }

        public static string lblOpenTemplate
        {
            get
            {
                return ResourceManager.GetString("lblOpenTemplate", resourceCulture);
            }
        }

        public static string lblOrderofExecute
        {
            get
            {
                return ResourceManager.GetString("lblOrderofExecute", resourceCulture);
            }
        }

        public static string lblOutput
        {
            get
            {
                return ResourceManager.GetString("lblOutput", resourceCulture);
            }
        }

        public static string lblOutputStartCell
        {
            get
            {
                return ResourceManager.GetString("lblOutputStartCell", resourceCulture);
            }
        }

        public static string lblOutputTypeSet
        {
            get
            {
                return ResourceManager.GetString("lblOutputTypeSet", resourceCulture);
            }
        }

        public static string lblPassword
        {
            get
            {
                return ResourceManager.GetString("lblPassword", resourceCulture);
            }
        }

        public static string lblPaste
        {
            get
            {
                return ResourceManager.GetString("lblPaste", resourceCulture);
            }
        }

        public static string lblPersonal
        {
            get
            {
                return ResourceManager.GetString("lblPersonal", resourceCulture);
            }
        }

        public static string lblPivot
        {
            get
            {
                return ResourceManager.GetString("lblPivot", resourceCulture);
            }
        }

        public static string lblPopup
        {
            get
            {
                return ResourceManager.GetString("lblPopup", resourceCulture);
            }
        }

        public static string lblPopupCount
        {
            get
            {
                return ResourceManager.GetString("lblPopupCount", resourceCulture);
            }
        }

        public static string lblPortalInfo
        {
            get
            {
                return ResourceManager.GetString("lblPortalInfo", resourceCulture);
            }
        }

        public static string lblPotalCount
        {
            get
            {
                return ResourceManager.GetString("lblPotalCount", resourceCulture);
            }
        }

        public static string lblPotalExcuteOption
        {
            get
            {
                return ResourceManager.GetString("lblPotalExcuteOption", resourceCulture);
            }
        }

        public static string lblPrev
        {
            get
            {
                return ResourceManager.GetString("lblPrev", resourceCulture);
            }
        }

        public static string lblPrint
        {
            get
            {
                return ResourceManager.GetString("lblPrint", resourceCulture);
            }
        }

        public static string lblPropertyDataset
        {
            get
            {
                return ResourceManager.GetString("lblPropertyDataset", resourceCulture);
            }
        }

        public static string lblPublicFolder
        {
            get
            {
                return ResourceManager.GetString("lblPublicFolder", resourceCulture);
            }
        }

        public static string lblQandA
        {
            get
            {
                return ResourceManager.GetString("lblQandA", resourceCulture);
            }
        }

        public static string lblQueryMonitor
        {
            get
            {
                return ResourceManager.GetString("lblQueryMonitor", resourceCulture);
            }
        }

        public static string lblQuerySave
        {
            get
            {
                return ResourceManager.GetString("lblQuerySave", resourceCulture);
            }
        }

        public static string lblRefreshAllSheet
        {
            get
            {
                return ResourceManager.GetString("lblRefreshAllSheet", resourceCulture);
            }
        }

        public static string lblRefreshCurrentSheet
        {
            get
            {
                return ResourceManager.GetString("lblRefreshCurrentSheet", resourceCulture);
            }
        }

        public static string lblRefreshData
        {
            get
            {
                return ResourceManager.GetString("lblRefreshData", resourceCulture);
            }
        }

        public static string lblRefreshDataSet
        {
            get
            {
                return ResourceManager.GetString("lblRefreshDataSet", resourceCulture);
            }
        }

        public static string lblRefreshDataTip
        {
            get
            {
                return ResourceManager.GetString("lblRefreshDataTip", resourceCulture);
            }
        }

        public static string lblRefreshMacro
        {
            get
            {
                return ResourceManager.GetString("lblRefreshMacro", resourceCulture);
            }
        }

        public static string lblRefreshSet
        {
            get
            {
                return ResourceManager.GetString("lblRefreshSet", resourceCulture);
            }
        }

        public static string lblRefreshSheet
        {
            get
            {
                return ResourceManager.GetString("lblRefreshSheet", resourceCulture);
            }
        }

        public static string lblReportBakup
        {
            get
            {
                return ResourceManager.GetString("lblReportBakup", resourceCulture);
            }
        }

        public static string lblReportCode
        {
            get
            {
                return ResourceManager.GetString("lblReportCode", resourceCulture);
            }
        }

        public static string lblReportList
        {
            get
            {
                return ResourceManager.GetString("lblReportList", resourceCulture);
            }
        }

        public static string lblReportName
        {
            get
            {
                return ResourceManager.GetString("lblReportName", resourceCulture);
            }
        }

        public static string lblRestore
        {
            get
            {
                return ResourceManager.GetString("lblRestore", resourceCulture);
            }
        }

        public static string lblRight
        {
            get
            {
                return ResourceManager.GetString("lblRight", resourceCulture);
            }
        }

        public static string lblRootFolderRefresh
        {
            get
            {
                return ResourceManager.GetString("lblRootFolderRefresh", resourceCulture);
            }
        }

        public static string lblRow
        {
            get
            {
                return ResourceManager.GetString("lblRow", resourceCulture);
            }
        }

        public static string lblRun
        {
            get
            {
                return ResourceManager.GetString("lblRun", resourceCulture);
            }
        }

        public static string lblRunSequentially
        {
            get
            {
                return ResourceManager.GetString("lblRunSequentially", resourceCulture);
            }
        }

        public static string lblSaveAs
        {
            get
            {
                return ResourceManager.GetString("lblSaveAs", resourceCulture);
            }
        }

        public static string lblSaveFileFilter
        {
            get
            {
                return ResourceManager.GetString("lblSaveFileFilter", resourceCulture);
            }
        }

        public static string lblSaveTemplate
        {
            get
            {
                return ResourceManager.GetString("lblSaveTemplate", resourceCulture);
            }
        }

        public static string lblScheduleAdd
        {
            get
            {
                return ResourceManager.GetString("lblScheduleAdd", resourceCulture);
            }
        }

        public static string lblScheduleExecute
        {
            get
            {
                return ResourceManager.GetString("lblScheduleExecute", resourceCulture);
            }
        }

        public static string lblSelectPivotField
        {
            get
            {
                return ResourceManager.GetString("lblSelectPivotField", resourceCulture);
            }
        }

        public static string lblSelectSheet
        {
            get
            {
                return ResourceManager.GetString("lblSelectSheet", resourceCulture);
            }
        }

        public static string lblServerConfiguration
        {
            get
            {
                return ResourceManager.GetString("lblServerConfiguration", resourceCulture);
            }
        }

        public static string lblServerName
        {
            get
            {
                return ResourceManager.GetString("lblServerName", resourceCulture);
            }
        }

        public static string lblServerURL
        {
            get
            {
                return ResourceManager.GetString("lblServerURL", resourceCulture);
            }
        }

        public static string lblServerURL2
        {
            get
            {
                return ResourceManager.GetString("lblServerURL2", resourceCulture);
            }
        }

        public static string lblSetOutput
        {
            get
            {
                return ResourceManager.GetString("lblSetOutput", resourceCulture);
            }
        }

        public static string lblSettings
        {
            get
            {
                return ResourceManager.GetString("lblSettings", resourceCulture);
            }
        }

        public static string lblSetWritePosition
        {
            get
            {
                return ResourceManager.GetString("lblSetWritePosition", resourceCulture);
            }
        }

        public static string lblSetWriteType
        {
            get
            {
                return ResourceManager.GetString("lblSetWriteType", resourceCulture);
            }
        }

        public static string lblSheetMoveCopy
        {
            get
            {
                return ResourceManager.GetString("lblSheetMoveCopy", resourceCulture);
            }
        }

        public static string lblSheetName
        {
            get
            {
                return ResourceManager.GetString("lblSheetName", resourceCulture);
            }
        }

        public static string lblSheetProperty
        {
            get
            {
                return ResourceManager.GetString("lblSheetProperty", resourceCulture);
            }
        }

        public static string lblSheetTab
        {
            get
            {
                return ResourceManager.GetString("lblSheetTab", resourceCulture);
            }
        }

        public static string lblSortCreateDateAsc
        {
            get
            {
                return ResourceManager.GetString("lblSortCreateDateAsc", resourceCulture);
            }
        }

        public static string lblSortCreateDateDesc
        {
            get
            {
                return ResourceManager.GetString("lblSortCreateDateDesc", resourceCulture);
            }
        }

        public static string lblSortModifiyDateAsc
        {
            get
            {
                return ResourceManager.GetString("lblSortModifiyDateAsc", resourceCulture);
            }
        }

        public static string lblSortModifiyDateDesc
        {
            get
            {
                return ResourceManager.GetString("lblSortModifiyDateDesc", resourceCulture);
            }
        }

        public static string lblSortReportAsc
        {
            get
            {
                return ResourceManager.GetString("lblSortReportAsc", resourceCulture);
            }
        }

        public static string lblSortReportDesc
        {
            get
            {
                return ResourceManager.GetString("lblSortReportDesc", resourceCulture);
            }
        }

        public static string lblSortReportsby
        {
            get
            {
                return ResourceManager.GetString("lblSortReportsby", resourceCulture);
            }
        }

        public static string lblStartScreen
        {
            get
            {
                return ResourceManager.GetString("lblStartScreen", resourceCulture);
            }
        }

        public static string lblStartScreenCancel
        {
            get
            {
                return ResourceManager.GetString("lblStartScreenCancel", resourceCulture);
            }
        }

        public static string lblStartScreenRemove
        {
            get
            {
                return ResourceManager.GetString("lblStartScreenRemove", resourceCulture);
            }
        }

        public static string lblStartScreenSetting
        {
            get
            {
                return ResourceManager.GetString("lblStartScreenSetting", resourceCulture);
            }
        }

        public static string lblStatDownload
        {
            get
            {
                return ResourceManager.GetString("lblStatDownload", resourceCulture);
            }
        }

        public static string lblStatOpen
        {
            get
            {
                return ResourceManager.GetString("lblStatOpen", resourceCulture);
            }
        }

        public static string lblStatSave
        {
            get
            {
                return ResourceManager.GetString("lblStatSave", resourceCulture);
            }
        }

        public static string lblStatUnzip
        {
            get
            {
                return ResourceManager.GetString("lblStatUnzip", resourceCulture);
            }
        }

        public static string lblStatUpnload
        {
            get
            {
                return ResourceManager.GetString("lblStatUpnload", resourceCulture);
            }
        }

        public static string lblStatusBar
        {
            get
            {
                return ResourceManager.GetString("lblStatusBar", resourceCulture);
            }
        }

        public static string lblStatZip
        {
            get
            {
                return ResourceManager.GetString("lblStatZip", resourceCulture);
            }
        }

        public static string lblSupport
        {
            get
            {
                return ResourceManager.GetString("lblSupport", resourceCulture);
            }
        }

        public static string lblTable
        {
            get
            {
                return ResourceManager.GetString("lblTable", resourceCulture);
            }
        }

        public static string lblTableName
        {
            get
            {
                return ResourceManager.GetString("lblTableName", resourceCulture);
            }
        }

        public static string lblTableSearch
        {
            get
            {
                return ResourceManager.GetString("lblTableSearch", resourceCulture);
            }
        }

        public static string lblToBook
        {
            get
            {
                return ResourceManager.GetString("lblToBook", resourceCulture);
            }
        }

        public static string lblTool
        {
            get
            {
                return ResourceManager.GetString("lblTool", resourceCulture);
            }
        }

        public static string lblUninstall
        {
            get
            {
                return ResourceManager.GetString("lblUninstall", resourceCulture);
            }
        }

        public static string lblUnknown
        {
            get
            {
                return ResourceManager.GetString("lblUnknown", resourceCulture);
            }
        }

        public static string lblUploadDataset
        {
            get
            {
                return ResourceManager.GetString("lblUploadDataset", resourceCulture);
            }
        }

        public static string lblUseIBIG
        {
            get
            {
                return ResourceManager.GetString("lblUseIBIG", resourceCulture);
            }
        }

        public static string lblUser
        {
            get
            {
                return ResourceManager.GetString("lblUser", resourceCulture);
            }
        }

        public static string lblUseReportCache
        {
            get
            {
                return ResourceManager.GetString("lblUseReportCache", resourceCulture);
            }
        }

        public static string lblValue
        {
            get
            {
                return ResourceManager.GetString("lblValue", resourceCulture);
            }
        }

        public static string lblVersion
        {
            get
            {
                return ResourceManager.GetString("lblVersion", resourceCulture);
            }
        }

        public static string lblWait
        {
            get
            {
                return ResourceManager.GetString("lblWait", resourceCulture);
            }
        }

        public static string lblWorkBookCount
        {
            get
            {
                return ResourceManager.GetString("lblWorkBookCount", resourceCulture);
            }
        }

        public static string lblWriteDataInfo
        {
            get
            {
                return ResourceManager.GetString("lblWriteDataInfo", resourceCulture);
            }
        }

        public static string lblWritePosition
        {
            get
            {
                return ResourceManager.GetString("lblWritePosition", resourceCulture);
            }
        }

        public static string lblWriteProperty
        {
            get
            {
                return ResourceManager.GetString("lblWriteProperty", resourceCulture);
            }
        }

        public static string lblWriteType
        {
            get
            {
                return ResourceManager.GetString("lblWriteType", resourceCulture);
            }
        }

        public static string LicenseExpired
        {
            get
            {
                return ResourceManager.GetString("LicenseExpired", resourceCulture);
            }
        }

        public static string LicenseIllegal
        {
            get
            {
                return ResourceManager.GetString("LicenseIllegal", resourceCulture);
            }
        }

        public static string LicenseInvalid
        {
            get
            {
                return ResourceManager.GetString("LicenseInvalid", resourceCulture);
            }
        }

        public static string LicenseNone
        {
            get
            {
                return ResourceManager.GetString("LicenseNone", resourceCulture);
            }
        }

        public static string LicenseOverCount
        {
            get
            {
                return ResourceManager.GetString("LicenseOverCount", resourceCulture);
            }
        }

        public static string LicenseRemainDays
        {
            get
            {
                return ResourceManager.GetString("LicenseRemainDays", resourceCulture);
            }
        }

        public static string LOADING_TITLE
        {
            get
            {
                return ResourceManager.GetString("LOADING_TITLE", resourceCulture);
            }
        }

        public static string Menu_Button
        {
            get
            {
                return ResourceManager.GetString("Menu_Button", resourceCulture);
            }
        }

        public static string Menu_Calendar
        {
            get
            {
                return ResourceManager.GetString("Menu_Calendar", resourceCulture);
            }
        }

        public static string Menu_CheckBox
        {
            get
            {
                return ResourceManager.GetString("Menu_CheckBox", resourceCulture);
            }
        }

        public static string Menu_CheckBoxList
        {
            get
            {
                return ResourceManager.GetString("Menu_CheckBoxList", resourceCulture);
            }
        }

        public static string Menu_ComboBox
        {
            get
            {
                return ResourceManager.GetString("Menu_ComboBox", resourceCulture);
            }
        }

        public static string Menu_DatePicker
        {
            get
            {
                return ResourceManager.GetString("Menu_DatePicker", resourceCulture);
            }
        }

        public static string Menu_DatePickerBetween
        {
            get
            {
                return ResourceManager.GetString("Menu_DatePickerBetween", resourceCulture);
            }
        }

        public static string Menu_Delete
        {
            get
            {
                return ResourceManager.GetString("Menu_Delete", resourceCulture);
            }
        }

        public static string Menu_DesignMode
        {
            get
            {
                return ResourceManager.GetString("Menu_DesignMode", resourceCulture);
            }
        }

        public static string Menu_DisplayFormulaBar
        {
            get
            {
                return ResourceManager.GetString("Menu_DisplayFormulaBar", resourceCulture);
            }
        }

        public static string Menu_DisplayHeader
        {
            get
            {
                return ResourceManager.GetString("Menu_DisplayHeader", resourceCulture);
            }
        }

        public static string Menu_DisplayStatusBar2
        {
            get
            {
                return ResourceManager.GetString("Menu_DisplayStatusBar2", resourceCulture);
            }
        }

        public static string Menu_DisplayWorkBookTabs
        {
            get
            {
                return ResourceManager.GetString("Menu_DisplayWorkBookTabs", resourceCulture);
            }
        }

        public static string Menu_Exit
        {
            get
            {
                return ResourceManager.GetString("Menu_Exit", resourceCulture);
            }
        }

        public static string Menu_Image
        {
            get
            {
                return ResourceManager.GetString("Menu_Image", resourceCulture);
            }
        }

        public static string Menu_InputBox
        {
            get
            {
                return ResourceManager.GetString("Menu_InputBox", resourceCulture);
            }
        }

        public static string Menu_Label
        {
            get
            {
                return ResourceManager.GetString("Menu_Label", resourceCulture);
            }
        }

        public static string Menu_MaskTextBox
        {
            get
            {
                return ResourceManager.GetString("Menu_MaskTextBox", resourceCulture);
            }
        }

        public static string Menu_MDatePicker
        {
            get
            {
                return ResourceManager.GetString("Menu_MDatePicker", resourceCulture);
            }
        }

        public static string Menu_MDatePickerBetween
        {
            get
            {
                return ResourceManager.GetString("Menu_MDatePickerBetween", resourceCulture);
            }
        }

        public static string Menu_MultiCombo
        {
            get
            {
                return ResourceManager.GetString("Menu_MultiCombo", resourceCulture);
            }
        }

        public static string Menu_New
        {
            get
            {
                return ResourceManager.GetString("Menu_New", resourceCulture);
            }
        }

        public static string Menu_NumberBox
        {
            get
            {
                return ResourceManager.GetString("Menu_NumberBox", resourceCulture);
            }
        }

        public static string Menu_PickList
        {
            get
            {
                return ResourceManager.GetString("Menu_PickList", resourceCulture);
            }
        }

        public static string Menu_PopupSearch
        {
            get
            {
                return ResourceManager.GetString("Menu_PopupSearch", resourceCulture);
            }
        }

        public static string Menu_RadioButton
        {
            get
            {
                return ResourceManager.GetString("Menu_RadioButton", resourceCulture);
            }
        }

        public static string Menu_RadioButtonList
        {
            get
            {
                return ResourceManager.GetString("Menu_RadioButtonList", resourceCulture);
            }
        }

        public static string Menu_Redo
        {
            get
            {
                return ResourceManager.GetString("Menu_Redo", resourceCulture);
            }
        }

        public static string Menu_SelectBox
        {
            get
            {
                return ResourceManager.GetString("Menu_SelectBox", resourceCulture);
            }
        }

        public static string Menu_TextArea
        {
            get
            {
                return ResourceManager.GetString("Menu_TextArea", resourceCulture);
            }
        }

        public static string Menu_TextBox
        {
            get
            {
                return ResourceManager.GetString("Menu_TextBox", resourceCulture);
            }
        }

        public static string Menu_TreeCombo
        {
            get
            {
                return ResourceManager.GetString("Menu_TreeCombo", resourceCulture);
            }
        }

        public static string Menu_Undo
        {
            get
            {
                return ResourceManager.GetString("Menu_Undo", resourceCulture);
            }
        }

        public static string Menu_ViewEdit
        {
            get
            {
                return ResourceManager.GetString("Menu_ViewEdit", resourceCulture);
            }
        }

        public static string Menu_ViewMode
        {
            get
            {
                return ResourceManager.GetString("Menu_ViewMode", resourceCulture);
            }
        }

        public static string Menu_WDatePicker
        {
            get
            {
                return ResourceManager.GetString("Menu_WDatePicker", resourceCulture);
            }
        }

        public static string Menu_WDatePickerBeetWeen
        {
            get
            {
                return ResourceManager.GetString("Menu_WDatePickerBeetWeen", resourceCulture);
            }
        }

        public static string MessageTitile
        {
            get
            {
                return ResourceManager.GetString("MessageTitile", resourceCulture);
            }
        }

        public static string MSG_All
        {
            get
            {
                return ResourceManager.GetString("MSG_All", resourceCulture);
            }
        }

        public static string MSG_Back
        {
            get
            {
                return ResourceManager.GetString("MSG_Back", resourceCulture);
            }
        }

        public static string MSG_CLIENT_INFO_01_01
        {
            get
            {
                return ResourceManager.GetString("MSG_CLIENT_INFO_01_01", resourceCulture);
            }
        }

        public static string MSG_CLIENT_INFO_01_02
        {
            get
            {
                return ResourceManager.GetString("MSG_CLIENT_INFO_01_02", resourceCulture);
            }
        }

        public static string MSG_CLIENT_INFO_01_03
        {
            get
            {
                return ResourceManager.GetString("MSG_CLIENT_INFO_01_03", resourceCulture);
            }
        }

        public static string MSG_CLIENT_INFO_02_01
        {
            get
            {
                return ResourceManager.GetString("MSG_CLIENT_INFO_02_01", resourceCulture);
            }
        }

        public static string MSG_CLIENT_INFO_02_02
        {
            get
            {
                return ResourceManager.GetString("MSG_CLIENT_INFO_02_02", resourceCulture);
            }
        }

        public static string MSG_CLIENT_INFO_02_03
        {
            get
            {
                return ResourceManager.GetString("MSG_CLIENT_INFO_02_03", resourceCulture);
            }
        }

        public static string MSG_CLIENT_INFO_02_04
        {
            get
            {
                return ResourceManager.GetString("MSG_CLIENT_INFO_02_04", resourceCulture);
            }
        }

        public static string MSG_CLIENT_INFO_02_05
        {
            get
            {
                return ResourceManager.GetString("MSG_CLIENT_INFO_02_05", resourceCulture);
            }
        }

        public static string MSG_CLIENT_INFO_02_06
        {
            get
            {
                return ResourceManager.GetString("MSG_CLIENT_INFO_02_06", resourceCulture);
            }
        }

        public static string MSG_CLIENT_INFO_03_01
        {
            get
            {
                return ResourceManager.GetString("MSG_CLIENT_INFO_03_01", resourceCulture);
            }
        }

        public static string MSG_CLIENT_INFO_03_02
        {
            get
            {
                return ResourceManager.GetString("MSG_CLIENT_INFO_03_02", resourceCulture);
            }
        }

        public static string MSG_CLIENT_INFO_03_03
        {
            get
            {
                return ResourceManager.GetString("MSG_CLIENT_INFO_03_03", resourceCulture);
            }
        }

        public static string MSG_CLIENT_INFO_03_04
        {
            get
            {
                return ResourceManager.GetString("MSG_CLIENT_INFO_03_04", resourceCulture);
            }
        }

        public static string MSG_CLIENT_INFO_03_05
        {
            get
            {
                return ResourceManager.GetString("MSG_CLIENT_INFO_03_05", resourceCulture);
            }
        }

        public static string MSG_CLIENT_INFO_03_06
        {
            get
            {
                return ResourceManager.GetString("MSG_CLIENT_INFO_03_06", resourceCulture);
            }
        }

        public static string MSG_CLIENT_INFO_04_01
        {
            get
            {
                return ResourceManager.GetString("MSG_CLIENT_INFO_04_01", resourceCulture);
            }
        }

        public static string MSG_CLIENT_INFO_04_02
        {
            get
            {
                return ResourceManager.GetString("MSG_CLIENT_INFO_04_02", resourceCulture);
            }
        }

        public static string MSG_CLIENT_INFO_04_03
        {
            get
            {
                return ResourceManager.GetString("MSG_CLIENT_INFO_04_03", resourceCulture);
            }
        }

        public static string MSG_CLIENT_INFO_04_04
        {
            get
            {
                return ResourceManager.GetString("MSG_CLIENT_INFO_04_04", resourceCulture);
            }
        }

        public static string MSG_CLIENT_INFO_04_05
        {
            get
            {
                return ResourceManager.GetString("MSG_CLIENT_INFO_04_05", resourceCulture);
            }
        }

        public static string MSG_CLIENT_INFO_04_06
        {
            get
            {
                return ResourceManager.GetString("MSG_CLIENT_INFO_04_06", resourceCulture);
            }
        }

        public static string MSG_CLIENT_INFO_04_07
        {
            get
            {
                return ResourceManager.GetString("MSG_CLIENT_INFO_04_07", resourceCulture);
            }
        }

        public static string MSG_CLIENT_INFO_04_08
        {
            get
            {
                return ResourceManager.GetString("MSG_CLIENT_INFO_04_08", resourceCulture);
            }
        }

        public static string MSG_CLIENT_INFO_04_09
        {
            get
            {
                return ResourceManager.GetString("MSG_CLIENT_INFO_04_09", resourceCulture);
            }
        }

        public static string MSG_CLIENT_INFO_04_10
        {
            get
            {
                return ResourceManager.GetString("MSG_CLIENT_INFO_04_10", resourceCulture);
            }
        }

        public static string MSG_CLIENT_INFO_04_11
        {
            get
            {
                return ResourceManager.GetString("MSG_CLIENT_INFO_04_11", resourceCulture);
            }
        }

        public static string MSG_CLIENT_INFO_04_12
        {
            get
            {
                return ResourceManager.GetString("MSG_CLIENT_INFO_04_12", resourceCulture);
            }
        }

        public static string MSG_CLIENT_INFO_04_13
        {
            get
            {
                return ResourceManager.GetString("MSG_CLIENT_INFO_04_13", resourceCulture);
            }
        }

        public static string MSG_CLIENT_INFO_05_01
        {
            get
            {
                return ResourceManager.GetString("MSG_CLIENT_INFO_05_01", resourceCulture);
            }
        }

        public static string MSG_CLIENT_INFO_05_02
        {
            get
            {
                return ResourceManager.GetString("MSG_CLIENT_INFO_05_02", resourceCulture);
            }
        }

        public static string MSG_CLIENT_INFO_06_01
        {
            get
            {
                return ResourceManager.GetString("MSG_CLIENT_INFO_06_01", resourceCulture);
            }
        }

        public static string MSG_CLIENT_INFO_06_02
        {
            get
            {
                return ResourceManager.GetString("MSG_CLIENT_INFO_06_02", resourceCulture);
            }
        }

        public static string MSG_CLIENT_OP_01_01
        {
            get
            {
                return ResourceManager.GetString("MSG_CLIENT_OP_01_01", resourceCulture);
            }
        }

        public static string MSG_CLIENT_OP_01_02
        {
            get
            {
                return ResourceManager.GetString("MSG_CLIENT_OP_01_02", resourceCulture);
            }
        }

        public static string MSG_CLIENT_OP_01_03
        {
            get
            {
                return ResourceManager.GetString("MSG_CLIENT_OP_01_03", resourceCulture);
            }
        }

        public static string MSG_CLIENT_OP_01_04
        {
            get
            {
                return ResourceManager.GetString("MSG_CLIENT_OP_01_04", resourceCulture);
            }
        }

        public static string MSG_CLIENT_OP_01_05
        {
            get
            {
                return ResourceManager.GetString("MSG_CLIENT_OP_01_05", resourceCulture);
            }
        }

        public static string MSG_CLIENT_OP_01_06
        {
            get
            {
                return ResourceManager.GetString("MSG_CLIENT_OP_01_06", resourceCulture);
            }
        }

        public static string MSG_CLIENT_OP_01_07
        {
            get
            {
                return ResourceManager.GetString("MSG_CLIENT_OP_01_07", resourceCulture);
            }
        }

        public static string MSG_CLIENT_OP_01_08
        {
            get
            {
                return ResourceManager.GetString("MSG_CLIENT_OP_01_08", resourceCulture);
            }
        }

        public static string MSG_CLIENT_OP_01_09
        {
            get
            {
                return ResourceManager.GetString("MSG_CLIENT_OP_01_09", resourceCulture);
            }
        }

        public static string MSG_CLIENT_OP_01_10
        {
            get
            {
                return ResourceManager.GetString("MSG_CLIENT_OP_01_10", resourceCulture);
            }
        }

        public static string MSG_CLIENT_OP_01_11
        {
            get
            {
                return ResourceManager.GetString("MSG_CLIENT_OP_01_11", resourceCulture);
            }
        }

        public static string MSG_CLIENT_OP_01_12
        {
            get
            {
                return ResourceManager.GetString("MSG_CLIENT_OP_01_12", resourceCulture);
            }
        }

        public static string MSG_CLIENT_OP_01_13
        {
            get
            {
                return ResourceManager.GetString("MSG_CLIENT_OP_01_13", resourceCulture);
            }
        }

        public static string MSG_CLIENT_OP_01_14
        {
            get
            {
                return ResourceManager.GetString("MSG_CLIENT_OP_01_14", resourceCulture);
            }
        }

        public static string MSG_CLIENT_OP_01_15
        {
            get
            {
                return ResourceManager.GetString("MSG_CLIENT_OP_01_15", resourceCulture);
            }
        }

        public static string MSG_CLIENT_OP_02_01
        {
            get
            {
                return ResourceManager.GetString("MSG_CLIENT_OP_02_01", resourceCulture);
            }
        }

        public static string MSG_CLIENT_OP_02_02
        {
            get
            {
                return ResourceManager.GetString("MSG_CLIENT_OP_02_02", resourceCulture);
            }
        }

        public static string MSG_CLIENT_OP_02_03
        {
            get
            {
                return ResourceManager.GetString("MSG_CLIENT_OP_02_03", resourceCulture);
            }
        }

        public static string MSG_CLIENT_OP_02_04
        {
            get
            {
                return ResourceManager.GetString("MSG_CLIENT_OP_02_04", resourceCulture);
            }
        }

        public static string MSG_CLIENT_OP_02_05
        {
            get
            {
                return ResourceManager.GetString("MSG_CLIENT_OP_02_05", resourceCulture);
            }
        }

        public static string MSG_CLIENT_OP_02_06
        {
            get
            {
                return ResourceManager.GetString("MSG_CLIENT_OP_02_06", resourceCulture);
            }
        }

        public static string MSG_CLIENT_OP_03_01
        {
            get
            {
                return ResourceManager.GetString("MSG_CLIENT_OP_03_01", resourceCulture);
            }
        }

        public static string MSG_CLIENT_OP_04_01
        {
            get
            {
                return ResourceManager.GetString("MSG_CLIENT_OP_04_01", resourceCulture);
            }
        }

        public static string MSG_CLIENT_OP_04_02
        {
            get
            {
                return ResourceManager.GetString("MSG_CLIENT_OP_04_02", resourceCulture);
            }
        }

        public static string MSG_CLIENT_OP_04_03
        {
            get
            {
                return ResourceManager.GetString("MSG_CLIENT_OP_04_03", resourceCulture);
            }
        }

        public static string MSG_CLIENT_OP_04_04
        {
            get
            {
                return ResourceManager.GetString("MSG_CLIENT_OP_04_04", resourceCulture);
            }
        }

        public static string MSG_CLIENT_OP_04_05
        {
            get
            {
                return ResourceManager.GetString("MSG_CLIENT_OP_04_05", resourceCulture);
            }
        }

        public static string MSG_CLIENT_OP_05_01
        {
            get
            {
                return ResourceManager.GetString("MSG_CLIENT_OP_05_01", resourceCulture);
            }
        }

        public static string MSG_CLIENT_OP_05_02
        {
            get
            {
                return ResourceManager.GetString("MSG_CLIENT_OP_05_02", resourceCulture);
            }
        }

        public static string MSG_CLIENT_OP_05_03
        {
            get
            {
                return ResourceManager.GetString("MSG_CLIENT_OP_05_03", resourceCulture);
            }
        }

        public static string MSG_CLIENT_OP_05_04
        {
            get
            {
                return ResourceManager.GetString("MSG_CLIENT_OP_05_04", resourceCulture);
            }
        }

        public static string MSG_COMMON_100
        {
            get
            {
                return ResourceManager.GetString("MSG_COMMON_100", resourceCulture);
            }
        }

        public static string MSG_COMMON_99
        {
            get
            {
                return ResourceManager.GetString("MSG_COMMON_99", resourceCulture);
            }
        }

        public static string MSG_COMMON_MEMU_014_01
        {
            get
            {
                return ResourceManager.GetString("MSG_COMMON_MEMU_014_01", resourceCulture);
            }
        }

        public static string MSG_COMMON_MEMU_014_02
        {
            get
            {
                return ResourceManager.GetString("MSG_COMMON_MEMU_014_02", resourceCulture);
            }
        }

        public static string MSG_ControlValidate
        {
            get
            {
                return ResourceManager.GetString("MSG_ControlValidate", resourceCulture);
            }
        }

        public static string MSG_DataSourceDialog
        {
            get
            {
                return ResourceManager.GetString("MSG_DataSourceDialog", resourceCulture);
            }
        }

        public static string MSG_DELETE_CONFIRM_ITEM
        {
            get
            {
                return ResourceManager.GetString("MSG_DELETE_CONFIRM_ITEM", resourceCulture);
            }
        }

        public static string MSG_DeleteAll
        {
            get
            {
                return ResourceManager.GetString("MSG_DeleteAll", resourceCulture);
            }
        }

        public static string MSG_END_01_01
        {
            get
            {
                return ResourceManager.GetString("MSG_END_01_01", resourceCulture);
            }
        }

        public static string MSG_EXCEL_DETAIL_01
        {
            get
            {
                return ResourceManager.GetString("MSG_EXCEL_DETAIL_01", resourceCulture);
            }
        }

        public static string MSG_EXCEL_DETAIL_02
        {
            get
            {
                return ResourceManager.GetString("MSG_EXCEL_DETAIL_02", resourceCulture);
            }
        }

        public static string MSG_EXCEL_DETAIL_03
        {
            get
            {
                return ResourceManager.GetString("MSG_EXCEL_DETAIL_03", resourceCulture);
            }
        }

        public static string MSG_EXCEL_DETAIL_04
        {
            get
            {
                return ResourceManager.GetString("MSG_EXCEL_DETAIL_04", resourceCulture);
            }
        }

        public static string MSG_EXCEL_DETAIL_05
        {
            get
            {
                return ResourceManager.GetString("MSG_EXCEL_DETAIL_05", resourceCulture);
            }
        }

        public static string MSG_EXCEL_DETAIL_05_1
        {
            get
            {
                return ResourceManager.GetString("MSG_EXCEL_DETAIL_05_1", resourceCulture);
            }
        }

        public static string MSG_EXCEL_DETAIL_06
        {
            get
            {
                return ResourceManager.GetString("MSG_EXCEL_DETAIL_06", resourceCulture);
            }
        }

        public static string MSG_EXCEL_DETAIL_07
        {
            get
            {
                return ResourceManager.GetString("MSG_EXCEL_DETAIL_07", resourceCulture);
            }
        }

        public static string MSG_EXCEL_DETAIL_08
        {
            get
            {
                return ResourceManager.GetString("MSG_EXCEL_DETAIL_08", resourceCulture);
            }
        }

        public static string MSG_EXCEL_DETAIL_09
        {
            get
            {
                return ResourceManager.GetString("MSG_EXCEL_DETAIL_09", resourceCulture);
            }
        }

        public static string MSG_EXCEL_DETAIL_10
        {
            get
            {
                return ResourceManager.GetString("MSG_EXCEL_DETAIL_10", resourceCulture);
            }
        }

        public static string MSG_EXCEL_DETAIL_11
        {
            get
            {
                return ResourceManager.GetString("MSG_EXCEL_DETAIL_11", resourceCulture);
            }
        }

        public static string MSG_EXCEL_DETAIL_11_01
        {
            get
            {
                return ResourceManager.GetString("MSG_EXCEL_DETAIL_11_01", resourceCulture);
            }
        }

        public static string MSG_EXCEL_DETAIL_11_02
        {
            get
            {
                return ResourceManager.GetString("MSG_EXCEL_DETAIL_11_02", resourceCulture);
            }
        }

        public static string MSG_FILE_OPEN_FAIL
        {
            get
            {
                return ResourceManager.GetString("MSG_FILE_OPEN_FAIL", resourceCulture);
            }
        }

        public static string MSG_FILE_OVERWRITE_CONFIRM
        {
            get
            {
                return ResourceManager.GetString("MSG_FILE_OVERWRITE_CONFIRM", resourceCulture);
            }
        }

        public static string MSG_FILE_SAVE_FAIL
        {
            get
            {
                return ResourceManager.GetString("MSG_FILE_SAVE_FAIL", resourceCulture);
            }
        }

        public static string MSG_ImageDialog
        {
            get
            {
                return ResourceManager.GetString("MSG_ImageDialog", resourceCulture);
            }
        }

        public static string MSG_Input_Period_Invalid
        {
            get
            {
                return ResourceManager.GetString("MSG_Input_Period_Invalid", resourceCulture);
            }
        }

        public static string MSG_Invaild_Date_Format
        {
            get
            {
                return ResourceManager.GetString("MSG_Invaild_Date_Format", resourceCulture);
            }
        }

        public static string MSG_ListAll
        {
            get
            {
                return ResourceManager.GetString("MSG_ListAll", resourceCulture);
            }
        }

        public static string MSG_ListCount
        {
            get
            {
                return ResourceManager.GetString("MSG_ListCount", resourceCulture);
            }
        }

        public static string MSG_MATRIX_01_01
        {
            get
            {
                return ResourceManager.GetString("MSG_MATRIX_01_01", resourceCulture);
            }
        }

        public static string MSG_MATRIX_01_02
        {
            get
            {
                return ResourceManager.GetString("MSG_MATRIX_01_02", resourceCulture);
            }
        }

        public static string MSG_MATRIX_02_01
        {
            get
            {
                return ResourceManager.GetString("MSG_MATRIX_02_01", resourceCulture);
            }
        }

        public static string MSG_MATRIX_02_02
        {
            get
            {
                return ResourceManager.GetString("MSG_MATRIX_02_02", resourceCulture);
            }
        }

        public static string MSG_MATRIX_02_03
        {
            get
            {
                return ResourceManager.GetString("MSG_MATRIX_02_03", resourceCulture);
            }
        }

        public static string MSG_MATRIX_02_04
        {
            get
            {
                return ResourceManager.GetString("MSG_MATRIX_02_04", resourceCulture);
            }
        }

        public static string MSG_MATRIX_02_05
        {
            get
            {
                return ResourceManager.GetString("MSG_MATRIX_02_05", resourceCulture);
            }
        }

        public static string MSG_MATRIX_02_06
        {
            get
            {
                return ResourceManager.GetString("MSG_MATRIX_02_06", resourceCulture);
            }
        }

        public static string MSG_MATRIX_02_07
        {
            get
            {
                return ResourceManager.GetString("MSG_MATRIX_02_07", resourceCulture);
            }
        }

        public static string MSG_MATRIX_02_08
        {
            get
            {
                return ResourceManager.GetString("MSG_MATRIX_02_08", resourceCulture);
            }
        }

        public static string MSG_MATRIX_03_01
        {
            get
            {
                return ResourceManager.GetString("MSG_MATRIX_03_01", resourceCulture);
            }
        }

        public static string MSG_MATRIX_03_02
        {
            get
            {
                return ResourceManager.GetString("MSG_MATRIX_03_02", resourceCulture);
            }
        }

        public static string MSG_MATRIX_03_03
        {
            get
            {
                return ResourceManager.GetString("MSG_MATRIX_03_03", resourceCulture);
            }
        }

        public static string MSG_MATRIX_03_04
        {
            get
            {
                return ResourceManager.GetString("MSG_MATRIX_03_04", resourceCulture);
            }
        }

        public static string MSG_MATRIX_03_05
        {
            get
            {
                return ResourceManager.GetString("MSG_MATRIX_03_05", resourceCulture);
            }
        }

        public static string MSG_MATRIX_03_06
        {
            get
            {
                return ResourceManager.GetString("MSG_MATRIX_03_06", resourceCulture);
            }
        }

        public static string MSG_MATRIX_04_01
        {
            get
            {
                return ResourceManager.GetString("MSG_MATRIX_04_01", resourceCulture);
            }
        }

        public static string MSG_MATRIX_04_02
        {
            get
            {
                return ResourceManager.GetString("MSG_MATRIX_04_02", resourceCulture);
            }
        }

        public static string MSG_MATRIX_04_03
        {
            get
            {
                return ResourceManager.GetString("MSG_MATRIX_04_03", resourceCulture);
            }
        }

        public static string MSG_MATRIX_05_01
        {
            get
            {
                return ResourceManager.GetString("MSG_MATRIX_05_01", resourceCulture);
            }
        }

        public static string MSG_MATRIX_05_02
        {
            get
            {
                return ResourceManager.GetString("MSG_MATRIX_05_02", resourceCulture);
            }
        }

        public static string MSG_MATRIX_05_03
        {
            get
            {
                return ResourceManager.GetString("MSG_MATRIX_05_03", resourceCulture);
            }
        }

        public static string MSG_MATRIX_05_04
        {
            get
            {
                return ResourceManager.GetString("MSG_MATRIX_05_04", resourceCulture);
            }
        }

        public static string MSG_MATRIX_05_05
        {
            get
            {
                return ResourceManager.GetString("MSG_MATRIX_05_05", resourceCulture);
            }
        }

        public static string MSG_MATRIX_05_06
        {
            get
            {
                return ResourceManager.GetString("MSG_MATRIX_05_06", resourceCulture);
            }
        }

        public static string MSG_MATRIX_05_07
        {
            get
            {
                return ResourceManager.GetString("MSG_MATRIX_05_07", resourceCulture);
            }
        }

        public static string MSG_MATRIX_05_08
        {
            get
            {
                return ResourceManager.GetString("MSG_MATRIX_05_08", resourceCulture);
            }
        }

        public static string MSG_MATRIX_05_09
        {
            get
            {
                return ResourceManager.GetString("MSG_MATRIX_05_09", resourceCulture);
            }
        }

        public static string MSG_MATRIX_05_10
        {
            get
            {
                return ResourceManager.GetString("MSG_MATRIX_05_10", resourceCulture);
            }
        }

        public static string MSG_MATRIX_06_01
        {
            get
            {
                return ResourceManager.GetString("MSG_MATRIX_06_01", resourceCulture);
            }
        }

        public static string MSG_NO
        {
            get
            {
                return ResourceManager.GetString("MSG_NO", resourceCulture);
            }
        }

        public static string MSG_NO_AUTHORITY
        {
            get
            {
                return ResourceManager.GetString("MSG_NO_AUTHORITY", resourceCulture);
            }
        }

        public static string MSG_No_Queries_Refresh
        {
            get
            {
                return ResourceManager.GetString("MSG_No_Queries_Refresh", resourceCulture);
            }
        }

        public static string MSG_Printed_In_Excel
        {
            get
            {
                return ResourceManager.GetString("MSG_Printed_In_Excel", resourceCulture);
            }
        }

        public static string MSG_RECOVER_CLINET_INFO_08_01
        {
            get
            {
                return ResourceManager.GetString("MSG_RECOVER_CLINET_INFO_08_01", resourceCulture);
            }
        }

        public static string MSG_RECOVER_CLINET_INFO_08_02
        {
            get
            {
                return ResourceManager.GetString("MSG_RECOVER_CLINET_INFO_08_02", resourceCulture);
            }
        }

        public static string MSG_REFERROR
        {
            get
            {
                return ResourceManager.GetString("MSG_REFERROR", resourceCulture);
            }
        }

        public static string MSG_REMOVE_01
        {
            get
            {
                return ResourceManager.GetString("MSG_REMOVE_01", resourceCulture);
            }
        }

        public static string MSG_ReportQuery
        {
            get
            {
                return ResourceManager.GetString("MSG_ReportQuery", resourceCulture);
            }
        }

        public static string MSG_Search_Time_Display
        {
            get
            {
                return ResourceManager.GetString("MSG_Search_Time_Display", resourceCulture);
            }
        }

        public static string MSG_SelectedList
        {
            get
            {
                return ResourceManager.GetString("MSG_SelectedList", resourceCulture);
            }
        }

        public static string MSG_SENDBACK
        {
            get
            {
                return ResourceManager.GetString("MSG_SENDBACK", resourceCulture);
            }
        }

        public static string MSG_Server
        {
            get
            {
                return ResourceManager.GetString("MSG_Server", resourceCulture);
            }
        }

        public static string MSG_ServerErro
        {
            get
            {
                return ResourceManager.GetString("MSG_ServerErro", resourceCulture);
            }
        }

        public static string MSG_ServerQuery
        {
            get
            {
                return ResourceManager.GetString("MSG_ServerQuery", resourceCulture);
            }
        }

        public static string MSG_SheetNameCheck
        {
            get
            {
                return ResourceManager.GetString("MSG_SheetNameCheck", resourceCulture);
            }
        }

        public static string MSG_SheetNameLengthCheck
        {
            get
            {
                return ResourceManager.GetString("MSG_SheetNameLengthCheck", resourceCulture);
            }
        }

        public static string MSG_SheetNameValidate
        {
            get
            {
                return ResourceManager.GetString("MSG_SheetNameValidate", resourceCulture);
            }
        }

        public static string MSG_Sort
        {
            get
            {
                return ResourceManager.GetString("MSG_Sort", resourceCulture);
            }
        }

        public static string MSG_SQL_CODE_NOT_FOUND
        {
            get
            {
                return ResourceManager.GetString("MSG_SQL_CODE_NOT_FOUND", resourceCulture);
            }
        }

        public static string MSG_START_01
        {
            get
            {
                return ResourceManager.GetString("MSG_START_01", resourceCulture);
            }
        }

        public static string MSG_START_02_01
        {
            get
            {
                return ResourceManager.GetString("MSG_START_02_01", resourceCulture);
            }
        }

        public static string MSG_TextFile
        {
            get
            {
                return ResourceManager.GetString("MSG_TextFile", resourceCulture);
            }
        }

        public static string MSG_TITLE_DELETE
        {
            get
            {
                return ResourceManager.GetString("MSG_TITLE_DELETE", resourceCulture);
            }
        }

        public static string MSG_UpLoad
        {
            get
            {
                return ResourceManager.GetString("MSG_UpLoad", resourceCulture);
            }
        }

        public static string MSG_UseConditon
        {
            get
            {
                return ResourceManager.GetString("MSG_UseConditon", resourceCulture);
            }
        }

        public static string MSG_VIEWER_01_01
        {
            get
            {
                return ResourceManager.GetString("MSG_VIEWER_01_01", resourceCulture);
            }
        }

        public static string MSG_VIEWER_01_02
        {
            get
            {
                return ResourceManager.GetString("MSG_VIEWER_01_02", resourceCulture);
            }
        }

        public static string MSG_VIEWER_01_03
        {
            get
            {
                return ResourceManager.GetString("MSG_VIEWER_01_03", resourceCulture);
            }
        }

        public static string MSG_VIEWER_01_04
        {
            get
            {
                return ResourceManager.GetString("MSG_VIEWER_01_04", resourceCulture);
            }
        }

        public static string MSG_VIEWER_01_05
        {
            get
            {
                return ResourceManager.GetString("MSG_VIEWER_01_05", resourceCulture);
            }
        }

        public static string MSG_Yes
        {
            get
            {
                return ResourceManager.GetString("MSG_Yes", resourceCulture);
            }
        }

        public static string msgAddDataset
        {
            get
            {
                return ResourceManager.GetString("msgAddDataset", resourceCulture);
            }
        }

        public static string msgAlreadyRegistered
        {
            get
            {
                return ResourceManager.GetString("msgAlreadyRegistered", resourceCulture);
            }
        }

        public static string msgAuthoritySettings
        {
            get
            {
                return ResourceManager.GetString("msgAuthoritySettings", resourceCulture);
            }
        }

        public static string msgBookmarkTooltipAdd
        {
            get
            {
                return ResourceManager.GetString("msgBookmarkTooltipAdd", resourceCulture);
            }
        }

        public static string msgBookmarkTooltipRemove
        {
            get
            {
                return ResourceManager.GetString("msgBookmarkTooltipRemove", resourceCulture);
            }
        }

        public static string msgCalculating
        {
            get
            {
                return ResourceManager.GetString("msgCalculating", resourceCulture);
            }
        }

        public static string msgCallFuntion
        {
            get
            {
                return ResourceManager.GetString("msgCallFuntion", resourceCulture);
            }
        }

        public static string msgCancel
        {
            get
            {
                return ResourceManager.GetString("msgCancel", resourceCulture);
            }
        }

        public static string msgClearDataWarn
        {
            get
            {
                return ResourceManager.GetString("msgClearDataWarn", resourceCulture);
            }
        }

        public static string msgClose
        {
            get
            {
                return ResourceManager.GetString("msgClose", resourceCulture);
            }
        }

        public static string msgComplete
        {
            get
            {
                return ResourceManager.GetString("msgComplete", resourceCulture);
            }
        }

        public static string msgConfirmPasswordCheck
        {
            get
            {
                return ResourceManager.GetString("msgConfirmPasswordCheck", resourceCulture);
            }
        }

        public static string msgConfirmPasswordEmptyCheck
        {
            get
            {
                return ResourceManager.GetString("msgConfirmPasswordEmptyCheck", resourceCulture);
            }
        }

        public static string msgConfirmUsedAppQuit
        {
            get
            {
                return ResourceManager.GetString("msgConfirmUsedAppQuit", resourceCulture);
            }
        }

        public static string msgCreateCRUDSheet
        {
            get
            {
                return ResourceManager.GetString("msgCreateCRUDSheet", resourceCulture);
            }
        }

        public static string msgCreateTableForm
        {
            get
            {
                return ResourceManager.GetString("msgCreateTableForm", resourceCulture);
            }
        }

        public static string msgCreateTableInfo
        {
            get
            {
                return ResourceManager.GetString("msgCreateTableInfo", resourceCulture);
            }
        }

        public static string msgCurrentPasswordEmptyCheck
        {
            get
            {
                return ResourceManager.GetString("msgCurrentPasswordEmptyCheck", resourceCulture);
            }
        }

        public static string msgDataIntersectWarn
        {
            get
            {
                return ResourceManager.GetString("msgDataIntersectWarn", resourceCulture);
            }
        }

        public static string msgDataRefresh
        {
            get
            {
                return ResourceManager.GetString("msgDataRefresh", resourceCulture);
            }
        }

        public static string msgDataRefreshSheet
        {
            get
            {
                return ResourceManager.GetString("msgDataRefreshSheet", resourceCulture);
            }
        }

        public static string msgDataSetLimit
        {
            get
            {
                return ResourceManager.GetString("msgDataSetLimit", resourceCulture);
            }
        }

        public static string msgDatasetNameAlready
        {
            get
            {
                return ResourceManager.GetString("msgDatasetNameAlready", resourceCulture);
            }
        }

        public static string msgDatasetNameEditMode
        {
            get
            {
                return ResourceManager.GetString("msgDatasetNameEditMode", resourceCulture);
            }
        }

        public static string msgDatasetNameRuleWarning
        {
            get
            {
                return ResourceManager.GetString("msgDatasetNameRuleWarning", resourceCulture);
            }
        }

        public static string msgDBSelectedWarning
        {
            get
            {
                return ResourceManager.GetString("msgDBSelectedWarning", resourceCulture);
            }
        }

        public static string msgDefineNameRegisterComplete
        {
            get
            {
                return ResourceManager.GetString("msgDefineNameRegisterComplete", resourceCulture);
            }
        }

        public static string msgDefineNameRegisterQuestion
        {
            get
            {
                return ResourceManager.GetString("msgDefineNameRegisterQuestion", resourceCulture);
            }
        }

        public static string msgDeleteCacheItem
        {
            get
            {
                return ResourceManager.GetString("msgDeleteCacheItem", resourceCulture);
            }
        }

        public static string msgDeleteReportCache
        {
            get
            {
                return ResourceManager.GetString("msgDeleteReportCache", resourceCulture);
            }
        }

        public static string msgDisconnectDataset
        {
            get
            {
                return ResourceManager.GetString("msgDisconnectDataset", resourceCulture);
            }
        }

        public static string msgDownloadCancel
        {
            get
            {
                return ResourceManager.GetString("msgDownloadCancel", resourceCulture);
            }
        }

        public static string msgDownloadComplete
        {
            get
            {
                return ResourceManager.GetString("msgDownloadComplete", resourceCulture);
            }
        }

        public static string msgDPIWarning
        {
            get
            {
                return ResourceManager.GetString("msgDPIWarning", resourceCulture);
            }
        }

        public static string msgDrillToDetail
        {
            get
            {
                return ResourceManager.GetString("msgDrillToDetail", resourceCulture);
            }
        }

        public static string msgEmptyBook
        {
            get
            {
                return ResourceManager.GetString("msgEmptyBook", resourceCulture);
            }
        }

        public static string msgEmptyServerURL
        {
            get
            {
                return ResourceManager.GetString("msgEmptyServerURL", resourceCulture);
            }
        }

        public static string msgError
        {
            get
            {
                return ResourceManager.GetString("msgError", resourceCulture);
            }
        }

        public static string msgErrorPrimaryKey
        {
            get
            {
                return ResourceManager.GetString("msgErrorPrimaryKey", resourceCulture);
            }
        }

        public static string msgExcelEditing
        {
            get
            {
                return ResourceManager.GetString("msgExcelEditing", resourceCulture);
            }
        }

        public static string msgExcelOpening
        {
            get
            {
                return ResourceManager.GetString("msgExcelOpening", resourceCulture);
            }
        }

        public static string msgExcelPrint
        {
            get
            {
                return ResourceManager.GetString("msgExcelPrint", resourceCulture);
            }
        }

        public static string msgExecute
        {
            get
            {
                return ResourceManager.GetString("msgExecute", resourceCulture);
            }
        }

        public static string msgExistDataset
        {
            get
            {
                return ResourceManager.GetString("msgExistDataset", resourceCulture);
            }
        }

        public static string msgExistName
        {
            get
            {
                return ResourceManager.GetString("msgExistName", resourceCulture);
            }
        }

        public static string msgExportComplete
        {
            get
            {
                return ResourceManager.GetString("msgExportComplete", resourceCulture);
            }
        }

        public static string msgExportComplete2
        {
            get
            {
                return ResourceManager.GetString("msgExportComplete2", resourceCulture);
            }
        }

        public static string msgExportFail
        {
            get
            {
                return ResourceManager.GetString("msgExportFail", resourceCulture);
            }
        }

        public static string msgFileDownload
        {
            get
            {
                return ResourceManager.GetString("msgFileDownload", resourceCulture);
            }
        }

        public static string msgFileInstall
        {
            get
            {
                return ResourceManager.GetString("msgFileInstall", resourceCulture);
            }
        }

        public static string msgFileLoading
        {
            get
            {
                return ResourceManager.GetString("msgFileLoading", resourceCulture);
            }
        }

        public static string msgFileNameOpened
        {
            get
            {
                return ResourceManager.GetString("msgFileNameOpened", resourceCulture);
            }
        }

        public static string msgFileSizeCalculating
        {
            get
            {
                return ResourceManager.GetString("msgFileSizeCalculating", resourceCulture);
            }
        }

        public static string msgHyperLink
        {
            get
            {
                return ResourceManager.GetString("msgHyperLink", resourceCulture);
            }
        }

        public static string msgIDCheck
        {
            get
            {
                return ResourceManager.GetString("msgIDCheck", resourceCulture);
            }
        }

        public static string msgIDCheckResult
        {
            get
            {
                return ResourceManager.GetString("msgIDCheckResult", resourceCulture);
            }
        }

        public static string msgInitialize
        {
            get
            {
                return ResourceManager.GetString("msgInitialize", resourceCulture);
            }
        }

        public static string msgInitMessage
        {
            get
            {
                return ResourceManager.GetString("msgInitMessage", resourceCulture);
            }
        }

        public static string msgInlistLimitError
        {
            get
            {
                return ResourceManager.GetString("msgInlistLimitError", resourceCulture);
            }
        }

        public static string msgInvalidMacroname
        {
            get
            {
                return ResourceManager.GetString("msgInvalidMacroname", resourceCulture);
            }
        }

        public static string msgKeepFormatOutput
        {
            get
            {
                return ResourceManager.GetString("msgKeepFormatOutput", resourceCulture);
            }
        }

        public static string msgKeyWordLimit
        {
            get
            {
                return ResourceManager.GetString("msgKeyWordLimit", resourceCulture);
            }
        }

        public static string msgLoginNoPassword
        {
            get
            {
                return ResourceManager.GetString("msgLoginNoPassword", resourceCulture);
            }
        }

        public static string msgLoginNoUser
        {
            get
            {
                return ResourceManager.GetString("msgLoginNoUser", resourceCulture);
            }
        }

        public static string msgLookupQuery
        {
            get
            {
                return ResourceManager.GetString("msgLookupQuery", resourceCulture);
            }
        }

        public static string msgMatrixDesignerSaveAsFileDialogExcelFileFilter
        {
            get
            {
                return ResourceManager.GetString("msgMatrixDesignerSaveAsFileDialogExcelFileFilter", resourceCulture);
            }
        }

        public static string msgMatrixRestart
        {
            get
            {
                return ResourceManager.GetString("msgMatrixRestart", resourceCulture);
            }
        }

        public static string msgMatrixRestart2
        {
            get
            {
                return ResourceManager.GetString("msgMatrixRestart2", resourceCulture);
            }
        }

        public static string msgMaximumColumnCountWarning
        {
            get
            {
                return ResourceManager.GetString("msgMaximumColumnCountWarning", resourceCulture);
            }
        }

        public static string msgMaxLimitInfo
        {
            get
            {
                return ResourceManager.GetString("msgMaxLimitInfo", resourceCulture);
            }
        }

        public static string msgNameDefineAddQuestionMessage
        {
            get
            {
                return ResourceManager.GetString("msgNameDefineAddQuestionMessage", resourceCulture);
            }
        }

        public static string msgNewPasswordCheck
        {
            get
            {
                return ResourceManager.GetString("msgNewPasswordCheck", resourceCulture);
            }
        }

        public static string msgNewPasswordEmptyCheck
        {
            get
            {
                return ResourceManager.GetString("msgNewPasswordEmptyCheck", resourceCulture);
            }
        }

        public static string msgNewTabQuestion
        {
            get
            {
                return ResourceManager.GetString("msgNewTabQuestion", resourceCulture);
            }
        }

        public static string msgNoCacheSave
        {
            get
            {
                return ResourceManager.GetString("msgNoCacheSave", resourceCulture);
            }
        }

        public static string msgNoDataset
        {
            get
            {
                return ResourceManager.GetString("msgNoDataset", resourceCulture);
            }
        }

        public static string msgNoPermission
        {
            get
            {
                return ResourceManager.GetString("msgNoPermission", resourceCulture);
            }
        }

        public static string msgNotfoundDataset
        {
            get
            {
                return ResourceManager.GetString("msgNotfoundDataset", resourceCulture);
            }
        }

        public static string msgNotfoundMetaLayoutDataset
        {
            get
            {
                return ResourceManager.GetString("msgNotfoundMetaLayoutDataset", resourceCulture);
            }
        }

        public static string msgOpenOrSave
        {
            get
            {
                return ResourceManager.GetString("msgOpenOrSave", resourceCulture);
            }
        }

        public static string msgOpenWarring
        {
            get
            {
                return ResourceManager.GetString("msgOpenWarring", resourceCulture);
            }
        }

        public static string msgOptionSettingcompleted
        {
            get
            {
                return ResourceManager.GetString("msgOptionSettingcompleted", resourceCulture);
            }
        }

        public static string msgOverlapLoginQuit
        {
            get
            {
                return ResourceManager.GetString("msgOverlapLoginQuit", resourceCulture);
            }
        }

        public static string msgOverlapServerName
        {
            get
            {
                return ResourceManager.GetString("msgOverlapServerName", resourceCulture);
            }
        }

        public static string msgOverwrite
        {
            get
            {
                return ResourceManager.GetString("msgOverwrite", resourceCulture);
            }
        }

        public static string msgPasswordCheck
        {
            get
            {
                return ResourceManager.GetString("msgPasswordCheck", resourceCulture);
            }
        }

        public static string msgPasswordCheckResult
        {
            get
            {
                return ResourceManager.GetString("msgPasswordCheckResult", resourceCulture);
            }
        }

        public static string msgPopupCountLimit
        {
            get
            {
                return ResourceManager.GetString("msgPopupCountLimit", resourceCulture);
            }
        }

        public static string msgPortalTabLimit
        {
            get
            {
                return ResourceManager.GetString("msgPortalTabLimit", resourceCulture);
            }
        }

        public static string msgPrepareDownload
        {
            get
            {
                return ResourceManager.GetString("msgPrepareDownload", resourceCulture);
            }
        }

        public static string msgPrintOK
        {
            get
            {
                return ResourceManager.GetString("msgPrintOK", resourceCulture);
            }
        }

        public static string msgPrintOut
        {
            get
            {
                return ResourceManager.GetString("msgPrintOut", resourceCulture);
            }
        }

        public static string msgQuerySaveQuestion
        {
            get
            {
                return ResourceManager.GetString("msgQuerySaveQuestion", resourceCulture);
            }
        }

        public static string msgQuerySelectedWarning
        {
            get
            {
                return ResourceManager.GetString("msgQuerySelectedWarning", resourceCulture);
            }
        }

        public static string msgQuitMessage
        {
            get
            {
                return ResourceManager.GetString("msgQuitMessage", resourceCulture);
            }
        }

        public static string msgQuitMessageNoSave
        {
            get
            {
                return ResourceManager.GetString("msgQuitMessageNoSave", resourceCulture);
            }
        }

        public static string msgQuitQueryEditor
        {
            get
            {
                return ResourceManager.GetString("msgQuitQueryEditor", resourceCulture);
            }
        }

        public static string msgRemoveDataset
        {
            get
            {
                return ResourceManager.GetString("msgRemoveDataset", resourceCulture);
            }
        }

        public static string msgReportCloseWarn
        {
            get
            {
                return ResourceManager.GetString("msgReportCloseWarn", resourceCulture);
            }
        }

        public static string msgReportExcuteQuestion
        {
            get
            {
                return ResourceManager.GetString("msgReportExcuteQuestion", resourceCulture);
            }
        }

        public static string msgSaveChanges
        {
            get
            {
                return ResourceManager.GetString("msgSaveChanges", resourceCulture);
            }
        }

        public static string msgSaveQuitMessage
        {
            get
            {
                return ResourceManager.GetString("msgSaveQuitMessage", resourceCulture);
            }
        }

        public static string msgSelectPreviewSheetName
        {
            get
            {
                return ResourceManager.GetString("msgSelectPreviewSheetName", resourceCulture);
            }
        }

        public static string msgSelectRowColumn
        {
            get
            {
                return ResourceManager.GetString("msgSelectRowColumn", resourceCulture);
            }
        }

        public static string msgSelectServer
        {
            get
            {
                return ResourceManager.GetString("msgSelectServer", resourceCulture);
            }
        }

        public static string msgServerConnectError
        {
            get
            {
                return ResourceManager.GetString("msgServerConnectError", resourceCulture);
            }
        }

        public static string msgSessionOut
        {
            get
            {
                return ResourceManager.GetString("msgSessionOut", resourceCulture);
            }
        }

        public static string msgSessionTimeout
        {
            get
            {
                return ResourceManager.GetString("msgSessionTimeout", resourceCulture);
            }
        }

        public static string msgShowHideCondition
        {
            get
            {
                return ResourceManager.GetString("msgShowHideCondition", resourceCulture);
            }
        }

        public static string msgSizeOver
        {
            get
            {
                return ResourceManager.GetString("msgSizeOver", resourceCulture);
            }
        }

        public static string msgSQLError
        {
            get
            {
                return ResourceManager.GetString("msgSQLError", resourceCulture);
            }
        }

        public static string msgStartScreenSettingComplete
        {
            get
            {
                return ResourceManager.GetString("msgStartScreenSettingComplete", resourceCulture);
            }
        }

        public static string msgStartSreenQuestion
        {
            get
            {
                return ResourceManager.GetString("msgStartSreenQuestion", resourceCulture);
            }
        }

        public static string msgTempfolderwarn
        {
            get
            {
                return ResourceManager.GetString("msgTempfolderwarn", resourceCulture);
            }
        }

        public static string msgUninstallConfirm
        {
            get
            {
                return ResourceManager.GetString("msgUninstallConfirm", resourceCulture);
            }
        }

        public static string msgUninstalled
        {
            get
            {
                return ResourceManager.GetString("msgUninstalled", resourceCulture);
            }
        }

        public static string msgUninstalling
        {
            get
            {
                return ResourceManager.GetString("msgUninstalling", resourceCulture);
            }
        }

        public static string msgUpdateDataset
        {
            get
            {
                return ResourceManager.GetString("msgUpdateDataset", resourceCulture);
            }
        }

        public static string msgUsedAppCheck
        {
            get
            {
                return ResourceManager.GetString("msgUsedAppCheck", resourceCulture);
            }
        }

        public static string msgUsedAppQuit
        {
            get
            {
                return ResourceManager.GetString("msgUsedAppQuit", resourceCulture);
            }
        }

        public static string msgValidateNotNull
        {
            get
            {
                return ResourceManager.GetString("msgValidateNotNull", resourceCulture);
            }
        }

        public static string msgValidateNotNull2
        {
            get
            {
                return ResourceManager.GetString("msgValidateNotNull2", resourceCulture);
            }
        }

        public static string msgVersionCheck
        {
            get
            {
                return ResourceManager.GetString("msgVersionCheck", resourceCulture);
            }
        }

        public static string msgVersionRead
        {
            get
            {
                return ResourceManager.GetString("msgVersionRead", resourceCulture);
            }
        }

        public static string msgWFActiveSheet
        {
            get
            {
                return ResourceManager.GetString("msgWFActiveSheet", resourceCulture);
            }
        }

        public static string msgWFCallMacro
        {
            get
            {
                return ResourceManager.GetString("msgWFCallMacro", resourceCulture);
            }
        }

        public static string msgWFClear
        {
            get
            {
                return ResourceManager.GetString("msgWFClear", resourceCulture);
            }
        }

        public static string msgWFCopyPaste
        {
            get
            {
                return ResourceManager.GetString("msgWFCopyPaste", resourceCulture);
            }
        }

        public static string msgWFHyperLink
        {
            get
            {
                return ResourceManager.GetString("msgWFHyperLink", resourceCulture);
            }
        }

        public static string msgWFIf
        {
            get
            {
                return ResourceManager.GetString("msgWFIf", resourceCulture);
            }
        }

        public static string msgWFMessageBox
        {
            get
            {
                return ResourceManager.GetString("msgWFMessageBox", resourceCulture);
            }
        }

        public static string msgWFRefresh
        {
            get
            {
                return ResourceManager.GetString("msgWFRefresh", resourceCulture);
            }
        }

        public static string msgWFSaveData
        {
            get
            {
                return ResourceManager.GetString("msgWFSaveData", resourceCulture);
            }
        }

        public static string msgWFSelect
        {
            get
            {
                return ResourceManager.GetString("msgWFSelect", resourceCulture);
            }
        }

        public static string msgWFShowCondition
        {
            get
            {
                return ResourceManager.GetString("msgWFShowCondition", resourceCulture);
            }
        }

        public static string msgWFShowControl
        {
            get
            {
                return ResourceManager.GetString("msgWFShowControl", resourceCulture);
            }
        }

        public static string msgWFShowRowCol
        {
            get
            {
                return ResourceManager.GetString("msgWFShowRowCol", resourceCulture);
            }
        }

        public static string msgWorkBookLimit
        {
            get
            {
                return ResourceManager.GetString("msgWorkBookLimit", resourceCulture);
            }
        }

        public static string msgWrongURL
        {
            get
            {
                return ResourceManager.GetString("msgWrongURL", resourceCulture);
            }
        }

        public static string msgXBrowserLimit
        {
            get
            {
                return ResourceManager.GetString("msgXBrowserLimit", resourceCulture);
            }
        }

        public static string NoDataset
        {
            get
            {
                return ResourceManager.GetString("NoDataset", resourceCulture);
            }
        }

        public static string NoError
        {
            get
            {
                return ResourceManager.GetString("NoError", resourceCulture);
            }
        }

        public static string NotSupportActivity
        {
            get
            {
                return ResourceManager.GetString("NotSupportActivity", resourceCulture);
            }
        }

        public static string OnRefreshDatasetChange
        {
            get
            {
                return ResourceManager.GetString("OnRefreshDatasetChange", resourceCulture);
            }
        }

        public static string OpenError
        {
            get
            {
                return ResourceManager.GetString("OpenError", resourceCulture);
            }
        }

        public static string OpenRefresh
        {
            get
            {
                return ResourceManager.GetString("OpenRefresh", resourceCulture);
            }
        }

        public static string OptionIsNotSet
        {
            get
            {
                return ResourceManager.GetString("OptionIsNotSet", resourceCulture);
            }
        }

        public static string ormore
        {
            get
            {
                return ResourceManager.GetString("ormore", resourceCulture);
            }
        }

        public static string PopupSizeSet
        {
            get
            {
                return ResourceManager.GetString("PopupSizeSet", resourceCulture);
            }
        }

        public static string qeAddQueryHistoryMessage
        {
            get
            {
                return ResourceManager.GetString("qeAddQueryHistoryMessage", resourceCulture);
            }
        }

        public static string qealreadyData
        {
            get
            {
                return ResourceManager.GetString("qealreadyData", resourceCulture);
            }
        }

        public static string qealreadyDBConnection
        {
            get
            {
                return ResourceManager.GetString("qealreadyDBConnection", resourceCulture);
            }
        }

        public static string qechkSBigOrSmall
        {
            get
            {
                return ResourceManager.GetString("qechkSBigOrSmall", resourceCulture);
            }
        }

        public static string qechkSFindOnlyWord
        {
            get
            {
                return ResourceManager.GetString("qechkSFindOnlyWord", resourceCulture);
            }
        }

        public static string qeconfirmErrorCheck
        {
            get
            {
                return ResourceManager.GetString("qeconfirmErrorCheck", resourceCulture);
            }
        }

        public static string qeconfirmTabClosing
        {
            get
            {
                return ResourceManager.GetString("qeconfirmTabClosing", resourceCulture);
            }
        }

        public static string qectxQueryMonitor
        {
            get
            {
                return ResourceManager.GetString("qectxQueryMonitor", resourceCulture);
            }
        }

        public static string qefailCaseArgumentOutOfRangeException
        {
            get
            {
                return ResourceManager.GetString("qefailCaseArgumentOutOfRangeException", resourceCulture);
            }
        }

        public static string qefailCaseFormatException
        {
            get
            {
                return ResourceManager.GetString("qefailCaseFormatException", resourceCulture);
            }
        }

        public static string qefailFileLoad
        {
            get
            {
                return ResourceManager.GetString("qefailFileLoad", resourceCulture);
            }
        }

        public static string qefailFileSave
        {
            get
            {
                return ResourceManager.GetString("qefailFileSave", resourceCulture);
            }
        }

        public static string qefailVarSetting
        {
            get
            {
                return ResourceManager.GetString("qefailVarSetting", resourceCulture);
            }
        }

        public static string qegbSTargetArea
        {
            get
            {
                return ResourceManager.GetString("qegbSTargetArea", resourceCulture);
            }
        }

        public static string qeInquiryResult
        {
            get
            {
                return ResourceManager.GetString("qeInquiryResult", resourceCulture);
            }
        }

        public static string qeisNotQuery
        {
            get
            {
                return ResourceManager.GetString("qeisNotQuery", resourceCulture);
            }
        }

        public static string qelimitMaxTabCount
        {
            get
            {
                return ResourceManager.GetString("qelimitMaxTabCount", resourceCulture);
            }
        }

        public static string qelistPlayQueryMessage
        {
            get
            {
                return ResourceManager.GetString("qelistPlayQueryMessage", resourceCulture);
            }
        }

        public static string qemEdit
        {
            get
            {
                return ResourceManager.GetString("qemEdit", resourceCulture);
            }
        }

        public static string qemFile
        {
            get
            {
                return ResourceManager.GetString("qemFile", resourceCulture);
            }
        }

        public static string qemFind
        {
            get
            {
                return ResourceManager.GetString("qemFind", resourceCulture);
            }
        }

        public static string qemiAllSelect
        {
            get
            {
                return ResourceManager.GetString("qemiAllSelect", resourceCulture);
            }
        }

        public static string qemiAttrDetailView
        {
            get
            {
                return ResourceManager.GetString("qemiAttrDetailView", resourceCulture);
            }
        }

        public static string qemiBig
        {
            get
            {
                return ResourceManager.GetString("qemiBig", resourceCulture);
            }
        }

        public static string qemiClose
        {
            get
            {
                return ResourceManager.GetString("qemiClose", resourceCulture);
            }
        }

        public static string qemiCreateInputScreen
        {
            get
            {
                return ResourceManager.GetString("qemiCreateInputScreen", resourceCulture);
            }
        }

        public static string qemiCut
        {
            get
            {
                return ResourceManager.GetString("qemiCut", resourceCulture);
            }
        }

        public static string qemiDataPrev
        {
            get
            {
                return ResourceManager.GetString("qemiDataPrev", resourceCulture);
            }
        }

        public static string qemiDatasetColumnName
        {
            get
            {
                return ResourceManager.GetString("qemiDatasetColumnName", resourceCulture);
            }
        }

        public static string qemiDataView
        {
            get
            {
                return ResourceManager.GetString("qemiDataView", resourceCulture);
            }
        }

        public static string qemiDBConnect
        {
            get
            {
                return ResourceManager.GetString("qemiDBConnect", resourceCulture);
            }
        }

        public static string qemiGenerateData
        {
            get
            {
                return ResourceManager.GetString("qemiGenerateData", resourceCulture);
            }
        }

        public static string qemiIndent
        {
            get
            {
                return ResourceManager.GetString("qemiIndent", resourceCulture);
            }
        }

        public static string qemiListplay
        {
            get
            {
                return ResourceManager.GetString("qemiListplay", resourceCulture);
            }
        }

        public static string qemiNew
        {
            get
            {
                return ResourceManager.GetString("qemiNew", resourceCulture);
            }
        }

        public static string qemiOlapPlay
        {
            get
            {
                return ResourceManager.GetString("qemiOlapPlay", resourceCulture);
            }
        }

        public static string qemiOutdent
        {
            get
            {
                return ResourceManager.GetString("qemiOutdent", resourceCulture);
            }
        }

        public static string qemiPillarsAdd
        {
            get
            {
                return ResourceManager.GetString("qemiPillarsAdd", resourceCulture);
            }
        }

        public static string qemiPillarsDel
        {
            get
            {
                return ResourceManager.GetString("qemiPillarsDel", resourceCulture);
            }
        }

        public static string qemiQueryBuilder
        {
            get
            {
                return ResourceManager.GetString("qemiQueryBuilder", resourceCulture);
            }
        }

        public static string qemiQueryExport
        {
            get
            {
                return ResourceManager.GetString("qemiQueryExport", resourceCulture);
            }
        }

        public static string qemiQueryExportFileType
        {
            get
            {
                return ResourceManager.GetString("qemiQueryExportFileType", resourceCulture);
            }
        }

        public static string qemiQueryExportTip
        {
            get
            {
                return ResourceManager.GetString("qemiQueryExportTip", resourceCulture);
            }
        }

        public static string qemiQueryHistory
        {
            get
            {
                return ResourceManager.GetString("qemiQueryHistory", resourceCulture);
            }
        }

        public static string qemiQueryHistoryTip
        {
            get
            {
                return ResourceManager.GetString("qemiQueryHistoryTip", resourceCulture);
            }
        }

        public static string qemiQueryImport
        {
            get
            {
                return ResourceManager.GetString("qemiQueryImport", resourceCulture);
            }
        }

        public static string qemiRedo
        {
            get
            {
                return ResourceManager.GetString("qemiRedo", resourceCulture);
            }
        }

        public static string qemiRowMovement
        {
            get
            {
                return ResourceManager.GetString("qemiRowMovement", resourceCulture);
            }
        }

        public static string qemiSearch
        {
            get
            {
                return ResourceManager.GetString("qemiSearch", resourceCulture);
            }
        }

        public static string qemiSmall
        {
            get
            {
                return ResourceManager.GetString("qemiSmall", resourceCulture);
            }
        }

        public static string qemiSQLFormatting
        {
            get
            {
                return ResourceManager.GetString("qemiSQLFormatting", resourceCulture);
            }
        }

        public static string qemiStopDataPrev
        {
            get
            {
                return ResourceManager.GetString("qemiStopDataPrev", resourceCulture);
            }
        }

        public static string qemiTableDefine
        {
            get
            {
                return ResourceManager.GetString("qemiTableDefine", resourceCulture);
            }
        }

        public static string qemiTableForm
        {
            get
            {
                return ResourceManager.GetString("qemiTableForm", resourceCulture);
            }
        }

        public static string qemiTreeDiagram
        {
            get
            {
                return ResourceManager.GetString("qemiTreeDiagram", resourceCulture);
            }
        }

        public static string qemiUndo
        {
            get
            {
                return ResourceManager.GetString("qemiUndo", resourceCulture);
            }
        }

        public static string qemQuery
        {
            get
            {
                return ResourceManager.GetString("qemQuery", resourceCulture);
            }
        }

        public static string qenoneErrorMessage
        {
            get
            {
                return ResourceManager.GetString("qenoneErrorMessage", resourceCulture);
            }
        }

        public static string qeNotExistedTable
        {
            get
            {
                return ResourceManager.GetString("qeNotExistedTable", resourceCulture);
            }
        }

        public static string qeNotSelectedTable
        {
            get
            {
                return ResourceManager.GetString("qeNotSelectedTable", resourceCulture);
            }
        }

        public static string qeOutputLocation
        {
            get
            {
                return ResourceManager.GetString("qeOutputLocation", resourceCulture);
            }
        }

        public static string qeOutputType
        {
            get
            {
                return ResourceManager.GetString("qeOutputType", resourceCulture);
            }
        }

        public static string qerbSSelectDocu
        {
            get
            {
                return ResourceManager.GetString("qerbSSelectDocu", resourceCulture);
            }
        }

        public static string qerbSTotalDocu
        {
            get
            {
                return ResourceManager.GetString("qerbSTotalDocu", resourceCulture);
            }
        }

        public static string qeSearchWordEmpty
        {
            get
            {
                return ResourceManager.GetString("qeSearchWordEmpty", resourceCulture);
            }
        }

        public static string qesizeOverQueryErrorMessage
        {
            get
            {
                return ResourceManager.GetString("qesizeOverQueryErrorMessage", resourceCulture);
            }
        }

        public static string qesuccessReplaceWord
        {
            get
            {
                return ResourceManager.GetString("qesuccessReplaceWord", resourceCulture);
            }
        }

        public static string qesuccessSQLImport
        {
            get
            {
                return ResourceManager.GetString("qesuccessSQLImport", resourceCulture);
            }
        }

        public static string qetabMouseOverToolTip
        {
            get
            {
                return ResourceManager.GetString("qetabMouseOverToolTip", resourceCulture);
            }
        }

        public static string qetbDataCount
        {
            get
            {
                return ResourceManager.GetString("qetbDataCount", resourceCulture);
            }
        }

        public static string qetbDataCountTip
        {
            get
            {
                return ResourceManager.GetString("qetbDataCountTip", resourceCulture);
            }
        }

        public static string qetbSPSearchWord
        {
            get
            {
                return ResourceManager.GetString("qetbSPSearchWord", resourceCulture);
            }
        }

        public static string qetiQHMTotalView
        {
            get
            {
                return ResourceManager.GetString("qetiQHMTotalView", resourceCulture);
            }
        }

        public static string qetxtADVColumn1
        {
            get
            {
                return ResourceManager.GetString("qetxtADVColumn1", resourceCulture);
            }
        }

        public static string qetxtADVColumn2
        {
            get
            {
                return ResourceManager.GetString("qetxtADVColumn2", resourceCulture);
            }
        }

        public static string qetxtADVColumn3
        {
            get
            {
                return ResourceManager.GetString("qetxtADVColumn3", resourceCulture);
            }
        }

        public static string qetxtADVColumn4
        {
            get
            {
                return ResourceManager.GetString("qetxtADVColumn4", resourceCulture);
            }
        }

        public static string qetxtADVColumn5
        {
            get
            {
                return ResourceManager.GetString("qetxtADVColumn5", resourceCulture);
            }
        }

        public static string qetxtADVColumn6
        {
            get
            {
                return ResourceManager.GetString("qetxtADVColumn6", resourceCulture);
            }
        }

        public static string qetxtDataOnly
        {
            get
            {
                return ResourceManager.GetString("qetxtDataOnly", resourceCulture);
            }
        }

        public static string qetxtList
        {
            get
            {
                return ResourceManager.GetString("qetxtList", resourceCulture);
            }
        }

        public static string qetxtNone
        {
            get
            {
                return ResourceManager.GetString("qetxtNone", resourceCulture);
            }
        }

        public static string qetxtQHMColumn1
        {
            get
            {
                return ResourceManager.GetString("qetxtQHMColumn1", resourceCulture);
            }
        }

        public static string qetxtQHMColumn2
        {
            get
            {
                return ResourceManager.GetString("qetxtQHMColumn2", resourceCulture);
            }
        }

        public static string qetxtQHMColumn3
        {
            get
            {
                return ResourceManager.GetString("qetxtQHMColumn3", resourceCulture);
            }
        }

        public static string qetxtQHMColumn4
        {
            get
            {
                return ResourceManager.GetString("qetxtQHMColumn4", resourceCulture);
            }
        }

        public static string qetxtQHMTip
        {
            get
            {
                return ResourceManager.GetString("qetxtQHMTip", resourceCulture);
            }
        }

        public static string qetxtRMCaption
        {
            get
            {
                return ResourceManager.GetString("qetxtRMCaption", resourceCulture);
            }
        }

        public static string qetxtSFindContent
        {
            get
            {
                return ResourceManager.GetString("qetxtSFindContent", resourceCulture);
            }
        }

        public static string qetxtSPColumn1
        {
            get
            {
                return ResourceManager.GetString("qetxtSPColumn1", resourceCulture);
            }
        }

        public static string qetxtSPLoading
        {
            get
            {
                return ResourceManager.GetString("qetxtSPLoading", resourceCulture);
            }
        }

        public static string qetxtSReplaceContent
        {
            get
            {
                return ResourceManager.GetString("qetxtSReplaceContent", resourceCulture);
            }
        }

        public static string qetxtSTitle
        {
            get
            {
                return ResourceManager.GetString("qetxtSTitle", resourceCulture);
            }
        }

        public static string qetxtVSInitValue
        {
            get
            {
                return ResourceManager.GetString("qetxtVSInitValue", resourceCulture);
            }
        }

        public static string qetxtVSList
        {
            get
            {
                return ResourceManager.GetString("qetxtVSList", resourceCulture);
            }
        }

        public static string qetxtVSSetting
        {
            get
            {
                return ResourceManager.GetString("qetxtVSSetting", resourceCulture);
            }
        }

        public static string qetxtVSType
        {
            get
            {
                return ResourceManager.GetString("qetxtVSType", resourceCulture);
            }
        }

        public static string qewindowClosing
        {
            get
            {
                return ResourceManager.GetString("qewindowClosing", resourceCulture);
            }
        }

        public static string qewindowTitle
        {
            get
            {
                return ResourceManager.GetString("qewindowTitle", resourceCulture);
            }
        }

        public static string QueryEditor
        {
            get
            {
                return ResourceManager.GetString("QueryEditor", resourceCulture);
            }
        }

        public static string ReportListMenu
        {
            get
            {
                return ResourceManager.GetString("ReportListMenu", resourceCulture);
            }
        }

        public static string ReportTitleOption
        {
            get
            {
                return ResourceManager.GetString("ReportTitleOption", resourceCulture);
            }
        }

        public static string SaveComplete
        {
            get
            {
                return ResourceManager.GetString("SaveComplete", resourceCulture);
            }
        }

        public static string SaveError
        {
            get
            {
                return ResourceManager.GetString("SaveError", resourceCulture);
            }
        }

        public static string SaveError0Byte
        {
            get
            {
                return ResourceManager.GetString("SaveError0Byte", resourceCulture);
            }
        }

        public static string SaveErrorDataSet0
        {
            get
            {
                return ResourceManager.GetString("SaveErrorDataSet0", resourceCulture);
            }
        }

        public static string SelectDataSet
        {
            get
            {
                return ResourceManager.GetString("SelectDataSet", resourceCulture);
            }
        }

        public static string SelectPivotFieldName
        {
            get
            {
                return ResourceManager.GetString("SelectPivotFieldName", resourceCulture);
            }
        }

        public static string SeqConditionElse
        {
            get
            {
                return ResourceManager.GetString("SeqConditionElse", resourceCulture);
            }
        }

        public static string SeqConditionTrue
        {
            get
            {
                return ResourceManager.GetString("SeqConditionTrue", resourceCulture);
            }
        }

        public static string SizePopup
        {
            get
            {
                return ResourceManager.GetString("SizePopup", resourceCulture);
            }
        }

        public static string StatAfterMacro
        {
            get
            {
                return ResourceManager.GetString("StatAfterMacro", resourceCulture);
            }
        }

        public static string StatBeforeMacro
        {
            get
            {
                return ResourceManager.GetString("StatBeforeMacro", resourceCulture);
            }
        }

        public static string StatDataRecieving
        {
            get
            {
                return ResourceManager.GetString("StatDataRecieving", resourceCulture);
            }
        }

        public static string StatDatasetError
        {
            get
            {
                return ResourceManager.GetString("StatDatasetError", resourceCulture);
            }
        }

        public static string StatExecuteData
        {
            get
            {
                return ResourceManager.GetString("StatExecuteData", resourceCulture);
            }
        }

        public static string StatRefreshData
        {
            get
            {
                return ResourceManager.GetString("StatRefreshData", resourceCulture);
            }
        }

        public static string StatWriteData
        {
            get
            {
                return ResourceManager.GetString("StatWriteData", resourceCulture);
            }
        }

        public static string TITLE_BROWSER_01
        {
            get
            {
                return ResourceManager.GetString("TITLE_BROWSER_01", resourceCulture);
            }
        }

        public static string TITLE_BROWSER_02
        {
            get
            {
                return ResourceManager.GetString("TITLE_BROWSER_02", resourceCulture);
            }
        }

        public static string TITLE_CLINET_INFO_01
        {
            get
            {
                return ResourceManager.GetString("TITLE_CLINET_INFO_01", resourceCulture);
            }
        }

        public static string TITLE_CLINET_INFO_01_01
        {
            get
            {
                return ResourceManager.GetString("TITLE_CLINET_INFO_01_01", resourceCulture);
            }
        }

        public static string TITLE_CLINET_INFO_02
        {
            get
            {
                return ResourceManager.GetString("TITLE_CLINET_INFO_02", resourceCulture);
            }
        }

        public static string TITLE_CLINET_INFO_03
        {
            get
            {
                return ResourceManager.GetString("TITLE_CLINET_INFO_03", resourceCulture);
            }
        }

        public static string TITLE_CLINET_INFO_04
        {
            get
            {
                return ResourceManager.GetString("TITLE_CLINET_INFO_04", resourceCulture);
            }
        }

        public static string TITLE_CLINET_INFO_05
        {
            get
            {
                return ResourceManager.GetString("TITLE_CLINET_INFO_05", resourceCulture);
            }
        }

        public static string TITLE_CLINET_INFO_06
        {
            get
            {
                return ResourceManager.GetString("TITLE_CLINET_INFO_06", resourceCulture);
            }
        }

        public static string TITLE_CLINET_INFO_07
        {
            get
            {
                return ResourceManager.GetString("TITLE_CLINET_INFO_07", resourceCulture);
            }
        }

        public static string TITLE_CLINET_INFO_08
        {
            get
            {
                return ResourceManager.GetString("TITLE_CLINET_INFO_08", resourceCulture);
            }
        }

        public static string TITLE_CLINET_OP_01
        {
            get
            {
                return ResourceManager.GetString("TITLE_CLINET_OP_01", resourceCulture);
            }
        }

        public static string TITLE_CLINET_OP_02
        {
            get
            {
                return ResourceManager.GetString("TITLE_CLINET_OP_02", resourceCulture);
            }
        }

        public static string TITLE_CLINET_OP_03
        {
            get
            {
                return ResourceManager.GetString("TITLE_CLINET_OP_03", resourceCulture);
            }
        }

        public static string TITLE_CLINET_OP_04
        {
            get
            {
                return ResourceManager.GetString("TITLE_CLINET_OP_04", resourceCulture);
            }
        }

        public static string TITLE_END_01
        {
            get
            {
                return ResourceManager.GetString("TITLE_END_01", resourceCulture);
            }
        }

        public static string TITLE_END_01_01
        {
            get
            {
                return ResourceManager.GetString("TITLE_END_01_01", resourceCulture);
            }
        }

        public static string TITLE_MATRIX_01
        {
            get
            {
                return ResourceManager.GetString("TITLE_MATRIX_01", resourceCulture);
            }
        }

        public static string TITLE_MATRIX_02
        {
            get
            {
                return ResourceManager.GetString("TITLE_MATRIX_02", resourceCulture);
            }
        }

        public static string TITLE_MATRIX_03
        {
            get
            {
                return ResourceManager.GetString("TITLE_MATRIX_03", resourceCulture);
            }
        }

        public static string TITLE_MATRIX_04
        {
            get
            {
                return ResourceManager.GetString("TITLE_MATRIX_04", resourceCulture);
            }
        }

        public static string TITLE_MATRIX_05
        {
            get
            {
                return ResourceManager.GetString("TITLE_MATRIX_05", resourceCulture);
            }
        }

        public static string TITLE_MATRIX_05_1
        {
            get
            {
                return ResourceManager.GetString("TITLE_MATRIX_05_1", resourceCulture);
            }
        }

        public static string TITLE_MATRIX_06
        {
            get
            {
                return ResourceManager.GetString("TITLE_MATRIX_06", resourceCulture);
            }
        }

        public static string TITLE_MATRIX_07
        {
            get
            {
                return ResourceManager.GetString("TITLE_MATRIX_07", resourceCulture);
            }
        }

        public static string TITLE_MATRIX_08
        {
            get
            {
                return ResourceManager.GetString("TITLE_MATRIX_08", resourceCulture);
            }
        }

        public static string TITLE_START_02
        {
            get
            {
                return ResourceManager.GetString("TITLE_START_02", resourceCulture);
            }
        }

        public static string TitleInputDatasetName
        {
            get
            {
                return ResourceManager.GetString("TitleInputDatasetName", resourceCulture);
            }
        }

        public static string TitleTemplateNew
        {
            get
            {
                return ResourceManager.GetString("TitleTemplateNew", resourceCulture);
            }
        }

        public static string UseProgress
        {
            get
            {
                return ResourceManager.GetString("UseProgress", resourceCulture);
            }
        }

        public static string UseSaveAs
        {
            get
            {
                return ResourceManager.GetString("UseSaveAs", resourceCulture);
            }
        }

        public static string UseSplitter
        {
            get
            {
                return ResourceManager.GetString("UseSplitter", resourceCulture);
            }
        }

        public static string ValidDataSet
        {
            get
            {
                return ResourceManager.GetString("ValidDataSet", resourceCulture);
            }
        }

        public static string ValidXLSaveData
        {
            get
            {
                return ResourceManager.GetString("ValidXLSaveData", resourceCulture);
            }
        }

        public static string VariableName
        {
            get
            {
                return ResourceManager.GetString("VariableName", resourceCulture);
            }
        }

        public static string VariableValue
        {
            get
            {
                return ResourceManager.GetString("VariableValue", resourceCulture);
            }
        }

        public static string ViewMenubtn
        {
            get
            {
                return ResourceManager.GetString("ViewMenubtn", resourceCulture);
            }
        }

        public static string WarnExistFileOpen
        {
            get
            {
                return ResourceManager.GetString("WarnExistFileOpen", resourceCulture);
            }
        }
    }
}
