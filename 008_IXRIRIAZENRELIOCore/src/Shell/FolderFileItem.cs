/*
 * Describes one entry of a file dialog's tree: a namespace root (history, local computer,
 * repository), a folder or a file. The constructor takes a full path and derives Name and Code
 * from it. Icon and VisibleBrowse are computed on each read from Namespace and ResourceType, so
 * changing either changes them. Only ServerInfo raises PropertyChanged, through
 * RaisePropertyChanged and OnPropertyChanged.
 */
using System.IO;
using System.Runtime.Serialization;
using System.ComponentModel;

namespace IXRIRIA.ZENRELIO.Core.Shell
{
    public class FolderFileItem : INotifyPropertyChanged
    {
        private string _serverInfo;

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Code { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string ParentCode { get; set; }

        public string ServerInfo
        {
            get
            {
                return _serverInfo;
            }
            set
            {
                _serverInfo = value;
                // Setting ServerInfo notifies bound views; the other settable properties change
                // without notification.
                this.RaisePropertyChanged("ServerInfo");
            }
        }

        public string Icon
        {
            get
            {
                // Stays empty when the namespace has no icon of its own and ResourceType is
                // resNone.
                string icon = "";
                switch (this.Namespace)
                {
                    case enFolderNamespace.nsHistory:
                        icon = "/IXRIRIA.Zenrelio;component/Resources/icon/history.png";
                        break;
                    case enFolderNamespace.nsLocalMyComputer:
                        icon = "/IXRIRIA.Zenrelio;component/Resources/icon/mycomputer.png";
                        break;
                    case enFolderNamespace.nsRepository:
                        icon = "/IXRIRIA.Zenrelio;component/Resources/icon/sharefolder.png";
                        break;
                }
                // A resource type overrides the namespace icon: a repository folder gets
                // folder.png, not sharefolder.png.
                if (this.ResourceType != enResourceType.resNone)
                {
                    switch (this.ResourceType)
                    {
                        case enResourceType.resFolder:
                            icon = "/IXRIRIA.Zenrelio;component/Resources/icon/folder.png";
                            break;
                        case enResourceType.resMTX:
                            icon = "/IXRIRIA.Zenrelio;component/Resources/icon/MATRIX_32.png";
                            break;
                        // Any other type, such as resMTW or resMTM, falls back to the generic file
                        // icon.
                        default:
                            icon = "/IXRIRIA.Zenrelio;component/Resources/icon/file.png";
                            break;
                    }
                }
                return icon;
            }
        }

        [DataMember]
        public string FullName { get; set; }

        [DataMember]
        public enFolderNamespace Namespace { get; set; }

        [DataMember]
        public enResourceType ResourceType { get; set; }

        public bool VisibleBrowse
        {
            get
            {
                // Browsing is offered for the repository and local computer roots only; history
                // and any other namespace return false.
                bool visible = true;
                switch (Namespace)
                {
                    case enFolderNamespace.nsRepository:
                    case enFolderNamespace.nsLocalMyComputer:
                        break;
                    default:
                        visible = false;
                        break;
                }
                return visible;
            }
        }
        
        public void RaisePropertyChanged(string propertyName)
        {
           this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        #region "INotifyPropertyChanged"
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // Exceptions thrown by subscribers are swallowed so they never reach the setter that
            // raised the event.
            try
            {
                if (this.PropertyChanged != null)
                    this.PropertyChanged(this, e);
            }
            catch
            {
            }
        }
        #endregion
        
        public FolderFileItem()
            : base()
        { }

        public FolderFileItem(string name, enFolderNamespace fldnamespace, enResourceType itemType)
            : this()
        {
            // Name keeps only the last path segment while FullName and Code hold the whole string:
            // for C:\docs\a.mtz, Name is a.mtz. A root built from "History" gets the same text in
            // all three.
            this.Name = Path.GetFileName(name);
            this.FullName = name;
            this.Namespace = fldnamespace;
            this.ResourceType = itemType;
            // Code defaults to the full path; callers such as SerializeHistoryInfo may overwrite
            // it afterwards.
            this.Code = this.FullName;
        }

        
    }
}
