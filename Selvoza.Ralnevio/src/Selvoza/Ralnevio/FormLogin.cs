using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Selvoza.Data;
using Selvoza.Lib;

namespace Selvoza.Ralnevio
{
	/// <summary>
	/// 开票人登录
	/// </summary>
	public class FormLogin : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelDLM;
		private System.Windows.Forms.Label labelPassword;
		private System.Windows.Forms.TextBox textBoxDLM;
		private System.Windows.Forms.TextBox textBoxPassword;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;

		public FormLogin()
		{
			InitializeComponent();
			this.Text = "登录 - " + Application.ProductName;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.labelDLM = new System.Windows.Forms.Label();
			this.labelPassword = new System.Windows.Forms.Label();
			this.textBoxDLM = new System.Windows.Forms.TextBox();
			this.textBoxPassword = new System.Windows.Forms.TextBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelDLM
			// 
			this.labelDLM.Location = new System.Drawing.Point(20, 23);
			this.labelDLM.Name = "labelDLM";
			this.labelDLM.Size = new System.Drawing.Size(70, 20);
			this.labelDLM.Text = "登录名：";
			// 
			// labelPassword
			// 
			this.labelPassword.Location = new System.Drawing.Point(20, 58);
			this.labelPassword.Name = "labelPassword";
			this.labelPassword.Size = new System.Drawing.Size(70, 20);
			this.labelPassword.Text = "密  码：";
			// 
			// textBoxDLM
			// 
			this.textBoxDLM.Location = new System.Drawing.Point(95, 20);
			this.textBoxDLM.MaxLength = 30;
			this.textBoxDLM.Name = "textBoxDLM";
			this.textBoxDLM.Size = new System.Drawing.Size(170, 21);
			this.textBoxDLM.TabIndex = 0;
			// 
			// textBoxPassword
			// 
			this.textBoxPassword.Location = new System.Drawing.Point(95, 55);
			this.textBoxPassword.MaxLength = 30;
			this.textBoxPassword.Name = "textBoxPassword";
			this.textBoxPassword.PasswordChar = '*';
			this.textBoxPassword.Size = new System.Drawing.Size(170, 21);
			this.textBoxPassword.TabIndex = 1;
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(95, 95);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 25);
			this.buttonOK.TabIndex = 2;
			this.buttonOK.Text = "登录";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(190, 95);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 25);
			this.buttonCancel.TabIndex = 3;
			this.buttonCancel.Text = "取消";
			// 
			// FormLogin
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(290, 140);
			this.Controls.Add(this.labelDLM);
			this.Controls.Add(this.labelPassword);
			this.Controls.Add(this.textBoxDLM);
			this.Controls.Add(this.textBoxPassword);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormLogin";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		/// <summary>
		/// 按登录名和密码查找开票人，找到时设置当前登录的开票人
		/// </summary>
		/// <returns>登录名和密码是否正确</returns>
		public static bool Login(string dlm, string password)
		{
			if (dlm == null || dlm.Trim() == string.Empty)
				return false;
			DataSet dataSet = new DataSet();
			Database.Instance.LoadTable(dataSet, "KPR", "SELECT KPRID, XM, DLM, PASSWORD, KPRJS, TX FROM KPR", null);
			foreach (DataRow row in dataSet.Tables["KPR"].Rows)
			{
				// The trimmed input is compared case-insensitively, and the first matching row
				// decides, so a wrong password fails even if a later row has the same login name.
				if (string.Compare(row["DLM"].ToString(), dlm.Trim(), true) != 0)
					continue;
				// A row with no stored password never logs in.
				if (row["PASSWORD"] == DBNull.Value || StaticLib.Decrypt(row["PASSWORD"].ToString()) != password)
					return false;

				ApplicationManager manager = ApplicationManager.Instance;
				manager.LoginKPRID = (int)row["KPRID"];
				// A null role is recorded as -1.
				manager.LoginKPRJS = row["KPRJS"] == DBNull.Value ? -1 : (int)row["KPRJS"];
				manager.LoginUserName = row["XM"].ToString();
				if (row["TX"] != DBNull.Value)
					manager.LoginHead = (byte[])row["TX"];
				return true;
			}
			return false;
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			if (textBoxDLM.Text.Trim() == string.Empty)
			{
				MessageBox.Show(this, "请输入登录名。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				textBoxDLM.Focus();
				return;
			}
			if (!Login(textBoxDLM.Text, textBoxPassword.Text))
			{
				MessageBox.Show(this, "登录名或密码不正确。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				textBoxPassword.SelectAll();
				textBoxPassword.Focus();
				return;
			}
			this.DialogResult = DialogResult.OK;
		}
	}
}
