/*
 * Wraps an Excel worksheet COM object together with a generated sheet code, its name, and its
 * refresh and execute settings, and converts that state to and from XML. Assigning SheetObject
 * copies the worksheet's name into Name, and Dispose releases the COM object. Serialize writes a
 * Sheet element with attributes and the refresh settings, which the XmlReader overload of
 * Deserialize reads back. The string overload instead builds a model from a template XML's Info
 * and ExecuteProperty elements.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;
using Microsoft.Office.Interop.Excel;
using System.Runtime.InteropServices;
using Excel=Microsoft.Office.Interop.Excel;



namespace IXRIRIA.MATRIX6.DesignerModule.Model
{
    [ComVisible(true)]
    [DataContract]
    public partial class SheetModel : ISheetModel, IDisposable
    {
        private object _sheetProperty;

        private Microsoft.Office.Interop.Excel.Worksheet _sheetObject;

        public bool Synced { get; set; }

        public MCV.Model.WorkSheet ConditionSheetObject { get; set; }

        [DataMember]
        public string ConditionSheetCode { get; set; }

        [DataMember]
        public string Code { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public BookModel Parent { get; set; }

        [DataMember]
        public RefreshPropertyModel RefreshProperty { get; set; }

        [DataMember]
        public ExecutePropertyModel ExecuteProperty { get; set; }



        /// <summary>
        /// The setter stores the field before reading Name through the getter, so Name reflects the
        /// new worksheet. A null value leaves the previous Name in place.
        /// </summary>
        public Microsoft.Office.Interop.Excel.Worksheet SheetObject
        {
            get
            {
                return _sheetObject;
            }
            set
            {
                IXRIRIA.ZENRELIO.Core.Util.CommonAction.TryCachAction(() =>
                {
                    _sheetObject = value;

                    if (value != null)
                    {
                        Name = SheetObject.Name;
                    }
                },
                     "i-MATRIX.DesignerModule");
            }
        }

        /// <summary>
        /// Both property models are created here, so Serialize and the string Deserialize can use
        /// them without null checks.
        /// </summary>
        public SheetModel()
        {
            ExecuteProperty = new ExecutePropertyModel();
            RefreshProperty = new RefreshPropertyModel();
        }

        public SheetModel(Excel.Worksheet shObj)
            :this()
        {
            SheetObject = shObj;
            // A new key with the SH prefix is made only when a worksheet is wrapped. The
            // parameterless constructor leaves Code to be read from XML or set elsewhere.
            Code = IXRIRIA.ZENRELIO.Core.Data.MTXEncoder.GetUniqueKey("SH");
        }

        public void Dispose()
        {
            IXRIRIA.ZENRELIO.Core.Util.CommonAction.TryCachAction(() =>
            {
                if (SheetObject != null)
                {
                    // FinalReleaseComObject drops all references held by the runtime wrapper, so
                    // other holders of the same wrapper can no longer use it. Clearing the field
                    // afterwards makes a second Dispose do nothing.
                    Marshal.FinalReleaseComObject(_sheetObject);
                    _sheetObject = null;
                }
            },
                     "i-MATRIX.DesignerModule");
        }

        public void Serialize(XmlWriter writer)
        {
            writer.WriteStartElement("Sheet");
            writer.WriteAttributeString("Code", Code);
            writer.WriteAttributeString("Name", Name);
            writer.WriteAttributeString("ConditionSheetCode", ConditionSheetCode);
            // Refresh settings nest inside Sheet. ExecuteProperty and the condition sheet object
            // are not written.
            RefreshProperty.Serialize(writer);


            writer.WriteEndElement();
        }

        public static SheetModel Deserialize(XmlReader reader)
        {
            SheetModel obj = new SheetModel();

            // Attributes are read while the reader still sits on the Sheet start element, before
            // the loop moves it on.
            obj.Code = reader.GetAttribute("Code");
            obj.Name = reader.GetAttribute("Name");
            obj.ConditionSheetCode = reader.GetAttribute("ConditionSheetCode");

            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.Name == "RefreshProperty") obj.RefreshProperty = RefreshPropertyModel.Deserialize(reader);
                }

                // Stopping at the closing Sheet tag leaves the caller's reader on that end tag, so
                // sibling sheets can be read next.
                if (reader.NodeType == XmlNodeType.EndElement && reader.Name == "Sheet") break;
            }

            return obj;
        }

        //Excel Report Publish를 위한 메서드(Template XML Data를 Catalog하여 SheetModel을 생성)
        public static SheetModel Deserialize(string strxml)
        {
            SheetModel obj = new SheetModel();

            XDocument doc = XDocument.Parse(strxml);
            //Info De-Serializing
            foreach (XElement childNode in doc.Descendants("Info").First().Nodes())
            {
                switch (childNode.Name.LocalName)
                {
                    case "Code":
                        break;
                    case "Name":
                        obj.Name = childNode.Value;
                        break;
                }
            }

            //ExecuteProperty
            obj.ExecuteProperty.Deserialize(doc.Descendants("ExecuteProperty").First());

            return obj;
        }
    }
}
