/*
 * Supplies the fixed option lists for the CRUD designer's combo boxes: comparison operators, value
 * formats, key types, reference types, linked-cell calculation types and placement settings. Each
 * method builds and returns a new BindingList, so a caller can change its copy without affecting
 * other callers, and the item order is the order shown. The last two lists take their text from
 * LanguageManager labels, while the rest use fixed English strings.
 */
using IXRIRIA.MATRIX.MultiLanguagePack;
using System;
using System.ComponentModel;

namespace IXRIRIA.MATRIX6.DesignerModule.CommonUI.CRUD
{
    public class ComboList
    {
        public ComboList()
        {
        }

        public BindingList<String> GetConditionData()
        {
            BindingList<String> list = new BindingList<String>();
            list.Add("=");
            list.Add("<");
            list.Add(">");
            list.Add("<=");
            list.Add(">=");
            list.Add("IN");
            list.Add("NOT IN");
            list.Add("LIKE");
            list.Add("NOT LIKE");
            list.Add("BETWEEN");
            list.Add("NOT BETWEEN");
            return list;
        }

        public BindingList<String> GetFormat()
        {
            BindingList<String> list = new BindingList<String>();
            list.Add("Numeric");
            list.Add("String");
            list.Add("DateTime8");
            list.Add("DateTimeNow");
            return list;
        }

        public BindingList<String> GetKeyType()
        {
            BindingList<String> list = new BindingList<String>();
            list.Add("NotNull");
            list.Add("NullAble");
            list.Add("Primary");
            return list;
        }

        public BindingList<String> GetRefType()
        {
            BindingList<String> list = new BindingList<String>();
            list.Add("Row");
            list.Add("Column");
            list.Add("User Define");
            list.Add("Data");
            return list;
        }

        /// <summary>
        ///  링크된 셀 계산형식[Custom,Cell Selected]
        /// </summary>
        public BindingList<String> GetLinkCellType()
        {
            BindingList<String> list = new BindingList<String>();
            list.Add(LanguageManager.lblCustom);
            list.Add(LanguageManager.lblCellSelected);
            return list;
        }

        /// <summary>
        /// Labels are read from LanguageManager on each call, so the item text depends on the
        /// language loaded at that moment, while the three items keep this order whatever their
        /// text.
        /// </summary>
        public BindingList<String> GetUseSetting()
        {
            BindingList<String> list = new BindingList<String>();
            list.Add(LanguageManager.lblRight);
            list.Add(LanguageManager.lblBottom);
            list.Add(LanguageManager.lblDatasetWindow);
            return list;
        }
    }
}
