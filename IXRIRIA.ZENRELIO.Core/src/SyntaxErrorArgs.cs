namespace IXRIRIA.ZENRELIO.Core
{
    /// <summary> 문법 에러 </summary>
    public class SyntaxErrorArgs
    {
        /// <summary> 오류 메세지 </summary>
        public string ErrorMessage { get; set; }
        /// <summary> 라인 </summary>
        public int Row { get; set; }
        /// <summary> 열 </summary>
        public int Column { get; set; }
        /// <summary> 쿼리 </summary>
        public string SQLText { get; set; }
    }
}
