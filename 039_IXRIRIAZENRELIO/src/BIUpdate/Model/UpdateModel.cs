/*
 * Keeps the settings of one install or update run and parses the installer XML into a
 * MatrixProperties tree. Desialize reads the attributes of MatrixInstaller/properties into
 * MatrixProperties and turns each child node of properties into a MatrixComponent. It then swaps a
 * fixed token in every component path for the given application folder name. LanguageCode passes
 * straight through to UPStrings, so setting it reloads the shared message strings.
 */
using IXRIRIA.ZENRELIO.BIUpdate.Common;
using IXRIRIA.ZENRELIO.BIUpdate.Main;
using IXRIRIA.ZENRELIO.BIUpdate.Resource;
using IXRIRIA.ZENRELIO.BIUpdate.View;
using System;
using System.Collections;
using System.Text;
using System.Windows;
using System.IO;
using System.Xml;


namespace IXRIRIA.ZENRELIO.BIUpdate.Model
{
    public class UpdateModel
    {
        public string SourceURL { get; set; }
        public string SourcePath { get; set; }
        public string VersionFile { get; set; }
        public enInstallFlag InstallFlag { get; set; }

        public int ShowMode { get; set; }
        
        /// <summary>
        /// Setting this calls UPStrings.SetLanguage, which replaces every shared message string at
        /// once.
        /// </summary>
        public string LanguageCode
        {
            get { return UPStrings.LanguageCode; }
            set {
                UPStrings.LanguageCode = value;
            }
        }       

        public MatrixProperties Components { get; set; }

        public bool IsUninstall { get; set; }
        public string Guid { get; set; }
        public string DisplayName { get; set; }
        public string Publisher { get; set; }
        public string DisplayIconSrc { get; set; }
        public string DisplayIcon { get; set; }
        public string VersionURL { get; set; }

        public UpdateModel()
        {
            this.InstallFlag = enInstallFlag.NewVersionDate;
        }

        /// <summary>
        /// 설치 와 업데이트에 대한 Component를 정의한다.
        /// </summary>
        /// <param name="xmlText">설치 xml 파일에 대한 Text 값</param>
        public void Desialize(string xmlText, string appFolderName)
        {
            try
            {
                byte[] array = Encoding.UTF8.GetBytes(xmlText);
                MemoryStream stream = new MemoryStream(array);
                stream.Flush();
                stream.Position = 0;
                XmlDocument doc = new XmlDocument();
                // With no resolver, external DTDs and entities are not fetched while loading.
                doc.XmlResolver = null;
                doc.Load(stream);
                XmlNode root = doc.DocumentElement;
                XmlNodeList Compnode = root.ChildNodes;
                XmlNode comNode = doc.SelectSingleNode("MatrixInstaller/properties");

                Hashtable ht = new Hashtable();
                for (int i = 0; i < comNode.Attributes.Count; i++)
                {
                    ht.Add(comNode.Attributes[i].Name, comNode.Attributes[i].Value);
                }
                if (root.Name == "MatrixInstaller" && comNode.Name == "properties")
                {

                    Components = new MatrixProperties();
                    Components.setProValues(ht);

                    // Components come from the child nodes of properties, not from the root
                    // element.
                    if (comNode.HasChildNodes)
                    {
                        for (int i = 0; i < comNode.ChildNodes.Count; i++)
                        {                            
                            MatrixComponent item = new MatrixComponent();
                            item.SetCompValues(comNode.ChildNodes[i]);
                            Components.addCommponent(item);
                        }
                    }
                }

                // find app component and replace real app folder name.
                foreach (var item in Components.mComList)
                {
                    // Every occurrence of the token in a path is replaced, and a null path is
                    // skipped.
                    if (item.Path != null)
                        item.Path = item.Path.Replace("belveLiaBin6", appFolderName);
                }
            }
            catch(Exception ex)
            {
                MTXTrace.WriteLog("BIUpdate", MTXTrace.enDebugType.ERR, ex.ToString());
            }
        }
    }
}
