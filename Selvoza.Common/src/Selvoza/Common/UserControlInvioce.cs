using System;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;
using Selvoza.Common.App.Entities;
using Selvoza.Common.App.Util;
using Selvoza.Data;

namespace Selvoza.Common
{
	/// <summary>
	/// 发票控件的基类：开票窗口通过这里的虚方法填写、校验、保存和打印发票
	/// </summary>
	public class UserControlInvioce : UserControl
	{
		#region 状态
		/// <summary>
		/// 只读显示（浏览、查看已开发票）
		/// </summary>
		protected bool bShown;
		/// <summary>
		/// 特殊退票
		/// </summary>
		protected bool bTstuip;
		/// <summary>
		/// 重打发票
		/// </summary>
		protected bool bChongD;
		/// <summary>
		/// 税控码
		/// </summary>
		protected string shuikm = string.Empty;
		private InvoiceCommonDatas invoiceCommomDatas = new InvoiceCommonDatas();

		protected ClassClientInfo[] clientInfos;
		protected ClassClientInfo[] daiKClientInfos;
		protected ClassItemInfo[] itemInfos;

		public bool IsShown
		{
			get { return bShown; }
			set { bShown = value; }
		}

		public bool TSTuiP
		{
			get { return bTstuip; }
			set { bTstuip = value; }
		}

		public bool IsChongD
		{
			get { return bChongD; }
			set { bChongD = value; }
		}

		/// <summary>
		/// 发票内容是否有未保存的修改
		/// </summary>
		public bool NeedSave { get; set; }

		/// <summary>
		/// 合计金额（退票为负数）
		/// </summary>
		public decimal INVOICE_JE { get; protected set; }

		/// <summary>
		/// NeedSave 变化时触发
		/// </summary>
		public event EventHandler OnStateChanged;

		protected InvoiceCommonDatas InvoiceCommomDatas
		{
			get { return invoiceCommomDatas; }
		}

		public ApplicationManager Manager
		{
			get { return ApplicationManager.Instance; }
		}
		#endregion

		#region 打印和界面资源
		/// <summary>
		/// 备注展开/折叠图标：imageList1 为展开，imageList2 为折叠；0 普通，1 鼠标悬停，2 点击后
		/// </summary>
		protected ImageList imageList1;
		protected ImageList imageList2;
		/// <summary>
		/// 打印字体：页面按毫米绘制（SetPrintPageUnit），字号也按毫米给出，9 磅 = 9 × 25.4 / 72 毫米
		/// </summary>
		protected Font PMInfoFont = new Font("宋体", 9f * 25.4f / 72f);
		/// <summary>
		/// 9 pt = 9 × 25.4 / 72 ≈ 3.175 mm, in the millimetre units set by SetPrintPageUnit.
		/// </summary>
		protected Font PMInfoValueFont = new Font("宋体", 9f * 25.4f / 72f);
		protected Font PMInfoHTFont = new Font("黑体", 9f * 25.4f / 72f);
		protected Brush BlackBlush = Brushes.Black;
		/// <summary>
		/// 打印时一行文字的高度（毫米）
		/// </summary>
		protected float fontHeight = 4f;
		#endregion

		public UserControlInvioce()
		{
			imageList1 = CreateToggleImages(true);
			imageList2 = CreateToggleImages(false);
		}

		private static ImageList CreateToggleImages(bool expanded)
		{
			ImageList images = new ImageList();
			images.ImageSize = new Size(16, 16);
			// The colour order fixes the image indexes: 0 gray, 1 royal blue, 2 navy.
			foreach (Color color in new Color[] { Color.Gray, Color.RoyalBlue, Color.Navy })
			{
				Bitmap bitmap = new Bitmap(16, 16);
				using (Graphics g = Graphics.FromImage(bitmap))
				using (Brush brush = new SolidBrush(color))
				{
					g.SmoothingMode = SmoothingMode.AntiAlias;
					// 展开时箭头向上（点击折叠），折叠时箭头向下
					g.FillPolygon(brush, expanded
						? new Point[] { new Point(3, 11), new Point(13, 11), new Point(8, 4) }
						: new Point[] { new Point(3, 5), new Point(13, 5), new Point(8, 12) });
				}
				images.Images.Add(bitmap);
			}
			return images;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// BlackBlush is the shared Brushes.Black and is not disposed. Only the image lists
				// and fonts this control created are disposed.
				imageList1.Dispose();
				imageList2.Dispose();
				PMInfoFont.Dispose();
				PMInfoValueFont.Dispose();
				PMInfoHTFont.Dispose();
			}
			base.Dispose(disposing);
		}

