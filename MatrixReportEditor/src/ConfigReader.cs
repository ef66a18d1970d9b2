/*
 * Loads and saves two editor defaults, a font and an autosave mode, held in static fields shared
 * by the whole process. They live in a plain-text file of key=value lines under the user's
 * Personal folder, in an i-CANVAS\Config subfolder. ReadConfig sets the font to Courier New 10
 * before parsing, so a missing file or a malformed line keeps that font. WrtieConfig rewrites the
 * whole file from the current field values in the same shape ReadConfig parses. Both methods
 * swallow every exception, so callers get no signal when reading or writing fails.
 */
using System;
using System.Drawing;
using System.IO;

namespace MatrixReportEditor
{
    public class ConfigReader
    {
        /// <summary>
        /// Null until ReadConfig runs. WrtieConfig reads Name and Size from it, so ReadConfig must
        /// run first for a write to produce a file.
        /// </summary>
        public static Font DefaultFont;
        /// <summary>
        /// ReadConfig does not reset this, so when no AutoSave line is present it keeps its
        /// previous value, which is the enum's default on first use.
        /// </summary>
        public static enAutoSaveMode AutoSave;

        public static void ReadConfig()
        {

            try
            {
                var filename = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "i-CANVAS");
                filename = Path.Combine(filename, "Config");
                filename = Path.Combine(filename, "MatrixReportEditor.config");

                // Set before the existence check so that a missing file still yields a usable
                // font.
                DefaultFont = new Font("Courier New", 10);

                if (File.Exists(filename))
                {
                    string[] lines = File.ReadAllLines(filename);
                    foreach (string line in lines)
                    {
                        // StartsWith is a case-sensitive prefix test, so a line such as
                        // "DefaultFontX=..." is also taken as this key.
                        if (line.StartsWith("DefaultFont"))
                        {
                            // For "DefaultFont=Arial;12" the '=' split gives ["DefaultFont",
                            // "Arial;12"], then the ';' split gives ["Arial", "12"], which
                            // produces Font("Arial", 12). A line holding a second '=' splits into
                            // three parts and is ignored.
                            string[] words = line.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                            if (words.Length == 2)
                            {
                                string[] fs = words[1].Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                                if (fs.Length == 2)
                                {
                                    string name = fs[0];
                                    // The parse uses the current culture. A value that fails to
                                    // parse throws to the outer catch, which ends the loop and
                                    // skips every later line.
                                    float size = Convert.ToSingle(fs[1]);
                                    DefaultFont = new Font(name, size);
                                }
                            }
                        }
                        else if (line.StartsWith("AutoSave"))
                        {
                            string[] words = line.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                            if (words.Length == 2)
                            {
                                string[] fs = words[1].Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

                                // Only the first ';' part is used. Enum.Parse accepts a
                                // case-sensitive member name or a numeric string, and any other
                                // text falls back to System.
                                if (fs.Length >= 1)
                                {
                                    try
                                    {
                                        AutoSave = (enAutoSaveMode)Enum.Parse( typeof(enAutoSaveMode) , fs[0]);
                                    }
                                    catch
                                    {
                                        AutoSave = enAutoSaveMode.System;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        public static void WrtieConfig()
        {
            try
            {
                var filename = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "i-CANVAS");
                
                if (!Directory.Exists(filename))
                {
                    Directory.CreateDirectory(filename);
                }
                
                filename = Path.Combine(filename, "Config");

                if (!Directory.Exists(filename))
                {
                    Directory.CreateDirectory(filename);
                }

                filename = Path.Combine(filename, "MatrixReportEditor.config");

                // The old file is deleted first, so the append-mode writer below starts from an
                // empty file.
                if (File.Exists(filename))
                {
                    File.Delete(filename);
                }

                using (StreamWriter sw = new StreamWriter(filename, true))
                {
                    // Lines starting with '#' match neither key in ReadConfig, so they are skipped
                    // when read back.
                    sw.WriteLine("#Default font ");
                    // Size is formatted with the current culture, which is the same culture
                    // Convert.ToSingle in ReadConfig uses to parse it.
                    sw.WriteLine(String.Format("DefaultFont={0};{1}" , DefaultFont.Name , DefaultFont.Size ));
                    sw.WriteLine("#AutoSave Script  ");
                    sw.WriteLine(String.Format("AutoSave={0}", AutoSave));
                }
            }
            catch (Exception)
            {

            }
        }

        internal static string ProgramFilesx86()
        {
            // A 64-bit process (pointer size 8), or a 32-bit process under WOW64 where
            // PROCESSOR_ARCHITEW6432 is set, reads the "(x86)" variable. A 32-bit process on
            // 32-bit Windows reads ProgramFiles.
            if (8 == IntPtr.Size
                || (!String.IsNullOrEmpty(Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432"))))
            {
                return Environment.GetEnvironmentVariable("ProgramFiles(x86)");
            }

            return Environment.GetEnvironmentVariable("ProgramFiles");
        }
    }
}
