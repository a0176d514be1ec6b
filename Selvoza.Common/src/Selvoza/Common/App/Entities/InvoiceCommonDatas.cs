using System;

namespace Selvoza.Common.App.Entities
{
	/// <summary>
	/// 开票窗口传给发票控件的公共数据
	/// </summary>
	public class InvoiceCommonDatas
	{
		/// <summary>
		/// 开票种类代码（KPZLID）
		/// </summary>
		public string Kaipzldm = string.Empty;
		/// <summary>
		/// 发票代码
		/// </summary>
		public string Fapdm = string.Empty;
		/// <summary>
		/// 发票号码
		/// </summary>
		public string Faphm = string.Empty;
		/// <summary>
		/// 开票类型：0 正常开票，1 作废，2 退票
		/// </summary>
		public int Faplx;
		/// <summary>
		/// 发票限额，默认为单张开票限额
		/// </summary>
		public decimal Fapxe = Selvoza.Data.ApplicationManager.DZKPXE;
		/// <summary>
		/// 开票日期 yyyy-MM-dd
		/// </summary>
		public string Kaiprq = string.Empty;
		/// <summary>
		/// 开票人姓名
		/// </summary>
		public string Kaiprxm = string.Empty;
		/// <summary>
		/// 纳税人名称
		/// </summary>
		public string Nsrmc = string.Empty;
		/// <summary>
		/// 纳税人识别号
		/// </summary>
		public string Nsrsbm = string.Empty;
		/// <summary>
		/// 预填的付款单位名称
		/// </summary>
		public string FKRMC = string.Empty;
		/// <summary>
		/// 预填的付款单位识别号
		/// </summary>
		public string FKRSH = string.Empty;
		/// <summary>
		/// 作废人姓名
		/// </summary>
		public string Zuofrxm = string.Empty;
		/// <summary>
		/// 原发票代码（退票）
		/// </summary>
		public string YFapdm = string.Empty;
		/// <summary>
		/// 原发票号码（退票）
		/// </summary>
		public string YFaphm = string.Empty;
		/// <summary>
		/// 原开票日期
		/// </summary>
		public string YKaiprq = string.Empty;
		/// <summary>
		/// 原开票类型
		/// </summary>
		public string YFaplx = string.Empty;
		/// <summary>
		/// 已保存的票面信息 XML
		/// </summary>
		public string InvoicePmxx = string.Empty;
		/// <summary>
		/// 票面信息版本：0 旧标签名，1 当前标签名
		/// </summary>
		public short PMXXBB = 1;
	}
}
