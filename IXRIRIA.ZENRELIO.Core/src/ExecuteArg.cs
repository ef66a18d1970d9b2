using System;
using System.Collections.Generic;
using System.Web;
using IXRIRIA.ZENRELIO.Core.Data;

namespace IXRIRIA.ZENRELIO.Core
{
    /// <summary>
    /// Post 방식의 인자
    /// </summary>
    public class PostParamArg
    {
        public PostParamArg(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; set; }
        public string Value { get; set; }
    }

    /// <summary>
    /// 쿼리 수행시 기본 매개변수
    /// </summary>
    public class ExecuteArg
    {
        /// <summary> i-MATRIX 서버 URL</summary>
        public string ServerURL { get; set; }

        /// <summary> event 조회를 위한 hashcode </summary>
        public string HashCode{ get; set; }

        /// <summary>클라이언트가 업데이트 작업을 하는가(도시락 보고서에서만 사용됨)</summary>
        public bool ExecuteDML{ get; set; }

        /// <summary>DBMS코드</summary>
        public string ConnectionCode{ get; set; }

        /// <summary>MDX</summary>
        public string SQLText{ get; set; }
    
        /// <summary>접속자 코드</summary>
        public string UserCode{ get; set; }

        /// <summary>페이지 단위 문서인 경우, 페이지 크기 </summary>
        public long PageSize{ get; set; }

        /// <summary>페이지 단위 문서인 경우, 페이지 번호</summary>
        public long CurrentPage{ get; set; }

        /// <summary>최대 조회수</summary>
        public long MaxRecord{ get; set; }

        /// <summary>접속할 DSN의 스키마 타입</summary>
        public long SchemaType { get; set; }

        /// <summary>DBMS가 SapBw 시스템인 경우 접속할 System Name</summary>
        public string SID { get; set; }

        /// <summary>임의로 보낼 구분자/컬럼명/SAP 한글로그인(KOKR)</summary>
        public string Others { get; set; }

        /// <summary>Xml DataSet의 속성</summary>
        public enCacheOption CacheOption { get; set; }

        /// <summary> Document Mode 보고서의 유형 </summary>
        public enDBType DBType { get; set; }

        /// <summary> 접속할 파일명 (로컬) </summary>
        public string FileName { get; set; }

        /// <summary> template </summary>
        public object Template { get; set; }

        /// <summary> 행 구분자 </summary>
        public string RowDelimiter { get; set; }

        /// <summary> 열 구블자 </summary>
        public string ColDelimiter { get; set; }

        /// <summary> 텍스트 문서의 인코딩 형식 </summary>
        public enTextEncoding TextEncoding { get; set; }

        /// <summary> MTXShuttle 사용 SQL일 경우  true를 설정 </summary>
        public bool IsDebugMode { get; set; }

        /// <summary> 서비스별 SQL 타입을 구분 </summary>
        public string NewSqlType { get; set; }

        /// <summary>
        /// HashCode is fixed once per instance as a GUID's 32 hex digits, with hyphens removed and
        /// in upper case. Every MakePostData call on the same instance therefore sends the same
        /// hashcode.
        /// </summary>
        public ExecuteArg(string serverURL)
        {
            this.ServerURL = serverURL;
            this.HashCode = Guid.NewGuid().ToString().Replace("-", "").ToUpper();
        }

        /// <summary>
        /// Builds a form-encoded body. SQLText, UserCode, Others, Template and every postParams
        /// value are SEED-encrypted and then URL-encoded. ConnectionCode, SID, FileName, the
        /// delimiters, NewSqlType and the postParams names are appended as they are, so they must
        /// already be form-safe.
        /// </summary>
        public string MakePostData(List<PostParamArg> postParams = null)
        {
            string PostData = "";

            // Connection, sqlText and UID are always present, even when their values are null or
            // empty.
            PostData = string.Format("Connection={0}&sqlText={1}&UID={2}",
                                          ConnectionCode,
                                          HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, SQLText)),
                                          HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, UserCode)));

            if(ExecuteDML == true) PostData += "&ExecuteDML=1";
            PostData += string.Format("&hashcode={0}", HashCode);

            if(!string.IsNullOrEmpty(SID))
                PostData += string.Format("&SID={0}", SID);

            if(!string.IsNullOrEmpty(Others))
            {
                var dataOthers = HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, Others));
                PostData += string.Format("&Others={0}", dataOthers);
                // The same encrypted Others value is sent under two keys, Others and attr3.
                PostData += string.Format("&attr3={0}", dataOthers);
            }

            if(0 < MaxRecord)
                PostData += string.Format("&MaxRecord={0}", MaxRecord);

            // With paging on, MaxRecord is appended a second time using PageSize. For example,
            // MaxRecord=1000, CurrentPage=3 and PageSize=50 give
            // "&MaxRecord=1000&paging=3|50&MaxRecord=50".
            if(0 < PageSize)
            {
                PostData += string.Format("&paging={0}|{1}", this.CurrentPage, this.PageSize);
                PostData += string.Format("&MaxRecord={0}", this.PageSize);
            }

            if(!string.IsNullOrEmpty(this.FileName))
            {
                PostData += string.Format("&fname={0}", this.FileName);
            }

            if(Template != null)
                PostData += string.Format("&template={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, Template.ToString())));

            // For SAP BW the schema type is sent as the literal 2, not taken from the SchemaType
            // property.
            if(this.DBType == enDBType.DBSAPBW)
                PostData += "&SchemaType=2";

            if(!string.IsNullOrEmpty(RowDelimiter))
                PostData += string.Format("&RowDelimiter={0}", RowDelimiter);

            if(!string.IsNullOrEmpty(ColDelimiter))
                PostData += string.Format("&ColDelimiter={0}", ColDelimiter);

            // TextEncoding is sent only for ANSI, as its integer enum value. Other encodings send
            // no key.
            if(this.TextEncoding == enTextEncoding.encANSI)
                PostData += string.Format("&TextEncoding={0}", (int)this.TextEncoding);

            if(postParams != null)
            {
                foreach(var item in postParams)
                {
                    PostData += string.Format("&{0}={1}", item.Name, HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, item.Value)));
                }
                postParams = null;
            }

            if(IsDebugMode)
            {
                PostData += "&isDebugMode=true";
            }

            if (!string.IsNullOrEmpty(NewSqlType))
            {
                PostData += string.Format("&newSqlType={0}", NewSqlType);
            }
            return PostData;
        }
    }
}
