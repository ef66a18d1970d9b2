/*
 * Builds a two-level tree of the "Matrix" class's client API events, grouped by target type,
 * whenever the model reports that the client API has loaded. Double-clicking an event node passes
 * its Event to ClientAPI.NotifyEventSelect. FFilter is bound to the same tree.
 */
using iCanvasDesigner.Component.Tree;
using iCanvasDesigner.Models;
using iCANVAS.Module.Data;
using iCanvasDesigner.Models.API;
using System.Windows;
using System.Windows.Controls;

namespace iCanvasDesigner.Component.Views
{
	/// <summary>
	/// Interaction logic for EventListView.xaml
	/// </summary>
	public partial class EventListView : UserControl
	{
		private DesignerModel mModel;

		public EventListView()
		{
			InitializeComponent();

			FTree.Model.ExpandImage = "FO.png";
			FTree.Model.CollapsedImage = "FC.png";
			FTree.Model.ShowExpander = true;

			FTree.Model.OnNodeDoubleClick += Model_OnNodeDoubleClick;
			FFilter.Tree = FTree;
		}

		void Model_OnNodeDoubleClick(object sender, NodeHandledEventArgs e)
		{
			if (e.Node != null && e.Node.NodeType == enNodeType.Event)
			{
				mModel.ClientAPI.NotifyEventSelect(e.Node.Tag as Event);
			}
		}

		/// <summary>
		/// The handler is attached only when the new model already has a Document. If Document is
		/// null at assignment time, this control never rebuilds its tree for that model.
		/// </summary>
		public DesignerModel Model
		{
			get
			{
				return mModel;
			}
			set
			{
				if (mModel != null && mModel.Document != null)
				{
					mModel.OnClientAPILoaded -= mModel_OnClientAPILoaded;
				}

				mModel = value;

				if (mModel != null && mModel.Document != null)
				{
					mModel.OnClientAPILoaded += mModel_OnClientAPILoaded;
				}
			}
		}

		void mModel_OnClientAPILoaded(object sender, System.EventArgs e)
		{
			try
			{
				Node classNode = null;
				Node node = null;
				TreeModel tm = FTree.Model;
				DocumentModel model = mModel.Document;

				tm.Clear();
				if (mModel.ClientAPI != null)
				{
					KeyValueCollection Kvs = new KeyValueCollection();
					KeyValueItem kv;
					Class clz = mModel.ClientAPI.getClass("Matrix", null);
					if (clz != null && clz.Events != null)
					{
						foreach (Event evt in clz.Events)
						{
							kv = new KeyValueItem();
							kv.Key = evt.TargetType + "/" + evt.Name;
							kv.Tag = evt;

							Kvs.Add(kv);
						}

						// Keys are "TargetType/Name", so sorting by key places events of one
						// target type together and in name order. For example, "Button/Click"
						// comes before "Button/Focus", which comes before "Grid/Load". This
						// adjacency lets the next loop open a new class node only when the target
						// type changes.
						Kvs.SortAscByKey();

						string classCode = "";
						foreach (KeyValueItem obj in Kvs)
						{
							Event evt = obj.Tag as Event;
							// Opens a new class node whenever the target type differs from the
							// previous event's. Each event is then added under the current class
							// node.
							if (evt.TargetType != classCode)
							{
								classNode = tm.Add(evt.TargetType, evt.TargetType, null);
								classNode.NodeType = enNodeType.Class;
								classNode.CollapsedImage = "Class.png";
								classNode.ExpandImage = "Class.png";
								classNode.Tag = evt;
							}
							classCode = evt.TargetType;

							node = classNode.Add(evt.Name, evt.Name);
							node.CollapsedImage = "Event.png";
							node.ExpandImage = "Event.png";
							node.NodeType = enNodeType.Event;
							node.Tag = evt;
						}
					}
				}
				FTree.Model.Update();
			}
			catch (System.Exception ex)
			{
				iCANVAS.Common.LogManager.WriteLog("Event Tree ", ex);
			}
		}
	}
}
