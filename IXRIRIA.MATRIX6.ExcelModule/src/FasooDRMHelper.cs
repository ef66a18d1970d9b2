// Stand-in: the DRM agent's client library that this helper drives is not in the repository. Start/Stop only mark the
// span in which the add-in works on the workbook with the application's screen and events off (AppSetting).
namespace IXRIRIA.MATRIX6.ExcelModule
{
    public static class FasooDRMHelper
    {
        /// <summary>True between Start and Stop.</summary>
        public static bool IsStarted { get; private set; }

        public static void Start()
        {
            IsStarted = true;
        }

        public static void Stop()
        {
            IsStarted = false;
        }
    }
}
