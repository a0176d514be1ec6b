using System;
using System.Windows.Forms;
using Selvoza.Lib;

namespace Selvoza.Ralnevio.Setup
{
	/// <summary>
	/// 修改admin开票人：姓名、密码和密码保护问题（登录名和角色不能改）
	/// </summary>
	public class FormUpdateAdmin : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelXm;
		private System.Windows.Forms.Label labelMm;
		private System.Windows.Forms.Label labelQrmm;
		private System.Windows.Forms.Label labelWt;
		private System.Windows.Forms.Label labelDa;
		private System.Windows.Forms.TextBox textBoxXm;
		private System.Windows.Forms.TextBox textBoxMm;
		private System.Windows.Forms.TextBox textBoxQrmm;
		private System.Windows.Forms.ComboBox comboBoxWt;
		private System.Windows.Forms.TextBox textBoxDa;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;

		public FormUpdateAdmin()
		{
			InitializeComponent();
			// Uses the same list as FormSetMMBH, so the IDs agree between the two forms.
			this.comboBoxWt.Items.AddRange(FormSetMMBH.MMWT);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.labelXm = new System.Windows.Forms.Label();
			this.labelMm = new System.Windows.Forms.Label();
			this.labelQrmm = new System.Windows.Forms.Label();
			this.labelWt = new System.Windows.Forms.Label();
			this.labelDa = new System.Windows.Forms.Label();
			this.textBoxXm = new System.Windows.Forms.TextBox();
			this.textBoxMm = new System.Windows.Forms.TextBox();
			this.textBoxQrmm = new System.Windows.Forms.TextBox();
			this.comboBoxWt = new System.Windows.Forms.ComboBox();
			this.textBoxDa = new System.Windows.Forms.TextBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelXm
			// 
			this.labelXm.Location = new System.Drawing.Point(20, 23);
			this.labelXm.Name = "labelXm";
			this.labelXm.Size = new System.Drawing.Size(90, 20);
			this.labelXm.Text = "姓    名：";
			// 
			// labelMm
			// 
			this.labelMm.Location = new System.Drawing.Point(20, 55);
			this.labelMm.Name = "labelMm";
			this.labelMm.Size = new System.Drawing.Size(90, 20);
			this.labelMm.Text = "密    码：";
			// 
			// labelQrmm
			// 
			this.labelQrmm.Location = new System.Drawing.Point(20, 87);
			this.labelQrmm.Name = "labelQrmm";
			this.labelQrmm.Size = new System.Drawing.Size(90, 20);
			this.labelQrmm.Text = "确认密码：";
			// 
			// labelWt
			// 
			this.labelWt.Location = new System.Drawing.Point(20, 119);
			this.labelWt.Name = "labelWt";
			this.labelWt.Size = new System.Drawing.Size(90, 20);
			this.labelWt.Text = "密码保护问题：";
			// 
			// labelDa
			// 
			this.labelDa.Location = new System.Drawing.Point(20, 151);
			this.labelDa.Name = "labelDa";
			this.labelDa.Size = new System.Drawing.Size(90, 20);
			this.labelDa.Text = "答    案：";
			// 
			// textBoxXm
			// 
			this.textBoxXm.Location = new System.Drawing.Point(115, 20);
			this.textBoxXm.MaxLength = 30;
			this.textBoxXm.Name = "textBoxXm";
			this.textBoxXm.Size = new System.Drawing.Size(180, 21);
			this.textBoxXm.TabIndex = 0;
			// 
			// textBoxMm
			// 
			this.textBoxMm.Location = new System.Drawing.Point(115, 52);
			this.textBoxMm.MaxLength = 30;
			this.textBoxMm.Name = "textBoxMm";
			this.textBoxMm.PasswordChar = '*';
			this.textBoxMm.Size = new System.Drawing.Size(180, 21);
			this.textBoxMm.TabIndex = 1;
			// 
			// textBoxQrmm
			// 
			this.textBoxQrmm.Location = new System.Drawing.Point(115, 84);
			this.textBoxQrmm.MaxLength = 30;
			this.textBoxQrmm.Name = "textBoxQrmm";
			this.textBoxQrmm.PasswordChar = '*';
			this.textBoxQrmm.Size = new System.Drawing.Size(180, 21);
			this.textBoxQrmm.TabIndex = 2;
			// 
			// comboBoxWt
			// 
			this.comboBoxWt.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxWt.Location = new System.Drawing.Point(115, 116);
			this.comboBoxWt.Name = "comboBoxWt";
			this.comboBoxWt.Size = new System.Drawing.Size(180, 20);
			this.comboBoxWt.TabIndex = 3;
			// 
			// textBoxDa
			// 
			this.textBoxDa.Location = new System.Drawing.Point(115, 148);
			this.textBoxDa.MaxLength = 100;
			this.textBoxDa.Name = "textBoxDa";
			this.textBoxDa.Size = new System.Drawing.Size(180, 21);
			this.textBoxDa.TabIndex = 4;
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(125, 190);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 25);
			this.buttonOK.TabIndex = 5;
			this.buttonOK.Text = "确定";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(220, 190);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 25);
			this.buttonCancel.TabIndex = 6;
			this.buttonCancel.Text = "取消";
			// 
			// FormUpdateAdmin
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(320, 232);
			this.Controls.Add(this.labelXm);
			this.Controls.Add(this.labelMm);
			this.Controls.Add(this.labelQrmm);
			this.Controls.Add(this.labelWt);
			this.Controls.Add(this.labelDa);
			this.Controls.Add(this.textBoxXm);
			this.Controls.Add(this.textBoxMm);
			this.Controls.Add(this.textBoxQrmm);
			this.Controls.Add(this.comboBoxWt);
			this.Controls.Add(this.textBoxDa);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormUpdateAdmin";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "修改admin开票人";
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
		/// 密码（明文）
		/// </summary>
		public string Password
		{
			get { return this.textBoxMm.Text; }
			set
			{
				this.textBoxMm.Text = value;
				this.textBoxQrmm.Text = value;
			}
		}

		/// <summary>
		/// 密码保护问题ID，见FormSetMMBH.MMWT
		/// </summary>
		public short MMWTID
		{
			// With no selection this gives 0; buttonOK blocks that.
			get { return (short)(this.comboBoxWt.SelectedIndex + 1); }
			// IDs outside 1..MMWT.Length clear the selection; for example, 3 selects index 2.
			set { this.comboBoxWt.SelectedIndex = value >= 1 && value <= FormSetMMBH.MMWT.Length ? value - 1 : -1; }
		}

		/// <summary>
		/// 密码保护答案
		/// </summary>
		public string MMWTDA
		{
			get { return this.textBoxDa.Text.Trim(); }
			set { this.textBoxDa.Text = value; }
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			string msg = string.Empty;
			// Only the first failing check is shown, in field order.
			if (this.XingM == string.Empty)
				msg = "请输入姓名！";
			else if (this.Password == string.Empty)
				msg = "请输入密码！";
			else if (this.Password != this.textBoxQrmm.Text)
				msg = "两次输入的密码不一致，请重新输入！";
			else if (this.comboBoxWt.SelectedIndex < 0 || this.MMWTDA == string.Empty)
				msg = "请选择密码保护问题并输入答案！";
			if (msg.Length > 0)
			{
				StaticLib.PromptMsg(msg, this);
				return;
			}
			this.DialogResult = DialogResult.OK;
		}
	}
}
