/*
 * Holds connection settings as a plain mutable object: a user code, a department path, four URLs
 * (service, upload, download, export), a record limit and the repository database type. Each value
 * sits in a private field behind a get/set property with no checks, so whatever is assigned,
 * including null, is stored as given. The constructor sets only the record limit.
 */
namespace MatrixReportEditor
{
    /// <summary>
    /// 연결옵션정보
    /// </summary>
    public class ConnectionOptionInfo
    {
        /// <summary>
        /// Starts as an empty string, so UserCode reads non-null before assignment, while the other
        /// string fields read null until set.
        /// </summary>
        string mUserCode = "";

        string mUserDeptPathInfo;
        string mServiceURL;
        string mUploadURL;
        string mDownLoadURL;
        string mExportURL;
        /// <summary>
        /// The setter has no range check, so zero or negative limits are stored unchanged.
        /// </summary>
        long mMaxRecordCount;
        /// <summary>
        /// Until assigned, this reads as the enum's zero value, which is the default for any enum
        /// field.
        /// </summary>
        IXRIRIA.ZENRELIO.Core.enDBType mRepositoryDbType;

        /// <summary>
        /// 생성자
        /// </summary>
        public ConnectionOptionInfo()
        {
            // Assigned through the property, so a new instance reports 100 until a caller
            // overwrites it.
            MaxRecordCount = 100;
        }
        /// <summary>
        /// 사용자코드
        /// </summary>
        public string UserCode
        {
            get
            {
                return mUserCode;
            }
            set
            {
                mUserCode = value;
            }
        }

        /// <summary>
        /// 사용자부서경로정보
        /// </summary>
        public string UserDeptPathInfo
        {
            get { return mUserDeptPathInfo; }
            set { mUserDeptPathInfo = value; }
        }
        /// <summary>
        /// ServiceURL
        /// </summary>
        public string ServiceURL
        {
            get { return mServiceURL; }
            set { mServiceURL = value; }
        }
        /// <summary>
        /// UploadURL
        /// </summary>
        public string UploadURL
        {
            get { return mUploadURL; }
            set { mUploadURL = value; }
        }
        /// <summary>
        /// DownLoadURL
        /// </summary>
        public string DownLoadURL
        {
            get { return mDownLoadURL; }
            set { mDownLoadURL = value; }
        }
        /// <summary>
        /// ExportURL
        /// </summary>
        public string ExportURL
        {
            get { return mExportURL; }
            set { mExportURL = value; }
        }
        /// <summary>
        /// 최대레코드수
        /// </summary>
        public long MaxRecordCount
        {
            get { return mMaxRecordCount; }
            set { mMaxRecordCount = value; }
        }
        /// <summary>
        /// 저장소DB유형
        /// </summary>
        public IXRIRIA.ZENRELIO.Core.enDBType RepositoryDbType
        {
            get { return mRepositoryDbType; }
            set { mRepositoryDbType = value; }
        }
    }
}
