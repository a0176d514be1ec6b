extern alias BratchPrinting;

using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Selvoza.Data;
using Xunit;
using BP = BratchPrinting::Selvoza.Ralnevio.BratchPrinting;
using BPManager = BratchPrinting::Selvoza.Data.ApplicationManager;

namespace Selvoza.Tests
{
	/// <summary>
	/// 批量打印程序（以别名 BratchPrinting 引用，有自己的 Selvoza.Data，指向同一个测试数据库）：
	/// 选择Excel文件、确认导入的数据、在启用的发票簿上打印
	/// </summary>
	public class BratchPrintingTests
	{
		public BratchPrintingTests()
		{
			// The aliased program has its own ApplicationManager. Pointing it at the test root
			// before Fresh makes both copies of Selvoza.Data work on one database.
			BPManager.RootDirectory = TestDatabase.Root;
			TestDatabase.Fresh();
		}

		[Fact]
		public void TwoInvoicesOfAWorkbookAreConfirmedSavedAndPrintedOnTheEnabledBook()
		{
			Database db = Database.Instance;
			db.ExecuteNonQuery("INSERT INTO KPZH (NSRSBM, NSRMC, KPJBH, KPJID, KPZLID, HYFLID) VALUES ('310101000000005', '测试公司', '01', 1, 1, 6)");
			db.ExecuteNonQuery("INSERT INTO KPJ (KPJID, KPJBH, KPJMC) VALUES (1, '01', '主开票机')");
			db.ExecuteNonQuery(string.Format("INSERT INTO YD (YD, KSSJ) VALUES ('{0:yyyyMM}', '{0:yyyy-MM}-01 00:00:00')", DateTime.Now));
			// One enabled book (ZTID 3) of three copies, 00000001 to 00000003, all left and
			// 00000001 next, with its three invoice rows.
			db.ExecuteNonQuery("INSERT INTO FPB_TZ (FPBID, KPJID, FPDM, FPHS, FPHZ, FS, JCFS, DQKYH, ZTID, KPZLID) VALUES (1, 1, '131001170011', '00000001', '00000003', 3, 3, '00000001', 3, 1)");
			for (int i = 1; i <= 3; i++)
				db.ExecuteNonQuery("INSERT INTO FP_TZ (FPBID, FPDM, FPHM, KPJID, ZTID) VALUES (1, '131001170011', '0000000" + i + "', 1, 0)");
			BPManager manager = BPManager.Instance;
			manager.LoadKPZH();
			manager.LoginUserName = "管理员";
			manager.PrinterName = "PDF";
			// The workbook lies in the tests folder of the directory two levels above the
			// template's folder.
			string xls = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(Path.GetDirectoryName(TestDatabase.Template))), "tests", "BratchPrintingTests.xls");

			using (BP.FormBratchPrinting form = new BP.FormBratchPrinting())
			{
				// PerformClick only clicks a visible, enabled button, so the form is shown before
				// any click.
				form.Show();
				form.Controls.Find("textBoxFile", true)[0].Text = xls;
				// Empty means the step raised no message for Answering to collect.
				Assert.Empty(TestDatabase.Answering(() => Click(form, "buttonNext")));
				BP.UserControlQrsjBase qrsj = (BP.UserControlQrsjBase)form.Controls.Find("UserControlQrsjTYPM", true)[0];
				// The workbook holds two invoices with three item lines between them.
				Assert.Equal(2, qrsj.DataTableKPJL().Rows.Count);
				Assert.Equal(3, qrsj.DataTableXMMX().Rows.Count);
				Assert.Empty(TestDatabase.Answering(() => Click(form, "buttonNext")));
				Assert.Equal("00000001", form.Controls.Find("textBoxFPKSH", true)[0].Text);
				Assert.Empty(TestDatabase.Answering(() => Click(form, "buttonPrint")));
			}

