// Stand-in for the DevExpress suite (over plain WinForms): DevExpress.Utils, the styles and
// display formats. Styles are only stored; FormatInfo really formats the cell text.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DevExpress.Utils
{
	[Flags]
	public enum StyleOptions
	{
		StyleEnabled = 1,
		UseBackColor = 2,
		UseDrawFocusRect = 4,
		UseFont = 8,
		UseForeColor = 16,
		UseImage = 32
	}

	public enum HorzAlignment
	{
		Default,
		Near,
		Center,
		Far
	}

	public enum VertAlignment
	{
		Default,
		Center
	}

	public enum FormatType
	{
		None,
		Numeric,
		DateTime
	}

	/// <summary>
	/// 显示格式：FormatType 为 None 时原样显示，否则按 FormatString 格式化
	/// （"n2"、"yyyy-MM-dd" 这类格式，或含 "{0" 的复合格式）。
	/// </summary>
	public class FormatInfo
	{
		private string formatString = string.Empty;
		private FormatType formatType = FormatType.None;

		public string FormatString
		{
			get { return this.formatString; }
			set { this.formatString = value == null ? string.Empty : value; }
		}

		public FormatType FormatType
		{
			get { return this.formatType; }
			set { this.formatType = value; }
		}

		internal string Format(object value)
		{
			if (value == null || value == DBNull.Value)
				return string.Empty;
			if (this.formatType == FormatType.None || this.formatString.Length == 0)
				return value.ToString();
			// A string value (e.g. a text column shown with a numeric format) stays as it is.
			try
			{
				if (this.formatString.IndexOf("{0") >= 0)
					return string.Format(this.formatString, value);
				IFormattable f = value as IFormattable;
				return f == null ? value.ToString() : f.ToString(this.formatString, null);
			}
			catch (FormatException)
			{
				return value.ToString();
			}
		}
	}

	/// <summary>
	/// 表格样式（只保存，不参与绘制）。
	/// </summary>
	public class ViewStyle
	{
		internal string name;
		internal Font font;
		internal HorzAlignment hAlignment;
		internal Color backColor;
		internal Color foreColor;

		protected ViewStyle(string name, Font font, HorzAlignment hAlignment, Color backColor, Color foreColor)
		{
			this.name = name;
			this.font = font;
			this.hAlignment = hAlignment;
			this.backColor = backColor;
			this.foreColor = foreColor;
		}

		/// <summary>
		/// Only the name, font, alignment and colours are kept. parentName, imageListName, options,
		/// the use flags, vAlignment and image are dropped, unlike DevExpress, where the style
		/// keeps them.
		/// </summary>
		public ViewStyle(string name, string parentName, Font font, string imageListName, StyleOptions options,
			bool useBackColor, bool useForeColor, bool useFont, HorzAlignment hAlignment, VertAlignment vAlignment,
			Image image, Color backColor, Color foreColor)
			: this(name, font, hAlignment, backColor, foreColor)
		{
		}
	}

	public class ViewStyleEx : ViewStyle
	{
		internal Color backColor2;

		public ViewStyleEx(string name, string parentName, string imageListName, bool useBackColor, bool useForeColor,
			bool useFont, HorzAlignment hAlignment, VertAlignment vAlignment, Image image, Color backColor,
			Color foreColor, Color backColor2, LinearGradientMode gradientMode)
			: base(name, null, hAlignment, backColor, foreColor)
		{
			this.backColor2 = backColor2;
		}

		public ViewStyleEx(string name, string parentName, Color backColor, Color foreColor, Color backColor2,
			LinearGradientMode gradientMode)
			: base(name, null, HorzAlignment.Default, backColor, foreColor)
		{
			this.backColor2 = backColor2;
		}

		public ViewStyleEx(string name, string parentName, Font font, StyleOptions options, Color backColor,
			Color foreColor, Color backColor2, LinearGradientMode gradientMode)
			: base(name, font, HorzAlignment.Default, backColor, foreColor)
		{
			this.backColor2 = backColor2;
		}

		public ViewStyleEx(string name, string parentName, string imageListName, StyleOptions options,
			bool useBackColor, bool useForeColor, bool useFont, HorzAlignment hAlignment, VertAlignment vAlignment,
			Image image, Color backColor, Color foreColor, Color backColor2, LinearGradientMode gradientMode)
			: base(name, null, hAlignment, backColor, foreColor)
		{
			this.backColor2 = backColor2;
		}
	}
}
