using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Selvoza.Common;
using Selvoza.Common.App.Entities;
using Selvoza.Data;
using Selvoza.Data.DataKPLog;
using Selvoza.Lib;

namespace Selvoza.Ralnevio.App
{
	/// <summary>
	/// 开票业务：从本机启用的发票簿取发票代码和号码，保存本地草稿，开具时检查核定信息和限额、
	/// 取税控码、写开票记录和发票台账，重打时累计打印次数；按开票种类的票面创建开票、退票、重打窗口。
	/// </summary>
	public class ClassPELSADEX
	{
		/// <summary>
		/// One shared instance, created on first read of Instance. It carries the last issued
		/// invoice from KaiJ to UpdateKaipzt.
		/// </summary>
		private static ClassPELSADEX instance;
		/// <summary>
		/// 开票状态：已录入（草稿已保存）
		/// </summary>
		public readonly string FAPZT_SHUR = "1";
		/// <summary>
		/// 开票状态：已打印
		/// </summary>
		public readonly string FAPZT_PRINTED = "3";
		/// <summary>
		/// shuikm, kpFpdm and kpFphm are set only after a committed KaiJ and cleared by
		/// currentForm_Closed.
		/// </summary>
		private string shuikm = string.Empty;
		//最近开具的发票和它的草稿文件
		private string kpFpdm = string.Empty;
		private string kpFphm = string.Empty;
		private string draftFile = string.Empty;

		public static ClassPELSADEX Instance
		{
			get
			{
				if (instance == null)
					instance = new ClassPELSADEX();
				return instance;
			}
		}

		/// <summary>
		/// 最近开具的发票的税控码
		/// </summary>
		public string GetShuikm
		{
			get { return shuikm; }
		}

		/// <summary>
		/// 开票日期 yyyy-MM-dd
		/// </summary>
		public string Kaiprq
		{
			// Read at each call, so a window keeps the date taken when its data were built.
			get { return DateTime.Now.ToString("yyyy-MM-dd"); }
		}

		#region 发票号码
		/// <summary>
		/// 下一张发票的代码和号码（本机启用的当前开票种类发票簿中最小的未用号码）；没有可用发票时都为空串
		/// </summary>
		public string[] GetFapdmAndFaphm()
		{
			// Only enabled books (ZTID 3) of this machine and invoice type, in FPBID order. The
			// first book with a free number wins.
			DataTable fpb = ClassCommonPELSADEX.Select("SELECT FPDM, FPHS, FPHZ FROM FPB_TZ WHERE ZTID = 3 AND KPJID = @KPJID AND KPZLID = @KPZLID ORDER BY FPBID", "@KPJID", ApplicationManager.Instance.KPJID, "@KPZLID", ApplicationManager.Instance.KPZLID);
			foreach (DataRow row in fpb.Rows)
			{
				// A null transaction: the number is read outside any transaction.
				string fphm = ClassCommonPELSADEX.Instance.GetFPTZMinKYH(row["FPDM"].ToString(), row["FPHS"].ToString(), row["FPHZ"].ToString(), null);
				if (fphm != string.Empty)
					return new string[] { row["FPDM"].ToString(), fphm };
			}
			// Callers test the number (element 1) to detect "no invoice available".
			return new string[] { string.Empty, string.Empty };
		}
		#endregion

		#region 草稿和开票状态
		/// <summary>
		/// 本地草稿：正票、退票各一份
		/// </summary>
		private static string DraftFile(string kplx)
		{
			// One draft per invoice kind, for example kind "2" gives FPCG2.xml. Saving again
			// overwrites it.
			return Path.Combine(ApplicationManager.DataDirectory, "FPCG" + kplx + ".xml");
		}

		private static string ReadDraft(string kplx)
		{
			// A draft of another invoice type is ignored but left on disk.
			string draft = File.Exists(DraftFile(kplx)) ? File.ReadAllText(DraftFile(kplx), Encoding.UTF8) : string.Empty;
			//草稿只读回同一开票种类的票面
			return draft.Contains("<KPZLID>" + ApplicationManager.Instance.KPZLID + "</KPZLID>") ? draft : string.Empty;
		}

