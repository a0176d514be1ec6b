using System.Data;
using Selvoza.Data;
using Selvoza.Ralnevio;
using Xunit;

namespace Selvoza.Tests
{
	public class StartTests
	{
		[Fact]
		public void LoginAcceptsAdminWithItsPasswordAndRefusesOthers()
		{
			TestDatabase.Fresh();
			ApplicationManager manager = ApplicationManager.Instance;
			Assert.False(FormLogin.Login("admin", "wrong"));
			Assert.False(FormLogin.Login("", "admin"));
			Assert.False(FormLogin.Login("nobody", "admin"));
			// The login name is matched ignoring case. The administrator has role 0.
			Assert.True(FormLogin.Login("ADMIN", "admin"));
			Assert.Equal(0, manager.LoginKPRJS);
			Assert.Equal("管理员", manager.LoginUserName);
			Assert.True(manager.LoginKPRID > 0);
		}

		[Fact]
		public void NewDatabaseNeedsInitialisationUntilCompanyAndIssuersExist()
		{
			TestDatabase.Fresh();
			ApplicationManager manager = ApplicationManager.Instance;
			// the copied empty database holds only the admin issuer: no initialisation is asked again
			Assert.False(manager.NeedInitialization());
			Database.Instance.ExecuteNonQuery("DELETE FROM KPR");
			Assert.True(manager.NeedInitialization());

			Database.Instance.ExecuteNonQuery("INSERT INTO KPZH (NSRSBM, NSRMC, KPJID, KPZLID, HYFLID) VALUES ('310101000000001', '测试公司', 1, 2, 6)");
			Database.Instance.ExecuteNonQuery("INSERT INTO YD (YD, KSSJ) VALUES ('202612', '2026-12-01 00:00:00')");
			// A company row with its month ends that need, even with no issuer left.
			Assert.False(manager.NeedInitialization());
			manager.LoadKPZH();
			Assert.Equal("测试公司", manager.NSRMC);
			Assert.Equal(2, manager.KPZLID);
			Assert.Equal("6", manager.HYFLDM);
			Assert.Equal("202612", manager.YD);
			// Loading a company of kind 2 on a fresh database gives a limit of 100000.
			Assert.Equal(100000m, ApplicationManager.DZKPXE);
		}
	}
}
