/*
 * Shows the rows of the KPR table in a read-only grid and lets the user add, edit and delete them
 * through dialog forms. Changes go only to the in-memory DataRow objects; nothing in this control
 * writes to the database. The table is loaded lazily through DataSetKpr and bound to the grid on
 * Load, together with DM_KPRJS as the lookup source for the KPRJS column. The row whose DLM is
 * "admin" gets its own edit dialog and cannot be deleted. IsValidate requires at least one row
 * besides admin and a non-null MMWTID on the admin row.
 */
using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Selvoza.Ralnevio.Setup;
using Selvoza.Data;
using Selvoza.Lib;

namespace Selvoza.Ralnevio.Initialization
{
	public class UserControlInitZskpr : UserControlSetupBase
	{
		private System.Windows.Forms.Button buttonAdd;
		/// <summary>
		/// Stays null until DataSetKpr is first read; the setter can replace it, and assigning null
		/// makes the next read reload it.
		/// </summary>
		private DataSet dataSetKpr = null;
		private DevExpress.XtraGrid.Views.Grid.GridView gridViewKpr;

		private System.Windows.Forms.Button buttonDel;
		private System.Windows.Forms.Button buttonEdit;
		private DevExpress.XtraGrid.GridControl gridControlKpr;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnDlm;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnJs;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnXm;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryComboBoxJs;
		private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit LookUpEditJs;
		private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryButtons;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel2;


		private System.ComponentModel.IContainer components = null;