		protected void OnState()
		{
			if (OnStateChanged != null)
				OnStateChanged(this, EventArgs.Empty);
		}

		#region 发票控件的公共接口（子类重写）
		public virtual void SetInvoiceCommomDatas(InvoiceCommonDatas datas)
		{
			// The field is never left null; a null argument gets a fresh instance.
			invoiceCommomDatas = datas == null ? new InvoiceCommonDatas() : datas;
		}

		public virtual void SetClientInfos(ClassClientInfo[] clientinfos)
		{
			clientInfos = clientinfos;
		}

		public virtual void SetDaikClientInfos(ClassClientInfo[] clientinfos)
		{
			daiKClientInfos = clientinfos;
		}

		public virtual void SetItemInfos(ClassItemInfo[] iteminfos)
		{
			itemInfos = iteminfos;
		}

		/// <summary>
		/// 设置复核人下拉框的开票人名单
		/// </summary>
		public virtual void SetKaprInfos(string[] kprinfos)
		{
		}

		/// <summary>
		/// 设置打印用的税控码
		/// </summary>
		public virtual void SetShuikm(string skm)
		{
			shuikm = skm == null ? string.Empty : skm;
		}

		/// <summary>
		/// 校验界面输入的发票数据
		/// </summary>
		public virtual bool CheckingInvoiceData(bool isOnPrint)
		{
			return true;
		}

		/// <summary>
		/// 票面信息 XML
		/// </summary>
		public virtual string GetInvoiceUIInfos()
		{
			return string.Empty;
		}

		public virtual void SetInvoiceByLocalInfos(string xmlinfo, short pmxxbb)
		{
		}

		public virtual void SetInvoiceForShown(string xmlinfo, short pmxxbb)
		{
		}

		public virtual void SetInvoiceByDataSource(string fpdm, string fphm, string hymc, DataRow kpjlRow, DataRow[] xmmxRows)
		{
		}

		public virtual void DisabledUIInputControl()
		{
		}

		public virtual void UpdateControlInfos()
		{
		}

		/// <summary>
		/// 发票保存后，当前内容即为已保存内容
		/// </summary>
		public virtual void SyncNewMxToOriginalTable()
		{
			NeedSave = false;
			OnState();
		}

		public virtual bool NeedPromptOnClose()
		{
			return NeedSave;
		}

		/// <summary>
		/// 打印发票（调用者已用 SetPrintPageUnit 把单位设为毫米）
		/// </summary>
		public virtual void SetInvoiceData(Graphics g)
		{
		}

		/// <summary>
		/// 打印前把一个单位设为 1 毫米。不用 PageUnit = Millimeter：Mono 的 libgdiplus 画文字时不换算
		/// PageUnit，文字按设备单位（打印机为磅，预览图为像素）落下；世界变换则文字和线条都换算。
		/// </summary>
		/// <param name="preview">打印预览（画到位图上）</param>
		public static void SetPrintPageUnit(Graphics g, bool preview)
		{
			g.PageUnit = preview ? GraphicsUnit.Pixel : GraphicsUnit.Point;
			// In preview the scale is DpiX / 25.4, so 96 dpi gives about 3.78 pixels per mm. On
			// the printer it is 72 / 25.4 ≈ 2.835 points per mm.
			float scale = (preview ? g.DpiX : 72f) / 25.4f;
			// This multiplies the existing transform, so call it once per Graphics before drawing.
			g.ScaleTransform(scale, scale);
		}

		public virtual void SetFocusControl()
		{
		}

		public virtual void DeleteSelectedItem()
		{
		}
		#endregion

		#region 子类使用的方法
		/// <summary>
		/// Ctrl+S：开票窗口（KeyPreview）已处理保存，这里不再重复
		/// </summary>
		protected virtual void Save()
		{
		}

		/// <summary>
		/// Ctrl+P：开票窗口（KeyPreview）已处理打印，这里不再重复
		/// </summary>
		protected virtual void Print()
		{
		}

		protected float CountFiledValueWidth(Graphics g, string text, Font font)
		{
			// Null text measures as an empty string.
			return g.MeasureString(text == null ? string.Empty : text, font).Width;
		}

		protected float CountFiledValueHeight(Graphics g, string text, Font font)
		{
			return g.MeasureString(text == null ? string.Empty : text, font).Height;
		}

