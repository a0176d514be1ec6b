namespace Selvoza.Common.QNMY
{
	/// <summary>
	/// 企业非增专票（外币）的项目明细
	/// </summary>
	public class ForeignItemDetailForm : Selvoza.Common.FormXmBase
	{
		/// <summary>
		/// WBJE and JE both end in "JE", so both get the two-decimal right-aligned format. SL and
		/// DJ show as stored.
		/// </summary>
		public ForeignItemDetailForm() : base("XMMC", "项目名称", "SL", "数量", "DJ", "单价", "WBJE", "外币金额", "JE", "金额")
		{
		}
	}
}
