/*
 * Hosts several InputSchemaExplorer views in one control. Each view is wrapped in an
 * InputSchemaExplorerItem, keyed by id in schmaExplorerCollection and docked to fill the control.
 * Switching between views only changes visibility: AppendNewExplorer hides the existing views and
 * shows the new one, SetCurrentExplorerById shows the matching id and hides the rest, and
 * SetDisableAllExplorer hides all of them. Each item's Activate flag is the shared state that
 * CurrentExplorer rescans on every read, so it follows the latest switch. When the container is
 * disposed, each explorer still in the collection is disposed with it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using IxriRia.Meta.Base;

namespace IxriRia.Meta.UserControl
{
    /// <summary>
    /// 输入端模型视图容器
    /// </summary>
    public class InputSchemaExplorerContainer : BaseUserControl
    {
        #region 变量

        //视图集合
        BaseItemCollection schmaExplorerCollection;
        //当前焦点视图
        InputSchemaExplorer currentExplorer;
        #endregion

        #region Attributes

        /// <summary>
        /// Get current matrix schema explorer by focus.
        /// </summary>
        public InputSchemaExplorer CurrentExplorer
        {
            get
            {
                fnFindCurrentExplorer();
                return currentExplorer;
            }
        }
        #endregion

        #region 构造函数、控件初始化

        public InputSchemaExplorerContainer()
        {
            schmaExplorerCollection = new BaseItemCollection();
            initControls();
        }

        /// <param name="bg"></param>
        public InputSchemaExplorerContainer(BaseGlobal bg)
            : base(bg)
        {
            schmaExplorerCollection = new BaseItemCollection();
            initControls();
        }

        /// <summary>
        /// Initial controls.
        /// </summary>
        private void initControls()
        {
            this.Disposed += new EventHandler(MatrixSchemaExplorerContainer_Disposed);
        }

        void MatrixSchemaExplorerContainer_Disposed(object sender, EventArgs e)
        {
            try
            {
                currentExplorer = null;
                // RemoveExplorerById takes items out of the collection, so an explorer it already
                // disposed is not disposed again here.
                for (int i = 0; i < schmaExplorerCollection.Count; i++)
                {
                    InputSchemaExplorerItem itm = (InputSchemaExplorerItem)schmaExplorerCollection[i];
                    itm.SchemaExplorer.Dispose();
                    itm = null;
                }
            }
            finally
            { }
        }
        #endregion

        #region Methods

        /// <summary>
        /// 新增视图.
        /// </summary>
        /// <param name="id">key</param>
        /// <param name="name">显示名</param>
        public void AppendNewExplorer(string id, string name)
        {
            // Hides every existing view first, so only the new one is visible and active after the
            // append. Unlike SetCurrentExplorerById, this method does not change IsActivated.
            foreach (InputSchemaExplorerItem explorer in schmaExplorerCollection)
            {
                explorer.Activate = false;
                explorer.SchemaExplorer.Visible = false;
            }

            InputSchemaExplorerItem itm = new InputSchemaExplorerItem(id, name);
            itm.SchemaExplorer = new InputSchemaExplorer(Global);
            itm.SchemaExplorer.Dock = DockStyle.Fill;
            itm.SchemaExplorer.Visible = true;
            this.Controls.Add(itm.SchemaExplorer);
            itm.Activate = true;
            schmaExplorerCollection.Add(itm);
        }

        /// <summary>
        /// 移除视图.
        /// </summary>
        /// <param name="id">key</param>
        public void RemoveExplorerById(string id)
        {
            // Returns early when the indexer gives null for the id.
            InputSchemaExplorerItem itm = (InputSchemaExplorerItem)schmaExplorerCollection[id];
            if (itm == null) return;
            // The explorer is taken out of Controls before it is disposed, and the item then
            // leaves the collection, so the Disposed handler never reaches this explorer again.
            this.Controls.Remove(itm.SchemaExplorer);
            itm.SchemaExplorer.Dispose();
            itm.SchemaExplorer = null;
            schmaExplorerCollection.RemoveKey(id);
            itm = null;
        }

        /// <summary>
        /// 设置活动视图.
        /// </summary>
        /// <param name="id">key</param>
        public void SetCurrentExplorerById(string id)
        {
            // Ids are compared with ==, so matching is exact and case-sensitive. An unknown id
            // hides every view and leaves CurrentExplorer null.
            foreach (InputSchemaExplorerItem explorer in schmaExplorerCollection)
            {
                if (explorer.Id == id)
                {
                    explorer.Activate = true;
                    explorer.SchemaExplorer.Visible = true;
                    explorer.SchemaExplorer.IsActivated = true;
                }
                else
                {
                    explorer.Activate = false;
                    explorer.SchemaExplorer.Visible = false;
                    explorer.SchemaExplorer.IsActivated = false;
                }
            }
        }

        /// <summary>
        /// Set all schema view disabled
        /// </summary>
        public void SetDisableAllExplorer()
        {
            // Afterwards CurrentExplorer returns null until a view is appended or selected again.
            foreach (InputSchemaExplorerItem explorer in schmaExplorerCollection)
            {
                explorer.Activate = false;
                explorer.SchemaExplorer.Visible = false;
                explorer.SchemaExplorer.IsActivated = false;
            }
        }

        /// <summary>
        /// Find current matrix schema explore by focus.
        /// </summary>
        private void fnFindCurrentExplorer()
        {
            currentExplorer = null;
            foreach (InputSchemaExplorerItem explorer in schmaExplorerCollection)
            {
                // There is no break, so if several items are active, the last one in collection
                // order wins. If none is active, the result stays null.
                if (explorer.Activate)
                    currentExplorer = explorer.SchemaExplorer;
            }
        }
        #endregion
    }
}
