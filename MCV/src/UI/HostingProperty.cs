/*
 * A WinForms user control pairs a PropertyGrid with a drop-down list of control names and keeps
 * the two in step in both directions. ControlList fills the list. SelectedObject and
 * SelectedObjects push objects into the grid, and the matching name is selected when exactly one
 * BaseControlModel is shown. Picking a name raises OnSelectedChange with the matching model, so
 * the host can change its selection and feed it back through the setters. Two helpers restore and
 * save a PropertyWPFWindow's location and size in application settings.
 */
using MCV.Model;
using MCV.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Interop;

namespace MCV.UI
{
    public class HostingProperty : UserControl
    {
        /// <summary>
        /// The combo holds only names, so this list is kept for the name-to-model lookup in
        /// hostingcbControls_DropDownClosed.
        /// </summary>
        List<BaseControlModel> _controlList;
        private PropertyGrid hostingpropertyGrid1;
        private ComboBox hostingcbControls;
        private System.ComponentModel.IContainer components = null;

        public List<BaseControlModel> ControlList
        {
            set
            {
                // Each assignment replaces the list and rebuilds the combo items from the models'
                // names.
                _controlList = value;
                hostingcbControls.Items.Clear();
                foreach (BaseControlModel baseControl in value)
                {
                    hostingcbControls.Items.Add(baseControl.Name);
                }
            }
        }

        public object SelectedObject
        {
            set
            {
                hostingpropertyGrid1.SelectedObject = null;
                hostingpropertyGrid1.SelectedObject = value;
                // The name is cleared first, so an object that is not a BaseControlModel leaves
                // the list with no selection.
                hostingcbControls.SelectedItem = null;

                if (hostingpropertyGrid1.SelectedObject is BaseControlModel)
                    hostingcbControls.SelectedItem = ((BaseControlModel)hostingpropertyGrid1.SelectedObject).Name;
            }
        }

        public object[] SelectedObjects
        {
            set
            {
                hostingpropertyGrid1.SelectedObjects = null;
                hostingpropertyGrid1.SelectedObjects = value;
                try
                {
                    // Selects the first grid item that has a property descriptor, skipping
                    // category rows. First throws when there is none, and the empty catch then
                    // skips the combo update as well.
                    GridItem targetItem = hostingpropertyGrid1.WPFEnumerateAllItems().First(item => item.PropertyDescriptor != null);
                    targetItem.Select();

                    // With one object, its name is shown in the list; with several, the list
                    // selection is cleared.
                    if (hostingpropertyGrid1.SelectedObjects.Length == 1)
                        hostingcbControls.SelectedItem = ((BaseControlModel)hostingpropertyGrid1.SelectedObject).Name;
                    else
                        hostingcbControls.SelectedItem = null;
                }
                catch (Exception) { }
            }
        }

        public HostingProperty()
        {
            InitializeComponent();

        }

        public void hosting_PropertyWindow_Load(PropertyWPFWindow window)
        {
            // The saved location is used only when X is positive and lies on some screen;
            // otherwise the window keeps its default startup location. The saved size is applied
            // in every case.
            if (Settings.Default.PPLocation.X > 0 && IsVisibleOnAnyScreen(Settings.Default.PPLocation))
            {
                window.WindowStartupLocation = System.Windows.WindowStartupLocation.Manual;
                window.Left = Settings.Default.PPLocation.X;
                window.Top = Settings.Default.PPLocation.Y;
            }

            window.Width = Settings.Default.PPSize.Width;
            window.Height = Settings.Default.PPSize.Height;
        }
        public static bool IsVisibleOnAnyScreen(System.Drawing.Point pt)
        {
            try
            {
                // A 10×10 square is tested, not a single point. For example, (-5,-5) gives a
                // square spanning -5 to 5, which still meets a work area starting at the origin.
                var rect = new System.Drawing.Rectangle(pt, new System.Drawing.Size(10, 10));
                foreach (var screen in Screen.AllScreens)
                {
                    if (screen.WorkingArea.IntersectsWith(rect))
                    {
                        return true;
                    }
                }
            }
            catch (Exception) { }

            return false;
        }

