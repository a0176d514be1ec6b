using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraGrid.Columns;
using Selvoza.Common.InvoiceCKZY;
using Selvoza.Lib;

namespace Selvoza.Common.InvoiceQNMY
{
	/// <summary>
	/// 发票种类 9（五联票面）：出口专用发票的票面加外币。第三行两栏是币种、汇率；每行外币金额 =
	/// 数量 × 单价，金额 = 外币金额 × 汇率（都取两位小数），另有外币金额合计。客户名称最多 43 个、
	/// 品名及规格最多 23 个中文字符，最多 28 行，与批量开票（UserControlQrsjQNMY）的检查相同。
	/// </summary>
	public class UserControlInvoiceQNMY : UserControlInvoiceCKZY
	{
		private GridColumn gridColumnWBJE;
		private Label labelWbjehj;
		/// <summary>
		/// 外币金额合计（退票为负数）
		/// </summary>
		private decimal wbjehj;

		public UserControlInvoiceQNMY()
		{
			ITEM_ROWS = 28;
			// Limits are in bytes, two per Chinese character: 86 = 43 × 2 and 46 = 23 × 2.
			khmcMaxLength = 86;
			pmggMaxLength = 46;
			printConfigName = "Selvoza.Common.QNMY.InvoiceQNMY.Config.PrintConfig.xml";
			exportFields = new string[,] { { "BiZ", "BIZ", "币种：\nCurrency" }, { "HL", "HL", "汇率：\nRate" } };
			stampText = string.Empty;
			// WBJE is added before originalDataTable is copied so the snapshot has the same
			// columns as the working table.
			dataTable.Columns.Add("WBJE", typeof(decimal));
			originalDataTable = dataTable.Copy();

			this.gridColumnWBJE = new GridColumn();
			this.labelWbjehj = new Label();
			// 
			// gridColumnWBJE
			// 
			this.gridColumnWBJE.Caption = "外币金额";
			this.gridColumnWBJE.DisplayFormat.FormatString = "n2";
			this.gridColumnWBJE.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.gridColumnWBJE.FieldName = "WBJE";
			this.gridColumnWBJE.HeaderStyleName = "Style1";
			this.gridColumnWBJE.Name = "gridColumnWBJE";
			this.gridColumnWBJE.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)(552));
			this.gridColumnWBJE.StyleName = "Style2";
			this.gridColumnWBJE.Width = 97;
			this.gridViewCKZY.Columns.Add(this.gridColumnWBJE);
			// Putting WBJE at index 3 and then JE at 4 and DEL at 5 gives the order ..., WBJE, JE,
			// DEL.
			this.gridColumnWBJE.VisibleIndex = 3;
			this.gridViewCKZY.Columns["JE"].VisibleIndex = 4;
			this.gridViewCKZY.Columns["DEL"].VisibleIndex = 5;
			// 
			// labelWbjehj
			// 
			this.labelWbjehj.Location = new System.Drawing.Point(480, 7);
			this.labelWbjehj.Name = "labelWbjehj";
			this.labelWbjehj.Size = new System.Drawing.Size(128, 18);
			this.labelWbjehj.Text = "外币 0.00";
			this.labelWbjehj.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.panelHeJ.Controls.Add(this.labelWbjehj);

