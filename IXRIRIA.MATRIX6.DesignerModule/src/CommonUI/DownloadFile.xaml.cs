/*
 * Shows a download result window. The caller builds it with a target URL, POST data and a file
 * name, calls Download, and shows the window only if that returns true. Download posts either a
 * URL-encoded string or a multipart form built from a dictionary, and treats a JSON reply with a
 * nonzero retCode as a server error. Otherwise it writes the bytes to a file in the temp folder
 * and fills the view model with the name, extension and size. When the window loads it binds the
 * view model and sets process-wide TLS settings. The buttons then open the temp file, copy it to a
 * chosen path or delete it, so _tempFilePath is the state shared between Download and the button
 * handlers.
 */
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Common;
using MahApps.Metro.Controls;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Diagnostics;
using IXRIRIA.MATRIX.MultiLanguagePack;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace IXRIRIA.MATRIX6.DesignerModule.CommonUI
{
    /// <summary>
    /// Selects how Download encodes PostData: Default expects a string sent as
    /// application/x-www-form-urlencoded, and MultiPart expects a Dictionary&lt;string, string&gt;
    /// sent as multipart form data.
    /// </summary>
    public enum HttpContentType
    {
        Default,
        MultiPart
    }

    /// <summary>
    /// DownloadFile.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class DownloadFile : MetroWindow
    {
        /// <summary>
        /// Set only by the parameterized constructor; the parameterless one leaves it null, and
        /// Download and the Loaded handler both depend on it.
        /// </summary>
        private DownloadFileViewModel ViewModel { get; set; }
        /// <summary>
        /// Target URL
        /// </summary>
        private string DownloadURL { get; set; }
        /// <summary>
        /// POST 인자 값
        /// </summary>
        private object PostData { get; set; }
        /// <summary>
        /// 파일명
        /// </summary>
        private string FileName { get; set; }
        /// <summary>
        /// 파일 확장명
        /// </summary>
        private string FileExt { get; set; }
        /// <summary>
        /// 임시 파일 경로
        /// </summary>
        private string _tempFilePath = string.Empty;

        private const SslProtocols _Tls12 = SslProtocols.Tls12;
        private const SslProtocols _Tls1 = SslProtocols.Tls11;

        private const System.Net.SecurityProtocolType Tls12 = SecurityProtocolType.Tls12;
        private const System.Net.SecurityProtocolType Tls11 = SecurityProtocolType.Tls11;

        public DownloadFile()
        {
            InitializeComponent();
        }

        /// <summary>
        /// _fileExt is given without a dot, for example "xlsx", and when it is empty Download takes
        /// the extension from _fileName. Colons are replaced because the name becomes part of a
        /// Windows file path, where ':' is not allowed.
        /// </summary>
        public DownloadFile(string _url, object _postdata, string _fileName, string _fileExt = "") : this()
        {
            this.DownloadURL = _url;
            this.PostData = _postdata;
            this.FileName = _fileName.Replace(':', '-');
            this.FileExt = _fileExt;
            this.ViewModel = new DownloadFileViewModel(DownloadWindowStyle.SaveStyle);
        }

        /// <summary>
        /// Runs when ShowDialog shows the window, which in DownloadReport comes after Download has
        /// filled the view model, so FileExt and FileName are already set here.
        /// </summary>
        private void MetroWindow_Loaded(object sender, RoutedEventArgs e)
        {
            string fileType = string.Empty;

            try
            {
                // Only csv, txt and Excel extensions get a named label; anything else, including
                // ".mtsd", gets the generic unknown-type label.
                switch (ViewModel.FileExt)
                {
                    case ".csv":
                        fileType = string.Format("CSV File({0})", ViewModel.FileExt);
                        break;
                    case ".txt":
                        fileType = string.Format("Text File({0})", ViewModel.FileExt);
                        break;
                    case ".xlsx":
                    case ".xlsb":
                    case ".xls":
                        fileType = string.Format("Excel File({0})", ViewModel.FileExt);
                        break;
                    default:
                        fileType = string.Format("알 수 없는 파일 형식({0})", ViewModel.FileExt);
                        break;
                }

                ViewModel.FileType = fileType;
                ViewModel.FileStartLocation = DownloadURL.Replace(new Uri(DownloadURL).AbsolutePath, "");
                this.DataContext = ViewModel;

                // ServicePointManager settings are static, so they apply to every later HTTP
                // request in the process, not only this window. Because Loaded runs after Download
                // in DownloadReport's call order, they take effect for later requests rather than
                // the one already made. The callback accepts a certificate only when there are no
                // SSL policy errors.
                ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(OnRemoteCertificateValidationCallback);
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Debug, $"DownloadFile::MetroWindow_Loaded Fail : {ex.ToString()}");
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {            
            Button btn = sender as Button;

            try
            {
                if (btn != null)
                {
                    // Tags come from the XAML buttons, and any other tag just closes the window.
                    // For "save", a cancelled dialog or a failed copy returns before Close so the
                    // user can try again. An exception here shows its message and leaves the
                    // window open.
                    switch (btn.Tag as string)
                    {
                        case "open":
                            Process.Start(_tempFilePath);
                            break;
                        case "save":
                            if (!CopyTempFile())
                                return;
                            break;
                        case "cancel":
                            File.Delete(_tempFilePath);
                            break;
                    }

                    this.Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, LanguageManager.MessageTitile, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// 인증서 validation 확인
        /// </summary>
        bool OnRemoteCertificateValidationCallback(object sender, X509Certificate certificate, X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }

        /// <summary>
        /// Returns true only when the WinHTTP query for the current user's Internet Explorer proxy
        /// settings succeeds and reports either an auto-config script URL or a fixed proxy. On any
        /// exception it logs and returns false.
        /// </summary>
        private bool IsProxy()
        {
            bool bResult = false;
            WinAPI.WINHTTP_CURRENT_USER_IE_PROXY_CONFIG ieProxy;

            try
            {
                ieProxy = new WinAPI.WINHTTP_CURRENT_USER_IE_PROXY_CONFIG();
                if (WinAPI.WinHttpGetIEProxyConfigForCurrentUser(ref ieProxy) && (!string.IsNullOrEmpty(ieProxy.AutoConfigUrl) || !string.IsNullOrEmpty(ieProxy.Proxy)))
                    bResult = true;

            }
            catch(Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Debug, $"DownloadFile::IsProxy Fail : {ex.ToString()}");
            }

            return bResult;
        }

        /// <summary>
        /// 실제 다운로드 수행
        /// </summary>
        public bool Download(HttpContentType _contentType)
        {
            // Returns false only when an exception is thrown or the server answers with a nonzero
            // retCode; a null response or a failed temp-file write still leaves it true.
            bool bResult = true;
            WebClient web = null;
            byte[] postData = null;
            string webProxy = string.Empty;

            try
            {
                web = new WebClient();
                web.Headers.Add(HttpRequestHeader.AcceptCharset, "UTF-8");

                web.Encoding = Encoding.UTF8;

                // With no user proxy configured, Proxy is set to null so the request goes direct.
                // Otherwise WebProxyHelper picks a proxy for DownloadURL, and if it returns null
                // WebClient keeps its default proxy.
                var useProxy = IsProxy();
                if (!useProxy)
                {
                    web.Proxy = null;
                }
                else
                {
                    var proxy = WebProxyHelper.GetProxyForURL(DownloadURL);
                    if (proxy != null)
                        web.Proxy = proxy;
                }

                switch (_contentType)
                {
                    case HttpContentType.Default:
                        web.Headers.Add(HttpRequestHeader.ContentType, "application/x-www-form-urlencoded");

                        if (PostData != null)
                        {
                            // In this mode the caller supplies PostData already in
                            // name=value&name=value form.
                            postData = Encoding.UTF8.GetBytes(PostData as string);
                        }
                        break;
                    case HttpContentType.MultiPart:
                        var multipart = new MultipartFormBuilder();
                        web.Headers.Add(HttpRequestHeader.ContentType, multipart.ContentType);
                        web.Credentials = CredentialCache.DefaultCredentials;

                        if (PostData != null)
                        {
                            var formData = PostData as Dictionary<string, string>;
                            // A PostData of any other type adds no fields, but the builder's empty
                            // body is still sent.
                            if (formData != null)
                            {
                                foreach (KeyValuePair<string, string> data in formData)
                                {
                                    multipart.AddField(data.Key, data.Value);
                                }
                            }

                            postData = multipart.GetStream().ToArray();
                        }

                        break;
                }

                byte[] responseArray = web.UploadData(DownloadURL, postData);

                if (responseArray != null)
                {
                    JObject jRes = null;
                    int nRetcode = 0;
                    string sRetMsg = string.Empty;

                    // A file body is normally not JSON, so parsing throws, the catch swallows it
                    // and nRetcode stays 0, which treats the bytes as the file. Only a JSON reply
                    // with a nonzero retCode counts as an error.
                    try
                    {
                        jRes = JObject.Parse(Encoding.UTF8.GetString(responseArray));

                        JObject o = JObject.Parse(Encoding.UTF8.GetString(responseArray));

                        if (jRes["retCode"] != null) nRetcode = Convert.ToInt32(jRes["retCode"].ToString());
                        if (jRes["retMsg"] != null) sRetMsg = jRes["retMsg"].ToString();
                    }
                    catch
                    {

                    }

                    if (nRetcode != 0)
                    {
                        string retMsg = string.Format("ERROR : {0}\nMESSAGE : {1}", nRetcode, sRetMsg);

                        MessageBox.Show(retMsg, LanguageManager.MessageTitile);

                        bResult = false;

                        return bResult;
                    }
                    else
                    {
                        // Integer division rounds down before the float conversion, and any
                        // remainder then adds one: 500 bytes shows "500 byte", 2048 shows "2 kb"
                        // and 2500 shows "3 kb".
                        float fileSize = responseArray.Length / 1024;

                        if (fileSize == 0)
                        {
                            fileSize = responseArray.Length % 1024;
                            ViewModel.FileSize = string.Format("{0} byte", fileSize);
                        }
                        else
                        {
                            if ((responseArray.Length % 1024) != 0) fileSize++;
                            ViewModel.FileSize = string.Format("{0} kb", fileSize);
                        }
                        

                        // Without an explicit extension the name already carries one, so
                        // "sales.xlsx" gives ".xlsx". With FileExt "mtsd" and name "report", the
                        // shown name becomes "report.mtsd" and the extension ".mtsd".
                        if (string.IsNullOrEmpty(this.FileExt))
                        {
                            ViewModel.FileName = this.FileName;
                            ViewModel.FileExt = Path.GetExtension(this.FileName);

                        }
                        else
                        {
                            ViewModel.FileName = string.Format("{0}.{1}", this.FileName, this.FileExt);
                            ViewModel.FileExt = string.Format(".{0}", this.FileExt);
                        }
                    
                        // Path.GetFileName drops any directory part, so the file lands directly in
                        // the temp folder. A later download with the same name overwrites it,
                        // because WriteTempFile uses FileMode.Create.
                        _tempFilePath = Path.Combine(Path.GetTempPath(), Path.GetFileName(ViewModel.FileName));

                        this.WriteTempFile(responseArray);
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Debug, $"DownloadFile::Download Fail : {ex.ToString()}");
                bResult = false;
            }

            return bResult;
        }

        /// <summary>
        /// 파일 저장 경로 선택 다이얼로그 호출
        /// </summary>
        private string GetSaveFilePath()
        {
            // Returns the chosen path, or an empty string when the user cancels or the dialog
            // throws; CopyTempFile treats an empty result as no save.
            string _resultPath = string.Empty;

            try
            {
                Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog();
             
                saveFileDialog.Title = LanguageManager.lblSaveAs;
                saveFileDialog.FileName = ViewModel.FileName;

                // Extensions not listed leave Filter unset, so the dialog offers no type filter.
                switch (ViewModel.FileExt)
                {
                    case ".csv":
                        saveFileDialog.Filter = string.Format("CSV File | *{0}", ViewModel.FileExt);
                        break;
                    case ".txt":
                        saveFileDialog.Filter = string.Format("Text File | *{0}", ViewModel.FileExt);
                        break;
                    case ".xlsx":
                    case ".xlsb":
                    case ".xls":
                        saveFileDialog.Filter = string.Format("Excel File | *{0}", ViewModel.FileExt);
                        break;
                    case ".mtsd":
                        saveFileDialog.Filter = string.Format("i-AUD File | *{0}", ViewModel.FileExt);
                        break;
                }

                bool? result = saveFileDialog.ShowDialog();
                if (result == true)
                    _resultPath = saveFileDialog.FileName;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Debug, $"DownloadFile::GetSaveFilePath Fail : {ex.ToString()}");
            }

            return _resultPath;
        }

        /// <summary>
        /// 임시 파일을 선택한 경로로 복사
        /// </summary>
        private bool CopyTempFile()
        {
            // Returns false when no path was chosen or the copy failed, which keeps the window
            // open in Button_Click; an existing target file is overwritten.
            bool bResult = true;

            try
            {
                string target = GetSaveFilePath();
                if (string.IsNullOrEmpty(target))
                    return false;
                File.Copy(_tempFilePath, target, true);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Debug, $"DownloadFile::CopyTempFile Fail : {ex.ToString()}");
                MessageBox.Show(ex.Message, LanguageManager.MessageTitile, MessageBoxButton.OK, MessageBoxImage.Error);

                bResult = false;
            }

            return bResult;
        }

        /// <summary>
        /// 저장된 byte[]를 임시 폴더에 파일로 저장
        /// </summary>
        private bool WriteTempFile(byte[] bdData)
        {
            // Writes the whole response in one call, replacing any existing file at that path; on
            // failure it logs and returns false.
            bool bResult = true;

            try
            {
                FileStream fw = new FileStream(_tempFilePath, FileMode.Create, FileAccess.Write);
                BinaryWriter bw = new BinaryWriter(fw);

                bw.Write(bdData);

                bw.Close();
                fw.Close();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Debug, $"DownloadFile::WriteTempFile Fail : {ex.ToString()}");

                bResult = false;
            }

            return bResult;
        }

        private static Random _rand = new Random();
    }
}
