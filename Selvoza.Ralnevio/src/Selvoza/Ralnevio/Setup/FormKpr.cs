using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Selvoza.Data;
using Selvoza.Lib;

namespace Selvoza.Ralnevio.Setup
{
	/// <summary>
	/// 增加/修改开票人
	/// </summary>
	public class FormKpr : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelXm;
		private System.Windows.Forms.Label labelDlm;
		private System.Windows.Forms.Label labelMm;
		private System.Windows.Forms.Label labelQrmm;
		private System.Windows.Forms.Label labelJs;
		private System.Windows.Forms.TextBox textBoxXm;
		private System.Windows.Forms.TextBox textBoxDlm;
		private System.Windows.Forms.TextBox textBoxMm;
		private System.Windows.Forms.TextBox textBoxQrmm;
		private System.Windows.Forms.ComboBox comboBoxJs;
		private System.Windows.Forms.PictureBox pictureBoxTx;
		private System.Windows.Forms.Button buttonTx;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		/// <summary>
		/// 打开时的登录名，修改时自己的登录名不算重复
		/// </summary>
		private string oldDlm = null;
		/// <summary>
		/// Raw bytes of the chosen picture, null when none; kept apart from the picture box so the
		/// bytes survive even when they cannot be shown as an image.
		/// </summary>
		private byte[] headFile = null;

