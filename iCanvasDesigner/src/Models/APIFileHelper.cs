/*
 * Caches text files in an i-CANVAS/API folder under the user's Personal folder, and treats each
 * file as expired 8 hours after its creation time. WriteAPIToLocalFile stores text and
 * ReadAPIFromLocalFile returns it or null. Both build the path through getLocalAPIPath, and both
 * log errors instead of throwing them.
 */
using System;
using System.IO;
using iCANVAS.Common;

namespace iCanvasDesigner.Models
{
    public static class APIFileHelper
    {
        /// <summary>
        /// Creates the i-CANVAS and API directories when they are missing, so a read also creates
        /// them.
        /// </summary>
        private static string getLocalAPIPath(string fileName)
        {
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "i-CANVAS");
            if (!Directory.Exists(path)) { Directory.CreateDirectory(path); }
            path = Path.Combine(path, "API");
            if (!Directory.Exists(path)) { Directory.CreateDirectory(path); }
            return Path.Combine(path, fileName);
        }
        public static void WriteAPIToLocalFile(string fileName, string text)
        {
            try
            {
                string path = getLocalAPIPath(fileName);

                if (File.Exists(path))
                {
                    File.Delete(path);
                }

                // The existing file is deleted first and CreationTime is set after the write, so
                // the 8-hour expiry in ReadAPIFromLocalFile counts from this write.
                using (StreamWriter sw = new StreamWriter(path, false))
                {
                    sw.Write(text);
                }
                File.SetCreationTime(path, DateTime.Now);

                LogManager.WriteLog("Create API Local File", path);
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so callers get no signal that the cache was
                // not written.
                LogManager.WriteLog("APIFileHelper.writeLocalFile", ex);
            }
        }

        public static string ReadAPIFromLocalFile(string fileName)
        {
            try
            {
                string path = getLocalAPIPath(fileName);
                if (File.Exists(path))
                {
                    FileInfo fileInfo = new FileInfo(path);
                    // Example: a file created 9 hours ago has a creation time earlier than now
                    // minus 8 hours, so it is deleted and null is returned. A file created 2 hours
                    // ago is read.
                    var stdStartTime = DateTime.Now.AddHours(-8);
                    if (stdStartTime > fileInfo.CreationTime)
                    {
                        File.Delete(path);
                        LogManager.WriteLog("Remove Old Api File(timeout)", path);
                        return null;
                    }

                    LogManager.WriteLog("Result API From Local(#1)", path);
                    return File.ReadAllText(path);
                }
                return null;
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("APIFileHelper.ReadAPIFromLocalFile", ex);
                // Null means the file is missing, expired or unreadable, and OpenAPIDocument then
                // falls back to fetching from the server.
                return null;
            }
        }
    }
}
