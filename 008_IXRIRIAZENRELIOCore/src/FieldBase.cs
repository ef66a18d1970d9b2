using System.Windows.Markup;

namespace IXRIRIA.ZENRELIO.Core
{
    public class FieldBase
    {
        #region [ Field ]
        #region  Value   
        public object Value { get; set; }
        #endregion 

        #endregion

        #region [Method]
        #region  ToString  
        /// <summary>
        /// 설명 : Value 의 문자열 반환
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Returns an empty string when Value is null.
            return Value == null ? string.Empty : Value.ToString();
        }
        #endregion 

        #endregion
        
    }
}
