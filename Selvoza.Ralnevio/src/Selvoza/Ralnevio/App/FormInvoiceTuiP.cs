/*
 * A form for filling in, saving and printing a red-letter (退票) invoice. SetInvoiceContent picks an
 * invoice user control by type id and puts it in the panel. On Load, the invoice-face XML in
 * invoiceCommonDatas is parsed and loaded into that control, in either editable or read-only
 * (bShown) mode. The first Activated or Shown event then decides which buttons are enabled. Saving
 * writes the control's data through ClassPELSADEX, and printing records through it, stamps the
 * returned code, draws the page and closes. SetInvoiceContent, IsDbPmxx and IsSaved must be called
 * before Load, because every later step reads userControlInvioce and these flags.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;

namespace Selvoza.Ralnevio.App
{
	/// <summary>
	/// FormInvoiceTuiP 的摘要说明。
	/// </summary>
	public class FormInvoiceTuiP : Selvoza.Common.App.FormInvoice
	{
        private System.Windows.Forms.Button buttonTuipSave;
        /// <summary>
        /// Starts disabled in InitializeComponent. It is enabled only by a successful save or by
        /// the first activation when the amount is nonzero.
        /// </summary>
        private System.Windows.Forms.Button buttonTuipPrint;
        private System.Windows.Forms.Button buttonPrintSet;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.Panel panelInvoice;
        private System.Drawing.Printing.PrintDocument printDocumentInvoice;
        private System.Windows.Forms.PrintDialog printDialogInvoice;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button buttonPrintView;
        private System.Windows.Forms.PrintPreviewDialog printPreviewDialog1;
		private System.Windows.Forms.Label label2;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Set through IsDbPmxx. In non-special mode, true makes ReadInvoicePMXX take the XML's own
        /// FPDM/FPHM as the original code and number instead of YFPDM/YFPHM.
        /// </summary>
        private bool dbPMXX = false;                                //判断红票信息来源
		/// <summary>
		/// When true, both read methods lock input and show the SKM value. Load forces it true in
		/// read-only mode.
		/// </summary>
		private bool bIsSaved = false;
		/// <summary>
		/// Guards the one-time setup in FormInvoiceTuiP_Activated, which is wired to both Activated
		/// and Shown and would otherwise run twice.
		/// </summary>
		private bool firstActive = true;

		/// <summary>Constructor
		/// </summary>
		public FormInvoiceTuiP()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();

            Icon = Selvoza.Data.ApplicationManager.Instance.LogoIcon;


            //隐藏打印预览页面中的打印按钮
            ToolBar toolBar1 = printPreviewDialog1.Controls[1] as ToolBar;
            if (toolBar1 != null)
            {
                toolBar1.Buttons[0].Visible = false;
            }
		}

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.panelInvoice = new System.Windows.Forms.Panel();
            this.buttonTuipSave = new System.Windows.Forms.Button();
            this.buttonTuipPrint = new System.Windows.Forms.Button();
            this.buttonPrintSet = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.printDocumentInvoice = new System.Drawing.Printing.PrintDocument();
            this.printDialogInvoice = new System.Windows.Forms.PrintDialog();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.buttonPrintView = new System.Windows.Forms.Button();
            this.printPreviewDialog1 = new System.Windows.Forms.PrintPreviewDialog();
            this.SuspendLayout();
            // 
            // panelInvoice
            // 
            this.panelInvoice.AutoScroll = true;
            this.panelInvoice.BackColor = System.Drawing.SystemColors.Control;
            this.panelInvoice.Location = new System.Drawing.Point(6, 56);
            this.panelInvoice.Name = "panelInvoice";
            this.panelInvoice.Size = new System.Drawing.Size(876, 626);
            this.panelInvoice.TabIndex = 100;
            // 
            // buttonTuipSave
            // 
            this.buttonTuipSave.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonTuipSave.Location = new System.Drawing.Point(16, 8);
            this.buttonTuipSave.Name = "buttonTuipSave";
            this.buttonTuipSave.Size = new System.Drawing.Size(76, 23);
            this.buttonTuipSave.TabIndex = 1;
            this.buttonTuipSave.Text = "退票保存";
            this.buttonTuipSave.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonTuipSave.Click += new System.EventHandler(this.buttonTuipSave_Click);
            // 
            // buttonTuipPrint
            // 
            this.buttonTuipPrint.Enabled = false;
            this.buttonTuipPrint.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonTuipPrint.Location = new System.Drawing.Point(104, 8);
            this.buttonTuipPrint.Name = "buttonTuipPrint";
            this.buttonTuipPrint.Size = new System.Drawing.Size(76, 23);
            this.buttonTuipPrint.TabIndex = 2;
            this.buttonTuipPrint.Text = "退票打印";
            this.buttonTuipPrint.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonTuipPrint.Click += new System.EventHandler(this.buttonTuipPrint_Click);
            // 
            // buttonPrintSet
            // 
            this.buttonPrintSet.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonPrintSet.Location = new System.Drawing.Point(280, 8);
            this.buttonPrintSet.Name = "buttonPrintSet";
            this.buttonPrintSet.Size = new System.Drawing.Size(76, 23);
            this.buttonPrintSet.TabIndex = 4;
            this.buttonPrintSet.Text = "打印设置";
            this.buttonPrintSet.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonPrintSet.Click += new System.EventHandler(this.buttonPrintSet_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonClose.Location = new System.Drawing.Point(392, 8);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(56, 23);
            this.buttonClose.TabIndex = 5;
            this.buttonClose.Text = "关闭";
            this.buttonClose.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // printDocumentInvoice
            // 
            this.printDocumentInvoice.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocumentInvoice_PrintPage);
            // 
            // label1
            // 
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label1.Location = new System.Drawing.Point(0, 45);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(886, 1);
            this.label1.TabIndex = 5;
            // 
            // label2
            // 
            this.label2.ForeColor = System.Drawing.SystemColors.GrayText;
            this.label2.Location = new System.Drawing.Point(552, 15);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(296, 24);
            this.label2.TabIndex = 27;
            this.label2.Text = "Ctrl+S 保存， Ctrl+P打印， F12查找货品或项目";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // buttonPrintView
            // 
            this.buttonPrintView.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonPrintView.Location = new System.Drawing.Point(192, 8);
            this.buttonPrintView.Name = "buttonPrintView";
            this.buttonPrintView.Size = new System.Drawing.Size(76, 23);
            this.buttonPrintView.TabIndex = 3;
            this.buttonPrintView.Text = "打印预览";
            this.buttonPrintView.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonPrintView.Click += new System.EventHandler(this.buttonPrintView_Click);
            // 
            // printPreviewDialog1
            // 
            this.printPreviewDialog1.AutoScrollMargin = new System.Drawing.Size(0, 0);
            this.printPreviewDialog1.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.printPreviewDialog1.ClientSize = new System.Drawing.Size(400, 300);
            this.printPreviewDialog1.Enabled = true;
            this.printPreviewDialog1.Location = new System.Drawing.Point(361, 17);
            this.printPreviewDialog1.MinimumSize = new System.Drawing.Size(375, 250);
            this.printPreviewDialog1.Name = "printPreviewDialog1";
            this.printPreviewDialog1.TransparencyKey = System.Drawing.Color.Empty;
            this.printPreviewDialog1.Visible = false;
            // 
            // FormInvoiceTuiP
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(886, 688);
            this.Controls.Add(this.buttonPrintView);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.buttonPrintSet);
            this.Controls.Add(this.buttonTuipPrint);
            this.Controls.Add(this.buttonTuipSave);
            this.Controls.Add(this.panelInvoice);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormInvoiceTuiP";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "退票(红字发票) - eTax@SH 电脑开票";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormInvoiceTuiP_KeyDown);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FormInvoiceTuiP_Closing);
            this.Load += new System.EventHandler(this.FormInvoiceTuiP_Load);
            this.Activated += new System.EventHandler(this.FormInvoiceTuiP_Activated);
            this.Shown += new System.EventHandler(this.FormInvoiceTuiP_Activated);	//Mono 没有窗口管理器时不引发 Activated，显示后也做首次激活的处理
            this.ResumeLayout(false);
        }
        #endregion

		
		/// <summary>创建发票业务模块，并传入开票全局数据到发票业务模块
		/// </summary>
		/// <param name="fapzlid">当前启动的业务所开具的发票类型</param>
		public override void SetInvoiceContent( string fapzlid )
		{
			// Ids 1 and 3 share the big control, and 2, 4 and 8 share the small one. Each of 5, 6,
			// 7 and 9 gets its own control.
			switch( fapzlid )
			{
				case "1":
                    this.userControlInvioce = new Selvoza.Common.InvoiceTYPMBig.UserControlInvoiceTYPMB();
					break;
				case "2":
                    this.userControlInvioce = new Selvoza.Common.InvoiceTYPMSmall.UserControlInvoiceTYPMS();
					break;
				case "3":
                    this.userControlInvioce = new Selvoza.Common.InvoiceTYPMBig.UserControlInvoiceTYPMB();
					break;
				case "4":
                    this.userControlInvioce = new Selvoza.Common.InvoiceTYPMSmall.UserControlInvoiceTYPMS();
					break;
                case "5":
                    this.userControlInvioce = new Selvoza.Common.InvoiceJTYSY.UserControlInvoiceJTYSY();
                    break;
                case "6":
                    this.userControlInvioce = new Selvoza.Common.InvoiceCKZY.UserControlInvoiceCKZY();
                    break;
                case "7":
                    this.userControlInvioce = new Selvoza.Common.InvoiceYTJY.UserControlInvoiceYTJY();
                    break;
                case "8":
                    this.userControlInvioce = new Selvoza.Common.InvoiceTYPMSmall.UserControlInvoiceTYPMS();
                    break;

                case "9":
                    this.userControlInvioce = new Selvoza.Common.InvoiceQNMY.UserControlInvoiceQNMY();
                    break;
			}


            // With DockStyle.None the control keeps its own size, and the panel's AutoScroll lets
            // a larger invoice scroll.
            this.userControlInvioce.Dock = DockStyle.None;
            this.panelInvoice.Controls.Add(this.userControlInvioce);
		}


		/// <summary>根据权限控制表中定义的禁用开票控件
		/// </summary>
		public override void DisableUIControls()
		{
			// 给开票控件传递是否只读的信息，这里一定是只读状态
            this.userControlInvioce.IsShown = true;

            // Save, print and print setting are disabled, but Close and preview stay usable.
            // PrintInvoice calls this just before printing.
            this.userControlInvioce.DisabledUIInputControl();
			this.buttonTuipSave.Enabled = false;
			this.buttonTuipPrint.Enabled = false;
			this.buttonPrintSet.Enabled = false;
		}

        /// <summary>对话框参数（判断红票信息来源）
        /// </summary>
        public bool IsDbPmxx
        {
            set { this.dbPMXX = value; }
        }
		/// <summary>对话框参数设置
		/// </summary>
		public bool IsSaved
		{
			set{ this.bIsSaved = value; }
		}

        /// <summary>获取保存按钮
        /// </summary>
        public Button GetSaveButton
        {
            get { return this.buttonTuipSave; }
        }

        /// <summary>获取打印按钮
        /// </summary>
        public Button GetPrintButton
        {
            get { return this.buttonTuipPrint; }
        }

		/// <summary>对话框数据初始化（通过XML文件内容）
		/// </summary>
		private void ReadInvoicePMXX()
		{
			// 由票面信息XML填入发票内容
			string fppmxml = invoiceCommonDatas.InvoicePmxx;
			// With no XML, only the common data are pushed to the control. Otherwise every element
			// below is read with SelectSingleNode(...).InnerText and no null check, so each named
			// element must exist.
			if(fppmxml != string.Empty)
			{
				System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
				doc.PreserveWhitespace = true;
				doc.LoadXml(fppmxml);
				System.Xml.XmlNode root = doc.DocumentElement;

                string fpdm = root.SelectSingleNode("FPDM").InnerText;
                string fphm = root.SelectSingleNode("FPHM").InnerText;
                string je = root.SelectSingleNode("JE").InnerText;

                // PMXXBB of 0 reads KPLX; any other value, for example 1, reads KPLXID. The same
                // PMXXBB is passed to SetInvoiceByLocalInfos.
                string kplxTag = (invoiceCommonDatas.PMXXBB == 0) ? "KPLX" : "KPLXID";
				string kplx = root.SelectSingleNode(kplxTag).InnerText;
				string yFpdm = root.SelectSingleNode("YFPDM").InnerText;
				string yFphm = root.SelectSingleNode("YFPHM").InnerText;
				// Non-special mode with dbPMXX true uses the XML's own FPDM/FPHM as the original
				// code and number. Special mode, or dbPMXX false, uses YFPDM/YFPHM.
				if(!userControlInvioce.TSTuiP && dbPMXX)
				{
					invoiceCommonDatas.YFapdm = fpdm;		//编辑状态下调出的票面信息的原发票代码，是最新的
					invoiceCommonDatas.YFaphm = fphm;
				}
				else
				{
					invoiceCommonDatas.YFapdm = yFpdm;		//编辑状态下调出的票面信息的原发票代码，已经被打上红票状态了
					invoiceCommonDatas.YFaphm = yFphm;
				}


				if( !userControlInvioce.TSTuiP ) //非特殊退票
				{
					// decimal.Parse throws on empty or non-numeric FPXE text. The element is read
					// only in non-special mode.
					string fpxe = root.SelectSingleNode("FPXE").InnerText;	//根据限额判断红蓝票，卷票和折叠票
					invoiceCommonDatas.Fapxe = decimal.Parse( fpxe );
				}


                invoiceCommonDatas.YFaplx = kplx;
				// The common data reach the control before SetInvoiceByLocalInfos fills it from
				// the XML.
				SetInvoiceCommomDatas( invoiceCommonDatas );		//允许没有票面信息XML文件
                userControlInvioce.SetInvoiceByLocalInfos(fppmxml, invoiceCommonDatas.PMXXBB);


				// Input is locked first, then the SKM value is taken from the XML. When it is
				// empty, CreateShuikm builds it from Fapdm, Faphm, KPRQ, Nsrsbm and JE before it
				// is shown.
				if( bIsSaved )
				{
					userControlInvioce.DisabledUIInputControl();
					string kprq = root.SelectSingleNode("KPRQ").InnerText;
					string shuikm = root.SelectSingleNode("SKM").InnerText;
					if(shuikm == string.Empty)shuikm = Selvoza.Common.ClassCommonPELSADEX.Instance.CreateShuikm(invoiceCommonDatas.Fapdm, invoiceCommonDatas.Faphm, kprq, invoiceCommonDatas.Nsrsbm, je);
					userControlInvioce.DisabledUIInputControl();
					userControlInvioce.SetShuikm(shuikm);
				}
			}
			else
			{
				SetInvoiceCommomDatas( invoiceCommonDatas );
			}
		}

		/// <summary>对话框数据初始化（通过只读方式调用已保存的发票数据）
		/// </summary>
		private void ReadInvoicePMXXShown()
		{
			// 由票面信息XML填入发票内容
			string fppmxml = invoiceCommonDatas.InvoicePmxx;
			if(fppmxml != string.Empty)
			{
				System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
				doc.PreserveWhitespace = true;
				doc.LoadXml(fppmxml);
				System.Xml.XmlNode root = doc.DocumentElement;

				string fpdm = root.SelectSingleNode("FPDM").InnerText;
				string fphm = root.SelectSingleNode("FPHM").InnerText;
                string je = root.SelectSingleNode("JE").InnerText;
                string kplxTag = (invoiceCommonDatas.PMXXBB == 0) ? "KPLX" : "KPLXID";
				// Unlike the editable path, this copies the XML's own FPDM/FPHM into Fapdm/Faphm.
				// CreateShuikm below therefore uses the saved invoice's code and number. FPXE and
				// the type tag are not read here.
				invoiceCommonDatas.Fapdm = fpdm;
				invoiceCommonDatas.Faphm = fphm;
				invoiceCommonDatas.YFapdm = root.SelectSingleNode("YFPDM").InnerText;
				invoiceCommonDatas.YFaphm = root.SelectSingleNode("YFPHM").InnerText;
				SetInvoiceCommomDatas( invoiceCommonDatas );		//允许没有票面信息XML文件
                userControlInvioce.SetInvoiceForShown(fppmxml, invoiceCommonDatas.PMXXBB);


				if( bIsSaved )
				{
					userControlInvioce.DisabledUIInputControl();
					string kprq = root.SelectSingleNode("KPRQ").InnerText;
					string shuikm = root.SelectSingleNode("SKM").InnerText;
					if(shuikm == string.Empty)shuikm = Selvoza.Common.ClassCommonPELSADEX.Instance.CreateShuikm(invoiceCommonDatas.Fapdm, invoiceCommonDatas.Faphm, kprq, invoiceCommonDatas.Nsrsbm, je);
					userControlInvioce.DisabledUIInputControl();
					userControlInvioce.SetShuikm(shuikm);
				}
			}
			else
			{
				SetInvoiceCommomDatas( invoiceCommonDatas );
			}
		}

		/// <summary>显示打印对话框
		/// </summary>
		private void DisplayDialog()
		{
			// Any exception from showing the print dialog is caught, and its full text is shown as
			// a message.
			try
			{
				this.printDialogInvoice.Document = this.printDocumentInvoice;
				DialogResult result = this.printDialogInvoice.ShowDialog(this);
				if (result==DialogResult.OK)
				{
				}
			}
			catch(Exception ex)
			{
				Lib.StaticLib.PromptMsg(ex.ToString());
			}	
		}

		/// <summary>保存退票信息
		/// </summary> 
		public override void SaveInvoice(bool checkKpData)
		{
			// A disabled save button makes this a no-op. That way Ctrl+S and the Closing prompt
			// cannot save after printing or in read-only mode.
			if(buttonTuipSave.Enabled == false)
				return;

			bool doKeepSave = true;

			// Closing passes false, so this check is skipped there.
			if(checkKpData)
				userControlInvioce.CheckingInvoiceData( false );	//这里也不做强制检查，以免对话框再次被覆盖

			string tuipFP = userControlInvioce.GetInvoiceUIInfos();
			string result = ClassPELSADEX.Instance.SaveFPToXml( tuipFP );
			// An empty string from SaveFPToXml means success. Only then is the status set to
			// FAPZT_SHUR, printing enabled and SyncNewMxToOriginalTable run; any other string is
			// shown to the user.
			if( result == string.Empty )
				ClassPELSADEX.Instance.UpdateKaipzt( ClassPELSADEX.Instance.FAPZT_SHUR );

			// 判断保存操作是否成功
			if( doKeepSave )
				if( result == string.Empty )
				{
					buttonTuipPrint.Enabled = true;
					userControlInvioce.SyncNewMxToOriginalTable();
				}
				else
					Lib.StaticLib.PromptMsg( result );
		}

		/// <summary>打印发票
		/// </summary>
		public override void PrintInvoice()
		{
            //判断是否有安装打印机
            int cout = System.Drawing.Printing.PrinterSettings.InstalledPrinters.Count;
            // The printer checks run in order, first no installed printers, then no configured
            // PrinterName. Both return before anything is recorded.
            if (cout == 0)
            {
                Lib.StaticLib.PromptMsg("本机器尚未安装打印机，请先安装打印机！");
                return;
            }
            else if (Selvoza.Data.ApplicationManager.Instance.PrinterName == null || Selvoza.Data.ApplicationManager.Instance.PrinterName == "")
            {
                Lib.StaticLib.PromptMsg("未检测到打印机，请点击[打印设置]选择适合的打印机！");
                return;
            }

			// 判断禁止打印后是否还可打印
			if(buttonTuipPrint.Enabled == false)
				return;
            // The disabled-button check also blocks Ctrl+P. CheckBeforePrint is a further gate
            // from the base form.
            if (!base.CheckBeforePrint()) return;

			try
			{
				// When the data check fails, this method does nothing further and the invoice
				// stays unrecorded.
				if(userControlInvioce.CheckingInvoiceData( true ))
				{
					

					userControlInvioce.DisabledUIInputControl();
					string tuipFP = userControlInvioce.GetInvoiceUIInfos();
					string result = string.Empty;


                    // A special refund and a normal refund are recorded by different ClassPELSADEX
                    // calls. Both take the invoice code and number.
                    if( userControlInvioce.TSTuiP )
                        result = ClassPELSADEX.Instance.PrintTSTuiP(this.invoiceCommonDatas.Fapdm, this.invoiceCommonDatas.Faphm, tuipFP);
                    else
                        result = ClassPELSADEX.Instance.PrintFP(this.invoiceCommonDatas.Fapdm, this.invoiceCommonDatas.Faphm, tuipFP);

					// A non-empty result is logged, then either raised as a system error event
					// (IsShenjCustom) or shown as a message. Returning here leaves the buttons
					// enabled so the user can try again.
					if(result != string.Empty)
                    {
                        Lib.StaticLib.WrtieErrorLog("退票信息保存数据库失败，原因：" + result);

                        if (base.Manager.IsShenjCustom)
                        {
                            Selvoza.Data.TypeSystemError error = new Selvoza.Data.TypeSystemError(string.Format("{0} {1}", base.Manager.NSRMC, base.Manager.NSRSBM), "开票->退票打印", result);
                            base.Manager.TrigSysOccurErrorEvent(error);
                        }
                        else
                            Lib.StaticLib.PromptMsg("退票信息保存数据库失败，原因：" + result);
                        return;
                    }

					buttonTuipSave.Enabled = false;
					buttonTuipPrint.Enabled = false;
					buttonPrintSet.Enabled = false;

					// The code returned by ClassPELSADEX after recording is put on the invoice before
					// the page is drawn.
					userControlInvioce.SetShuikm( ClassPELSADEX.Instance.GetShuikm );
					// StandardPrintController prints without the page-progress dialog that
					// WinForms shows by default.
					this.printDocumentInvoice.PrintController = new System.Drawing.Printing.StandardPrintController();
                    this.printDocumentInvoice.PrinterSettings.PrinterName = Selvoza.Data.ApplicationManager.Instance.PrinterName;
                    base.SetFaPiaoPaperSize(this.printDocumentInvoice);

					// Locks input and buttons before drawing, so nothing can change while the page
					// prints.
					DisableUIControls();
					printDocumentInvoice.Print();

					// FAPZT_PRINTED is set only after Print returns without throwing. After Close,
					// the Closing handler sees save disabled and does not prompt.
					ClassPELSADEX.Instance.UpdateKaipzt( ClassPELSADEX.Instance.FAPZT_PRINTED );
					this.Close();
				}


			}
			catch(System.Exception ex)
			{
				// Every exception from checking, recording or printing ends here and is reported
				// with the same printer message, whatever its cause.
				Lib.StaticLib.WrtieErrorLog("退票信息打印失败，原因：" + ex.Message);
                
                if (base.Manager.IsShenjCustom)
                {
                    Selvoza.Data.TypeSystemError error = new Selvoza.Data.TypeSystemError(string.Format("{0} {1}", base.Manager.NSRMC, base.Manager.NSRSBM), "开票->退票打印", "打印失败，未检测到打印机，请点击[打印设置]选择适合的打印机！");
                    base.Manager.TrigSysOccurErrorEvent(error);
                }
                else
				    Lib.StaticLib.PromptMsg( "打印失败，未检测到打印机，请点击[打印设置]选择适合的打印机！" );
			}
		}

		#region  委托事件

		/// <summary>3.3.1 退票信息保存
		/// </summary>
		private void buttonTuipSave_Click(object sender, System.EventArgs e)
		{
			SaveInvoice( true );
		}

		/// <summary>3.3.2 退票信息打印
		/// </summary>
		private void buttonTuipPrint_Click(object sender, System.EventArgs e)
		{
			PrintInvoice();
		}

		/// <summary>3.3.5 打印设置
		/// </summary>
		private void buttonPrintSet_Click(object sender, System.EventArgs e)
		{
			FormInvoiceDYSZ dialog = new FormInvoiceDYSZ();
			DialogResult result = dialog.ShowDialog( this );
			// SetPrinterPaper runs only when the dialog returns OK and reports a changed printer.
			if( ( result == DialogResult.OK ) && dialog.PrinterChanged )
			{
				SetPrinterPaper();
			}
		}

		/// <summary>3.3.6 关闭
		/// </summary>
		private void buttonClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>3.8.1 Ctrl+S相应                功能快捷键处理
		/// </summary>
		private void FormInvoiceTuiP_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// KeyPreview is true, so these shortcuts reach the form even while a field in the
			// invoice control has focus.
			if( e.Control && e.KeyCode == Keys.S )		//响应Ctrl+S保存快捷键
			{
				SaveInvoice( true );
			}
			if( e.Control && e.KeyCode == Keys.P )		//响应Ctrl+P打印快捷键
			{
				PrintInvoice();
			}

            // Deleting a line is allowed only while editing an invoice in special mode.
            if (!bShown && userControlInvioce.TSTuiP && e.Control && e.KeyCode == Keys.Delete)		//响应Ctrl+Delete删除快捷键
			{
				userControlInvioce.DeleteSelectedItem();
			}
		}

		/// <summary>3.8.3 发票数据填入打印页面的响应方法
		/// </summary>
		private void printDocumentInvoice_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
		{
            // The page unit depends on IsPreview, so preview and real printing share one drawing
            // routine. HasMorePages is never set, so one page is printed.
            Selvoza.Common.UserControlInvioce.SetPrintPageUnit(e.Graphics, ((System.Drawing.Printing.PrintDocument)sender).PrintController.IsPreview);
			userControlInvioce.SetInvoiceData( e.Graphics );
		}

		private void FormInvoiceTuiP_Load(object sender, System.EventArgs e)
		{
            // Read-only mode forces IsSaved before reading, so the SKM value is filled, and hides
            // the preview button. The save button is enabled in both modes, and the first
            // activation disables it again in read-only mode.
            if (bShown)
            {
                IsSaved = true;
                ReadInvoicePMXXShown();
                buttonPrintView.Visible = false;
            }
            else
                ReadInvoicePMXX();


			buttonTuipSave.Enabled = true;
		}


		/// <summary>3.9.3 优化打印提示信息
		/// </summary>
		private void FormInvoiceTuiP_Activated(object sender, System.EventArgs e)
		{
			if( firstActive == true )		//没有打印过发票
			{
				firstActive = false;


				if( bShown )		//如果是只读方式
				{
					buttonTuipSave.Enabled = false;
					buttonTuipPrint.Enabled = false;
					buttonPrintSet.Enabled = false;
					buttonClose.Focus();
				}
				else
				{	
					// An amount of 0 keeps printing disabled; any other value, for example 12.50,
					// enables it.
					if( userControlInvioce.INVOICE_JE != 0 )		//金额不为零时允许打印
					{
						buttonTuipPrint.Enabled = true;
					}
					else
					{
						buttonTuipPrint.Enabled = false;
					}
					userControlInvioce.SetFocusControl();
				}
			}
		}

		private void buttonPrintView_Click(object sender, System.EventArgs e)
		{
			// The preview uses the same printer name and paper size as PrintInvoice but runs none
			// of its checks or recording.
			this.printDocumentInvoice.PrinterSettings.PrinterName = Selvoza.Data.ApplicationManager.Instance.PrinterName;
            base.SetFaPiaoPaperSize(this.printDocumentInvoice);
			this.printPreviewDialog1.Document = this.printDocumentInvoice;
			this.printPreviewDialog1.ShowDialog(this);
		}

		private void FormInvoiceTuiP_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The prompt appears only while save is still enabled and the control asks for it. Yes
			// saves without the data check, and the close is never cancelled.
			if(buttonTuipSave.Enabled)		//未保存发票，给出提示信息
			{
                if (userControlInvioce.NeedPromptOnClose())
                {
                    DialogResult res = System.Windows.Forms.MessageBox.Show(this, "是否保存已填的开票内容？", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (res == DialogResult.Yes)
                        SaveInvoice(false);
                }
			}
		}

		#endregion
	}
}
