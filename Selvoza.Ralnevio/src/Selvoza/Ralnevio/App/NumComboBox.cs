using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Selvoza.Ralnevio.App
{
	/// <summary>
	/// 数字下拉框：可选择已有的值，输入时只能输入数字（发票代码）
	/// </summary>
	public class NumComboBox : ComboBox
	{
		public NumComboBox(IContainer container)
		{
			container.Add(this);
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			// Control keys such as Backspace still pass; any other key outside '0' to '9' is
			// marked handled and dropped.
			if (!char.IsControl(e.KeyChar) && (e.KeyChar < '0' || e.KeyChar > '9'))
				e.Handled = true;
			base.OnKeyPress(e);
		}
	}
}
