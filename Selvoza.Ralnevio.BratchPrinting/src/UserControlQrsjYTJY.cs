/*
 * Builds invoice data for printing from the imported sheet table "KPJL_YTJY", which it reads from
 * the inherited userControDataSet. CheckDataSource is the entry point. It first collects the
 * agency-fee column names, then rebuilds two tables: one invoice row per pupil with fees,
 * subtotal, agency-fee total and grand total, and one detail row per non-empty agency-fee cell,
 * linked by XH. It then validates each invoice row. DataTableKPJL and DataTableXMMX return these
 * same table instances. Double-clicking an agency-fee cell opens a dialog over the detail table.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.ComponentModel;
using DevExpress.XtraEditors;
using Selvoza.Data;

using Selvoza.Common.App.Util;

namespace Selvoza.Ralnevio.BratchPrinting
{
	/// <summary>
	/// 确认导入的数据-幼托教育
	/// </summary>
	public class UserControlQrsjYTJY : Selvoza.Ralnevio.BratchPrinting.UserControlQrsjBase
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label labelNum;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label labelHjje;
		private DevExpress.XtraGrid.GridControl gridControl1;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
		/// <summary>
		/// Invoice rows, bound to gridControl1; refilled in place on each CheckDataSource call.
		/// </summary>
		private System.Data.DataTable userControlTable = null;
        /// <summary>
        /// Agency-fee detail rows; XH matches the XH of the invoice row they belong to.
        /// </summary>
        private System.Data.DataTable userControlXMTable = null;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnXingM;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnBanJ;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnYTGLF;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnWTBFWF;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnSXRBFWF;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnXiaoJ;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnDaiBF;
		private DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit repositoryItemHyperLinkEditDaiBF;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnHeJ;

        // 代办费项目名称：导入表第5列之后的各列列名
        private string[] DaiBXmNames = null;

		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;
		
		/// <summary>
		/// InitializeComponent must run first, because IntializeDataTable assigns
		/// gridControl1.DataSource.
		/// </summary>
		public UserControlQrsjYTJY()
		{
			// 该调用是设计器 Windows 窗体所必需的。
			InitializeComponent();
            
            // 初始化导入数据源
            this.IntializeDataTable();
		}

		/// <summary> 
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region 组件设计器生成的代码
		/// <summary> 
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.labelNum = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.labelHjje = new System.Windows.Forms.Label();
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumnXingM = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnBanJ = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnYTGLF = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnWTBFWF = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnSXRBFWF = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnXiaoJ = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnDaiBF = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemHyperLinkEditDaiBF = new DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit();
            this.gridColumnHeJ = new DevExpress.XtraGrid.Columns.GridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemHyperLinkEditDaiBF)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(40, 32);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "确认导入的数据";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(256, 31);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(48, 16);
            this.label2.TabIndex = 1;
            this.label2.Text = "人数：";
            // 
            // labelNum
            // 
            this.labelNum.Location = new System.Drawing.Point(296, 30);
            this.labelNum.Name = "labelNum";
            this.labelNum.Size = new System.Drawing.Size(100, 16);
            this.labelNum.TabIndex = 4;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(480, 29);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(72, 16);
            this.label3.TabIndex = 3;
            this.label3.Text = "合计金额：";
            // 
            // labelHjje
            // 
            this.labelHjje.ForeColor = System.Drawing.Color.Red;
            this.labelHjje.Location = new System.Drawing.Point(544, 29);
            this.labelHjje.Name = "labelHjje";
            this.labelHjje.Size = new System.Drawing.Size(168, 16);
            this.labelHjje.TabIndex = 1;
            // 
            // gridControl1
            // 
            this.gridControl1.EmbeddedNavigator.Name = "";
            this.gridControl1.Location = new System.Drawing.Point(16, 56);
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemHyperLinkEditDaiBF});
            this.gridControl1.Size = new System.Drawing.Size(688, 288);
            this.gridControl1.Styles.AddReplace("Style3", new DevExpress.Utils.ViewStyleEx("Style3", "", "", true, false, false, DevExpress.Utils.HorzAlignment.Center, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControl1.Styles.AddReplace("Style2", new DevExpress.Utils.ViewStyleEx("Style2", "", "", true, false, false, DevExpress.Utils.HorzAlignment.Far, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControl1.Styles.AddReplace("Style1", new DevExpress.Utils.ViewStyleEx("Style1", "", System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControl1.Styles.AddReplace("ColumnFilterButtonActive", new DevExpress.Utils.ViewStyleEx("ColumnFilterButtonActive", "Grid", System.Drawing.SystemColors.Control, System.Drawing.Color.Blue, System.Drawing.SystemColors.ControlLightLight, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControl1.TabIndex = 5;
            this.gridControl1.Text = "gridControl1";
            // 
            // gridView1
            // 
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnXingM,
            this.gridColumnBanJ,
            this.gridColumnYTGLF,
            this.gridColumnWTBFWF,
            this.gridColumnSXRBFWF,
            this.gridColumnXiaoJ,
            this.gridColumnDaiBF,
            this.gridColumnHeJ});
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.Editable = false;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.OptionsView.ShowIndicator = false;
            this.gridView1.DoubleClick += new System.EventHandler(this.gridView1_DoubleClick);
            this.gridView1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridView1_MouseDown);
            // 
            // gridColumnXingM
            // 
            this.gridColumnXingM.Caption = "姓名";
            this.gridColumnXingM.FieldName = "XM";
            this.gridColumnXingM.HeaderStyleName = "Style3";
            this.gridColumnXingM.Name = "gridColumnXingM";
            this.gridColumnXingM.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)(152));
            this.gridColumnXingM.StyleName = "Style1";
            this.gridColumnXingM.VisibleIndex = 0;
            // 
            // gridColumnBanJ
            // 
            this.gridColumnBanJ.Caption = "班级";
            this.gridColumnBanJ.FieldName = "BJ";
            this.gridColumnBanJ.HeaderStyleName = "Style3";
            this.gridColumnBanJ.Name = "gridColumnBanJ";
            this.gridColumnBanJ.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)(152));
            this.gridColumnBanJ.StyleName = "Style1";
            this.gridColumnBanJ.VisibleIndex = 1;
            // 
            // gridColumnYTGLF
            // 
            this.gridColumnYTGLF.Caption = "幼托管理费";
            this.gridColumnYTGLF.DisplayFormat.FormatString = "n2";
            this.gridColumnYTGLF.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColumnYTGLF.FieldName = "YTGLF";
            this.gridColumnYTGLF.HeaderStyleName = "Style3";
            this.gridColumnYTGLF.Name = "gridColumnYTGLF";
            this.gridColumnYTGLF.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)(152));
            this.gridColumnYTGLF.StyleName = "Style2";
            this.gridColumnYTGLF.VisibleIndex = 2;
            // 
            // gridColumnWTBFWF
            // 
            this.gridColumnWTBFWF.Caption = "晚托班服务费";
            this.gridColumnWTBFWF.DisplayFormat.FormatString = "n2";
            this.gridColumnWTBFWF.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColumnWTBFWF.FieldName = "WTBFWF";
            this.gridColumnWTBFWF.HeaderStyleName = "Style3";
            this.gridColumnWTBFWF.Name = "gridColumnWTBFWF";
            this.gridColumnWTBFWF.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)(156));
            this.gridColumnWTBFWF.StyleName = "Style2";
            this.gridColumnWTBFWF.VisibleIndex = 3;
            // 
            // gridColumnSXRBFWF
            // 
            this.gridColumnSXRBFWF.Caption = "双休日班服务费";
            this.gridColumnSXRBFWF.DisplayFormat.FormatString = "n2";
            this.gridColumnSXRBFWF.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColumnSXRBFWF.FieldName = "SXRBFWF";
            this.gridColumnSXRBFWF.HeaderStyleName = "Style3";
            this.gridColumnSXRBFWF.Name = "gridColumnSXRBFWF";
            this.gridColumnSXRBFWF.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)(152));
            this.gridColumnSXRBFWF.StyleName = "Style2";
            this.gridColumnSXRBFWF.VisibleIndex = 4;
            // 
            // gridColumnXiaoJ
            // 
            this.gridColumnXiaoJ.Caption = "小计";
            this.gridColumnXiaoJ.DisplayFormat.FormatString = "n2";
            this.gridColumnXiaoJ.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColumnXiaoJ.FieldName = "XJ";
            this.gridColumnXiaoJ.HeaderStyleName = "Style3";
            this.gridColumnXiaoJ.Name = "gridColumnXiaoJ";
            this.gridColumnXiaoJ.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)(152));
            this.gridColumnXiaoJ.StyleName = "Style2";
            this.gridColumnXiaoJ.VisibleIndex = 5;
            // 
            // gridColumnDaiBF
            // 
            this.gridColumnDaiBF.Caption = "代办费小计";
            this.gridColumnDaiBF.ColumnEdit = this.repositoryItemHyperLinkEditDaiBF;
            this.gridColumnDaiBF.DisplayFormat.FormatString = "n2";
            this.gridColumnDaiBF.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColumnDaiBF.FieldName = "DBF";
            this.gridColumnDaiBF.HeaderStyleName = "Style3";
            this.gridColumnDaiBF.Name = "gridColumnDaiBF";
            this.gridColumnDaiBF.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)(152));
            this.gridColumnDaiBF.StyleName = "Style2";
            this.gridColumnDaiBF.VisibleIndex = 6;
            // 
            // repositoryItemHyperLinkEditDaiBF
            // 
            this.repositoryItemHyperLinkEditDaiBF.AutoHeight = false;
            this.repositoryItemHyperLinkEditDaiBF.Name = "repositoryItemHyperLinkEditDaiBF";
            this.repositoryItemHyperLinkEditDaiBF.Click += new System.EventHandler(this.repositoryItemHyperLinkEditDaiBF_Click);
            // 
            // gridColumnHeJ
            // 
            this.gridColumnHeJ.Caption = "合计";
            this.gridColumnHeJ.DisplayFormat.FormatString = "n2";
            this.gridColumnHeJ.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColumnHeJ.FieldName = "HJ";
            this.gridColumnHeJ.HeaderStyleName = "Style3";
            this.gridColumnHeJ.Name = "gridColumnHeJ";
            this.gridColumnHeJ.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)(152));
            this.gridColumnHeJ.StyleName = "Style2";
            this.gridColumnHeJ.VisibleIndex = 7;
            // 
            // UserControlQrsjYTJY
            // 
            this.Controls.Add(this.gridControl1);
            this.Controls.Add(this.labelHjje);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.labelNum);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Name = "UserControlQrsjYTJY";
            this.Size = new System.Drawing.Size(720, 360);
            this.Load += new System.EventHandler(this.UserControlQrsjYTJY_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemHyperLinkEditDaiBF)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

        private void IntializeDataTable()
        {
            // Column names match the grid's FieldName values. XH has no grid column; it only links
            // invoice rows to detail rows.
            this.userControlTable = new DataTable();
            this.userControlTable.Columns.Add("XH", typeof(System.String));      // 主文件相对主键
            this.userControlTable.Columns.Add("XM", typeof(System.String));
            this.userControlTable.Columns.Add("BJ", typeof(System.String));
            this.userControlTable.Columns.Add("YTGLF", typeof(System.Decimal));
            this.userControlTable.Columns.Add("WTBFWF", typeof(System.Decimal));
            this.userControlTable.Columns.Add("SXRBFWF", typeof(System.Decimal));
            this.userControlTable.Columns.Add("XJ", typeof(System.Decimal));
            this.userControlTable.Columns.Add("DBF", typeof(System.Decimal));
            this.userControlTable.Columns.Add("HJ", typeof(System.Decimal));
            this.gridControl1.DataSource = this.userControlTable;

            this.userControlXMTable = new DataTable();
            this.userControlXMTable.Columns.Add("XH", typeof(System.String));
            this.userControlXMTable.Columns.Add("XMMC", typeof(System.String));
            this.userControlXMTable.Columns.Add("JE", typeof(System.Decimal));
        }

        // 初始化绑定数据源-幼托教育
        private string IntializeBindDataSource()
        {
            string errMsg = string.Empty;

            // Both tables are cleared because CheckDataSource may run many times; otherwise rows
            // from an earlier import would pile up.
            this.userControlTable.Clear();
            this.userControlXMTable.Clear();

            DataTable ytjyTab = this.userControDataSet.Tables["KPJL_YTJY"];
            // With no source table or no rows, both tables stay empty and an empty message is
            // returned. CheckDataSource then reports that at least one record is needed.
            if (ytjyTab != null && ytjyTab.Rows.Count > 0)
            {
                for (int i = 0; i < ytjyTab.Rows.Count; i++)
                {
                    DataRow dr = ytjyTab.Rows[i];
                    // A row whose five fixed cells are all empty is skipped, even if its
                    // agency-fee cells hold values.
                    if (dr["班级"].ToString() == string.Empty && dr["姓名"].ToString() == string.Empty 
                        && dr["托幼管理费"].ToString() == string.Empty && dr["晚托班服务费"].ToString() == string.Empty 
                        && dr["双休日班服务费"].ToString() == string.Empty)
                    {
                        continue;
                    }

                    DataRow drNew = this.userControlTable.NewRow();
                    // XH is the zero-based source index, so skipped rows leave gaps: keeping
                    // source rows 0 and 2 gives XH "0" and "2". Error messages built here use i +
                    // 1.
                    drNew["XH"] = i;
                    drNew["XM"] = dr["姓名"];
                    drNew["BJ"] = dr["班级"];
                    if (dr["托幼管理费"].ToString() != string.Empty)
                    {
                        // The first error returns at once, leaving both tables holding only the
                        // rows added before the failure.
                        errMsg = CheckNumberFiled((i + 1).ToString(), "托幼管理费", dr["托幼管理费"].ToString(), true, true);
                        if (errMsg.Length > 0)
                        {
                            return errMsg;
                        }
                        // Stored rounded to two decimals through the "n2" text form.
                        drNew["YTGLF"] = decimal.Parse(dr["托幼管理费"].ToString()).ToString("n2");
                    }
                    if (dr["晚托班服务费"].ToString() != string.Empty)
                    {
                        errMsg = CheckNumberFiled((i + 1).ToString(), "晚托班服务费", dr["晚托班服务费"].ToString(), true, true);
                        if (errMsg.Length > 0)
                        {
                            return errMsg;
                        }
                        drNew["WTBFWF"] = decimal.Parse(dr["晚托班服务费"].ToString()).ToString("n2");
                    }
                    if (dr["双休日班服务费"].ToString() != string.Empty)
                    {
                        errMsg = CheckNumberFiled((i + 1).ToString(), "双休日班服务费", dr["双休日班服务费"].ToString(), true, true);
                        if (errMsg.Length > 0)
                        {
                            return errMsg;
                        }
                        drNew["SXRBFWF"] = decimal.Parse(dr["双休日班服务费"].ToString()).ToString("n2");
                    }

                    // Runs only after all three fixed fees have passed CheckNumberFiled, since
                    // GetXiaoJ parses them without checking.
                    decimal xiaoj = GetXiaoJ(dr);
                    drNew["XJ"] = xiaoj.ToString("n2");

                    // GetDaibFHJ adds detail rows as it goes. If it fails, this invoice row is
                    // never added, but detail rows added before the failing cell remain.
                    decimal daibFHJ = GetDaibFHJ(i, dr, out errMsg);
                    if (errMsg.Length > 0)
                    {
                        return errMsg;
                    }
                    drNew["DBF"] = daibFHJ.ToString("n2");

                    // Grand total is subtotal plus agency total, e.g. 300 + 50.5 gives 350.50.
                    drNew["HJ"] = (xiaoj + daibFHJ).ToString("n2");

                    this.userControlTable.Rows.Add(drNew);
                }

                // Replaces the raw source count that GetDaibXMNames wrote with the count of rows
                // actually kept.
                this.labelNum.Text = this.userControlTable.Rows.Count.ToString();
                object hjje = this.userControlTable.Compute("Sum(HJ)", "1=1");
                // Sum is DBNull when no rows were kept; labelHjje then keeps whatever text it had
                // before.
                if (hjje != System.DBNull.Value)
                {
                    this.labelHjje.Text = "￥" + decimal.Parse(hjje.ToString()).ToString("n2");
                }

            }

            return errMsg;

        }

        /// <summary>
        /// 检查导入的数据合法性
        /// </summary>
        /// <returns>检查结果信息，检查结果信息为空，表示检查数据合法</returns>
		public override string CheckDataSource()
		{
			string errMsg = string.Empty;

            try
            {
                // Must run before IntializeBindDataSource, because GetDaibFHJ iterates
                // DaiBXmNames.
                GetDaibXMNames();
                errMsg = IntializeBindDataSource();
            }
            catch (System.Exception ex)
            {
                errMsg = ex.Message;
            }

            if (errMsg == string.Empty)
            {
                if (this.userControlTable.Rows.Count == 0)
                {
                    errMsg = "Excel文件中至少应包含一条发票打印信息！";
                }


                if (errMsg == string.Empty)
                {
                    // Stops at the first failing row and the first failing check. Row numbers here
                    // count kept rows, not source rows as in IntializeBindDataSource.
                    for (int i = 0; i < this.userControlTable.Rows.Count; i++)
                    {
                        DataRow dr = this.userControlTable.Rows[i];

                        // A row whose only values sit in fixed cells that are all blank totals
                        // 0.00 and is rejected here.
                        if (decimal.Parse(dr["HJ"].ToString()) <= 0)
                        {
                            errMsg = "第" + (i + 1) + "条发票项目合计金额应大于0.00";
                            break;
                        }

                        if (dr["XM"].ToString().Trim() == String.Empty)
                        {
                            errMsg = "第" + (i + 1) + "条发票“姓名”字段不应为空！";
                            break;
                        }
                        // Limit is 16 in the units CountStrLength returns; the message states it
                        // as 8 Chinese characters.
                        if (PMXXUtil.CountStrLength(dr["XM"].ToString()) > 8 * 2)
                        {
                            errMsg = "第" + (i + 1) + "条发票“姓名”字段长度不应大于8个（中文）字符！";
                            break;
                        }

                        if (dr["BJ"].ToString().Trim() == String.Empty)
                        {
                            errMsg = "第" + (i + 1) + "条发票“班级”字段不应为空！";
                            break;
                        }
                        if (PMXXUtil.CountStrLength(dr["BJ"].ToString()) > 12 * 2)
                        {
                            errMsg = "第" + (i + 1) + "条发票“班级”字段长度不应大于12个中文字符！";
                            break;
                        }

                        // ApplicationManager.DZKPXE is the per-invoice upper bound on the grand
                        // total.
                        if (decimal.Parse(dr["HJ"].ToString()) > ApplicationManager.DZKPXE)
                        {
                            errMsg = "第" + (i + 1) + "条发票费用合计不能大于" + ApplicationManager.DZKPXE.ToString("n2") + "元！";
                            break;
                        }

                        // XH is a string column, hence the quoted filter. Five or more non-empty
                        // agency-fee cells on one row fail this check.
                        DataRow[] drsXM = this.userControlXMTable.Select("XH = '" + dr["XH"].ToString() + "'");
                        if (drsXM != null && drsXM.Length > 4)
                        {
                            errMsg = "第" + (i + 1) + "条发票代办费项目明细超出打印范围，最多为4项！";
                            break;
                        } 
                    }
                }
            }

			return errMsg;
		}

        /// <summary>
        /// 获取用于打印的发票记录
        /// </summary>
        /// <returns></returns>
        public override DataTable DataTableKPJL()
        {
            // Returns the live table, not a copy; a later CheckDataSource clears and refills this
            // same instance.
            return this.userControlTable;
        }

		/// <summary>
		/// 获取用于打印的发票项目明细
		/// </summary>
		/// <returns></returns>
		public override DataTable DataTableXMMX()
		{
			return this.userControlXMTable;
		}

        // 获取代办费列名
        private void GetDaibXMNames()
        {
            DataTable ytjyTab = this.userControDataSet.Tables["KPJL_YTJY"];
            if (ytjyTab != null)
            {
                // Temporary raw count, overwritten after the rows are filtered.
                this.labelNum.Text = ytjyTab.Rows.Count.ToString();
                // Every column from index 5 on is treated as an agency-fee item; a sheet with 8
                // columns yields 3 names.
                this.DaiBXmNames = new string[ytjyTab.Columns.Count - 5];
                for (int i = 5; i < ytjyTab.Columns.Count; i++)
                {
                    this.DaiBXmNames[i - 5] = ytjyTab.Columns[i].ColumnName;
                }
            }
        }

        // 获取小计
        private decimal GetXiaoJ(DataRow kpjlDataRow)
        {
            // Blank or DBNull cells count as zero.
            decimal xiaoj = 0;
            if (kpjlDataRow["托幼管理费"] != System.DBNull.Value && kpjlDataRow["托幼管理费"].ToString() != string.Empty)
            {
                xiaoj += decimal.Parse(kpjlDataRow["托幼管理费"].ToString());
            }
            if (kpjlDataRow["晚托班服务费"] != System.DBNull.Value && kpjlDataRow["晚托班服务费"].ToString() != string.Empty)
            {
                xiaoj += decimal.Parse(kpjlDataRow["晚托班服务费"].ToString());
            }
            if (kpjlDataRow["双休日班服务费"] != System.DBNull.Value && kpjlDataRow["双休日班服务费"].ToString() != string.Empty)
            {
                xiaoj += decimal.Parse(kpjlDataRow["双休日班服务费"].ToString());
            }
            return xiaoj;
        }

        // 获取代办费小计
        private decimal GetDaibFHJ(int xh, DataRow kpjlDataRow, out string errMsg)
        {
            errMsg = string.Empty;
            decimal daibfhj = 0;

            // Empty cells are skipped and add no detail row, so detail rows exist only for items
            // with a value.
            foreach (string dbName in DaiBXmNames)
            {
                if (kpjlDataRow[dbName].ToString() == string.Empty)
                {
                    continue;
                }

                // Called with false as the last argument, whereas the three fixed fees pass true.
                errMsg = CheckNumberFiled((xh + 1).ToString(), dbName, kpjlDataRow[dbName].ToString(), true, false);
                if (errMsg.Length > 0)
                {
                    // On error the partial sum is returned, and the caller discards it.
                    break;
                }

                daibfhj += decimal.Parse(kpjlDataRow[dbName].ToString());

                DataRow xmMXDataRow = this.userControlXMTable.NewRow();
                // The int index is stored into the string XH column, e.g. 3 becomes "3", matching
                // the invoice row's XH.
                xmMXDataRow["XH"] = xh;
                xmMXDataRow["XMMC"] = dbName;
                xmMXDataRow["JE"] = decimal.Parse(kpjlDataRow[dbName].ToString()).ToString("n2");
                this.userControlXMTable.Rows.Add(xmMXDataRow);
            }

            return daibfhj;
        }

        private void UserControlQrsjYTJY_Load(object sender, System.EventArgs e)
        {

        }

        private void repositoryItemHyperLinkEditDaiBF_Click(object sender, System.EventArgs e)
        {
            int row = this.gridView1.FocusedRowHandle;
            if (row > -1)
            {
            }
        }

        /// <summary>
        /// Last mouse-down position in grid coordinates, kept because the DoubleClick event carries
        /// no position.
        /// </summary>
        double thisgridX = 0;
        double thisgridY = 0;
        private void gridView1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.thisgridX = e.X;
            this.thisgridY = e.Y;
        }

        private void gridView1_DoubleClick(object sender, System.EventArgs e)
        {
            // Hit-tests at the point recorded by gridView1_MouseDown. The values came from int
            // coordinates, so they parse back as whole numbers.
            DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo gridInfo = this.gridView1.CalcHitInfo(new System.Drawing.Point(int.Parse(this.thisgridX.ToString()), int.Parse(this.thisgridY.ToString())));
            // Column is read only when InRowCell is true, thanks to short-circuit evaluation. Only
            // the agency-fee (DBF) cell opens the dialog.
            if (gridInfo.InRowCell && gridInfo.Column.FieldName == "DBF")
            {
                DataRow dr = this.gridView1.GetDataRow(gridInfo.RowHandle);
                FormXmYTJY frmXmMx = new FormXmYTJY();
                // The dialog gets the row's XH and the shared detail table, so it works on the
                // same rows that DataTableXMMX returns.
                frmXmMx.XH = dr["XH"].ToString();
                frmXmMx.UserContolDataTable = this.userControlXMTable;
                frmXmMx.ShowDialog();
            }
        }
    }
}
