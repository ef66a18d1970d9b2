/*
 * Editor panel for a cell-information action, plus a converter that binds radio buttons to an
 * enum. Three buttons pick the row, column and value addresses through MainUI. The converter
 * checks the radio button whose parameter names the current enum member and writes that member
 * back when the button is checked.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using IXRIRIA.MATRIX6.DesignerModule.ActionPlan;
using IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan;
using IXRIRIA.ZENRELIO.Core.Util;

namespace IXRIRIA.MATRIX6.DesignerModule.CommonUI.ActionPlan
{
    /// <summary>
    /// UIGetCellInfo.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UIGetCellInfo : UserControl
    {
        #region Action 추가에 사용되는 타겟을 선택하는 동작들을 구현합니다.

        public UIActionPlanMain MainUI = null;
        public UIGetCellInfo()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Each button updates its matching property from MainUI.GetCellAdress, with the current
        /// address as the starting value. A DataContext other than CellInfoAction does nothing, and
        /// failures are logged.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
            CellInfoAction action = this.DataContext as CellInfoAction;
            if (action == null) return;

            Button btn = sender as Button;

            switch (btn.Name)
            {
                case "btnRow":
                    action.Row = MainUI.GetCellAdress(action, action.Row, GetCellArgs.enGetAddressType.typeRange);
                    break;
                case "btnColumn":
                    action.Column = MainUI.GetCellAdress(action, action.Column, GetCellArgs.enGetAddressType.typeRange);
                    break;
                case "btnValue":
                    action.Value = MainUI.GetCellAdress(action, action.Value, GetCellArgs.enGetAddressType.typeRange);
                    break;
            }
        }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(MTXCoreConstants.LOG_KEY_DesignerModule, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        #endregion
    }

    public class RadioBoolToEffectConverter : IValueConverter
    {
        #region IValueConverter Members
        /// <summary>
        /// Returns true when the enum member named by parameter equals value. Example: value Mode.B
        /// with parameter "B" gives true, and with "A" gives false. A null parameter, or a value
        /// that is not a defined member of its enum, gives UnsetValue.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter,
                           System.Globalization.CultureInfo culture)
        {
            // 파라미터가 문자열이어야 한다.
            string enumString = parameter as string;
            if (enumString == null)
                return DependencyProperty.UnsetValue;
            // 지정된 값이 Enum에 포함되는지 확인.
            if (!Enum.IsDefined(value.GetType(), value))
                return DependencyProperty.UnsetValue;

            object enumValue = Enum.Parse(value.GetType(), enumString);

            return enumValue.Equals(value);
        }
        public object ConvertBack(object value, Type targetType, object parameter,
                           System.Globalization.CultureInfo culture)
        {
            string enumString = parameter as string;
            if (enumString == null)
                return DependencyProperty.UnsetValue;
            // Only a checked radio button writes this member; an unchecked one leaves the source as is.
            if (!true.Equals(value))
                return Binding.DoNothing;
            // Parsing uses the binding target's enum type; a parameter that names no member makes
            // Enum.Parse throw ArgumentException.
            return Enum.Parse(targetType, enumString);
        }
        #endregion
    }
}
