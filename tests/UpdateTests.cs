extern alias Updater;

using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using Selvoza.Lib;
using Selvoza.Lib.Zip;
using Xunit;
using FormUpdate = Updater::Selvoza.Ralnevio.FormUpdate;
using Updator = Updater::Selvoza.Ralnevio.Update.Updator;

namespace Selvoza.Tests
{
	/// <summary>
	/// Selvoza.Ralnevio.Update.exe (referenced under the alias Updater) compiles FormUpdate with its
	/// own copy of Selvoza.Data; its program folder is pointed at a temporary folder. The update
	/// server is an HttpListener on 127.0.0.1 serving a folder, stopped at the end of each test.
	/// </summary>
	public class UpdateTests : IDisposable
	{
		/// <summary>
		/// Each test gets its own folder, because a new instance is made per test.
		/// </summary>
		private readonly string root = Path.Combine(Path.GetTempPath(), "selvoza-update-" + Guid.NewGuid().ToString("N"));
		private readonly string app;
		private readonly string served;
		private readonly HttpListener listener = new HttpListener();
		private readonly Thread serverThread;
		private readonly string serverUrl;
		private readonly List<string> requests = new List<string>();

		public UpdateTests()
		{
			app = Path.Combine(root, "app");
			served = Path.Combine(root, "server");
			Directory.CreateDirectory(Path.Combine(app, "Config"));
			Directory.CreateDirectory(Path.Combine(served, "files"));
			// The updater's own ApplicationManager copy is the one whose root must point here.
			Updater::Selvoza.Data.ApplicationManager.RootDirectory = app;

			// Port 0 lets the system pick a free port. It is released so the HttpListener can take
			// it.
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			int port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			serverUrl = "http://127.0.0.1:" + port + "/";
			listener.Prefixes.Add(serverUrl);
			listener.Start();
			serverThread = new Thread(Serve);
			// A background thread does not keep the process alive if GetContext is still blocked.
			serverThread.IsBackground = true;
			serverThread.Start();
		}

		public void Dispose()
		{
			StopServer();
			Directory.Delete(root, true);
		}

		private void StopServer()
		{
			if (listener.IsListening)
				listener.Stop();
			serverThread.Join(5000);
		}

		/// <summary>Answers each request with the served file, or 404.</summary>
		private void Serve()
		{
			while (true)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (Exception)
				{
					return;
				}
				// Relative paths are recorded so tests can check which files were never fetched.
				string path = Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/');
				lock (requests)
					requests.Add(path);
				string file = Path.Combine(served, path);
				if (File.Exists(file))
				{
					byte[] bytes = File.ReadAllBytes(file);
					context.Response.ContentLength64 = bytes.Length;
					context.Response.OutputStream.Write(bytes, 0, bytes.Length);
				}
				else
					context.Response.StatusCode = 404;
				context.Response.Close();
			}
		}

		/// <summary>Writes a served file and returns its manifest entry (SIZE and CRC of the served bytes).</summary>
		private string Serve(string fileName, string ver, string serverPath, string clientPath, string text)
		{
			string file = Path.Combine(served, serverPath);
			// For a .zip the served file is the archive, so SIZE and CRC describe the zip, not its
			// content.
			if (serverPath.EndsWith(".zip"))
			{
				string source = Path.Combine(root, fileName);
				File.WriteAllText(source, text);
				ZipUtility.ZipFiles(new string[] { source }, file);
			}
			else
				File.WriteAllText(file, text);
			return Entry(fileName, ver, serverPath, clientPath, new FileInfo(file).Length, StaticLib.GetCRC(file));
		}

		private static string Entry(string fileName, string ver, string serverPath, string clientPath, long size, string crc)
		{
			// FILETYPE is the extension without its dot, e.g. "ReadMe.txt" gives "txt".
			return string.Format("<FILE><FILENAME>{0}</FILENAME><FILETYPE>{1}</FILETYPE><VER>{2}</VER><SIZE>{3}</SIZE>"
				+ "<CRC>{4}</CRC><SERVER_PATH>{5}</SERVER_PATH><CLIENT_PATH>{6}</CLIENT_PATH></FILE>",
				fileName, Path.GetExtension(fileName).TrimStart('.'), ver, size, crc, serverPath, clientPath);
		}

		private static string Manifest(params string[] entries)
		{
			return "<?xml version=\"1.0\"?><QYDGXXY>" + string.Join("", entries) + "</QYDGXXY>";
		}

		private string AppFile(params string[] parts)
		{
			return Path.Combine(app, Path.Combine(parts));
		}

		/// <summary>FormUpdate as FormUpdateProgress drives it: serverUrl, UpdateSoftware, the flags.</summary>
		private class Updating : FormUpdate
		{
			public readonly List<string> Messages = new List<string>();
			public int Steps = 0;

			public Updating(string url)
			{
				serverUrl = url;
			}

			public bool Run()
			{
				UpdateSoftware();
				return UpdateSuccess;
			}

			public bool Restart
			{
				get { return RestartRalnevio; }
			}

			protected override void SetProgressMessage(string message)
			{
				Messages.Add(message);
			}

			protected override int GetProgressBarMax()
			{
				// With a maximum of 50, steps plus messages must add up to exactly 50.
				return 50;
			}

			protected override void StepProgressBar()
			{
				Steps++;
			}
		}

