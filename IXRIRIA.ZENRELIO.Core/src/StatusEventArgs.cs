using System;

namespace IXRIRIA.ZENRELIO.Core
{
    public class StatusEventArgs : EventArgs
    {
        /// <summary>에러 메세지</summary>
        public string ErrorMessage { get; set; }

        /// <summary>처리 결과코드 (enErrorCode)</summary>
        public enErrorCode Code { get; set; }

        /// <summary>진행상태</summary>
        public int Progress { get; set; }

        /// <summary>상태 정보</summary>
        public string Status { get; set; }

        /// <summary>제목</summary>
        public string Title { get; set; }

        /// <summary>태그(각종 오브젝트)</summary>
        public object Tag{ get; set; }

        private bool isCanceled = false;
        /// <summary>작업 중지 여부 : 처리중 이 값을 true로 반환하여 작업을 중지시킴 </summary>
        public bool IsCanceled { get { return isCanceled; } set { isCanceled = value; } }

        /// <summary>요청 처리 시간</summary>
        public DateTime RequestStartTime { get; set; }

        /// <summary>응답 처리 시작 시간</summary>
        public DateTime ReceiveStartTime { get; set; }

        /// <summary>응답 처리 완료 시간</summary>
        public DateTime ReceiveEndTime { get; set; }

        /// <summary>수신된 데이터 길이</summary>
        public long ReceiveBytes { get; set; }

        /// <summary>DataTable 생성 시작 시간</summary>
        public DateTime DataTableCreateStartTime { get; set; }

        /// <summary>DataTable 생성 완료 시간</summary>
        public DateTime DataTableCreateEndTime { get; set; }

        /// <summary>
        /// Clear resets Progress and Status, so both must be assigned after it.
        /// </summary>
        public StatusEventArgs(string status, int progress)
        {
            Clear();
            this.Progress = progress;
            this.Status = status;
        }

        /// <summary>
        /// 인수를 초기화 합니다.
        /// </summary>
        public void Clear()
        {
            Code = enErrorCode.errNone;
            ErrorMessage = string.Empty;
            Progress = 0;
            Status = string.Empty;
        }
    }
}
