using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Invoice.Home;
using Selvoza.Common.TYPMBig;
using Selvoza.Data;
using Selvoza.Lib.Zip;
using Selvoza.Ralnevio;
using Selvoza.Ralnevio.BratchCancel;
using Xunit;

namespace Selvoza.Tests
{
	/// <summary>
	/// Batch void, month-end, month rollback and repair as the main window opens them; dialogs and
	/// message boxes they open are answered with OK/Yes and the messages collected.
	/// </summary>
	public class PeriodTests
	{
		private const string Code = "131001234567";
		private const string Nsrsbm = "310101000000012";
		/// <summary>
		/// Taken once for the class, so all its tests and periods share one month.
		/// </summary>
		private static readonly DateTime Now = DateTime.Now;
		private static readonly string Cur = Now.ToString("yyyyMM");
		private static readonly string Next = Now.AddMonths(1).ToString("yyyyMM");

		public PeriodTests()
		{
			TestDatabase.Fresh();
			Sql("INSERT INTO KPZH (NSRSBM, NSRMC, KPJBH, KPJID, DJKPBZ, KPZLID, HYFLID, YDFJSJ) VALUES ('{0}', '测试公司', '01', 1, 0, 1, 6, '00 23:59:59')", Nsrsbm);
			Assert.True(FormLogin.Login("admin", "admin"));
		}

		[Fact]
		public void BatchVoidVoidsAnIssuedRangeOfThisPeriodAndRefusesAnyOther()
		{
			// The previous month is closed and the current period stays open until tomorrow.
			Period(Now.AddMonths(-1).ToString("yyyyMM"), Cur, Now.AddDays(1));
			// Numbers 1 to 4 are issued (ZTID 1), 5 is still unused and 6 is not in stock.
			for (int i = 1; i <= 5; i++)
				Sql("INSERT INTO FP_TZ (FPBID, FPDM, FPHM, KPJID, ZTID) VALUES (1, '{0}', '{1:00000000}', 1, {2})", Code, i, i < 5 ? 1 : 0);
			// Records 1 to 3 belong to this period; record 4 is put in month 200001.
			for (int i = 1; i <= 4; i++)
				Sql("INSERT INTO KPJL (JLID, KPZLID, KPLXID, FPDM, FPHM, YD, JE) VALUES ({1}, 1, 0, '{0}', '{1:00000000}', '{2}', 100)", Code, i, i < 4 ? Cur : "200001");
			Sql("INSERT INTO KPJL_MX (KPJLID, XMMC, JE) VALUES (1, '咨询服务', 100)");

			// A range holding any bad number is refused as a whole, with each bad number named; 3
			// is still voided later.
			string refused = Void("00000003", "00000006")[0];
			Assert.Contains("发票号码为‘00000005’的发票，为当前未开具发票，不能作废", refused);
			Assert.Contains("发票号码为‘00000006’的发票，在库存中未找到，不能作废", refused);
			Assert.Contains("非本月度开出的发票", Void("00000004", "00000004")[0]);
			// A valid range asks only for confirmation. Afterwards each record has KPLXID 1 and
			// each of its numbers has ZTID 2.
			Assert.Equal(new string[] { "是否要将以上发票全部作废？" }, Void("00000001", "00000003"));
			Assert.Equal(3, Count("KPJL", "KPLXID = 1 AND ZFRXM = '管理员'"));
			Assert.Equal(3, Count("FP_TZ", "ZTID = 2"));
			Assert.Contains("已是废票", Void("00000001", "00000001")[0]);

			using (FormXmTYPM xm = new FormXmTYPM())
			{
				xm.JLID = "1";
				xm.Show();
				// Record 1 has one item line.
				Assert.Equal(1, ((DataGridView)xm.Controls.Find("dataGridViewXm", true)[0]).RowCount);
			}
		}

