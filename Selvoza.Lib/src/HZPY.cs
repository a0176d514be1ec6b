using System;
using System.Text;

namespace Selvoza.Lib
{
	/// <summary>
	/// 汉字拼音：取汉字的拼音首字母（拼音缩写）
	/// </summary>
	public class HZPY
	{
		//GB2312 一级汉字按拼音排序，各声母第一个汉字的区位码
		private static readonly int[] areaCodes = new int[] {
			0xB0A1, 0xB0C5, 0xB2C1, 0xB4EE, 0xB6EA, 0xB7A2, 0xB8C1, 0xB9FE, 0xBBF7, 0xBFA6, 0xC0AC, 0xC2E8,
			0xC4C3, 0xC5B6, 0xC5BE, 0xC6DA, 0xC8BB, 0xC8F6, 0xCBFA, 0xCDDA, 0xCEF4, 0xD1B9, 0xD4D1, 0xD7FA };
		private const string letters = "ABCDEFGHJKLMNOPQRSTWXYZ";

		/// <summary>
		/// 取拼音缩写：汉字取首字母，字母和数字保留（大写），其他字符略去
		/// </summary>
		public static string ConvertToPYSX(string text)
		{
			if (text == null)
				return "";
			Encoding gb2312 = Encoding.GetEncoding(936);
			StringBuilder sb = new StringBuilder();
			foreach (char c in text)
			{
				// ASCII letters and digits are kept in upper case; all other ASCII characters are
				// dropped.
				if (c < 0x80)
				{
					if (char.IsLetterOrDigit(c))
						sb.Append(char.ToUpper(c));
					continue;
				}
				byte[] bytes = gb2312.GetBytes(c.ToString());
				// Characters outside code page 936 encode as a one-byte '?' and are skipped here.
				if (bytes.Length != 2)
					continue;
				int code = bytes[0] * 256 + bytes[1];
				for (int i = 0; i < letters.Length; i++)
				{
					// Only codes from 0xB0A1 up to 0xD7F9 get a letter. For example, bytes B0 C5
					// give 0xB0C5, which maps to B. Other double-byte codes add nothing.
					if (code >= areaCodes[i] && code < areaCodes[i + 1])
					{
						sb.Append(letters[i]);
						break;
					}
				}
			}
			return sb.ToString();
		}
	}
}
