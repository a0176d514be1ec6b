/*
 * Wraps a printable component in a DevExpress printing system on A4 paper with 16 mm side margins
 * and a Chinese-localized preview, adding a custom title header and a page-number footer. The
 * constructor registers the header and footer handlers and sets page settings before building the
 * document, and Preview then shows it modally over the main form.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Preview;
using DevExpress.XtraPrinting.Localization;
using Selvoza.Common.App.Util; 

namespace Selvoza.Ralnevio.Util {
	/// <summary>
	/// 打印预览类
	/// </summary>
	public class DevXtraGridReport {
		private PrintingSystem printSystem;
		private string mReportTitle ;
		public DevXtraGridReport(IPrintable Printable,string ReportTitle) {
			PreviewLocalizer.Active=new Printingzhcn();//本地化
			printSystem=new PrintingSystem();
			mReportTitle = ReportTitle;
			PrintableComponentLink pcl=new PrintableComponentLink();
			pcl.CreatePageHeaderArea+=new CreateAreaEventHandler(pcl_CreatePageHeaderArea);
			pcl.CreatePageFooterArea+=new CreateAreaEventHandler(pcl_CreatePageFooterArea);
			pcl.Component=Printable;
			printSystem.Links.Add(pcl);
			printSystem.Graph.PageUnit=GraphicsUnit.Millimeter;
			printSystem.PageSettings.PaperKind=System.Drawing.Printing.PaperKind.A4;
			printSystem.PageSettings.LeftMargin=16;
			printSystem.PageSettings.RightMargin=16;
			// Runs last so the registered header and footer handlers and the A4 layout are in
			// place when pages are generated.
			pcl.CreateDocument();		
		}

		private void pcl_CreatePageHeaderArea(object sender, CreateAreaEventArgs e) {
			//pageHeader f公告主题位置
			if(mReportTitle!=string.Empty){
				int titleCount = CommonUtil.CountCertainStrNum(mReportTitle,"\n\n");
				// The title is expected to contain "\n\n"; the part before its first occurrence
				// becomes the bold main title.
				string mainTitle = mReportTitle.Substring(0,mReportTitle.IndexOf("\n\n"));
				// The local keeps the remainder, which still starts with "\n\n".
				string noticeText = mReportTitle.Remove(0,mReportTitle.IndexOf("\n\n"));
				e.Graph.Font=new Font("宋体",16,FontStyle.Bold);
				e.Graph.ForeColor=Color.Black;
				RectangleF r=new RectangleF(0,0,0,e.Graph.Font.Height+20.5F);
				PageInfoBrick b=e.Graph.DrawPageInfo(PageInfo.None,"\n"+mainTitle,Color.Black,r, BorderSide.None);//生成Brick
				b.Alignment = BrickAlignment.Center;
				//公告内容位置
				string subTitle = noticeText;
				e.Graph.Font=new Font("宋体",9);
				e.Graph.BackColor=Color.Transparent;
				// Header height grows with the separator count: titleCount 2 gives font height +
				// 3*32 = +96, titleCount 1 gives font height + 2*36 = +72.
				float content = titleCount>1?32f:36f;
				RectangleF r1=new RectangleF(0,0,0,e.Graph.Font.Height+(titleCount+1)*content);
				PageInfoBrick b1=e.Graph.DrawPageInfo(PageInfo.None,"\n\n\n"+subTitle,Color.Black,r1, BorderSide.None);
			}
		}

		public void Preview() {
			PrintPreviewForm form=printSystem.PreviewForm;
			form.ShowDialog(FormMain.Instance);
		} // Preview

		/// <summary>
		/// 自定义页脚
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void pcl_CreatePageFooterArea(object sender, CreateAreaEventArgs e) {
			BrickGraphics gr=e.Graph;	
			gr.Font=gr.DefaultFont;
			gr.BackColor=System.Drawing.Color.Transparent;
			RectangleF r=new RectangleF(0,0,0,gr.Font.Height);
			// Shows the current page number and total page count in the form "page {0} of {1}".
			PageInfoBrick b=gr.DrawPageInfo(PageInfo.NumberOfTotal,"第 {0} 页共 {1} 页",Color.Black,r, BorderSide.None);//生成Brick
			b.Alignment = BrickAlignment.Center;
			b.AutoWidth=true; //页码宽度自动调整
		} 
	} // class DevXtraGridReport
} // namespace Selvoza.Ralnevio.Util
