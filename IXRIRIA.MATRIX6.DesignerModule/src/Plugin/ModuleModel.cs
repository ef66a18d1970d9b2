using System.Collections.Generic;

namespace IXRIRIA.MATRIX6.DesignerModule.Plugin
{
    /// <summary>
    /// 모듈의 파라미터 정의 모델
    /// </summary>
    public class ModuleParam
    {
        /// <summary>
        /// 파라미터 기본값
        /// </summary>
        public string DEFAULT_VALUE { get; set; }

        /// <summary>
        /// 파라미터가 속한 모듈 코드
        /// </summary>
        public string MODULE_CODE { get; set; }

        /// <summary>
        /// Null 허용 여부
        /// </summary>
        public string NULLABLE { get; set; }

        /// <summary>
        /// 파라미터 타입 속성
        /// </summary>
        public string PARAM_TYPE { get; set; }

        /// <summary>
        /// 파라미터 순서 속성
        /// </summary>
        public int PARAM_SEQ { get; set; }

        /// <summary>
        /// 파라미터 설명 속성
        /// </summary>
        public string PARAM_DESCRIPTION { get; set; }

        /// <summary>
        /// Holds the current value, separate from DEFAULT_VALUE.
        /// </summary>
        public string Value { get; set; }

        public string ATTR1 { get; set; }
        public string ATTR2 { get; set; }
        public string ATTR3 { get; set; }
    }

    public class ModuleModel
    {
        public string MODULE_CODE { get; set; }
        public string MODULE_SUBJECT { get; set; }
        public string MODULE_TYPE { get; set; }

        /// <summary>
        /// Not initialized here, so it is null until the loader assigns it.
        /// </summary>
        public List<ModuleParam> MODULE_PARAMS { get; set; }
    }

}
