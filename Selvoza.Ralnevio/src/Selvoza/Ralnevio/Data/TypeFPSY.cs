using System;

namespace Selvoza.Ralnevio.Data
{
	/// <summary>
	/// 月发票使用统计
	/// </summary>
	public class TypeFPSY
	{
		/// <summary>
		/// 正票份数、金额
		/// </summary>
		public int ZPFS;
		public decimal ZPJE;
		/// <summary>
		/// 废票份数
		/// </summary>
		public int FPFS;
		/// <summary>
		/// 退票份数、金额
		/// </summary>
		public int TPFS;
		public decimal TPJE;
	}
}
