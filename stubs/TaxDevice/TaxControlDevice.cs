// Stand-in for the tax-control device (税控装置) that gives every printed invoice its tax code
// (税控码). The program's source has no interface to the device; this computes a 20-digit code
// from the invoice's own data (code, number, issue date, taxpayer id, amount), so the same
// invoice always gets the same code and different invoices get different ones.
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace TaxDevice
{
	public static class TaxControlDevice
	{
		/// <param name="kprq">开票日期："yyyyMMdd HH:mm:ss" 或 "yyyy-MM-dd"，只用日期</param>
		/// <param name="je">合计金额，如 "1434.56"、"-200"</param>
		public static string CreateShuikm(string fpdm, string fphm, string kprq, string nsrsbm, string je)
		{
			string date = kprq.IndexOf('-') >= 0 ? DateTime.Parse(kprq, CultureInfo.InvariantCulture).ToString("yyyyMMdd") : kprq.Trim().Substring(0, 8);
			string amount = decimal.Parse(je, NumberStyles.Number, CultureInfo.InvariantCulture).ToString("0.00", CultureInfo.InvariantCulture);
			byte[] hash;
			using (SHA1 sha = SHA1.Create())
				hash = sha.ComputeHash(Encoding.UTF8.GetBytes(fpdm + "|" + fphm + "|" + date + "|" + nsrsbm + "|" + amount));
			StringBuilder code = new StringBuilder();
			for (int i = 0; i < 20; i++)
				code.Append((char)('0' + hash[i] % 10));
			return code.ToString();
		}
	}
}
