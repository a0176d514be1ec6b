using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Reflection;
using System.Windows.Forms;
using Selvoza.Common;
using Selvoza.Data;
using Selvoza.Ralnevio;
using Selvoza.Ralnevio.App;
using Xunit;

namespace Selvoza.Tests
{
	/// <summary>
	/// Issue, refund and reprint through the forms ClassPELSADEX opens for the main window's 开票 menu.
	/// Pages are kept by a PreviewPrintController put in when printing begins, so nothing reaches
	/// the printer; the forms still ask for an installed printer (CUPS-PDF in CI).
	/// </summary>
	public class InvoicingTests
	{
		private const string Fpdm = "131001260101";
		private readonly List<PreviewPageInfo[]> pages = new List<PreviewPageInfo[]>();

		public InvoicingTests()
		{
			TestDatabase.Fresh();
			// Drafts are kept per kind in FPCG0.xml and FPCG2.xml. Removing them keeps a draft
			// left by an earlier test out of the forms.
			foreach (string kplx in new string[] { "0", "2" })
				System.IO.File.Delete(System.IO.Path.Combine(ApplicationManager.DataDirectory, "FPCG" + kplx + ".xml"));
			Database.Instance.ExecuteNonQuery("INSERT INTO KPZH (NSRSBM, NSRMC, KPJID, KPZLID, HYFLID) VALUES ('310101000000001', '测试公司', 1, 1, 6)");
			Database.Instance.ExecuteNonQuery("INSERT INTO YD (YD, KSSJ) VALUES ('" + DateTime.Now.ToString("yyyyMM") + "', '" + DateTime.Now.ToString("yyyy-MM-01") + " 00:00:00')");
			// One book of three numbers, 00000101 to 00000103, with JCFS 3 left and DQKYH at the
			// first number.
			Database.Instance.ExecuteNonQuery("INSERT INTO FPB_TZ (FPBID, KPJID, FPDM, FPHS, FPHZ, FS, JCFS, DQKYH, ZTID, KPZLID) VALUES (1, 1, '" + Fpdm + "', '00000101', '00000103', 3, 3, '00000101', 3, 1)");
			// Every number starts at ZTID 0 and issuing sets it to 1. The refusal test counts all
			// 3 still at 0 to show none was used.
			for (int i = 101; i <= 103; i++)
				Database.Instance.ExecuteNonQuery("INSERT INTO FP_TZ (FPBID, FPDM, FPHM, KPJID, ZTID) VALUES (1, '" + Fpdm + "', '00000" + i + "', 1, 0)");
			ApplicationManager.Instance.LoadKPZH();
			Assert.True(FormLogin.Login("admin", "admin"));
			// The forms refuse to print without an installed printer name, so the default printer
			// is named, though pages never reach it.
			ApplicationManager.Instance.PrinterName = new PrinterSettings().PrinterName;
		}

		private static string FaceXml(string fkrmc, string je1, string je2)
		{
			return "<SK_KPJL><HY>服务业</HY><FKRMC>" + fkrmc + "</FKRMC><FKRSH>310101123456789</FKRSH><SKRMC>测试公司</SKRMC>"
				+ "<SKRSH>310101000000001</SKRSH><KPRXM>管理员</KPRXM><FHRXM></FHRXM><BZ1></BZ1><BZ2></BZ2><BZ3></BZ3><BZ4></BZ4><BZ5></BZ5><MX>"
				+ "<Row HPMC=\"咨询服务\" JLDW=\"次\" SL=\"1\" DJ=\"" + je1 + "\" JE=\"" + je1 + "\"/>"
				+ "<Row HPMC=\"维修费\" JLDW=\"项\" SL=\"1\" DJ=\"" + je2 + "\" JE=\"" + je2 + "\"/></MX></SK_KPJL>";
		}

		private static T Field<T>(object form, string name)
		{
			// The name must match the form's private field exactly; otherwise GetField returns
			// null and this throws.
			return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}

