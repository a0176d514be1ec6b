using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Selvoza.Common;
using Selvoza.Common.App.Entities;
using Selvoza.Common.InvoiceCKZY;
using Selvoza.Common.InvoiceQNMY;
using Selvoza.Data;
using Xunit;

namespace Selvoza.Tests
{
	/// <summary>
	/// 出口专用发票（发票种类 6）和带外币的五联发票（发票种类 9）
	/// </summary>
	public class InvoiceCkzyQnmyTests
	{
		/// <summary>
		/// Resets the database on every call, so each face in a test starts on fresh data; fapxe is
		/// the limit that the invoice total is checked against.
		/// </summary>
		private static T Face<T>(decimal fapxe) where T : UserControlInvioce, new()
		{
			TestDatabase.Fresh();
			InvoiceCommonDatas datas = new InvoiceCommonDatas();
			datas.Fapdm = "131001370011";
			datas.Faphm = "00000151";
			datas.Fapxe = fapxe;
			T face = new T();
			face.SetInvoiceCommomDatas(datas);
			return face;
		}

		private static Control Find(Control face, string name)
		{
			return face.Controls.Find(name, true)[0];
		}

		/// <summary>Types a buyer and two lines (quantity, unit price) as the user does.</summary>
		private static void Fill(UserControlInvioce face)
		{
			Find(face, "comboBoxKhmc").Text = "上海甲乙贸易有限公司";
			GridView view = (GridView)((GridControl)Find(face, "gridControlCKZY")).MainView;
			foreach (string[] line in new string[][] { new string[] { "机床配件", "2", "100" }, new string[] { "Repair kit", "1.5", "1234.56" } })
			{
				view.FocusedRowHandle = view.RowCount - 1;
				view.SetRowCellValue(view.FocusedRowHandle, view.Columns["PMGG"], line[0]);
				view.SetRowCellValue(view.FocusedRowHandle, view.Columns["SL"], line[1]);
				view.SetRowCellValue(view.FocusedRowHandle, view.Columns["DJ"], line[2]);
				view.FocusedRowHandle = view.RowCount - 1;
			}
		}

		/// <summary>The messages of CheckingInvoiceData ("" when it accepts the invoice).</summary>
		private static string Refusal(UserControlInvioce face)
		{
			bool valid = false;
			string messages = string.Join("|", TestDatabase.Answering(delegate { valid = face.CheckingInvoiceData(true); }).ToArray());
			// A valid result and an empty message list must go together.
			Assert.Equal(valid, messages.Length == 0);
			return messages;
		}

		private static XmlElement Xml(UserControlInvioce face)
		{
			XmlDocument xml = new XmlDocument();
			xml.LoadXml(face.GetInvoiceUIInfos());
			return xml.DocumentElement;
		}

		[Fact]
		public void ExportInvoiceTakesBuyerAndLinesAndRefusesBadInput()
		{
			UserControlInvoiceCKZY face = Face<UserControlInvoiceCKZY>(100000m);
			Fill(face);
			// 2 × 100 + 1.5 × 1234.56 = 200 + 1851.84 = 2051.84.
			Assert.Equal(2051.84m, face.INVOICE_JE);
			Assert.Equal("", Refusal(face));
			XmlElement root = Xml(face);
			Assert.Equal("上海甲乙贸易有限公司", root.SelectSingleNode("FKRMC").InnerText);
			Assert.Equal("2051.84", root.SelectSingleNode("JE").InnerText);
			Assert.NotNull(root.SelectSingleNode("CKTZSBH"));
			Assert.Equal("1851.84", root.SelectNodes("MX/Row")[1].Attributes["JE"].Value);

			Find(face, "comboBoxKhmc").Text = "";
			Assert.Equal("“客户名称”不能为空！", Refusal(face));
			face = Face<UserControlInvoiceCKZY>(2000m);
			// Fill already shows the limit message once the total passes 2,000.00;
			// CheckingInvoiceData repeats it, possibly after other messages.
			Assert.Equal("开票金额不能大于2,000.00元！", string.Join("|", TestDatabase.Answering(delegate { Fill(face); }).ToArray()));
			Assert.EndsWith("开票金额不能大于2,000.00元！", Refusal(face));
		}

