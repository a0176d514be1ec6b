using System;
using System.Data;
using System.Windows.Forms;
using Selvoza.Data;
using Selvoza.Lib;

namespace Selvoza.Ralnevio.Setup
{
	/// <summary>
	/// 设置密码保护前验证开票人的密码
	/// </summary>
	public class FormValidatePass : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelMm;
		private System.Windows.Forms.TextBox textBoxMm;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		/// <summary>
		/// Stays -1 until the caller sets Kprid.
		/// </summary>
		private int kprid = -1;

		public FormValidatePass()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.labelMm = new System.Windows.Forms.Label();
			this.textBoxMm = new System.Windows.Forms.TextBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelMm
			// 
			this.labelMm.Location = new System.Drawing.Point(20, 23);
			this.labelMm.Name = "labelMm";
			this.labelMm.Size = new System.Drawing.Size(70, 20);
			this.labelMm.Text = "密    码：";
			// 
			// textBoxMm
			// 
			this.textBoxMm.Location = new System.Drawing.Point(95, 20);
			this.textBoxMm.MaxLength = 30;
			this.textBoxMm.Name = "textBoxMm";
			this.textBoxMm.PasswordChar = '*';
			this.textBoxMm.Size = new System.Drawing.Size(180, 21);
			this.textBoxMm.TabIndex = 0;
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(105, 58);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 25);
			this.buttonOK.TabIndex = 1;
			this.buttonOK.Text = "确定";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(200, 58);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 25);
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "取消";
			// 
			// FormValidatePass
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(300, 100);
			this.Controls.Add(this.labelMm);
			this.Controls.Add(this.textBoxMm);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormValidatePass";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "验证密码";
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// 要验证密码的开票人ID
		/// </summary>
		public int Kprid
		{
			get { return kprid; }
			set { kprid = value; }
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// A missing row and a null password both count as a wrong password. The decrypted
			// value is compared with the untrimmed input.
			DataRow[] rows = Database.Instance.LoadTable("KPR").Tables["KPR"].Select("KPRID = " + kprid);
			if (rows.Length == 0 || rows[0]["PASSWORD"] == DBNull.Value || StaticLib.Decrypt(rows[0]["PASSWORD"].ToString()) != this.textBoxMm.Text)
			{
				StaticLib.PromptMsg("密码不正确，请重新输入！", this);
				// Selects the text so a retry overwrites it.
				this.textBoxMm.SelectAll();
				this.textBoxMm.Focus();
				return;
			}
			this.DialogResult = DialogResult.OK;
		}
	}
}
