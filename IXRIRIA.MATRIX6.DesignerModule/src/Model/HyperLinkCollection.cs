/*
 * Holds a document's cell hyperlink models and builds them from XML. Deserialize turns each
 * CellEvents element into a HyperlinkModel and reads to the end of the reader instead of stopping
 * at a closing tag.
 */
using IXRIRIA.ZENRELIO.Core.Util;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Xml;

namespace IXRIRIA.MATRIX6.DesignerModule.Model
{
    /// <summary>
    /// HyperLink 컬렉션
    /// </summary>
    [ComVisible(true)]
    public class HyperLinkCollection : List<HyperlinkModel>, IDisposable
    {
        /// <summary>
        /// Controll 리소스 해제
        /// </summary>
        public void Dispose()
        {
            foreach (HyperlinkModel item in this)
                item.Dispose();
        }
        /// <summary>
        ///  Xml Reader를 사용해서 HyperLink 목록을 구성한다.
        /// </summary>
        /// <param name="reader">Xml Reader</param>
        /// <returns>HyperLinkCollection</returns>
        public static HyperLinkCollection Deserialize(XmlReader reader)
        {
            HyperLinkCollection collection = new HyperLinkCollection();
            try
            {
                // Any exception is logged and swallowed. The caller then gets the models read
                // before the failure, with no sign that reading stopped early.
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (reader.Name == "CellEvents")
                        {
                            HyperlinkModel hLink = HyperlinkModel.Deserialize(reader);
                            collection.Add(hLink);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Exception, ex.ToString());
            }
            return collection;
        }
    }
}
