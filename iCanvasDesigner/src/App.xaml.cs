/*
 * Chooses the first window the designer opens from its command-line arguments, before WPF startup
 * runs. A first argument is decrypted and split into a server address and a user code, which go
 * into DialogSetting, and then Loading.xaml is shown. With no arguments at all, WinLogin.xaml is
 * shown instead. A second argument is kept as the report code to open at start.
 */
using System;
using System.Windows;
using iCANVAS.Common;
using iCANVAS.Dialog;

namespace iCanvasDesigner
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
         protected override void OnStartup(StartupEventArgs e)
        {
            try
            {
                RegistryKeyManager.WriteIESetting();    // IE9 버전이상 적용.

                if (e.Args.Length > 0 && !string.IsNullOrEmpty(e.Args[0]))   //원격 배포 i-CANVAS Designer.
                {
                    string lParam = iCANVAS.Common.Utility.getDecrypt(e.Args[0]);  
                    int lIndex = lParam.IndexOf("@");
                    if (lIndex > 0)
                    {
                        string lServerUrl = lParam.Substring(0, lIndex);
                        if (!lServerUrl.EndsWith("/"))
                        {
                            lServerUrl = lServerUrl + "/";
                            DialogSetting.ServiceURL = lParam.Substring(0, lIndex) + @"/servlet/Webquery.maf";
                        }
                        else
                        {
                            DialogSetting.ServiceURL = lParam.Substring(0, lIndex) + @"servlet/Webquery.maf";
                        }
                        lServerUrl = lParam.Substring(lIndex + 1);
                        DialogSetting.UserCode = lServerUrl;

                        base.StartupUri = new Uri("/Loading.xaml", UriKind.RelativeOrAbsolute);
                    }
                }

                // initial PRG_CD param 설정 : 412 이슈 
                if (e.Args.Length > 1 && !string.IsNullOrEmpty(e.Args[1]))
                {
                    iCanvasDesigner.Models.DesignerOption.StartUpReportCode = e.Args[1];
                }

                if (e.Args.Length == 0) //일반 i-CANVAS Designer
                {
                StartupUri = new Uri("/WinLogin.xaml", UriKind.RelativeOrAbsolute);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged, and startup still continues through base.OnStartup.
                LogManager.WriteLog("Application.OnStartup", ex);
            }

            base.OnStartup(e);
        }

         protected override void OnExit(ExitEventArgs e)
         {
             base.OnExit(e);
         }
    }
}
