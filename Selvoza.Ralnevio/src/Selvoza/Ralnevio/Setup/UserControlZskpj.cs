using System;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using Selvoza.Data;
using Selvoza.Data.DataKPLog;
using Selvoza.Lib;

namespace Selvoza.Ralnevio.Setup
{
	/// <summary>
	/// 开票机设置：增设、修改、删除开票机(KPJ)
	/// </summary>
	public class UserControlZskpj : Selvoza.Ralnevio.Setup.UserControlSetupBase
	{
		private DevExpress.XtraGrid.GridControl gridControlKpj;
		private DevExpress.XtraGrid.Views.Grid.GridView gridViewKpj;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnKPJBH;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnKPJMC;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button buttonAdd;
		private System.Windows.Forms.Button buttonEdit;
		private System.Windows.Forms.Button buttonDel;
		private DataSet dataSetKpj = null;

		public UserControlZskpj()
		{
			BT = "开票机设置";
			InitializeComponent();
		}

		#region 组件设计器生成的代码
		private void InitializeComponent()
		{
			this.gridControlKpj = new DevExpress.XtraGrid.GridControl();
			this.gridViewKpj = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gridColumnKPJBH = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumnKPJMC = new DevExpress.XtraGrid.Columns.GridColumn();
			this.panel1 = new System.Windows.Forms.Panel();
			this.buttonAdd = new System.Windows.Forms.Button();
			this.buttonEdit = new System.Windows.Forms.Button();
			this.buttonDel = new System.Windows.Forms.Button();
			this.panelMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridControlKpj)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewKpj)).BeginInit();
			this.panel1.SuspendLayout();
			// 
			// paneltop
			// 
			this.paneltop.Name = "paneltop";
			// 
			// panelMain
			// 
			this.panelMain.Controls.Add(this.gridControlKpj);
			this.panelMain.Controls.Add(this.panel1);
			this.panelMain.Name = "panelMain";
			// 
			// gridControlKpj
			// 
			this.gridControlKpj.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridControlKpj.MainView = this.gridViewKpj;
			this.gridControlKpj.Name = "gridControlKpj";
			this.gridControlKpj.TabIndex = 0;
			// 
			// gridViewKpj
			// 
			this.gridViewKpj.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
			this.gridColumnKPJBH,
			this.gridColumnKPJMC});
			this.gridViewKpj.Name = "gridViewKpj";
			this.gridViewKpj.OptionsBehavior.Editable = false;
			this.gridViewKpj.OptionsView.ShowGroupPanel = false;
			this.gridViewKpj.DoubleClick += new System.EventHandler(this.buttonEdit_Click);
			// 
			// gridColumnKPJBH
			// 
			this.gridColumnKPJBH.Caption = "开票机编号";
			this.gridColumnKPJBH.FieldName = "KPJBH";
			this.gridColumnKPJBH.Name = "gridColumnKPJBH";
			this.gridColumnKPJBH.VisibleIndex = 0;
			this.gridColumnKPJBH.Width = 150;
			// 
			// gridColumnKPJMC
			// 
			this.gridColumnKPJMC.Caption = "开票机名称";
			this.gridColumnKPJMC.FieldName = "KPJMC";
			this.gridColumnKPJMC.Name = "gridColumnKPJMC";
			this.gridColumnKPJMC.VisibleIndex = 1;
			this.gridColumnKPJMC.Width = 250;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.buttonAdd);
			this.panel1.Controls.Add(this.buttonEdit);
			this.panel1.Controls.Add(this.buttonDel);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(474, 40);
			this.panel1.TabIndex = 1;
			// 
			// buttonAdd
			// 
			this.buttonAdd.Location = new System.Drawing.Point(16, 8);
			this.buttonAdd.Name = "buttonAdd";
			this.buttonAdd.Size = new System.Drawing.Size(88, 24);
			this.buttonAdd.TabIndex = 0;
			this.buttonAdd.Text = "增加开票机";
			this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
			// 
			// buttonEdit
			// 
			this.buttonEdit.Location = new System.Drawing.Point(112, 8);
			this.buttonEdit.Name = "buttonEdit";
			this.buttonEdit.Size = new System.Drawing.Size(64, 24);
			this.buttonEdit.TabIndex = 1;
			this.buttonEdit.Text = "修改";
			this.buttonEdit.Click += new System.EventHandler(this.buttonEdit_Click);
			// 
			// buttonDel
			// 
			this.buttonDel.Location = new System.Drawing.Point(184, 8);
			this.buttonDel.Name = "buttonDel";
			this.buttonDel.Size = new System.Drawing.Size(64, 24);
			this.buttonDel.TabIndex = 2;
			this.buttonDel.Text = "删除";
			this.buttonDel.Click += new System.EventHandler(this.buttonDel_Click);
			// 
			// UserControlZskpj
			// 
			this.Name = "UserControlZskpj";
			this.Load += new System.EventHandler(this.UserControlZskpj_Load);
			this.panelMain.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridControlKpj)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewKpj)).EndInit();
			this.panel1.ResumeLayout(false);
		}
		#endregion

		private void UserControlZskpj_Load(object sender, System.EventArgs e)
		{
			// EditKpj and the delete handler use this data set, so they work only after Load.
			dataSetKpj = new DataSet();
			Database.Instance.LoadTable(dataSetKpj, "KPJ", "select * from KPJ order by KPJID", null);
			this.gridControlKpj.DataSource = dataSetKpj.Tables["KPJ"];
		}

		/// <summary>
		/// 打开编辑窗口并保存开票机，row为null时增加
		/// </summary>
		private void EditKpj(DataRow row)
		{
			DataTable tab = dataSetKpj.Tables["KPJ"];
			FormKpjsz f = new FormKpjsz();
			f.Text = row == null ? "增加开票机" : "修改开票机";
			if (row != null)
			{
				f.BJBH = row["KPJBH"].ToString();
				f.BJMC = row["KPJMC"].ToString();
			}
			if (f.ShowDialog(this.FindForm()) != DialogResult.OK)
				return;
			//开票机编号不能重复
			foreach (DataRow r in tab.Rows)
			{
				// The compare is an exact string match. The row being edited is skipped, so
				// keeping its own number passes.
				if (r != row && r["KPJBH"].ToString() == f.BJBH)
				{
					StaticLib.PromptMsg("开票机编号“" + f.BJBH + "”已存在！", this.FindForm());
					return;
				}
			}
			bool isNew = row == null;
			if (isNew)
			{
				row = tab.NewRow();
				//新开票机的ID为已有的最大ID加1
				int kpjid = ApplicationManager.Instance.KPJID;
				// The search starts from the local KPJID, so an empty table gives local ID + 1.
				// For example, local 1 with rows 1 and 3 gives 4. The cast needs an int column.
				foreach (DataRow r in tab.Rows)
					kpjid = Math.Max(kpjid, (int)r["KPJID"]);
				row["KPJID"] = kpjid + 1;
				tab.Rows.Add(row);
			}
			row["KPJBH"] = f.BJBH;
			row["KPJMC"] = f.BJMC;
			string[] columns = new string[] { "KPJID", "KPJBH", "KPJMC" };
			// On failure SaveKpj rolls back the new row or the edits, and nothing is logged.
			if (!SaveKpj(ESysExcepInfos.SAVE_FAIL))
				return;
			string sql = isNew ? Database.Instance.GetInsertCommandSqlString(tab, row, columns)
				: Database.Instance.GetUpdateCommandSqlString(tab, row, new string[] { "KPJBH", "KPJMC" }, new string[] { "KPJID" });
			Database.WriteSqlLog(new KPLog("KPJ", sql));
			row.AcceptChanges();
		}

		/// <summary>
		/// 保存开票机表的修改；失败时提示、撤销修改并返回 false
		/// </summary>
		private bool SaveKpj(ESysExcepInfos failKey)
		{
			try
			{
				Database.Instance.UpdateDataSet(dataSetKpj, "KPJ");
				return true;
			}
			catch (Exception ex)
			{
				string msg = ApplicationManager.Instance.FindExcepInfosByKey(failKey.ToString("G"));
				if (msg == string.Empty)
					msg = ex.Message;
				StaticLib.PromptMsg(msg, this.FindForm());
				StaticLib.WrtieErrorLog(ex.Message + "\r\n" + ex.StackTrace);
				dataSetKpj.RejectChanges();
				return false;
			}
		}

		private void buttonAdd_Click(object sender, System.EventArgs e)
		{
			EditKpj(null);
		}

		private void buttonEdit_Click(object sender, System.EventArgs e)
		{
			DataRow row = this.gridViewKpj.GetDataRow(this.gridViewKpj.FocusedRowHandle);
			if (row != null)
				EditKpj(row);
		}

		private void buttonDel_Click(object sender, System.EventArgs e)
		{
			DataRow row = this.gridViewKpj.GetDataRow(this.gridViewKpj.FocusedRowHandle);
			if (row == null)
				return;
			// Read the ID before Delete, because a deleted row's current values can no longer be
			// read and the log line below needs the ID.
			int kpjid = (int)row["KPJID"];
			//本机和已有发票簿的开票机不能删除
			DataSet ds = new DataSet();
			Database.Instance.LoadTable(ds, "FPB_TZ", "select KPJID from FPB_TZ", null);
			// The local machine's KPJID and any KPJID with a row in FPB_TZ are refused.
			if (kpjid == ApplicationManager.Instance.KPJID || ds.Tables["FPB_TZ"].Select("KPJID = " + kpjid).Length > 0)
			{
				StaticLib.PromptMsg("本机或已有发票簿的开票机不能删除！", this.FindForm());
				return;
			}
			if (StaticLib.OptionMsg("请问是否删除该开票机？") != DialogResult.Yes)
				return;
			row.Delete();
			// On failure RejectChanges restores the deleted row.
			if (!SaveKpj(ESysExcepInfos.DEL_FAIL))
				return;
			Database.WriteSqlLog(new KPLog("KPJ", string.Format("delete from KPJ where KPJID = {0}", kpjid)));
		}
	}
}
