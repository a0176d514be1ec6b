using System;
using System.Windows.Forms;

namespace Invoice.Home
{
	/// <summary>
	/// 月结转完成：显示新进入的开票月度
	/// </summary>
	public class FormCarryOverComplete : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelInfo;
		private System.Windows.Forms.Button buttonOK;

		public FormCarryOverComplete()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.labelInfo = new System.Windows.Forms.Label();
			this.buttonOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelInfo
			// 
			this.labelInfo.Location = new System.Drawing.Point(16, 16);
			this.labelInfo.Name = "labelInfo";
			this.labelInfo.Size = new System.Drawing.Size(248, 40);
			this.labelInfo.TabIndex = 0;
			this.labelInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(108, 64);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(64, 24);
			this.buttonOK.TabIndex = 1;
			this.buttonOK.Text = "确定";
			// 
			// FormCarryOverComplete
			// 
			this.AcceptButton = this.buttonOK;
			this.ClientSize = new System.Drawing.Size(280, 100);
			this.Controls.Add(this.labelInfo);
			this.Controls.Add(this.buttonOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormCarryOverComplete";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "月结转完成";
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// 当前月度，如 "2024年5月"
		/// </summary>
		public string DQYD
		{
			// The month text is set once into the label before the dialog is shown. Nothing reads
			// it back.
			set { this.labelInfo.Text = "月结转完成，已进入 " + value + "。"; }
		}
	}
}
