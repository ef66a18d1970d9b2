/*
 * Checks whether a workstation is ready to use Excel automation and a MATRIX server, and reports
 * each step as a CheckEventArgs message through OnStatusChange, with Type set to ENV for progress
 * and ERR for problems. CheckStart runs five checks in a fixed order: operating system, ADODB,
 * Excel, MATRIX server, then Internet Explorer. Each check catches most of its own failures and
 * turns them into ERR messages, so the caller learns the outcome from the event stream rather than
 * from return values. The xlApp field is the shared Excel instance. CheckExcel and
 * CheckMatrixServer each create it, hand it to SaveExcel, and then quit it and release it through
 * releaseObject. The Excel check leaves test.xls and test.mtx in the current directory; the server
 * check reuses test.mtx for the upload and deletes the test files at the end.
 */
using System;
using System.IO;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;
using System.Management;
using System.Reflection;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using System.Diagnostics;
using Excel = Excel2002.Interop.Excel;
using PeldeVia.Check.Model;



namespace IXRIRIA.Trace
{
    // CheckEventArgs (Message, Type) stands as PeldeVia.Check.Model.CheckEventArgs, with 030's members.
    /// <summary>
    /// Runs the readiness checks in a fixed order and reports every step through OnStatusChange. No
    /// check throws to the caller except through the event itself; OnStatusChange is invoked
    /// without a null test, so a handler must be attached before CheckStart.
    /// </summary>
    public class CheckMatrixEnviroment : IDisposable
    {
        /// <summary>
        /// Shared Excel instance. CheckExcel and CheckMatrixServer each assign a new Application to
        /// it and set it back to null in their finally blocks, so between checks it is normally
        /// null. Dispose releases anything still held.
        /// </summary>
        private Excel::_Application xlApp = null;
        /// <summary>
        /// Passed to the MATRIX connection's Open call in CheckMatrixServer, so it must be set
        /// before CheckStart runs.
        /// </summary>
        public string ServerURL { get; set; }
        /// <summary>
        /// Within one check, handlers receive the same CheckEventArgs instance again and again,
        /// with Message and Type changed between raises. A handler that keeps the args for later
        /// must copy the values rather than hold the reference.
        /// </summary>
        public event EventHandler<CheckEventArgs> OnStatusChange = null;

        public CheckMatrixEnviroment()
        {

        }

        /// <summary>
        /// Releases a leftover Excel reference without calling Quit. After a normal CheckStart the
        /// field is already null, so this does nothing.
        /// </summary>
        public void Dispose()
        {
            if (xlApp != null)
            {
                releaseObject(xlApp);
            }
            xlApp = null;
        }

        /// <summary>
        /// The order matters: CheckExcel writes test.mtx, which CheckMatrixServer uploads if it
        /// still exists. The bool results of the checks are discarded; callers see the outcome only
        /// through OnStatusChange.
        /// </summary>
        public void CheckStart()
        {
            this.CheckOSVersion();
            this.CheckADODB();
            this.CheckExcel();
            this.CheckMatrixServer();
            this.CheckInternetEnv();
        }

