using System;

namespace MatrixScriptEditor
{
	/// <summary>
	/// Takes care of the custom EventArgs, which are included when selecting an item in the Classview.
	/// </summary>
	public class ClassViewEventArgs : EventArgs
	{
		private string _className;
		private string _itemName;

		/// <summary>
		/// Backed by _className; null or empty values are stored without checks.
		/// </summary>
		public string ObjectName
		{
			set { _className = value; }
			get { return _className; }
		}
		/// <summary>
		/// Backed by _itemName.
		/// </summary>
		public string MemberName
		{
			set { _itemName = value; }
			get { return _itemName; }
		}
	}
}
