using IxriRia.Meta.Base;
using IxriRia.Meta.Const;

namespace IxriRia.Meta.Biz
{
	/// <summary>
	/// IBizHelper에 대한 요약 설명입니다.
	/// </summary>
	public interface IBizHelper
	{
		ReturnPacket GetConnectionInfo(BaseGlobal global);
	}
	/// <summary>
	/// Result state codes: 0 nothing received, 1 success, 2 error.
	/// </summary>
	public enum BizReturnType
	{
		/// <summary>
		/// 아무것도 얻지 못한 상태
		/// </summary>
		ReciveNone = 0,
		/// <summary>
		/// 실행이 원할함
		/// </summary>
		ReciveOK = 1,
		/// <summary>
		/// 실행에서 오류발생 
		/// </summary>
		ReviceNG = 2,
		// The spellings 018 (IxriRia.Meta.UserControl) uses.
		Wait = ReciveNone, BizNoReturn = ReciveNone, 其它 = ReciveNone,
		Sucess = ReciveOK, Success = ReciveOK, BizReturnWithData = ReciveOK,
		Error = ReviceNG, WithError = ReviceNG, BizReturnError = ReviceNG, 执行失败 = ReviceNG,
	}
}
