/*
 * Keeps one DBSchemaView per database connection chosen in the FConnection combo box, which lists
 * the DialogSetting.DBMSList values. A view is created and loaded the first time its connection is
 * picked; after that, switching connections only toggles visibility, so already loaded schemas are
 * reused. The designer model's current-connection event drives the selection in code through
 * setConnectionCode. SchemaNodeTag and ColumnNodeTag are plain data holders.
 */
using iCanvasDesigner.Component.Tree;
using iCanvasDesigner.Models;
using iCanvasDesigner.Models.API;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using iCANVAS.Dialog;

namespace iCanvasDesigner.Component.Views
{
	public class SchemaNodeTag
	{
		public SchemaNodeTag(string schemaName)
		{
			SCHEMA_NAME = schemaName;
		}

		public SchemaNodeTag(string schemaName, string tableName, string entityCode)
		{
			SCHEMA_NAME = schemaName;
			TABLE_NAME = tableName;
			ENTITY_CODE = entityCode;
		}

		public string SCHEMA_NAME { get; set; }
		public string TABLE_NAME { get; set; }
		public string ENTITY_CODE { get; set; }
		public Dictionary<string, string> PrimaryKeyColumns { get; set; }
	}

	public class ColumnNodeTag
	{
		public ColumnNodeTag(string columnName)
		{
			ColumnName = columnName;
		}

		public ColumnNodeTag(string columnName, bool isNumeric, bool isPk)
		{
			ColumnName = columnName;
			IsNumeric = isNumeric;
			IsPrimaryKey = isPk;
		}

		public string ColumnName { get; set; }
		public bool IsNumeric { get; set; }
		public bool IsPrimaryKey { get; set; }
	}

	public partial class DBSchemaViewList : UserControl
	{
		private DesignerModel mModel;

		private List<DBSchemaView> mViews;

		public DBSchemaViewList()
		{
			InitializeComponent();
			mViews = new List<DBSchemaView>();
			FConnection.SelectionChanged += FConnection_SelectionChanged;
			FConnection.ItemsSource = DialogSetting.DBMSList.Values;
		}
		
		/// <summary>
		/// Shows the view whose ConnectionCode matches the selected DBMSInfo and collapses every
		/// other view. If no view matches, a new one is added to FSchemaContainer, loaded with that
		/// code and cached in mViews, so each connection's schema is loaded once. Only FConnection
		/// is read, which is why setConnectionCode can call this with null arguments.
		/// </summary>
		private void FConnection_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (FConnection.SelectedItem != null)
			{
				DBMSInfo info = FConnection.SelectedItem as DBMSInfo;
				bool added = false;
				foreach (DBSchemaView view in mViews)
				{
					if (view.ConnectionCode == info.Code)
					{
						added = true;
						view.Visibility = Visibility.Visible;
					}
					else
					{
						view.Visibility = Visibility.Collapsed;
					}
				}

				if (!added)
				{
					DBSchemaView view = new DBSchemaView();
					FSchemaContainer.Children.Add(view);
					view.LoadSchema(info.Code);

					mViews.Add(view);
				}
			}
		}

		/// <summary>
		/// The setter unsubscribes from the old model before subscribing to the new one, so
		/// replacing the model leaves no stale handler switching connections.
		/// </summary>
		public DesignerModel Model
		{
			get
			{
				return mModel;
			}
			set
			{
				if (mModel != null)
					mModel.OnCurrentConnectionChanged -= mModel_OnCurrentConnectionChanged;

				mModel = value;

				if (mModel != null)
					mModel.OnCurrentConnectionChanged += mModel_OnCurrentConnectionChanged;
			}
		}

		void mModel_OnCurrentConnectionChanged(object sender, DocumentElementEventArgs e)
		{
			setConnectionCode(e.Data.Key);
		}

		/// <summary>
		/// Detaches the SelectionChanged handler while setting SelectedIndex, then calls it once
		/// directly, so the change is not handled twice. The finally block reattaches the handler
		/// even if the lookup throws. A code that matches no item leaves the selection unchanged.
		/// </summary>
		public void setConnectionCode(String code)
		{
			try
			{
				FConnection.SelectionChanged -= FConnection_SelectionChanged;

				DBMSInfo info;
				for (int i = 0, c = FConnection.Items.Count; i < c; i++)
				{
					info = FConnection.Items[i] as DBMSInfo;
					if (info.Code == code)
					{
						FConnection.SelectedIndex = i;
						FConnection_SelectionChanged(null, null);
						break;
					}
				}
			}
			finally
			{
				FConnection.SelectionChanged += FConnection_SelectionChanged;
			}
		}
	}
}
