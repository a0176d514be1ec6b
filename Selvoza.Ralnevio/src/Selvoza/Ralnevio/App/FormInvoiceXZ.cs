using System;
using System.Windows.Forms;
using Selvoza.Lib;

namespace Selvoza.Ralnevio.App
{
	/// <summary>
	/// 输入一张发票的代码和号码（退票的原发票、重打的发票）
	/// </summary>
	public class FormInvoiceXZ : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelFpdm;
		private System.Windows.Forms.Label labelFphm;
		private System.Windows.Forms.TextBox textBoxFpdm;
		private System.Windows.Forms.TextBox textBoxFphm;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;

		public FormInvoiceXZ(string title)
		{
			InitializeComponent();
			this.Text = title;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.labelFpdm = new System.Windows.Forms.Label();
			this.labelFphm = new System.Windows.Forms.Label();
			this.textBoxFpdm = new System.Windows.Forms.TextBox();
			this.textBoxFphm = new System.Windows.Forms.TextBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelFpdm
			// 
			this.labelFpdm.Location = new System.Drawing.Point(20, 23);
			this.labelFpdm.Name = "labelFpdm";
			this.labelFpdm.Size = new System.Drawing.Size(70, 20);
			this.labelFpdm.Text = "发票代码：";
			// 
			// labelFphm
			// 
			this.labelFphm.Location = new System.Drawing.Point(20, 55);
			this.labelFphm.Name = "labelFphm";
			this.labelFphm.Size = new System.Drawing.Size(70, 20);
			this.labelFphm.Text = "发票号码：";
			// 
			// textBoxFpdm
			// 
			this.textBoxFpdm.Location = new System.Drawing.Point(95, 20);
			this.textBoxFpdm.MaxLength = 12;
			this.textBoxFpdm.Name = "textBoxFpdm";
			this.textBoxFpdm.Size = new System.Drawing.Size(150, 21);
			this.textBoxFpdm.TabIndex = 0;
			// 
			// textBoxFphm
			// 
			this.textBoxFphm.Location = new System.Drawing.Point(95, 52);
			this.textBoxFphm.MaxLength = 8;
			this.textBoxFphm.Name = "textBoxFphm";
			this.textBoxFphm.Size = new System.Drawing.Size(150, 21);
			this.textBoxFphm.TabIndex = 1;
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(75, 92);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 25);
			this.buttonOK.TabIndex = 2;
			this.buttonOK.Text = "确定";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(170, 92);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 25);
			this.buttonCancel.TabIndex = 3;
			this.buttonCancel.Text = "取消";
			// 
			// FormInvoiceXZ
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(270, 134);
			this.Controls.Add(this.labelFpdm);
			this.Controls.Add(this.labelFphm);
			this.Controls.Add(this.textBoxFpdm);
			this.Controls.Add(this.textBoxFphm);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormInvoiceXZ";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		/// <summary>
		/// 发票代码
		/// </summary>
		public string FPDM
		{
			get { return this.textBoxFpdm.Text.Trim(); }
		}

		/// <summary>
		/// 发票号码（8位）
		/// </summary>
		public string FPHM
		{
			// Padded to 8 digits, so "123" becomes "00000123", to match stored numbers.
			get { return this.textBoxFphm.Text.Trim().PadLeft(8, '0'); }
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// Tests the raw text because the padded FPHM is never empty ("" pads to "00000000").
			if (this.FPDM == string.Empty || this.textBoxFphm.Text.Trim() == string.Empty)
			{
				StaticLib.PromptMsg("请输入发票代码和发票号码！", this);
				return;
			}
			this.DialogResult = DialogResult.OK;
		}
	}
}