		public UserControlInitZskpr()
		{
			BT = "添加开票人";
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
                    components.Dispose();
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
			this.gridControlKpr = new DevExpress.XtraGrid.GridControl();
			this.gridViewKpr = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gridColumnDlm = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumnXm = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumnJs = new DevExpress.XtraGrid.Columns.GridColumn();
			this.LookUpEditJs = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
			this.repositoryComboBoxJs = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.repositoryButtons = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
			this.buttonAdd = new System.Windows.Forms.Button();
			this.buttonDel = new System.Windows.Forms.Button();
			this.buttonEdit = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.panelMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridControlKpr)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewKpr)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.LookUpEditJs)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryComboBoxJs)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryButtons)).BeginInit();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			// 
			// paneltop
			// 
			this.paneltop.Name = "paneltop";
			this.paneltop.Size = new System.Drawing.Size(584, 48);
			// 
			// panelMain
			// 
			this.panelMain.Controls.Add(this.gridControlKpr);
			this.panelMain.Controls.Add(this.panel2);
			this.panelMain.Controls.Add(this.panel1);
			this.panelMain.Name = "panelMain";
			this.panelMain.Size = new System.Drawing.Size(584, 328);
			// 
			// gridControlKpr
			// 
			this.gridControlKpr.Dock = System.Windows.Forms.DockStyle.Fill;
			// 
			// gridControlKpr.EmbeddedNavigator
			// 
			this.gridControlKpr.EmbeddedNavigator.Name = "";
			this.gridControlKpr.Location = new System.Drawing.Point(0, 26);
			this.gridControlKpr.MainView = this.gridViewKpr;
			this.gridControlKpr.Name = "gridControlKpr";
			this.gridControlKpr.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
																												  this.repositoryComboBoxJs,
																												  this.LookUpEditJs,
																												  this.repositoryButtons});
			this.gridControlKpr.Size = new System.Drawing.Size(584, 262);
			this.gridControlKpr.Styles.AddReplace("Style1", new DevExpress.Utils.ViewStyleEx("Style1", "", "", true, false, false, DevExpress.Utils.HorzAlignment.Center, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
			this.gridControlKpr.Styles.AddReplace("ColumnFilterButtonActive", new DevExpress.Utils.ViewStyleEx("ColumnFilterButtonActive", "Grid", System.Drawing.SystemColors.Control, System.Drawing.Color.Blue, System.Drawing.SystemColors.ControlLightLight, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
			this.gridControlKpr.TabIndex = 4;
			this.gridViewKpr.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
																							   this.gridColumnDlm,
																							   this.gridColumnXm,
																							   this.gridColumnJs});
			this.gridViewKpr.DetailTabHeaderLocation = DevExpress.XtraTab.TabHeaderLocation.Right;
			this.gridViewKpr.GroupPanelText = "";
			this.gridViewKpr.Name = "gridViewKpr";
			this.gridViewKpr.OptionsBehavior.Editable = false;
			this.gridViewKpr.OptionsMenu.EnableFooterMenu = false;
			this.gridViewKpr.OptionsMenu.EnableGroupPanelMenu = false;
			this.gridViewKpr.OptionsView.ShowGroupPanel = false;
			this.gridViewKpr.ViewCaption = "Hello";
			this.gridViewKpr.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridViewKpr_FocusedRowChanged);
			// 
			// gridColumnDlm
			// 
			this.gridColumnDlm.Caption = "开票人登录名";
			this.gridColumnDlm.FieldName = "DLM";
			this.gridColumnDlm.HeaderStyleName = "Style1";
			this.gridColumnDlm.Name = "gridColumnDlm";
			this.gridColumnDlm.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)(((DevExpress.XtraGrid.Columns.ColumnOptions.AllowIncrementalSearch | DevExpress.XtraGrid.Columns.ColumnOptions.ShowCaption) 
				| DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly)));
			this.gridColumnDlm.StyleName = "Style1";
			this.gridColumnDlm.VisibleIndex = 0;
			this.gridColumnDlm.Width = 189;
			// 
			// gridColumnXm
			// 
			this.gridColumnXm.Caption = "姓名";
			this.gridColumnXm.FieldName = "XM";
			this.gridColumnXm.HeaderStyleName = "Style1";
			this.gridColumnXm.Name = "gridColumnXm";
			this.gridColumnXm.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)(((DevExpress.XtraGrid.Columns.ColumnOptions.AllowIncrementalSearch | DevExpress.XtraGrid.Columns.ColumnOptions.ShowCaption) 
				| DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly)));
			this.gridColumnXm.VisibleIndex = 2;
			this.gridColumnXm.Width = 218;
			// 
			// gridColumnJs
			// 
			this.gridColumnJs.Caption = "角色";
			this.gridColumnJs.ColumnEdit = this.LookUpEditJs;
			this.gridColumnJs.FieldName = "KPRJS";
			this.gridColumnJs.HeaderStyleName = "Style1";
			this.gridColumnJs.ImageAlignment = System.Drawing.StringAlignment.Center;
			this.gridColumnJs.Name = "gridColumnJs";
			this.gridColumnJs.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)(((DevExpress.XtraGrid.Columns.ColumnOptions.AllowIncrementalSearch | DevExpress.XtraGrid.Columns.ColumnOptions.ShowCaption) 
				| DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly)));
			this.gridColumnJs.VisibleIndex = 1;
			this.gridColumnJs.Width = 160;
			// 
			// LookUpEditJs
			// 
			this.LookUpEditJs.AutoHeight = false;
			this.LookUpEditJs.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																									  new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.LookUpEditJs.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
																										  new DevExpress.XtraEditors.Controls.LookUpColumnInfo("JSMC")});
			this.LookUpEditJs.DisplayMember = "JSMC";
			this.LookUpEditJs.Name = "LookUpEditJs";
			this.LookUpEditJs.ValueMember = "JSID";
			// 
			// repositoryComboBoxJs
			// 
			this.repositoryComboBoxJs.AllowFocused = false;
			this.repositoryComboBoxJs.AutoHeight = false;
			this.repositoryComboBoxJs.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																											  new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.repositoryComboBoxJs.Name = "repositoryComboBoxJs";
			this.repositoryComboBoxJs.ReadOnly = true;
			// 
			// repositoryButtons
			// 
			this.repositoryButtons.AutoHeight = false;
			this.repositoryButtons.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																											new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "修改", -1, true, true, false, DevExpress.Utils.HorzAlignment.Center, null),
																											new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "删除", -1, true, true, false, DevExpress.Utils.HorzAlignment.Center, null)});
			this.repositoryButtons.Name = "repositoryButtons";
			// 
			// buttonAdd
			// 
			this.buttonAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonAdd.Location = new System.Drawing.Point(24, 8);
			this.buttonAdd.Name = "buttonAdd";
			this.buttonAdd.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.buttonAdd.Size = new System.Drawing.Size(88, 24);
			this.buttonAdd.TabIndex = 1;
			this.buttonAdd.Text = "增加开票人";
			this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
			// 
			// buttonDel
			// 
			this.buttonDel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonDel.Location = new System.Drawing.Point(224, 8);
			this.buttonDel.Name = "buttonDel";
			this.buttonDel.Size = new System.Drawing.Size(64, 24);
			this.buttonDel.TabIndex = 2;
			this.buttonDel.Text = "删除";
			this.buttonDel.Click += new System.EventHandler(this.buttonDel_Click);
			// 
			// buttonEdit
			// 
			this.buttonEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonEdit.Location = new System.Drawing.Point(136, 8);
			this.buttonEdit.Name = "buttonEdit";
			this.buttonEdit.Size = new System.Drawing.Size(64, 24);
			this.buttonEdit.TabIndex = 3;
			this.buttonEdit.Text = "修改";
			this.buttonEdit.Click += new System.EventHandler(this.buttonEdit_Click);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(24, 1);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(312, 24);
			this.label1.TabIndex = 5;
			this.label1.Text = "除了admin外，至少添加一个开票人。";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.buttonAdd);
			this.panel1.Controls.Add(this.buttonDel);
			this.panel1.Controls.Add(this.buttonEdit);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 288);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(584, 40);
			this.panel1.TabIndex = 6;
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.label1);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel2.Location = new System.Drawing.Point(0, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(584, 26);
			this.panel2.TabIndex = 7;
			// 
			// UserControlInitZskpr
			// 
			this.Name = "UserControlInitZskpr";
			this.Size = new System.Drawing.Size(584, 376);
			this.Load += new System.EventHandler(this.UserControlZskpj_Load);
			this.panelMain.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridControlKpr)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewKpr)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.LookUpEditJs)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryComboBoxJs)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryButtons)).EndInit();
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
		}
		#endregion
		/// <summary>
		/// 开票人数据源
		/// </summary>
		public DataSet DataSetKpr
		{
			get
			{
				// Loads the table only once; every later read returns the same DataSet that the
				// grid is bound to.
				if (dataSetKpr == null)
					dataSetKpr = Database.Instance.LoadTable("KPR");
				return dataSetKpr;
			}
			set
			{
				dataSetKpr = value;
			}
		}

		#region 增加开票人
		public  void AddNewKpr()
		{
			FormKpr form = new FormKpr();
			// The row is built only when the dialog returns OK; any other result leaves the table
			// unchanged.
			if (form.ShowDialog(this.FindForm()) == DialogResult.OK)
			{
				try
				{
					DataRow row = DataSetKpr.Tables["KPR"].NewRow();
					row["XM"] = form.XingM;
					row["DLM"] = form.LoginName;
					// The password is stored through StaticLib.Encrypt, and EditKpr and EditAdmin
					// read it back with StaticLib.Decrypt, so the two must stay matched.
					row["PASSWORD"] = StaticLib.Encrypt(form.PassWord);
					row["MMCZRQ"] = System.DateTime.Now;
					row["KPRJS"] = form.JueS;
					row["CJRQ"] = System.DateTime.Now;
					// If no head file is chosen, TX stays DBNull.
					if (form.HeadFile != null)
						row["TX"] = form.HeadFile;
					DataSetKpr.Tables["KPR"].Rows.Add(row);
				}
				catch (Exception ex)
				{
					// Any exception is reported with the message looked up for EConnDBErr. The
					// prompt is skipped when that lookup is empty, but the log entry is always
					// written.
					string info = ApplicationManager.Instance.FindExcepInfosByKey(ESysExcepInfos.EConnDBErr.ToString("G"));
					if (info != null && info.Length > 0)
						StaticLib.PromptMsg(info, this.FindForm());
					StaticLib.WriteLog(ex.Message);
				}
			}
		}
		#endregion

		#region 编辑admin开票人
		private  void EditAdmin(DataRow row)
		{
			FormUpdateAdmin form = new FormUpdateAdmin();
			form.XingM = row["XM"].ToString();
			form.Password = StaticLib.Decrypt(row["PASSWORD"].ToString());
			// MMWTID is copied only when it is not DBNull; the cast requires the stored value to
			// be a short.
			if(row["MMWTID"] !=System.DBNull.Value )
				form.MMWTID = (short)row["MMWTID"];
			form.MMWTDA = row["MMWTDA"].ToString();
			if (form.ShowDialog(this.FindForm()) == DialogResult.OK)
			{
				// DLM and KPRJS are never changed for admin, so the admin row keeps its login
				// name.
				row["XM"] = form.XingM;
				row["PASSWORD"] = StaticLib.Encrypt(form.Password);
				row["MMWTID"] = form.MMWTID;
				row["MMWTDA"] = form.MMWTDA;
				row["MMCZRQ"] = System.DateTime.Now;
				row["CJRQ"] = System.DateTime.Now;
			}
		}
		#endregion

		#region 编辑开票人
		private  void  EditKpr(DataRow row)
		{
			FormKpr form = new FormKpr();
			form.Text ="修改开票人";
			form.XingM = row["XM"].ToString();
			form.LoginName = row["DLM"].ToString();
			form.PassWord = StaticLib.Decrypt(row["PASSWORD"].ToString());
			form.JueS = row["KPRJS"].ToString();
			if(row["TX"] !=System.DBNull.Value )
				form.HeadFile = (byte[])row["TX"];
			if (form.ShowDialog(this.FindForm()) == DialogResult.OK)
			{
				row["XM"] = form.XingM;
				row["DLM"] = form.LoginName;
				row["PASSWORD"] = StaticLib.Encrypt(form.PassWord);
				row["MMCZRQ"] = System.DateTime.Now;
				row["KPRJS"] = form.JueS;
				row["CJRQ"] = System.DateTime.Now;
				// A null head file from the dialog keeps the existing TX value instead of clearing
				// it.
				if (form.HeadFile != null)
					row["TX"] = form.HeadFile;
			}
			
		}
		#endregion

		private void UserControlZskpj_Load(object sender, System.EventArgs e)
		{
			// Reading DataSetKpr here triggers the lazy load, so the grid and the edit methods
			// share one table.
			this.gridControlKpr.DataSource = DataSetKpr.Tables["KPR"];
			// Supplies the JSID values that KPRJS is matched against, so the grid displays JSMC
			// instead of the raw value.
			this.LookUpEditJs.DataSource = Database.Instance.LoadTable("DM_KPRJS").Tables[0];
		}

		private void gridViewKpr_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
		{
			// Only the first selected row counts; deleting is disabled while admin is focused.
			int[] selectRows = this.gridViewKpr.GetSelectedRows();
			if (selectRows == null || selectRows.Length == 0)
				return;
			DataRow row = this.gridViewKpr.GetDataRow(selectRows[0]);
			if(row["DLM"].ToString() == "admin")
				this.buttonDel.Enabled = false;
			else
				this.buttonDel.Enabled = true;
		}

		private void buttonAdd_Click(object sender, System.EventArgs e)
		{
			AddNewKpr();
		}

		private void buttonEdit_Click(object sender, System.EventArgs e)
		{
			int[] selectRows = this.gridViewKpr.GetSelectedRows();
			if (selectRows == null || selectRows.Length == 0)
				return;
			DataRow row = this.gridViewKpr.GetDataRow(selectRows[0]);
			string s = row["DLM"].ToString();
			if(s.Equals("admin"))
				EditAdmin(row);  //编辑admin
			else
				EditKpr(row);
		}

		private void buttonDel_Click(object sender, System.EventArgs e)
		{
			int[] selectRows = this.gridViewKpr.GetSelectedRows();
			if (selectRows == null || selectRows.Length == 0)
				return;
			DataRow row = this.gridViewKpr.GetDataRow(selectRows[0]);
			if(row["DLM"].ToString() == "admin")
			{
				StaticLib.PromptMsg("不能删除admin开票人!");
				return; 
			}
			else
			{
				if(StaticLib.OptionMsg("请问是否删除该开票人?") != DialogResult.Yes)
					return;
				// A row added in this session is removed outright; any other row is only marked
				// Deleted.
				row.Delete();
			}
		}

		#region IControlChild 成员
		/// <summary>
		/// 验证是否符合有效性
		/// </summary>
		public override bool IsValidate
		{
			get
			{
				// A table holding only the admin row gives 1 and fails this check.
				if(this.gridViewKpr.RowCount <= 1)//除了admin外，至少增加一个开票人！
				{
					StaticLib.PromptMsg("除了admin外，至少增加一个开票人！");
					return false;
				}
				DataTable dt = (DataTable)this.gridControlKpr.DataSource;
				// The admin row is looked up by DLM, and it must have a password question (MMWTID)
				// set before validation passes.
				DataRow[] rows= dt.Select("DLM = 'admin'");
				DataRow adminRow = rows[0];
				if(adminRow["MMWTID"] == System.DBNull.Value)
				{
					StaticLib.PromptMsg("登录名为“admin”身份，未设置密码保护问题，请选中后点【修改】进行维护。");
					return false;
				}
				else
					return true;
			}
			set
			{
				base.IsValidate = value;
			}
		}
		#endregion

		
	}
}