			this.label8.Text = "币种(Currency)：";
			this.label9.Text = "汇率(Rate)：";
			this.label27.Visible = false;
			// textBoxCKXH holds the exchange rate on this invoice. Every edit to it re-derives JE
			// from WBJE.
			this.textBoxCKXH.TextChanged += new System.EventHandler(this.textBoxHL_TextChanged);
			printAmountColumns = new GridColumn[] { gridViewCKZY.Columns["DJ"], gridColumnWBJE, gridViewCKZY.Columns["JE"] };
		}

		/// <summary>
		/// 汇率；不是正数时为 0
		/// </summary>
		private decimal Huil
		{
			get
			{
				decimal hl;
				// Empty, non-numeric, zero and negative text all give 0. JE then becomes 0 until a
				// valid rate is entered.
				return decimal.TryParse(textBoxCKXH.Text, out hl) && hl > 0 ? hl : 0m;
			}
		}

		private static decimal Round2(decimal value)
		{
			// AwayFromZero turns 2.345 into 2.35, where the default banker's rounding would give
			// 2.34.
			return Math.Round(value, 2, MidpointRounding.AwayFromZero);
		}

		protected override void CountRowJine(int rowhandle, decimal sl, decimal dj)
		{
			// JE is taken from the already rounded WBJE. For example, 3 × 1.235 = 3.705 → 3.71,
			// then 3.71 × 7.1 = 26.341 → 26.34.
			decimal wbje = Round2(sl * dj);
			gridViewCKZY.SetRowCellValue(rowhandle, gridColumnWBJE, wbje);
			gridViewCKZY.SetRowCellValue(rowhandle, gridViewCKZY.Columns["JE"], Round2(wbje * Huil));
		}

		protected override decimal CountJine()
		{
			wbjehj = 0m;
			// Sums over the grid view's rows. Empty WBJE cells are skipped.
			for (int i = 0; i < gridViewCKZY.RowCount; i++)
			{
				object wbje = gridViewCKZY.GetRowCellValue(i, gridColumnWBJE);
				if (wbje != null && wbje != DBNull.Value)
					wbjehj += (decimal)wbje;
			}
			// When Faplx is 2 the total is kept negative, as the wbjehj summary states.
			if (InvoiceCommomDatas.Faplx == 2)
				wbjehj = -wbjehj;
			labelWbjehj.Text = "外币 " + wbjehj.ToString("n2");
			return base.CountJine();
		}

		private void textBoxHL_TextChanged(object sender, EventArgs e)
		{
			// 改了汇率，各行金额按外币金额重算
			foreach (DataRow row in dataTable.Rows)
				if (row.RowState != DataRowState.Deleted && row["WBJE"] != DBNull.Value)
					row["JE"] = Round2((decimal)row["WBJE"] * Huil);
			CountJine();
		}

		public override void UpdateControlInfos()
		{
			base.UpdateControlInfos();
			// 清空币种、汇率时按旧的项目算过外币合计
			CountJine();
		}

		public override bool CheckingInvoiceData(bool isOnPrint)
		{
			// The currency is in textBoxCKTZS. Text that is only whitespace counts as empty.
			if (textBoxCKTZS.Text.Trim() == string.Empty)
			{
				StaticLib.PromptMsg("“币种”不能为空！");
				textBoxCKTZS.Focus();
				return false;
			}
			// 汇率最多 8 位小数（与批量开票相同）
			if (Huil == 0m || decimal.Round(Huil, 8) != Huil)
			{
				StaticLib.PromptMsg("“汇率”应为大于0的数字，最多8位小数！");
				textBoxCKXH.Focus();
				return false;
			}
			// The base checks run only after both currency and rate have passed.
			return base.CheckingInvoiceData(isOnPrint);
		}

		/// <summary>
		/// 票面信息加外币金额合计（HJJE）和每行的外币金额（WBJE），元素名与 ClassDataFP 读的相同
		/// </summary>
		public override string GetInvoiceUIInfos()
		{
			XmlDocument xml = new XmlDocument();
			xml.LoadXml(base.GetInvoiceUIInfos());
			XmlElement root = xml.DocumentElement;
			root.AppendChild(xml.CreateElement("HJJE")).InnerText = wbjehj.ToString("0.00");
			// XH 是表格的行号加一
			foreach (XmlElement row in root.SelectNodes("MX/Row"))
				row.SetAttribute("WBJE", FormatJineStr(gridViewCKZY.GetRowCellDisplayText(int.Parse(row.GetAttribute("XH")) - 1, gridColumnWBJE)));
			return xml.OuterXml;
		}

		public override void SetInvoiceByLocalInfos(string xmlinfo, short pmxxbb)
		{
			base.SetInvoiceByLocalInfos(xmlinfo, pmxxbb);
			XmlDocument xml = new XmlDocument();
			// With no resolver, the stored XML cannot pull in external entities.
			xml.XmlResolver = null;
			xml.LoadXml(xmlinfo);
			XmlNodeList rows = xml.DocumentElement.SelectNodes("MX/Row");
			for (int i = 0; i < rows.Count; i++)
			{
				string wbje = ((XmlElement)rows[i]).GetAttribute("WBJE");
				// Row i of MX/Row maps to dataTable row i as filled by the base call. The decimal
				// column converts the attribute text, and an empty attribute becomes DBNull.
				dataTable.Rows[i]["WBJE"] = wbje.Length > 0 ? (object)wbje : DBNull.Value;
			}
			// The snapshot is retaken after WBJE is filled so that it matches the working table.
			originalDataTable = dataTable.Copy();
			CountJine();
		}

		/// <summary>
		/// 批量开票：币种、汇率、三行备注和每行的外币金额来自发票种类 9 的数据表（UserControlQrsjQNMY）
		/// </summary>
		public override void SetInvoiceByDataSource(string fpdm, string fphm, string hymc, DataRow kpjlRow, DataRow[] xmmxRows)
		{
			base.SetInvoiceByDataSource(fpdm, fphm, hymc, kpjlRow, xmmxRows);
			for (int i = 0; i < xmmxRows.Length; i++)
				dataTable.Rows[i]["WBJE"] = xmmxRows[i]["WBJE"];
			CountJine();
		}

		public override void SetInvoiceData(Graphics g)
		{
			base.SetInvoiceData(g);
			// 外币合计打在项目区最后一行：币种在品名栏，合计与外币金额一栏右对齐
			float y = feiyxmjjeTop + feiyxmjjeHeigh - 5.0f;
			g.DrawString("外币合计 " + textBoxCKTZS.Text, PMInfoFont, BlackBlush, feiyxmjjeLeft + 1.0f, y);
			string str = wbjehj.ToString("n2");
			// The right edge is set in from the area's edge by 4 mm plus the width of
			// "00000000.00", and the total is then shifted left by its own width so it ends there.
			float right = feiyxmjjeLeft + feiyxmjjeWidth - CountFiledValueWidth(g, "00000000.00", PMInfoValueFont) - 4.0f;
			g.DrawString(str, PMInfoValueFont, BlackBlush, right - CountFiledValueWidth(g, str, PMInfoValueFont), y);
		}
	}
}
