/*
 * Reads a layout XML string forward-only and fills the given MetaLayoutArgs. Header attributes
 * come from MetaItemLayoutInfo and SQL text from SQLInfo. Each MetaItemProperty is deserialized
 * and routed to the collection chosen by the latest section element through activeView. Filter
 * items are linked to parents already read, forming a tree, and after a UserDefineItems section
 * every later item goes under a synthetic root instead. When the feature bit is set, the
 * formula-item manager is cleared at the header and filled from SelectedItems at the end.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Controls;
using IXRIRIA.MATRIX6.DesignerModule.Model.iMETA;
using IXRIRIA.MATRIX6.DesignerModule.Util;

namespace IXRIRIA.MATRIX6.DesignerModule.Model.iMETA
{
    using IXRIRIA.ZENRELIO.Core.Data;

    /// <summary>
    /// 레이아웃 정보 Loader
    /// </summary>
    public class MetaItemLoader
    {
        /// <summary>
        /// A bit mask tested against Global.Property.EnableFeature; the formula steps in
        /// LoadLayoutInfo run only when this bit is set.
        /// </summary>
        private const int FormulaFeatureFlag = 8192;

        public static bool IsMergeMetaViewDocument(string layoutInfoXML)
        {
            bool merge = false;
            // The marker must appear after position 0. A string beginning with it returns false,
            // while "<MergeMetaViewLayout" finds it at 1 and returns true.
            if (0 < layoutInfoXML.IndexOf("MergeMetaViewLayout"))
                merge = true;

            return merge;
        }
        public static MetaLayoutArgs LoadLayoutInfo(string layoutInfoXML, MetaLayoutArgs args)
        {
            bool IsOldFilterVersion = false;
            // The input is trimmed because whitespace before an XML declaration makes XmlReader
            // fail.
            StringReader stringReader = new StringReader(layoutInfoXML.Trim());
            MetaItemBase filterroot = null;

            // A scratch collection reused by every filter item for the parent-code lookup below.
            MetaItemCollection items = new MetaItemCollection();
            XmlReader reader = XmlReader.Create(stringReader);
            // Chooses the target collection for MetaItemProperty elements and keeps its value
            // until the next section element.
            int activeView = 0;
          
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (args.MetaViewType == enMetaViewType.viewMerge)
                    {
                        // In merge views, a non-empty Childs subtree is skipped by reading up to
                        // the first Childs end tag. That end tag matches none of the branches
                        // below.
                        if (reader.Name == "Childs" && !reader.IsEmptyElement)
                        {
                            while (reader.Read())
                            {
                                if (reader.NodeType == XmlNodeType.EndElement && reader.Name == "Childs")
                                {
                                    break;
                                }
                            }
                        }
                    }                    
                    if (reader.Name == "MetaItemLayoutInfo")
                    {
                        if ((Global.Property.EnableFeature & FormulaFeatureFlag) == FormulaFeatureFlag)
                        {
                            MetaFormulaItemManager.Instance.Clear();
                        }

                        args.MetaCode = reader.GetAttribute("sourceCode");

                        // An absent or empty attribute gives false, "0" gives false, and any other
                        // value gives true.
                        if ( !String.IsNullOrEmpty(reader.GetAttribute("DistinctRecord")) )
                            args.DistinctRecord = (reader.GetAttribute("DistinctRecord").ToString() == "0" ? false : true);
                        else
                            args.DistinctRecord = false;

                        string strSelectType = null;
                        try
                        {
                            // GetAttribute returns null when the attribute is absent, so ToString
                            // throws and the catch leaves strSelectType null.
                            strSelectType = reader.GetAttribute("SelectType").ToString();
                        }
                        catch
                        {
                        }
                        if (!String.IsNullOrEmpty(strSelectType))
                        {
                            IsOldFilterVersion = true;
                            // Parsing ignores case; a value naming no enSelectType member throws
                            // out of this method.
                            args.SelectType = (enSelectType)Enum.Parse(typeof(enSelectType), strSelectType, true);
                        }

                        args.HavingOperator = reader.GetAttribute("HavingOperator");
                        try
                        {
                            args.ViewerVersion = reader.GetAttribute("ViewerVersion");
                        }
                        catch { }
                    }
                    else if (reader.Name == "SelectedItems")
                    {
                        // controlType n maps to enSelectItemViewType value n - 1 below. An absent
                        // attribute converts to 0, which maps to -1.
                        activeView = Convert.ToInt16(reader.GetAttribute("controlType"));
                    }
                    else if (reader.Name == "FilteredItems")
                    {
                        // A fixed value, so filter properties map to enum value 4 after the minus
                        // one below.
                        activeView = 5;
                    }
                    else if (reader.Name == "UserDefineItems")
                    {
                        // The root is never reset, so every later MetaItemProperty attaches to it
                        // rather than to a view collection.
                        activeView = -1;
                        args.UserDefineItemRoot = new MetaItemBase() { Code = "USERDEFINED_ROOT" };
                    }
                    else if (reader.Name == "SQLInfo")
                    {
                        // With the meta server disabled, the stored SQL text is decrypted first;
                        // ReplaceXMLText is applied in both cases.
                        if (!Global.Property.DisableMetaServer)
                            args.SQLText = MetaItemBase.ReplaceXMLText(reader.GetAttribute("SQLText"));
                        else
                            args.SQLText = MetaItemBase.ReplaceXMLText(MTXEncoder.Decrypt(enEncodeType.secode, reader.GetAttribute("SQLText")));
                    }
                    else if (reader.Name == "GridProperties")
                    {
                        // continue only moves to the next node, so GridProperties' child elements
                        // are still visited by this loop.
                        continue;
                    }
                    else if (reader.Name == "OutputDocumentXML")
                    {
                        // ReadInnerXml moves the reader past the whole element, so nodes inside it
                        // are not handled here.
                        args.OutputDocumentXML = reader.ReadInnerXml();
                    }
                    else if (reader.Name == "MetaItemProperty")
                    {
                        MetaItemCollection targetItems = null;
                        // The section value is shifted down by one before matching. A value with
                        // no case leaves targetItems null, and the item joins no view collection.
                        switch ((enSelectItemViewType)activeView - 1)
                        {
                            case enSelectItemViewType.viewPage:
                                targetItems = args.PageItems;
                                break;
                            case enSelectItemViewType.viewColumn:
                                targetItems = args.ColumnItems;
                                break;
                            case enSelectItemViewType.viewRow:
                                targetItems = args.RowItems;
                                break;
                            case enSelectItemViewType.viewData:
                                targetItems = args.DataItems;
                                break;
                            case enSelectItemViewType.viewFilter:
                                targetItems = args.FilterItems;
                                break;
                            case enSelectItemViewType.viewSingle:
                                targetItems = args.SingleItems;
                                break;
                            case enSelectItemViewType.viewHidden:
                                targetItems = args.HiddenItems;
                                break;
                            case enSelectItemViewType.viewSelect:
                                targetItems = args.SelectedItems;
                                break;
                            case enSelectItemViewType.viewSelectAll:
                                targetItems = args.SelectedItemsAll;
                                break;
                            case enSelectItemViewType.viewVariable:
                                targetItems = args.VariableItems;
                                break;
                            default:
                                targetItems = null;
                                break;
                        }
                        MetaItemBase item = MetaItemBase.DeSerialize(reader);
                        // LanguageCode falls back to MetaitemCode before data and filter items
                        // overwrite MetaitemCode with SourceCode, so it keeps the original code.
                        if (string.IsNullOrEmpty(item.LanguageCode))
                        {
                            item.LanguageCode = item.MetaitemCode;
                        }

                        if (!string.IsNullOrEmpty(item.LanguageCode))
                        {
                            // Keeps the first description seen for each language code.
                            if (!args.LanguageCodes.ContainsKey(item.LanguageCode))
                                args.LanguageCodes.Add(item.LanguageCode, item.Description);
                        }

                        if (args.UserDefineItemRoot != null)
                        {
                            args.UserDefineItemRoot.Childs.Add(item);
                            item.ParentCode = "USERDEFINED_ROOT";
                        }
                        else
                        {
                            if (activeView - 1 == (int)enSelectItemViewType.viewData || activeView - 1 == (int)enSelectItemViewType.viewFilter)
                            {
                                item.MetaitemCode = item.SourceCode;
                            }

                            if (activeView - 1 == (int)enSelectItemViewType.viewFilter)
                            {
                                // The parent must already be in FilterItems; otherwise the indexer
                                // gives null and the item stays unlinked.
                                MetaItemBase parent = targetItems[item.ParentCode];
                                // The *ROOT* operator item becomes the tree root used by the
                                // formula step.
                                if (item.Type == enMetaItemType.filterOperator && item.Code == "*ROOT*")
                                    filterroot = item;
                                if (parent != null)
                                    parent.Childs.Add(item);

                                args.AllFilterItems.Add(item);

                                if ((Global.Property.EnableFeature & FormulaFeatureFlag) == FormulaFeatureFlag)
                                {
                                    if (item.Code != "*ROOT*")
                                    {
                                        // Passes filterroot and the shared items collection to
                                        // MetaLayoutArgs.GetAllChilds. If this item's code is then
                                        // found, that entry's ParentCode replaces the one read
                                        // from XML.
                                        MetaLayoutArgs.GetAllChilds(filterroot, items);
                                        MetaItemBase fitem = items[item.Code];
                                        if (fitem != null)
                                            item.ParentCode = fitem.ParentCode;
                                    }
                                }
                            }

                            // Add(item, false) replaces any stored item with the same code.
                            if (targetItems != null)
                                targetItems.Add(item);
                        }
                    }
                }
            }

            if ((Global.Property.EnableFeature & FormulaFeatureFlag) == FormulaFeatureFlag)
            {
                // Runs once after the whole document, so the manager sees every selected item.
                MetaFormulaItemManager.Instance.SetFormulaItems(args.SelectedItems);
            }

            // Stores the untrimmed input string.
            args.LayoutInfoXML = layoutInfoXML;

            return args;
        }
    }
}
