/*
 * Loads invoice data that was imported into the inherited userControDataSet, checks it, and shows
 * it in a grid. IntializeBindDataSource copies the "KPJL_QNMY" sheet into userControlTable and the
 * "KPJL_QNMY_MX" sheet into userControlXMTable, checking numeric fields as it goes.
 * CheckDataSource runs that copy and then checks lengths, item counts and totals for each invoice
 * against its item rows. The Load event reads an amount cap into ApplicationManager.DZKPXE, and
 * that cap is compared against each invoice's RMB total. Double-clicking an RMB total cell opens a
 * form with that invoice's item rows.
 */
using System;
using System.Data;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using Selvoza.Common.App.Util;
using System.IO;
using DevExpress.XtraEditors;
using Selvoza.Lib;
using Selvoza.Data;

namespace Selvoza.Ralnevio.BratchPrinting
{
    /// <summary>
    /// 青年贸易
    /// </summary>
    public class UserControlQrsjQNMY : UserControlQrsjBase
    {
        /// <summary>
        /// labelHjje shows the summed RMB total and labelNum shows the invoice count; both are
        /// filled only by IntializeBindDataSource.
        /// </summary>
        private Label labelHjje;
        private Label label3;
        private Label labelNum;
        private Label label2;
        private Label label1;
        private GridColumn gridColumnLiuSH;
        private GridColumn gridColumnKHMC;
        private GridColumn gridColumnHTBH;
        private GridColumn gridColumnHJRMB;
        private GridColumn gridColumnHJWBJE;
        private DevExpress.XtraGrid.GridControl gridControlQNMY;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewQNMY;
        private DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit repositoryItemHyperLinkEdit1;

        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// InitializeDataTable must run after InitializeComponent, because it assigns the grid's
        /// DataSource and the grid does not exist before that.
        /// </summary>
        public UserControlQrsjQNMY()
        {
            // 该调用是 Windows.Forms 窗体设计器所必需的。
            InitializeComponent();
            this.InitializeDataTable();
        }

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only managed components are released here; the base class handles the rest.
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
            this.labelHjje = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.labelNum = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.gridControlQNMY = new DevExpress.XtraGrid.GridControl();
            this.gridViewQNMY = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumnLiuSH = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnKHMC = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnHTBH = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnHJWBJE = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnHJRMB = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemHyperLinkEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlQNMY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewQNMY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemHyperLinkEdit1)).BeginInit();
            this.SuspendLayout();
            // 
            // labelHjje
            // 
            this.labelHjje.ForeColor = System.Drawing.Color.Red;
            this.labelHjje.Location = new System.Drawing.Point(525, 16);
            this.labelHjje.Name = "labelHjje";
            this.labelHjje.Size = new System.Drawing.Size(175, 16);
            this.labelHjje.TabIndex = 18;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(461, 16);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(72, 16);
            this.label3.TabIndex = 19;
            this.label3.Text = "合计金额：";
            // 
            // labelNum
            // 
            this.labelNum.Location = new System.Drawing.Point(277, 16);
            this.labelNum.Name = "labelNum";
            this.labelNum.Size = new System.Drawing.Size(100, 16);
            this.labelNum.TabIndex = 20;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(237, 16);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(48, 16);
            this.label2.TabIndex = 17;
            this.label2.Text = "份数：";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(21, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 16);
            this.label1.TabIndex = 16;
            this.label1.Text = "确认导入的数据";
            // 
            // gridControlQNMY
            // 
            // 
            // gridControlQNMY.EmbeddedNavigator
            // 
            this.gridControlQNMY.EmbeddedNavigator.Name = "";
            this.gridControlQNMY.Location = new System.Drawing.Point(16, 48);
            this.gridControlQNMY.MainView = this.gridViewQNMY;
            this.gridControlQNMY.Name = "gridControlQNMY";
            this.gridControlQNMY.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemHyperLinkEdit1});
            this.gridControlQNMY.Size = new System.Drawing.Size(688, 288);
            this.gridControlQNMY.Styles.AddReplace("Style3", new DevExpress.Utils.ViewStyleEx("Style3", "", "", true, false, false, DevExpress.Utils.HorzAlignment.Center, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControlQNMY.Styles.AddReplace("Style2", new DevExpress.Utils.ViewStyleEx("Style2", "", "", true, false, false, DevExpress.Utils.HorzAlignment.Far, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControlQNMY.Styles.AddReplace("Style1", new DevExpress.Utils.ViewStyleEx("Style1", "", System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControlQNMY.Styles.AddReplace("ColumnFilterButtonActive", new DevExpress.Utils.ViewStyleEx("ColumnFilterButtonActive", "Grid", System.Drawing.SystemColors.Control, System.Drawing.Color.Blue, System.Drawing.SystemColors.ControlLightLight, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControlQNMY.TabIndex = 21;
            this.gridControlQNMY.Text = "gridControl1";
            // 
            // gridViewQNMY
            // 
            this.gridViewQNMY.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnLiuSH,
            this.gridColumnKHMC,
            this.gridColumnHTBH,
            this.gridColumnHJWBJE,
            this.gridColumnHJRMB});
            this.gridViewQNMY.Name = "gridViewQNMY";
            this.gridViewQNMY.OptionsBehavior.Editable = false;
            this.gridViewQNMY.OptionsView.ShowGroupPanel = false;
            this.gridViewQNMY.OptionsView.ShowIndicator = false;
            this.gridViewQNMY.DoubleClick += new System.EventHandler(this.gridViewQNMY_DoubleClick);
            this.gridViewQNMY.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridViewQNMY_MouseDown);
            // 
            // gridColumnLiuSH
            // 
            this.gridColumnLiuSH.Caption = "流水号";
            this.gridColumnLiuSH.FieldName = "LSH";
            this.gridColumnLiuSH.HeaderStyleName = "Style3";
            this.gridColumnLiuSH.Name = "gridColumnLiuSH";
            this.gridColumnLiuSH.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)((((((DevExpress.XtraGrid.Columns.ColumnOptions.CanFiltered | DevExpress.XtraGrid.Columns.ColumnOptions.CanMoved) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.CanResized) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.CanSorted) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.CanGrouped) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly)));
            this.gridColumnLiuSH.StyleName = "Style1";
            this.gridColumnLiuSH.VisibleIndex = 0;
            // 
            // gridColumnKHMC
            // 
            this.gridColumnKHMC.Caption = "客户名称";
            this.gridColumnKHMC.FieldName = "KHMC";
            this.gridColumnKHMC.HeaderStyleName = "Style3";
            this.gridColumnKHMC.Name = "gridColumnKHMC";
            this.gridColumnKHMC.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)((((((DevExpress.XtraGrid.Columns.ColumnOptions.CanFiltered | DevExpress.XtraGrid.Columns.ColumnOptions.CanMoved) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.CanResized) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.CanSorted) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.CanGrouped) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly)));
            this.gridColumnKHMC.StyleName = "Style1";
            this.gridColumnKHMC.VisibleIndex = 1;
            // 
            // gridColumnHTBH
            // 
            this.gridColumnHTBH.Caption = "合同编号";
            this.gridColumnHTBH.FieldName = "HTBH";
            this.gridColumnHTBH.HeaderStyleName = "Style3";
            this.gridColumnHTBH.Name = "gridColumnHTBH";
            this.gridColumnHTBH.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)((((((DevExpress.XtraGrid.Columns.ColumnOptions.CanFiltered | DevExpress.XtraGrid.Columns.ColumnOptions.CanMoved) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.CanResized) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.CanSorted) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.CanGrouped) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly)));
            this.gridColumnHTBH.StyleName = "Style2";
            this.gridColumnHTBH.VisibleIndex = 2;
            // 
            // gridColumnHJWBJE
            // 
            this.gridColumnHJWBJE.Caption = "外币金额合计";
            this.gridColumnHJWBJE.FieldName = "WBJEHJ";
            this.gridColumnHJWBJE.Name = "gridColumnHJWBJE";
            this.gridColumnHJWBJE.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)((((((DevExpress.XtraGrid.Columns.ColumnOptions.CanFiltered | DevExpress.XtraGrid.Columns.ColumnOptions.CanMoved) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.CanResized) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.CanSorted) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.CanGrouped) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly)));
            this.gridColumnHJWBJE.StyleName = "Style2";
            this.gridColumnHJWBJE.VisibleIndex = 3;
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
            this.gridColumnHJRMB.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)(((((((DevExpress.XtraGrid.Columns.ColumnOptions.ShowInCustomizationForm | DevExpress.XtraGrid.Columns.ColumnOptions.CanFiltered) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.CanMoved) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.CanResized) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.CanSorted) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.CanGrouped) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly)));
            this.gridColumnHJRMB.StyleName = "Style2";
            this.gridColumnHJRMB.VisibleIndex = 4;
            // 
            // repositoryItemHyperLinkEdit1
            // 
            this.repositoryItemHyperLinkEdit1.AutoHeight = false;
            this.repositoryItemHyperLinkEdit1.Name = "repositoryItemHyperLinkEdit1";
            // 
            // UserControlQrsjQNMY
            // 
            this.Controls.Add(this.gridControlQNMY);
            this.Controls.Add(this.labelHjje);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.labelNum);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Name = "UserControlQrsjQNMY";
            this.Size = new System.Drawing.Size(720, 360);
            this.Load += new System.EventHandler(this.UserControlQrsjQNMY_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlQNMY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewQNMY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemHyperLinkEdit1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #region 初始化控件值

        /// <summary>
        /// Header rows, one per serial number (LSH). The grid is bound to this same instance, so it
        /// is cleared and refilled in place rather than replaced.
        /// </summary>
        private DataTable userControlTable;
        /// <summary>
        /// Item rows, linked to their header rows only by a matching LSH string.
        /// </summary>
        private DataTable userControlXMTable;
        /// <summary>
        /// 初始化控件信息
        /// </summary>
        private void InitializeDataTable()
        {
            userControlTable = new DataTable();
            // Only LSH, KHMC, HTBH, WBJEHJ and HJRMB have grid columns; the other columns are
            // carried along for DataTableKPJL callers.
            userControlTable.Columns.Add("LSH");
            userControlTable.Columns.Add("KHMC");
            userControlTable.Columns.Add("HTBH");
            userControlTable.Columns.Add("FHTZS");
            userControlTable.Columns.Add("KJBM");
            userControlTable.Columns.Add("HXDH");
            userControlTable.Columns.Add("BIZ");
            // The typed decimal columns convert assigned values on Add, so a value that cannot be
            // converted throws, and CheckDataSource catches that as an error message.
            userControlTable.Columns.Add("HL", typeof(decimal));
            userControlTable.Columns.Add("WBJEHJ", typeof(decimal));
            userControlTable.Columns.Add("HJRMB", typeof(decimal));
            userControlTable.Columns.Add("BZ1");
            userControlTable.Columns.Add("BZ2");
            userControlTable.Columns.Add("BZ3");

            // The grid shows whatever rows userControlTable holds at the time it is drawn.
            gridControlQNMY.DataSource = userControlTable;

            userControlXMTable = new DataTable();
            userControlXMTable.Columns.Add("LSH");
            userControlXMTable.Columns.Add("XMMC");
            userControlXMTable.Columns.Add("SL", typeof(decimal));
            userControlXMTable.Columns.Add("DJ", typeof(decimal));
            userControlXMTable.Columns.Add("WBJE", typeof(decimal));
            userControlXMTable.Columns.Add("JE", typeof(decimal));
        }

        /// <summary>
        /// 初始化字段，并绑定到相应的控件上
        /// </summary>
        /// <returns></returns>
        private string IntializeBindDataSource()
        {
            // Stays empty unless a check fails, so the final return gives an empty string on
            // success.
            string strMessage = string.Empty;
            // Clearing both tables first makes repeated calls rebuild the data instead of
            // appending duplicate rows.
            userControlTable.Clear();
            userControlXMTable.Clear();
            //1、发票信息
            DataTable table = userControDataSet.Tables["KPJL_QNMY"];
            // A missing or empty sheet is skipped without error; CheckDataSource then reports the
            // zero-row case.
            if (table != null && table.Rows.Count > 0)
            {
                // Rows with an empty serial number, or whose serial cell holds the sheet's
                // trailing note text, are dropped before any field is read.
                foreach (DataRow row in table.Rows)
                {
                    //末尾总计，流水号为空去掉
                    if (row["流水号"] == DBNull.Value || row["流水号"].ToString() == string.Empty|| row["流水号"].ToString().IndexOf("注：(1)Sheet1中前9列不能缺，顺序也必须与上表中的一致，流水号必须唯一。(2)Sheet2中的流水号可重复，但相同流水号的行需在一起。") > -1) continue; //流水号不可为空，去掉为空的行

                    //逐行添加
                    DataRow drRow = userControlTable.NewRow();
                    drRow["LSH"] = row["流水号"];
                    drRow["KHMC"] = row["客户名称"];
                    drRow["HTBH"] = row["合同编号"];
                    drRow["FHTZS"] = row["发货通知书"];
                    drRow["KJBM"] = row["会计编码"];
                    drRow["HXDH"] = row["核销单号"];
                    drRow["BIZ"] = row["币种"];

                    //2、取并检查数据列是否正确
                    string strHL =  row["汇率"].ToString();
                    // A non-empty result from CheckNumberFiled is treated as a failure and
                    // returned at once, prefixed with the sheet name.
                    strMessage = CheckNumberFiled(row["流水号"].ToString(), "汇率", strHL, true, false);
                    if (strMessage.Length > 0) return "“Sheet1”中"+strMessage; //返回错误
                    // Counts the characters after the first dot. For example, "6.123456789" has 9
                    // fractional digits and is rejected, while "6.8" passes.
                    if (strHL.IndexOf('.') != -1 && strHL.Split('.')[1].Length > 8) //小数是否超过8为
                    { strMessage = "“Sheet1”中流水号为" + row["流水号"].ToString() + "的发票， 汇率的小数位最多应为8位。"; return strMessage; }
                    // The raw cell value is stored here, unlike the totals below, which are first
                    // rounded to two places.
                    drRow["HL"] = row["汇率"]; //这儿会抛出格式不正确的错误

                    strMessage = CheckNumberFiled(row["流水号"].ToString(), "外币金额合计", row["外币金额合计"].ToString(), true, false);
                    if (strMessage.Length > 0) return "“Sheet1”中" + strMessage; //返回错误
                    // The value is parsed and formatted with "n2", so a sum of 12.345 is stored as
                    // its two-decimal form before it goes into the decimal column.
                    drRow["WBJEHJ"] = decimal.Parse(row["外币金额合计"].ToString()).ToString("n2"); //这儿会抛出格式不正确的错误

                    strMessage = CheckNumberFiled(row["流水号"].ToString(), "合计人民币", row["合计人民币"].ToString(), true, false);
                    if (strMessage.Length > 0) return "“Sheet1”中" + strMessage; //返回错误
                    drRow["HJRMB"] = decimal.Parse(row["合计人民币"].ToString()).ToString("n2");    //这儿会抛出格式不正确的错误
                  
                    drRow["BZ1"] = row["备注1"];
                    drRow["BZ2"] = row["备注2"];
                    drRow["BZ3"] = row["备注3"];
                    userControlTable.Rows.Add(drRow);
                }

                // Counts only the rows kept after filtering, not the sheet's row count.
                labelNum.Text = userControlTable.Rows.Count.ToString(); //份数
                // The "1=1" filter matches every row. With no rows kept, Compute returns DBNull
                // and the label keeps its earlier text.
                object oo = userControlTable.Compute("Sum(HJRMB)", "1=1");
                if (oo != DBNull.Value) labelHjje.Text = "￥" + decimal.Parse(oo.ToString()).ToString("n2");
            }

            //2、项目明细
            DataTable tableXMMX = userControDataSet.Tables["KPJL_QNMY_MX"];
            if (tableXMMX != null && tableXMMX.Rows.Count > 0)
            {
                // Item rows may repeat a serial number; each one becomes a separate row in
                // userControlXMTable.
                foreach (DataRow row in tableXMMX.Rows)
                {
                    //末尾总计，流水号为空去掉
                    if (row["流水号"] == DBNull.Value || row["流水号"].ToString() == string.Empty) continue; //流水号不可为空，去掉为空的行

                    //逐行添加
                    DataRow drRow = userControlXMTable.NewRow();
                    drRow["LSH"] = row["流水号"];
                    drRow["XMMC"] = row["品名及规格"];

                    strMessage = CheckNumberFiled(row["流水号"].ToString(), "数量", row["数量"].ToString(), false, false);
                    if (strMessage.Length > 0) return "“Sheet2”中" + strMessage; //返回错误
                    // Quantity and unit price are stored unrounded; GetXMMXJinE rounds their
                    // product when it checks them.
                    drRow["SL"] = row["数量"];

                    strMessage = CheckNumberFiled(row["流水号"].ToString(), "单价", row["单价"].ToString(), true, false);
                    if (strMessage.Length > 0) return "“Sheet2”中" + strMessage; //返回错误
                    drRow["DJ"] = row["单价"];

                    strMessage = CheckNumberFiled(row["流水号"].ToString(), "外币金额", row["外币金额"].ToString(), true, false);
                    if (strMessage.Length > 0) return "“Sheet2”中" + strMessage; //返回错误
                    drRow["WBJE"] = decimal.Parse(row["外币金额"].ToString()); //这儿会抛出格式不正确的错误

                    strMessage = CheckNumberFiled(row["流水号"].ToString(), "金额", row["金额"].ToString(), true, false);
                    if (strMessage.Length > 0) return "“Sheet2”中" + strMessage; //返回错误
                    drRow["JE"] = decimal.Parse(row["金额"].ToString()); //这儿会抛出格式不正确的错误

                    userControlXMTable.Rows.Add(drRow);
                }
            }

            return strMessage;
        }

        #endregion

        #region 数据合法性检查

        /// <summary>
        /// 检查数据合法性
        /// </summary>
        /// <returns></returns>
        public override string CheckDataSource()
        {
            string errorMsg = string.Empty;
            try
            {
                // Any exception from parsing or converting while copying becomes the returned
                // message, so callers get a string and never an exception.
                errorMsg = IntializeBindDataSource();
            }
            catch (Exception ex)
            {
                errorMsg = ex.Message.ToString();
            }

            if (errorMsg == string.Empty)
            {
                // An empty header table counts as an error even when both sheets parsed without
                // complaint.
                if (userControlTable.Rows.Count == 0)
                    errorMsg = "Excel文件中至少应包含一条发票打印信息。";
                if (errorMsg == string.Empty)
                {
                    // Upper limit on item rows for one invoice; a 29th row for the same LSH fails
                    // the check.
                    int maxCount = 28;//每行最多明细数28
                    
                    // Stops at the first failing invoice, so at most one message is returned.
                    foreach (DataRow row in userControlTable.Rows)
                    {
                        string lsh = row["LSH"].ToString(); //获取流水号

                        /*一、发票信息检查*/

                        if (row["KHMC"].ToString().Trim() == string.Empty)
                        { errorMsg = "“Sheet1”中流水号为" + lsh + "的发票 “客户名称”字段不应为空！"; break; }
                        // The limit passed to CountStrLength is twice the Chinese-character count
                        // named in the message (86 against 43), and the same pairing is used for
                        // the remarks below.
                        if (PMXXUtil.CountStrLength(row["KHMC"].ToString()) > 86)
                        { errorMsg = "“Sheet1”中流水号为" + lsh + "的发票 “客户名称”字段不应大于43个（中文）字符！"; break; }
                        if (row["HTBH"].ToString().Length > 30)
                        { errorMsg = "“Sheet1”中流水号为" + lsh + "的发票 “合同编号”长度不应大于30"; break; }
                        if (row["FHTZS"].ToString().Length > 100)
                        { errorMsg = "“Sheet1”中流水号为" + lsh + "的发票 “发货通知书”长度不应大于100"; break; }
                        if (row["KJBM"].ToString().Length > 30)
                        { errorMsg = "“Sheet1”中流水号为" + lsh + "的发票 “会计编码”长度不应大于30"; break; }
                        if (row["HXDH"].ToString().Length > 30)
                        { errorMsg = "“Sheet1”中流水号为" + lsh + "的发票 “核销单号”长度不应大于30"; break; }
                        if (row["BIZ"].ToString().Trim() == string.Empty)
                        { errorMsg = "“Sheet1”中流水号为" + lsh + "的发票 “币种”不能为空"; break; }
                        if (row["BIZ"].ToString().Length > 100)
                        { errorMsg = "“Sheet1”中流水号为" + lsh + "的发票 “币种”长度不应大于100"; break; }
                        if (PMXXUtil.CountStrLength(row["BZ1"].ToString()) > 100)
                        { errorMsg = "“Sheet1”中流水号为" + lsh + "的发票 “备注1”长度不应大于50个（中文）字符。"; break; }
                        if (PMXXUtil.CountStrLength(row["BZ2"].ToString()) > 100)
                        { errorMsg = "“Sheet1”中流水号为" + lsh + "的发票 “备注2”长度不应大于50个（中文）字符。"; break; }
                        if (PMXXUtil.CountStrLength(row["BZ3"].ToString()) > 100)
                        { errorMsg = "“Sheet1”中流水号为" + lsh + "的发票 “备注3”长度不应大于50个（中文）字符。"; break; }

                        // Single quotes are doubled for the Select filter, so LSH O'K becomes
                        // 'O''K' and cannot end the string literal early.
                        DataRow[] drXMMX = userControlXMTable.Select("LSH = '" + lsh.Replace("'", "''") + "'");
                        if (drXMMX == null || drXMMX.Length == 0)
                        { errorMsg = "“Sheet1”中流水号为" + lsh + "的发票至少包含一项“品名及规格”"; break; }

                        if (drXMMX.Length > maxCount)
                        { errorMsg = "“Sheet1”中流水号为" + lsh + "的发票，项目明细超出打印范围，最多为" + maxCount.ToString() + "项！"; break; }

                        // HL was stored from the raw cell after passing CheckNumberFiled, so it is
                        // parsed back here as the rate for the item checks.
                        decimal hl = decimal.Parse(row["HL"].ToString()); //汇率
                        decimal beHJ=0;
                        decimal rmbHJ=0;
                        //1、检查明细是否合法
                        errorMsg = GetXMMXJinE(lsh, hl, out beHJ, out rmbHJ);
                        //合计
                        if (errorMsg == string.Empty)
                        {
                            //外币金额，一定是两位小数
                            if (decimal.Parse(row["WBJEHJ"].ToString()) != beHJ)
                            { errorMsg = "“Sheet1”中流水号为" + lsh + "的发票“外币合计金额”不等于“品名及规格”的“外币金额”之和！"; break; }
                            // WBJEHJ is compared exactly with the sum of rounded item WBJE values.
                            // rmbHJ is the sum of unrounded JE values, so it is rounded to two
                            // places here before comparison.
                            if (decimal.Parse(row["HJRMB"].ToString()) != decimal.Parse(rmbHJ.ToString("n2")))
                            { errorMsg = "“Sheet1”中流水号为" + lsh + "的发票“合计人民币”不等于“品名及规格”的“金额”之和！"; break; }
                            // ApplicationManager.DZKPXE is set by ReadDZXE on Load; the unrounded
                            // RMB sum must not exceed it.
                            if (rmbHJ > ApplicationManager.DZKPXE)
                            { errorMsg = "“Sheet1”中流水号为" + lsh + "的发票“合计人民币”大于" + ApplicationManager.DZKPXE + "元！"; break; }//电子发票金额超额         
                        }
                        else
                            break;
                    }
                }
            }
            // An empty string means every invoice passed.
            return errorMsg;
        }

        /// <summary>
        /// 获取发票当前的外币合计和合计人民币
        /// </summary>
        /// <param name="lsh"></param>
        /// <param name="hl"></param>
        /// <param name="wbjehj"></param>
        /// <param name="hjje"></param>
        /// <returns></returns>
        private string GetXMMXJinE(string lsh, decimal hl, out decimal wbjehj, out decimal hjje)
        {
            string errorMsg = string.Empty;
            wbjehj = 0; //外币金额之和
            hjje = 0;   //金额之和
            // Uses the same quote-escaped filter as CheckDataSource; the item rows come back in
            // the table's order.
            DataRow[] drXMMX = userControlXMTable.Select("LSH = '" + lsh.Replace("'", "''") + "'");
            // CheckDataSource already rejects a missing item list, so this else branch only
            // applies when the method is called some other way.
            if (drXMMX.Length > 0)
            {
                ArrayList arrTaxArray = new ArrayList();
                foreach (DataRow row in drXMMX)
                {
                    //项目数据必填
                    if (row["XMMC"].ToString().Trim() == string.Empty)
                    { errorMsg = "“Sheet2”中流水号为" + lsh + "的发票“品名及规格”不应为空！"; break; }
                    // With the same doubling as above, 46 length units pair with the 23-character
                    // message.
                    if (PMXXUtil.CountStrLength(row["XMMC"].ToString()) > 46)
                    { errorMsg = "“Sheet2”中流水号为" + lsh + "的发票“品名及规格”长度不应大于23个（中文）字符！"; break; }
                    
                    //这料即便是空，decimal.Parse会抛异常
                    decimal wbje = decimal.Parse((decimal.Parse(row["SL"].ToString()) * decimal.Parse(row["DJ"].ToString())).ToString("n2"));//这料即便是空，decimal.Parse会抛异常 
                    //这料即便是空，decimal.Parse会抛异常
                    if (decimal.Parse(row["WBJE"].ToString()).ToString("n2") != wbje.ToString("n2"))
                    { errorMsg = "“Sheet2”中流水号为" + lsh + "的发票“外币金额”不等于“数量”与“单价”之积！"; break; }

                    // JE is compared after rounding, but it is added to the total unrounded.
                    decimal je = decimal.Parse(row["JE"].ToString());
                    // For example, WBJE 100.00 at rate 6.8 gives 680.000, formatted "680.00"; a JE
                    // of 680 also formats as "680.00", so the row passes.
                    if ((decimal.Parse(row["WBJE"].ToString()) * hl).ToString("n2") != je.ToString("n2"))
                    { errorMsg = "“Sheet2”中流水号为" + lsh + "的发票“金额”不等于“外币金额”与“汇率”之积！"; break; }
                    
                    // Each WBJE is rounded to two places before it is summed, so beHJ can be
                    // compared exactly with WBJEHJ.
                    wbjehj += decimal.Parse(decimal.Parse(row["WBJE"].ToString()).ToString("n2"));//取值均为两位小数
                    hjje += je;
                }
            }
            else
                errorMsg = "“Sheet1”中流水号为" + lsh + "的发票应至少包含一项“品名及规格。”";

            return errorMsg;
        }

        #endregion

        #region 返回数据集
        /// <summary>
        /// 开票记录
        /// </summary>
        /// <returns></returns>
        public override DataTable DataTableKPJL()
        {
            // Returns the live table, so rows a caller changes are also seen by the grid and by
            // later checks.
            return userControlTable;
        }

        /// <summary>
        /// 项目明细
        /// </summary>
        /// <returns></returns>
        public override DataTable DataTableXMMX()
        {
            // The same table is also passed to FormXmQNMY when a cell is double-clicked.
            return userControlXMTable;
        }
        #endregion

        #region 读取电子发票

        private void ReadDZXE()
        {
            // The cap is read from a file under the application root directory.
            string FileName = Path.Combine(ApplicationManager.RootDirectory, "Sys12.sxe");
            // A missing file and an unreadable or unparsable one give the same default cap.
            if (File.Exists(FileName))
            {
                FileStream fs = null;
                try
                {
                    fs = new FileStream(FileName, FileMode.Open, FileAccess.Read);
                    byte[] bData = new byte[fs.Length];
                    fs.Read(bData, 0, (int)fs.Length);
                    // The whole file is decoded with the system default encoding before
                    // StaticLib.Decrypt, and the result must parse as a decimal.
                    string value = System.Text.Encoding.Default.GetString(bData);
                    ApplicationManager.DZKPXE = decimal.Parse(StaticLib.Decrypt(value));
                }
                catch
                {
                    // Any failure while reading, decrypting or parsing falls back to 1000000.00.
                    ApplicationManager.DZKPXE = 1000000.00M;
                }
                finally
                {
                    // The stream is closed on both the success and the failure path.
                    if (fs != null)
                        fs.Close();
                }
            }
            else
                ApplicationManager.DZKPXE = 1000000.00M;
        }

        #endregion

        #region MyRegion
        
        /// <summary>
        /// These fields hold the last mouse-down position, because DoubleClick's EventArgs carries
        /// no coordinates.
        /// </summary>
        double thisgridY = 0;
        double thisgridX = 0;
        private void gridViewQNMY_MouseDown(object sender, MouseEventArgs e)
        {
            thisgridX = e.X;
            thisgridY = e.Y;
        }

        private void gridViewQNMY_DoubleClick(object sender, EventArgs e)
        {
            // Hit-tests at the point saved by MouseDown. The values are whole numbers taken from
            // int event coordinates, so int.Parse accepts their text.
            DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo hit = gridViewQNMY.CalcHitInfo(new System.Drawing.Point(int.Parse(thisgridX.ToString()), int.Parse(thisgridY.ToString())));
            // InRowCell is checked first, so hit.Column is only read when a cell was hit. Only the
            // HJRMB column, which has the hyperlink editor, opens the detail form.
            if (hit.InRowCell && hit.Column.FieldName == "HJRMB")
            {
                DataRow row = gridViewQNMY.GetDataRow(hit.RowHandle);
                FormXmQNMY frm = new FormXmQNMY();
                // The form gets the whole item table plus the clicked invoice's LSH; the matching
                // rows are chosen from those.
                frm.Liush = row["LSH"].ToString();
                frm.UserControlDataTable = userControlXMTable;
                frm.ShowDialog();
            }
        }
        #endregion

         

        /// <summary>
        /// The cap is loaded when the control loads, which comes before any CheckDataSource run
        /// that compares totals against it.
        /// </summary>
        private void UserControlQrsjQNMY_Load(object sender, EventArgs e)
        {
            this.ReadDZXE();

        }

 
    }
}
