/*
 * Holds the data exchanged with the report and progress services. ServiceArgs is the request and
 * reply envelope that the WebSocket clients build and deserialize from JSON text frames;
 * HostInfoArgs describes the host window's handles, margins and zoom, and ProgressArgs describes
 * the progress window's content. ServiceArgs creates its HostInfoArgs up front, so senders can
 * fill host fields directly.
 */
using System;
using System.Drawing;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using System.Security;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.Service.Core.Helper;
using IXRIRIA.MATRIX6.DesignerModule.Util;

namespace IXRIRIA.Service.Core.Model
{
    /// <summary>
    /// サービスのパラメータ
    /// </summary>
    public class ServiceArgs : EventArgs
    {
        public string Token { get; set; }
        public string Name { get; set; }
        public object[] Params { get; set; }
        public string Code { get; set; }
        public object Value { get; set; }
        public HostInfoArgs HostInfo { get; set; }
        public ProgressArgs ProgressInfo { get; set; }
        public MatrixProperty Property { get; set; }
        public int ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
        public MatrixFileArgs FileArg { get; set; }

        /// <summary>
        /// True when Code holds "://" or "." after its first character; otherwise true when the
        /// fourth parameter is a preview document name. For example, Code "sales.xlsx" matches on
        /// the dot at index 5, while Code "R001" falls through to Params[3], where the report
        /// client puts the folder code. Exceptions are logged and the value found so far is
        /// returned.
        /// </summary>
        public bool IsPreviewFile
        {
            get
            {
                bool ret = false;
                try
                {
                    if (!string.IsNullOrEmpty(this.Code))
                    {
                        if (0 < this.Code.IndexOf("://") || 0 < this.Code.IndexOf(".")) ret = true;
                    }

                    if (!ret)
                    {
                        if (this.Params != null && 3 < this.Params.Length)
                        {
                            string folder = Convert.ToString(this.Params[3]);
                            if (!string.IsNullOrEmpty(folder)) ret = IsPreviewFileExtention(folder);
                        }
                    }
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog(ConstantServiceCore.ModuleName, ex);
                }
                return ret;
            }
        }

        /// <summary>
        /// Matches ".ppt", ".xls", ".doc" or ".pdf" anywhere after the first character, ignoring
        /// case, so ".pptx" or ".docm" also match; "Q1.XLSX" lowers to "q1.xlsx" with ".xls" at
        /// index 2, giving true, while ".pdf" alone sits at index 0 and gives false. A null name
        /// throws.
        /// </summary>
        public bool IsPreviewFileExtention(string filename)
        {
            bool ret = false;
            var filelower = filename.ToLower();
            if(!(0 >= filelower.IndexOf(".ppt") && 0 >= filelower.IndexOf(".xls") && 0 >= filelower.IndexOf(".doc"))) ret = true;
            if (0 < filelower.IndexOf(".pdf")) ret = true;
            return ret;
        }

        public ServiceArgs()
        {
            this.HostInfo = new HostInfoArgs();
        }
    }

    /// <summary>
    /// ホストの情報
    /// </summary>
    public class HostInfoArgs
    {
        /// <summary>
        /// Handles are stored as int; SetHostHandle casts the found window handle to int before
        /// keeping it.
        /// </summary>
        public int HWndOwner { get; set; }
        public int HWndHost { get; set; }
        public int HWndParent { get; set; }
        public string HostCaption { get; set; }
        public double OffsetX { get; set; }
        public double OffsetY { get; set; }
        public double MarginX { get; set; } //フレームからの水平方向の距離
        public double MarginY { get; set; } //フレームからの垂直方向の距離
        public double MarginX2 { get; set; } //フレームからの水平方向の距離
        public double MarginY2 { get; set; } //フレームからの垂直方向の距離
        public double ZoomRatio { get; set; } //ズーム比率
        public int WindowStyle { get; set; }
        public double DPBelveLia { get; set; }
        public double DPIZoomRatio
        {
            get
            {
                // A DPBelveLia of zero means not yet read; the screen value is fetched once and
                // cached.
                if (this.DPBelveLia == 0) this.DPBelveLia = ScreenInfo.GetDPBelveLia();
                // Dividing and then multiplying by DPBelveLia leaves ZoomRatio unchanged, apart
                // from rounding.
                return this.ZoomRatio / this.DPBelveLia * this.DPBelveLia;
            }
        }

        /// <summary>
        /// Reuses the DPBelveLia cached by DPIZoomRatio and divides it by ZoomRatio: DPBelveLia 1.5
        /// with ZoomRatio 1.25 gives 1.2, and a ZoomRatio of zero gives an infinite result.
        /// </summary>
        public double BrowserZoomRatio
        {
            get
            {
                if (this.DPBelveLia == 0) this.DPBelveLia = ScreenInfo.GetDPBelveLia();
                return this.DPBelveLia / this.ZoomRatio;
            }
        }

        /// <summary>
        /// The lookup by caption runs only when a caption is set and HWndHost is still zero, so
        /// once a nonzero handle is stored, later calls skip it. The found offset replaces MarginX
        /// but is added to MarginY, so MarginY 10 with an offset Y of 30 becomes 40.
        /// </summary>
        public void SetHostHandle()
        {
            MTXTrace.WriteLog(ConstantServiceCore.ModuleName, MTXTrace.enDebugType.NOTICE,
                "SetHostHandle HostCaption:{0} {1}", HostCaption, HWndHost);
            if (!string.IsNullOrEmpty(HostCaption))
            {
                var offset = new System.Drawing.Point();
                if (this.HWndHost == 0)
                {
                    this.HWndHost = (int)WinapN.FindWindowHandle(this.HostCaption, ref offset);
                    this.MarginX = offset.X;
                    this.MarginY += offset.Y;
                }
            }
            MTXTrace.WriteLog(ConstantServiceCore.ModuleName, MTXTrace.enDebugType.NOTICE,
                "SetHostHandle End HostCaption:{0} {1}", HostCaption, HWndHost);
        }

        /// <summary>
        /// Copies only the margins, offsets and zoom from info, leaving the handles, caption,
        /// window style and DPBelveLia as they were; a null info throws.
        /// </summary>
        public void UpdatePosiiton(HostInfoArgs info)
        {
            this.MarginX = info.MarginX;
            this.MarginX2 = info.MarginX2;
            this.MarginY = info.MarginY;
            this.MarginY2 = info.MarginY2;
            this.OffsetX = info.OffsetX;
            this.OffsetY = info.OffsetY;
            this.ZoomRatio = info.ZoomRatio;
        }
    }

    /// <summary>
    /// プログレスバー
    /// </summary>
    public class ProgressArgs
    {
        /// <summary>
        /// IsShow decides between showing and hiding, since the progress client sends both under
        /// the "Show" command.
        /// </summary>
        public bool IsShow { get; set; }
        public double Opacity { get; set; }
        public string Title { get; set; }
        public string Detail { get; set; }
        public string Version { get; set; }
        public int Delay { get; set; }
        public int Total { get; set; }
        public int Step { get; set; }
    }

    public class ReportProxy
    {
        public ReportProxy()
        {
        }
    }
}
