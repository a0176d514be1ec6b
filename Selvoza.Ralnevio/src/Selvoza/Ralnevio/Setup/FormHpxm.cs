using System;
using System.Windows.Forms;
using Selvoza.Lib;

namespace Selvoza.Ralnevio.Setup
{
	/// <summary>
	/// 增加、修改货品或项目
	/// </summary>
	public class FormHpxm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label[] labels;
		private System.Windows.Forms.TextBox[] textBoxes;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;

		public FormHpxm()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			string[] captions = new string[] { "编    码：", "名    称：", "规格型号：", "计量单位：", "单    价：", "税    率：" };
			int[] maxLengths = new int[] { 50, 200, 100, 20, 20, 10 };
			this.labels = new System.Windows.Forms.Label[captions.Length];
			this.textBoxes = new System.Windows.Forms.TextBox[captions.Length];
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			for (int i = 0; i < captions.Length; i++)
			{
				this.labels[i] = new System.Windows.Forms.Label();
				this.labels[i].Location = new System.Drawing.Point(20, 23 + i * 30);
				this.labels[i].Size = new System.Drawing.Size(70, 20);
				this.labels[i].Text = captions[i];
				this.textBoxes[i] = new System.Windows.Forms.TextBox();
				this.textBoxes[i].Location = new System.Drawing.Point(95, 20 + i * 30);
				this.textBoxes[i].MaxLength = maxLengths[i];
				this.textBoxes[i].Size = new System.Drawing.Size(200, 21);
				this.textBoxes[i].TabIndex = i;
				this.Controls.Add(this.labels[i]);
				this.Controls.Add(this.textBoxes[i]);
			}
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(115, 205);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 25);
			this.buttonOK.TabIndex = 6;
			this.buttonOK.Text = "确定";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(210, 205);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 25);
			this.buttonCancel.TabIndex = 7;
			this.buttonCancel.Text = "取消";
			// 
			// FormHpxm
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(320, 245);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormHpxm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "货品或项目";
			this.ResumeLayout(false);
		}
		#endregion

		public string HPBH { get { return this.textBoxes[0].Text.Trim(); } set { this.textBoxes[0].Text = value; } }
		public string HPMC { get { return this.textBoxes[1].Text.Trim(); } set { this.textBoxes[1].Text = value; } }
		public string GGXH { get { return this.textBoxes[2].Text.Trim(); } set { this.textBoxes[2].Text = value; } }
		public string JLDW { get { return this.textBoxes[3].Text.Trim(); } set { this.textBoxes[3].Text = value; } }

		/// <summary>
		/// 单价，未填时为-1
		/// </summary>
		public decimal DJ
		{
			// -1 means the box is empty. CheckHp rejects negative prices, so -1 cannot be a real
			// value, and setting -1 clears the box.
			get { return this.textBoxes[4].Text.Trim() == string.Empty ? -1 : decimal.Parse(this.textBoxes[4].Text); }
			set { this.textBoxes[4].Text = value == -1 ? string.Empty : value.ToString(); }
		}

		/// <summary>
		/// 税率(小数，如0.03)，未填时为-1
		/// </summary>
		public decimal SL
		{
			// Read this only after CheckHp has passed; otherwise decimal.Parse throws on text that
			// is not a number.
			get { return this.textBoxes[5].Text.Trim() == string.Empty ? -1 : decimal.Parse(this.textBoxes[5].Text); }
			set { this.textBoxes[5].Text = value == -1 ? string.Empty : value.ToString(); }
		}

		/// <summary>
		/// 检查货品的名称、单价和税率（导入时也用），不合格时返回提示，合格时返回空串
		/// </summary>
		public static string CheckHp(string hpmc, string dj, string sl)
		{
			decimal value;
			if (hpmc == null || hpmc.Trim() == string.Empty)
				return "名称不能为空！";
			// A null or blank price passes the check and later reads back as -1.
			if (dj != null && dj.Trim() != string.Empty && !(decimal.TryParse(dj, out value) && value >= 0))
				return "单价应为不小于0的数字！";
			// The rate must be at least 0 and below 1: 0.03 passes, while 1 and 3 are rejected.
			if (sl != null && sl.Trim() != string.Empty && !(decimal.TryParse(sl, out value) && value >= 0 && value < 1))
				return "税率应为0到1之间的小数（如0.03）！";
			return string.Empty;
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// The raw text is passed so that imports, which also supply strings, go through the
			// same check.
			string msg = CheckHp(this.HPMC, this.textBoxes[4].Text, this.textBoxes[5].Text);
			if (msg.Length > 0)
			{
				StaticLib.PromptMsg(msg, this);
				return;
			}
			this.DialogResult = DialogResult.OK;
		}
	}
}
