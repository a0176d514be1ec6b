using System;
using System.Globalization;

namespace Selvoza.Common.App.Util
{
	/// <summary>
	/// 日历工具
	/// </summary>
	public class CalendarUtil
	{
		/// <summary>
		/// 取日期在当年中的周次（周一为一周的第一天，1月1日所在的周为第1周）
		/// </summary>
		public static int GetWeekOfYear(DateTime dt)
		{
			// Under this rule, late December can fall in week 53 or 54.
			return new GregorianCalendar().GetWeekOfYear(dt, CalendarWeekRule.FirstDay, DayOfWeek.Monday);
		}
	}
}
