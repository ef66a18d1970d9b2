using System;

namespace IXRIRIA.ZENRELIO.Core
{
    /// <summary>
    /// Holds repository metadata for a report file upload. All members are plain auto-properties
    /// with no validation, so nulls and default values (IsUpdate false, FileSize 0) pass through as
    /// set.
    /// </summary>
    public class FileUploadTag
    {
        /// <summary> 리포지토리에 저장된 레포트 코드 </summary>
        public string ReportCode { get; set; }
        /// <summary> 레포트명 </summary>
        public string ReportName { get; set; }
        /// <summary> 저장되는 레포트명 </summary>
        public string SaveReportName { get; set; }
        /// <summary> 폴더 코드 </summary>
        public string FolderCode { get; set; }
        /// <summary> 폴더명 </summary>
        public string FolderName { get; set; }
        /// <summary> 레포트 설명 </summary>
        public string ReportDesc { get; set; }
        /// <summary> 파일 크기 </summary>
        public double FileSize { get; set; }
        /// <summary> SourceCode(reserved) </summary>
        public string SourceCode { get; set; }
        /// <summary> 레포트 타입 </summary>
        public int Type { get; set; }
        /// <summary> DBMS 코드 </summary>
        public string DBMSCode { get; set; }
        /// <summary> 모듈 코드 </summary>
        public string ModuleCode { get; set; }
        /// <summary> 사용자 코드 </summary>
        public string UserCode { get; set; }
        /// <summary> 파일 속성 </summary>
        public uint Attributes { get; set; }
        /// <summary> 임의의 객체 보관 </summary>
        public object Tag { get; set; }

        /// <summary> 기존 보고서를 Update 한다면 true, 기본값은 false </summary>
        public bool IsUpdate { get; set; }        
        /// <summary> 파일 Log 저장 유무 </summary>
        public bool IncludeLog { get; set; }
        /// <summary> 사용자 Ip </summary>
        public string IpAddress { get; set; }
    }
}
