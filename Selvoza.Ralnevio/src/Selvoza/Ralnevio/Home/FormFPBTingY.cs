using System;
using System.Data;
using Selvoza.Data;

namespace Selvoza.Ralnevio.Home
{
	/// <summary>
	/// 停用正在使用的发票簿（恢复为加锁）
	/// </summary>
	public class FormFPBTingY : FormFPBCZ
	{
		public FormFPBTingY()
		{
			this.Text = "停用发票簿";
			this.labelTS.Text = "请选择要停用的发票簿：";
		}

		protected override string FPBFilter
		{
			// Only books in use (ZTID = 3) can be stopped.
			get { return "ZTID = 3"; }
		}

		protected override string Operate(DataRow rowFPB)
		{
			ApplicationManager manager = ApplicationManager.Instance;
			string message = UserControlDataSet.Instance.StopFPB(Convert.ToInt32(rowFPB["FPBID"]), manager.LoginUserName, manager.LoginKPRID);
			// A result of "1" is turned into a readable message; any other non-empty string is
			// shown as it is.
			return message == "1" ? "该发票簿不在使用中。" : message;
		}
	}
}
