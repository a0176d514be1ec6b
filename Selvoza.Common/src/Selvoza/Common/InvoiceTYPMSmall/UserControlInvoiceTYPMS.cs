using System;
using System.Windows.Forms;
using Selvoza.Common.InvoiceTYPMBig;

namespace Selvoza.Common.InvoiceTYPMSmall
{
	/// <summary>
	/// 通用机打发票（小票面，发票种类 2、4、8）：与大票面相同，只是纸张 210×139.7 毫米，
	/// 付款单位名称每行 25 个字节，备注每行 68 个字节，可打印 12 行项目（见打印配置）。
	/// </summary>
	public class UserControlInvoiceTYPMS : UserControlInvoiceTYPMB
	{
		public UserControlInvoiceTYPMS()
		{
			// 25 bytes per line of payer name and a 180 mm print width for the small sheet.
			headTextLenght = 25;
			printWidth = 180f;
			printConfigName = "Selvoza.Common.TYPMSmall.InvoiceTYPMSmall.Config.PrintConfig.xml";
			// Boxes are searched recursively. Names that are not found are skipped, and each box
			// that is found gets 68 bytes.
			foreach (string name in new string[] { "textBoxBeiz1", "textBoxBeiz2", "textBoxBeiz3", "textBoxBeiz4", "textBoxBeiz5", "textBoxBZ4", "textBoxBZ5" })
				foreach (Control box in Controls.Find(name, true))
					(box as TextBox).MaxLength = 68;
		}
	}
}
