/*
 * Small progress window that, unless it is created only to be shown, logs in through
 * WebServiceClient with a null credential argument and then hands off to the next window. The call
 * new Loading() picks the parameterless constructor, so it always logs in. Loading(true) only
 * shows the window, as WinLogin does while its own login is running. The callback opens MainWindow
 * on success, or reports the error and returns to WinLogin, and it closes this window either way.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using iCANVAS.Common;
using iCANVAS.Module.WebService;
using iCANVAS.Localization;


namespace iCanvasDesigner
{
    /// <summary>
    /// Loading.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class Loading : Window
    {
        WebServiceClient mClient = null;

        public Loading()
        {
            InitializeComponent();

            this.Height = 240;
            this.Width = 419;
            
            mClient = new WebServiceClient();
            mClient.Login(
                 new WebServiceClientArgs(
                    this.ExecuteInitData_CallBack),
                 (string)null
                );           
        }

        public Loading(Boolean IsJustShow = false)
        {
            InitializeComponent();

            this.Height = 240;
            this.Width = 419;

            if (!IsJustShow)
            {
                mClient = new WebServiceClient();
                mClient.Login(
                     new WebServiceClientArgs(
                        this.ExecuteInitData_CallBack),
                     (string)null
                    );
            }
        }

        private void Loading_Loaded(object sender, RoutedEventArgs e)
        { 
            var lApp = Application.Current;
            var lWindow = lApp.MainWindow;
        }

        
        private void ExecuteInitData_CallBack(WebServiceClientArgs arg)
        {
            if (!arg.Success)
            {
                if (string.IsNullOrEmpty(arg.ErrorCode))
                {
                    arg.ErrorCode = "WD_010101"; // 로그인 정보가 잘못되었습니다.
                }
                
                // Error dialogs are owned by this window only when no owner is set yet. The owner
                // is cleared again before WinLogin opens, so it does not point at a window that is
                // about to close.
                if(MessageBoxEx.DialogOwnerWindow == null)
                    MessageBoxEx.DialogOwnerWindow = this;
                
                MessageBoxEx.Error(arg.ErrorCode, arg.Message);

                WinLogin win = new WinLogin();

                if (MessageBoxEx.DialogOwnerWindow == this)
                    MessageBoxEx.DialogOwnerWindow = null;

                win.Show();
                this.Close();
            }
            else
            {
                MainWindow win = new MainWindow();
                win.Show();
                this.Close();
            }
        }
    }
}
