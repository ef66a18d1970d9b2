/*
 * Exposes the query builder window to COM callers under a fixed class id and prog id, and answers
 * the IObjectSafety queries a host makes before scripting or initializing a control. The host
 * holds at most one MainForm at a time. Show and ShowDialog both discard a held form that is
 * hidden, then call createForm, which copies ConnectionSetting into a new form and relays its save
 * event. Close closes the form and drops the reference. Both IObjectSafety methods match the
 * requested interface id, as an upper-case braced string, against the five interface constants.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;

using QueryBuilder.Diagram.Core;
using QueryBuilder.Diagram.Info;

using ActiproSoftware.SyntaxEditor;

namespace QueryBuilderControl {
    [ComVisible(true)]
    //ComVisible 가 아니거나 Interface 없으면 com 등록 자체가 안됨.
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("6B565A74-1AF3-4336-BE7C-2EF730EE1473")]
    [ProgId("MATRIXQueryBuilder.Host")]
    public class MATRIXQueryBuilderHost : BELVELIAQueryBuilder, IObjectSafety
    {
        /// <summary>
        /// Upper-case braced strings, so they can equal riid.ToString("B") after ToUpper in the
        /// switch statements below.
        /// </summary>
        private const string _IID_IDispatch = "{00020400-0000-0000-C000-000000000046}";
        private const string _IID_IDispatchEx = "{A6EF9860-C720-11D0-9337-00A0C90DCAA9}";
        private const string _IID_IPersistStorage = "{0000010A-0000-0000-C000-000000000046}";
        private const string _IID_IPersistStream = "{00000109-0000-0000-C000-000000000046}";
        private const string _IID_IPersistPropertyBag = "{37D84F60-42CB-11CE-8135-00AA004BB851}";

        /// <summary>
        /// Option bits that are combined with | for pdwSupportedOptions and tested with &amp;
        /// against the caller's mask.
        /// </summary>
        private const int INTERFACESAFE_FOR_UNTRUSTED_CALLER = 0x00000001;
        private const int INTERFACESAFE_FOR_UNTRUSTED_DATA = 0x00000002;
        private const int S_OK = 0;
        private const int E_FAIL = unchecked((int)0x80004005);
        private const int E_NOINTERFACE = unchecked((int)0x80004002);

        /// <summary>
        /// Null until createForm runs, and set back to null by Close, or when Show or ShowDialog
        /// finds the form hidden.
        /// </summary>
        private MainForm mMainForm;
        /// <summary>
        /// These flags decide which option bit each IObjectSafety method reports or accepts; both
        /// start true.
        /// </summary>
        private bool _fSafeForScripting = true;
        private bool _fSafeForInitializing = true;
        public MATRIXQueryBuilderHost()
        {
        }

        ~MATRIXQueryBuilderHost()
        {
        }

        /// <summary>The connection every builder this host shows works on.</summary>
        public ConnectionSetting ConnectionSetting { get; set; }

        /// <summary>Raised when the shown builder's OK is clicked, with its SQL and diagram XML.</summary>
        public event EventHandler<OnQueryBuilderSaveEventArgs> OnQueryBuilderSaveClick;

        /// <summary>
        /// A form is built only when none is held, so an existing form keeps the ConnectionSetting
        /// it was given at creation even if the property changes later.
        /// </summary>
        private void createForm()
        {
            if (mMainForm == null)
            {
                mMainForm = new MainForm();
                // The builder connects with the host's setting and hands its save on to the host.
                if (ConnectionSetting != null) mMainForm.ConnectionSetting = ConnectionSetting;
                // Re-raises the form's save with the host as sender, so COM-side handlers see the
                // host rather than the internal form; with no subscribers the save is dropped.
                mMainForm.OnQueryBuilderSaveClick += (sender, e) =>
                {
                    if (OnQueryBuilderSaveClick != null) OnQueryBuilderSaveClick(this, e);
                };
            }
        }

        public void Show()
        {
            // A held form that is not visible is closed and discarded so createForm builds a fresh
            // one; a visible form is reused and brought forward.
            if (mMainForm != null)
            {
                if (!mMainForm.Visible)
                {
                    mMainForm.Close();
                    mMainForm = null;
                }
            }
            createForm();

            mMainForm.Show();
            // A minimized form would stay on the taskbar after Show, so it is restored before
            // Select and Focus.
            if (mMainForm.WindowState == FormWindowState.Minimized)
            {
                mMainForm.WindowState = FormWindowState.Normal;
            }

            mMainForm.Select();
            mMainForm.Focus();
        }

        public void ShowDialog()
        {
            if (mMainForm != null)
            {
                if (!mMainForm.Visible)
                {
                    mMainForm.Close();
                    mMainForm = null;
                }
            }
            createForm();
            if (mMainForm.WindowState == FormWindowState.Minimized)
            {
                mMainForm.WindowState = FormWindowState.Normal;
            }

            // Blocks until the form closes; mMainForm still holds the hidden form afterwards, and
            // the next Show or ShowDialog discards it because it is no longer visible.
            mMainForm.ShowDialog();
        }

        public void Close()
        {
            if (mMainForm != null)
            {
                // Calling Close with no form held does nothing.
                mMainForm.Close();
                mMainForm = null;
            }
        }

        public int GetInterfaceSafetyOptions(ref System.Guid riid,
            ref int pdwSupportedOptions, ref int pdwEnabledOptions)
        {
            int Rslt = E_FAIL;

            // Guid.ToString("B") gives lower-case hex in braces; upper-casing it is what lets it
            // equal the constants.
            string strGUID = riid.ToString("B");
            strGUID = strGUID.ToUpper();
            // this implementation always sets
            // INTERFACESAFE_FOR_UNTRUSTED_CALLER or  
            // INTERFACESAFE_FOR_UNTRUSTED_DATA i.e. safe for scripting and safe for initializing. 

            pdwSupportedOptions = INTERFACESAFE_FOR_UNTRUSTED_CALLER |
                INTERFACESAFE_FOR_UNTRUSTED_DATA;


            // Dispatch interfaces report INTERFACESAFE_FOR_UNTRUSTED_CALLER and persistence
            // interfaces INTERFACESAFE_FOR_UNTRUSTED_DATA, each only while its flag is true, else
            // 0. Any other id returns E_NOINTERFACE with pdwEnabledOptions untouched, though
            // pdwSupportedOptions was already set to both bits above.
            switch (strGUID)
            {

                case _IID_IDispatch:
                case _IID_IDispatchEx:
                    Rslt = S_OK;
                    pdwEnabledOptions = 0;
                    if (_fSafeForScripting == true)
                        pdwEnabledOptions = INTERFACESAFE_FOR_UNTRUSTED_CALLER;
                    break;
                case _IID_IPersistStorage:
                case _IID_IPersistStream:
                case _IID_IPersistPropertyBag:
                    Rslt = S_OK;
                    pdwEnabledOptions = 0;
                    if (_fSafeForInitializing == true)
                        pdwEnabledOptions = INTERFACESAFE_FOR_UNTRUSTED_DATA;
                    break;
                default:
                    Rslt = E_NOINTERFACE;
                    break;

            }


            return Rslt;
        }

        public int SetInterfaceSafetyOptions(ref System.Guid riid,
            int dwOptionSetMask, int dwEnabledOptions)
        {

            int Rslt = E_FAIL;

            string strGUID = riid.ToString("B");
            strGUID = strGUID.ToUpper();


            switch (strGUID)
            {
                case _IID_IDispatch:
                case _IID_IDispatchEx:
                    // Only the bits inside the mask count, and they must equal exactly this
                    // interface's one bit. Mask 3 with enabled 1 gives 1 and S_OK, while enabled 3
                    // gives 3 and returns E_FAIL. Nothing is stored, so a successful call changes
                    // no state.
                    if (((dwEnabledOptions & dwOptionSetMask) == INTERFACESAFE_FOR_UNTRUSTED_CALLER) && (_fSafeForScripting == true))
                        Rslt = S_OK;
                    break;
                case _IID_IPersistStorage:
                case _IID_IPersistStream:
                case _IID_IPersistPropertyBag:
                    // Same exact-match rule, using INTERFACESAFE_FOR_UNTRUSTED_DATA for the
                    // persistence interfaces; enabling 0 within the mask also returns E_FAIL.
                    if (((dwEnabledOptions & dwOptionSetMask) == INTERFACESAFE_FOR_UNTRUSTED_DATA) && (_fSafeForInitializing == true))
                        Rslt = S_OK;
                    break;
                default:
                    Rslt = E_NOINTERFACE;
                    break;

            }
            return Rslt;

        }

    }
}
