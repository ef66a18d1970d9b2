/*
 * Checks whether Excel can open a macro workbook and run its VBA code, then reports the outcome
 * through the check event arguments. Check calls StartVBECheck, which writes an embedded workbook
 * to the temp folder through OpenResourceFile and SaveStreamToFile, starts Excel through the base
 * class, opens the workbook and calls RunMacro to execute a named macro through Application.Run.
 * The macro's return value is compared with an expected success string. A failing step stores a
 * code in the shared ErrorCode, which Check appends to the user message. Check then sets
 * CheckResult, raises completion and kills the Excel process by its recorded id.
 */
namespace PeldeVia.Check.CheckTask
{
    /************************************************************
     * VBECheck class
     * 
     * VBA Project 기본정보를 체크하는 클래스
     * 
     * 생성자 
     *  VBECheck(CheckPlugInBase item, CheckController control)
     *      : base(item, control)
     * 
     * 매개변수
     *  item : plugin object 
     *  control : check Controller
     * 
     * ************************************************************/
    using System;
    using System.IO;
    using System.Reflection;
    using System.Runtime.InteropServices;

    using Microsoft.Win32;

    using System.Diagnostics;

    using IXRIRIA.MATRIX.MultiLanguagePack;
    using IXRIRIA.Trace;

    using PeldeVia.Check.Model;
    using PeldeVia.Common;

    public class VBECheck : ExcelCheck
    {
        /// <summary>
        /// P/Invoke into the Windows Installer library, which returns the install state of a named
        /// feature for a given product code.
        /// </summary>
        [DllImport("msi", CharSet = CharSet.Auto)]
        static extern int MsiQueryFeatureState(string product, string featureBuffer);

        public VBECheck(CheckPlugInBase item, CheckController control)
            : base(item, control)
        {

        }