		/// <summary>
		/// 保存票面信息为本地草稿，成功返回空串，否则返回原因
		/// </summary>
		public string SaveFPToXml(string xml)
		{
			try
			{
				XmlDocument doc = new XmlDocument();
				doc.LoadXml(xml);
				// The path is kept so UpdateKaipzt can delete the draft after printing. A missing
				// KPLXID node throws and comes back as the message.
				draftFile = DraftFile(doc.DocumentElement.SelectSingleNode("KPLXID").InnerText);
				File.WriteAllText(draftFile, xml, Encoding.UTF8);
				return string.Empty;
			}
			catch (Exception ex)
			{
				return ex.Message;
			}
		}

		/// <summary>
		/// 更新开票状态：打印后本张发票的打印次数记为 1，删除草稿
		/// </summary>
		public void UpdateKaipzt(string kaipzt)
		{
			// Only the printed status has an effect here. FAPZT_SHUR does nothing.
			if (kaipzt != FAPZT_PRINTED)
				return;
			// The number is empty when no KaiJ has succeeded since the last clear. Then only the
			// draft is deleted.
			if (kpFphm != string.Empty)
			{
				ClassCommonPELSADEX.Execute(null, false, "UPDATE KPJL SET DYCS = 1 WHERE FPDM = @FPDM AND FPHM = @FPHM", "@FPDM", kpFpdm, "@FPHM", kpFphm);
				// The log repeats the update so a data restore can replay the print count.
				WriteDycsLog(kpFpdm, kpFphm, 1);
			}
			// KaiJ sets draftFile before its checks, so the path can be set even when issuing
			// failed.
			if (draftFile != string.Empty)
				File.Delete(draftFile);
		}

		/// <summary>
		/// 开票窗口关闭或一张发票打印完成：清除最近开具的发票
		/// </summary>
		public void currentForm_Closed(object sender, EventArgs e)
		{
			// Also bound to Closed of the issue and refund windows.
			shuikm = string.Empty;
			kpFpdm = string.Empty;
			kpFphm = string.Empty;
			draftFile = string.Empty;
		}
		#endregion

		#region 开具和重打
		/// <summary>
		/// 开具正票或退票，成功返回空串（税控码由 GetShuikm 取得），否则返回原因
		/// </summary>
		public string PrintFP(string fpdm, string fphm, string xml)
		{
			return KaiJ(fpdm, fphm, xml, false);
		}

		/// <summary>
		/// 开具特殊退票（原发票不在本机的开票记录中）
		/// </summary>
		public string PrintTSTuiP(string fpdm, string fphm, string xml)
		{
			return KaiJ(fpdm, fphm, xml, true);
		}

		/// <summary>
		/// 重打：累计打印次数
		/// </summary>
		public string RePrintFP(string fpdm, string fphm)
		{
			// The return value is used as the number of updated rows. KPLXID 1 records are never
			// reprinted.
			object count = ClassCommonPELSADEX.Execute(null, false, "UPDATE KPJL SET DYCS = DYCS + 1 WHERE FPDM = @FPDM AND FPHM = @FPHM AND KPLXID <> 1", "@FPDM", fpdm, "@FPHM", fphm);
			if (Convert.ToInt32(count) == 0)
				return "没有找到可重打的发票：" + fpdm + " " + fphm;
			// The new count is read back so the log holds an absolute value. For example, 2
			// becomes 3 and the log says DYCS = 3, so replaying it twice gives the same result.
			WriteDycsLog(fpdm, fphm, Convert.ToInt32(ClassCommonPELSADEX.Execute(null, true, "SELECT DYCS FROM KPJL WHERE FPDM = @FPDM AND FPHM = @FPHM AND KPLXID <> 1", "@FPDM", fpdm, "@FPHM", fphm)));
			return string.Empty;
		}

		/// <summary>
		/// 开票日志：数据恢复时重做发票的打印次数
		/// </summary>
		private static void WriteDycsLog(string fpdm, string fphm, int dycs)
		{
			// The log is literal SQL, so quotes are doubled: O'1 becomes 'O''1'.
			Database.WriteSqlLog(new KPLog("KPJL", string.Format("UPDATE KPJL SET DYCS = {0} WHERE FPDM = '{1}' AND FPHM = '{2}'", dycs, fpdm.Replace("'", "''"), fphm.Replace("'", "''"))));
		}

