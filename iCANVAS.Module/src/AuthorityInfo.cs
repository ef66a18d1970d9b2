namespace iCANVAS.Module
{
    /// <summary>
    /// 사용자의 사번, 권한정보(개발자,승인자가 모듈에서 이용)
    /// </summary>
    public static class AuthorityInfo
    {
        /// <summary>
        /// These are process-wide static values, so every reader sees the last assignment.
        /// </summary>
        public static string UserCode { get; set; }
        public static string UserName { get; set; }
        public static string DocumentVersion { get; set; }
    }
}
