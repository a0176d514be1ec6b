using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Selvoza.Ralnevio.TE
{
	/// <summary>
	/// Sequential layout keeps field order equal to the native struct in every struct here, so
	/// fields must not be reordered.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct POINT
	{
		public int x;
		public int y;
	}

	[StructLayout(LayoutKind.Sequential)]
	internal struct MSG
	{
		public IntPtr hwnd;
		public int message;
		public IntPtr wParam;
		public IntPtr lParam;
		public int time;
		/// <summary>
		/// PointX and PointY stand in for the native POINT member, inlined as two ints.
		/// </summary>
		public int PointX;
		public int PointY;
	}

	[StructLayout(LayoutKind.Sequential)]
	internal struct RECT
	{
		public int left;
		public int top;
		public int right;
		public int bottom;
	}

	[StructLayout(LayoutKind.Sequential)]
	internal struct SIZE
	{
		public int cx;
		public int cy;
	}

	[StructLayout(LayoutKind.Sequential)]
	internal struct PAINTSTRUCT
	{
		/// <summary>
		/// handle to a device context for the window to be painted
		/// </summary>
		public IntPtr hdc;
		/// <summary>
		/// specifies whether the background must be erased. If the application created the window
		/// class of the given window with a background brush, the BeginPaint function sends a
		/// WM_ERASEBKGND message to the given window. The fErase member is non-zero if the
		/// background has been erased; otherwise, it is zero
		/// </summary>
		public int fErase;
		/// <summary>
		/// specifies a RECT structure that contains upper left and lower right corners of the rectangle
		/// in which the painting was requested
		/// </summary>
		public Rectangle rcPaint;
		public int fRestore;
		public int fIncUpdate;
		/// <summary>
		/// Reserved1 to Reserved8 fill the 32-byte reserved tail so the size matches.
		/// </summary>
		public int Reserved1;
		public int Reserved2;
		public int Reserved3;
		public int Reserved4;
		public int Reserved5;
		public int Reserved6;
		public int Reserved7;
		public int Reserved8;
	}

	/// <summary>
	/// TRACKMOUSEEVENT
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	[CLSCompliantAttribute(false)]
	internal struct TRACKMOUSEEVENTS
	{
		/// <summary>
		/// Size of structure
		/// </summary>
		public uint cbSize;
		/// <summary>
		/// Event(s) to track. This parameter can be any combination of the following: 
		/// TME_CANCEL, TME_HOVER, TME_LEAVE, or TME_NONCLIENT 
		/// </summary>
		public uint dwFlags;
		/// <summary>
		/// Window to track 
		/// </summary>
		public IntPtr hWnd;
		/// <summary>
		/// Hover time-out (ms) 
		/// </summary>
		public uint dwHoverTime;
	}

	/// <summary>
	/// Pack = 1 keeps the struct at exactly four bytes.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct BLENDFUNCTION
	{
		public byte BlendOp;
		public byte BlendFlags;
		public byte SourceConstantAlpha;
		public byte AlphaFormat;
	}

	[StructLayout(LayoutKind.Sequential)]
	[CLSCompliantAttribute(false)]
	public struct LOGBRUSH
	{
		public uint lbStyle;
		/// <summary>
		/// Holds a COLORREF in 0x00BBGGRR order.
		/// </summary>
		public uint lbColor;
		public uint lbHatch;
	}
}