        public override void Check()
        {
            // The debug text is sent only when an Excel process id is known and a main view
            // exists. Errors while appending it are ignored, so they cannot stop the check.
            if (XlappVersionPid != -1)
            {
                if(this.CheckController.main != null)
                {
                    try
                    {
                        this.CheckController.main.AppendText(0, Misc.MakeScriptForProcDBG("VBECheck", "Check", "EXCEL.EXE", XlappVersionPid));
                    }
                    catch
                    {

                    }
                }
            }

            bool vbeResult = false;            
            CheckEventArgs args = CheckEventArgs;                        

            try
            {
                int excelVersion = 0;

                long state = 0;

                // These three names equal StartVBECheck's own fallbacks, so passing empty strings
                // would give the same run.
                vbeResult  = StartVBECheck("CheckVBE.xlsm", "iCHECKVBE.xlsm", "GetVBETestResult", null, args);
                excelVersion = ConvertInt32(XlappVersion);                
                state = MsiQueryFeatureState(ProductCode, "VBAFiles");

                if (vbeResult)
                {
                    args.Message += LanguageManager.MSG_CLIENT_INFO_04_11;                    
                }
                else
                {
                    // On failure the message lists troubleshooting hints and picks the scan hint
                    // by version. For example, an XlappVersion converting to 11 adds
                    // MSG_CLIENT_INFO_04_08, while 16 adds MSG_CLIENT_INFO_04_09.
                    args.Message += LanguageManager.MSG_CLIENT_INFO_04_12;
                    args.Message += string.Format("\n\n{0}", "Error Details : ");
                    //check vbe reference
                    args.Message += string.Format("\n{0}\n", LanguageManager.MSG_CLIENT_INFO_04_06);
                    //use early binding
                    args.Message += string.Format("\n{0}", LanguageManager.MSG_CLIENT_INFO_04_07);
                    //scan vbe
                    if (excelVersion <= 11)
                        args.Message += string.Format("\n{0}", LanguageManager.MSG_CLIENT_INFO_04_08);
                    else
                        args.Message += string.Format("\n{0}", LanguageManager.MSG_CLIENT_INFO_04_09);

                    // ErrorCode holds whatever the last failing step stored. This may be a short
                    // code or, after a failed workbook open, the full exception text.
                    args.Message += string.Format("\n\nMATRX ErrorCode : {0}", ErrorCode);
                }                
            }
            catch (Exception ex)
            {                
                // Reached only when something outside StartVBECheck's own handlers throws, such as
                // the version conversion or the MSI call. The message then also carries the
                // exception text.
                vbeResult = false;
                args.Message += "\n\n";
                args.Message += "-4. "; //-4. Check Scan VBE
                args.Message += string.Format("{0}", LanguageManager.MSG_CLIENT_INFO_04_13);
                args.Message += string.Format("\n\n{0}", "Error Details : ");
                args.Message += string.Format("\nMATRX ErrorCode : {0}", ErrorCode);
                args.Message += string.Format("\n{0}", ex.Message);
            }
            finally
            {                
                // The result and the completion event come before the process kill, so listeners
                // get the outcome even if the kill fails. Errors from GetProcessById or Kill, such
                // as an already exited process, are ignored.
                CheckResult = vbeResult;
                RaiseCheckComplete(this, CheckEventArgs);

                try
                {
                    Process p = Process.GetProcessById(XlappVersionPid);
                    p.Kill();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// override Recover method
        /// </summary>
        public override void Recover()
        {
            base.Recover();
        }

        /// <summary>
        /// Each empty argument falls back to the default resource, temp file or macro name. Returns
        /// true only when the macro returns the temp file name followed by "_VBE_CHECK_SUCCESS",
        /// for example "iCHECKVBE.xlsm_VBE_CHECK_SUCCESS".
        /// </summary>
        private bool StartVBECheck(
            string resourceName = "", 
            string tempFileName = "", 
            string macroFunction = "", 
            object[] param = null, 
            CheckEventArgs args = null)
        {
            bool vbeResult = false; ;
            
            string resName = string.Empty;
            string tempPath = string.Empty;
            string vbefunction = string.Empty;
          
            //리소스 파일 이름
            if (string.IsNullOrEmpty(resourceName))
                resName = "CheckVBE.xlsm";
            else
                resName = resourceName;

            //복사한 파일의 임시 경로            
            if (string.IsNullOrEmpty(tempFileName))
                tempPath = "iCHECKVBE.xlsm";
            else
                tempPath = tempFileName;

            //파일이 열린후 자동으로 실행할 매크로 
            if (string.IsNullOrEmpty(macroFunction))
                vbefunction = "GetVBETestResult";
            else
                vbefunction = macroFunction;

            string tempFullPath = string.Format("{0}\\{1}", Path.GetTempPath(), tempPath);

            try
            {
                //리소스 파일 읽어서, 해당 PATH에 넣어준다.
                OpenResourceFile(resName, tempFullPath, args);

                //엑셀 초기화
                InitializeExcelObj(false);

                try
                {
                    InvokeHelper.SetPropertyValue(Xlapp, "DisplayAlerts", false); //엑셀이 닫힐때 메세지가 뜨지 않도록

                    _xlWorkBooks = null;
                    _xlWorkBooks = InvokeHelper.GetPropertyValue(Xlapp, "Workbooks");

                    //파일을 열어준 후 매크로를 실행하는게 기본이지만, Auto_Open 매크로를 실행시키기 위함                    
                    _xlWorkBook = null;
                    // Arguments follow Workbooks.Open order: file name, UpdateLinks false,
                    // ReadOnly true, IgnoreReadOnlyRecommended true, Editable false, Notify false,
                    // AddToMru false, Local true. Slots left as Type.Missing take Excel's
                    // defaults.
                    _xlWorkBook = InvokeHelper.InvokeMethod(_xlWorkBooks, "Open", new object[] { tempFullPath, false, true, Type.Missing, Type.Missing, Type.Missing, true, Type.Missing, Type.Missing, false, false, Type.Missing, false, true, Type.Missing });                                        
                    if (_xlWorkBook == null)
                    {
                        ErrorCode = "MTXCIER003";
                        throw new Exception(ErrorCode);
                    }
                }
                catch (Exception e)
                {
                    // Any failure while opening, including the null result above, stores the full
                    // exception text as ErrorCode and returns false. The finally block still runs,
                    // so Excel is disposed and the file cleanup is attempted.
                    ErrorCode = e.ToString();
                    vbeResult = false;
                    return vbeResult;
                }

                try
                {
                    // The macro is qualified with tempPath, the bare file name, because
                    // Application.Run addresses an open workbook by its name rather than its full
                    // path.
                    object macroResult = RunMacro(tempPath, vbefunction, param);

                    if (macroResult != null)
                    {
                        // The comparison is exact and case-sensitive, so any other return value
                        // counts as failure.
                        if (macroResult.ToString().Equals(string.Format("{0}_VBE_CHECK_SUCCESS", tempPath)))
                        {
                            vbeResult = true;
                        }
                        else
                            vbeResult = false;
                    }
                   else
                    {
                        vbeResult = false;
                    }
                }
                catch(Exception e)
                {
                    //매크로 호출시 오류 발생
                    ErrorCode = "MTXCMER001";
                }

            }
            catch (Exception e)
            {
                vbeResult = false;
            }
            finally
            {
                //엑셀을 종료하며, COM 메모리 정리
                this.Dispose();

                ResourceHelper.DeleteFile(FilePath, "iCheckVBE.xlsm");
            }

            return vbeResult;
        }

        #region - OpenResourceFile

        private void OpenResourceFile(string resourceName, string tempPath, CheckEventArgs args)
        {
            try
            {                                
                // The manifest name is built from the root namespace, e.g.
                // PeldeVia.Resources.CheckVBE.xlsm. A missing resource yields a null stream,
                // and the resulting exception is recorded as MTXSRER001.
                string resPath = string.Format("{0}.Resources.{1}", "PeldeVia", resourceName);                
                // GetExecutingAssembly is the assembly holding this class, so the workbook must be
                // embedded there under the PeldeVia.Resources prefix.
                Assembly Asm = Assembly.GetExecutingAssembly();
                Stream oStream = Asm.GetManifestResourceStream(resPath);
               
                SaveStreamToFile(tempPath, oStream);                
            }
            catch (Exception e)
            {
                // The error is only recorded here. StartVBECheck goes on, and the later Open call
                // fails if no file was written.
                ErrorCode = "MTXSRER001";
            }            
        }

        #endregion

        private object RunMacro(string bookName, string methodName, object[] funcionParams)
        {
            object result = null;

            try
            {
                // Application.Run takes the macro name plus up to 30 arguments, so the array has
                // 31 slots. Unused slots hold Type.Missing, so Excel treats them as omitted.
                _parameters = new Object[31];
                // The workbook name is quoted, as in 'iCHECKVBE.xlsm'!GetVBETestResult, so names
                // containing dots or spaces still resolve.
                _parameters[0] = "'" + bookName + "'!" + methodName;
                for (int index = 1; index <= 30; index++)
                {
                    _parameters[index] = Type.Missing;
                }

                if (funcionParams != null)
                {
                    if (funcionParams.Length != 0)
                    {
                        // Caller parameter i goes to slot i+1, and null entries become
                        // Type.Missing. More than 30 parameters would index past the array, which
                        // lands in the catch and returns null.
                        for (int count = 0; count < funcionParams.Length; count++)
                        {
                            if (funcionParams[count] == null)
                                _parameters[count + 1] = Type.Missing;
                            else
                                _parameters[count + 1] = funcionParams[count];
                        }
                    }
                }
                
                result = InvokeHelper.InvokeMethod(Xlapp, "Run", _parameters);
            }
            catch (Exception e)
            {
                //매크로 실행 오류시 Exception Msg
                ErrorCode = "MTXCMER001";
            }            

            // A null result, whether from an error or from a macro that returns nothing, makes
            // StartVBECheck report failure.
            return result;
        }
        
        #region - Save file

        /// <summary>
        /// 스트림값을 파일에 저장
        /// </summary>
        /// <param name="fileFullPath">저장할 위치</param>
        /// <param name="stream">스트림</param>
        private void SaveStreamToFile(string fileFullPath, Stream stream)
        {
            // An empty resource stream writes no file at all.
            if (stream.Length == 0)
                return;

            // The file is created with a buffer as large as the resource, and the whole content is
            // buffered in memory and written in one call.
            using (FileStream fs = File.Create(fileFullPath, (int)stream.Length))
            {
                // Initialize the bytes array with the stream length and then fill it with data
                byte[] bytesInStream = new byte[stream.Length];
                stream.Read(bytesInStream, 0, bytesInStream.Length);

                fs.Write(bytesInStream, 0, bytesInStream.Length);
            }
        }

        #endregion

        /// <summary>
        /// EXCEL APPLICATION 종료 및 각종 COM 개체 종료
        /// </summary>
        public override void Dispose()
        {
            // StartVBECheck calls this in its finally block, so Excel is shut down after every
            // attempt, whether it succeeded or not.
            base.Dispose();
        }        
    }
}
