using System;
using System.Data;

namespace Selvoza.Ralnevio.BratchPrinting
{
	/// <summary>
	/// 批量打印第二步“确认导入的数据”的基类：宿主设置导入的Excel数据和开票种类，
	/// 调用 CheckDataSource 检验，通过后取开票记录表和项目明细表
	/// </summary>
	public class UserControlQrsjBase : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// 从Excel文件读出的数据（ClassDataExcel.LoadData*FromExcel）
		/// </summary>
		public DataSet userControDataSet;

		private string kpzl = string.Empty;

		/// <summary>
		/// 开票种类
		/// </summary>
		public string KPZL
		{
			get { return this.kpzl; }
			set { this.kpzl = value; }
		}

		/// <summary>
		/// 检验导入的数据，返回错误信息（为空表示通过）
		/// </summary>
		public virtual string CheckDataSource()
		{
			return string.Empty;
		}

		/// <summary>
		/// 开票记录信息表
		/// </summary>
		public virtual DataTable DataTableKPJL()
		{
			return null;
		}

		/// <summary>
		/// 项目明细信息表
		/// </summary>
		public virtual DataTable DataTableXMMX()
		{
			return null;
		}

		/// <summary>
		/// 检验数字列
		/// </summary>
		/// <param name="lsh">流水号（幼托缴费为行号）</param>
		/// <param name="filedName">列名</param>
		/// <param name="filedValue">值</param>
		/// <param name="allowDecimal">是否允许小数</param>
		/// <param name="allowZero">是否允许为0</param>
		/// <returns>错误信息，为空表示通过</returns>
		protected string CheckNumberFiled(string lsh, string filedName, string filedValue, bool allowDecimal, bool allowZero)
		{
			string fp = this.KPZL == "7" ? "第" + lsh + "条发票" : "流水号为" + lsh + "的发票";
			decimal value;
			if (!decimal.TryParse(filedValue, out value))
				return fp + "“" + filedName + "”应为数字！";
			if (!allowDecimal && value != decimal.Truncate(value))
				return fp + "“" + filedName + "”应为整数！";
			if (value < 0 || (value == 0 && !allowZero))
				return fp + "“" + filedName + "”应大于" + (allowZero ? "等于" : "") + "0！";
			return string.Empty;
		}
	}
}
