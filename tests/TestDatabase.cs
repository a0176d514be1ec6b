using System;
using System.IO;
using Selvoza.Data;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Selvoza.Tests
{
	/// <summary>
	/// The program's singletons share one data folder; each test starts from a fresh copy of the
	/// empty database that the build makes (Data/DB_KP0.mdb), as the program does on first start.
	/// </summary>
	public static class TestDatabase
	{
		public static readonly string Root;
		public static readonly string Template;

		static TestDatabase()
		{
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(dir, "Selvoza.sln")))
				dir = Path.GetDirectoryName(dir);
			Template = Path.Combine(dir, "bin", "Data", Database.EmptyDataBaseFileName);
			Root = Path.Combine(Path.GetTempPath(), "selvoza-tests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(Root, "Data"));
			File.Copy(Template, Path.Combine(Root, "Data", Database.EmptyDataBaseFileName));
			ApplicationManager.RootDirectory = Root;
		}

		/// <summary>Removes the working database; NeedInitialization copies the empty one back.</summary>
		public static void Fresh()
		{
			foreach (string suffix in new string[] { "", "-wal", "-shm" })
				File.Delete(Path.Combine(Root, "Data", Database.DataBaseFileName + suffix));
			ApplicationManager.Instance.HashtableJsYmgrant.Clear();
			ApplicationManager.Instance.NeedInitialization();
		}
	}
}
