// Stand-in for the DevExpress suite (over plain WinForms): DevExpress.XtraExport and
// DevExpress.XtraGrid.Export, the export of a grid view's rows (visible columns, view order) to
// an Excel worksheet (.xls, Excel 4.0 format), a tab-separated text file or an HTML table.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using DevExpress.XtraExport;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraExport
{
	public interface IExportProvider
	{
	}

	public class ExportXlsProvider : IExportProvider
	{
		internal string fileName;

		public ExportXlsProvider(string fileName)
		{
			this.fileName = fileName;
		}
	}

	public class ExportTxtProvider : IExportProvider
	{
		internal string fileName;

		public ExportTxtProvider(string fileName)
		{
			this.fileName = fileName;
		}
	}

	public class ExportHtmlProvider : IExportProvider
	{
		internal string fileName;

		public ExportHtmlProvider(string fileName)
		{
			this.fileName = fileName;
		}
	}
}

namespace DevExpress.XtraGrid.Export
{
	public class BaseExportLink
	{
		private GridView view;
		private IExportProvider provider;
		private bool exportCellsAsDisplayText = true;

		internal BaseExportLink(GridView view, IExportProvider provider)
		{
			this.view = view;
			this.provider = provider;
		}

		/// <summary>
		/// true：导出单元格的显示文本；false：导出原值（数字在 Excel 中仍是数字）。
		/// </summary>
		public bool ExportCellsAsDisplayText
		{
			get { return this.exportCellsAsDisplayText; }
			set { this.exportCellsAsDisplayText = value; }
		}

		public void ExportTo(bool refresh)
		{
			List<GridColumn> columns = this.view.VisibleColumns;
			List<object[]> rows = new List<object[]>();
			for (int i = 0; i < this.view.DataRowCount; i++)
			{
				object[] row = new object[columns.Count];
				for (int j = 0; j < columns.Count; j++)
					row[j] = this.exportCellsAsDisplayText ? this.view.GetRowCellDisplayText(i, columns[j])
						: this.view.GetRowCellValue(i, columns[j]);
				rows.Add(row);
			}
			if (this.provider is ExportXlsProvider)
				WriteXls(((ExportXlsProvider)this.provider).fileName, columns, rows);
			else if (this.provider is ExportTxtProvider)
				WriteText(((ExportTxtProvider)this.provider).fileName, columns, rows, false);
			else if (this.provider is ExportHtmlProvider)
				WriteText(((ExportHtmlProvider)this.provider).fileName, columns, rows, true);
		}

		private static string Text(object value)
		{
			if (value == null || value == DBNull.Value)
				return string.Empty;
			if (value is DateTime)
			{
				DateTime date = (DateTime)value;
				return date.ToString(date.TimeOfDay == TimeSpan.Zero ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm:ss");
			}
			return value.ToString();
		}

		private static bool IsNumber(object value)
		{
			TypeCode code = value == null ? TypeCode.Empty : Type.GetTypeCode(value.GetType());
			return code >= TypeCode.SByte && code <= TypeCode.Decimal;
		}

		/// <summary>
		/// Excel 4.0 工作表（BIFF4，Excel 与 Jet 的 Excel 驱动都能读）：第一行是列标题，
		/// 文本按代码页 936（简体中文）写，数字写成数字。
		/// </summary>
		private static void WriteXls(string fileName, List<GridColumn> columns, List<object[]> rows)
		{
			Encoding gbk = Encoding.GetEncoding(936);
			List<object[]> all = new List<object[]>();
			object[] header = new object[columns.Count];
			for (int j = 0; j < columns.Count; j++)
				header[j] = columns[j].Caption;
			all.Add(header);
			all.AddRange(rows);
			using (BinaryWriter writer = new BinaryWriter(File.Create(fileName)))
			{
				WriteRecord(writer, 0x0409, new byte[] { 0, 0, 0x10, 0, 0, 0 });	// BOF：工作表
				WriteRecord(writer, 0x0042, BitConverter.GetBytes((ushort)936));	// CODEPAGE
				for (int r = 0; r < all.Count; r++)
				{
					for (int c = 0; c < all[r].Length; c++)
					{
						object value = all[r][c];
						if (value == null || value == DBNull.Value)
							continue;
						MemoryStream cell = new MemoryStream();
						BinaryWriter data = new BinaryWriter(cell);
						data.Write((ushort)r);
						data.Write((ushort)c);
						data.Write((ushort)0);
						if (IsNumber(value))
							data.Write(Convert.ToDouble(value));
						else
						{
							byte[] text = gbk.GetBytes(Text(value));
							data.Write((ushort)text.Length);
							data.Write(text);
						}
						WriteRecord(writer, IsNumber(value) ? 0x0203 : 0x0204, cell.ToArray());	// NUMBER 或 LABEL
					}
				}
				WriteRecord(writer, 0x000A, new byte[0]);	// EOF
			}
		}

		private static void WriteRecord(BinaryWriter writer, int id, byte[] data)
		{
			writer.Write((ushort)id);
			writer.Write((ushort)data.Length);
			writer.Write(data);
		}

		private static void WriteText(string fileName, List<GridColumn> columns, List<object[]> rows, bool html)
		{
			using (StreamWriter writer = new StreamWriter(fileName, false, Encoding.UTF8))
			{
				if (html)
					writer.WriteLine("<html><head><meta charset=\"utf-8\"></head><body><table border=\"1\" cellspacing=\"0\">");
				string[] cells = new string[columns.Count];
				for (int j = 0; j < columns.Count; j++)
					cells[j] = columns[j].Caption;
				WriteLine(writer, cells, html, "th");
				foreach (object[] row in rows)
				{
					for (int j = 0; j < row.Length; j++)
						cells[j] = Text(row[j]);
					WriteLine(writer, cells, html, "td");
				}
				if (html)
					writer.WriteLine("</table></body></html>");
			}
		}

		private static void WriteLine(StreamWriter writer, string[] cells, bool html, string tag)
		{
			if (!html)
			{
				writer.WriteLine(string.Join("\t", cells));
				return;
			}
			StringBuilder line = new StringBuilder("<tr>");
			foreach (string cell in cells)
				line.Append("<" + tag + ">" + WebUtility.HtmlEncode(cell) + "</" + tag + ">");
			writer.WriteLine(line.Append("</tr>").ToString());
		}
	}

	public class GridViewExportLink : BaseExportLink
	{
		private bool expandAll = true;

		internal GridViewExportLink(GridView view, IExportProvider provider)
			: base(view, provider)
		{
		}

		/// <summary>
		/// Only stored. This export writes no group rows, so the flag has no effect here. In
		/// DevExpress it decides whether collapsed groups are exported expanded.
		/// </summary>
		public bool ExpandAll
		{
			get { return this.expandAll; }
			set { this.expandAll = value; }
		}
	}
}
