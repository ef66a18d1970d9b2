using System;
using System.Activities;
using System.Activities.Core.Presentation;
using System.Activities.Presentation;
using System.Activities.Presentation.Toolbox;
using System.Activities.Statements;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows.Input;

namespace IXRIRIA.MATRIX6.WorkFlowCore.Model
{
    /// <summary>
    /// Base of a flow designer view model: hosts a WorkflowDesigner, fills its toolbox and handles
    /// New/Open/Save/Run of the flow (XAML of an ActivityBuilder, files *.mwf).
    /// </summary>
    public abstract class FlowDesignerViewModelBase : INotifyPropertyChanged
    {
        protected WorkflowDesigner _wd;
        private string _fileName;

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>Raised when the flow in the designer changes.</summary>
        public event EventHandler ModelChanged;

        public ToolboxControl Toolbox { get; private set; }
        public object Owner { get; set; }
        public string DefaultFlowName { get; set; }

        public WorkflowDesigner WorkflowDesigner
        {
            get { return _wd; }
        }

        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; OnPropertyChanged("FileName"); }
        }

        /// <summary>The flow's XAML as the designer holds it now.</summary>
        public string XAML
        {
            get
            {
                if (_wd == null) return "";
                _wd.Flush();
                return _wd.Text;
            }
        }

        public ICommand NewCommand { get { return new RelayCommand(ExecuteNew); } }
        public ICommand OpenCommand { get { return new RelayCommand(ExecuteOpen); } }
        public ICommand SaveCommand { get { return new RelayCommand(ExecuteSave); } }
        public ICommand SaveAsCommand { get { return new RelayCommand(ExecuteSaveAs); } }
        public ICommand RunCommand { get { return new RelayCommand(ExecuteRun); } }
        public ICommand ShowFlowDiagramCommand { get { return new RelayCommand(ExecuteShowFlowDiagram); } }

        protected FlowDesignerViewModelBase()
        {
            DefaultFlowName = "Flow";
        }

        public abstract void CreateToolbox(ToolboxControl toolboxControl);

        /// <summary>Makes a new designer and its toolbox; the control shows them (DesignerChanged).</summary>
        public virtual void InitializeWorkflowDesigner()
        {
            _wd = new WorkflowDesigner();
            _wd.ModelChanged += (s, e) => ModelChanged?.Invoke(this, EventArgs.Empty);
            if (Toolbox == null)
            {
                Toolbox = new ToolboxControl();
                CreateToolbox(Toolbox);
            }
            OnPropertyChanged("WorkflowDesigner");
        }

        public void LoadWorkflow(string fileName)
        {
            LoadWorkflowXML(File.ReadAllText(fileName));
            FileName = fileName;
        }

        public void LoadWorkflowXML(string xaml)
        {
            InitializeWorkflowDesigner();
            _wd.Text = xaml;
            _wd.Load();
        }

        public void LoadActivity(ActivityBuilder builder)
        {
            InitializeWorkflowDesigner();
            _wd.Load(builder);
        }

        /// <summary>Loads a flow kept as a manifest resource of this assembly (e.g. the default flow).</summary>
        public void LoadBuiltinWorkflow(string resourceName)
        {
            using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
            using (var reader = new StreamReader(stream))
                LoadWorkflowXML(reader.ReadToEnd());
        }

        /// <summary>Writes the flow to FileName.</summary>
        public void Save()
        {
            if (_wd == null || string.IsNullOrEmpty(FileName)) return;
            _wd.Flush();
            File.WriteAllText(FileName, _wd.Text);
        }

        /// <summary>Registers the designer metadata of the built-in activities (their toolbox icons and designers).</summary>
        public void LoadToolboxIconsForBuiltInActivities()
        {
            new DesignerMetadata().Register();
        }

        public virtual void ExecuteNew(object obj)
        {
            LoadActivity(new ActivityBuilder { Name = DefaultFlowName, Implementation = new Sequence { DisplayName = DefaultFlowName } });
        }

        public virtual void ExecuteOpen(object obj) { }

        public virtual void ExecuteSave(object obj)
        {
            if (string.IsNullOrEmpty(FileName)) ExecuteSaveAs(obj);
            else Save();
        }

        public virtual void ExecuteSaveAs(object obj) { }
        public virtual void ExecuteRun(object obj) { }
        public virtual void ExecuteShowFlowDiagram(object obj) { }

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        private class RelayCommand : ICommand
        {
            private readonly Action<object> _execute;
            public RelayCommand(Action<object> execute) { _execute = execute; }
            public event EventHandler CanExecuteChanged { add { } remove { } }
            public bool CanExecute(object parameter) { return true; }
            public void Execute(object parameter) { _execute(parameter); }
        }
    }
}
