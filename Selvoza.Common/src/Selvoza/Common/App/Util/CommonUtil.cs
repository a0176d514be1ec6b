using System;

namespace Selvoza.Common.App.Util
{
	/// <summary>
	/// 通用工具
	/// </summary>
	public class CommonUtil
	{
		/// <summary>
		/// 北京时间（东八区），由本机时钟换算
		/// </summary>
		public static DateTime GetBeiJingTime()
		{
			// Kind stays Utc although the value holds UTC+8 wall time from the machine clock.
			return DateTime.UtcNow.AddHours(8);
		}

		/// <summary>
		/// 字符串中某子串出现的次数（不重叠计数）
		/// </summary>
		public static int CountCertainStrNum(string str, string certainStr)
		{
			if (string.IsNullOrEmpty(str) || string.IsNullOrEmpty(certainStr))
				return 0;
			int count = 0;
			// Search resumes after the whole match, so "aaaa" contains "aa" twice.
			for (int i = str.IndexOf(certainStr); i >= 0; i = str.IndexOf(certainStr, i + certainStr.Length))
				count++;
			return count;
		}
	}
}
