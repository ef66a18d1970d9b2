/*
 * Turns diagram tables, columns and link conditions into SQL text pieces by overriding QueryHelper
 * hooks, while BuildQuery itself is left to the base class. A formula field is always written as
 * its GetCalcFormula text in parentheses, and any other field as its table alias, a dot and its
 * name. Select columns get an AS label taken from the cut Description, or from Name when the
 * description is empty. In the select part, grouping reads Document, so Document must be set
 * before select columns are asked for.
 */
using System;
using QueryBuilder.Diagram.Info;

namespace QueryBuilder.Diagram.Core
{
    public class MariaQueryBuilder : QueryHelper
    {
        public MariaQueryBuilder()
        {
        }

        /// <summary>
        /// The document passed here is handed to the base class. getColumnQuery later reads
        /// Document.GroupUse and Document.GroupColumns from it.
        /// </summary>
        public MariaQueryBuilder(DiagramDocument doc)
            : base(doc)
        {
        }

        ~MariaQueryBuilder()
        {
            Document = null;
        }

        public override string BuildQuery()
        {
            return base.BuildQuery();
        }

        /// <summary>
        /// 테이블 쿼리를 리턴한다.
        /// </summary>
        /// <param name="table">테이블</param>
        /// <param name="useTableAlias">테이블 Alias 사용여부</param>
        public override string getTableQuery(TableInfo table, bool useTableAlias)
        {
            // For a File type the physical code is wrapped in parentheses, so it stands as a
            // subquery. For example, code "SELECT * FROM t" with alias "a" and useTableAlias set
            // gives "(SELECT * FROM t) a ".
            string query = string.Empty;

            if (table.Type == enMetaType.File)
                query = String.Format("({0})", table.PhysicalCode);
            else
                query = table.PhysicalCode;

            // The alias is padded with spaces on both sides, so the caller can append the next
            // keyword directly. Without an alias, the bare table text is returned.
            if (useTableAlias)
                query = query + " " + table.Alias + " ";

            return query;
        }

