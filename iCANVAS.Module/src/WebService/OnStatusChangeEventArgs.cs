/*
 * Carries progress values for status change events and turns them into a percentage.
 */
using System;

namespace iCANVAS.Module.WebService
{
    public class OnStatusChangeEventArgs : EventArgs
    {
        /// <summary>
        /// 서브 게이지 값
        /// </summary>
        public int SubProgress { get; set; }
        /// <summary>
        /// 메인 게이지 값
        /// </summary>

        public int TotalProgress { get; set; }
        /// <summary>
        /// 메인 게이지의 총량
        /// </summary>
        public int TotalCount { get; set; }


        public string Status { get; set; }

        public string Message { get; set; }


        public int getPercent()
        {
            try
            {
                // With more than one item in total, the overall progress is scaled; e.g. 3 of 4
                // gives 300 / 4 = 75, then it is clamped to the range 0 to 100.
                if (TotalCount > 1)
                {
                    int p = (TotalProgress * 100 / TotalCount);
                    return Math.Max(Math.Min(p, 100), 0);
                }
                else
                {
                    // Otherwise the sub progress is taken to be a percentage already and is only
                    // clamped.
                    return Math.Max(Math.Min(SubProgress, 100), 0);
                }
            }
            catch
            {
                return 100;
            }
        }

    }
}
