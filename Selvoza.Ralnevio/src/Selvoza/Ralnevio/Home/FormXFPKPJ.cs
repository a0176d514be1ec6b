using System;
using System.Data;
using System.Windows.Forms;
using Selvoza.Common;
using Selvoza.Data;
using Selvoza.Lib;

namespace Selvoza.Ralnevio.Home
{
	/// <summary>
	/// 把购票记录中未分配的发票分给一个开票机：从开始号码起分出若干份
	/// </summary>
	public class FormXFPKPJ : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ComboBox comboBoxKPJ;
		private System.Windows.Forms.TextBox textBoxFPHS;
		private Selvoza.Ralnevio.App.NumberEditBox textBoxFS;
		private System.Windows.Forms.TextBox textBoxFPHZ;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// 购票记录 ID
		/// </summary>
		public string JLID;
		/// <summary>
		/// 已分配的发票簿（FPB_TZ）
		/// </summary>
		public DataTable FPBTZDataTable;
		/// <summary>
		/// 可分配的份数
		/// </summary>
		public int KFPS;

		public FormXFPKPJ()
		{
			InitializeComponent();
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows 窗体设计器生成的代码
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.comboBoxKPJ = new System.Windows.Forms.ComboBox();
			this.textBoxFPHS = new System.Windows.Forms.TextBox();
			this.textBoxFS = new Selvoza.Ralnevio.App.NumberEditBox(this.components);
			this.textBoxFPHZ = new System.Windows.Forms.TextBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 19);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(64, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "开票机";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(16, 51);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(64, 16);
			this.label2.TabIndex = 2;
			this.label2.Text = "开始号码";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(16, 83);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(64, 16);
			this.label3.TabIndex = 4;
			this.label3.Text = "份数";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(16, 115);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(64, 16);
			this.label4.TabIndex = 6;
			this.label4.Text = "截止号码";
			// 
			// comboBoxKPJ
			// 
			this.comboBoxKPJ.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxKPJ.Location = new System.Drawing.Point(88, 16);
			this.comboBoxKPJ.Name = "comboBoxKPJ";
			this.comboBoxKPJ.Size = new System.Drawing.Size(144, 20);
			this.comboBoxKPJ.TabIndex = 1;
			// 
			// textBoxFPHS
			// 
			this.textBoxFPHS.Location = new System.Drawing.Point(88, 48);
			this.textBoxFPHS.Name = "textBoxFPHS";
			this.textBoxFPHS.ReadOnly = true;
			this.textBoxFPHS.Size = new System.Drawing.Size(144, 21);
			this.textBoxFPHS.TabIndex = 3;
			this.textBoxFPHS.TabStop = false;
			// 
			// textBoxFS
			// 
			this.textBoxFS.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.textBoxFS.Location = new System.Drawing.Point(88, 80);
			this.textBoxFS.MaxLength = 4;
			this.textBoxFS.Name = "textBoxFS";
			this.textBoxFS.Size = new System.Drawing.Size(144, 21);
			this.textBoxFS.TabIndex = 5;
			this.textBoxFS.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxFS.TextChanged += new System.EventHandler(this.textBoxFS_TextChanged);
			// 
			// textBoxFPHZ
			// 
			this.textBoxFPHZ.Location = new System.Drawing.Point(88, 112);
			this.textBoxFPHZ.Name = "textBoxFPHZ";
			this.textBoxFPHZ.ReadOnly = true;
			this.textBoxFPHZ.Size = new System.Drawing.Size(144, 21);
			this.textBoxFPHZ.TabIndex = 7;
			this.textBoxFPHZ.TabStop = false;
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(64, 152);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(64, 24);
			this.buttonOK.TabIndex = 8;
			this.buttonOK.Text = "确定";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(152, 152);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(64, 24);
			this.buttonCancel.TabIndex = 9;
			this.buttonCancel.Text = "取消";
			// 
			// FormXFPKPJ
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(256, 192);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.textBoxFPHZ);
			this.Controls.Add(this.textBoxFS);
			this.Controls.Add(this.textBoxFPHS);
			this.Controls.Add(this.comboBoxKPJ);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormXFPKPJ";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "新分给一个开票机";
			this.Load += new System.EventHandler(this.FormXFPKPJ_Load);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// 开始号码
		/// </summary>
		public string FPHS
		{
			// The caller must set this before the form loads, because the load handler computes
			// FPHZ from it.
			get { return textBoxFPHS.Text; }
			set { textBoxFPHS.Text = value; }
		}

		/// <summary>
		/// 截止号码
		/// </summary>
		public string FPHZ
		{
			get { return textBoxFPHZ.Text; }
		}

		/// <summary>
		/// 分配的份数
		/// </summary>
		public int FS
		{
			get { return StaticLib.ToInt(textBoxFS.Text); }
		}

		/// <summary>
		/// 选定的开票机
		/// </summary>
		public int KPJID
		{
			// SelectedValue is the KPJID, because the combo is bound with ValueMember KPJID.
			get { return Convert.ToInt32(comboBoxKPJ.SelectedValue); }
		}

		private void FormXFPKPJ_Load(object sender, System.EventArgs e)
		{
			comboBoxKPJ.DataSource = Database.Instance.LoadTable("KPJ").Tables["KPJ"];
			comboBoxKPJ.DisplayMember = "KPJMC";
			comboBoxKPJ.ValueMember = "KPJID";
			// Setting the text fires TextChanged, which fills FPHZ from FPHS and this count.
			textBoxFS.Text = KFPS.ToString();
		}

		private void textBoxFS_TextChanged(object sender, System.EventArgs e)
		{
			// A count of FS starting at FPHS ends at FPHS advanced by FS - 1; the end number stays
			// empty while the count or the start number is missing.
			textBoxFPHZ.Text = FS > 0 && FPHS.Length > 0 ? ClassCommonPELSADEX.CurrentFaphmAddNum(FPHS, FS - 1) : "";
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			if (comboBoxKPJ.SelectedIndex < 0)
			{
				StaticLib.PromptMsg("请选择开票机。", this);
				return;
			}
			// This check also rejects a zero or negative count and a missing start number, not
			// only an empty field.
			if (FS <= 0 || FPHS.Length == 0)
			{
				StaticLib.PromptMsg("份数不能为空", this);
				textBoxFS.Focus();
				return;
			}
			// The count may not exceed KFPS, the number of copies not yet allocated.
			if (FS > KFPS)
			{
				StaticLib.PromptMsg("分配的份数不能大于未分配的份数" + KFPS + "。", this);
				textBoxFS.Focus();
				return;
			}
			//号码段不能与本购票记录已分配的发票簿重叠
			if (FPBTZDataTable.Select("GPJLID = " + StaticLib.ToInt(JLID) + " and FPHS <= '" + FPHZ + "' and FPHZ >= '" + FPHS + "'").Length > 0)
			{
				StaticLib.PromptMsg("号码段与已分配的发票重叠，请重新输入！", this);
				return;
			}
			this.DialogResult = DialogResult.OK;
		}
	}
}
