/*
 * Modal dialog that shows an error text in a read-only box under a red heading. The caller sets
 * ExcepMessage before showing it, and the dialog result tells which button closed it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Selvoza.Ralnevio
{
	/// <summary>
	/// Summary description for FormSystemException.
	/// </summary>
	public class FormSystemException : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button buttonLXZXKE;
		private System.Windows.Forms.Button buttonOK;

		private System.Windows.Forms.RichTextBox richTextBoxErrMsg;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private string excepMessage = string.Empty;
		private string moduleName = string.Empty;

		public FormSystemException()
		{
			InitializeComponent();
			// This runs after InitializeComponent, so it replaces the designer's fixed title with
			// one that ends in the product name.
			this.Text = "提示 - " + Application.ProductName;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.buttonLXZXKE = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.buttonOK = new System.Windows.Forms.Button();
			this.richTextBoxErrMsg = new System.Windows.Forms.RichTextBox();
			this.SuspendLayout();
			// 
			// buttonLXZXKE
			// 
			this.buttonLXZXKE.BackColor = System.Drawing.Color.YellowGreen;
			this.buttonLXZXKE.Location = new System.Drawing.Point(174, 105);
			this.buttonLXZXKE.Name = "buttonLXZXKE";
			this.buttonLXZXKE.Size = new System.Drawing.Size(87, 23);
			this.buttonLXZXKE.TabIndex = 0;
			this.buttonLXZXKE.Text = "联系在线客服";
			this.buttonLXZXKE.Click += new System.EventHandler(this.buttonLXZXKF_Click);
			// 
			// label1
			// 
			this.label1.ForeColor = System.Drawing.Color.Red;
			this.label1.Location = new System.Drawing.Point(6, 2);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(123, 23);
			this.label1.TabIndex = 2;
			this.label1.Text = "应用程序系统报错：";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// buttonOK
			// 
			this.buttonOK.BackColor = System.Drawing.Color.YellowGreen;
			this.buttonOK.Location = new System.Drawing.Point(101, 105);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(48, 23);
			this.buttonOK.TabIndex = 4;
			this.buttonOK.Text = "确定";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// richTextBoxErrMsg
			// 
			this.richTextBoxErrMsg.BackColor = System.Drawing.Color.WhiteSmoke;
			this.richTextBoxErrMsg.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.richTextBoxErrMsg.Cursor = System.Windows.Forms.Cursors.Default;
			this.richTextBoxErrMsg.Location = new System.Drawing.Point(7, 25);
			this.richTextBoxErrMsg.Name = "richTextBoxErrMsg";
			this.richTextBoxErrMsg.ReadOnly = true;
			this.richTextBoxErrMsg.Size = new System.Drawing.Size(253, 72);
			this.richTextBoxErrMsg.TabIndex = 1;
			this.richTextBoxErrMsg.Text = "";
			// 
			// FormSystemException
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BackColor = System.Drawing.Color.LightGray;
			this.ClientSize = new System.Drawing.Size(266, 132);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.richTextBoxErrMsg);
			this.Controls.Add(this.buttonLXZXKE);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormSystemException";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "提示 - 统一开票";
			this.Load += new System.EventHandler(this.FormSystemException_Load);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Write-only property. Setting it shows the text in the read-only box and also keeps a
		/// copy in excepMessage.
		/// </summary>
		public string ExcepMessage
		{
			set
			{
				richTextBoxErrMsg.Text = value;
				excepMessage = value;
			}
		}

		/// <summary>
		/// module name,like app can get this name
		/// </summary>
		
		public string ModuleName
		{
			set
			{
				moduleName = value;
			}
		}

		/// <summary>
		/// The visible button returns Cancel rather than OK, and closing the window also gives
		/// Cancel.
		/// </summary>
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// The support button is the only path that returns OK.
		/// </summary>
		private void buttonLXZXKF_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
		}

		private void FormSystemException_Load(object sender, System.EventArgs e)
		{
			// The support button is hidden on every load, so this dialog never returns OK from a
			// click.
			buttonLXZXKE.Visible = false;
		}
	}
}
