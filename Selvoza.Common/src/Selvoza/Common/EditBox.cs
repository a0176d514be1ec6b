using System;
using System.Globalization;
using System.Windows.Forms;

namespace Selvoza.Common
{
	/// <summary>
	/// 金额输入框：只能输入数字和小数点（允许负数时可在开头输入负号）
	/// </summary>
	public class EditBox : TextBox
	{
		/// <summary>
		/// 是否允许负数
		/// </summary>
		public bool IsCanNegative = false;
		/// <summary>
		/// 设置 Value 时是否按 DecimalFormat 格式显示
		/// </summary>
		public bool ShowFormatStyle = true;
		/// <summary>
		/// 显示格式
		/// </summary>
		public string DecimalFormat = "#,##0.00";
		/// <summary>
		/// 内容是否被修改过
		/// </summary>
		public bool IsModified = false;
		/// <summary>
		/// 值为 0 时是否显示为空
		/// </summary>
		public bool NullIfZero = false;

		/// <summary>
		/// 数值，文本为空或不是数字时为 0
		/// </summary>
		public decimal Value
		{
			get
			{
				decimal value;
				// Parses with NumberStyles.Number in the current culture, so text shown with
				// DecimalFormat's thousands separators reads back: "1,234.50" gives 1234.50. Empty
				// or unparsable text gives 0.
				return decimal.TryParse(this.Text, NumberStyles.Number, CultureInfo.CurrentCulture, out value) ? value : 0;
			}
			set
			{
				// Assigning Text raises OnTextChanged, so setting Value also sets IsModified to
				// true.
				if (NullIfZero && value == 0)
					this.Text = string.Empty;
				else
					this.Text = ShowFormatStyle ? value.ToString(DecimalFormat) : value.ToString();
			}
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			char c = e.KeyChar;
			// Control characters pass so backspace and Ctrl+V still work. Pasted text is not
			// filtered here.
			if (!char.IsControl(c) && !char.IsDigit(c))
			{
				// 小数点只能有一个，负号只能在开头
				bool valid = (c == '.' && this.Text.IndexOf('.') < 0)
					|| (c == '-' && IsCanNegative && this.SelectionStart == 0 && this.Text.IndexOf('-') < 0);
				// The dot test looks at the whole text, so a dot cannot be typed over a selection
				// that already contains one.
				e.Handled = !valid;
			}
			base.OnKeyPress(e);
		}

		protected override void OnTextChanged(EventArgs e)
		{
			IsModified = true;
			base.OnTextChanged(e);
		}
	}
}
