using System;

namespace Selvoza.Common.App.Entities
{
	/// <summary>
	/// 商品项目（货品）信息，作为项目名称下拉框的选项
	/// </summary>
	public class ClassItemInfo
	{
		/// <summary>
		/// 货品名称
		/// </summary>
		public string Huopmc = string.Empty;
		/// <summary>
		/// 计量单位
		/// </summary>
		public string Danw = string.Empty;
		/// <summary>
		/// 单价
		/// </summary>
		public decimal Danj;
		/// <summary>
		/// 名称拼音缩写
		/// </summary>
		public string Mcpysx = string.Empty;
		/// <summary>
		/// 录入日期
		/// </summary>
		public DateTime Lrrq = DateTime.MinValue;

		/// <summary>
		/// 下拉框中显示货品名称
		/// </summary>
		public override string ToString()
		{
			return Huopmc;
		}
	}
}
