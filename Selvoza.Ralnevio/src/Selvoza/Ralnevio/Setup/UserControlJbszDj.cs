using System;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;
using Selvoza.Data;
using Selvoza.Lib;

namespace Selvoza.Ralnevio.Setup
{
	/// <summary>
	/// 基本设置：纳税人识别号、名称、行业分类、开票种类、外资信息（KPZH）
	/// </summary>
	public class UserControlJbszDj : UserControlSetupBase
	{
		private System.Windows.Forms.Label labelNsrsbm;
		private System.Windows.Forms.Label labelNsrmc;
		private System.Windows.Forms.Label labelHyfl;
		private System.Windows.Forms.Label labelKpzl;
		private System.Windows.Forms.TextBox textBoxNsrsbm;
		private System.Windows.Forms.TextBox textBoxNsrmc;
		private System.Windows.Forms.ComboBox comboBoxHyfl;
		private System.Windows.Forms.ComboBox comboBoxKpzl;
		private System.Windows.Forms.CheckBox checkBoxWz;
		private System.Windows.Forms.ComboBox comboBoxWzxx;
		private System.Windows.Forms.Button buttonSave;
		private bool djkpbz = false;
		private bool zjbz = true;

		public UserControlJbszDj()
		{
			BT = "基本设置";
			InitializeComponent();
			LoadData();
		}

