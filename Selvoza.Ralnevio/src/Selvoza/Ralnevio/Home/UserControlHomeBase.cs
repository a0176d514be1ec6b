using System;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using Selvoza.Common.App.Util;
using Selvoza.Data;

namespace Selvoza.Ralnevio.Home
{
	/// <summary>
	/// 主窗口主页模块（购票记录、发票库存、遗失发票、缴销发票）的基类
	/// </summary>
	public class UserControlHomeBase : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// 重新读取并显示数据，主窗口显示模块和“刷新”时调用
		/// </summary>
		public virtual void RefreshData()
		{
		}

		/// <summary>
		/// 打印预览的标题：第一个“\n\n”之前为主标题，之后为说明
		/// </summary>
		public virtual string ReportTitle()
		{
			// Empty main title, so the enterprise line becomes the description.
			return "\n\n" + GetReportQiyxx(52);
		}

		/// <summary>
		/// 报表的企业信息行：企业名称补足 width 个字节（汉字两个字节）后接纳税人识别号
		/// </summary>
		protected string GetReportQiyxx(int width)
		{
			string qymc = "企业名称：" + ApplicationManager.Instance.NSRMC;
			int length = PMXXUtil.CountStrLength(qymc);
			// At least four spaces even when the name exceeds width: with width 52 a 40-byte line
			// gets 12 spaces, a 60-byte one gets 4.
			return qymc + new string(' ', Math.Max(width - length, 4)) + "纳税人识别号：" + ApplicationManager.Instance.NSRSBM;
		}

		/// <summary>
		/// 打印预览和导出的表格：模块中的第一个表格（购票记录、发票库存等主表格）
		/// </summary>
		public GridControl ReportGrid
		{
			get { return FindGrid(this); }
		}

		private static GridControl FindGrid(Control parent)
		{
			foreach (Control control in parent.Controls)
			{
				// Depth-first in Controls order; null when the module holds no grid.
				GridControl grid = control as GridControl;
				if (grid == null)
					grid = FindGrid(control);
				if (grid != null)
					return grid;
			}
			return null;
		}

		/// <summary>
		/// 未申报的周次（年份后接周次，如 20245）：最早一张开具日期不在已申报所属期（SFJL）内的发票所在的周；
		/// 没有未申报的发票时为当前周。遗失、缴销登记前要求它等于当前周次。
		/// </summary>
		public static int LoadUnSBWeek()
		{
			object kprq = Database.Instance.ExecuteScalar2("select min(KPRQ) from KPJL where KPRQ is not null and not exists (select * from SFJL where SFJL.SSQS <= KPJL.KPRQ and SFJL.SSQZ >= KPJL.KPRQ)", null);
			DateTime date = kprq is DateTime ? (DateTime)kprq : DateTime.Now;
			// Week is not zero-padded: year 2024 week 5 gives 20245, week 12 gives 202412.
			return int.Parse(date.Year + "" + CalendarUtil.GetWeekOfYear(date));
		}
	}
}
