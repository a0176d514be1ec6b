using System;
using System.Data;

namespace Selvoza.Ralnevio.BratchPrinting
{
	/// <summary>
	/// 交通运输发票（开票种类 5）导入数据的费用项目
	/// </summary>
	public class FormXmJTYSY : FormXmBase
	{
		/// <summary>
		/// Column names and titles come in pairs. Fee items are linked to the invoice by LSH.
		/// </summary>
		public FormXmJTYSY() : base("LSH", "XMMC", "费用项目", "JE", "费用金额")
		{
		}

		public string Liush
		{
			set { this.KeyValue = value; }
		}

		public DataTable UserControlDataTable
		{
			set { this.XmTable = value; }
		}
	}
}
