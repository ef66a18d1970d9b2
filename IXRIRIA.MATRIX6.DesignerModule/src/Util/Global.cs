using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using System.Windows;
using System.Xml;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.ZENRELIO.Core.Util;

namespace IXRIRIA.MATRIX6.DesignerModule.Util
{
    /// <summary>
    /// Process-wide state and helpers of the designer: the session's property, DataContract XML
    /// copies, message boxes, timers and Excel name clean-up.
    /// </summary>
    public static class Global
    {
        private static Timer _timer;

        /// <summary>The property of the designer session running in this process.</summary>
        public static MatrixProperty Property { get; set; }

        /// <summary>True once a running plugin host has been taken for reuse.</summary>
        public static bool ReUsePluginUsed { get; set; }

        /// <summary>
        /// Writes a usage log line (menu viewed, report saved, ...) to the repository through the
        /// session's connection.
        /// </summary>
        public static void SendRepositoryLog(MatrixProperty property, IXRIRIA.ZENRELIO.Core.enLogType logType, string attribute1, string attribute2, string attribute3)
        {
            property.GetConnection().SendRepositoryLog(IXRIRIA.ZENRELIO.Core.enModuleType.MS_Excel, logType, attribute1, attribute2, attribute3);
        }

        public static string SerializeXML<T>(T obj)
        {
            var sb = new StringBuilder();
            using (var writer = XmlWriter.Create(sb))
                new DataContractSerializer(typeof(T)).WriteObject(writer, obj);
            return sb.ToString();
        }

        public static T DeSerializeXML<T>(string xml)
        {
            if (string.IsNullOrEmpty(xml)) return default(T);
            // Text that cannot be read back gives default(T), as for empty text: callers treat null as "deserialize fail".
            try
            {
                using (var reader = XmlReader.Create(new StringReader(xml)))
                    return (T)new DataContractSerializer(typeof(T)).ReadObject(reader);
            }
            catch (SerializationException) { return default(T); }
            catch (XmlException) { return default(T); }
        }

        public static T DeepClone<T>(T obj)
        {
            return DeSerializeXML<T>(SerializeXML<T>(obj));
        }

        public static MessageBoxResult ShowMessageBox(string message)
        {
            return System.Windows.MessageBox.Show(message);
        }

        public static WinAPI.MessageBoxResult ShowMessageBox(string message, string caption, MessageBoxButton button, int hwnd)
        {
            return WinAPI.MessageBox(new IntPtr(hwnd), message, caption, (int)button);
        }

        /// <summary>Calls func every interval milliseconds (the first call after interval; once: only that call).</summary>
        public static void TimerFuntionCall(Action func, int interval, bool once)
        {
            _timer?.Dispose();
            _timer = new Timer(s =>
            {
                try { func(); }
                catch (Exception ex) { MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString()); }
            }, null, interval, once ? Timeout.Infinite : interval);
        }

        /// <summary>A sheet name without the quotes Excel puts around it in addresses ('My Sheet' gives My Sheet).</summary>
        public static string ReArrangeXLSheetName(string name)
        {
            if (string.IsNullOrEmpty(name)) return name;
            if (name.Length > 1 && name.StartsWith("'") && name.EndsWith("'")) name = name.Substring(1, name.Length - 2);
            return name.Replace("''", "'");
        }

        /// <summary>An output address as Excel reads it: without a leading '=' of a reference formula.</summary>
        public static string ReArrangeXLOutputAddress(string address)
        {
            if (string.IsNullOrEmpty(address)) return address;
            return address.TrimStart('=').Trim();
        }

        /// <summary>True when the ';'-separated roles include the designer role "3".</summary>
        public static bool IsDeveloperGroup(string userRoll)
        {
            return !string.IsNullOrEmpty(userRoll) && userRoll.Split(';').Any(r => r.Trim() == "3");
        }
    }
}
