/*
 * A tab that edits one server script element in a ServerScriptEditor. ReadModel loads the
 * element's script text into the editor together with the model's server API. UpdateModel writes
 * the editor text back to the element and clears the modified flag; it runs when the editor asks
 * to save and when the model begins saving a document. The tab header shows the title, with a
 * trailing "*" while the editor holds unsaved changes, and follows renames of the element.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using iCanvasDesigner.Models;
using iCanvasDesigner.Models.API;
using iCanvasDesigner.Component.Tree;
using iCanvasDesigner.Component.Editor;
using iCANVAS.Module.Data;

namespace iCanvasDesigner.Component.Views
{
    public class ServerScriptView : TabItemControl
    {
        string mTitle;
        DesignerModel mModel;
        public ServerScriptElement mElement;

        public ServerScriptView()
            : base()
        {
            this.VisibleHideIcon = true;
            this.Editor = new ServerScriptEditor();
            this.Editor.OnDocumentModifiedChanged += new EventHandler<EventArgs>(Editor_OnDocumentModifiedChanged);
            Content = this.Editor;
            IConImage = "ServerScript.png";

            this.Editor.OnCloseEditor += new EventHandler<EventArgs>((sender, e) => { NotifyClose(); });
            this.Editor.OnSaveReport += new EventHandler<EventArgs>((sender, e) => { UpdateModel(); });
        }
        
        /// <summary>
        /// The tab type is always ServerScript; assignments are ignored.
        /// </summary>
        public override enNodeType TabType
        {
            get
            {
                return enNodeType.ServerScript;
            }
            set
            {
                // do nothing
            }
        }

        public override KeyValueItem getModel()
        {
            return Element;
        }

        public override IMenuCommandSupport getCommandControl()
        {
            return this.Editor;
        }

        /// <summary>
        /// A modified editor adds "*" to the header and marks the whole designer model modified, so
        /// Model must already be assigned. Clearing the flag restores the header but leaves the
        /// model's flag as it is.
        /// </summary>
        void Editor_OnDocumentModifiedChanged(object sender, EventArgs e)
        {
            
            if (this.Editor.IsModified)
            {
                this.HeaderText = this.mTitle + "*";
                mModel.IsModified = true;
            }
            else
                this.HeaderText = this.mTitle;
        }

        #region Control 생성자에서 사용되는 Properties

        public ServerScriptEditor Editor { get; set; }

        /// <summary>
        /// Stores the base title that the modified-state and rename handlers reuse when rebuilding
        /// the header.
        /// </summary>
        public string Title
        {
            set
            {
                this.mTitle = value;
                HeaderText = value;
            }
        }

        #endregion

        #region Model 처리 영역

        /// <summary>
        /// Moves the save-begin subscription to the new model, so unsaved editor text is copied
        /// into the element before any save.
        /// </summary>
        public DesignerModel Model
        {
            set
            {
                if (mModel != null)
                {
                    mModel.OnDocumentSaveBegin -= new EventHandler<DocumentOpenEventArgs>(mModel_OnDocumentSaveStart);
                }
                mModel = value;
                if (mModel != null)
                {
                    mModel.OnDocumentSaveBegin += new EventHandler<DocumentOpenEventArgs>(mModel_OnDocumentSaveStart);
                }
            }
            get { return mModel; }
        }

        void mModel_OnDocumentSaveStart(object sender, DocumentOpenEventArgs e)
        {
            UpdateModel();
        }

        #endregion

        /// <summary>
        /// Moves the PropertyChanged subscription from the old element to the new one, so only the
        /// current element can rename the tab.
        /// </summary>
        public ServerScriptElement Element
        {
            get { return this.mElement; }
            set
            {
                if (mElement != null)
                {
                    mElement.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(mElement_PropertyChanged);
                }

                this.mElement = value;

                if (mElement != null)
                {
                    mElement.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(mElement_PropertyChanged);
                }
            }
        }

        /// <summary>
        /// A change to Value renames the tab and keeps any "*"; for example, renaming to
        /// "GetOrders" while modified shows "GetOrders*".
        /// </summary>
        void mElement_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Value")
            {
                this.mTitle = mElement.Value;
                if (this.Editor.IsModified)
                    this.HeaderText = mElement.Value + "*";
                else
                    this.HeaderText = mElement.Value;

            }
        }

        /// <summary>
        /// Element must be set; the modified flag is cleared only after the text is copied.
        /// </summary>
        public void UpdateModel()
        {
            Element.ScriptText = this.Editor.DocumentText;
            this.Editor.IsModified = false;
        }

        /// <summary>
        /// Does nothing until both Model and Element are set.
        /// </summary>
        public void ReadModel()
        {
            if (Model != null && Element != null)
            {
                Editor.setAPIDocument(mModel.ServerAPI, Element.ScriptText);
            }
        }
    }
}
