using System;
using System.Collections.Generic;
using System.Net;

namespace iCANVAS.Module.WebService
{
    public class WebServiceClientArgs : EventArgs
    {
        /// <summary>
        /// Success starts true, so a call counts as successful unless something sets it false.
        /// </summary>
        private bool mSuccess = true;


        public WebServiceClientArgs(CallBackFunction callback)
        {
            // Only the callback is set here. Success stays true, and Message, Tag and the other
            // results stay null until filled.
            CallBack = callback;
        }


        /// <summary>
        /// Tag carries caller-defined context alongside the callback for handling the result.
        /// </summary>
        public WebServiceClientArgs(CallBackFunction callback, object tag)
        {
            CallBack = callback;
            Tag = tag;
        }
        /// <summary>
        /// Web Service 호출 성공 여부 기본값 true
        /// </summary>
        
         public  bool Success
         {
             get
             {
                 return mSuccess;
             }
             set
             {
                 mSuccess = value;
             }
         }
        /// <summary>
        /// Web Service 호출시 발생한 메시지
        /// </summary>
         public string Message { get; set; }
        /// <summary>
        /// Web Service 호출 결과 (text/html 등으로 응답되는 경우)
        /// </summary>
         public string ResponseData { get; set; }
        /// <summary>
        /// 데이터 조회 결과 테이블
        /// </summary>
         public System.Data.DataTable DataTable { get; set; }
        /// <summary>
        /// Web Service 호출 후 실행 요청한 (Async)수행후 실행 하는 함수의 대리자
        /// </summary>
         public CallBackFunction CallBack { get; set; }
        /// <summary>
        /// Web Serviec 호출시 사용한 사용자 정의 개체 (서비스 호출 후 결과값 처리에 필요한경우 호출시 Tag에 저장함)
        /// </summary>
         public object Tag { get; set; }
        /// <summary>
        /// 웹서비스 호출하여 돌아올때 구분하기 위해 호출시 사용하는 별도의 필드
        /// </summary>
         public string Command { get; set; }
        /// <summary>
        /// 서비스호출 실패시 전역 처리할 에러코드
        /// </summary>
         public string ErrorCode { get; set; }
        /// <summary>
        /// 파일 형태인경우 돌려받은 파일 스트림
        /// </summary>
         public System.IO.Stream Stream { get; set; }
         /// <summary>
         /// Request, FormData and FormDataBoundary have no defaults and stay null until assigned.
         /// </summary>
         public HttpWebRequest Request { get; set; }
         public Dictionary<string,string> FormData { get; set; }
         public string FormDataBoundary { get; set; }
    }
}
