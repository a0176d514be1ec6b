namespace Selvoza.Common.CKZY
{
	/// <summary>
	/// 出口专用发票的品名规格明细
	/// </summary>
	public class FormXmCKZY : Selvoza.Common.FormXmBase
	{
		/// <summary>
		/// XMMC is the KPJL_MX column that SaveFPToDb fills from each detail row's HPMC.
		/// </summary>
		public FormXmCKZY() : base("XMMC", "品名规格", "SL", "数量", "DJ", "单价", "JE", "金额")
		{
		}
	}
}