			DataSet ds = new DataSet();
			db.LoadTable(ds, "KPJL", "SELECT FPHM, FKRMC, JE FROM KPJL ORDER BY FPHM", null);
			Assert.Equal(new object[] { "00000001", "上海甲公司", 300m }, ds.Tables["KPJL"].Rows[0].ItemArray);
			Assert.Equal(new object[] { "00000002", "上海乙公司", 52.5m }, ds.Tables["KPJL"].Rows[1].ItemArray);
			Assert.Equal(3, db.ExecuteScalar("KPJL_MX"));
			// Two printed copies move the book from 3 left at 00000001 to 1 left at 00000003.
			Assert.Equal("00000003", db.ExecuteScalar2("SELECT DQKYH FROM FPB_TZ WHERE JCFS = 1", null));
		}

		[Fact]
		public void GeneralInvoicesAreCheckedForNumbersTotalsTaxIdsAndPrintableLines()
		{
			const string Heads = "流水号|付款单位(个人)名称|纳税人识别号(证件号)|合计人民币|复核人|备注1|备注2|备注3|备注4";
			const string Lines = "流水号|项目名称|计量单位|数量|单价|金额";
			string[] line = { "A1|咨询服务|次|2|100|200" };
			Assert.Equal("", Check(new BP.UserControlQrsjTYPM(), "1", Heads, new[] { "A1|上海甲公司|310101000000011|200|||||" }, Lines, line));
			Assert.Equal("“Sheet1”中流水号为A1的发票“合计人民币”应为数字！", Check(new BP.UserControlQrsjTYPM(), "1", Heads, new[] { "A1|上海甲公司||二百元|||||" }, Lines, line));
			// Only the quantity message is expected, though the total 200 also differs from the
			// line's 1.5 × 100 = 150.
			Assert.Equal("“Sheet2”中流水号为A1的发票“数量”应为整数！", Check(new BP.UserControlQrsjTYPM(), "1", Heads, new[] { "A1|上海甲公司||200|||||" }, Lines, new[] { "A1|咨询服务|次|1.5|100|150" }));
			Assert.Equal("“Sheet1”中流水号为A1的发票“合计人民币”不等于“货品项目”的“金额”之和！", Check(new BP.UserControlQrsjTYPM(), "1", Heads, new[] { "A1|上海甲公司||300|||||" }, Lines, line));
			Assert.Equal("“Sheet1”中流水号为A1的发票 “纳税人识别号”应为15、18或20位！", Check(new BP.UserControlQrsjTYPM(), "1", Heads, new[] { "A1|上海甲公司|3101010000|200|||||" }, Lines, line));
			string[] thirteen = new string[13];
			for (int i = 0; i < thirteen.Length; i++) thirteen[i] = line[0];
			// 13 lines of 200 total 2600, so only the line count is wrong; kind 2 allows at most
			// 12.
			Assert.Equal("“Sheet1”中流水号为A1的发票，项目明细超出打印范围，最多为12项！", Check(new BP.UserControlQrsjTYPM(), "2", Heads, new[] { "A1|上海甲公司||2600|||||" }, Lines, thirteen));
		}

		[Fact]
		public void ExportInvoicesNeedACustomerAndLineAmountsOfQuantityTimesPrice()
		{
			const string Heads = "流水号|客户名称|合同编号|发货通知书|出口通知书|出口序号|会计编码|核销单号|合计人民币|备注1|备注2|备注3";
			const string Lines = "流水号|品名及规格|数量|单价|金额";
			Assert.Equal("", Check(new BP.UserControlQrsjCKZY(), "6", Heads, new[] { "C1|甲公司|HT1||||||200|||" }, Lines, new[] { "C1|钢材|2|100|200" }));
			Assert.Equal("“Sheet1”中流水号为C1的发票 “客户名称”字段不应为空！", Check(new BP.UserControlQrsjCKZY(), "6", Heads, new[] { "C1| |HT1||||||200|||" }, Lines, new[] { "C1|钢材|2|100|200" }));
			// Total and line both say 250, so only 2 × 100 = 200 ≠ 250 is reported.
			Assert.Equal("“Sheet2”中流水号为C1的发票“金额”不等于“数量”与“单价”之积！", Check(new BP.UserControlQrsjCKZY(), "6", Heads, new[] { "C1|甲公司|HT1||||||250|||" }, Lines, new[] { "C1|钢材|2|100|250" }));
		}

		[Fact]
		public void TransportInvoicesNeedAKnownTaxRateAndTheTaxOfTheTotal()
		{
			const string Heads = "流水号|实际受票方名称|实际受票方税号|收货人名称|收货人税号|发货人名称|发货人税号|起运地、经由、到达地|运输货物信息|合计金额|税率(%)|税额|价税合计人民币|付款人|复核人|备注1|备注2|备注3|备注4";
			const string Lines = "流水号|费用项目|费用金额";
			string[] lines = { "T1|运费|1000" };
			// 1000 at 3% gives tax 30 and 1030 in all; a rate of 5% and a tax of 40 are refused
			// below.
			Assert.Equal("", Check(new BP.UserControlQrsjJTYSY(), "5", Heads, new[] { "T1|甲公司||乙公司||丙公司||上海-南京|钢材|1000|3|30|1030||||||" }, Lines, lines));
			Assert.Equal("“Sheet1”中流水号为T1的发票“税率”只能为“0%、 3%、11%”之一！", Check(new BP.UserControlQrsjJTYSY(), "5", Heads, new[] { "T1|甲公司||乙公司||丙公司||上海-南京|钢材|1000|5|50|1050||||||" }, Lines, lines));
			Assert.Equal("“Sheet1”中流水号为T1的发票“税额”计算错误！", Check(new BP.UserControlQrsjJTYSY(), "5", Heads, new[] { "T1|甲公司||乙公司||丙公司||上海-南京|钢材|1000|3|40|1040||||||" }, Lines, lines));
		}

		[Fact]
		public void ForeignCurrencyInvoicesNeedAmountsOfForeignAmountTimesRate()
		{
			const string Heads = "流水号|客户名称|合同编号|发货通知书|会计编码|核销单号|币种|汇率|外币金额合计|合计人民币|备注1|备注2|备注3";
			const string Lines = "流水号|品名及规格|数量|单价|外币金额|金额";
			string[] heads = { "Q1|甲公司|HT1||||USD|6.5|200|1300|||" };
			Assert.Equal("", Check(new BP.UserControlQrsjQNMY(), "9", Heads, heads, Lines, new[] { "Q1|钢材|2|100|200|1300" }));
			// 200 foreign at 6.5 must be 1300; 1200 is refused.
			Assert.Equal("“Sheet2”中流水号为Q1的发票“金额”不等于“外币金额”与“汇率”之积！", Check(new BP.UserControlQrsjQNMY(), "9", Heads, heads, Lines, new[] { "Q1|钢材|2|100|200|1200" }));
			// A currency of one space counts as empty, as the customer name of one space does in
			// the export test.
			Assert.Equal("“Sheet1”中流水号为Q1的发票 “币种”不能为空", Check(new BP.UserControlQrsjQNMY(), "9", Heads, new[] { "Q1|甲公司|HT1|||| |6.5|200|1300|||" }, Lines, new[] { "Q1|钢材|2|100|200|1300" }));
		}

		[Fact]
		public void NurseryInvoicesAreCountedByRowAndNeedAName()
		{
			const string Heads = "姓名|班级|托幼管理费|晚托班服务费|双休日班服务费|伙食费";
			Assert.Equal("", Check(new BP.UserControlQrsjYTJY(), "7", Heads, new[] { "王小明|小一班|500|0||300" }, null, null));
			// Nursery invoices have no lines sheet and are named by row, counting from 1.
			Assert.Equal("第1条发票“姓名”字段不应为空！", Check(new BP.UserControlQrsjYTJY(), "7", Heads, new[] { "|小一班|500|||" }, null, null));
			Assert.Equal("第2条发票“托幼管理费”应为数字！", Check(new BP.UserControlQrsjYTJY(), "7", Heads, new[] { "王小明|小一班|500|||", "李小红|小一班|五百|||" }, null, null));
		}

		/// <summary>
		/// 把用 | 分隔的列名和行做成导入的工作表（表名同 ClassDataExcel），交给确认数据的控件检验
		/// </summary>
		private static string Check(BP.UserControlQrsjBase qrsj, string kpzl, string heads, string[] rows, string lines, string[] lineRows)
		{
			// UserControlQrsjTYPM gives the sheets KPJL_TYPM and KPJL_TYPM_MX.
			string table = qrsj.GetType().Name.Replace("UserControlQrsj", "KPJL_");
			DataSet dataSet = new DataSet();
			dataSet.Tables.Add(Sheet(table, heads, rows));
			if (lines != null)
				dataSet.Tables.Add(Sheet(table + "_MX", lines, lineRows));
			qrsj.userControDataSet = dataSet;
			qrsj.KPZL = kpzl;
			return qrsj.CheckDataSource();
		}

		private static DataTable Sheet(string name, string heads, string[] rows)
		{
			DataTable sheet = new DataTable(name);
			foreach (string head in heads.Split('|'))
				sheet.Columns.Add(head);
			foreach (string row in rows)
				sheet.Rows.Add(row.Split('|'));
			return sheet;
		}

		private static void Click(Form form, string name)
		{
			((Button)form.Controls.Find(name, true)[0]).PerformClick();
		}

	}
}
