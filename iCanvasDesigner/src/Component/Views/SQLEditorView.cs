/*
 * Presents a DataBaseEditor as a closable tab tied to one DataSourceElement of a DesignerModel.
 * The editor's modified state is mirrored in the tab header with an asterisk and flagged on the
 * model. Saving, whether started from the editor or by the model's save-begin event, copies the
 * editor back into the data source through UpdateModel and clears the modified flag. Changes to
 * the data source's Value rename the tab.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using iCanvasDesigner.Models;
using iCanvasDesigner.Models.API;
using iCanvasDesigner.Component.Editor;
using iCanvasDesigner.Component.Tree;

namespace iCanvasDesigner.Component.Views
{
    /// <summary>
    /// SQL Editor
    /// </summary>
    public class SQLEditorView : TabItemControl
    {
        private string mTitle;
        private DesignerModel mModel;

        public SQLEditorView()
        {
            // Runs after the base constructor has built the header, so the setter widens the
            // close-icon column to 16 pixels; the IConImage assignment below likewise fills the
            // icon column.
            this.VisibleHideIcon = true;
            Editor = new DataBaseEditor();
            this.Editor.Editor.OnDocumentModifiedChanged += Editor_OnDocumentModifiedChanged;
            this.Content = this.Editor;
            this.IConImage = "DataBase.png";
            // Close Editor
            this.Editor.Editor.OnCloseEditor += delegate
            {
                this.NotifyClose();
            };
            // Save Document From Editor
            this.Editor.Editor.OnSaveReport += delegate
            {
                UpdateModel();
            };
        }

        #region Property

        public override enNodeType TabType
        {
            get
            {
                return enNodeType.SQL;
            }
            set
            {
            }
        }

        public override iCANVAS.Module.Data.KeyValueItem getModel()
        {
            return this.DataSource;
        }

        void Editor_OnDocumentModifiedChanged(object sender, EventArgs e)
        {
            // Appends " *" to the stored title while modified and restores it once cleared. It
            // also marks the whole model modified; clearing the flag here never resets the model.
            if (Editor.Editor.IsModified)
            {
                this.HeaderText = mTitle + " *";
                mModel.IsModified = true;
            }
            else this.HeaderText = mTitle;
        }

        public DataBaseEditor Editor { get; set; }

        public override iCanvasDesigner.Models.IMenuCommandSupport getCommandControl()
        {
            return this.Editor;
        }

        public string Title
        {
            set
            {
                mTitle = value;
                this.HeaderText = value;
            }
        }

        public DesignerModel Model
        {
            get
            {
                return this.mModel;
            }
            // Removing the handler before adding it keeps a single subscription even if the same
            // model is assigned twice; the editor is given the same model.
            set
            {
                this.mModel = value;

                if (this.mModel != null)
                {
                    this.mModel.OnDocumentSaveBegin -= mModel_OnDocumentSaveStart;
                }
                Editor.Model = this.mModel;
                if (this.mModel != null)
                {
                    this.mModel.OnDocumentSaveBegin += mModel_OnDocumentSaveStart;
                }
            }
        }

        private void mModel_OnDocumentSaveStart(object sender, DocumentOpenEventArgs e)
        {
            UpdateModel();
        }

        public DataSourceElement DataSource
        {
            // Moves the PropertyChanged handler from the old data source to the new one, so only
            // the current source can rename the tab.
            set { 
                if(Editor.DataSource!=null) {
                    Editor.DataSource.PropertyChanged -= DataSource_PropertyChanged;
                }
                Editor.DataSource = value;
                if (Editor.DataSource != null)
                {
                    Editor.DataSource.PropertyChanged += DataSource_PropertyChanged;
                }
            }
            get {
                return Editor.DataSource;
            }
        }

        public void ReadModel()
        {
            // With no data source nothing is read.
            if (this.Editor.DataSource != null) {
                this.Editor.ReadDataSource();
            }
        }

        void DataSource_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only a Value change renames the tab; here the modified marker is "*" with no space,
            // unlike the " *" used by Editor_OnDocumentModifiedChanged.
            if (e.PropertyName == "Value")
            {
                mTitle = Editor.DataSource.Value;
                if (this.Editor.Editor.IsModified) this.HeaderText = Editor.DataSource.Value + "*";
                else this.HeaderText = Editor.DataSource.Value;
            }
        }

        public void UpdateModel()
        {
            // Writes the editor content into the data source first, then clears the modified flag;
            // the header follows once the editor raises OnDocumentModifiedChanged.
            Editor.UpdateDataSource();
            Editor.Editor.IsModified = false;
        }

        #endregion
    }
}
