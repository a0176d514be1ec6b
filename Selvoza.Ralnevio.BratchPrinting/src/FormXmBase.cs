using System;
using System.Data;
using System.Windows.Forms;

namespace Selvoza.Ralnevio.BratchPrinting
{
	/// <summary>
	/// 导入的一张发票的项目明细（只读）：按流水号（或序号）从项目明细表中选出
	/// </summary>
	public class FormXmBase : Selvoza.Common.FormXmBase
	{
		private string keyName;
		private string keyValue = string.Empty;
		private DataTable xmTable;

		/// <param name="keyName">发票与明细关联的列</param>
		/// <param name="columns">明细表的列与标题，成对给出</param>
		protected FormXmBase(string keyName, params string[] columns) : base(columns)
		{
			this.keyName = keyName;
		}

		/// <summary>
		/// 发票的流水号（或序号）
		/// </summary>
		protected string KeyValue
		{
			set { this.keyValue = value; }
		}

		/// <summary>
		/// 全部发票的项目明细表
		/// </summary>
		protected DataTable XmTable
		{
			set { this.xmTable = value; }
		}

		protected override object Rows()
		{
			if (this.xmTable == null)
				return null;
			// Single quotes are doubled so the key stays one RowFilter literal, for example A'1
			// becomes 'A''1'. Before KeyValue is set, the filter matches rows whose key is empty.
			return new DataView(this.xmTable, this.keyName + " = '" + this.keyValue.Replace("'", "''") + "'", string.Empty, DataViewRowState.CurrentRows);
		}
	}
}
