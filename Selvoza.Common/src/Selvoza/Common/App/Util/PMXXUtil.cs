using System;
using System.Text;

namespace Selvoza.Common.App.Util
{
	/// <summary>
	/// 票面信息工具
	/// </summary>
	public class PMXXUtil
	{
		private static readonly Encoding gbk = Encoding.GetEncoding(936);

		/// <summary>
		/// 字符串的字节长度（GBK 编码，一个中文字符算两个）
		/// </summary>
		public static int CountStrLength(string str)
		{
			if (str == null)
				return 0;
			return gbk.GetByteCount(str);
		}

		/// <summary>
		/// 转义 XML 特殊字符 &amp; &lt; &gt; &quot; &apos;
		/// </summary>
		public static string EscapingXmlSpecialChar(string str)
		{
			if (str == null)
				return string.Empty;
			return str.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;").Replace("'", "&apos;");
		}
	}
}
