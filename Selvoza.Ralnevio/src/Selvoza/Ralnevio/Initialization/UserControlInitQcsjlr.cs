/*
 * Records the blank invoice books held for one terminal, in a wizard page built on
 * UserControlSetupBase. FPB_TZ is loaded on first access and bound to a read-only grid when the
 * control loads. Adding opens a FormFpb dialog, runs two checks against FPB_TZ and appends a row.
 * Deleting removes the first selected book together with its FP_TZ rows matched by FPBID. Every
 * change stays in the in-memory datasets, and a copy total kept in a field is echoed to a label.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using DevExpress.XtraGrid;

using Selvoza.Lib;
using Selvoza.Data;
using Selvoza.Ralnevio.Setup;

namespace Selvoza.Ralnevio.Initialization
{
	/// <summary>
	/// Wizard step that records the blank invoice books already held for one invoicing terminal,
	/// kept in the FPB_TZ table and bound to the grid.
	/// </summary>
	public class UserControlInitQcsjlr : UserControlSetupBase
	{
		private Button buttonAdd;
		private Button buttonDel;
		private Label label1;
		private Label labelHjfs;
		private Panel panel1;
		private Label label2;
		private GridControl gridControlFpb;
		private DevExpress.XtraGrid.Views.Grid.GridView gridViewFpb;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn1;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnFphs;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnFphz;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnFs;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnGprq;
		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;
		private bool boolIsCsh = false;
		private DataSet dataSetFpb = null;
		private DataSet dataSetFp = null;
		private DataSet datasetFpb_lg = null;
		private int kpjid = 0;
		/// <summary>
		/// Running copy count for this session; it starts at 0, is raised by each add and lowered
		/// by each delete, and is shown only through GetFshj.
		/// </summary>
		private int intFshj = 0;
		public UserControlInitQcsjlr()
		{
			this.BT = "期初数据录入";
			// 该调用是 Windows.Forms 设计器所必需的。
			InitializeComponent();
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.buttonAdd = new System.Windows.Forms.Button();
			this.buttonDel = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.labelHjfs = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.label2 = new System.Windows.Forms.Label();
			this.gridControlFpb = new DevExpress.XtraGrid.GridControl();
			this.gridViewFpb = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumnFphs = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumnFphz = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumnFs = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumnGprq = new DevExpress.XtraGrid.Columns.GridColumn();
			this.panelMain.SuspendLayout();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridControlFpb)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewFpb)).BeginInit();
			// 
			// paneltop
			// 
			this.paneltop.Name = "paneltop";
			this.paneltop.Size = new System.Drawing.Size(580, 40);
			// 
			// panelMain
			// 
			this.panelMain.Controls.Add(this.gridControlFpb);
			this.panelMain.Controls.Add(this.label2);
			this.panelMain.Controls.Add(this.panel1);
			this.panelMain.Controls.Add(this.label1);
			this.panelMain.Location = new System.Drawing.Point(0, 40);
			this.panelMain.Name = "panelMain";
			this.panelMain.Size = new System.Drawing.Size(580, 340);
			// 
			// buttonAdd
			// 
			this.buttonAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonAdd.Location = new System.Drawing.Point(16, 8);
			this.buttonAdd.Name = "buttonAdd";
			this.buttonAdd.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.buttonAdd.Size = new System.Drawing.Size(80, 24);
			this.buttonAdd.TabIndex = 1;
			this.buttonAdd.Text = "增加记录";
			this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
			// 
			// buttonDel
			// 
			this.buttonDel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonDel.Location = new System.Drawing.Point(104, 8);
			this.buttonDel.Name = "buttonDel";
			this.buttonDel.Size = new System.Drawing.Size(64, 24);
			this.buttonDel.TabIndex = 2;
			this.buttonDel.Text = "删除";
			this.buttonDel.Click += new System.EventHandler(this.buttonDel_Click);
			// 
			// label1
			// 
			this.label1.Dock = System.Windows.Forms.DockStyle.Top;
			this.label1.ForeColor = SystemColors.ControlText;
			this.label1.Location = new System.Drawing.Point(0, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(580, 48);
			this.label1.TabIndex = 5;
			this.label1.Text = "    录入现有的用在本开票机上的空白发票信息。开始号码为连号发票第1张发票的发票号码；截止号码为连号发票最后一张发票的发票号码。";
			// 
			// labelHjfs
			// 
			this.labelHjfs.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.labelHjfs.Location = new System.Drawing.Point(472, 8);
			this.labelHjfs.Name = "labelHjfs";
			this.labelHjfs.Size = new System.Drawing.Size(96, 21);
			this.labelHjfs.TabIndex = 0;
			this.labelHjfs.Text = "合计份数:0";
			this.labelHjfs.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.buttonAdd);
			this.panel1.Controls.Add(this.buttonDel);
			this.panel1.Controls.Add(this.labelHjfs);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 300);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(580, 40);
			this.panel1.TabIndex = 7;
			// 
			// label2
			// 
			this.label2.ForeColor = Color.Red;
			this.label2.Location = new System.Drawing.Point(24, 31);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(296, 16);
			this.label2.TabIndex = 8;
			this.label2.Text = "如果您没有前期未开完发票，可直接单击【下一步】";
			// 
			// gridControlFpb
			// 
			this.gridControlFpb.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridControlFpb.EmbeddedNavigator.Name = "";
			this.gridControlFpb.Location = new System.Drawing.Point(0, 48);
			this.gridControlFpb.MainView = this.gridViewFpb;
			this.gridControlFpb.Name = "gridControlFpb";
			this.gridControlFpb.RightToLeft = RightToLeft.Yes;
			this.gridControlFpb.Size = new System.Drawing.Size(580, 252);
			this.gridControlFpb.Styles.AddReplace("Style5", new DevExpress.Utils.ViewStyleEx("Style5", "", "", true, false, false, DevExpress.Utils.HorzAlignment.Center, DevExpress.Utils.VertAlignment.Center, null, SystemColors.Window, SystemColors.WindowText, Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
			this.gridControlFpb.Styles.AddReplace("Style3", new DevExpress.Utils.ViewStyleEx("Style3", "", "", true, false, false, DevExpress.Utils.HorzAlignment.Center, DevExpress.Utils.VertAlignment.Center, null, SystemColors.Window, SystemColors.WindowText, Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
			this.gridControlFpb.Styles.AddReplace("Style2", new DevExpress.Utils.ViewStyleEx("Style2", "", "", true, false, false, DevExpress.Utils.HorzAlignment.Center, DevExpress.Utils.VertAlignment.Center, null, SystemColors.Window, SystemColors.WindowText, Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
			this.gridControlFpb.Styles.AddReplace("Style1", new DevExpress.Utils.ViewStyleEx("Style1", "", "", true, false, false, DevExpress.Utils.HorzAlignment.Center, DevExpress.Utils.VertAlignment.Center, null, SystemColors.Window, SystemColors.WindowText, Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
			this.gridControlFpb.Styles.AddReplace("Style4", new DevExpress.Utils.ViewStyleEx("Style4", "", "", true, false, false, DevExpress.Utils.HorzAlignment.Center, DevExpress.Utils.VertAlignment.Center, null, SystemColors.Window, SystemColors.WindowText, Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
			this.gridControlFpb.Styles.AddReplace("ColumnFilterButtonActive", new DevExpress.Utils.ViewStyleEx("ColumnFilterButtonActive", "Grid", SystemColors.Control, Color.Blue, System.Drawing.SystemColors.ControlLightLight, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
			this.gridControlFpb.TabIndex = 9;
			this.gridViewFpb.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
																							   this.gridColumn1,
																							   this.gridColumnFphs,
																							   this.gridColumnFphz,
																							   this.gridColumnFs,
																							   this.gridColumnGprq});
			this.gridViewFpb.DetailTabHeaderLocation = DevExpress.XtraTab.TabHeaderLocation.Right;
			this.gridViewFpb.GroupPanelText = "";
			this.gridViewFpb.Name = "gridViewFpb";
			this.gridViewFpb.OptionsBehavior.Editable = false;
			this.gridViewFpb.OptionsMenu.EnableColumnMenu = false;
			this.gridViewFpb.OptionsMenu.EnableFooterMenu = false;
			this.gridViewFpb.OptionsMenu.EnableGroupPanelMenu = false;
			this.gridViewFpb.OptionsView.ShowDetailButtons = false;
			this.gridViewFpb.OptionsView.ShowGroupPanel = false;
			this.gridViewFpb.ViewCaption = "Hello";
			// 
			// gridColumn1
			// 
			this.gridColumn1.Caption = "发票代码";
			this.gridColumn1.FieldName = "FPDM";
			this.gridColumn1.HeaderStyleName = "Style1";
			this.gridColumn1.Name = "gridColumn1";
			this.gridColumn1.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)((((((DevExpress.XtraGrid.Columns.ColumnOptions.CanFiltered | DevExpress.XtraGrid.Columns.ColumnOptions.CanFocused) 
				| DevExpress.XtraGrid.Columns.ColumnOptions.CanGrouped) 
				| DevExpress.XtraGrid.Columns.ColumnOptions.CanMoved) 
				| DevExpress.XtraGrid.Columns.ColumnOptions.CanResized) 
				| DevExpress.XtraGrid.Columns.ColumnOptions.CanSorted)));
			this.gridColumn1.VisibleIndex = 0;
			this.gridColumn1.Width = 184;
			// 
			// gridColumnFphs
			// 
			this.gridColumnFphs.Caption = "开始号码";
			this.gridColumnFphs.FieldName = "FPHS";
			this.gridColumnFphs.HeaderStyleName = "Style2";
			this.gridColumnFphs.Name = "gridColumnFphs";
			this.gridColumnFphs.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)((((((DevExpress.XtraGrid.Columns.ColumnOptions.CanFiltered | DevExpress.XtraGrid.Columns.ColumnOptions.CanFocused) 
				| DevExpress.XtraGrid.Columns.ColumnOptions.CanGrouped) 
				| DevExpress.XtraGrid.Columns.ColumnOptions.CanMoved) 
				| DevExpress.XtraGrid.Columns.ColumnOptions.CanResized) 
				| DevExpress.XtraGrid.Columns.ColumnOptions.CanSorted)));
			this.gridColumnFphs.VisibleIndex = 1;
			this.gridColumnFphs.Width = 139;
			// 
			// gridColumnFphz
			// 
			this.gridColumnFphz.Caption = "截止号码";
			this.gridColumnFphz.FieldName = "FPHZ";
			this.gridColumnFphz.HeaderStyleName = "Style3";
			this.gridColumnFphz.Name = "gridColumnFphz";
			this.gridColumnFphz.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)((((((DevExpress.XtraGrid.Columns.ColumnOptions.CanFiltered | DevExpress.XtraGrid.Columns.ColumnOptions.CanFocused) 
				| DevExpress.XtraGrid.Columns.ColumnOptions.CanGrouped) 
				| DevExpress.XtraGrid.Columns.ColumnOptions.CanMoved) 
				| DevExpress.XtraGrid.Columns.ColumnOptions.CanResized) 
				| DevExpress.XtraGrid.Columns.ColumnOptions.CanSorted)));
			this.gridColumnFphz.VisibleIndex = 2;
			this.gridColumnFphz.Width = 144;
			// 
			// gridColumnFs
			// 
			this.gridColumnFs.Caption = "份数";
			this.gridColumnFs.FieldName = "FS";
			this.gridColumnFs.HeaderStyleName = "Style4";
			this.gridColumnFs.Name = "gridColumnFs";
			this.gridColumnFs.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)((((((DevExpress.XtraGrid.Columns.ColumnOptions.CanFiltered | DevExpress.XtraGrid.Columns.ColumnOptions.CanFocused) 
				| DevExpress.XtraGrid.Columns.ColumnOptions.CanGrouped) 
				| DevExpress.XtraGrid.Columns.ColumnOptions.CanMoved) 
				| DevExpress.XtraGrid.Columns.ColumnOptions.CanResized) 
				| DevExpress.XtraGrid.Columns.ColumnOptions.CanSorted)));
			this.gridColumnFs.VisibleIndex = 3;
			this.gridColumnFs.Width = 96;
			// 
			// gridColumnGprq
			// 
			this.gridColumnGprq.Caption = "购票日期";
			this.gridColumnGprq.FieldName = "GPSJ";
			this.gridColumnGprq.HeaderStyleName = "Style5";
			this.gridColumnGprq.Name = "gridColumnGprq";
			this.gridColumnGprq.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)((((((DevExpress.XtraGrid.Columns.ColumnOptions.CanFiltered | DevExpress.XtraGrid.Columns.ColumnOptions.CanFocused) 
				| DevExpress.XtraGrid.Columns.ColumnOptions.CanGrouped) 
				| DevExpress.XtraGrid.Columns.ColumnOptions.CanMoved) 
				| DevExpress.XtraGrid.Columns.ColumnOptions.CanResized) 
				| DevExpress.XtraGrid.Columns.ColumnOptions.CanSorted)));
			// 
			// UserControlInitQcsjlr
			// 
			this.Name = "UserControlInitQcsjlr";
			this.Size = new System.Drawing.Size(580, 380);
			this.Load += new System.EventHandler(this.UserControlZskpj_Load);
			this.panelMain.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridControlFpb)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewFpb)).EndInit();
		}
		#endregion

		public bool IsCSH
		{
			get{return boolIsCsh;}
			set{boolIsCsh = value;}
		}
		public DataSet DataSetFpb
		{
			// The table loads on first access. The setter lets a caller pass in a shared dataset
			// instead.
			get{if(this.dataSetFpb == null)this.dataSetFpb = Database.Instance.LoadTable("FPB_TZ"); return this.dataSetFpb;}
			set{this.dataSetFpb = value;}
		}
		public DataSet DataSetFp
		{
			get{if(this.dataSetFp == null)this.dataSetFp = Database.Instance.LoadTable("FP_TZ"); return this.dataSetFp;}
			set{this.dataSetFp = value;}
		}

			/// <summary>
			/// Loads FPB_LG lazily on first get, like the other two dataset properties, unless a
			/// caller has already assigned one.
			/// </summary>
			public DataSet DataSetFpb_Lg
			{
			get{if(this.datasetFpb_lg == null)this.datasetFpb_lg = Database.Instance.LoadTable("FPB_LG"); return this.datasetFpb_lg;}
			set{this.datasetFpb_lg = value;}
			}
		/// <summary>
		/// Binding here is what triggers the first load of FPB_TZ.
		/// </summary>
		private void UserControlZskpj_Load(object sender, System.EventArgs e)
		{
			this.gridControlFpb.DataSource = this.DataSetFpb.Tables["FPB_TZ"];
		}

		private void gridViewFpb_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
		{
		}
		public int KPJID
		{
			// Must be set before rows are added, or new books are stamped with terminal 0.
			set{this.kpjid=value;}
		}
		private void buttonAdd_Click(object sender, System.EventArgs e)
		{
			try
			{
				FormFpb fpb = new FormFpb();
				// The dialog is owned by the containing form, and only an OK result leads to the
				// checks and the insert.
				if(fpb.ShowDialog(this.FindForm()) == DialogResult.OK)
				{
					// Filter values are joined in as quoted text, so the duplicate test matches
					// code and start number exactly as strings.
					DataRow[] rows = DataSetFpb.Tables["FPB_TZ"].Select("FPDM = '"+fpb.FPDM+"' and FPHS = '"+fpb.FPHQ+"'");
					if(rows != null && rows.Length > 0)
					{
						StaticLib.PromptMsg("该卷发票簿信息已录入，请重新输入！");
						return;
					}
					// Runs after the exact-match test, so an exact repeat gets its own message.
					// Two ranges overlap when the stored end is not below the new start and the
					// stored start is not above the new end. Values compare as text, which follows
					// numeric order only for numbers of equal width. Example: stored
					// 00000101–00000150 and new 00000140–00000200 give '00000150' >= '00000140'
					// and '00000101' <= '00000200', so the new book is rejected.
					rows = DataSetFpb.Tables["FPB_TZ"].Select("FPDM = '"+fpb.FPDM+"' and FPHZ >= '"+fpb.FPHQ+"' and FPHS <= '"+fpb.FPHZ+"'");
					if(rows != null && rows.Length > 0)
					{
						StaticLib.PromptMsg("发票开始号码或截止号码录入错误，请重新输入！");
						return;
					}

					DataRow newRow = DataSetFpb.Tables["FPB_TZ"].NewRow();
					newRow["FPDM"] = fpb.FPDM;
					newRow["FPHS"] = fpb.FPHQ;
					newRow["FPHZ"] = fpb.FPHZ;
					newRow["FS"] = fpb.FS;
					newRow["JCFS"] = fpb.FS;
					// A new book starts with every copy remaining and its first number as the next
					// usable number.
					newRow["DQKYH"] = fpb.FPHQ;
					newRow["GPSJ"] = fpb.GPRQ;
					newRow["RKYD"] = ApplicationManager.Instance.YD;
					newRow["RKSJ"] = System.DateTime.Now;
					newRow["KPJID"] = kpjid;
					DataSetFpb.Tables["FPB_TZ"].Rows.Add(newRow);
					// The total is kept in a field rather than summed from the table, so it starts
					// at 0 and counts only books added in this session. The row is added before FS
					// is parsed, so a non-numeric count leaves the row in place with the total
					// unchanged.
					intFshj += int.Parse(fpb.FS);
					GetFshj();
				}
			}
			catch(Exception err)
			{
				// When no message is configured for this key, the user sees nothing and the error
				// is only logged.
				string strLogInfo = ApplicationManager.Instance.FindExcepInfosByKey(ESysExcepInfos.AddRow.ToString("G"));
				if(strLogInfo != null && strLogInfo.Length > 0)
					StaticLib.PromptMsg(strLogInfo, this.FindForm());
				StaticLib.WriteLog(err.Message);
			}
		}
		/// <summary>
		/// Rebuilds the label text from intFshj; it must be called after each change to the field
		/// for the label to stay current.
		/// </summary>
		private void GetFshj()
		{
			this.labelHjfs.Text = "合计份数:"+intFshj;			
		}

		private void buttonDel_Click(object sender, System.EventArgs e)
		{
			// GetSelectedRows returns view row handles, and GetDataRow maps the first handle back
			// to its DataRow in FPB_TZ.
			int[] selrows = gridViewFpb.GetSelectedRows();
			if(selrows == null || selrows.Length == 0)
				return;
			DataRow fpbRow = gridViewFpb.GetDataRow(selrows[0]);
			if(StaticLib.OptionMsg("是否要删除该卷发票簿?") != DialogResult.Yes)
				return;
			// The total is reduced before any row is deleted. Only the first selected row is
			// removed, even when several are selected.
			intFshj -= int.Parse(fpbRow["FS"].ToString());
			GetFshj();
			// FPBID is joined in unquoted, so the filter compares it as a number. FP_TZ rows that
			// point at the book are deleted before the book itself. Delete marks rows as deleted,
			// or drops them outright if they were added since the last accept.
			DataRow[] fps = DataSetFp.Tables["FP_TZ"].Select("FPBID = "+fpbRow["FPBID"].ToString());
			foreach(DataRow row in fps)
				row.Delete();
			fpbRow.Delete();		
		}
	}
}
