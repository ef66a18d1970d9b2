/*
 * Confirms that a COM class can be created from a fixed CLSID, choosing one of two classes by
 * CheckStep. The constructor copies the template item's descriptors and binds to the controller's
 * shared CheckArg. Check() dispatches to CheckMTXInstaller or CheckMTXViewer; each writes a
 * localized message into that shared object and sets CheckResult. Check() then raises
 * check-complete from a finally block, so completion is reported even if the dispatch throws.
 * Recover does nothing.
 */
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.Trace;
using PeldeVia.Check.Model;
using System;
using System.Runtime.InteropServices;



namespace PeldeVia.Check.CheckTask
{
    /// <summary>
    /// Check Item Class
    /// </summary>
    /// <remarks>
    ///  1. 검사(Check())
    ///  2. 복구(Recover())
    /// </remarks>
    public class MatrixInstallCheck : CheckPlugInBase
    {
        #region Properity Member
        private object _mtxInstaller; //Matrix Installer COM Object
        private Type _mtxType;
        public object MtxInstaller
        {
            get { return _mtxInstaller; }
            set { _mtxInstaller = value; }
        }
        public Type MtxType
        {
            get { return _mtxType; }
            set { _mtxType = value; }
        }
        public string Clsid { get; set; }

        public CheckController CheckController { get; set; }
        public CheckEventArgs CheckEventArgs { get; set; }
        #endregion

        #region Construct

        /// <summary>
        /// Copies the template item's descriptors so this object can stand in for it, while the
        /// controller's CheckArg collects the results.
        /// </summary>
        public MatrixInstallCheck(CheckPlugInBase item, CheckController control)
        {
            this.Category = item.Category;
            this.IsRecoverable = item.IsRecoverable;
            this.Code = item.Code;
            this.Name = item.Name;
            this.Description = item.Description;
            this.CheckStep = item.CheckStep;
            this.Module = item.Module;

            this.CheckController = control;
            this.CheckEventArgs = this.CheckController.CheckArg;

            InitializeMatrixInstallCheck();
        }
        public void InitializeMatrixInstallCheck()
        {
        }
        #endregion
        #region Method
        /// <summary>
        /// 검사
        /// </summary>
        public override void Check()
        {
            bool result = false;
            CheckEventArgs args = this.CheckEventArgs;
            try
            {
                // A CheckStep other than these two runs neither check, so CheckResult and Message
                // keep their previous values when completion is raised.
                switch (this.CheckStep)
                {
                    case IXRIRIA.Trace.enCheckStep.chkMtxInstall:
                        CheckMTXInstaller(args);
                        break;
                    case IXRIRIA.Trace.enCheckStep.chkMtxViewer:
                        CheckMTXViewer(args);
                        break;
                }

                result = true;
            }
            catch (Exception ex)
            {
                
            }
            finally
            {
                // UI갱신
                RaiseCheckComplete(this, CheckEventArgs);
            }
        }

        /// <summary>
        /// 복구
        /// </summary>
        public override void Recover()
        {
        }

        #region 내부 함수
        #region Check
        /// <summary>
        /// Success means the class is registered and its server loads. Message is replaced rather
        /// than appended; on failure it gets the localized text plus the exception message.
        /// </summary>
        private void CheckMTXInstaller(CheckEventArgs args)
        {
            bool result = false;
            try
            {
                object installer = null;
                string MTXInstallerCLSID = "{43D64D98-0246-4D2C-AFBE-4F0B86D2F6F9}";
                // GetTypeFromCLSID does not throw for an unregistered CLSID by default; the
                // failure surfaces from CreateInstance on the next line.
                Type MTXT = Type.GetTypeFromCLSID(new Guid(MTXInstallerCLSID));
                // Throws, typically a COMException, when the class is not registered or cannot
                // start; the catch turns that into the failure message.
                installer = Activator.CreateInstance(MTXT, true);

                result = true;
                args.Message = LanguageManager.MSG_MATRIX_01_01;

            }
            catch (Exception ex)
            {
                result = false;
                args.Message = LanguageManager.MSG_MATRIX_01_02;
                args.Message += string.Format("\n\n{0}", "Error Details : ");
                args.Message += string.Format("\n{0}", ex.Message.ToString());
            }

            // Assigned after the try/catch, so both the success and the failure outcome reach
            // CheckResult.
            this.CheckResult = result;
        }
        /// <summary>
        /// Same creation test for a second CLSID; on failure the localized message is formatted
        /// with this assembly's directory before the exception text is added.
        /// </summary>
        private void CheckMTXViewer(CheckEventArgs args)
        {
            bool result = false;
            try
            {
                object viewer = null;
                string MTXInstallerCLSID = "{F2D9809D-8499-43A2-853E-F09DFF62D332}";
                Type MTXT = Type.GetTypeFromCLSID(new Guid(MTXInstallerCLSID));
                viewer = Activator.CreateInstance(MTXT, true);

                result = true;
                args.Message = string.Format("{0}", LanguageManager.MSG_MATRIX_02_01);
                
            }
            catch (Exception ex)
            {
                result = false;
                string installPath = FileUtil.AssemblyDirectory;
                args.Message = string.Format(LanguageManager.MSG_MATRIX_02_02, installPath);
                args.Message += string.Format("\n\n{0}", "Error Details : ");
                args.Message += string.Format("\n{0}", ex.Message.ToString());
            }

            this.CheckResult = result;
        }

        #endregion
        #endregion
        #endregion
    }
}
