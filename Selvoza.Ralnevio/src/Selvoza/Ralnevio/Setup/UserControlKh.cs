/*
 * Shows the KH rows for one SHBZ value in a grid and lets the user add, edit, delete, import and
 * export them. The table is loaded lazily through DataSetKh when the control loads, and
 * RefreshData reloads it with the same filter. Each add, edit or delete writes to the database
 * first through Selvoza.Data.Database, then writes a KPLog holding the matching SQL, and only then
 * brings the in-memory row in line. SHBZ should be set before the control loads, because the first
 * query reads intShbz at that moment. The Delete and Edit buttons follow the row count, both
 * through the RowChanged handler and in RefreshData.
 */
namespace Selvoza.Ralnevio.Setup 
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Selvoza.Data;
	using Selvoza.Lib;
	using DevExpress.XtraGrid.Views.Grid.ViewInfo;
	using System.Data ;
	using System.Data.OleDb;
	/// <summary>
	/// UserControlKh
	/// </summary>
	public class UserControlKh : Selvoza.Ralnevio.Setup.UserControlSetupBase
	{
		#region  成员变量
		#region 私有成员
		private System.Windows.Forms.Button buttonAdd;
		private DevExpress.XtraGrid.Views.Grid.GridView gridViewKh;
		private System.Windows.Forms.Button buttonDel;
		private System.Windows.Forms.Button buttonEdit;
		private DevExpress.XtraGrid.GridControl gridControlKh;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn1;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn2;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn3;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn8;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn4;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn5;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn6;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn7;
		/// <summary>
		/// Unlike the eight other columns, this one gets no VisibleIndex and no header style in
		/// InitializeComponent, yet RefreshData sorts the view on its field.
		/// </summary>
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnMCPYSX;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button buttonDR;
		private System.Windows.Forms.Button buttonDC;

		#endregion
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Cached KH data set, null until the DataSetKh getter first runs, which normally happens
		/// in the Load handler. RefreshData, EditKh, buttonAdd_Click and UserControlKh_RowChanged
		/// read this field directly, so they rely on that first load having happened.
		/// </summary>
		private DataSet dataSetKh = null;
		#endregion

		#region 构造
		/// <summary>
		/// 构造函数
		/// </summary>
		public UserControlKh()
		{
			// The SHBZ setter overwrites this value when it is given 1.
			this.BT = "增设客户";
			// 该调用是 Windows.Forms 窗体设计器所必需的。
			InitializeComponent();

		}
		#endregion

		#region 方法

		#region 资源释放
		/// <summary> 
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit Dispose, not from a finalizer;
			// the base class runs in both cases.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region 窗体设计器生成的代码
		/// <summary> 
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
            this.gridControlKh = new DevExpress.XtraGrid.GridControl();
            this.gridViewKh = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn3 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn4 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn5 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn6 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn7 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn8 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnMCPYSX = new DevExpress.XtraGrid.Columns.GridColumn();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.buttonDel = new System.Windows.Forms.Button();
            this.buttonEdit = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.buttonDC = new System.Windows.Forms.Button();
            this.buttonDR = new System.Windows.Forms.Button();
            this.panelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlKh)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewKh)).BeginInit();
            this.panel1.SuspendLayout();
            // 
            // paneltop
            // 
            this.paneltop.Name = "paneltop";
            this.paneltop.Size = new System.Drawing.Size(584, 48);
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.gridControlKh);
            this.panelMain.Controls.Add(this.panel1);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(584, 328);
            // 
            // gridControlKh
            // 
            this.gridControlKh.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // gridControlKh.EmbeddedNavigator
            // 
            this.gridControlKh.EmbeddedNavigator.Name = "";
            this.gridControlKh.Location = new System.Drawing.Point(0, 0);
            this.gridControlKh.MainView = this.gridViewKh;
            this.gridControlKh.Name = "gridControlKh";
            this.gridControlKh.Size = new System.Drawing.Size(584, 288);
            this.gridControlKh.Styles.AddReplace("EvenRow", new DevExpress.Utils.ViewStyleEx("EvenRow", "Grid", new System.Drawing.Font("Microsoft Sans Serif", 8F), DevExpress.Utils.StyleOptions.UseBackColor | DevExpress.Utils.StyleOptions.UseForeColor, System.Drawing.Color.Azure, System.Drawing.SystemColors.WindowText, System.Drawing.Color.GhostWhite, System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal));
            this.gridControlKh.Styles.AddReplace("HorzLine", new DevExpress.Utils.ViewStyleEx("HorzLine", "Grid", System.Drawing.SystemColors.Control, System.Drawing.SystemColors.ControlDark, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControlKh.Styles.AddReplace("VertLine", new DevExpress.Utils.ViewStyleEx("VertLine", "Grid", "", true, false, false, DevExpress.Utils.HorzAlignment.Near, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Control, System.Drawing.SystemColors.ControlDark, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControlKh.Styles.AddReplace("Style1", new DevExpress.Utils.ViewStyleEx("Style1", "", "", true, false, false, DevExpress.Utils.HorzAlignment.Center, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControlKh.Styles.AddReplace("ColumnFilterButtonActive", new DevExpress.Utils.ViewStyleEx("ColumnFilterButtonActive", "Grid", System.Drawing.SystemColors.Control, System.Drawing.Color.Blue, System.Drawing.SystemColors.ControlLightLight, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControlKh.TabIndex = 4;
            // 
            // gridViewKh
            // 
            this.gridViewKh.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumn1,
            this.gridColumn2,
            this.gridColumn3,
            this.gridColumn4,
            this.gridColumn5,
            this.gridColumn6,
            this.gridColumn7,
            this.gridColumn8,
            this.gridColumnMCPYSX});
            this.gridViewKh.DetailTabHeaderLocation = DevExpress.XtraTab.TabHeaderLocation.Right;
            this.gridViewKh.GroupPanelText = "";
            this.gridViewKh.Name = "gridViewKh";
            this.gridViewKh.OptionsBehavior.Editable = false;
            this.gridViewKh.OptionsMenu.EnableColumnMenu = false;
            this.gridViewKh.OptionsMenu.EnableFooterMenu = false;
            this.gridViewKh.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridViewKh.OptionsSelection.MultiSelect = true;
            this.gridViewKh.OptionsView.ColumnAutoWidth = false;
            this.gridViewKh.OptionsView.ShowGroupPanel = false;
            this.gridViewKh.ViewCaption = "Hello";
            this.gridViewKh.DoubleClick += new System.EventHandler(this.gridViewKh_DoubleClick);
            this.gridViewKh.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridViewKh_MouseDown);
            // 
            // gridColumn1
            // 
            this.gridColumn1.Caption = "客户名称";
            this.gridColumn1.FieldName = "KHMC";
            this.gridColumn1.HeaderStyleName = "Style1";
            this.gridColumn1.Name = "gridColumn1";
            this.gridColumn1.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)((((DevExpress.XtraGrid.Columns.ColumnOptions.CanResized | DevExpress.XtraGrid.Columns.ColumnOptions.CanMoved) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.ShowInCustomizationForm) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.CanFiltered)));
            this.gridColumn1.VisibleIndex = 0;
            // 
            // gridColumn2
            // 
            this.gridColumn2.Caption = "纳税人识别码";
            this.gridColumn2.FieldName = "NSRSBM";
            this.gridColumn2.HeaderStyleName = "Style1";
            this.gridColumn2.Name = "gridColumn2";
            this.gridColumn2.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)((((DevExpress.XtraGrid.Columns.ColumnOptions.CanResized | DevExpress.XtraGrid.Columns.ColumnOptions.CanMoved) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.ShowInCustomizationForm) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.CanFiltered)));
            this.gridColumn2.VisibleIndex = 1;
            // 
            // gridColumn3
            // 
            this.gridColumn3.Caption = "联系电话";
            this.gridColumn3.FieldName = "LXDH";
            this.gridColumn3.HeaderStyleName = "Style1";
            this.gridColumn3.Name = "gridColumn3";
            this.gridColumn3.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)((((DevExpress.XtraGrid.Columns.ColumnOptions.CanResized | DevExpress.XtraGrid.Columns.ColumnOptions.CanMoved) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.ShowInCustomizationForm) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.CanFiltered)));
            this.gridColumn3.VisibleIndex = 2;
            // 
            // gridColumn4
            // 
            this.gridColumn4.Caption = "联系人";
            this.gridColumn4.FieldName = "LXR";
            this.gridColumn4.HeaderStyleName = "Style1";
            this.gridColumn4.Name = "gridColumn4";
            this.gridColumn4.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)((((DevExpress.XtraGrid.Columns.ColumnOptions.CanResized | DevExpress.XtraGrid.Columns.ColumnOptions.CanMoved) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.ShowInCustomizationForm) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.CanFiltered)));
            this.gridColumn4.VisibleIndex = 3;
            // 
            // gridColumn5
            // 
            this.gridColumn5.Caption = "联系地址";
            this.gridColumn5.FieldName = "LXDZ";
            this.gridColumn5.HeaderStyleName = "Style1";
            this.gridColumn5.Name = "gridColumn5";
            this.gridColumn5.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)((((DevExpress.XtraGrid.Columns.ColumnOptions.CanResized | DevExpress.XtraGrid.Columns.ColumnOptions.CanMoved) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.ShowInCustomizationForm) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.CanFiltered)));
            this.gridColumn5.VisibleIndex = 4;
            // 
            // gridColumn6
            // 
            this.gridColumn6.Caption = "开户银行";
            this.gridColumn6.FieldName = "KHYH";
            this.gridColumn6.HeaderStyleName = "Style1";
            this.gridColumn6.Name = "gridColumn6";
            this.gridColumn6.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)((((DevExpress.XtraGrid.Columns.ColumnOptions.CanResized | DevExpress.XtraGrid.Columns.ColumnOptions.CanMoved) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.ShowInCustomizationForm) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.CanFiltered)));
            this.gridColumn6.VisibleIndex = 5;
            // 
            // gridColumn7
            // 
            this.gridColumn7.Caption = "银行账号";
            this.gridColumn7.FieldName = "YHZH";
            this.gridColumn7.HeaderStyleName = "Style1";
            this.gridColumn7.Name = "gridColumn7";
            this.gridColumn7.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)((((DevExpress.XtraGrid.Columns.ColumnOptions.CanResized | DevExpress.XtraGrid.Columns.ColumnOptions.CanMoved) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.ShowInCustomizationForm) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.CanFiltered)));
            this.gridColumn7.VisibleIndex = 6;
            // 
            // gridColumn8
            // 
            this.gridColumn8.Caption = "工商登记号";
            this.gridColumn8.FieldName = "GSDJH";
            this.gridColumn8.HeaderStyleName = "Style1";
            this.gridColumn8.Name = "gridColumn8";
            this.gridColumn8.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)((((DevExpress.XtraGrid.Columns.ColumnOptions.CanResized | DevExpress.XtraGrid.Columns.ColumnOptions.CanMoved) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.ShowInCustomizationForm) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.CanFiltered)));
            this.gridColumn8.VisibleIndex = 7;
            // 
            // gridColumnMCPYSX
            // 
            this.gridColumnMCPYSX.Caption = "名称拼音缩写";
            this.gridColumnMCPYSX.FieldName = "MCPYSX";
            this.gridColumnMCPYSX.Name = "gridColumnMCPYSX";
            // 
            // buttonAdd
            // 
            this.buttonAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonAdd.Location = new System.Drawing.Point(8, 8);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.buttonAdd.Size = new System.Drawing.Size(88, 24);
            this.buttonAdd.TabIndex = 1;
            this.buttonAdd.Text = "增加客户";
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
            // buttonEdit
            // 
            this.buttonEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonEdit.Location = new System.Drawing.Point(176, 8);
            this.buttonEdit.Name = "buttonEdit";
            this.buttonEdit.Size = new System.Drawing.Size(64, 24);
            this.buttonEdit.TabIndex = 3;
            this.buttonEdit.Text = "修改";
            this.buttonEdit.Click += new System.EventHandler(this.buttonEdit_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.buttonDC);
            this.panel1.Controls.Add(this.buttonDR);
            this.panel1.Controls.Add(this.buttonAdd);
            this.panel1.Controls.Add(this.buttonDel);
            this.panel1.Controls.Add(this.buttonEdit);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 288);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(584, 40);
            this.panel1.TabIndex = 5;
            // 
            // buttonDC
            // 
            this.buttonDC.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonDC.Location = new System.Drawing.Point(271, 8);
            this.buttonDC.Name = "buttonDC";
            this.buttonDC.Size = new System.Drawing.Size(64, 24);
            this.buttonDC.TabIndex = 5;
            this.buttonDC.Text = "导出";
            this.buttonDC.Click += new System.EventHandler(this.buttonDC_Click);
            // 
            // buttonDR
            // 
            this.buttonDR.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonDR.Location = new System.Drawing.Point(344, 8);
            this.buttonDR.Name = "buttonDR";
            this.buttonDR.Size = new System.Drawing.Size(64, 24);
            this.buttonDR.TabIndex = 4;
            this.buttonDR.Text = "导入";
            this.buttonDR.Click += new System.EventHandler(this.buttonDR_Click);
            // 
            // UserControlKh
            // 
            this.Name = "UserControlKh";
            this.Size = new System.Drawing.Size(584, 376);
            this.Load += new System.EventHandler(this.UserControlZskpj_Load);
            this.panelMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlKh)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewKh)).EndInit();
            this.panel1.ResumeLayout(false);

        }
		#endregion
		#endregion 

		#region 属性
		/// <summary>
		/// The KH table is loaded on first access and then reused.
		/// </summary>
		private DataSet DataSetKh
		{
			get
			{
				if(this.dataSetKh == null)
				{
					this.dataSetKh = new DataSet();
					string sql = "select * from KH where SHBZ=" + this.intShbz +" order by KHMC ASC";
					// Only SHBZ 1 selects by value. Every other value lists rows whose SHBZ is 0
					// or null.
					if(this.intShbz != 1)
						sql = "select * from KH where SHBZ=0 or SHBZ is null order by KHMC ASC";
					// LoadTable fills the table under the name KH, and every other member finds it
					// by that name.
					Selvoza.Data.Database.Instance.LoadTable(this.dataSetKh, "KH",sql);
					// Unsubscribing before subscribing leaves exactly one RowChanged handler on
					// the table.
					this.dataSetKh.Tables["KH"].RowChanged -= new System.Data.DataRowChangeEventHandler(this.UserControlKh_RowChanged);
					this.dataSetKh.Tables["KH"].RowChanged += new System.Data.DataRowChangeEventHandler(this.UserControlKh_RowChanged);
				}
				return this.dataSetKh;
			}
		}
		/// <summary>
		/// 刷新用户信息
		/// </summary>
		public void RefreshData()
		{
			// Reloads into the existing field rather than through the getter, so the set must
			// already exist. Because it reads the current intShbz, a SHBZ change made after
			// loading takes effect here.
			string sql = string.Format("select * from KH where SHBZ = {0} order by KHMC ASC",this.intShbz);
			// This uses the same rule as DataSetKh: any SHBZ other than 1 lists rows with 0 or
			// null.
			if(this.intShbz != 1)
				sql = "select * from KH where SHBZ = 0 or SHBZ is null order by KHMC ASC";
			Selvoza.Data.Database.Instance.LoadTable(this.dataSetKh, "KH",sql);
			// The grid is bound again to the KH table so that it shows the reloaded rows.
			this.gridControlKh.DataSource = this.DataSetKh.Tables["KH"];

			// After a refresh the view is ordered by the pinyin abbreviation, while the Load
			// handler orders it by KHMC.
			this.dataSetKh.Tables["KH"].DefaultView.Sort = "MCPYSX ASC";
			// This is the same button rule as in UserControlKh_RowChanged.
			if(this.dataSetKh.Tables["KH"].Rows.Count > 0)
			{
				buttonDel.Enabled = true;
				buttonEdit.Enabled = true;
			}
			else
			{
				buttonDel.Enabled = false;
				buttonEdit.Enabled = false;
			}
		}
		/// <summary>
		/// 编辑客户信息
		/// </summary>
		/// <param name="row"></param>
		private void EditKh(DataRow row)
		{
			// Copies the row's fields into the dialog. On OK it writes them back, saves the data
			// set and logs an UPDATE statement. Both buttonEdit_Click and the grid double-click
			// come here.
			FormKh frmDetail = new FormKh();

			frmDetail.tabKh = row.Table ;
			frmDetail.rowKh = row;
			if(intShbz == 1)
				frmDetail.Text = "商户信息";
			// The as string cast turns a DBNull field into null, while LXDZ and LXDH go through
			// ToString, so a DBNull address or phone reaches the form as an empty string.
			frmDetail.NSRSBM = row["NSRSBM"] as string;
			frmDetail.KHMC = row["KHMC"] as string;
			frmDetail.LXDZ = row["LXDZ"].ToString();
			frmDetail.LXDH = row["LXDH"].ToString();
			frmDetail.LXR  = row["LXR"] as string;
			frmDetail.KHYH = row["KHYH"] as string;
			frmDetail.YHZH = row["YHZH"] as string;
			frmDetail.GSDJH = row["GSDJH"] as string;
			// Passing the owning form makes the dialog modal over it. Any result other than OK
			// leaves the row untouched.
			if(frmDetail.ShowDialog(this.FindForm()) == DialogResult.OK)
			{
				row["KHMC"] = frmDetail.KHMC;
				// An empty or null tax number is stored as DBNull, not an empty string.
				if(frmDetail.NSRSBM == null || frmDetail.NSRSBM == "")
					row["NSRSBM"] = DBNull.Value;
				else
					row["NSRSBM"] = frmDetail.NSRSBM;
				row["LXDH"] = frmDetail.LXDH;
				row["LXDZ"] = frmDetail.LXDZ;
				row["LXR"] = frmDetail.LXR;
				row["KHYH"] = frmDetail.KHYH;
				row["YHZH"] = frmDetail.YHZH;
				row["GSDJH"] = frmDetail.GSDJH;
				// LRRQ is stamped with the current time on every saved edit and is part of the
				// logged column list.
				row["LRRQ"] = DateTime.Now;
				// The name abbreviation is rebuilt from the edited name so that sorting on MCPYSX
				// stays in step.
				row["MCPYSX"] = Selvoza.Lib.HZPY.ConvertToPYSX(frmDetail.KHMC);//拼音缩写
				try
				{
					// UpdateDataSet receives the whole data set, so any other pending change in it
					// is sent along with this row.
					Selvoza.Data.Database.Instance.UpdateDataSet(this.dataSetKh);
				}
				catch(Exception e)
				{
					// The configured message is used when one exists. An empty result falls back
					// to the exception text.
					string sMsg = ApplicationManager.Instance.FindExcepInfosByKey(ESysExcepInfos.Exep_UpdateError.ToString("G"));
					if(sMsg == string.Empty)
						sMsg = e.Message;
					StaticLib.PromptMsg(sMsg ,this.FindForm());
					StaticLib.WrtieErrorLog(e.Message + "\r\n" + e.StackTrace);
					// After a failed update the table is reloaded, which throws away the edits
					// still held in the row.
					RefreshData();
					return;
				}
				//生成更新日志文本
				string[] columnName = {"KHMC","NSRSBM",
										  "LXDH","LXDZ",
										  "LXR",
										  "KHYH","YHZH",
										  "GSDJH",
										  "LRRQ","MCPYSX"};

	
				// The log is written only after the update succeeded. The statement is keyed on
				// KHID and covers just the listed columns.
				string sql = Selvoza.Data.Database.Instance.GetUpdateCommandSqlString(row.Table,row,columnName,new string[]{"KHID"});
				//写更新sql日志
				
				Selvoza.Data.DataKPLog.KPLog log = new Selvoza.Data.DataKPLog.KPLog("KH",sql);
				Selvoza.Data.Database.WriteSqlLog(log);
			}
		}
		/// <summary>
		/// 删除客户信息
		/// </summary>
		/// <param name="row"></param>
		private void DeleteKh(DataRow row)
		{
			// The key is converted to Int64 and written into the statement text; for KHID 42 the
			// command is "Delete from Kh where KHID = 42". The database is changed directly, not
			// through the data set.
			string sql = String.Format("Delete from Kh where KHID = {0}",
				Convert.ToInt64(row["KHID"]));

			try
			{
				Selvoza.Data.Database.Instance.ExecuteNonQuery(sql);
			}
			catch(Exception e)
			{
				// The configured message is used when one exists. An empty result falls back to
				// the exception text. The row stays in the grid because the method returns before
				// Delete.
				string sMsg = ApplicationManager.Instance.FindExcepInfosByKey(ESysExcepInfos.Exep_DeleteError.ToString("G"));
				if(sMsg == string.Empty)
					sMsg = e.Message;
				StaticLib.PromptMsg(sMsg,this.FindForm());
				StaticLib.WrtieErrorLog(e.Message + "\r\n" + e.StackTrace);
				return;
			}
			//写更新sql日志
			Selvoza.Data.DataKPLog.KPLog log = new Selvoza.Data.DataKPLog.KPLog("KH",sql);
			// The log is written only once the delete has succeeded, and it holds the same SQL
			// text that was executed.
			Selvoza.Data.Database.WriteSqlLog(log);
			// The database row is already gone, so Delete followed by AcceptChanges drops the row
			// from the table at once. It is not left as a pending deletion that a later
			// UpdateDataSet would send again.
			row.Delete();
			row.AcceptChanges();
		}
		#endregion 

		#region 增加按钮增加客户
		/// <summary>
		/// Reading DataSetKh here triggers the first load, using whatever SHBZ was set before the
		/// control loaded.
		/// </summary>
		private void UserControlZskpj_Load(object sender, System.EventArgs e)
		{
			this.gridControlKh.DataSource = this.DataSetKh.Tables["KH"];

			this.dataSetKh.Tables["KH"].DefaultView.Sort = "KHMC ASC";
		}

		private void buttonAdd_Click(object sender, System.EventArgs e)
		{

			// A new customer goes through the same dialog as an edit, but no row is handed to it.
			FormKh frmDetail = new FormKh();
			frmDetail.tabKh = this.dataSetKh.Tables["KH"];
			if(intShbz == 1)
				frmDetail.Text = "商户信息";
			if(frmDetail.ShowDialog(this.FindForm()) == DialogResult.OK)
			{
				// NewRow builds a detached row with the table's schema, and the row is filled
				// completely before the insert is attempted.
				DataRow rowKh = this.dataSetKh.Tables["KH"].NewRow();
				rowKh["KHMC"] = frmDetail.KHMC;
				if(frmDetail.NSRSBM == null || frmDetail.NSRSBM == "")
					rowKh["NSRSBM"] = DBNull.Value;
				else
					rowKh["NSRSBM"] = frmDetail.NSRSBM;
				rowKh["LXDH"] = frmDetail.LXDH;
				rowKh["LXDZ"] = frmDetail.LXDZ;
				rowKh["LXR"] = frmDetail.LXR;
				rowKh["KHYH"] = frmDetail.KHYH;
				rowKh["YHZH"] = frmDetail.YHZH;
				rowKh["GSDJH"] = frmDetail.GSDJH;
				rowKh["LRRQ"] = DateTime.Now;
				// The new row takes this control's SHBZ, so it falls into the same list after a
				// refresh.
				rowKh["SHBZ"] = this.intShbz;
				rowKh["MCPYSX"] = Selvoza.Lib.HZPY.ConvertToPYSX(frmDetail.KHMC);//拼音缩写
				//生成更新日志文本
				string[] columnName = {"KHMC","NSRSBM",
										  "LXDH","LXDZ",
										  "LXR",
										  "KHYH","YHZH",
										  "GSDJH",
										  "LRRQ","SHBZ","MCPYSX"};
				try
				{
					// KHID comes from the identity value the database returns. It is set before
					// Rows.Add so the in-memory row and the insert log both carry the real key.
					rowKh["KHID"] = Selvoza.Data.Database.Instance.InsertIdentityRows(rowKh.Table,
                                    new DataRow[]{rowKh},columnName);
				}
				catch(Exception ex)
				{
					string sMsg = ApplicationManager.Instance.FindExcepInfosByKey(ESysExcepInfos.Exep_InsertError.ToString("G"));
					if(sMsg == string.Empty)
						sMsg = ex.Message;

					StaticLib.PromptMsg(sMsg,this.FindForm());
					StaticLib.WrtieErrorLog(ex.Message + "\r\n" + ex.StackTrace);
					// On failure the new row is never added to the table and nothing is logged.
					return;
				}

				// The row joins the table only after the insert has returned its key. This
				// Rows.Add raises RowChanged, which updates the buttons.
				this.dataSetKh.Tables["KH"].Rows.Add(rowKh);

				// The logged SQL is built only after the insert has succeeded and the row has
				// joined the table.
				string sql = Selvoza.Data.Database.Instance.GetInsertCommandSqlString(rowKh.Table,rowKh,columnName);

				
				Selvoza.Data.DataKPLog.KPLog log = new Selvoza.Data.DataKPLog.KPLog("KH",sql);
				Selvoza.Data.DataKPLog.PrimaryKey pk = 
					new Selvoza.Data.DataKPLog.PrimaryKey("KHID",rowKh["KHID"].ToString());
				// The insert log records the new KHID as its primary key.
				log.PrimaryKeys = new Selvoza.Data.DataKPLog.PrimaryKey[]{pk} ;
				Selvoza.Data.Database.WriteSqlLog(log );

				// The row was already stored by InsertIdentityRows. Accepting its changes keeps it
				// from staying Added, so a later UpdateDataSet in EditKh will not insert it a
				// second time.
				rowKh.AcceptChanges() ;

			}
		}
		#endregion

		#region 编辑客户信息
		private void buttonEdit_Click(object sender, System.EventArgs e)
		{
			// GetSelectedRows returns grid row handles, not table indexes, and GetDataRow turns a
			// handle into its DataRow.
			int[] rows = this.gridViewKh.GetSelectedRows();
			if(rows == null || rows.Length == 0)
				return;
			// Only the first selected row is edited, even when several are selected.
			DataRow row = this.gridViewKh.GetDataRow(rows[0]);
			this.EditKh(row);
		}
		#endregion

		#region 删除客户信息
		private void buttonDel_Click(object sender, System.EventArgs e)
		{
			int[] rows = this.gridViewKh.GetSelectedRows();
			if(rows == null || rows.Length == 0)
				return;
			string tipInfo = "请问是否删除选中的客户信息?";
			if(intShbz == 1)
				tipInfo = "请问是否删除选中的商户信息?";
			// Any answer other than Yes cancels the whole delete.
			if(StaticLib.OptionMsg(tipInfo ) !=
				 DialogResult.Yes)
			{
				return;
			}
			// Copy the selected rows into DataRow objects before deleting any of them. Each delete
			// removes a row from the table, which shifts the grid's row handles. Resolving handles
			// inside the delete loop could then skip rows or hit the wrong ones.
			DataRow[] selectedRows = new DataRow[rows.Length];
			for(int i=0;i<rows.Length;i++)
			{
				selectedRows[i] = this.gridViewKh.GetDataRow(rows[i]);
			}
			for(int i=0;i<selectedRows.Length;i++)
			{
				DataRow row = selectedRows[i];
				// Each row is deleted and logged on its own. If one row fails, a message is shown
				// and the loop goes on with the next.
				this.DeleteKh(row);
			}
		}
		#endregion

		#region 导入
        private void buttonDR_Click(object sender, System.EventArgs e)
        {
            Selvoza.Ralnevio.DataImport.FormKHImport DRForm = new Selvoza.Ralnevio.DataImport.FormKHImport();
            DRForm.SHBZ = this.intShbz;
            // If the import dialog closes without OK, nothing is shown and the list is not
            // reloaded.
            if (DRForm.ShowDialog(this.FindForm()) == DialogResult.OK)
            {
                Selvoza.Ralnevio.DataImport.FormDRResult resultForm = new Selvoza.Ralnevio.DataImport.FormDRResult();
                resultForm.Text = "导入客户";
                // The three counts and the error list are copied from the import dialog into the
                // result dialog before it is shown.
                resultForm.SBNum = DRForm.SBNum;
                resultForm.FGNum = DRForm.FGNum;
                resultForm.DRNum = DRForm.DRNum;

                resultForm.ListErrInfos = DRForm.ListErrInfos;

                resultForm.ShowDialog(this.FindForm());
                // The list is reloaded after the result dialog closes so that imported rows
                // appear.
                this.RefreshData();
               
            }         
        } 
		#endregion

		#region 导出
		private void buttonDC_Click(object sender, System.EventArgs e)
		{
			// The default file name is the control name without "UserControl" plus the date as
			// yyyyMMdd, for example "Kh" followed by eight digits.
			string filepath = Selvoza.Ralnevio.Home.SJSC.ShowSaveFileDialog("Excel文档","Microsoft Excel|*.xls",this.Name.Replace("UserControl","") + System.DateTime.Now.ToString("yyyyMMdd"));
			// An empty path skips the export and leaves the file unopened.
			if(filepath!="")
			{
				// The grid's default view is passed as a GridView, and the file is opened once it
				// has been written.
				Home.SJSC.ExportExcel(filepath,this.gridControlKh.DefaultView as DevExpress.XtraGrid.Views.Grid.GridView);
				Home.SJSC.OpenFile(filepath);
			}
		}
		#endregion 

		
		/// <summary>
		/// Last mouse-down position in the grid, read by gridViewKh_DoubleClick for its hit test.
		/// </summary>
		private int thisgridX = 0;
		private int thisgridY = 0;

		#region 属性

		/// <summary>
		/// 设置增设习惯还是商户信息
		/// </summary>
		public int SHBZ
		{
			get{return intShbz;}
			set
			{
				this.intShbz = value;
				// Only the value 1 changes the title. Setting another value afterwards does not
				// restore the customer title.
				if(intShbz == 1)//商户信息
				{
				 this.BT = "商户信息设置";
				}
			}
		}
		/// <summary>
		/// Write-only; false hides the top panel.
		/// </summary>
		public bool HeadVisable
		{
			set
			{
				this.paneltop.Visible = value;
			}
		}
		/// <summary>
		/// Write-only; it overrides the false set in InitializeComponent, and true lets the columns
		/// fit the grid width.
		/// </summary>
		public bool ColumnAutoWidth
		{
			set
			{
				this.gridViewKh.OptionsView.ColumnAutoWidth = value ;
			}
		}
		#endregion

		/// <summary>
		/// Defaults to 0, so until SHBZ is set the list shows rows whose SHBZ is 0 or null.
		/// </summary>
		private int intShbz = 0;


		private void gridViewKh_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// DoubleClick carries no coordinates, so the last mouse-down position is kept for the
			// hit test.
			thisgridX = e.X;
			thisgridY = e.Y;
		}

		private void gridViewKh_DoubleClick(object sender, System.EventArgs e)
		{
			DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo hInfo;
			// Turning each stored coordinate into text and parsing it back gives the same integer.
			// The point is in the coordinates that MouseDown supplied.
			hInfo = this.gridViewKh.CalcHitInfo(new Point(int.Parse(this.thisgridX.ToString()),int.Parse(this.thisgridY.ToString())));//通过方法得到当前行的数据
			// Negative row handles are not data rows, so only handles of 0 and above are edited.
			if(hInfo.InRow && hInfo.RowHandle >= 0)
			{
				System.Data.DataRow row = gridViewKh.GetDataRow(hInfo.RowHandle);
				if(row != null)
					this.EditKh(row);
			}
		}

		/// <summary>
		/// Runs whenever a row of the KH table changes, for example when buttonAdd_Click adds one.
		/// </summary>
		private void UserControlKh_RowChanged(object sender, System.Data.DataRowChangeEventArgs e)
		{
			// Delete and Edit are enabled only while the table holds at least one row.
			if(this.dataSetKh.Tables["KH"].Rows.Count > 0)
			{
				buttonDel.Enabled = true;
				buttonEdit.Enabled = true;
			}
			else
			{
				buttonDel.Enabled = false;
				buttonEdit.Enabled = false;
			}
		}
	}
}
