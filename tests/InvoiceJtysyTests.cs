using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraEditors.Controls;
using Selvoza.Common.App.Entities;
using Selvoza.Common.InvoiceJTYSY;
using Xunit;

namespace Selvoza.Tests
{
	/// <summary>
	/// 货物运输业增值税专用发票（发票种类 5）
	/// </summary>
	public class InvoiceJtysyTests
	{
		/// <summary>
		/// Two cost lines, 1000 + 234.5 = 1234.50, at tax rate 0.11.
		/// </summary>
		private const string Invoice = "<SK_KPJL><SKRMC>上海测试运输公司</SKRMC><SKRSH>310101000000001</SKRSH>"
			+ "<SPRMC>上海甲贸易公司</SPRMC><SPRSH>310101123456789</SPRSH><SHRMC>上海甲贸易公司</SHRMC><SHRSH>310101123456789</SHRSH>"
			+ "<FHRMC>杭州乙制造公司</FHRMC><FHRSH>330101987654321</FHRSH><YSLJ>杭州—嘉兴—上海</YSLJ><YSHWXX>机床配件 20 箱</YSHWXX>"
			+ "<FHRXM></FHRXM><KPRXM>管理员</KPRXM><SKRXM></SKRXM><SL>0.11</SL><BZ1></BZ1><BZ2></BZ2><BZ3></BZ3><BZ4></BZ4><BZ5></BZ5>"
			+ "<MX><Row HPMC=\"运费\" JE=\"1000\"/><Row HPMC=\"装卸费\" JE=\"234.5\"/></MX></SK_KPJL>";

		private static UserControlInvoiceJTYSY Face(decimal fapxe)
		{
			TestDatabase.Fresh();
			InvoiceCommonDatas datas = new InvoiceCommonDatas();
			datas.Fapdm = "131001270011";
			datas.Faphm = "00000151";
			datas.Fapxe = fapxe;
			UserControlInvoiceJTYSY face = new UserControlInvoiceJTYSY();
			face.SetInvoiceCommomDatas(datas);
			face.SetInvoiceByLocalInfos(Invoice, 1);
			return face;
		}

		private static T Find<T>(Control face, string name) where T : Control
		{
			return (T)face.Controls.Find(name, true)[0];
		}

		private static void Call(object face, string handler, object e)
		{
			// The private handler is invoked by reflection with the face as sender; a renamed
			// handler makes GetMethod return null and the call throw.
			face.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(face, new object[] { face, e });
		}

		[Fact]
		public void TakesPartiesRouteAndCostLinesAndComputesTax()
		{
			UserControlInvoiceJTYSY face = Face(100000m);
			// Tax is 1234.50 × 0.11 = 135.795, shown as 135.80; the total is 1234.50 + 135.80 =
			// 1370.30.
			Assert.Equal(1370.30m, face.INVOICE_JE);
			Assert.Equal("135.80", Find<Label>(face, "labelShuie").Text);
			Assert.True(face.CheckingInvoiceData(true));
			XmlDocument xml = new XmlDocument();
			xml.LoadXml(face.GetInvoiceUIInfos());
			XmlElement root = xml.DocumentElement;
			Assert.Equal("上海测试运输公司", root.SelectSingleNode("SKRMC").InnerText);
			Assert.Equal("杭州乙制造公司", root.SelectSingleNode("FHRMC").InnerText);
			Assert.Equal("杭州—嘉兴—上海", root.SelectSingleNode("YSLJ").InnerText);
			Assert.Equal("1234.50", root.SelectSingleNode("JE").InnerText);
			Assert.Equal("0.11", root.SelectSingleNode("SL").InnerText);
			Assert.Equal("1370.30", root.SelectSingleNode("JSHJ").InnerText);
			XmlNodeList rows = root.SelectNodes("MX/Row");
			Assert.Equal(2, rows.Count);
			Assert.Equal("234.50", rows[1].Attributes["JE"].Value);
		}

		[Fact]
		public void RefusesBadTaxpayerIdAndTotalOverTheLimit()
		{
			UserControlInvoiceJTYSY face = Face(100000m);
			bool valid = true;
			// A ten-character id for the receiver is refused.
			Find<TextBox>(face, "textBoxNsrsbm3").Text = "3101011234";
			Assert.Equal(new string[] { "“收货人的纳税人识别号（证件号）录入错误，请重新输入！" }, TestDatabase.Answering(delegate { valid = face.CheckingInvoiceData(true); }));
			Assert.False(valid);
			// A limit of 1,000.00 lies below both the amount and the total, so either one would
			// trip it.
			face = Face(1000m);
			Assert.Equal(new string[] { "开票金额不能大于1,000.00元！" }, TestDatabase.Answering(delegate { valid = face.CheckingInvoiceData(true); }));
			Assert.False(valid);
		}

		[Fact]
		public void RefusesBadTaxRateAndAmountsThatAreNotPositive()
		{
			UserControlInvoiceJTYSY face = Face(100000m);
			ComboBox shuil = Find<ComboBox>(face, "comboBoxShuiL");
			shuil.Text = "x";
			// A rate that cannot be parsed leaves the tax as it was.
			Assert.Equal(new string[] { "税率输入格式不正确！" }, TestDatabase.Answering(delegate { Call(face, "comboBoxShuiL_SelectionChangeCommitted", EventArgs.Empty); }));
			Assert.Equal("135.80", Find<Label>(face, "labelShuie").Text);
			shuil.Text = "3";
			// "3" is read as 3 %: 1234.50 × 0.03 = 37.035, shown as 37.04; the total becomes
			// 1271.54.
			Call(face, "comboBoxShuiL_SelectionChangeCommitted", EventArgs.Empty);
			Assert.Equal("37.04", Find<Label>(face, "labelShuie").Text);
			Assert.Equal(1271.54m, face.INVOICE_JE);

			DevExpress.XtraGrid.Views.Grid.GridView view = (DevExpress.XtraGrid.Views.Grid.GridView)face.GetType()
				.GetField("gridView1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(face);
			// The editor check applies to the focused column, so JE has to be focused first.
			view.FocusedColumn = view.Columns["JE"];
			foreach (string amount in new string[] { "0", "abc" })
			{
				BaseContainerValidateEditorEventArgs e = new BaseContainerValidateEditorEventArgs(amount);
				Call(face, "gridView1_ValidatingEditor", e);
				// Zero and non-numeric amounts are both refused.
				Assert.False(e.Valid);
			}
		}
	}
}
