using System;
using System.Data;
using Selvoza.Data;
using Selvoza.Lib;

namespace Selvoza.Common
{
	/// <summary>
	/// 开票公共业务逻辑（月度检查、发票号码计算）
	/// </summary>
	public class ClassCommonPELSADEX
	{
		/// <summary>
		/// 取当前月度（未结转的月度）的开始时间和结束时间，没有月度时返回 null
		/// </summary>
		private static DateTime[] GetCurrentYdTime()
		{
			DataSet ds = new DataSet();
			Database.Instance.LoadTable(ds, "YD", "SELECT KSSJ, JSSJ FROM YD WHERE JZSJ IS NULL", null);
			DataTable table = ds.Tables["YD"];
			if (table.Rows.Count == 0 || table.Rows[0][0] == DBNull.Value || table.Rows[0][1] == DBNull.Value)
				return null;
			return new DateTime[] { Convert.ToDateTime(table.Rows[0][0]), Convert.ToDateTime(table.Rows[0][1]) };
		}

		/// <summary>
		/// 检查是否需要先做月结转：当前月度已结束（系统时间晚于月度结束时间）时提示并返回 false
		/// </summary>
		/// <param name="operation">要进行的操作名称</param>
		public static bool CheckIsNeedYJZ(string operation)
		{
			DateTime[] ydsj = GetCurrentYdTime();
			if (ydsj != null && DateTime.Now > ydsj[1])
			{
				StaticLib.PromptMsg("本月度(结束时间：" + ydsj[1].ToString("yyyy-MM-dd HH:mm:ss") + ")已结束，请先进行月结转，再" + operation + "！");
				return false;
			}
			return true;
		}

		/// <summary>
		/// 检查当前系统时间是否在当前月度的范围内，不在时提示并返回 false
		/// </summary>
		/// <param name="operation">要进行的操作名称</param>
		public static bool CheckSysTimeInYd(string operation)
		{
			DateTime[] ydsj = GetCurrentYdTime();
			DateTime now = DateTime.Now;
			if (ydsj != null && (now < ydsj[0] || now > ydsj[1]))
			{
				StaticLib.PromptMsg("当前系统时间不在本月度(" + ydsj[0].ToString("yyyy-MM-dd HH:mm:ss") + " 至 " + ydsj[1].ToString("yyyy-MM-dd HH:mm:ss") + ")范围内，不能" + operation + "！");
				return false;
			}
			return true;
		}

		/// <summary>
		/// 发票号码加上一个数，保持原来的位数，如 "00000150" 加 1 为 "00000151"
		/// </summary>
		public static string CurrentFaphmAddNum(string fphm, int num)
		{
			return (long.Parse(fphm.Trim()) + num).ToString().PadLeft(fphm.Trim().Length, '0');
		}
	}
}
