/*
 * Hosts a COM ActiveX control inside Windows Forms so a form can place it and call it through
 * typed members. AxHost creates the COM instance from the class id and then calls
 * AttachInterfaces, which stores the instance in ocx. CreateSink then connects an event
 * multicaster to the control's event connection point, and DetachSink undoes that connection.
 * Every public property and method first checks ocx for null and then forwards the call unchanged.
 * So each of them throws InvalidActiveXStateException until the control has been created, and also
 * when the cast in AttachInterfaces fails.
 */
namespace AxMatrixThinViewerLib
{


    /// <summary>
    /// The class id in ClsidAttribute and the string passed to the base constructor name the same
    /// COM class, so they must be changed together or the wrapper will create one class and
    /// describe another.
    /// </summary>
    [System.ComponentModel.DesignTimeVisible(true)]
    [System.Windows.Forms.AxHost.ClsidAttribute("{42fc474a-40f6-4503-8f7e-65cb2a4813d8}")]
    public class AxMatrixThinViewer : System.Windows.Forms.AxHost
    {
        /// <summary>
        /// Typed reference to the running COM control, set only in AttachInterfaces. It stays null
        /// before the control is created and if the cast there throws, which is the state every
        /// member's null check guards against.
        /// </summary>
        private MatrixThinViewerLib._DMatrixThinViewer ocx;

        /// <summary>
        /// Sink object handed to the connection point in CreateSink; a new one is built on each
        /// CreateSink call and replaces the previous reference.
        /// </summary>
        private AxMatrixThinViewerEventMulticaster eventMulticaster;

        /// <summary>
        /// Only handle to the live event connection, used by DetachSink to disconnect. If
        /// CreateSink threw before assigning it, it can still be null, and the exception DetachSink
        /// then hits is caught and discarded.
        /// </summary>
        private System.Windows.Forms.AxHost.ConnectionPointCookie cookie;

        /// <summary>
        /// AxHost uses this class id string to create the COM instance when the control's handle is
        /// created, not here in the constructor, which is why ocx is still null after construction.
        /// </summary>
        public AxMatrixThinViewer() : base("42fc474a-40f6-4503-8f7e-65cb2a4813d8")
        {
            // Registers AboutBox as the delegate AxHost calls when an about box is requested;
            // because it forwards to the COM control, that request throws if the control does not
            // exist yet.
            SetAboutBoxDelegate(new System.Windows.Forms.AxHost.AboutBoxDelegate(AboutBox));
        }

        /// <summary>
        /// The dispatch id ties this wrapper to the matching member of the COM interface. Hidden
        /// serialization keeps the designer from writing the value into form code, where reading it
        /// before the control exists would throw.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual object xlApplication
        {
            get
            {
                if (this.ocx == null)
                {
                    // The PropertyGet kind tells the caller that reading failed; the setter below
                    // reports PropertySet for the same property name, so the two cases can be told
                    // apart.
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("xlApplication", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.xlApplication;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("xlApplication", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                // The value is passed straight to the COM object with no validation or caching
                // here, so the control alone decides whether it is accepted.
                this.ocx.xlApplication = value;
            }
        }

    
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual bool IsServerBusy
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("IsServerBusy", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.IsServerBusy;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("IsServerBusy", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.IsServerBusy = value;
            }
        }

    
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual bool VisibleFomulabar
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("VisibleFomulabar", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.VisibleFomulabar;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("VisibleFomulabar", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.VisibleFomulabar = value;
            }
        }

    
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual bool VisibleExcelMenu
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("VisibleExcelMenu", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.VisibleExcelMenu;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("VisibleExcelMenu", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.VisibleExcelMenu = value;
            }
        }

    
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual bool IsClose
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("IsClose", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.IsClose;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("IsClose", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.IsClose = value;
            }
        }

    
        /// <summary>
        /// The value is exchanged with the COM control as a plain int with no conversion in either
        /// direction.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(8)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual int ParentWindow
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ParentWindow", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ParentWindow;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ParentWindow", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ParentWindow = value;
            }
        }

    
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual bool VisibleApplication
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("VisibleApplication", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.VisibleApplication;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("VisibleApplication", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.VisibleApplication = value;
            }
        }

    
        /// <summary>
        /// As with ParentWindow, the getter and setter pass the int through unchanged; this wrapper
        /// keeps no copy, so each read asks the COM control again.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual int ExcelHWnd
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ExcelHWnd", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ExcelHWnd;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ExcelHWnd", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ExcelHWnd = value;
            }
        }

        /// <summary>
        /// Also invoked through the delegate registered in the constructor, so both paths share the
        /// same null check.
        /// </summary>
        public virtual void AboutBox()
        {
            if (this.ocx == null)
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("AboutBox", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.AboutBox();
        }

    
        public virtual void PrintPreview()
        {
            if (this.ocx == null)
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("PrintPreview", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.PrintPreview();
        }

    
        public virtual void ReAttach()
        {
            if (this.ocx == null)
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ReAttach", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ReAttach();
        }

    
        /// <summary>
        /// hwnd is forwarded as an int exactly as given; this wrapper does not check that it refers
        /// to an existing window.
        /// </summary>
        public virtual void AttachWindow(int hwnd)
        {
            if (this.ocx == null)
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("AttachWindow", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.AttachWindow(hwnd);
        }

    
        /// <summary>
        /// Both arguments are passed through unchanged in the same order the COM method declares
        /// them.
        /// </summary>
        public virtual void ShowWindow(int hwnd, bool isClose)
        {
            if (this.ocx == null)
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ShowWindow", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ShowWindow(hwnd, isClose);
        }

        /// <summary>
        /// AxHost calls this after AttachInterfaces, and it reads this.ocx, so it depends on that
        /// order. Any failure here is caught and discarded, including a control that offers no
        /// connection point for _DMatrixThinViewerEvents. In that case no events are delivered,
        /// while properties and methods keep working.
        /// </summary>
        protected override void CreateSink()
        {
            try
            {
                // The sink must exist before the cookie is made, because the connection is built
                // around this object.
                this.eventMulticaster = new AxMatrixThinViewerEventMulticaster(this);
                // Subscribes the multicaster to the control's _DMatrixThinViewerEvents connection
                // point; the returned cookie is the only way to unsubscribe later.
                this.cookie = new System.Windows.Forms.AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(MatrixThinViewerLib._DMatrixThinViewerEvents));
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Disconnects the event sink when AxHost tears the control down. Any exception, including
        /// one from a cookie that was never assigned, is caught and discarded, so teardown
        /// continues.
        /// </summary>
        protected override void DetachSink()
        {
            try
            {
                this.cookie.Disconnect();
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Runs after AxHost has created the COM instance. GetOcx returns it as object, and the
        /// cast gives typed access to _DMatrixThinViewer. If the cast throws, the exception is
        /// discarded and ocx stays null, so later member calls report InvalidActiveXStateException.
        /// </summary>
        protected override void AttachInterfaces()
        {
            try
            {
                this.ocx = (MatrixThinViewerLib._DMatrixThinViewer) this.GetOcx();
            }
            catch (System.Exception)
            {
            }
        }
    }

}
