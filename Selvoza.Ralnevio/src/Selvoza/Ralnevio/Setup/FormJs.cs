using System;
using System.Data;
using System.Windows.Forms;
using Selvoza.Lib;

namespace Selvoza.Ralnevio.Setup
{
	/// <summary>
	/// 增加角色、修改角色名称
	/// </summary>
	public class FormJs : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelJsmc;
		private System.Windows.Forms.TextBox textBoxJsmc;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		/// <summary>
		/// 角色表DM_KPRJS，用于检查名称重复
		/// </summary>
		public DataTable tabJs = null;
		private string kprjsid = null;

		public FormJs()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.labelJsmc = new System.Windows.Forms.Label();
			this.textBoxJsmc = new System.Windows.Forms.TextBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelJsmc
			// 
			this.labelJsmc.Location = new System.Drawing.Point(20, 23);
			this.labelJsmc.Name = "labelJsmc";
			this.labelJsmc.Size = new System.Drawing.Size(70, 20);
			this.labelJsmc.Text = "角色名称：";
			// 
			// textBoxJsmc
			// 
			this.textBoxJsmc.Location = new System.Drawing.Point(95, 20);
			this.textBoxJsmc.MaxLength = 50;
			this.textBoxJsmc.Name = "textBoxJsmc";
			this.textBoxJsmc.Size = new System.Drawing.Size(180, 21);
			this.textBoxJsmc.TabIndex = 0;
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(105, 58);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 25);
			this.buttonOK.TabIndex = 1;
			this.buttonOK.Text = "确定";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(200, 58);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 25);
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "取消";
			// 
			// FormJs
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(300, 100);
			this.Controls.Add(this.labelJsmc);
			this.Controls.Add(this.textBoxJsmc);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormJs";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "角色";
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// 角色名称
		/// </summary>
		public string JSMC
		{
			get { return this.textBoxJsmc.Text.Trim(); }
			set { this.textBoxJsmc.Text = value; }
		}

		/// <summary>
		/// 修改的角色ID，增加角色时为null
		/// </summary>
		public string Kprjsid
		{
			get { return kprjsid; }
			set { kprjsid = value; }
		}

		/// <summary>
		/// 检查输入，不合格时返回提示，合格时返回空串
		/// </summary>
		public string CheckInput()
		{
			if (this.JSMC == string.Empty)
				return "请输入角色名称！";
			if (tabJs != null)
			{
				foreach (DataRow row in tabJs.Rows)
				{
					// Deleted rows are skipped. The row whose JSID equals kprjsid is the role
					// being edited, so keeping its own name is allowed. When kprjsid is null, no
					// row is excluded. Names must match exactly to count as duplicates.
					if (row.RowState != DataRowState.Deleted && row["JSMC"].ToString() == this.JSMC && row["JSID"].ToString() != kprjsid)
						return "角色名称“" + this.JSMC + "”已存在，请重新输入！";
				}
			}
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
