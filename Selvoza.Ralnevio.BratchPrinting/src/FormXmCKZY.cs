using System;
using System.Data;

namespace Selvoza.Ralnevio.BratchPrinting
{
	/// <summary>
	/// 开票种类 6 导入数据的项目明细
	/// </summary>
	public class FormXmCKZY : FormXmBase
	{
		/// <summary>
		/// Arguments after the key alternate column name and title. Details are linked to the
		/// invoice by LSH.
		/// </summary>
		public FormXmCKZY() : base("LSH", "XMMC", "品名及规格", "SL", "数量", "DJ", "单价", "JE", "金额")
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
