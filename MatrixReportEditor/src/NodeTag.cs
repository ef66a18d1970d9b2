/*
 * Bundles a node's enNodeType and KeyValueItem payload, with a settable caption, into one object.
 */
using IXRIRIA.MATRIX6.Core;

namespace MatrixReportEditor
{
	public class NodeTag
	{
		private enNodeType nodeType;

		private KeyValueItem data;

		private string caption;

		public enNodeType NodeType
		{
			get => nodeType;
			set => nodeType = value;
		}

		public KeyValueItem Data
		{
			get => data;
			set => data = value;
		}

		public string Caption
		{
			get => caption;
			set => caption = value;
		}

		/// <summary>
		/// Caption is not set here and stays null until assigned.
		/// </summary>
		public NodeTag(enNodeType t, KeyValueItem data)
		{
			NodeType = t;
			Data = data;
		}
	}
}
