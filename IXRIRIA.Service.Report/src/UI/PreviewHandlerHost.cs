/*
 * Hosts a Windows shell preview handler inside a WinForms control so a file can be drawn in place.
 * The path overload of Open finds the handler's class id in the registry by file extension,
 * creates or reuses the COM object, and initializes it from a file path, a stream or a shell item.
 * It then attaches the handler to this control's window with SetWindow and DoPreview; the stream
 * overload skips the lookup and takes the class id and stream from the caller. When the given file
 * does not exist locally, it is first downloaded to a temp file, and loading starts from the
 * connection's completion callback on the view's dispatcher. The handler, its class id and any
 * open stream are shared fields: UnloadPreviewHandler runs before each new load, and Dispose
 * releases the COM object. OnPaint draws the status text held in ErrorMessage and a border.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.Win32;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.MATRIX6.DesignerModule.Model;

namespace IXRIRIA.Service.Report.UI
{
    /// <summary>
    /// Wrapper around the unmanaged windows API call
    /// </summary>
    public class PreviewHandlerHost : System.Windows.Forms.Control
    {
        /// <summary>
        /// View model whose BeginInvoke carries resize work and whose view dispatcher runs the load
        /// once a download completes.
        /// </summary>
        Model.ReportViewModel _vm;
        /// <summary>
        /// Supplies the connection, download URL and temp file names when the requested file has to
        /// be fetched first.
        /// </summary>
        IXRIRIA.MATRIX6.DesignerModule.Model.MatrixProperty _property;
        /// <summary>
        /// Interface id passed as riid to SHCreateItemFromParsingName, so the returned object is
        /// asked for as IShellItem.
        /// </summary>
        internal const string GUID_ISHELLITEM = "43826d1e-e718-42ee-bc55-a1e261c37bfe";
        /// <summary>
        /// The live COM handler; it survives UnloadPreviewHandler so a later Open with the same
        /// class id reuses it, and it is released only when the class id changes or the control is
        /// disposed.
        /// </summary>
        object mCurrentPreviewHandler;
        /// <summary>
        /// Class id of mCurrentPreviewHandler; Guid.Empty never equals a found class id, so the
        /// first Open always creates a handler.
        /// </summary>
        Guid mCurrentPreviewHandlerGUID;
        /// <summary>
        /// Stream given to a stream-initialized handler; the control owns it and
        /// UnloadPreviewHandler closes it, even when the caller supplied it.
        /// </summary>
        Stream mCurrentPreviewHandlerStream;

        /// <summary>
        /// Used to store any errors
        /// </summary>
        string mErrorMessage;

        /// <summary>
        /// Status text painted in the middle of the control; an empty string turns the text off.
        /// </summary>
        private string ErrorMessage
        {
            get
            {
                return mErrorMessage;
            }
            set
            {
                mErrorMessage = value;
                // Invalidating here makes every status change appear at once through OnPaint.
                Invalidate();
            }
        }

        /// <summary>
        /// Get the GUID of the current preview handler loaded by the ctrl
        /// </summary>
        [Browsable(false), ReadOnly(true)]
        public Guid CurrentPreviewHandler
        {
            get { return mCurrentPreviewHandlerGUID; }
        }

        /// <summary>
        /// Gets or sets the background color for the control. 
        /// White is the default color.
        /// </summary>
        [DefaultValue(typeof(Color), "White")]
        public override Color BackColor
        {
            get { return base.BackColor; }
            set { base.BackColor = value; }
        }

        /// <summary>
        /// Gets or sets the border color
        /// </summary>
        [DefaultValue(typeof(Color), "ControlDark")]
        public Color BorderColor
        {
            get
            {
                return mBorderColor;
            }
            set
            {
                mBorderColor = value;
                Invalidate();
            }
        }
        Color mBorderColor;

        /// <summary>
        /// Gets or sets the border style of the control. 
        /// FixedSingle is the default BorderStyle
        /// </summary>
        [DefaultValue(BorderStyle.FixedSingle)]
        public BorderStyle BorderStyle
        {
            get
            {
                return mBorderStyle;
            }
            set
            {
                mBorderStyle = value;
                Invalidate();
            }
        }
        BorderStyle mBorderStyle;

        /// <summary>
        /// Constructor
        /// </summary>
        public PreviewHandlerHost(Model.ReportViewModel vm, IXRIRIA.MATRIX6.DesignerModule.Model.MatrixProperty property)
        {
            _vm = vm;
            _property = property;
            mCurrentPreviewHandlerGUID = Guid.Empty;
            BackColor = Color.White;
            mBorderColor = SystemColors.ControlDark;
            mBorderStyle = BorderStyle.FixedSingle;
            this.Size = new Size(320, 240);
            // Shown until Open clears or replaces it.
            ErrorMessage = "Loading...";
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            // UserPaint makes the control draw itself through OnPaint, which paints the status
            // text and the border.
            this.SetStyle(ControlStyles.UserPaint, true);

        }

        /// <summary>
        /// Macro to unload the current 
        /// </summary>
        public void Destroy()
        {
            this.Dispose(true);
        }

        /// <summary>
        /// Unloads the preview and closes its stream, then fully releases the COM handler with
        /// FinalReleaseComObject and runs a garbage collection before the base control disposes its
        /// window.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            UnloadPreviewHandler();
            if (mCurrentPreviewHandler != null)
            {
                Marshal.FinalReleaseComObject(mCurrentPreviewHandler);
                mCurrentPreviewHandler = null;
                GC.Collect();
            }
            base.Dispose(disposing);
        }

        #region Unmanaged Code PInvoke
        /// <summary>
        /// PreserveSig = false turns a failing HRESULT into a thrown exception, which Open's catch
        /// turns into a status message; IidParameterIndex = 2 types the result by riid.
        /// </summary>
        [DllImport("shell32.dll", CharSet = CharSet.Unicode, PreserveSig = false)]
        private static extern void SHCreateItemFromParsingName([In, MarshalAs(UnmanagedType.LPWStr)] string pszPath,
            [In] IntPtr pbc, [In, MarshalAs(UnmanagedType.LPStruct)] Guid riid, [Out, MarshalAs(UnmanagedType.Interface, IidParameterIndex = 2)] out IShellItem ppv);
        #endregion

        /// <summary>
        /// Gets the GUID of the preview handler for the given file from the systems registry
        /// </summary>
        /// <param name="filename">filename we wish to preview</param>
        /// <returns>GUID of preview hanlder if found else Guid.Empty</returns>
        private Guid GetPreviewHandlerGUID(string filename)
        {
            //Open a subkey with the same name as the extension
            RegistryKey Res;
            // Looks under HKEY_CLASSES_ROOT for the extension key, e.g. ".docx" for "report.docx".
            RegistryKey Ext = Registry.ClassesRoot.OpenSubKey(Path.GetExtension(filename));
            if (Ext != null)
            {
                // First choice is a handler registered directly under the extension's shellex
                // subkey, whose default value is the class id string.
                Res = Ext.OpenSubKey(@"shellex\{8895b1c6-b41f-4c1c-a562-0d564250836f}");
                if (Res != null)
                {
                    //Found it... Extension specific preview hanlder found
                    return new Guid(Convert.ToString(Res.GetValue(null)));
                }
                else
                {
                    //Get subkey from file type 
                    string FileType = Convert.ToString(Ext.GetValue(null));
                    if (FileType != null)
                    {
                        // Fallback: the extension key's default value names a file type key, e.g.
                        // ".abc" → "AbcFile", and the same shellex subkey is read under that type
                        // key.
                        Res = Registry.ClassesRoot.OpenSubKey(FileType + @"\shellex\{8895b1c6-b41f-4c1c-a562-0d564250836f}");
                        if (Res != null)
                        {
                            return new Guid(Convert.ToString(Res.GetValue(null)));
                        }
                    }
                }
            }
            // Guid.Empty tells Open that no preview is available for this file type.
            return Guid.Empty;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Status text is centred both ways and cut with an ellipsis when it does not fit the
            // client area.
            if (mErrorMessage != string.Empty)
            {
                TextRenderer.DrawText(e.Graphics, mErrorMessage, this.Font,
                    ClientRectangle, ForeColor, TextFormatFlags.VerticalCenter
                    | TextFormatFlags.HorizontalCenter | TextFormatFlags.EndEllipsis);
            }
            if (mBorderStyle == BorderStyle.Fixed3D)
            {
                ControlPaint.DrawBorder(e.Graphics, ClientRectangle, mBorderColor, ButtonBorderStyle.Inset);
            }
            else if (mBorderStyle == BorderStyle.FixedSingle)
            {
                using (Pen CurrentPen = new Pen(mBorderColor))
                {
                    Rectangle Border = ClientRectangle;
                    // Shrinking by one pixel keeps the right and bottom lines visible: on a
                    // 320x240 client DrawRectangle would reach x=320 and y=240, while 319x239 ends
                    // on the last pixels 319 and 239.
                    Border.Width -= 1;
                    Border.Height -= 1;
                    e.Graphics.DrawRectangle(CurrentPen, Border);
                }
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            try
            {
                // Passes the new client rectangle to the handler; r is a struct copy taken now, so
                // the call queued through the view model's BeginInvoke uses this resize's size.
                if (mCurrentPreviewHandler is IPreviewHandler)
                {
                    Rectangle r = ClientRectangle;
                    _vm.BeginInvoke(new Action(() =>
                    {
                        ((IPreviewHandler)mCurrentPreviewHandler).SetRect(ref r);
                    }));
                }
            }
            catch (Exception Ex)
            {          
                // Errors are only logged; the preview keeps its previous bounds.
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog("IXRIRIA.Service.Report", Ex);
            }
        }

        /// <summary>
        /// Load the file into the current preview handler if found
        /// </summary>
        /// <param name="filename">File we want to preview</param>
        /// <returns>True if loaded and previewer started</returns>
        public bool Open(string code, string filename, string path)
        {
            // act holds the real load, so it can run at once for a local file or later from the
            // download callback.
            System.Action act;

            // Unloads the previous preview and closes its stream first; the COM object itself
            // stays for possible reuse.
            UnloadPreviewHandler();
            if (string.IsNullOrEmpty(filename))
            {
                // The field is set directly, so Invalidate is called explicitly to repaint the
                // message.
                mErrorMessage = "No file loaded.";
                this.Invalidate();
                return false;
            }
            else
            {
                act = () =>
                    {
                        // By the time act runs, filename may already hold the downloaded temp file
                        // name, because the lambda captures the variable, not its value.
                        Guid PreviewHandler = GetPreviewHandlerGUID(filename);
                        // Clears the status before the handler draws; any failure below sets a new
                        // message.
                        ErrorMessage = "";
                        if (PreviewHandler != Guid.Empty)
                        {
                            try
                            {
                                // A handler with the same class id is kept and only initialized
                                // again with the new file.
                                if (PreviewHandler != mCurrentPreviewHandlerGUID)
                                {
                                    //Unload the current preview hander
                                    if (mCurrentPreviewHandler != null) Marshal.FinalReleaseComObject(mCurrentPreviewHandler);
                                    mCurrentPreviewHandler = null;
                                    //Get the type and instantiate it
                                    Type PreviewType = Type.GetTypeFromCLSID(PreviewHandler);
                                    mCurrentPreviewHandler = Activator.CreateInstance(PreviewType);
                                    mCurrentPreviewHandlerGUID = PreviewHandler;
                                }
                                // Initialization is tried in this order: file path, then stream,
                                // then shell item.
                                if (mCurrentPreviewHandler is IInitializeWithFile)
                                {
                                    //If the component implements IInitializeWithFile then initialize with a filename...
                                    ((IInitializeWithFile)mCurrentPreviewHandler).Initialize(filename, 0);
                                }
                                else if (mCurrentPreviewHandler is IInitializeWithStream)
                                {
                                    //...or IInitializeWithStream if the component requires a stream
                                    if (File.Exists(filename))
                                    {
                                        // The file is opened read-only and shared for reading,
                                        // and stays open until UnloadPreviewHandler closes
                                        // this stream.
                                        mCurrentPreviewHandlerStream = File.Open(filename, FileMode.Open, FileAccess.Read, FileShare.Read);
                                        // Wraps the read-only file stream into the object passed
                                        // to IInitializeWithStream.Initialize.
                                        StreamWrapper inputStream = new StreamWrapper(mCurrentPreviewHandlerStream);
                                        ((IInitializeWithStream)mCurrentPreviewHandler).Initialize(
                                            inputStream, 0);
                                    }
                                    else
                                    {
                                        // The message is set, but execution still continues to the
                                        // IPreviewHandler block below.
                                        ErrorMessage = "File not found.";
                                    }
                                }
                                else if (mCurrentPreviewHandler is IInitializeWithItem)
                                {
                                    IShellItem ppv;
                                    // Builds a shell item for the path; a failing HRESULT throws
                                    // into the catch below.
                                    SHCreateItemFromParsingName(filename, IntPtr.Zero, new Guid(GUID_ISHELLITEM), out ppv);
                                     ((IInitializeWithItem)mCurrentPreviewHandler).Initialize(
                                         ppv,0);
                                }
                                // Reading Handle creates the control's window if needed; the
                                // handler draws into it within the client rectangle.
                                if (mCurrentPreviewHandler is IPreviewHandler)
                                {
                                    //Set the preview
                                    Rectangle r = ClientRectangle; 
                                    ((IPreviewHandler)mCurrentPreviewHandler).SetWindow(Handle, ref r);
                                    ((IPreviewHandler)mCurrentPreviewHandler).DoPreview();
                                }
                            }
                            catch (Exception Ex)
                            {                                  
                                // Shows the exception text under a general line; the handler
                                // object and its class id are kept.
                                ErrorMessage = "Preview could not be generated.\n" + Ex.Message;
                            }
                        }
                        else
                        {
                            ErrorMessage = "No preview available.";
                        }
                    };
                // A filename that is not a local file is fetched first; path supplies both the
                // resource number and the extension.
                if (File.Exists(filename) == false)
                {
                    System.IO.FileStream stm = null;
                    var Conn = _property.GetConnection("");

                    // Attached before DownloadFile is called; on success the temp file stream is
                    // closed before act is posted to the view's dispatcher, so the handler reads a
                    // finished file.
                    Conn.ExecuteCompleted += (s, e) =>
                    {
                        try
                        {
                            if (e.Status.Code != IXRIRIA.ZENRELIO.Core.enErrorCode.errNone)
                            {
                                // A failed status is thrown and logged below, so act never runs
                                // and the control keeps its previous message.
                                throw new Exception(e.Status.ErrorMessage);
                            }

                            if (stm != null) stm.Close();
                            _vm.View.Dispatcher.BeginInvoke(act);
                        }
                        catch (Exception ex)
                        {
                            IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog("IXRIRIA.Service.Report", ex);
                        }
                    };
                    // Example: DownloadURL U and path "R.xlsx" give "U?resourceno=R.xlsx&flag=9".
                    string paramss = string.Format("{0}?resourceno={1}&flag=9", _property.DownloadURL, path);
                    // The temp name is built from the requested file's base name plus the
                    // extension of path, so act's registry lookup uses the downloaded resource's
                    // extension.
                    filename = _property.GetTempFilenameEx(Path.GetFileNameWithoutExtension(filename), Path.GetExtension(path));

                    // Created empty here, filled by DownloadFile and closed in the completion
                    // callback.
                    stm = File.Create(filename);
                    Conn.DownloadFile(paramss, stm);
                }
                else
                    act();
                return false;
            }
        }

        /// <summary>
        /// Load the file into the current preview handler if found
        /// </summary>
        /// <param name="filename">File we want to preview</param>
        /// <returns>True if loaded and previewer started</returns>
        public bool Open(Stream stream, Guid previewHandler)
        {
            // Same unload-then-load steps as the path overload, but the caller gives the class id
            // and stream, with no registry lookup or download.
            UnloadPreviewHandler();
            if (stream == null)
            {
                mErrorMessage = "No file loaded.";
                this.Invalidate();
                return false;
            }
            else
            {
                ErrorMessage = "";
                if (previewHandler != Guid.Empty)
                {
                    try
                    {
                        if (previewHandler != mCurrentPreviewHandlerGUID)
                        {
                            //Unload the current preview hander
                            mCurrentPreviewHandlerGUID = previewHandler;
                            if (mCurrentPreviewHandler != null) Marshal.FinalReleaseComObject(mCurrentPreviewHandler);
                            //Get the type and instantiate it
                            Type PreviewType = Type.GetTypeFromCLSID(mCurrentPreviewHandlerGUID);
                            mCurrentPreviewHandler = Activator.CreateInstance(PreviewType);
                        }
                        // Only stream initialization is tried here; a handler that needs a path or
                        // shell item is not initialized.
                        if (mCurrentPreviewHandler is IInitializeWithStream)
                        {
                            // The control takes over the caller's stream: the next
                            // UnloadPreviewHandler, from Open, an explicit call or Dispose, closes
                            // it.
                            mCurrentPreviewHandlerStream = stream;
                            StreamWrapper inputStream = new StreamWrapper(mCurrentPreviewHandlerStream);
                            ((IInitializeWithStream)mCurrentPreviewHandler).Initialize(
                                inputStream, 0);
                        }
                        if (mCurrentPreviewHandler is IPreviewHandler)
                        {
                            //Set the preview
                            Rectangle r = ClientRectangle;
                            ((IPreviewHandler)mCurrentPreviewHandler).SetWindow(Handle, ref r);
                            ((IPreviewHandler)mCurrentPreviewHandler).DoPreview();
                            // True only when the handler reached DoPreview without throwing.
                            return true;
                        }
                    }
                    catch (Exception Ex)
                    {
                            ErrorMessage = "Preview could not be generated.\n" + Ex.Message;
                    }
                }
                else
                {
                    ErrorMessage = "No preview available.";
                }
                return false;
            }
        }


        /// <summary>
        /// Make sure preview handler is unloaded
        /// </summary>
        public void UnloadPreviewHandler()
        {
            // Unload stops the current preview, while the COM object and its class id stay for
            // reuse.
            if (mCurrentPreviewHandler is IPreviewHandler)
            {
                ((IPreviewHandler)mCurrentPreviewHandler).Unload();
            }
            if (mCurrentPreviewHandlerStream != null)
            {
                // Closes the file or caller stream the handler read from, and clears the field so
                // it is closed only once.
                mCurrentPreviewHandlerStream.Close();
                mCurrentPreviewHandlerStream = null;
            }
        }
    }
}
