/*
 * Shared string constants for meta items: root item codes, a default date pattern list and two
 * delimiters.
 */
namespace IXRIRIA.MATRIX6.DesignerModule.Model.iMETA
{
    public class MetaConstants
    {
        //클래스 최상위 아이템의 코드명
        public const string ROOT_ITEM_CODE = "*ROOT*";
        public const string USERDEFINE_ROOT_ITEM_CODE = "USERDEFINED_ROOT";

        /// <summary>
        /// Holds two date patterns separated by a semicolon.
        /// </summary>
        public const string DEFAULT_DATE_FORMAT = "YYYY-MM-DD;YYYYMMDD";

        public const string FormulaDelimiter = "<@!@>";
        public const string LableFieldDelimiter = "<@u@>";
    }


}