		private string KaiJ(string fpdm, string fphm, string xml, bool tstp)
		{
			// Clears the previous result first, so GetShuikm is empty whenever this call fails.
			currentForm_Closed(this, EventArgs.Empty);
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(xml);
			XmlElement root = doc.DocumentElement;
			string kplx = root.SelectSingleNode("KPLXID").InnerText;
			// A missing or malformed JE throws here instead of returning a message.
			decimal je = decimal.Parse(root.SelectSingleNode("JE").InnerText);
			draftFile = DraftFile(kplx);
			// A missing FKRMC node counts as empty, which a normal invoice (kind 0) then rejects.
			string message = CheckKaiJ(fpdm, kplx, je, root.SelectSingleNode("FKRMC") == null ? string.Empty : root.SelectSingleNode("FKRMC").InnerText.Trim());
			// The original invoice is checked only for an ordinary refund, and only after the
			// basic checks pass.
			if (message == string.Empty && kplx == "2" && !tstp)
				message = CheckYfp(root.SelectSingleNode("YFPDM").InnerText, root.SelectSingleNode("YFPHM").InnerText, je);
			if (message != string.Empty)
				return message;
			// The number must lie inside FPHS..FPHZ of an enabled book of this machine. The first
			// matching book is used.
			DataTable fpb = ClassCommonPELSADEX.Select("SELECT FPBID, FPHS, FPHZ FROM FPB_TZ WHERE ZTID = 3 AND KPJID = @KPJID AND FPDM = @FPDM AND FPHS <= @FPHM AND FPHZ >= @FPHM",
				"@KPJID", ApplicationManager.Instance.KPJID, "@FPDM", fpdm, "@FPHM", fphm);
			if (fpb.Rows.Count == 0)
				return "发票" + fpdm + " " + fphm + "不在启用的发票簿中！";
			string fpbid = fpb.Rows[0]["FPBID"].ToString();
			string fphs = fpb.Rows[0]["FPHS"].ToString();
			string fphz = fpb.Rows[0]["FPHZ"].ToString();

			//税控码
			string skm = ClassCommonPELSADEX.Instance.CreateShuikm(fpdm, fphm, root.SelectSingleNode("KPRQ").InnerText, ApplicationManager.Instance.NSRSBM, root.SelectSingleNode("JE").InnerText);
			// Written into the XML before saving, so the stored record carries the same code.
			root.SelectSingleNode("SKM").InnerText = skm;

			//开票记录、发票台账和发票簿在一个事务中
			ClassCommonPELSADEX common = ClassCommonPELSADEX.Instance;
			// A separate connection, so the record, the ledger and the book update commit or roll
			// back together.
			OleDbConnection connection = new OleDbConnection(Database.Instance.ConnectionString);
			connection.Open();
			OleDbTransaction transaction = connection.BeginTransaction();
			try
			{
				string kpid = string.Empty;
				common.SaveFPToDb(doc.OuterXml, ref kpid, transaction);
				// Looked up inside the transaction so the number just saved counts as used. With
				// no number left, the book is closed instead.
				string nextFphm = common.GetFPTZMinKYH(fpdm, fphs, fphz, transaction);
				if (nextFphm != string.Empty)
					common.UpdateFPBTZAfterKP(fpbid, fphm, fphs, common.GetCurrentFPBKYFS(fpdm, fphs, fphz, transaction), nextFphm, transaction);
				else
					common.UpdateFPBTZWhenOver(fpbid, fpdm, fphs, fphz, transaction, null);
				transaction.Commit();
			}
			catch (Exception ex)
			{
				// On failure, shuikm, kpFpdm and kpFphm stay empty from the clear at the start.
				transaction.Rollback();
				StaticLib.WrtieErrorLog(ex.Message + "\r\n" + ex.StackTrace);
				return ex.Message;
			}
			finally
			{
				connection.Close();
			}
			// Set only after the commit. UpdateKaipzt relies on them.
			shuikm = skm;
			kpFpdm = fpdm;
			kpFphm = fphm;
			return string.Empty;
		}