        /// <summary>
        /// Operating System 정보 확인
        /// </summary>
        private bool CheckOSVersion()
        {
            bool bRet = false;

            // A single args object is reused for every message of this check; only Message, and
            // Type on failure, change between raises.
            CheckEventArgs e = new CheckEventArgs();
            e.Type = typeCheck.ENV.ToString();
            e.Message = "■ Operating System 확인...";
            OnStatusChange(this, e);

            System.OperatingSystem os = System.Environment.OSVersion;

            try
            {
                if (os != null)
                {
                    e.Message = "Version : " + os.Version.ToString();
                    OnStatusChange(this, e);

                    e.Message = "Platoform : " + os.Platform.ToString();
                    OnStatusChange(this, e);

                    // ServicePack is an empty string when no service pack is installed, so this
                    // line can end right after the colon.
                    e.Message = "ServicePack : " + os.ServicePack.ToString();
                    OnStatusChange(this, e);

                    e.Message = "Version String : " + os.VersionString.ToString();
                    OnStatusChange(this, e);

                    e.Message = "SystemDirectory : " + System.Environment.SystemDirectory.ToString();
                    OnStatusChange(this, e);

                    e.Message = "Operating System 확인 완료";
                    OnStatusChange(this, e);
                    // Set only after all five detail lines and the completion message have been
                    // raised without an exception.
                    bRet = true;
                }
            }
            catch (Exception exception)
            {
                // Type is left as ERR here because e is not used again before the method returns.
                e.Type = typeCheck.ERR.ToString();
                e.Message = "Operating Systen Check NG :" + exception.ToString();
                OnStatusChange(this, e);
            }

            return bRet;
        }
        /// <summary>
        /// Excel 생성 시간 확인
        /// </summary>
        private void CreateExcel()
        {
            // Measures how long Excel takes to start and quit, averaged over five runs, and flags
            // slow startup.
            CheckEventArgs g = new CheckEventArgs();
            g.Type = typeCheck.ENV.ToString();
            int sTime;
            int eTime;
            double totTime;
            double evgTime = 0;
            String s = Directory.GetCurrentDirectory();

            g.Message = "엑셀 생성 시간 확인 중...";
            OnStatusChange(this, g);

            try
            {
                // Five samples; the loop bounds 1 to 5 are also the divisors for the running mean
                // below.
                for (int i = 1; i <= 5; i++)
                {
                    // TickCount is in milliseconds. The timed window covers construction of the
                    // Application and the Quit request.
                    sTime = System.Environment.TickCount;
                    Excel._Application t = new Excel.Application();
                    t.Quit();
                    eTime = System.Environment.TickCount;

                    // Milliseconds converted to seconds; for example, eTime minus sTime of 1500
                    // gives 1.5.
                    totTime = ((double)eTime - sTime) / 1000;
                    // Running mean that keeps no sample list. With samples 1.0, 2.0 and 3.0: i=1
                    // gives 1.0; i=2 gives (1.0*1+2.0)/2 = 1.5; i=3 gives (1.5*2+3.0)/3 = 2.0.
                    evgTime = ((evgTime * (i - 1)) + totTime) / i;

                    if (t != null)
                    {
                        // Each instance is released inside the loop, so five Excel references are
                        // not held at once.
                        releaseObject(t);
                        t = null;
                    }
                }

                g.Message = "엑셀 생성 시간 확인 완료, 평균 " + evgTime + "초";
                OnStatusChange(this, g);
                // An average of 4 seconds or more is reported as ERR and blamed on security
                // software. Type is then set back to ENV so later messages read as progress.
                if (evgTime >= 4)
                {
                    g.Type = typeCheck.ERR.ToString();
                    g.Message = "보안툴의 영향으로 Excel 생성이 " + evgTime + "초 소요 됩니다.";
                    OnStatusChange(this, g);
                    g.Type = typeCheck.ENV.ToString();
                }
            }
            catch (System.Runtime.InteropServices.COMException exception)
            {
                g.Type = typeCheck.ERR.ToString();
                g.Message = "Excel 생성 확인 NG :" + exception.ToString();
                OnStatusChange(this, g);
                g.Type = typeCheck.ENV.ToString();
            }
        }
        /// <summary>
        /// Excel 오토메이션 확인
        /// </summary>
        private bool CheckExcel()
        {
            // Confirms that Excel can be created, reports its bitness and whether VBA is
            // available, times startup through CreateExcel, then saves and reopens an XLS and an
            // MTX file through SaveExcel.
            CheckEventArgs e = new CheckEventArgs();
            e.Type = typeCheck.ENV.ToString();
            bool bRet = false;

            e.Message = "■ Excel 환경 확인...";
            OnStatusChange(this, e);

            try
            {
                try
                {
                    // Typed instance stored in the shared field. It is used for the version, the
                    // bitness test and both SaveExcel calls.
                    xlApp = new Excel.Application();
                    xlApp.Visible = false;
                    object objVBE = null;
                    // A second, late-bound Excel instance created from the ProgID. It is used only
                    // for the VBE lookup below and is released in that block's finally.
                    Type objClassType = Type.GetTypeFromProgID("Excel.Application");
                    object objExcelWorkSheet = Activator.CreateInstance(objClassType);
                    String s = Directory.GetCurrentDirectory();
                    bool isTrue;

                    // Reaching this line means both Excel instances were created. A failure
                    // creating either one jumps to the outer catch that reports Excel as not
                    // installed.
                    e.Message = "설치 결과 OK (Version: " + xlApp.Version.ToString() + ")"; 
                    OnStatusChange(this, e);

                    try
                    {
                        e.Message = "Excel 버전 확인...";
                        OnStatusChange(this, e);
                        // The branch is chosen by the byte size of the Hinstance value: 8 is
                        // reported as unsupported 64-bit Excel (ERR), 4 as supported 32-bit. Any
                        // other size produces no message.
                        if (xlApp != null && Marshal.SizeOf(xlApp.Hinstance) == 8)
                        {
                            e.Type = typeCheck.ERR.ToString();
                            e.Message = "Excel 버전 확인 (version : Excel 64 bit, 지원이 불가합니다.)";
                            OnStatusChange(this, e);
                            e.Type = typeCheck.ENV.ToString();

                        } else if (xlApp != null && Marshal.SizeOf(xlApp.Hinstance) == 4)
                        {
                            e.Message = "Excel 버전 확인 OK (version : Excel 32 bit)";
                            OnStatusChange(this, e);
                        }
                    }
                    catch (Exception exception)
                    {
                        e.Type = typeCheck.ERR.ToString();
                        e.Message = "Excel 버전 확인 NG :" + exception.ToString();
                        OnStatusChange(this, e);
                        e.Type = typeCheck.ENV.ToString();
                    }

                    //excel VBA 확인
                    try
                    {
                        e.Message = "Excel VBA 설치 확인...";
                        OnStatusChange(this, e);

                        // VBE is read through reflection on the late-bound object. A null result
                        // and an exception are both reported as VBA not installed; the exception
                        // case adds a second message with the details.
                        objVBE = objExcelWorkSheet.GetType().GetProperty("VBE").GetValue(objExcelWorkSheet, null);
                        if (objVBE != null)
                        {
                            e.Message = "Excel VBA 설치 확인 OK";
                            OnStatusChange(this, e);
                        }
                        else
                        {
                            e.Type = typeCheck.ERR.ToString();
                            e.Message = "Excel VBA 미설치";
                            OnStatusChange(this, e);
                            e.Type = typeCheck.ENV.ToString();
                        }
                    }
                    catch (Exception exception)
                    {
                        e.Type = typeCheck.ERR.ToString();
                        e.Message = "Excel VBA 미설치";
                        OnStatusChange(this, e);
                        e.Message = "Excel VBA 설치 확인 NG : " + exception.ToString();
                        OnStatusChange(this, e);
                        e.Type = typeCheck.ENV.ToString();
                    }
                    finally
                    {
                        // Runs whether or not the VBE lookup succeeded, releasing the late-bound
                        // Excel instance and the VBE object and clearing both locals.
                        if (objExcelWorkSheet != null)
                        {
                            releaseObject(objExcelWorkSheet);
                        }
                        objExcelWorkSheet = null;

                        if (objVBE != null)
                        {
                            releaseObject(objVBE);
                        }
                        objVBE = null;
                    }

                    //excel 생성 확인
                    try
                    {
                        e.Message = "Excel 생성, 저장, 열기 확인...";
                        OnStatusChange(this, e);

                        // CreateExcel uses its own short-lived instances, so the shared xlApp is
                        // untouched until the SaveExcel calls.
                        this.CreateExcel();

                        if (xlApp != null)
                        {
                            try
                            {
                                // Both files go to the current directory captured in s. bRet
                                // becomes true once both calls return without throwing, whatever
                                // they return; open or DRM failures show up only as ERR messages
                                // from SaveExcel.
                                isTrue = this.SaveExcel(s, xlApp, "test.xls", "xls_test");
                                isTrue = this.SaveExcel(s, xlApp, "test.mtx", "mtx_test");

                                e.Message = "Excel 환경 확인 완료";
                                OnStatusChange(this, e);
                                bRet = true;
                            }
                            catch (Exception exception)
                            {
                                
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                       
                    }
                }
                catch (Exception exception)
                {
                    // Catches exceptions from creating the Excel instances and from any step above
                    // not handled by an inner try.
                    e.Type = typeCheck.ERR.ToString();
                    e.Message = "Excel 설치 확인 NG :" + exception.ToString();
                    OnStatusChange(this, e);
                    e.Type = typeCheck.ENV.ToString();
                }

            }
            finally
            {
                // Runs on success and failure alike. It quits and releases the shared instance and
                // nulls the field, so CheckMatrixServer starts from a clean field.
                if (xlApp != null)
                {
                    xlApp.Quit();
                    releaseObject(xlApp);
                }
                xlApp = null;
            }

            return bRet;
        }
        /// <summary>
        /// ADODB Library 설치 확인
        /// </summary>
        private bool CheckADODB()
        {
            // Proves ADODB is registered by creating a Recordset from its ProgID. If the ProgID is
            // not registered, GetTypeFromProgID returns null and CreateInstance throws, which
            // lands in the catch as NG.
            CheckEventArgs e = new CheckEventArgs();
            e.Type = typeCheck.ENV.ToString();
            bool bRet = false;

            try
            {
                e.Message = "■ ADODB 확인...";
                OnStatusChange(this, e);

                Type objClassType = Type.GetTypeFromProgID("ADODB.Recordset");
                object objRecordset = Activator.CreateInstance(objClassType);

                e.Message = "ADODB 확인 OK";
                OnStatusChange(this, e);

                e.Message = "ADODB 확인 완료";
                OnStatusChange(this, e);
                // Success means only that the object could be created; no recordset operation is
                // tried.
                bRet = true;

                if (objRecordset != null)
                {
                    releaseObject(objRecordset);
                }
                objRecordset = null;

            }
            catch (Exception exception)
            {
                e.Type = typeCheck.ERR.ToString();
                e.Message = "ADODB 확인 NG :" + exception.ToString();
                OnStatusChange(this, e);
             }

            return bRet;
        }

        /// <summary>
        /// Returns the 32-bit Program Files folder. A 64-bit process (IntPtr.Size 8) or a 32-bit
        /// process under WOW64 (PROCESSOR_ARCHITEW6432 set) reads ProgramFiles(x86); otherwise
        /// ProgramFiles is already that folder.
        /// </summary>
        private static string ProgramFilesx86()
        {
            if (8 == IntPtr.Size || (!String.IsNullOrEmpty(Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432"))))
            {
                return Environment.GetEnvironmentVariable("ProgramFiles(x86)");
            }

            return Environment.GetEnvironmentVariable("ProgramFiles");
        }
        /// <summary>
        /// MATRIX SERVER와 통신 확인
        /// </summary>
        private bool CheckMatrixServer()
        {
            // Opens a connection to ServerURL, runs a count query, uploads test.mtx, downloads it
            // back as test_down.mtx, and checks in Excel that cell A1 still reads mtx_test. Each
            // later step runs only when the connection opened without an error message.
            CheckEventArgs e = new CheckEventArgs();
            e.Type = typeCheck.ENV.ToString();
            bool bRet = false;

            string errMsg, mtx_download_url, filename;
            int iStartTime;
            int iEndTime;
            double dTotalTime;
            bool boolExeclfile = false;

            e.Message = "■ Matirx Server 연결 확인...";
            OnStatusChange(this, e);

            // Created before the try, so the finally below has an instance to quit. An exception
            // raised here is not caught by this method.
            xlApp = new Excel.Application();
            // Kept as locals so the finally can release each COM wrapper, in the reverse order of
            // how they were obtained.
            Excel.Workbooks xlWorkbooks = null;
            Excel.Workbook xlWorkbook = null;
            Excel.Sheets xlWorkSheets = null;
            Excel.Worksheet xlWorkSheet = null;
            Excel.Range xlRange = null;

            try
            {
                MatrixCoreLib.Connection dam = new MatrixCoreLib.ConnectionClass();
                dam.DisplayAlert = false;
                dam.Open(this.ServerURL);
                // Each server request is followed by WaitForResponse and then GetLastErrorMessage.
                // A non-empty message means that request failed; an empty one means success.
                dam.WaitForResponse();
                errMsg = dam.GetLastErrorMessage();

                // An empty error string counts as success. A null string would throw on Length and
                // be reported by the outer catch.
                if (0 < errMsg.Length)
                {
                    e.Type = typeCheck.ERR.ToString();
                    e.Message = "MATRIX Server 연결 실패 : " + errMsg;
                    OnStatusChange(this, e);
                    e.Message = "MATRIX Server 연결 여부를 확인하세요.";
                    e.Message += "\r\nMATRIX Server에 연결이 되지 않거나, Server가 중지 중입니다.";
                    e.Type = typeCheck.ERR.ToString();
                    OnStatusChange(this, e);
                    e.Type = typeCheck.ENV.ToString();
                }
                else
                {
                    e.Message = "결과 - OK";
                    OnStatusChange(this, e);

                    //쿼리 실행 확인
                    try
                    {
                        e.Message = "쿼리 실행 확인...";
                        OnStatusChange(this, e);

                        iStartTime = System.Environment.TickCount;

                        // The elapsed time computed below is never reported. Success here
                        // means no exception was thrown and GetLastErrorMessage is empty after
                        // the query.
                        dam.Execute("mtxrpty", "select count(*) from mtx_user", "tag1", 0);
                        dam.WaitForResponse();
                        errMsg = dam.GetLastErrorMessage();
                        dam.GetLastRecordset();

                        iEndTime = System.Environment.TickCount;
                        dTotalTime = ((double)iEndTime - iStartTime) / 1000;

                        if (0 < errMsg.Length)
                        {
                            e.Type = typeCheck.ERR.ToString();
                            e.Message = "쿼리 실행 확인 실패 : " + errMsg;
                            OnStatusChange(this, e);
                            e.Type = typeCheck.ENV.ToString();
                        }
                        else
                        {
                            e.Message = "결과 - OK";
                            OnStatusChange(this, e);
                        }
                    }
                    catch (Exception exception)
                    {
                        e.Type = typeCheck.ERR.ToString();
                        e.Message = "쿼리 실행 확인 NG :" + exception.ToString();
                        OnStatusChange(this, e);
                        e.Type = typeCheck.ENV.ToString();
                    }

                    //파일 업로드 확인
                    try
                    {
                        e.Message = "파일 Upload 확인...";
                        OnStatusChange(this, e);

                        // Normally the test.mtx left by CheckExcel. The bare names deleted in the
                        // finally resolve against the same current directory.
                        filename = Directory.GetCurrentDirectory() + "\\test.mtx";

                        var existFile = new FileInfo(filename);

                        boolExeclfile = existFile.Exists;

                        // If CheckExcel's file is missing, one is regenerated with A1 set to
                        // mtx_test, so the download comparison has the expected content to find.
                        if (!boolExeclfile)
                        {
                            this.SaveExcel(Directory.GetCurrentDirectory(), xlApp, "test.mtx", "mtx_test");
                            xlApp.Quit();
                        }

                        // Uploads under the name test.mtx into folder1. The download step asks for
                        // resourceno folder1/test.mtx, so these two must change together.
                        dam.UploadFile(((MatrixCoreLib.IRepositoryProperty)(dam.RepositoryProperty)).UploadURL, filename, "test.mtx", "folder1", 0);
                        dam.WaitForResponse();

                        errMsg = dam.GetLastErrorMessage();

                        if (0 < errMsg.Length)
                        {
                            e.Type = typeCheck.ERR.ToString();
                            e.Message = "파일 업로드 확인 실패 : " + errMsg;
                            OnStatusChange(this, e);
                            e.Type = typeCheck.ENV.ToString();
                        }
                        else
                        {
                            e.Message = "결과 - OK ";
                            OnStatusChange(this, e);
                        }
                    }
                    catch (Exception exception)
                    {
                        e.Type = typeCheck.ERR.ToString();
                        e.Message = "파일 업로드 확인 NG :" + exception.ToString();
                        OnStatusChange(this, e);
                        e.Type = typeCheck.ENV.ToString();
                    }

                    //파일 다운로드 확인
                    try
                    {
                        e.Message = "파일 다운로드 확인...";
                        OnStatusChange(this, e);
                        filename = Directory.GetCurrentDirectory() + "\\test_down.mtx";
                        // The resource path must match the folder and name used by the upload
                        // above.
                        mtx_download_url = ((MatrixCoreLib.IRepositoryProperty)(dam.RepositoryProperty)).DownloadURL + "?resourceno=folder1/test.mtx&flag=9";
                        dam.DownloadFile(mtx_download_url, filename, 0);
                        dam.WaitForResponse();

                        errMsg = dam.GetLastErrorMessage();

                        if (0 < errMsg.Length)
                        {
                            e.Type = typeCheck.ERR.ToString();
                            e.Message = "파일 다운로드 확인 실패 : " + errMsg;
                            OnStatusChange(this, e);
                            e.Type = typeCheck.ENV.ToString();
                        }
                        else
                        {
                            // A new Excel instance opens the downloaded copy, because the earlier
                            // one had Quit called on it.
                            xlApp = new Excel.Application();

                            xlWorkbooks = xlApp.Workbooks;
                            // Opened read-only without updating links, so the check reads the file
                            // exactly as downloaded.
                            xlWorkbook = xlWorkbooks.Open(filename, 0, true, 5,
                                Type.Missing, Type.Missing, false,
                                Type.Missing, Type.Missing, true, false, Type.Missing);
                            xlWorkSheets = xlWorkbook.Worksheets;
                            xlWorkSheet = (Excel.Worksheet)xlWorkbook.ActiveSheet;
                            xlRange = xlWorkSheet.get_Range("A1", Type.Missing);
                            // A1 must equal the text written by SaveExcel. An empty cell casts to
                            // null and is reported as a DRM problem. A non-text value fails the
                            // cast and is reported by the catch below.
                            if (((String)xlRange.get_Value(Missing.Value)) == "mtx_test")
                            {
                                e.Message = "결과 - OK ";
                                OnStatusChange(this, e);
                            }
                            else
                            {
                                e.Type = typeCheck.ERR.ToString();
                                e.Message = "DRM의 영향으로 정상 열기(저장)되지 않습니다. - 파일 다운로드";
                                OnStatusChange(this, e);
                                e.Type = typeCheck.ENV.ToString();
                            }

                            xlApp.Quit();

                            e.Message = "Matirx Server 연결 확인 완료";
                            OnStatusChange(this, e);
                            // Set only when the download step succeeds. Query or upload failures
                            // reported earlier do not stop it from becoming true.
                            bRet = true;
                        }
                    }
                    catch (Exception exception)
                    {
                        e.Type = typeCheck.ERR.ToString();
                        e.Message = "파일 다운로드 확인 NG :" + exception.ToString();
                        OnStatusChange(this, e);
                        e.Type = typeCheck.ENV.ToString();
                    }
                }

                dam = null;
            }
            catch (Exception exception)
            {
                e.Type = typeCheck.ERR.ToString();
                e.Message = "MATRIX Sercer 연결 확인 NG :" + exception.ToString();
                OnStatusChange(this, e);
                e.Type = typeCheck.ENV.ToString();
            }
            finally
            {
                // Releases the workbook wrappers from the download step before the application
                // itself.
                if (xlRange != null)
                {
                    releaseObject(xlRange);
                    xlRange = null;
                }
                
                if (xlWorkSheet != null)
                {
                    releaseObject(xlWorkSheet);
                    xlWorkSheet = null;
                }

                if (xlWorkSheets != null)
                {
                    releaseObject(xlWorkSheets);
                    xlWorkSheets = null;
                }

                if (xlWorkbook != null)
                {
                    releaseObject(xlWorkbook);
                    xlWorkbook = null;
                }

                if (xlWorkbooks != null)
                {
                    releaseObject(xlWorkbooks);
                    xlWorkbooks = null;
                }
                xlApp.Quit();
                if (xlApp != null)
                {
                    releaseObject(xlApp);
                    xlApp = null;
                }

                // Bare file names resolve against the current directory, matching the paths built
                // above. File.Delete does not throw when a file is absent.
                File.Delete("test.xls");
                File.Delete("test.mtx");
                File.Delete("test_down.mtx");
            }

            return bRet;
        }
        /// <summary>
        /// IE Version & Componet 확인
        /// </summary>
        private bool CheckInternetEnv()
        {
            // Times the creation of an Internet Explorer COM object and requires the IE registry
            // key to exist. If the key is missing, OpenSubKey returns null, the GetValue call
            // throws, and the check is reported as NG.
            bool bRet = false;

            CheckEventArgs e = new CheckEventArgs();
            e.Type = typeCheck.ENV.ToString();

            try
            {
                e.Message = "■ Internet Explorer 확인...";
                OnStatusChange(this,e);

                int iStartTime = System.Environment.TickCount;
                int iEndTime;
                double dTotalTime;

                Type objClassType = Type.GetTypeFromProgID("InternetExplorer.Application");
                object objIEApplication = Activator.CreateInstance(objClassType);
                Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Internet Explorer").GetValue("Version");

                iEndTime = System.Environment.TickCount;
                // Elapsed time in seconds; for example, a difference of 250 milliseconds is
                // reported as 0.25.
                dTotalTime = ((double)iEndTime - iStartTime) / 1000;

                e.Message = "Internet Explorer 생성 시간 : " + dTotalTime + "초";
                OnStatusChange(this, e);

                e.Message = "결과 - OK";
                OnStatusChange(this, e);

                e.Message = "Internet Explorer 확인 완료";
                OnStatusChange(this, e);
                bRet = true;

                // Quit is invoked late-bound through reflection, because only an object reference
                // is held; the runtime callable wrapper is released afterwards.
                objIEApplication.GetType().InvokeMember("Quit", System.Reflection.BindingFlags.InvokeMethod, null, objIEApplication, null);

                if (objIEApplication != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(objIEApplication);

                }

                objIEApplication = null;

            }
            catch (Exception exception)
            {
                e.Type = typeCheck.ERR.ToString();
                e.Message = "Internet Explorer 확인 NG :" + exception.ToString();
                OnStatusChange(this, e);
            }

            return bRet;
        }

        /// <summary>
        /// Raises a single start message and returns false; it leaves Type unset, at whatever
        /// default CheckEventArgs has.
        /// </summary>
        private bool ChechSystemEnv()
        {
            bool bRet = false;
            CheckEventArgs e = new CheckEventArgs();
            e.Message = "2. System Environment Check Start";
            OnStatusChange(this, e);

            return bRet;
        }

        /// <summary>
        /// Registry.GetValue returns null when the key is missing and, with the null default given
        /// here, also when the value is missing. That null selects the text ending in Exist; any
        /// non-null value selects Not Exist. The text is appended straight after the start message,
        /// and the method returns false in both branches.
        /// </summary>
        private  bool CheckSilverlight()
        {
            bool bRet = false;
            CheckEventArgs e = new CheckEventArgs();
            e.Message = "Silverlight Check Start";
            string keyName = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{89F4137D-6C26-4A84-BDB8-2E5A4BB71E00}";
            string valueName = "Start";

            if (Registry.GetValue(keyName, valueName, null) == null)
            {
                e.Message += keyName + " Exist";
            }
            else
            {
                e.Message += keyName + " Not Exist";
            }
            OnStatusChange(this, e);
            return bRet;
        }

        /// <summary>
        /// Uses the same null test as CheckSilverlight. The branch that reports Exist is the only
        /// one that returns true.
        /// </summary>
        private bool CheckNETFramework()
        {
            bool bRet = false;
            CheckEventArgs e = new CheckEventArgs();
            e.Message = ".NET Framework Check Start";
            OnStatusChange(this, e);
            string keyName = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\NET Framework Setup\NDP";
            string valueName = "Start";

            if (Registry.GetValue(keyName, valueName, null) == null)
            {
                e.Message  = keyName + " Exist";
                OnStatusChange(this, e);
                bRet = true;
            }
            else
            {
                e.Message = keyName + " Not Exist";
                OnStatusChange(this, e);
            }
            
            return bRet;
        }

        /// <summary>
        /// Adds a workbook to the given Excel instance, writes content into A1, saves it under
        /// FIlePath, reopens it read-only and compares A1 with content. It returns true only when
        /// they match. Its finally calls Quit on the instance the caller passed in.
        /// </summary>
        private bool SaveExcel(string FIlePath, Excel._Application xlApp, string ExcelFileName, string content)
        {
            bool bRet = false;
            CheckEventArgs a = new CheckEventArgs();
            a.Type = typeCheck.ENV.ToString();

            Excel.Workbooks xlWorkbooks = null;
            Excel.Workbook xlWorkbook = null;
            Excel.Sheets xlWorkSheets = null;
            Excel.Worksheet xlWorkSheet = null;
            Excel.Range xlRange = null;

            xlWorkbooks = xlApp.Workbooks;
            xlWorkbook = xlApp.Workbooks.Add(Missing.Value);
            xlWorkSheets = xlWorkbook.Worksheets;
            xlWorkSheet = (Excel.Worksheet)xlWorkbook.ActiveSheet;
            bool isTrue = false;

            // Upper-cased text after the last dot, used only to label messages: test.mtx gives
            // MTX. A name with no dot gives LastIndexOf of -1, so the whole name is upper-cased.
            string exetype = ExcelFileName.Substring(ExcelFileName.LastIndexOf('.') + 1).ToUpper();
            String filePath = FIlePath + "\\" + ExcelFileName;
            var existFile = new FileInfo(filePath);

            // The existence test uses FIlePath, but the delete uses the bare name against the
            // current directory. The two refer to the same file when FIlePath is the current
            // directory, as it is for both callers.
            isTrue = existFile.Exists;
            if (isTrue)
            {
                File.Delete(ExcelFileName);
            }
            try
            {
                a.Message = "파일 저장 중 (" + exetype.ToString() + " - 저장) ...";
                OnStatusChange(this, a);

                // Cells[1, 1] is A1, the cell that the reopen step reads back.
                xlWorkSheet.Cells[1, 1] = content;
                // Saved in the workbook-normal format whatever the extension, so test.mtx and
                // test.xls are written the same way. Windows accepts the forward slash here, so
                // this path and the backslash path used for Open name the same file.
                xlWorkbook.SaveAs(FIlePath + "/" + ExcelFileName, Excel.XlFileFormat.xlWorkbookNormal, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Excel.XlSaveAsAccessMode.xlNoChange,Type.Missing,Type.Missing,Type.Missing,Type.Missing,Type.Missing);

                a.Message = "결과 - OK";
                OnStatusChange(this, a);

                releaseObject(xlWorkSheet.Cells);

                //DRM에 의한 정상 오픈 확인 
                try
                {
                    a.Message = "파일 여는 중 (" + exetype.ToString() + " - 열기) ...";
                    OnStatusChange(this, a);

                    // The locals are pointed at the reopened workbook, and the finally releases
                    // whatever they hold at that point.
                    xlWorkbooks = xlApp.Workbooks;
                    xlWorkbook = xlApp.Workbooks.Open(FIlePath + "\\" + ExcelFileName, 0, true, 5,
                        Type.Missing, Type.Missing, false,
                        Type.Missing, Type.Missing, true, false, Type.Missing);
                    xlWorkSheets = xlWorkbook.Worksheets;
                    xlWorkSheet = (Excel.Worksheet)xlWorkbook.ActiveSheet;
                    xlRange = xlWorkSheet.get_Range("A1", Type.Missing);
                    // A mismatch after a successful save and reopen is reported as DRM
                    // interference.
                    if (((String)xlRange.get_Value(Missing.Value)) == content)
                    {
                        a.Message = "결과 - OK";
                        OnStatusChange(this, a);
                        bRet = true;
                    }
                    else
                    {
                        a.Type = typeCheck.ERR.ToString();
                        a.Message = exetype.ToString() + " 파일 열기 실패";
                        OnStatusChange(this, a);
                        a.Message = "DRM의 영향으로 정상 열기(저장)되지 않습니다.";
                        OnStatusChange(this, a);
                        a.Type = typeCheck.ENV.ToString();
                    }
                }
                catch (Exception exception)
                {
                    a.Type = typeCheck.ERR.ToString();
                    a.Message = "파일 열기 실패" + exception.ToString();
                    OnStatusChange(this, a);
                    a.Type = typeCheck.ENV.ToString();
                }
            }
            catch (Exception exception)
            {
                a.Type = typeCheck.ERR.ToString();
                a.Message = exetype.ToString() + " 파일 저장 실패" + exception.ToString();
                OnStatusChange(this, a);
                a.Type = typeCheck.ENV.ToString();
            }
            finally
            {
                if (xlRange != null)
                {
                    releaseObject(xlRange);
                    xlRange = null;
                }
                if (xlWorkSheet != null)
                {
                    releaseObject(xlWorkSheet);
                    xlWorkSheet = null;
                }

                if (xlWorkSheets != null)
                {
                    releaseObject(xlWorkSheets);
                    xlWorkSheets = null;
                }

                if (xlWorkbook != null)
                {
                    releaseObject(xlWorkbook);
                    xlWorkbook = null;
                }

                if (xlWorkbooks != null)
                {
                    releaseObject(xlWorkbooks);
                    xlWorkbooks = null;
                }
                
                xlApp.Quit();
            }

            return bRet;
        } 

        /// <summary>
        /// Appends ADO diagnostics to args.Message. A missing Common Files System\ado folder sets
        /// Type to ERR; otherwise the full path of each file directly in that folder is appended,
        /// without descending into subfolders.
        /// </summary>
        private static void GetADOInfo(CheckEventArgs args)
        {
            args.Message += "\r\n1. ADODB Library Check ...";

            string path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonProgramFiles) + "\\System\\ado";
            var info = new System.IO.DirectoryInfo(path);
            if (!info.Exists)
            {
                args.Message += "\r\nADODB Check Error 폴더[" + path + "]가 존재하지 않습니다.";
                args.Type = typeCheck.ERR.ToString();
            }
            else
            {
                args.Message += "\r\nADODB Library Check OK";

                // Get a list of the files that currently exist in the directory
                System.IO.FileInfo[] files;
                files = info.GetFiles();

                foreach (System.IO.FileInfo fInfo in files)
                {
                    args.Message += "\r\n" + fInfo.FullName;
                }
            }

            info = null;
        }

        /// <summary>
        /// Recursively appends the full path of every file under path, listing a folder's own files
        /// before descending into its subfolders. A subfolder named log in any letter case is
        /// skipped with its contents. For a folder holding a.txt plus subfolders Log and data, this
        /// appends a.txt, skips Log and then lists data's tree.
        /// </summary>
        private static void GetFileList(string path, CheckEventArgs args)
        {
            var info = new System.IO.DirectoryInfo(path);
            if (!info.Exists)
            {
                args.Message += "\r\n 폴더" + path + "가 존재하지 않습니다.";
                // Only a missing folder sets ERR. An exception from GetFiles or GetDirectories,
                // such as denied access, propagates to the caller.
                args.Type = typeCheck.ERR.ToString();
            }
            else
            {
                // Get a list of the files that currently exist in the directory
                System.IO.FileInfo[] files;
                files = info.GetFiles();

                foreach (System.IO.FileInfo fInfo in files)
                {
                    args.Message += "\r\n" + fInfo.FullName;
                }
                System.IO.DirectoryInfo[] directories;
                directories = info.GetDirectories();
                for (int i = 0; i < directories.Length; i++)
                {
                    if (!directories[i].Name.ToLower().Equals("log"))
                    {
                        GetFileList(directories[i].FullName, args);
                    }
                }
                info = null;
            }
        }

        /// <summary>
        /// Decrements the runtime callable wrapper's reference count for a COM object. Setting obj
        /// to null clears only this parameter, so callers null their own variables afterwards, as
        /// they do here.
        /// </summary>
        private void releaseObject(object obj)
        {
            CheckEventArgs e = new CheckEventArgs();
            try
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(obj);
                obj = null;
            }
            catch (Exception ex)
            {
                obj = null;
                throw ex;
            }
            finally
            {
                // Forces a collection after each release, on success and on failure, so dropped
                // COM wrappers are finalized promptly.
                GC.Collect();
            }
        }
    }
}
