// Stand-in for the DevExpress suite (over plain WinForms): DevExpress.XtraPrinting, the print
// preview of a grid. The link takes the grid's rows (display text of the visible columns) and
// the header/footer texts its handlers draw; the preview is a WinForms PrintPreviewDialog over
// a System.Drawing.Printing document, so printing goes to the chosen printer.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraPrinting
{
	/// <summary>
	/// 可打印的控件（GridControl）。
	/// </summary>
	public interface IPrintable
	{
	}

	public enum PageInfo
	{
		None,
		NumberOfTotal
	}

	public enum BorderSide
	{
		None
	}

	public enum BrickAlignment
	{
		None,
		Center
	}

	/// <summary>
	/// 页眉/页脚中的一段文字；NumberOfTotal 时 format 的 {0} 是页码、{1} 是总页数。
	/// </summary>
	public class PageInfoBrick
	{
		internal PageInfo info;
		internal string format;
		internal Font font;
		internal Color color;
		internal float height;
		private BrickAlignment alignment;
		private bool autoWidth;

		internal PageInfoBrick(PageInfo info, string format, Font font, Color color, float height)
		{
			this.info = info;
			this.format = format;
			this.font = font;
			this.color = color;
			this.height = height;
		}

		public BrickAlignment Alignment
		{
			get { return this.alignment; }
			set { this.alignment = value; }
		}

		/// <summary>
		/// Never read when drawing, whereas in DevExpress it sizes the brick to fit its text.
		/// </summary>
		public bool AutoWidth
		{
			get { return this.autoWidth; }
			set { this.autoWidth = value; }
		}
	}

	/// <summary>
	/// 页眉/页脚区的画布：记下画入的文字，每页输出一次。
	/// 区内各段都从区顶开始（调用者用开头的换行把后一段推到下面），区高取最高的一段。
	/// </summary>
	public class BrickGraphics
	{
		internal List<PageInfoBrick> bricks = new List<PageInfoBrick>();
		private Font font;
		private Color foreColor = Color.Black;
		private Color backColor = Color.Transparent;
		private GraphicsUnit pageUnit = GraphicsUnit.Document;

		public Font DefaultFont
		{
			get { return Control.DefaultFont; }
		}

		public Font Font
		{
			get { return this.font == null ? this.DefaultFont : this.font; }
			set { this.font = value; }
		}

		public Color ForeColor
		{
			get { return this.foreColor; }
			set { this.foreColor = value; }
		}

		/// <summary>
		/// Never used when drawing, whereas DevExpress fills the brick's background with it.
		/// </summary>
		public Color BackColor
		{
			get { return this.backColor; }
			set { this.backColor = value; }
		}

		/// <summary>
		/// Stored but never used when drawing, whereas in DevExpress this unit sets how brick
		/// coordinates are read.
		/// </summary>
		public GraphicsUnit PageUnit
		{
			get { return this.pageUnit; }
			set { this.pageUnit = value; }
		}

		/// <summary>
		/// 画一段文字；rect 只用其高度（屏幕像素），宽度总是整页宽。
		/// </summary>
		public PageInfoBrick DrawPageInfo(PageInfo pageInfo, string format, Color foreColor, RectangleF rect, BorderSide sides)
		{
			// Only rect's height is kept and sides is ignored, whereas DevExpress places the brick
			// at rect with those borders.
			PageInfoBrick brick = new PageInfoBrick(pageInfo, format, this.Font, foreColor, rect.Bottom);
			this.bricks.Add(brick);
			return brick;
		}

		private static string Text(PageInfoBrick brick, int page, int pages)
		{
			return brick.info == PageInfo.NumberOfTotal ? string.Format(brick.format, page, pages) : brick.format;
		}

		/// <summary>
		/// 区高（页面单位，每 1/100 英寸 scale 个）：给定的高度（屏幕像素）与文字实际所需的高度取大者。
		/// </summary>
		internal float Height(Graphics graphics, float width, float scale)
		{
			float height = 0;
			foreach (PageInfoBrick brick in this.bricks)
				height = Math.Max(height, Math.Max(brick.height * 100f / 96f * scale,
					graphics.MeasureString(Text(brick, 1, 1), brick.font, (int)width).Height));
			return height;
		}

		internal void Draw(Graphics graphics, RectangleF area, int page, int pages)
		{
			foreach (PageInfoBrick brick in this.bricks)
			{
				using (StringFormat format = new StringFormat())
				using (Brush brush = new SolidBrush(brick.color))
				{
					format.Alignment = brick.Alignment == BrickAlignment.Center ? StringAlignment.Center : StringAlignment.Near;
					graphics.DrawString(Text(brick, page, pages), brick.font, brush, area, format);
				}
			}
		}
	}

	public class CreateAreaEventArgs : EventArgs
	{
		private BrickGraphics graph;

		internal CreateAreaEventArgs(BrickGraphics graph)
		{
			this.graph = graph;
		}

		public BrickGraphics Graph
		{
			get { return this.graph; }
		}
	}

	public delegate void CreateAreaEventHandler(object sender, CreateAreaEventArgs e);

	/// <summary>
	/// 页面设置。左右边距按毫米（调用者同时把 Graph.PageUnit 设为毫米）。
	/// </summary>
	public class XtraPageSettings
	{
		private PaperKind paperKind = PaperKind.A4;
		private int leftMargin = 25;
		private int rightMargin = 25;

		public PaperKind PaperKind
		{
			get { return this.paperKind; }
			set { this.paperKind = value; }
		}

		public int LeftMargin
		{
			get { return this.leftMargin; }
			set { this.leftMargin = value; }
		}

		public int RightMargin
		{
			get { return this.rightMargin; }
			set { this.rightMargin = value; }
		}
	}

	public class LinkCollection
	{
		private PrintingSystem printingSystem;

		internal LinkCollection(PrintingSystem printingSystem)
		{
			this.printingSystem = printingSystem;
		}

		public void Add(PrintableComponentLink link)
		{
			// Keeps only the last link added, unlike the DevExpress collection, which keeps every
			// link.
			this.printingSystem.link = link;
		}
	}

	/// <summary>
	/// 打印一个表格：CreateDocument 时取表格的行，并让页眉/页脚的处理程序各画一次。
	/// </summary>
	public class PrintableComponentLink
	{
		private IPrintable component;
		internal BrickGraphics header = new BrickGraphics();
		internal BrickGraphics footer = new BrickGraphics();
		internal List<GridColumn> columns = new List<GridColumn>();
		internal List<string[]> rows = new List<string[]>();
		internal Font font = Control.DefaultFont;

		public event CreateAreaEventHandler CreatePageHeaderArea;
		public event CreateAreaEventHandler CreatePageFooterArea;

		public IPrintable Component
		{
			get { return this.component; }
			set { this.component = value; }
		}

		public void CreateDocument()
		{
			this.header = new BrickGraphics();
			this.footer = new BrickGraphics();
			if (this.CreatePageHeaderArea != null)
				this.CreatePageHeaderArea(this, new CreateAreaEventArgs(this.header));
			if (this.CreatePageFooterArea != null)
				this.CreatePageFooterArea(this, new CreateAreaEventArgs(this.footer));
			this.rows.Clear();
			// Only a GridControl whose main view is a GridView gives rows here; DevExpress prints
			// any IPrintable component.
			GridControl grid = this.component as GridControl;
			GridView view = grid == null ? null : grid.MainView as GridView;
			this.columns = view == null ? new List<GridColumn>() : view.VisibleColumns;
			if (grid != null)
				this.font = grid.Font;
			for (int i = 0; view != null && i < view.DataRowCount; i++)
			{
				string[] row = new string[this.columns.Count];
				for (int j = 0; j < this.columns.Count; j++)
					row[j] = view.GetRowCellDisplayText(i, this.columns[j]);
				this.rows.Add(row);
			}
		}
	}

	public class PrintingSystem : Component
	{
		internal PrintableComponentLink link;
		private LinkCollection links;
		private BrickGraphics graph = new BrickGraphics();
		private XtraPageSettings pageSettings = new XtraPageSettings();
		private int page;
		private int pages;
		private int nextRow;

		public PrintingSystem()
		{
			this.links = new LinkCollection(this);
		}

		public LinkCollection Links
		{
			get { return this.links; }
		}

		public BrickGraphics Graph
		{
			get { return this.graph; }
		}

		public XtraPageSettings PageSettings
		{
			get { return this.pageSettings; }
		}

		/// <summary>
		/// 预览窗口（其工具栏可直接打印）。
		/// </summary>
		public DevExpress.XtraPrinting.Preview.PrintPreviewForm PreviewForm
		{
			get
			{
				PrintDocument document = new PrintDocument();
				PaperSize paper = null;
				try
				{
					foreach (PaperSize size in document.PrinterSettings.PaperSizes)
						if (size.Kind == this.pageSettings.PaperKind)
							paper = size;
				}
				catch (InvalidPrinterException)
				{
				}
				document.DefaultPageSettings.PaperSize = paper != null ? paper : new PaperSize("A4", 827, 1169);
				document.DefaultPageSettings.Margins = new Margins((int)(this.pageSettings.LeftMargin * 100 / 25.4),
					(int)(this.pageSettings.RightMargin * 100 / 25.4), 60, 60);
				document.BeginPrint += new PrintEventHandler(this.DocumentBeginPrint);
				document.PrintPage += new PrintPageEventHandler(this.DocumentPrintPage);
				DevExpress.XtraPrinting.Preview.PrintPreviewForm form = new DevExpress.XtraPrinting.Preview.PrintPreviewForm();
				form.Document = document;
				return form;
			}
		}

		private void DocumentBeginPrint(object sender, PrintEventArgs e)
		{
			this.page = 0;
			this.pages = 0;
			this.nextRow = 0;
		}

		private void DocumentPrintPage(object sender, PrintPageEventArgs e)
		{
			PrintableComponentLink link = this.link == null ? new PrintableComponentLink() : this.link;
			Graphics graphics = e.Graphics;
			//libgdiplus 画文字时不换算 PageUnit，文字按设备单位落下（打印机为磅，预览图为像素）：
			//页面单位取设备单位，边距（1/100 英寸）随之换算，线条和文字才对齐
			bool preview = ((PrintDocument)sender).PrintController.IsPreview;
			graphics.PageUnit = preview ? GraphicsUnit.Pixel : GraphicsUnit.Point;
			float scale = (preview ? graphics.DpiX : 72f) / 100f;
			Rectangle margin = e.MarginBounds;
			RectangleF area = new RectangleF(margin.X * scale, margin.Y * scale, margin.Width * scale, margin.Height * scale);
			float rowHeight = link.font.GetHeight(graphics) + 6 * scale;
			float headerHeight = link.header.Height(graphics, area.Width, scale);
			float footerHeight = link.footer.Height(graphics, area.Width, scale);
			float body = area.Height - headerHeight - footerHeight - rowHeight;
			int perPage = Math.Max(1, (int)(body / rowHeight));
			if (this.pages == 0)
				this.pages = Math.Max(1, (link.rows.Count + perPage - 1) / perPage);
			this.page++;
			link.header.Draw(graphics, new RectangleF(area.Left, area.Top, area.Width, headerHeight), this.page, this.pages);
			float y = area.Top + headerHeight;
			int total = 0;
			foreach (GridColumn column in link.columns)
				total += Math.Max(1, column.Width);
			using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap))
			{
				format.Trimming = StringTrimming.EllipsisCharacter;
				format.LineAlignment = StringAlignment.Center;
				string[] captions = new string[link.columns.Count];
				for (int j = 0; j < captions.Length; j++)
					captions[j] = link.columns[j].Caption;
				this.DrawRow(graphics, link, captions, area.Left, y, area.Width, rowHeight, total, format, true);
				y += rowHeight;
				for (int n = 0; n < perPage && this.nextRow < link.rows.Count; n++, this.nextRow++, y += rowHeight)
					this.DrawRow(graphics, link, link.rows[this.nextRow], area.Left, y, area.Width, rowHeight, total, format, false);
			}
			link.footer.Draw(graphics, new RectangleF(area.Left, area.Bottom - footerHeight, area.Width, footerHeight),
				this.page, this.pages);
			e.HasMorePages = this.nextRow < link.rows.Count;
		}

		private void DrawRow(Graphics graphics, PrintableComponentLink link, string[] cells, float x, float y, float width,
			float height, int total, StringFormat format, bool header)
		{
			for (int j = 0; j < cells.Length; j++)
			{
				float cellWidth = width * Math.Max(1, link.columns[j].Width) / total;
				RectangleF cell = new RectangleF(x, y, cellWidth, height);
				if (header)
					graphics.FillRectangle(Brushes.Gainsboro, cell);
				graphics.DrawRectangle(Pens.Black, cell.X, cell.Y, cell.Width, cell.Height);
				format.Alignment = header ? StringAlignment.Center : StringAlignment.Near;
				graphics.DrawString(cells[j], link.font, Brushes.Black, RectangleF.Inflate(cell, -2, 0), format);
				x += cellWidth;
			}
		}
	}
}

