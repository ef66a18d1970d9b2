/*
 * UserControl with no behaviour in code beyond loading its XAML through InitializeComponent.
 */
using System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Resources;
using System.Windows.Threading;

namespace IXRIRIA.Service.Progress.UI
{
	/// <summary>
	/// StyleRing.xaml の相互作用ロジック
	/// </summary>
	public partial class StyleRing : UserControl
    {
		public StyleRing()
        {
            InitializeComponent();
        }
	}
}
