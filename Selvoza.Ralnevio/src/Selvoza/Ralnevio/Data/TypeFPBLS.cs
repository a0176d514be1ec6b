using System;

namespace Selvoza.Ralnevio.Data
{
	/// <summary>
	/// 发票簿流程记录（FPB_LS）
	/// </summary>
	public class TypeFPBLS
	{
		public int KPJID;
		public string FPDM;
		public string FPHS;
		public string FPHZ;
		/// <summary>
		/// 当前可用号
		/// </summary>
		public string DQKYH;
		/// <summary>
		/// 目的开票机
		/// </summary>
		public int MDKPJID;
		/// <summary>
		/// 操作类型，见 EOPFlow
		/// </summary>
		public int CZLX;
		public string CZRXM;
	}
}