		public FormKpr()
		{
			InitializeComponent();
			DataSet ds = new DataSet();
			//企业管理员角色只属于admin：新增时不列出，修改时只列出开票人原有的角色
			Database.Instance.LoadTable(ds, "DM_KPRJS", "SELECT JSID, JSMC FROM DM_KPRJS ORDER BY JSID", null);
			this.comboBoxJs.DisplayMember = "JSMC";
			this.comboBoxJs.ValueMember = "JSID";
			// Role 0 is hidden by default; the JueS setter widens the filter only for the role
			// being set.
			this.comboBoxJs.DataSource = new DataView(ds.Tables["DM_KPRJS"], "JSID <> 0", "JSID", DataViewRowState.CurrentRows);
			// Default role for a new entry; it goes through the setter, so the filter becomes
			// "JSID <> 0 OR JSID = 2".
			this.JueS = "2";
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.labelXm = new System.Windows.Forms.Label();
			this.labelDlm = new System.Windows.Forms.Label();
			this.labelMm = new System.Windows.Forms.Label();
			this.labelQrmm = new System.Windows.Forms.Label();
			this.labelJs = new System.Windows.Forms.Label();
			this.textBoxXm = new System.Windows.Forms.TextBox();
			this.textBoxDlm = new System.Windows.Forms.TextBox();
			this.textBoxMm = new System.Windows.Forms.TextBox();
			this.textBoxQrmm = new System.Windows.Forms.TextBox();
			this.comboBoxJs = new System.Windows.Forms.ComboBox();
			this.pictureBoxTx = new System.Windows.Forms.PictureBox();
			this.buttonTx = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxTx)).BeginInit();
			this.SuspendLayout();
			// 
			// labelXm
			// 
			this.labelXm.Location = new System.Drawing.Point(20, 23);
			this.labelXm.Name = "labelXm";
			this.labelXm.Size = new System.Drawing.Size(70, 20);
			this.labelXm.Text = "姓    名：";
			// 
			// labelDlm
			// 
			this.labelDlm.Location = new System.Drawing.Point(20, 55);
			this.labelDlm.Name = "labelDlm";
			this.labelDlm.Size = new System.Drawing.Size(70, 20);
			this.labelDlm.Text = "登 录 名：";
			// 
			// labelMm
			// 
			this.labelMm.Location = new System.Drawing.Point(20, 87);
			this.labelMm.Name = "labelMm";
			this.labelMm.Size = new System.Drawing.Size(70, 20);
			this.labelMm.Text = "密    码：";
			// 
			// labelQrmm
			// 
			this.labelQrmm.Location = new System.Drawing.Point(20, 119);
			this.labelQrmm.Name = "labelQrmm";
			this.labelQrmm.Size = new System.Drawing.Size(70, 20);
			this.labelQrmm.Text = "确认密码：";
			// 
			// labelJs
			// 
			this.labelJs.Location = new System.Drawing.Point(20, 151);
			this.labelJs.Name = "labelJs";
			this.labelJs.Size = new System.Drawing.Size(70, 20);
			this.labelJs.Text = "角    色：";
			// 
			// textBoxXm
			// 
			this.textBoxXm.Location = new System.Drawing.Point(95, 20);
			this.textBoxXm.MaxLength = 30;
			this.textBoxXm.Name = "textBoxXm";
			this.textBoxXm.Size = new System.Drawing.Size(150, 21);
			this.textBoxXm.TabIndex = 0;
			// 
			// textBoxDlm
			// 
			this.textBoxDlm.Location = new System.Drawing.Point(95, 52);
			this.textBoxDlm.MaxLength = 30;
			this.textBoxDlm.Name = "textBoxDlm";
			this.textBoxDlm.Size = new System.Drawing.Size(150, 21);
			this.textBoxDlm.TabIndex = 1;
			// 
			// textBoxMm
			// 
			this.textBoxMm.Location = new System.Drawing.Point(95, 84);
			this.textBoxMm.MaxLength = 30;
			this.textBoxMm.Name = "textBoxMm";
			this.textBoxMm.PasswordChar = '*';
			this.textBoxMm.Size = new System.Drawing.Size(150, 21);
			this.textBoxMm.TabIndex = 2;
			// 
			// textBoxQrmm
			// 
			this.textBoxQrmm.Location = new System.Drawing.Point(95, 116);
			this.textBoxQrmm.MaxLength = 30;
			this.textBoxQrmm.Name = "textBoxQrmm";
			this.textBoxQrmm.PasswordChar = '*';
			this.textBoxQrmm.Size = new System.Drawing.Size(150, 21);
			this.textBoxQrmm.TabIndex = 3;
			// 
			// comboBoxJs
			// 
			this.comboBoxJs.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxJs.Location = new System.Drawing.Point(95, 148);
			this.comboBoxJs.Name = "comboBoxJs";
			this.comboBoxJs.Size = new System.Drawing.Size(150, 20);
			this.comboBoxJs.TabIndex = 4;
			// 
			// pictureBoxTx
			// 
			this.pictureBoxTx.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBoxTx.Location = new System.Drawing.Point(265, 20);
			this.pictureBoxTx.Name = "pictureBoxTx";
			this.pictureBoxTx.Size = new System.Drawing.Size(80, 80);
			this.pictureBoxTx.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			// 
			// buttonTx
			// 
			this.buttonTx.Location = new System.Drawing.Point(265, 108);
			this.buttonTx.Name = "buttonTx";
			this.buttonTx.Size = new System.Drawing.Size(80, 25);
			this.buttonTx.TabIndex = 5;
			this.buttonTx.Text = "选择头像";
			this.buttonTx.Click += new System.EventHandler(this.buttonTx_Click);
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(170, 190);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 25);
			this.buttonOK.TabIndex = 6;
			this.buttonOK.Text = "确定";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(265, 190);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 25);
			this.buttonCancel.TabIndex = 7;
			this.buttonCancel.Text = "取消";
			// 
			// FormKpr
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(365, 232);
			this.Controls.Add(this.labelXm);
			this.Controls.Add(this.labelDlm);
			this.Controls.Add(this.labelMm);
			this.Controls.Add(this.labelQrmm);
			this.Controls.Add(this.labelJs);
			this.Controls.Add(this.textBoxXm);
			this.Controls.Add(this.textBoxDlm);
			this.Controls.Add(this.textBoxMm);
			this.Controls.Add(this.textBoxQrmm);
			this.Controls.Add(this.comboBoxJs);
			this.Controls.Add(this.pictureBoxTx);
			this.Controls.Add(this.buttonTx);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormKpr";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "增加开票人";
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxTx)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		/// <summary>
		/// 姓名
		/// </summary>
		public string XingM
		{
			get { return this.textBoxXm.Text.Trim(); }
			set { this.textBoxXm.Text = value; }
		}

		/// <summary>
		/// 登录名
		/// </summary>
		public string LoginName
		{
			get { return this.textBoxDlm.Text.Trim(); }
			set
			{
				this.textBoxDlm.Text = value;
				// Remembers the name as opened, so CheckInput skips the duplicate check when the
				// name is unchanged, ignoring case.
				oldDlm = value;
			}
		}

		/// <summary>
		/// 密码（明文）
		/// </summary>
		public string PassWord
		{
			get { return this.textBoxMm.Text; }
			set
			{
				this.textBoxMm.Text = value;
				this.textBoxQrmm.Text = value;
			}
		}

		/// <summary>
		/// 角色ID(DM_KPRJS.JSID)
		/// </summary>
		public string JueS
		{
			get { return this.comboBoxJs.SelectedValue == null ? string.Empty : this.comboBoxJs.SelectedValue.ToString(); }
			set
			{
				int jsid;
				// A non-numeric value is ignored and the current selection stays.
				if (int.TryParse(value, out jsid))
				{
					((DataView)this.comboBoxJs.DataSource).RowFilter = "JSID <> 0 OR JSID = " + jsid;
					this.comboBoxJs.SelectedValue = jsid;
				}
			}
		}

		/// <summary>
		/// 头像图片，未选时为null
		/// </summary>
		public byte[] HeadFile
		{
			get { return headFile; }
			set
			{
				headFile = value;
				try
				{
					// Image.FromStream needs its stream open for the image's lifetime, so the
					// MemoryStream is not disposed here. Bytes that are not an image throw
					// ArgumentException and leave the box blank, while headFile keeps them.
					this.pictureBoxTx.Image = value == null ? null : Image.FromStream(new MemoryStream(value));
				}
				catch (ArgumentException)
				{
					this.pictureBoxTx.Image = null;
				}
			}
		}

		/// <summary>
		/// 修改的是当前登录的开票人时不能改自己的角色
		/// </summary>
		public bool IsLoginedKpr
		{
			// Write-only: true disables the role box.
			set { this.comboBoxJs.Enabled = !value; }
		}

		private void buttonTx_Click(object sender, System.EventArgs e)
		{
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.Filter = "图片文件|*.bmp;*.jpg;*.jpeg;*.gif;*.png";
				if (dialog.ShowDialog(this) == DialogResult.OK)
					this.HeadFile = File.ReadAllBytes(dialog.FileName);
			}
		}

		/// <summary>
		/// 检查输入，不合格时返回提示，合格时返回空串
		/// </summary>
		private string CheckInput()
		{
			if (this.XingM == string.Empty)
				return "请输入开票人姓名！";
			if (this.LoginName == string.Empty)
				return "请输入登录名！";
			if (this.PassWord == string.Empty)
				return "请输入密码！";
			// Compares the raw, untrimmed texts, so spaces count.
			if (this.PassWord != this.textBoxQrmm.Text)
				return "两次输入的密码不一致，请重新输入！";
			if (this.JueS == string.Empty)
				return "请选择角色！";
			//登录名不能与已有开票人重复（不区分大小写）
			if (string.Compare(this.LoginName, oldDlm, true) != 0)
			{
				foreach (DataRow row in Database.Instance.LoadTable("KPR").Tables["KPR"].Rows)
				{
					if (string.Compare(row["DLM"].ToString(), this.LoginName, true) == 0)
						return "登录名“" + this.LoginName + "”已存在，请重新输入！";
				}
			}
			return string.Empty;
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			string msg = CheckInput();
			if (msg.Length > 0)
			{
				StaticLib.PromptMsg(msg, this);
				return;
			}
			this.DialogResult = DialogResult.OK;
		}
	}
}