		[Fact]
		public void MonthEndBacksUpAndClosesAnEndedPeriodThenRefusesTheOpenNextOne()
		{
			// The period ended a minute ago, so month-end is allowed.
			Period(Now.AddMonths(-1).ToString("yyyyMM"), Cur, Now.AddMinutes(-1));
			Sql("INSERT INTO KPJL (KPJID, KPZLID, KPLXID, FPDM, FPHM, YD, JE, FKRMC) VALUES (1, 1, 0, '{0}', '00000001', '{1}', 100, '备份中的客户')", Code, Cur);
			Sql("INSERT INTO FP_YSSJ (DJRQ, FPDM, FPHS, FPHZ, FS, YD, YSBZ) VALUES ('2026-01-01', '{0}', '00000002', '00000003', 2, '{1}', 1)", Code, Cur);
			Sql("INSERT INTO FP_YSSJ (DJRQ, FPDM, FPHS, FPHZ, FS, YD) VALUES ('2026-01-01', '{0}', '00000004', '00000006', 3, '{1}')", Code, Cur);
			// The backup goes under the program folder by tax id, and another copy goes under
			// ApplicationData. Both are deleted afterwards.
			string backup = Path.Combine(Application.StartupPath, "Backup", Nsrsbm);
			try
			{
				Assert.Equal("OK", MonthEnd());
				Assert.Equal(Next, ApplicationManager.Instance.YD);
				//遗失 2 份、上缴 3 份
				Assert.Equal(1, Count("YD", "YD = '" + Cur + "' AND JZSJ IS NOT NULL AND ZPFS = 1 AND ZPJE = 100 AND YSFS = 2 AND SJFS = 3"));
				Assert.Equal(1, Count("YD", "YD = '" + Next + "' AND JZSJ IS NULL"));
				Assert.Equal(9, Count("YD_KPZL", "YD = '" + Cur + "'"));

				//备份在结转之前，含刚写入的开票记录
				string unzipped = Path.Combine(TestDatabase.Root, "backup");
				// The archive is named by the day the month-end ran.
				ZipUtility.UnZip2(Path.Combine(backup, "DB_KP_" + Now.ToString("yyyyMMdd") + ".zip"), unzipped);
				Assert.Contains("备份中的客户", Encoding.UTF8.GetString(File.ReadAllBytes(Path.Combine(unzipped, "DB_KP.mdb"))));

				// The new period ends a month from now, so month-end is refused and this text is
				// shown.
				Assert.Matches("^本期\\(结束时间：.*\\)未结束,不能结转!$", MonthEnd());
			}
			finally
			{
				Directory.Delete(backup, true);
				Directory.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "eTaxBack", Nsrsbm), true);
			}
		}

		[Fact]
		public void RollbackReopensThePreviousPeriodUnlessThisOneHasData()
		{
			// The current month is closed and the next one is open, so rollback reopens the
			// current month.
			Period(Cur, Next, Now.AddMonths(1));
			Sql("INSERT INTO YD_KPZL (YD, KPZLID, ZPFS) VALUES ('{0}', 1, 5)", Cur);
			Assert.Equal(new string[] { "月度已回退到：" + Cur.Substring(0, 4) + "年" + Cur.Substring(4) + "月！" }, Rollback());
			ApplicationManager.Instance.LoadKPZH();
			Assert.Equal(Cur, ApplicationManager.Instance.YD);
			Assert.Equal(1, Count("YD", "YD = '" + Cur + "' AND QMJSFS IS NULL"));
			// Rollback removes that month's per-kind rows.
			Assert.Equal(0, Count("YD_KPZL", "1 = 1"));

			string[] data = { "KPJL (YD) VALUES ('{0}')", "FPB_TZ (KPJID, FPDM, FPHS, FPHZ, FS, RKYD) VALUES (1, '1', '1', '1', 1, '{0}')", "FP_YSSJ (DJRQ, FPDM, FPHS, FPHZ, FS, YD) VALUES ('2026-01-01', '1', '1', '1', 1, '{0}')", "SFJL (YD) VALUES ('{0}')" };
			string[] refusals = { "本月度已开具了发票， 不能回退！", "本月度已做过发票簿入库，不能回退！", "本月度已遗失或缴销过发票，不能回退！", "本月度已做过开票明细申报，不能回退！" };
			for (int i = 0; i < data.Length; i++)
			{
				// Each kind of data in the period blocks rollback on its own. The row is deleted
				// again so the next case meets only its own row. Split yields the table name, e.g.
				// "KPJL".
				Sql("INSERT INTO " + data[i], Cur);
				Assert.Equal(new string[] { refusals[i] }, Rollback());
				Sql("DELETE FROM " + data[i].Split(' ')[0]);
			}
			Assert.Equal(1, Count("YD", "YD = '" + Cur + "'"));

			//本月度就是日历月时，回退到上一月度
			string prev = Now.AddMonths(-1).ToString("yyyyMM");
			// When the open period is already the calendar month, rollback drops its row and
			// reopens prev.
			Sql("INSERT INTO YD (YD, KSSJ, JSSJ, JZSJ, QMJSFS) VALUES ('{0}', '{1:yyyy-MM-dd HH:mm:ss}', '{1:yyyy-MM-dd HH:mm:ss}', '{1:yyyy-MM-dd HH:mm:ss}', 0)", prev, Now.AddMonths(-2));
			Assert.Equal(new string[] { "月度已回退到：" + prev.Substring(0, 4) + "年" + prev.Substring(4) + "月！" }, Rollback());
			Assert.Equal(0, Count("YD", "YD = '" + Cur + "'"));
			Assert.Equal(1, Count("YD", "YD = '" + prev + "' AND JZSJ IS NULL"));
		}

		[Fact]
		public void RepairFillsAUsedUpBookLackingNumbersClosesAFinishedOneAndFixesRecords()
		{
			// Book 1 has both numbers used, so repair closes it with ZTID 4 and JCFS 0.
			Sql("INSERT INTO FPB_TZ (FPBID, KPJID, FPDM, FPHS, FPHZ, FS, JCFS, ZTID) VALUES (1, 1, '{0}', '00000001', '00000002', 2, 1, 3)", Code);
			// Book 2 runs from 3 to 6 but only 3 has a number row. Repair adds 4 to 6 as unused
			// and sets DQKYH to 00000004.
			Sql("INSERT INTO FPB_TZ (FPBID, KPJID, FPDM, FPHS, FPHZ, FS, JCFS, ZTID) VALUES (2, 1, '{0}', '00000003', '00000006', 4, 0, 4)", Code);
			for (int i = 1; i <= 3; i++)
				Sql("INSERT INTO FP_TZ (FPBID, FPDM, FPHM, KPJID, ZTID) VALUES ({1}, '{0}', '{2:00000000}', 1, 1)", Code, i < 3 ? 1 : 2, i);
			Sql("INSERT INTO SK_FPBSY (FPDM, FPHS, FPHZ) VALUES ('{0}', '00000003', '00000006')", Code);
			// HYFLDM '0' ends as '6', the account's HYFLID.
			Sql("INSERT INTO KPJL (JLID, KPZLID, HYFLDM) VALUES (1, 9, '0')");
			// WBJE is SL × DJ rounded: 3 × 3.333 = 9.999, stored as 10.
			Sql("INSERT INTO KPJL_MX (KPJLID, SL, DJ) VALUES (1, 3, 3.333)");
			ApplicationManager.Instance.LoadKPZH();

			using (RepairForm form = new RepairForm())
			{
				form.Show();
				// Repair shows no message box; its result appears on labelInfo.
				Assert.Empty(Answer(delegate { Click(form, "buttonOK"); }));
				Assert.Equal("数据库已修复，请关闭软件并重新启动。", form.Controls.Find("labelInfo", true)[0].Text);
			}
			Assert.Equal(1, Count("FPB_TZ", "FPBID = 1 AND ZTID = 4 AND JCFS = 0"));
			Assert.Equal(1, Count("FPB_TZ", "FPBID = 2 AND ZTID = 2 AND DQKYH = '00000004'"));
			Assert.Equal(3, Count("FP_TZ", "FPBID = 2 AND ZTID = 0 AND FPHM BETWEEN '00000004' AND '00000006'"));
			Assert.Equal(0, Count("SK_FPBSY", "1 = 1"));
			Assert.Equal(1, Count("KPJL", "HYFLDM = '6'"));
			Assert.Equal(1, Count("KPJL_MX", "WBJE = 10"));
		}

		/// <summary>上一月度 closed 已结转，当前月度 open 到 end 结束</summary>
		private static void Period(string closed, string open, DateTime end)
		{
			// The closed period's start, end and closing time all sit a month before end.
			Sql("INSERT INTO YD (YD, KSSJ, JSSJ, JZSJ, QMJSFS) VALUES ('{0}', '{1:yyyy-MM-dd HH:mm:ss}', '{1:yyyy-MM-dd HH:mm:ss}', '{1:yyyy-MM-dd HH:mm:ss}', 0)", closed, end.AddMonths(-1));
			Sql("INSERT INTO YD (YD, KSSJ, JSSJ) VALUES ('{0}', '{1:yyyy-MM-dd HH:mm:ss}', '{2:yyyy-MM-dd HH:mm:ss}')", open, end.AddMonths(-1), end);
			ApplicationManager.Instance.LoadKPZH();
		}

		/// <summary>批量作废一段号码，返回提示</summary>
		private static List<string> Void(string begin, string end)
		{
			using (FormPLZF plzf = new FormPLZF())
			{
				plzf.Show();
				plzf.Controls.Find("textBoxFPDM", true)[0].Text = Code;
				plzf.Controls.Find("textBoxFPHS", true)[0].Text = begin;
				plzf.Controls.Find("textBoxFPHZ", true)[0].Text = end;
				List<string> messages = Answer(delegate { Click(plzf, "buttonOK"); });
				// The confirmation list opens only when the range was accepted.
				if (plzf.DialogResult == DialogResult.OK)
					using (FormPlzfMain form = new FormPlzfMain())
					{
						form.Show();
						form.SetDataSource(plzf.PlzfFpList);
						messages.AddRange(Answer(delegate { Click(form, "buttonOK"); }));
					}
				return messages;
			}
		}

		/// <summary>月结转：结转成功返回 "OK"，不能结转时返回窗口上的说明</summary>
		private static string MonthEnd()
		{
			using (FormMonthEnd form = new FormMonthEnd())
			{
				form.Show();
				// A disabled OK means month-end is refused, and the reason is on labelMsg.
				if (!form.Controls.Find("buttonOK", true)[0].Enabled)
					return form.Controls.Find("labelMsg", true)[0].Text;
				Assert.Empty(Answer(delegate { Click(form, "buttonOK"); }));
				return form.DialogResult.ToString();
			}
		}

		private static List<string> Rollback()
		{
			using (FormYHT form = new FormYHT())
			{
				form.Show();
				return Answer(delegate { Click(form, "buttonBack"); });
			}
		}

		private static void Click(Form form, string name)
		{
			((Button)form.Controls.Find(name, true)[0]).PerformClick();
		}

		/// <summary>Runs the action; message boxes are answered with Yes (texts returned), other dialogs with OK.</summary>
		private static List<string> Answer(Action action)
		{
			List<string> messages = new List<string>();
			// A Windows Forms timer ticks on the UI thread, including inside a modal dialog's
			// message loop, so it can answer boxes that action opens.
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				foreach (Form open in Application.OpenForms)
				{
					// The message box form and its text field are matched by their private names.
					bool box = open.GetType().Name == "MessageBoxForm";
					// Only one form is answered per tick, and forms that already have a result are
					// passed over. Setting DialogResult closes a modal form.
					if ((box || open.Modal) && open.DialogResult == DialogResult.None)
					{
						if (box)
							messages.Add((string)open.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(open));
						open.DialogResult = box ? DialogResult.Yes : DialogResult.OK;
						return;
					}
				}
			};
			timer.Start();
			try
			{
				action();
			}
			finally
			{
				// Disposing the timer stops it from answering dialogs of later code.
				timer.Dispose();
			}
			return messages;
		}

		private static void Sql(string sql, params object[] values)
		{
			// string.Format runs over the SQL, so literal braces must be doubled. "{1:00000000}"
			// pads 3 to "00000003".
			Database.Instance.ExecuteNonQuery(string.Format(sql, values));
		}

		private static int Count(string table, string where)
		{
			return Database.Instance.ExecuteScalar(table, where, null);
		}
	}
}
