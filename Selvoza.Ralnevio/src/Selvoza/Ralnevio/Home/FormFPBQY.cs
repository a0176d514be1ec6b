using System;
using System.Data;
using Selvoza.Data;

namespace Selvoza.Ralnevio.Home
{
	/// <summary>
	/// 启用本开票机的一本加锁发票簿，按当前开票种类开票；原来启用的发票簿改为加锁
	/// </summary>
	public class FormFPBQY : FormFPBCZ
	{
		public FormFPBQY()
		{
			this.Text = "启用发票簿";
			// The label is set once at construction, so it shows the invoice kind current at that
			// time.
			this.labelTS.Text = "请选择要启用的发票簿（开票种类：" + ApplicationManager.Instance.KPZLMC + "）：";
		}

		protected override string FPBFilter
		{
			//还没有开票种类或属于当前开票种类的发票簿
			get { return "ZTID = 2 and KPJID = " + ApplicationManager.Instance.KPJID + " and (KPZLID IS NULL or KPZLID = " + ApplicationManager.Instance.KPZLID + ")"; }
		}

		protected override string Operate(DataRow rowFPB)
		{
			ApplicationManager manager = ApplicationManager.Instance;
			// The returned string is the message; an empty string means success under the base
			// class contract.
			return UserControlDataSet.Instance.StartNewFPB(rowFPB["FPDM"].ToString(), rowFPB["FPHS"].ToString(), manager.KPZLID, manager.KPJID, manager.LoginUserName, manager.LoginKPRID);
		}
	}
}
