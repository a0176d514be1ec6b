// Stand-in for the third-party UtilityLibrary (namespace UtilityLibrary.Win32): only the Win32
// structures and the call that Selvoza.Lib.StaticLib uses. The kernel32 calls work on Windows only.
using System;
using System.Runtime.InteropServices;

namespace UtilityLibrary
{
}

namespace UtilityLibrary.Win32
{
	[StructLayout(LayoutKind.Sequential)]
	public struct SystemTime
	{
		public ushort wYear;
		public ushort wMonth;
		public ushort wDayOfWeek;
		public ushort wDay;
		public ushort wHour;
		public ushort wMinute;
		public ushort wSecond;
		public ushort wMilliseconds;
	}

	[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
	public struct OSVERSIONINFO
	{
		public int dwOSVersionInfoSize;
		public int dwMajorVersion;
		public int dwMinorVersion;
		public int dwBuildNumber;
		public int dwPlatformId;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=128)]
		public string szCSDVersion;
	}

	[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
	public struct OSVERSIONINFOEX
	{
		public int dwOSVersionInfoSize;
		public int dwMajorVersion;
		public int dwMinorVersion;
		public int dwBuildNumber;
		public int dwPlatformId;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=128)]
		public string szCSDVersion;
		public ushort wServicePackMajor;
		public ushort wServicePackMinor;
		public ushort wSuiteMask;
		public byte wProductType;
		public byte wReserved;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct SYSTEM_INFO
	{
		public ushort wProcessorArchitecture;
		public ushort wReserved;
		public uint dwPageSize;
		public IntPtr lpMinimumApplicationAddress;
		public IntPtr lpMaximumApplicationAddress;
		public IntPtr dwActiveProcessorMask;
		public uint dwNumberOfProcessors;
		public uint dwProcessorType;
		public uint dwAllocationGranularity;
		public ushort wProcessorLevel;
		public ushort wProcessorRevision;
	}

	public class WindowsAPI
	{
		[DllImport("kernel32.dll")]
		public static extern void GetSystemInfo(ref SYSTEM_INFO systemInfo);
	}
}
