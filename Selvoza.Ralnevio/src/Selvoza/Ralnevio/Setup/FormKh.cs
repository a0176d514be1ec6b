using System;
using System.Data;
using System.Windows.Forms;
using Selvoza.Common.App.Util;
using Selvoza.Lib;

namespace Selvoza.Ralnevio.Setup
{
	/// <summary>
	/// 增加、修改客户（商户）信息
	/// </summary>
	public class FormKh : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label[] labels;
		private System.Windows.Forms.TextBox[] textBoxes;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		/// <summary>
		/// 客户表，用于检查名称重复
		/// </summary>
		public DataTable tabKh = null;
		/// <summary>
		/// 修改的客户行，增加时为null
		/// </summary>
		public DataRow rowKh = null;

		public FormKh()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			string[] captions = new string[] { "客户名称：", "纳税人识别号：", "联系地址：", "联系电话：", "联 系 人：", "开户银行：", "银行账号：", "工商登记号：" };
			int[] maxLengths = new int[] { 200, 20, 200, 50, 30, 200, 50, 50 };
			this.labels = new System.Windows.Forms.Label[captions.Length];
			this.textBoxes = new System.Windows.Forms.TextBox[captions.Length];
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			for (int i = 0; i < captions.Length; i++)
			{
				this.labels[i] = new System.Windows.Forms.Label();
				this.labels[i].Location = new System.Drawing.Point(16, 23 + i * 30);
				this.labels[i].Size = new System.Drawing.Size(96, 20);
				this.labels[i].Text = captions[i];
				this.textBoxes[i] = new System.Windows.Forms.TextBox();
				this.textBoxes[i].Location = new System.Drawing.Point(112, 20 + i * 30);
				this.textBoxes[i].MaxLength = maxLengths[i];
				this.textBoxes[i].Size = new System.Drawing.Size(240, 21);
				this.textBoxes[i].TabIndex = i;
				this.Controls.Add(this.labels[i]);
				this.Controls.Add(this.textBoxes[i]);
			}
			this.textBoxes[1].CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(120, 265);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 25);
			this.buttonOK.TabIndex = 8;
			this.buttonOK.Text = "确定";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(215, 265);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 25);
			this.buttonCancel.TabIndex = 9;
			this.buttonCancel.Text = "取消";
			// 
			// FormKh
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(372, 305);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormKh";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "客户信息";
			this.ResumeLayout(false);
		}
		#endregion

		public string KHMC { get { return this.textBoxes[0].Text.Trim(); } set { this.textBoxes[0].Text = value; } }
		/// <summary>
		/// Box 1 upper-cases typed input.
		/// </summary>
		public string NSRSBM { get { return this.textBoxes[1].Text.Trim(); } set { this.textBoxes[1].Text = value; } }
		public string LXDZ { get { return this.textBoxes[2].Text.Trim(); } set { this.textBoxes[2].Text = value; } }
		public string LXDH { get { return this.textBoxes[3].Text.Trim(); } set { this.textBoxes[3].Text = value; } }
		public string LXR { get { return this.textBoxes[4].Text.Trim(); } set { this.textBoxes[4].Text = value; } }
		public string KHYH { get { return this.textBoxes[5].Text.Trim(); } set { this.textBoxes[5].Text = value; } }
		public string YHZH { get { return this.textBoxes[6].Text.Trim(); } set { this.textBoxes[6].Text = value; } }
		public string GSDJH { get { return this.textBoxes[7].Text.Trim(); } set { this.textBoxes[7].Text = value; } }

		/// <summary>
		/// 检查客户名称和纳税人识别号（导入时也用），不合格时返回提示，合格时返回空串
		/// </summary>
		public static string CheckKh(string khmc, string nsrsbm)
		{
			string msg;
			if (khmc == null || khmc.Trim() == string.Empty)
				return "客户名称不能为空！";
			// The code is trimmed before verification, null is passed on unchanged, and the
			// verifier supplies the message.
			if (!InvoiceDataVerification.NsrsbmVerification(nsrsbm == null ? null : nsrsbm.Trim(), out msg))
				return msg;
			return string.Empty;
		}

		/// <summary>
		/// 检查输入，不合格时返回提示，合格时返回空串
		/// </summary>
		public string CheckInput()
		{
			string msg = CheckKh(this.KHMC, this.NSRSBM);
			// Duplicate names are checked only after the format checks pass, so a format error is
			// always reported first.
			if (msg.Length == 0 && tabKh != null)
			{
				foreach (DataRow row in tabKh.Rows)
				{
					// rowKh is compared by reference, so the row being edited may keep its own
					// name. Deleted rows are skipped.
					if (row != rowKh && row.RowState != DataRowState.Deleted && row["KHMC"].ToString() == this.KHMC)
						return "名称“" + this.KHMC + "”已存在，请重新输入！";
				}
			}
			return msg;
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