namespace DevExpress.XtraPrinting.Preview
{
	/// <summary>
	/// 打印预览窗口。
	/// </summary>
	public class PrintPreviewForm : PrintPreviewDialog
	{
		/// <summary>
		/// Mono 的预览窗口的打印按钮（工具栏第一个按钮）不打印：在这里把文档打印到它的打印机
		/// （预览时文档的打印控制器换成了预览用的，打印前换回标准的）。
		/// </summary>
		public PrintPreviewForm()
		{
			foreach (Control control in this.Controls)
			{
				ToolBar toolBar = control as ToolBar;
				if (toolBar != null)
					toolBar.ButtonClick += delegate(object sender, ToolBarButtonClickEventArgs e)
					{
						if (toolBar.Buttons.IndexOf(e.Button) == 0)
						{
							this.Document.PrintController = new StandardPrintController();
							this.Document.Print();
						}
					};
			}
		}
	}
}

namespace DevExpress.XtraPrinting.Localization
{
	/// <summary>
	/// 预览界面的本地化：只保存当前的本地化对象（WinForms 的预览窗口自带界面文字）。
	/// </summary>
	public class PreviewLocalizer
	{
		private static PreviewLocalizer active;

		public static PreviewLocalizer Active
		{
			get { return active; }
			set { active = value; }
		}
	}
}