        /// <summary>
        ///  컬럼 쿼리를 리턴한다.
        /// </summary>
        /// <param name="fld">데이타 필드 정보</param>
        /// <param name="part">쿼리 파트</param>
        public override string getColumnQuery(TableFieldInfo fld, enQueryPart part, string extString)
        {
            // The group-by and where parts return the column with no label, and the order-by part
            // appends extString after it. For example, alias "o", name "price" and extString
            // "DESC" give "o.price DESC ". Any part not listed here reaches the labelled fallback
            // at the end.
            switch (part)
            {
                case enQueryPart.GroupByPart:
                    {
                        if (fld.DataType == enDataType.Formula)
                            return String.Format("({0}) ", GetCalcFormula(fld));
                        else
                            return String.Format("{0}.{1} ", fld.Parent.Alias, fld.Name);
                    }
                case enQueryPart.OrderByPart:
                    {
                        if (fld.DataType == enDataType.Formula)
                            return String.Format("({0}) {1} ", GetCalcFormula(fld), extString);
                        else
                            return String.Format("{0}.{1} {2} ", fld.Parent.Alias, fld.Name, extString);
                    }
                case enQueryPart.WherePart:
                    {
                        if (fld.DataType == enDataType.Formula)
                            return String.Format("({0})   ", GetCalcFormula(fld));
                        else
                            return String.Format("{0}.{1} ", fld.Parent.Alias, fld.Name);
                    }
                case enQueryPart.SelectPart:
                    {
                        // An aggregate is applied only when grouping is on and the field's Code is
                        // in GroupColumns. Otherwise control breaks out of the switch to the same
                        // labelled fallback.
                        if (Document.GroupUse && Document.GroupColumns.Contains(fld.Code))
                        {
                            switch (fld.GroupFunction)
                            {
                                // Example: alias "o", name "amount" and an empty Description give
                                // AVG(o.amount) AS "amount" , while a formula field gives
                                // AVG((formula)) with the same kind of label.
                                case enGroupFunc.Avg:
                                    if (fld.DataType == enDataType.Formula)
                                        return String.Format("AVG({0})   AS \"{1}\"  ", GetCalcFormula(fld),
                                            string.IsNullOrEmpty(fld.Description) ? fld.Name : GetCutColumnName(fld.Description));
                                    else
                                        return String.Format("AVG({0}.{1}) AS \"{2}\" ", fld.Parent.Alias, fld.Name,
                                            string.IsNullOrEmpty(fld.Description) ? fld.Name : GetCutColumnName(fld.Description));
                                case enGroupFunc.Count:
                                    if (fld.DataType == enDataType.Formula)
                                        return String.Format("COUNT({0})   AS \"{1}\"  ", GetCalcFormula(fld),
                                                string.IsNullOrEmpty(fld.Description) ? fld.Name : GetCutColumnName(fld.Description));
                                    else
                                        return String.Format("COUNT({0}.{1}) AS \"{2}\" ", fld.Parent.Alias, fld.Name,
                                            string.IsNullOrEmpty(fld.Description) ? fld.Name : GetCutColumnName(fld.Description));
                                case enGroupFunc.Max:
                                    if (fld.DataType == enDataType.Formula)
                                        return String.Format("MAX({0})   AS \"{1}\"  ",GetCalcFormula(fld),
                                                string.IsNullOrEmpty(fld.Description) ? fld.Name : GetCutColumnName(fld.Description));
                                    else
                                        return String.Format("MAX({0}.{1}) AS \"{2}\" ", fld.Parent.Alias, fld.Name,
                                            string.IsNullOrEmpty(fld.Description) ? fld.Name : GetCutColumnName(fld.Description));
                                case enGroupFunc.Min:
                                    if (fld.DataType == enDataType.Formula)
                                        return String.Format("MIN({0})   AS \"{1}\"  ", GetCalcFormula(fld),
                                                string.IsNullOrEmpty(fld.Description) ? fld.Name : GetCutColumnName(fld.Description));
                                    else
                                        return String.Format("MIN({0}.{1}) AS \"{2}\" ", fld.Parent.Alias, fld.Name,
                                            string.IsNullOrEmpty(fld.Description) ? fld.Name : GetCutColumnName(fld.Description));
                                case enGroupFunc.Summary:
                                    if (fld.DataType == enDataType.Formula)
                                        return String.Format("SUM({0})   AS \"{1}\"  ", GetCalcFormula(fld),
                                                string.IsNullOrEmpty(fld.Description) ? fld.Name : GetCutColumnName(fld.Description));
                                    else
                                        return String.Format("SUM({0}.{1}) AS \"{2}\" ", fld.Parent.Alias, fld.Name,
                                            string.IsNullOrEmpty(fld.Description) ? fld.Name : GetCutColumnName(fld.Description));
                                // No group function, or any value not listed, yields the plain
                                // labelled column, which matches the fallback output apart from
                                // spacing.
                                case enGroupFunc.None:
                                default:
                                    if (fld.DataType == enDataType.Formula)
                                        return String.Format("({0})   AS \"{1}\"  ", GetCalcFormula(fld),
                                                string.IsNullOrEmpty(fld.Description) ? fld.Name : GetCutColumnName(fld.Description));
                                    else
                                        return String.Format("{0}.{1} AS \"{2}\" ", fld.Parent.Alias, fld.Name,
                                            string.IsNullOrEmpty(fld.Description) ? fld.Name : GetCutColumnName(fld.Description));
                            }
                        }
                    }
                    break;
            }


            // Reached by select columns that take no aggregate and by any query part without its
            // own case.
            if (fld.DataType == enDataType.Formula)
                return String.Format("({0})  AS \"{1}\"  ",GetCalcFormula(fld), 
                                            string.IsNullOrEmpty(fld.Description) ? fld.Name : GetCutColumnName(fld.Description));
            else
                return String.Format("{0}.{1} AS \"{2}\" ", fld.Parent.Alias, fld.Name, 
                    string.IsNullOrEmpty(fld.Description) ? fld.Name : GetCutColumnName(fld.Description));
        }


        /// <summary>
        /// The alias and name are padded with spaces so the result can be joined with other SQL
        /// text without extra separators.
        /// </summary>
        protected override string GetColumnWithName(string alias, string name)
        {
            return String.Format(" {0}.{1} ", alias, name);
        }


        /// <summary>
        /// 연결조건 쿼리를 리턴한다.
        /// </summary>
        /// <param name="lnk"> 연결선 정보</param>
        public override string getOnQuery(LinkInfo lnk, bool reverse)
        {
            // The condition is built as left side, operator, then right side. Plain fields are
            // written as alias.name, each padded with spaces. For example, o.cust_id, "=" and c.id
            // give " o.cust_id  =  c.id ".
            string query = "";

            string fromAlias = lnk.From.Parent.Alias;
            string linkop = lnk.Operator;
            string toAlias = lnk.To.Parent.Alias;
            string fromFieldName = string.Empty;
            string toFieldName = string.Empty;

            // computed field 일 경우
            if (lnk.From.DataType == enDataType.Formula)
            {
                // A formula side is written only as its parenthesized formula, with no table alias
                // and no padding. The spaces around the operator still keep it apart from the
                // other side.
                fromFieldName = String.Format("({0})", GetCalcFormula(lnk.From));
                query = fromFieldName;
            }
            else
            {
                fromFieldName = lnk.From.Name;
                query = String.Format(" {0}.{1} ", fromAlias, fromFieldName);
            }

            // The operator text is inserted exactly as stored on the link, with no check or
            // mapping.
            query = query + " " + linkop + " ";

            // computed field 일 경우
            if (lnk.To.DataType == enDataType.Formula)
            {
                toFieldName = String.Format("({0})", GetCalcFormula(lnk.To));
                query += toFieldName;
            }
            else
            {
                toFieldName = lnk.To.Name;
                query += String.Format(" {0}.{1} ", toAlias, toFieldName);
            }

            return query;
        }
    }
}
