using System;

namespace IXRIRIA.MATRIX6.ExcelModule.Hook
{
    /// <summary>
    /// A mouse message of the low-level mouse hook as the VBA callbacks receive it (delta: +1 a
    /// notch up, -1 down).
    /// </summary>
    public class MouseDataArgs : EventArgs
    {
        public int x { get; set; }
        public int y { get; set; }
        public long mouseData { get; set; }
        public long flags { get; set; }
        public long time { get; set; }
        public int delta { get; set; }
    }
}
