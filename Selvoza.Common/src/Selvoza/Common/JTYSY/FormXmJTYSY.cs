namespace Selvoza.Common.JTYSY
{
	/// <summary>
	/// 交通运输发票的运输项目明细
	/// </summary>
	public class FormXmJTYSY : Selvoza.Common.FormXmBase
	{
		/// <summary>
		/// Field/header pairs. JE ends in "JE", so it gets the two-decimal right-aligned format.
		/// </summary>
		public FormXmJTYSY() : base("XMMC", "运输项目", "JE", "金额")
		{
		}
	}
}
