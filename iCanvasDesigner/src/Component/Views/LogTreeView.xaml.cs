/*
 * Lists server log files in a tree fetched through DesignerModel.ExecuteLogFileList, loading only
 * once until a refresh resets isExecuted. The XML response is walked with XmlReader: each Server
 * element becomes a root node, and readSubFolders recurses through Folder entries to add
 * LogModelNode file and folder nodes. Double-clicking a file node requests its content through
 * ExecuteLogFileView. The callback then hands the result to the document as a LogFile element.
 */
using iCANVAS.Module.WebService;
using iCanvasDesigner.Component.Tree;
using iCanvasDesigner.Models;
using System.Windows;
using System.Windows.Controls;

namespace iCanvasDesigner.Component.Views
{
	/// <summary>
	/// Interaction logic for LogTreeView.xaml
	/// </summary>
	public partial class LogTreeView : UserControl
	{
		private DesignerModel mModel;

		public LogTreeView()
		{
			InitializeComponent();
			FTree.Model.UseRefresh = true;
			FTree.Model.ExpandImage = "FO.png";
			FTree.Model.CollapsedImage = "FC.png";
			FTree.Model.ShowExpander = true;
			FTree.Model.OnNodeDoubleClick += Model_OnNodeDoubleClick;
			FTree.Model.OnRefreshClick += Model_OnRefreshClick;
			FFilter.Tree = FTree;
		}

		/// <summary>
		/// Clears isExecuted so that Execute reissues the request instead of returning early.
		/// </summary>
		void Model_OnRefreshClick(object sender, NodeEventArgs e)
		{
			isExecuted = false;
			Execute();
		}

		void Model_OnNodeDoubleClick(object sender, NodeHandledEventArgs e)
		{
			if (e.Node != null && e.Node.NodeType == enNodeType.LogFile)
			{
				LogModelNode loogfileNode = e.Node as LogModelNode;
				if (loogfileNode != null)
				{
					WebServiceClientArgs arg = new WebServiceClientArgs(ExecuteLogFileView_CallBack);
					arg.Tag = loogfileNode;
					// The node travels in arg.Tag so the callback knows which file the response
					// belongs to.
					mModel.ExecuteLogFileView(arg, loogfileNode.Server, loogfileNode.Path, 2000);
				}
			}
		}
		private void ExecuteLogFileView_CallBack(WebServiceClientArgs arg)
		{
			try
			{
				if (arg.Success)
				{
					LogModelNode loogfileNode = arg.Tag as LogModelNode;
					if (loogfileNode != null)
					{
						iCANVAS.Module.Data.KeyValueItem kvItem = new iCANVAS.Module.Data.KeyValueItem();
						// The key joins server, path and name with '|', as in "srv|/logs|app.log",
						// so the same file name on different servers or paths gets distinct keys.
						kvItem.Key = string.Format("{0}|{1}|{2}", loogfileNode.Server, loogfileNode.Path, loogfileNode.Name);
						kvItem.Value = loogfileNode.Name;
						kvItem.Tag = arg.ResponseData;
						mModel.Document.SelectElement(enNodeType.LogFile, kvItem);
					}
				}
			}
			catch (System.Exception ex)
			{
				iCANVAS.Common.LogManager.WriteLog("ExecuteLogFileView_CallBack", ex);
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
				mModel = value;
			}
		}
		private bool isExecuted = false;
		/// <summary>
		/// Sends the request at most once until a refresh. The flag is set only after a request is
		/// sent, so a call made with no model can be retried later.
		/// </summary>
		public void Execute()
		{
			if (isExecuted)
				return;
			if (mModel != null)
			{
				FTree.IsLoading = true;
				mModel.ExecuteLogFileList(new WebServiceClientArgs(ExecuteLogFileList_CallBack));
				isExecuted = true;
			}
		}

		private void ExecuteLogFileList_CallBack(WebServiceClientArgs arg)
		{
			try
			{
				// The tree is cleared before Success is checked, so a failed request leaves it
				// empty.
				FTree.Model.Clear();
				if (arg.Success)
				{
					Node parent = null;
					TreeModel tm = FTree.Model;
					string rootType, rootPath, rootName, rootServer;

					System.IO.StringReader xmlSR = new System.IO.StringReader(arg.ResponseData);
					using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(xmlSR))
					{
						while (reader.Read())
						{
							if (reader.NodeType == System.Xml.XmlNodeType.Element)
							{
								if (reader.Name.Equals("Server"))
								{
									rootType = reader.GetAttribute("Type");
									rootPath = reader.GetAttribute("Path");
									rootName = reader.GetAttribute("Name");
									rootServer = reader.GetAttribute("Server");
									parent = tm.Add(rootName, rootName, null);
									parent.ExpandImage = parent.CollapsedImage = "PC.png";

									// ReadSubtree limits the recursive walk to the contents of
									// this Server element.
									System.Xml.XmlReader subReader = reader.ReadSubtree();
									readSubFolders(subReader, parent);
								}
							}
						}
					}
					FTree.Model.Update();
				}
			}
			catch (System.Exception ex)
			{
				iCANVAS.Common.LogManager.WriteLog("ExecuteLogFileList_CallBack", ex);
			}
			finally
			{
				// Clears the loading indicator on success, failure or exception alike.
				FTree.IsLoading = false;
			}
		}

		private void readSubFolders(System.Xml.XmlReader subReader, Node parentNode)
		{
			string nodeType, nodePath, nodeName, Server;

			Node childNode = null;
			while (subReader.Read())
			{
				if (subReader.NodeType == System.Xml.XmlNodeType.Element)
				{
					if (subReader.Name.Equals("File"))
					{
						nodeType = subReader.GetAttribute("Type");
						nodePath = subReader.GetAttribute("Path");
						nodeName = subReader.GetAttribute("Name");
						Server = subReader.GetAttribute("Server");
						// Only Type values "File" and "Folder" produce nodes; File elements with
						// any other type are skipped.
						if ("File".Equals(nodeType))
						{
							Node fileNode = new LogModelNode(FTree.Model, nodeName, nodeType, nodePath, Server);
							fileNode.CollapsedImage = fileNode.ExpandImage = "LogFile.png";
							parentNode.Add(fileNode);
							fileNode.UseRefresh = false;
						}
						else if ("Folder".Equals(nodeType))
						{
							// Folder nodes are marked with NodeType Folder, and their children are
							// read recursively from the folder's own subtree reader.
							childNode = new LogModelNode(FTree.Model, nodeName, nodeType, nodePath, Server);
							childNode.NodeType = enNodeType.Folder;
							parentNode.Add(childNode);
							childNode.UseRefresh = false;
							System.Xml.XmlReader ms = subReader.ReadSubtree();
							ms.ReadToDescendant("File");
							readSubFolders(ms, childNode);
						}
					}
				}
			}
		}
	}
}
