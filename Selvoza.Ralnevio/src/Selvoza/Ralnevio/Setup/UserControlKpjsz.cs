/*
 * Setup page that shows this machine's number and name in two read-only text boxes and lets the
 * user change both through the FormKpjsz dialog. The "更改" link seeds the dialog with the values on
 * screen and copies the dialog's values back only when it closes with OK. The paneltop and
 * panelMain containers are inherited from UserControlSetupBase, and the controls are laid out
 * inside panelMain.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Selvoza.Lib;
using DevExpress.XtraEditors;

namespace Selvoza.Ralnevio.Setup
{
	/// <summary>
	/// UserControlKpjsz 的摘要说明。
	/// </summary>
	public class UserControlKpjsz : Selvoza.Ralnevio.Setup.UserControlSetupBase
	{
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBoxBjbh;
        private System.Windows.Forms.TextBox textBoxbjmc;
        private System.Windows.Forms.LinkLabel linkLabel1;
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public UserControlKpjsz()
		{
			// 该调用是 Windows.Forms 窗体设计器所必需的。
			BT ="开票机设置";
			InitializeComponent();
		}

		/// <summary> 
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region 组件设计器生成的代码
		/// <summary> 
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxBjbh = new System.Windows.Forms.TextBox();
            this.textBoxbjmc = new System.Windows.Forms.TextBox();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.panelMain.SuspendLayout();
            // 
            // paneltop
            // 
            this.paneltop.Name = "paneltop";
            this.paneltop.Size = new System.Drawing.Size(632, 48);
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.linkLabel1);
            this.panelMain.Controls.Add(this.textBoxbjmc);
            this.panelMain.Controls.Add(this.textBoxBjbh);
            this.panelMain.Controls.Add(this.label2);
            this.panelMain.Controls.Add(this.label1);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(632, 376);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(40, 64);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(88, 21);
            this.label1.TabIndex = 0;
            this.label1.Text = "本机编号:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(40, 94);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(88, 21);
            this.label2.TabIndex = 1;
            this.label2.Text = "本机名称:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBoxBjbh
            // 
            this.textBoxBjbh.Location = new System.Drawing.Point(128, 64);
            this.textBoxBjbh.Name = "textBoxBjbh";
            this.textBoxBjbh.ReadOnly = true;
            this.textBoxBjbh.Size = new System.Drawing.Size(208, 21);
            this.textBoxBjbh.TabIndex = 2;
            this.textBoxBjbh.Text = "";
            // 
            // textBoxbjmc
            // 
            this.textBoxbjmc.Location = new System.Drawing.Point(128, 94);
            this.textBoxbjmc.Name = "textBoxbjmc";
            this.textBoxbjmc.ReadOnly = true;
            this.textBoxbjmc.Size = new System.Drawing.Size(208, 21);
            this.textBoxbjmc.TabIndex = 3;
            this.textBoxbjmc.Text = "";
            // 
            // linkLabel1
            // 
            this.linkLabel1.Location = new System.Drawing.Point(336, 96);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(40, 24);
            this.linkLabel1.TabIndex = 4;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "更改";
            this.linkLabel1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // UserControlKpjsz
            // 
            this.Name = "UserControlKpjsz";
            this.Size = new System.Drawing.Size(632, 424);
            this.panelMain.ResumeLayout(false);

        }
		#endregion

        private void linkLabel1_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            //本机设置
            FormKpjsz f = new FormKpjsz ();
            // Seeding the dialog makes it open on the values shown here rather than on empty
            // fields.
            f.BJMC = textBoxbjmc.Text;
            f.BJBH = textBoxBjbh.Text;
            if (f.ShowDialog(this.FindForm()) == DialogResult.OK)
            {   
                // Runs only on OK, so cancelling leaves both boxes unchanged; because the boxes
                // are read-only, this dialog is the only way their text changes.
                textBoxBjbh.Text = f.BJBH;
                textBoxbjmc.Text = f.BJMC;

            }
        }
	}
}
