/*
 * Hosts a JScript editor as a tab for editing a designer document's client script. Assigning Model
 * loads the model's client API and script into the editor and subscribes to the model's save-begin
 * event. UpdateModel runs on that event and on the editor's save request, copying the editor text
 * back into the document. The editor's modified state marks the tab header with an asterisk and
 * flags the model as modified.
 */
using System;

using iCANVAS.Module.Data;

using iCanvasDesigner.Component.Tree;
using iCanvasDesigner.Models;
using iCanvasDesigner.Component.Editor;

namespace iCanvasDesigner.Component.Views
{
    public class ClientScriptView : TabItemControl
    {
        private string mTitle;
        private DesignerModel mModel;

        public ClientScriptView()
        {
            this.VisibleHideIcon = true;

            this.Editor = new JScriptEditor();
           
         
            // The handler reads mModel, so Model must be set before the editor reports a
            // modification.
            this.Editor.OnDocumentModifiedChanged += new EventHandler<EventArgs>(Editor_OnDocumentModifiedChanged);
            this.Content = Editor;

            this.IConImage = "JScript.png";

            //包裝原本Editor的Close
            this.Editor.OnCloseEditor += (sender, e) => {
                NotifyClose();
            };
            this.Editor.OnSaveReport += (sender, e) => {
                
                UpdateModel();
           };

        }
        public override enNodeType TabType
        {
            get
            {
                return enNodeType.ClientScript;
            }
            // Assignments are ignored, so the tab type is always ClientScript.
            set
            {
            }
        }

        public override KeyValueItem getModel()
        {
            return new KeyValueItem("#JScript#", "ClientScript");
        }

        void Editor_OnDocumentModifiedChanged(object sender, EventArgs e)
        {
            // With Title "Main", a modified editor shows "Main*". This handler sets
            // mModel.IsModified only to true and never clears it.
            if (this.Editor.IsModified)
            {
                this.HeaderText = mTitle + "*";
                mModel.IsModified = true ;
            }
            else
                this.HeaderText = mTitle;
        }
       
        public JScriptEditor Editor { get; set; }

        public override IMenuCommandSupport getCommandControl()
        {
            return Editor;
        }

        public string Title {
            set {

                mTitle = value;
                this.HeaderText = value; 
            }
        }

        public DesignerModel Model
        {
            get
            {
                return mModel;
            }
            set
            {
                // Unsubscribing from the old model stops its saves from pulling this editor's
                // text. Removal works with a new delegate because delegates with the same target
                // and method are equal.
                if (mModel != null)
                {
                    mModel.OnDocumentSaveBegin -= new EventHandler<DocumentOpenEventArgs>(mModel_OnDocumentSaveStart);

                }
                mModel = value;
                if (mModel != null)
                {
                    // The editor text is loaded only here, when the model is assigned.
                    this.Editor.setAPIDocument(mModel.ClientAPI ,mModel.Document.JScript);
                    mModel.OnDocumentSaveBegin += new EventHandler<DocumentOpenEventArgs>(mModel_OnDocumentSaveStart);
                }
            }
        }
        void mModel_OnDocumentSaveStart(object sender, DocumentOpenEventArgs e)
        {
            UpdateModel();
        }

        public void UpdateModel()
        {
            // Requires Model to be set; clearing IsModified afterwards marks the editor as
            // matching the document.
            mModel.Document.JScript = Editor.DocumentText;
         
            Editor.IsModified = false;
        }
       
    }
}
