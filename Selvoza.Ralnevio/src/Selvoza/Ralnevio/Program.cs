using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Selvoza.Data;

namespace Selvoza.Ralnevio
{
	/// <summary>
	/// 开票程序的入口
	/// </summary>
	public class Program
	{
		/// <summary>
		/// Order matters: one running copy, then database setup, then login, and only after that
		/// KPZH and week data load, the main window opens, and the updater may start.
		/// </summary>
		[STAThread]
		public static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			Application.ThreadException += new ThreadExceptionEventHandler(FormMain.ShowUnhandledException);

			ApplicationManager manager = ApplicationManager.Instance;
			//同一时间只运行一个开票程序
			bool firstInstance;
			// The mutex is kept on the manager so it stays referenced while the program runs; the
			// name stays held until the process ends.
			manager.ClientMutex = new Mutex(true, "Selvoza.Ralnevio", out firstInstance);
			if (!firstInstance)
			{
				MessageBox.Show("开票程序已经在运行。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			//新数据库时复制空数据库；新纳税人（或上次初始化未完成）先初始化，取消时退出
			bool needInit = manager.NeedInitialization();
			manager.UpdateDatabase();
			if (needInit || Database.Instance.ExecuteScalar("KPZH") == 0)
			{
				using (Initialization.FormInitialization formInit = new Initialization.FormInitialization())
				{
					if (formInit.ShowDialog() != DialogResult.OK)
						return;
				}
			}

			using (FormLogin formLogin = new FormLogin())
			{
				if (formLogin.ShowDialog() != DialogResult.OK)
					return;
			}
			manager.LoadKPZH();
			//当前周次和未申报的周次，遗失、缴销登记前核对
			manager.CurrWeekofYear = int.Parse(DateTime.Now.Year + "" + Selvoza.Common.App.Util.CalendarUtil.GetWeekOfYear(DateTime.Now));
			manager.UnSBWeek = Home.UserControlHomeBase.LoadUnSBWeek();

			FormMain formMain = new FormMain();
			// This blocks until the main form closes, so the updater check below runs only after
			// the window is gone.
			Application.Run(formMain);

			//重新登录或更新软件时由更新程序重新启动开票程序
			if (formMain.StartUpdator)
				Process.Start(Path.Combine(Application.StartupPath, "Selvoza.Ralnevio.Update.exe"));
		}
	}
}
