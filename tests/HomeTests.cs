using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using Selvoza.Data;
using Selvoza.Data.DataFPP;
using Selvoza.Ralnevio;
using Selvoza.Ralnevio.Home;
using Xunit;

namespace Selvoza.Tests
{
	/// <summary>
	/// The home modules as FormMain shows them: each job opens its dialog, which the test fills and
	/// confirms; message boxes are answered with Yes and their texts collected.
	/// </summary>
	public class HomeTests
	{
		private const string Code = "131001234567";
		private static FormMain main;

		public HomeTests()
		{
			TestDatabase.Fresh();
			Database db = Database.Instance;
			db.ExecuteNonQuery("INSERT INTO KPZH (NSRSBM, NSRMC, KPJBH, KPJID, DJKPBZ, KPZLID, HYFLID) VALUES ('310101000000005', '测试公司', '01', 1, 0, 1, 6)");
			db.ExecuteNonQuery("INSERT INTO KPJ (KPJID, KPJBH, KPJMC) VALUES (1, '01', '主开票机')");
			DateTime month = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
			db.ExecuteNonQuery(string.Format("INSERT INTO YD (YD, KSSJ, JSSJ) VALUES ('{0:yyyyMM}', '{0:yyyy-MM-dd HH:mm:ss}', '{1:yyyy-MM-dd HH:mm:ss}')", month, month.AddMonths(1).AddSeconds(-1)));
			Assert.True(FormLogin.Login("admin", "admin"));
			//权限按第一次登录的角色缓存在 TypeUserGrant 中
			typeof(TypeUserGrant).GetField("HashtableUserGrant", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(TypeUserGrant.Instance, null);
			ApplicationManager.Instance.LoadKPZH();
			if (main == null)
			{
				main = new FormMain();
				main.Show();
			}
		}

		[Fact]
		public void PurchaseRefusesABadCodeOrCountAndAnOverlapAndListsTwoBooks()
		{
			UserControlGPJL gpjl = UserControlGPJL.Instance;
			main.ShowModule(gpjl);
			List<string> messages = Run(gpjl.LoadDialogAddGpjl, delegate(Form f)
			{
				Purchase(f, "1310012345", "00000001", "00000050", "50");
				Purchase(f, Code, "00000001", "00000050", "40");
				Purchase(f, Code, "00000001", "00000050", "50");
			});
			messages.AddRange(Run(gpjl.LoadDialogAddGpjl, delegate(Form f)
			{
				Purchase(f, Code, "00000040", "00000089", "50");
				Purchase(f, Code, "00000051", "00000100", "50");
			}));
			Assert.Equal(new string[] { "发票代码长度为12位", "输入份数有误，请重新输入。", "发票开始号码或截止号码录入错误，请重新输入！" }, messages);

			GridView view = View(gpjl);
			Assert.Equal(2, view.RowCount);
			// 单机开票：购票即入本机库存
			Assert.Equal("全部分配入库", view.GetDataRow(1)["ZT"]);
			Assert.Equal("删除", view.GetDataRow(1)["OPR"]);
			Assert.Equal(2, Count("FPB_TZ", "ZTID = 1 AND JCFS = 50"));

			// a log that cannot be written after the commit is reported, not thrown
			string log = Path.Combine(Application.StartupPath, "Log", "KPLog", "310101000000005", "kplog" + DateTime.Now.ToString("yyyyMM") + ".txt");
			if (File.Exists(log)) File.Delete(log);
			Directory.CreateDirectory(log);
			try { Assert.NotEqual("", ClassDBUtil.AddGPRecord(Code, "00000101", "00000150", "50", DateTime.Now)); }
			finally { Directory.Delete(log); }
			Assert.Equal(3, Count("FPB_TZ", "ZTID = 1 AND JCFS = 50"));
		}

		[Fact]
		public void BooksAreLockedEnabledStoppedAndUnlockedByTheirState()
		{
			Books();
			UserControlFPKC fpkc = UserControlFPKC.Instance;
			main.ShowModule(fpkc);
			Run(fpkc.LoadDialogJiaS, Pick(0));
			Run(fpkc.LoadDialogJiaS, Pick(0));
			Assert.Equal(2, Count("FPB_TZ", "ZTID = 2"));
			Assert.Equal(100, Count("FP_TZ", "ZTID = 0"));
			Assert.Equal("加锁", View(fpkc).GetDataRow(0)["ZT"]);

			// 启用 offers only books of no kind yet or of the current kind
			Database.Instance.ExecuteNonQuery("UPDATE FPB_TZ SET KPZLID = 2 WHERE FPHS <> '00000001'");
			int offered = -1;
			Run(delegate { Click(fpkc, "buttonQiY"); }, delegate(Form f) { offered = ((ListBox)f.Controls.Find("listBoxFPB", true)[0]).Items.Count; Pick(0)(f); });
			Assert.Equal(1, offered);
			Assert.Equal(1, Count("FPB_TZ", "ZTID = 3 AND FPHS = '00000001' AND KPZLID = 1"));
			Assert.Equal(1, Count("FPB_LS", "CZLX = 2"));
			Assert.Equal("启用", View(fpkc).GetDataRow(0)["ZT"]);
			// 焦点行的状态决定可用的按钮
			View(fpkc).FocusedRowHandle = 1;
			Assert.True(Button(fpkc, "buttonQiY").Enabled);
			Assert.False(Button(fpkc, "buttonTingY").Enabled);
			View(fpkc).FocusedRowHandle = 0;
			Assert.True(Button(fpkc, "buttonTingY").Enabled);
			Assert.False(Button(fpkc, "buttonQiY").Enabled);

			Run(delegate { Click(fpkc, "buttonTingY"); }, Pick(0));
			Assert.Equal(2, Count("FPB_TZ", "ZTID = 2"));

			Database.Instance.ExecuteNonQuery("UPDATE FP_TZ SET ZTID = 4 WHERE FPHM = '00000060'");
			List<string> messages = Run(fpkc.LoadDialogJieS, Pick(1));
			Assert.Equal(new string[] { "该发票簿中有已作废、遗失或缴销的发票，不能解锁。" }, messages);
			Run(fpkc.LoadDialogJieS, Pick(0));
			Assert.Equal(1, Count("FPB_TZ", "ZTID = 1 AND FPHS = '00000001'"));
			Assert.Equal(50, Count("FP_TZ", "1 = 1"));
		}

		[Fact]
		public void LockingRefusesABookOverlappingALockedOne()
		{
			Books();
			UserControlFPKC fpkc = UserControlFPKC.Instance;
			main.ShowModule(fpkc);
			Run(fpkc.LoadDialogJiaS, Pick(0));
			Database.Instance.ExecuteNonQuery("INSERT INTO FPB_TZ (KPJID, FPDM, FPHS, FPHZ, FS, JCFS, DQKYH) VALUES (1, '" + Code + "', '00000041', '00000060', 20, 20, '00000041')");
			List<string> messages = Run(fpkc.LoadDialogJiaS, Pick(0));
			Assert.Equal(new string[] { "发票号码与已加锁的发票簿00000001-00000050重叠，不能加锁。" }, messages);
		}

		[Fact]
		public void LostRangeMustLieInsideALockedBookNotInUseAndCanBeDeletedThisMonth()
		{
			Books();
			ClassDBUtil.AddGPRecord(Code, "00000101", "00000150", "50", DateTime.Now);
			UserControlFPKC fpkc = UserControlFPKC.Instance;
			main.ShowModule(fpkc);
			Run(fpkc.LoadDialogJiaS, Pick(0));
			Run(fpkc.LoadDialogJiaS, Pick(0));
			Run(delegate { Click(fpkc, "buttonQiY"); }, Pick(1));

			UserControlYSFP ysfp = UserControlYSFP.Instance;
			main.ShowModule(ysfp);
			List<string> messages = Run(ysfp.LoadDialogAddYsfp, delegate(Form f)
			{
				Range(f, "1310012345", "00000001", "00000005");
				Range(f, Code, "00000201", "00000210");
				Range(f, Code, "00000120", "00000122");
				Range(f, Code, "00000060", "00000062");
				Range(f, Code, "00000001", "00000005");
			});
			messages.AddRange(Run(ysfp.LoadDialogAddYsfp, delegate(Form f) { Range(f, Code, "00000003", "00000008"); }));
			Assert.Equal(new string[] { "发票代码长度为12位", "库存中没有该发票簿。", "未校验加锁的票不能登记。", "正在使用的发票不能登记。", "号段中存在用过的票，不能登记。" }, messages);
			Assert.Equal(1, Count("FP_YSSJ", "YSBZ = 1 AND FS = 5 AND ZC = '" + ApplicationManager.Instance.CurrWeekofYear + "'"));
			Assert.Equal(5, Count("FP_TZ", "ZTID = 4"));
			Assert.Equal(1, View(ysfp).RowCount);

			Run(delegate { Click(ysfp, "buttonDelete"); }, null);
			Assert.Equal(0, Count("FP_TZ", "ZTID = 4"));
			Assert.Equal(0, View(ysfp).RowCount);
		}

		[Fact]
		public void HandedInRangeIsRegisteredAndOnlyThisMonthsAreDeleted()
		{
			Books();
			UserControlFPKC fpkc = UserControlFPKC.Instance;
			main.ShowModule(fpkc);
			Run(fpkc.LoadDialogJiaS, Pick(0));

			UserControlJiaoXiaoFP jxfp = UserControlJiaoXiaoFP.Instance;
			main.ShowModule(jxfp);
			Run(jxfp.LoadDialogAddJxfp, delegate(Form f) { Range(f, Code, "00000040", "00000050"); });
			Assert.Equal(1, Count("FP_YSSJ", "YSBZ IS NULL AND FS = 11"));
			Assert.Equal(11, Count("FP_TZ", "ZTID = 5"));

			Database.Instance.ExecuteNonQuery("INSERT INTO FP_YSSJ (DJRQ, FPDM, FPHS, FPHZ, FS, YD, YSRQ) VALUES ('" + DateTime.Now.Year + "-01-01 00:00:00', '" + Code + "', '00000030', '00000031', 2, '200001', '2000-01-01')");
			main.ShowModule(jxfp);
			GridView view = View(jxfp);
			Assert.Equal(2, view.RowCount);
			view.FocusedRowHandle = 1;
			Assert.Equal(new string[] { "对不起，上一月度缴销的发票，不能删除。" }, Run(delegate { Click(jxfp, "buttonDelete"); }, null));
			view.FocusedRowHandle = 0;
			Run(delegate { Click(jxfp, "buttonDelete"); }, null);
			Assert.Equal(0, Count("FP_TZ", "ZTID = 5"));
			Assert.Equal(1, view.RowCount);
		}

		[Fact]
		public void RegistrationWaitsUntilInvoicesOfEarlierWeeksAreDeclared()
		{
			DateTime lastWeek = DateTime.Now.AddDays(-7);
			Database.Instance.ExecuteNonQuery("INSERT INTO KPJL (KPJID, FPDM, FPHM, KPRQ, KPLXID) VALUES (1, '" + Code + "', '00000001', '" + lastWeek.ToString("yyyy-MM-dd HH:mm:ss") + "', 0)");
			UserControlYSFP ysfp = UserControlYSFP.Instance;
			main.ShowModule(ysfp);
			bool opened = false;
			Assert.Equal(new string[] { "前面周次开具的发票，尚未申报。需申报后，才能开具新的发票。" }, Run(ysfp.LoadDialogAddYsfp, delegate { opened = true; }));
			Assert.False(opened);

			Database.Instance.ExecuteNonQuery("INSERT INTO SFJL (YD, SSQS, SSQZ) VALUES ('" + lastWeek.ToString("yyyyMM") + "', '" + lastWeek.AddDays(-1).ToString("yyyy-MM-dd") + "', '" + lastWeek.AddDays(1).ToString("yyyy-MM-dd") + "')");
			Assert.Empty(Run(UserControlJiaoXiaoFP.Instance.LoadDialogAddJxfp, delegate { opened = true; }));
			Assert.True(opened);
			Assert.Equal(ApplicationManager.Instance.CurrWeekofYear, ApplicationManager.Instance.UnSBWeek);
		}

		[Fact]
		public void PurchaseIsAssignedToAMachineWithinItsUnassignedCopiesAndItsDateChanged()
		{
			DataTable assigned = new DataTable();
			assigned.Columns.Add("GPJLID", typeof(int));
			assigned.Columns.Add("FPHS");
			assigned.Columns.Add("FPHZ");
			assigned.Rows.Add(1, "00000001", "00000020");
			FormXFPKPJ form = new FormXFPKPJ();
			form.JLID = "1";
			form.FPBTZDataTable = assigned;
			form.FPHS = "00000021";
			form.KFPS = 30;
			form.Show();
			List<string> messages = Run(delegate
			{
				Set(form, "textBoxFS", "31");
				Ok(form);
				form.FPHS = "00000011";
				Set(form, "textBoxFS", "30");
				Ok(form);
				form.FPHS = "00000021";
				Set(form, "textBoxFS", "");
				Set(form, "textBoxFS", "30");
				Ok(form);
			}, null);
			Assert.Equal(new string[] { "分配的份数不能大于未分配的份数30。", "号码段与已分配的发票重叠，请重新输入！" }, messages);
			Assert.Equal(DialogResult.OK, form.DialogResult);
			Assert.Equal("00000050", form.FPHZ);
			Assert.Equal(1, form.KPJID);
			form.Dispose();

			Books();
			UserControlGPJL gpjl = UserControlGPJL.Instance;
			main.ShowModule(gpjl);
			Run(gpjl.LoadDialogModifyGpjl, delegate(Form f)
			{
				Set(f, "textBoxFPDM", Code);
				Set(f, "textBoxFPHS", "00000051");
				Assert.True(((FormXGGPJL)f).LoadGPJLInfo());
				((DateTimePicker)f.Controls.Find("dateTimePickerGPRQ", true)[0]).Value = new DateTime(2026, 3, 5);
				Ok(f);
			});
			Assert.Equal(1, Count("FPB_LG", "LGSJ = '2026-03-05 00:00:00' AND FPHS = '00000051'"));
			Assert.Equal(1, Count("FPB_TZ", "GPSJ = '2026-03-05 00:00:00'"));
			Assert.Equal("2026年03月05日", View(gpjl).GetDataRow(1)["LGSJ"]);
		}

		[Fact]
		public void StockWithCopiesLeftIsTotalledAndExportedUnderItsReportTitle()
		{
			Books();
			Database.Instance.ExecuteNonQuery("UPDATE FPB_TZ SET JCFS = 0 WHERE FPHS = '00000001'");
			UserControlFPKC fpkc = UserControlFPKC.Instance;
			main.ShowModule(fpkc);
			CheckBox left = (CheckBox)fpkc.Controls.Find("checkBoxJCFS", true)[0];
			left.Checked = true;
			try
			{
				Assert.Equal(1, View(fpkc).RowCount);
				Assert.Contains("记录数：1             合计份数：50             合计结存份数：50", fpkc.Controls.Find("labelTJ", true)[0].Text);
				Assert.StartsWith("发票库存\n\n企业名称：测试公司", fpkc.ReportTitle());
				Assert.EndsWith("\n\n" + left.Text, fpkc.ReportTitle());
				string file = Path.Combine(TestDatabase.Root, "fpkc.txt");
				SJSC.ExportTxt(file, View(fpkc));
				string text = File.ReadAllText(file);
				Assert.Contains("00000051", text);
				Assert.DoesNotContain("00000001", text);
				Assert.Contains("入库(未加锁)", text);
			}
			finally
			{
				left.Checked = false;
			}
		}

		/// <summary>Two books of 50 bought and stocked on this machine.</summary>
		private static void Books()
		{
			Assert.Equal("", ClassDBUtil.AddGPRecord(Code, "00000001", "00000050", "50", DateTime.Now));
			Assert.Equal("", ClassDBUtil.AddGPRecord(Code, "00000051", "00000100", "50", DateTime.Now));
		}

		private static int Count(string table, string where)
		{
			return Database.Instance.ExecuteScalar(table, where, null);
		}

		private static GridView View(UserControlHomeBase module)
		{
			return (GridView)module.ReportGrid.MainView;
		}

		private static Button Button(Control parent, string name)
		{
			return (Button)parent.Controls.Find(name, true)[0];
		}

		private static void Click(Control parent, string name)
		{
			Button(parent, name).PerformClick();
		}

		private static void Set(Control parent, string name, string text)
		{
			parent.Controls.Find(name, true)[0].Text = text;
		}

		private static void Ok(Form dialog)
		{
			Click(dialog, "buttonOK");
		}

		private static void Purchase(Form f, string code, string begin, string end, string count)
		{
			Set(f, "numberEditBoxFPDM", code);
			Set(f, "comboBoxFPDM", code);
			Set(f, "textBoxBeginNum", begin);
			Set(f, "textBoxEndNum", end);
			Set(f, "textBoxSL", count);
			Ok(f);
		}

		/// <summary>Fills a lost or hand-in dialog; the count is what leaving the number boxes computes.</summary>
		private static void Range(Form f, string code, string begin, string end)
		{
			Set(f, "textBoxFPDM", code);
			Set(f, "textBoxBeginNum", begin);
			Set(f, "textBoxEndNum", end);
			Set(f, "textBoxTotal", (int.Parse(end) - int.Parse(begin) + 1).ToString());
			if (f.Controls.Find("textBoxYSR", true).Length > 0)
				Set(f, "textBoxYSR", "张三");
			Ok(f);
		}

		private static Action<Form> Pick(int index)
		{
			return delegate(Form f)
			{
				((ListBox)f.Controls.Find("listBoxFPB", true)[0]).SelectedIndex = index;
				Ok(f);
			};
		}

		/// <summary>
		/// Runs the action; message boxes are answered with Yes and their texts returned, and each
		/// dialog the action opens is handed to fill once, then cancelled if it is still open.
		/// </summary>
		private static List<string> Run(Action action, Action<Form> fill)
		{
			List<string> messages = new List<string>();
			List<Form> seen = new List<Form>();
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				foreach (Form open in Application.OpenForms)
					if (open.GetType().Name == "MessageBoxForm")
					{
						if (open.DialogResult == DialogResult.None)
						{
							messages.Add((string)open.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(open));
							open.DialogResult = DialogResult.Yes;
						}
						return;
					}
				foreach (Form open in Application.OpenForms)
					if (open.Modal && !seen.Contains(open))
					{
						Form dialog = open;
						seen.Add(dialog);
						dialog.BeginInvoke(new MethodInvoker(delegate
						{
							if (fill != null)
								fill(dialog);
							if (dialog.DialogResult == DialogResult.None)
								dialog.DialogResult = DialogResult.Cancel;
						}));
						return;
					}
			};
			timer.Start();
			try
			{
				action();
			}
			finally
			{
				timer.Dispose();
			}
			return messages;
		}
	}
}
