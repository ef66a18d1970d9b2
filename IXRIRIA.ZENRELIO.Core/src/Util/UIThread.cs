using System;
using System.Windows;
using System.Windows.Threading;

namespace IXRIRIA.ZENRELIO.Core.Util
{
    public static class UIThread
    {
        /// <summary>
        /// Captures the dispatcher of whichever thread first touches this class, so the first use
        /// must happen on the UI thread.
        /// </summary>
        static UIThread()
        {
            Dispatcher = Dispatcher.CurrentDispatcher;
        }

        /// <summary>The Excel add-in (011) sets it again on the thread that runs its UI.</summary>
        public static Dispatcher Dispatcher;

        /// <summary>
        /// Utility method that allows cross thread operations to occur safely.
        /// 
        /// 전역함수로 호출 할수 있으며 Main UI 스레드에 메소드를 전송한다. 보낸 메소드의 우선 순위는 일반로 설정되고 메소드가 즉시 반환된다. 
        /// </summary>
        /// <param name="action">I want to run on the main UI thread.</param>
        public static void Invoke(Action action)
        {
            // On the captured thread the action runs at once. Elsewhere it is queued and Invoke
            // returns without waiting.
            if (Dispatcher.CheckAccess())
                action();
            else
                Dispatcher.BeginInvoke(action);
        }

        public static void DoEvents()
        {
            if (Application.Current != null)
            {
                // Blocks until the empty action runs. At Background priority, pending work of
                // higher priority, such as input and rendering, is processed first.
                Application.Current.Dispatcher.Invoke(
                    System.Windows.Threading.DispatcherPriority.Background,
                    new Action(delegate { }));
            }
            else
            {
                // iCHECK3 본체의 경우 Application 없이 ZENRELIO.Kernel 어셈블러를 사용할 수 있으므로 exception이 발생하지 않도록 처리함
            }
        }
    }
}
