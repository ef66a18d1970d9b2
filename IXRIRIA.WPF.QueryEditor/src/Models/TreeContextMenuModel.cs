/*
 * Stores the label strings for a tree context menu as plain get/set properties; unlike the menu
 * models beside it, it implements only IModel and has no MenuHeaderText. Setters store values
 * without checks, and no change notification is raised here.
 */
using IXRIRIA.WPF.Common.Interfaces;

namespace IXRIRIA.WPF.QueryEditor.Models
{
    /// <summary>
    /// TreeContextMenuModel
    /// </summary>
    public class TreeContextMenuModel : IModel
    {
        /// <summary>
        /// Each field backs the property with the matching name and defaults to empty, so an unset
        /// label reads as a blank string rather than null.
        /// </summary>
        private string strAttrDetailViewText = string.Empty;
        private string strDataViewText = string.Empty;
        private string strTableDefineText = string.Empty;
        private string strCreateInputScreenText = string.Empty;
        private string strTableFormText = string.Empty;
        private string strGenerateDataText = string.Empty;
        /// <summary>
        /// This message text sits beside the menu labels in the same model rather than in a
        /// separate message class.
        /// </summary>
        private string strNotSelectedTable = string.Empty;

        public string AttrDetailViewText
        {
            get { return strAttrDetailViewText; }
            set { strAttrDetailViewText = value; }
        }

        public string DataViewText
        {
            get { return strDataViewText; }
            set { strDataViewText = value; }
        }

        public string TableDefineText
        {
            get { return strTableDefineText; }
            set { strTableDefineText = value; }
        }

        public string CreateInputScreenText
        {
            get { return strCreateInputScreenText; }
            set { strCreateInputScreenText = value; }
        }

        public string TableFormText
        {
            get { return strTableFormText; }
            set { strTableFormText = value; }
        }

        public string GenerateDataText
        {
            get { return strGenerateDataText; }
            set { strGenerateDataText = value; }
        }

        public string NotSelectedTable
        {
            get { return strNotSelectedTable; }
            set { strNotSelectedTable = value; }
        }
    }
}
