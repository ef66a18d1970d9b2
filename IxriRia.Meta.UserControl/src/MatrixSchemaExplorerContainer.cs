/*
 * Hosts several MatrixSchemaExplorer controls, one per id, stacked in the same space with only the
 * active one visible. Each explorer is wrapped in a MatrixSchemaExplorerItem held in
 * schmaExplorerCollection. Adding, selecting or disabling explorers sets each item's Activate flag
 * together with its explorer's Visible flag. CurrentExplorer finds the active explorer on each
 * read by scanning those flags, and disposing the container disposes every explorer still in the
 * collection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;


using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

using IxriRia.Meta.Base;
using IxriRia.Meta.Const;
using IxriRia.Meta.Util;

using IxriRia.Meta.Biz;

namespace IxriRia.Meta.UserControl
{
    public class MatrixSchemaExplorerContainer : BaseUserControl
    {
        /// <summary>
        /// Items added and removed by id; null when built with the parameterless constructor, which
        /// the Disposed handler checks for.
        /// </summary>
        private BaseItemCollection schmaExplorerCollection;
        /// <summary>
        /// Filled by fnFindCurrentExplorer on every CurrentExplorer read; the append, remove and
        /// select methods do not update it.
        /// </summary>
        private MatrixSchemaExplorer currentExplorer;
        private SchemaExplorerType schemaType;
        private System.ComponentModel.IContainer components = null;

        #region Constructor
        /// <summary>
        /// This constructor does not create the explorer collection. The explorer methods need the
        /// BaseGlobal constructor.
        /// </summary>
        public MatrixSchemaExplorerContainer()
        {
            InitializeComponent();
            initControls();
        }
        public MatrixSchemaExplorerContainer(BaseGlobal bg)
            :base(bg)
        {
            schmaExplorerCollection = new BaseItemCollection();

            InitializeComponent();
            initControls();
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }

        #region 컨트롤 초기화
        /// <summary>
        /// Hooks Disposed so the explorers created at run time are disposed with the container.
        /// </summary>
        private void initControls()
        {
            this.Disposed += new EventHandler(MatrixSchemaExplorerContainer_Disposed);
        }
        #endregion

        /// <summary>
        /// Disposes each explorer still held in the collection; explorers removed by
        /// RemoveExplorerById were disposed there and are no longer in it.
        /// </summary>
        private void MatrixSchemaExplorerContainer_Disposed(object sender, EventArgs e)
        {
            try
            {
                this.currentExplorer = null;

                if (this.schmaExplorerCollection == null) return;

                for(int i = 0 ; i < this.schmaExplorerCollection.Count ; i++)
                {
                    MatrixSchemaExplorerItem item = (MatrixSchemaExplorerItem)this.schmaExplorerCollection[i];
                    item.SchemaExplorer.Dispose();  
                    item = null;
                }
            }
            finally
            {
                
            }
        }

        /// <summary>
        /// 선택된 Explorer
        /// </summary>
        public MatrixSchemaExplorer CurrentExplorer
        {
            // Recomputes the active explorer on each read, so it reflects the latest append,
            // remove or select call; null when no explorer is active.
            get 
            {
                this.fnFindCurrentExplorer();
                return currentExplorer; 
            }
        }

        /// <summary>
        /// 스키마 종류
        /// </summary>
        public SchemaExplorerType SchemaType
        {
            get { return schemaType; }
            set { schemaType = value; }
        }

        /// <summary>
        /// 새로운 Explorer 추가
        /// </summary>
        /// <param name="id"></param>
        /// <param name="name"></param>
        public void AppendNewExplorer(string id, string name)
        {
            //모든 Explorer 비활성화
            foreach (MatrixSchemaExplorerItem item in schmaExplorerCollection)
            {
                // Hiding every existing explorer first leaves exactly one active explorer once the
                // new one is added.
                item.Activate = false;
                item.SchemaExplorer.Visible = false;
            }

            //내가 추가할터를 만든다.
            MatrixSchemaExplorerItem newItem = new MatrixSchemaExplorerItem(id, name);
            // The new explorer shares this control's BaseGlobal and is docked to fill, so it
            // covers the same area as the hidden ones.
            newItem.SchemaExplorer = new MatrixSchemaExplorer(this.Global);
            newItem.SchemaExplorer.Dock = DockStyle.Fill;
            newItem.SchemaExplorer.Visible = true;
            
            this.Controls.Add(newItem.SchemaExplorer);

            newItem.Activate = true;
            schmaExplorerCollection.Add(newItem);
        }

        /// <summary>
        /// ID로 Explorer 삭제
        /// </summary>
        /// <param name="id"></param>
        public void RemoveExplorerById(string id)
        {
            //Explorer 가 존재하지 않으면
            if(!this.schmaExplorerCollection.ContainsKey(id)) return;

            //삭제할 Explorer 이 생성되어있는지 확인한다.
            MatrixSchemaExplorerItem item = (MatrixSchemaExplorerItem)this.schmaExplorerCollection[id];

            if (item == null) return;

            // Removed from Controls before disposal; if it was the active explorer, none is active
            // afterwards and CurrentExplorer returns null until SetCurrentExplorerById is called.
            this.Controls.Remove(item.SchemaExplorer);

            //생성되어 있다면
            item.SchemaExplorer.Dispose();
            item.SchemaExplorer = null;
            
            //삭제한다.
            schmaExplorerCollection.RemoveKey(id);
            item = null;
        }

        /// <summary>
        /// ID로 Curren Explorer 변경
        /// </summary>
        /// <param name="id"></param>
        public void SetCurrentExplorerById(string id)
        {
            // Activates the item whose Id matches and hides all others; an id that matches no item
            // leaves every explorer hidden and inactive.
            foreach (MatrixSchemaExplorerItem item in schmaExplorerCollection)
            {
                if (item.Id == id)
                {
                    item.Activate = true;
                    item.SchemaExplorer.Visible = true;
                }
                else
                {
                    item.Activate = false;
                    item.SchemaExplorer.Visible = false;
                }
            }
        }

        /// <summary>
        /// 모든 Explorer 비활성
        /// </summary>
        public void SetDisableAllExplorer()
        {
            //모든 Explorer 비활성화
            foreach (MatrixSchemaExplorerItem item in schmaExplorerCollection)
            {
                // After this, CurrentExplorer returns null until an explorer is selected or
                // appended.
                item.Activate = false;
                item.SchemaExplorer.Visible = false;
            }
        }

        /// <summary>
        /// 현재 활성화되어 있는 Explorer 찾는다.
        /// </summary>
        private void fnFindCurrentExplorer()
        {
            // Scans all items and keeps the last one flagged active; with none flagged the result
            // stays null.
            this.currentExplorer = null;
            foreach (MatrixSchemaExplorerItem item in schmaExplorerCollection)
            {
                if (item.Activate) this.currentExplorer = item.SchemaExplorer;
            }
        }
    }
}
