/*
 * A bindable, data-member-tagged description of a folder or file entry, whose Icon path and
 * VisibleBrowse flag are computed on each read from Namespace and ResourceType rather than stored.
 * The path constructor splits a full path into a display Name and keeps the whole path as both
 * FullName and Code. Only ServerInfo raises PropertyChanged; the other setters change values
 * silently, so bound views see updates to them only if they re-read the item.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using System.IO;

using IXRIRIA.ZENRELIO.Core;


namespace IXRIRIA.ZENRELIO.Core.Shell
{
    public class FolderFileItem : INotifyPropertyChanged
    {
        #region properties

        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Code { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public string ParentCode { get; set; }
        private string _serverInfo;
        /// <summary>
        /// Setting this raises PropertyChanged("ServerInfo") on every assignment, even when the
        /// value is unchanged.
        /// </summary>
        public string ServerInfo
        {
            get { return _serverInfo; }
            set { 
                _serverInfo = value;
                RaisePropertyChanged("ServerInfo");
            }
        }
        public string Icon 
        {
            get
            {
                string strIconPath = "";

                // The namespace only supplies a base icon; a resource type other than resNone
                // replaces it below, and a namespace not listed here leaves the path empty.
                switch (Namespace)
                {
                    case enFolderNamespace.nsHistory:
                        {
                            strIconPath = "/IXRIRIA.Zenrelio;component/Resources/icon/history.png";
                        }
                        break;
                    case enFolderNamespace.nsLocalMyComputer:
                        {
                            strIconPath = "/IXRIRIA.Zenrelio;component/Resources/icon/mycomputer.png";
                        }
                        break;
                    case enFolderNamespace.nsRepository:
                        {
                            strIconPath = "/IXRIRIA.Zenrelio;component/Resources/icon/sharefolder.png";
                        }
                        break;


                }


                // Resource type takes priority over namespace: an nsHistory item with resFolder
                // gets folder.png, while any non-resNone type not named here falls to the default
                // and gets file.png.
                if (ResourceType != enResourceType.resNone)
                {
                    switch(ResourceType)
                    {
                        case enResourceType.resFolder:
                            strIconPath = "/IXRIRIA.Zenrelio;component/Resources/icon/folder.png";
                            break;
                        case enResourceType.resMTX:
                            strIconPath = "/IXRIRIA.Zenrelio;component/Resources/icon/MATRIX_32.png";
                            break;
                        case enResourceType.resFile:
                        case enResourceType.resMTC:
                        case enResourceType.resMTM:
                        default:
                            strIconPath = "/IXRIRIA.Zenrelio;component/Resources/icon/file.png";
                            break;
                    }
                }


                return strIconPath;
            }
        }       

        [DataMember]
        public string FullName { get; set; } 

        [DataMember]
        public enFolderNamespace Namespace { get; set; }
        [DataMember]
        public enResourceType ResourceType { get; set; }
        #endregion


        /// <summary>
        /// True only for the nsRepository and nsLocalMyComputer namespaces; every other namespace
        /// reads false.
        /// </summary>
        public bool VisibleBrowse
        {
            get
            {
                bool IsBrowse = true;

                switch (Namespace)
                {
                    case enFolderNamespace.nsRepository:
                    case enFolderNamespace.nsLocalMyComputer:

                        break;
                    default:
                        IsBrowse = false;
                        break;
                }

                return IsBrowse;
            }
        }


        public void RaisePropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// An exception thrown by any subscriber is caught and discarded, so a property setter that
        /// raises the event still completes.
        /// </summary>
        public void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            try
            {
                if (PropertyChanged != null)
                    PropertyChanged(this, e);
            }
            catch
            { }
        }

        public FolderFileItem()
        { }

        /// <summary>
        /// Path.GetFileName keeps only the last segment, so a name such as "C:\data\plan.txt" gives
        /// Name "plan.txt" and FullName and Code the full string; a path ending in a separator
        /// gives an empty Name.
        /// </summary>
        public FolderFileItem(string name, enFolderNamespace fldnamespace, enResourceType itemType)
            : this()
        {
            Name = Path.GetFileName(name);
            FullName = name;
            Namespace = fldnamespace;
            ResourceType = itemType;

            Code = FullName;

        }
    }

}
