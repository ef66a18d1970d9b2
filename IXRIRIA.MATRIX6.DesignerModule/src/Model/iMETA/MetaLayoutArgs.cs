using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;

namespace IXRIRIA.MATRIX6.DesignerModule.Model.iMETA
{
    /// <summary>
    /// The layout of a meta view dataset: its items by view (page, column, row, data, filter,
    /// single, hidden, selected, variables), the filter tree, the SQL and the layout XML it was
    /// read from (MetaItemLoader.LoadLayoutInfo). A merge document is read as MergeLayoutArgs.
    /// </summary>
    [ComVisible(true)]
    public class MetaLayoutArgs
    {
        public MetaItemCollection PageItems { get; set; }
        public MetaItemCollection ColumnItems { get; set; }
        public MetaItemCollection RowItems { get; set; }
        public MetaItemCollection DataItems { get; set; }
        public MetaItemCollection FilterItems { get; set; }
        public MetaItemCollection SingleItems { get; set; }
        public MetaItemCollection HiddenItems { get; set; }
        public MetaItemCollection SelectedItems { get; set; }
        public MetaItemCollection SelectedItemsAll { get; set; }
        public MetaItemCollection VariableItems { get; set; }
        /// <summary>Every filter item (operators and conditions) in document order.</summary>
        public MetaItemCollection AllFilterItems { get; set; }
        /// <summary>Descriptions by language code of the items read.</summary>
        public Dictionary<string, string> LanguageCodes { get; set; }
        public MetaItemBase UserDefineItemRoot { get; set; }
        /// <summary>The layouts of the views a merge document joins.</summary>
        public List<MetaLayoutArgs> Views { get; set; }

        public string MetaCode { get; set; }
        public string SourceName { get; set; }
        public string ConnectionCode { get; set; }
        public bool DistinctRecord { get; set; }
        public enSelectType SelectType { get; set; }
        public string HavingOperator { get; set; }
        public string ViewerVersion { get; set; }
        public string SQLText { get; set; }
        public string OutputDocumentXML { get; set; }
        public string LayoutInfoXML { get; set; }
        public enMetaViewType MetaViewType { get; set; }
        /// <summary>True when attribute items go into the row/column/page lists as well.</summary>
        public bool IncludeAttribute { get; set; }

        public MetaLayoutArgs()
        {
            PageItems = new MetaItemCollection();
            ColumnItems = new MetaItemCollection();
            RowItems = new MetaItemCollection();
            DataItems = new MetaItemCollection();
            FilterItems = new MetaItemCollection();
            SingleItems = new MetaItemCollection();
            HiddenItems = new MetaItemCollection();
            SelectedItems = new MetaItemCollection();
            SelectedItemsAll = new MetaItemCollection();
            VariableItems = new MetaItemCollection();
            AllFilterItems = new MetaItemCollection();
            LanguageCodes = new Dictionary<string, string>();
            Views = new List<MetaLayoutArgs>();
        }

        /// <summary>Reads a layout document (a merge document as MergeLayoutArgs).</summary>
        public static MetaLayoutArgs Deserialize(string layoutInfoXML)
        {
            if (string.IsNullOrEmpty(layoutInfoXML)) return null;
            if (MetaItemLoader.IsMergeMetaViewDocument(layoutInfoXML))
            {
                var merge = new MergeLayoutArgs { MetaViewType = enMetaViewType.viewMerge };
                MetaItemLoader.LoadLayoutInfo(layoutInfoXML, merge);
                merge.GetMergeInfo(layoutInfoXML);
                return merge;
            }
            return MetaItemLoader.LoadLayoutInfo(layoutInfoXML, new MetaLayoutArgs());
        }

        /// <summary>
        /// Fills texts (language code to text) with the texts of languageCode from the language service:
        /// the codes are posted as LANG_CODE and CODES (separated by ';'), the service answers one
        /// "code TAB text" line per code it knows. With removeMissing, codes it does not know are taken
        /// out, so labels that have no translation keep their text.
        /// </summary>
        public static void GetLanguageCode(string serviceURL, string languageCode, Dictionary<string, string> texts, bool removeMissing)
        {
            if (string.IsNullOrEmpty(serviceURL) || texts == null || texts.Count == 0) return;
            var found = new Dictionary<string, string>();
            using (var client = new System.Net.WebClient { Encoding = Encoding.UTF8 })
            {
                var form = new System.Collections.Specialized.NameValueCollection { { "LANG_CODE", languageCode }, { "CODES", string.Join(";", texts.Keys) } };
                string reply = Encoding.UTF8.GetString(client.UploadValues(serviceURL, form));
                foreach (string line in reply.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    int tab = line.IndexOf('\t');
                    if (0 < tab) found[line.Substring(0, tab)] = line.Substring(tab + 1);
                }
            }
            foreach (string code in new List<string>(texts.Keys))
            {
                if (found.ContainsKey(code)) texts[code] = found[code];
                else if (removeMissing) texts.Remove(code);
            }
        }

        /// <summary>The last answer of the meta SQL service for this layout (GetSQLServiceResponse).</summary>
        public string SQLServiceResponse { get; set; }

        /// <summary>A copy read again from this layout's XML, with the same connection and source.</summary>
        public MetaLayoutArgs DeepClone()
        {
            MetaLayoutArgs copy = Deserialize(Serialize(string.IsNullOrEmpty(LayoutInfoXML)));
            copy.SourceName = SourceName;
            copy.ConnectionCode = ConnectionCode;
            copy.IncludeAttribute = IncludeAttribute;
            return copy;
        }

