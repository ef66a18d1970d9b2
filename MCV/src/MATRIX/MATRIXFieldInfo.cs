/*
 * Holds two small data types: a name/value pair that implements IRangeValue, and a serializable
 * record that locates a pivot field by sheet, pivot and field name.
 */
using System;
using System.Runtime.Serialization;

using MCV.Model;

namespace MCV.MATRIX
{
    public class RangeValue : IRangeValue
    {
        public RangeValue()
        {
        }
        public RangeValue(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; set; }
        public string Value { get; set ;}
    }
    /// <summary>
    /// PivotField information 
    /// </summary>
    [Serializable()]
    [DataContract]
    public class ExcelPivotField
    {
        public ExcelPivotField(string sheetName, string pvtName, string fldName)
        {
            SheetName = sheetName;
            PivotName = pvtName;
            FieldName = fldName;
        }
        public ExcelPivotField()
        { }
        [DataMember]
        public string SheetName { get; set; }
        [DataMember]
        public string PivotName { get; set; }
        [DataMember]
        public string FieldName { get; set; }
        public override string ToString()
        {
            // Joins the three parts with "!", so sheet Sales, pivot P1 and field Region give
            // "Sales!P1!Region". A null part prints as empty.
            return string.Format("{0}!{1}!{2}", SheetName, PivotName, FieldName);
        }
    }
}
