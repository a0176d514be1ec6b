using System;
using System.Text;

namespace Selvoza.Common.App.Util
{
	/// <summary>
	/// 金额转换为人民币大写
	/// </summary>
	public class ConvertNumToRMB
	{
		private const string digits = "零壹贰叁肆伍陆柒捌玖";
		private const string units = "仟佰拾";
		private static readonly string[] sections = new string[] { "亿", "万", "" };

		/// <summary>
		/// 金额的大写，如 1203.05 为“壹仟贰佰零叁元零伍分”，0 为“零元整”（负号由调用者处理）
		/// </summary>
		public static string CmycurD(decimal num)
		{
			// Rounding to fen comes first, so 1.005 becomes 1.01 and the sign is dropped.
			num = Math.Round(Math.Abs(num), 2, MidpointRounding.AwayFromZero);
			// Three four-digit sections hold at most 999999999999 yuan.
			if (num >= 1000000000000M)
				return "溢出";
			long yuan = (long)Math.Floor(num);
			// This is exact because num has at most two decimals: 12.34 gives fen 34.
			int fen = (int)((num - yuan) * 100);
			if (yuan == 0 && fen == 0)
				return "零元整";

			StringBuilder result = new StringBuilder();
			// 整数部分按亿、万、元三节，每节四位
			string yuanText = yuan.ToString().PadLeft(12, '0');
			bool started = false;
			bool zero = false;
			for (int s = 0; s < 3; s++)
			{
				string section = yuanText.Substring(s * 4, 4);
				for (int i = 0; i < 4; i++)
				{
					int d = section[i] - '0';
					if (d == 0)
					{
						// A zero after a written digit leaves one pending 零 that is written before
						// the next digit, even across sections: 100000001 gives 壹亿零壹元整.
						zero = started;
						continue;
					}
					if (zero)
						result.Append('零');
					result.Append(digits[d]);
					if (i < 3)
						result.Append(units[i]);
					started = true;
					zero = false;
				}
				// An all-zero section gets no 万 or 亿, so 100000000 gives 壹亿元整.
				if (section != "0000")
					result.Append(sections[s]);
			}
			if (yuan > 0)
				result.Append('元');

			// 角、分
			int jiao = fen / 10;
			fen = fen % 10;
			if (jiao > 0)
				result.Append(digits[jiao]).Append('角');
			else if (yuan > 0 && fen > 0)
				result.Append('零');
			if (fen > 0)
				result.Append(digits[fen]).Append('分');
			else
				result.Append('整');
			return result.ToString();
		}
	}
}
