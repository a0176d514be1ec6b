extern alias Restore;

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Selvoza.Data;
using Selvoza.Data.DataKPLog;
using Selvoza.Lib.Zip;
using Xunit;
using FormRestore = Restore::Selvoza.Restore.FormRestore;

namespace Selvoza.Tests
{
	/// <summary>
	/// SelvozaRestore.exe compiles its own copy of Selvoza.Data (referenced here under the alias
	/// Restore); it is pointed at the test database folder like the main program's copy.
	/// </summary>
	public class RestoreTests
	{
		private const string Nsrsbm = "310101000000077";

		public RestoreTests()
		{
			// The restore program's ApplicationManager is a separate type, so its root must be set
			// here as well.
			Restore::Selvoza.Data.ApplicationManager.RootDirectory = TestDatabase.Root;
			TestDatabase.Fresh();
		}

		[Fact]
		public void RestoreBringsBackTheBackupAndReplaysTheLogWrittenAfterIt()
		{
			string logFolder = Path.Combine(Application.StartupPath, "Log", "KPLog", Nsrsbm);
			// Starts with no log, so only this test's entries are replayed.
			if (Directory.Exists(logFolder)) Directory.Delete(logFolder, true);
			Database.Instance.ExecuteNonQuery("INSERT INTO KPZH (NSRSBM, NSRMC, KPJID, KPZLID, HYFLID) VALUES ('" + Nsrsbm + "', '测试公司', 1, 2, 6)");
			// The log is written into this tax id's folder.
			ApplicationManager.Instance.NSRSBM = Nsrsbm;
			// This statement is in both the backup and the log. Its key already exists after
			// restoring, so it is not run twice and SFJL keeps one row.
			Logged("SFJL", "INSERT INTO SFJL (YD) VALUES ('202612')", "YD", "'202612'");

			// the month-end backup: the database and the month's log, flat
			string backup = Path.Combine(TestDatabase.Root, "DB_KP_backup.zip");
			string logFile = Path.Combine(logFolder, "kplog" + DateTime.Now.ToString("yyyyMM") + ".txt");
			// The backup holds the database and the month's log, stored flat.
			ZipUtility.ZipFiles(new string[] { Path.Combine(ApplicationManager.DataDirectory, Database.DataBaseFileName), logFile }, backup);

			// Logged after the backup, so replay brings it back. The next row is never logged and
			// is lost, which leaves one KH row.
			Logged("KH", "INSERT INTO KH (KHID, KHMC) VALUES (2, '上海乙公司')", "KHID", "2");
			Database.Instance.ExecuteNonQuery("INSERT INTO KH (KHID, KHMC) VALUES (3, '未记日志')");
			ApplicationManager.Instance.NSRSBM = null;

			Assert.Equal(new string[] { "数据恢复后现有数据将永久丢失，不可恢复。要继续据进行数据恢复吗？", "数据库恢复成功，请重新运行软件！" }, ClickRestore(backup));
			Assert.Equal(1, Database.Instance.ExecuteScalar("KH"));
			Assert.Equal("上海乙公司", Database.Instance.ExecuteScalar2("SELECT KHMC FROM KH WHERE KHID = 2", null));
			Assert.Equal(1, Database.Instance.ExecuteScalar("SFJL"));
			// No log file is left in the data folder after restoring.
			Assert.Empty(Directory.GetFiles(ApplicationManager.DataDirectory, "kplog*"));
			Directory.Delete(logFolder, true);
		}