		/// <summary>Shows the form, keeps its printed pages and fills the face as the user would.</summary>
		private UserControlInvioce Open(Form form, string faceXml)
		{
			PrintDocument document = Field<PrintDocument>(form, "printDocumentInvoice");
			PreviewPrintController controller = new PreviewPrintController();
			// The controller is swapped in at BeginPrint so every page goes to it. EndPrint adds
			// one entry per print job, so pages counts jobs only from forms passed to Open.
			document.BeginPrint += delegate { document.PrintController = controller; };
			document.EndPrint += delegate { pages.Add(controller.GetPreviewPageInfo()); };
			form.Show();
			// Lets the form's Load handlers run before its face is read.
			Application.DoEvents();
			UserControlInvioce face = Field<UserControlInvioce>(form, "userControlInvioce");
			// Null keeps what the form loaded itself, as browse, refund and reprint do.
			if (faceXml != null)
				face.SetInvoiceByLocalInfos(faceXml, 1);
			return face;
		}

		private static object Scalar(string sql)
		{
			return Database.Instance.ExecuteScalar2(sql, null);
		}

		/// <summary>Issues the next invoice through ClassPELSADEX with the face's XML, as the issuing form does.</summary>
		private static string Issue(string fkrmc, decimal je)
		{
			string[] fp = ClassPELSADEX.Instance.GetFapdmAndFaphm();
			// The header fields are spliced in before HY, the first element of the face. The
			// result is "" on success and the refusal text otherwise.
			return ClassPELSADEX.Instance.PrintFP(fp[0], fp[1], FaceXml(fkrmc, je.ToString(), "0").Replace("<HY>", "<KPZLID>1</KPZLID><FPDM>" + fp[0] + "</FPDM><FPHM>"
				+ fp[1] + "</FPHM><JE>" + je + "</JE><KPRQ>" + DateTime.Now.ToString("yyyyMMdd HH:mm:ss") + "</KPRQ><SKM></SKM><FPXE>100000</FPXE>"
				+ "<YFPDM></YFPDM><YFPHM></YFPHM><TWBPBZ>0</TWBPBZ><KPLXID>0</KPLXID><HY>"));
		}

		[Fact]
		public void IssueSavesPrintsWithTaxCodeAndMovesToTheNextNumber()
		{
			using (FormInvoiceKaiP form = ClassPELSADEX.Instance.CreateKaiP())
			{
				UserControlInvioce face = Open(form, FaceXml("上海甲公司", "200.00", "1234.56"));
				// Saving writes the draft FPCG0.xml; a completed print removes it again.
				form.SaveInvoice(true);
				Assert.True(System.IO.File.Exists(System.IO.Path.Combine(ApplicationManager.DataDirectory, "FPCG0.xml")));
				form.PrintInvoice();
				Assert.Single(pages);
				Assert.Equal("00000102", form.Controls.Find("textBoxFaphm", true)[0].Text);
			}
			// JE 1434.56 = 200.00 + 1234.56, with one print recorded.
			Assert.Equal(1, Database.Instance.ExecuteScalar("KPJL", "FPHM = '00000101' AND KPLXID = 0 AND JE = 1434.56 AND FKRMC = '上海甲公司' AND DYCS = 1", null));
			Assert.Equal(2, Database.Instance.ExecuteScalar("KPJL_MX", "XMMC IN ('咨询服务', '维修费')", null));
			string skm = (string)Scalar("SELECT SKM FROM KPJL WHERE FPHM = '00000101'");
			string kprq = Convert.ToDateTime(Scalar("SELECT KPRQ FROM KPJL WHERE FPHM = '00000101'")).ToString("yyyy-MM-dd");
			// The tax code is derived from the code, the number, the issue date without its time,
			// the seller's tax id and the amount with two decimals.
			Assert.Equal(ClassCommonPELSADEX.Instance.CreateShuikm(Fpdm, "00000101", kprq, "310101000000001", "1434.56"), skm);
			Assert.Equal(20, skm.Length);
			Assert.Equal(1, Database.Instance.ExecuteScalar("FP_TZ", "FPHM = '00000101' AND ZTID = 1", null));
			// One issue takes JCFS from 3 to 2 and moves DQKYH to the next number.
			Assert.Equal(2L, Convert.ToInt64(Scalar("SELECT JCFS FROM FPB_TZ WHERE FPBID = 1")));
			Assert.Equal("00000102", Scalar("SELECT DQKYH FROM FPB_TZ WHERE FPBID = 1"));
			Assert.False(System.IO.File.Exists(System.IO.Path.Combine(ApplicationManager.DataDirectory, "FPCG0.xml")));
		}

