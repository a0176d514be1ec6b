using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Selvoza.Data;
using Selvoza.Lib;
using Selvoza.Lib.Zip;

namespace Selvoza.Ralnevio
{
	/// <summary>
	/// 软件更新窗口：更新程序显示它作为提示窗口；开票程序的 FormUpdateProgress 通过它
	/// 从更新服务器下载新版本。下载的清单放在 TempDownLoadFile\UpdateList，新版本文件
	/// 放在 NewVersionDirectory，由更新程序 Selvoza.Ralnevio.Update.exe 替换到程序目录。
	/// </summary>
	public class FormUpdate : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelMessage;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// 更新服务器地址，清单和文件都在它下面
		/// </summary>
		protected string serverUrl;

		private bool updateSuccess = false;

		private bool restartRalnevio = false;

		/// <summary>
		/// 已经走过的进度条步数
		/// </summary>
		private int progressStep = 0;

		private const string updateListName = "UpdateList";

		private const string updatorName = "Selvoza.Ralnevio.Update.exe";

		public FormUpdate()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.labelMessage = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// labelMessage
			// 
			this.labelMessage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.labelMessage.Name = "labelMessage";
			this.labelMessage.TabIndex = 0;
			this.labelMessage.Text = "正在更新软件，请稍候……";
			this.labelMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// FormUpdate
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(354, 103);
			this.Controls.Add(this.labelMessage);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormUpdate";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "软件更新";
			this.ResumeLayout(false);
		}
		#endregion

		protected override void OnLoad(EventArgs e)
		{
			// 派生的窗口有自己的控件时，不显示提示文字
			this.labelMessage.Visible = this.Controls.Count == 1;
			base.OnLoad(e);
		}

		/// <summary>
		/// 更新是否成功（下载了新版本，或已是最新版本）
		/// </summary>
		protected bool UpdateSuccess
		{
			get { return updateSuccess; }
		}

		/// <summary>
		/// 是否需要重新启动开票程序，由更新程序替换下载的文件
		/// </summary>
		protected bool RestartRalnevio
		{
			get { return restartRalnevio; }
		}

		/// <summary>
		/// 更新提示
		/// </summary>
		/// <param name="message"></param>
		protected virtual void SetProgressMessage(string message)
		{
			this.labelMessage.Text = message;
			this.labelMessage.Refresh();
		}

		/// <summary>
		/// 获得进度条最大值
		/// </summary>
		/// <returns></returns>
		protected virtual int GetProgressBarMax()
		{
			return 0;
		}

		/// <summary>
		/// 进度条前进一步
		/// </summary>
		protected virtual void StepProgressBar()
		{
		}

		/// <summary>
		/// 更新结束
		/// </summary>
		protected virtual void UpdateEnd()
		{
		}

		/// <summary>
		/// 下载服务器上的清单，和 Config\UpdateList 比较，下载有变化的文件并校验。
		/// 成功时 UpdateSuccess 为 true；有文件需要更新程序替换时 RestartRalnevio 为 true。
		/// </summary>
		protected void UpdateSoftware()
		{
			updateSuccess = false;
			restartRalnevio = false;
			progressStep = 0;
			string tempDirectory = GetDirectory("TempDownLoadFile");
			string newVersionDirectory = GetDirectory("NewVersionDirectory");
			string tempUpdateList = Path.Combine(tempDirectory, updateListName);
			try
			{
				//清除上次没有完成的下载
				ClearDirectory(tempDirectory);
				ClearDirectory(newVersionDirectory);

				ShowMessage("正在连接更新服务器……");
				// The server list goes to the temp folder. Config\UpdateList changes only once
				// every file is in place.
				DownloadFile(updateListName, tempUpdateList);
				// A missing local list gives an empty list, so every listed file counts as
				// changed.
				ArrayList changedList = GetChangedFileList(GetUpdateFileList(tempUpdateList),
					GetUpdateFileList(Path.Combine(ApplicationManager.ConfigDirectory, updateListName)));
				if (changedList.Count == 0)
				{
					// Already current, so the Config list is left unchanged.
					File.Delete(tempUpdateList);
					ShowMessage("软件已是最新版本！");
					updateSuccess = true;
					return;
				}

				int stagedCount = 0;
				// The base window returns 0, so the progress loop below never steps unless a
				// subclass overrides this.
				int max = GetProgressBarMax();
				for (int i = 0; i < changedList.Count; i++)
				{
					FileItem fileItem = (FileItem)changedList[i];
					ShowMessage(string.Format("正在下载 {0}（{1}/{2}）……", fileItem.FILENAME, i + 1, changedList.Count));
					string newVersionPath = DownloadNewVersion(fileItem, tempDirectory, newVersionDirectory);
					// 更新程序不能替换自己，在这里直接替换
					if (string.Compare(fileItem.FILENAME, updatorName, true) == 0)
					{
						// The updater is overwritten in the program directory and not counted as
						// staged, so an update that changes only the updater needs no restart.
						File.Copy(newVersionPath, Path.Combine(ApplicationManager.RootDirectory, updatorName), true);
						File.Delete(newVersionPath);
					}
					else
						stagedCount++;
					// ShowMessage also advances progressStep, so each message uses up one step
					// without moving the bar. With max 11 and 3 files the targets are 3, 6 and 10.
					while (progressStep < (max - 1) * (i + 1) / changedList.Count)
					{
						StepProgressBar();
						progressStep++;
					}
				}

				// 没有要更新程序替换的文件时，清单在这里就成为当前清单
				if (stagedCount == 0)
				{
					// The list is left in the temp folder when files are staged, for the updater
					// to install after replacing them.
					File.Copy(tempUpdateList, Path.Combine(ApplicationManager.ConfigDirectory, updateListName), true);
					File.Delete(tempUpdateList);
				}
				ShowMessage("下载结束。");
				updateSuccess = true;
				restartRalnevio = stagedCount > 0;
			}
			catch (WebException ex)
			{
				// This must stay ahead of the general catch.
				UpdateFailed(StaticLib.GetMessageFromWebException(ex), tempDirectory, newVersionDirectory);
			}
			catch (Exception ex)
			{
				UpdateFailed(ex.Message, tempDirectory, newVersionDirectory);
			}
			finally
			{
				// Runs on every path, including the early return when already current.
				UpdateEnd();
			}
		}

		/// <summary>
		/// 下载失败时清除已下载的文件，更新程序就不会替换一半的文件
		/// </summary>
		private void UpdateFailed(string message, string tempDirectory, string newVersionDirectory)
		{
			try
			{
				// Cleanup errors are ignored so the failure message is still shown.
				ClearDirectory(tempDirectory);
				ClearDirectory(newVersionDirectory);
			}
			catch
			{}
			ShowMessage("软件更新失败：" + message);
		}

		private void ShowMessage(string message)
		{
			SetProgressMessage(message);
			progressStep++;
		}

		/// <summary>
		/// 下载一个文件到新版本目录，检查大小和校验码，压缩文件(.zip)解压。返回新版本文件的路径。
		/// SIZE、CRC 是服务器上文件（压缩文件）的大小和 CRC32。
		/// </summary>
		private string DownloadNewVersion(FileItem fileItem, string tempDirectory, string newVersionDirectory)
		{
			// 文件名不能带路径，新版本文件只能在新版本目录中
			if (fileItem.FILENAME == null || fileItem.FILENAME.Length == 0
				|| fileItem.FILENAME != Path.GetFileName(fileItem.FILENAME.Replace('\\', '/')))
				throw new ApplicationException("更新清单中的文件名不正确：" + fileItem.FILENAME);

			// SERVER_PATH is optional and falls back to the file name.
			string serverPath = fileItem.SERVER_PATH;
			if (serverPath == null || serverPath.Length == 0)
				serverPath = fileItem.FILENAME;
			// The suffix keeps a partial download apart from a finished file of the same name.
			string downloadPath = Path.Combine(tempDirectory, fileItem.FILENAME + ".download");
			DownloadFile(serverPath, downloadPath);

			// A SIZE of 0 or an empty CRC skips that check. Both checks apply to the downloaded
			// file, which is the archive when zipped.
			if (fileItem.SIZE > 0 && new FileInfo(downloadPath).Length != fileItem.SIZE)
				throw new ApplicationException(string.Format("文件 {0} 下载不完整。", fileItem.FILENAME));
			// Both values are parsed as hex, so 0a1b equals A1B. A value that isn't hex throws and
			// fails the whole update.
			if (fileItem.CRC != null && fileItem.CRC.Trim().Length > 0
				&& Convert.ToUInt32(StaticLib.GetCRC(downloadPath), 16) != Convert.ToUInt32(fileItem.CRC.Trim(), 16))
				throw new ApplicationException(string.Format("文件 {0} 校验错误。", fileItem.FILENAME));

			string newVersionPath = Path.Combine(newVersionDirectory, fileItem.FILENAME);
			// Unzip only when the server file is a .zip and the target is not. Every entry lands
			// in the new version folder, but only FILENAME's presence is checked.
			if (serverPath.EndsWith(".zip", StringComparison.OrdinalIgnoreCase)
				&& !fileItem.FILENAME.EndsWith(".zip", StringComparison.OrdinalIgnoreCase))
			{
				ZipUtility.UnZip2(downloadPath, newVersionDirectory);
				File.Delete(downloadPath);
				if (!File.Exists(newVersionPath))
					throw new ApplicationException(string.Format("压缩文件 {0} 中没有 {1}。", serverPath, fileItem.FILENAME));
			}
			else
			{
				// File.Move fails if the target exists, so any old copy is removed first.
				File.Delete(newVersionPath);
				File.Move(downloadPath, newVersionPath);
			}
			return newVersionPath;
		}

		/// <summary>
		/// 从更新服务器下载文件
		/// </summary>
		/// <param name="serverPath">相对于服务器地址的路径</param>
		/// <param name="fileName">保存的文件</param>
		private void DownloadFile(string serverPath, string fileName)
		{
			// For example, serverUrl X/ with path \sub\a.dll gives X/sub/a.dll.
			string url = serverUrl.TrimEnd('/') + "/" + serverPath.Replace('\\', '/').TrimStart('/');
			WebRequest request = WebRequest.Create(url);
			// 30 seconds, covering the wait for the response.
			request.Timeout = 30000;
			using (WebResponse response = request.GetResponse())
			using (Stream stream = response.GetResponseStream())
			using (FileStream fileStream = File.Create(fileName))
			{
				byte[] buffer = new byte[8192];
				int size;
				while ((size = stream.Read(buffer, 0, buffer.Length)) > 0)
					fileStream.Write(buffer, 0, size);
			}
		}

		/// <summary>
		/// 新清单中不在旧清单里、或版本号、校验码不同的文件
		/// </summary>
		private static ArrayList GetChangedFileList(ArrayList newList, ArrayList oldList)
		{
			ArrayList list = new ArrayList();
			foreach (FileItem newItem in newList)
			{
				bool changed = true;
				foreach (FileItem oldItem in oldList)
				{
					// Matched on name and client path ignoring case, and the first match decides.
					// Files dropped from the new list are never reported.
					if (string.Compare(newItem.FILENAME, oldItem.FILENAME, true) == 0
						&& string.Compare(newItem.CLIENT_PATH, oldItem.CLIENT_PATH, true) == 0)
					{
						// VER must match exactly, while CRC is compared ignoring case.
						changed = newItem.VER != oldItem.VER || string.Compare(newItem.CRC, oldItem.CRC, true) != 0;
						break;
					}
				}
				if (changed)
					list.Add(newItem);
			}
			return list;
		}

		/// <summary>
		/// 读更新清单（根 QYDGXXY，每个文件一个 FILE 节点），和更新程序一样按系统默认编码读。
		/// 文件不存在时返回空表。
		/// </summary>
		private static ArrayList GetUpdateFileList(string xmlPath)
		{
			ArrayList list = new ArrayList();
			if (!File.Exists(xmlPath))
				return list;
			string text;
			using (StreamReader r = new StreamReader(xmlPath, Encoding.Default))
				text = r.ReadToEnd();
			XmlDocument xmldoc = new XmlDocument();
			// LoadXml on a string ignores any encoding named in the XML declaration.
			xmldoc.LoadXml(text);

			// An absolute path, so a different root gives an empty list rather than an error.
			foreach (XmlNode node in xmldoc.DocumentElement.SelectNodes("/QYDGXXY/FILE"))
			{
				FileItem fileItem = new FileItem();
				fileItem.FILENAME = GetNodeText(node, "FILENAME");
				fileItem.FILETYPE = GetNodeText(node, "FILETYPE");
				fileItem.VER = GetNodeText(node, "VER");
				fileItem.SIZE = StaticLib.ToInt(GetNodeText(node, "SIZE"));
				fileItem.CRC = GetNodeText(node, "CRC");
				fileItem.SERVER_PATH = GetNodeText(node, "SERVER_PATH");
				fileItem.CLIENT_PATH = GetNodeText(node, "CLIENT_PATH");
				list.Add(fileItem);
			}
			return list;
		}

		/// <summary>
		/// 子节点的文字，没有该节点时为空串
		/// </summary>
		private static string GetNodeText(XmlNode node, string name)
		{
			XmlElement element = node[name];
			return element == null ? string.Empty : element.InnerText.Trim();
		}

		/// <summary>
		/// 程序目录下的子目录，不存在时创建
		/// </summary>
		private static string GetDirectory(string name)
		{
			string s = Path.Combine(ApplicationManager.RootDirectory, name);
			if (!Directory.Exists(s))
				Directory.CreateDirectory(s);
			return s;
		}

		private static void ClearDirectory(string directory)
		{
			// Only top-level files are removed, and subfolders stay.
			foreach (string file in Directory.GetFiles(directory))
				File.Delete(file);
		}
	}
}
