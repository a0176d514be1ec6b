using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Selvoza.Common.App.Entities;
using Selvoza.Common.InvoiceYTJY;
using Xunit;

namespace Selvoza.Tests
{
	/// <summary>
	/// 幼托教育统一发票（发票种类 7）：班级、姓名、三项固定收费和代办费明细，合计与校验。
	/// </summary>
	public class InvoiceYtjyTests
	{
		/// <summary>
		/// Each face starts from a fresh database. The XML is built by concatenation, so banj,
		/// xingm, ytglf and rows go in as raw markup: item names must already be escaped, as
		/// "&amp;amp;" in the first test. WTBGLF is always 150.50 and SXRBFFF empty.
		/// </summary>
		private static UserControlInvoiceYTJY Face(int faplx, string banj, string xingm, string ytglf, string rows)
		{
			TestDatabase.Fresh();
			UserControlInvoiceYTJY face = new UserControlInvoiceYTJY();
			InvoiceCommonDatas datas = new InvoiceCommonDatas();
			datas.Fapdm = "131001170011";
			datas.Faphm = "00000152";
			datas.Faplx = faplx;
			face.SetInvoiceCommomDatas(datas);
			face.SetInvoiceByLocalInfos("<SK_KPJL><FKRMC>" + banj + "</FKRMC><SPRMC>" + xingm + "</SPRMC><YTGLF>" + ytglf
				+ "</YTGLF><WTBGLF>150.50</WTBGLF><SXRBFFF></SXRBFFF><KPRXM>张三</KPRXM><MX>" + rows + "</MX></SK_KPJL>", 1);
			return face;
		}

		/// <summary>校验发票，点掉其间的提示框，返回提示的文字（通过时为空）</summary>
		private static List<string> Check(UserControlInvoiceYTJY face)
		{
			bool ok = false;
			List<string> messages = TestDatabase.Answering(delegate { ok = face.CheckingInvoiceData(false); });
			// Passing and showing no message box must agree, so a check that fails silently, or
			// warns and still passes, is caught.
			Assert.Equal(ok, messages.Count == 0);
			return messages;
		}

		[Fact]
		public void FeesAndItemLinesMakeTheTotalAndTheFaceXml()
		{
			UserControlInvoiceYTJY face = Face(0, "小一班", "王小明", "500", "<Row HPMC=\"伙食费\" JE=\"300\"/><Row HPMC=\"校服&amp;鞋\" JE=\"120.5\"/>");

			// 500 + 150.50 + 300 + 120.5 = 1071.00.
			Assert.Equal(1071.00m, face.INVOICE_JE);
			Assert.Equal("ⓧ壹仟零柒拾壹元整", face.Controls.Find("labelHjrmbDX", true)[0].Text);
			Assert.Empty(Check(face));
			XmlDocument xml = new XmlDocument();
			xml.LoadXml(face.GetInvoiceUIInfos());
			XmlElement root = xml.DocumentElement;
			Assert.Equal("小一班", root.SelectSingleNode("FKRMC").InnerText);
			Assert.Equal("王小明", root.SelectSingleNode("SPRMC").InnerText);
			Assert.Equal("1071.00", root.SelectSingleNode("JE").InnerText);
			Assert.Equal("500.00", root.SelectSingleNode("YTGLF").InnerText);
			Assert.Equal("", root.SelectSingleNode("SXRBFFF").InnerText);
			// HJJE totals only the item lines: 300 + 120.5 = 420.50.
			Assert.Equal("420.50", root.SelectSingleNode("MX").Attributes["HJJE"].Value);
			XmlNodeList rows = root.SelectNodes("MX/Row");
			Assert.Equal(2, rows.Count);
			// The escaped "&amp;" of the input comes back as a plain "&".
			Assert.Equal("校服&鞋", rows[1].Attributes["HPMC"].Value);
			Assert.Equal("120.50", rows[1].Attributes["JE"].Value);
		}

		[Fact]
		public void RefundIsNegativeAndSkipsClassAndName()
		{
			UserControlInvoiceYTJY face = Face(2, "", "", "500", "<Row HPMC=\"伙食费\" JE=\"300\"/>");

			// Refund kind 2 negates the whole sum: -(500 + 150.50 + 300) = -950.50. Empty class
			// and name still pass.
			Assert.Equal(-950.50m, face.INVOICE_JE);
			Assert.Equal("ⓧ负玖佰伍拾元伍角整", face.Controls.Find("labelHjrmbDX", true)[0].Text);
			Assert.Empty(Check(face));
		}

		[Fact]
		public void InvalidInputIsRefused()
		{
			string row = "<Row HPMC=\"伙食费\" JE=\"300\"/>";
			// A lone space counts as empty.
			Assert.Contains("“班级”不应为空！", Check(Face(0, " ", "王小明", "500", row)));
			Assert.Contains("“班级”长度不应大于12个（中文）字符！", Check(Face(0, new string('班', 13), "王小明", "500", row)));
			Assert.Contains("“姓名”不应为空！", Check(Face(0, "小一班", "", "500", row)));
			Assert.Contains("“姓名”长度不应大于8个（中文）字符！", Check(Face(0, "小一班", new string('王', 9), "500", row)));
			Assert.Contains("第1条代办费“名称”长度不应大于16个（中文）字符！", Check(Face(0, "小一班", "王小明", "500", "<Row HPMC=\"" + new string('伙', 17) + "\" JE=\"300\"/>")));
			// 合计超过单张开票限额（DZKPXE）时不能开具
			decimal limit = new InvoiceCommonDatas().Fapxe;
			// A ytglf of limit - 100, plus 150.50 and 300, makes limit + 350.50, which is over the
			// limit.
			Assert.Contains("开票金额不能大于" + limit.ToString("n2") + "元！", Check(Face(0, "小一班", "王小明", (limit - 100m).ToString(), row)));
		}
	}
}
