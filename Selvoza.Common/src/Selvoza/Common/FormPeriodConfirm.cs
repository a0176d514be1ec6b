using System;
using System.Windows.Forms;
using Selvoza.Data;

namespace Selvoza.Common
{
	/// <summary>
	/// 确认电脑时间与开票月度：确定（OK）后才进行月度操作
	/// </summary>
	public class FormPeriodConfirm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelInfo;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;

		public FormPeriodConfirm()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.labelInfo = new System.Windows.Forms.Label();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelInfo
			// 
			this.labelInfo.Location = new System.Drawing.Point(16, 16);
			this.labelInfo.Name = "labelInfo";
			this.labelInfo.Size = new System.Drawing.Size(312, 72);
			this.labelInfo.TabIndex = 0;
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(88, 96);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(64, 24);
			this.buttonOK.TabIndex = 1;
			this.buttonOK.Text = "确定";
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(192, 96);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(64, 24);
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "取消";
			// 
			// FormPeriodConfirm
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(344, 132);
			this.Controls.Add(this.labelInfo);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormPeriodConfirm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "确认";
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// 用于月结转：显示电脑的当前时间和要结转的开票月度
		/// </summary>
		public void WhenYjz()
		{
			string yd = ApplicationManager.Instance.YD;
			this.Text = "月结转确认";
			// YD is read as yyyyMM: characters 0–3 are the year and 4–5 the month. A null or
			// shorter YD throws here. The time shown is taken once, when this method runs.
			this.labelInfo.Text = string.Format("电脑的当前时间为：{0:yyyy年MM月dd日 HH:mm:ss}。\n\n请确认时间正确。确定后将结转{1}年{2}月，进入下一个开票月度。", DateTime.Now, yd.Substring(0, 4), yd.Substring(4, 2));
		}
	}
}
