/*
 * Keeps one shared list of meta items and links each item to the selected items that its formula
 * names in square brackets. SetFormulaItems reads FormulaEx, or Formula when FormulaEx is empty,
 * collects each bracketed name, and adds a deep clone of the first non-calculated selected item
 * whose code matches.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;


namespace IXRIRIA.MATRIX6.DesignerModule.Model.iMETA
{
    /// <summary>
    /// 功能描述：公式项管理类。
    /// </summary>
    public class MetaFormulaItemManager
    {
        public MatrixProperty Property { get; set; }

        private static MetaFormulaItemManager instance = null;

        private MetaFormulaItemManager()
        {
        }

        /// <summary>
        /// The instance is created on first read and reused afterwards, and the private constructor
        /// makes this the only way to obtain one.
        /// </summary>
        public static MetaFormulaItemManager Instance
        {
            get
            {
                if (instance == null)
                    instance = new MetaFormulaItemManager();
                return instance;
            }
        }

        private List<MetaItemBase> itemList = new List<MetaItemBase>();

        /// <summary>
        /// Returns the live list, so whatever callers add here is what SetFormulaItems walks.
        /// </summary>
        public  List<MetaItemBase> ItemList { get { return itemList; } }        

        public void Clear()
        {
            itemList.Clear();
        }


        #region setFormulaItems

        /// <summary>
        /// 设置公式项。
        /// </summary>
        public void SetFormulaItems(MetaItemCollection selectItems)
        {
            string formula = string.Empty;
            List<string> tempFormulaItems = new List<string>();
            foreach (MetaItemBase item in itemList)
            {
                tempFormulaItems.Clear();
                // A new collection is assigned on each pass so links from an earlier call never
                // pile up.
                item.FormulaItems = new MetaItemCollection();
                formula = item.Formula;
                if (!string.IsNullOrEmpty(item.FormulaEx))
                    formula = item.FormulaEx;
                // The lazy match keeps "[A]+[B]" as the two names "A" and "B" rather than one
                // capture "A]+[B".
                foreach (Match m in Regex.Matches(formula, Regex.Escape(@"[") + @"(.*?)\]"))
                {
                    tempFormulaItems.Add(m.Groups[1].Value);
                }
                // A code that appears twice in the formula is looked up, and added, once for each
                // appearance.
                for (int j = 0; j < tempFormulaItems.Count; j++)
                {
                    for (int i = 0; i < selectItems.Count; i++)
                    {
                        if (selectItems[i].Type == enMetaItemType.CalcField)//计算字段特殊处理
                            continue;
                        if (selectItems[i].MetaitemCode == tempFormulaItems[j])
                        {
                            item.FormulaItems.Add(selectItems[i].DeepClone(), false);
                            break;
                        }
                    }
                }
            }
        }
        #endregion

    }
}
