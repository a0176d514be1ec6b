using System;
using System.Windows.Forms;
using Selvoza.Lib;

namespace Selvoza.Ralnevio.Setup
{
	/// <summary>
	/// 录入一卷期初发票簿：发票代码、起止号码、份数、购票日期
	/// </summary>
	public class FormFpb : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelFpdm;
		private System.Windows.Forms.Label labelFphq;
		private System.Windows.Forms.Label labelFphz;
		private System.Windows.Forms.Label labelFs;
		private System.Windows.Forms.Label labelGprq;
		private System.Windows.Forms.TextBox textBoxFpdm;
		private System.Windows.Forms.TextBox textBoxFphq;
		private System.Windows.Forms.TextBox textBoxFphz;
		private System.Windows.Forms.TextBox textBoxFs;
		private System.Windows.Forms.DateTimePicker dateTimePickerGprq;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;

		public FormFpb()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.labelFpdm = new System.Windows.Forms.Label();
			this.labelFphq = new System.Windows.Forms.Label();
			this.labelFphz = new System.Windows.Forms.Label();
			this.labelFs = new System.Windows.Forms.Label();
			this.labelGprq = new System.Windows.Forms.Label();
			this.textBoxFpdm = new System.Windows.Forms.TextBox();
			this.textBoxFphq = new System.Windows.Forms.TextBox();
			this.textBoxFphz = new System.Windows.Forms.TextBox();
			this.textBoxFs = new System.Windows.Forms.TextBox();
			this.dateTimePickerGprq = new System.Windows.Forms.DateTimePicker();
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
			// labelFphq
			// 
			this.labelFphq.Location = new System.Drawing.Point(20, 55);
			this.labelFphq.Name = "labelFphq";
			this.labelFphq.Size = new System.Drawing.Size(70, 20);
			this.labelFphq.Text = "起始号码：";
			// 
			// labelFphz
			// 
			this.labelFphz.Location = new System.Drawing.Point(20, 87);
			this.labelFphz.Name = "labelFphz";
			this.labelFphz.Size = new System.Drawing.Size(70, 20);
			this.labelFphz.Text = "截止号码：";
			// 
			// labelFs
			// 
			this.labelFs.Location = new System.Drawing.Point(20, 119);
			this.labelFs.Name = "labelFs";
			this.labelFs.Size = new System.Drawing.Size(70, 20);
			this.labelFs.Text = "份    数：";
			// 
			// labelGprq
			// 
			this.labelGprq.Location = new System.Drawing.Point(20, 151);
			this.labelGprq.Name = "labelGprq";
			this.labelGprq.Size = new System.Drawing.Size(70, 20);
			this.labelGprq.Text = "购票日期：";
			// 
			// textBoxFpdm
			// 
			this.textBoxFpdm.Location = new System.Drawing.Point(95, 20);
			this.textBoxFpdm.MaxLength = 12;
			this.textBoxFpdm.Name = "textBoxFpdm";
			this.textBoxFpdm.Size = new System.Drawing.Size(150, 21);
			this.textBoxFpdm.TabIndex = 0;
			// 
			// textBoxFphq
			// 
			this.textBoxFphq.Location = new System.Drawing.Point(95, 52);
			this.textBoxFphq.MaxLength = 8;
			this.textBoxFphq.Name = "textBoxFphq";
			this.textBoxFphq.Size = new System.Drawing.Size(150, 21);
			this.textBoxFphq.TabIndex = 1;
			this.textBoxFphq.TextChanged += new System.EventHandler(this.textBoxFph_TextChanged);
			// 
			// textBoxFphz
			// 
			this.textBoxFphz.Location = new System.Drawing.Point(95, 84);
			this.textBoxFphz.MaxLength = 8;
			this.textBoxFphz.Name = "textBoxFphz";
			this.textBoxFphz.Size = new System.Drawing.Size(150, 21);
			this.textBoxFphz.TabIndex = 2;
			this.textBoxFphz.TextChanged += new System.EventHandler(this.textBoxFph_TextChanged);
			// 
			// textBoxFs
			// 
			this.textBoxFs.Location = new System.Drawing.Point(95, 116);
			this.textBoxFs.Name = "textBoxFs";
			this.textBoxFs.ReadOnly = true;
			this.textBoxFs.Size = new System.Drawing.Size(150, 21);
			this.textBoxFs.TabStop = false;
			// 
			// dateTimePickerGprq
			// 
			this.dateTimePickerGprq.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dateTimePickerGprq.Location = new System.Drawing.Point(95, 148);
			this.dateTimePickerGprq.Name = "dateTimePickerGprq";
			this.dateTimePickerGprq.Size = new System.Drawing.Size(150, 21);
			this.dateTimePickerGprq.TabIndex = 3;
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(75, 190);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 25);
			this.buttonOK.TabIndex = 4;
			this.buttonOK.Text = "确定";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(170, 190);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 25);
			this.buttonCancel.TabIndex = 5;
			this.buttonCancel.Text = "取消";
			// 
			// FormFpb
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(270, 232);
			this.Controls.Add(this.labelFpdm);
			this.Controls.Add(this.labelFphq);
			this.Controls.Add(this.labelFphz);
			this.Controls.Add(this.labelFs);
			this.Controls.Add(this.labelGprq);
			this.Controls.Add(this.textBoxFpdm);
			this.Controls.Add(this.textBoxFphq);
			this.Controls.Add(this.textBoxFphz);
			this.Controls.Add(this.textBoxFs);
			this.Controls.Add(this.dateTimePickerGprq);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormFpb";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "增加发票簿";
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
			set { this.textBoxFpdm.Text = value; }
		}

		/// <summary>
		/// 起始号码（8位）
		/// </summary>
		public string FPHQ
		{
			// Short input is left-padded to eight digits, so "123" is returned as "00000123".
			get { return this.textBoxFphq.Text.Trim().PadLeft(8, '0'); }
			set { this.textBoxFphq.Text = value; }
		}

		/// <summary>
		/// 截止号码（8位）
		/// </summary>
		public string FPHZ
		{
			get { return this.textBoxFphz.Text.Trim().PadLeft(8, '0'); }
			set { this.textBoxFphz.Text = value; }
		}

		/// <summary>
		/// 份数，由起止号码算出
		/// </summary>
		public string FS
		{
			get { return this.textBoxFs.Text; }
		}

		/// <summary>
		/// 购票日期
		/// </summary>
		public DateTime GPRQ
		{
			get { return this.dateTimePickerGprq.Value.Date; }
			set { this.dateTimePickerGprq.Value = value; }
		}

		/// <summary>
		/// Only ASCII 0 to 9 count, and an empty string fails, so a blank box never counts as a
		/// number.
		/// </summary>
		private static bool IsDigits(string s)
		{
			if (s.Length == 0)
				return false;
			foreach (char c in s)
				if (c < '0' || c > '9')
					return false;
			return true;
		}

		private void textBoxFph_TextChanged(object sender, System.EventArgs e)
		{
			string hq = this.textBoxFphq.Text.Trim();
			string hz = this.textBoxFphz.Text.Trim();
			// Both boxes allow at most 8 characters, so int.Parse never exceeds 99999999. For
			// example, 101 to 150 gives 50 copies. Non-digit input, or an end number below the
			// start, clears the count.
			if (IsDigits(hq) && IsDigits(hz) && int.Parse(hz) >= int.Parse(hq))
				this.textBoxFs.Text = (int.Parse(hz) - int.Parse(hq) + 1).ToString();
			else
				this.textBoxFs.Text = string.Empty;
		}

		/// <summary>
		/// 检查输入，不合格时返回提示，合格时返回空串
		/// </summary>
		private string CheckInput()
		{
			// && binds tighter than ||, so the code must be 10 or 12 long and also all digits.
			if (this.FPDM.Length != 10 && this.FPDM.Length != 12 || !IsDigits(this.FPDM))
				return "发票代码应为10位或12位数字！";
			if (!IsDigits(this.textBoxFphq.Text.Trim()) || !IsDigits(this.textBoxFphz.Text.Trim()))
				return "发票起止号码应为8位以内的数字！";
			// Both numbers are digits by this point, so an empty count can only mean the end is
			// below the start.
			if (this.FS.Length == 0)
				return "截止号码不能小于起始号码！";
			// GPRQ has no time part, so the date is compared by day against today.
			if (this.GPRQ > DateTime.Today)
				return "购票日期不能晚于今天！";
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
