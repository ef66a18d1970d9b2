/*
 * Holds a diagram control together with a point. Both are exposed through read-write properties,
 * and the finalizer drops the control reference.
 */
using System.Drawing;

namespace IxriRia.Diagram.Core
{
    public class DataLoaderParamInfo
    {
        private Point point;
        private DiagramControl diagramControl = null;

        public DataLoaderParamInfo(DiagramControl diagramControl, Point point)
        {
            this.point          = point;
            this.diagramControl = diagramControl;
        }

        ~DataLoaderParamInfo() 
        {
            diagramControl = null;
        }

        /// <summary>
        /// Returns and replaces the stored point exactly as given, with no validation on either
        /// side.
        /// </summary>
        public Point PT
        {
            get { return point; }
            set { point = value; }
        }

        public DiagramControl DiagramControl
        {
            get { return diagramControl; }
            set { diagramControl = value; }
        }
    }
}
