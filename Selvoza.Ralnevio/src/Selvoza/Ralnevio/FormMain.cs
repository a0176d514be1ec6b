using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Selvoza.Data;
using Selvoza.Ralnevio.Home;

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
		private System.Windows.Forms.ToolStripMenuItem menuItemSettings;
		private System.Windows.Forms.ToolStripMenuItem menuItemSetup;
		private System.Windows.Forms.ToolStripMenuItem menuItemTools;
		private System.Windows.Forms.ToolStripMenuItem menuItemUpdate;
		private System.Windows.Forms.ToolStripMenuItem menuItemRestore;
		private System.Windows.Forms.ToolStripMenuItem menuItemBratchPrinting;
		private System.Windows.Forms.StatusStrip statusStripMain;
		private System.Windows.Forms.ToolStripStatusLabel statusLabelUser;
		private System.Windows.Forms.ToolStripStatusLabel statusLabelYD;
		private System.Windows.Forms.Panel panelMain;
		private System.Windows.Forms.ToolStripMenuItem menuItemHome;
		private System.Windows.Forms.ToolStripMenuItem menuItemGPJL;
		private System.Windows.Forms.ToolStripMenuItem menuItemFPKC;
		private System.Windows.Forms.ToolStripMenuItem menuItemYSFP;
		private System.Windows.Forms.ToolStripMenuItem menuItemJXFP;
		private System.Windows.Forms.ToolStripSeparator menuItemHomeSeparator;
		private System.Windows.Forms.ToolStripMenuItem menuItemRefresh;
		private System.Windows.Forms.ToolStripMenuItem menuItemPreview;
		private System.Windows.Forms.ToolStripMenuItem menuItemExport;
		private System.Windows.Forms.ToolStripMenuItem menuItemFpgl;
		private System.Windows.Forms.ToolStripMenuItem menuItemAddGpjl;
		private System.Windows.Forms.ToolStripMenuItem menuItemModifyGpjl;
		private System.Windows.Forms.ToolStripMenuItem menuItemJiaS;
		private System.Windows.Forms.ToolStripMenuItem menuItemJieS;
		private System.Windows.Forms.ToolStripMenuItem menuItemAddYsfp;
		private System.Windows.Forms.ToolStripMenuItem menuItemAddJxfp;
		private System.Windows.Forms.ToolStripMenuItem menuItemPlzf;
		private System.Windows.Forms.ToolStripMenuItem menuItemYjz;
		private System.Windows.Forms.ToolStripMenuItem menuItemYht;
		private System.Windows.Forms.ToolStripMenuItem menuItemRepair;
		private System.Windows.Forms.ToolStripMenuItem menuItemKp;
		private System.Windows.Forms.ToolStripMenuItem menuItemKaiP;
		private System.Windows.Forms.ToolStripMenuItem menuItemKaiPShown;
		private System.Windows.Forms.ToolStripMenuItem menuItemTuiP;
		private System.Windows.Forms.ToolStripMenuItem menuItemTSTuiP;
		private System.Windows.Forms.ToolStripMenuItem menuItemChongD;
		/// <summary>
		/// 显示在 panelMain 中的主页模块
		/// </summary>
		private UserControlHomeBase currentModule = null;


		public FormMain()
		{
			// Set before anything else so ShowException has an owner window as soon as the form
			// exists.
			instance = this;
			InitializeComponent();
			// Removed again in OnClosed; the handler on the application-wide manager would
			// otherwise keep reaching this form after it closes.
			Manager.OnSysOccurError += new EventHandler(Manager_OnSysOccurError);
			this.Text = Manager.NSRMC + " - " + Application.ProductName;
			this.Icon = Manager.LogoIcon;
			statusLabelUser.Text = "开票人：" + Manager.LoginUserName;
			statusLabelYD.Text = "开票月度：" + Manager.YD;
			//按权限显示主页模块及其操作
			TypeUserGrant grant = TypeUserGrant.Instance;
			menuItemGPJL.Visible = grant[EAuthority.gou_piao_ji_lu];
			menuItemYSFP.Visible = grant[EAuthority.yi_shi_fa_piao];
			menuItemJXFP.Visible = grant[EAuthority.shang_jiao_fa_piao];
			menuItemAddGpjl.Visible = grant[EAuthority.领用发票操作];
			menuItemModifyGpjl.Visible = grant[EAuthority.修改删除领用发票];
			menuItemJiaS.Visible = grant[EAuthority.主页_发票库存_发票簿加锁];
			menuItemJieS.Visible = grant[EAuthority.主页_发票库存_发票簿解锁];
			menuItemAddYsfp.Visible = grant[EAuthority.EAuthPZGL];
			menuItemAddJxfp.Visible = grant[EAuthority.USER_FPJX];
			menuItemPlzf.Visible = grant[EAuthority.fa_piao_zuo_fei];
			menuItemYjz.Visible = grant[EAuthority.yue_jie_zhuan];
			// Month rollback shares the month-end right with month-end itself.
			menuItemYht.Visible = grant[EAuthority.yue_jie_zhuan];
			menuItemBratchPrinting.Visible = grant[EAuthority.pi_liang_da_piao];
			menuItemUpdate.Visible = grant[EAuthority.ruan_jian_geng_xin];
			menuItemRestore.Visible = grant[EAuthority.shu_ju_hui_fu];
			menuItemKaiP.Visible = grant[EAuthority.zheng_chang_kai_piao];
			menuItemKaiPShown.Visible = grant[EAuthority.kai_piao_cha_xun];
			menuItemTuiP.Visible = grant[EAuthority.kai_tui_piao];
			menuItemTSTuiP.Visible = grant[EAuthority.te_shu_tui_piao];
			menuItemChongD.Visible = grant[EAuthority.fa_piao_chong_da];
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
			this.menuItemSettings = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemSetup = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemTools = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemUpdate = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemRestore = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemBratchPrinting = new System.Windows.Forms.ToolStripMenuItem();
			this.statusStripMain = new System.Windows.Forms.StatusStrip();
			this.statusLabelUser = new System.Windows.Forms.ToolStripStatusLabel();
			this.statusLabelYD = new System.Windows.Forms.ToolStripStatusLabel();
			this.panelMain = new System.Windows.Forms.Panel();
			this.menuItemHome = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemGPJL = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemFPKC = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemYSFP = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemJXFP = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemHomeSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.menuItemRefresh = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemPreview = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemExport = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemFpgl = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemAddGpjl = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemModifyGpjl = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemJiaS = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemJieS = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemAddYsfp = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemAddJxfp = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemPlzf = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemYjz = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemYht = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemRepair = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemKp = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemKaiP = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemKaiPShown = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemTuiP = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemTSTuiP = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemChongD = new System.Windows.Forms.ToolStripMenuItem();
			this.menuStripMain.SuspendLayout();
			this.statusStripMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// menuStripMain
			// 
			this.menuStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuItemSystem,
			this.menuItemHome,
			this.menuItemKp,
			this.menuItemFpgl,
			this.menuItemSettings,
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
			// menuItemSettings
			// 
			this.menuItemSettings.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuItemSetup});
			this.menuItemSettings.Name = "menuItemSettings";
			this.menuItemSettings.Text = "设置";
			// 
			// menuItemSetup
			// 
			this.menuItemSetup.Name = "menuItemSetup";
			this.menuItemSetup.Text = "系统设置";
			this.menuItemSetup.Click += new System.EventHandler(this.menuItemSetup_Click);
			// 
			// menuItemHome
			// 
			this.menuItemHome.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuItemGPJL,
			this.menuItemFPKC,
			this.menuItemYSFP,
			this.menuItemJXFP,
			this.menuItemHomeSeparator,
			this.menuItemRefresh,
			this.menuItemPreview,
			this.menuItemExport});
			this.menuItemHome.Name = "menuItemHome";
			this.menuItemHome.Text = "主页";
			// 
			// menuItemGPJL
			// 
			this.menuItemGPJL.Name = "menuItemGPJL";
			this.menuItemGPJL.Text = "购票记录";
			this.menuItemGPJL.Click += new System.EventHandler(this.menuItemGPJL_Click);
			// 
			// menuItemFPKC
			// 
			this.menuItemFPKC.Name = "menuItemFPKC";
			this.menuItemFPKC.Text = "发票库存";
			this.menuItemFPKC.Click += new System.EventHandler(this.menuItemFPKC_Click);
			// 
			// menuItemYSFP
			// 
			this.menuItemYSFP.Name = "menuItemYSFP";
			this.menuItemYSFP.Text = "遗失发票";
			this.menuItemYSFP.Click += new System.EventHandler(this.menuItemYSFP_Click);
			// 
			// menuItemJXFP
			// 
			this.menuItemJXFP.Name = "menuItemJXFP";
			this.menuItemJXFP.Text = "缴销发票";
			this.menuItemJXFP.Click += new System.EventHandler(this.menuItemJXFP_Click);
			// 
			// menuItemRefresh
			// 
			this.menuItemRefresh.Name = "menuItemRefresh";
			this.menuItemRefresh.ShortcutKeys = System.Windows.Forms.Keys.F5;
			this.menuItemRefresh.Text = "刷新";
			this.menuItemRefresh.Click += new System.EventHandler(this.menuItemRefresh_Click);
			// 
			// menuItemPreview
			// 
			this.menuItemPreview.Name = "menuItemPreview";
			this.menuItemPreview.Text = "打印预览";
			this.menuItemPreview.Click += new System.EventHandler(this.menuItemPreview_Click);
			// 
			// menuItemExport
			// 
			this.menuItemExport.Name = "menuItemExport";
			this.menuItemExport.Text = "导出";
			this.menuItemExport.Click += new System.EventHandler(this.menuItemExport_Click);
			// 
			// menuItemFpgl
			// 
			this.menuItemFpgl.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuItemAddGpjl,
			this.menuItemModifyGpjl,
			this.menuItemJiaS,
			this.menuItemJieS,
			this.menuItemAddYsfp,
			this.menuItemAddJxfp,
			this.menuItemPlzf,
			this.menuItemYjz,
			this.menuItemYht});
			this.menuItemFpgl.Name = "menuItemFpgl";
			this.menuItemFpgl.Text = "发票管理";
			// 
			// menuItemAddGpjl
			// 
			this.menuItemAddGpjl.Name = "menuItemAddGpjl";
			this.menuItemAddGpjl.Text = "增加购票记录";
			this.menuItemAddGpjl.Click += new System.EventHandler(this.menuItemAddGpjl_Click);
			// 
			// menuItemModifyGpjl
			// 
			this.menuItemModifyGpjl.Name = "menuItemModifyGpjl";
			this.menuItemModifyGpjl.Text = "修改购票记录";
			this.menuItemModifyGpjl.Click += new System.EventHandler(this.menuItemModifyGpjl_Click);
			// 
			// menuItemJiaS
			// 
			this.menuItemJiaS.Name = "menuItemJiaS";
			this.menuItemJiaS.Text = "发票簿加锁";
			this.menuItemJiaS.Click += new System.EventHandler(this.menuItemJiaS_Click);
			// 
			// menuItemJieS
			// 
			this.menuItemJieS.Name = "menuItemJieS";
			this.menuItemJieS.Text = "发票簿解锁";
			this.menuItemJieS.Click += new System.EventHandler(this.menuItemJieS_Click);
			// 
			// menuItemAddYsfp
			// 
			this.menuItemAddYsfp.Name = "menuItemAddYsfp";
			this.menuItemAddYsfp.Text = "遗失登记";
			this.menuItemAddYsfp.Click += new System.EventHandler(this.menuItemAddYsfp_Click);
			// 
			// menuItemAddJxfp
			// 
			this.menuItemAddJxfp.Name = "menuItemAddJxfp";
			this.menuItemAddJxfp.Text = "缴销登记";
			this.menuItemAddJxfp.Click += new System.EventHandler(this.menuItemAddJxfp_Click);
			// 
			// menuItemPlzf
			// 
			this.menuItemPlzf.Name = "menuItemPlzf";
			this.menuItemPlzf.Text = "批量作废";
			this.menuItemPlzf.Click += new System.EventHandler(this.menuItemPlzf_Click);
			// 
			// menuItemYjz
			// 
			this.menuItemYjz.Name = "menuItemYjz";
			this.menuItemYjz.Text = "月结转";
			this.menuItemYjz.Click += new System.EventHandler(this.menuItemYjz_Click);
			// 
			// menuItemYht
			// 
			this.menuItemYht.Name = "menuItemYht";
			this.menuItemYht.Text = "月度回退";
			this.menuItemYht.Click += new System.EventHandler(this.menuItemYht_Click);
			// 
			// menuItemKp
			// 
			this.menuItemKp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuItemKaiP,
			this.menuItemKaiPShown,
			this.menuItemTuiP,
			this.menuItemTSTuiP,
			this.menuItemChongD});
			this.menuItemKp.Name = "menuItemKp";
			this.menuItemKp.Text = "开票";
			// 
			// menuItemKaiP
			// 
			this.menuItemKaiP.Name = "menuItemKaiP";
			this.menuItemKaiP.Text = "发票开具";
			this.menuItemKaiP.Click += new System.EventHandler(this.menuItemKaiP_Click);
			// 
			// menuItemKaiPShown
			// 
			this.menuItemKaiPShown.Name = "menuItemKaiPShown";
			this.menuItemKaiPShown.Text = "发票查询";
			this.menuItemKaiPShown.Click += new System.EventHandler(this.menuItemKaiPShown_Click);
			// 
			// menuItemTuiP
			// 
			this.menuItemTuiP.Name = "menuItemTuiP";
			this.menuItemTuiP.Text = "退票（红字发票）";
			this.menuItemTuiP.Click += new System.EventHandler(this.menuItemTuiP_Click);
			// 
			// menuItemTSTuiP
			// 
			this.menuItemTSTuiP.Name = "menuItemTSTuiP";
			this.menuItemTSTuiP.Text = "特殊退票";
			this.menuItemTSTuiP.Click += new System.EventHandler(this.menuItemTSTuiP_Click);
			// 
			// menuItemChongD
			// 
			this.menuItemChongD.Name = "menuItemChongD";
			this.menuItemChongD.Text = "发票重打";
			this.menuItemChongD.Click += new System.EventHandler(this.menuItemChongD_Click);
			// 
			// menuItemTools
			// 
			this.menuItemTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuItemUpdate,
			this.menuItemRestore,
			this.menuItemRepair,
			this.menuItemBratchPrinting});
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
			// menuItemRepair
			// 
			this.menuItemRepair.Name = "menuItemRepair";
			this.menuItemRepair.Text = "数据库修复";
			this.menuItemRepair.Click += new System.EventHandler(this.menuItemRepair_Click);
			// 
			// menuItemBratchPrinting
			// 
			this.menuItemBratchPrinting.Name = "menuItemBratchPrinting";
			this.menuItemBratchPrinting.Text = "批量打印";
			this.menuItemBratchPrinting.Click += new System.EventHandler(this.menuItemBratchPrinting_Click);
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
				// Before the main form exists instance is null and the dialog has no owner.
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
			// The sender must be a TypeSystemError; any other sender makes this cast throw.
			TypeSystemError error = (TypeSystemError)sender;
			ShowException(error.ModualName, error.Qyxx + "\n" + error.ErrorMessage);
		}

		/// <summary>
		/// 在 panelMain 中显示主页模块并刷新其数据
		/// </summary>
		public void ShowModule(UserControlHomeBase module)
		{
			// Modules are single instances, so a reference compare tells whether it is already
			// shown; it is refreshed either way. Controls.Clear removes the previous module
			// without disposing it, so it can be shown again later.
			if (currentModule != module)
			{
				panelMain.Controls.Clear();
				module.Dock = DockStyle.Fill;
				panelMain.Controls.Add(module);
				currentModule = module;
			}
			module.RefreshData();
		}

		private void menuItemGPJL_Click(object sender, System.EventArgs e)
		{
			ShowModule(UserControlGPJL.Instance);
		}

		private void menuItemFPKC_Click(object sender, System.EventArgs e)
		{
			ShowModule(UserControlFPKC.Instance);
		}

		private void menuItemYSFP_Click(object sender, System.EventArgs e)
		{
			ShowModule(UserControlYSFP.Instance);
		}

		private void menuItemJXFP_Click(object sender, System.EventArgs e)
		{
			ShowModule(UserControlJiaoXiaoFP.Instance);
		}

		private void menuItemRefresh_Click(object sender, System.EventArgs e)
		{
			if (currentModule != null)
				currentModule.RefreshData();
		}

		private void menuItemPreview_Click(object sender, System.EventArgs e)
		{
			if (currentModule != null)
				new Util.DevXtraGridReport(currentModule.ReportGrid, currentModule.ReportTitle()).Preview();
		}

		/// <summary>
		/// 按文件的扩展名把当前模块的表格导出为 xls、txt 或 html
		/// </summary>
		private void menuItemExport_Click(object sender, System.EventArgs e)
		{
			if (currentModule == null)
				return;
			string title = currentModule.ReportTitle();
			// ReportTitle must contain a blank line; the text before it is the file title. Without
			// one IndexOf returns -1 and Substring throws.
			title = title.Substring(0, title.IndexOf("\n\n"));
			string fileName = SJSC.ShowSaveFileDialog(title, "Excel 文件(*.xls)|*.xls|文本文件(*.txt)|*.txt|网页文件(*.html)|*.html", title);
			if (fileName.Length == 0)
				return;
			// The grid's main view must be a GridView, otherwise the cast throws.
			DevExpress.XtraGrid.Views.Grid.GridView view = (DevExpress.XtraGrid.Views.Grid.GridView)currentModule.ReportGrid.MainView;
			// Any extension other than .txt, .html or .htm, including .xls, is exported as Excel.
			string extension = Path.GetExtension(fileName).ToLower();
			if (extension == ".txt")
				SJSC.ExportTxt(fileName, view);
			else if (extension == ".html" || extension == ".htm")
				SJSC.ExportHtml(fileName, view);
			else
				SJSC.ExportExcel(fileName, view);
			SJSC.OpenFile(fileName);
		}

		private void menuItemAddGpjl_Click(object sender, System.EventArgs e)
		{
			// The module is shown and refreshed first so the dialog acts on the displayed list.
			ShowModule(UserControlGPJL.Instance);
			UserControlGPJL.Instance.LoadDialogAddGpjl();
		}

		private void menuItemModifyGpjl_Click(object sender, System.EventArgs e)
		{
			ShowModule(UserControlGPJL.Instance);
			UserControlGPJL.Instance.LoadDialogModifyGpjl();
		}

		private void menuItemJiaS_Click(object sender, System.EventArgs e)
		{
			ShowModule(UserControlFPKC.Instance);
			UserControlFPKC.Instance.LoadDialogJiaS();
		}

		private void menuItemJieS_Click(object sender, System.EventArgs e)
		{
			ShowModule(UserControlFPKC.Instance);
			UserControlFPKC.Instance.LoadDialogJieS();
		}

		private void menuItemAddYsfp_Click(object sender, System.EventArgs e)
		{
			ShowModule(UserControlYSFP.Instance);
			UserControlYSFP.Instance.LoadDialogAddYsfp();
		}

		private void menuItemAddJxfp_Click(object sender, System.EventArgs e)
		{
			ShowModule(UserControlJiaoXiaoFP.Instance);
			UserControlJiaoXiaoFP.Instance.LoadDialogAddJxfp();
		}

		private void menuItemPlzf_Click(object sender, System.EventArgs e)
		{
			using (BratchCancel.FormPLZF plzf = new BratchCancel.FormPLZF())
			{
				// Only a confirmed selection is passed on to the cancellation window.
				if (plzf.ShowDialog(this) != DialogResult.OK)
					return;
				using (BratchCancel.FormPlzfMain form = new BratchCancel.FormPlzfMain())
				{
					form.SetDataSource(plzf.PlzfFpList);
					form.ShowDialog(this);
				}
			}
		}

		private void menuItemYjz_Click(object sender, System.EventArgs e)
		{
			//月结转成功后 ApplicationManager.YD 已是新的月度
			using (Invoice.Home.FormMonthEnd form = new Invoice.Home.FormMonthEnd())
				form.ShowDialog(this);
			// Updated whatever the dialog result, since the month may have changed.
			statusLabelYD.Text = "开票月度：" + Manager.YD;
		}

		private void menuItemYht_Click(object sender, System.EventArgs e)
		{
			using (Invoice.Home.FormYHT form = new Invoice.Home.FormYHT())
			{
				if (form.ShowDialog(this) != DialogResult.OK)
					return;
			}
			//月度回退不改 ApplicationManager.YD，重新读取
			Manager.LoadKPZH();
			statusLabelYD.Text = "开票月度：" + Manager.YD;
		}

		private void menuItemRepair_Click(object sender, System.EventArgs e)
		{
			using (RepairForm form = new RepairForm())
				form.ShowDialog(this);
		}

		private void menuItemExit_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void menuItemSetup_Click(object sender, System.EventArgs e)
		{
			using (Selvoza.Ralnevio.Setup.FormSetup form = new Selvoza.Ralnevio.Setup.FormSetup())
			{
				//Retry：修改了登录人的信息，关闭主窗口后由更新程序重新启动，重新登录
				if (form.ShowDialog(this) == DialogResult.Retry)
					this.Close();
				else
					Manager.LoadKPZH();
			}
		}

		private void menuItemUpdate_Click(object sender, System.EventArgs e)
		{
			using (FormUpdateProgress form = new FormUpdateProgress())
			{
				//下载了新版本时关闭主窗口，由更新程序替换文件后重新启动
				if (form.ShowDialog(this) == DialogResult.OK)
				{
					// Set before Close so it is already true once the form has closed.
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

		private void menuItemBratchPrinting_Click(object sender, System.EventArgs e)
		{
			Process.Start(Path.Combine(Application.StartupPath, "Selvoza.Ralnevio.BratchPrinting.exe"));
		}

		private void menuItemKaiP_Click(object sender, System.EventArgs e)
		{
			App.ClassPELSADEX.Instance.ShowKaiP(this, false);
			// Issuing, returns and special returns change invoice data, so the current module is
			// refreshed afterwards; query and reprint skip this.
			menuItemRefresh_Click(sender, e);
		}

		private void menuItemKaiPShown_Click(object sender, System.EventArgs e)
		{
			App.ClassPELSADEX.Instance.ShowKaiP(this, true);
		}

		private void menuItemTuiP_Click(object sender, System.EventArgs e)
		{
			App.ClassPELSADEX.Instance.ShowTuiP(this, false);
			menuItemRefresh_Click(sender, e);
		}

		private void menuItemTSTuiP_Click(object sender, System.EventArgs e)
		{
			App.ClassPELSADEX.Instance.ShowTuiP(this, true);
			menuItemRefresh_Click(sender, e);
		}

		private void menuItemChongD_Click(object sender, System.EventArgs e)
		{
			App.ClassPELSADEX.Instance.ShowChongD(this);
		}

		protected override void OnClosed(EventArgs e)
		{
			// A new delegate with the same target and method removes the one added in the
			// constructor.
			Manager.OnSysOccurError -= new EventHandler(Manager_OnSysOccurError);
			base.OnClosed(e);
		}
	}
}
