/*
 * Holds a query diagram's tables, links, sort and group columns and SQL output options, and
 * converts them to and from XML. GetXmlString first drops links missing an end, then runs
 * XmlSerializer over the document; the WriteXml override writes the four collections in a fixed
 * order followed by a QueryOutputOption element. ReadXml expects that same order.
 * Serialize(string) writes that XML to a file, and Clear empties the model and every collection.
 */
using System;
using System.IO;
using System.Drawing.Imaging;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;
using System.Text;
using System.Windows;

using QueryBuilder.Diagram.Info;
using QB.Diagramming.Core;

namespace QueryBuilder.Diagram.Core
{
	[Serializable]
    public class DiagramDocument : Document
    {
        #region Fields

		private InfoCollectionBase<TableInfo>			mTables				= new InfoCollectionBase<TableInfo>();
        private InfoCollectionBase<LinkInfo>			mLinks				= new InfoCollectionBase<LinkInfo>();
        private InfoCollectionBase<TableFieldInfo>		mSortColumns		= new InfoCollectionBase<TableFieldInfo>();
        private InfoCollectionBase<TableFieldInfo>		mGroupColumns		= new InfoCollectionBase<TableFieldInfo>();

		private	int										scrollWidth			= 0;
		private	int										scrollHeight		= 0;

		private enColumnAliasType columnAliasType = enColumnAliasType.Description;
		/// <summary>
		/// The default of 30 is also the fallback ReadXml uses when the stored length is not a
		/// number.
		/// </summary>
		private int mMaxColumnAliasLength = 30;
		private enDoubleQuotationType doubleQuotationInSQLType = enDoubleQuotationType.None;
		private bool useSchemaNameInSQL = true;
		private enSQLSyntaxType syntaxType = enSQLSyntaxType.Oracle;
		private bool useAutoGroupInSQL = false;

		private TooltipShape				mTooltipShape		= new TooltipShape();

		public TooltipShape TooltipShape
		{
			get { return mTooltipShape; }
		}

		public InfoCollectionBase<TableInfo> Tables
		{
			get { return mTables; }
			set { mTables = value; }
		}

		public InfoCollectionBase<LinkInfo> Links
		{
			get { return mLinks; }
			set { mLinks = value; }
		}

		public InfoCollectionBase<TableFieldInfo> SortColumns
        {
			get { return mSortColumns; }
			set { mSortColumns = value; }
		}

		/// <summary>
		/// True only when GroupColumns is non-null and holds at least one field.
		/// </summary>
		public bool GroupUse
		{
			get { return ((GroupColumns != null) && (GroupColumns.Count > 0));}
		}
		public enColumnAliasType ColumnAliasType
		{
			get { return this.columnAliasType; }
			set
			{
				this.columnAliasType = value;
			}
		}

		public	int	MaxColumnAliasLength
		{
			get
			{
				return mMaxColumnAliasLength;
			}
			set
			{
				mMaxColumnAliasLength = value;
			}
		}

		public	enDoubleQuotationType	DoubleQuotationInSQLType
		{
			get
			{
				return doubleQuotationInSQLType;
			}
			set
			{
				doubleQuotationInSQLType = value;
			}
		}
		public bool UseSchemaNameInSQL
		{
			get
			{
				return this.useSchemaNameInSQL;
			}
			set
			{
				useSchemaNameInSQL = value;
			}
		}

		public enSQLSyntaxType	SQLSyntaxType
		{
			get
			{
				return this.syntaxType;
			}
			set
			{
				this.syntaxType = value;
			}
		}

		public	bool	UseAutoGroupInSQL
		{
			get
			{
				return this.useAutoGroupInSQL;
			}
			set
			{
				this.useAutoGroupInSQL = value;
			}
		}

		/// <summary>
		/// Searches tables in Tables order and returns the field from the first table whose Fields
		/// holds the code; returns null when no table has it.
		/// </summary>
		public TableFieldInfo getTableFieldByCode(string code)
		{
			foreach(TableInfo tableInfo in this.Tables)
			{
				if(tableInfo.Fields.Contains(code))
				{
					return tableInfo.Fields[code];
				}
			}
			return null;
		}
		/// <summary>
		/// Builds a new flat list on each call, in table order and then field order within each
		/// table.
		/// </summary>
		public List<TableFieldInfo> getAllTableFields()
		{
			List<TableFieldInfo>		nTableFields				= new List<TableFieldInfo>();
			foreach(TableInfo tableInfo in this.Tables)
			{
				foreach(TableFieldInfo fieldInfo in tableInfo.Fields)
				{
					nTableFields.Add(fieldInfo);
				}
			}
			return nTableFields;
		}

