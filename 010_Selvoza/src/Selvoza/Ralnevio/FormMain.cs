using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Selvoza.Data;

namespace Selvoza.Ralnevio
{
	/// <summary>
	/// 开票程序的主窗口：菜单打开各项业务，主页模块显示在 panelMain 中
	/// </summary>
	public class FormMain : System.Windows.Forms.Form
	{
		private static FormMain instance = null;
		/// <summary>
		/// 关闭主窗口后是否启动更新程序（重新登录、更新软件）
		/// </summary>
		public bool StartUpdator = false;

		private System.Windows.Forms.MenuStrip menuStripMain;
		private System.Windows.Forms.ToolStripMenuItem menuItemSystem;
		private System.Windows.Forms.ToolStripMenuItem menuItemExit;
		private System.Windows.Forms.ToolStripMenuItem menuItemTools;
		private System.Windows.Forms.ToolStripMenuItem menuItemUpdate;
		private System.Windows.Forms.ToolStripMenuItem menuItemRestore;
		private System.Windows.Forms.StatusStrip statusStripMain;
		private System.Windows.Forms.ToolStripStatusLabel statusLabelUser;
		private System.Windows.Forms.ToolStripStatusLabel statusLabelYD;
		private System.Windows.Forms.Panel panelMain;

		public FormMain()
		{
			instance = this;
			InitializeComponent();
			Manager.OnSysOccurError += new EventHandler(Manager_OnSysOccurError);
			this.Text = Manager.NSRMC + " - " + Application.ProductName;
			this.Icon = Manager.LogoIcon;
			statusLabelUser.Text = "开票人：" + Manager.LoginUserName;
			statusLabelYD.Text = "开票月度：" + Manager.YD;
		}

		public static FormMain Instance
		{
			get { return instance; }
		}

		private ApplicationManager Manager
		{
			get { return ApplicationManager.Instance; }
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.menuStripMain = new System.Windows.Forms.MenuStrip();
			this.menuItemSystem = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemExit = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemTools = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemUpdate = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemRestore = new System.Windows.Forms.ToolStripMenuItem();
			this.statusStripMain = new System.Windows.Forms.StatusStrip();
			this.statusLabelUser = new System.Windows.Forms.ToolStripStatusLabel();
			this.statusLabelYD = new System.Windows.Forms.ToolStripStatusLabel();
			this.panelMain = new System.Windows.Forms.Panel();
			this.menuStripMain.SuspendLayout();
			this.statusStripMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// menuStripMain
			// 
			this.menuStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuItemSystem,
			this.menuItemTools});
			this.menuStripMain.Name = "menuStripMain";
			// 
			// menuItemSystem
			// 
			this.menuItemSystem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuItemExit});
			this.menuItemSystem.Name = "menuItemSystem";
			this.menuItemSystem.Text = "系统";
			// 
			// menuItemExit
			// 
			this.menuItemExit.Name = "menuItemExit";
			this.menuItemExit.Text = "退出";
			this.menuItemExit.Click += new System.EventHandler(this.menuItemExit_Click);
			// 
			// menuItemTools
			// 
			this.menuItemTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuItemUpdate,
			this.menuItemRestore});
			this.menuItemTools.Name = "menuItemTools";
			this.menuItemTools.Text = "工具";
			// 
			// menuItemUpdate
			// 
			this.menuItemUpdate.Name = "menuItemUpdate";
			this.menuItemUpdate.Text = "软件更新";
			this.menuItemUpdate.Click += new System.EventHandler(this.menuItemUpdate_Click);
			// 
			// menuItemRestore
			// 
			this.menuItemRestore.Name = "menuItemRestore";
			this.menuItemRestore.Text = "数据恢复";
			this.menuItemRestore.Click += new System.EventHandler(this.menuItemRestore_Click);
			// 
			// statusStripMain
			// 
			this.statusStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.statusLabelUser,
			this.statusLabelYD});
			this.statusStripMain.Name = "statusStripMain";
			// 
			// panelMain
			// 
			this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelMain.Name = "panelMain";
			// 
			// FormMain
			// 
			this.ClientSize = new System.Drawing.Size(900, 620);
			this.Controls.Add(this.panelMain);
			this.Controls.Add(this.statusStripMain);
			this.Controls.Add(this.menuStripMain);
			this.MainMenuStrip = this.menuStripMain;
			this.Name = "FormMain";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.menuStripMain.ResumeLayout(false);
			this.statusStripMain.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		/// <summary>
		/// 显示系统异常
		/// </summary>
		public static void ShowException(string moduleName, string message)
		{
			using (FormSystemException form = new FormSystemException())
			{
				form.ModuleName = moduleName;
				form.ExcepMessage = message;
				form.ShowDialog(instance);
			}
		}

		/// <summary>
		/// 未处理的异常
		/// </summary>
		public static void ShowUnhandledException(object sender, ThreadExceptionEventArgs e)
		{
			Selvoza.Lib.StaticLib.WrtieErrorLog(e.Exception.ToString());
			ShowException(Application.ProductName, e.Exception.Message);
		}

		private void Manager_OnSysOccurError(object sender, EventArgs e)
		{
			TypeSystemError error = (TypeSystemError)sender;
			ShowException(error.ModualName, error.Qyxx + "\n" + error.ErrorMessage);
		}

		private void menuItemExit_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void menuItemUpdate_Click(object sender, System.EventArgs e)
		{
			using (FormUpdateProgress form = new FormUpdateProgress())
			{
				//下载了新版本时关闭主窗口，由更新程序替换文件后重新启动
				if (form.ShowDialog(this) == DialogResult.OK)
				{
					StartUpdator = true;
					this.Close();
				}
			}
		}

		private void menuItemRestore_Click(object sender, System.EventArgs e)
		{
			//恢复程序覆盖数据库，开票程序先退出
			Process.Start(Path.Combine(Application.StartupPath, "SelvozaRestore.exe"));
			this.Close();
		}

		protected override void OnClosed(EventArgs e)
		{
			Manager.OnSysOccurError -= new EventHandler(Manager_OnSysOccurError);
			base.OnClosed(e);
		}
	}
}
