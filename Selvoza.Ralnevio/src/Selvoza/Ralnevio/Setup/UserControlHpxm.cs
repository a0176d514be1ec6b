/*
 * Shows the HP table in a read-only DevExpress grid and lets the user add, edit, delete, import
 * and export items from it. The Load handler reads the DataSetHpxm property, which loads the table
 * once and hooks RowChanged. The add, edit, delete and refresh code then uses the dataSetHpxm
 * field directly, so it depends on Load having run first. Delete and Edit are enabled by the
 * table's row count, both after a reload and on every row change. The mouse position from
 * MouseDown is kept for the double-click hit test.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Columns;
using DevExpress.Data;
using System.Data.OleDb;
using System.Data;
using Selvoza.Data;
using DataKPLog = Selvoza.Data.DataKPLog;
using Selvoza.Ralnevio.Home;

namespace Selvoza.Ralnevio.Setup
{
	/// <summary>
	/// Settings page for goods and service items in the HP table. Adds, edits and deletes write
	/// straight to the database, then record the SQL in the audit log.
	/// </summary>
	public class UserControlHpxm : Selvoza.Ralnevio.Setup.UserControlSetupBase
    {
        private System.Windows.Forms.Button buttonAdd;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewHpxm;
        private System.Windows.Forms.Button buttonDel;
        private System.Windows.Forms.Button buttonEdit;
        private DevExpress.XtraGrid.GridControl gridControlHpxm;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn1;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn2;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn3;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn4;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn5;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn6;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button buttonDR;
        private System.Windows.Forms.Button buttonDC;
        private GridColumn gridColumnMCPYSX;
        private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Stays null until the DataSetHpxm getter first runs. After that it holds the single "HP"
		/// table that every handler reads and writes.
		/// </summary>
		private System.Data.DataSet dataSetHpxm = null;
		/// <summary>
		/// Last MouseDown position in grid coordinates, read by gridViewHpxm_DoubleClick. thisgridX
		/// below holds the X value.
		/// </summary>
		int thisgridY=0;
		int thisgridX=0;

		public UserControlHpxm()
		{
			BT="货品项目";
			// 该调用是 Windows.Forms 窗体设计器所必需的。
			InitializeComponent();
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are released only on an explicit Dispose. base.Dispose runs in
			// both cases.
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
            this.gridControlHpxm = new DevExpress.XtraGrid.GridControl();
            this.gridViewHpxm = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn3 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn4 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn5 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn6 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnMCPYSX = new DevExpress.XtraGrid.Columns.GridColumn();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.buttonDel = new System.Windows.Forms.Button();
            this.buttonEdit = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.buttonDC = new System.Windows.Forms.Button();
            this.buttonDR = new System.Windows.Forms.Button();
            this.panelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlHpxm)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewHpxm)).BeginInit();
            this.panel1.SuspendLayout();
            // 
            // paneltop
            // 
            this.paneltop.Name = "paneltop";
            this.paneltop.Size = new System.Drawing.Size(474, 48);
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.gridControlHpxm);
            this.panelMain.Controls.Add(this.panel1);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(474, 334);
            // 
            // gridControlHpxm
            // 
            this.gridControlHpxm.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // gridControlHpxm.EmbeddedNavigator
            // 
            this.gridControlHpxm.EmbeddedNavigator.Name = "";
            this.gridControlHpxm.Location = new System.Drawing.Point(0, 0);
            this.gridControlHpxm.MainView = this.gridViewHpxm;
            this.gridControlHpxm.Name = "gridControlHpxm";
            this.gridControlHpxm.Size = new System.Drawing.Size(474, 294);
            this.gridControlHpxm.Styles.AddReplace("Style5", new DevExpress.Utils.ViewStyleEx("Style5", "", "", true, false, false, DevExpress.Utils.HorzAlignment.Center, DevExpress.Utils.VertAlignment.Center, ((System.Drawing.Image)(null)), System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControlHpxm.Styles.AddReplace("EvenRow", new DevExpress.Utils.ViewStyleEx("EvenRow", "Grid", new System.Drawing.Font("Microsoft Sans Serif", 8F), DevExpress.Utils.StyleOptions.StyleEnabled | DevExpress.Utils.StyleOptions.UseBackColor, System.Drawing.Color.Azure, System.Drawing.SystemColors.WindowText, System.Drawing.Color.GhostWhite, System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal));
            this.gridControlHpxm.Styles.AddReplace("Style3", new DevExpress.Utils.ViewStyleEx("Style3", "", "", true, false, false, DevExpress.Utils.HorzAlignment.Center, DevExpress.Utils.VertAlignment.Center, ((System.Drawing.Image)(null)), System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControlHpxm.Styles.AddReplace("Style2", new DevExpress.Utils.ViewStyleEx("Style2", "", "", true, false, false, DevExpress.Utils.HorzAlignment.Center, DevExpress.Utils.VertAlignment.Center, ((System.Drawing.Image)(null)), System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControlHpxm.Styles.AddReplace("HorzLine", new DevExpress.Utils.ViewStyleEx("HorzLine", "Grid", System.Drawing.SystemColors.Control, System.Drawing.SystemColors.ControlDark, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControlHpxm.Styles.AddReplace("VertLine", new DevExpress.Utils.ViewStyleEx("VertLine", "Grid", "", true, false, false, DevExpress.Utils.HorzAlignment.Near, DevExpress.Utils.VertAlignment.Center, ((System.Drawing.Image)(null)), System.Drawing.SystemColors.Control, System.Drawing.SystemColors.ControlDark, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControlHpxm.Styles.AddReplace("Style6", new DevExpress.Utils.ViewStyleEx("Style6", "", "", true, false, false, DevExpress.Utils.HorzAlignment.Center, DevExpress.Utils.VertAlignment.Center, ((System.Drawing.Image)(null)), System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControlHpxm.Styles.AddReplace("Style1", new DevExpress.Utils.ViewStyleEx("Style1", "", "", true, false, false, DevExpress.Utils.HorzAlignment.Center, DevExpress.Utils.VertAlignment.Center, ((System.Drawing.Image)(null)), System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControlHpxm.Styles.AddReplace("Style4", new DevExpress.Utils.ViewStyleEx("Style4", "", "", true, false, false, DevExpress.Utils.HorzAlignment.Center, DevExpress.Utils.VertAlignment.Center, ((System.Drawing.Image)(null)), System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControlHpxm.Styles.AddReplace("ColumnFilterButtonActive", new DevExpress.Utils.ViewStyleEx("ColumnFilterButtonActive", "Grid", System.Drawing.SystemColors.Control, System.Drawing.Color.Blue, System.Drawing.SystemColors.ControlLightLight, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControlHpxm.TabIndex = 4;
            // 
            // gridViewHpxm
            // 
            this.gridViewHpxm.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumn1,
            this.gridColumn2,
            this.gridColumn3,
            this.gridColumn4,
            this.gridColumn5,
            this.gridColumn6,
            this.gridColumnMCPYSX});
            this.gridViewHpxm.DetailTabHeaderLocation = DevExpress.XtraTab.TabHeaderLocation.Bottom;
            this.gridViewHpxm.GroupPanelText = "";
            this.gridViewHpxm.Name = "gridViewHpxm";
            this.gridViewHpxm.OptionsBehavior.Editable = false;
            this.gridViewHpxm.OptionsMenu.EnableColumnMenu = false;
            this.gridViewHpxm.OptionsMenu.EnableFooterMenu = false;
            this.gridViewHpxm.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridViewHpxm.OptionsSelection.MultiSelect = true;
            this.gridViewHpxm.OptionsView.ColumnAutoWidth = false;
            this.gridViewHpxm.OptionsView.ShowGroupPanel = false;
            this.gridViewHpxm.ViewCaption = "Hello";
            this.gridViewHpxm.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridViewHpxm_FocusedRowChanged);
            this.gridViewHpxm.DoubleClick += new System.EventHandler(this.gridViewHpxm_DoubleClick);
            this.gridViewHpxm.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridViewHpxm_MouseDown);
            // 
            // gridColumn1
            // 
            this.gridColumn1.Caption = "编码";
            this.gridColumn1.FieldName = "HPBM";
            this.gridColumn1.HeaderStyleName = "Style1";
            this.gridColumn1.MinWidth = 50;
            this.gridColumn1.Name = "gridColumn1";
            this.gridColumn1.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)(((((DevExpress.XtraGrid.Columns.ColumnOptions.CanFocused | DevExpress.XtraGrid.Columns.ColumnOptions.CanMoved) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.CanSorted) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.CanShowOnColumnChooser)));
            this.gridColumn1.VisibleIndex = 0;
            this.gridColumn1.Width = 100;
            // 
            // gridColumn2
            // 
            this.gridColumn2.Caption = "名称";
            this.gridColumn2.FieldName = "HPMC";
            this.gridColumn2.HeaderStyleName = "Style2";
            this.gridColumn2.MinWidth = 50;
            this.gridColumn2.Name = "gridColumn2";
            this.gridColumn2.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)(((((DevExpress.XtraGrid.Columns.ColumnOptions.CanFocused | DevExpress.XtraGrid.Columns.ColumnOptions.CanMoved) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.CanSorted) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.CanShowOnColumnChooser)));
            this.gridColumn2.VisibleIndex = 1;
            this.gridColumn2.Width = 120;
            // 
            // gridColumn3
            // 
            this.gridColumn3.Caption = "规格型号";
            this.gridColumn3.FieldName = "GGXH";
            this.gridColumn3.HeaderStyleName = "Style3";
            this.gridColumn3.MinWidth = 50;
            this.gridColumn3.Name = "gridColumn3";
            this.gridColumn3.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)(((((DevExpress.XtraGrid.Columns.ColumnOptions.CanFocused | DevExpress.XtraGrid.Columns.ColumnOptions.CanMoved) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.CanSorted) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.CanShowOnColumnChooser)));
            this.gridColumn3.VisibleIndex = 2;
            this.gridColumn3.Width = 100;
            // 
            // gridColumn4
            // 
            this.gridColumn4.Caption = "计量单位";
            this.gridColumn4.FieldName = "DW";
            this.gridColumn4.HeaderStyleName = "Style4";
            this.gridColumn4.MinWidth = 50;
            this.gridColumn4.Name = "gridColumn4";
            this.gridColumn4.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)((((((DevExpress.XtraGrid.Columns.ColumnOptions.CanFocused | DevExpress.XtraGrid.Columns.ColumnOptions.CanMoved) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.CanSorted) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.CanGrouped) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.CanShowOnColumnChooser)));
            this.gridColumn4.VisibleIndex = 3;
            this.gridColumn4.Width = 100;
            // 
            // gridColumn5
            // 
            this.gridColumn5.Caption = "单价";
            this.gridColumn5.DisplayFormat.FormatString = "n2";
            this.gridColumn5.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColumn5.FieldName = "DJ";
            this.gridColumn5.HeaderStyleName = "Style5";
            this.gridColumn5.MinWidth = 50;
            this.gridColumn5.Name = "gridColumn5";
            this.gridColumn5.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)(((((DevExpress.XtraGrid.Columns.ColumnOptions.CanFocused | DevExpress.XtraGrid.Columns.ColumnOptions.CanMoved) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.CanSorted) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.CanShowOnColumnChooser)));
            this.gridColumn5.VisibleIndex = 4;
            this.gridColumn5.Width = 100;
            // 
            // gridColumn6
            // 
            this.gridColumn6.Caption = "税率";
            this.gridColumn6.DisplayFormat.FormatString = "{0:0.00%}";
            this.gridColumn6.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColumn6.FieldName = "SL";
            this.gridColumn6.HeaderStyleName = "Style6";
            this.gridColumn6.Name = "gridColumn6";
            this.gridColumn6.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)(((((DevExpress.XtraGrid.Columns.ColumnOptions.CanFocused | DevExpress.XtraGrid.Columns.ColumnOptions.CanMoved) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.CanSorted) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.CanShowOnColumnChooser)));
            this.gridColumn6.VisibleIndex = 5;
            this.gridColumn6.Width = 100;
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
            this.buttonAdd.Location = new System.Drawing.Point(16, 8);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.buttonAdd.Size = new System.Drawing.Size(88, 24);
            this.buttonAdd.TabIndex = 1;
            this.buttonAdd.Text = "增加货品";
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // buttonDel
            // 
            this.buttonDel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonDel.Location = new System.Drawing.Point(112, 8);
            this.buttonDel.Name = "buttonDel";
            this.buttonDel.Size = new System.Drawing.Size(64, 24);
            this.buttonDel.TabIndex = 2;
            this.buttonDel.Text = "删除";
            this.buttonDel.Click += new System.EventHandler(this.buttonDel_Click);
            // 
            // buttonEdit
            // 
            this.buttonEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonEdit.Location = new System.Drawing.Point(184, 8);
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
            this.panel1.Controls.Add(this.buttonDel);
            this.panel1.Controls.Add(this.buttonAdd);
            this.panel1.Controls.Add(this.buttonEdit);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 294);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(474, 40);
            this.panel1.TabIndex = 5;
            // 
            // buttonDC
            // 
            this.buttonDC.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonDC.Location = new System.Drawing.Point(273, 8);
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
            // UserControlHpxm
            // 
            this.Name = "UserControlHpxm";
            this.Size = new System.Drawing.Size(474, 382);
            this.Load += new System.EventHandler(this.UserControlZskpj_Load);
            this.panelMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlHpxm)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewHpxm)).EndInit();
            this.panel1.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Lazy loader for the table. The first call creates the DataSet, loads every HP row (the
		/// 1=1 filter matches all rows) and wires RowChanged. Later calls return the same instance
		/// without reloading; RefreshData is the reload path.
		/// </summary>
		private System.Data.DataSet DataSetHpxm
		{
			get
			{
				if (dataSetHpxm==null)
				{
					dataSetHpxm=new DataSet();

					string sqlstr="select * from HP where 1=1";
					Database.Instance.LoadTable(dataSetHpxm,"HP",sqlstr,null);				
					// Detach before attaching so the handler is registered only once on the HP
					// table.
					dataSetHpxm.Tables["HP"].RowChanged-=new DataRowChangeEventHandler(UserControlHpxm_RowChanged);
					dataSetHpxm.Tables["HP"].RowChanged+=new DataRowChangeEventHandler(UserControlHpxm_RowChanged);
				}
				return dataSetHpxm;
			}
		}

		/// <summary>
		/// Reloads the HP table after an import. Sets Delete and Edit with the same row-count test
		/// as UserControlHpxm_RowChanged, so the buttons match the reloaded table.
		/// </summary>
		public void RefreshData()
		{
			string sqlstr="select * from HP where 1=1";
			// Loads into the field, not the property, so it relies on DataSetHpxm having been
			// created already (done in Load).
			Database.Instance.LoadTable(dataSetHpxm,"HP",sqlstr,null);	
			// For example, an empty table disables both buttons, and one or more rows enables
			// them.
			if (dataSetHpxm.Tables["HP"].Rows.Count>0)
			{
				this.buttonDel.Enabled=true;
				this.buttonEdit.Enabled=true;

			}
				else
			{
				this.buttonDel.Enabled=false;
				this.buttonEdit.Enabled=false;
			}
		}

		private void UserControlZskpj_Load(object sender, System.EventArgs e)
		{
			// Sort by code first, then by the pinyin abbreviation column, which is not shown in
			// the grid.
			gridColumn1.SortIndex=0;
			this.gridColumnMCPYSX.SortIndex=1;
			gridColumn1.SortOrder=ColumnSortOrder.Ascending; 
			this.gridColumnMCPYSX.SortOrder=ColumnSortOrder.Ascending; 
			// Reading the property here is the first access, so this line loads the table and
			// binds it. Sort settings are made first so the first display is already sorted.
			this.gridControlHpxm.DataSource=DataSetHpxm.Tables["HP"];
		}
		/// <summary>
		/// Builds a column with only the CanShowOnColumnChooser and CanSorted options and appends
		/// it to the view. Unlike the designer columns, it cannot be focused or moved.
		/// </summary>
		private void AddGridColumn(string caption,string mappingname)
		{
			GridColumn gridColumn = new GridColumn();
			gridColumn.Caption=caption;
			gridColumn.FieldName=mappingname;
			gridColumn.Options=ColumnOptions.CanShowOnColumnChooser
				| ColumnOptions.CanSorted;
			this.gridViewHpxm.Columns.Add(gridColumn);
		}
		/// <summary>
		/// Opens the edit dialog for one row and saves it. A cancelled dialog leaves the row
		/// untouched.
		/// </summary>
		private void EditHpmx(DataRow row)
		{
			FormHpxm fm=new FormHpxm();
			// "as string" turns a DBNull cell into null instead of throwing.
			fm.HPBH=row["HPBM"] as string;
			fm.HPMC=row["HPMC"] as string;		
			// Parsed from the string form so any numeric column type becomes a decimal for the
			// form.
			if (row["SL"]!=System.DBNull.Value) fm.SL=decimal.Parse(row["SL"].ToString());
			if (row["DJ"]!=System.DBNull.Value)fm.DJ=decimal.Parse(row["DJ"].ToString());
			fm.JLDW=row["DW"] as string;
			fm.GGXH=row["GGXH"] as string;
			if (fm.ShowDialog(this.FindForm())==DialogResult.OK)
			{
				// The row is changed in memory before the save. If the save fails, RefreshData
				// below reloads the table to undo these changes.
				row["HPMC"]=fm.HPMC;
				row["HPBM"]=fm.HPBH;
				// A value of -1 from the form means "no value" and is stored as DBNull. The same
				// applies to DJ below.
				if (fm.SL!=-1)row["SL"]=fm.SL;else row["SL"]=DBNull.Value;
				if (fm.DJ==-1)row["DJ"]=DBNull.Value;else row["DJ"]=fm.DJ;;
				row["GGXH"]=fm.GGXH;
				row["DW"]=fm.JLDW;
				// LRRQ is overwritten with the current time on every successful dialog, not kept
				// from the original entry.
				row["LRRQ"] = DateTime.Now;
				// The abbreviation is recomputed from the new name, so the secondary sort follows
				// a rename.
				row["MCPYSX"] = Selvoza.Lib.HZPY.ConvertToPYSX(fm.HPMC);
			
				string strUpdate;
				try
				{
					//保存数据
					Database.Instance.UpdateDataSet(dataSetHpxm);
				}
				catch(Exception exp)
				{
					// Looks up a configured message by the SAVE_FAIL key, formatted with "G" as a
					// plain integer string. An empty lookup falls back to the exception text.
					strUpdate=ApplicationManager.Instance.FindExcepInfosByKey(((int)ESysExcepInfos.SAVE_FAIL).ToString("G"));
					if (strUpdate==string.Empty)strUpdate=exp.Message;
					Selvoza.Lib.StaticLib.PromptMsg(strUpdate,FindForm());
					Selvoza.Lib.StaticLib.WrtieErrorLog(exp.Message+"\r\n"+exp.StackTrace);
					// Reload from the database so the grid drops the edits that failed to save.
					RefreshData();
					return;
				}
				// These are the columns written into the logged UPDATE statement. HPID is passed
				// separately as the key.
				string[] fieldNames={"HPMC","HPBM","SL","DJ","GGXH","DW","LRRQ","MCPYSX"};
				// The audit SQL is built only after the save succeeds, keyed by HPID, so the log
				// records only committed changes.
				string strSQl=Database.Instance.GetUpdateCommandSqlString(row.Table,row,fieldNames,new string[]{"HPID"});
				DataKPLog.KPLog kpLogs=new DataKPLog.KPLog("HP",strSQl);
				Database.WriteSqlLog(kpLogs);
				// Remember the unit so the next added item starts with it (see buttonAdd_Click).
				ClassKpszManager.Instance.LastHpxmjldw=fm.JLDW;
			}
		}
		/// <summary>
		/// Removes one item and its references in the database, then drops it from the local table.
		/// </summary>
		private void DeleteHpmx(DataRow row)
		{
			// Statements are executed in the order they are added to this list.
			ArrayList arr=new ArrayList();
			// Clear KPJL_MX references to this HPID before deleting the HP row. Both statements go
			// in one ExecuteNonQuery call, in this order, so no detail row is left pointing at a
			// removed item.
			string strSQL=string.Format("update KPJL_MX set HPID = null where HPID = {0}",row["HPID"]);
			arr.Add(strSQL);
			// The parent log entry holds the KPJL_MX statement. The HP delete is attached as its
			// child only after both statements succeed.
			DataKPLog.KPLog kpLogs=new DataKPLog.KPLog("KPJL_MX",strSQL);
			strSQL=string.Format("Delete from Hp where HPID = {0}",row["HPID"]);
			arr.Add(strSQL);
			string strUpdate;
			try
			{
				Selvoza.Data.Database.Instance.ExecuteNonQuery(arr);
			}
			catch(Exception e)
			{
				strUpdate=ApplicationManager.Instance.FindExcepInfosByKey(((int)ESysExcepInfos.DEL_FAIL).ToString("G"));
				if (strUpdate==string.Empty)strUpdate=e.Message;
				Selvoza.Lib.StaticLib.PromptMsg(strUpdate,FindForm());
				Selvoza.Lib.StaticLib.WrtieErrorLog(e.Message+"\r\n"+e.StackTrace);
				// On failure the local row is left in place, so the grid still shows the item.
				return;
			
			}
			DataKPLog.KPLog logrecord=new DataKPLog.KPLog("HP",strSQL);
			kpLogs.ChildKpLogs.Add(logrecord);
			Database.WriteSqlLog(kpLogs);
			// The database row is already gone. Delete plus AcceptChanges drops it from the
			// DataTable without leaving a pending delete for a later UpdateDataSet.
			row.Delete();	
			row.AcceptChanges();
		}

		private void gridViewHpxm_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
		{
		}

		private void buttonAdd_Click(object sender, System.EventArgs e)
		{
			FormHpxm fm=new FormHpxm();
			// Prefills the unit with the one saved by the last successful add or edit.
			fm.JLDW= ClassKpszManager.Instance.LastHpxmjldw;
			
			if (fm.ShowDialog(this.FindForm())==DialogResult.OK)
			{
				// NewRow gives a detached row with the table's schema. It joins the table only at
				// Rows.Add below.
				DataRow row=dataSetHpxm.Tables["HP"].NewRow();

				row["HPMC"]=fm.HPMC;
				row["HPBM"]=fm.HPBH;
				// -1 from the form is stored as DBNull, the same convention EditHpmx uses.
				if (fm.SL!=-1)row["SL"]=fm.SL;else row["SL"]=DBNull.Value;
				if (fm.DJ==-1)row["DJ"]=DBNull.Value;else row["DJ"]=fm.DJ;;
				row["GGXH"]=fm.GGXH;
				row["DW"]=fm.JLDW;
				row["MCPYSX"]=Selvoza.Lib.HZPY.ConvertToPYSX(fm.HPMC);
				row["LRRQ"]=DateTime.Now;
				// The KPZLID and LRKPJBH values are set only when a row is added. Edits keep the
				// values already stored.
				row["KPZLID"]=ApplicationManager.Instance.KPZLID;
				row["LRKPJBH"]=ApplicationManager.Instance.KPJBH;
				// The same list drives the insert and the logged INSERT SQL. HPID is absent
				// because the database assigns it.
				string[] strAddition={"HPMC","HPBM","SL","DJ","GGXH","DW","MCPYSX","LRRQ","KPZLID","LRKPJBH"};
				try
				{
					// Insert into the database first to get the identity value. On failure the row
					// is never added to the table, so the grid shows nothing unsaved.
					row["HPID"] = Database.Instance.InsertIdentityRows(row.Table,new System.Data.DataRow[]{row},strAddition);
				}
				catch(Exception exp)
				{
					string strUpdate=ApplicationManager.Instance.FindExcepInfosByKey(((int)ESysExcepInfos.ADD_FAIL).ToString("G"));
					if (strUpdate==string.Empty)strUpdate=exp.Message;
					Selvoza.Lib.StaticLib.PromptMsg(strUpdate,FindForm());
					Selvoza.Lib.StaticLib.WrtieErrorLog(exp.Message+"\r\n"+exp.StackTrace);
					return;
				}
				
				// Adding the row fires RowChanged, which enables Delete and Edit if they were
				// disabled.
				dataSetHpxm.Tables["HP"].Rows.Add(row);
				string strSQl=Database.Instance.GetInsertCommandSqlString(row.Table,row,strAddition);
				DataKPLog.KPLog kpLogs=new DataKPLog.KPLog("HP",strSQl);
				// The log records the new identity value as the key, for example "HPID" with "57".
				kpLogs.PrimaryKeys=new DataKPLog.PrimaryKey[]{new DataKPLog.PrimaryKey("HPID",row["HPID"].ToString())};
				Database.WriteSqlLog(kpLogs);
				// Mark the row unchanged so a later UpdateDataSet from EditHpmx does not insert it
				// a second time.
				row.AcceptChanges();
				ClassKpszManager.Instance.LastHpxmjldw=fm.JLDW;

			}
		}

		private void buttonEdit_Click(object sender, System.EventArgs e)
		{
			// The view allows multi-select, but only the first selected row handle is edited.
			int[] rowindex=gridViewHpxm.GetSelectedRows();
			if (rowindex==null || rowindex.Length==0)return;
			DataRow row=gridViewHpxm.GetDataRow(rowindex[0]);
			EditHpmx(row);
		}

		private void buttonDel_Click(object sender, System.EventArgs e)
		{
			int[] rowindex=gridViewHpxm.GetSelectedRows();
			if (rowindex==null || rowindex.Length==0)return;
			
			// Any answer other than Yes cancels the whole delete.
			if (Selvoza.Lib.StaticLib.OptionMsg("请问是否删除选中的货品项目?")!=DialogResult.Yes)return;

			// Collect the DataRows before deleting any of them, because row handles shift once
			// rows are removed.
			DataRow[] rows=new DataRow[rowindex.Length];
			for (int i=0;i<rowindex.Length;i++)
			{
				rows[i]=gridViewHpxm.GetDataRow(rowindex[i]);
			}
			for (int i=0;i<rows.Length;i++)
			{
				DataRow row=rows[i];
				// Each row is deleted on its own. A failure shows a message for that row, and the
				// loop goes on with the rest.
				if (row!=null)DeleteHpmx(row);
				
			}
			
		}

		private void buttonDR_Click(object sender, System.EventArgs e)
		{
			// The import form does its own database work. This handler only shows its counts and
			// error list, then reloads.
			Selvoza.Ralnevio.DataImport.FormHPImport fm=new Selvoza.Ralnevio.DataImport.FormHPImport();
			if (fm.ShowDialog(this.FindForm())==DialogResult.OK)
			{
				Selvoza.Ralnevio.DataImport.FormDRResult jgfm=new Selvoza.Ralnevio.DataImport.FormDRResult();
				jgfm.Text="导入货品或项目";
				// Failure, overwrite and import counts are copied to the result form, along with
				// the error list.
				jgfm.SBNum=fm.SBNum;
				jgfm.FGNum=fm.FGNum;
				jgfm.DRNum=fm.DRNum;
				jgfm.ListErrInfos=fm.ListErrInfos;
				jgfm.ShowDialog(this.FindForm());
				// Reloads only after an OK import so the grid shows the imported rows.
				this.RefreshData();
			}
		}

		private void buttonDC_Click(object sender, System.EventArgs e)
		{
			// The default file name is the control name without "UserControl", followed by the
			// date as yyyyMMdd. For this control that is "Hpxm" plus eight digits.
			string path=Selvoza.Ralnevio.Home.SJSC.ShowSaveFileDialog("Excel文档","Microsoft Excel|*.xls",this.Name.Replace("UserControl","")+DateTime.Now.ToString("yyyyMMdd"));
			// An empty path means the dialog was cancelled.
			if(path!="")
			{
				// Exports the grid's default view, which is gridViewHpxm, so the file follows the
				// grid's current column order.
				Selvoza.Ralnevio.Home.SJSC.ExportExcel(path,(GridView)this.gridControlHpxm.DefaultView);
				// Opens the saved file right after export.
				Selvoza.Ralnevio.Home.SJSC.OpenFile(path);
			}
		}

		/// <summary>
		/// Pass-through to the view option. The designer sets it to false, so columns keep their
		/// set widths and the grid scrolls horizontally.
		/// </summary>
		public bool ColumnAutoWidth
		{
			set{this.gridViewHpxm.OptionsView.ColumnAutoWidth=value;}
			get{return this.gridViewHpxm.OptionsView.ColumnAutoWidth;}
		}

		/// <summary>
		/// Shows or hides the inherited paneltop header panel.
		/// </summary>
		public bool HeadVisable
		{
			set{this.paneltop.Visible=value;}
			get{return this.paneltop.Visible;}
		}

		private void gridViewHpxm_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Saved on every mouse press, so the double-click that follows tests the point of its
			// second press.
			thisgridX=e.X;
			thisgridY=e.Y;			
		}

		private void gridViewHpxm_DoubleClick(object sender, System.EventArgs e)
		{
			// DoubleClick carries no coordinates, so the position saved by the last MouseDown is
			// used for the hit test.
			GridHitInfo hi=gridViewHpxm.CalcHitInfo(new System.Drawing.Point (int.Parse(thisgridX.ToString()),int.Parse(thisgridY.ToString())));
			// Negative handles are group or new-item rows, which have no DataRow to edit.
			if (hi.InRow && hi.RowHandle>=0)
			{
				// normal row.
				DataRow row=gridViewHpxm.GetDataRow(hi.RowHandle);
				if (row!=null)EditHpmx(row);
			}		
		}

		/// <summary>
		/// Keeps Delete and Edit enabled only while the table has at least one row. This runs on
		/// every row change, including loads.
		/// </summary>
		private void UserControlHpxm_RowChanged(object sender, DataRowChangeEventArgs e)
		{
			// This also runs for rows changed during LoadTable. The count it sees during a load is
			// the count at that moment.
			if (dataSetHpxm.Tables["HP"].Rows.Count>0)
			{
				this.buttonDel.Enabled=true;
				this.buttonEdit.Enabled=true;

			}
				else
			{
				this.buttonDel.Enabled=false;
				this.buttonEdit.Enabled=false;
			}
		}
	}
}