		/// <summary>
		/// 核定信息（禁止开票、开票截止日期）和单张开票限额；正票须有付款单位
		/// </summary>
		private static string CheckKaiJ(string fpdm, string kplx, decimal je, string fkrmc)
		{
			// Every row for the code is checked. Any row with KPJZBZ "1" blocks issuing.
			foreach (DataRow row in ClassCommonPELSADEX.Select("SELECT KPJZRQ, KPJZBZ FROM HD_FPZL WHERE FPDM = @FPDM", "@FPDM", fpdm).Rows)
			{
				if (row["KPJZBZ"].ToString() == "1")
					return "发票代码" + fpdm + "已被禁止开票！";
				// A date-only deadline counts as midnight, so issuing is refused from the start of
				// that day.
				if (row["KPJZRQ"] != DBNull.Value && DateTime.Now > Convert.ToDateTime(row["KPJZRQ"]))
					return "发票代码" + fpdm + "已超过开票截止日期" + Convert.ToDateTime(row["KPJZRQ"]).ToString("yyyy-MM-dd") + "！";
			}
			// The absolute value caps refunds too. With a limit of 10000, -10000.01 is refused.
			if (Math.Abs(je) > ApplicationManager.DZKPXE)
				return "发票金额超过单张开票限额" + ApplicationManager.DZKPXE.ToString("n2") + "元！";
			if (kplx == "0" && (je <= 0 || fkrmc == string.Empty))
				return "正票须填写付款单位，合计金额须大于0！";
			// Kinds other than 0 and 2 pass with no sign check.
			if (kplx == "2" && je >= 0)
				return "退票的合计金额须小于0！";
			return string.Empty;
		}

		/// <summary>
		/// 退票的原发票：须是本机开具的正票，没有退过，退票金额不超过原发票金额
		/// </summary>
		private static string CheckYfp(string yfpdm, string yfphm, decimal je)
		{
			// The original must be a KPLXID 0 record.
			DataTable yfp = ClassCommonPELSADEX.Select("SELECT JE FROM KPJL WHERE FPDM = @FPDM AND FPHM = @FPHM AND KPLXID = 0", "@FPDM", yfpdm, "@FPHM", yfphm);
			if (yfp.Rows.Count == 0)
				return "原发票" + yfpdm + " " + yfphm + "不是已开具的正常发票！";
			// Any earlier refund blocks, so an original can be refunded once, even partly.
			if (ClassCommonPELSADEX.Select("SELECT JLID FROM KPJL WHERE YFPDM = @FPDM AND YFPHM = @FPHM AND KPLXID = 2", "@FPDM", yfpdm, "@FPHM", yfphm).Rows.Count > 0)
				return "原发票" + yfpdm + " " + yfphm + "已开过退票！";
			// je is negative here. An original of 100.00 allows -100.00 but refuses -100.01. With
			// je 0 this test always passes.
			if (-je > Convert.ToDecimal(yfp.Rows[0]["JE"]))
				return "退票金额不能超过原发票金额" + Convert.ToDecimal(yfp.Rows[0]["JE"]).ToString("n2") + "元！";
			return string.Empty;
		}

		#endregion

		#region 创建开票窗口
		/// <summary>
		/// 开票窗口共用的开票数据
		/// </summary>
		private InvoiceCommonDatas CreateDatas(int faplx)
		{
			ApplicationManager manager = ApplicationManager.Instance;
			InvoiceCommonDatas datas = new InvoiceCommonDatas();
			datas.Kaipzldm = manager.KPZLID.ToString();
			datas.Kaiprxm = manager.LoginUserName;
			datas.Nsrmc = manager.NSRMC;
			datas.Nsrsbm = manager.NSRSBM;
			datas.Faplx = faplx;
			datas.Kaiprq = Kaiprq;
			datas.Fapxe = ApplicationManager.DZKPXE;
			return datas;
		}

		/// <summary>
		/// 下一张发票的开票数据，没有可用发票时提示并返回 null
		/// </summary>
		private InvoiceCommonDatas CreateNewDatas(int faplx)
		{
			string[] fp = GetFapdmAndFaphm();
			// Only the number is tested. GetFapdmAndFaphm returns both empty together.
			if (fp[1] == string.Empty)
			{
				StaticLib.PromptMsg("没有可用的发票，请先启用发票簿！");
				return null;
			}
			InvoiceCommonDatas datas = CreateDatas(faplx);
			datas.Fapdm = fp[0];
			datas.Faphm = fp[1];
			return datas;
		}

