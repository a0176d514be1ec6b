using System;

namespace Selvoza.Common.App.Entities
{
	/// <summary>
	/// 往来单位（客户）信息，作为单位名称下拉框的选项
	/// </summary>
	public class ClassClientInfo
	{
		/// <summary>
		/// 单位名称
		/// </summary>
		public string Khmc;
		/// <summary>
		/// 纳税人识别号
		/// </summary>
		public string Nsrsbm;
		/// <summary>
		/// 名称拼音缩写
		/// </summary>
		public string Mcpysx = string.Empty;
		/// <summary>
		/// 录入日期
		/// </summary>
		public DateTime Lrrq = DateTime.MinValue;

		public ClassClientInfo(string khmc, string nsrsbm)
		{
			this.Khmc = khmc == null ? string.Empty : khmc;
			this.Nsrsbm = nsrsbm == null ? string.Empty : nsrsbm;
		}

		/// <summary>
		/// 下拉框中显示单位名称
		/// </summary>
		public override string ToString()
		{
			return Khmc;
		}
	}
}
