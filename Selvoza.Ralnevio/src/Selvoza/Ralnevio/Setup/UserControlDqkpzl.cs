using System;
using System.Data;
using System.Windows.Forms;
using Selvoza.Data;
using Selvoza.Data.DataKPLog;
using Selvoza.Lib;

namespace Selvoza.Ralnevio.Setup
{
	/// <summary>
	/// 当前开票种类：更换KPZH.KPZLID
	/// </summary>
	public class UserControlDqkpzl : Selvoza.Ralnevio.Setup.UserControlSetupBase
	{
		private System.Windows.Forms.Label labelKpzl;
		private System.Windows.Forms.ComboBox comboBoxKpzl;
		private System.Windows.Forms.Button buttonOk;

		public UserControlDqkpzl()
		{
			BT = "当前开票种类";
			InitializeComponent();
		}

		#region 组件设计器生成的代码
		private void InitializeComponent()
		{
			this.labelKpzl = new System.Windows.Forms.Label();
			this.comboBoxKpzl = new System.Windows.Forms.ComboBox();
			this.buttonOk = new System.Windows.Forms.Button();
			this.panelMain.SuspendLayout();
			// 
			// paneltop
			// 
			this.paneltop.Name = "paneltop";
			// 
			// panelMain
			// 
			this.panelMain.Controls.Add(this.labelKpzl);
			this.panelMain.Controls.Add(this.comboBoxKpzl);
			this.panelMain.Controls.Add(this.buttonOk);
			this.panelMain.Name = "panelMain";
			// 
			// labelKpzl
			// 
			this.labelKpzl.Location = new System.Drawing.Point(40, 43);
			this.labelKpzl.Name = "labelKpzl";
			this.labelKpzl.Size = new System.Drawing.Size(96, 20);
			this.labelKpzl.Text = "当前开票种类：";
			// 
			// comboBoxKpzl
			// 
			this.comboBoxKpzl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxKpzl.Location = new System.Drawing.Point(136, 40);
			this.comboBoxKpzl.Name = "comboBoxKpzl";
			this.comboBoxKpzl.Size = new System.Drawing.Size(240, 20);
			this.comboBoxKpzl.TabIndex = 0;
			// 
			// buttonOk
			// 
			this.buttonOk.Location = new System.Drawing.Point(136, 80);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Size = new System.Drawing.Size(75, 25);
			this.buttonOk.TabIndex = 1;
			this.buttonOk.Text = "确定";
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
			// 
			// UserControlDqkpzl
			// 
			this.Name = "UserControlDqkpzl";
			this.Load += new System.EventHandler(this.UserControlDqkpzl_Load);
			this.ParentChanged += new System.EventHandler(this.UserControlDqkpzl_ParentChanged);
			this.panelMain.ResumeLayout(false);
		}
		#endregion

		private void UserControlDqkpzl_Load(object sender, System.EventArgs e)
		{
			DataTable tab = Database.Instance.LoadTable("DM_KPZL").Tables["DM_KPZL"];
			//企业非增值税专用发票(9)只属于企业非增专票版，与开票限额设置一致不列出
			tab.DefaultView.RowFilter = "KPZLID <> 9";
			this.comboBoxKpzl.DisplayMember = "KPZLMC";
			this.comboBoxKpzl.ValueMember = "KPZLID";
			this.comboBoxKpzl.DataSource = tab.DefaultView;
			// Set after DataSource so the item exists when it is selected.
			this.comboBoxKpzl.SelectedValue = ApplicationManager.Instance.KPZLID;
		}

		/// <summary>
		/// 设置窗口中再次显示时，选中当前的开票种类（可能已在“基本设置”中更换）
		/// </summary>
		private void UserControlDqkpzl_ParentChanged(object sender, System.EventArgs e)
		{
			// DataSource is still null before Load, so nothing is selected until then.
			if (this.Parent != null && this.comboBoxKpzl.DataSource != null)
				this.comboBoxKpzl.SelectedValue = ApplicationManager.Instance.KPZLID;
		}

		private void buttonOk_Click(object sender, System.EventArgs e)
		{
			// With no selection, nothing is saved.
			if (this.comboBoxKpzl.SelectedValue == null)
				return;
			DataSet ds = Database.Instance.LoadTable("KPZH");
			DataTable dt = ds.Tables["KPZH"];
			// KPZH must hold at least one row; only the first row is changed.
			dt.Rows[0]["KPZLID"] = this.comboBoxKpzl.SelectedValue;
			try
			{
				Database.Instance.UpdateDataSet(ds);
			}
			catch (Exception ex)
			{
				// Falls back to the exception message when no configured text exists for this key.
				string msg = ApplicationManager.Instance.FindExcepInfosByKey(ESysExcepInfos.SZ_UpdateDqkpzl_Excep.ToString("G"));
				if (msg == string.Empty)
					msg = ex.Message;
				StaticLib.PromptMsg(msg, this.FindForm());
				StaticLib.WrtieErrorLog(ex.Message + "\r\n" + ex.StackTrace);
				return;
			}
			// Logged only after a successful save, with the SQL limited to the KPZLID column.
			Database.WriteSqlLog(new KPLog("KPZH", Database.Instance.GetUpdateCommandSqlString(dt, dt.Rows[0], new string[] { "KPZLID" }, null)));
			// Reloads the settings so ApplicationManager.KPZLID, which ParentChanged reads, holds
			// the new value.
			ApplicationManager.Instance.LoadKPZH();
			StaticLib.PromptMsg("当前开票种类已更换为“" + this.comboBoxKpzl.Text + "”。", this.FindForm());
		}
	}
}
