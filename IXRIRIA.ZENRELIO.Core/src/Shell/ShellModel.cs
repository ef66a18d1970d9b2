/*
 * Acts as the client-side model for a shared file repository. It opens connections through
 * DataSourceFactory, calls numbered server services, and turns result tables into ShellItem
 * objects for browsing, locking, renaming, moving, deleting, uploading and downloading. Most
 * operations follow one pattern: open a fresh connection with GetConnection, subscribe to its
 * ExecuteCompleted event, start the request, then block on an AutoResetEvent until the handler
 * sets it, so the public methods behave synchronously. The constructor fills OrgList and
 * RepositoryDBType, which later queries pass to the server. Failures are reported through a false
 * or null return, a log entry, and on some paths the shared Status object or a message box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Data;
using System.IO;
using System.Threading;

using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Util;

namespace IXRIRIA.ZENRELIO.Core.Shell
{
    /// <summary>
    /// 쉘 모델 입니다. Shell과 제어하며 Shell에서 정보를 요청시 처리합니다.
    /// Database, 웹서비스의 처리 기능을 합니다.
    /// </summary>
    public class ShellModel
    {
        private ShellItemCollection _items;

        //Property
        /// <summary>
        /// 임시폴더의 경로를 가져오거나 설정합니다.
        /// </summary>
        public string TempPath { get; set; }
        /// <summary>
        /// 서버 URL 주소를 가져오거나 설정합니다.
        /// </summary>
        public string ServerURL { get; set; }
        /// <summary>
        /// 업로드 요청 URL 주소를 가져오거나 설정합니다.
        /// </summary>
        public string UploadURL { get; set; }
        /// <summary>
        /// 다운로드 요청 URL 주소를 가져오거나 설정합니다.
        /// </summary>
        public string DownloadURL { get; set; }
        /// <summary>
        /// 사용자 코드를 가져오거나 설정합니다.
        /// </summary>
        public string UserCode { get; set; }
        /// <summary>
        /// Quoted, comma-separated organization codes built by the constructor from GetOrgList, for
        /// example '','C','B','A'. The folder and file queries pass it unchanged as an argument, so
        /// its format must stay a list of single-quoted values.
        /// </summary>
        public string OrgList { get; set; }
        /// <summary>
        /// 저장소 DB TYPE을 가져오거나 설정합니다.
        /// </summary>
        public enDBType RepositoryDBType { get; set; }
        /// <summary>
        /// 모듈 코드 
        /// </summary>
        public string ModuleCode { get; set; }

        /// <summary>
        /// Shared status object that MoveObject, both DeleteObject overloads, CreateFolders and
        /// CreateFiles overwrite with errHttpCallback and the server reply when the reply lacks the
        /// success marker. Nothing in this class resets it on success, so read it only right after
        /// one of those methods returns false.
        /// </summary>
        public StatusEventArgs Status { get; set; }

        /// <summary>
        /// ShellModel의 새 인스턴스를 선언합니다.
        /// </summary>
        /// <param name="serverURL">서버 URL 주소</param>
        /// <param name="userCode">사용자 코드</param>
        public ShellModel(string serverURL, string userCode, string moduleCode)
        {
            // These values are stored before any server call because GetConnection and GetOrgList
            // read ServerURL and UserCode.
            ServerURL = serverURL;
            UserCode = userCode;
            ModuleCode = moduleCode;

            // Status must exist before any method that writes Status.Code, or those failure paths
            // would throw a null reference.
            Status = new StatusEventArgs("none", 0);

            // OrgList starts with an empty quoted value, so the list is never empty and every
            // organization code is appended after a comma.
            OrgList = "''";
            ShellItemCollection orgItem = GetOrgList(userCode);
            foreach(ShellItem item in orgItem)
            {
                // OrgList already holds '' when the loop starts, so this test is always true here;
                // organizations C, B and A produce '','C','B','A'.
                if (!string.IsNullOrEmpty(OrgList))
                    OrgList += ",";
                OrgList += string.Format("'{0}'", item.Code);
            }

            // A separate connection is opened only to read the repository database type, which
            // later service calls pass as RepositoryDBType.
            DataSourceBase conn = GetConnection();
            RepositoryDBType = conn.GetRepositoryDBInfo();
            _items = new ShellItemCollection();
        }

        /// <summary>
        /// Returns the chain of organizations from the user's own unit up through its ancestors,
        /// nearest first. It asks service R200 for the organization table and indexes every row by
        /// CODE. It takes the row whose USER_CODE is non-empty as the starting unit, then follows
        /// ParentCode links until a parent is not in the table. If the service reports an error,
        /// the returned collection is empty.
        /// </summary>
        public ShellItemCollection GetOrgList(string userCode)
        {
            ShellItemCollection allOrg = new ShellItemCollection();
            ShellItemCollection orgs = new ShellItemCollection();
            try
            {
                // When several rows carry a USER_CODE, the last one read becomes the starting
                // unit.
                string rootOrg = "";
                AutoResetEvent evt = new AutoResetEvent(false);
                DataSourceBase conn = GetConnection();
                // The handler runs when the service completes and must reach evt.Set on every
                // path, because WaitOne below has no timeout.
                conn.ExecuteCompleted += (s, e) =>
                {
                    if (e.Status.Code == enErrorCode.errNone)
                    {
                        // Every row becomes a department-type item in allOrg, so the walk below
                        // can look up any parent by code.
                        foreach (DataRow row in e.DataTable.Rows)
                        {
                            // CODE is read through GetFieldValue with an empty default, but
                            // ITEM_NAME and P_CODE are read directly from the row, so those two
                            // columns must be present in the result.
                            ShellItem item = new ShellItem(DataSourceBase.GetFieldValue(row, "CODE", ""), row["ITEM_NAME"].ToString());
                            item.ParentCode = row["P_CODE"].ToString();
                            item.ItemType = enResourceType.resDept;
                            allOrg.Add(item);
                            if (!string.IsNullOrEmpty(DataSourceBase.GetFieldValue(row, "USER_CODE","")))
                                rootOrg = item.Code;
                        }

                        // Example: rows A (parent not in the table), B (parent A) and C (parent B,
                        // USER_CODE set) give orgs C, B, A. The walk stops at A because A's parent
                        // code is not a key of allOrg.
                        if (!string.IsNullOrEmpty(rootOrg))
                        {
                            ShellItem item = null;
                            if (allOrg.ContainsKey(rootOrg))
                                item = allOrg[rootOrg];
                            while (item != null)
                            {
                                orgs.Add(item);
                                if (!allOrg.ContainsKey(item.ParentCode))
                                    break;
                                item = allOrg[item.ParentCode];
                            }
                        }
                    }
                    // Set runs even when the status is an error, so the caller is released and
                    // receives an empty collection.
                    evt.Set();
                };
                conn.ExecuteService("R200", this, RepositoryDBType, UserCode, "", "", "", "", "", "", "", "");
                // Blocks the calling thread until the handler above has finished filling orgs.
                evt.WaitOne();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.ERR, ex.ToString());
            }
            return orgs;
        }

        /// <summary>
        /// 공유디렉터리 Database를 연결하는 연결 객체를 가져옵니다.
        /// </summary>
        /// <returns>연결 객체</returns>
        public DataSourceBase GetConnection()
        {
            // Each call creates and opens a new connection for ServerURL, so handlers subscribed
            // in one operation never see another operation's results.
            DataSourceBase conn = DataSourceFactory.getConnection(ServerURL);
            conn.Open(ServerURL);
            // UserCode and UploadURL are copied at call time, so an UploadURL assigned after
            // construction reaches only connections created afterwards.
            conn.UserCode = UserCode;
            conn.UploadURL = UploadURL;
            // Debug mode is switched off on every new connection; some upload methods also set it
            // off again on their own connection.
            conn.IsDebugMode = false;
            return conn;
        }

        /// <summary>
        /// 대상 폴더에 포함되어 있는 구성정보를 검색하여 쉘 매개체 collection을 리턴합니다.
        /// </summary>
        /// <param name="code">대상 폴더 코드</param>
        /// <returns>쉘 매개체 collection</returns>
        public ShellItemCollection GetFolderFilteItems(string code, bool folderOnly = false)
        {
            // items stays null when the service reports an error, so callers receive null rather
            // than an empty collection.
            ShellItemCollection items = null;
            AutoResetEvent evt = new AutoResetEvent(false);
            DataSourceBase conn = GetConnection();
            conn.ExecuteCompleted += (s, e) =>
            {
                if (e.Status.Code == enErrorCode.errNone)
                {
                    items = LoadItemInfo(e.DataTable);
                }
                evt.Set();
            };
            //저장소 폴더만 보는 경우 처리
            string serviceName = "R207";
            // Service choice: with folderOnly false the call uses R207; with folderOnly true it
            // uses R206 when code is null or empty, and R204 otherwise.
            if (folderOnly)
            {
                if (string.IsNullOrEmpty(code))
                    serviceName = "R206";
                else
                    serviceName = "R204";
            }
            // Arguments are positional: repository type, user code, OrgList and the folder code,
            // with the remaining slots sent as empty strings.
            conn.ExecuteService(serviceName, this, RepositoryDBType, UserCode, OrgList, code, "", "", "", "", "", "");
            evt.WaitOne();
            return items;
        }

        /// <summary>
        /// 대상 폴더에 포함되어 있는 구성정보를 검색하여 쉘 매개체 collection을 리턴합니다.
        /// </summary>
        /// <param name="code">대상 폴더 코드</param>
        /// <returns>쉘 매개체 collection</returns>
        public void GetFolderFilteItems(Dictionary<string, ShellItem> items, string code, bool folderOnly = false)
        {
            // This overload fills the caller's dictionary instead of returning a collection.
            // LoadItemInfo clears the dictionary first, so on success it holds only the new
            // results keyed by item code. On a service error it is left untouched.
            AutoResetEvent evt = new AutoResetEvent(false);
            DataSourceBase conn = GetConnection();
            conn.ExecuteCompleted += (s, e) =>
            {
                if (e.Status.Code == enErrorCode.errNone)
                {
                    LoadItemInfo(items, e.DataTable);
                }
                evt.Set();
            };
            //저장소 폴더만 보는 경우 처리
            string serviceName = "R207";
            // Uses the same service selection rule as the collection-returning overload.
            if (folderOnly)
            {
                if (string.IsNullOrEmpty(code))
                    serviceName = "R206";
                else
                    serviceName = "R204";
            }
            conn.ExecuteService(serviceName, this, RepositoryDBType, UserCode, OrgList, code, "", "", "", "", "", "");
            evt.WaitOne();
        }

        /// <summary>
        /// 대상 파일의 구성정보를 검색하여 쉘 매개체를 리턴합니다.
        /// </summary>
        /// <param name="code">대상 파일 코드</param>
        /// <returns>쉘 매개체</returns>
        public ShellItem GetFileInfo(string code)
        {
            // Fetches one item through service R205 and returns the first entry LoadItemInfo
            // builds. It returns null when the service fails, when no rows come back, or when the
            // handler throws.
            ShellItem item = null;
            AutoResetEvent evt = new AutoResetEvent(false);
            DataSourceBase conn = GetConnection();
            conn.ExecuteCompleted += (s, e) =>
            {
                // The handler catches its own exceptions so that evt.Set below is still reached
                // and the caller is not left waiting.
                try
                {
                    if (e.Status.Code == enErrorCode.errNone)
                    {
                        ShellItemCollection retVal = LoadItemInfo(e.DataTable);
                        if (0 < retVal.Count)
                            item = retVal[0];
                    }
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.ERR, ex.ToString());
                }
                evt.Set();
            };
            string serviceName = "R205";
            conn.ExecuteService(serviceName, this, RepositoryDBType, UserCode, OrgList, code, "", "", "", "", "", "");
            evt.WaitOne();
            return item;
        }

        /// <summary>
        /// 대상 폴더안에 파일이름이 존재하는지를 검사합니다.
        /// </summary>
        /// <param name="folderCode">검사 대상 폴더 코드</param>
        /// <param name="fileName">파일이름</param>
        /// <param name="moduleCode">모듈 코드</param>
        /// <returns>논리값</returns>
        public bool IsExistNameInFolder(string folderCode, string fileName, string moduleCode)
        {
            return false;
        }

        /// <summary>
        /// 서버에 폴더를 생성합니다.
        /// </summary>
        /// <param name="item">생성할 폴더 항목</param>
        /// <returns>성공여부</returns>
        public bool CreateFolder(ShellItem item)
        {
            // Creates one folder with service R214, sending the item's code, name and parent code
            // along with the user code, the connection's IP address and ModuleCode. It returns
            // true only when the service status is errNone.
            bool bReturn = false;
            try
            {
                AutoResetEvent evt = new AutoResetEvent(false);
                DataSourceBase conn = GetConnection();
                conn.ExecuteCompleted += (s, e) =>
                {
                    if (e.Status.Code == enErrorCode.errNone)
                    {
                        bReturn = true;
                    }
                    evt.Set();
                };
                conn.ExecuteService("R214", this, RepositoryDBType, item.Code, item.Name, item.ParentCode, UserCode, conn.IPAddress, ModuleCode,"","","");
                evt.WaitOne();
            }
            catch (Exception ex)
            {
                // Exceptions raised on the calling thread, such as a failing GetConnection, are
                // logged and the method returns false.
                MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.ERR, ex.ToString());
            }
            return bReturn;
        }

        /// <summary>
        /// 리소스의 이름을 변경합니다.
        /// </summary>
        /// <param name="item">이름을 바꿀 항목</param>
        /// <param name="newName">새 이름</param>
        /// <returns>성공여부</returns>
        public bool RenameObject(ShellItem item, string newName)
        {
            // Renames through service R215, which receives both the current name and newName. The
            // item passed in is updated to newName only after the service reports success, so on
            // failure it keeps its old name.
            bool bReturn = false;
            try
            {
                AutoResetEvent evt = new AutoResetEvent(false);
                DataSourceBase conn = GetConnection();
                conn.ExecuteCompleted += (s, e) =>
                {
                    if (e.Status.Code == enErrorCode.errNone)
                    {
                        bReturn = true;
                        item.Name = newName;
                    }
                    evt.Set();
                };
                // item.Name is evaluated here, before the handler can change it, so the service
                // receives the old name in this slot.
                conn.ExecuteService("R215", this, RepositoryDBType, item.Code, item.ItemType.ToString(), item.Name, newName, UserCode, conn.IPAddress, ModuleCode, "", "");
                evt.WaitOne();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.ERR, ex.ToString());
            }
            return bReturn;
        }

        /// <summary>
        /// 리소스의 경로를 변경합니다.
        /// </summary>
        /// <param name="item">경로를 바꿀 항목</param>
        /// <param name="newItem">새 항목</param>
        /// <returns>성공 여부</returns>
        public bool MoveObject(ShellItem item, ShellItem newItem)
        {
            // The move returns its reply string directly, so no event handler is attached. Success
            // is judged by searching that reply for <@s@>0.
            bool bReturn = false;
            try
            {
                AutoResetEvent evt = new AutoResetEvent(false);
                DataSourceBase conn = GetConnection();
                // Both paths are built as ServerFolderName/Code; an item with folder F and code A
                // has the object path F/A.
                string objectCode = string.Format("{0}/{1}", item.ServerFolderName, item.Code);
                string parent = string.Format("{0}/{1}", newItem.ServerFolderName, newItem.Code);
                string init = "";
                // init depends on the item type and on whether the name changes. A folder being
                // renamed gets 12 and a folder keeping its name gets 14. A file being renamed gets
                // 13 and a file keeping its name gets 15.
                if (item.ItemType == enResourceType.resFolder)
                {
                    if (item.Name != newItem.Name)
                        init = "12";
                    else
                        init = "14";
                }
                else
                {
                    if (item.Name != newItem.Name)
                        init = "13";
                    else
                        init = "15";
                }
                string retStr = conn.MoveObject(objectCode, item.Name, item.Code, item.ParentCode, parent, newItem.Name, newItem.Code, newItem.ParentCode, init, enModuleType.modiSHARE, "move");

                // Any reply without the marker, including an empty one, counts as failure, and the
                // reply is copied into Status.ErrorMessage.
                if (retStr.IndexOf("<@s@>0") < 0)
                {
                    Status.Code = enErrorCode.errHttpCallback;
                    Status.ErrorMessage = retStr;
                    return bReturn;
                }

                bReturn = true;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.ERR, ex.ToString());
            }
            return bReturn;
        }

        /// <summary>
        /// 리소스를 삭제합니다.
        /// </summary>
        /// <param name="item">삭제할 항목</param>
        /// <returns>성공여부</returns>
        public bool DeleteObject(ShellItem item)
        {
            // Deletes one item with a direct DeleteObject call; folders send 10 and all other
            // types send 11. The body runs inside an Action invoked immediately, so its return
            // statements leave only the lambda, and bReturn carries the result out. There is no
            // try block, so exceptions from GetConnection or the delete call propagate to the
            // caller.
            bool bReturn = false;
            Action action = () =>
            {
                AutoResetEvent evt = new AutoResetEvent(false);
                DataSourceBase conn = GetConnection();
                // Uses the same ServerFolderName/Code form as MoveObject.
                string objectCode = string.Format("{0}/{1}", item.ServerFolderName, item.Code);
                string init = "11";
                if (item.ItemType == enResourceType.resFolder)
                    init = "10";
                string retStr = conn.DeleteObject(objectCode, item.Name, item.Code, item.ParentCode, init, enModuleType.modiSHARE, "delete");

                if (retStr.IndexOf("<@s@>0") < 0)
                {
                    Status.Code = enErrorCode.errHttpCallback;
                    Status.ErrorMessage = retStr;
                    return;
                }
                bReturn = true;
            };
            // The action runs synchronously on the calling thread, so bReturn is final when this
            // line returns.
            action();
            return bReturn;
        }

        /// <summary>
        /// Deletes all items in one call, with their codes and ServerFolderName/Code paths joined
        /// by |. The type of items[0] alone picks init 10 or 11 for the whole batch. An empty list
        /// throws when items[0] is read, and nothing here catches it.
        /// </summary>
        public bool DeleteObject(List<ShellItem> items)
        {
            bool bReturn = false;
            Action action = () =>
            {
                AutoResetEvent evt = new AutoResetEvent(false);
                DataSourceBase conn = GetConnection();
                string init = "11";
                if (items[0].ItemType == enResourceType.resFolder)
                    init = "10";
                // Example: items A in folder F1 and B in folder F2 give codes A|B and paths
                // F1/A|F2/B. The name and parent slots are sent empty.
                StringBuilder sbCode = new StringBuilder();
                StringBuilder sbFolder = new StringBuilder();
                foreach (ShellItem item in items)
                {
                    // A separator goes before every item except the first, so both lists keep the
                    // same count and order.
                    if (0 < sbCode.Length)
                    {
                        sbCode.Append("|");
                        sbFolder.Append("|");
                    }
                    sbCode.Append(item.Code);
                    sbFolder.Append(string.Format("{0}/{1}", item.ServerFolderName, item.Code));
                }
                string retStr = conn.DeleteObject(sbFolder.ToString(), "", sbCode.ToString(), "", init, enModuleType.modiSHARE, "delete");
                if (retStr.IndexOf("<@s@>0") < 0)
                {
                    Status.Code = enErrorCode.errHttpCallback;
                    Status.ErrorMessage = retStr;
                    return;
                }
                bReturn = true;
            };
            action();
            return bReturn;
        }

        /// <summary>
        /// 대상 파일이 점유되어 있는지의 여부와 점유내용을 검색합니다.
        /// </summary>
        /// <param name="item">대상 파일 쉘 매개체</param>
        /// <returns>성공여부</returns>
        public bool IsLockObject(ShellItem item)
        {
            // Queries lock state through service R210 and returns true when at least one row comes
            // back. It then copies the first row's user code, user name, IP address and lock start
            // time into a new item.LockInfo. With no rows or a failed call it returns false and
            // leaves item.LockInfo as it was, so an older value may remain.
            bool bReturn = false;
            AutoResetEvent evt = new AutoResetEvent(false);
            DataSourceBase conn = GetConnection();
            conn.ExecuteCompleted += (s, e) =>
            {
                if (e.Status.Code == enErrorCode.errNone)
                {
                    if (0 < e.DataTable.Rows.Count)
                    {
                        bReturn = true;
                        item.LockInfo = new FileLockInfo();
                        // These columns are read directly by name, so the result must include
                        // USER_CODE, USER_NAME, USER_IP and LOCK_START_TM.
                        item.LockInfo.UserCode = e.DataTable.Rows[0]["USER_CODE"].ToString();
                        item.LockInfo.UserName = e.DataTable.Rows[0]["USER_NAME"].ToString();
                        item.LockInfo.IPAddress = e.DataTable.Rows[0]["USER_IP"].ToString();
                        item.LockInfo.LockDate = e.DataTable.Rows[0]["LOCK_START_TM"].ToString();
                    }
                }
                evt.Set();
            };
            conn.ExecuteService("R210", this, RepositoryDBType, item.Code, "", "", "", "", "", "", "", "");
            evt.WaitOne();
            return bReturn;
        }

        /// <summary>
        /// 대상 파일을 점유합니다.
        /// </summary>
        /// <param name="item">대상 파일 쉘 매개체</param>
        public void LockObject(ShellItem item)
        {
            // Locks through service R211 with the item's code, the user code and the connection's
            // IP address. The handler only releases the wait, so the service status is not checked
            // and the caller gets no indication of failure.
            AutoResetEvent evt = new AutoResetEvent(false);
            DataSourceBase conn = GetConnection();
            conn.ExecuteCompleted += (s, e) =>
            {
                evt.Set();
            };
            conn.ExecuteService("R211", this, RepositoryDBType, item.Code, UserCode, conn.IPAddress, "", "", "", "", "", "");
            evt.WaitOne();
        }

        /// <summary>
        /// 대상 파일을 점유해제 합니다.
        /// </summary>
        /// <param name="item">대상 파일 쉘 매개체</param>
        public void UnLockObject(ShellItem item)
        {
            // Releases the lock through service R212 with the item's code and the user code, and
            // no IP address. As with LockObject, the result status is ignored.
            AutoResetEvent evt = new AutoResetEvent(false);
            DataSourceBase conn = GetConnection();
            conn.ExecuteCompleted += (s, e) =>
            {
                evt.Set();
            };
            conn.ExecuteService("R212", this, RepositoryDBType, item.Code, UserCode, "", "", "", "", "", "", "");
            evt.WaitOne();
        }

        /// <summary>
        /// 저장소의 대상 파일을 stream에 담아옵니다.
        /// </summary>
        /// <param name="code">대상 파일 코드</param>
        /// <param name="stm">메모리 스트림</param>
        /// <returns>성공여부</returns>
        public bool DownloadFile(string code, Stream stm)
        {
            // Downloads a resource into the caller's stream from DownloadURL with a resourceno
            // query parameter; ExecuteCompleted reports when the transfer ends. On success the
            // stream is rewound to position 0 so the caller can read it from the start. The caller
            // keeps ownership of the stream.
            bool retVal = false;
            AutoResetEvent evt = new AutoResetEvent(false);
            try
            {
                DataSourceBase conn = GetConnection();

                // Example: DownloadURL X and code A give X?resourceno=A. The code is inserted as
                // given, without URL encoding.
                string downUrl = string.Format("{0}?resourceno={1}", DownloadURL, code);
                conn.ExecuteCompleted += (s, e) =>
                {
                    try
                    {
                        // A failed status is turned into an exception so that the catch below logs
                        // it while retVal stays false.
                        if (e.Status.Code != enErrorCode.errNone) throw new Exception(e.Status.ErrorMessage);
                        retVal = true;
                        // A null stream is accepted; Seek runs only when a stream was supplied.
                        if (stm != null)
                            stm.Seek(0, SeekOrigin.Begin);
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog("Shell", MTXTrace.enDebugType.ERR, ex.ToString());
                    }
                    finally
                    {
                        // The event is set in finally, so a failed download still releases
                        // WaitOne. The error is logged and false is returned; the stream may then
                        // hold partial or no data.
                        evt.Set();
                    }
                };
                conn.DownloadFile(downUrl, stm, this);
                evt.WaitOne();
            }
            catch (Exception ex)
            {
                // Catches failures on the calling thread, such as GetConnection or DownloadFile
                // throwing before the wait starts.
                MTXTrace.WriteLog("Shell", MTXTrace.enDebugType.ERR, ex.ToString());
            }
            return retVal;
        }

        /// <summary>
        /// Follows the same flow as the two-argument DownloadFile but can ask for part of the
        /// resource. The offset and limit parameters are appended only when their values are
        /// non-zero.
        /// </summary>
        public bool DownloadFile(string code, Stream stm, long offset, long length)
        {
            bool retVal = false;
            AutoResetEvent evt = new AutoResetEvent(false);
            try
            {
                DataSourceBase conn = GetConnection();

                string downUrl = string.Format("{0}?resourceno={1}", DownloadURL, code);
                // Example: code A, offset 100 and length 50 give
                // ?resourceno=A&offset=100&limit=50. Offset 0 with length 50 gives
                // ?resourceno=A&limit=50. Both zero give the same URL as the two-argument
                // overload.
                if (offset != 0)
                    downUrl += string.Format("&offset={0}", offset);
                if (length != 0)
                    downUrl += string.Format("&limit={0}", length);
                conn.ExecuteCompleted += (s, e) =>
                {
                    try
                    {
                        if (e.Status.Code != enErrorCode.errNone) throw new Exception(e.Status.ErrorMessage);
                        retVal = true;
                        if (stm != null)
                            stm.Seek(0, SeekOrigin.Begin);
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog("Shell", MTXTrace.enDebugType.ERR, ex.ToString());
                    }
                    finally
                    {
                        evt.Set();
                    }
                };
                conn.DownloadFile(downUrl, stm, this);
                evt.WaitOne();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("Shell", MTXTrace.enDebugType.ERR, ex.ToString());
            }
            return retVal;
        }

        /// <summary>
        /// Returns the connection's request object for the same resourceno URL that DownloadFile
        /// builds, without transferring data here. On an exception it logs, shows a message box and
        /// returns null, so callers must check for null.
        /// </summary>
        public RequestArgs GetDownloadRequest(string code)
        {
            RequestArgs retVal = null;
            try
            {
                DataSourceBase conn = GetConnection();
                string downUrl = string.Format("{0}?resourceno={1}", DownloadURL, code);
                retVal = conn.GetDownloadRequest(downUrl);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("Shell", MTXTrace.enDebugType.ERR, ex.ToString());
                MessageBox.Show("파일 가져오기중 오류가 발생하였습니다.\n" + ex.ToString(), "iSHARE", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }

            return retVal;
        }

        /// <summary>
        /// Reads one number from service R209, taking the first column of the first row as a 64-bit
        /// integer. It returns 0 on a failed status, on an empty result (Rows[0] throws inside the
        /// handler and is logged), or on a value Convert.ToInt64 cannot convert. A 0 result
        /// therefore does not tell an empty store apart from an error.
        /// </summary>
        public long GetUsedStorageSize()
        {
            long returnValue = 0;

            try
            {
                AutoResetEvent evt = new AutoResetEvent(false);
                DataSourceBase conn = GetConnection();
                conn.ExecuteCompleted += (s, e) =>
                {
                    try
                    {
                        if (e.Status.Code == enErrorCode.errNone)
                        {
                            returnValue = Convert.ToInt64(e.DataTable.Rows[0][0]);
                        }
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.ERR, ex.ToString());
                    }
                    finally
                    {
                        // finally releases the wait even when the row access or the conversion
                        // throws.
                        evt.Set();
                    }
                };
                conn.ExecuteService("R209", this, RepositoryDBType, "", "", "", "", "", "", "", "", "");
                evt.WaitOne();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.ERR, ex.ToString());
            }

            return returnValue;
        }

        /// <summary>
        /// 저장소에 상대파일의 이름으로 저장하기 위한 업로드 요청을 가져옵니다.
        /// </summary>
        /// <param name="item">매개체</param>
        /// <param name="moduleCode">module code</param>
        /// <returns>업로드 요청</returns>
        public RequestArgs GetUploadRequest(ShellItem item, string moduleCode, string rfcode = "")
        {
            // Asks the connection for an open upload request for one item, addressed as
            // ServerFolderName/Code. It sends the item's name, code, parent code, size and
            // modification time as yyyyMMddHHmmss, which is 14 digits from year to seconds. The
            // returned request must be written to and then passed to CloseUploadRequest, as
            // UploadFile does. On error the method logs, shows a message box and returns null.
            RequestArgs retVal = null;
            try
            {
                DataSourceBase conn = GetConnection();
                conn.IsDebugMode = false;
                // This changes the caller's item itself, not a copy.
                if (item.Description == null) item.Description = "";

                string objectCode = string.Format("{0}/{1}", item.ServerFolderName, item.Code);
                retVal = conn.GetUploadRequest(objectCode, item.Name, item.Code, item.ParentCode, item.Size, enModuleType.modiSHARE, item.ModifyDate.ToString("yyyyMMddHHmmss"), "upload", "", rfcode);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("Shell", MTXTrace.enDebugType.ERR, ex.ToString());
                MessageBox.Show("서버에 저장중 오류가 발생하였습니다.\n" + ex.ToString(), "iSHARE", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            return retVal;
        }

        /// <summary>
        /// 저장소에 상대파일의 이름으로 저장합니다.
        /// </summary>
        /// <param name="stream">stream data</param>
        /// <param name="item">매개체</param>
        /// <param name="moduleCode">module code</param>
        /// <returns>success no</returns>
        public bool UploadFile(Stream stream, ShellItem item, string moduleCode, string rfcode = "")
        {
            // Uploads one stream through GetUploadRequest. The stream is rewound, copied into the
            // request stream, and the request is closed before its Status is checked. If
            // GetUploadRequest returned null, the first access to RequestStream throws, and the
            // method logs the error and returns false.
            bool retVal = false;

            try
            {
                RequestArgs request = GetUploadRequest(item, moduleCode, rfcode);
                // The stream is rewound first, so any content before the caller's current position
                // is uploaded too.
                stream.Seek(0, SeekOrigin.Begin);
                byte[] buffer = new byte[4096];
                while (true)
                {
                    // Reads at most 1024 bytes per pass into the 4096-byte buffer and stops when
                    // Read returns 0. A 2500-byte stream takes passes of 1024, 1024 and 452 bytes.
                    int c = stream.Read(buffer, 0, 1024);
                    if (c < 1) break;
                    request.RequestStream.Write(buffer, 0, c);
                }
                CloseUploadRequest(request);

                if (request.Status.Code == enErrorCode.errNone)
                    retVal = true;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.ERR, ex.ToString());
            }

            return retVal;
        }

        /// <summary>
        /// Uploads several files in one request. Paths, names, codes and parent codes are each
        /// joined with | in the same order, while all content comes from the single MemoryStream
        /// stm, whose total length is sent as the size. A failed status is turned into an exception
        /// so it gets the same log entry and message box as other failures, and false is returned.
        /// </summary>
        public bool UploadFiles(MemoryStream stm, List<ShellItem> files, string rfcode = "")
        {
            bool retVal = false;
            try
            {
                DataSourceBase conn = GetConnection();
                conn.IsDebugMode = false;
                StringBuilder sbObject = new StringBuilder();
                StringBuilder sbFile = new StringBuilder();
                StringBuilder sbCode = new StringBuilder();
                StringBuilder sbP_CODE = new StringBuilder();
                foreach (ShellItem item in files)
                {
                    if (0 < sbFile.Length)
                    {
                        sbObject.Append("|");
                        sbFile.Append("|");
                        sbCode.Append("|");
                        sbP_CODE.Append("|");
                    }
                    // Example: items A (folder F1, name a, parent P) and B (folder F2, name b,
                    // parent P) give objects F1/A|F2/B, names a|b, codes A|B and parents P|P.
                    sbObject.Append(string.Format("{0}/{1}", item.ServerFolderName, item.Code));
                    sbFile.Append(item.Name);
                    sbCode.Append(item.Code);
                    sbP_CODE.Append(item.ParentCode);
                }

                // This call passes an empty modification time and 2 in the slots where
                // GetUploadRequest passes the item's time and an empty string.
                RequestArgs request = conn.GetUploadRequest(sbObject.ToString(), sbFile.ToString(), sbCode.ToString(), 
                    sbP_CODE.ToString(), stm.Length, enModuleType.modiSHARE, "", "upload", "2", rfcode);
                stm.Seek(0, SeekOrigin.Begin);
                // MemoryStream.WriteTo copies the whole buffer, whatever the stream's position, so
                // the Seek before it does not limit what is sent.
                stm.WriteTo(request.RequestStream);
                CloseUploadRequest(request);

                if (request.Status.Code != enErrorCode.errNone )
                {
                    retVal = false;
                    throw new Exception(request.Status.ErrorMessage);
                }

                retVal = true;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("Shell", MTXTrace.enDebugType.ERR, ex.ToString());
                MessageBox.Show("서버에 저장중 오류가 발생하였습니다.\n" + ex.ToString(), "iSHARE", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            return retVal;
        }

        /// <summary>
        /// Finishes an upload request by handing it to the static
        /// DataSourceBase.CloseUploadRequest. The upload methods read request.Status only after
        /// this call.
        /// </summary>
        public void CloseUploadRequest(RequestArgs request)
        {
            DataSourceBase conn = GetConnection();
            AutoResetEvent evt = new AutoResetEvent(false);
            DataSourceBase.CloseUploadRequest(request);
        }

        /// <summary>
        /// 저장소에 새 파일로 저장합니다.
        /// </summary>
        /// <param name="stm">stream data</param>
        /// <param name="serverFolderName">서버 폴더명</param>
        /// <param name="folderCode">상위 폴더 코드</param>
        /// <param name="reportCode">파일 코드</param>
        /// <param name="reportName">파일 이름</param>
        /// <param name="reportDesc">파일 설명</param>
        /// <param name="moduleCode">module code</param>
        /// <returns>success no</returns>
        public bool UploadFile(Stream stm, string serverFolderName, string folderCode, string reportCode, string reportName, string reportDesc, string moduleCode)
        {
            // Uploads a stream as a report in two steps on one connection: the file transfer
            // tagged upload, then a DML save of its metadata tagged dml. One ExecuteCompleted
            // handler serves both callbacks and tells them apart by e.Tag. Only a successful dml
            // callback or an exception in either step releases the wait, and only dml success sets
            // retVal.
            bool retVal = false;
            // uploadStream and stm are the same object. This method disposes it in the handler, so
            // the caller must not use the stream afterwards.
            Stream uploadStream = stm;
            long filelength = 0;
            AutoResetEvent evt = new AutoResetEvent(false);
            try
            {
                DataSourceBase conn = GetConnection();
                try
                {
                    // A null stream leaves filelength at 0. Exceptions from Seek or Length, such
                    // as on a non-seekable stream, are logged, and the upload still proceeds with
                    // the length recorded so far.
                    if (uploadStream != null)
                    {
                        stm.Seek(0, SeekOrigin.Begin);
                        filelength = uploadStream.Length;
                    }
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog("Shell", MTXTrace.enDebugType.ERR, ex.ToString());
                }

                conn.ExecuteCompleted += (s, e) =>
                    {
                        try
                        {
                            // e.Tag is matched against the tags passed to UploadFile and
                            // ExecuteDML below. A callback with any other tag falls through
                            // without setting the event.
                            if (e.Tag.ToString() == "upload")
                            {
                                if (e.Status.Code != enErrorCode.errNone)
                                {
                                    ExceptionHelper.RaiseException("upload error", e.Status.ErrorMessage);
                                }
                                else
                                {
                                    // The metadata records reportCode as both ReportCode and
                                    // SaveReportName, the module code wrapped in single quotes,
                                    // and the byte length measured before the upload.
                                    FileUploadTag tag = new FileUploadTag();
                                    tag.UserCode = UserCode;
                                    tag.ReportCode = reportCode;
                                    tag.ReportName = reportName;
                                    tag.SaveReportName = reportCode;
                                    tag.ReportDesc = reportDesc;
                                    tag.ModuleCode = string.Format("'{0}'", moduleCode);
                                    tag.FileSize = filelength;
                                    tag.FolderCode = folderCode;
                                    tag.FolderName = serverFolderName;
                                    // IsUpdate is set when MTXRPTY already has a row for
                                    // reportCode, and it is passed into
                                    // ReservedSQLHelper.GetReportSaveSQL, so the saved SQL can
                                    // differ for an existing report.
                                    if (conn.IsExistRecord("MTXRPTY", ReservedSQLHelper.GetReportInfoSQL(reportCode)))
                                    {
                                        tag.IsUpdate = true;
                                    }
                                    // The save is tagged dml, and its completion is handled by the
                                    // else-if branch of this same handler.
                                    conn.ExecuteDML("MTXRPTY", ReservedSQLHelper.GetReportSaveSQL(RepositoryDBType, tag), "dml");
                                }
                            }
                            else if (e.Tag.ToString() == "dml")
                            {
                                if (e.Status.Code != enErrorCode.errNone)
                                {
                                    ExceptionHelper.RaiseException("upload 정보 저장 오류", e.Status.ErrorMessage);
                                }
                                else
                                {
                                    retVal = true;
                                    evt.Set();
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any exception in either step ends here. The user sees a message box,
                            // the error is logged, and the wait is released with retVal still
                            // false.
                            MessageBox.Show("서버에 저장중 오류가 발생하였습니다.\n" + ex.ToString(), "iSHARE", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            MTXTrace.WriteLog("Shell", MTXTrace.enDebugType.ERR, string.Format("{0} {1} {2}", ex.Message, ex.Source, ex.ToString()));
                            evt.Set();
                        }
                        finally
                        {
                            try
                            {
                                // This finally runs after every callback, so the stream is
                                // disposed once the upload callback finishes. A second Dispose on
                                // the dml callback is permitted for streams, and any error here is
                                // swallowed.
                                uploadStream.Dispose();
                            }
                            catch { }
                        }
                    };
                conn.UploadFile(serverFolderName, reportCode, uploadStream, "upload");
                // Blocks until the dml step succeeds or an exception is handled; no timeout is
                // set.
                evt.WaitOne();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("Shell", MTXTrace.enDebugType.ERR, ex.ToString());
                MessageBox.Show("서버에 저장중 오류가 발생하였습니다.\n" + ex.ToString(), "iSHARE", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            return retVal;
        }

        /// <summary>
        /// 저장소에 새 파일로 저장합니다.
        /// </summary>
        /// <param name="filename">파일 경로</param>
        /// <param name="serverFolderName">서버 폴더명</param>
        /// <param name="folderCode">상위 폴더 코드</param>
        /// <param name="reportCode">파일 코드</param>
        /// <param name="reportName">파일 이름</param>
        /// <param name="reportDesc">파일 설명</param>
        /// <param name="moduleCode">module code</param>
        /// <returns>success no</returns>
        public bool UploadFile(string filename, string serverFolderName, string folderCode, string reportCode, string reportName, string reportDesc, string moduleCode)
        {
            // Performs the same two-step upload and metadata save as the stream overload, but
            // opens the file itself. If opening the path throws, the file is copied to a uniquely
            // named file in the same directory, named with MTXEncoder.GetUniqueKey("TMP"). That
            // copy is uploaded and deleted afterwards.
            bool retVal = false;
            FileStream uploadStream = null;
            long filelength = 0;
            AutoResetEvent evt = new AutoResetEvent(false);
            try
            {
                string tempFilename = "";
                DataSourceBase conn = GetConnection();
                try
                {
                    // filelength comes from the opened stream and is later stored in the metadata
                    // as FileSize.
                    uploadStream = File.OpenRead(filename);
                    filelength = uploadStream.Length;
                }
                catch (Exception)
                {
                    //한글명 불가능 처리
                    string path = Path.GetDirectoryName(filename);
                    // The copy is placed next to the source file, so this fallback needs write
                    // access to that directory. If the copy or the second open fails, the outer
                    // catch logs it and the method returns false.
                    tempFilename = string.Format("{0}\\{1}", path, MTXEncoder.GetUniqueKey("TMP"));
                    File.Copy(filename, tempFilename);
                    filename = tempFilename;
                    uploadStream = File.OpenRead(filename);
                    filelength = uploadStream.Length;
                }
                conn.ExecuteCompleted += (s, e) =>
                {
                    try
                    {
                        if (e.Tag.ToString() == "upload")
                        {
                            if (e.Status.Code != enErrorCode.errNone)
                            {
                                ExceptionHelper.RaiseException("upload error", e.Status.ErrorMessage);
                            }
                            else
                            {
                                FileUploadTag tag = new FileUploadTag();
                                tag.UserCode = UserCode;
                                tag.ReportCode = reportCode;
                                tag.ReportName = reportName;
                                tag.SaveReportName = reportCode;
                                tag.ReportDesc = reportDesc;
                                tag.ModuleCode = string.Format("'{0}'", moduleCode);
                                tag.FileSize = filelength;
                                tag.FolderCode = folderCode;
                                tag.FolderName = serverFolderName;
                                if (conn.IsExistRecord("MTXRPTY", ReservedSQLHelper.GetReportInfoSQL(reportCode)))
                                {
                                    tag.IsUpdate = true;
                                }
                                conn.ExecuteDML("MTXRPTY", ReservedSQLHelper.GetReportSaveSQL(RepositoryDBType, tag), "dml");
                            }
                        }
                        else if (e.Tag.ToString() == "dml")
                        {
                            if (e.Status.Code != enErrorCode.errNone)
                            {
                                ExceptionHelper.RaiseException("upload 정보 저장 오류", e.Status.ErrorMessage);
                            }
                            else
                            {
                                retVal = true;
                                evt.Set();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("서버에 저장중 오류가 발생하였습니다.\n" + ex.ToString(), "iSHARE", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        MTXTrace.WriteLog("Shell", MTXTrace.enDebugType.ERR, string.Format("{0} {1} {2}", ex.Message, ex.Source, ex.ToString()) );
                        evt.Set();
                    }
                    finally
                    {
                        // Besides disposing the stream, this deletes the temporary copy once the
                        // first callback finishes; errors here are ignored.
                        try
                        {
                            uploadStream.Dispose();
                            if (!string.IsNullOrEmpty(tempFilename)) File.Delete(tempFilename);
                        }
                        catch { }
                    }
                };
                // The transfer receives only the stream and the server-side name reportCode. The
                // display name and description are sent later in the dml step.
                conn.UploadFile(serverFolderName, reportCode, uploadStream, "upload");
                evt.WaitOne();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("Shell", MTXTrace.enDebugType.ERR, ex.ToString()); 
                MessageBox.Show("서버에 저장중 오류가 발생하였습니다.\n" + ex.ToString(), "iSHARE", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            return retVal;
        }

        public bool CreateFolders(List<ShellItem> items)
        {
            bool retVal = false;
            try
            {
                DataSourceBase conn = GetConnection();
                conn.IsDebugMode = false;
                StringBuilder sbObject = new StringBuilder();
                StringBuilder sbFile = new StringBuilder();
                StringBuilder sbCode = new StringBuilder();
                StringBuilder sbP_CODE = new StringBuilder();
                StringBuilder sbRegDate = new StringBuilder();
                foreach (ShellItem item in items)
                {
                    if (0 < sbFile.Length)
                    {
                        sbObject.Append("|");
                        sbFile.Append("|");
                        sbCode.Append("|");
                        sbP_CODE.Append("|");
                        sbRegDate.Append("|");
                    }
                    // As in CreateFiles, the bare code goes in the object field and
                    // "ServerFolderName/Code" goes in the code field.
                    sbObject.Append(item.Code);
                    sbFile.Append(item.Name);
                    sbCode.Append(string.Format("{0}/{1}", item.ServerFolderName, item.Code));
                    sbP_CODE.Append(item.ParentCode);
                    // Each time is formatted as yyyyMMddHHmmss, so every entry is 14 digits.
                    sbRegDate.Append(item.ModifyDate.ToString("yyyyMMddHHmmss"));
                }

                string retStr = conn.CreateFolder(sbObject.ToString(), sbFile.ToString(), sbCode.ToString(), 
                    sbP_CODE.ToString(), sbRegDate.ToString(), "16", enModuleType.modiSHARE, "createfolder");

                // As in MoveObject, the whole reply is copied into Status on failure.
                if (retStr.IndexOf("<@s@>0") < 0)
                {
                    Status.Code = enErrorCode.errHttpCallback;
                    Status.ErrorMessage = retStr;
                    return retVal;
                }
                retVal = true;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("Shell", MTXTrace.enDebugType.ERR, ex.ToString());
                MessageBox.Show("서버에 저장중 오류가 발생하였습니다.\n" + ex.ToString(), "iSHARE", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            return retVal;
        }

        /// <summary>
        /// Uses the same batching as CreateFolders with code 17, plus a list of sizes. Each size is
        /// written with string.Format, so a 2048-byte file contributes 2048. The object list gets
        /// the bare code and the code list gets ServerFolderName/Code, as in CreateFolders.
        /// </summary>
        public bool CreateFiles(List<ShellItem> items)
        {
            bool retVal = false;
            try
            {
                DataSourceBase conn = GetConnection();
                conn.IsDebugMode = false;
                StringBuilder sbObject = new StringBuilder();
                StringBuilder sbFile = new StringBuilder();
                StringBuilder sbCode = new StringBuilder();
                StringBuilder sbP_CODE = new StringBuilder();
                StringBuilder sbFileSize = new StringBuilder();
                StringBuilder sbRegDate = new StringBuilder();
                foreach (ShellItem item in items)
                {
                    if (0 < sbFile.Length)
                    {
                        sbObject.Append("|");
                        sbFile.Append("|");
                        sbCode.Append("|");
                        sbP_CODE.Append("|");
                        sbFileSize.Append("|");
                        sbRegDate.Append("|");
                    }
                    sbObject.Append(item.Code);
                    sbFile.Append(item.Name);
                    sbCode.Append(string.Format("{0}/{1}", item.ServerFolderName, item.Code));
                    sbP_CODE.Append(item.ParentCode);
                    sbFileSize.Append(string.Format("{0}", item.Size));
                    sbRegDate.Append(item.ModifyDate.ToString("yyyyMMddHHmmss"));
                }

                // In this call the registration times come before the sizes, although the loop
                // builds the sizes first.
                string retStr = conn.CreateFile(sbObject.ToString(), sbFile.ToString(), sbCode.ToString(), sbP_CODE.ToString(), 
                    sbRegDate.ToString(), sbFileSize.ToString(), "17", enModuleType.modiSHARE, "createfile");

                if (retStr.IndexOf("<@s@>0") < 0)
                {
                    Status.Code = enErrorCode.errHttpCallback;
                    Status.ErrorMessage = retStr;
                    return retVal;
                }
                retVal = true;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("Shell", MTXTrace.enDebugType.ERR, ex.ToString());
                MessageBox.Show("서버에 저장중 오류가 발생하였습니다.\n" + ex.ToString(), "iSHARE", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            return retVal;
        }


        #region Private Function

        /// <summary>
        /// Database쿼리 결과에서 정보를 추출하여 쉘 항목 컬렉션을 작성하여 리턴합니다
        /// </summary>
        /// <param name="dt">정보 테이블</param>
        /// <returns>쉘 항목 컬렉션</returns>
        private ShellItemCollection LoadItemInfo(DataTable dt)
        {
            // Turns a service result table into a ShellItemCollection keyed by item code. Each row
            // is mapped with GetFieldValue defaults, so missing values do not throw. The item type
            // is resolved from OBJECT_TYPE, and a row that repeats a code is merged into the first
            // item with that code instead of being added again.
            ShellItemCollection retVal = new ShellItemCollection();
            try
            {
                if (retVal == null) throw new Exception("LoadItemInfo Error");
                retVal.Clear();
                foreach (DataRow row in dt.Rows)
                {
                    ShellItem item = new ShellItem(DataSourceBase.GetFieldValue(row, "OBJECT_CODE",""), DataSourceBase.GetFieldValue(row, "OBJECT_NAME", ""));
                    item.Description = DataSourceBase.GetFieldValue(row, "DESCRIPTION", "");
                    item.OwnerCode = DataSourceBase.GetFieldValue(row, "OWNER_CODE", "");
                    // A missing owner name shows as Unknown, and missing dates fall back to the
                    // current time.
                    item.OwnerName = DataSourceBase.GetFieldValue(row, "OWNER_NAME", "Unknown");
                    item.ParentCode = DataSourceBase.GetFieldValue(row, "PARENT_CODE", "");
                    item.Authority = DataSourceBase.GetFieldValue(row, "AUTH_NO", 0);
                    item.CreateDate = DataSourceBase.GetFieldValue(row, "CREATE_DATE", DateTime.Now);
                    item.ModifyDate = DataSourceBase.GetFieldValue(row, "MODIFY_DATE", DateTime.Now);
                    item.Size = DataSourceBase.GetFieldValue(row, "OBJECT_SIZE", 0);
                    item.FullPath = DataSourceBase.GetFieldValue(row, "OBJECT_PATH", "");
                    // FullPath and FullName both take OBJECT_PATH.
                    item.FullName = DataSourceBase.GetFieldValue(row, "OBJECT_PATH", "");
                    // The ATTRIBUTE1 value is overwritten below for every row, so only the fixed
                    // folder or file value remains.
                    item.Attributes = (uint)DataSourceBase.GetFieldValue(row, "ATTRIBUTE1", 0);
                    string moduleCode = DataSourceBase.GetFieldValue(row, "OBJECT_TYPE", "");
                    // Only the exact string FOLDER marks a folder. Any other value, including an
                    // empty one, is resolved through ShellItem.GetItemTypeFromModuleCode and kept
                    // as TypeName.
                    if (moduleCode == "FOLDER") item.ItemType = enResourceType.resFolder;
                    else
                    {
                        item.ItemType = enResourceType.resFile;
                        item.ItemType = ShellItem.GetItemTypeFromModuleCode(moduleCode);
                        item.TypeName = moduleCode;
                        // A file is downloadable only when its size is above zero, so an empty
                        // file stays non-downloadable.
                        if (0 < item.Size)
                            item.IsDownloadable = true;
                    }
                    // Folders get attribute 0x10 and every other type gets 0x80; only non-folders
                    // pass through SetFileExtention.
                    if(item.ItemType == enResourceType.resFolder)
                        item.Attributes = 0x00000010;
                    else 
                    {
                        SetFileExtention(item);
                        item.Attributes = 0x00000080;
                    }
                    // Duplicate codes are merged by OR-ing the three low permission bits into the
                    // first item. Authorities 1 and 6 become 7, while a later value of 8 adds
                    // nothing because only bits 1, 2 and 4 are copied.
                    if (retVal.ContainsKey(item.Code))
                    {
                        ShellItem it = retVal[item.Code];
                        it.Authority |= (item.Authority & 0x0001);
                        it.Authority |= (item.Authority & 0x0002);
                        it.Authority |= (item.Authority & 0x0004);
                    }
                    else
                        retVal.Add(item);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return retVal;
        }

        /// <summary>
        /// Maps rows the same way as the collection overload, but writes them into the caller's
        /// dictionary keyed by item code. It throws when items is null and clears the dictionary
        /// before filling it, so earlier entries are lost.
        /// </summary>
        private void LoadItemInfo(Dictionary<string, ShellItem> items, DataTable dt)
        {
            try
            {
                if (items == null) throw new Exception("LoadItemInfo Error");
                items.Clear();
                foreach (DataRow row in dt.Rows)
                {
                    ShellItem item = new ShellItem(DataSourceBase.GetFieldValue(row, "OBJECT_CODE", ""), DataSourceBase.GetFieldValue(row, "OBJECT_NAME", ""));
                    item.Description = DataSourceBase.GetFieldValue(row, "DESCRIPTION", "");
                    item.OwnerCode = DataSourceBase.GetFieldValue(row, "OWNER_CODE", "");
                    item.OwnerName = DataSourceBase.GetFieldValue(row, "OWNER_NAME", "Unknown");
                    item.ParentCode = DataSourceBase.GetFieldValue(row, "PARENT_CODE", "");
                    item.Authority = DataSourceBase.GetFieldValue(row, "AUTH_NO", 0);
                    item.CreateDate = DataSourceBase.GetFieldValue(row, "CREATE_DATE", DateTime.Now);
                    item.ModifyDate = DataSourceBase.GetFieldValue(row, "MODIFY_DATE", DateTime.Now);
                    item.Size = DataSourceBase.GetFieldValue(row, "OBJECT_SIZE", 0);
                    item.FullPath = DataSourceBase.GetFieldValue(row, "OBJECT_PATH", "");
                    item.FullName = DataSourceBase.GetFieldValue(row, "OBJECT_PATH", "");
                    item.Attributes = (uint)DataSourceBase.GetFieldValue(row, "ATTRIBUTE1", 0);
                    string moduleCode = DataSourceBase.GetFieldValue(row, "OBJECT_TYPE", "");
                    if (moduleCode == "FOLDER") item.ItemType = enResourceType.resFolder;
                    else
                    {
                        item.ItemType = enResourceType.resFile;
                        item.ItemType = ShellItem.GetItemTypeFromModuleCode(moduleCode);
                        item.TypeName = moduleCode;
                        if (0 < item.Size)
                            item.IsDownloadable = true;
                    }
                    if (item.ItemType == enResourceType.resFolder)
                        item.Attributes = 0x00000010;
                    else
                    {
                        SetFileExtention(item);
                        item.Attributes = 0x00000080;
                    }
                    // Duplicate codes merge their low three permission bits into the existing
                    // entry, as in the other overload.
                    if (items.ContainsKey(item.Code))
                    {
                        ShellItem it = items[item.Code];
                        it.Authority |= (item.Authority & 0x0001);
                        it.Authority |= (item.Authority & 0x0002);
                        it.Authority |= (item.Authority & 0x0004);
                    }
                    else
                        items.Add(item.Code, item);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Appends the extension that ShellItem maps from a module code for three item types: MW
        /// for resMTW, D0 for resMTX and M0 for resMTM. Other types leave the name alone. The
        /// extension is added only when the name does not already contain it anywhere, so a name
        /// that holds it in the middle is also left unchanged.
        /// </summary>
        private void SetFileExtention(ShellItem item)
        {
            string ext = "";

            switch (item.ItemType)
            {
                case enResourceType.resMTW:
                    ext = ShellItem.GetFileExtentionFromModuleCode("MW");
                    break;
                case enResourceType.resMTX:
                    ext = ShellItem.GetFileExtentionFromModuleCode("D0");
                    break;
                case enResourceType.resMTM:
                    ext = ShellItem.GetFileExtentionFromModuleCode("M0");
                    break;
            }

            if (!string.IsNullOrEmpty(ext))
            {
                // IndexOf here is case-sensitive, so a name that ends in the extension with
                // different letter case still has it appended.
                if (item.Name.IndexOf(ext) < 0)
                    item.Name += ext;
            }
        }
        #endregion
    }
}
