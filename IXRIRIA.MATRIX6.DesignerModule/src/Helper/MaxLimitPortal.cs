/*
 * Keeps a per-user registry list of running processes of this program, each marked as a portal or
 * a popup, so that the number open at once can be counted. AddInfo, RemoveInfo and GetPortalCount
 * each open or create the same HKCU key and read one string value holding XML. They then rebuild a
 * MaxLimitPortal with DeSerialize and work on its Limit dictionary. AddInfo and RemoveInfo write
 * the result back with Serialize. AddInfo and GetPortalCount first drop entries whose process is
 * no longer running. Every public method catches and logs its own exceptions instead of throwing.
 */
using System;
using System.Text;
using System.Diagnostics;
using System.Linq;
using System.Xml;
using System.Collections.Generic;
using Microsoft.Win32;
using IXRIRIA.ZENRELIO.Core.Util;

namespace IXRIRIA.MATRIX6.DesignerModule.Helper
{
    /// <summary>
    /// キオスク使用数オーバーチェック用データクラス
    /// </summary>
    public class MaxLimitPortal
    {
        /// <summary>
        /// Entries keyed by the process ID of the registered process (LimitPortal.ID), so each
        /// process appears at most once.
        /// </summary>
        public Dictionary<int, LimitPortal> Limit { get; set; }
        /// <summary>
        /// Path under HKEY_CURRENT_USER, so the list is shared only by processes of the same user.
        /// </summary>
        private string RegistryKey = @"Software\IXRIRIA\belveLia\Limit";
        /// <summary>
        /// Name of the string value under that key that holds the XML list.
        /// </summary>
        private string RegistrySubKey = "XBrowser";

        public MaxLimitPortal()
        {
            this.Limit = new Dictionary<int, LimitPortal>();
        }

        /// <summary>
        /// キオスク使用数オーバーチェック用データをシリアライズ
        /// </summary>
        /// <returns>シリアライズ結果</returns>
        public string Serialize()
        {
            // On an exception the catch logs it and the method returns whatever was written so
            // far, or an empty string.
            StringBuilder sb = new StringBuilder();
            try
            {
                System.Xml.XmlWriterSettings settings = new System.Xml.XmlWriterSettings();
                settings.Encoding = new System.Text.UTF8Encoding(false);
                settings.ConformanceLevel = System.Xml.ConformanceLevel.Document;
                settings.Indent = true;
                System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(sb, settings);
                // Writes a root Processes element with one Process element per entry, carrying
                // PID, ID and IsPOPUP as attributes; DeSerialize reads back exactly these names.
                writer.WriteStartElement("Processes");
                foreach (KeyValuePair<int, LimitPortal> limit in Limit)
                {
                    writer.WriteStartElement("Process");
                    writer.WriteAttributeString("PID", limit.Value.PID.ToString());
                    writer.WriteAttributeString("ID", limit.Value.ID.ToString());
                    writer.WriteAttributeString("IsPOPUP", limit.Value.IsPOPUP.ToString());
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                // Close flushes the writer into the StringBuilder; without it the returned text
                // can be incomplete.
                writer.Close();
            }
            catch (System.Exception Err)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, Err.ToString());
            }
            return sb.ToString();
        }

