/*
 * Shows invoice purchase records from FPB_LG in a grid and lets the user add, edit, delete and
 * assign them to billing machines. The control is a single lazily created instance.
 * LoadFpglDataSet loads FPB_LG and FPB_TZ into memory, and LoadFPBLGXXB turns each FPB_LG row into
 * a string row of bindDataTable, deriving the count, the state from summed FPB_TZ ranges, and the
 * OPR link text. Clicks on the OPR cell find their row from the last MouseDown position and then
 * delete the record or open the edit form. The lower panel shows the focused row's unassigned
 * count, and buttonXFGKPJ inserts a new FPB_TZ assignment with its FPB_LS entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.Windows.Forms;

using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraPrinting;


using Selvoza.Common;
using Selvoza.Data;
using Selvoza.Data.DataKPLog;
using Selvoza.Lib;
using Selvoza.Lib.Print.PrintDocumentEx;
using Selvoza.Lib.HomeBase;
using Selvoza.Lib.Resource;


namespace Selvoza.Ralnevio.Home
{
	/// <summary>
	/// 购票记录界面类
	/// </summary>
	public class UserControlGPJL : UserControlHomeBase
	{
		private System.Windows.Forms.Label labelTitle;
		private System.Windows.Forms.Button buttonGPFPRK;
		private System.Windows.Forms.Button buttonZJGPJL;
		private System.Windows.Forms.Button buttonFPSHCK;
		private System.Windows.Forms.Panel panelFPFP;
		private System.Windows.Forms.Panel panelGPJL;
		private DevExpress.XtraGrid.GridControl gridControlGPJL;
		private DevExpress.XtraGrid.Views.Grid.GridView gridViewGPJL;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnJLID;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnXH;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnLGSJ;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnFPDM;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnFPHS;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnFPHZ;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnFS;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnZT;
		private DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit repositoryItemHyperLinkEdit1;
		private System.Windows.Forms.Panel panelTitle;
		private DevExpress.XtraGrid.GridControl gridControl1;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnFPFPJLID;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnFPFPXH;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnKPJMC;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnFPFPFPDM;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnFPFPFPHS;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnFPFPFPHZ;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnFPFPFS;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnFPFPZT;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnOPR2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label labelGPRQ;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button buttonXFGKPJ;
		private System.Windows.Forms.Label labelWFFPFS;

		/// <summary>
		/// Rows of FPB_LG, loaded by LoadFpglDataSet and read row by row in LoadFPBLGXXB; also
		/// handed to the edit form.
		/// </summary>
		private System.Data.DataTable FPBLGDataTable;
		/// <summary>
		/// Rows of FPB_TZ. Compute and Select filters on this table drive the state column, the
		/// unassigned count and the delete checks; it is also handed to the add, edit and assign
		/// forms.
		/// </summary>
		private System.Data.DataTable FPBTZDataTable;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnOPR;
		/// <summary>
		/// Display table bound to gridControlGPJL. Every column is a string column, so numbers
		/// stored here are parsed back with int.Parse or short.Parse wherever they are compared.
		/// </summary>
		private System.Data.DataTable bindDataTable;
		/// <summary>
		/// Table with the columns defined by InitializeFPRKDataTable and the field names that
		/// gridView1's columns use.
		/// </summary>
		private System.Data.DataTable fprkDataTable;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// 本界面类的静态对象
		/// </summary>
		private static UserControlGPJL instance = null;
        /// <summary>
        /// Last MouseDown position inside gridViewGPJL. gridViewGPJL_Click reads these two values
        /// to compute its hit test.
        /// </summary>
        private double thisgridY = 0;
        private double thisgridX = 0;

		/// <summary>
		/// 购票记录界面类的构造函数
		/// </summary>
		private UserControlGPJL()
		{
			// Controls must exist before anything else touches the grid view or the buttons.
			InitializeComponent();
			// Creates the display columns now, because the Load handler binds this same table to
			// the grid.
			InitilazeBindDataTable();
			//根据授权显示相关按钮
			if(!TypeUserGrant.Instance[EAuthority.领用发票操作])
			{
				this.buttonZJGPJL.Visible = false;
			}

			// Only fills the two source tables. bindDataTable gets no rows here and stays empty
			// until RefreshData runs LoadFPBLGXXB.
			this.LoadFpglDataSet();

			// When DJKPBZ is 0 the assignment panel is collapsed and the focus handler is not
			// attached, so the unassigned-count label is never filled.
			if (ApplicationManager.Instance.DJKPBZ == 0)
			{ 
				panelFPFP.Height = 0; 
				panelFPFP.Visible = false;
			}
			else
				this.gridViewGPJL.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridViewGPJL_FocusedRowChanged); //行改变

			
		}

		/// <summary>
		/// 释放对象占用的资源
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// 购票记录界面类的静态属性
		/// </summary>
		public static UserControlGPJL Instance
		{
			get
			{
				// The single instance is created on first access and then reused, so its tables
				// persist until RefreshData reloads them.
				if (instance == null)
					instance = new UserControlGPJL();
				return instance;
			}
		}

		/// <summary>
		/// Builds the layout: a docked title label, three buttons at the top (two hidden), a bottom
		/// panel holding gridControl1 under a strip of labels with the assign button, and a fill
		/// panel holding the purchase grid. Both grids share repositoryItemHyperLinkEdit1 and the
		/// same named styles. gridViewGPJL gets its Click, MouseDown and CustomRowCellEdit handlers
		/// here, while FocusedRowChanged is attached in the constructor.
		/// </summary>
		private void InitializeComponent()
		{
			this.labelTitle = new System.Windows.Forms.Label();
			this.buttonZJGPJL = new System.Windows.Forms.Button();
			this.buttonGPFPRK = new System.Windows.Forms.Button();
			this.buttonFPSHCK = new System.Windows.Forms.Button();
			this.panelFPFP = new System.Windows.Forms.Panel();
			this.gridControl1 = new DevExpress.XtraGrid.GridControl();
			this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gridColumnFPFPJLID = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumnFPFPXH = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumnKPJMC = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumnFPFPFPDM = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumnFPFPFPHS = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumnFPFPFPHZ = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumnFPFPFS = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumnFPFPZT = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumnOPR2 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repositoryItemHyperLinkEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit();
			this.panelTitle = new System.Windows.Forms.Panel();
			this.buttonXFGKPJ = new System.Windows.Forms.Button();
			this.labelWFFPFS = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.labelGPRQ = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.panelGPJL = new System.Windows.Forms.Panel();
			this.gridControlGPJL = new DevExpress.XtraGrid.GridControl();
			this.gridViewGPJL = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gridColumnJLID = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumnXH = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumnLGSJ = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumnFPDM = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumnFPHS = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumnFPHZ = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumnFS = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumnZT = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumnOPR = new DevExpress.XtraGrid.Columns.GridColumn();
			this.panelFPFP.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemHyperLinkEdit1)).BeginInit();
			this.panelTitle.SuspendLayout();
			this.panelGPJL.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridControlGPJL)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewGPJL)).BeginInit();
			this.SuspendLayout();
			// 
			// labelTitle
			// 
			this.labelTitle.BackColor = System.Drawing.Color.White;
			this.labelTitle.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelTitle.Font = new System.Drawing.Font("宋体", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.labelTitle.Location = new System.Drawing.Point(0, 0);
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.Size = new System.Drawing.Size(648, 48);
			this.labelTitle.TabIndex = 0;
			this.labelTitle.Text = "购票记录";
			this.labelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelTitle.Paint += new System.Windows.Forms.PaintEventHandler(this.labelTitle_Paint);
			// 
			// buttonZJGPJL
			// 
			this.buttonZJGPJL.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.buttonZJGPJL.Location = new System.Drawing.Point(176, 10);
			this.buttonZJGPJL.Name = "buttonZJGPJL";
			this.buttonZJGPJL.Size = new System.Drawing.Size(96, 24);
			this.buttonZJGPJL.TabIndex = 1;
			this.buttonZJGPJL.Text = "增加购票记录";
			this.buttonZJGPJL.Click += new System.EventHandler(this.buttonZJGPJL_Click);
			// 
			// buttonGPFPRK
			// 
			this.buttonGPFPRK.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.buttonGPFPRK.Location = new System.Drawing.Point(296, 10);
			this.buttonGPFPRK.Name = "buttonGPFPRK";
			this.buttonGPFPRK.Size = new System.Drawing.Size(96, 24);
			this.buttonGPFPRK.TabIndex = 2;
			this.buttonGPFPRK.Text = "购票分配入库";
			this.buttonGPFPRK.Visible = false;
			// 
			// buttonFPSHCK
			// 
			this.buttonFPSHCK.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.buttonFPSHCK.Location = new System.Drawing.Point(408, 10);
			this.buttonFPSHCK.Name = "buttonFPSHCK";
			this.buttonFPSHCK.Size = new System.Drawing.Size(96, 24);
			this.buttonFPSHCK.TabIndex = 3;
			this.buttonFPSHCK.Text = "发票收回出库";
			this.buttonFPSHCK.Visible = false;
			// 
			// panelFPFP
			// 
			this.panelFPFP.Controls.Add(this.gridControl1);
			this.panelFPFP.Controls.Add(this.panelTitle);
			this.panelFPFP.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelFPFP.Location = new System.Drawing.Point(0, 344);
			this.panelFPFP.Name = "panelFPFP";
			this.panelFPFP.Size = new System.Drawing.Size(648, 224);
			this.panelFPFP.TabIndex = 4;
			// 
			// gridControl1
			// 
			this.gridControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			// 
			// gridControl1.EmbeddedNavigator
			// 
			this.gridControl1.EmbeddedNavigator.Name = "";
			this.gridControl1.Location = new System.Drawing.Point(0, 40);
			this.gridControl1.MainView = this.gridView1;
			this.gridControl1.Name = "gridControl1";
			this.gridControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemHyperLinkEdit1});
			this.gridControl1.Size = new System.Drawing.Size(648, 184);
			this.gridControl1.Styles.AddReplace("EvenRow", new DevExpress.Utils.ViewStyleEx("EvenRow", "Grid", new System.Drawing.Font("Microsoft Sans Serif", 8F), DevExpress.Utils.StyleOptions.StyleEnabled | DevExpress.Utils.StyleOptions.UseBackColor, System.Drawing.Color.Azure, System.Drawing.SystemColors.WindowText, System.Drawing.Color.GhostWhite, System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal));
			this.gridControl1.Styles.AddReplace("HeaderPanel", new DevExpress.Utils.ViewStyleEx("HeaderPanel", "Grid", "", true, false, false, DevExpress.Utils.HorzAlignment.Center, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Control, System.Drawing.SystemColors.ControlText, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
			this.gridControl1.Styles.AddReplace("HorzLine", new DevExpress.Utils.ViewStyleEx("HorzLine", "Grid", System.Drawing.SystemColors.Control, System.Drawing.SystemColors.ControlDark, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
			this.gridControl1.Styles.AddReplace("VertLine", new DevExpress.Utils.ViewStyleEx("VertLine", "Grid", "", true, false, false, DevExpress.Utils.HorzAlignment.Near, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Control, System.Drawing.SystemColors.ControlDark, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
			this.gridControl1.Styles.AddReplace("StyleCenter", new DevExpress.Utils.ViewStyleEx("StyleCenter", "", "", true, false, false, DevExpress.Utils.HorzAlignment.Center, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
			this.gridControl1.Styles.AddReplace("ColumnFilterButtonActive", new DevExpress.Utils.ViewStyleEx("ColumnFilterButtonActive", "Grid", System.Drawing.SystemColors.Control, System.Drawing.Color.Blue, System.Drawing.SystemColors.ControlLightLight, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
			this.gridControl1.TabIndex = 5;
			this.gridControl1.Text = "gridControl1";
			// 
			// gridView1
			// 
			this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnFPFPJLID,
            this.gridColumnFPFPXH,
            this.gridColumnKPJMC,
            this.gridColumnFPFPFPDM,
            this.gridColumnFPFPFPHS,
            this.gridColumnFPFPFPHZ,
            this.gridColumnFPFPFS,
            this.gridColumnFPFPZT,
            this.gridColumnOPR2});
			this.gridView1.IndicatorWidth = 36;
			this.gridView1.Name = "gridView1";
			this.gridView1.OptionsBehavior.Editable = false;
			this.gridView1.OptionsCustomization.AllowFilter = false;
			this.gridView1.OptionsView.ShowFilterPanel = false;
			this.gridView1.OptionsView.ShowGroupPanel = false;
			// 
			// gridColumnFPFPJLID
			// 
			this.gridColumnFPFPJLID.Caption = "JLID";
			this.gridColumnFPFPJLID.FieldName = "JLID";
			this.gridColumnFPFPJLID.MinWidth = 10;
			this.gridColumnFPFPJLID.Name = "gridColumnFPFPJLID";
			this.gridColumnFPFPJLID.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)(((((DevExpress.XtraGrid.Columns.ColumnOptions.CanResized | DevExpress.XtraGrid.Columns.ColumnOptions.CanSorted) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.CanMoved) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.CanGrouped) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.CanFiltered)));
			this.gridColumnFPFPJLID.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowOnlyInEditor;
			this.gridColumnFPFPJLID.Width = 20;
			// 
			// gridColumnFPFPXH
			// 
			this.gridColumnFPFPXH.Caption = "行号";
			this.gridColumnFPFPXH.FieldName = "XH";
			this.gridColumnFPFPXH.ImageAlignment = System.Drawing.StringAlignment.Far;
			this.gridColumnFPFPXH.Name = "gridColumnFPFPXH";
			this.gridColumnFPFPXH.Width = 59;
			// 
			// gridColumnKPJMC
			// 
			this.gridColumnKPJMC.Caption = "开票机";
			this.gridColumnKPJMC.DisplayFormat.FormatString = "yyyy-MM-dd";
			this.gridColumnKPJMC.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
			this.gridColumnKPJMC.FieldName = "KPJMC";
			this.gridColumnKPJMC.Name = "gridColumnKPJMC";
			this.gridColumnKPJMC.StyleName = "StyleCenter";
			this.gridColumnKPJMC.VisibleIndex = 0;
			this.gridColumnKPJMC.Width = 59;
			// 
			// gridColumnFPFPFPDM
			// 
			this.gridColumnFPFPFPDM.Caption = "发票代码";
			this.gridColumnFPFPFPDM.FieldName = "FPDM";
			this.gridColumnFPFPFPDM.Name = "gridColumnFPFPFPDM";
			this.gridColumnFPFPFPDM.StyleName = "StyleCenter";
			this.gridColumnFPFPFPDM.VisibleIndex = 1;
			this.gridColumnFPFPFPDM.Width = 59;
			// 
			// gridColumnFPFPFPHS
			// 
			this.gridColumnFPFPFPHS.Caption = "开始号码";
			this.gridColumnFPFPFPHS.FieldName = "FPHS";
			this.gridColumnFPFPFPHS.Name = "gridColumnFPFPFPHS";
			this.gridColumnFPFPFPHS.StyleName = "StyleCenter";
			this.gridColumnFPFPFPHS.VisibleIndex = 2;
			this.gridColumnFPFPFPHS.Width = 59;
			// 
			// gridColumnFPFPFPHZ
			// 
			this.gridColumnFPFPFPHZ.Caption = "截止号码";
			this.gridColumnFPFPFPHZ.FieldName = "FPHZ";
			this.gridColumnFPFPFPHZ.Name = "gridColumnFPFPFPHZ";
			this.gridColumnFPFPFPHZ.StyleName = "StyleCenter";
			this.gridColumnFPFPFPHZ.VisibleIndex = 3;
			this.gridColumnFPFPFPHZ.Width = 59;
			// 
			// gridColumnFPFPFS
			// 
			this.gridColumnFPFPFS.Caption = "份数";
			this.gridColumnFPFPFS.FieldName = "FS";
			this.gridColumnFPFPFS.Name = "gridColumnFPFPFS";
			this.gridColumnFPFPFS.VisibleIndex = 4;
			this.gridColumnFPFPFS.Width = 59;
			// 
			// gridColumnFPFPZT
			// 
			this.gridColumnFPFPZT.Caption = "状态";
			this.gridColumnFPFPZT.FieldName = "ZT";
			this.gridColumnFPFPZT.Name = "gridColumnFPFPZT";
			this.gridColumnFPFPZT.StyleName = "StyleCenter";
			this.gridColumnFPFPZT.VisibleIndex = 5;
			// 
			// gridColumnOPR2
			// 
			this.gridColumnOPR2.FieldName = "OPR";
			this.gridColumnOPR2.Name = "gridColumnOPR2";
			this.gridColumnOPR2.StyleName = "StyleCenter";
			this.gridColumnOPR2.VisibleIndex = 6;
			this.gridColumnOPR2.Width = 58;
			// 
			// repositoryItemHyperLinkEdit1
			// 
			this.repositoryItemHyperLinkEdit1.AutoHeight = false;
			this.repositoryItemHyperLinkEdit1.Name = "repositoryItemHyperLinkEdit1";
			// 
			// panelTitle
			// 
			this.panelTitle.Controls.Add(this.buttonXFGKPJ);
			this.panelTitle.Controls.Add(this.labelWFFPFS);
			this.panelTitle.Controls.Add(this.label3);
			this.panelTitle.Controls.Add(this.labelGPRQ);
			this.panelTitle.Controls.Add(this.label2);
			this.panelTitle.Controls.Add(this.label1);
			this.panelTitle.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelTitle.Location = new System.Drawing.Point(0, 0);
			this.panelTitle.Name = "panelTitle";
			this.panelTitle.Size = new System.Drawing.Size(648, 40);
			this.panelTitle.TabIndex = 0;
			// 
			// buttonXFGKPJ
			// 
			this.buttonXFGKPJ.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.buttonXFGKPJ.Location = new System.Drawing.Point(528, 7);
			this.buttonXFGKPJ.Name = "buttonXFGKPJ";
			this.buttonXFGKPJ.Size = new System.Drawing.Size(112, 23);
			this.buttonXFGKPJ.TabIndex = 5;
			this.buttonXFGKPJ.Text = "新分给一个开票机";
			this.buttonXFGKPJ.Click += new System.EventHandler(this.buttonXFGKPJ_Click);
			// 
			// labelWFFPFS
			// 
			this.labelWFFPFS.Location = new System.Drawing.Point(448, 10);
			this.labelWFFPFS.Name = "labelWFFPFS";
			this.labelWFFPFS.Size = new System.Drawing.Size(72, 16);
			this.labelWFFPFS.TabIndex = 4;
			this.labelWFFPFS.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(376, 10);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(80, 16);
			this.label3.TabIndex = 3;
			this.label3.Text = "未分配份数：";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelGPRQ
			// 
			this.labelGPRQ.Location = new System.Drawing.Point(232, 10);
			this.labelGPRQ.Name = "labelGPRQ";
			this.labelGPRQ.Size = new System.Drawing.Size(104, 16);
			this.labelGPRQ.TabIndex = 2;
			this.labelGPRQ.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(96, 10);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(140, 16);
			this.label2.TabIndex = 1;
			this.label2.Text = "被分配发票的购票日期：";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.label1.Location = new System.Drawing.Point(6, 10);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(80, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "分配入库情况";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// panelGPJL
			// 
			this.panelGPJL.Controls.Add(this.gridControlGPJL);
			this.panelGPJL.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelGPJL.Location = new System.Drawing.Point(0, 48);
			this.panelGPJL.Name = "panelGPJL";
			this.panelGPJL.Size = new System.Drawing.Size(648, 296);
			this.panelGPJL.TabIndex = 5;
			// 
			// gridControlGPJL
			// 
			this.gridControlGPJL.Dock = System.Windows.Forms.DockStyle.Fill;
			// 
			// gridControlGPJL.EmbeddedNavigator
			// 
			this.gridControlGPJL.EmbeddedNavigator.Name = "";
			this.gridControlGPJL.Location = new System.Drawing.Point(0, 0);
			this.gridControlGPJL.MainView = this.gridViewGPJL;
			this.gridControlGPJL.Name = "gridControlGPJL";
			this.gridControlGPJL.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemHyperLinkEdit1});
			this.gridControlGPJL.Size = new System.Drawing.Size(648, 296);
			this.gridControlGPJL.Styles.AddReplace("EvenRow", new DevExpress.Utils.ViewStyleEx("EvenRow", "Grid", new System.Drawing.Font("Microsoft Sans Serif", 8F), DevExpress.Utils.StyleOptions.StyleEnabled | DevExpress.Utils.StyleOptions.UseBackColor, System.Drawing.Color.Azure, System.Drawing.SystemColors.WindowText, System.Drawing.Color.GhostWhite, System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal));
			this.gridControlGPJL.Styles.AddReplace("HeaderPanel", new DevExpress.Utils.ViewStyleEx("HeaderPanel", "Grid", "", true, false, false, DevExpress.Utils.HorzAlignment.Center, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Control, System.Drawing.SystemColors.ControlText, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
			this.gridControlGPJL.Styles.AddReplace("HorzLine", new DevExpress.Utils.ViewStyleEx("HorzLine", "Grid", System.Drawing.SystemColors.Control, System.Drawing.SystemColors.ControlDark, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
			this.gridControlGPJL.Styles.AddReplace("VertLine", new DevExpress.Utils.ViewStyleEx("VertLine", "Grid", "", true, false, false, DevExpress.Utils.HorzAlignment.Near, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Control, System.Drawing.SystemColors.ControlDark, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
			this.gridControlGPJL.Styles.AddReplace("StyleCenter", new DevExpress.Utils.ViewStyleEx("StyleCenter", "", "", true, false, false, DevExpress.Utils.HorzAlignment.Center, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
			this.gridControlGPJL.Styles.AddReplace("ColumnFilterButtonActive", new DevExpress.Utils.ViewStyleEx("ColumnFilterButtonActive", "Grid", System.Drawing.SystemColors.Control, System.Drawing.Color.Blue, System.Drawing.SystemColors.ControlLightLight, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
			this.gridControlGPJL.TabIndex = 5;
			this.gridControlGPJL.Text = "gridControl1";
			// 
			// gridViewGPJL
			// 
			this.gridViewGPJL.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnJLID,
            this.gridColumnXH,
            this.gridColumnLGSJ,
            this.gridColumnFPDM,
            this.gridColumnFPHS,
            this.gridColumnFPHZ,
            this.gridColumnFS,
            this.gridColumnZT,
            this.gridColumnOPR});
			this.gridViewGPJL.IndicatorWidth = 36;
			this.gridViewGPJL.Name = "gridViewGPJL";
			this.gridViewGPJL.OptionsBehavior.Editable = false;
			this.gridViewGPJL.OptionsCustomization.AllowFilter = false;
			this.gridViewGPJL.OptionsView.ShowFilterPanel = false;
			this.gridViewGPJL.OptionsView.ShowGroupPanel = false;
			this.gridViewGPJL.Click += new System.EventHandler(this.gridViewGPJL_Click);
			this.gridViewGPJL.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridViewGPJL_MouseDown);
			this.gridViewGPJL.CustomRowCellEdit += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.gridViewGPJL_CustomRowCellEdit);
			// 
			// gridColumnJLID
			// 
			this.gridColumnJLID.Caption = "JLID";
			this.gridColumnJLID.FieldName = "JLID";
			this.gridColumnJLID.MinWidth = 10;
			this.gridColumnJLID.Name = "gridColumnJLID";
			this.gridColumnJLID.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)(((((DevExpress.XtraGrid.Columns.ColumnOptions.CanResized | DevExpress.XtraGrid.Columns.ColumnOptions.CanSorted) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.CanMoved) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.CanGrouped) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.CanFiltered)));
			this.gridColumnJLID.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowOnlyInEditor;
			this.gridColumnJLID.Width = 20;
			// 
			// gridColumnXH
			// 
			this.gridColumnXH.Caption = "行号";
			this.gridColumnXH.FieldName = "XH";
			this.gridColumnXH.ImageAlignment = System.Drawing.StringAlignment.Far;
			this.gridColumnXH.Name = "gridColumnXH";
			this.gridColumnXH.Width = 59;
			// 
			// gridColumnLGSJ
			// 
			this.gridColumnLGSJ.Caption = "购票日期";
			this.gridColumnLGSJ.DisplayFormat.FormatString = "yyyy-MM-dd";
			this.gridColumnLGSJ.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
			this.gridColumnLGSJ.FieldName = "LGSJ";
			this.gridColumnLGSJ.Name = "gridColumnLGSJ";
			this.gridColumnLGSJ.StyleName = "StyleCenter";
			this.gridColumnLGSJ.VisibleIndex = 0;
			this.gridColumnLGSJ.Width = 59;
			// 
			// gridColumnFPDM
			// 
			this.gridColumnFPDM.Caption = "发票代码";
			this.gridColumnFPDM.FieldName = "FPDM";
			this.gridColumnFPDM.Name = "gridColumnFPDM";
			this.gridColumnFPDM.StyleName = "StyleCenter";
			this.gridColumnFPDM.VisibleIndex = 1;
			this.gridColumnFPDM.Width = 59;
			// 
			// gridColumnFPHS
			// 
			this.gridColumnFPHS.Caption = "开始号码";
			this.gridColumnFPHS.FieldName = "FPHS";
			this.gridColumnFPHS.Name = "gridColumnFPHS";
			this.gridColumnFPHS.StyleName = "StyleCenter";
			this.gridColumnFPHS.VisibleIndex = 2;
			this.gridColumnFPHS.Width = 59;
			// 
			// gridColumnFPHZ
			// 
			this.gridColumnFPHZ.Caption = "截止号码";
			this.gridColumnFPHZ.FieldName = "FPHZ";
			this.gridColumnFPHZ.Name = "gridColumnFPHZ";
			this.gridColumnFPHZ.StyleName = "StyleCenter";
			this.gridColumnFPHZ.VisibleIndex = 3;
			this.gridColumnFPHZ.Width = 59;
			// 
			// gridColumnFS
			// 
			this.gridColumnFS.Caption = "份数";
			this.gridColumnFS.FieldName = "FS";
			this.gridColumnFS.Name = "gridColumnFS";
			this.gridColumnFS.VisibleIndex = 4;
			this.gridColumnFS.Width = 59;
			// 
			// gridColumnZT
			// 
			this.gridColumnZT.Caption = "状态";
			this.gridColumnZT.FieldName = "ZT";
			this.gridColumnZT.Name = "gridColumnZT";
			this.gridColumnZT.StyleName = "StyleCenter";
			this.gridColumnZT.VisibleIndex = 5;
			// 
			// gridColumnOPR
			// 
			this.gridColumnOPR.FieldName = "OPR";
			this.gridColumnOPR.Name = "gridColumnOPR";
			this.gridColumnOPR.StyleName = "StyleCenter";
			this.gridColumnOPR.VisibleIndex = 6;
			this.gridColumnOPR.Width = 58;
			// 
			// UserControlGPJL
			// 
			this.Controls.Add(this.panelGPJL);
			this.Controls.Add(this.panelFPFP);
			this.Controls.Add(this.buttonFPSHCK);
			this.Controls.Add(this.buttonGPFPRK);
			this.Controls.Add(this.buttonZJGPJL);
			this.Controls.Add(this.labelTitle);
			this.Name = "UserControlGPJL";
			this.Size = new System.Drawing.Size(648, 568);
			this.Load += new System.EventHandler(this.UserControlGPJL_Load);
			this.panelFPFP.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemHyperLinkEdit1)).EndInit();
			this.panelTitle.ResumeLayout(false);
			this.panelGPJL.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridControlGPJL)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewGPJL)).EndInit();
			this.ResumeLayout(false);

		}

		/// <summary>
		/// 读取购票表中的相关数据
		/// </summary>
		private void LoadFpglDataSet()
		{
			DataSet dsTmp;

			// Each call assigns a new table object to the field. Any reference handed out earlier
			// still points at the previous table.
			dsTmp  = Database.Instance.LoadTable("FPB_LG");
			this.FPBLGDataTable = dsTmp.Tables["FPB_LG"];

			dsTmp  = Database.Instance.LoadTable("FPB_TZ");
			this.FPBTZDataTable = dsTmp.Tables["FPB_TZ"];
		}

		/// <summary>
		/// 初始用于显示的DataTable
		/// </summary>
		private void InitilazeBindDataTable()
		{
			// Columns.Add with only a name creates string columns, so LGSJ holds preformatted text
			// and FS holds digits as text.
			bindDataTable = new DataTable();

			bindDataTable.Columns.Add("XH");
			bindDataTable.Columns.Add("JLID");
			bindDataTable.Columns.Add("LGSJ");
			bindDataTable.Columns.Add("FPDM");
			bindDataTable.Columns.Add("FPHS");
			bindDataTable.Columns.Add("FPHZ");
			bindDataTable.Columns.Add("FS");
			bindDataTable.Columns.Add("ZT");
			bindDataTable.Columns.Add("OPR");
		}

		//读取发票领购表信息
		private void LoadFPBLGXXB()
		{
			//清空旧界面数据
			bindDataTable.Clear();
	
			//逐条检查是否需处理
			for (int i = 0; i < FPBLGDataTable.Rows.Count; i ++ )
			{
				// New rows start with every column DBNull. DBNull.ToString() is empty, which is
				// why the state checks below treat an unset ZT as "".
				DataRow dataRowAdd = bindDataTable.NewRow();
				DataRow dataRow = FPBLGDataTable.Rows[i];

				dataRowAdd["JLID"] = dataRow["JLID"];
				// XH is the 1-based position in FPB_LG, stored as text.
				dataRowAdd["XH"] = "" + (i + 1);
				// Assumes LGSJ is a DateTime. A DBNull value here throws InvalidCastException and
				// stops the whole rebuild.
				dataRowAdd["LGSJ"] =((DateTime)dataRow["LGSJ"]).ToString("yyyy年MM月dd日");
				dataRowAdd["FPDM"] = dataRow["FPDM"];
				dataRowAdd["FPHS"] = dataRow["FPHS"];
				dataRowAdd["FPHZ"] = dataRow["FPHZ"];
				// The count is inclusive of both ends. For example, FPHS 00000101 and FPHZ
				// 00000200 give 200 - 101 + 1 = 100. Numbers are parsed as int, and the result is
				// cast to short, so a range over 32767 wraps.
				dataRowAdd["FS"] = (short)(int.Parse(dataRow["FPHZ"].ToString()) - int.Parse(dataRow["FPHS"].ToString()) + 1);

				//判断状态
				object objv;
				short count;

				// YWBZ "1" marks the purchase as used up and skips every FPB_TZ query for it.
				if (dataRow["YWBZ"] != DBNull.Value && dataRow["YWBZ"].ToString() == "1")
					dataRowAdd["ZT"] = "已用完";
				else
				{
					// This sums FS over FPB_TZ rows whose range lies inside this purchase for the
					// same code and state is non-zero. FPHS and FPHZ are compared as quoted
					// strings, so the bounds are right only when numbers have equal width with
					// leading zeros.
					objv = FPBTZDataTable.Compute("Sum(FS)", 
						"FPDM='" + dataRow["FPDM"].ToString() + 
						"' and FPHS>='" + dataRow["FPHS"].ToString() + 
						"' and FPHZ<='" + dataRow["FPHZ"].ToString() + "' and ZTID<>0");

					// Compute returns DBNull when no row matches. That case means nothing is
					// assigned, so it counts as 0.
					count = -1;
					if (objv == DBNull.Value)
						count = 0;
					else
						count = (short)(long)objv;

					// The state is resolved in order: not assigned, partly assigned, then fully
					// assigned by ZTID 1, lock by ZTID 2, enabled by ZTID 3, used up by ZTID 4.
					// Each later check runs only while ZT is still empty, so the first match wins.
					if (count == 0)
						dataRowAdd["ZT"] = "未分配";
					else if (count < short.Parse(dataRowAdd["FS"].ToString()))
						dataRowAdd["ZT"] = "部分未分配";
					else
					{
						//ZTID = 1
						objv = FPBTZDataTable.Compute("Sum(FS)", 
							"FPDM='" + dataRow["FPDM"].ToString() + 
							"' and FPHS>='" + dataRow["FPHS"].ToString() + 
							"' and FPHZ<='" + dataRow["FPHZ"].ToString() + "' and ZTID=1");
						// Trace with FS 100, a ZTID 1 sum of 60 and a ZTID 2 sum of 40: the ZTID 1
						// total is not 100, so ZT stays empty. The ZTID 2 check then finds 40 > 0
						// and sets 部分加锁. A partial ZTID 1 sum never gets a label of its own.
						if (objv != DBNull.Value)
						{
							count = (short)(long)objv;
							if (count == short.Parse(dataRowAdd["FS"].ToString()))
								dataRowAdd["ZT"] = "全部分配入库";
						}

						//ZTID = 2
						if (dataRowAdd["ZT"].ToString() == "")
						{
							objv = FPBTZDataTable.Compute("Sum(FS)", 
								"FPDM='" + dataRow["FPDM"].ToString() + 
								"' and FPHS>='" + dataRow["FPHS"].ToString() + 
								"' and FPHZ<='" + dataRow["FPHZ"].ToString() + "' and ZTID=2");
							if (objv != DBNull.Value)
							{
								count = (short)(long)objv;
								if (count == short.Parse(dataRowAdd["FS"].ToString()))
									dataRowAdd["ZT"] = "加锁";
								else if (count > 0)
									dataRowAdd["ZT"] = "部分加锁";
							}
						}

						//ZTID = 3
						if (dataRowAdd["ZT"].ToString() == "")
						{
							objv = FPBTZDataTable.Compute("Sum(FS)", 
								"FPDM='" + dataRow["FPDM"].ToString() + 
								"' and FPHS>='" + dataRow["FPHS"].ToString() + 
								"' and FPHZ<='" + dataRow["FPHZ"].ToString() + "' and ZTID=3");
							if (objv != DBNull.Value)
							{
								count = (short)(long)objv;
								if (count == short.Parse(dataRowAdd["FS"].ToString()))
									dataRowAdd["ZT"] = "启用";
								else if (count > 0)
									dataRowAdd["ZT"] = "部分启用";
							}
						}

						//ZTID = 4
						if (dataRowAdd["ZT"].ToString() == "")
						{
							objv = FPBTZDataTable.Compute("Sum(FS)", 
								"FPDM='" + dataRow["FPDM"].ToString() + 
								"' and FPHS>='" + dataRow["FPHS"].ToString() + 
								"' and FPHZ<='" + dataRow["FPHZ"].ToString() + "' and ZTID=4");
							if (objv != DBNull.Value)
							{
								count = (short)(long)objv;
								if (count == short.Parse(dataRowAdd["FS"].ToString()))
									dataRowAdd["ZT"] = "用完";
								else if (count > 0)
									dataRowAdd["ZT"] = "部分用完";
							}
						}
					}
				}
				// OPR rules: rows whose ZT is empty or contains 分配 (未分配, 部分未分配, 全部分配入库) get 删除.
				// Other rows get 修改 unless ZT contains 用完. Both need the 修改删除领用发票 grant, so
				// without it OPR stays "". For example, 加锁 gives 修改 and 部分用完 gives "".
				dataRowAdd["OPR"] = "";

				//权限控制[修改、删除]按钮显示
				if (dataRowAdd["ZT"] == System.DBNull.Value ||
					dataRowAdd["ZT"].ToString().IndexOf("分配") != -1 || dataRowAdd["ZT"].ToString() == "")
					if (TypeUserGrant.Instance[EAuthority.修改删除领用发票])
						dataRowAdd["OPR"] = "删除";

				if (dataRowAdd["OPR"].ToString() != "删除" && dataRowAdd["ZT"].ToString().IndexOf("用完") == -1 &&
					TypeUserGrant.Instance[EAuthority.修改删除领用发票])
					dataRowAdd["OPR"] = "修改";

				bindDataTable.Rows.Add(dataRowAdd);
			}
		}

		#region 定义[发票入库信息表]
		/// <summary>
		/// Defines string columns that match the field names used by gridView1's columns.
		/// </summary>
		private void InitializeFPRKDataTable()
		{
			fprkDataTable = new System.Data.DataTable();

			fprkDataTable.Columns.Add("JLID");
			fprkDataTable.Columns.Add("KPJMC");
			fprkDataTable.Columns.Add("FPDM");
			fprkDataTable.Columns.Add("FPHS");
			fprkDataTable.Columns.Add("FPHZ");
			fprkDataTable.Columns.Add("FS");
			fprkDataTable.Columns.Add("ZT");
			fprkDataTable.Columns.Add("OPR");

		}
		#endregion 定义[发票入库信息表]

		#region 加载发票入库信息
		/// <summary>
		/// 加载发票入库信息
		/// </summary>
		/// <param name="jlid"></param>
		private void LoadFPRKXXB(string jlid)
		{
			//加载指挥领购记录id == jlid，且已分配给税控盘的[发票分配信息]记录
			DataRow[] dataRows = this.FPBTZDataTable.Select("GPJLID = " + jlid + " and FS = JCFS");
			// The filter puts jlid into the expression unquoted, so it must be numeric text. FS =
			// JCFS keeps only assignments whose counts are still equal.
			if (dataRows != null && dataRows.Length > 0)
			{
				foreach (System.Data.DataRow tmpRow in dataRows)
				{
					DataRow tmp = fprkDataTable.NewRow();					

					tmp["JLID"] = tmpRow["FPBID"];

					string strKpjid = tmpRow["KPJID"].ToString();
					long kpjid;
					// The machine name is looked up only when KPJID parses as long. A missing or
					// null result leaves KPJMC empty.
					if (long.TryParse(strKpjid, out kpjid))
					{
						string strQry = "select KPJMC from KPJ where KPJID = " + kpjid;
						object objResult = Database.Instance.ExecuteScalar2(strQry, null);
						if (objResult != null && objResult != System.DBNull.Value)					
							tmp["KPJMC"] = objResult.ToString();
					}

					tmp["FPDM"] = tmpRow["FPDM"];
					tmp["FPHS"] = tmpRow["FPHS"];
					tmp["FPHZ"] = tmpRow["FPHZ"];
					tmp["FS"] = tmpRow["FS"];

					// ZTID 1 shows as 未加锁 and ZTID 2 as 加锁. Any other ZTID leaves ZT empty.
					if (tmpRow["ZTID"].ToString() == "1")
						tmp["ZT"] = "未加锁";

					if (tmpRow["ZTID"].ToString() == "2")
						tmp["ZT"] = "加锁";				
				}
			}
		}
		#endregion 加载发票入库信息
		
		/// <summary>
		/// 加载增加购票记录窗口
		/// </summary>
		public void LoadDialogAddGpjl()
		{
			//根据系统配置验证该操作是否需要先验证操作员
			if (!ClassCommonPELSADEX.CheckIsNeedYJZ("领购发票簿"))
				return;

			// Both checks take the operation name, and either one returning false ends the method
			// before the form opens.
			if (!ClassCommonPELSADEX.CheckSysTimeInYd("领购发票簿"))
				return;

			Invoice.Home.AddPurchaseRecordForm formZJGPJL = new Invoice.Home.AddPurchaseRecordForm();
			// The add form gets the current FPB_TZ table. RefreshData on OK then replaces it with
			// a fresh load.
			formZJGPJL.DataTableFpbTz = this.FPBTZDataTable;

			DialogResult result = formZJGPJL.ShowDialog(this.FindForm());
			if (result == DialogResult.OK)
				this.RefreshData();
		}

		/// <summary>
		/// 加载修改购票记录窗口
		/// </summary>
		public void LoadDialogModifyGpjl()
		{
			// Unlike the grid's edit path, this uses the parameterless constructor and opens the
			// dialog without calling LoadGPJLInfo.
			FormXGGPJL formXGGPJL = new FormXGGPJL();
			formXGGPJL.FPBLGDataTable = this.FPBLGDataTable;
			formXGGPJL.FPBTZDataTable = this.FPBTZDataTable;

			DialogResult result = formXGGPJL.ShowDialog(this.FindForm());
			if (result == DialogResult.OK)
				this.RefreshData();
		}

		/// <summary>
		/// [增加购票记录]按钮的Click事件处理方法
		/// </summary>
		private void buttonZJGPJL_Click(object sender, System.EventArgs e)
		{
			this.LoadDialogAddGpjl();
		}

		/// <summary>
		/// 界面类的Load事件处理方法
		/// </summary>
		private void UserControlGPJL_Load(object sender, System.EventArgs e)
		{
			// The grid binds to bindDataTable once. Refreshes clear and refill that same table
			// instead of replacing it.
			this.gridControlGPJL.DataSource = bindDataTable;
		}

		/// <summary>
		/// 刷新界面上的数据
		/// </summary>
		public override void RefreshData()
		{
			// The tables are reloaded before the rebuild because LoadFPBLGXXB reads both
			// FPBLGDataTable and FPBTZDataTable.
			this.LoadFpglDataSet();
			this.LoadFPBLGXXB();
		}

		/// <summary>
		/// 获取界面报表显示的标题显示行
		/// </summary>
		/// <returns>界面报表显示的标题显示行</returns>
		public override string ReportTitle()
		{
            // 得到企业基本信息
            string strqyxx = GetReportQiyxx(52);
			// The heading and the company text are separated by a blank line, from the two
			// newlines.
			string t = string.Format("购票记录\n\n{0}", strqyxx);
			return t;
		}

		private void oleDbDataAdapterGPJL_RowUpdated(object sender, System.Data.OleDb.OleDbRowUpdatedEventArgs e)
		{
		
		}

		private void gridViewGPJL_CustomRowCellEdit(object sender, DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventArgs e)
		{
			
			// Only OPR cells whose text is 删除 or 修改 get the hyperlink editor, so they render as
			// links. An empty OPR keeps the default editor.
			if (e.Column.FieldName == "OPR")
			{
				
				DataRow dataRow;
				// GetRow returns the DataRowView of bindDataTable for this handle, and its Row
				// gives the underlying string row.
				dataRow = ((DataRowView)this.gridViewGPJL.GetRow(e.RowHandle)).Row;

				if (dataRow["OPR"].ToString() == "删除" || dataRow["OPR"].ToString() == "修改")
					e.RepositoryItem = this.repositoryItemHyperLinkEdit1;
			}
		}

		/// <summary>
		/// 转义SQL字符串值中的单引号
		/// </summary>
		/// <param name="value">要写入SQL的值</param>
		private static string SqlText(object value)
		{
			// Null becomes an empty string. Otherwise single quotes are doubled for use inside a
			// quoted SQL literal.
			if (value == null)
				return "";
			return value.ToString().Replace("'", "''");
		}

		/// <summary>
		/// 删除购票记录
		/// </summary>
		/// <param name="JLID">购票记录ID</param>
		/// <param name="FPDM">发票代码</param>
		/// <param name="FPHS">发票起始号码</param>
		/// <param name="FPHZ">发票终止号码</param>
		private string DeleteGPRecord(int JLID, string FPDM, string FPHS, string FPHZ, int DJKPBZ)
		{
			// When DJKPBZ is not 1, assignments are checked first. Any FPB_TZ row with ZTID above
			// 1, or with ZTID 1 where JCFS differs from FS, blocks the delete. Otherwise the
			// FPB_TZ rows are deleted before the FPB_LG row.
			if (DJKPBZ != 1)
			{
				// A count above zero on ZTID above 1 means some range from this purchase has moved
				// past plain assignment, so the delete stops with a prompt and no refresh.
				object result = FPBTZDataTable.Compute("Count(FPBID)", "ZTID > 1 and GPJLID = " + JLID.ToString());
				if (result != null && StaticLib.ToInt(result.ToString()) > 0)
				{
					StaticLib.PromptMsg("该卷发票簿已加锁，不能删除！");
					return "";
				}

				result = FPBTZDataTable.Compute("Count(FPBID)", "GPJLID = " + JLID + " and ZTID = 1 and JCFS <> FS");
				if (result != null && StaticLib.ToInt(result.ToString()) > 0)
				{
					StaticLib.PromptMsg("该卷发票簿已使用过，不能删除！");
					return "";
				}

				try
				{
					// This matches on code and start number only, not GPJLID, so every FPB_TZ row
					// with the same FPDM and FPHS goes.
					string sql = string.Format(" delete from FPB_TZ where FPDM= '{0}' and FPHS= '{1}'", SqlText(FPDM), SqlText(FPHS));
					// The FPB_TZ rows go first, then the FPB_LG row, each in its own
					// ExecuteNonQuery call.
					Database.Instance.ExecuteNonQuery(sql);

					sql = string.Format("delete from FPB_LG where JLID = {0}", JLID);
					Database.Instance.ExecuteNonQuery(sql);
					
					//日志记录
					KPLog kpLog = new KPLog();
					// The log uses the property-setting form of KPLog, while the single-machine
					// branch passes table and SQL to the constructor.
					kpLog.TableName = "FPB_LG";
					// sql now holds only the FPB_LG delete, so that is the only statement logged.
					kpLog.Sql = sql;
					Database.WriteSqlLog(kpLog);
				}
				catch (Exception ex)
				{
					// On failure a message looked up by the UploadException key is shown when one
					// exists, and the exception is written to the error log. Execution then falls
					// through to RefreshData.
					string temp = ApplicationManager.Instance.FindExcepInfosByKey(((int)ESysExcepInfos.UploadException).ToString());
					if (temp != null && temp.Length > 0)
						Selvoza.Lib.StaticLib.PromptMsg(temp,this.FindForm());

					Selvoza.Lib.StaticLib.WrtieErrorLog(ex.Message + "\r\n" + ex.StackTrace);
				}
			}
			//单机版
            else
            {
                // When DJKPBZ is 1, any FPB_TZ row for this purchase blocks the delete, whatever
                // its state.
                object result = FPBTZDataTable.Compute("Count(FPBID)", "GPJLID = " + JLID.ToString());
                if (result != null && StaticLib.ToInt(result.ToString()) > 0)
                {
                    StaticLib.PromptMsg("已分配，不能删除。");
                    return "";
                }

                try
                {
                    // Reaching this point means the count above was zero, so there are no FPB_TZ
                    // rows to remove and only FPB_LG is deleted.
                    string sql = string.Format("delete from FPB_LG where JLID= {0}", JLID);
                    Database.Instance.ExecuteNonQuery(sql);

                    //日志记录
                    KPLog kpLog = new KPLog("FPB_LG", sql);
                    Database.WriteSqlLog(kpLog);
                }
                catch (Exception ex)
                {
                    string temp = ApplicationManager.Instance.FindExcepInfosByKey(((int)ESysExcepInfos.UploadException).ToString());
                    if (temp != null && temp.Length > 0)
                        Selvoza.Lib.StaticLib.PromptMsg(temp,this.FindForm());

                    Selvoza.Lib.StaticLib.WrtieErrorLog(ex.Message + "\r\n" + ex.StackTrace);
                }
            }

		    // This also runs after a failed delete, so the grid always shows database state. Every
		    // early return above skips it.
		    RefreshData();

		    // Every path returns an empty string, and the grid click handler ignores the result.
		    return "";
		}

        private void gridViewGPJL_MouseDown(object sender, MouseEventArgs e)
        {
            // Stored as doubles and converted back through text in gridViewGPJL_Click.
            thisgridX = e.X;
            thisgridY = e.Y;
        }

		private void gridViewGPJL_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
		{
		}
		//填充指定背景替换原系统的表头背景
		private void FillRectangle(Rectangle r, Graphics g)
		{
			// The 90 degree angle runs the gradient top to bottom across r, from the light blue to
			// the darker blue.
			System.Drawing.Brush b = new LinearGradientBrush(r, Color.FromArgb(209, 227, 241), Color.FromArgb(68, 121, 191), 90F);
			g.FillRectangle(b, r);
		}

		private void labelTitle_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// The font is created per paint and disposed at the end. The label draws its own text
			// over the title image.
			Font labelfont = new Font(this.Font.Name, 20, FontStyle.Bold);
			// The title image keeps its own width but is stretched to the label's height.
			e.Graphics.DrawImage(ResourceUtility.TitleImage,0,0,ResourceUtility.TitleImage.Width,this.labelTitle.Height);
			// Left and Top are the label's position in this control. The label docks at the top at
			// 0,0, so the text lands 70,10 inside it.
			e.Graphics.DrawString(this.labelTitle.Text,labelfont,Brushes.Yellow,this.labelTitle.Left+70,this.labelTitle.Top+10);
			labelfont.Dispose();
		}

		private void gridViewGPJL_CustomDrawRowIndicator(object sender, DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventArgs e)
		{
			if (e.Info.IsRowIndicator) 
			{ 
				// Row handles start at 0, so handle 0 shows "1". ImageIndex -1 removes the
				// indicator glyph.
				e.Info.DisplayText = (e.RowHandle + 1).ToString(); 
				e.Info.ImageIndex = -1; 
				// The indicator column widens as the row numbers gain digits: 36 up to three
				// digits, 48 from row 1000, 60 from row 10000.
				if (e.RowHandle == 99) 
					this.gridViewGPJL.IndicatorWidth = 36; 
				if (e.RowHandle == 999) 
					this.gridViewGPJL.IndicatorWidth = 48; 
				if (e.RowHandle == 9999) 
					this.gridViewGPJL.IndicatorWidth = 60; 
			} 
		}

		private void gridViewGPJL_Click(object sender, System.EventArgs e)
		{		
            // Click events carry no coordinates, so the position is taken from the last MouseDown
            // on the view.
            DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo info = this.gridViewGPJL.CalcHitInfo(new Point(int.Parse(this.thisgridX.ToString()), int.Parse(this.thisgridY.ToString())));
			// InRowCell is tested first, so Column is read only when the hit falls on a cell.
			if (info.InRowCell && info.Column.FieldName == "OPR")
			{
				DataRowView dataRowView;				
				DevExpress.XtraGrid.Views.Grid.GridView view = (DevExpress.XtraGrid.Views.Grid.GridView)sender;
					
				dataRowView =  (System.Data.DataRowView)view.GetRow(info.RowHandle);
				
				// OPR is normally "" rather than DBNull, so rows without a link also pass this
				// check and then match neither branch below.
				if (dataRowView["OPR"] != System.DBNull.Value)
				{
					// The grid row comes from bindDataTable, whose columns are all strings. The
					// casts hold for non-null values, and JLID must parse as int.
					int JLID = int.Parse(dataRowView["JLID"].ToString());
					// These casts hold because bindDataTable columns are strings. A DBNull value
					// in FPDM, FPHS or FPHZ would throw.
					string FPDM = (string)dataRowView["FPDM"];
					string FPHS = (string)dataRowView["FPHS"];
					string FPHZ = (string)dataRowView["FPHZ"];

					if (dataRowView["OPR"].ToString() == "删除")
					{
						if (MessageBox.Show(this, "是否删除本记录?", "提示", MessageBoxButtons.YesNo) == DialogResult.Yes)
						{
                            // The global DJKPBZ chooses which delete checks apply. DeleteGPRecord
                            // prompts on its own when blocked and refreshes the grid when it is
                            // not.
                            DeleteGPRecord(JLID,FPDM,FPHS,FPHZ, ApplicationManager.Instance.DJKPBZ);
						}
					}
					else if (dataRowView["OPR"].ToString() == "修改")
					{
						if (MessageBox.Show(this, "是否修改本记录?", "提示", MessageBoxButtons.YesNo) == DialogResult.Yes)
						{
							// The edit form opens only if LoadGPJLInfo succeeds for this code and
							// start number.
							FormXGGPJL formXGGPJL = new FormXGGPJL(FPDM, FPHS);
							formXGGPJL.FPBLGDataTable = FPBLGDataTable;
							formXGGPJL.FPBTZDataTable = FPBTZDataTable;
							if (formXGGPJL.LoadGPJLInfo() == false)
								return;

							DialogResult result = formXGGPJL.ShowDialog(this.FindForm());
							// Only an OK result triggers the reload. Cancel leaves both tables and
							// the grid unchanged.
							if (result == DialogResult.OK)
								this.RefreshData();
						}
					}
				}
			}
		}

		private void gridViewGPJL_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
		{
			// Uses the view's focused handle rather than the event arguments. A handle with no
			// data row yields null and leaves the labels as they were.
			DataRowView dataRowView = (System.Data.DataRowView)this.gridViewGPJL.GetRow(this.gridViewGPJL.FocusedRowHandle);
			if (dataRowView == null)
				return;

			string strGPJLID = dataRowView["JLID"].ToString();
			// FS is the inclusive count text written by LoadFPBLGXXB.
			int intGPFS = int.Parse(dataRowView["FS"].ToString());
			string strGPRQ = dataRowView["LGSJ"].ToString();

			//根据GPJLID计算已分配份数
			object objResult = FPBTZDataTable.Compute("Sum(FS)", "GPJLID = " + strGPJLID);

			// The sum covers every FPB_TZ row with this GPJLID whatever its ZTID, unlike the state
			// logic, which matches by range and excludes ZTID 0. For example, FS 100 with an
			// assigned sum of 30 shows "70份". With no matching rows the full FS is shown.
			int intWFFPFS = intGPFS;

			if (objResult != System.DBNull.Value)
				intWFFPFS = intGPFS - int.Parse(objResult.ToString());

			// LGSJ is already the formatted date text from LoadFPBLGXXB.
			labelGPRQ.Text = strGPRQ;
			labelWFFPFS.Text = intWFFPFS + "份";
		}

		private void buttonXFGKPJ_Click(object sender, System.EventArgs e)
		{
			//获取当前GPJLID			
			DataRowView dataRowView = (System.Data.DataRowView)this.gridViewGPJL.GetRow(this.gridViewGPJL.FocusedRowHandle);			
			if (dataRowView == null)
				return;

			string strGPJLID = dataRowView["JLID"].ToString();

			string strFPDM = dataRowView["FPDM"].ToString();			
			string strGPRQ = dataRowView["LGSJ"].ToString();

			string strZT = dataRowView["ZT"].ToString();

			// The remaining count is read back from the label text set by
			// gridViewGPJL_FocusedRowChanged. That handler is attached only when DJKPBZ is
			// non-zero, so otherwise the label stays empty and int.Parse throws.
			int intKCFS = int.Parse(this.labelWFFPFS.Text.Replace("份", ""));

			// Zero remaining blocks a new assignment before the form opens.
			if(intKCFS==0)
			{
				StaticLib.PromptMsg("已全部分配入库，无法再分配！");
				return;
			}

			//打开新分给一个开票机窗体
			FormXFPKPJ formXFPKPJ = new FormXFPKPJ();

			// The form gets the purchase JLID and the FPB_TZ table. For a state other than 未分配 or
			// 部分未分配, FPHS and KFPS are not set here.
			formXFPKPJ.JLID = strGPJLID;
			formXFPKPJ.FPBTZDataTable = this.FPBTZDataTable;

			if (strZT == "未分配")
			{
				// With nothing assigned yet, the new range starts at the purchase's own start
				// number and may cover every remaining copy.
				formXFPKPJ.FPHS = dataRowView["FPHS"].ToString();
				formXFPKPJ.KFPS = intKCFS;
			}
			else if (strZT == "部分未分配")
			{
				//剩余部分初始化
				//取出Max(FPHZ)，加1赋给起始号码
				object objValue = this.FPBTZDataTable.Compute("Max(FPHZ)", "GPJLID = " + strGPJLID);
				//若为空，则购票记录有问题
				if (objValue != null && objValue != System.DBNull.Value)
				{
					// The next free number is one past the highest FPHZ already assigned from this
					// purchase. This assumes ranges are handed out contiguously from the start.
					// For example, if the max FPHZ is 00000150, FPHS becomes 00000151.
					formXFPKPJ.FPHS = ClassCommonPELSADEX.CurrentFaphmAddNum(objValue.ToString(), 1);
					
					// When the Max lookup returns null or DBNull, neither FPHS nor KFPS is set.
					formXFPKPJ.KFPS = intKCFS;
				}
			}

			// After OK, the form supplies KPJID, FPHZ and FS. KPJID, FS and the GPJLID are
			// concatenated into the SQL unquoted, as numbers.
			if (formXFPKPJ.ShowDialog(this.FindForm()) == DialogResult.OK)
			{
				//添加分配信息
				ArrayList arrayList = new ArrayList(2);

				// DQKYH starts at FPHS and JCFS equals FS, so a new assignment counts as unused.
				// LoadFPRKXXB selects on FS = JCFS for the same reason.
				string sql =
					"insert into FPB_TZ(KPJID, GPJLID, FPDM, FPHS, FPHZ, FS, GPSJ, DQKYH, " +
					"JCFS, ZTID, RKSJ, RKYD) values(" + 
					formXFPKPJ.KPJID + ", " +
					strGPJLID + ", '" + 
					SqlText(strFPDM) + "', '" + 
					SqlText(formXFPKPJ.FPHS) + "', '" + 
					SqlText(formXFPKPJ.FPHZ) + "', " + 
					formXFPKPJ.FS + ", '" +
					SqlText(strGPRQ) + "', '" + 
					SqlText(formXFPKPJ.FPHS) +  "', " + 
					formXFPKPJ.FS + ", 1, " +
					"Now(), '" + SqlText(ApplicationManager.Instance.YD) + "')";

				// The list holds the FPB_TZ insert and then the FPB_LS insert, in that order.
				arrayList.Add(sql);

				//为日志记录声明变量
				Selvoza.Data.DataKPLog.KPLog fpbTzLog;
				Selvoza.Data.DataKPLog.KPLog fpbLoadLog;

				//日期格式化技术指南，可按此方式严格格式化日期
				string temp = sql.Replace("Now()",
					String.Format("'{0}'",DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", DateTimeFormatInfo.InvariantInfo)));
				
				fpbTzLog = new KPLog("FPB_TZ", temp);

				//添加分配流水
				sql =
					"insert into FPB_LS(KPJID, FPDM, FPHS, FPHZ, FS, DQKYH, " + 
					"JCFS, CZLX, CZRQ, CZRXM, CZRID) values(" +
					formXFPKPJ.KPJID + ", '" +
					SqlText(strFPDM) +  "', '" +
					SqlText(formXFPKPJ.FPHS) + "', '" +
					SqlText(formXFPKPJ.FPHZ) + "', " + 
					formXFPKPJ.FS + ", '" +
					SqlText(formXFPKPJ.FPHS) + "', " + 
					formXFPKPJ.FS + ", 1, " +
					"Now(), '" + SqlText(ApplicationManager.Instance.LoginUserName) + 
					"', " + ApplicationManager.Instance.LoginKPRID + ")";

				// The FPB_LS row records CZLX 1 along with the logged-in user's name and KPRID.
				arrayList.Add(sql);

				temp = sql.Replace("Now()",
					String.Format("'{0}'",DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", DateTimeFormatInfo.InvariantInfo)));

				fpbLoadLog = new KPLog("FPB_LS", temp);

				// The FPB_LS log is nested under the FPB_TZ log, so a single WriteSqlLog call
				// writes both.
				fpbTzLog.ChildKpLogs.Add(fpbLoadLog);

				// Both inserts go in one call with a list of statements, so FPB_TZ and FPB_LS are
				// written together. The log is written only after that call returns.
				Database.Instance.ExecuteNonQuery(arrayList);
				
				//日志记录
				Database.WriteSqlLog(fpbTzLog);
			}
		}
	}
}
