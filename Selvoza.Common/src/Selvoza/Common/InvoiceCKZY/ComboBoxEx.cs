using System;

namespace Selvoza.Common.InvoiceCKZY
{
	/// <summary>
	/// 出口专用发票控件的下拉框
	/// </summary>
	public class ComboBoxEx : Selvoza.Common.ComboBoxEx
	{
	}
}
