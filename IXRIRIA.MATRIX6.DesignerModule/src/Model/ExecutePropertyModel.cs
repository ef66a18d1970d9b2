/*
 * Holds a sheet's run settings: before and after macros, execute type, a refresh flag and row and
 * column counts. It is a data contract, so a data-contract serializer carries these six
 * properties. The XML hooks do no real work: Serialize opens elements without content, and
 * Deserialize reads child names but sets nothing. After an XML load, the properties keep their
 * defaults: null macros, zero counts, false, and the enum's zero value.
 */
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;

namespace IXRIRIA.MATRIX6.DesignerModule.Model
{
    /// <summary>
    /// Under DataContract, only members marked DataMember are serialized, and they take their
    /// property names as element names.
    /// </summary>
    [DataContract]
    public class ExecutePropertyModel
    {
        [DataMember]
        public string BeforeMacro { get; set; }

        [DataMember]
        public string AfterMacro { get; set; }

        [DataMember]
        public enExecuteType ExecuteType { get; set; }

        [DataMember]
        public bool ActiveRefresh { get; set; }

        /// <summary>
        /// Stored as long, so a DataMember round trip is not limited to int range.
        /// </summary>
        [DataMember]
        public long ColumnCount { get; set; }

        [DataMember]
        public long RowCount { get; set; }

        /// <summary>
        /// Both calls open an element named ExecuteProperty, and neither is closed here, so any
        /// caller must balance the writer's element stack itself.
        /// </summary>
        public void Serialize(XmlWriter writer)
        {
            writer.WriteStartElement("ExecuteProperty");

            // The second start element is nested inside the first, so the output reads
            // ExecuteProperty within ExecuteProperty.
            writer.WriteStartElement("ExecuteProperty");
        }

        /// <summary>
        /// Every known child name falls through to break, so no property is assigned from the XML.
        /// Only element children are enumerated, so text and comment nodes are skipped.
        /// </summary>
        public void Deserialize(XElement element)
        {
            foreach (XElement childNode in element.Elements())
            {
                switch (childNode.Name.LocalName)
                {
                    case "AlertMessage":
                        break;
                    case "LastExecuteTimeCell":
                        break;
                    case "RefreshList":
                        break;
                    case "BeforeMacro":
                        break;
                    case "AfterMacro":
                        break;
                    case "EnableParamBinding":
                        break;
                    case "EnableInputDialog":
                        break;
                    case "ASyncMode":
                        break;
                    case "AlertMessageSec":
                        break;
                    // Both ActiveRefresh and ActivateRefresh are recognised as names, and neither
                    // is mapped onto the ActiveRefresh property.
                    case "ActiveRefresh":
                        break;
                    case "ActivateRefresh":
                        break;
                    case "DeleteMissingItem":
                        break;
                    case "RowCount":
                        break;
                    case "ColumnCount":
                        break;
                    case "WriteCount":
                        break;
                    case "LastStartTime":
                        break;
                    case "LastEndTime":
                        break;
                    case "LastElapsedTime":
                        break;
                    case "OutputDataType":
                        break;
                    case "SupportRecordset":
                        break;
                    case "ListSplitRowCount":
                        break;
                    case "LimitMemorySize":
                        break;
                    case "AutoCalculation":
                        break;
                    // Unknown child names fall here and are ignored without an exception.
                    default:
                        break;
                }
            }
        }
    }
}
