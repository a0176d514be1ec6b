using System;
using System.Windows.Forms;
using Selvoza.Lib;

namespace Selvoza.Ralnevio.Setup
{
	/// <summary>
	/// 开票机编号和名称
	/// </summary>
	public class FormKpjsz : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelBjbh;
		private System.Windows.Forms.Label labelBjmc;
		private System.Windows.Forms.TextBox textBoxBjbh;
		private System.Windows.Forms.TextBox textBoxBjmc;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;

		public FormKpjsz()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.labelBjbh = new System.Windows.Forms.Label();
			this.labelBjmc = new System.Windows.Forms.Label();
			this.textBoxBjbh = new System.Windows.Forms.TextBox();
			this.textBoxBjmc = new System.Windows.Forms.TextBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelBjbh
			// 
			this.labelBjbh.Location = new System.Drawing.Point(20, 23);
			this.labelBjbh.Name = "labelBjbh";
			this.labelBjbh.Size = new System.Drawing.Size(70, 20);
			this.labelBjbh.Text = "编    号：";
			// 
			// labelBjmc
			// 
			this.labelBjmc.Location = new System.Drawing.Point(20, 53);
			this.labelBjmc.Name = "labelBjmc";
			this.labelBjmc.Size = new System.Drawing.Size(70, 20);
			this.labelBjmc.Text = "名    称：";
			// 
			// textBoxBjbh
			// 
			this.textBoxBjbh.Location = new System.Drawing.Point(95, 20);
			this.textBoxBjbh.MaxLength = 20;
			this.textBoxBjbh.Name = "textBoxBjbh";
			this.textBoxBjbh.Size = new System.Drawing.Size(180, 21);
			this.textBoxBjbh.TabIndex = 0;
			// 
			// textBoxBjmc
			// 
			this.textBoxBjmc.Location = new System.Drawing.Point(95, 50);
			this.textBoxBjmc.MaxLength = 50;
			this.textBoxBjmc.Name = "textBoxBjmc";
			this.textBoxBjmc.Size = new System.Drawing.Size(180, 21);
			this.textBoxBjmc.TabIndex = 1;
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(105, 88);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 25);
			this.buttonOK.TabIndex = 2;
			this.buttonOK.Text = "确定";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(200, 88);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 25);
			this.buttonCancel.TabIndex = 3;
			this.buttonCancel.Text = "取消";
			// 
			// FormKpjsz
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(300, 130);
			this.Controls.Add(this.labelBjbh);
			this.Controls.Add(this.labelBjmc);
			this.Controls.Add(this.textBoxBjbh);
			this.Controls.Add(this.textBoxBjmc);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormKpjsz";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "开票机设置";
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// 开票机编号
		/// </summary>
		public string BJBH
		{
			get { return this.textBoxBjbh.Text.Trim(); }
			set { this.textBoxBjbh.Text = value; }
		}

		/// <summary>
		/// 开票机名称
		/// </summary>
		public string BJMC
		{
			get { return this.textBoxBjmc.Text.Trim(); }
			set { this.textBoxBjmc.Text = value; }
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// Only the number is required. The name may be left empty, and this dialog checks
			// neither field for duplicates.
			if (this.BJBH == string.Empty)
			{
				StaticLib.PromptMsg("请输入开票机编号！", this);
				return;
			}
			this.DialogResult = DialogResult.OK;
		}
	}
}