		#region 组件设计器生成的代码
		private void InitializeComponent()
		{
			this.labelNsrsbm = new System.Windows.Forms.Label();
			this.labelNsrmc = new System.Windows.Forms.Label();
			this.labelHyfl = new System.Windows.Forms.Label();
			this.labelKpzl = new System.Windows.Forms.Label();
			this.textBoxNsrsbm = new System.Windows.Forms.TextBox();
			this.textBoxNsrmc = new System.Windows.Forms.TextBox();
			this.comboBoxHyfl = new System.Windows.Forms.ComboBox();
			this.comboBoxKpzl = new System.Windows.Forms.ComboBox();
			this.checkBoxWz = new System.Windows.Forms.CheckBox();
			this.comboBoxWzxx = new System.Windows.Forms.ComboBox();
			this.buttonSave = new System.Windows.Forms.Button();
			this.panelMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// paneltop
			// 
			this.paneltop.Name = "paneltop";
			this.paneltop.Size = new System.Drawing.Size(480, 48);
			// 
			// panelMain
			// 
			this.panelMain.Controls.Add(this.labelNsrsbm);
			this.panelMain.Controls.Add(this.labelNsrmc);
			this.panelMain.Controls.Add(this.labelHyfl);
			this.panelMain.Controls.Add(this.labelKpzl);
			this.panelMain.Controls.Add(this.textBoxNsrsbm);
			this.panelMain.Controls.Add(this.textBoxNsrmc);
			this.panelMain.Controls.Add(this.comboBoxHyfl);
			this.panelMain.Controls.Add(this.comboBoxKpzl);
			this.panelMain.Controls.Add(this.checkBoxWz);
			this.panelMain.Controls.Add(this.comboBoxWzxx);
			this.panelMain.Controls.Add(this.buttonSave);
			this.panelMain.Name = "panelMain";
			// 
			// labelNsrsbm
			// 
			this.labelNsrsbm.Location = new System.Drawing.Point(30, 27);
			this.labelNsrsbm.Name = "labelNsrsbm";
			this.labelNsrsbm.Size = new System.Drawing.Size(100, 20);
			this.labelNsrsbm.Text = "纳税人识别号：";
			// 
			// labelNsrmc
			// 
			this.labelNsrmc.Location = new System.Drawing.Point(30, 67);
			this.labelNsrmc.Name = "labelNsrmc";
			this.labelNsrmc.Size = new System.Drawing.Size(100, 20);
			this.labelNsrmc.Text = "纳税人名称：";
			// 
			// labelHyfl
			// 
			this.labelHyfl.Location = new System.Drawing.Point(30, 107);
			this.labelHyfl.Name = "labelHyfl";
			this.labelHyfl.Size = new System.Drawing.Size(100, 20);
			this.labelHyfl.Text = "行业分类：";
			// 
			// labelKpzl
			// 
			this.labelKpzl.Location = new System.Drawing.Point(30, 147);
			this.labelKpzl.Name = "labelKpzl";
			this.labelKpzl.Size = new System.Drawing.Size(100, 20);
			this.labelKpzl.Text = "开票种类：";
			// 
			// textBoxNsrsbm
			// 
			this.textBoxNsrsbm.Location = new System.Drawing.Point(135, 24);
			this.textBoxNsrsbm.MaxLength = 20;
			this.textBoxNsrsbm.Name = "textBoxNsrsbm";
			this.textBoxNsrsbm.Size = new System.Drawing.Size(260, 21);
			this.textBoxNsrsbm.TabIndex = 0;
			// 
			// textBoxNsrmc
			// 
			this.textBoxNsrmc.Location = new System.Drawing.Point(135, 64);
			this.textBoxNsrmc.MaxLength = 100;
			this.textBoxNsrmc.Name = "textBoxNsrmc";
			this.textBoxNsrmc.Size = new System.Drawing.Size(260, 21);
			this.textBoxNsrmc.TabIndex = 1;
			// 
			// comboBoxHyfl
			// 
			this.comboBoxHyfl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxHyfl.Location = new System.Drawing.Point(135, 104);
			this.comboBoxHyfl.Name = "comboBoxHyfl";
			this.comboBoxHyfl.Size = new System.Drawing.Size(260, 20);
			this.comboBoxHyfl.TabIndex = 2;
			// 
			// comboBoxKpzl
			// 
			this.comboBoxKpzl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxKpzl.Location = new System.Drawing.Point(135, 144);
			this.comboBoxKpzl.Name = "comboBoxKpzl";
			this.comboBoxKpzl.Size = new System.Drawing.Size(260, 20);
			this.comboBoxKpzl.TabIndex = 3;
			// 
			// checkBoxWz
			// 
			this.checkBoxWz.Location = new System.Drawing.Point(30, 185);
			this.checkBoxWz.Name = "checkBoxWz";
			this.checkBoxWz.Size = new System.Drawing.Size(100, 20);
			this.checkBoxWz.TabIndex = 4;
			this.checkBoxWz.Text = "外资企业：";
			this.checkBoxWz.CheckedChanged += new System.EventHandler(this.checkBoxWz_CheckedChanged);
			// 
			// comboBoxWzxx
			// 
			this.comboBoxWzxx.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxWzxx.Enabled = false;
			this.comboBoxWzxx.Location = new System.Drawing.Point(135, 184);
			this.comboBoxWzxx.Name = "comboBoxWzxx";
			this.comboBoxWzxx.Size = new System.Drawing.Size(260, 20);
			this.comboBoxWzxx.TabIndex = 5;
			// 
			// buttonSave
			// 
			this.buttonSave.Location = new System.Drawing.Point(320, 230);
			this.buttonSave.Name = "buttonSave";
			this.buttonSave.Size = new System.Drawing.Size(75, 25);
			this.buttonSave.TabIndex = 6;
			this.buttonSave.Text = "保存";
			this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
			// 
			// UserControlJbszDj
			// 
			this.Name = "UserControlJbszDj";
			this.ParentChanged += new System.EventHandler(this.UserControlJbszDj_ParentChanged);
			this.panelMain.ResumeLayout(false);
			this.panelMain.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// 加载代码表和KPZH中已有的基本信息
		/// </summary>
		private void LoadData()
		{
			DataSet ds = new DataSet();
			Database.Instance.LoadTable(ds, "DM_FPHYFL", "SELECT HYFLID, HYFLMC FROM DM_FPHYFL ORDER BY HYFLID", null);
			Database.Instance.LoadTable(ds, "DM_KPZL", "SELECT KPZLID, KPZLMC FROM DM_KPZL ORDER BY KPZLID", null);
			// The members are set before DataSource so the list binds with the right display and
			// value columns.
			this.comboBoxHyfl.DisplayMember = "HYFLMC";
			this.comboBoxHyfl.ValueMember = "HYFLID";
			this.comboBoxHyfl.DataSource = ds.Tables["DM_FPHYFL"];
			this.comboBoxKpzl.DisplayMember = "KPZLMC";
			this.comboBoxKpzl.ValueMember = "KPZLID";
			this.comboBoxKpzl.DataSource = ds.Tables["DM_KPZL"];
			foreach (string[] wzxx in ApplicationManager.GetAllWzxx())
			{
				TypeWzxx wz = new TypeWzxx();
				wz.WZDM = wzxx[0];
				wz.WZMC = wzxx[1];
				this.comboBoxWzxx.Items.Add(wz);
			}

			DataTable kpzh = Database.Instance.LoadTable("KPZH").Tables["KPZH"];
			if (kpzh.Rows.Count == 0)
			{
				//初始化时没有默认选择
				this.comboBoxHyfl.SelectedIndex = -1;
				this.comboBoxKpzl.SelectedIndex = -1;
				return;
			}
			DataRow row = kpzh.Rows[0];
			this.textBoxNsrsbm.Text = row["NSRSBM"].ToString();
			this.textBoxNsrmc.Text = row["NSRMC"].ToString();
			if (row["HYFLID"] != DBNull.Value)
				this.comboBoxHyfl.SelectedValue = row["HYFLID"];
			if (row["KPZLID"] != DBNull.Value)
				this.comboBoxKpzl.SelectedValue = row["KPZLID"];
			string[] config = ApplicationManager.Instance.GetWzxxInfoByConfigFile();
			if (config != null)
			{
				foreach (TypeWzxx wz in this.comboBoxWzxx.Items)
				{
					if (wz.WZDM == config[0])
					{
						// Checking the box raises CheckedChanged, which enables comboBoxWzxx.
						// config[0] is the code saved by CommitChange.
						this.checkBoxWz.Checked = true;
						this.comboBoxWzxx.SelectedItem = wz;
					}
				}
			}
		}

		/// <summary>
		/// 多机开票标志
		/// </summary>
		public bool DJKPBZ
		{
			set
			{
				djkpbz = value;
				SetEditable();
			}
		}

		/// <summary>
		/// 主机标志
		/// </summary>
		public bool ZJBZ
		{
			set
			{
				zjbz = value;
				SetEditable();
			}
		}

		/// <summary>
		/// 联机开票时只有主机能修改基本设置
		/// </summary>
		private void SetEditable()
		{
			// Editing is locked only on a non-host machine in multi-machine mode. DJKPBZ true with
			// ZJBZ false disables the panel; every other pair enables it.
			this.panelMain.Enabled = !djkpbz || zjbz;
		}

		/// <summary>
		/// 初始化向导中使用：不显示保存按钮，由向导统一提交
		/// </summary>
		public void SettingOnInitialize()
		{
			this.buttonSave.Visible = false;
		}

		#region IControlChild 成员
		/// <summary>
		/// 验证是否符合有效性
		/// </summary>
		public override bool IsValidate
		{
			get
			{
				// Every read shows a message for the first rule that fails, so reading this
				// property is never silent.
				string msg = string.Empty;
				string nsrsbm = this.textBoxNsrsbm.Text.Trim();
				if (!ClassKpszManager.NsrsbmIsValidate(nsrsbm))
					msg = "请输入纳税人识别号！";
				else if (nsrsbm.Length < 15 || !System.Text.RegularExpressions.Regex.IsMatch(nsrsbm, "^[0-9A-Za-z]+$"))
					msg = "纳税人识别号应为15到20位数字或字母！";
				else if (this.textBoxNsrmc.Text.Trim().Length == 0)
					msg = "请输入纳税人名称！";
				else if (this.comboBoxHyfl.SelectedIndex < 0)
					msg = "请选择行业分类！";
				else if (this.comboBoxKpzl.SelectedIndex < 0)
					msg = "请选择开票种类！";
				else if (this.checkBoxWz.Checked && this.comboBoxWzxx.SelectedIndex < 0)
					msg = "请选择外资类型！";
				if (msg.Length == 0)
					return true;
				StaticLib.PromptMsg(msg, this.FindForm());
				return false;
			}
			set
			{
				// The getter never reads the stored value; only the checks above decide the
				// result.
				base.IsValidate = value;
			}
		}
		#endregion

		/// <summary>
		/// 月度分界时间：自然月（每月最后一天23:59:59结束）
		/// </summary>
		public const string YDFJSJ = "00 23:59:59";

		/// <summary>
		/// 写入KPZH（初始化时新增一行和本机开票机KPJ：开票机1，独立开票，自然月），外资信息写入配置文件
		/// </summary>
		public void CommitChange(OleDbTransaction transaction)
		{
			DataSet ds = new DataSet();
			Database.Instance.LoadTable(ds, "KPZH", "SELECT * FROM KPZH", transaction);
			DataTable kpzh = ds.Tables["KPZH"];
			DataRow row;
			if (kpzh.Rows.Count == 0)
			{
				Database.Instance.LoadTable(ds, "KPJ", "SELECT * FROM KPJ WHERE 1=2", transaction);
				// This runs only when KPZH is empty. It saves KPJ row ID 1, number 001 and this
				// machine's name before the KPZH row that points to it with KPJID 1 and KPJBH 001,
				// so keep these values equal. The values are filled in KPJ column order.
				ds.Tables["KPJ"].Rows.Add(new object[] { 1, "001", Environment.MachineName });
				Database.Instance.UpdateDataSet(ds, new string[] { "KPJ" }, transaction);
				row = kpzh.NewRow();
				row["KPJID"] = 1;
				row["KPJBH"] = "001";
				row["KHRQ"] = DateTime.Now;
				row["DJKPBZ"] = (short)0;
				row["ZJBZ"] = (short)1;
				row["DKDWBZ"] = (short)0;
				row["YDFJSJ"] = YDFJSJ;
				kpzh.Rows.Add(row);
			}
			else
				row = kpzh.Rows[0];
			row["NSRSBM"] = this.textBoxNsrsbm.Text.Trim();
			row["NSRMC"] = this.textBoxNsrmc.Text.Trim();
			row["HYFLID"] = this.comboBoxHyfl.SelectedValue;
			row["HYFLMC"] = this.comboBoxHyfl.Text;
			// KPZLID is stored as a 16-bit integer, while HYFLID is written as the bound value
			// without conversion.
			row["KPZLID"] = Convert.ToInt16(this.comboBoxKpzl.SelectedValue);
			Database.Instance.UpdateDataSet(ds, new string[] { "KPZH" }, transaction);
			// 系统设置中保存时记入开票日志（同企业信息、当前开票种类），数据恢复时重放
			if (transaction == null)
				Database.WriteSqlLog(new Selvoza.Data.DataKPLog.KPLog("KPZH", Database.Instance.GetUpdateCommandSqlString(kpzh, row, new string[] { "NSRSBM", "NSRMC", "HYFLID", "HYFLMC", "KPZLID" }, null)));

			ApplicationManager.Instance.NSRSBM = this.textBoxNsrsbm.Text.Trim();
			TypeWzxx wz = this.comboBoxWzxx.SelectedItem as TypeWzxx;
			// The value is null when the box is unchecked or no type is chosen; LoadData treats a
			// null read as no foreign capital. This write is not part of the transaction.
			ApplicationManager.Instance.SaveWzxxInfoToConfigFile(this.checkBoxWz.Checked && wz != null ? new string[] { wz.WZDM, wz.WZMC } : null);
		}

		/// <summary>
		/// 设置窗口中再次显示时，开票种类取已保存的（可能已在“当前开票种类”中更换）
		/// </summary>
		private void UserControlJbszDj_ParentChanged(object sender, System.EventArgs e)
		{
			if (this.Parent == null)
				return;
			object kpzlid = Database.Instance.ExecuteScalar2("SELECT KPZLID FROM KPZH", null);
			// A null or DBNull result keeps the current choice.
			if (kpzlid != null && kpzlid != DBNull.Value)
				this.comboBoxKpzl.SelectedValue = kpzlid;
		}

		private void checkBoxWz_CheckedChanged(object sender, System.EventArgs e)
		{
			this.comboBoxWzxx.Enabled = this.checkBoxWz.Checked;
		}

		private void buttonSave_Click(object sender, System.EventArgs e)
		{
			if (!IsValidate)
				return;
			try
			{
				CommitChange(null);
				// Reloads ApplicationManager's KPZH values so they reflect what was just
				// committed.
				ApplicationManager.Instance.LoadKPZH();
				StaticLib.PromptMsg("基本设置已保存。", this.FindForm());
			}
			catch (Exception ex)
			{
				string msg = ApplicationManager.Instance.FindExcepInfosByKey(ESysExcepInfos.SZ_SetNSRMCAndSBM_Excep.ToString("G"));
				StaticLib.PromptMsg(msg.Length > 0 ? msg : ex.Message, this.FindForm());
				StaticLib.WrtieErrorLog(ex.Message + "\r\n" + ex.StackTrace);
			}
		}
	}
}
