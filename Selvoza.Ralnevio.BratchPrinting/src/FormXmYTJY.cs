using System;
using System.Data;

namespace Selvoza.Ralnevio.BratchPrinting
{
	/// <summary>
	/// 幼托缴费发票（开票种类 7）导入数据的代办费明细
	/// </summary>
	public class FormXmYTJY : FormXmBase
	{
		/// <summary>
		/// Unlike the other kinds, rows are linked by XH, so the key is set through XH rather than
		/// Liush.
		/// </summary>
		public FormXmYTJY() : base("XH", "XMMC", "代办费项目", "JE", "金额")
		{
		}

		public string XH
		{
			set { this.KeyValue = value; }
		}

		public DataTable UserContolDataTable
		{
			set { this.XmTable = value; }
		}
	}
}
