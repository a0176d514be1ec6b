using Selvoza.Common;
using Selvoza.Common.App.Util;
using Xunit;

namespace Selvoza.Tests
{
	public class CommonTests
	{
		[Fact]
		public void AmountInChineseCapitals()
		{
			Assert.Equal("零元整", ConvertNumToRMB.CmycurD(0m));
			Assert.Equal("壹仟肆佰叁拾肆元伍角陆分", ConvertNumToRMB.CmycurD(1434.56m));
			Assert.Equal("壹拾万元整", ConvertNumToRMB.CmycurD(100000m));
			// With fen but no jiao, the jiao place is 零 and no 整 follows; 1001.5 ends in 角整.
			Assert.Equal("壹拾元零伍分", ConvertNumToRMB.CmycurD(10.05m));
			Assert.Equal("壹仟零壹元伍角整", ConvertNumToRMB.CmycurD(1001.5m));
			Assert.Equal("壹亿零壹万零叁佰元整", ConvertNumToRMB.CmycurD(100010300m));
			// Under one yuan, no 元 part is written.
			Assert.Equal("伍分", ConvertNumToRMB.CmycurD(0.05m));
		}

		[Fact]
		public void LengthCountsChineseAsTwoBytes()
		{
			Assert.Equal(0, PMXXUtil.CountStrLength(null));
			Assert.Equal(3, PMXXUtil.CountStrLength("A4b"));
			// Two bytes per Chinese character: 2 + 2 + 1 = 5.
			Assert.Equal(5, PMXXUtil.CountStrLength("中文x"));
		}

		[Fact]
		public void TaxpayerIdIsOptionalOr15To20Characters()
		{
			string message;
			Assert.True(InvoiceDataVerification.NsrsbmVerification(""));
			Assert.True(InvoiceDataVerification.NsrsbmVerification("310101123456789"));
			Assert.True(InvoiceDataVerification.NsrsbmVerification("91310101MA1FP0XX2Y"));
			Assert.True(InvoiceDataVerification.NsrsbmVerification("31010112345678900001", out message));
			Assert.Equal("", message);
			Assert.False(InvoiceDataVerification.NsrsbmVerification("3101011234567890", out message));
			Assert.NotEqual("", message);
			// This is fifteen characters but contains a '-', so the right length alone does not
			// pass.
			Assert.False(InvoiceDataVerification.NsrsbmVerification("31010112345678-"));
		}

		[Fact]
		public void RowsOfWrappedTextByBytesPerLine()
		{
			// Even empty text takes one row.
			Assert.Equal(1, UserControlInvioce.CountRowsByFiledWidth("", 34));
			Assert.Equal(1, UserControlInvioce.CountRowsByFiledWidth(new string('a', 34), 34));
			Assert.Equal(2, UserControlInvioce.CountRowsByFiledWidth(new string('a', 35), 34));
			// 中文字符两个字节：36 字节按大票面 34 字节一行为 2 行，52 字节按小票面 25 字节一行为 3 行
			Assert.Equal(2, UserControlInvioce.CountRowsByFiledWidth(new string('中', 18), 34));
			Assert.Equal(3, UserControlInvioce.CountRowsByFiledWidth(new string('中', 26), 25));
		}
	}
}
