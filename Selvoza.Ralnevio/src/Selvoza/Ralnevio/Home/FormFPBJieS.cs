using System;
using System.Collections;
using System.Data;

namespace Selvoza.Ralnevio.Home
{
	/// <summary>
	/// 发票簿解锁：未使用过的加锁发票簿删除其发票台账（FP_TZ），恢复为入库（未加锁）
	/// </summary>
	public class FormFPBJieS : FormFPBCZ
	{
		public FormFPBJieS()
		{
			this.Text = "发票簿解锁";
			this.labelTS.Text = "请选择要解锁的发票簿：";
		}

		/// <summary>
		/// No filter is overridden, so only locked books (ZTID = 2) are offered.
		/// </summary>
		protected override string Operate(DataRow rowFPB)
		{
			// JCFS equal to FS means no invoice of the book has been issued.
			if (!rowFPB["JCFS"].Equals(rowFPB["FS"]))
				return "该发票簿已使用过，不能解锁。";
			object count = UserControlDataSet.Instance.ExecuteScalar("select count(*) from FP_TZ where FPBID=@p0 and ZTID<>0", rowFPB["FPBID"]);
			if (Convert.ToInt32(count) > 0)
				return "该发票簿中有已作废、遗失或缴销的发票，不能解锁。";

			ArrayList items = new ArrayList();
			// The status reset and the deletion of the invoice ledger are sent together in one
			// ExecuteSql list.
			items.Add(new object[] { "FPB_TZ", "update FPB_TZ set ZTID=1 where FPBID=@p0", rowFPB["FPBID"] });
			items.Add(new object[] { "FP_TZ", "delete from FP_TZ where FPBID=@p0", rowFPB["FPBID"] });
			UserControlDataSet.Instance.ExecuteSql(items);
			return string.Empty;
		}
	}
}
