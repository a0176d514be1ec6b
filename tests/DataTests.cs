using System;
using System.Data;
using System.Reflection;
using Selvoza.Data;
using Selvoza.Data.DataFPP;
using Xunit;

namespace Selvoza.Tests
{
	public class DataTests
	{
		private static DataSet Load(string table, string sql)
		{
			DataSet ds = new DataSet();
			Database.Instance.LoadTable(ds, table, sql);
			return ds;
		}

		[Fact]
		public void InsertIdentityRowsReturnsTheNewId()
		{
			TestDatabase.Fresh();
			// WHERE 1=2 loads the columns without any rows.
			DataTable kh = Load("KH", "SELECT * FROM KH WHERE 1=2").Tables["KH"];
			string[] columns = new string[] { "KHMC", "MCPYSX", "LRRQ" };
			DataRow row = kh.NewRow();
			row["KHMC"] = "甲公司";
			row["MCPYSX"] = "JGS";
			row["LRRQ"] = DateTime.Now;
			Assert.Equal(1, Database.Instance.InsertIdentityRows(kh, new DataRow[] { row }, columns));
			// Inserting the same row twice yields ids 1 and 2, so each call adds a new record.
			Assert.Equal(2, Database.Instance.InsertIdentityRows(kh, new DataRow[] { row }, columns));
			Assert.Equal(2, Database.Instance.ExecuteScalar("KH"));
		}

		[Fact]
		public void UpdateDataSetWritesInsertsUpdatesAndDeletes()
		{
			TestDatabase.Fresh();
			DataSet ds = Load("DM_KPRJS", "SELECT * FROM DM_KPRJS");
			DataTable roles = ds.Tables["DM_KPRJS"];
			roles.Select("JSID = 2")[0]["JSMC"] = "出纳";
			roles.Select("JSID = 1")[0].Delete();
			// The fresh table has three roles, so after one delete and one insert the count is
			// still 3.
			roles.Rows.Add(new object[] { 3, "复核", (short)2 });
			Database.Instance.UpdateDataSet(ds, "DM_KPRJS");

			DataTable saved = Load("DM_KPRJS", "SELECT * FROM DM_KPRJS ORDER BY JSID").Tables["DM_KPRJS"];
			Assert.Equal(3, saved.Rows.Count);
			Assert.Equal("出纳", saved.Select("JSID = 2")[0]["JSMC"]);
			Assert.Empty(saved.Select("JSID = 1"));
			Assert.Equal("复核", saved.Select("JSID = 3")[0]["JSMC"]);
		}

		[Fact]
		public void PurchaseRecordIsBookedIntoStockAndHistoryInOneTransaction()
		{
			TestDatabase.Fresh();
			ApplicationManager manager = ApplicationManager.Instance;
			manager.DJKPBZ = 0;
			manager.KPJID = 1;
			manager.YD = "202612";
			manager.LoginUserName = "管理员";
			string error = ClassDBUtil.AddGPRecord("131001234567", "00000001", "00000050", "50", new DateTime(2026, 12, 1));
			Assert.Equal(string.Empty, error);

			DataTable stock = Load("FPB_TZ", "SELECT * FROM FPB_TZ").Tables["FPB_TZ"];
			Assert.Equal(1, stock.Rows.Count);
			// The first purchase gets record id 1, and the book's next number is its first number.
			Assert.Equal(1, stock.Rows[0]["GPJLID"]);
			Assert.Equal("00000001", stock.Rows[0]["DQKYH"]);
			Assert.Equal(DateTime.Today, ((DateTime)stock.Rows[0]["RKSJ"]).Date);
			Assert.Equal(1, Database.Instance.ExecuteScalar("FPB_LS"));

			// a count that is no number rolls the whole batch back
			Assert.NotEqual(string.Empty, ClassDBUtil.AddGPRecord("131001234567", "00000051", "00000100", "x", new DateTime(2026, 12, 1)));
			// Still one purchase record: nothing of the failed batch remains.
			Assert.Equal(1, Database.Instance.ExecuteScalar("FPB_LG"));
		}

		[Fact]
		public void GrantsFollowTheLoginRole()
		{
			TestDatabase.Fresh();
			ApplicationManager manager = ApplicationManager.Instance;
			// Only role 1's grant for page 93 is withdrawn.
			Database.Instance.ExecuteNonQuery("UPDATE JS_YM SET SQBZ = 0 WHERE JSID = 1 AND YMID = 93");

			manager.LoginKPRJS = 0;
			Assert.True(NewGrant()[EAuthority.QX003]);
			Assert.True(NewGrant()[(int)EAuthority.EAuthPZGL]);

			manager.LoginKPRJS = 1;
			Assert.False(NewGrant()[EAuthority.QX003]);
			Assert.True(NewGrant()[EAuthority.QX001]);

			manager.LoginKPRJS = 2;
			Database.Instance.ExecuteNonQuery("UPDATE JS_YM SET SQBZ = 0 WHERE JSID = 2");
			Assert.False(NewGrant()[EAuthority.QX001]);
			// modules that every role keeps
			Assert.True(NewGrant()[EAuthority.fa_piao_ku_cun]);
			Assert.True(NewGrant()[EAuthority.QX005]);
		}

		/// <summary>The grants are cached for the life of the program; a new login starts a new one.</summary>
		private static TypeUserGrant NewGrant()
		{
			// Both the singleton and the manager's hashtable are cleared, or the previous role's
			// cached grants come back. The field name must match TypeUserGrant's.
			typeof(TypeUserGrant).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			ApplicationManager.Instance.HashtableJsYmgrant.Clear();
			return TypeUserGrant.Instance;
		}
	}
}
