using System;
using System.Windows.Forms;
using Selvoza.Data;

namespace Selvoza.Ralnevio.BratchPrinting
{
	/// <summary>
	/// 批量打印程序的入口
	/// </summary>
	public class Program
	{
		[STAThread]
		public static void Main(string[] args)
		{
			Application.EnableVisualStyles();

			ApplicationManager manager = ApplicationManager.Instance;
			//没有初始化的纳税人不能批量打印，初始化在开票程序中进行
			if (manager.NeedInitialization() || Database.Instance.ExecuteScalar("KPZH") == 0)
			{
				MessageBox.Show("请先运行开票程序完成初始化。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			using (FormLogin formLogin = new FormLogin())
			{
				if (formLogin.ShowDialog() != DialogResult.OK)
					return;
			}
			// Must run before the form is created, because its constructor reads KPZLID, KPZLMC
			// and NSRMC from the manager.
			manager.LoadKPZH();

			Application.Run(new FormBratchPrinting());
		}
	}
}
