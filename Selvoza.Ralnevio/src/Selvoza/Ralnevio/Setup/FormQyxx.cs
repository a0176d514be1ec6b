using System;
using System.Windows.Forms;

namespace Selvoza.Ralnevio.Setup
{
	/// <summary>
	/// 编辑企业信息
	/// </summary>
	public class FormQyxx : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label[] labels;
		private System.Windows.Forms.TextBox[] textBoxes;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;

		public FormQyxx()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			string[] captions = new string[] { "工商注册号：", "开户银行：", "Bank of Deposit：", "SWIFT CODE：", "银行账号：", "注册地址：", "Address：", "电话：", "传真：" };
			int[] maxLengths = new int[] { 50, 100, 100, 30, 50, 200, 200, 30, 30 };
			this.labels = new System.Windows.Forms.Label[captions.Length];
			this.textBoxes = new System.Windows.Forms.TextBox[captions.Length];
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			for (int i = 0; i < captions.Length; i++)
			{
				this.labels[i] = new System.Windows.Forms.Label();
				this.labels[i].Location = new System.Drawing.Point(16, 19 + i * 29);
				this.labels[i].Size = new System.Drawing.Size(112, 16);
				this.labels[i].Text = captions[i];
				this.textBoxes[i] = new System.Windows.Forms.TextBox();
				this.textBoxes[i].Location = new System.Drawing.Point(128, 16 + i * 29);
				this.textBoxes[i].MaxLength = maxLengths[i];
				this.textBoxes[i].Size = new System.Drawing.Size(248, 21);
				this.textBoxes[i].TabIndex = i;
				this.Controls.Add(this.labels[i]);
				this.Controls.Add(this.textBoxes[i]);
			}
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(112, 280);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 25);
			this.buttonOK.TabIndex = 9;
			this.buttonOK.Text = "确定";
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(208, 280);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 25);
			this.buttonCancel.TabIndex = 10;
			this.buttonCancel.Text = "取消";
			// 
			// FormQyxx
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(396, 320);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormQyxx";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "企业信息";
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Each index must match the caption order above; reordering the captions shifts which
		/// field is read.
		/// </summary>
		public string GSZCH { get { return this.textBoxes[0].Text.Trim(); } set { this.textBoxes[0].Text = value; } }
		public string KHYH_ZH { get { return this.textBoxes[1].Text.Trim(); } set { this.textBoxes[1].Text = value; } }
		public string KHYH_EN { get { return this.textBoxes[2].Text.Trim(); } set { this.textBoxes[2].Text = value; } }
		public string SWIFTCODE { get { return this.textBoxes[3].Text.Trim(); } set { this.textBoxes[3].Text = value; } }
		public string YHZH { get { return this.textBoxes[4].Text.Trim(); } set { this.textBoxes[4].Text = value; } }
		public string ZCDZ_ZH { get { return this.textBoxes[5].Text.Trim(); } set { this.textBoxes[5].Text = value; } }
		public string ZCDZ_EN { get { return this.textBoxes[6].Text.Trim(); } set { this.textBoxes[6].Text = value; } }
		public string TEL { get { return this.textBoxes[7].Text.Trim(); } set { this.textBoxes[7].Text = value; } }
		public string Fax { get { return this.textBoxes[8].Text.Trim(); } set { this.textBoxes[8].Text = value; } }
	}
}
