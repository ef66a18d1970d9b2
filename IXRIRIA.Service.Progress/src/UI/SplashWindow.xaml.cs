using System.Windows;

using MahApps.Metro.Controls;

using IXRIRIA.Service.Core.Helper;

namespace IXRIRIA.Service.Progress.UI
{
	/// <summary>
	/// SplashWindow.xaml の相互作用ロジック
	/// </summary>
	public partial class SplashWindow : MetroWindow
	{
        public SplashWindow()
		{
			InitializeComponent();
		}


		/// <summary>
		/// 画面表示
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void MetroWindow_Loaded(object sender, RoutedEventArgs e)
		{
			//ぼかし
			WinapN.EnableBlur(this);
		}
	}
}