		public InfoCollectionBase<TableFieldInfo> GroupColumns
        {
			get { return mGroupColumns; }
			set { mGroupColumns = value; }
		}

		public int ScrollWidth
		{
			get { return this.scrollWidth; }
			set { this.scrollWidth = value; }
		}
		public int ScrollHeight
		{
			get { return this.scrollHeight; }
			set { this.scrollHeight = value; }
		}

        #endregion Fields

        #region Constructors

		public DiagramDocument() {}

		~DiagramDocument()
		{
			mInformation					= null;
			mModel							= null;

			mTables							= null;
			mLinks							= null;
			mSortColumns					= null;
			mGroupColumns					= null;

			mTooltipShape					= null;
		}

		protected DiagramDocument(SerializationInfo info, StreamingContext context)
		{
		}

        #endregion Constructors

        #region Methods

		/// <summary>
		/// The model is cleared first; each table and sort or group column gets its own Clear
		/// before its collection is emptied, while links are emptied without a per-item call.
		/// </summary>
		public void Clear()
		{
			Model.Clear();

			foreach(var table in mTables)
				table.Clear();

			mTables.Clear();
			mLinks.Clear();

			foreach(var column in mSortColumns)
				column.Clear();

			mSortColumns.Clear();

			foreach (var column in mGroupColumns)
				column.Clear();

			mGroupColumns.Clear();
		}

		public void Serialize(Stream serializationStream)
		{
		}

		public void Serialize(string path)
		{
			string			returnMessage = "";

            try
            {
                string doc = this.GetXmlString();

				// Opened with append set to false, so any existing file content is replaced.
				StreamWriter					sw				= new StreamWriter(path, false, System.Text.Encoding.UTF8, doc.Length);
				sw.Write(doc);
				sw.Close();
				sw							= null;
            }
            catch (Exception ex)
            {
				returnMessage				= ex.Message.ToString();
				// Rethrows the original exception with its stack trace, so the caller sees the
				// write failure.
				throw;
            }
        }

		public void	CheckLinkValidate()
		{
			// Counts down because Remove shifts later items left; with links 0 to 3 where 1 and 2
			// lack an end, i=3 keeps, 2 and 1 remove, 0 keeps.
			for(int i = mLinks.Count - 1; i >= 0; i--)
			{
				if(mLinks[i].From == null || mLinks[i].To == null)
				{
					mLinks.Remove(mLinks[i]);
				}
			}
		}
		public string GetXmlString()
		{
			string							doc				= "";
			// Serializing therefore also prunes broken links from the document itself, not only
			// from the output.
			CheckLinkValidate();

			XmlSerializer xmlSerializer = new XmlSerializer(typeof(DiagramDocument));

			using(System.IO.MemoryStream xmlMemoryStrem = new System.IO.MemoryStream())
			{
				using(System.Xml.XmlTextWriter tWriter = new System.Xml.XmlTextWriter(xmlMemoryStrem, System.Text.Encoding.UTF8))
				{
					xmlSerializer.Serialize(tWriter, this);
					// Rewinds the stream so the reader starts at the beginning of what the
					// serializer wrote.
					xmlMemoryStrem.Seek(0, System.IO.SeekOrigin.Begin);

					using(System.IO.StreamReader sRead = new System.IO.StreamReader(xmlMemoryStrem))
					{
						doc				= sRead.ReadToEnd();
					}
				}
			}
			return doc;
		}


		#region .. IXmlSerializable Members ..

		public override void WriteXml(System.Xml.XmlWriter writer)
		{
			// The order written here, Tables, Links, sort columns, group columns, then options, is
			// the order ReadXml reads them back.
			GenericSerializer.Serialize(Tables, writer);
			GenericSerializer.Serialize(Links, writer);
			GenericSerializer.Serialize(mSortColumns, writer);
			GenericSerializer.Serialize(mGroupColumns, writer);

			writer.WriteStartElement("QueryOutputOption");
			writer.WriteAttributeString("ColumnAliasType", this.ColumnAliasType.ToString());
			// Written as the enum's integer value, while the other enum options are written by
			// name.
			writer.WriteAttributeString("UseDoubleQuotationInSQL", ((int)DoubleQuotationInSQLType).ToString());
			writer.WriteAttributeString("UseSchemaNameInSQL", this.UseSchemaNameInSQL.ToString());
			writer.WriteAttributeString("SQLSyntaxType", this.SQLSyntaxType.ToString());
			writer.WriteAttributeString("UseAutoGroupInSQL", this.UseAutoGroupInSQL.ToString());
			writer.WriteAttributeString("MaxColumnAliasLength",this.MaxColumnAliasLength.ToString());
			
			writer.WriteEndElement();
		}

