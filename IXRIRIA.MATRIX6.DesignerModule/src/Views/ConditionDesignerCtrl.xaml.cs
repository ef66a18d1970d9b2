/*
 * Hosts an embedded condition designer (`cdesigner`) as a plugin popup. Assigning `Model` does all
 * the setup. It casts the model's `Property` to `MatrixProperty` and publishes it globally. It
 * then configures the designer's language, user, service URL and DB type, plus a viewer that wraps
 * the plugin model. If the model carries stored XML, that document is loaded and the worksheet
 * matching the model's `Code` and `Name` is activated; otherwise `CheckAddWorkSheet` is called.
 * The designer's close and save events are forwarded to the viewer as named commands, and
 * `Dispose` only raises `Disposed`.
 */
using System;
using System.AddIn.Contract;
using System.Windows;
using System.Windows.Controls;
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.CommonUI;
using IXRIRIA.MATRIX6.DesignerModule.Interface;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using MCV.MATRIX;

namespace IXRIRIA.MATRIX6.DesignerModule.Views
{
    /// <summary>
    /// ConditionDesignerCtrl.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ConditionDesignerCtrl : UserControl, IPluginPopup
    {
        #region Privates
        /// <summary>
        /// Viewer built from the plugin model on each `SetDesigner` call; the designer's close and
        /// save handlers forward through it.
        /// </summary>
        private belveLiaConditionViewer _cvm;
        private IPluginModel _pluginModel;
        private MatrixProperty _property;
        private INativeHandleContract _window; 
        #endregion

        #region Publics
        public INativeHandleContract Window { get => _window; set => _window = value; }
        public FrameworkElement View { get; set; }
        public string Title { get; set; }

        public event EventHandler Disposed; 
        #endregion

        public MatrixProperty Property => _property;

        public IPluginModel Model
        {
            get { return _pluginModel; }
            set
            {
                _pluginModel = value;
                // The setter requires a non-null model whose `Property` is a `MatrixProperty`;
                // otherwise the cast or member access throws.
                _property = (MatrixProperty)_pluginModel.Property;
                // Overwrites the shared `Global.Property` with this model's property.
                IXRIRIA.MATRIX6.DesignerModule.Util.Global.Property = _property;
                // The designer is configured only here; the constructors leave it unconfigured
                // until `Model` is assigned.
                SetDesigner(_property);
            }
        }
        int _signal = 0;

        public ConditionDesignerCtrl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only stores the supplied view; any exception is logged rather than rethrown.
        /// </summary>
        public ConditionDesignerCtrl(FrameworkElement view) : this()
        {
            try
            {
                View = view;                
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, e.ToString());
            }
        }

        /// <summary>
        /// Reads `_pluginModel` directly as well as the parameter, so `_pluginModel` must already
        /// be assigned, as the `Model` setter does before calling this.
        /// </summary>
        public void SetDesigner(MatrixProperty property)
        {
            // I-Analysis Language 연동
            LanguageManager.SetLanguage(property.LanguageCode);
            
            cdesigner.Setting.UserCode = property.UserCode;
            cdesigner.Setting.ServiceURL = property.ServerURL;
            MCV.Model.OptionSetting.LanguageCode = property.LanguageCode;
            cdesigner.Setting.DBType = (enDBType)property.RepositoryDBType;

            // The viewer must exist before it is handed to both the designer settings and the
            // designer itself.
            _cvm = new belveLiaConditionViewer(_pluginModel);
            cdesigner.Setting.MATRIXViewer = _cvm;
            cdesigner.MATRIXViewer = _cvm;
            cdesigner.OwnerHandle = _pluginModel.HostHandle;

            bool isFindActive = false;
            // Example: with empty `XMLText`, nothing is loaded, `isFindActive` stays false, and
            // `CheckAddWorkSheet` runs for `Code` and `Name`.
            if (!string.IsNullOrEmpty(_pluginModel.XMLText))
            {
                cdesigner.LoadDocument(_pluginModel.XMLText);

                if (cdesigner.HasWorkSheet(_pluginModel.Code, _pluginModel.Name))
                {
                    isFindActive = true;
                    cdesigner.SetActiveWorkSheet(_pluginModel.Code, _pluginModel.Name);
                }
            }

            if (!isFindActive)
                cdesigner.CheckAddWorkSheet(_pluginModel.Code, _pluginModel.Name);
            
            // Close is relayed to the viewer as an `OnClose` command with a single empty-string
            // argument.
            cdesigner.OnClose += (s,e) =>
            {
                _cvm.InvokeCommand("OnClose", new object[] { "" }, false, 3000);
            };


            // The document XML is read at the moment of saving, so the viewer receives the current
            // contents.
            cdesigner.OnDocumentSave += (s, e) =>
            {
                string xml_document = cdesigner.getDocumentXML();
                _cvm.InvokeCommand("OnDocumentSave", new object[] { xml_document }, false, 3000);
            };
                       
            // Design mode is switched on last, after the document, worksheet and handlers are in
            // place.
            cdesigner.DesignModeChange(true);
            
        }
        
        /// <summary>
        /// Always returns true; exceptions thrown by `Disposed` subscribers are logged and
        /// swallowed.
        /// </summary>
        public bool Dispose()
        {
            try
            {
                if (Disposed != null)
                    Disposed(this, EventArgs.Empty);
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, e.ToString());
            }

            return true;
        }
    }
}
