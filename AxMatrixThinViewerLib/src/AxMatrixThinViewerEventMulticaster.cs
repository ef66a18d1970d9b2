/*
 * Receives MatrixThinViewer COM events through the _DMatrixThinViewerEvents interface for the
 * AxMatrixThinViewer wrapper, which it keeps as its parent.
 */
using Microsoft.Win32;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using MatrixThinViewerLib;

namespace AxMatrixThinViewerLib
{
	/// <summary>Handles events from MatrixThinViewer</summary>
	[ClassInterfaceAttribute(ClassInterfaceType.None)]
	public class AxMatrixThinViewerEventMulticaster : _DMatrixThinViewerEvents
	{
		/// <summary>
		/// Set only by the constructor, with no null check, so a null parent is stored as given.
		/// </summary>
		AxMatrixThinViewer parent;

		public AxMatrixThinViewerEventMulticaster(AxMatrixThinViewer parent)
		{
			this.parent = parent;

		}


	
	}
}
