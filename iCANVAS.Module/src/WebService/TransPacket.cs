/*
 * Holds a request packet, its key, user code, report and execute codes, named parameters and a set
 * of model tables, and writes it out as one XML document. WriteStream emits the header elements
 * and parameters, then for each table its column metadata and its changed rows. A QueryGenerator
 * built per table converts the rows, which are written in three passes: deleted, created, updated.
 * getPacketString runs WriteStream on a memory stream and returns the XML text, or an empty string
 * on failure.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Xml;
using iCANVAS.Common;

using IXRIRIA.MATRIX6.DesignerModule.Model.CRUD;

namespace iCANVAS.Module.WebService
{
	public class TransPacket
	{
		/// <summary>
		/// PacketKey starts empty and the parameter list starts empty, so a new packet writes with
		/// no parameters.
		/// </summary>
		public TransPacket()
		{
			PacketKey = "";
			AuthInfo = new AuthInfo();
			ExecuteInfo = new ExecuteInfo();
			DataSet = new DataSet();
			ParamSet = new List<Parameter>();
		}

		public string PacketKey { get; set; }

		public AuthInfo AuthInfo { get; set; }

		public ExecuteInfo ExecuteInfo { get; set; }

		public DataSet DataSet { get; set; }

		public List<Parameter> ParamSet { get; set; }

		/// <summary>
		/// Names are compared case-sensitively; an entry already holding the name gets the new
		/// value and is returned, and the new object is then dropped, so AddParam alone never adds
		/// a name twice.
		/// </summary>
		public Parameter AddParam(string name, string value)
		{
			Parameter nParameter = new Parameter(name, value);
			for (int i = ParamSet.Count - 1; i >= 0; i--)
			{
				if (ParamSet[i].Name.Equals(name))
				{
					ParamSet[i].Value = value;
					return ParamSet[i];
				}
			}
			ParamSet.Add(nParameter);
			return nParameter;
		}

		public void ClearParam()
		{
			ParamSet.Clear();
		}

		/// <summary>
		/// Removes every entry with the name; walking from the end keeps RemoveAt from shifting
		/// entries not yet checked.
		/// </summary>
		public void RemoveParam(string name)
		{
			for (int i = ParamSet.Count - 1; i >= 0; i--)
			{
				if (ParamSet[i].Name.Equals(name))
					ParamSet.RemoveAt(i);
			}
		}

		/// <summary>
		/// Always true.
		/// </summary>
		public bool IsUpload
		{
			get
			{
				return true;
			}
		}

		public string JScriptCode { get; set; }

		public string JScript { get; set; }

		/// <summary>
		/// Returns true once the whole document is written. Any exception is logged with the index
		/// of the last row written and the method returns false; the stream may then already hold
		/// part of the document.
		/// </summary>
		public bool WriteStream(Stream ms)
		{
			// Starts at -1 so the first row written gets Index 0; it is not reset between tables,
			// so two tables of 3 rows each give indexes 0 to 5.
			int rowIndex = -1;
			try
			{
				System.Data.DataTable dataTable = null;
				QueryGenerator querGenerator = null;
				DataRow packetDataRow = null;

				using (XmlWriter wirtter = XmlWriter.Create(ms))
				{
					wirtter.WriteStartDocument();
					wirtter.WriteStartElement("TransPacket");

					wirtter.WriteStartElement("PacketKey");
					wirtter.WriteAttributeString("Value", this.PacketKey);
					wirtter.WriteEndElement();

					wirtter.WriteStartElement("AuthInfo");
					wirtter.WriteAttributeString("UserCode", this.AuthInfo.UserCode);
					wirtter.WriteEndElement();

					wirtter.WriteStartElement("ExecuteInfo");
					wirtter.WriteAttributeString("ReportCode", this.ExecuteInfo.ReportCode);
					wirtter.WriteAttributeString("ExecuteCode", this.ExecuteInfo.ExecuteCode);
					wirtter.WriteEndElement();

					wirtter.WriteStartElement("ParamSet");
					foreach (Parameter param in this.ParamSet)
					{
						wirtter.WriteStartElement("Parameter");
						wirtter.WriteStartElement("Key");
						wirtter.WriteValue(param.Name);
						wirtter.WriteEndElement();

						wirtter.WriteStartElement("Value");
						wirtter.WriteValue(param.Value);
						wirtter.WriteEndElement();
						wirtter.WriteEndElement();
					}
					wirtter.WriteEndElement();

					wirtter.WriteStartElement("DataSet");
					wirtter.WriteAttributeString("Name", "");
					wirtter.WriteAttributeString("Caption", "");

					wirtter.WriteStartElement("DataTables");
					foreach (DataTable dataTbl in this.DataSet.DataTables)
					{
						wirtter.WriteStartElement("DataTable");
						wirtter.WriteAttributeString("Name", dataTbl.Name);
						wirtter.WriteAttributeString("Caption", dataTbl.Caption);
						wirtter.WriteAttributeString("TableName", dataTbl.TableName);
						wirtter.WriteAttributeString("ConnectionCode", dataTbl.ConnectionCode);
						// Enum values are written as their integer codes.
						wirtter.WriteAttributeString("DBType", string.Format("{0}", Convert.ToInt32(dataTbl.DBType)));
						wirtter.WriteAttributeString("DMLType", string.Format("{0}", Convert.ToInt32(dataTbl.DMLType)));

						wirtter.WriteStartElement("Columns");
						foreach (DataColumn column in dataTbl.Columns)
						{
							wirtter.WriteStartElement("Column");
							wirtter.WriteAttributeString("Name", column.Name);
							wirtter.WriteAttributeString("Caption", column.Caption);
							wirtter.WriteAttributeString("KeyType", string.Format("{0:N0}", Convert.ToInt32(column.KeyType)));
							wirtter.WriteAttributeString("DataType", string.Format("{0:N0}", Convert.ToInt32(column.DataType)));
							wirtter.WriteAttributeString("SaveMode", string.Format("{0:N0}", Convert.ToInt32(column.SaveMode)));
							wirtter.WriteEndElement();
						}
						wirtter.WriteEndElement();
						// Column 종료

						wirtter.WriteStartElement("Rows");
						// UserCode and DBType must be set before rows are converted, since
						// UserCode and DateTimeNow columns read them.
						querGenerator = new QueryGenerator(dataTbl.Table);
						querGenerator.UserCode = this.AuthInfo.UserCode;
						querGenerator.DBType = dataTbl.DBType;

						// GetChanges returns null when the table has no changes, leaving the Rows
						// element empty; rows are converted one by one from this copy rather than
						// through getPacketDataTable.
						dataTable = dataTbl.Table.GetChanges();

						if (dataTable != null)
						{
							foreach (System.Data.DataRow drRow in dataTable.Rows)
							{
								// Deleted rows come first; getPacketDataRow returns null for rows
								// of other states and for rows with a null key, which are skipped
								// without using an index.
								packetDataRow = querGenerator.getPacketDataRow(dataTbl.Columns, drRow, enRowState.Deleted);
								if (packetDataRow == null)
									continue;
								rowIndex++;

								wirtter.WriteStartElement("Row");
								wirtter.WriteAttributeString("Index", rowIndex.ToString());
								wirtter.WriteAttributeString("RowState", packetDataRow.getRowStateString());

								wirtter.WriteStartElement("Datas");
								for (int j = 0; j < packetDataRow.Datas.Length; j++)
								{
									wirtter.WriteStartElement("Data");
									// Null or the "NULL" marker in a NullAble column is written as
									// an empty element with IsNull="true"; in other columns the
									// value goes out unchanged.
									if (packetDataRow.Datas[j] == null || packetDataRow.Datas[j].Equals("NULL"))
									{
										if (dataTbl.Columns[j].KeyType == enKeyType.NullAble)
										{
											wirtter.WriteAttributeString("IsNull", "true");
											wirtter.WriteValue("");
										}
										else
											wirtter.WriteValue(packetDataRow.Datas[j]);
									}
									else
									{
										wirtter.WriteValue(packetDataRow.Datas[j]);
									}
									wirtter.WriteEndElement();
								}
								wirtter.WriteEndElement();
								wirtter.WriteEndElement();

								// Flushes every 1000 rows counted across the whole packet, and
								// also right after the row at index 0.
								if (rowIndex % 1000 == 0)
								{
									wirtter.Flush();
								}
							}

							foreach (System.Data.DataRow drRow in dataTable.Rows)
							{
								// Created rows follow, continuing the same Index sequence.
								packetDataRow = querGenerator.getPacketDataRow(dataTbl.Columns, drRow, enRowState.Created);
								if (packetDataRow == null)
									continue;
								rowIndex++;

								wirtter.WriteStartElement("Row");
								wirtter.WriteAttributeString("Index", rowIndex.ToString());
								wirtter.WriteAttributeString("RowState", packetDataRow.getRowStateString());

								wirtter.WriteStartElement("Datas");

								for (int j = 0; j < packetDataRow.Datas.Length; j++)
								{
									wirtter.WriteStartElement("Data");
									if (packetDataRow.Datas[j] == null || packetDataRow.Datas[j].Equals("NULL"))
									{
										if (dataTbl.Columns[j].KeyType == enKeyType.NullAble)
										{
											wirtter.WriteAttributeString("IsNull", "true");
											wirtter.WriteValue("");
										}
										else
											wirtter.WriteValue(packetDataRow.Datas[j]);
									}
									else
									{
										wirtter.WriteValue(packetDataRow.Datas[j]);
									}
									wirtter.WriteEndElement();
								}
								wirtter.WriteEndElement();
								wirtter.WriteEndElement();

								if (rowIndex % 1000 == 0)
								{
									wirtter.Flush();
								}
							}

							//Update Elements
							foreach (System.Data.DataRow drRow in dataTable.Rows)
							{
								packetDataRow = querGenerator.getPacketDataRow(dataTbl.Columns, drRow, enRowState.Updated);
								if (packetDataRow == null)
									continue;
								rowIndex++;

								wirtter.WriteStartElement("Row");
								wirtter.WriteAttributeString("Index", rowIndex.ToString());
								wirtter.WriteAttributeString("RowState", packetDataRow.getRowStateString());

								wirtter.WriteStartElement("Datas");

								for (int j = 0; j < packetDataRow.Datas.Length; j++)
								{
									wirtter.WriteStartElement("Data");
									if (packetDataRow.Datas[j] == null || packetDataRow.Datas[j].Equals("NULL"))
									{
										if (dataTbl.Columns[j].KeyType == enKeyType.NullAble)
										{
											wirtter.WriteAttributeString("IsNull", "true");
											wirtter.WriteValue("");
										}
										else
											wirtter.WriteValue(packetDataRow.Datas[j]);
									}
									else
									{
										wirtter.WriteValue(packetDataRow.Datas[j]);
									}
									wirtter.WriteEndElement();
								}
								wirtter.WriteEndElement();
								wirtter.WriteEndElement();

								if (rowIndex % 1000 == 0)
								{
									wirtter.Flush();
								}
							}
						}
						wirtter.WriteEndElement();
						wirtter.WriteEndElement();
					}
					wirtter.WriteEndElement();
					wirtter.WriteEndElement();

					// The element is written when either the code or the script is set; the script
					// goes into a CDATA section and the Encryped attribute is always "true".
					if (!string.IsNullOrEmpty(this.JScriptCode) || !string.IsNullOrEmpty(this.JScript))
					{
						wirtter.WriteStartElement("JScript");
						wirtter.WriteAttributeString("Code", JScriptCode);
						wirtter.WriteAttributeString("Encryped", "true");
						wirtter.WriteCData(this.JScript);
						wirtter.WriteEndElement();
					}

					wirtter.WriteEndElement();
					wirtter.WriteEndDocument();
					wirtter.Flush();
					wirtter.Close();
				}

				return true;
			}
			catch (Exception e)
			{
				LogManager.WriteLog("MakeStream(" + rowIndex + ")", e);
			}
			return false;
		}

		/// <summary>
		/// Returns an empty string when the stream cannot be read. A false result from WriteStream
		/// also returns an empty string.
		/// </summary>
		public String getPacketString()
		{
			try
			{
				using (MemoryStream ms = new MemoryStream())
				{
					if (!WriteStream(ms))
						return "";
					// Writing leaves the position at the end, so the stream is rewound before
					// reading it back.
					ms.Seek(0, SeekOrigin.Begin);
					using (StreamReader sr = new StreamReader(ms))
					{
						LogManager.WriteLog("End TransPacket.getPacket()");
						return sr.ReadToEnd();
					}
				}
			}
			catch (Exception)
			{
				return "";
			}
		}
	}
}
