using System;
using System.Collections;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace Selvoza.Lib.Zip
{
	/// <summary>
	/// 压缩和解压文件（压缩包内只存文件名，不带路径）
	/// </summary>
	public class ZipUtility
	{
		/// <summary>
		/// 把文件压缩到一个压缩包
		/// </summary>
		public static void ZipFiles(ICollection fileNames, string zipFileName)
		{
			// Each entry stores only the file name, so two inputs with the same name in different
			// folders end up as duplicate entries.
			using (ZipOutputStream zipStream = new ZipOutputStream(File.Create(zipFileName)))
			{
				zipStream.SetLevel(9);
				foreach (string fileName in fileNames)
				{
					ZipEntry entry = new ZipEntry(Path.GetFileName(fileName));
					entry.DateTime = File.GetLastWriteTime(fileName);
					zipStream.PutNextEntry(entry);
					// ReadWrite sharing lets a file that is still open for writing elsewhere be
					// read.
					using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
						CopyStream(fs, zipStream);
					zipStream.CloseEntry();
				}
				zipStream.Finish();
			}
		}

		/// <summary>
		/// 把压缩包解压到目录，覆盖已有的文件
		/// </summary>
		public static void UnZip2(string zipFileName, string targetDirectory)
		{
			Directory.CreateDirectory(targetDirectory);
			using (ZipInputStream zipStream = new ZipInputStream(File.OpenRead(zipFileName)))
			{
				ZipEntry entry;
				while ((entry = zipStream.GetNextEntry()) != null)
				{
					if (!entry.IsFile)
						continue;
					// Entry paths are cut to the file name, so every file lands directly in
					// targetDirectory and same-named entries overwrite each other, with the last
					// one kept.
					using (FileStream fs = File.Create(Path.Combine(targetDirectory, Path.GetFileName(entry.Name))))
						CopyStream(zipStream, fs);
				}
			}
		}

		private static void CopyStream(Stream source, Stream target)
		{
			byte[] buffer = new byte[4096];
			int size;
			while ((size = source.Read(buffer, 0, buffer.Length)) > 0)
				target.Write(buffer, 0, size);
		}
	}
}
