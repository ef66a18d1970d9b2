/*
 * Builds four template choices, binds them to the list box, starts the load animation and selects
 * the first entry by default. The Template property reads back the current selection for the
 * wizard, logging any cast failure and returning null. The two-argument constructor runs the
 * parameterless one first, then keeps the property and broker.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;

using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.ZENRELIO.Core.Util;

namespace IXRIRIA.MATRIX6.DesignerModule.Views
{
    /// <summary>
    /// TemplateView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class TemplateView : UserControl, IWizardPage, IDisposable
    {
        private BrowserBroker _broker;
        private MatrixProperty _property;

        public TemplateView()
        {
            InitializeComponent();

            // The order of this list sets the indexes, and index 0, the tmpReport entry, becomes
            // the default selection below.
            List<TemplateModel> items = new List<TemplateModel>();

            items.Add(new TemplateModel("정형 보고서", enTemplate.tmpReport));
            items.Add(new TemplateModel("비정형 보고서", enTemplate.tmpOLAP));
            items.Add(new TemplateModel("입력 보고서", enTemplate.tmpCRUD));
            items.Add(new TemplateModel("빈 보고서", enTemplate.tmpEmpty));
            lstTemplate.ItemsSource = items;
            this.BeginStoryboard(this.Resources["LoadStoryboard"] as Storyboard);

            // This is set after ItemsSource is assigned, so index 0 refers to the first template
            // entry.
            lstTemplate.SelectedIndex = 0;//기본선택값
        }

        public TemplateView(MatrixProperty property, BrowserBroker broker)
            : this()
        {
            _broker = broker;
            _property = property;
        }

        public TemplateModel Template
        {
            get
            {
                TemplateModel template = null;
                try
                {
                    // SelectedItem is null when nothing is selected, which gives null without an
                    // exception. An item of another type throws, and the exception is logged
                    // below; null is still returned.
                    template = (TemplateModel)lstTemplate.SelectedItem;
                }
                catch (Exception ee)
                {
                    MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.debug, ee.ToString());
                }
                return template;
            }
        }

        public void Dispose()
        {

        }

        private void lstTemplate_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }
    }
}
