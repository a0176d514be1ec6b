using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Selvoza.Lib.Resource
{
	/// <summary>
	/// 程序用到的图片资源（标题栏背景图不在源码中，这里画一张渐变图代替）
	/// </summary>
	public class ResourceUtility
	{
		private static Image titleImage = null;

		/// <summary>
		/// 各主页模块标题栏的背景图
		/// </summary>
		public static Image TitleImage
		{
			get
			{
				// The bitmap is built once and then shared. Every caller gets the same 800x32
				// image, so no caller may dispose it.
				if (titleImage == null)
				{
					Bitmap bitmap = new Bitmap(800, 32);
					using (Graphics g = Graphics.FromImage(bitmap))
					using (LinearGradientBrush brush = new LinearGradientBrush(new Rectangle(0, 0, 800, 32), Color.SteelBlue, Color.AliceBlue, LinearGradientMode.Horizontal))
						g.FillRectangle(brush, 0, 0, 800, 32);
					titleImage = bitmap;
				}
				return titleImage;
			}
		}
	}
}
