/*
 * Builds a confirmation view for an import of spreadsheet data: two inherited dataset tables,
 * "KPJL_CKZY" (Sheet1 header rows) and "KPJL_CKZY_MX" (Sheet2 item rows), are copied into two
 * local tables. The header rows are shown in a read-only grid with a row count and a total.
 * CheckDataSource drives the flow: it refills both tables through IntializeBindDataSource, then
 * checks each header row's field lengths, its number of item rows, and its total against
 * GetXMMXJinE's sum of item amounts and the configured per-invoice limit. DataTableKPJL and
 * DataTableXMMX hand out the same table instances, so they hold data only after CheckDataSource
 * has run. Double-clicking a total cell opens a detail form, using the mouse position captured on
 * MouseDown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace Selvoza.Ralnevio.BratchPrinting
{
    public class UserControlQrsjCKZY : UserControlQrsjBase
    {
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnLiuSH;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnHJRMB;
        private System.Windows.Forms.Label labelHjje;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label labelNum;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnKHMC;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnHTBH;
        private DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit repositoryItemHyperLinkEdit1;
        private DevExpress.XtraGrid.GridControl gridControlCKZY;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewCKZY;
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Header rows keyed by LSH; this is the grid's data source, so clearing or refilling it
        /// updates the grid.
        /// </summary>
        private System.Data.DataTable userControlTable;
        /// <summary>
        /// Item rows linked to header rows only by an equal LSH value; it is never bound to the
        /// grid.
        /// </summary>
        private System.Data.DataTable userControlXMTable;

        public UserControlQrsjCKZY()
        {
            // 该调用是 Windows.Forms 窗体设计器所必需的。
            InitializeComponent();
            // Must follow InitializeComponent because InitializeDataTable assigns the data source
            // of gridControlCKZY, which that call creates.
            InitializeDataTable();
        }

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码
        /// <summary> 
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.gridControlCKZY = new DevExpress.XtraGrid.GridControl();
            this.gridViewCKZY = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumnLiuSH = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnKHMC = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnHTBH = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnHJRMB = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemHyperLinkEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit();
            this.labelHjje = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.labelNum = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlCKZY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewCKZY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemHyperLinkEdit1)).BeginInit();
            this.SuspendLayout();
            // 
            // gridControlCKZY
            // 
            this.gridControlCKZY.EmbeddedNavigator.Name = "";
            this.gridControlCKZY.Location = new System.Drawing.Point(16, 51);
            this.gridControlCKZY.MainView = this.gridViewCKZY;
            this.gridControlCKZY.Name = "gridControlCKZY";
            this.gridControlCKZY.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemHyperLinkEdit1});
            this.gridControlCKZY.Size = new System.Drawing.Size(688, 288);
            this.gridControlCKZY.Styles.AddReplace("Style3", new DevExpress.Utils.ViewStyleEx("Style3", "", "", true, false, false, DevExpress.Utils.HorzAlignment.Center, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControlCKZY.Styles.AddReplace("Style2", new DevExpress.Utils.ViewStyleEx("Style2", "", "", true, false, false, DevExpress.Utils.HorzAlignment.Far, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControlCKZY.Styles.AddReplace("Style1", new DevExpress.Utils.ViewStyleEx("Style1", "", System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControlCKZY.Styles.AddReplace("ColumnFilterButtonActive", new DevExpress.Utils.ViewStyleEx("ColumnFilterButtonActive", "Grid", System.Drawing.SystemColors.Control, System.Drawing.Color.Blue, System.Drawing.SystemColors.ControlLightLight, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControlCKZY.TabIndex = 16;
            this.gridControlCKZY.Text = "gridControl1";
            // 
            // gridViewCKZY
            // 
            this.gridViewCKZY.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnLiuSH,
            this.gridColumnKHMC,
            this.gridColumnHTBH,
            this.gridColumnHJRMB});
            this.gridViewCKZY.Name = "gridViewCKZY";
            this.gridViewCKZY.OptionsBehavior.Editable = false;
            this.gridViewCKZY.OptionsView.ShowGroupPanel = false;
            this.gridViewCKZY.OptionsView.ShowIndicator = false;
            this.gridViewCKZY.DoubleClick += new System.EventHandler(this.gridViewCKZY_DoubleClick);
            this.gridViewCKZY.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridViewCKZY_MouseDown);
            // 
            // gridColumnLiuSH
            // 
            this.gridColumnLiuSH.Caption = "流水号";
            this.gridColumnLiuSH.FieldName = "LSH";
            this.gridColumnLiuSH.HeaderStyleName = "Style3";
            this.gridColumnLiuSH.Name = "gridColumnLiuSH";
            this.gridColumnLiuSH.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)(152));
            this.gridColumnLiuSH.StyleName = "Style1";
            this.gridColumnLiuSH.VisibleIndex = 0;
            // 
            // gridColumnKHMC
            // 
            this.gridColumnKHMC.Caption = "客户名称";
            this.gridColumnKHMC.FieldName = "KHMC";
            this.gridColumnKHMC.HeaderStyleName = "Style3";
            this.gridColumnKHMC.Name = "gridColumnKHMC";
            this.gridColumnKHMC.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)(152));
            this.gridColumnKHMC.StyleName = "Style1";
            this.gridColumnKHMC.VisibleIndex = 1;
            // 
            // gridColumnHTBH
            // 
            this.gridColumnHTBH.Caption = "合同编号";
            this.gridColumnHTBH.FieldName = "HTBH";
            this.gridColumnHTBH.HeaderStyleName = "Style3";
            this.gridColumnHTBH.Name = "gridColumnHTBH";
            this.gridColumnHTBH.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)(152));
            this.gridColumnHTBH.StyleName = "Style2";
            this.gridColumnHTBH.VisibleIndex = 2;
            // 
            // gridColumnHJRMB
            // 
            this.gridColumnHJRMB.Caption = "合计人民币";
            this.gridColumnHJRMB.ColumnEdit = this.repositoryItemHyperLinkEdit1;
            this.gridColumnHJRMB.DisplayFormat.FormatString = "n2";
            this.gridColumnHJRMB.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColumnHJRMB.FieldName = "HJRMB";
            this.gridColumnHJRMB.HeaderStyleName = "Style3";
            this.gridColumnHJRMB.Name = "gridColumnHJRMB";
            this.gridColumnHJRMB.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)(156));
            this.gridColumnHJRMB.StyleName = "Style2";
            this.gridColumnHJRMB.VisibleIndex = 3;
            // 
            // repositoryItemHyperLinkEdit1
            // 
            this.repositoryItemHyperLinkEdit1.AutoHeight = false;
            this.repositoryItemHyperLinkEdit1.Name = "repositoryItemHyperLinkEdit1";
            // 
            // labelHjje
            // 
            this.labelHjje.ForeColor = System.Drawing.Color.Red;
            this.labelHjje.Location = new System.Drawing.Point(537, 21);
            this.labelHjje.Name = "labelHjje";
            this.labelHjje.Size = new System.Drawing.Size(175, 16);
            this.labelHjje.TabIndex = 13;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(473, 23);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(72, 16);
            this.label3.TabIndex = 14;
            this.label3.Text = "合计金额：";
            // 
            // labelNum
            // 
            this.labelNum.Location = new System.Drawing.Point(289, 22);
            this.labelNum.Name = "labelNum";
            this.labelNum.Size = new System.Drawing.Size(100, 16);
            this.labelNum.TabIndex = 15;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(249, 23);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(48, 16);
            this.label2.TabIndex = 12;
            this.label2.Text = "份数：";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(33, 23);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 16);
            this.label1.TabIndex = 11;
            this.label1.Text = "确认导入的数据";
            // 
            // UserControlQrsjCKZY
            // 
            this.Controls.Add(this.gridControlCKZY);
            this.Controls.Add(this.labelHjje);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.labelNum);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Name = "UserControlQrsjCKZY";
            this.Size = new System.Drawing.Size(720, 360);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlCKZY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewCKZY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemHyperLinkEdit1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private void InitializeDataTable()
        {
            userControlTable = new DataTable();
            userControlTable.Columns.Add("LSH");//流水号
            userControlTable.Columns.Add("KHMC");//客户名称
            userControlTable.Columns.Add("HTBH");//合同编号
            userControlTable.Columns.Add("FHTZS");//发货通知书
            userControlTable.Columns.Add("CKTZS");//出口通知书
            userControlTable.Columns.Add("CKXH");//出口序号
            userControlTable.Columns.Add("KJBM");//会计编码
            userControlTable.Columns.Add("HXDH");//核销单号
            // Only HJRMB is typed decimal, so Compute("Sum(HJRMB)") in IntializeBindDataSource can
            // add it up; the other header columns hold strings.
            userControlTable.Columns.Add("HJRMB", typeof(decimal));//合计人民币
            userControlTable.Columns.Add("BZ1");//备注1
            userControlTable.Columns.Add("BZ2");//备注2
            userControlTable.Columns.Add("BZ3");//备注3
            userControlTable.Columns.Add("BZ4");//备注4
            userControlTable.Columns.Add("BZ5");//备注5
            // The grid columns bind by FieldName to LSH, KHMC, HTBH and HJRMB; the other columns
            // exist in the table but are not shown.
            gridControlCKZY.DataSource = userControlTable;

            userControlXMTable = new DataTable();
            userControlXMTable.Columns.Add("LSH");//流水号
            userControlXMTable.Columns.Add("XMMC");//项目名称
            // SL, DJ and JE are decimal so GetXMMXJinE can parse and multiply them after a
            // ToString round trip.
            userControlXMTable.Columns.Add("SL", typeof(decimal));//数量
            userControlXMTable.Columns.Add("DJ", typeof(decimal));//单价
            userControlXMTable.Columns.Add("JE", typeof(decimal));//金额
        }

        /// <summary>
        /// 初始化数据表结构与绑定数据源datagrid的数据源
        /// </summary>    
        private string IntializeBindDataSource()
        {
            // Stays empty unless a numeric check fails; a failure returns at once, so rows already
            // added remain in the tables.
            string returnValue = string.Empty;
            //每次调用此方法时清除嵌套表，以免造成异常
            this.userControlTable.Clear();
            // Both tables are cleared first, so repeated calls replace earlier imports rather than
            // appending duplicate LSH rows.
            this.userControlXMTable.Clear();

            //出口通知书表
            System.Data.DataTable tb_CKZY = userControDataSet.Tables["KPJL_CKZY"];
            // A missing or empty Sheet1 table leaves userControlTable empty, which CheckDataSource
            // then reports as an error.
            if (tb_CKZY != null && tb_CKZY.Rows.Count > 0)
            {//行不为空时，才进行下面的工作
                foreach (System.Data.DataRow row in tb_CKZY.Rows)
                {
                    // Skips rows with no LSH and the row whose LSH cell contains the template's
                    // instruction note, so neither becomes an invoice.
                    if (row["流水号"] == System.DBNull.Value || row["流水号"].ToString() == string.Empty
                        || row["流水号"].ToString().IndexOf("注：(1)Sheet1中前9列不能缺，顺序也必须与上表中的一致，流水号必须唯一。(2)Sheet2中的流水号可重复，但相同流水号的行需在一起。") > -1)
                    {
                        //如果批次流水号为NULL，或者为空字符串或是为辅助标识列，则忽略该行
                        continue;
                    }
                    else
                    {
                        //通知书打印记录
                        DataRow rowNewCKZY = this.userControlTable.NewRow();

                        // Reading a source column by name throws if the sheet lacks it;
                        // CheckDataSource catches that and returns the exception message.
                        rowNewCKZY["LSH"] = row["流水号"];
                        rowNewCKZY["KHMC"] = row["客户名称"];
                        rowNewCKZY["HTBH"] = row["合同编号"];
                        rowNewCKZY["FHTZS"] = row["发货通知书"];
                        rowNewCKZY["CKTZS"] = row["出口通知书"];
                        rowNewCKZY["CKXH"] = row["出口序号"];
                        rowNewCKZY["KJBM"] = row["会计编码"];
                        rowNewCKZY["HXDH"] = row["核销单号"];

                        // A non-empty result from CheckNumberFiled aborts the whole load, prefixed
                        // with the sheet name so the user knows where to look.
                        returnValue = CheckNumberFiled(row["流水号"].ToString(), "合计人民币", row["合计人民币"].ToString(), true, false);
                        if (returnValue.Length > 0) return "“Sheet1”中" + returnValue;
                        // Stored as a two-decimal string that the decimal column converts back, so
                        // 12.345 is kept as 12.35.
                        rowNewCKZY["HJRMB"] = decimal.Parse(row["合计人民币"].ToString()).ToString("n2");

                        rowNewCKZY["BZ1"] = row["备注1"];
                        rowNewCKZY["BZ2"] = row["备注2"];
                        rowNewCKZY["BZ3"] = row["备注3"];

                        //Excel模版中的备注4、备注5为可选列
                        if (tb_CKZY.Columns.Contains("备注4"))
                            rowNewCKZY["BZ4"] = row["备注4"];
                        // The optional BZ4 and BZ5 stay DBNull when absent; their later ToString
                        // gives an empty string, which passes the length checks.
                        if (tb_CKZY.Columns.Contains("备注5"))
                            rowNewCKZY["BZ5"] = row["备注5"];

                        this.userControlTable.Rows.Add(rowNewCKZY);
                    }
                }

                labelNum.Text = this.userControlTable.Rows.Count.ToString();
                // The filter "1=1" selects every row; Sum returns DBNull when no rows were added,
                // and in that case labelHjje keeps its previous text.
                object hj = this.userControlTable.Compute("Sum(HJRMB)", "1=1");
                if (hj != DBNull.Value)
                    labelHjje.Text = "￥" + decimal.Parse(hj.ToString()).ToString("n2");
            }

            //出口通知书项目明表
            System.Data.DataTable tb_CKZY_MX = userControDataSet.Tables["KPJL_CKZY_MX"];
            // Sheet2 rows are loaded independently of Sheet1; an item whose LSH matches no header
            // row is kept but never checked.
            if (tb_CKZY_MX != null && tb_CKZY_MX.Rows.Count > 0)
            {//行不为空时，才进行下面的工作
                foreach (System.Data.DataRow row in tb_CKZY_MX.Rows)
                {
                    // Unlike Sheet1, no note row is skipped here; only rows with a null or empty
                    // LSH are dropped.
                    if (row["流水号"] == System.DBNull.Value || row["流水号"].ToString() == string.Empty)
                    {
                        //如果批次流水号为NULL，或者为空字符串，则忽略该行
                        continue;
                    }
                    else
                    {
                        //通知书打印记录
                        DataRow rowNewCKZY = this.userControlXMTable.NewRow();

                        rowNewCKZY["LSH"] = row["流水号"];
                        rowNewCKZY["XMMC"] = row["品名及规格"];

                        // SL is checked with different flag arguments than DJ and JE, so quantity
                        // may be validated under a different rule than the price and amount.
                        returnValue = CheckNumberFiled(row["流水号"].ToString(), "数量", row["数量"].ToString(), false, false);
                        if (returnValue.Length > 0) return "“Sheet2”中" + returnValue;
                        rowNewCKZY["SL"] = row["数量"];

                        returnValue = CheckNumberFiled(row["流水号"].ToString(), "单价", row["单价"].ToString(), true, false);
                        if (returnValue.Length > 0) return "“Sheet2”中" + returnValue;
                        rowNewCKZY["DJ"] = row["单价"];

                        returnValue = CheckNumberFiled(row["流水号"].ToString(), "金额", row["金额"].ToString(), true, false);
                        if (returnValue.Length > 0) return "“Sheet2”中" + returnValue;
                        // JE is rounded to two decimals like HJRMB, while SL and DJ are copied
                        // unrounded, so GetXMMXJinE compares the rounded JE against the full
                        // product.
                        rowNewCKZY["JE"] = decimal.Parse(row["金额"].ToString()).ToString("n2");

                        this.userControlXMTable.Rows.Add(rowNewCKZY);
                    }
                }
            }

            // Reached only when every numeric check passed, so the result here is always an empty
            // string.
            return returnValue;
        }

        /// <summary>
        /// Returns an empty string when the import is acceptable, otherwise the first error
        /// message; checking stops at the first failing row.
        /// </summary>
        public override string CheckDataSource()
        {
            string returnValue = string.Empty;
            try
            {
                //刷新datagrid，初始化数据
                returnValue = this.IntializeBindDataSource();

            }
            catch (System.Exception exp)
            {
                // Any exception from loading, such as a missing column or an unparsable number,
                // becomes the returned message instead of propagating.
                returnValue = exp.Message;
            }

            if (returnValue == string.Empty)
            {
                // A file whose Sheet1 had only skipped rows ends up here with zero rows.
                if (this.userControlTable.Rows.Count == 0)
                    returnValue += "Excel文件中至少应包含一条发票打印信息。";

                //允许的项目条数
                int itemNumAllow = 28;
                if (returnValue == string.Empty)
                {
                    //基础信息填写检查
                    string lsh;
                    DataRow[] arrDataRow;
                    decimal je;
                    // Checks run in a fixed order per row, and each failure breaks out of the
                    // loop, so only the first problem found is reported.
                    foreach (System.Data.DataRow row in this.userControlTable.Rows)
                    {
                        lsh = row["LSH"].ToString();
                        if (row["KHMC"].ToString().Trim() == string.Empty)
                        {
                            returnValue = "“Sheet1”中流水号为" + lsh + "的发票 “客户名称”字段不应为空！";
                            break;
                        }

                        // The limit 170 is in the units CountStrLength returns, while the message
                        // states it as 85 Chinese characters; the remark checks pair 100 with 50
                        // the same way.
                        if (Selvoza.Common.App.Util.PMXXUtil.CountStrLength(row["KHMC"].ToString()) > 170)
                        {
                            returnValue = "“Sheet1”中流水号为" + lsh + "的发票 “客户名称”字段不应大于85个（中文）字符！";
                            break;
                        }

                        if (row["HTBH"].ToString().Length > 30)
                        {
                            returnValue = "“Sheet1”中流水号为" + lsh + "的发票 “合同编号”长度不应大于30";
                            break;
                        }

                        if (row["FHTZS"].ToString().Length > 100)
                        {
                            returnValue = "“Sheet1”中流水号为" + lsh + "的发票 “发货通知书”长度不应大于100";
                            break;
                        }

                        if (row["CKTZS"].ToString().Length > 100)
                        {
                            returnValue = "“Sheet1”中流水号为" + lsh + "的发票 “出口通知书”长度不应大于100";
                            break;
                        }

                        if (row["CKXH"].ToString().Length > 30)
                        {
                            returnValue = "“Sheet1”中流水号为" + lsh + "的发票 “出口序号”长度不应大于30";
                            break;
                        }

                        if (row["KJBM"].ToString().Length > 30)
                        {
                            returnValue = "“Sheet1”中流水号为" + lsh + "的发票 “会计编码”长度不应大于30";
                            break;
                        }

                        if (row["HXDH"].ToString().Length > 30)
                        {
                            returnValue = "“Sheet1”中流水号为" + lsh + "的发票 “核销单号”长度不应大于30";
                            break;
                        }

                        if (Selvoza.Common.App.Util.PMXXUtil.CountStrLength(row["BZ1"].ToString()) > 100)
                        {
                            returnValue = "“Sheet1”中流水号为" + lsh + "的发票 “备注1”长度不应大于50个（中文）字符。";
                            break;
                        }

                        if (Selvoza.Common.App.Util.PMXXUtil.CountStrLength(row["BZ2"].ToString()) > 100)
                        {
                            returnValue = "“Sheet1”中流水号为" + lsh + "的发票 “备注2”长度不应大于50个（中文）字符。";
                            break;
                        }

                        if (Selvoza.Common.App.Util.PMXXUtil.CountStrLength(row["BZ3"].ToString()) > 100)
                        {
                            returnValue = "“Sheet1”中流水号为" + lsh + "的发票 “备注3”长度不应大于50个（中文）字符。";
                            break;
                        }
                        if (Selvoza.Common.App.Util.PMXXUtil.CountStrLength(row["BZ4"].ToString()) > 100)
                        {
                            returnValue = "“Sheet1”中流水号为" + lsh + "的发票 “备注4”长度不应大于50个（中文）字符。";
                            break;
                        }
                        if (Selvoza.Common.App.Util.PMXXUtil.CountStrLength(row["BZ5"].ToString()) > 100)
                        {
                            returnValue = "“Sheet1”中流水号为" + lsh + "的发票 “备注5”长度不应大于50个（中文）字符。";
                            break;
                        }


                        //检测项目数量
                        arrDataRow = this.userControlXMTable.Select("LSH = '" + lsh.Replace("'", "''") + "'");
                        // Single quotes in LSH are doubled so the Select filter stays a valid
                        // string literal, as in GetXMMXJinE.
                        if (arrDataRow == null || arrDataRow.Length == 0)
                        {
                            returnValue = "“Sheet1”中流水号为" + lsh + "的发票至少包含一项“品名及规格”";
                            break;
                        }

                        // A header row may have at most 28 item rows; for example, 29 Sheet2 rows
                        // sharing one LSH are rejected.
                        if (arrDataRow.Length > itemNumAllow)
                        {
                            returnValue = "“Sheet1”中流水号为" + lsh + "的发票，项目明细超出打印范围，最多为" + itemNumAllow + "项！";
                            break;
                        }

                        // Adds up the item amounts into je and validates each item; a non-empty
                        // result leaves the loop through the else branch below.
                        returnValue = GetXMMXJinE(lsh, out je);
                        if (returnValue == string.Empty)
                        {
                            //是否相等
                            if (decimal.Parse(row["HJRMB"].ToString()) != je)
                            {
                                returnValue = "“Sheet1”中流水号为" + lsh + "的发票“合计人民币”不等于“品名及规格”的“金额”之和！";
                                break;
                            }

                            //2011-01 出口专用发票修改合计人民币必须小于等于系统参数配置中的“单张开票最大限额”
                            if (je > Selvoza.Data.ApplicationManager.DZKPXE)
                            {
                                // The limit is read from DZKPXE at check time, so the same file
                                // can pass or fail depending on the current configuration.
                                returnValue = "“Sheet1”中流水号为" + lsh + "的发票“合计人民币”大于" + Selvoza.Data.ApplicationManager.DZKPXE.ToString("n2") + "元！";
                                break;
                            }

                        }
                        else
                            break;
                    }
                }
            }

            // On success this is empty, since the last GetXMMXJinE call also returned empty.
            return returnValue;
        }

        /// <summary>
        /// 获取对应项目名细的金额
        /// </summary>
        private string GetXMMXJinE(string lsh, out decimal hjje)
        {
            string returnValue = string.Empty;

            // hjje is reset first, so on an early error it holds only the amounts summed so far,
            // and callers use it only when the result is empty.
            hjje = 0;
            DataRow[] arrDataRow = this.userControlXMTable.Select("LSH = '" + lsh.Replace("'", "''") + "'");
            if (arrDataRow.Length > 0)
            {
                decimal intemJe;
                foreach (System.Data.DataRow row in arrDataRow)
                {
                    if (row["XMMC"].ToString().Trim() == string.Empty)
                    {
                        returnValue = "“Sheet2”中流水号为" + lsh + "的发票“品名及规格”不应为空！";
                        break;
                    }

                    //检查该名称
                    if (Selvoza.Common.App.Util.PMXXUtil.CountStrLength(row["XMMC"].ToString()) > 60)
                    {
                        returnValue = "“Sheet2”中流水号为" + lsh + "的发票“品名及规格”长度不应大于30个（中文）字符！";
                        break;
                    }

                    // Parses the stored SL and DJ; a DBNull quantity or price becomes an empty
                    // string and decimal.Parse throws, which CheckDataSource's catch turns into a
                    // message.
                    intemJe = decimal.Parse(row["SL"].ToString()) * decimal.Parse(row["DJ"].ToString());

                    // Both sides are compared after rounding to two decimals, so SL 3 and DJ 1.333
                    // give 3.999, shown as "4.00", which matches JE 4.00.
                    if (decimal.Parse(row["JE"].ToString()).ToString("n2") != intemJe.ToString("n2"))
                    {
                        returnValue = "“Sheet2”中流水号为" + lsh + "的发票“金额”不等于“数量”与“单价”之积！";
                        break;
                    }

                    // Sums the stored JE, which is already rounded, rather than the unrounded
                    // product.
                    hjje += decimal.Parse(row["JE"].ToString());
                }
            }
            else
                returnValue = "“Sheet1”中流水号为" + lsh + "的发票应至少包含一项“品名及规格。”";

            return returnValue;
        }

        /// <summary>
        /// Returns the live table rather than a copy, so later CheckDataSource calls change what
        /// callers hold.
        /// </summary>
        public override DataTable DataTableKPJL()
        {
            return this.userControlTable;
        }

        public override DataTable DataTableXMMX()
        {
            return this.userControlXMTable;
        }

        private double thisgridY = 0;
        /// <summary>
        /// Stores the press position because the DoubleClick handler receives no mouse coordinates.
        /// </summary>
        private void gridViewCKZY_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            thisgridX = e.X;
            thisgridY = e.Y;
        }

        private void gridViewCKZY_DoubleClick(object sender, System.EventArgs e)
        {
            // The coordinates are stored as double and turned back into int through their string
            // form; the values come from MouseEventArgs integers, so they round-trip unchanged.
            GridHitInfo hitInfo = this.gridViewCKZY.CalcHitInfo(new System.Drawing.Point(int.Parse(thisgridX.ToString()), int.Parse(thisgridY.ToString())));
            // InRowCell is tested first so Column is read only for a hit on a data cell; only the
            // HJRMB total cell opens the detail form.
            if (hitInfo.InRowCell && hitInfo.Column.FieldName == "HJRMB")
            {
                // GetDataRow maps the view's row handle to the underlying DataRow, which stays
                // correct when the grid is sorted.
                DataRow dataRow = this.gridViewCKZY.GetDataRow(hitInfo.RowHandle);

                FormXmCKZY cyxmForm = new FormXmCKZY();
                cyxmForm.Liush = dataRow["LSH"].ToString();
                // The detail form receives the whole item table together with the LSH, not only
                // the matching rows.
                cyxmForm.UserControlDataTable = this.userControlXMTable;

                // Shown modally, so the control waits until the detail form closes.
                cyxmForm.ShowDialog();
            }
        }

        private double thisgridX = 0;

    }
}
