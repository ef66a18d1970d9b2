/*
 * Carries one execution request as an internal data holder: connection code, schema, parent key,
 * an arbitrary tag and the execution type. No constructor sets anything, so strings and Tag read
 * null and ExecuteType its zero value until assigned.
 */
using System;

namespace MatrixReportEditor
{
    /// <summary>
    /// 실행예약정보
    /// </summary>
    class ExecuteReserveInfo
    {
        string mConnectionCode;
        string mSchema;
        string mParentKey;
        /// <summary>
        /// Typed as Object, so callers must cast it back to whatever they stored.
        /// </summary>
        Object mTag;
        enExecuteType mExecuteType;

        /// <summary>
        /// 연결식별자
        /// </summary>
        public string ConnectionCode
        {
            get { return mConnectionCode; }
            set { mConnectionCode = value; }
        }
        /// <summary>
        /// 스키마
        /// </summary>
        public string Schema
        {
            get { return mSchema; }
            set { mSchema = value; }
        }
        /// <summary>
        /// 상위키
        /// </summary>
        public string ParentKey
        {
            get { return mParentKey; }
            set { mParentKey = value; }
        }
        /// <summary>
        /// 태그
        /// </summary>
        public Object Tag
        {
            get { return mTag; }
            set { mTag = value; }
        }
        /// <summary>
        /// 실행유형
        /// </summary>
        public enExecuteType ExecuteType
        {
            get { return mExecuteType; }
            set { mExecuteType = value; }
        }
    }
}
