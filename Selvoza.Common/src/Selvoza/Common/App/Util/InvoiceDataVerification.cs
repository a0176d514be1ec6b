using System;

namespace Selvoza.Common.App.Util
{
	/// <summary>
	/// 发票数据校验
	/// </summary>
	public class InvoiceDataVerification
	{
		/// <summary>
		/// 校验纳税人识别号：可以不填；填写时应为15、18或20位字母或数字
		/// </summary>
		public static bool NsrsbmVerification(string nsrsbm)
		{
			string message;
			return NsrsbmVerification(nsrsbm, out message);
		}

		/// <summary>
		/// 校验纳税人识别号，不正确时 message 为错误提示，正确时为空串
		/// </summary>
		public static bool NsrsbmVerification(string nsrsbm, out string message)
		{
			message = string.Empty;
			// Empty or null counts as valid because the number is optional.
			if (nsrsbm == null || nsrsbm.Length == 0)
				return true;
			bool valid = nsrsbm.Length == 15 || nsrsbm.Length == 18 || nsrsbm.Length == 20;
			foreach (char c in nsrsbm)
			{
				// Only ASCII letters of either case and digits pass; full-width characters fail.
				if (!(c >= '0' && c <= '9' || c >= 'A' && c <= 'Z' || c >= 'a' && c <= 'z'))
					valid = false;
			}
			if (!valid)
				message = "纳税人识别号应为15、18或20位字母或数字！";
			return valid;
		}

		/// <summary>
		/// 校验税率：不小于0的数字
		/// </summary>
		public static bool ShuilVerification(string shuil)
		{
			decimal value;
			// Parsing uses the current culture; null or non-numeric text fails, and 0 passes.
			return decimal.TryParse(shuil, out value) && value >= 0;
		}
	}
}
