/*
 * Hosts several field explorer panels inside one control and shows only one of them at a time.
 * Each explorer is wrapped in an item that carries its id, name and an Activate flag, and these
 * items are kept in one shared collection. Every method here sets Activate and Visible together,
 * so the active item is also the one on screen. Adding an explorer makes it the active one, the
 * two Set methods switch the flags, and CurrentExplorer rescans the flags each time it is read.
 * When the container is disposed, its Disposed handler disposes each wrapped explorer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using IxriRia.Meta.Base;

namespace IxriRia.Meta.UserControl
{
    /// <summary>
    /// 元数据字段资源管理器容器，该容器内存放多个元数据字段资源管理器（同一时间只显示当前的资源管理器）
    /// </summary>
    public class MatrixMetaFieldExplorerContainer : BaseUserControl
    {
        /// 定义字段资源管理器集合
        private BaseItemCollection metaFieldExplorerCollection; 
        /// 获取或者设置当前的字段资源管理器
        private MatrixMetaFieldExplorer currentExplorer;
        /// <summary>
        /// Read-only view of the active explorer; it is worked out again on each read instead of
        /// being kept up to date by the other methods.
        /// </summary>
        public MatrixMetaFieldExplorer CurrentExplorer
        {
            get
            {
                // Refreshes the cached field from the Activate flags before it is returned, so a
                // stale value is never handed out.
                fnFindCurrentExplorer();
                return currentExplorer;
            }
        }

        private IContainer components = null;

        /// <summary>
        /// 默认构造函数
        /// </summary>
        public MatrixMetaFieldExplorerContainer()
        {
            // The collection is created before InitializeComponent and initControls, so it already
            // exists once the Disposed handler is attached.
            metaFieldExplorerCollection = new BaseItemCollection();
            InitializeComponent();
            initControls();
        }

        /// <summary>
        /// 重载的构造函数，用户传入一个全局的行为类
        /// </summary>
        /// <param name="bg">全局的行为类</param>
        public MatrixMetaFieldExplorerContainer(IxriRia.Meta.Base.BaseGlobal bg)
            : base(bg)
        {
            metaFieldExplorerCollection = new BaseItemCollection();
            InitializeComponent();
            initControls();
        }

        /// <summary>
        /// 注册释放事件
        /// </summary>
        private void initControls()
        {
            // Extra cleanup runs after the control is disposed, separate from the components
            // cleanup in the Dispose override.
            this.Disposed += new EventHandler(container_Disposed);
        }

        /// <summary>
        /// 释放时销毁所有资源管理器
        /// </summary>
        private void container_Disposed(object sender, EventArgs e)
        {
            try
            {
                // Drops the cached reference so it does not keep a disposed explorer alive.
                currentExplorer = null; //防止内存泄漏
                // Items stay in the collection after this loop; only their explorers are disposed.
                for (int i = 0; i < metaFieldExplorerCollection.Count; i++)
                {
                    MatrixMetaFieldExplorerItem item = (MatrixMetaFieldExplorerItem)metaFieldExplorerCollection[i];
                    item.MetaFieldExplorer.Dispose();
                    item = null;
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// 新加一个字段资源管理器
        /// </summary>
        /// <param name="id">资源管理器编号</param>
        /// <param name="name">资源管理器名称</param>
        public void AppendNewExplorer(string id, string name)
        {
            // Hides every existing explorer first, so the new one is the only visible and active
            // panel.
            foreach (MatrixMetaFieldExplorerItem item in metaFieldExplorerCollection)
            {
                item.Activate = false;
                item.MetaFieldExplorer.Visible = false;
            }
            MatrixMetaFieldExplorerItem newItem = new MatrixMetaFieldExplorerItem(id, name); //实例化一个元素
            // The shared Global object is passed on to each new explorer.
            newItem.MetaFieldExplorer = new MatrixMetaFieldExplorer(Global); //实例化一个元数据字段资源管理器
            newItem.MetaFieldExplorer.Dock = DockStyle.Fill; //设置资源管理器对容器的填充显示
            newItem.MetaFieldExplorer.Visible = true;
            // Fill docking together with the hidden siblings makes the visible explorer take up
            // the whole container.
            this.Controls.Add(newItem.MetaFieldExplorer); //把资源管理器添加到该容器控件
            newItem.Activate = true;
            metaFieldExplorerCollection.Add(newItem);
        }

        /// <summary>
        /// 通过编号移除一个字段资源管理器
        /// </summary>
        /// <param name="id">字段资源管理器编号</param>
        public void RemoveExplorerById(string id)
        {
            // An unknown id is ignored without an error.
            if (!metaFieldExplorerCollection.ContainsKey(id)) return;
            MatrixMetaFieldExplorerItem item = (MatrixMetaFieldExplorerItem)metaFieldExplorerCollection[id];
            if (item == null) return;
            // The explorer is removed from Controls before it is disposed, and its item is then
            // dropped from the collection, so no stale entry stays in either list.
            this.Controls.Remove(item.MetaFieldExplorer);
            item.MetaFieldExplorer.Dispose();
            item.MetaFieldExplorer = null; //防止内存泄漏
            metaFieldExplorerCollection.RemoveKey(id);
            item = null; //防止内存泄漏
        }

        /// <summary>
        /// 通过资源管理器编号，设置当前资源管理器，并且其他的资源管理器全部都不可见
        /// </summary>
        /// <param name="id">当前资源管理器编号</param>
        public void SetCurrentExplorerById(string id)
        {
            MatrixMetaFieldExplorerItem item;
            // Matches by Id; if no item has this id, every explorer ends up hidden and inactive.
            foreach (BaseItem baseItem in metaFieldExplorerCollection)
            {
                item = (MatrixMetaFieldExplorerItem)baseItem;
                if (item.Id == id)
                {
                    item.Activate = true;
                    item.MetaFieldExplorer.Visible = true;
                }
                else
                {
                    item.Activate = false;
                    item.MetaFieldExplorer.Visible = false;
                }
            }
        }

        /// <summary>
        /// 设置当前所有的资源管理器为不可用状态
        /// </summary>
        public void SetDisableAllExplorer()
        {
            // Afterwards CurrentExplorer returns null until an explorer is activated again.
            MatrixMetaFieldExplorerItem item;
            foreach (BaseItem baseItem in metaFieldExplorerCollection)
            {
                item = (MatrixMetaFieldExplorerItem)baseItem;
                item.Activate = false;
                item.MetaFieldExplorer.Visible = false;
            }
        }

        /// <summary>
        /// 找到当前的资源管理器
        /// </summary>
        private void fnFindCurrentExplorer()
        {
            // Reset first, so null is the result when no item is active.
            currentExplorer = null;
            MatrixMetaFieldExplorerItem item;
            foreach (BaseItem baseItem in metaFieldExplorerCollection)
            {
                item = (MatrixMetaFieldExplorerItem)baseItem;
                // The loop does not stop at the first match: if items A and B are both active, B,
                // which comes later in the collection, is returned.
                if (item.Activate) currentExplorer = item.MetaFieldExplorer;
            }
           
        }

        /// <summary>
        /// Disposes only the designer components container here; the explorers are disposed in
        /// container_Disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets up the designer components container and font-based auto scaling.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            this.AutoScaleMode = AutoScaleMode.Font;
        }
    }
}
