using System.Windows;
using System.Windows.Controls;

namespace IXRIRIA.MATRIX6.DesignerModule.CommonUI.ActionPlan.Common
{
    /// <summary>
    /// LabelBox.xaml 的互動邏輯
    /// </summary>
    public partial class LabelBox : UserControl
    {
        /// <summary>
        /// These hold the last non-null values forwarded from the dependency properties. The CLR
        /// getters read these fields, not GetValue.
        /// </summary>
        string mText, mLanguageCode;

        /// <summary>
        /// 文字相依屬性
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(LabelBox), new PropertyMetadata("", onTextChanged));
        /// <summary>
        /// 多語系代號相依屬性
        /// </summary>
        public static readonly DependencyProperty LanguageCodeProperty =
            DependencyProperty.Register("LanguageCode", typeof(string), typeof(LabelBox), new PropertyMetadata(null, onLanguageCodeChanged));

        /// <summary>
        /// 建構式
        /// </summary>
        public LabelBox()
        {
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
                FLabelBox.Text = value;
            }
        }
        /// <summary>
        /// MultiLanguage code property
        /// </summary>
        public string LanguageCode
        {
            get => mLanguageCode;
            set
            {
                mLanguageCode = value;
                // A non-null code pushes the stored Text into the TextBlock again. A null code
                // only clears the stored value.
                if (LanguageCode != null) FLabelBox.Text = Text;
            }
        }
        /// <summary>
        /// BoxThickness property
        /// </summary>
        public Thickness BoxThickness
        {
            // This forwards straight to the named Border, so it cannot be bound and holds no value
            // of its own.
            get => FMainBorder.BorderThickness;
            set => FMainBorder.BorderThickness = value;
        }
        /// <summary>
        /// text property changed function
        /// </summary>
        /// <param name="sender">target sender</param>
        /// <param name="e">property changed event args</param>
        private static void onTextChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // Null is ignored, so clearing the bound value leaves the old text displayed. Setting
            // Text directly updates the TextBlock but not the dependency property value.
            if (e.NewValue == null) return;
            LabelBox FUserControl = sender as LabelBox;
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
            LabelBox FUserControl = sender as LabelBox;
            string newValue = e.NewValue as string;
            FUserControl.LanguageCode = newValue;
        }
    }
}
