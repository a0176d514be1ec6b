using System;
using System.Windows.Forms;

namespace Selvoza.Common
{
	/// <summary>
	/// 发票控件的单位名称下拉框（选项为 ClassClientInfo）
	/// </summary>
	public class ComboBoxEx : ComboBox
	{
	}
}
