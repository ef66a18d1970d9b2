/*
 * Wraps delegate calls with logging through MTXTrace. One helper logs and swallows any error, one
 * writes start and end lines around a call, and one retries I/O work after a pause.
 */
using System;
using System.IO;
using System.Threading;

namespace IXRIRIA.ZENRELIO.Core.Util
{
    public static class CommonAction
    {
        private const int IterationThrottleMS = 1000;
        private const int MaxRetries = 5;

        /// <summary>
        /// 내부에서 예외가 나도 밖으로 던지지 않는다.
        /// 주로 종료 코드용으로 사용된다.
        /// </summary>
        /// <param name="tryAction"></param>
        public static void TryCachAction(Action tryAction, string moduleName = "")
        {
            // Any exception, not only I/O ones, is logged and swallowed, so nothing reaches the
            // caller.
            try
            {
                tryAction();
            }
            catch (Exception ex)
            {
                if (string.IsNullOrEmpty(moduleName)) moduleName = "i-MATRIX";
                MTXTrace.WriteLog(moduleName, MTXTrace.enDebugType.ERR, ex.ToString());
            }
        }

        /// <summary>
        /// 성능 문제가 있는 곳을 찾아줍니다.
        /// </summary>
        /// <param name="action"></param>
        /// <param name="info"></param>
        public static void PerformanceLogAction(Action action, string info, string moduleName = "")
        {
            MTXTrace.WriteLog(moduleName, MTXTrace.enDebugType.PER, string.Format("{0} Start\n", info));
            
            try
            {
                action();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(moduleName, MTXTrace.enDebugType.ERR, ex.ToString());
                // The error is rethrown after logging, so the End line is written only for calls
                // that complete.
                throw ex;
            }

            MTXTrace.WriteLog(moduleName, MTXTrace.enDebugType.PER, string.Format("{0} End\n", info));
        }


        /// <summary>
        /// Iteration retry 합니다.
        /// </summary>
        /// <param name="fileAction"></param>
        private static void RetryFileAction(Action fileAction, int iteration)
        {
            try
            {
                fileAction();
            }
            catch (IOException ex)
            {
                MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.ERR, string.Format("RetryFileAction exception {0}", ex.ToString()));

                // Only IOException is retried. Counting from 1, attempts 1 to 4 each wait 1000 ms
                // and try again, and a failure on attempt 5 is rethrown: at most five tries and
                // about four seconds of waiting.
                if (iteration < MaxRetries)
                {
                    System.Threading.Thread.Sleep(IterationThrottleMS);
                    RetryFileAction(fileAction, iteration = iteration + 1);
                }
                else
                {
                    throw;
                }
            }
        }

        public static void Retry(Action fileAction)
        {
            RetryFileAction(fileAction, 1);
        }

        /// <summary>
        /// This nested delegate, not System.Action, is what Action means throughout the class. Both
        /// take no arguments and return nothing.
        /// </summary>
        public delegate void Action();
    }
}
