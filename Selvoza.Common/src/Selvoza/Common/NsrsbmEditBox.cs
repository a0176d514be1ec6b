using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Selvoza.Common
{
	/// <summary>
	/// 纳税人识别号输入框：只能输入字母和数字，字母转为大写
	/// </summary>
	public class NsrsbmEditBox : TextBox
	{
		public NsrsbmEditBox()
		{
			// Upper casing converts typed lowercase letters, which is why the key filter still
			// lets them through.
			this.CharacterCasing = CharacterCasing.Upper;
		}

		/// <summary>
		/// Designer constructor: the box joins the container so it is disposed with it.
		/// </summary>
		public NsrsbmEditBox(IContainer container) : this()
		{
			if (container != null)
				container.Add(this);
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			char c = e.KeyChar;
			// Only ASCII letters and digits pass. Control characters pass too, so pasted text is
			// not filtered here.
			if (!char.IsControl(c) && !(c >= '0' && c <= '9' || c >= 'A' && c <= 'Z' || c >= 'a' && c <= 'z'))
				e.Handled = true;
			base.OnKeyPress(e);
		}
	}
}