		[Fact]
		public void ForeignInvoiceConvertsAtTheRateAndKeepsItThroughItsXml()
		{
			UserControlInvoiceQNMY face = Face<UserControlInvoiceQNMY>(100000m);
			Find(face, "textBoxCKTZS").Text = "USD";
			Find(face, "textBoxCKXH").Text = "6.5";
			Fill(face);
			// 外币金额 200.00 + 1851.84，金额 × 6.5 = 1300.00 + 12036.96
			Assert.Equal(13336.96m, face.INVOICE_JE);
			Assert.Equal("外币 2,051.84", Find(face, "labelWbjehj").Text);
			Assert.Equal("", Refusal(face));

			// 改汇率，金额随之重算：200 × 7.12345678 = 1424.69，1851.84 × 7.12345678 = 13191.50
			Find(face, "textBoxCKXH").Text = "7.12345678";
			// 1424.69 + 13191.50 = 14616.19; changing only the rate text recomputes the total.
			Assert.Equal(14616.19m, face.INVOICE_JE);
			XmlElement root = Xml(face);
			Assert.Equal("USD", root.SelectSingleNode("BiZ").InnerText);
			Assert.Equal("7.12345678", root.SelectSingleNode("HL").InnerText);
			// HJJE and the row WBJE hold foreign amounts; the row JE holds the converted amount.
			Assert.Equal("2051.84", root.SelectSingleNode("HJJE").InnerText);
			// Only the export face writes CKTZSBH.
			Assert.Null(root.SelectSingleNode("CKTZSBH"));
			XmlNode row = root.SelectNodes("MX/Row")[1];
			Assert.Equal("1851.84", row.Attributes["WBJE"].Value);
			Assert.Equal("13191.50", row.Attributes["JE"].Value);

			UserControlInvoiceQNMY shown = Face<UserControlInvoiceQNMY>(100000m);
			shown.SetInvoiceByLocalInfos(root.OwnerDocument.OuterXml, 1);
			// Loading the saved XML gives back the same converted total, so the rate and the
			// foreign amounts survive the round trip.
			Assert.Equal(face.INVOICE_JE, shown.INVOICE_JE);
			Assert.Equal("外币 2,051.84", Find(shown, "labelWbjehj").Text);
		}

		[Fact]
		public void ForeignInvoiceRefusesMissingCurrencyBadRateLongBuyerAndTotalOverTheLimit()
		{
			UserControlInvoiceQNMY face = Face<UserControlInvoiceQNMY>(100000m);
			Fill(face);
			// With lines filled but no currency, the currency message comes alone.
			Assert.Equal("“币种”不能为空！", Refusal(face));
			Find(face, "textBoxCKTZS").Text = "USD";
			// Empty, zero, non-numeric and nine-decimal rates all fail with the same message.
			foreach (string rate in new string[] { "", "0", "abc", "6.123456789" })
			{
				Find(face, "textBoxCKXH").Text = rate;
				Assert.Equal("“汇率”应为大于0的数字，最多8位小数！", Refusal(face));
			}
			Find(face, "textBoxCKXH").Text = "6.5";
			Find(face, "comboBoxKhmc").Text = new string('甲', 44);
			// 43 Chinese characters is the longest buyer name accepted.
			Assert.Equal("“客户名称”长度不应大于（43）个中文字符！", Refusal(face));
			Find(face, "comboBoxKhmc").Text = new string('甲', 43);
			Assert.Equal("", Refusal(face));

			// 限额比的是人民币金额（外币 2051.84 × 6.5 = 13336.96）
			face = Face<UserControlInvoiceQNMY>(13000m);
			Find(face, "textBoxCKTZS").Text = "USD";
			Find(face, "textBoxCKXH").Text = "6.5";
			Assert.Equal("开票金额不能大于13,000.00元！", string.Join("|", TestDatabase.Answering(delegate { Fill(face); }).ToArray()));
			Assert.EndsWith("开票金额不能大于13,000.00元！", Refusal(face));
		}

		[Fact]
		public void ForeignInvoiceFillsFromItsBatchColumnsOnly()
		{
			DataTable invoices = new DataTable();
			foreach (string column in new string[] { "LSH", "KHMC", "HTBH", "FHTZS", "KJBM", "HXDH", "BIZ", "HL", "BZ1", "BZ2", "BZ3" })
				invoices.Columns.Add(column);
			invoices.Rows.Add("1", "Acme Ltd.", "PO-7", "", "", "", "EUR", "7.8", "", "", "");
			DataTable lines = new DataTable();
			lines.Columns.Add("XMMC");
			foreach (string column in new string[] { "SL", "DJ", "WBJE", "JE" })
				lines.Columns.Add(column, typeof(decimal));
			// Foreign 3 × 10 = 30 and 30 × 7.8 = 234.
			lines.Rows.Add("Steel", 3m, 10m, 30m, 234m);

			UserControlInvoiceQNMY face = Face<UserControlInvoiceQNMY>(ApplicationManager.DZKPXE);
			face.SetInvoiceByDataSource("131001370011", "00000152", "", invoices.Rows[0], lines.Select());
			// The total comes from the batch JE column.
			Assert.Equal(234m, face.INVOICE_JE);
			XmlElement root = Xml(face);
			Assert.Equal("EUR", root.SelectSingleNode("BiZ").InnerText);
			Assert.Equal("30.00", root.SelectSingleNode("HJJE").InnerText);
			Assert.Equal("30.00", root.SelectSingleNode("MX/Row").Attributes["WBJE"].Value);
		}
	}
}
