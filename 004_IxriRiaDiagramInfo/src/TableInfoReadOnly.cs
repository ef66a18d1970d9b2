/*
 * Exposes selected properties of a wrapped TableInfo, passing every get and set through to that
 * shared instance so edits reach the original. JoinWeight is recomputed on each read.
 */
using System.ComponentModel;
using Netron.Diagramming.Core;

namespace IxriRia.Diagram.Info
{
public class TableInfoReadOnly
{
	private TableInfo mTableInfo;
	public TableInfoReadOnly(TableInfo table)
	{
		mTableInfo=table;
	}
	~TableInfoReadOnly()
	{
	}

	#region Property
		/// <summary>
		/// Tells property editors such as a PropertyGrid to show Owner as read-only; code can still
		/// call the setter.
		/// </summary>
		[ReadOnly(true)]
		public string Owner
		{
			set{ mTableInfo.Owner=value; }
			get{ return mTableInfo.Owner; }
		}

		public string AliasCustom {
			get{ return mTableInfo.AliasCustom; }
			set{ mTableInfo.AliasCustom=value; }
		}

		public bool IsCopy
		{
			get{ return mTableInfo.IsCopy; }
		}

		public enTableType TableType
		{
			get{ return mTableInfo.TableType; }
		}
		public int DrivingWeight {
			get {
				// With no wrapped table, reads return 0 and writes are ignored.
				if (mTableInfo == null) return 0;
				return mTableInfo.DrivingWeight;
			}
			set {
				if (mTableInfo != null) mTableInfo.DrivingWeight = value;
			}
		}
		public int JoinWeight {
			get {
				int n = 0;
				// Counts links whose From end belongs to this exact table object; three links with
				// two starting here gives 2.
				if (mTableInfo.Links != null)
					foreach (LinkInfo linkinfo in mTableInfo.Links)
						if ((object)linkinfo.From.Parent == (object)mTableInfo)
							n++;
				return n;
			}
		}
	#endregion

}
}
