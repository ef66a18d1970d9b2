/*
 * Forwards clicks on its Back and Sort buttons as commands through the evtCommand delegate, always
 * with a null second argument. Exceptions thrown by the receiver are logged under the module name
 * and not passed on, so a failed command leaves the bar usable.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using IXRIRIA.ZENRELIO.Core.Util;
using MCV.Common;
using MCV.Controls;
using MCV.MATRIX;
using System.Windows.Markup;
using IXRIRIA.MATRIX.MultiLanguagePack;
using MCV.Model;

namespace MCV
{
	/// <summary>
	/// Interaction logic for DrilToDetailBar.xaml
	/// </summary>
	public partial class DrilToDetailBar : UserControl
	{
        /// <summary>
        /// Assigned by the owning view; while it is null, both buttons do nothing.
        /// </summary>
        public Viewer.evtCommand           evtCommand           = null;

        public DrilToDetailBar()
		{
            this.InitializeComponent();
        }

        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (null != evtCommand)
                {
                    evtCommand(MATRIX.enCommandType.Back, null);
                }
            }
            catch (Exception ee)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Error, ee.ToString());
            }
        }

        private void btnSort_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (null != evtCommand)
                {
                    evtCommand(MATRIX.enCommandType.Sort, null);
                }
            }
            catch (Exception ee)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Error, ee.ToString());
            }
        }
    }
}
