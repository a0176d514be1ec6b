using System;
using System.Data;

namespace Selvoza.Ralnevio.BratchPrinting
{
	/// <summary>
	/// 开票种类 9 导入数据的项目明细（含外币金额）
	/// </summary>
	public class FormXmQNMY : FormXmBase
	{
		/// <summary>
		/// Pairs of column name and title, with WBJE shown before JE. Rows are linked by LSH.
		/// </summary>
		public FormXmQNMY() : base("LSH", "XMMC", "品名及规格", "SL", "数量", "DJ", "单价", "WBJE", "外币金额", "JE", "金额")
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
