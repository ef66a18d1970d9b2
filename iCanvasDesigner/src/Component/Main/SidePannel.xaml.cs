/*
 * Wires a shared designer model into the side panel's child views and then switches which views
 * are visible as the user selects different kinds of document elements. Setting Model subscribes
 * to the document's selection and tab-view events and passes the model or its client and server
 * API models to each child. Tab-view changes reuse the selection handler. Selecting the third tab
 * runs the log view.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using iCanvasDesigner.Models;
using iCanvasDesigner.Models.API;
using iCanvasDesigner.Component.Tree;

namespace iCanvasDesigner.Component.Main
{
    /// <summary>
    /// SidePannel.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SidePannel : UserControl
    {
        /// <summary>
        /// Stays null until Model is assigned; the handlers below rely on it having been set.
        /// </summary>
        DesignerModel mModel;
        public SidePannel()
        {
            InitializeComponent();
        }
        public DesignerModel Model
        {
            get { return mModel; }
            set
            {
                // The value must be non-null, because its Document is dereferenced straight away
                // to attach the handlers.
                mModel = value;
                mModel.Document.OnSelectionChanged += Document_OnSelectionChanged;

                mModel.Document.OnTabViewChanged += Document_OnTabViewChanged;
                FReportTree.Model = mModel;
                FEventTree.Model = mModel;
                FClientAPI.APIModel = mModel.ClientAPI;
                FServerAPI.APIModel = mModel.ServerAPI;

                // The API view starts on the client API tree and only moves to the server tree
                // when a server script is selected.
                FAPIView.APITree = FClientAPI;

                FLogView.Model = mModel;

                FDBSchemaList.Model = mModel;
                

            }
        }

        private void Document_OnTabViewChanged(object sender, DocumentElementEventArgs e)
        {
            // A tab change is handled exactly like a selection, so the panel follows the element
            // shown in the active tab.
            Document_OnSelectionChanged(sender, e);
        }

        void Document_OnSelectionChanged(object sender, DocumentElementEventArgs e)
        {

            
            // Node types other than these three leave every view's visibility as it was.
            switch(e.Type)
            {
                case enNodeType.ServerScript:

                    //SQL Script Avaialble
                    FClientAPI.Visibility = Visibility.Hidden;
                    FServerAPI.Visibility = Visibility.Visible;
                    FEventTree.Visibility = Visibility.Hidden;
                    FDBSchemaList.Visibility = Visibility.Visible;

                    FAPIView.APITree = FServerAPI;
                    break;
                case enNodeType.SQL:

                    //SQL Script Avaialble
                    FEventTree.Visibility = Visibility.Hidden;
                    FDBSchemaList.Visibility = Visibility.Visible;
                    
                    // For SQL nodes the event data is cast to DataSourceElement, and the schema
                    // list is pointed at its connection code; the API trees keep their current
                    // state.
                    FDBSchemaList.setConnectionCode((e.Data as DataSourceElement).ConnectionCode);

                    break;
                case enNodeType.ClientScript:
                //target Event Listner Available
                    FClientAPI.Visibility = Visibility.Visible;
                    FServerAPI.Visibility = Visibility.Hidden;
                    FAPIView.APITree = FClientAPI;
                    FEventTree.Visibility = Visibility.Visible;
                    FDBSchemaList.Visibility = Visibility.Hidden;
                    break;
            
            }
        }

        private void FTabControl_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            // Index 2 is the third tab, so the log view runs again each time that tab is selected.
            if(FTabControl.SelectedIndex == 2) {
                FLogView.Execute();
            }
        }
    }
}
