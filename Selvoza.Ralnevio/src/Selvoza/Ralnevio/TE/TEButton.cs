/*
 * A clickable control that paints itself from the messenger's shared bar images, tracking hover
 * and pressed state from mouse events and repainting when that state changes.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Selvoza.Ralnevio.TE {
	/// <summary>
	/// 定制的信使部分按钮类
	/// </summary>
	public class TEButton:Control {
		public Image ButtonImage;
		private bool mouseDown=false;
		private bool enter=false;
		public TEButton() {
			this.Cursor=Cursors.Hand;
		}
		protected override void OnPaint(PaintEventArgs e) {
			base.OnPaint(e);
			Pen pen=new Pen(Color.FromArgb(207,207,213));
			// Paints into an off-screen bitmap and copies it to the screen in one call, disposing
			// bitmap, pen and graphics afterwards.
			Bitmap mem=new Bitmap(Width,Height);
			Graphics g=Graphics.FromImage(mem);
			g.DrawRectangle(pen,0,0,Width-1,Height-1);
			g.DrawRectangle(Pens.White,1,1,Width-3,Height-3);
			// Pressed wins over hover; the background image's top-left (Width-4)x(Height-4) pixels
			// fill the area inside both borders.
			g.DrawImage(mouseDown?FormTEMessenger.downImage:enter?FormTEMessenger.hoverImage:FormTEMessenger.buttonBarImage,new Rectangle(2,2,Width-4,Height-4),new Rectangle(0,0,Width-4,Height-4),GraphicsUnit.Pixel);
			g.DrawImage(this.ButtonImage,6,4);
			// Text starts 10 pixels past the image width, beside the icon drawn at x=6.
			if(this.Text.Length>0)g.DrawString(this.Text,this.Font,Brushes.Black,ButtonImage.Width+10,6);
			e.Graphics.DrawImage(mem,0,0);
			pen.Dispose();
			g.Dispose();
			mem.Dispose();
		}
		protected override void OnMouseDown(MouseEventArgs e) {
			base.OnMouseDown(e);
			mouseDown=true;
			Invalidate();
		}
		protected override void OnMouseMove(MouseEventArgs e) {
			base.OnMouseMove(e);
			if(!enter) {
				enter=true;
				Invalidate();
			}
		}
		protected override void OnMouseLeave(EventArgs e) {
			base.OnMouseLeave(e);
			if(enter) {
				enter=false;
				Invalidate();
			}
		}
		protected override void OnMouseUp(MouseEventArgs e) {
			base.OnMouseUp(e);
			mouseDown=false;
			Invalidate();
		}
	} // class TEButton
} // namespace Selvoza.Ralnevio.TE
