/*
 * Renders one tab header that is bound to a TabItemModel. The Model setter subscribes to the
 * model's PropertyChanged, so caption, active-state and icon changes are copied into the label,
 * border background and close box. Clicks on the header and on the close icon are raised as
 * OnActiveClick and OnCloseClick with the model attached; the header itself neither switches nor
 * closes tabs. Dispose clears Model to drop the subscription.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace iCanvasBrowser.Controls.Tab
{
    /// <summary>
    /// Interaction logic for TabItemHeader.xaml
    /// </summary>
    public partial class TabItemHeader : UserControl
    {
        public TabItemHeader()
        {
            InitializeComponent();
        }

        #region Member Define

        private TabItemModel mModel;

        private EventHandler<TabItemEventArgs> mCloseClick;

        private EventHandler<TabItemEventArgs> mActiveClick;

        #region Brush Object

        /// <summary>
        /// Static, so every header shares one brush; assigning a new one only affects headers that
        /// set their background afterwards.
        /// </summary>
        private static Brush mActiveBrush;

        public static Brush ACTIVE_BRUSH
        {
            get { return mActiveBrush; }
            set { mActiveBrush = value; }
        }

        private static Brush mDeactiveBrush;

        public static Brush DEACTIVE_BRUSH
        {
            get { return mDeactiveBrush; }
            set { mDeactiveBrush = value; }
        }

        #endregion

        #endregion

        #region Constructor

        public TabItemHeader(TabItemModel model)
        {
            InitializeComponent();
            // Created only on the first model-taking construction that finds them null, so a brush
            // assigned earlier through the static properties is kept.
            if (ACTIVE_BRUSH == null) ACTIVE_BRUSH = new SolidColorBrush(Colors.White);
            if (DEACTIVE_BRUSH == null) DEACTIVE_BRUSH = new SolidColorBrush(Color.FromArgb(0xCB, 0xDC, 0xE6, 0xF2));


            // Going through the property hooks PropertyChanged. The caption and active state are
            // applied here by hand because the handler only reacts to later changes. FICon is only
            // updated by an IConURL notification.
            Model = model;

            this.FHeaderLabel.Text = this.mModel.Caption == null ? "" : this.mModel.Caption;

            if (mModel.IsActive)
            {
                FMainBorder.Background = ACTIVE_BRUSH;
                FCloseBox.Visibility = Visibility.Visible;
            }
            else
            {
                FCloseBox.Visibility = Visibility.Collapsed;
                FMainBorder.Background = DEACTIVE_BRUSH;
            }


        }

        #endregion

        #region Properties

        public TabItemModel Model
        {
            get
            {
                return mModel;
            }
            set
            {
                //Remove Old Model Event Listener
                if (mModel != null) mModel.PropertyChanged -= MModel_PropertyChanged;

                // The old model is unhooked before the swap so it can no longer update this
                // header; a null value leaves the header unsubscribed.
                mModel = value;

                // Add New Model Event Listener
                if (mModel != null) mModel.PropertyChanged += MModel_PropertyChanged;

            }
        }

        #endregion

        #region Method

        //About  Memory Release
        public void Dispose()
        {
            Model = null;
        }

        #endregion


        #region Model Listener

        /// <summary>
        /// Reads mModel rather than sender, and ignores any other property names.
        /// </summary>
        private void MModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "Caption":
                    this.FHeaderLabel.Text = this.mModel.Caption == null ? "" : this.mModel.Caption;
                    break;
                case "IsActive":
                    if (this.mModel.IsActive)
                    {
                        FMainBorder.Background = ACTIVE_BRUSH;
                        FCloseBox.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        FMainBorder.Background = DEACTIVE_BRUSH;
                        FCloseBox.Visibility = Visibility.Collapsed;
                    }
                    break;
                case "IConURL" :
                    // new Uri(string) expects an absolute URI; a null or empty IConURL falls back
                    // to the relative default icon path.
                    if (!string.IsNullOrEmpty(mModel.IConURL)) this.FICon.Source = new BitmapImage(new Uri(mModel.IConURL));
                    else this.FICon.Source = new BitmapImage(new Uri("/Images/icon.ico", UriKind.Relative));
                    break;
                    
            }

        }


        #endregion

        #region Event Listener

        private void FMainBorder_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hover shows the close box even on inactive tabs; MouseLeave then restores whatever
            // IsActive calls for.
            this.FCloseBox.Visibility = Visibility.Visible;
        }

        private void FMainBorder_MouseLeave(object sender, MouseEventArgs e)
        {
            // With no model, as after Dispose, the close box stays as the hover left it.
            if (Model != null)
            {
                if (Model.IsActive) this.FCloseBox.Visibility = Visibility.Visible;
                else this.FCloseBox.Visibility = Visibility.Collapsed;
            }
        }

        private void FMainBorder_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The delegate is null while nobody is subscribed.
            if (this.mActiveClick != null)
            {
                this.mActiveClick(this,new TabItemEventArgs(Model));
            }
        }

        /// <summary>
        /// Closing fires on button release, while activation fires on press.
        /// </summary>
        private void FCloseICon_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (this.mCloseClick != null)
            {
                this.mCloseClick(this ,new TabItemEventArgs(Model));
            }
        }

        #endregion

        #region Get/Set For Listener

        /// <summary>
        /// These accessors route subscribers into the private delegates that the mouse handlers
        /// invoke.
        /// </summary>
        public event EventHandler<TabItemEventArgs> OnCloseClick
        {
            add { this.mCloseClick += value; }
            remove { this.mCloseClick -= value; }
        }

        public event EventHandler<TabItemEventArgs> OnActiveClick
        {
            add { this.mActiveClick += value; }
            remove { this.mActiveClick -= value; }
        }

        #endregion
    }

    public class TabItemEventArgs : EventArgs
    {
        private TabItemModel mModel;

        public TabItemEventArgs(TabItemModel model)
        {
            this.Model = model; 
        }

        public TabItemModel Model
        {
            get { return this.mModel; }
            set { this.mModel = value; }
        }

 
    }
}
