using System;
using System.Data;

namespace Selvoza.Ralnevio.BratchPrinting
{
	/// <summary>
	/// 开票种类 9 导入数据的项目明细（含外币金额）
	/// </summary>
	public class FormXmQNMY : FormXmBase
	{
		public FormXmQNMY() : base("LSH")
		{
			AddColumn("XMMC", "品名及规格", null);
			AddColumn("SL", "数量", null);
			AddColumn("DJ", "单价", null);
			AddColumn("WBJE", "外币金额", "n2");
			AddColumn("JE", "金额", "n2");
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
