using System.IO;
using Selvoza.Lib;
using Selvoza.Lib.Zip;
using Xunit;

namespace Selvoza.Tests
{
	public class LibTests
	{
		[Fact]
		public void ZipFilesStoresFlatEntriesThatUnZip2Restores()
		{
			string dir = Path.Combine(TestDatabase.Root, "zip");
			Directory.CreateDirectory(Path.Combine(dir, "a"));
			File.WriteAllText(Path.Combine(dir, "a", "DB_KP.mdb"), "数据库");
			File.WriteAllText(Path.Combine(dir, "kplog202612.txt"), "log");
			string zip = Path.Combine(dir, "backup.zip");
			// Entries are stored without their folders, so DB_KP.mdb from a/ lands at the top of
			// target and replaces the file already there.
			ZipUtility.ZipFiles(new string[] { Path.Combine(dir, "a", "DB_KP.mdb"), Path.Combine(dir, "kplog202612.txt") }, zip);

			string target = Path.Combine(dir, "out");
			File.WriteAllText(Path.Combine(Directory.CreateDirectory(target).FullName, "DB_KP.mdb"), "old");
			ZipUtility.UnZip2(zip, target);
			Assert.Equal("数据库", File.ReadAllText(Path.Combine(target, "DB_KP.mdb")));
			Assert.Equal("log", File.ReadAllText(Path.Combine(target, "kplog202612.txt")));
		}

		[Fact]
		public void PinyinInitialsOfChineseNames()
		{
			Assert.Equal("SHSKJYXGS", HZPY.ConvertToPYSX("上海市科技有限公司"));
			// Letters are uppercased, digits are kept, and spaces and brackets are dropped.
			Assert.Equal("A4ZZB", HZPY.ConvertToPYSX("a4 纸张 (包)"));
		}
	}
}