        /// <summary>
        /// キオスク使用数オーバーチェック用データをデシリアライズ
        /// </summary>
        /// <param name="xmlText">デシリアライズデータ</param>
        /// <returns>キオスク使用数オーバーチェック用データクラス</returns>
        public static MaxLimitPortal DeSerialize(string xmlText)
        {
            MaxLimitPortal helper = new MaxLimitPortal();
            try
            {
                if (helper.Limit == null)
                    helper.Limit = new Dictionary<int, LimitPortal>();

                // A null string fails here, and an empty or malformed document fails when read. In
                // both cases the catch logs it and the entries read up to that point are returned.
                System.IO.StringReader sr = new System.IO.StringReader(xmlText.Trim());
                System.Xml.XmlReader reader = System.Xml.XmlReader.Create(sr);

                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (reader.Name == "Processes")
                        {
                            // The inner loop runs to the end of the document, so every Process
                            // element after the Processes start tag is taken, not only its direct
                            // children.
                            while (reader.Read())
                            {
                                if (reader.NodeType == XmlNodeType.Element)
                                {
                                    if (reader.Name == "Process")
                                    {
                                        LimitPortal limit = new LimitPortal();
                                        limit.PID = Convert.ToInt32(reader.GetAttribute("PID"));
                                        limit.ID = Convert.ToInt32(reader.GetAttribute("ID"));
                                        limit.IsPOPUP = Convert.ToBoolean(reader.GetAttribute("IsPOPUP"));
                                        // Dictionary.Add throws on a repeated ID, which stops
                                        // parsing and leaves only the earlier entries.
                                        helper.Limit.Add(limit.ID, limit);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception Err)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, Err.ToString());
            }
            return helper;
        }

        /// <summary>
        /// プロセスリストチェック用メソッド
        /// </summary>
        /// <param name="helper"></param>
        private void DeleteGarbage(ref MaxLimitPortal helper)
        {
            try
            {
                // Only processes with the same process name as this one count as running, so an
                // entry survives only if a process with that name still has its ID.
                Process[] processes = System.Diagnostics.Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName);
                // LINQ Reverse copies the pairs before iterating, so removing from the dictionary
                // inside the loop does not break the enumeration.
                foreach (KeyValuePair<int, LimitPortal> lim in helper.Limit.Reverse())
                {
                    bool isFound = false;
                    foreach (Process p in processes)
                    {
                        if (lim.Value.ID == p.Id)
                        {
                            isFound = true;
                            break;
                        }
                    }
                    if (!isFound)
                        helper.Limit.Remove(lim.Value.ID);
                }
            }
            catch (System.Exception Err)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, Err.ToString());
            }
        }

        /// <summary>
        /// キオスク使用数オーバーチェック用情報の追加
        /// </summary>
        /// <param name="bPopup">ポップアップフラグ</param>
        /// <param name="PID">親プロセスID</param>
        public void AddInfo(bool bPopup, int PID)
        {
            try
            {
                // Get values from Registry
                RegistryKey key = Registry.CurrentUser.OpenSubKey(RegistryKey, RegistryKeyPermissionCheck.ReadWriteSubTree);
                if (key == null)
                {
                    key = Registry.CurrentUser.CreateSubKey(RegistryKey, RegistryKeyPermissionCheck.ReadWriteSubTree);
                }
                if (key != null)
                {
                    string xml = (string)key.GetValue(RegistrySubKey, "");
                    MaxLimitPortal foundHelper = MaxLimitPortal.DeSerialize(xml);

                    // Pruning before adding clears entries left by processes that ended without
                    // calling RemoveInfo.
                    DeleteGarbage(ref foundHelper);

                    LimitPortal limit = new LimitPortal();
                    limit.ID = Process.GetCurrentProcess().Id;
                    limit.PID = PID;
                    limit.IsPOPUP = bPopup;

                    // If this process is already registered, its entry survives pruning and Add
                    // throws. The catch logs it and the registry value is left unchanged.
                    foundHelper.Limit.Add(limit.ID, limit);
                    xml = foundHelper.Serialize();
                    // The updated list is stored only here; pruned entries are not written back
                    // anywhere else in this class.
                    key.SetValue(RegistrySubKey, xml, RegistryValueKind.String);
                }
            }
            catch (System.Exception Err)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, Err.ToString());
            }
        }

        /// <summary>
        /// キオスク使用数オーバーチェック用情報の削除
        /// </summary>
        public void RemoveInfo()
        {
            try
            {
                // Get values from Registry
                RegistryKey key = Registry.CurrentUser.OpenSubKey(RegistryKey, RegistryKeyPermissionCheck.ReadWriteSubTree);
                if (key == null)
                {
                    key = Registry.CurrentUser.CreateSubKey(RegistryKey, RegistryKeyPermissionCheck.ReadWriteSubTree);
                }
                if (key != null)
                {
                    string xml = (string)key.GetValue(RegistrySubKey, "");
                    MaxLimitPortal foundHelper = MaxLimitPortal.DeSerialize(xml);
                    int nID = Process.GetCurrentProcess().Id;

                    // Only the first entry whose ID is this process is removed; the break is
                    // needed because the foreach would throw after the dictionary changes.
                    foreach (KeyValuePair<int, LimitPortal> limKvp in foundHelper.Limit)
                    {
                        if (limKvp.Value.ID == nID)
                        {
                            foundHelper.Limit.Remove(limKvp.Value.ID);
                            break;
                        }
                    }
                    // The value is rewritten even when no entry matched. No pruning is done here,
                    // so stale entries of other processes stay.
                    xml = foundHelper.Serialize();
                    key.SetValue(RegistrySubKey, xml, RegistryValueKind.String);
                }
            }
            catch (System.Exception Err)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, Err.ToString());
            }
        }

        /// <summary>
        /// 起動中のポータルの数をカウントします
        /// </summary>
        /// <param name="PopupCount">ポップアップの数</param>
        /// <returns>起動中のポータルの数</returns>
        public int GetPortalCount(out int PopupCount)
        {
            int bPortal = 0;
            int bPopup = 0;
            try
            {
                // Get values from Registry
                RegistryKey key = Registry.CurrentUser.OpenSubKey(RegistryKey, RegistryKeyPermissionCheck.ReadWriteSubTree);
                if (key == null)
                {
                    key = Registry.CurrentUser.CreateSubKey(RegistryKey, RegistryKeyPermissionCheck.ReadWriteSubTree);
                }
                if (key != null)
                {
                    string xml = (string)key.GetValue(RegistrySubKey, "");
                    MaxLimitPortal foundHelper = MaxLimitPortal.DeSerialize(xml);
                    // Pruning here only affects the in-memory copy; the registry is not updated.
                    DeleteGarbage(ref foundHelper);

                    foreach (KeyValuePair<int, LimitPortal> limKvp in foundHelper.Limit)
                    {
                        // Non-popup entries count as portals whichever process owns them. Popup
                        // entries count only if they are this process or their parent PID is this
                        // process. Example: entries A (portal), B (popup, PID = this process) and
                        // C (popup, PID = another process) give a return of 1 and PopupCount 1.
                        if (limKvp.Value.IsPOPUP)
                        {
                            int nID = Process.GetCurrentProcess().Id;
                            if (limKvp.Value.ID == nID || limKvp.Value.PID == nID)
                                bPopup++;
                        }
                        else
                            bPortal++;
                    }
                }
            }
            catch (System.Exception Err)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, Err.ToString());
            }
            // If the key cannot be opened or created, both counts stay 0; after an exception they
            // hold what was counted before it.
            PopupCount = bPopup;
            return bPortal;
        }
        /// <summary>
        /// キオスク使用数オーバーチェック用データクラス
        /// </summary>
        public class LimitPortal
        {
            // PID
            public int PID;
            // プロセスID
            public int ID;
            // ポップアップ
            public bool IsPOPUP;

            public LimitPortal() { }
        }
    }
}
