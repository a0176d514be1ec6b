namespace Selvoza.Common.TYPMBig
{
	/// <summary>
	/// 普通发票（开票种类 1、2、3、4、8）的项目明细
	/// </summary>
	public class FormXmTYPM : Selvoza.Common.FormXmBase
	{
		/// <summary>
		/// Only JE gets the two-decimal money format. SL and DJ show as stored.
		/// </summary>
		public FormXmTYPM() : base("XMMC", "项目名称", "JLDW", "计量单位", "SL", "数量", "DJ", "单价", "JE", "金额")
		{
		}
	}
}
