/*
 * Turns a JSON argument string into an HTTP POST against the report server and, when the reply is
 * usable, shows the DownloadFile window so the user can open, save or discard the result. Export
 * posts a URL-encoded form to a fixed path under the given base URL. SaveAsLocalDisk posts a
 * multipart form to a path taken from the arguments, resolved against the server root. Both return
 * quietly when the JSON deserializes to null, and log then rethrow any other failure to the
 * caller.
 */
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.CommonUI;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Windows;

namespace IXRIRIA.MATRIX6.DesignerModule.Common
{
    public class DownloadReport
    {
        public static void Export(string _baseUrl, string _arg, Window _owner)
        {
            AUDExportReportArgs aud = null;
            string postdata = string.Empty;
            string uri = string.Empty;
            try
            {
                aud = JsonConvert.DeserializeObject<AUDExportReportArgs>(_arg);
                if(aud == null)
                {
                    MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Debug, $"DownloadReport::Export::JsonConvert.DeserializeObject Return Null");
                    return;
                }

                uri = $"{_baseUrl}/webquery/export.jsp";
                // Only newname is URL-encoded, so the other values are expected to hold no '&',
                // '=' or other reserved characters that would split or change the form fields.
                postdata = $"flag={aud.flag}&resourceno={aud.resourceno}&newname={HttpUtility.UrlEncode(aud.newname)}&reportcode={aud.reportcode}&modulecode={aud.modulecode}";

                // No extension is passed here, so DownloadFile takes the file type from newname
                // itself.
                CommonUI.DownloadFile downloader = new CommonUI.DownloadFile(uri, postdata, aud.newname);
                // The dialog is shown only when Download returns true; when the server reports an
                // error code, Download has already shown its own message.
                if (downloader.Download(HttpContentType.Default))
                {
                    downloader.Owner = _owner;
                    downloader.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Debug, $"DownloadReport::Export Fail : {ex.ToString()}");
                throw ex;
            }
        }

        public static void SaveAsLocalDisk(string _baseUrl, string _arg, string _userCode, Window _owner)
        {
            AUDSaveAsReportArgs aud = null;
            string postdata = string.Empty;
            string baseUrl = string.Empty;
            string url = string.Empty;
            string fileName = string.Empty;
            string fileExt = string.Empty;
            Dictionary<string, string> dicFormData = new Dictionary<string, string>(10);

            try
            {
                aud = JsonConvert.DeserializeObject<AUDSaveAsReportArgs>(_arg);
                if(aud == null)
                {
                    MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Debug, $"DownloadReport::SaveAsLocalDisk::JsonConvert.DeserializeObject Return Null");
                    return;
                }

                dicFormData.Add("cname", aud.cname);
                dicFormData.Add("mode", aud.mode);
                dicFormData.Add("saveName", aud.saveName);
                dicFormData.Add("inputxml", aud.inputxml);
                dicFormData.Add("scheck", "false");

                Uri baseUri = new Uri(_baseUrl);
                if (string.Compare(baseUri.AbsolutePath, "/") != 0) baseUrl = baseUri.AbsoluteUri.Replace(baseUri.AbsolutePath, "/");
                else baseUrl = _baseUrl;

                url = $"{baseUrl}{aud.url}";

                // Drops the dot, so "report.xlsx" gives "xlsx". A name with no extension gives ""
                // and takes the "mtsd" branch below, so "report" becomes file "report" with
                // extension "mtsd". DownloadFile later joins the two parts with a dot.
                fileExt = Path.GetExtension(aud.saveName).Replace('.', ' ').Trim();

                if(string.IsNullOrEmpty(fileExt))
                {
                    fileName = aud.saveName;
                    fileExt = "mtsd";
                }
                else
                {
                    fileName = Path.GetFileNameWithoutExtension(aud.saveName);
                }

                CommonUI.DownloadFile downloader = new CommonUI.DownloadFile(url, dicFormData, fileName, fileExt);
                if (downloader.Download(HttpContentType.MultiPart))
                {
                    downloader.Owner = _owner;
                    downloader.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Debug, $"DownloadReport::SaveAsLocalDisk Fail : {ex.ToString()}");
                throw ex;
            }
        }

        public static void DownloadFile(string _baseUrl, string _arg, string _userCode, Window _owner)
        {
            
        }
    }
}
