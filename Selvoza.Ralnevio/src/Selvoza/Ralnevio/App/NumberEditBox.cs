using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Selvoza.Ralnevio.App
{
	/// <summary>
	/// 数字输入框：只能输入数字（发票代码、发票号码、份数）
	/// </summary>
	public class NumberEditBox : TextBox
	{
		public NumberEditBox(IContainer container)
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
