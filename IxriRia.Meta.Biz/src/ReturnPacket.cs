using System;
using System.Data;

namespace IxriRia.Meta.Biz
{
	/// <summary>
	/// Tells the caller which kind of result a ReturnPacket carries.
	/// </summary>
	public enum ReturnValueType
	{
		None = 0,
		/// <summary>
		/// 오브젝트로 리턴됨(주로 함수의 리턴)
		/// </summary>
		Object = 1,
		DataTable = 2,
		RecordSet = 3,
		enDataSet = DataTable,
	}
	/// <summary>
	/// 작업 수형
	/// </summary>
	public enum WorkType
	{
		/// <summary>
		/// 아무것도 얻지 못한 상태
		/// </summary>
		None = 0,
		/// <summary>
		/// 입력
		/// </summary>
		Insert = 1,
		/// <summary>
		/// 수정
		/// </summary>
		Update = 2,
		/// <summary>
		/// 삭제
		/// </summary>
		Delete = 3,
		/// <summary>
		/// 실행
		/// </summary>
		Script = 4,
		// The spellings 018 (IxriRia.Meta.UserControl) uses: SQL given as the table name is a script.
		NONE = None, Unknown = None,
		INSERT = Insert, Create = Insert, New = Insert, WRITE = Insert, 关系新建_META = Insert,
		UPDATE = Update, DELETE = Delete,
		Query = Script, PROCEDURE = Script, 关系删除_META = Script,
	}
	public enum enAppType
	{
		MetaDesigner = 0,
		SchemaManager
	}
	/// <summary>
	/// Numbering starts at 1, so 0 is not a valid column type.
	/// </summary>
	public enum ColumnType
	{
		String = 1,
		Numeric = 2,
		DateTime = 3,
		// The spellings 018 (IxriRia.Meta.UserControl) uses: Numeric and DateTime values are written unquoted.
		STRING = String, VarChar = String, 字符型 = String,
		Number = Numeric, Int = Numeric, NoChar = Numeric, AsValueColumn = Numeric,
		Date = DateTime, DATETIME = DateTime, SysDate = DateTime, AsFunction = DateTime
	}
}
