using System;
using System.Data;

namespace Selvoza.Ralnevio.BratchPrinting
{
	/// <summary>
	/// 普通发票（开票种类 1、2、3、4、8）导入数据的项目明细
	/// </summary>
	public class FormXmTYPM : FormXmBase
	{
		/// <summary>
		/// Pairs of column name and title, including the unit column. Rows are linked by LSH.
		/// </summary>
		public FormXmTYPM() : base("LSH", "XMMC", "项目名称", "JLDW", "计量单位", "SL", "数量", "DJ", "单价", "JE", "金额")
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