		/// <summary>
		/// 正常开票：下一张发票，有草稿时接着草稿填写
		/// </summary>
		public FormInvoiceKaiP CreateKaiP()
		{
			InvoiceCommonDatas datas = CreateNewDatas(0);
			if (datas == null)
				return null;
			// An empty draft means a blank form (IsNullInvoice).
			datas.InvoicePmxx = ReadDraft("0");
			FormInvoiceKaiP form = new FormInvoiceKaiP();
			form.SetInvoiceContent(datas.Kaipzldm);
			form.SetInvoiceCommomDatas(datas);
			form.IsNullInvoice = datas.InvoicePmxx == string.Empty;
			form.Closed += new EventHandler(currentForm_Closed);
			return form;
		}

		/// <summary>
		/// 浏览已开发票：最近开具的发票代码下的各张发票，从最后一张开始
		/// </summary>
		public FormInvoiceKaiP CreateKaiPShown()
		{
			// The code of this machine's latest record (highest JLID).
			object fpdm = ClassCommonPELSADEX.Execute(null, true, "SELECT FPDM FROM KPJL WHERE JLID = (SELECT MAX(JLID) FROM KPJL WHERE KPJID = @KPJID)", "@KPJID", ApplicationManager.Instance.KPJID);
			// Lists every record with that code, in text order of FPHM.
			DataTable kpjl = ClassCommonPELSADEX.Select("SELECT FPHM, KPZLID, KPLXID, KPRQ, PMXX FROM KPJL WHERE FPDM = @FPDM ORDER BY FPHM", "@FPDM", fpdm);
			if (kpjl.Rows.Count == 0)
			{
				StaticLib.PromptMsg("还没有开具发票！");
				return null;
			}
			ArrayList fpsList = new ArrayList();
			foreach (DataRow row in kpjl.Rows)
				fpsList.Add(row["FPHM"].ToString());
			// Opens at the last record. Its index matches the list position passed to SetShowList.
			DataRow last = kpjl.Rows[kpjl.Rows.Count - 1];
			InvoiceCommonDatas datas = CreateDatas(Convert.ToInt32(last["KPLXID"]));
			datas.Kaipzldm = last["KPZLID"].ToString();
			datas.Fapdm = fpdm.ToString();
			datas.Faphm = last["FPHM"].ToString();
			datas.Kaiprq = Convert.ToDateTime(last["KPRQ"]).ToString("yyyy-MM-dd");
			datas.InvoicePmxx = last["PMXX"].ToString();
			FormInvoiceKaiP form = new FormInvoiceKaiP();
			form.SetInvoiceContent(datas.Kaipzldm);
			form.IsShown = true;
			form.IsNullInvoice = false;
			form.SaveButton.Enabled = false;
			form.SetShowList(fpsList, fpsList.Count - 1);
			form.SetInvoiceCommomDatas(datas);
			return form;
		}

