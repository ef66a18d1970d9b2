/*
 * Extends a meta layout with merge settings and four item collections. Serialize returns the
 * stored layout XML unless useSQL is set. With useSQL it builds a MergeMetaViewLayout document
 * holding the merge attributes, each non-merge view's layout, the merged folders and items, and
 * the base layout. GetMergeInfo parses saved XML, routing each item into the user folder or user
 * item collection by the last section element seen, and links it under a user folder parent when
 * one matches.
 */
using System;
using System.Xml;
using System.Runtime.InteropServices;
using System.IO;
using IXRIRIA.MATRIX6.DesignerModule.Util;

namespace IXRIRIA.MATRIX6.DesignerModule.Model.iMETA
{
    [ComVisible(true)]
    public class MergeLayoutArgs : MetaLayoutArgs
    {
        /// <summary>
        /// These private collections are reachable only from this class. Serialize writes them,
        /// while GetMergeInfo fills only the user pair.
        /// </summary>
        private MetaItemCollection _mergeitems;
        private MetaItemCollection _mergefolders;

        private MetaItemCollection _usermergeitems;
        private MetaItemCollection _usermergefolders;

        public bool IsFullouterMerge { get; set; }
        public int ViewCount { get;set;}
        public enMergeType MergeType { get; set; }

        public MergeLayoutArgs()
        {
            _mergeitems = new MetaItemCollection();
            _mergefolders = new MetaItemCollection();
            
            _usermergefolders = new MetaItemCollection();
            _usermergeitems = new MetaItemCollection();
        }

        /// <summary>
        /// Merge정보 저장을 위한 Serialize
        /// </summary>
        public override string Serialize(bool useSQL = false)
        {
            // Without useSQL the stored LayoutInfoXML is returned unchanged, and none of the
            // collections are consulted.
            if (!useSQL) return this.LayoutInfoXML;
            else
            {
                System.Text.StringBuilder output = new System.Text.StringBuilder();

                System.Xml.XmlWriterSettings settings = new System.Xml.XmlWriterSettings();
                // Writing to a StringBuilder still yields UTF-16 text, so the generated
                // declaration names utf-16 whatever this encoding says.
                settings.Encoding = new System.Text.UTF8Encoding(false);
                settings.ConformanceLevel = System.Xml.ConformanceLevel.Document;
                settings.Indent = true;

                XmlWriter writer = XmlWriter.Create(output, settings);

                writer.WriteStartElement("MergeMetaViewLayout");
                writer.WriteStartElement("MergeMetaItemLayoutInfo");
                // mergeCount counts every view, including merge views the loop skips.
                // activeViewIndex is always 1.
                writer.WriteAttributeString("mergeCount", this.Views.Count.ToString());
                writer.WriteAttributeString("activeViewIndex", "1");
                writer.WriteAttributeString("IsFullouterMerge", IsFullouterMerge.ToString());
                writer.WriteAttributeString("MergeType", MergeType.ToString());

                writer.WriteStartElement("MetaDocumentInfo");

                foreach (MetaLayoutArgs arg in this.Views)
                {
                    if (arg.MetaViewType == enMetaViewType.viewMerge)
                    {
                    }
                    else
                    {
                        writer.WriteStartElement("MetaDocumentAttribute");
                        writer.WriteAttributeString("sourceName", arg.SourceName);
                        // Each view's output begins with a UTF-16 declaration, which is removed
                        // before WriteRaw embeds it, because a declaration inside an element is
                        // not well-formed.
                        writer.WriteRaw(arg.Serialize(useSQL).Replace("<?xml version=\"1.0\" encoding=\"utf-16\"?>", ""));
                        writer.WriteEndElement();
                    }
                }

                writer.WriteStartElement("MergeInfo");

                writer.WriteStartElement("MergedFolderInfo");
                
                // Non-user folders precede user folders, and items below follow the same order.
                foreach (MetaItemBase itemBase in _mergefolders)
                    itemBase.Serialize(writer, false);

                foreach (MetaItemBase itemBase in _usermergefolders)
                    itemBase.Serialize(writer, false);
         
                writer.WriteEndElement();

                writer.WriteStartElement("MergedItemInfo");

                foreach (MetaItemBase itemBase in _mergeitems)
                    itemBase.Serialize(writer, false);


                foreach (MetaItemBase itemBase in _usermergeitems)
                    itemBase.Serialize(writer, false);

                writer.WriteEndElement();
                
                writer.WriteEndElement();

                writer.WriteStartElement("MergeViewLayoutInfo");
                // The base layout is embedded the same way, with its declaration stripped.
                writer.WriteRaw(base.Serialize(useSQL).Replace("<?xml version=\"1.0\" encoding=\"utf-16\"?>", ""));
                writer.WriteEndElement();

                // This closes MetaDocumentInfo, so MergeInfo and MergeViewLayoutInfo sit inside it
                // after the view entries. The next two lines close MergeMetaItemLayoutInfo and the
                // root.
                writer.WriteEndElement();

                writer.WriteEndElement();
                writer.WriteEndElement();
                // Close flushes pending output into the builder before ToString reads it.
                writer.Close();

                return output.ToString();
            }
        }

        /// <summary>
        /// Returns null in every case; its effect is adding items to the user collections, which
        /// are not cleared first.
        /// </summary>
        public MetaLayoutArgs GetMergeInfo(string layoutInfoXML)
        {
            StringReader strReader = new StringReader(layoutInfoXML);
            XmlReader reader = XmlReader.Create(strReader);

            MetaItemBase item = null;

            MetaItemCollection metaItemCollection = null;
            while(reader.Read())
            {
                if(reader.NodeType == XmlNodeType.Element)
                {
                    // The target follows the most recent section element, so items under
                    // MergedFolderInfo go to user folders and items under MergedItemInfo go to
                    // user items.
                    if (reader.Name == "MergedItemInfo")
                    {
                        metaItemCollection = this._usermergeitems;
                    }
                    else if (reader.Name == "MergedFolderInfo")
                    {
                        metaItemCollection = this._usermergefolders;
                    }

                    if (reader.Name == "MetaItemProperty")
                    {
                        item = MetaItemBase.DeSerialize(reader);
                        // If bit 8192 is set, every item is kept; otherwise only IsUserMode items
                        // are kept. For example, 8193 has the bit, while 4096 does not.
                        if ((Global.Property.EnableFeature & 8192) > 0)
                        {
                            // The parent is searched among user folders already read, so it must
                            // appear earlier in the XML. A null lookup skips the link.
                            MetaItemBase parentFolder = this._usermergefolders[item.ParentCode];
                            if (parentFolder != null)
                                parentFolder.Childs.Add(item, false);
                            metaItemCollection.Add(item, false);
                        }
                        else
                        {
                            if (item.IsUserMode)
                            {
                                MetaItemBase parentFolder = this._usermergefolders[item.ParentCode];
                                if (parentFolder != null)
                                    parentFolder.Childs.Add(item, false);
                                metaItemCollection.Add(item, false);
                            }
                        }
                    }
                    
                }
            }
           return null;
        }
    }
}
