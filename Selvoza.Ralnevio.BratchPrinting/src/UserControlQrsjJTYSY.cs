/*
 * Loads road-transport invoice records and their fee-item details from two imported sheets into
 * two DataTables, shows the invoices in a read-only grid, and validates them before printing.
 * CheckDataSource is the entry point: it calls IntializeBindDataSource to copy and number-check
 * the sheet rows, then walks each invoice in order and returns the first problem as a message, or
 * an empty string. Validation shares one shrinking height budget per invoice through
 * CountMaxPrintRows, so long names and routes reduce how many detail rows and how much goods text
 * are allowed. DataTableKPJL and DataTableXMMX hand the two tables to the caller, and
 * double-clicking an amount cell opens the fee items of that invoice.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using Selvoza.Common.App.Util;
using Selvoza.Common;
using Selvoza.Data;

namespace Selvoza.Ralnevio.BratchPrinting
{
    /// <summary>
    /// 道路运输业发票数据导入
    /// </summary>
    public class UserControlQrsjJTYSY : UserControlQrsjBase
    {
        #region DevExpress生成代码

        /// <summary>
        /// Grid columns bind by FieldName to columns of userControlTable, and seven of its twenty
        /// columns are added to the view; the rest are loaded and validated but not displayed.
        /// </summary>
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnLiuSH;
        /// <summary>
        /// Shows the sum of JSHJ prefixed with ￥, set by IntializeBindDataSource.
        /// </summary>
        private System.Windows.Forms.Label labelHjje;
        private System.Windows.Forms.Label label3;
        /// <summary>
        /// Shows how many invoice rows were kept after rows with blank or over-long serial numbers
        /// were skipped.
        /// </summary>
        private System.Windows.Forms.Label labelNum;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnSJSPFMC;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnSJSPFSH;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnHJJE;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnSL;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnSE;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnJSHJ;
        /// <summary>
        /// Used as the ColumnEdit of the HJJE column, so amount cells render as links, matching the
        /// double-click handler that opens the fee items for that column only.
        /// </summary>
        private DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit repositoryItemHyperLinkEdit1;
        private DevExpress.XtraGrid.GridControl gridControlJTYSY;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewJTYSY;
        #endregion

        /// <summary>
        /// One row per invoice, bound to the grid and returned by DataTableKPJL; CheckDataSource
        /// rewrites its SL values while validating.
        /// </summary>
        private DataTable userControlTable;
        /// <summary>
        /// Fee-item rows linked to invoices only by matching LSH text; it is not bound to the grid
        /// and is shown through FormXmJTYSY.
        /// </summary>
        private DataTable userControlXMTable;
        private Container components = null;

        /// <summary>
        /// Last mouse-down position reported to the grid view, kept so the DoubleClick handler can
        /// locate the clicked cell.
        /// </summary>
        private double thisgridY = 0;
        private double thisgridX = 0;

        /// <summary>
        /// InitializeComponent must run first, because InitializeDataTable assigns the grid's
        /// DataSource and gridControlJTYSY does not exist until the designer code creates it.
        /// </summary>
        public UserControlQrsjJTYSY()
        {
            InitializeComponent();
            InitializeDataTable();
        }

        /// <summary>
        /// Standard dispose pattern: container components are released only on explicit disposal,
        /// then the base control cleans up its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing) { if (components != null) { components.Dispose(); } }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout code: the BeginInit and EndInit pairs bracket property setting so the
        /// grid applies its settings together, and SuspendLayout defers layout until all controls
        /// are added.
        /// </summary>
        private void InitializeComponent()
        {
            this.gridControlJTYSY = new DevExpress.XtraGrid.GridControl();
            this.gridViewJTYSY = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumnLiuSH = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnSJSPFMC = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnSJSPFSH = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnHJJE = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemHyperLinkEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit();
            this.gridColumnSL = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnSE = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnJSHJ = new DevExpress.XtraGrid.Columns.GridColumn();
            this.labelHjje = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.labelNum = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlJTYSY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewJTYSY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemHyperLinkEdit1)).BeginInit();
            this.SuspendLayout();
            // 
            // gridControlJTYSY
            // 
            this.gridControlJTYSY.EmbeddedNavigator.Name = "";
            this.gridControlJTYSY.Location = new System.Drawing.Point(16, 51);
            this.gridControlJTYSY.MainView = this.gridViewJTYSY;
            this.gridControlJTYSY.Name = "gridControlJTYSY";
            this.gridControlJTYSY.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemHyperLinkEdit1});
            this.gridControlJTYSY.Size = new System.Drawing.Size(688, 288);
            this.gridControlJTYSY.Styles.AddReplace("Style3", new DevExpress.Utils.ViewStyleEx("Style3", "", "", true, false, false, DevExpress.Utils.HorzAlignment.Center, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControlJTYSY.Styles.AddReplace("Style2", new DevExpress.Utils.ViewStyleEx("Style2", "", "", true, false, false, DevExpress.Utils.HorzAlignment.Far, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControlJTYSY.Styles.AddReplace("Style1", new DevExpress.Utils.ViewStyleEx("Style1", "", System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControlJTYSY.Styles.AddReplace("ColumnFilterButtonActive", new DevExpress.Utils.ViewStyleEx("ColumnFilterButtonActive", "Grid", System.Drawing.SystemColors.Control, System.Drawing.Color.Blue, System.Drawing.SystemColors.ControlLightLight, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControlJTYSY.TabIndex = 22;
            this.gridControlJTYSY.Text = "gridControl1";
            // 
            // gridViewJTYSY
            // 
            this.gridViewJTYSY.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnLiuSH,
            this.gridColumnSJSPFMC,
            this.gridColumnSJSPFSH,
            this.gridColumnHJJE,
            this.gridColumnSL,
            this.gridColumnSE,
            this.gridColumnJSHJ});
            this.gridViewJTYSY.Name = "gridViewJTYSY";
            this.gridViewJTYSY.OptionsBehavior.Editable = false;
            this.gridViewJTYSY.OptionsView.ShowGroupPanel = false;
            this.gridViewJTYSY.OptionsView.ShowIndicator = false;
            this.gridViewJTYSY.DoubleClick += new System.EventHandler(this.gridViewJTYSY_DoubleClick);
            this.gridViewJTYSY.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridViewJTYSY_MouseDown);
            // 
            // gridColumnLiuSH
            // 
            this.gridColumnLiuSH.Caption = "流水号";
            this.gridColumnLiuSH.FieldName = "LSH";
            this.gridColumnLiuSH.HeaderStyleName = "Style3";
            this.gridColumnLiuSH.Name = "gridColumnLiuSH";
            this.gridColumnLiuSH.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)((DevExpress.XtraGrid.Columns.ColumnOptions.CanFiltered | DevExpress.XtraGrid.Columns.ColumnOptions.CanSorted)));
            this.gridColumnLiuSH.StyleName = "Style1";
            this.gridColumnLiuSH.VisibleIndex = 0;
            // 
            // gridColumnSJSPFMC
            // 
            this.gridColumnSJSPFMC.Caption = "实际受票方名称";
            this.gridColumnSJSPFMC.FieldName = "SPFMC";
            this.gridColumnSJSPFMC.HeaderStyleName = "Style3";
            this.gridColumnSJSPFMC.Name = "gridColumnSJSPFMC";
            this.gridColumnSJSPFMC.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)((DevExpress.XtraGrid.Columns.ColumnOptions.CanFiltered | DevExpress.XtraGrid.Columns.ColumnOptions.CanSorted)));
            this.gridColumnSJSPFMC.StyleName = "Style1";
            this.gridColumnSJSPFMC.VisibleIndex = 1;
            // 
            // gridColumnSJSPFSH
            // 
            this.gridColumnSJSPFSH.Caption = "实际受票方税号";
            this.gridColumnSJSPFSH.FieldName = "SPFSH";
            this.gridColumnSJSPFSH.HeaderStyleName = "Style3";
            this.gridColumnSJSPFSH.Name = "gridColumnSJSPFSH";
            this.gridColumnSJSPFSH.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)((DevExpress.XtraGrid.Columns.ColumnOptions.CanFiltered | DevExpress.XtraGrid.Columns.ColumnOptions.CanSorted)));
            this.gridColumnSJSPFSH.StyleName = "Style2";
            this.gridColumnSJSPFSH.VisibleIndex = 2;
            // 
            // gridColumnHJJE
            // 
            this.gridColumnHJJE.Caption = "合计金额";
            this.gridColumnHJJE.ColumnEdit = this.repositoryItemHyperLinkEdit1;
            this.gridColumnHJJE.DisplayFormat.FormatString = "n2";
            this.gridColumnHJJE.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColumnHJJE.FieldName = "HJJE";
            this.gridColumnHJJE.HeaderStyleName = "Style3";
            this.gridColumnHJJE.Name = "gridColumnHJJE";
            this.gridColumnHJJE.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)((DevExpress.XtraGrid.Columns.ColumnOptions.CanFiltered | DevExpress.XtraGrid.Columns.ColumnOptions.ShowCaption)));
            this.gridColumnHJJE.StyleName = "Style2";
            this.gridColumnHJJE.VisibleIndex = 3;
            // 
            // repositoryItemHyperLinkEdit1
            // 
            this.repositoryItemHyperLinkEdit1.AutoHeight = false;
            this.repositoryItemHyperLinkEdit1.Name = "repositoryItemHyperLinkEdit1";
            // 
            // gridColumnSL
            // 
            this.gridColumnSL.Caption = "税率(%)";
            this.gridColumnSL.FieldName = "SL";
            this.gridColumnSL.HeaderStyleName = "Style3";
            this.gridColumnSL.Name = "gridColumnSL";
            this.gridColumnSL.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)((DevExpress.XtraGrid.Columns.ColumnOptions.CanFiltered | DevExpress.XtraGrid.Columns.ColumnOptions.CanSorted)));
            this.gridColumnSL.StyleName = "Style2";
            this.gridColumnSL.VisibleIndex = 4;
            // 
            // gridColumnSE
            // 
            this.gridColumnSE.Caption = "税额";
            this.gridColumnSE.DisplayFormat.FormatString = "n2";
            this.gridColumnSE.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColumnSE.FieldName = "SE";
            this.gridColumnSE.HeaderStyleName = "Style3";
            this.gridColumnSE.Name = "gridColumnSE";
            this.gridColumnSE.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)((DevExpress.XtraGrid.Columns.ColumnOptions.CanFiltered | DevExpress.XtraGrid.Columns.ColumnOptions.CanSorted)));
            this.gridColumnSE.StyleName = "Style2";
            this.gridColumnSE.VisibleIndex = 5;
            // 
            // gridColumnJSHJ
            // 
            this.gridColumnJSHJ.Caption = "价税合计人民币";
            this.gridColumnJSHJ.DisplayFormat.FormatString = "n2";
            this.gridColumnJSHJ.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColumnJSHJ.FieldName = "JSHJ";
            this.gridColumnJSHJ.HeaderStyleName = "Style2";
            this.gridColumnJSHJ.Name = "gridColumnJSHJ";
            this.gridColumnJSHJ.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)((DevExpress.XtraGrid.Columns.ColumnOptions.CanFiltered | DevExpress.XtraGrid.Columns.ColumnOptions.CanSorted)));
            this.gridColumnJSHJ.StyleName = "Style3";
            this.gridColumnJSHJ.VisibleIndex = 6;
            // 
            // labelHjje
            // 
            this.labelHjje.ForeColor = System.Drawing.Color.Red;
            this.labelHjje.Location = new System.Drawing.Point(537, 21);
            this.labelHjje.Name = "labelHjje";
            this.labelHjje.Size = new System.Drawing.Size(175, 16);
            this.labelHjje.TabIndex = 19;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(473, 23);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(72, 16);
            this.label3.TabIndex = 20;
            this.label3.Text = "合计金额：";
            // 
            // labelNum
            // 
            this.labelNum.Location = new System.Drawing.Point(289, 22);
            this.labelNum.Name = "labelNum";
            this.labelNum.Size = new System.Drawing.Size(100, 16);
            this.labelNum.TabIndex = 21;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(249, 23);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(48, 16);
            this.label2.TabIndex = 18;
            this.label2.Text = "份数：";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(33, 23);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 16);
            this.label1.TabIndex = 17;
            this.label1.Text = "确认导入的数据";
            // 
            // UserControlQrsjJTYSY
            // 
            this.Controls.Add(this.gridControlJTYSY);
            this.Controls.Add(this.labelHjje);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.labelNum);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Name = "UserControlQrsjJTYSY";
            this.Size = new System.Drawing.Size(720, 360);
            this.Load += new System.EventHandler(this.UserControlQrsjJTYSY_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlJTYSY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewJTYSY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemHyperLinkEdit1)).EndInit();
            this.ResumeLayout(false);

        }



        /// <summary>
        /// Builds the schemas that IntializeBindDataSource fills; the names must match both the
        /// keys written there and the grid columns' FieldName values, or cells show empty.
        /// </summary>
        private void InitializeDataTable()
        {
            userControlTable = new DataTable();
            // Columns added without a type are string columns, so any sheet value assigned to them
            // is stored as text.
            userControlTable.Columns.Add("LSH");
            userControlTable.Columns.Add("SPFMC");
            userControlTable.Columns.Add("SPFSH");
            userControlTable.Columns.Add("SHRMC");
            userControlTable.Columns.Add("SHRSH");
            userControlTable.Columns.Add("FHRMC");
            userControlTable.Columns.Add("FHRSH");
            userControlTable.Columns.Add("YSLJ");
            userControlTable.Columns.Add("YSHWXX");
            // The four amount columns are decimal, so strings assigned to them are converted on
            // assignment and a value that cannot convert throws, which CheckDataSource turns into
            // the returned message.
            userControlTable.Columns.Add("HJJE", typeof(decimal));
            userControlTable.Columns.Add("SL", typeof(decimal));
            userControlTable.Columns.Add("SE", typeof(decimal));
            userControlTable.Columns.Add("JSHJ", typeof(decimal));
            userControlTable.Columns.Add("FKRXM");
            userControlTable.Columns.Add("FHRXM");
            userControlTable.Columns.Add("BZ1");
            userControlTable.Columns.Add("BZ2");
            userControlTable.Columns.Add("BZ3");
            userControlTable.Columns.Add("BZ4");
            userControlTable.Columns.Add("BZ5");

            // Binding the table once means the later Clear and Rows.Add calls show up in the grid
            // without rebinding.
            gridControlJTYSY.DataSource = userControlTable;

            userControlXMTable = new DataTable();
            userControlXMTable.Columns.Add("LSH");
            userControlXMTable.Columns.Add("XMMC");
            // JE is decimal like the invoice amounts, so GetXMMXJinE can sum its parsed text
            // exactly.
            userControlXMTable.Columns.Add("JE", typeof(decimal));
        }

        /// <summary>
        /// 装载发票数据
        /// </summary>
        /// <returns>
        /// 返回空表示成功，否则，返回错误内容串
        /// </returns>
        private string IntializeBindDataSource()
        {
            // Stays empty when both loops finish, which also covers missing or empty sheets; the
            // validation step then reports the lack of invoices.
            string errorInfo = string.Empty;
            // Both tables are cleared first so that repeated imports do not add rows on top of the
            // previous file.
            userControlTable.Clear();
            userControlXMTable.Clear();

            #region 开票记录
            // The sheet tables are looked up by name in userControDataSet; a missing table leaves
            // this section skipped and the invoice table empty.
            DataTable dt = userControDataSet.Tables["KPJL_JTYSY"];
            if (dt != null && dt.Rows.Count > 0)
            {
                DataRow newRow;
                foreach (DataRow row in dt.Rows)
                {
                    // Rows with an empty serial number, or one longer than 100 characters, are
                    // skipped silently rather than reported. Detail rows on the second sheet skip
                    // only empty serial numbers.
                    if (row["流水号"] == DBNull.Value || row["流水号"].ToString() == string.Empty ||
                        row["流水号"].ToString().Length > 100)
                        continue;

                    // NewRow only shapes a row to the schema; it joins the table at Rows.Add, so
                    // rows accepted before an early return stay in userControlTable.
                    newRow = userControlTable.NewRow();
                    newRow["LSH"] = row["流水号"];
                    newRow["SPFMC"] = row["实际受票方名称"];
                    newRow["SPFSH"] = row["实际受票方税号"];

                    newRow["SHRMC"] = row["收货人名称"];
                    newRow["SHRSH"] = row["收货人税号"];

                    newRow["FHRMC"] = row["发货人名称"];
                    newRow["FHRSH"] = row["发货人税号"];

                    newRow["YSLJ"] = row["起运地、经由、到达地"];
                    newRow["YSHWXX"] = row["运输货物信息"];

                    // Each numeric field goes through CheckNumberFiled before decimal.Parse, so
                    // the parse below only runs on text that check accepted; a non-empty result
                    // stops the whole load with the sheet name prefixed.
                    errorInfo = CheckNumberFiled(row["流水号"].ToString(), "合计金额", row["合计金额"].ToString(), true, false);
                    if (errorInfo.Length > 0) return "“Sheet1”中" + errorInfo;
                    // The amount is formatted with "n2", which rounds to two decimals and adds
                    // group separators. The column is typed decimal, so the DataTable converts the
                    // string back, which relies on the current culture parsing its own "n2"
                    // output.
                    newRow["HJJE"] = decimal.Parse(row["合计金额"].ToString()).ToString("n2");

                    // The rate is copied as raw text into a string column; CheckDataSource later
                    // parses it and writes back a whole percentage.
                    newRow["SL"] = row["税率(%)"];
                    // 税额 is the only call here that passes true as the last argument.
                    errorInfo = CheckNumberFiled(row["流水号"].ToString(), "税额", row["税额"].ToString(), true, true);
                    if (errorInfo.Length > 0) return "“Sheet1”中" + errorInfo;
                    newRow["SE"] = decimal.Parse(row["税额"].ToString()).ToString("n2");
                    errorInfo = CheckNumberFiled(row["流水号"].ToString(), "价税合计人民币", row["价税合计人民币"].ToString(), true, false);
                    if (errorInfo.Length > 0) return "“Sheet1”中" + errorInfo;
                    newRow["JSHJ"] = decimal.Parse(row["价税合计人民币"].ToString()).ToString("n2");

                    newRow["FKRXM"] = row["付款人"];
                    newRow["FHRXM"] = row["复核人"];
                    newRow["BZ1"] = row["备注1"];
                    newRow["BZ2"] = row["备注2"];
                    newRow["BZ3"] = row["备注3"];
                    newRow["BZ4"] = row["备注4"];
                    // The 备注5 column is optional in the sheet. When it is absent, BZ5 stays DBNull
                    // and its length check later sees an empty string.
                    if (dt.Columns.Contains("备注5"))
                        newRow["BZ5"] = row["备注5"];

                    userControlTable.Rows.Add(newRow);
                }

                // Counts rows actually added, so skipped serial numbers are not included.
                labelNum.Text = userControlTable.Rows.Count.ToString();
                // The count label and the total are set only when the sheet has rows. Sum(JSHJ) is
                // DBNull when no rows were kept, and then the old label text stays.
                object ovHjje = userControlTable.Compute("Sum(JSHJ)", "1=1");
                if (ovHjje != DBNull.Value)
                    labelHjje.Text = "￥" + decimal.Parse(ovHjje.ToString()).ToString("n2");
            }
            #endregion

            #region 项目明细
            // Reuses dt for the detail sheet; detail rows are not checked against existing invoice
            // serials here, only during validation.
            dt = userControDataSet.Tables["KPJL_JTYSY_MX"];
            if (dt != null && dt.Rows.Count > 0)
            {
                DataRow newRow;
                foreach (DataRow row in dt.Rows)
                {
                    // Unlike the invoice sheet, no length limit on the serial number is applied to
                    // detail rows.
                    if (row["流水号"] == DBNull.Value || row["流水号"].ToString() == string.Empty)
                        continue;

                    newRow = userControlXMTable.NewRow();
                    newRow["LSH"] = row["流水号"];
                    newRow["XMMC"] = row["费用项目"];
                    errorInfo = CheckNumberFiled(row["流水号"].ToString(), "费用金额", row["费用金额"].ToString(), true, false);
                    if (errorInfo.Length > 0) return "“Sheet2”中" + errorInfo;
                    newRow["JE"] = decimal.Parse(row["费用金额"].ToString()).ToString("n2");

                    userControlXMTable.Rows.Add(newRow);
                }
            }
            #endregion

            // Here errorInfo holds the last CheckNumberFiled result, which is empty because any
            // non-empty result returned earlier.
            return errorInfo;
        }

        /// <summary>
        /// 进行导入文件的数据格式验证
        /// </summary>
        /// <returns>
        /// 返回为空表示成功，否则，返回错误内容串
        /// </returns>
        public override string CheckDataSource()
        {
            // Empty means success throughout; each stage only runs while it is still empty.
            string errorInfo = string.Empty;
            try
            {
                // A missing sheet column or a failed parse raises an exception, which is returned
                // as the error text instead of being thrown to the caller.
                errorInfo = IntializeBindDataSource();
            }
            catch (Exception error)
            {
                // For example, a sheet lacking a column such as 备注4 yields the DataRow indexer's
                // exception text as the message.
                errorInfo = error.Message;
            }

            // Checks run only after a clean load, and each stops at the first failing invoice, so
            // exactly one message is returned.
            if (errorInfo == string.Empty)
            {
                #region 数据校验

                // Counted after skipping, so a sheet whose rows all have blank serial numbers also
                // lands here.
                if (userControlTable.Rows.Count == 0)
                    errorInfo = "Excel文件中至少应包含一条发票打印信息！";

                if (errorInfo == string.Empty)
                {
                    int feiyxmWidth = 42; //费用项目：21个(中文)字符
                    // The height budget is reset for each invoice, and CountMaxPrintRows lowers
                    // it for every wrapped field of that invoice.
                    float feiyxmHeight = 56f;
                    // Overwritten before use: the first CountMaxPrintRows call for each invoice
                    // always runs before maxPrintRows is read, and a one-line name gives (56-7)/4
                    // = 12.
                    int maxPrintRows = 13;
                    string lsh;
                    int rows;
                    DataRow[] xmmxRow;
                    decimal hjje;
                    string sl;
                    decimal jinglz;
                    decimal shuie;
                    decimal sphjje;
                    // Only cell values are changed inside the loop (SL), which does not disturb
                    // enumeration of the Rows collection.
                    foreach (DataRow row in userControlTable.Rows)
                    {
                        lsh = row["LSH"].ToString();
                        feiyxmHeight = 56f;
                        #region 实际受票方（非空）
                        // Trim is used only for the emptiness test; the length limit below counts
                        // the untrimmed text, including spaces.
                        if (row["SPFMC"].ToString().Trim() == string.Empty)
                        {
                            errorInfo = "“Sheet1”中流水号为" + lsh + "的发票 “实际受票方”不应为空！";
                            break;
                        }
                        // Limits here use String.Length, counting every character as one, unlike
                        // the CountStrLength checks on remarks and fee items.
                        if (row["SPFMC"].ToString().Length > 200)
                        {
                            errorInfo = "“Sheet1”中流水号为" + lsh + "的发票 “实际受票方”长度不应大于200个字符！";
                            break;
                        }
                        // Number of printed lines the name wraps to at width 42; it feeds the
                        // shared height budget.
                        rows = UserControlInvioce.CountRowsByFiledWidth(row["SPFMC"].ToString(), feiyxmWidth);
                        // Only the value from the last CountMaxPrintRows call in this row is used
                        // in the checks below. The calls must stay in this order, because each one
                        // shrinks the shared height for the next.
                        maxPrintRows = CountMaxPrintRows(ref feiyxmHeight, rows);

                        // The tax number is optional. It is verified only when present, using
                        // NsrsbmVerification.
                        if (row["SPFSH"] != DBNull.Value && row["SPFSH"].ToString() != string.Empty &&
                            !Selvoza.Common.App.Util.InvoiceDataVerification.NsrsbmVerification(row["SPFSH"].ToString()))
                        {
                            errorInfo = "“Sheet1”中流水号为" + lsh + "的发票 “实际受票方税号”应为15、18或20位！";
                            break;
                        }
                        #endregion

                        #region 收货人（非空）
                        // The receiver and sender blocks repeat the recipient pattern: required
                        // name, at most 200 characters, wrapping at width 42, and an optional tax
                        // number.
                        if (row["SHRMC"].ToString().Trim() == string.Empty)
                        {
                            errorInfo = "“Sheet1”中流水号为" + lsh + "的发票 “收货人”不应为空！";
                            break;
                        }
                        if (row["SHRMC"].ToString().Length > 200)
                        {
                            errorInfo = "“Sheet1”中流水号为" + lsh + "的发票 “收货人”长度不应大于200个字符！";
                            break;
                        }
                        rows = UserControlInvioce.CountRowsByFiledWidth(row["SHRMC"].ToString(), feiyxmWidth);
                        maxPrintRows = CountMaxPrintRows(ref feiyxmHeight, rows);

                        if (row["SHRSH"] != DBNull.Value && row["SHRSH"].ToString() != string.Empty &&
                            !Selvoza.Common.App.Util.InvoiceDataVerification.NsrsbmVerification(row["SHRSH"].ToString()))
                        {
                            errorInfo = "“Sheet1”中流水号为" + lsh + "的发票 “收货人税号”应为15、18或20位！";
                            break;
                        }
                        #endregion

                        #region 发货人（非空）
                        if (row["FHRMC"].ToString().Trim() == string.Empty)
                        {
                            errorInfo = "“Sheet1”中流水号为" + lsh + "的发票 “发货人”不应为空。";
                            break;
                        }
                        if (row["FHRMC"].ToString().Length > 200)
                        {
                            errorInfo = "“Sheet1”中流水号为" + lsh + "的发票 “发货人”长度不应大于200个字符。";
                            break;
                        }
                        rows = UserControlInvioce.CountRowsByFiledWidth(row["FHRMC"].ToString(), feiyxmWidth);
                        maxPrintRows = CountMaxPrintRows(ref feiyxmHeight, rows);

                        if (row["FHRSH"] != DBNull.Value && row["FHRSH"].ToString() != string.Empty &&
                            !Selvoza.Common.App.Util.InvoiceDataVerification.NsrsbmVerification(row["FHRSH"].ToString()))
                        {
                            errorInfo = "“Sheet1”中流水号为" + lsh + "的发票 “发货人税号”应为15、18或20位。";
                            break;
                        }
                        #endregion

                        #region 起运地、经由、到达地
                        // Both the empty case and the over-length case share one message.
                        if (row["YSLJ"].ToString().Trim() == string.Empty ||
                            row["YSLJ"].ToString().Length > 250)
                        {
                            errorInfo = "“Sheet1”中流水号为" + lsh + "的发票 “起运地、经由、到达地”不应为空或长度不应大于250个字符。";
                            break;
                        }
                        // The route field wraps at width 50, not the width of 42 used for names.
                        rows = UserControlInvioce.CountRowsByFiledWidth(row["YSLJ"].ToString(), 50);
                        maxPrintRows = CountMaxPrintRows(ref feiyxmHeight, rows);
                        #endregion

                        #region 运输货物信息
                        // Only emptiness is tested here; its length limit depends on maxPrintRows
                        // and is checked after all height-consuming fields.
                        if (row["YSHWXX"].ToString().Trim() == string.Empty)
                        {
                            errorInfo = "“Sheet1”中流水号为" + lsh + "的发票 “运输货物信息”内容不应为空。";
                            break;
                        }
                        #endregion

                        #region 付款人、复核人、备注信息

                        // Payer and reviewer names use plain character counts, so 30 Chinese
                        // characters pass just as 30 Latin ones do.
                        if (row["FKRXM"].ToString().Length > 30)
                        {
                            errorInfo = "“Sheet1”中流水号为" + lsh + "的发票 “付款人”长度不应大于30个字符。";
                            break;
                        }
                        if (row["FHRXM"].ToString().Length > 30)
                        {
                            errorInfo = "“Sheet1”中流水号为" + lsh + "的发票 “复核人”长度不应大于30个字符。";
                            break;
                        }
                        // CountStrLength counts Chinese characters double, so 60 units allows 30
                        // Chinese characters, as the message says.
                        if (PMXXUtil.CountStrLength(row["BZ1"].ToString()) > 60)
                        {
                            errorInfo = "“Sheet1”中流水号为" + lsh + "的发票 “备注1”长度不应大于30个（中文）字符。";
                            break;
                        }
                        if (PMXXUtil.CountStrLength(row["BZ2"].ToString()) > 60)
                        {
                            errorInfo = "“Sheet1”中流水号为" + lsh + "的发票 “备注2”长度不应大于30个（中文）字符。";
                            break;
                        }
                        if (PMXXUtil.CountStrLength(row["BZ3"].ToString()) > 60)
                        {
                            errorInfo = "“Sheet1”中流水号为" + lsh + "的发票 “备注3”长度不应大于30个（中文）字符。";
                            break;
                        }
                        if (PMXXUtil.CountStrLength(row["BZ4"].ToString()) > 60)
                        {
                            errorInfo = "“Sheet1”中流水号为" + lsh + "的发票 “备注4”长度不应大于30个（中文）字符。";
                            break;
                        }
                        // When 备注5 was absent from the sheet, BZ5 is DBNull, its ToString is
                        // empty, and the length is 0.
                        if (PMXXUtil.CountStrLength(row["BZ5"].ToString()) > 60)
                        {
                            errorInfo = "“Sheet1”中流水号为" + lsh + "的发票 “备注5”长度不应大于30个（中文）字符。";
                            break;
                        }
                        #endregion

                        #region 项目明细数据
                        // Single quotes are doubled so that a serial number containing an
                        // apostrophe still works as a literal in the DataTable filter expression.
                        xmmxRow = userControlXMTable.Select("LSH = '" + lsh.Replace("'", "''") + "'");
                        // Select returns an empty array rather than null when nothing matches, so
                        // the length test decides.
                        if (xmmxRow == null || xmmxRow.Length == 0)
                        {
                            errorInfo = "“Sheet1”中流水号为" + lsh + "的发票" +
                                "至少包含一项“费用项目”。";
                            break;
                        }

                        // This must run after maxPrintRows has been narrowed by the name and route
                        // fields above, so that long names leave fewer printable detail rows.
                        if (xmmxRow.Length > maxPrintRows)
                        {
                            errorInfo = "“Sheet1”中流水号为" + lsh + "的发票，项目明细超出打印范围，最多为" + maxPrintRows + "项！";
                            break;
                        }

                        // The goods text may take up to (maxPrintRows + 2) lines at 56 length
                        // units per line; CountStrLength counts Chinese characters double, hence
                        // the 28-character figure in the message. Example: maxPrintRows 10 allows
                        // 672 units, shown as 336 characters.
                        if (PMXXUtil.CountStrLength(row["YSHWXX"].ToString()) > ((maxPrintRows + 2) * 56))
                        {
                            errorInfo = "“Sheet1”中流水号为" + lsh + "的发票 “运输货物信息”内容长度不应大于" +
                                ((maxPrintRows + 2) * 28) + "个（中文）字符。";
                            break;
                        }

                        // One call both validates the fee-item names and sums their amounts into
                        // hjje; on failure its message is returned and hjje is ignored.
                        errorInfo = GetXMMXJinE(xmmxRow, out hjje);
                        if (errorInfo == string.Empty)
                        {
                            // HJJE was stored with "n2" formatting at load time, so this compares
                            // the two-decimal value against the exact sum of the detail amounts.
                            if (decimal.Parse(row["HJJE"].ToString()) != hjje)
                            {
                                errorInfo = "“Sheet1”中流水号为" + lsh + "的发票" + "“合计金额”不等于" +
                                    "“费用项目”的“费用金额”之和！";
                                break;
                            }

                            // The sum of the detail amounts must not exceed
                            // ApplicationManager.DZKPXE.
                            if (hjje > ApplicationManager.DZKPXE)
                            {
                                errorInfo = "“Sheet1”中流水号为" + lsh + "的发票“合计金额”大于" +
                                    ApplicationManager.DZKPXE.ToString("n2") + "元！";
                                break;
                            }

                            // SL is an untyped column, so this reads back the raw text from the
                            // sheet.
                            sl = row["SL"].ToString();
                            // A rate given with a decimal point is taken as a fraction and scaled
                            // by 100. "0.11" becomes 11 and "11" stays 11. But "11.0" also becomes
                            // 1100 and is rejected, and "3.5" becomes 350.
                            if (!decimal.TryParse(sl, out jinglz))
                            {
                                errorInfo = "“Sheet1”中流水号为" + lsh + "的发票“税率”只能为“0%、 3%、11%”之一！";
                                break;
                            }
                            if (sl.IndexOf(".") > -1) //如果含有小数点
                                jinglz = jinglz * new decimal(100);
                            // Decimal equality ignores scale, so "0.110" becomes 11.000 and still
                            // equals 11.
                            if (jinglz != new decimal(0) && jinglz != new decimal(3) && jinglz != new decimal(11))
                            {
                                errorInfo = "“Sheet1”中流水号为" + lsh + "的发票“税率”只能为“0%、 3%、11%”之一！";
                                break;
                            }

                            // SL is written back as a whole percentage, so the tax check below and
                            // any later reader of DataTableKPJL see 0, 3 or 11 rather than the
                            // fraction.
                            row["SL"] = jinglz;

                            // Parsing, formatting with "n2" and parsing again rounds SE to two
                            // decimals, which relies on the current culture reading its own "n2"
                            // output.
                            shuie = decimal.Parse(decimal.Parse(row["SE"].ToString()).ToString("n2"));
                            // Both sides are rounded to two decimals before comparing. Example:
                            // HJJE 1234.56 at rate 11 gives 135.8016, rounded to 135.80, so SE
                            // must read 135.80 once rounded.
                            if (shuie != decimal.Parse((hjje * jinglz / new decimal(100)).ToString("n2")))
                            {
                                errorInfo = "“Sheet1”中流水号为" + lsh + "的发票“税额”计算错误！";
                                break;
                            }

                            // JSHJ was stored from an "n2" string at load, so it is already at two
                            // decimals.
                            sphjje = decimal.Parse(row["JSHJ"].ToString());
                            // JSHJ must equal the goods amount plus the rounded tax, both taken to
                            // two decimals. Example: 1234.56 + 135.80 = 1370.36.
                            if (sphjje != hjje + shuie)
                            {
                                errorInfo = "“Sheet1”中流水号为" + lsh + "的发票“价税合计人民币”不等于" +
                                    "“合计金额”和“税额”之和！";
                                break;
                            }
                        }
                        else
                        {
                            // GetXMMXJinE already built the message, so the loop simply stops and
                            // returns it.
                            break;
                        }
                        #endregion
                    }

                }
                #endregion
            }

            // Only the first failure is reported; fixing it may reveal the next on a later call.
            return errorInfo;
        }

        /// <summary>
        /// 取发票项目之和
        /// </summary>
        /// <param name="dataRows">当前流水号的项目明细</param>
        /// <param name="hjje">返回项目金额之和</param>
        /// <returns></returns>
        private string GetXMMXJinE(DataRow[] dataRows, out decimal hjje)
        {
            // Assumes at least one detail row: dataRows[0] throws on an empty array, so the caller
            // must reject an empty match before calling. The first row's LSH is used only to name
            // the invoice in error messages.
            string errorInfo = string.Empty;
            // The out parameter is set before the loop, so it has a value on every return path,
            // including an early break.
            hjje = new decimal(0);
            string sph = dataRows[0]["LSH"].ToString();
            foreach (DataRow xmmxRow in dataRows)
            {
                // A blank or whitespace-only item name stops the loop, leaving hjje as a partial
                // sum.
                if (xmmxRow["XMMC"].ToString().Trim() == string.Empty)
                {
                    errorInfo = "“Sheet2”中流水号为" + sph + "的发票“费用项目”不应为空。";
                    break;
                }
                else if (PMXXUtil.CountStrLength(xmmxRow["XMMC"].ToString()) > 42) //费用项目：21个(中文)字符
                {
                    errorInfo = "“Sheet2”中流水号为" + sph + "的发票“费用项目”长度不应大于21个（中文）字符。";
                    break;
                }

                // JE was stored from an "n2" string, so each term has at most two decimals.
                hjje += decimal.Parse(xmmxRow["JE"].ToString());
            }

            // Empty when every item passed, and then hjje holds the full sum.
            return errorInfo;
        }

        /// <summary>
        /// 计算发票最多打印的打印行数
        /// </summary>
        /// <param name="feiyxmHeight">剩余高度</param>
        /// <param name="rows">已占行数</param>
        /// <returns>
        /// 返回发票最多打印的打印行数
        /// </returns>
        private int CountMaxPrintRows(ref float feiyxmHeight, int rows)
        {
            int maxPrintRows = 0;
            // Height consumed by each extra printed line of a wrapped field.
            float rowHeight = 3.9f;

            // Returns 0 once the remaining height is 7 or less, without reducing it further. Any
            // invoice with at least one detail row then fails the maxPrintRows check.
            if ((feiyxmHeight - 7f) > 0)
            {
                // Each wrapped line beyond the first takes 3.9 units from the shared height, and
                // the reduced height carries over to the next field through ref. Example: from 56,
                // a field taking 3 lines leaves 56 - 2*3.9 = 48.2, giving (48.2-7)/4 = 10 detail
                // rows.
                feiyxmHeight = feiyxmHeight - (rows - 1) * rowHeight;
                // The cast truncates toward zero: a remaining height of 48.2 gives 41.2/4 = 10.3,
                // hence 10 rows.
                maxPrintRows = (int)((feiyxmHeight - 7f) / 4);
            }

            return maxPrintRows;
        }

        /// <summary>
        /// 开票记录
        /// </summary>
        /// <returns></returns>
        public override DataTable DataTableKPJL() { return userControlTable; }

        /// <summary>
        /// 项目明细
        /// </summary>
        /// <returns></returns>
        public override DataTable DataTableXMMX() { return userControlXMTable; }

        private void UserControlQrsjJTYSY_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The event's X and Y are whole numbers stored in double fields; their ToString has no
        /// decimal part, so the int.Parse in the DoubleClick handler succeeds.
        /// </summary>
        private void gridViewJTYSY_MouseDown(object sender, MouseEventArgs e)
        {
            thisgridX = e.X;
            thisgridY = e.Y;
        }

        private void gridViewJTYSY_DoubleClick(object sender, EventArgs e)
        {
            // DoubleClick carries no coordinates, so the position saved in MouseDown is used to
            // find the clicked cell.
            GridHitInfo myGridHit = gridViewJTYSY.CalcHitInfo(new Point(int.Parse(thisgridX.ToString()), int.Parse(thisgridY.ToString())));
            // Only a double-click on the amount cell opens the fee items. Header and empty-area
            // clicks are ignored because InRowCell is checked first.
            if (myGridHit.InRowCell && myGridHit.Column.FieldName == "HJJE")
            {
                // GetDataRow turns the view's row handle back into the underlying userControlTable
                // row, so the serial number is correct even when the grid is sorted.
                DataRow row = gridViewJTYSY.GetDataRow(myGridHit.RowHandle);
                // A new dialog is created for each double-click and shown modally, so the grid
                // cannot be used until it closes.
                FormXmJTYSY frm = new FormXmJTYSY();
                // The serial number tells the dialog which rows of the shared detail table belong
                // to this invoice.
                frm.Liush = row["LSH"].ToString();
                // The dialog gets the whole detail table along with the serial number to show.
                frm.UserControlDataTable = userControlXMTable;
                frm.ShowDialog();
            }
        }
    }
}
