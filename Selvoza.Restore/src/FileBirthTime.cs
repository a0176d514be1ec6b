using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Selvoza.Restore
{
	/// <summary>
	/// 文件的创建时间。Mono 在 Linux 上的 FileInfo.CreationTime 随每次写入而变（取修改时间），
	/// 这里用 statx 读出文件真正的创建时间；读不到时仍用 FileInfo.CreationTime。
	/// </summary>
	public class FileBirthTime
	{
		[DllImport("libc", SetLastError = true)]
		private static extern int statx(int dirfd, string pathName, int flags, uint mask, byte[] statxBuffer);

		public static DateTime Of(FileInfo file)
		{
			if (Environment.OSVersion.Platform == PlatformID.Unix)
			{
				try
				{
					// AT_FDCWD = -100，STATX_BTIME = 0x800；stx_mask 在第 0 字节，stx_btime（秒、纳秒）在第 80、88 字节
					byte[] buffer = new byte[256];
					// The mask bit is checked because a filesystem without birth times still
					// returns success, but with STATX_BTIME cleared.
					if (statx(-100, file.FullName.Replace('\\', '/'), 0, 0x800, buffer) == 0 && (BitConverter.ToUInt32(buffer, 0) & 0x800) != 0)
						return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(BitConverter.ToInt64(buffer, 80)).AddTicks(BitConverter.ToUInt32(buffer, 88) / 100).ToLocalTime();
				}
				catch (Exception)
				{
				}
			}
			return file.CreationTime;
		}
	}
}
