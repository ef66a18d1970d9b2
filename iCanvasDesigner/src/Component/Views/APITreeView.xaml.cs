using System;
using System.Windows.Controls;
using iCanvasDesigner.Models.API;

namespace iCanvasDesigner.Component.Views
{
	/// <summary>
	/// The classes (with their properties, methods and events) and enumerations of an API catalogue; each node's Tag
	/// is the API item that APIView describes.
	/// </summary>
	public partial class APITreeView : UserControl
	{
		private APIDocument mAPIModel;

		public APITreeView()
		{
			InitializeComponent();

			FTree.Model.ExpandImage = "FO.png";
			FTree.Model.CollapsedImage = "FC.png";
			FTree.Model.ShowExpander = true;
			FTree.Model.OnNodeChanged += (sender, e) => { if (OnNodeChanged != null) OnNodeChanged(this, e); };
			FFilter.Tree = FTree;
		}

		public event EventHandler<NodeEventArgs> OnNodeChanged;

		/// <summary>
		/// The tree is rebuilt each time the catalogue finishes loading.
		/// </summary>
		public APIDocument APIModel
		{
			get { return mAPIModel; }
			set
			{
				if (mAPIModel != null) mAPIModel.OnDeSerializeXMLEnd -= APIModel_Loaded;
				mAPIModel = value;
				if (mAPIModel != null) mAPIModel.OnDeSerializeXMLEnd += APIModel_Loaded;
			}
		}

		void APIModel_Loaded(object sender, EventArgs e)
		{
			try
			{
				TreeModel tm = FTree.Model;
				tm.Clear();
				if (mAPIModel.Classes != null)
				{
					foreach (Class cls in mAPIModel.Classes)
					{
						Node classNode = AddNode(tm, null, cls.Name, enNodeType.Class, "Class.png", cls);
						foreach (Propertie pro in cls.Properties) AddNode(tm, classNode, pro.Name, enNodeType.Property, "Property.png", pro);
						foreach (Method method in cls.Methods) AddNode(tm, classNode, method.Name, enNodeType.Method, "Method.png", method);
						foreach (Event evt in cls.Events) AddNode(tm, classNode, evt.Name, enNodeType.Event, "Event.png", evt);
					}
				}
				if (mAPIModel.Enums != null)
				{
					foreach (Enumeration enm in mAPIModel.Enums) AddNode(tm, null, enm.Name, enNodeType.Enumeration, "Enumeration.png", enm);
				}
				tm.Update();
			}
			catch (Exception ex)
			{
				iCANVAS.Common.LogManager.WriteLog("API Tree ", ex);
			}
		}

		private Node AddNode(TreeModel tm, Node parent, string name, enNodeType type, string image, object tag)
		{
			Node node = parent == null ? tm.Add(name, name, null) : parent.Add(parent.Id + "." + name, name);
			node.NodeType = type;
			node.CollapsedImage = image;
			node.ExpandImage = image;
			node.Tag = tag;
			return node;
		}
	}
}