		public override void ReadXml(System.Xml.XmlReader reader)
		{
			// Captured before Read, because after Read the reader sits on the next node.
			bool							isEmptyElement			= reader.IsEmptyElement;

			// Read next!
			reader.Read();

			// An empty element leaves every collection and option at its current value.
			if(isEmptyElement) return;

			// Find start!
			int					loop		= 50;
			
			// Skips ahead to the tables array, giving up after at most 51 reads; deserializing
			// then starts from wherever the reader stopped.
			if(reader.Name != "ArrayOfTableInfo")
			{
				while(reader.Name != "ArrayOfTableInfo")
				{
					reader.Read();
					loop--;

					if(loop < 0) break;
				}
			}

			// Deserialize!
			Tables							= GenericSerializer.Deserialize<InfoCollectionBase<TableInfo>>(reader);
			Links							= GenericSerializer.Deserialize<InfoCollectionBase<LinkInfo>>(reader);

			// Both checks test the same name: the first array found becomes SortColumns and the
			// second GroupColumns, so a single array is read as the sort columns.
			if(reader.Name == "ArrayOfTableFieldInfo") mSortColumns			= GenericSerializer.Deserialize<InfoCollectionBase<TableFieldInfo> >(reader);
			if(reader.Name == "ArrayOfTableFieldInfo") mGroupColumns		= GenericSerializer.Deserialize<InfoCollectionBase<TableFieldInfo> >(reader);

			// Each sort or group field found in a table's Fields gets that table as Parent; fields
			// found in no table keep the Parent they were read with.
			foreach (TableInfo info in Tables)
			{
				// sort column
				if(this.SortColumns != null)
				{
					foreach (TableFieldInfo fieldInfo in mSortColumns)
					{
						if (info.Fields.Contains(fieldInfo)) fieldInfo.Parent				= info;
					}
				}

				// group column
				if(this.GroupColumns != null)
				{
					foreach (TableFieldInfo fieldInfo in mGroupColumns)
					{
						if (info.Fields.Contains(fieldInfo)) fieldInfo.Parent				= info;
					}
				}
			}

			// A missing options element leaves all output options at their current values.
			if("QueryOutputOption".Equals(reader.Name))
			{
				try
				{
					// Enum.Parse throws on a missing or unknown name, so the current alias type is
					// kept in that case.
					this.columnAliasType	= (enColumnAliasType)Enum.Parse(typeof(enColumnAliasType), reader.GetAttribute("ColumnAliasType"));
				}
				catch(Exception)
				{
				}
				// Accepts "true"/"false" in any case (true gives Sql92, false gives None);
				// anything else is read as the enum's integer, e.g. "1" becomes
				// (enDoubleQuotationType)1.
				if(reader.GetAttribute("UseDoubleQuotationInSQL").ToLower() == "true" || reader.GetAttribute("UseDoubleQuotationInSQL").ToLower() == "false")
					this.DoubleQuotationInSQLType	= Convert.ToBoolean(reader.GetAttribute("UseDoubleQuotationInSQL")) ? enDoubleQuotationType.Sql92 : enDoubleQuotationType.None;
				else
					this.DoubleQuotationInSQLType	= (enDoubleQuotationType)Convert.ToInt32(reader.GetAttribute("UseDoubleQuotationInSQL"));
				
				// The comparison is case-sensitive, so only "True", the text bool.ToString writes,
				// gives true; "true" or a missing attribute gives false.
				UseSchemaNameInSQL			= bool.TrueString.Equals(reader.GetAttribute("UseSchemaNameInSQL"));
				UseAutoGroupInSQL			= bool.TrueString.Equals(reader.GetAttribute("UseAutoGroupInSQL"));
				try
				{
					SQLSyntaxType			= (enSQLSyntaxType)Enum.Parse(typeof(enSQLSyntaxType), reader.GetAttribute("SQLSyntaxType"));
				}
				catch(Exception)
				{
				}
				try
				{
					// Convert.ToInt32 returns 0 for a missing attribute, so only non-numeric text
					// reaches the fallback of 30.
					MaxColumnAliasLength	= Convert.ToInt32(reader.GetAttribute("MaxColumnAliasLength"));
				}
				catch(Exception)
				{
					MaxColumnAliasLength	= 30;
				}
				// Moves the reader past the options element.
				reader.Read();
			}
		}



		#endregion

		#endregion Methods
	}
}
