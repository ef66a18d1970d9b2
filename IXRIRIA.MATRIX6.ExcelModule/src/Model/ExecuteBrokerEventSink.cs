/*
 * Registers this object as a COM connection-point event sink and passes execute-complete
 * notifications on to a callback supplied by the caller. The constructor gets a registration
 * cookie from Advise, Dispose gives that cookie back through Unadvise, and OnExecuteComplete
 * receives the notification.
 */
using IXRIRIA.ZENRELIO.Core.Util;
using System;
using System.Runtime.InteropServices;

namespace IXRIRIA.MATRIX6.ExcelModule.Model
{

    public class ExecuteBrokerEventSink
    {
        private int _cookie;

        private UCOMIConnectionPoint _icp = null;

        public int Cookie
        {
            get { 
                return this._cookie; 
            }
        }

        /// <summary>
        /// Failures in the cast or in Advise are logged, not thrown, so construction always
        /// completes; Cookie stays 0 unless Advise assigned it.
        /// </summary>
        public ExecuteBrokerEventSink(object module)
        {
            try
            {
                this._cookie = 0;
                UCOMIConnectionPointContainer cpc = (UCOMIConnectionPointContainer)module;
                _icp.Advise(this, out _cookie);
            }
            catch (Exception err)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.EXCEPTION, err.ToString());
            }

        }

        public void Dispose()
        {
            try
            {
                _icp.Unadvise(this._cookie);
            }
            catch { }
        }

        /// <summary>
        /// A callback that is not an Action&lt;DataTable&gt; makes this a no-op, while a payload
        /// that is not a DataTable still calls the callback with null. Exceptions from the callback
        /// are logged here.
        /// </summary>
        public void OnExecuteComplete(object dataTable, object afterAction, object tag)
        {
            Action<System.Data.DataTable> _afterAction = null;
            try
            {
                System.Data.DataTable dt = dataTable as System.Data.DataTable;
                _afterAction = afterAction as Action<System.Data.DataTable>;

                if (_afterAction != null)
                    _afterAction(dt);
                
            }
            catch (Exception err)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.EXCEPTION, err.ToString());
            }
        }
    }
}