		/// <summary>
		/// 退票（红字发票）：用下一张发票开具原发票的负数；特殊退票的原发票不在本机，明细自己填写。
		/// 有同一原发票的草稿时接着草稿填写。原发票不能退时提示并返回 null
		/// </summary>
		public FormInvoiceTuiP CreateTuiP(string yfpdm, string yfphm, bool tstp)
		{
			// Amount 0 checks only that the original exists and has no refund yet. The amount is
			// checked again when issuing.
			string message = tstp ? string.Empty : CheckYfp(yfpdm, yfphm, 0);
			if (message != string.Empty)
			{
				StaticLib.PromptMsg(message);
				return null;
			}
			InvoiceCommonDatas datas = CreateNewDatas(2);
			if (datas == null)
				return null;
			datas.YFapdm = yfpdm;
			datas.YFaphm = yfphm;
			bool dbPmxx = false;
			string draft = ReadDraft("2");
			if (draft != string.Empty)
			{
				XmlDocument doc = new XmlDocument();
				doc.LoadXml(draft);
				XmlElement root = doc.DocumentElement;
				// The draft is reused only for the same original and the same special flag (TWBPBZ
				// "1" for a special refund).
				if (root.SelectSingleNode("YFPDM").InnerText == yfpdm && root.SelectSingleNode("YFPHM").InnerText == yfphm && root.SelectSingleNode("TWBPBZ").InnerText == (tstp ? "1" : "0"))
					datas.InvoicePmxx = draft;
			}
			if (datas.InvoicePmxx == string.Empty && !tstp)
			{
				// CheckYfp above found a KPLXID 0 record for this original, so Rows[0] exists.
				datas.InvoicePmxx = ClassCommonPELSADEX.Select("SELECT PMXX FROM KPJL WHERE FPDM = @FPDM AND FPHM = @FPHM", "@FPDM", yfpdm, "@FPHM", yfphm).Rows[0]["PMXX"].ToString();
				// Marks content copied from the original record rather than from a draft.
				dbPmxx = true;
			}
			FormInvoiceTuiP form = new FormInvoiceTuiP();
			form.SetInvoiceContent(datas.Kaipzldm);
			form.TSTuiP = tstp;
			form.IsDbPmxx = dbPmxx;
			form.SetInvoiceCommomDatas(datas);
			form.Closed += new EventHandler(currentForm_Closed);
			return form;
		}

		/// <summary>
		/// 发票重打：已开具（未作废）的发票，没有时提示并返回 null
		/// </summary>
		public FormInvoiceChongD CreateChongD(string fpdm, string fphm)
		{
			// Same filter as RePrintFP, so a window opens only for an invoice that can be counted.
			DataTable kpjl = ClassCommonPELSADEX.Select("SELECT KPZLID, PMXX FROM KPJL WHERE FPDM = @FPDM AND FPHM = @FPHM AND KPLXID <> 1", "@FPDM", fpdm, "@FPHM", fphm);
			if (kpjl.Rows.Count == 0)
			{
				StaticLib.PromptMsg("没有找到可重打的发票：" + fpdm + " " + fphm);
				return null;
			}
			// Kind 0 is used whatever the record's KPLXID.
			InvoiceCommonDatas datas = CreateDatas(0);
			datas.InvoicePmxx = kpjl.Rows[0]["PMXX"].ToString();
			FormInvoiceChongD form = new FormInvoiceChongD();
			form.SetInvoiceContent(kpjl.Rows[0]["KPZLID"].ToString());
			form.IsShown = true;
			form.IsChongD = true;
			form.SetInvoiceCommomDatas(datas);
			return form;
		}

		/// <summary>
		/// 主窗口的开票菜单：正常开票、浏览已开发票
		/// </summary>
		public void ShowKaiP(IWin32Window owner, bool shown)
		{
			ShowDialog(owner, shown ? CreateKaiPShown() : CreateKaiP());
		}

		/// <summary>
		/// 主窗口的开票菜单：退票、特殊退票（先输入原发票）
		/// </summary>
		public void ShowTuiP(IWin32Window owner, bool tstp)
		{
			using (FormInvoiceXZ xz = new FormInvoiceXZ(tstp ? "特殊退票 - 原发票" : "退票 - 原发票"))
			{
				if (xz.ShowDialog(owner) == DialogResult.OK)
					ShowDialog(owner, CreateTuiP(xz.FPDM, xz.FPHM, tstp));
			}
		}

		/// <summary>
		/// 主窗口的开票菜单：发票重打（先输入发票）
		/// </summary>
		public void ShowChongD(IWin32Window owner)
		{
			using (FormInvoiceXZ xz = new FormInvoiceXZ("发票重打"))
			{
				if (xz.ShowDialog(owner) == DialogResult.OK)
					ShowDialog(owner, CreateChongD(xz.FPDM, xz.FPHM));
			}
		}

		/// <summary>
		/// A null form means the Create method has already shown its message. The form is disposed
		/// after its modal run.
		/// </summary>
		private static void ShowDialog(IWin32Window owner, Form form)
		{
			if (form != null)
			{
				using (form)
					form.ShowDialog(owner);
			}
		}
		#endregion
	}
}