		[Fact]
		public void UpdateStagesNewerFilesThenFindsNothingNewerAndReportsAServerThatIsDown()
		{
			string readMe = Serve("ReadMe.txt", "2", "ReadMe.txt", "", "version 2");
			string tip = Serve("Tip.txt", "1", "files/Tip.zip", "Config", "tip 1");
			File.WriteAllText(Path.Combine(served, "UpdateList"), Manifest(readMe, tip));

			using (Updating form = new Updating(serverUrl))
			{
				Assert.True(form.Run());
				Assert.True(form.Restart);
				// Files are staged flat in NewVersionDirectory. The zip is unpacked under its file
				// name whatever CLIENT_PATH says.
				Assert.Equal("version 2", File.ReadAllText(AppFile("NewVersionDirectory", "ReadMe.txt")));
				Assert.Equal("tip 1", File.ReadAllText(AppFile("NewVersionDirectory", "Tip.txt")));
				// The downloaded manifest is kept aside until the files are copied.
				Assert.Equal(File.ReadAllText(Path.Combine(served, "UpdateList")), File.ReadAllText(AppFile("TempDownLoadFile", "UpdateList")));
				Assert.Equal(50, form.Steps + form.Messages.Count);

				// the updater makes the manifest current once it has copied the files
				File.Move(AppFile("TempDownLoadFile", "UpdateList"), AppFile("Config", "UpdateList"));
				Assert.True(form.Run());
				Assert.False(form.Restart);
				Assert.Equal("软件已是最新版本！", form.Messages[form.Messages.Count - 1]);
				Assert.Empty(Directory.GetFiles(AppFile("NewVersionDirectory")));

				StopServer();
				// A stopped server fails the update, and the temporary download folder is left
				// empty.
				Assert.False(form.Run());
				Assert.False(form.Restart);
				Assert.StartsWith("软件更新失败：", form.Messages[form.Messages.Count - 1]);
				Assert.Empty(Directory.GetFiles(AppFile("TempDownLoadFile")));
			}
		}

		[Fact]
		public void OnlyFilesNewOrChangedInVersionOrChecksumAreDownloadedAndABadFileStopsTheUpdate()
		{
			string same = Serve("Same.dll", "3", "Same.dll", "", "same");
			string newVer = Serve("Ver.dll", "4", "Ver.dll", "", "ver");
			string newCrc = Serve("Crc.dll", "3", "Crc.dll", "", "crc");
			string added = Serve("New.dll", "1", "New.dll", "Lib", "new");
			string updator = Serve("Selvoza.Ralnevio.Update.exe", "2", "Selvoza.Ralnevio.Update.exe", "", "updater 2");
			File.WriteAllText(Path.Combine(served, "UpdateList"), Manifest(same, newVer, newCrc, added, updator));
			// Local state: Same is identical, Ver is at version 3 against 4, and Crc has another
			// checksum. Only Ver, Crc and New are fetched.
			File.WriteAllText(AppFile("Config", "UpdateList"), Manifest(same,
				newVer.Replace("<VER>4</VER>", "<VER>3</VER>"),
				Entry("Crc.dll", "3", "Crc.dll", "", 3, "1234abcd")));

			using (Updating form = new Updating(serverUrl))
			{
				Assert.True(form.Run());
				Assert.True(form.Restart);
				string[] staged = Directory.GetFiles(AppFile("NewVersionDirectory"));
				Array.Sort(staged);
				Assert.Equal(new string[] { AppFile("NewVersionDirectory", "Crc.dll"), AppFile("NewVersionDirectory", "New.dll"), AppFile("NewVersionDirectory", "Ver.dll") }, staged);
				Assert.DoesNotContain("Same.dll", requests);
				// the updater cannot replace itself: FormUpdate puts its new version in place
				Assert.Equal("updater 2", File.ReadAllText(AppFile("Selvoza.Ralnevio.Update.exe")));

				// a file whose checksum does not match, or whose name leaves the folder, stages nothing
				File.WriteAllText(Path.Combine(served, "Ver.dll"), "VER");
				Assert.False(form.Run());
				Assert.Contains("Ver.dll", form.Messages[form.Messages.Count - 1]);
				Assert.Empty(Directory.GetFiles(AppFile("NewVersionDirectory")));
				// A file name that climbs out of the staging folder.
				File.WriteAllText(Path.Combine(served, "UpdateList"), Manifest(Serve("../Evil.dll", "1", "Evil.dll", "", "evil")));
				Assert.False(form.Run());
				Assert.False(File.Exists(AppFile("Evil.dll")));
				Assert.Empty(Directory.GetFiles(AppFile("NewVersionDirectory")));
			}
		}

		[Fact]
		public void UpdatorReplacesOnlyInsideTheProgramFolder()
		{
			MethodInfo isUnder = typeof(Updator).GetMethod("IsUnderDirectory", BindingFlags.NonPublic | BindingFlags.Static);
			Func<string, bool> under = delegate(string path) { return (bool)isUnder.Invoke(null, new object[] { path, app }); };
			Assert.True(under(app));
			Assert.True(under(Path.Combine(app, "Config")));
			// A sibling folder sharing the name as a prefix is not inside.
			Assert.False(under(app + "2"));
			Assert.False(under(Path.Combine(app, "..", "server")));

			// a CLIENT_PATH that leaves the program folder replaces nothing
			MethodInfo replaceFile = typeof(Updator).GetMethod("ReplaceFile", BindingFlags.NonPublic | BindingFlags.Static);
			// An empty result means nothing was replaced.
			Assert.Equal("", replaceFile.Invoke(null, new object[] { "ReadMe.txt", "../" + Path.GetFileName(root) }));
		}
	}
}
