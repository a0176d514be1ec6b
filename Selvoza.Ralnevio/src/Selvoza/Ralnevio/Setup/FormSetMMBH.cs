using System;
using System.Windows.Forms;
using Selvoza.Lib;

namespace Selvoza.Ralnevio.Setup
{
	/// <summary>
	/// 设置密码保护问题和答案
	/// </summary>
	public class FormSetMMBH : System.Windows.Forms.Form
	{
		/// <summary>
		/// 密码保护问题，KPR.MMWTID 为下标加1
		/// </summary>
		public static readonly string[] MMWT = new string[] { "我的出生地是？", "我母亲的姓名是？", "我父亲的姓名是？", "我就读的小学是？", "我最喜欢的颜色是？" };

		private System.Windows.Forms.Label labelWt;
		private System.Windows.Forms.Label labelDa;
		private System.Windows.Forms.ComboBox comboBoxWt;
		private System.Windows.Forms.TextBox textBoxDa;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;

		public FormSetMMBH()
		{
			InitializeComponent();
			// The list order follows MMWT, so SelectedIndex + 1 is the stored question ID.
			// Reordering MMWT changes the meaning of IDs already saved.
			this.comboBoxWt.Items.AddRange(MMWT);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.labelWt = new System.Windows.Forms.Label();
			this.labelDa = new System.Windows.Forms.Label();
			this.comboBoxWt = new System.Windows.Forms.ComboBox();
			this.textBoxDa = new System.Windows.Forms.TextBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelWt
			// 
			this.labelWt.Location = new System.Drawing.Point(20, 23);
			this.labelWt.Name = "labelWt";
			this.labelWt.Size = new System.Drawing.Size(70, 20);
			this.labelWt.Text = "问    题：";
			// 
			// labelDa
			// 
			this.labelDa.Location = new System.Drawing.Point(20, 55);
			this.labelDa.Name = "labelDa";
			this.labelDa.Size = new System.Drawing.Size(70, 20);
			this.labelDa.Text = "答    案：";
			// 
			// comboBoxWt
			// 
			this.comboBoxWt.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxWt.Location = new System.Drawing.Point(95, 20);
			this.comboBoxWt.Name = "comboBoxWt";
			this.comboBoxWt.Size = new System.Drawing.Size(180, 20);
			this.comboBoxWt.TabIndex = 0;
			// 
			// textBoxDa
			// 
			this.textBoxDa.Location = new System.Drawing.Point(95, 52);
			this.textBoxDa.MaxLength = 100;
			this.textBoxDa.Name = "textBoxDa";
			this.textBoxDa.Size = new System.Drawing.Size(180, 21);
			this.textBoxDa.TabIndex = 1;
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(105, 90);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 25);
			this.buttonOK.TabIndex = 2;
			this.buttonOK.Text = "确定";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(200, 90);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 25);
			this.buttonCancel.TabIndex = 3;
			this.buttonCancel.Text = "取消";
			// 
			// FormSetMMBH
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(300, 132);
			this.Controls.Add(this.labelWt);
			this.Controls.Add(this.labelDa);
			this.Controls.Add(this.comboBoxWt);
			this.Controls.Add(this.textBoxDa);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormSetMMBH";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "密码保护";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		/// <summary>
		/// 密码保护问题ID
		/// </summary>
		public string MMBHWTID
		{
			// With nothing selected this gives "0"; buttonOK refuses that case before closing with
			// OK.
			get { return (this.comboBoxWt.SelectedIndex + 1).ToString(); }
		}

		/// <summary>
		/// 密码保护答案
		/// </summary>
		public string MMBHWTDA
		{
			get { return this.textBoxDa.Text.Trim(); }
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			if (this.comboBoxWt.SelectedIndex < 0 || this.MMBHWTDA == string.Empty)
			{
				StaticLib.PromptMsg("请选择密码保护问题并输入答案！", this);
				return;
			}
			this.DialogResult = DialogResult.OK;
		}
	}
}
