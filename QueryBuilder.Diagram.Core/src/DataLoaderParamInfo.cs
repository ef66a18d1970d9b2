/*
 * Carries a DiagramControl and a Point together; both can be replaced after construction through
 * the DiagramControl and PT properties.
 */
using System.Drawing;

namespace QueryBuilder.Diagram.Core
{
	public	class	DataLoaderParamInfo
	{
		#region ... constructors ...
		public DataLoaderParamInfo(DiagramControl diagramControl, Point point)
		{
			this.point		= point;
			this.diagramControl = diagramControl;
		}
		~DataLoaderParamInfo()
		{
			diagramControl		= null;
		}

		#endregion

		#region ... properties ...
		public	Point			PT
		{
			get
			{
				return point;
			}
			set
			{
				point			= value;
			}
		}

		public	DiagramControl	DiagramControl
		{
			get
			{
				return diagramControl;
			}
			set
			{
				diagramControl	= value;
			}
		}

		#endregion

		#region ... member variables ...
		private Point			point;
		private DiagramControl	
								diagramControl		= null;
		#endregion
	}
}
