/*
 * Holds a document's field items and a version string as an XmlSerializer-friendly object, and
 * turns it to and from XML text. Before serialising, ExportXML calls UpdateFormulaEx, which writes
 * into each summary field's FormulaEx the field's formula with references to other summary fields
 * expanded inline. Summary formulas may hold a before and an after part joined by "<@!@>", and the
 * roll-up type decides which parts are used. getFieldsFromFormula is a static helper that lists
 * the bracketed names used in a formula, and GetMetaFieldDocumentByXml builds a new instance from
 * XML text.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using IxriRia.Meta.Base;
using IxriRia.Meta.Const;

namespace IxriRia.Meta.Doc
{
    /// <summary>
    /// XmlInclude lets XmlSerializer write and read MetaFieldItem objects held in the base-typed
    /// collection.
    /// </summary>
    [Serializable()]
    [XmlInclude(typeof(MetaFieldItem))]
    public class MetaFieldDocument
    {
        /// <summary>
        /// UpdateFormulaEx iterates this collection as MetaFieldItem, so any other item type makes
        /// the foreach cast throw.
        /// </summary>
        private BaseItemCollection FMetaFieldCollection;
        /// <summary>
        /// 文档版本；版本未空或者为1.0的时候；文档中公式对应的公式ID为Caption，现需要改为ID；因此在保存时，会将转换后的公式放在FormulaEx节点上，下次读取文档的时候，需要更新公式。
        /// </summary>
        private string FVersion = "1.1";

        [XmlAttribute("Version")]
        public string Version
        {
            get
            {
                return FVersion;
            }
            set
            {
                FVersion = value;
            }
        }
        public MetaFieldDocument()
        {
            FMetaFieldCollection = new BaseItemCollection();
        }        

        /// <summary>
        /// 2014-07-15 实现升级之后公式更替计算【仅汇总类型的公式才会更替】
        /// </summary>
        public void UpdateFormulaEx()
        {
            // Works in two stages: it clears FormulaEx and collects the summary fields, then
            // expands each summary field's formula against all the others.
            string formula = "";
            BaseItemCollection SummaryFields = new BaseItemCollection();

            //新建公式时是否存在没有输入内容的情况；为应对该情况；在该处对公式做了非空判断；去除小部分冗余内容
            //同时筛选出带有汇总的公式项
            foreach (MetaFieldItem field in MetaFieldCollection)
            {
                // Every field's FormulaEx is cleared, so after the update only fields handled by
                // the final switch below hold a value.
                field.FormulaEx = "";
                if (!string.IsNullOrEmpty(field.Formula))
                {
                    // Only fields with a non-empty formula and the OFWC_FieldFormulaEx type take
                    // part, both as fields to expand and as the source of substitutions.
                    if (field.FIeldType == IxriRia.Meta.Const.enMetaFieldType.OFWC_FieldFormulaEx)
                    {
                        SummaryFields.Add(field);
                    }
                }
            }
            
            String tempSummaryFormulaBefore = "";
            String tempSummaryFormulaAfter = "";
            String tempSummaryFormulaBefore_1 = "";
            String tempSummaryFormulaAfter_1 = "";
            
            foreach (MetaFieldItem field in SummaryFields)
            {
                formula = field.Formula;
                // The field's own formula is split into before and after parts according to its
                // roll-up type. Total uses both parts, ANC keeps the whole formula as the after
                // part, and DES keeps it as the before part.
                switch (field.RollUpType)
                {
                    case enSummaryRollUpType.Total:
                        // StringSplitOptions.None keeps empty parts. For example "a<@!@>b" gives
                        // "a" and "b", "<@!@>b" gives "" and "b", and "a" alone gives before "a"
                        // with after "".
                        string[] arrSummaryFormula = formula.Split(new string[] { "<@!@>" }, StringSplitOptions.None);
                        if (arrSummaryFormula.Length >= 2)
                        {
                            tempSummaryFormulaBefore = arrSummaryFormula[0];
                            tempSummaryFormulaAfter = arrSummaryFormula[1];
                        }
                        else
                        {
                            tempSummaryFormulaBefore = arrSummaryFormula[0];
                            tempSummaryFormulaAfter = "";
                        }                        

                        break;
                    case enSummaryRollUpType.ANC:
                        tempSummaryFormulaBefore = "";
                        tempSummaryFormulaAfter = formula;
                        break;
                    case enSummaryRollUpType.DES:
                        tempSummaryFormulaBefore = formula;
                        tempSummaryFormulaAfter = "";
                        break;

                }
                // Repeats until a pass changes nothing, so nested references are expanded in full.
                // E.g. if A is "[B]+1" and B is "[C]*2", pass one gives "([C]*2)+1" and pass two
                // puts C's formula in. Two fields that refer to each other never reach a fixed
                // point, so the passes stop after as many as there are summary fields.
                int passes = 0;
                do
                {
                    string sBeforeAppOld = tempSummaryFormulaBefore;
                    string sAfterAppOld = tempSummaryFormulaAfter;
                    string sBeforeAppNew = tempSummaryFormulaBefore;
                    string sAfterAppNew = tempSummaryFormulaAfter;
                    for (int i = 0, Icount = SummaryFields.Count; i < Icount; i++)
                    {
                        MetaFieldItem curFeild = SummaryFields[i] as MetaFieldItem;
                        // A field never substitutes its own reference, so "[Id]" naming the field
                        // itself stays in the text.
                        if (field.Id == curFeild.Id) continue;
                        switch (curFeild.RollUpType)
                        {
                            case enSummaryRollUpType.Total:
                                // Each half of a Total field replaces "[Id]" in the matching half.
                                // For example, A = "[B]<@!@>[B]*2" with B = "x<@!@>y" becomes
                                // "(x)<@!@>(y)*2". If B has no separator, only the before half is
                                // substituted.
                                string[] arrCurSummaryFormula = curFeild.Formula.Split(new string[] { "<@!@>" }, StringSplitOptions.None);
                                if (arrCurSummaryFormula.Length >= 2)
                                {
                                    tempSummaryFormulaBefore_1 = arrCurSummaryFormula[0];
                                    tempSummaryFormulaAfter_1 = arrCurSummaryFormula[1];
                                    sBeforeAppNew = sBeforeAppNew.Replace("[" + curFeild.Id + "]", "(" + tempSummaryFormulaBefore_1 + ")");
                                    sAfterAppNew = sAfterAppNew.Replace("[" + curFeild.Id + "]", "(" + tempSummaryFormulaAfter_1 + ")");
                                }
                                else
                                {
                                    tempSummaryFormulaBefore_1 = arrCurSummaryFormula[0];
                                    sBeforeAppNew = sBeforeAppNew.Replace("[" + curFeild.Id + "]", "(" + tempSummaryFormulaBefore_1 + ")");
                                }   
                                break;
                            case enSummaryRollUpType.ANC:
                            case enSummaryRollUpType.DES:
                                // RemoveEmptyEntries drops empty parts, so "<@!@>y" yields one
                                // part, "y", and takes the single-part branch below.
                                string[] arrFormula = curFeild.Formula.Split(new string[] { "<@!@>" }, StringSplitOptions.RemoveEmptyEntries);
                                if (arrFormula.Length >= 2)
                                {
                                    tempSummaryFormulaBefore_1 = arrFormula[0];
                                    tempSummaryFormulaAfter_1 = arrFormula[1];
                                    // The after text is filled from the second part and the before
                                    // text from the first part.
                                    sAfterAppNew = sAfterAppNew.Replace("[" + curFeild.Id + "]", "(" + tempSummaryFormulaAfter_1 + ")");
                                    sBeforeAppNew = sBeforeAppNew.Replace("[" + curFeild.Id + "]", "(" + tempSummaryFormulaBefore_1 + ")");
                                    // This second pair of calls changes something only if the text
                                    // inserted just above itself contains the same "[Id]" token.
                                    sAfterAppNew = sAfterAppNew.Replace("[" + curFeild.Id + "]", "(" + tempSummaryFormulaBefore_1 + ")");
                                    sBeforeAppNew = sBeforeAppNew.Replace("[" + curFeild.Id + "]", "(" + tempSummaryFormulaAfter_1 + ")");
                                }
                                else
                                {
                                    // With one part, that part replaces the reference in both the
                                    // before and the after text.
                                    tempSummaryFormulaBefore_1 = arrFormula[0];
                                    sAfterAppNew = sAfterAppNew.Replace("[" + curFeild.Id + "]", "(" + tempSummaryFormulaBefore_1 + ")");
                                    sBeforeAppNew = sBeforeAppNew.Replace("[" + curFeild.Id + "]", "(" + tempSummaryFormulaBefore_1 + ")");
                                }   
                                break;
                        }
                    }
                    // The pass compares the concatenated halves before and after substitution; an
                    // unchanged result means no reference to another summary field is left to
                    // expand.
                    if (sBeforeAppOld + sAfterAppOld == sBeforeAppNew + sAfterAppNew) break;
                    tempSummaryFormulaBefore = sBeforeAppNew;
                    tempSummaryFormulaAfter = sAfterAppNew;
                }
                while (++passes < SummaryFields.Count);
                // The result is rebuilt in the field's own shape: Total rejoins both halves with
                // "<@!@>", ANC keeps the after text and DES the before text. Any other roll-up
                // type matches no case, and FormulaEx stays "".
                switch (field.RollUpType)
                {
                    case enSummaryRollUpType.Total:
                        field.FormulaEx = tempSummaryFormulaBefore + "<@!@>" + tempSummaryFormulaAfter;
                        break;
                    case enSummaryRollUpType.ANC:
                        field.FormulaEx = tempSummaryFormulaAfter;
                        break;
                    case enSummaryRollUpType.DES:
                        field.FormulaEx = tempSummaryFormulaBefore;
                        break;
                }
            }
        }

        /// <summary>
        /// Scans the formula one character at a time and collects each name written between square
        /// brackets outside single quotes. Names are trimmed and kept once. For example
        /// "[A]+'[B]'+[ A ]+[C]" gives A and C.
        /// </summary>
        public static BaseItemCollection getFieldsFromFormula(string formula)
        {
            BaseItemCollection createinfo = new BaseItemCollection();
            try
            {
                // A null formula throws here; the error is logged and an empty collection is
                // returned.
                char[] charsArray = formula.ToCharArray();
                bool lflag1 = false;
                bool lflag2 = false;
                string s = "";
                for (int i = 0; i < charsArray.Length; i++)
                {
                    switch (charsArray[i])
                    {
                        case '[':
                            // Inside single quotes, lflag1 is set and brackets are ignored, so
                            // quoted text such as '[x]' adds nothing.
                            if (!lflag1)
                            {
                                if (!lflag2)
                                {
                                    lflag2 = true;
                                }
                                else
                                {
                                    // A second "[" met inside a name becomes part of that name;
                                    // "[a[b]" yields "a[b".
                                    s = s + charsArray[i];
                                }
                            }
                            break;
                        case ']':
                            if (!lflag1)
                            {
                                if (lflag2)
                                {
                                    // Empty brackets "[]" add nothing. A name that is only spaces
                                    // is added as "" after trimming.
                                    if (!string.IsNullOrEmpty(s))
                                    {
                                        if (!createinfo.ContainsKey(s.Trim()))
                                        {
                                            createinfo.Add(s.Trim());
                                        }
                                        s = "";
                                    }
                                    lflag2 = false;
                                }
                            }
                            break;
                        case '\'':
                            lflag1 = !lflag1;
                            break;
                        // Tabs and line breaks are dropped everywhere, even inside a name, so a
                        // name split across lines is joined together.
                        case '\t':
                        case '\n':
                        case '\r':
                            break;
                        default:
                            if (lflag2)
                            {
                                s = s + charsArray[i];
                            }
                            break;
                    }
                }
            }
            catch (Exception e) { IxriRia.Meta.Util.Logger.GetInstance().WriteLog(null, "MetaFieldDocument.getFieldsFromFormula()", "", e); }
            // A name whose closing "]" never comes is discarded.
            return createinfo;
        }

        /// <summary>
        /// Computes FormulaEx first, so the serialized items carry the expanded formulas. It then
        /// serializes this object through XmlSerializer into memory and returns the text.
        /// </summary>
        public string ExportXML()
        {
            string Result = "";
            UpdateFormulaEx();
            XmlSerializer ser = new XmlSerializer(typeof(MetaFieldDocument));
            MemoryStream ms = new MemoryStream();
            XmlTextWriter writer = null;
            try
            {
                writer = new XmlTextWriter(ms, Encoding.UTF8);
                ser.Serialize(writer, this);
                ms.Seek(0, SeekOrigin.Begin);
                // Encoding.UTF8 adds a byte order mark, and StreamReader drops it on reading, so
                // the string begins with the XML declaration.
                using (StreamReader reader = new StreamReader(ms))
                {
                    Result = reader.ReadToEnd();
                }
            }
            finally
            {
                if (writer != null) writer.Dispose();
                if (ms != null) ms.Dispose();
            }
            return Result;
        }
        /// <summary>
        /// The collection is serialized as a MetaFieldCollection element, and its items are
        /// resolved through the XmlInclude on the class.
        /// </summary>
        [XmlElement("MetaFieldCollection")]
        public BaseItemCollection MetaFieldCollection
        {
            get { return FMetaFieldCollection; }
            set { FMetaFieldCollection = value; }
        }
        /// <summary>
        /// Builds and returns a new instance from the XML and leaves this instance unchanged. A
        /// null string or malformed XML throws to the caller, since nothing here catches it.
        /// </summary>
        public MetaFieldDocument GetMetaFieldDocumentByXml(string xml)
        {
            MetaFieldDocument MetaFieldDocument = new MetaFieldDocument();
            XmlSerializer ser = new XmlSerializer(typeof(MetaFieldDocument));
            byte[] buffer = StrToByteArray(xml);
            Stream xml2 = new MemoryStream(buffer);
            // The instance created above is replaced by the deserialized one, so only the XML's
            // version and collection are used.
            MetaFieldDocument = (MetaFieldDocument)ser.Deserialize(xml2);
            xml2.Close();
            return MetaFieldDocument;
        }
        /// <summary>
        /// UTF-8 bytes without a byte order mark, which the deserializer reads as UTF-8 by default.
        /// </summary>
        private byte[] StrToByteArray(string str)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            return encoding.GetBytes(str);
        }
    }
}
