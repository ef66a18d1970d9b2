/*
 * Gives a DescriptionAttribute whose Description is the localized resource text for the given key,
 * not the key itself.
 */
using System.Text;
using IxriRia.Meta.Base;

namespace IxriRia.Meta.UserControl
{
	/// <summary>
	/// 다국어 코맨트 제공을 위한 클래스
	/// </summary>
	public class MatrixDescriptionAttribute : System.ComponentModel.DescriptionAttribute 
	{		/// <summary>
		/// MatrixDescriptionAttribute 생성자
		/// </summary>
		public MatrixDescriptionAttribute(string description): base(description)
		{
			IxriRia.Meta.Base.BaseGlobal global = IxriRia.Meta.Base.BaseGlobal.getInstance();			
			// The lookup runs once, when the attribute is built, and the Description getter
			// returns that stored text.
			DescriptionValue = global.ReourceHelper.GetString(description);
		}
		public override string Description 
		{
			get
			{
				return DescriptionValue;
			}
		}
	}
}
