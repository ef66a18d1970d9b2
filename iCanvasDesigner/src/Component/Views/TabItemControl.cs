/*
 * Base tab for the designer's views. Its header is a three-column grid holding an icon, a
 * stretching label and a close icon, built once in the constructor. HeaderText, IConImage and
 * VisibleHideIcon update that grid after construction, so subclasses set them in their own
 * constructors. Clicking the close icon, or a subclass calling NotifyClose, raises OnCloseClick,
 * and gaining focus hands getCommandControl's result to CommandHelper.ActiveControl. Subclasses
 * override TabType, getModel and getCommandControl, whose base versions return defaults or null.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using iCanvasDesigner.Models;
using iCanvasDesigner.Component.Tree;

namespace iCanvasDesigner.Component.Views
{
    /// <summary>
    /// 탭 리소스 통합 컨트롤
    /// </summary>
    public class TabItemControl : TabItem
    {
        /// <summary>
        /// Raised with this tab as sender; the tab does not remove itself.
        /// </summary>
        public event EventHandler<EventArgs> OnCloseClick;

        public TabItemControl()
        {
            this.Header = getHeader();
            this.GotFocus += delegate
            {
                // Runs on every focus gain, so the command target follows the active tab; the base
                // getCommandControl gives null.
                CommandHelper.ActiveControl(getCommandControl());
            };
            this.LostFocus += delegate
            {
            };
        }

        /// <summary>
        /// Plain auto property here; SQLEditorView overrides it with a fixed value.
        /// </summary>
        public virtual enNodeType TabType
        {
            get;
            set;
        }

        public virtual iCANVAS.Module.Data.KeyValueItem getModel()
        {
            return null;
        }

        #region Control

        private Image iConImageControl;
        private string mIConImage;
        /// <summary>
        /// Kept so that text set before the header exists is applied when getHeader builds the
        /// label.
        /// </summary>
        private string mHeaderText = "";
        private bool mVisibleCloseIcon = false;

        public string HeaderText
        {
            get
            {
                return mHeaderText;
            }
            set
            {
                mHeaderText = value;
                if (this.LabalElement != null)
                {
                    // Null is shown as an empty label.
                    this.LabalElement.Text = value == null ? "" : value;
                }
            }
        }

        protected Grid HeaderGrid { get; set; }
        protected TextBlock LabalElement { get; set; }

        /// <summary>
        /// Creates a fresh grid and replaces HeaderGrid, LabalElement and the icon control, so
        /// later property changes affect only the newest header. Column 0 holds the icon, column 1
        /// takes the remaining width for the label, and column 2 holds the close icon.
        /// </summary>
        public object getHeader()
        {
            HeaderGrid = new Grid();
            // Column 0-1
            ColumnDefinition column = new ColumnDefinition();
            column.Width = new GridLength(18, GridUnitType.Pixel);
            HeaderGrid.ColumnDefinitions.Add(column);
            // IconImageControl
            iConImageControl = new Image();
            iConImageControl.Width = 16;
            iConImageControl.Height = 16;
            iConImageControl.VerticalAlignment = VerticalAlignment.Center;
            iConImageControl.HorizontalAlignment = HorizontalAlignment.Left;
            iConImageControl.Source = new BitmapImage(new Uri("/iCanvasDesigner;component/Images/" + this.IConImage, UriKind.Relative));
            iConImageControl.SetValue(Grid.ColumnProperty, 0);
            iConImageControl.Margin = new Thickness(0, 0, 0, 0);
            HeaderGrid.Children.Add(iConImageControl);

            // When called from the constructor IConImage is still null, so the icon column
            // collapses to 0; a later IConImage assignment reopens it at 18 pixels, while an icon
            // already known here gets 20.
            if (!string.IsNullOrEmpty(this.IConImage))
            {
                HeaderGrid.ColumnDefinitions[0].Width = new GridLength(20, GridUnitType.Pixel);
                iConImageControl.Source = new BitmapImage(new Uri("/iCanvasDesigner;component/Images/" + this.IConImage, UriKind.Relative));
            }
            else
            {
                HeaderGrid.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Pixel);
            }

            // Column 1-1
            column = new ColumnDefinition();
            column.Width = new GridLength(1, GridUnitType.Star);
            HeaderGrid.ColumnDefinitions.Add(column);
            // Column 1-2
            column = new ColumnDefinition();
            column.Width = new GridLength(20, GridUnitType.Pixel);
            HeaderGrid.ColumnDefinitions.Add(column);

            LabalElement = new TextBlock();
            LabalElement.VerticalAlignment = VerticalAlignment.Center;
            LabalElement.HorizontalAlignment = HorizontalAlignment.Left;
            LabalElement.Text = this.mHeaderText;
            LabalElement.SetValue(Grid.ColumnProperty, 1);
            HeaderGrid.Children.Add(LabalElement);

            Image mCloseICon = new Image();
            mCloseICon.Width = 13;
            mCloseICon.Height = 13;
            // The close icon is created for every tab; only its column width decides whether it
            // shows.
            mCloseICon.MouseLeftButtonUp += new MouseButtonEventHandler(mCloseICon_MouseLeftButtonUp);
            mCloseICon.VerticalAlignment = VerticalAlignment.Center;
            mCloseICon.HorizontalAlignment = HorizontalAlignment.Right;
            mCloseICon.Source = new BitmapImage(new Uri("/iCanvasDesigner;component/Images/deleteTab.png", UriKind.Relative));
            mCloseICon.SetValue(Grid.ColumnProperty, 2);
            mCloseICon.Margin = new Thickness(0, 0, 0, 0);
            HeaderGrid.Children.Add(mCloseICon);

            // Hidden by default with width 0 until VisibleHideIcon is set true, which gives 16
            // pixels rather than the 20 used here.
            if (!this.mVisibleCloseIcon)
            {
                HeaderGrid.ColumnDefinitions[2].Width = new GridLength(0, GridUnitType.Pixel);
            }
            return HeaderGrid;
        }

        protected bool VisibleHideIcon
        {
            get
            {
                return mVisibleCloseIcon;
            }
            // Before the header exists only the flag is stored, and getHeader applies it;
            // afterwards column 2 switches between 0 and 16 pixels.
            set
            {
                mVisibleCloseIcon = value;
                if (HeaderGrid != null)
                {
                    if (!mVisibleCloseIcon)
                    {
                        HeaderGrid.ColumnDefinitions[2].Width = new GridLength(0, GridUnitType.Pixel);
                    }
                    else
                    {
                        HeaderGrid.ColumnDefinitions[2].Width = new GridLength(16, GridUnitType.Pixel);
                    }
                }
            }
        }

        public String IConImage
        {
            get
            {
                return mIConImage;
            }
            set
            {
                mIConImage = value;
                // A non-empty name loads the image from the assembly's Images folder and opens
                // column 0 to 18 pixels, e.g. IConImage = "DataBase.png" shows that icon in an
                // 18-pixel column. An empty or null name collapses the column.
                if (!String.IsNullOrEmpty(this.mIConImage) && iConImageControl != null)
                {
                    iConImageControl.Source = new BitmapImage(new Uri("/iCanvasDesigner;component/Images/" + this.mIConImage, UriKind.Relative));
                    HeaderGrid.ColumnDefinitions[0].Width = new GridLength(18, GridUnitType.Pixel);
                }
                else
                {
                    HeaderGrid.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Pixel);
                }
            }
        }

        public virtual iCanvasDesigner.Models.IMenuCommandSupport getCommandControl()
        {
            return null;
        }

        void mCloseICon_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            NotifyClose();
        }

        /// <summary>
        /// Shared by the close icon click and by subclasses; with no subscribers nothing happens.
        /// </summary>
        protected void NotifyClose()
        {
            if (OnCloseClick != null)
            {
                OnCloseClick(this, new EventArgs());
            }
        }

        #endregion
    }
}
