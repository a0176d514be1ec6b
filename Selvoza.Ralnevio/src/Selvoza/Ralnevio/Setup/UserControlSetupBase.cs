using System;
using System.Drawing;
using System.Windows.Forms;

namespace Selvoza.Ralnevio.Setup
{
	/// <summary>
	/// 设置页和初始化向导各步骤的基类：上方标题栏(paneltop)显示BT，下方内容区(panelMain)。
	/// </summary>
	public class UserControlSetupBase : UserControl
	{
		protected System.Windows.Forms.Panel paneltop;
		protected System.Windows.Forms.Panel panelMain;
		private System.Windows.Forms.Label labelBT;
		/// <summary>
		/// True by default, so a page without its own checks never blocks the wizard.
		/// </summary>
		private bool isValidate = true;

		public UserControlSetupBase()
		{
			this.paneltop = new System.Windows.Forms.Panel();
			this.panelMain = new System.Windows.Forms.Panel();
			this.labelBT = new System.Windows.Forms.Label();
			this.paneltop.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelBT
			// 
			this.labelBT.Dock = System.Windows.Forms.DockStyle.Fill;
			this.labelBT.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold);
			this.labelBT.Padding = new System.Windows.Forms.Padding(12, 0, 0, 0);
			this.labelBT.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// paneltop
			// 
			this.paneltop.BackColor = System.Drawing.Color.White;
			this.paneltop.Controls.Add(this.labelBT);
			this.paneltop.Dock = System.Windows.Forms.DockStyle.Top;
			this.paneltop.Size = new System.Drawing.Size(480, 48);
			// 
			// panelMain
			// 
			this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
			// 
			// UserControlSetupBase
			// 
			this.Controls.Add(this.panelMain);
			// Added after panelMain so that paneltop docks first at the top and panelMain fills
			// what is left. Swapping the order would let panelMain cover the title bar.
			this.Controls.Add(this.paneltop);
			this.Size = new System.Drawing.Size(480, 384);
			this.paneltop.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// 标题
		/// </summary>
		public string BT
		{
			get { return this.labelBT.Text; }
			set { this.labelBT.Text = value; }
		}

		/// <summary>
		/// 验证是否符合有效性，向导在“下一步”前检查
		/// </summary>
		public virtual bool IsValidate
		{
			get { return this.isValidate; }
			// Derived pages may ignore the stored value; UserControlJbszDj computes its own.
			set { this.isValidate = value; }
		}
	}
}
