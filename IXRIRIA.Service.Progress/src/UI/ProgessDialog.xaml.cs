/*
 * UserControl whose cancel button raises OnCancel with the click's arguments; with no subscriber
 * the click has no effect.
 */
using System;

using System.Windows;
using System.Windows.Controls;

using IXRIRIA.ZENRELIO.Core.Util;

namespace IXRIRIA.Service.Progress.UI
{
	/// <summary>
	/// ProgessDialog.xaml の相互作用ロジック
	/// </summary>
	public partial class ProgressDialog:UserControl
	{
		public event EventHandler<EventArgs> OnCancel = null;

		public ProgressDialog()
        {
            InitializeComponent();
        }



		private void btnCancel_Click(object sender, RoutedEventArgs e)
		{
			if (OnCancel != null) OnCancel(this, e);
		}
	}
}
