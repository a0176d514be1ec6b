namespace Selvoza.Common.YTJY
{
	/// <summary>
	/// 幼托缴费发票的收费项目明细
	/// </summary>
	public class FormXmExemption : Selvoza.Common.FormXmBase
	{
		public FormXmExemption() : base("XMMC", "收费项目", "JE", "金额")
		{
		}
	}
}
