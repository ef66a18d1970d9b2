/*
 * Carries what a plugin window needs across a process boundary (host and owner window handles,
 * placement, dataset and variable XML, user, token and URLs) as a data contract that is also
 * binary-serializable. It sends commands back to the host window with WM_COPYDATA. The load and
 * close events let the owning side react when those steps are reported through RaiseOnLoad and
 * RaiseOnClose.
 */
using System;
using System.Data;
using System.Runtime.Serialization;
using System.Text;
using System.Windows;

using IXRIRIA.MATRIX6.DesignerModule.Collection;
using IXRIRIA.MATRIX6.DesignerModule.Interface;
using IXRIRIA.MATRIX6.DesignerModule.Model;

using IXRIRIA.MATRIX6.DesignerModule.Views;
using IXRIRIA.ZENRELIO.Core.Util;

namespace IXRIRIA.MATRIX6.DesignerModule.Plugin
{
    [Serializable]
    [KnownType(typeof(MatrixProperty))]
    [KnownType(typeof(ApplicationInfo))]
    [DataContract]
    public class PluginModel : IPluginModel
    {
        public delegate void OnLoadEventHandler(int handle);
        public delegate void OnCloseEventHandler();

        /// <summary>
        /// The session property (a MatrixProperty, which is not [Serializable]) crosses to the
        /// plugin-host process (MatrixViewCore) as the JSON the project hands its other processes,
        /// in _propertyJson.
        /// </summary>
        [DataMember]
        [field: NonSerialized]
        public BelveLiaProperty Property { get; set; }
        /// <summary>
        /// Not a DataMember, so it travels only with binary serialization. Under
        /// DataContractSerializer it comes back null, and Property is then taken from its own
        /// DataMember instead.
        /// </summary>
        private string _propertyJson;

        [OnSerializing]
        private void OnSerializing(StreamingContext context)
        {
            _propertyJson = Newtonsoft.Json.JsonConvert.SerializeObject(Property);
        }

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            // The JSON is always read back as MatrixProperty, whatever concrete type Property held
            // when it was written.
            if (_propertyJson != null) Property = Newtonsoft.Json.JsonConvert.DeserializeObject<MatrixProperty>(_propertyJson);
        }
        [DataMember]
        public int HostHandle { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Code { get; set; }
        [DataMember]
        public string Description { get;set; }
        [DataMember]
        public enDataSourceType SourceType { get; set; }
        [DataMember]
        public string XMLText { get; set; }

        [DataMember]
        public string FileFilter { get; set; }
        [DataMember]
        public int DefaultFilterIndex { get; set; }
        [DataMember]
        public int FolderNameSpace { get; set; }
        [DataMember]
        public bool AuthorityFilter { get; set; }

        [DataMember]
        public bool InputDescriptionCheck { get; set; }

        [DataMember]
        public enDialogType DialogType { get; set; }

        [DataMember]
        public string VariableXML { get; set; }
        [DataMember]
        public string DatasetXML { get; set; }
        [DataMember]
        public string LastDatasetXML { get; set; }
        [DataMember]
        public string DSRefXML { get; set; }
        [DataMember]
        public string ResourceString { get; set; }

        [DataMember]
        public int OwnerHandle { get; set; }
        [DataMember]
        public int Left { get; set; }
        [DataMember]
        public int Top { get; set; }
        [DataMember]
        public int Width { get; set; }
        [DataMember]
        public int Height { get; set; }
        [DataMember]
        public string Title { get; set; }
        [DataMember]
        public bool ShowInTaskbar { get; set; }
        [DataMember]
        public string BaseURL { get; set; }
        [DataMember]
        public string UserCode { get; set; }
        [DataMember]
        public string Token { get; set; }
        [DataMember]
        public string LanguageCode { get; set; }

        [DataMember]
        public string TargetURL { get; set; }

        /// <summary>
        /// HostMsgHandle is static and PID has no DataMember, so neither is part of the data
        /// contract.
        /// </summary>
        public static int HostMsgHandle { get; set; }
        public int PID { get; set; }

        public event OnLoadEventHandler OnLoad;
        public event OnCloseEventHandler OnClose;
        public void RaiseOnLoad(int handle)
        {
            // Handlers are optional; with none attached, raising the event does nothing.
            if (OnLoad != null)
                OnLoad(handle);
        }
        public void RaiseOnClose()
        {
            if ( OnClose != null )
                OnClose();
        }
        public void SendCommand(string command, params object[] param)
        {
            // 프로세스간 통신을 하기 위한 오브젝트 생성 

            try
            {

                // Parameters are joined with the <@p@> separator and appended after a semicolon.
                // For example, SendCommand("Open", "a", 3) gives "Open;a<@p@>3". With no
                // parameters the text is "Open;", and a null parameter contributes an empty
                // string.
                string strParam = "";
                for (int i = 0; i < param.Length; i++)
                {
                    object nParami = param[i];
                    if (0 < i) strParam += "<@p@>";
                    strParam += nParami;
                }
                string strData = string.Format("{0};{1}", command,strParam);
                // The text is encoded as UTF-16, and cbData is sized from that byte count.
                byte[] sarr = Encoding.Unicode.GetBytes(strData);
                WinAPI.COPYDATASTRUCT cds = new WinAPI.COPYDATASTRUCT();
                cds.dwData = IntPtr.Zero;
                cds.cbData = sarr.Length + 1;
                cds.lpData = strData;
                // SendMessage blocks until the window at HostHandle has handled WM_COPYDATA.
                WinAPI.SendMessage((IntPtr)HostHandle, WinAPI.WM_COPYDATA, 0, ref cds);

            }
            catch (Exception ex)
            {
                // Failures, including a null param array, are logged instead of thrown, so callers
                // get no signal that sending failed.
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }
    }
}
