/*
 * Shows a read-only grid of invoice-book stock rows from the shared UserControlDataSet, with a
 * totals label below it and buttons that open dialogs to change a book's state. RefreshData
 * reloads the FPB_TZ and FP_TZ tables and then calls LoadFPBKCB. LoadFPBKCB reloads FPBKCB and
 * derives each row's status text and sort key from sums over FPB_TZ. Calculate then totals
 * whatever rows the grid currently shows. Button Enabled states are set once for the whole table
 * in LoadFPBKCB and then again for each focused row.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;
using Selvoza.Ralnevio;
using Selvoza.Data;
using Selvoza.Lib.Resource;

namespace Selvoza.Ralnevio.Home
{
	public class UserControlFPKC : Selvoza.Ralnevio.Home.UserControlHomeBase
	{
		private System.Windows.Forms.Label labelTitle;
		private Button buttonFPSJ;
		private Button buttonFPBJiaS;
		private Button buttonFPBJieS;
		private Button buttonHKPJ;
		private Button buttonFPBRKLR;
		private Panel panel1;
		private Label label1;
		private DevExpress.XtraGrid.GridControl gridControlFPKC;
		private DevExpress.XtraGrid.Views.Grid.GridView gridViewFPKC;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnXH;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnKPJMC;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnGPSJ;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnRKSJ;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnKPZLMC;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnFPDM;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnFPHS;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnFPHZ;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnFS;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnJCFS;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnXFSJ;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnSJSJ;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnZT;
		private CheckBox checkBoxJCFS;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnPXBZ;
		private Button buttonTingY;
		private Label labelTJ;
		private Button buttonQiY;
		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;
        private UserControlFPKC()
		{
			// 该调用是 Windows.Forms 设计器所必需的。
			InitializeComponent();

			// Hiding depends only on the user's grants at construction, while later code changes
			// only Enabled, so a hidden button stays hidden.
			if(!TypeUserGrant.Instance[EAuthority.主页_发票库存_发票簿加锁])buttonFPBJiaS.Visible = false;
			if(!TypeUserGrant.Instance[EAuthority.主页_发票库存_发票簿解锁])buttonFPBJieS.Visible = false;
		}

		/// <summary>
		/// The first access builds the control, and every later access returns that same object, so
		/// its grid, filter and button states persist between visits.
		/// </summary>
		public static UserControlFPKC Instance
		{
			get
			{
				if(instance == null)
					instance = new UserControlFPKC();
				return instance;
			}
		}
		private static UserControlFPKC instance = null;

		/// <summary> 
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
            this.labelTitle = new System.Windows.Forms.Label();
            this.buttonFPBJiaS = new System.Windows.Forms.Button();
            this.buttonFPBJieS = new System.Windows.Forms.Button();
            this.buttonHKPJ = new System.Windows.Forms.Button();
            this.buttonFPBRKLR = new System.Windows.Forms.Button();
            this.buttonFPSJ = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.checkBoxJCFS = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.gridControlFPKC = new DevExpress.XtraGrid.GridControl();
            this.gridViewFPKC = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumnXH = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnKPJMC = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnGPSJ = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnRKSJ = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnKPZLMC = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnFPDM = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnFPHS = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnFPHZ = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnFS = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnJCFS = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnXFSJ = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnSJSJ = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnZT = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnPXBZ = new DevExpress.XtraGrid.Columns.GridColumn();
            this.labelTJ = new System.Windows.Forms.Label();
            this.buttonTingY = new System.Windows.Forms.Button();
            this.buttonQiY = new System.Windows.Forms.Button();this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlFPKC)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewFPKC)).BeginInit();
            this.SuspendLayout();
            // 
            // labelTitle
            // 
            this.labelTitle.BackColor = System.Drawing.Color.White;
            this.labelTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelTitle.Font = new System.Drawing.Font("宋体", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelTitle.Location = new System.Drawing.Point(0, 0);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(808, 56);
            this.labelTitle.TabIndex = 1;
            this.labelTitle.Text = "发票库存";
            this.labelTitle.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.labelTitle.Paint += new System.Windows.Forms.PaintEventHandler(this.labelTitle_Paint);
            // 
            // buttonFPBJiaS
            // 
            this.buttonFPBJiaS.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right))); ;
            this.buttonFPBJiaS.BackColor = System.Drawing.SystemColors.Control;
            this.buttonFPBJiaS.Location = new System.Drawing.Point(168, 16);
            this.buttonFPBJiaS.Name = "buttonFPBJiaS";
            this.buttonFPBJiaS.Size = new System.Drawing.Size(88, 24);
            this.buttonFPBJiaS.TabIndex = 2;
            this.buttonFPBJiaS.Text = "发票簿加锁";
            this.buttonFPBJiaS.Click += new System.EventHandler(this.buttonFPBJiaS_Click);
            // 
            // buttonFPBJieS
            // 
            this.buttonFPBJieS.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right))); ;
            this.buttonFPBJieS.BackColor = System.Drawing.SystemColors.Control;
            this.buttonFPBJieS.Location = new System.Drawing.Point(272, 16);
            this.buttonFPBJieS.Name = "buttonFPBJieS";
            this.buttonFPBJieS.Size = new System.Drawing.Size(80, 24);
            this.buttonFPBJieS.TabIndex = 4;
            this.buttonFPBJieS.Text = "发票簿解锁";
            this.buttonFPBJieS.Click += new System.EventHandler(this.buttonFPBJieS_Click);
            // 
            // buttonHKPJ
            // 
            this.buttonHKPJ.BackColor = System.Drawing.SystemColors.Control;
            this.buttonHKPJ.Location = new System.Drawing.Point(512, 16);
            this.buttonHKPJ.Name = "buttonHKPJ";
            this.buttonHKPJ.Size = new System.Drawing.Size(80, 24);
            this.buttonHKPJ.TabIndex = 5;
            this.buttonHKPJ.Text = "换开票机";
            this.buttonHKPJ.Visible = false;
            // 
            // buttonFPBRKLR
            // 
            this.buttonFPBRKLR.BackColor = System.Drawing.SystemColors.Control;
            this.buttonFPBRKLR.Location = new System.Drawing.Point(600, 16);
            this.buttonFPBRKLR.Name = "buttonFPBRKLR";
            this.buttonFPBRKLR.Size = new System.Drawing.Size(96, 24);
            this.buttonFPBRKLR.TabIndex = 6;
            this.buttonFPBRKLR.Text = "发票簿入库录入";
            this.buttonFPBRKLR.Visible = false;
            this.buttonFPBRKLR.Click += new System.EventHandler(this.buttonFPBRKLR_Click);
            // 
            // buttonFPSJ
            // 
            this.buttonFPSJ.BackColor = System.Drawing.SystemColors.Control;
            this.buttonFPSJ.Location = new System.Drawing.Point(712, 16);
            this.buttonFPSJ.Name = "buttonFPSJ";
            this.buttonFPSJ.Size = new System.Drawing.Size(88, 24);
            this.buttonFPSJ.TabIndex = 7;
            this.buttonFPSJ.Text = "发票上交";
            this.buttonFPSJ.Visible = false;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.LightYellow;
            this.panel1.Controls.Add(this.checkBoxJCFS);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 56);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(808, 40);
            this.panel1.TabIndex = 12;
            // 
            // checkBoxJCFS
            // 
            this.checkBoxJCFS.Location = new System.Drawing.Point(280, 8);
            this.checkBoxJCFS.Name = "checkBoxJCFS";
            this.checkBoxJCFS.Size = new System.Drawing.Size(168, 24);
            this.checkBoxJCFS.TabIndex = 5;
            this.checkBoxJCFS.Text = "仅显示结存份数>0的记录  ";
            this.checkBoxJCFS.CheckedChanged += new System.EventHandler(this.checkBoxJCFS_CheckedChanged);
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Brown;
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(808, 1);
            this.label1.TabIndex = 4;
            this.label1.Text = "label1";
            // 
            // gridControlFPKC
            // 
            this.gridControlFPKC.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right))); ;
            // 
            // gridControlFPKC.EmbeddedNavigator
            // 
            this.gridControlFPKC.EmbeddedNavigator.Name = "";
            this.gridControlFPKC.Location = new System.Drawing.Point(0, 96);
            this.gridControlFPKC.MainView = this.gridViewFPKC;
            this.gridControlFPKC.Name = "gridControlFPKC";
            this.gridControlFPKC.Size = new System.Drawing.Size(808, 472);
            this.gridControlFPKC.Styles.AddReplace("EvenRow", new DevExpress.Utils.ViewStyleEx("EvenRow", "Grid", new System.Drawing.Font("Microsoft Sans Serif", 8F), ((DevExpress.Utils.StyleOptions)((DevExpress.Utils.StyleOptions.UseBackColor | DevExpress.Utils.StyleOptions.UseForeColor))), System.Drawing.Color.Azure, System.Drawing.SystemColors.WindowText, System.Drawing.Color.GhostWhite, System.Drawing.Drawing2D.LinearGradientMode.Vertical));
            this.gridControlFPKC.Styles.AddReplace("HeaderPanel", new DevExpress.Utils.ViewStyleEx("HeaderPanel", "Grid", "", true, false, false, DevExpress.Utils.HorzAlignment.Center, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Control, System.Drawing.SystemColors.ControlText, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControlFPKC.Styles.AddReplace("HorzLine", new DevExpress.Utils.ViewStyleEx("HorzLine", "Grid", System.Drawing.SystemColors.Control, System.Drawing.SystemColors.ControlDark, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControlFPKC.Styles.AddReplace("VertLine", new DevExpress.Utils.ViewStyleEx("VertLine", "Grid", "", true, false, false, DevExpress.Utils.HorzAlignment.Near, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Control, System.Drawing.SystemColors.ControlDark, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControlFPKC.Styles.AddReplace("StyleCenter", new DevExpress.Utils.ViewStyleEx("StyleCenter", "", "", true, false, false, DevExpress.Utils.HorzAlignment.Center, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControlFPKC.Styles.AddReplace("ColumnFilterButtonActive", new DevExpress.Utils.ViewStyleEx("ColumnFilterButtonActive", "Grid", System.Drawing.SystemColors.Control, System.Drawing.Color.Blue, System.Drawing.SystemColors.ControlLightLight, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControlFPKC.TabIndex = 13;
            this.gridControlFPKC.Text = "gridControl1";
            this.gridViewFPKC.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnXH,
            this.gridColumnKPJMC,
            this.gridColumnGPSJ,
            this.gridColumnRKSJ,
            this.gridColumnKPZLMC,
            this.gridColumnFPDM,
            this.gridColumnFPHS,
            this.gridColumnFPHZ,
            this.gridColumnFS,
            this.gridColumnJCFS,
            this.gridColumnXFSJ,
            this.gridColumnSJSJ,
            this.gridColumnZT,
            this.gridColumnPXBZ});
            this.gridViewFPKC.IndicatorWidth = 36;
            this.gridViewFPKC.Name = "gridViewFPKC";
            this.gridViewFPKC.OptionsBehavior.Editable = false;
            this.gridViewFPKC.OptionsCustomization.AllowFilter = false;
            this.gridViewFPKC.OptionsView.ShowDetailButtons = false;
            this.gridViewFPKC.OptionsView.ShowFilterPanel = false;
            this.gridViewFPKC.OptionsView.ShowGroupPanel = false;
            this.gridViewFPKC.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridViewFPKC_FocusedRowChanged);
            this.gridViewFPKC.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.gridViewFPKC_CustomDrawRowIndicator);
            // 
            // gridColumnXH
            // 
            this.gridColumnXH.Caption = "行号";
            this.gridColumnXH.FieldName = "XH";
            this.gridColumnXH.Name = "gridColumnXH";
            // 
            // gridColumnKPJMC
            // 
            this.gridColumnKPJMC.Caption = "开票机";
            this.gridColumnKPJMC.FieldName = "KPJMC";
            this.gridColumnKPJMC.Name = "gridColumnKPJMC";
            this.gridColumnKPJMC.VisibleIndex = 0;
            // 
            // gridColumnGPSJ
            // 
            this.gridColumnGPSJ.Caption = "购票日期";
            this.gridColumnGPSJ.DisplayFormat.FormatString = "yyyy-MM-dd";
            this.gridColumnGPSJ.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.gridColumnGPSJ.FieldName = "GPSJ";
            this.gridColumnGPSJ.Name = "gridColumnGPSJ";
            this.gridColumnGPSJ.StyleName = "StyleCenter";
            this.gridColumnGPSJ.VisibleIndex = 1;
            // 
            // gridColumnRKSJ
            // 
            this.gridColumnRKSJ.Caption = "入库时间";
            this.gridColumnRKSJ.DisplayFormat.FormatString = "yyyy-MM-dd";
            this.gridColumnRKSJ.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.gridColumnRKSJ.FieldName = "RKSJ";
            this.gridColumnRKSJ.Name = "gridColumnRKSJ";
            this.gridColumnRKSJ.StyleName = "StyleCenter";
            this.gridColumnRKSJ.VisibleIndex = 2;
            // 
            // gridColumnKPZLMC
            // 
            this.gridColumnKPZLMC.Caption = "开票种类";
            this.gridColumnKPZLMC.FieldName = "KPZLMC";
            this.gridColumnKPZLMC.Name = "gridColumnKPZLMC";
            this.gridColumnKPZLMC.VisibleIndex = 3;
            // 
            // gridColumnFPDM
            // 
            this.gridColumnFPDM.Caption = "发票代码";
            this.gridColumnFPDM.FieldName = "FPDM";
            this.gridColumnFPDM.Name = "gridColumnFPDM";
            this.gridColumnFPDM.StyleName = "StyleCenter";
            this.gridColumnFPDM.VisibleIndex = 4;
            // 
            // gridColumnFPHS
            // 
            this.gridColumnFPHS.Caption = "开始号码";
            this.gridColumnFPHS.FieldName = "FPHS";
            this.gridColumnFPHS.Name = "gridColumnFPHS";
            this.gridColumnFPHS.StyleName = "StyleCenter";
            this.gridColumnFPHS.VisibleIndex = 5;
            // 
            // gridColumnFPHZ
            // 
            this.gridColumnFPHZ.Caption = "截止号码";
            this.gridColumnFPHZ.FieldName = "FPHZ";
            this.gridColumnFPHZ.Name = "gridColumnFPHZ";
            this.gridColumnFPHZ.StyleName = "StyleCenter";
            this.gridColumnFPHZ.VisibleIndex = 6;
            // 
            // gridColumnFS
            // 
            this.gridColumnFS.Caption = "份数";
            this.gridColumnFS.FieldName = "FS";
            this.gridColumnFS.Name = "gridColumnFS";
            this.gridColumnFS.VisibleIndex = 7;
            // 
            // gridColumnJCFS
            // 
            this.gridColumnJCFS.Caption = "结存份数";
            this.gridColumnJCFS.FieldName = "JCFS";
            this.gridColumnJCFS.Name = "gridColumnJCFS";
            this.gridColumnJCFS.VisibleIndex = 8;
            // 
            // gridColumnXFSJ
            // 
            this.gridColumnXFSJ.Caption = "下发时间";
            this.gridColumnXFSJ.DisplayFormat.FormatString = "yyyy-MM-dd";
            this.gridColumnXFSJ.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.gridColumnXFSJ.FieldName = "XFSJ";
            this.gridColumnXFSJ.Name = "gridColumnXFSJ";
            // 
            // gridColumnSJSJ
            // 
            this.gridColumnSJSJ.Caption = "上交时间";
            this.gridColumnSJSJ.DisplayFormat.FormatString = "yyyy-MM-dd";
            this.gridColumnSJSJ.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.gridColumnSJSJ.FieldName = "SJSJ";
            this.gridColumnSJSJ.Name = "gridColumnSJSJ";
            // 
            // gridColumnZT
            // 
            this.gridColumnZT.Caption = "状态";
            this.gridColumnZT.FieldName = "ZT";
            this.gridColumnZT.Name = "gridColumnZT";
            this.gridColumnZT.StyleName = "StyleCenter";
            this.gridColumnZT.VisibleIndex = 9;
            // 
            // gridColumnPXBZ
            // 
            this.gridColumnPXBZ.Caption = "排序标志";
            this.gridColumnPXBZ.FieldName = "PXBZ";
            this.gridColumnPXBZ.Name = "gridColumnPXBZ";
            // 
            // labelTJ
            // 
            this.labelTJ.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.labelTJ.Location = new System.Drawing.Point(0, 576);
            this.labelTJ.Name = "labelTJ";
            this.labelTJ.Size = new System.Drawing.Size(808, 40);
            this.labelTJ.TabIndex = 14;
            this.labelTJ.Text = "记录数：             合计份数：             合计结存份数：          ";
            // 
            // buttonTingY
            // 
            this.buttonTingY.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right))); ;
            this.buttonTingY.BackColor = System.Drawing.SystemColors.Control;
            this.buttonTingY.Location = new System.Drawing.Point(440, 16);
            this.buttonTingY.Name = "buttonTingY";
            this.buttonTingY.Size = new System.Drawing.Size(56, 24);
            this.buttonTingY.TabIndex = 15;
            this.buttonTingY.Text = "停用";
            this.buttonTingY.Click += new System.EventHandler(this.buttonTingY_Click);
            // 
            // buttonQiY
            // 
            this.buttonQiY.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right))); ;
            this.buttonQiY.BackColor = System.Drawing.SystemColors.Control;
            this.buttonQiY.Location = new System.Drawing.Point(368, 16);
            this.buttonQiY.Name = "buttonQiY";
            this.buttonQiY.Size = new System.Drawing.Size(56, 24);
            this.buttonQiY.TabIndex = 16;
            this.buttonQiY.Text = "启用";
            this.buttonQiY.Click += new System.EventHandler(this.buttonQiY_Click);
            // 
            // UserControlFPKC
            // 
            this.Controls.Add(this.buttonQiY);
            this.Controls.Add(this.buttonTingY);
            this.Controls.Add(this.labelTJ);
            this.Controls.Add(this.gridControlFPKC);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.buttonFPSJ);
            this.Controls.Add(this.buttonFPBRKLR);
            this.Controls.Add(this.buttonHKPJ);
            this.Controls.Add(this.buttonFPBJieS);
            this.Controls.Add(this.buttonFPBJiaS);
            this.Controls.Add(this.labelTitle);
            this.Name = "UserControlFPKC";
            this.Size = new System.Drawing.Size(808, 616);
            this.Load += new System.EventHandler(this.UserControlFPKC_Load);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlFPKC)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewFPKC)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Only FPBKCB is reloaded here, so FPB_TZ must already be filled (RefreshData does this)
		/// or every sum below comes back as DBNull and no status is set.
		/// </summary>
		private void LoadFPBKCB()
		{
			//载入发票簿库存
			UserControlDataSet.Instance.dataSetFpgl1.FPBKCB.Clear();
			ArrayList list=new ArrayList();
			list.Add(UserControlDataSet.Instance.oleDbDataAdapterFPBKCB);
			Database.Instance.LoadDataSet(UserControlDataSet.Instance.dataSetFpgl1,list);

			DataTable dt=UserControlDataSet.Instance.dataSetFpgl1.FPBKCB;
			// Unlock and enable are offered if any row in the whole table has ZTID 2, whatever row
			// is focused.
			DataRow[] dr=dt.Select("ZTID = 2");
			//是否存在已加锁
			if(dr.Length>0)
			{
				buttonFPBJieS.Enabled=true;
				buttonQiY.Enabled=true;
			}
			else
			{
				buttonFPBJieS.Enabled=false;
				buttonQiY.Enabled=false;
			}

			//是否存在停用的标记
			dr=dt.Select("ZTID = 3");
			if(dr.Length>0)
				buttonTingY.Enabled=true;
			else
				buttonTingY.Enabled=false;

			for(int i=0;i<UserControlDataSet.Instance.dataSetFpgl1.FPBKCB.Rows.Count;i++)
			{
				DataSetFpgl.FPBKCBRow row=(DataSetFpgl.FPBKCBRow)UserControlDataSet.Instance.dataSetFpgl1.FPBKCB.Rows[i];
				row.XH=""+(i+1);
				// For each of the four ZTID groups, the FS values of FPB_TZ rows are summed when
				// the row has the same FPDM and a range inside FPHS..FPHZ. The status applies only
				// when that sum equals the book's FS. Later groups overwrite earlier ones.
				// Example: FS 50 with 50 copies at ZTID 2 gives 加锁 and PXBZ 2. If 30 copies are at
				// ZTID 2 and 20 at ZTID 1, neither group matches, and ZT and PXBZ stay as loaded.
				if(UserControlDataSet.Instance.dataSetFpgl1.FPB_TZ.Compute("Sum(FS)","FPDM = '"+row.FPDM+"' and FPHS>='"+row.FPHS+"' and FPHZ<='"+row.FPHZ+"' and (ZTID=1 or ZTID is Null)")!=System.DBNull.Value)
				{
					// The sum is unboxed as long and then narrowed to short for the comparison
					// with FS.
					short state=(short)(long)UserControlDataSet.Instance.dataSetFpgl1.FPB_TZ.Compute("Sum(FS)","FPDM = '"+row.FPDM+"' and FPHS>='"+row.FPHS+"' and FPHZ<='"+row.FPHZ+"' and (ZTID=1 or ZTID is Null)");
					if(state==row.FS)
					{
						row.ZT="入库(未加锁)";
						row.PXBZ=3;
					}
				}

				if(UserControlDataSet.Instance.dataSetFpgl1.FPB_TZ.Compute("Sum(FS)","FPDM = '"+row.FPDM+"' and FPHS>='"+row.FPHS+"' and FPHZ<='"+row.FPHZ+"' and ZTID=2")!=System.DBNull.Value)
				{
					short state=(short)(long)UserControlDataSet.Instance.dataSetFpgl1.FPB_TZ.Compute("Sum(FS)","FPDM = '"+row.FPDM+"' and FPHS>='"+row.FPHS+"' and FPHZ<='"+row.FPHZ+"' and ZTID=2");
					if(state==row.FS)
					{
						row.ZT="加锁";
						row.PXBZ=2;
					}
				}
				if(UserControlDataSet.Instance.dataSetFpgl1.FPB_TZ.Compute("Sum(FS)","FPDM = '"+row.FPDM+"' and FPHS>='"+row.FPHS+"' and FPHZ<='"+row.FPHZ+"' and ZTID=3")!=System.DBNull.Value)
				{
					short state=(short)(long)UserControlDataSet.Instance.dataSetFpgl1.FPB_TZ.Compute("Sum(FS)","FPDM = '"+row.FPDM+"' and FPHS>='"+row.FPHS+"' and FPHZ<='"+row.FPHZ+"' and ZTID=3");
					if(state==row.FS)
					{
						row.ZT="启用";
						row.PXBZ=1;
					}
				}
				if(UserControlDataSet.Instance.dataSetFpgl1.FPB_TZ.Compute("Sum(FS)","FPDM = '"+row.FPDM+"' and FPHS>='"+row.FPHS+"' and FPHZ<='"+row.FPHZ+"' and ZTID=4")!=System.DBNull.Value)
				{
					short state=(short)(long)UserControlDataSet.Instance.dataSetFpgl1.FPB_TZ.Compute("Sum(FS)","FPDM = '"+row.FPDM+"' and FPHS>='"+row.FPHS+"' and FPHZ<='"+row.FPHZ+"' and ZTID=4");
					if(state==row.FS)
					{
						row.ZT="用完";
						row.PXBZ=4;
					}
				}

			}
		}

		private void UserControlFPKC_Load(object sender, System.EventArgs e)
		{
			UserControlDataSet.Instance.LoadDMTable();
			
			gridControlFPKC.DataSource=UserControlDataSet.Instance.dataSetFpgl1.FPBKCB;
			// Ascending PXBZ lists 启用 (1), 加锁 (2), 入库 (3) and 用完 (4) in that order.
			gridColumnPXBZ.SortOrder=DevExpress.Data.ColumnSortOrder.Ascending;
		}

		/// <summary>
		/// The order matters: FPB_TZ must be loaded before LoadFPBKCB computes statuses, and
		/// Calculate must run after the grid's rows are rebuilt.
		/// </summary>
		public override void RefreshData()
		{
			//清空FPB_TZ,FP_TZ
			UserControlDataSet.Instance.dataSetFpgl1.FPB_TZ.Clear();
			UserControlDataSet.Instance.dataSetFpgl1.FP_TZ.Clear();

			ArrayList list=new ArrayList();
			list.Add(UserControlDataSet.Instance.oleDbDataAdapterFPB_TZ);
			list.Add(UserControlDataSet.Instance.oleDbDataAdapterFP_TZ);
			Database.Instance.LoadDataSet(UserControlDataSet.Instance.dataSetFpgl1,list);

			LoadFPBKCB();

			Calculate();
		}

		public override string ReportTitle()
		{
			// When the filter box is checked, its caption is appended so the printed report states
			// that zero-balance rows were left out.
			string title=string.Format("发票库存\n\n{0}", GetReportQiyxx(52));
			if(checkBoxJCFS.Checked) title+="\n\n"+checkBoxJCFS.Text;
			return title;
		}

		private void buttonRKJY_Click(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// The dialog works on the shared data set. On OK, only the stock table is reloaded; FPB_TZ
		/// and the totals label are not reloaded or recomputed here.
		/// </summary>
		public void LoadDialogJiaS()
		{
			FormFPBJS f=new FormFPBJS();
			
			f.DataSetFpgl=UserControlDataSet.Instance.dataSetFpgl1;
			if(f.ShowDialog(FindForm()) == DialogResult.OK)
				LoadFPBKCB();
		}


		private void buttonFPBJiaS_Click(object sender, System.EventArgs e)
		{
			LoadDialogJiaS();
		}



		/// <summary>
		/// The title image is stretched to the label's height, and the caption is drawn over it in
		/// a new bold 20-point font that is disposed after each paint.
		/// </summary>
		private void labelTitle_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			System.Drawing.Font font=new Font(Font.Name,20,FontStyle.Bold);
			e.Graphics.DrawImage(ResourceUtility.TitleImage,0,0,ResourceUtility.TitleImage.Width,labelTitle.Height);
			e.Graphics.DrawString(labelTitle.Text,font,Brushes.Yellow,labelTitle.Left+70,labelTitle.Top+10);
			font.Dispose();
		}

		public void LoadDialogJieS()
		{
			FormFPBJieS f=new FormFPBJieS();
			
			f.DataSetFpgl=UserControlDataSet.Instance.dataSetFpgl1;
			if(f.ShowDialog(FindForm()) == DialogResult.OK)
				LoadFPBKCB();
		}

		private void buttonFPBJieS_Click(object sender, System.EventArgs e)
		{
			LoadDialogJieS();
		}

		private void buttonFPBRKLR_Click(object sender, System.EventArgs e)
		{
			FormFPBQY f=new FormFPBQY();
			if(f.ShowDialog(FindForm()) == DialogResult.OK)
			{
			}
		}

		/// <summary>
		/// Shows 1-based row numbers instead of the indicator glyph. The indicator is widened when
		/// a row with more digits is drawn: handle 999 is row 1000, so it switches to 48 pixels,
		/// and handle 9999 switches to 60.
		/// </summary>
		private void gridViewFPKC_CustomDrawRowIndicator(object sender, DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventArgs e)
		{
			if(e.Info.IsRowIndicator)
			{
				e.Info.DisplayText = (e.RowHandle + 1).ToString();
				e.Info.ImageIndex = -1;
				if(e.RowHandle == 99)gridViewFPKC.IndicatorWidth=36;
				if(e.RowHandle == 999)gridViewFPKC.IndicatorWidth=48;
                if (e.RowHandle == 9999) gridViewFPKC.IndicatorWidth=60;
			}
		}

		/// <summary>
		/// The filter string is applied to the JCFS column, or cleared with an empty string.
		/// Calculate then recounts, so the totals follow the rows left visible.
		/// </summary>
		private void checkBoxJCFS_CheckedChanged(object sender, System.EventArgs e)
		{
			string row=gridViewFPKC.RowFilter.ToString();
			if(checkBoxJCFS.Checked)
			{
				gridColumnJCFS.FilterInfo=new DevExpress.XtraGrid.Columns.ColumnFilterInfo(DevExpress.XtraGrid.Columns.ColumnFilterType.AutoFilter,null,"[JCFS] > 0","");
				Calculate();
			}
			else
			{
				gridColumnJCFS.FilterInfo=new DevExpress.XtraGrid.Columns.ColumnFilterInfo(DevExpress.XtraGrid.Columns.ColumnFilterType.AutoFilter,null,"","");
				Calculate();
			}
		}

		/// <summary>
		/// Disabling goes through RefreshData rather than LoadFPBKCB, so FPB_TZ and the totals are
		/// reloaded as well.
		/// </summary>
		private void buttonTingY_Click(object sender, System.EventArgs e)
		{
			FormFPBTingY f=new FormFPBTingY();
			
			f.DataSetFpgl=UserControlDataSet.Instance.dataSetFpgl1;
			if(f.ShowDialog(FindForm()) == DialogResult.OK)
				RefreshData();
		}

		/// <summary>
		/// Counts and sums FS and JCFS over the rows the grid shows after filtering. Example: two
		/// visible rows with FS 50 and 100 and JCFS 0 and 20 give 2, 150 and 20. A total of zero
		/// leaves its caption blank.
		/// </summary>
		private void Calculate()
		{
			labelTJ.Text="     记录数："+gridViewFPKC.RowCount;
			labelTJ.Text+="             合计份数：";
			int sum=0;
			int jcfs=0;
			for(int i=0;i<gridViewFPKC.RowCount;i++)
			{
				// Grid positions 0..RowCount-1 are used as row handles and mapped back to the
				// typed FPBKCB row through its DataRowView.
				DataSetFpgl.FPBKCBRow fpgl=(DataSetFpgl.FPBKCBRow)((DataRowView)gridViewFPKC.GetRow(i)).Row;
				sum=sum+fpgl.FS;
				jcfs=jcfs+fpgl.JCFS;
			}
			if(sum>0)
			{
				labelTJ.Text=labelTJ.Text+sum;
			}
			labelTJ.Text+="             合计结存份数：";

			if(jcfs>0)
			{
				labelTJ.Text=labelTJ.Text+jcfs;
			}
		}

		private void buttonQiY_Click(object sender, System.EventArgs e)
		{
			FormFPBQY f=new FormFPBQY();
			if(f.ShowDialog(FindForm()) == DialogResult.OK)
				RefreshData();
		}

		/// <summary>
		/// Negative handles are skipped, so nothing changes when no data row is focused.
		/// </summary>
		private void gridViewFPKC_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
		{
			int rowHandle=gridViewFPKC.FocusedRowHandle;
			if(rowHandle>-1)
			{
				DataSetFpgl.FPBKCBRow row=(DataSetFpgl.FPBKCBRow)gridViewFPKC.GetDataRow(rowHandle);
				// The switch reads the loaded ZTID, not the ZT text computed in LoadFPBKCB. Any
				// ZTID outside 1 to 4 leaves the buttons as they were.
				switch(row.ZTID)
				{
					case 3:	//停用
						buttonQiY.Enabled=false;
						buttonFPBJiaS.Enabled=false;
						buttonTingY.Enabled=true;
						buttonFPBJieS.Enabled=false;
						break;
					case 1: //已入库
						buttonQiY.Enabled=false;
						buttonFPBJiaS.Enabled=true;
						buttonTingY.Enabled=false;
						buttonFPBJieS.Enabled=false;
						break;
					case 2: //已加锁
						buttonQiY.Enabled=true;
						buttonFPBJiaS.Enabled=false;
						buttonTingY.Enabled=false;
						buttonFPBJieS.Enabled=true;
						break;
					case 4: //已用完
						buttonQiY.Enabled=false;
						buttonFPBJiaS.Enabled=false;
						buttonTingY.Enabled=false;
						buttonFPBJieS.Enabled=false;
						break;
				}

			}

		}



	}
}
