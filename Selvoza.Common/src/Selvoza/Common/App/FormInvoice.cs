using System;
using System.Collections;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Xml;
using Selvoza.Common.App.Entities;
using Selvoza.Common.App.Util;
using Selvoza.Data;

namespace Selvoza.Common.App
{
	/// <summary>
	/// 开票、退票、重打窗口的基类：承载发票控件，提供纸张设置和浏览已开发票
	/// </summary>
	public class FormInvoice : Form
	{
		/// <summary>
		/// 承载的发票控件（由 SetInvoiceContent 创建）
		/// </summary>
		protected Selvoza.Common.UserControlInvioce userControlInvioce;
		/// <summary>
		/// 开票公共数据
		/// </summary>
		protected InvoiceCommonDatas invoiceCommonDatas = new InvoiceCommonDatas();
		/// <summary>
		/// 浏览已开发票（只读）
		/// </summary>
		protected bool bShown;
		/// <summary>
		/// 浏览的发票号码列表及当前位置
		/// </summary>
		protected IList _fpsList = new ArrayList();
		/// <summary>
		/// Index into _fpsList of the invoice being shown; SetShowList stores it without a range
		/// check.
		/// </summary>
		protected int _currentShowIndex;
		private bool bTstuip;
		private bool bChongD;

		public ApplicationManager Manager
		{
			get { return ApplicationManager.Instance; }
		}

		#region 创建窗口时设置
		/// <summary>
		/// 浏览已开发票（只读）
		/// </summary>
		public bool IsShown
		{
			set
			{
				bShown = value;
				PushFlags();
			}
		}

		/// <summary>
		/// 特殊退票
		/// </summary>
		public bool TSTuiP
		{
			set
			{
				bTstuip = value;
				PushFlags();
			}
		}

		/// <summary>
		/// 重打发票
		/// </summary>
		public bool IsChongD
		{
			set
			{
				bChongD = value;
				PushFlags();
			}
		}

		/// <summary>
		/// 设置浏览的发票号码列表和当前显示的位置
		/// </summary>
		public void SetShowList(IList fpsList, int currentShowIndex)
		{
			// A null list becomes an empty one, so callers can read _fpsList.Count without a null
			// check.
			_fpsList = fpsList == null ? new ArrayList() : fpsList;
			_currentShowIndex = currentShowIndex;
		}

		/// <summary>
		/// 设置开票公共数据并传给发票控件
		/// </summary>
		public void SetInvoiceCommomDatas(InvoiceCommonDatas datas)
		{
			invoiceCommonDatas = datas;
			// Flags reach the control before the data, so the control already has them when it
			// receives the datas.
			PushFlags();
			if (userControlInvioce != null)
				userControlInvioce.SetInvoiceCommomDatas(datas);
		}

		/// <summary>
		/// 把窗口的状态传给发票控件（控件的 Load 要用）
		/// </summary>
		private void PushFlags()
		{
			// Flags set before SetInvoiceContent creates the control stay in the fields and are
			// pushed by a later SetInvoiceCommomDatas.
			if (userControlInvioce == null)
				return;
			// IsShown is only ever pushed as true; clearing bShown leaves the control's read-only
			// state as it was.
			if (bShown)
				userControlInvioce.IsShown = true;
			userControlInvioce.TSTuiP = bTstuip;
			userControlInvioce.IsChongD = bChongD;
		}
		#endregion

		#region 子类重写
		/// <summary>
		/// 按发票种类创建发票控件
		/// </summary>
		public virtual void SetInvoiceContent(string fapzlid)
		{
		}

		public virtual void DisableUIControls()
		{
		}

		public virtual void SaveInvoice(bool checkKpData)
		{
		}

		public virtual void PrintInvoice()
		{
		}
		#endregion

		/// <summary>
		/// 打印前检查：须在当前月度内且不需要先月结转
		/// </summary>
		protected bool CheckBeforePrint()
		{
			// When the month has ended, only the month-end prompt appears and the time-range check
			// is skipped.
			return ClassCommonPELSADEX.CheckIsNeedYJZ("开具发票") && ClassCommonPELSADEX.CheckSysTimeInYd("开具发票");
		}

		/// <summary>
		/// 设置打印文档的发票纸张
		/// </summary>
		protected void SetFaPiaoPaperSize(PrintDocument printDocument)
		{
			//没有设置过打印机时用系统默认的打印机
			printDocument.PrinterSettings.PrinterName = Manager.PrinterName != null && Manager.PrinterName != string.Empty ? Manager.PrinterName : new PrinterSettings().PrinterName;
			// The paper is registered on the resolved printer name, so GetPaperSize can fall back
			// to it for that printer.
			MJMCustomPrintForm.AddCustomPaperSize(printDocument.PrinterSettings.PrinterName, Manager.PaperName, Manager.CurrentFPSizeWidth, Manager.CurrentFPSizeHeight, false);
			PaperSize paperSize = MJMCustomPrintForm.GetPaperSize(printDocument.PrinterSettings, Manager.PaperName);
			printDocument.PrinterSettings.DefaultPageSettings.PaperSize = paperSize;
			printDocument.DefaultPageSettings.PaperSize = paperSize;
		}

		/// <summary>
		/// 更换打印机后在新打印机上登记发票纸张
		/// </summary>
		protected void SetPrinterPaper()
		{
			// Uses Manager.PrinterName as it stands, so call it only after the new printer has
			// been set there.
			MJMCustomPrintForm.AddCustomPaperSize(Manager.PrinterName, Manager.PaperName, Manager.CurrentFPSizeWidth, Manager.CurrentFPSizeHeight, false);
		}

		/// <summary>
		/// 显示本发票代码下指定号码的已开发票
		/// </summary>
		protected void ShowOldInvoice(string fphm)
		{
			// Looks up by the current Fapdm, which must already hold the code of the invoice book
			// being browsed.
			object pmxx = ClassCommonPELSADEX.Execute(null, true, "SELECT PMXX FROM KPJL WHERE FPDM = @FPDM AND FPHM = @FPHM",
				"@FPDM", invoiceCommonDatas.Fapdm, "@FPHM", fphm);
			// No record or no face data leaves the form and datas unchanged.
			if (pmxx == null || pmxx == DBNull.Value)
				return;

			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(pmxx.ToString());
			// PMXXBB 0 selects the KPLX element; any other version selects KPLXID.
			XmlNode kplx = xmlDoc.DocumentElement.SelectSingleNode(invoiceCommonDatas.PMXXBB == 0 ? "KPLX" : "KPLXID");
			// Faphm and InvoicePmxx are set before SetInvoiceCommomDatas so the control receives
			// them.
			invoiceCommonDatas.Faphm = fphm;
			invoiceCommonDatas.InvoicePmxx = pmxx.ToString();
			if (kplx != null && kplx.InnerText != string.Empty)
				invoiceCommonDatas.Faplx = int.Parse(kplx.InnerText);
			SetInvoiceCommomDatas(invoiceCommonDatas);
			// userControlInvioce must already exist here, created by SetInvoiceContent.
			userControlInvioce.SetInvoiceForShown(invoiceCommonDatas.InvoicePmxx, invoiceCommonDatas.PMXXBB);
			userControlInvioce.DisabledUIInputControl();
			//已开发票只供查看，没有要保存的内容
			userControlInvioce.SyncNewMxToOriginalTable();
		}
	}
}
