/*
 * Hosts wizard pages in pageControl and drives Prev/Next navigation over the _pages list.
 * ShowMainPage and ShowNewPage each reset the list to one page and set the command mode before
 * assigning PageIndex, whose setter shows or hides the button grid and relabels the buttons. When
 * Next carries the finish label, clicking it builds a cmdTemplateNew command with the current
 * TemplateView's selection and raises it through the broker. Otherwise the click advances the
 * index and shows the next page.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;

using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.ZENRELIO.Core.Util;
using MahApps.Metro.Controls;
using IXRIRIA.MATRIX.MultiLanguagePack;

namespace IXRIRIA.MATRIX6.DesignerModule.Views
{
    /// <summary>
    /// WizardMain.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class WizardMain : UserControl, IDisposable
    {
        /// <summary>
        /// Only cmdNew makes the PageIndex setter show the navigation buttons. Every other value
        /// hides them.
        /// </summary>
        private enCommand _command;
        private MatrixProperty _property;
        private BrowserBroker _broker;
        private MatrixModel _model;

        #region Property 
        public MatrixProperty Property
        {
            get { return _property; }
        }

        public BrowserBroker Broker
        {
            get { return _broker; }
        }

        public int PageIndex
        {
            get { return _pageidx; }
            // The setter reads _command and _pages, so both must be set first. With the single
            // page from ShowNewPage, index 0 is both the first and the last page: Prev is hidden
            // and Next shows the finish label.
            set
            {
                _pageidx = value;

                if (_command == enCommand.cmdNew)
                {
                    grdButton.Visibility = Visibility.Visible;
                    if (_pageidx == 0)
                        btnPrev.Visibility = Visibility.Hidden;
                    else
                        btnPrev.Visibility = Visibility.Visible;

                    if (_pageidx == _pages.Count - 1)
                        btnNext.Content = LanguageManager.lblFinish;
                    else
                        btnNext.Content = LanguageManager.lblNext;
                }
                else
                    grdButton.Visibility = Visibility.Hidden;
            }
        }


        private int _pageidx = 0;
        /// <summary>
        /// Unloaded disposes the pages in this list.
        /// </summary>
        private List<UserControl> _pages = new List<UserControl>();
        #endregion

        public WizardMain()
        {
            InitializeComponent();
        }

        public WizardMain(MatrixModel model, BrowserBroker broker)
            : this()
        {
            _model = model;
            // _model must not be null, because its Property is read here.
            _property = _model.Property;

            _broker = broker;

            this.BeginStoryboard(this.Resources["LoadStoryboard"] as Storyboard);
        }

        #region private 
        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            // After ShowNewPage, Next already shows the finish label on index 0, so the first
            // click raises the command instead of advancing.
            if (btnNext.Content == LanguageManager.lblFinish)
            {
                CommandArgs arg = new CommandArgs(enCommand.cmdTemplateNew, "","");
                // The as cast yields null for a page that is not a TemplateView, and arg.Template
                // is then left unset.
                TemplateView view = _pages[PageIndex] as TemplateView;
                if (view != null)
                    arg.Template = view.Template;

                _broker.RaiseOnCommand(arg);
            }
            else
            {
                // The increment goes through the setter so the buttons update before the page is
                // shown. The field is then read directly.
                PageIndex++;
                pageControl.ShowPage(_pages[_pageidx]);
            }
        }

        private void btnPrev_Click(object sender, RoutedEventArgs e)
        {
            // btnPrev is hidden on index 0, so the button cannot move the index below 0.
            PageIndex--;
            pageControl.ShowPage(_pages[_pageidx]);
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            foreach (UserControl uc in _pages)
            {
                IWizardPage view = uc as IWizardPage;
                view.Dispose();
            }
        }
        #endregion

        public void ShowMainPage()
        {
            _command = enCommand.cmdNone;
            // Clearing first leaves only the new page in the list.
            _pages.Clear();
            _pages.Add(new MainPage(_model, _broker));

            PageIndex = 0;
            pageControl.ShowPage(_pages[PageIndex]);
        }

        public void ShowNewPage()
        {
            _command = enCommand.cmdNew;
            _pages.Clear();
            _pages.Add(new TemplateView(_property, _broker));

            PageIndex = 0;
            pageControl.ShowPage(_pages[PageIndex]);
        }

        public void Dispose()
        {
            // This only empties the list. Disposing the pages happens in UserControl_Unloaded.
            _pages.Clear();
        }
    }
}
