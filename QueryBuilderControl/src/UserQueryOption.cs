/*
 * Holds the user's query-builder options, starting from fixed defaults that a comma-separated
 * "key=value" string can override. The string constructor chains to the default constructor and
 * then applies each recognised pair. getValueString writes the same keys back in that format, so
 * its output can be passed to the string constructor to restore the options.
 */
using System;

namespace QueryBuilderControl
{
    public class UserQueryOption
    {
        /// <summary>
        /// 사용자 Option Object 생성
        /// </summary>
        public UserQueryOption()
        {
            // Every later parse starts from these defaults. EnableAutoLink and
            // MaxColumnAliasLength are not set here, so they stay false and 0.
            Syntax = QueryBuilder.Diagram.Core.enSQLSyntaxType.Oracle;
            UseSahemaName = true;
            DoubleQuotationType = QueryBuilder.Diagram.Core.enDoubleQuotationType.Always;
            ColumnAlias = QueryBuilder.Diagram.Core.enColumnAliasType.OwnerTable;
            UseAutoGroup = false;
        }
        /// <summary>
        /// 사용자 Option Object 생성
        /// </summary>
        /// <param name="data">Key=Value</param>
        public UserQueryOption(string data) : this()
        {
            try
            {
                // Null or empty input keeps every default from the chained constructor.
                if (String.IsNullOrEmpty(data)) return;
                string[] aSep = new string[] { "," };
                string[] sData = data.Split(aSep, StringSplitOptions.RemoveEmptyEntries);
                foreach (string item in sData)
                {
                    // A pair such as "syntax=" splits into one part and "a=b=c" into three, so
                    // both are skipped. Unknown or differently cased keys match no case and are
                    // ignored, and a repeated key overwrites the earlier value.
                    string[] aL = item.Split(new string[] { "=" }, StringSplitOptions.RemoveEmptyEntries);
                    if (aL.Length != 2)
                    {
                        continue;
                    }
                    switch (aL[0])
                    {
                        case "syntax":
                            try
                            {
                                // The cast does not check that the integer names a defined enum
                                // member. A non-numeric value is caught and leaves the current
                                // value.
                                Syntax = (QueryBuilder.Diagram.Core.enSQLSyntaxType)Convert.ToInt32(aL[1]);
                            }
                            catch
                            {

                            }
                            break;
                        case "alias":
                            try
                            {
                                ColumnAlias = (QueryBuilder.Diagram.Core.enColumnAliasType)Convert.ToInt32(aL[1]);
                            }
                            catch
                            {
                            }
                            break;
                        case "useschema":
                            // Only the exact text "1" sets the flag, so "true" and "0" both give
                            // false.
                            UseSahemaName = "1".Equals(aL[1]);
                            break;
                        case "usequot":
                            // This key has no inner catch, so a non-numeric value reaches the
                            // outer catch and stops the pairs after it from being applied.
                            DoubleQuotationType = (QueryBuilder.Diagram.Core.enDoubleQuotationType)Convert.ToInt32(aL[1]);
                            break;
                        case "grouped":
                            UseAutoGroup = "1".Equals(aL[1]);
                            break;
                        case "autolink":
                            EnableAutoLink = "1".Equals(aL[1]);
                            break;
                        case "aliaslen":
                            try
                            {
                                MaxColumnAliasLength = Convert.ToInt32(aL[1]);
                            }
                            catch (Exception)
                            {

                            }
                            break;
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// 옵션 Object를 String 값으로 반환
        /// </summary>
        /// <returns>key=Value</returns>
        public string getValueString()
        {
            string result = "";
            // Flags are written as "1" or "0" and enums as integers. With the defaults this yields
            // useschema=1,grouped=0,autolink=0,aliaslen=0.
            result = String.Format("syntax={0},alias={1},useschema={2},usequot={3},grouped={4},autolink={5},aliaslen={6}", (int)Syntax, (int)ColumnAlias, UseSahemaName ? "1" : "0", (int)DoubleQuotationType, UseAutoGroup ? "1" : "0", EnableAutoLink ? "1" : "0", MaxColumnAliasLength);
            return result;
        }
        public QueryBuilder.Diagram.Core.enSQLSyntaxType Syntax
        {
            get; set;
        }
        /// <summary>
        /// 스키마 이름 사용여부
        /// </summary>
        public bool UseSahemaName
        {
            get; set;
        }
        /// <summary>
        /// 따옴표 사용 타입
        /// </summary>
        public QueryBuilder.Diagram.Core.enDoubleQuotationType DoubleQuotationType
        {
            get; set;
        }
        public bool UseAutoGroup
        {
            get; set;
        }
        public QueryBuilder.Diagram.Core.enColumnAliasType ColumnAlias
        {
            get; set;
        }
        public bool EnableAutoLink
        {
            get; set;
        }  
        /// <summary>
        /// Stays 0 unless an "aliaslen" pair supplies a number.
        /// </summary>
        public int MaxColumnAliasLength
        {
            get; set;
        }
    }
}
