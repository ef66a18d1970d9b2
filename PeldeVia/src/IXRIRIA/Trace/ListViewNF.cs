using System.Windows.Forms;

namespace IXRIRIA.Trace
{
    /// <summary>
    /// A double-buffered ListView, so the trace list does not flicker while rows stream in.
    /// </summary>
    public class ListViewNF : ListView
    {
        public ListViewNF()
        {
            this.DoubleBuffered = true;
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
        }
    }
}
