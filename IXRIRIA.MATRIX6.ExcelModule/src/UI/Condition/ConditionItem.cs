/*
 * Builds an MCV.Viewer around the given condition viewer and copies user code and server URL from
 * the matrix property into its settings.
 */
using IXRIRIA.MATRIX6.DesignerModule.Model;
using MCV.MATRIX;

using System.Windows;




namespace IXRIRIA.MATRIX6.ExcelModule.UI.Condition
{
    /// <summary>
    /// 条件控制器对象
    /// </summary>
    public class ConditionItem
    {
        private MCV.Viewer mViewer;
        private MatrixProperty _property;

        public ConditionItem(MatrixProperty property, belveLiaConditionViewer cviewer)
        {
            _property = property;
            mViewer = new MCV.Viewer();

            mViewer.MATRIXViewer = cviewer;
            mViewer.Setting.UserCode = property.UserCode;
            // A fixed literal, not taken from the property, so every item gets the same org list.
            mViewer.Setting.OrgCode = "'DEFAULT','org1', 'org2'";
            mViewer.Setting.ServiceURL = property.ServerURL;
            // Sets a static option, so the language applies process-wide rather than just to this
            // viewer.
            MCV.Model.OptionSetting.LanguageCode = property.LanguageCode;
        }
    }
}
