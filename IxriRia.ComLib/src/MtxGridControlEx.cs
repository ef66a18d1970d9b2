using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;

namespace IxriRia.ComLib
{
    /// <summary>
	/// Summary description for MTXGridControlEx.
	/// </summary>
	public class MTXGridControlEx : DevExpress.XtraGrid.GridControl	
	{   
		/// <summary>
		/// Adds no behaviour of its own; it acts exactly like the base GridControl.
		/// </summary>
		public MTXGridControlEx()
		{
		}
	}
}
