/*
 * Shows invoice void records from FP_YSSJ, filtered by a year picked in a combo box, and lets the
 * user register new voids through a dialog or delete one record. The control is a single shared
 * instance. On load, setting the combo's index calls RefreshData. RefreshData swaps the shared
 * adapter's select command, fills the shared dataset bound to the grid, sums FS over the grid
 * rows, and updates the total label and the delete button. Deleting passes two SQL statements
 * together to the database: remove the matching FP_YSSJ ranges, then reset ZTID on the FP_TZ
 * invoices in that number range. It then logs the change and reloads. Registering runs several
 * checks before the dialog opens and reloads only when the dialog returns OK.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Selvoza.Lib;
using Selvoza.Data;
using Selvoza.Lib.Resource;
using Selvoza.Data.DataKPLog;
using Selvoza.Common;
using Selvoza.Common.App.Util;
using System.Data;


namespace Selvoza.Ralnevio.Home
{
	/// <summary>
	/// 缴销发票
	/// </summary>
	public class UserControlJiaoXiaoFP : Home.UserControlHomeBase
	{
		/// <summary>
		/// Set on the first read of Instance and returned on every later read, so the combo
		/// selection and grid contents persist between uses of the control.
		/// </summary>
		private static UserControlJiaoXiaoFP instance = null; 
		private System.Windows.Forms.Label labelTitle;
		private System.Windows.Forms.Panel panel1;
		/// <summary>
		/// Its text is the year filter read by RefreshData and shown by ReportTitle. DropDownList
		/// style limits it to the items added in the Load handler.
		/// </summary>
		private System.Windows.Forms.ComboBox comboBoxND;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private DevExpress.XtraGrid.GridControl gridControlJXFP;
		private DevExpress.XtraGrid.Views.Grid.GridView gridViewJXFP;
		private System.Windows.Forms.Button buttonDelete;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnDJRQ;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnFPDM;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnFPHS;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnFPHZ;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnFS;
		private System.Windows.Forms.Button buttonJXDJ;
		/// <summary>
		/// Holds the summed FS after each RefreshData, or is empty when the sum is 0. ReportTitle
		/// copies its text into the report heading.
		/// </summary>
		private System.Windows.Forms.Label labelSum;

		private DevExpress.XtraGrid.Columns.GridColumn gridColumnYD;

		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;


		/// <summary>
		/// 构造方法
		/// </summary>
		private UserControlJiaoXiaoFP()
		{
			// This must run before the grant check, because the buttons it hides are created here.
			InitializeComponent();
			
			// Without the USER_FPJX grant, both buttons that change data are hidden.
			if (!TypeUserGrant.Instance[EAuthority.USER_FPJX])
			{
				// The buttons are hidden, not disabled. RefreshData later changes only
				// buttonDelete.Enabled, so the button stays hidden for users without the grant.
				buttonJXDJ.Visible = false;
				buttonDelete.Visible = false;
			}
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


		/// <summary>
		/// 获取UserControlJiaoXiaoFP的实例
		/// </summary>
        public static UserControlJiaoXiaoFP Instance
		{
			get
			{
				// No lock is taken, so the check and the creation are not guarded against
				// concurrent first reads.
				if (instance == null)
                    instance = new UserControlJiaoXiaoFP();
				
				return instance;
			}
		}

		
		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// Docked controls added later are docked first. labelTitle therefore sits at the very top,
		/// panel1 below it, and the grid fills the rest. The two buttons, added first, sit in front
		/// of the title at its right. Grid columns bind by FieldName to the FP_YSSJ columns DJRQ,
		/// FPDM, FPHS, FPHZ, FS and YD, and the view is read-only.
		/// </summary>
		private void InitializeComponent()
		{
			this.labelTitle = new Label();
			this.panel1 = new Panel();
			this.labelSum = new Label();
			this.comboBoxND = new ComboBox();
			this.label2 = new Label();
			this.label1 = new Label();
			this.gridControlJXFP = new DevExpress.XtraGrid.GridControl();
			this.gridViewJXFP = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gridColumnDJRQ = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumnFPDM = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumnFPHS = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumnFPHZ = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumnFS = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumnYD = new DevExpress.XtraGrid.Columns.GridColumn();
			this.buttonDelete = new Button();
			this.buttonJXDJ = new Button();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridControlJXFP)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewJXFP)).BeginInit();
			this.SuspendLayout();
			// 
			// labelTitle
			// 
			this.labelTitle.BackColor = System.Drawing.Color.White;
			this.labelTitle.Dock = DockStyle.Top;
			this.labelTitle.Font = new System.Drawing.Font("宋体", 15.75F, FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(134)));
            this.labelTitle.Location = new System.Drawing.Point(0, 0);
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.Size = new System.Drawing.Size(700, 56);
			this.labelTitle.TabIndex = 15;
			this.labelTitle.Text = "缴销发票";
			this.labelTitle.TextAlign = ContentAlignment.MiddleLeft;
			this.labelTitle.Paint += new System.Windows.Forms.PaintEventHandler(this.labelTitle_Paint);
			
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.LightYellow;
			this.panel1.Controls.Add(this.labelSum);
			this.panel1.Controls.Add(this.comboBoxND);
			this.panel1.Controls.Add(this.label2);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Dock = DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 56);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(700, 40);
			this.panel1.TabIndex = 18;
			// 
			// labelSum
			// 
			this.labelSum.Location = new System.Drawing.Point(234, 12);
			this.labelSum.Name = "labelSum";
			this.labelSum.Size = new System.Drawing.Size(232, 16);
			this.labelSum.TabIndex = 8;
			// 
			// comboBoxND
			// 
			this.comboBoxND.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBoxND.Location = new System.Drawing.Point(88, 8);
			this.comboBoxND.Name = "comboBoxND";
            this.comboBoxND.Size = new System.Drawing.Size(88, 20);
			this.comboBoxND.TabIndex = 6;
			this.comboBoxND.TextChanged += new System.EventHandler(this.comboBoxND_TextChanged);
			this.comboBoxND.SelectedIndexChanged += new System.EventHandler(this.comboBoxND_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(40, 12);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(38, 16);
            this.label2.TabIndex = 5;
            this.label2.Text = "年度";
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.Brown;
			this.label1.Dock = DockStyle.Top;
			this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(700, 1);
			this.label1.TabIndex = 4;
			this.label1.Text = "label1";
			// 
			// gridControlJXFP
			// 
			this.gridControlJXFP.Dock = DockStyle.Fill;
			this.gridControlJXFP.EmbeddedNavigator.Name = "";
			this.gridControlJXFP.Location = new System.Drawing.Point(0, 96);
			this.gridControlJXFP.MainView = this.gridViewJXFP;
			this.gridControlJXFP.Name = "gridControlJXFP";
			this.gridControlJXFP.Size = new System.Drawing.Size(700, 520);
			this.gridControlJXFP.Styles.AddReplace("EvenRow", new DevExpress.Utils.ViewStyleEx("EvenRow", "Grid", new System.Drawing.Font("Microsoft Sans Serif", 8F), ((DevExpress.Utils.StyleOptions)((DevExpress.Utils.StyleOptions.StyleEnabled | DevExpress.Utils.StyleOptions.UseBackColor))), System.Drawing.Color.Azure, System.Drawing.SystemColors.WindowText, System.Drawing.Color.GhostWhite, System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal));
			this.gridControlJXFP.Styles.AddReplace("HeaderPanel", new DevExpress.Utils.ViewStyleEx("HeaderPanel", "Grid", "", true, false, false, DevExpress.Utils.HorzAlignment.Center, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Control, System.Drawing.SystemColors.ControlText, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
			this.gridControlJXFP.Styles.AddReplace("HorzLine", new DevExpress.Utils.ViewStyleEx("HorzLine", "Grid", System.Drawing.SystemColors.Control, System.Drawing.SystemColors.ControlDark, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
			this.gridControlJXFP.Styles.AddReplace("VertLine", new DevExpress.Utils.ViewStyleEx("VertLine", "Grid", "", true, false, false, DevExpress.Utils.HorzAlignment.Near, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Control, System.Drawing.SystemColors.ControlDark, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
			this.gridControlJXFP.Styles.AddReplace("StyleCenter", new DevExpress.Utils.ViewStyleEx("StyleCenter", "", "", true, false, false, DevExpress.Utils.HorzAlignment.Center, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
			this.gridControlJXFP.Styles.AddReplace("Style1", new DevExpress.Utils.ViewStyleEx("Style1", "", "", true, false, false, DevExpress.Utils.HorzAlignment.Far, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
			this.gridControlJXFP.Styles.AddReplace("ColumnFilterButtonActive", new DevExpress.Utils.ViewStyleEx("ColumnFilterButtonActive", "Grid", System.Drawing.SystemColors.Control, System.Drawing.Color.Blue, System.Drawing.SystemColors.ControlLightLight, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
			this.gridControlJXFP.TabIndex = 19;
			this.gridControlJXFP.Text = "gridControl1";
			// 
			// gridViewJXFP
			// 
			this.gridViewJXFP.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
																								this.gridColumnDJRQ,
																								this.gridColumnFPDM,
																								this.gridColumnFPHS,
																								this.gridColumnFPHZ,
																								this.gridColumnFS,
								this.gridColumnYD});
			this.gridViewJXFP.Name = "gridViewJXFP";
			this.gridViewJXFP.OptionsBehavior.Editable = false;
			this.gridViewJXFP.OptionsCustomization.AllowFilter = false;
			this.gridViewJXFP.OptionsView.ShowFilterPanel = false;
			this.gridViewJXFP.OptionsView.ShowGroupPanel = false;
			this.gridViewJXFP.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.gridViewJXFP_CustomDrawRowIndicator);
			// 
			// gridColumnDJRQ
			// 
			this.gridColumnDJRQ.Caption = "登记日期";
			this.gridColumnDJRQ.DisplayFormat.FormatString = "yyyy年MM月dd日";
			this.gridColumnDJRQ.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
			this.gridColumnDJRQ.FieldName = "DJRQ";
			this.gridColumnDJRQ.Name = "gridColumnDJRQ";
			this.gridColumnDJRQ.StyleName = "StyleCenter";
			this.gridColumnDJRQ.VisibleIndex = 0;
			// 
			// gridColumnFPDM
			// 
			this.gridColumnFPDM.Caption = "发票代码";
			this.gridColumnFPDM.FieldName = "FPDM";
			this.gridColumnFPDM.Name = "gridColumnFPDM";
			this.gridColumnFPDM.StyleName = "StyleCenter";
			this.gridColumnFPDM.VisibleIndex = 1;
			// 
			// gridColumnFPHS
			// 
			this.gridColumnFPHS.Caption = "开始号码";
			this.gridColumnFPHS.FieldName = "FPHS";
			this.gridColumnFPHS.Name = "gridColumnFPHS";
			this.gridColumnFPHS.StyleName = "StyleCenter";
			this.gridColumnFPHS.VisibleIndex = 2;
			// 
			// gridColumnFPHZ
			// 
			this.gridColumnFPHZ.Caption = "截止号码";
			this.gridColumnFPHZ.FieldName = "FPHZ";
			this.gridColumnFPHZ.Name = "gridColumnFPHZ";
			this.gridColumnFPHZ.StyleName = "StyleCenter";
			this.gridColumnFPHZ.VisibleIndex = 3;
			// 
			// gridColumnFS
			// 
			this.gridColumnFS.Caption = "份数";
			this.gridColumnFS.FieldName = "FS";
			this.gridColumnFS.Name = "gridColumnFS";
			this.gridColumnFS.StyleName = "Style1";
			this.gridColumnFS.VisibleIndex = 4;
			// 
			// gridColumnYD
			// 
			this.gridColumnYD.Caption = "月度";
			this.gridColumnYD.FieldName = "YD";
			this.gridColumnYD.Name = "gridColumnYD";
			this.gridColumnYD.Options = (DevExpress.XtraGrid.Columns.ColumnOptions)(((DevExpress.XtraGrid.Columns.ColumnOptions.CanFiltered | DevExpress.XtraGrid.Columns.ColumnOptions.CanMoved) 
				| DevExpress.XtraGrid.Columns.ColumnOptions.CanSorted));
			this.gridColumnYD.StyleName = "StyleCenter";
			this.gridColumnYD.VisibleIndex = 5;
			// 
			// buttonDelete
			// 
			this.buttonDelete.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.buttonDelete.BackColor = System.Drawing.SystemColors.Control;
			this.buttonDelete.Location = new System.Drawing.Point(312, 16);
			this.buttonDelete.Name = "buttonDelete";
			this.buttonDelete.Size = new System.Drawing.Size(80, 24);
			this.buttonDelete.TabIndex = 21;
			this.buttonDelete.Text = "删除";
			this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
			// 
			// buttonJXDJ
			// 
			this.buttonJXDJ.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.buttonJXDJ.BackColor = System.Drawing.SystemColors.Control;
			this.buttonJXDJ.Location = new System.Drawing.Point(200, 16);
			this.buttonJXDJ.Name = "buttonJXDJ";
			this.buttonJXDJ.Size = new System.Drawing.Size(88, 24);
			this.buttonJXDJ.TabIndex = 20;
			this.buttonJXDJ.Text = "缴销登记";
			this.buttonJXDJ.Click += new System.EventHandler(this.buttonJXDJ_Click);
			// 
			// UserControlJiaoXiaoFP
			// 
			this.Controls.Add(this.buttonDelete);
			this.Controls.Add(this.buttonJXDJ);
			this.Controls.Add(this.gridControlJXFP);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.labelTitle);
			this.Name = "UserControlJiaoXiaoFP";
			this.Size = new System.Drawing.Size(700, 616);
			this.Load += new System.EventHandler(this.UserControlJiaoXiaoFP_Load);
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridControlJXFP)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewJXFP)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region Methods



		/// <summary>
		/// 数据库访问控制类实例
		/// </summary>
		private Database database
		{
			// Returns the shared Database instance; the delete handler runs its statements through
			// it.
			get{ return Database.Instance; }
		}

        /// <summary>
        /// 缴销发票
        /// </summary>
        public void LoadDialogAddJxfp()
        {
            // Each check shows its own prompt and stops the dialog from opening when it fails.
            if (!ClassCommonPELSADEX.CheckIsNeedYJZ("缴销发票")) return;
            if (!ClassCommonPELSADEX.CheckSysTimeInYd("缴销发票"))
                return;
            // This forms the year followed by the week number, for example 2024 and week 7 give
            // 20247.
            ApplicationManager.Instance.CurrWeekofYear = int.Parse(DateTime.Now.Year+""+CalendarUtil.GetWeekOfYear(DateTime.Now));
            // UnSBWeek is reloaded on every attempt, so the comparison below uses the value stored
            // now rather than one cached earlier.
            ApplicationManager.Instance.UnSBWeek = LoadUnSBWeek();
            // When a declaration is pending, registration is allowed only during the week stored
            // in UnSBWeek.
            if (ApplicationManager.Instance.NeedSBZSJ &&
                ApplicationManager.Instance.CurrWeekofYear != ApplicationManager.Instance.UnSBWeek)
            {
                StaticLib.PromptMsg("前面周次开具的发票，尚未申报。需申报后，才能开具新的发票。");
            }
            else
            {
                Invoice.Home.InvoiceVoidRegistrationForm frmJXDJ = new Invoice.Home.InvoiceVoidRegistrationForm();
                // The dialog is modal and owned by the containing form. Only an OK result reloads
                // the grid, so a cancel leaves it unchanged.
                if (frmJXDJ.ShowDialog(FindForm()) == DialogResult.OK)
                {
                    RefreshData();
                }
            }
        }
		#endregion

		#region Events

		/// <summary>
		/// 标题栏绘制
		/// </summary>
		private void labelTitle_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// A new font is built on every paint and disposed after drawing.
			Font drawFont = new Font(this.Font.Name,20,FontStyle.Bold);
			// The title image keeps its own width but is stretched to the label's height.
			e.Graphics.DrawImage(ResourceUtility.TitleImage,0,0,ResourceUtility.TitleImage.Width,labelTitle.Height);
			e.Graphics.DrawString(labelTitle.Text,drawFont,Brushes.Yellow,labelTitle.Left + 70,labelTitle.Top + 10);
				
			drawFont.Dispose();

		}
		
		private void gridViewJXFP_CustomDrawRowIndicator(object sender, DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventArgs e)
		{
			if(e.Info.IsRowIndicator)
			{
				// RowHandle is zero-based, so the first data row shows "1".
				e.Info.DisplayText = (e.RowHandle + 1).ToString();
				e.Info.ImageIndex = -1;
				// The indicator is widened as the row number reaches 3, 4 and 5 digits, so the
				// numbers still fit.
				if(e.RowHandle==99)
					this.gridViewJXFP.IndicatorWidth = 36;
				if(e.RowHandle==999)
					this.gridViewJXFP.IndicatorWidth = 48;
				if(e.RowHandle==9999)
					this.gridViewJXFP.IndicatorWidth = 60;
			}

		}

		/// <summary>
		/// 刷新数据
		/// </summary>
		public override void RefreshData()
		{
			string strWhere = "";
			// "(不限)" means no year filter. Otherwise the trailing "年" is stripped, so "2023年"
			// becomes the year string '2023' compared against DJRQ.
			if (comboBoxND.Text != "(不限)")
				strWhere += "and FORMAT(DJRQ, 'yyyy')='" + comboBoxND.Text.Replace("年", "") + "'";			

			// The shared table is cleared first, so rows from a previous year filter do not remain
			// when fewer rows match now.
			UserControlDataSet.Instance.dataSetFpgl1.FP_YSSJ.Clear();
			ArrayList alAdapters = new ArrayList();
            // The shared adapter's select command is swapped for a filtered one just for this
            // load, then put back below so other users of the adapter get the unfiltered command
            // again.
            UserControlDataSet.Instance.oleDbDataAdapterFP_YSSJ.SelectCommand
                = new System.Data.OleDb.OleDbCommand(UserControlDataSet.Instance.oleDbSelectCommandFP_YSSJ.CommandText +
                " where (YSBZ is null or YSBZ<>1) "+ strWhere + " order by DJRQ desc"); 
			alAdapters.Add(UserControlDataSet.Instance.oleDbDataAdapterFP_YSSJ);
			// LoadDataSet receives a list of adapters; here it holds only the temporarily filtered
			// one.
			Database.Instance.LoadDataSet(UserControlDataSet.Instance.dataSetFpgl1,alAdapters);
			UserControlDataSet.Instance.oleDbDataAdapterFP_YSSJ.SelectCommand 
                = UserControlDataSet.Instance.oleDbSelectCommandFP_YSSJ;

			//计算汇总的份数
			int totalFS = 0;
			// The sum runs over the grid's visible rows after the load, so it counts what the grid
			// shows, not the table directly.
			for (int i = 0; i < gridViewJXFP.RowCount; i++)
			{
				// The cast holds because the grid's DataSource is the FP_YSSJ table set in the
				// Load handler, so each grid row is a DataRowView over an FP_YSSJ row.
				DataSetFpgl.FP_YSSJRow r =
					(DataSetFpgl.FP_YSSJRow)
					((DataRowView)gridViewJXFP.GetRow(i)).Row;

				totalFS += r.FS;
			}

			// The delete button is enabled only when the summed count is positive, so an empty
			// list also disables it.
			if (totalFS > 0)
			{
				buttonDelete.Enabled = true;
				labelSum.Text = "合计缴销份数：" + totalFS;
			}
			else
			{
				buttonDelete.Enabled = false;
				labelSum.Text = "";
			}
		}

		public override string ReportTitle()
		{
			// Combines the title, the text from GetReportQiyxx, the selected year text and the
			// current sum label. The heading therefore reflects the last RefreshData.
			string strTitle = string.Format("缴销发票\n\n{0}\n\n",GetReportQiyxx(52));
			strTitle += "年度:" + comboBoxND.Text
				+ "       "
				+ labelSum.Text;
				
			
			return strTitle;
		}
		#endregion

		private void buttonJXDJ_Click(object sender, System.EventArgs e)
		{
			// Delegates to LoadDialogAddJxfp, which runs the checks and reloads after an OK.
			this.LoadDialogAddJxfp();			
		}

		private void comboBoxND_TextChanged(object sender, System.EventArgs e)
		{
			
		}

		private void UserControlJiaoXiaoFP_Load(object sender, System.EventArgs e)
		{
			comboBoxND.Items.Add("(不限)");
			// Items are "(不限)" then the three most recent years oldest first, so index 3 is the
			// current year. Changing the range or order moves the default. The grid is bound
			// first, because setting SelectedIndex fires SelectedIndexChanged, which loads the
			// data and sums the grid's rows.
			for (int i = -2; i <= 0; i++)
				comboBoxND.Items.Add(""+(DateTime.Now.Year + i) + "年");
			gridControlJXFP.DataSource = UserControlDataSet.Instance.dataSetFpgl1.FP_YSSJ;
			comboBoxND.SelectedIndex = 3;
		}

		private void buttonDelete_Click(object sender, System.EventArgs e)
		{
			// A negative handle means no data row is focused, for example when the grid is empty.
			if (gridViewJXFP.FocusedRowHandle < 0)
			{
				StaticLib.PromptMsg("请选择要删除的行");
				return;
			}
			DataRow row = ((DataRowView)gridViewJXFP.GetRow(gridViewJXFP.FocusedRowHandle)).Row;
            // Only rows whose YD equals the application's current YD can be deleted. Earlier
            // months are refused before any confirmation is shown.
            if (row["YD"].ToString() != ApplicationManager.Instance.YD)
            {
                StaticLib.PromptMsg("对不起，上一月度缴销的发票，不能删除。");
                return;
            }

			// The question box is owned by this control and has only Yes and No. Any answer other
			// than Yes leaves the data unchanged.
			if (MessageBox.Show(this, "是否要删除选定记录？", "是否删除？", MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				// A row without FPDM is skipped silently after confirmation, and nothing is run.
				if (row["FPDM"] != DBNull.Value)
				{
					// Quotes are doubled because the values are pasted into SQL text.
					string fpdm = (row["FPDM"] + "").Replace("'", "''");
					string fphs = (row["FPHS"] + "").Replace("'", "''");
					string fphz = (row["FPHZ"] + "").Replace("'", "''");
					ArrayList plSql = new ArrayList();

					//缴销数据表中删除数据
					string sql = string.Format("delete from FP_YSSJ where FPDM='{0}' and FPHS>='{1}' and FPHZ<='{2}'",
						fpdm, fphs, fphz);
					// FPHS and FPHZ are compared as quoted text, so any FP_YSSJ range of the same
					// code lying inside this one is also deleted. With FPHS '00001001' and FPHZ
					// '00001050', a stored range '00001010' to '00001020' is removed too.
					plSql.Add(sql);
					//添加操作日志
					KPLog deleteLog = new KPLog("FP_YSSJ", sql);

					//恢复发票为非已缴销
					sql = string.Format("update FP_TZ set ZTID=0 where FPDM='{0}' and FPHM>='{1}' and FPHM<='{2}'",
						fpdm, fphs, fphz);
					// This resets every FP_TZ invoice of the same code whose FPHM lies between the
					// record's start and end numbers, again compared as text.
					plSql.Add(sql);
					//添加操作日志
					KPLog updateLog = new KPLog("FP_TZ", sql);
					// The update log is nested under the delete log, which is the only log passed
					// to WriteSqlLog.
					deleteLog.ChildKpLogs.Add(updateLog);

					try
					{
						// Both statements go in one call, in list order: the delete first, then
						// the reset.
						database.ExecuteNonQuery(plSql);
						// The log is written, and the grid reloaded, only after ExecuteNonQuery
						// returns without throwing.
						Database.WriteSqlLog(deleteLog);
						RefreshData();
					}
					catch (Exception ex)
					{
						// A configured message for this error key is shown if one exists;
						// otherwise the raw exception text is shown. The full trace always goes to
						// the error log.
						string str = ApplicationManager.Instance.FindExcepInfosByKey(ESysExcepInfos.ESysExcepInfos36.ToString("G"));
						if (str == null || str.Length == 0)
							str = ex.Message;
						StaticLib.WrtieErrorLog(ex.Message + "\r\n" + ex.StackTrace);
						StaticLib.PromptMsg(str, FindForm());			
					}
				}
			}
		}

		private void comboBoxND_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Every year change reloads from the database, including the change made when the Load
			// handler sets the default index.
			RefreshData();
		}
	}
}
