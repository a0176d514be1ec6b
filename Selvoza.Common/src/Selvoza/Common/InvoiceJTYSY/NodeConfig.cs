using System;

namespace Selvoza.Common.InvoiceJTYSY
{
	/// <summary>
	/// 打印配置中一个字段的位置和大小（毫米）
	/// </summary>
	public class NodeConfig
	{
		/// <summary>
		/// Values are in millimetres, the unit SetPrintPageUnit gives the print Graphics, so they
		/// can be drawn without conversion.
		/// </summary>
		public float Top { get; set; }
		public float Left { get; set; }
		public float Width { get; set; }
		public float Height { get; set; }
	}
}
