using System;
using System.Collections;
using System.Data;
using Selvoza.Common;

namespace Selvoza.Ralnevio.Home
{
	/// <summary>
	/// 发票簿校验加锁：核对入库的发票簿的号码段，为每个号码建立发票台账（FP_TZ），发票簿状态改为加锁
	/// </summary>
	public class FormFPBJS : FormFPBCZ
	{
		public FormFPBJS()
		{
			this.Text = "发票簿加锁";
			this.labelTS.Text = "请选择要校验加锁的发票簿：";
		}

		protected override string FPBFilter
		{
			// Books in stock that were never locked have ZTID 1 or null.
			get { return "ZTID = 1 or ZTID is null"; }
		}

		protected override string Operate(DataRow rowFPB)
		{
			string fpdm = rowFPB["FPDM"].ToString();
			string fphs = rowFPB["FPHS"].ToString();
			string fphz = rowFPB["FPHZ"].ToString();
			int fs = Convert.ToInt32(rowFPB["FS"]);
			// Both numbers must be 8 characters long and the range must hold exactly FS numbers,
			// for example 00000101 to 00000150 with FS 50; non-numeric text makes int.Parse throw.
			if (fphs.Length != 8 || fphz.Length != 8 || int.Parse(fphz) - int.Parse(fphs) + 1 != fs)
				return "发票簿的号码段与份数不符，不能加锁。";

			//号码段不能与已加锁的发票簿重叠
			DataRow[] rows = rowFPB.Table.Select(string.Format("FPDM = '{0}' and FPHS <= '{1}' and FPHZ >= '{2}' and ZTID > 1", fpdm.Replace("'", "''"), fphz, fphs));
			if (rows.Length > 0)
				return "发票号码与已加锁的发票簿" + rows[0]["FPHS"] + "-" + rows[0]["FPHZ"] + "重叠，不能加锁。";

			ArrayList items = new ArrayList();
			// The status change and the FP_TZ inserts go to ExecuteSql as one list.
			items.Add(new object[] { "FPB_TZ", "update FPB_TZ set ZTID=2 where FPBID=@p0", rowFPB["FPBID"] });
			//期初录入的发票簿已有发票台账
			object count = UserControlDataSet.Instance.ExecuteScalar("select count(*) from FP_TZ where FPBID=@p0", rowFPB["FPBID"]);
			if (Convert.ToInt32(count) == 0)
				for (int i = 0; i < fs; i++)
					items.Add(new object[] { "FP_TZ", "insert into FP_TZ(FPBID, FPDM, FPHM, KPJID, ZTID) values(@p0, @p1, @p2, @p3, 0)",
						rowFPB["FPBID"], fpdm, ClassCommonPELSADEX.CurrentFaphmAddNum(fphs, i), rowFPB["KPJID"] });
			UserControlDataSet.Instance.ExecuteSql(items);
			return string.Empty;
		}
	}
}
