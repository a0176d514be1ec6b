using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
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
			// a company loaded by an earlier test may have set the self-issuing flag
			ApplicationManager.Instance.DKDWBZ = 0;
			ApplicationManager.Instance.NeedInitialization();
		}

		/// <summary>Runs the action, answers every message box with OK and returns their texts.</summary>
		public static List<string> Answering(Action action)
		{
			return Answering(action, DialogResult.OK);
		}

		/// <summary>Runs the action, answers every message box with the given answer and returns their texts.</summary>
		public static List<string> Answering(Action action, DialogResult answer)
		{
			List<string> messages = new List<string>();
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				foreach (Form open in Application.OpenForms)
					if (open.GetType().Name == "MessageBoxForm" && open.DialogResult == DialogResult.None)
					{
						messages.Add((string)open.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(open));
						open.DialogResult = answer;
						return;
					}
			};
			timer.Start();
			action();
			timer.Dispose();
			return messages;
		}
	}
}
