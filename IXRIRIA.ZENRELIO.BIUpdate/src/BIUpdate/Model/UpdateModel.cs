/*
 * Holds the settings for one update run and fills its component and uninstall data from a manifest
 * XML string. Desialize parses the text and builds a MatrixProperties from the properties element
 * and its children. It then rewrites each component path with the given folder name and reads the
 * optional uninstaller element. Failures are logged through MTXTrace rather than thrown, so after
 * an error the model may be only partly filled.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Xml;

using IXRIRIA.ZENRELIO.BIUpdate.Common;
using IXRIRIA.ZENRELIO.BIUpdate.Resource;

namespace IXRIRIA.ZENRELIO.BIUpdate.Model
{
    public class UpdateModel
    {
        public UpdateModel()
        {
            // Every new model starts with NewVersionDate as its install flag.
            this.InstallFlag = enInstallFlag.NewVersionDate;
        }
        private string _appFolderName = "belveLiaBin6.2.2";

        #region [Common Properties Setting]

        public string SourceURL { get; set; }
        public string SourcePath { get; set; }
        public string VersionFile { get; set; }

        public enInstallFlag InstallFlag { get; set; }
        public int ShowMode { get; set; }
        /// <summary>
        /// Reads and writes UPStrings.LanguageCode directly instead of keeping a value on this
        /// model, so the setting is not limited to this instance.
        /// </summary>
        public string LanguageCode
        {
            get { return UPStrings.LanguageCode; }
            set { UPStrings.LanguageCode = value; }
        }
        public string AppFolderName
        {
            get
            {
                return this._appFolderName;
            }
            set
            {
                this._appFolderName = value;
            }
        }
        #endregion
        #region [ MatrixPropertise 요소 SetCompValues 하기]

        public MatrixProperties Components { get; set; }

        //Uninstall
        public bool IsUninstall { get; set; }
        public string Guid { get; set; }
        public string DisplayName { get; set; }
        public string Publisher { get; set; }
        public string DisplayIconSrc { get; set; }
        public string DisplayIcon { get; set; }
        public string VersionURL { get; set; }
        public string MainVersionFile { get; set; }
        public string VersionXML { get; set; }

        /// <summary>
        /// Uses the appFolderName parameter, not the AppFolderName property, when rewriting paths.
        /// If the properties element is missing, the null node throws, the outer catch logs it, and
        /// Components keeps its previous value.
        /// </summary>
        public void Desialize(string xmlText, string appFolderName)
        {
            try
            {
                XmlDocument xDoc = new XmlDocument();
                // With no resolver, external DTDs and entities referenced by the text are not
                // fetched.
                xDoc.XmlResolver = null;

                // Encodes the text to UTF-8 bytes and rewinds the stream so Load reads from the
                // start.
                byte[] byteArray = Encoding.UTF8.GetBytes(xmlText);
                MemoryStream stream = new MemoryStream(byteArray);
                stream.Flush();
                stream.Position = 0;

                XmlDocument x_Doc = new XmlDocument();

                xDoc.Load(stream);

                XmlNode xNode = xDoc.DocumentElement;
                XmlNodeList cList = xNode.ChildNodes;
                XmlNode pNode = xDoc.SelectSingleNode("MatrixInstaller/properties");

                Hashtable htab = new Hashtable();
                // Copies attribute names exactly as written, so setProValues sees the manifest's
                // own letter case.
                for (int j = 0; j < pNode.Attributes.Count; j++)
                {
                    htab.Add(pNode.Attributes[j].Name, pNode.Attributes[j].Value);
                }

                if (xNode.Name == "MatrixInstaller" && pNode.Name == "properties")
                {
                    this.Components = new MatrixProperties();
                    this.Components.setProValues(htab);

                    if (pNode.HasChildNodes)
                    {
                        // Every child of properties becomes a component, whatever its element
                        // name.
                        for (int i = 0; i < pNode.ChildNodes.Count; i++)
                        {
                            MatrixComponent comp = new MatrixComponent();
                            comp.SetCompValues(pNode.ChildNodes[i]);
                            this.Components.addCommponent(comp);
                        }
                    }
                }

                // A component with no path attribute has a null Path, so Replace throws and the
                // uninstaller section below is skipped.
                foreach (MatrixComponent cValue in this.Components.mComList)
                {
                    // Swaps the folder-name token in each path, e.g. a path containing belveLiaBin6
                    // becomes one with belveLiaBin6.2.2 when that is passed in.
                    cValue.Path = cValue.Path.Replace("belveLiaBin6", appFolderName);
                }

                // Kept in its own try so a failure here is logged without discarding the
                // components already built.
                try
                {
                    XmlElement uElement = (XmlElement)xDoc.SelectSingleNode("MatrixInstaller/uninstaller");

                    if (uElement != null)
                    {
                        // GetAttribute returns an empty string for an absent attribute, so these
                        // values are never null once the element exists.
                        this.Guid = uElement.GetAttribute("Guid");
                        this.DisplayName = uElement.GetAttribute("DisplayName");
                        this.Publisher = uElement.GetAttribute("Publisher");
                        this.DisplayIcon = uElement.GetAttribute("DisplayIcon");
                        this.MainVersionFile = uElement.GetAttribute("MainVersionFile");
                    }
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog("BIUpdate", MTXTrace.enDebugType.ERR, ex.ToString());
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("BIUpdate", MTXTrace.enDebugType.ERR, ex.ToString());
            }
        }

        #endregion
    }
}