		[Fact]
		public void AnInvoiceIssuedAfterTheBackupIsReplayed()
		{
			string logFolder = Path.Combine(Application.StartupPath, "Log", "KPLog", Nsrsbm);
			if (Directory.Exists(logFolder)) Directory.Delete(logFolder, true);
			Database.Instance.ExecuteNonQuery("INSERT INTO KPZH (NSRSBM, NSRMC, KPJID, KPZLID, HYFLID) VALUES ('" + Nsrsbm + "', '测试公司', 1, 1, 6)");
			Database.Instance.ExecuteNonQuery("INSERT INTO FPB_TZ (FPBID, KPJID, FPDM, FPHS, FPHZ, FS, JCFS, DQKYH, ZTID) VALUES (1, 1, '131001260101', '00000101', '00000102', 2, 2, '00000101', 3)");
			Database.Instance.ExecuteNonQuery("INSERT INTO FP_TZ (FPBID, FPDM, FPHM, KPJID, ZTID) VALUES (1, '131001260101', '00000101', 1, 0)");
			ApplicationManager.Instance.LoadKPZH();
			// the month's log begins before the backup
			Logged("SFJL", "INSERT INTO SFJL (YD) VALUES ('202612')", "YD", "'202612'");
			string backup = Path.Combine(TestDatabase.Root, "DB_KP_invoice.zip");
			// Only the database this time. The log begun before the backup stays in the log folder
			// and holds what follows.
			ZipUtility.ZipFiles(new string[] { Path.Combine(ApplicationManager.DataDirectory, Database.DataBaseFileName) }, backup);

			string kpid = null;
			Selvoza.Common.ClassCommonPELSADEX.Instance.SaveFPToDb("<SK_KPJL><FPDM>131001260101</FPDM><FPHM>00000101</FPHM><KPLXID>0</KPLXID><FKRMC>上海甲公司</FKRMC>"
				+ "<JE>300.00</JE><MX><Row HPMC=\"咨询服务\" SL=\"1\" DJ=\"300\" JE=\"300\"/></MX></SK_KPJL>", ref kpid, null);
			// The issue's changes to the book and number are replayed as well: JCFS 1, DQKYH
			// 00000102, ZTID 1.
			Selvoza.Common.ClassCommonPELSADEX.Instance.UpdateFPBTZAfterKP("1", "00000101", "00000101", "1", "00000102", null);
			ApplicationManager.Instance.NSRSBM = null;

			ClickRestore(backup);
			Assert.Equal("上海甲公司", Database.Instance.ExecuteScalar2("SELECT FKRMC FROM KPJL WHERE JLID = " + kpid, null));
			Assert.Equal(1, Database.Instance.ExecuteScalar("KPJL_MX", "KPJLID = " + kpid, null));
			Assert.Equal(1, Database.Instance.ExecuteScalar("FP_TZ", "ZTID = 1", null));
			Assert.Equal(1, Database.Instance.ExecuteScalar("FPB_TZ", "JCFS = 1 AND DQKYH = '00000102'", null));
			Directory.Delete(logFolder, true);
		}

		[Fact]
		public void AFileThatIsNoBackupIsRefused()
		{
			string notBackup = Path.Combine(TestDatabase.Root, "notes.txt");
			File.WriteAllText(notBackup, "not a backup");
			Database.Instance.ExecuteNonQuery("INSERT INTO KH (KHID, KHMC) VALUES (1, '上海甲公司')");

			Assert.Equal(new string[] { "所选文件不是数据备份文件，不能恢复！" }, ClickRestore(notBackup));
			Assert.Equal(1, Database.Instance.ExecuteScalar("KH"));
		}

		[Fact]
		public void ReplaySkipsAnInsertWhoseKeyExistsAndRunsTheRest()
		{
			Database.Instance.ExecuteNonQuery("INSERT INTO SFJL (YD) VALUES ('202611')");
			string log = Path.Combine(TestDatabase.Root, "kplog-rules.txt");
			// Replay rules: an insert whose key exists is skipped, a new key runs, an empty key
			// always runs (giving two 202611 rows), and an update runs even though its key exists.
			File.WriteAllLines(log, new string[] {
				"<SFJL>", "<PK>YD='202611'</PK>", "<SQL>INSERT INTO SFJL (YD) VALUES ('202611');</SQL>", "</SFJL>",
				"<SFJL>", "<PK>YD='202612'</PK>", "<SQL>INSERT INTO SFJL (YD) VALUES ('202612');</SQL>", "</SFJL>",
				"<SFJL>", "<PK></PK>", "<SQL>INSERT INTO SFJL (YD) VALUES ('202611');</SQL>", "</SFJL>",
				"<SFJL>", "<PK>YD='202612'</PK>", "<SQL>UPDATE SFJL SET SSQS = '2026-12-01' WHERE YD = '202612';</SQL>", "</SFJL>",
			}, Encoding.GetEncoding("gb2312"));

			typeof(FormRestore).GetMethod("UpdateDataBase", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(new FormRestore(), new object[] { new ArrayList(new string[] { log }) });

			Assert.Equal(2, Database.Instance.ExecuteScalar("SFJL", "YD = '202611'", null));
			Assert.Equal(1, Database.Instance.ExecuteScalar("SFJL", "YD = '202612' AND SSQS IS NOT NULL", null));
		}

		/// <summary>
		/// Runs the statement, then logs it with its key.
		/// </summary>
		private static void Logged(string table, string sql, string keyColumn, string keyValue)
		{
			Database.Instance.ExecuteNonQuery(sql);
			KPLog log = new KPLog(table, sql);
			log.PrimaryKeys = new PrimaryKey[] { new PrimaryKey(keyColumn, keyValue) };
			Database.WriteSqlLog(log);
		}

		/// <summary>Clicks 恢复 with the file named, answers every message box with Yes/OK and returns their texts.</summary>
		private static string[] ClickRestore(string fileName)
		{
			FormRestore form = new FormRestore();
			form.Controls["textBoxFileName"].Text = fileName;
			List<string> messages = TestDatabase.Answering(delegate
			{
				typeof(FormRestore).GetMethod("buttonOk_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
			}, DialogResult.Yes);
			form.Dispose();
			return messages.ToArray();
		}
	}
}
