/*
 * Provides a floating property editor: a form pairing a PropertyGrid with a drop-down of control
 * names, a panel that hosts a WPF list and can be resized by dragging its edges, and a WPF window
 * that hands its load and close to a hosted object. Callers set ControlList first so the drop-down
 * holds the names, then set SelectedObject or SelectedObjects to fill the grid. Choosing a name in
 * the drop-down raises OnSelectedChange with the matching model. Window position and size are read
 * from Settings.Default on Load and written back on closing.
 */
using MCV.Model;
using MCV.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace MCV.UI
{
    public class PropertyWindow : Form
    {
        /// <summary>
        /// Models behind the drop-down's names; cbControls_DropDownClosed looks the chosen name up
        /// here, so ControlList must be set before the drop-down is used.
        /// </summary>
        private List<BaseControlModel> _controlList;
        private PropertyGrid propertyGrid1;
        private ComboBox cbControls;
        private IContainer components = null;

        public PropertyWindow()
        {
            InitializeComponent();
        }

        public List<BaseControlModel> ControlList
        {
            set
            {
                _controlList = value;
                // Clearing first keeps names from a previous assignment from piling up.
                cbControls.Items.Clear();
                foreach (var item in value)
                {
                    // The name string itself is stored, so cbControls_DropDownClosed can match the
                    // selected item against the model by reference.
                    cbControls.Items.Add(item.Name);
                }
            }
        }

        public object SelectedObject
        {
            set
            {
                propertyGrid1.SelectedObject = null;
                propertyGrid1.SelectedObject = value;

                // Reset first so that an object which is not a BaseControlModel leaves no stale
                // name showing.
                cbControls.SelectedItem = null;
                if (propertyGrid1.SelectedObject is BaseControlModel)
                    cbControls.SelectedItem = (propertyGrid1.SelectedObject as BaseControlModel).Name;
            }
        }

        public object[] SelectedObjects
        {
            set
            {
                propertyGrid1.SelectedObjects = null;
                propertyGrid1.SelectedObjects = value;

                try
                {
                    // Selects the first row that carries a property, skipping category rows; if
                    // there is none, First throws and the catch also skips the drop-down update
                    // below.
                    GridItem item = propertyGrid1.WPFEnumerateAllItems().First(x => x.PropertyDescriptor != null);
                    item.Select();

                    // With exactly one object its name is shown; the cast throws for a non-model
                    // object, which the catch absorbs and leaves the drop-down unchanged.
                    if (propertyGrid1.SelectedObjects.Length == 1)
                        cbControls.SelectedItem = ((BaseControlModel)propertyGrid1.SelectedObject).Name;
                    else
                        cbControls.SelectedItem = null;
                }
                catch (Exception) { }
            }
        }

        private void PropertyWindow_Load(object sender, EventArgs e)
        {
            // A saved X of 0 or less, or a point that touches no screen, keeps the default start
            // position; only a usable saved location switches to manual placement.
            if (Settings.Default.PPLocation.X > 0 && IsVisibleOnAnyScreen(Settings.Default.PPLocation))
            {
                StartPosition = FormStartPosition.Manual;

                this.Left = Settings.Default.PPLocation.X;
                this.Top = Settings.Default.PPLocation.Y;
            }

            // The saved size is applied whether or not the location was used.
            this.Width = Settings.Default.PPSize.Width;
            this.Height = Settings.Default.PPSize.Height;
        }

        public void AppDrawInfoSave()
        {
            try
            {
                Settings.Default.PPLocation = new System.Drawing.Point(this.Left, this.Top);
                // When maximized or minimized, RestoreBounds supplies the normal-state size, so
                // reopening does not come back at the maximized size.
                if (WindowState == FormWindowState.Normal)
                {
                    Settings.Default.PPSize = new System.Drawing.Size(this.Width, this.Height);
                }
                else
                {
                    Settings.Default.PPSize = new System.Drawing.Size(this.RestoreBounds.Size.Width, this.RestoreBounds.Size.Height);
                }
                Settings.Default.Save();
            }
            catch (Exception) { }

        }

        private bool IsVisibleOnAnyScreen(System.Drawing.Point pt)
        {
            try
            {
                // A 10x10 box at the saved top-left corner must overlap some screen's working
                // area; for example, a corner at (-5000, 0) with no monitor there returns false.
                Rectangle bounds = new Rectangle(pt, new Size(10, 10));
                foreach (Screen scr in Screen.AllScreens)
                {
                    if (scr.WorkingArea.IntersectsWith(bounds))
                    {
                        return true;
                    }
                }
            }
            catch (Exception) { }
            return false;
        }

        private void PropertyWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            AppDrawInfoSave();
        }

        public System.Drawing.Point ItemLocation { get; set; }
        /// <summary>
        /// Raised with a null sender and a list holding the one model chosen in the drop-down.
        /// </summary>
        public event EventHandler<SelectionChangeEventArgs> OnSelectedChange;

        private void cbControls_DropDownClosed(object sender, EventArgs e)
        {
            // Closing the drop-down without a choice raises nothing.
            if (cbControls.SelectedItem == null) return;

            if (OnSelectedChange != null)
            {
                List<BaseControlModel> list = new List<BaseControlModel>();
                // The comparison is by reference; it finds the model because the drop-down items
                // are the same string instances that ControlList added.
                list.Add(_controlList.Where(x => (object)x.Name == cbControls.SelectedItem).First());
                
                SelectionChangeEventArgs a = new SelectionChangeEventArgs(list);
                OnSelectedChange(null, a);
            }
        }

        private void propertyGrid1_SelectedGridItemChanged(object sender, SelectedGridItemChangedEventArgs e)
        {
            try
            {
                // Records the screen position of the mouse at the moment a row is chosen, for
                // callers that read ItemLocation.
                ItemLocation = Control.MousePosition;

                // With several objects selected, rows labelled initcell or linkedcell (any letter
                // case) are refused, because these values are set one control at a time.
                if (propertyGrid1.SelectedObjects.Length > 1 &&
                    (string.Compare(e.NewSelection.Label, "initcell", true) == 0 || string.Compare(e.NewSelection.Label, "linkedcell", true) == 0))
                {
                    MessageBox.Show(string.Format("{0}속성은 각각의 컨트롤 별로 설정 하실 수 있습니다.", e.NewSelection.Label), "i-MATRIX"
                    , MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    // Moving back to the old row raises this handler again, but that row's label
                    // passes the check; a null old row throws and is absorbed by the catch.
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

        private void InitializeComponent()
        {
            this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
            this.cbControls = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // propertyGrid1
            // 
            this.propertyGrid1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.propertyGrid1.HelpVisible = false;
            this.propertyGrid1.Location = new System.Drawing.Point(0, 19);
            this.propertyGrid1.Name = "propertyGrid1";
            this.propertyGrid1.Size = new System.Drawing.Size(250, 461);
            this.propertyGrid1.TabIndex = 0;
            this.propertyGrid1.SelectedGridItemChanged += new System.Windows.Forms.SelectedGridItemChangedEventHandler(this.propertyGrid1_SelectedGridItemChanged);
            // 
            // cbControls
            // 
            this.cbControls.Dock = System.Windows.Forms.DockStyle.Top;
            this.cbControls.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbControls.FormattingEnabled = true;
            this.cbControls.Location = new System.Drawing.Point(0, 0);
            this.cbControls.Name = "cbControls";
            this.cbControls.Size = new System.Drawing.Size(250, 20);
            this.cbControls.TabIndex = 1;
            this.cbControls.DropDownClosed += new System.EventHandler(this.cbControls_DropDownClosed);
            // 
            // PropertyWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(250, 480);
            this.Controls.Add(this.cbControls);
            this.Controls.Add(this.propertyGrid1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PropertyWindow";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "PropertyWindow";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PropertyWindow_FormClosing);
            this.Load += new System.EventHandler(this.PropertyWindow_Load);
            this.ResumeLayout(false);
        }
    }

    public class PropertyPanel : Panel
    {
        System.Windows.Forms.Integration.ElementHost elementHost;
        System.Windows.UIElement Child;

        /// <summary>
        /// Stays Empty until the first drag-resize; after that the size is reapplied each time the
        /// panel becomes visible.
        /// </summary>
        System.Drawing.Size LastDropDownSize = System.Drawing.Size.Empty;
        bool isResizeMode = false;


        public PropertyPanel(Model.Converter.ucPropertyComboList childWPF)
        {
            this.elementHost = new System.Windows.Forms.Integration.ElementHost();
            this.elementHost.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementHost.Child = childWPF;

            this.Padding = new System.Windows.Forms.Padding(5);
            this.Controls.Add(this.elementHost);

            // The starting height comes from the hosted list rather than from the layout.
            this.Height = childWPF.ListHeight;
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

            if (Visible)
            {
                // The parent's Left is captured before resizing and put back afterwards so that
                // resizing does not shift the container sideways; a Left of 0 is not restored.
                int x = 0;
                x = Parent.Left;

                if (LastDropDownSize != Size.Empty)
                    Size = LastDropDownSize;

                if (x != 0)
                    Parent.Left = x;
            }
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);

            this.Cursor = System.Windows.Forms.Cursors.Arrow;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // A drag counts as a resize only if the cursor was already switched to a sizing shape
            // by OnMouseMove.
            if (Cursor == Cursors.SizeNESW
                || Cursor == Cursors.SizeNS
                || Cursor == Cursors.SizeNWSE
                || Cursor == Cursors.SizeWE)
            {
                isResizeMode = true;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (!isResizeMode)
            {
                Point location = e.Location;
                // Edge band in pixels: for a panel 200 wide and 100 tall, a pointer at (198, 50)
                // lies on the right edge and gets SizeWE, and (198, 99) gets SizeNWSE.
                double width = 3;

                Cursor cursor = Cursors.Arrow;

                if (location.X <= width)
                {
                    if (location.Y <= width)
                    {
                    }
                    else if (location.Y >= Height - width)
                    {
                    }
                }
                else if (location.X >= Width - width)
                {
                    if (location.Y <= width)
                    {
                    }
                    else if (location.Y >= Height - width)
                    {
                        cursor = Cursors.SizeNWSE;
                    }
                    else
                    {
                        cursor = Cursors.SizeWE;
                    }

                }
                else
                {
                    if (location.Y <= width)
                    {
                    }
                    else if (location.Y >= Height - width)
                    {
                        cursor = Cursors.SizeNS;
                    }
                }

                // Outside a resize the cursor is recomputed on every move, so leaving the edge
                // band resets it to Arrow.
                Cursor = cursor;
            }
            else if (isResizeMode && e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // Layout is held off on both panel and parent so that the size change and the
                // position fix below are applied together.
                Parent.SuspendLayout();
                SuspendLayout();

                Point parenetPoint = Parent.Location;

                // e.Location is relative to the panel's own top-left corner, so the pointer
                // position becomes the new size directly; dragging to Y = 150 makes the panel 150
                // tall.
                if (Cursor == Cursors.SizeNS)
                    Height = e.Location.Y;
                else if (Cursor == Cursors.SizeWE)
                    Width = e.Location.X;
                else if (Cursor == Cursors.SizeNWSE)
                    Size = new Size(e.Location.X, e.Location.Y);

                // Puts the parent back at its left position from before the resize.
                Parent.Left = parenetPoint.X;
                // Remembered so OnVisibleChanged can restore this size when the panel is shown
                // again.
                LastDropDownSize = Size;

                ResumeLayout();
                Parent.ResumeLayout();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // Releasing any button ends the drag; the next move picks the cursor from the pointer
            // position again.
            isResizeMode = false;
        }
    }

    public partial class PropertyWPFWindow : MahApps.Metro.Controls.MetroWindow
    {
        /// <summary>
        /// The hosted object that does the actual load and save work for this window.
        /// </summary>
        HostingProperty _hostingProperty = null;
        public PropertyWPFWindow()
        {
            this.InitializeComponent();

            // Assumes the host's child is a HostingProperty; any other child makes this cast throw
            // during construction.
            _hostingProperty = (HostingProperty)this.host.Child;

            this.WindowStyle = System.Windows.WindowStyle.ToolWindow;
        }

        private void PropertyWPFWindow_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Passes this window so the hosted object can place and size it on load.
            _hostingProperty.hosting_PropertyWindow_Load(this);
        }

        private void PropertyWPFWindow_Closed(object sender, System.EventArgs e)
        {
            // Passes this window so the hosted object can save its position and size on close.
            _hostingProperty.hosting_PropertyWindow_FormClosing(this);
        }
    }
}
