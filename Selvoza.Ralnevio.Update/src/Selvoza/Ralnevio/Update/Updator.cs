/*
 * Applies a downloaded update and then restarts a client program. Main takes a named mutex so that
 * only one updater runs, reads the file list from TempDownLoadFile\UpdateList, and copies each
 * file from NewVersionDirectory over the installed copy, backing up the old copy first. The main
 * client exe is replaced first. After all files are copied, the list is moved into Config. The
 * client is then launched through RunClient, which kills running copies and releases the mutex
 * just before starting it.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Diagnostics;
using System.Text;
using System.Threading;
using System.Runtime.InteropServices;

namespace Selvoza.Ralnevio.Update
{
	public class Updator
	{
		[DllImport("user32.dll", EntryPoint="SwitchToThisWindow", CharSet=CharSet.Auto)]
		static extern public void SwitchToThisWindow(IntPtr handle, bool alttab);

		static Mutex mutexClient;

		public Updator()
		{
		}

		/// <summary>
		/// Returns an empty list when the UpdateList file is missing or cannot be read. A FILE node
		/// without a FILENAME or CLIENT_PATH child throws NullReferenceException, which Main
		/// catches by starting the client without updating.
		/// </summary>
		static private ArrayList  GetUpdateFileList()
		{
			ArrayList list = new ArrayList();

			string xmlPath = Path.Combine(tempDirectory, "UpdateList");
			if(!File.Exists(xmlPath))
				return list;
			// Encoding.Default reads the list in the system ANSI code page.
			StreamReader r = new StreamReader(xmlPath, Encoding.Default);
			string text;
			try
			{
				text = r.ReadToEnd();
				r.Close();
			}
			catch
			{
				r.Close();
				return list;
			}
			XmlDocument xmldoc = new XmlDocument();
			xmldoc.LoadXml(text); 

			Selvoza.Ralnevio.FileItem fileItem;
			foreach(XmlNode node in xmldoc.DocumentElement.SelectNodes("/QYDGXXY/FILE"))
			{
				fileItem = new Selvoza.Ralnevio.FileItem();
				fileItem.FILENAME = node["FILENAME"].InnerText;

				fileItem.CLIENT_PATH = node["CLIENT_PATH"].InnerText;

				list.Add(fileItem);
			}

			return list;			
		}

		/// <summary>
		/// Each get creates the folder if it is missing, so callers never see a nonexistent
		/// directory. The other directory properties work the same way.
		/// </summary>
		static private string tempDirectory
		{
			get
			{
				string s = Path.Combine(rootPath, "TempDownLoadFile");
				if (!Directory.Exists(s))
					Directory.CreateDirectory(s);
				return s;
			}
		}

		static private string BackupExecuteDirectory
		{
			get
			{
				string s = Path.Combine(rootPath, "BackupExecuteDirectory");
				if (!Directory.Exists(s))
					Directory.CreateDirectory(s);
				return s;
			}
		}

		static private bool UpdateSystemManager(string[] args)
		{
			if(args == null || args.Length == 0)
				return false;
		
			foreach(string item in args)
				if(item == "-s")
					return true;
			
			return false;
		
		}

		/// <summary>
		/// Names the exe that ReplaceFile updates first and that Main starts by default. Main may
		/// switch it to the batch-printing exe.
		/// </summary>
		static string clientExeName = "Selvoza.Ralnevio.exe";

		/// <summary>
		/// GetProcessesByName expects a name without the extension, so "Selvoza.Ralnevio.exe"
		/// becomes "Selvoza.Ralnevio". Failures while killing processes are ignored.
		/// </summary>
		static private void RunClient(string args, string assemblyName)
		{
			try
			{
				string processName = assemblyName;
				if(assemblyName.IndexOf(".exe") > -1)
					processName = assemblyName.Replace(".exe", string.Empty);
				Process[] processlist = Process.GetProcessesByName(processName);
				if(processlist != null)
					foreach(Process process in processlist)
						process.Kill();
			}
			catch
			{}
			Process p = new Process();
			p.StartInfo.FileName = Path.Combine(Application.StartupPath, assemblyName); 
			p.StartInfo.Arguments = args;  
			// Released before Start so this process no longer holds the updater mutex once the
			// client is running.
			if(mutexClient !=null)
				mutexClient.ReleaseMutex();
			p.Start();
		}

		static private string newVersionDirectory
		{
			get
			{
				string s = Path.Combine(rootPath, "NewVersionDirectory");
				if (!Directory.Exists(s))
					Directory.CreateDirectory(s);
				return s;
			}
		}

		static private string rootPath
		{
			get{return Application.StartupPath;}
		}

		static private string configDirectory
		{
			get
			{
				string s = Path.Combine(rootPath, "Config");
				if (!Directory.Exists(s))
					Directory.CreateDirectory(s);
				return s;
			}
		}

		/// <summary>
		/// Used only when the update list cannot be read. A "-r" argument, in any letter case,
		/// selects the remote forms exe.
		/// </summary>
		static private string GetClientExeName(string[] args)
		{
			string clientExeName = "WelmeRex.Rlzy.Forms.exe";
			if(args!=null)
			{
				foreach(string s in args)
					if(string.Compare(s, "-r", true) == 0)
					{
						clientExeName = "WelmeRex.Rlzy.RemoteForms.exe";
						break;
					}
			}
			return clientExeName;
		}


		[STAThread]
		static void Main(string[] args)
		{
			try
			{
				FormUpdate inst = new FormUpdate();
				inst.Show();

				string content = null;

				bool check = true;

				string mutexNameClient = "Selvoza.Ralnevio.Update";

				mutexClient=new Mutex(false, mutexNameClient);
				// If another holder keeps the mutex for 3 seconds, this instance closes its form
				// and exits without updating.
				if(!mutexClient.WaitOne(3000, false))
				{
					inst.Close();
					return ;
				}


				int i;
				// Pumps window messages for about 2 seconds (10 × 200 ms) so the form stays
				// responsive before any file is touched.
				for(i=0; i<10; i++)
				{
					Application.DoEvents();
					System.Threading.Thread.Sleep(200);
				}

				bool hasUpdate = false;
				if(check)
				{
					ArrayList updateFilelist;
					try
					{
						updateFilelist = GetUpdateFileList();
					}
					catch(Exception ex)
					{
						MessageBox.Show(ex.ToString());
						RunClient(string.Empty, GetClientExeName(args));
						inst.Close();
						return ;
					}
					// Deletes all backups from an earlier run. ReplaceFile recreates the folder
					// through the property getter.
					Directory.Delete(BackupExecuteDirectory, true);



					content = ReplaceFile(clientExeName, string.Empty);
					// A null result means a copy failed. Main shows a notice, releases the mutex
					// and returns without starting the client.
					if(content == null)
					{
						inst.Close();
						MessageBox.Show("软件更新成功，需要重新启动软件！", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
						mutexClient.ReleaseMutex();
						return ;
					}

					if(content.Length>0)
						hasUpdate = true;


					foreach(Selvoza.Ralnevio.FileItem fileItem in updateFilelist)
					{
						// Skips the updater itself and the main client exe, which was already
						// handled above.
						if(string.Compare(fileItem.FILENAME, "Selvoza.Ralnevio.Update.exe", true) == 0
							|| string.Compare(fileItem.FILENAME, clientExeName, true) == 0)
							continue;
						content = ReplaceFile(fileItem.FILENAME, fileItem.CLIENT_PATH);
						if(content == null)
						{
							inst.Close();
							MessageBox.Show("软件更新成功，需要重新启动软件！", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
							mutexClient.ReleaseMutex();
							return ;
						}


						if(content.Length > 0)
							hasUpdate = true;

					}

					// Moving the list out of the temp folder means the next run finds no list and
					// replaces nothing.
					string tempUpDatexml = Path.Combine(tempDirectory, "UpdateList");
					if(System.IO.File.Exists(tempUpDatexml))
					{
						File.Copy(tempUpDatexml, Path.Combine(configDirectory, "UpdateList"), true);
						File.Delete(tempUpDatexml);
					}
				}

				string str = string.Empty ;
				// Arguments are joined with a single space. The batch-printing exe name changes
				// which client starts and is not passed on.
				foreach(string s in args)
					if(s == "Selvoza.Ralnevio.BratchPrinting.exe")
						clientExeName = s;
					else
						str += (str.Length > 0 ? " " : string.Empty) + s;

				// " -u" tells the client that at least one file was replaced.
				if(hasUpdate || ! check)
					str += " -u";
				inst.Close();
				RunClient(str, clientExeName);
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.ToString());

			}
		}
 
		/// <summary>
		/// Returns fileName when a file was copied, "" when there is no new version or a path falls
		/// outside its base folder, and null when a copy throws. An empty clientPath targets the
		/// startup folder itself.
		/// </summary>
		static private string ReplaceFile(string fileName, string clientPath)
		{

			if(clientPath == null || clientPath == string.Empty)
				clientPath = rootPath;
			else
				clientPath = Path.Combine(rootPath, clientPath);
			if (!IsUnderDirectory(clientPath, rootPath))
				return "";
			if (!Directory.Exists(clientPath))
				Directory.CreateDirectory(clientPath);

			string newVersionPath;

			newVersionPath = Path.Combine(newVersionDirectory, fileName);
			string clientVersionPath = Path.Combine(clientPath, fileName);
			string backupPath = Path.Combine(BackupExecuteDirectory, fileName);
			if (!IsUnderDirectory(newVersionPath, newVersionDirectory)
				|| !IsUnderDirectory(clientVersionPath, rootPath)
				|| !IsUnderDirectory(backupPath, BackupExecuteDirectory))
				return "";
			if(File.Exists(newVersionPath))
			{
				// Only the main client exe gets an extra 500 ms wait before it is copied.
				if(fileName == clientExeName)
					Thread.Sleep(500);
				try
				{
					// The installed copy is backed up before being overwritten. A failure in
					// either copy is reported as null.
					if (File.Exists(clientVersionPath))
						File.Copy(clientVersionPath, backupPath, true);
					File.Copy(newVersionPath, clientVersionPath, true);
				}
				catch(Exception)
				{
					return null;
				}
				return fileName;
			}
			else
				return "";

		}

		/// <summary>
		/// Both paths are normalized and given one trailing separator before the prefix test.
		/// Example: base "C:\App" gives "C:\App\"; "C:\App\Config" gives "C:\App\Config\" and
		/// passes; "C:\AppX\a" gives "C:\AppX\a\" and fails. The base folder itself also passes.
		/// Letter case is ignored.
		/// </summary>
		static private bool IsUnderDirectory(string path, string baseDirectory)
		{
			char[] separators = new char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
			string root = Path.GetFullPath(baseDirectory).TrimEnd(separators) + Path.DirectorySeparatorChar;
			string full = Path.GetFullPath(path).TrimEnd(separators) + Path.DirectorySeparatorChar;
			return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
		}
 
	}
    //文件类
    public class FileItem
    {
        /// <summary>
        /// Only FILENAME and CLIENT_PATH are filled by GetUpdateFileList. CLIENT_PATH is taken
        /// relative to the startup folder.
        /// </summary>
        public string FILENAME;
        public string FILETYPE;
        public string VER;
        public string CRC;
        public string SERVER_PATH;
        public string CLIENT_PATH;
    }
}