        /// <summary>
        /// The SQL with each extended variable (a variable item that carries a formula) replaced by
        /// its formula, e.g. :FROM_MONTH with the formula ADD_MONTHS(:FROM, -1).
        /// </summary>
        public string ChangeExtendVariables(string sqlText)
        {
            if (string.IsNullOrEmpty(sqlText)) return sqlText;
            foreach (MetaItemBase variable in VariableItems)
                if (!string.IsNullOrEmpty(variable.VariableName) && !string.IsNullOrEmpty(variable.Formula))
                    sqlText = sqlText.Replace(variable.VariableName, variable.Formula);
            return sqlText;
        }

        /// <summary>Keeps the meta SQL service's answer for this layout.</summary>
        public void GetSQLServiceResponse(string responseData)
        {
            SQLServiceResponse = responseData;
        }

        /// <summary>
        /// Empties the layout's views (page, column, row, data, single, hidden, selected); filters
        /// and variables stay. The layout is written anew from the items from then on.
        /// </summary>
        public void ClearLayout()
        {
            foreach (MetaItemCollection items in new[] { PageItems, ColumnItems, RowItems, DataItems, SingleItems, HiddenItems, SelectedItems, SelectedItemsAll })
                items.Clear();
            LayoutInfoXML = null;
        }

        /// <summary>Adds a filter item as the layout reader does: under its parent filter (ParentCode), and to the filter lists.</summary>
        public void AddFilterItem(MetaItemBase item)
        {
            MetaItemBase parent = string.IsNullOrEmpty(item.ParentCode) ? null : FilterItems[item.ParentCode];
            if (parent != null) parent.Childs.Add(item);
            AllFilterItems.Add(item);
            FilterItems.Add(item);
            LayoutInfoXML = null;
        }

        /// <summary>Drops every child of item (and so their descendants).</summary>
        public static void RemoveAllChilds(MetaItemBase item)
        {
            if (item != null && item.Childs != null) item.Childs.Clear();
        }

        /// <summary>Adds every descendant of item (depth first) to items.</summary>
        public static void GetAllChilds(MetaItemBase item, MetaItemCollection items)
        {
            if (item == null || item.Childs == null) return;
            foreach (MetaItemBase child in item.Childs)
            {
                items.Add(child);
                GetAllChilds(child, items);
            }
        }

        /// <summary>
        /// The layout as XML in the form LoadLayoutInfo reads: the layout it was read from, or,
        /// with useSQL, written anew from the items with the SQL text.
        /// </summary>
        /// <summary>The layout the export server writes the file by: this layout's XML without its SQL.</summary>
        public string GetExportTemplate()
        {
            return Serialize(false);
        }

        public virtual string Serialize(bool useSQL = false)
        {
            if (!useSQL && !string.IsNullOrEmpty(LayoutInfoXML)) return LayoutInfoXML;

            var output = new StringBuilder();
            var settings = new XmlWriterSettings { Encoding = new UTF8Encoding(false), ConformanceLevel = ConformanceLevel.Document, Indent = true };
            using (XmlWriter writer = XmlWriter.Create(output, settings))
            {
                writer.WriteStartElement("MetaViewLayout");
                writer.WriteStartElement("MetaItemLayoutInfo");
                writer.WriteAttributeString("sourceCode", MetaCode ?? "");
                writer.WriteAttributeString("DistinctRecord", DistinctRecord ? "1" : "0");
                if (!string.IsNullOrEmpty(HavingOperator)) writer.WriteAttributeString("HavingOperator", HavingOperator);
                if (!string.IsNullOrEmpty(ViewerVersion)) writer.WriteAttributeString("ViewerVersion", ViewerVersion);

                WriteItems(writer, enSelectItemViewType.viewPage, PageItems);
                WriteItems(writer, enSelectItemViewType.viewColumn, ColumnItems);
                WriteItems(writer, enSelectItemViewType.viewRow, RowItems);
                WriteItems(writer, enSelectItemViewType.viewData, DataItems);
                WriteItems(writer, enSelectItemViewType.viewSingle, SingleItems);
                WriteItems(writer, enSelectItemViewType.viewHidden, HiddenItems);
                WriteItems(writer, enSelectItemViewType.viewSelect, SelectedItems);
                WriteItems(writer, enSelectItemViewType.viewSelectAll, SelectedItemsAll);
                WriteItems(writer, enSelectItemViewType.viewVariable, VariableItems);

                writer.WriteStartElement("FilteredItems");
                foreach (MetaItemBase item in AllFilterItems) item.Serialize(writer);
                writer.WriteEndElement();

                if (useSQL)
                {
                    writer.WriteStartElement("SQLInfo");
                    writer.WriteAttributeString("SQLText", SQLText ?? "");
                    writer.WriteEndElement();
                }
                if (!string.IsNullOrEmpty(OutputDocumentXML))
                {
                    writer.WriteStartElement("OutputDocumentXML");
                    writer.WriteRaw(OutputDocumentXML);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            return output.ToString();
        }

        private static void WriteItems(XmlWriter writer, enSelectItemViewType view, MetaItemCollection items)
        {
            if (items == null || items.Count == 0) return;
            writer.WriteStartElement("SelectedItems");
            // LoadLayoutInfo reads controlType as the view number plus one.
            writer.WriteAttributeString("controlType", ((int)view + 1).ToString());
            foreach (MetaItemBase item in items) item.Serialize(writer);
            writer.WriteEndElement();
        }
    }
}