        public void hosting_PropertyWindow_FormClosing(PropertyWPFWindow window)
        {
            BeforeSizeSave(window);
        }
        void BeforeSizeSave(PropertyWPFWindow window)
        {
            try
            {
                // Coordinates are truncated to int, and any exception skips Save.
                Settings.Default.PPLocation = new System.Drawing.Point((int)window.Left, (int)window.Top);

                if (window.WindowState == System.Windows.WindowState.Normal)
                {
                    Settings.Default.PPSize = new System.Drawing.Size((int)window.Width, (int)window.Height);
                }
                else
                {
                    // When the window is maximized or minimized, the RestoreBounds size is stored,
                    // so the normal size returns on the next load.
                    Settings.Default.PPSize = new System.Drawing.Size((int)window.RestoreBounds.Size.Width, (int)window.RestoreBounds.Size.Height);
                }

                Settings.Default.Save();
            }
            catch (Exception) { }
        }

        public event EventHandler<SelectionChangeEventArgs> OnSelectedChange;

        private void hostingcbControls_DropDownClosed(object sender, EventArgs e)
        {
            if (hostingcbControls.SelectedItem == null) return;
            if (OnSelectedChange != null)
            {
                List<BaseControlModel> baseControlList = new List<BaseControlModel>();
                // Duplicate names resolve to the first matching model, and the event is raised
                // with a null sender.
                baseControlList.Add(_controlList.Where(x => x.Name == (String)hostingcbControls.SelectedItem).First());
                SelectionChangeEventArgs sceArgs = new SelectionChangeEventArgs(baseControlList);
                OnSelectedChange(null, sceArgs);
            }
        }

        public System.Drawing.Point ItemLocation { get; set; }

        private void hostingpropertyGrid1_SelectedGridItemChanged(object sender, SelectedGridItemChangedEventArgs e)
        {
            try
            {
                // Records the mouse position at each grid selection change for callers reading
                // ItemLocation.
                ItemLocation = MousePosition;

                // While several objects are selected, choosing InitCell or LinkedCell (compared
                // case-insensitively) shows a warning naming the property and reselects the
                // previous item.
                if (hostingpropertyGrid1.SelectedObjects.Length > 1 && (string.Compare(e.NewSelection.Label, "initcell", true) == 0 || string.Compare(e.NewSelection.Label, "linkedcell", true) == 0))
                {
                    MessageBox.Show(string.Format("{0}속성은 각각의 컨트롤 별로 설정 하실 수 있습니다.", e.NewSelection.Label), "i-MATRIX", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    e.OldSelection.Select();
                }
            }
            catch (Exception) { }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The combo is docked at the top, and the grid is anchored on all sides below it; both
        /// event handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.hostingpropertyGrid1 = new System.Windows.Forms.PropertyGrid();
            this.hostingcbControls = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // hostingpropertyGrid1
            // 
            this.hostingpropertyGrid1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.hostingpropertyGrid1.HelpVisible = false;
            this.hostingpropertyGrid1.Location = new System.Drawing.Point(0, 19);
            this.hostingpropertyGrid1.Name = "hostingpropertyGrid1";
            this.hostingpropertyGrid1.Size = new System.Drawing.Size(250, 461);
            this.hostingpropertyGrid1.TabIndex = 0;
            this.hostingpropertyGrid1.SelectedGridItemChanged += new System.Windows.Forms.SelectedGridItemChangedEventHandler(this.hostingpropertyGrid1_SelectedGridItemChanged);
            // 
            // hostingcbControls
            // 
            this.hostingcbControls.Dock = System.Windows.Forms.DockStyle.Top;
            this.hostingcbControls.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.hostingcbControls.FormattingEnabled = true;
            this.hostingcbControls.Location = new System.Drawing.Point(0, 0);
            this.hostingcbControls.Name = "hostingcbControls";
            this.hostingcbControls.Size = new System.Drawing.Size(250, 20);
            this.hostingcbControls.TabIndex = 1;
            this.hostingcbControls.DropDownClosed += new System.EventHandler(this.hostingcbControls_DropDownClosed);
            // 
            // HostingProperty
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(250, 480);
            this.Controls.Add(this.hostingcbControls);
            this.Controls.Add(this.hostingpropertyGrid1);
            this.ResumeLayout(false);
        }
    }
}