		/// <summary>
		/// 文字按每行 width 个字节（中文两个）折行后的行数，至少一行
		/// </summary>
		public static int CountRowsByFiledWidth(string text, int width)
		{
			int length = PMXXUtil.CountStrLength(text);
			// Width 0 or less means no wrapping, so the result is one line.
			if (width <= 0 || length <= width)
				return 1;
			// Ceiling division: 51 bytes at width 25 gives (51 + 24) / 25 = 3 lines.
			return (length + width - 1) / width;
		}

		/// <summary>
		/// 金额文本去掉千分位，至少两位小数，如 "1,234.5" 为 "1234.50"；空串或非数字原样返回
		/// </summary>
		protected string FormatJineStr(string jine)
		{
			decimal value;
			if (jine == null || !decimal.TryParse(jine, NumberStyles.Number, CultureInfo.CurrentCulture, out value))
				return jine;
			// Equality with the two-place rounding adds zeros only when needed: 1234.5 gives
			// "1234.50", while 1234.567 keeps its three places.
			return value == Math.Round(value, 2) ? value.ToString("0.00") : value.ToString();
		}

		/// <summary>
		/// 会破坏票面信息和数据库语句的字符
		/// </summary>
		private const string specialCharacters = "'\"<>&";

		/// <summary>
		/// 输入的字符是否要拒绝（控制键不拒绝，以便退格、粘贴等）
		/// </summary>
		/// <param name="keyChar">字符</param>
		/// <param name="allowSpace">是否允许空格</param>
		protected bool KeyIsSpecialCharacter(int keyChar, bool allowSpace)
		{
			// Space is decided before the list, so allowSpace alone governs it.
			if (keyChar == ' ')
				return !allowSpace;
			return specialCharacters.IndexOf((char)keyChar) >= 0;
		}

		/// <summary>
		/// 去掉粘贴文本中的回车、换行、制表符和特殊字符
		/// </summary>
		protected string RemoveSpecialCharacter(string text)
		{
			if (text == null)
				return string.Empty;
			System.Text.StringBuilder result = new System.Text.StringBuilder(text.Length);
			foreach (char c in text)
			{
				// Removes the characters KeyIsSpecialCharacter rejects, plus CR, LF and tab.
				// Spaces are kept.
				if (c != '\r' && c != '\n' && c != '\t' && specialCharacters.IndexOf(c) < 0)
					result.Append(c);
			}
			return result.ToString();
		}

		/// <summary>
		/// 商品按名称拼音缩写排序
		/// </summary>
		protected void SortArrayHPByMcpysx(ClassItemInfo[] items)
		{
			if (items != null)
				Array.Sort(items, delegate(ClassItemInfo a, ClassItemInfo b) { return string.CompareOrdinal(a.Mcpysx, b.Mcpysx); });
		}

		/// <summary>
		/// 商品按录入日期排序
		/// </summary>
		protected void SortArrayHPByLRRQ(ClassItemInfo[] items)
		{
			if (items != null)
				Array.Sort(items, delegate(ClassItemInfo a, ClassItemInfo b) { return a.Lrrq.CompareTo(b.Lrrq); });
		}

		/// <summary>
		/// 往来单位按名称拼音缩写排序
		/// </summary>
		protected void SortArrayKHByMcpysx(ClassClientInfo[] clients)
		{
			if (clients != null)
				Array.Sort(clients, delegate(ClassClientInfo a, ClassClientInfo b) { return string.CompareOrdinal(a.Mcpysx, b.Mcpysx); });
		}

		/// <summary>
		/// 往来单位按录入日期排序
		/// </summary>
		protected void SortArrayKHByLRRQ(ClassClientInfo[] clients)
		{
			if (clients != null)
				Array.Sort(clients, delegate(ClassClientInfo a, ClassClientInfo b) { return a.Lrrq.CompareTo(b.Lrrq); });
		}

		/// <summary>
		/// 按名称找往来单位，返回其纳税人识别号；没有时返回空串
		/// </summary>
		protected string ClientIsExistedByMC(string name)
		{
			if (clientInfos != null)
			{
				foreach (ClassClientInfo client in clientInfos)
				{
					// Exact, case-sensitive match. The first client with that name wins.
					if (client.Khmc == name)
						return client.Nsrsbm;
				}
			}
			return string.Empty;
		}
		#endregion
	}
}
