using System;
using System.Collections;
using System.Drawing.Printing;

namespace Selvoza.Common.App.Util
{
	/// <summary>
	/// 打印机的自定义纸张（发票大、发票小等）。纸张按打印机登记，打印时用 GetPaperSize 取出
	/// （System.Drawing.Printing 的 PaperSize，宽高单位为百分之一英寸）。
	/// </summary>
	public class MJMCustomPrintForm
	{
		/// <summary>
		/// Keyed by printer name, "|" and paper name; access is shared, hence the locks.
		/// </summary>
		private static readonly Hashtable customPapers = new Hashtable();

		/// <summary>
		/// 在打印机上登记自定义纸张，同名纸张被替换
		/// </summary>
		/// <param name="printerName">打印机名</param>
		/// <param name="paperName">纸张名</param>
		/// <param name="widthMm">宽（毫米）</param>
		/// <param name="heightMm">高（毫米）</param>
		/// <param name="flag">原接口的附加选项，这里不使用</param>
		public static void AddCustomPaperSize(string printerName, string paperName, float widthMm, float heightMm, bool flag)
		{
			// Millimetres are converted to hundredths of an inch: 210 mm gives 826.77, which
			// rounds to 827.
			int width = (int)Math.Round(widthMm / 25.4f * 100f);
			int height = (int)Math.Round(heightMm / 25.4f * 100f);
			lock (customPapers)
			{
				customPapers[printerName + "|" + paperName] = new PaperSize(paperName, width, height);
			}
		}

		/// <summary>
		/// 取打印机上指定名称的纸张：先找打印机自带的纸张，再找登记的自定义纸张，都没有时返回 null
		/// </summary>
		public static PaperSize GetPaperSize(PrinterSettings settings, string paperName)
		{
			// A paper of the same name built into the printer wins over a registered one.
			// Enumeration throws InvalidPrinterException for a printer that isn't installed; the
			// registered paper is used then.
			try
			{
				foreach (PaperSize paperSize in settings.PaperSizes)
				{
					if (paperSize.PaperName == paperName)
						return paperSize;
				}
			}
			catch (InvalidPrinterException)
			{
			}
			lock (customPapers)
			{
				// Returns null when nothing is registered under this printer and paper name.
				return customPapers[settings.PrinterName + "|" + paperName] as PaperSize;
			}
		}
	}
}
