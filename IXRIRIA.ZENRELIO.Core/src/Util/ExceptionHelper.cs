/*
 * Logs an exception built from the message and source under i-MATRIX and then throws it, so
 * RaiseException never returns normally.
 */
using System;

namespace IXRIRIA.ZENRELIO.Core.Util
{
    public static class ExceptionHelper
    {
        public static void RaiseException(string message, string source = "")
        {
            Exception exception = new Exception(message);
            exception.Source = source;

            MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.ERR, exception.ToString());
            throw exception;
        }
    }
}
