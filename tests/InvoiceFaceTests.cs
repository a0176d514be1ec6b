using System.Windows.Forms;
using System.Xml;
using Selvoza.Common;
using Selvoza.Common.App.Entities;
using Selvoza.Common.InvoiceTYPMBig;
using Selvoza.Common.InvoiceTYPMSmall;
using Xunit;

namespace Selvoza.Tests
{
	public class InvoiceFaceTests
	{
		private static XmlElement FillAndRead(UserControlInvioce face)
		{
			TestDatabase.Fresh();
			InvoiceCommonDatas datas = new InvoiceCommonDatas();
			datas.Fapdm = "131001170011";
			datas.Faphm = "00000151";
			face.SetInvoiceCommomDatas(datas);
			// &amp; is XML escaping; the buyer field ends up holding a plain "&".
			face.SetInvoiceByLocalInfos("<SK_KPJL><HY>服务业</HY><FKRMC>上海甲&amp;乙公司</FKRMC><FKRSH>310101123456789</FKRSH>"
				+ "<SKRMC>测试公司</SKRMC><SKRSH>310101000000001</SKRSH><KPRXM>管理员</KPRXM><FHRXM></FHRXM>"
				+ "<BZ1></BZ1><BZ2></BZ2><BZ3></BZ3><BZ4></BZ4><BZ5></BZ5><MX>"
				+ "<Row HPMC=\"咨询服务\" JLDW=\"次\" SL=\"2\" DJ=\"100\" JE=\"200\"/>"
				+ "<Row HPMC=\"维修费\" JLDW=\"项\" SL=\"1\" DJ=\"1234.56\" JE=\"1234.56\"/></MX></SK_KPJL>", 1);

			// 2 × 100 + 1234.56 = 1434.56.
			Assert.Equal(1434.56m, face.INVOICE_JE);
			Assert.Equal("ⓧ壹仟肆佰叁拾肆元伍角陆分", face.Controls.Find("labelHjrmbDX", true)[0].Text);
			XmlDocument xml = new XmlDocument();
			xml.LoadXml(face.GetInvoiceUIInfos());
			return xml.DocumentElement;
		}

		[Fact]
		public void BigGeneralInvoiceGivesFaceXmlAndTotal()
		{
			XmlElement root = FillAndRead(new UserControlInvoiceTYPMB());
			Assert.Equal("上海甲&乙公司", root.SelectSingleNode("FKRMC").InnerText);
			Assert.Equal("1434.56", root.SelectSingleNode("JE").InnerText);
			XmlNodeList rows = root.SelectNodes("MX/Row");
			Assert.Equal(2, rows.Count);
			// Amounts are written with two decimals, so "100" becomes "100.00".
			Assert.Equal("100.00", rows[0].Attributes["DJ"].Value);
			Assert.Equal("1234.56", rows[1].Attributes["JE"].Value);
		}

		[Fact]
		public void SmallGeneralInvoiceGivesTheSameFaceWithShorterRemarks()
		{
			UserControlInvoiceTYPMS face = new UserControlInvoiceTYPMS();
			XmlElement root = FillAndRead(face);
			Assert.Equal("131001170011", root.SelectSingleNode("FPDM").InnerText);
			Assert.Equal(2, root.SelectNodes("MX/Row").Count);
			// The small face differs from the big one in the remark length: 68 characters.
			Assert.Equal(68, ((TextBox)face.Controls.Find("textBoxBeiz1", true)[0]).MaxLength);
		}
	}
}
