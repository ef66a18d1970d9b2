/*
 * A variant of APIDocument whose token lookups resolve only plain class names and parent members,
 * without the base class's getObject and getScriptClass handling, and whose single-argument loader
 * ignores empty XML so the current catalogue stays.
 */
using System;

namespace iCanvasDesigner.Models.API
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class APIDocumentServer : APIDocument
    {
        public APIDocumentServer()
        {
        }

        public override Class getClass(Token tocken, Class parentClass)
        {
            if (parentClass == null)
            {
                if (this.Classes == null) return null;
                foreach (Class cls in this.Classes)
                {
                    if (cls.Name.Equals(tocken.Name)) return cls;
                    if (cls.Name + "[]" == tocken.Name) return cls;
                }
                return null;
            }
            else
            {
                // Resolution goes through the base string overload, so the DataSet, DataTable and
                // "Name[]" handling still apply.
                string returnName = parentClass.getMemberReturnTypeName(tocken.Name);
                return getClass(returnName, null);
            }
        }

        public override void LoadDocument(string xml)
        {
            try
            {
                if (string.IsNullOrEmpty(xml)) return;
                this.DeSerializeXML(xml);
            }
            catch (Exception ex)
            {
                iCANVAS.Common.LogManager.WriteLog("APIDocumentServer.LoadDocument()", ex);
            }
        }

    }
}
