/*
 * A WPF header control that shows a text label inside a border whose background brush is looked up
 * by key in the control's own resources. Each of its three dependency properties has a change
 * callback that skips null and passes the new value to the CLR property of the same name. That CLR
 * property stores the value in a private field and, for Text and BackgroundStyleKey, pushes it
 * onto the child elements.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace IXRIRIA.MATRIX6.DesignerModule.CommonUI.ActionPlan.Common
{
    /// <summary>
    /// GroupHeader.xaml 的互動邏輯
    /// </summary>
    public partial class GroupHeader : UserControl
    {
        /// <summary>
        /// Backing fields for the CLR properties; the getters return these, not the dependency
        /// property values.
        /// </summary>
        string mText, mLanguageCode, mBackgroundStyleKey;
        /// <summary>
        /// 文字相依屬性
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(GroupHeader), new PropertyMetadata("", onTextChanged));
        /// <summary>
        /// 多語系代號相依屬性
        /// </summary>
        public static readonly DependencyProperty LanguageCodeProperty =
            DependencyProperty.Register("LanguageCode", typeof(string), typeof(GroupHeader), new PropertyMetadata(null, onLanguageCodeChanged));

        /// <summary>
        /// Holds a resource key naming a Brush, not a brush itself; the default null leaves the
        /// XAML background unchanged.
        /// </summary>
        public static readonly DependencyProperty BackgroundStyleKeyProperty =
            DependencyProperty.Register("BackgroundStyleKey", typeof(string), typeof(GroupHeader), new PropertyMetadata(null, onBackgroundStyleKey));

        /// <summary>
        /// 建構式
        /// </summary>
        public GroupHeader()
        {
            // Creates FLabelBox and FMainBorder, which the Text and BackgroundStyleKey setters
            // write to.
            InitializeComponent();
        }
        /// <summary>
        /// Text property
        /// </summary>
        public string Text
        {
            get => mText;
            set
            {
                mText = value;
                // Copies the text to the inner label so it is displayed.
                FLabelBox.Text = value;
            }
        }

        /// <summary>
        /// Height property
        /// </summary>
        public double Height
        {
            get => base.Height;
            set => base.Height = value;
        }

        
        public string LanguageCode
        {
            get => mLanguageCode;
            set
            {
                // Only stored; nothing in this control reads it to change what is shown.
                mLanguageCode = value;
            }
        }
        public string BackgroundStyleKey
        {
            get => mBackgroundStyleKey;
            set
            {
                mBackgroundStyleKey = value;
                // A null key skips the lookup, so the current background stays.
                if (mBackgroundStyleKey != null)
                {
                    // Looks only in this control's Resources dictionary; a missing key yields a
                    // null brush, and a non-Brush resource makes the cast throw.
                    FMainBorder.Background = (Brush)Resources[mBackgroundStyleKey];
                }

            }
        }
        /// <summary>
        /// text property changed function
        /// </summary>
        /// <param name="sender">target sender</param>
        /// <param name="e">property changed event args</param>
        private static void onTextChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // Setting Text back to null returns here, so the previously shown text stays on
            // screen.
            if (e.NewValue == null) return;
            GroupHeader FUserControl = sender as GroupHeader;
            string newValue = e.NewValue as string;
            FUserControl.Text = newValue;
        }
        /// <summary>
        /// 多語系代號相依屬性
        /// </summary>
        /// <param name="sender">propery changed target sender</param>
        /// <param name="e">property changed event args</param>
        private static void onLanguageCodeChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue == null) return;
            GroupHeader FUserControl = sender as GroupHeader;
            string newValue = e.NewValue as string;
            FUserControl.LanguageCode = newValue;
        }

        /// <summary>
        /// 背景 property changed function
        /// </summary>
        /// <param name="sender">target sender</param>
        /// <param name="e">property changed event args</param>
        private static void onBackgroundStyleKey(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // Same null rule as the other callbacks: clearing the key keeps the last background.
            if (e.NewValue == null) return;
            GroupHeader FUserControl = sender as GroupHeader;
            string newValue = e.NewValue as string;
            FUserControl.BackgroundStyleKey = newValue;
        }
    }
}