		[Fact]
		public void BrowseShowsTheIssuedInvoicesOfTheLastCode()
		{
			Assert.Equal("", Issue("上海甲公司", 100m));
			Assert.Equal("", Issue("上海乙公司", 200m));
			using (FormInvoiceKaiP form = ClassPELSADEX.Instance.CreateKaiPShown())
			{
				UserControlInvioce face = Open(form, null);
				// Browse opens on the last issued invoice, and buttonUp steps back to the earlier
				// one.
				Assert.Equal("上海乙公司", Field<ComboBox>(face, "comboBoxFukdwmc").Text);
				form.GetType().GetMethod("buttonUp_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
				Assert.Equal("上海甲公司", Field<ComboBox>(face, "comboBoxFukdwmc").Text);
				// an issued invoice is only shown: closing offers no draft to save
				Assert.False(face.NeedPromptOnClose());
			}
		}

		[Fact]
		public void ADraftIsReadBackOnlyIntoAFaceOfItsKind()
		{
			Assert.Equal("", ClassPELSADEX.Instance.SaveFPToXml(FaceXml("上海甲公司", "100", "0").Replace("<HY>", "<KPZLID>1</KPZLID><KPLXID>0</KPLXID><HY>")));
			// The draft was saved under kind 1. Switching to kind 5 (the book too, so numbers are
			// still found) means the draft must not be loaded into this face.
			ApplicationManager.Instance.KPZLID = 5;
			Database.Instance.ExecuteNonQuery("UPDATE FPB_TZ SET KPZLID = 5");
			using (FormInvoiceKaiP form = ClassPELSADEX.Instance.CreateKaiP())
			{
				Exception error = null;
				System.Threading.ThreadExceptionEventHandler failed = delegate(object sender, System.Threading.ThreadExceptionEventArgs e) { error = e.Exception; };
				// Exceptions on the UI thread during Open reach this handler instead of the test.
				// It is removed right after so later tests are not affected.
				Application.ThreadException += failed;
				Open(form, null);
				Application.ThreadException -= failed;
				Assert.Null(error);
			}
		}

		[Fact]
		public void RefundIssuesARedInvoiceOnceForTheOriginal()
		{
			Assert.Equal("", Issue("上海甲公司", 300m));
			using (FormInvoiceTuiP form = ClassPELSADEX.Instance.CreateTuiP(Fpdm, "00000101", false))
			{
				Open(form, null);
				form.SaveInvoice(true);
				form.PrintInvoice();
			}
			Assert.Single(pages);
			// The red invoice takes the next number, 00000102, carries the negated amount, and its
			// YFPHM points at the original.
			Assert.Equal(1, Database.Instance.ExecuteScalar("KPJL", "FPHM = '00000102' AND KPLXID = 2 AND JE = -300 AND YFPHM = '00000101' AND DYCS = 1", null));
			Assert.Equal("00000103", Scalar("SELECT DQKYH FROM FPB_TZ WHERE FPBID = 1"));
			FormInvoiceTuiP again = null;
			Assert.Contains("已开过退票", TestDatabase.Answering(delegate { again = ClassPELSADEX.Instance.CreateTuiP(Fpdm, "00000101", false); })[0]);
			// A second refund of the same original is refused before any form is made.
			Assert.Null(again);
		}

		[Fact]
		public void ReprintCountsThePrints()
		{
			string log = System.IO.Path.Combine(Application.StartupPath, "Log", "KPLog", "310101000000001", "kplog" + DateTime.Now.ToString("yyyyMM") + ".txt");
			System.IO.File.Delete(log);
			Assert.Equal("", Issue("上海甲公司", 100m));
			ClassPELSADEX.Instance.UpdateKaipzt(ClassPELSADEX.Instance.FAPZT_PRINTED);
			using (FormInvoiceChongD form = ClassPELSADEX.Instance.CreateChongD(Fpdm, "00000101"))
			{
				Open(form, null);
				List<string> messages = TestDatabase.Answering(delegate { form.GetType().GetMethod("buttonZaicdy_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty }); });
				Assert.Equal("重新打印成功， 是否继续打印？", messages[0]);
				Assert.Equal("2", form.Controls.Find("labelPrintedNum", true)[0].Text);
			}
			// Only the reprint goes through a form given to Open, so there is one job.
			Assert.Single(pages);
			// The reprint raises the print count from 1 to 2.
			Assert.Equal(2, Convert.ToInt32(Scalar("SELECT DYCS FROM KPJL WHERE FPHM = '00000101'")));
			// the count goes into the month's issuing log, which a restore replays
			Assert.Contains("UPDATE KPJL SET DYCS = 2 WHERE FPDM = '" + Fpdm + "' AND FPHM = '00000101'", System.IO.File.ReadAllText(log));
		}

		[Fact]
		public void NumbersRunThroughTheBookUntilItIsUsedUp()
		{
			// ZTID 4 on 00000102 takes it out of use, so numbering runs 00000101 then 00000103.
			Database.Instance.ExecuteNonQuery("UPDATE FP_TZ SET ZTID = 4 WHERE FPHM = '00000102'");
			Assert.Equal(new string[] { Fpdm, "00000101" }, ClassPELSADEX.Instance.GetFapdmAndFaphm());
			Assert.Equal("", Issue("上海甲公司", 100m));
			Assert.Equal(new string[] { Fpdm, "00000103" }, ClassPELSADEX.Instance.GetFapdmAndFaphm());
			Assert.Equal("", Issue("上海甲公司", 100m));
			// A used-up book gives two empty strings and is marked ZTID 4 with JCFS 0.
			Assert.Equal(new string[] { "", "" }, ClassPELSADEX.Instance.GetFapdmAndFaphm());
			Assert.Equal(4, Convert.ToInt32(Scalar("SELECT ZTID FROM FPB_TZ WHERE FPBID = 1")));
			Assert.Equal(0, Convert.ToInt32(Scalar("SELECT JCFS FROM FPB_TZ WHERE FPBID = 1")));
			FormInvoiceKaiP form = null;
			Assert.Contains("没有可用的发票", TestDatabase.Answering(delegate { form = ClassPELSADEX.Instance.CreateKaiP(); })[0]);
			Assert.Null(form);
		}

		[Fact]
		public void NumbersComeOnlyFromTheEnabledBookOfTheCurrentKind()
		{
			// The account's kind no longer matches the book's kind 1, so no number is found until
			// the book is moved to kind 5 as well.
			Database.Instance.ExecuteNonQuery("UPDATE KPZH SET KPZLID = 5");
			ApplicationManager.Instance.LoadKPZH();
			FormInvoiceKaiP form = null;
			Assert.Contains("没有可用的发票", TestDatabase.Answering(delegate { form = ClassPELSADEX.Instance.CreateKaiP(); })[0]);
			Assert.Null(form);
			Database.Instance.ExecuteNonQuery("UPDATE FPB_TZ SET KPZLID = 5");
			Assert.Equal(new string[] { Fpdm, "00000101" }, ClassPELSADEX.Instance.GetFapdmAndFaphm());
		}

		[Fact]
		public void LimitsMissingBuyerAndBlockedCodesAreRefused()
		{
			// One yuan over the single-invoice limit.
			Assert.Contains("单张开票限额", Issue("上海甲公司", ApplicationManager.DZKPXE + 1));
			Assert.Contains("付款单位", Issue("", 100m));
			// A past deadline with KPJZBZ '0' is refused by date. KPJZBZ '1' blocks issuing even
			// with no date.
			Database.Instance.ExecuteNonQuery("INSERT INTO HD_FPZL (FPDM, KPJZRQ, KPJZBZ) VALUES ('" + Fpdm + "', '2020-01-01 00:00:00', '0')");
			Assert.Contains("开票截止日期", Issue("上海甲公司", 100m));
			Database.Instance.ExecuteNonQuery("UPDATE HD_FPZL SET KPJZRQ = NULL, KPJZBZ = '1'");
			Assert.Contains("禁止开票", Issue("上海甲公司", 100m));
			// Refusals write no record and use up no number.
			Assert.Equal(0, Database.Instance.ExecuteScalar("KPJL"));
			Assert.Equal(3, Database.Instance.ExecuteScalar("FP_TZ", "ZTID = 0", null));
		}

		[Fact]
		public void IssueFormRefusesToPrintAnInvoiceWithoutBuyer()
		{
			using (FormInvoiceKaiP form = ClassPELSADEX.Instance.CreateKaiP())
			{
				Open(form, FaceXml("", "200.00", "100.00"));
				// Saving without a buyer is allowed, but printing is refused, with no page and no
				// record.
				form.SaveInvoice(false);
				Assert.Contains("付款单位名称", TestDatabase.Answering(delegate { form.PrintInvoice(); })[0]);
			}
			Assert.Empty(pages);
			Assert.Equal(0, Database.Instance.ExecuteScalar("KPJL"));
		}
	}
}
