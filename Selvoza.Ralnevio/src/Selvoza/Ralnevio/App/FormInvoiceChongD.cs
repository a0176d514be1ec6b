/*
 * Shows an already-issued invoice read-only and lets the user reprint or preview it. The caller
 * calls SetInvoiceContent first, which puts a type-specific invoice control into the panel. The
 * first Activated or Shown event parses the invoice XML in invoiceCommonDatas into that control
 * and reads the stored print count. The reprint button asks ClassPELSADEX.RePrintFP for
 * permission, then prints through printDocumentInvoice, whose page handler lets the control draw
 * itself. Preview uses the same document and handler.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Selvoza.Common.InvoiceTYPMBig;
using Selvoza.Common.InvoiceTYPMSmall;
using Selvoza.Common.InvoiceCKZY;
using Selvoza.Common.InvoiceJTYSY;
using Selvoza.Common.InvoiceQNMY;
using Selvoza.Common.InvoiceYTJY;
using Selvoza.Common;
using Selvoza.Common.App;
using Selvoza.Data;
using Selvoza.Lib;
namespace Selvoza.Ralnevio.App
{
    public class FormInvoiceChongD : FormInvoice
    {
        private Button buttonZaicdy;
        private Button buttonPrintSet;
        private Button buttonClose;
        private Panel panelInvoice;
        private Label labelPrintedNum;
        private Label label2;
        private Label label3;
        private System.Drawing.Printing.PrintDocument printDocumentInvoice;
        private PrintDialog printDialogInvoice;
        private Button buttonPrintView;
        private PrintPreviewDialog printPreviewDialog1;
        private Label label1;
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Activated fires every time the form regains focus, and Shown is also wired to the same
        /// handler, so this flag keeps loading and the database read to a single run.
        /// </summary>
        private bool firstActive=true;

        public FormInvoiceChongD()
        {
            //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();
            this.Icon = ApplicationManager.Instance.LogoIcon;

            // Hides the first button of the preview dialog's toolbar. This assumes the toolbar
            // sits at Controls[1]; if that control is not a ToolBar, the cast gives null and
            // nothing is hidden.
            ToolBar win32ToolBar = printPreviewDialog1.Controls[1] as ToolBar;
            if (win32ToolBar != null)
                win32ToolBar.Buttons[0].Visible = false;
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose( bool disposing)
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.panelInvoice = new System.Windows.Forms.Panel();
            this.buttonZaicdy = new System.Windows.Forms.Button();
            this.buttonPrintSet = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.labelPrintedNum = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.printDocumentInvoice = new System.Drawing.Printing.PrintDocument();
            this.printDialogInvoice = new System.Windows.Forms.PrintDialog();
            this.label1 = new System.Windows.Forms.Label();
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
            this.panelInvoice.Size = new System.Drawing.Size(886, 626);
            this.panelInvoice.TabIndex = 0;
            // 
            // buttonZaicdy
            // 
            this.buttonZaicdy.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonZaicdy.Location = new System.Drawing.Point(16, 8);
            this.buttonZaicdy.Name = "buttonZaicdy";
            this.buttonZaicdy.Size = new System.Drawing.Size(76, 23);
            this.buttonZaicdy.TabIndex = 1;
            this.buttonZaicdy.Text = "再次打印";
            this.buttonZaicdy.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonZaicdy.Click += new System.EventHandler(this.buttonZaicdy_Click);
            // 
            // buttonPrintSet
            // 
            this.buttonPrintSet.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonPrintSet.Location = new System.Drawing.Point(104, 8);
            this.buttonPrintSet.Name = "buttonPrintSet";
            this.buttonPrintSet.Size = new System.Drawing.Size(76, 23);
            this.buttonPrintSet.TabIndex = 2;
            this.buttonPrintSet.Text = "打印设置";
            this.buttonPrintSet.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonPrintSet.Click += new System.EventHandler(this.buttonPrintSet_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonClose.Location = new System.Drawing.Point(288, 8);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(56, 23);
            this.buttonClose.TabIndex = 4;
            this.buttonClose.Text = "关闭";
            this.buttonClose.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // labelPrintedNum
            // 
            this.labelPrintedNum.Location = new System.Drawing.Point(825, 16);
            this.labelPrintedNum.Name = "labelPrintedNum";
            this.labelPrintedNum.Size = new System.Drawing.Size(40, 16);
            this.labelPrintedNum.TabIndex = 10;
            this.labelPrintedNum.Text = "1";
            this.labelPrintedNum.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(793, 16);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(48, 16);
            this.label2.TabIndex = 11;
            this.label2.Text = "已打印";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(864, 16);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(24, 16);
            this.label3.TabIndex = 12;
            this.label3.Text = "次";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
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
            this.label1.Size = new System.Drawing.Size(926, 1);
            this.label1.TabIndex = 13;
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
            // FormInvoiceChongD
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(896, 688);
            this.Controls.Add(this.buttonPrintView);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.buttonPrintSet);
            this.Controls.Add(this.buttonZaicdy);
            this.Controls.Add(this.panelInvoice);
            this.Controls.Add(this.labelPrintedNum);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormInvoiceChongD";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "发票重打 - eTax@SH 电脑开票";
            this.Activated += new System.EventHandler(this.FormInvoiceChongD_Activated);
            this.Shown += new System.EventHandler(this.FormInvoiceChongD_Activated);	//Mono 没有窗口管理器时不引发 Activated，显示后也做首次激活的处理
            this.ResumeLayout(false);

        }
        #endregion

        #region 发票重打方法

        /// <summary>
        /// Maps the invoice type id to a display control: "1" and "3" give the large general
        /// control, "2", "4" and "8" give the small one, and "5", "6", "7" and "9" each give their
        /// own control. Any other id leaves userControlInvioce as it was, and the lines below then
        /// use that value.
        /// </summary>
        public override void SetInvoiceContent(string fapzlid)
        {
            switch (fapzlid)
            {
                 case "1":
                    userControlInvioce = new Selvoza.Common.InvoiceTYPMBig.UserControlInvoiceTYPMB();
                    break;
                case "2":
                    userControlInvioce = new Selvoza.Common.InvoiceTYPMSmall.UserControlInvoiceTYPMS();
                    break;
                case "3":
                    userControlInvioce = new Selvoza.Common.InvoiceTYPMBig.UserControlInvoiceTYPMB();
                    break;
                case "4":
                    userControlInvioce = new Selvoza.Common.InvoiceTYPMSmall.UserControlInvoiceTYPMS();
                    break;
                case "5":
                    userControlInvioce = new Selvoza.Common.InvoiceJTYSY.UserControlInvoiceJTYSY();
                    break;
                case "6":
                    userControlInvioce = new Selvoza.Common.InvoiceCKZY.UserControlInvoiceCKZY();
                    break;
                case "7":
                    userControlInvioce = new Selvoza.Common.InvoiceYTJY.UserControlInvoiceYTJY();
                    break;
                case "8":
                    userControlInvioce = new Selvoza.Common.InvoiceTYPMSmall.UserControlInvoiceTYPMS();
                    break;
                case "9":
                    userControlInvioce = new Selvoza.Common.InvoiceQNMY.UserControlInvoiceQNMY();
                    break;
            }
            // DockStyle.None keeps the control at its own size, so the panel's AutoScroll can
            // scroll it instead of the control being stretched to fit.
            userControlInvioce.Dock = DockStyle.None;         
            this.panelInvoice.Controls.Add(userControlInvioce);
        }

        /// <summary>
        /// Needs SetInvoiceContent to have run first. It locks input and the two print-related
        /// buttons, while Close and Preview stay usable.
        /// </summary>
        public override void DisableUIControls()
        {
            userControlInvioce.DisabledUIInputControl();
            this.buttonZaicdy.Enabled = false;
            this.buttonPrintSet.Enabled = false;
        }
        #endregion

        #region 发票信息读取方法
        private void ReadInvoicePMXX()
        {
            string invoicePMXX = invoiceCommonDatas.InvoicePmxx;

            System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
            // Keeps whitespace text nodes, so the InnerXml later handed to the control keeps the
            // original element text.
            xmlDoc.PreserveWhitespace = true;
            xmlDoc.LoadXml(invoicePMXX);
            System.Xml.XmlNode root = xmlDoc.DocumentElement;

            // Each SelectSingleNode assumes its element exists; a missing element gives null, and
            // reading InnerText then throws.
            string fapdm = root.SelectSingleNode("FPDM").InnerText;
            string faphm = root.SelectSingleNode("FPHM").InnerText;
            // PMXXBB 0 reads the type from KPLX; any other version reads it from KPLXID.
            string kplxTag = invoiceCommonDatas.PMXXBB == 0 ? "KPLX" : "KPLXID";
            string kaipfs = root.SelectSingleNode(kplxTag).InnerText;
            string kaiprq = root.SelectSingleNode("KPRQ").InnerText;
            string yfapdm = root.SelectSingleNode("YFPDM").InnerText;
            string yfaphm = root.SelectSingleNode("YFPHM").InnerText;
            string shuikm = root.SelectSingleNode("SKM").InnerText;
            string fapxe = root.SelectSingleNode("FPXE").InnerText;
            invoiceCommonDatas.Fapdm = fapdm;
            invoiceCommonDatas.Faphm = faphm;
            invoiceCommonDatas.YFapdm = yfapdm;
            invoiceCommonDatas.YFaphm = yfaphm;
            invoiceCommonDatas.Fapxe = decimal.Parse(fapxe);

            // A date containing a hyphen goes through the general DateTime.Parse. Otherwise it
            // must exactly match eight digits, a space and HH:mm:ss. Either way only the
            // yyyy-MM-dd part is stored, and YKaiprq is set to that same value.
            if (kaiprq.IndexOf("-") > -1)//若存在着分隔符
            {
                invoiceCommonDatas.Kaiprq = DateTime.Parse(kaiprq).ToString("yyyy-MM-dd");
                invoiceCommonDatas.YKaiprq = invoiceCommonDatas.Kaiprq;
            }
            else
            {
                invoiceCommonDatas.Kaiprq = DateTime.ParseExact(kaiprq, "yyyyMMdd HH:mm:ss", System.Globalization.DateTimeFormatInfo.CurrentInfo).ToString("yyyy-MM-dd");
                invoiceCommonDatas.YKaiprq = invoiceCommonDatas.Kaiprq;
            }
            invoiceCommonDatas.Faplx = Int32.Parse(kaipfs);
            // The parsed fields are pushed back to the base form before the control is filled.
            SetInvoiceCommomDatas(invoiceCommonDatas);

            userControlInvioce.SetInvoiceForShown(xmlDoc.InnerXml, invoiceCommonDatas.PMXXBB);
            userControlInvioce.DisabledUIInputControl();	//重打的是已开的发票，不能修改

            // When SKM is empty, the code is built from the invoice code, number, the raw KPRQ
            // text rather than the reformatted date, the taxpayer id and the JE amount.
            if (shuikm == string.Empty)
            {
                string hjje = root.SelectSingleNode("JE").InnerText;
                shuikm = ClassCommonPELSADEX.Instance.CreateShuikm(fapdm, faphm, kaiprq, invoiceCommonDatas.Nsrsbm, hjje);
            }
            userControlInvioce.SetShuikm(shuikm);

            // Reprint is enabled only after every step above succeeds; an exception earlier in
            // this method leaves the button in its prior state.
            this.buttonZaicdy.Enabled = true;
        }
        #endregion

        /// <summary>
        /// 显示打印的对话框
        /// </summary>
        private void DisplayDialog()
        {
            try
            {
                // Binding the document makes the printer chosen in the dialog land in
                // printDocumentInvoice.PrinterSettings. Any exception is shown as its full text.
                printDialogInvoice.Document = printDocumentInvoice;
                DialogResult dr = printDialogInvoice.ShowDialog(this);
                if (dr == DialogResult.OK)
                {
                }
            }
            catch (Exception eee)
            {
                StaticLib.PromptMsg(eee.ToString());
            }
        }

        #region 已打印的次数读取方法
        private void ReadInvoicePrintedNum()
        {
            // Single quotes in the code and number are doubled before concatenation. If no KPJL
            // row matches, the label keeps its designer default of "1".
            string sql = "select DYCS from KPJL where FPDM = '" + QuoteSqlText(invoiceCommonDatas.Fapdm) + "' and FPHM = '" + QuoteSqlText(invoiceCommonDatas.Faphm) + "'";
            System.Data.OleDb.OleDbDataReader dr = Database.Instance.ExecuteReader(sql);
            if (dr.Read())
                this.labelPrintedNum.Text = dr["DYCS"].ToString();
            dr.Close();
        }

        private static string QuoteSqlText(string value)
        {
            // Doubling each quote keeps the value inside the SQL string literal; null stays null
            // and concatenates as empty text.
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion

        #region 按钮的事件处理方法

        private void buttonZaicdy_Click(object sender, System.EventArgs e)
        {
            try
            {
                // An empty printer name stops the reprint before any server call or button change.
                if (ApplicationManager.Instance.PrinterName == string.Empty)
                {
                    StaticLib.PromptMsg("未检测到打印机，请点击[打印设置]选择适合的打印机！");
                    return;
                }

                // Both buttons are disabled before RePrintFP is called, so a second click cannot
                // start another reprint while one is in progress.
                this.buttonZaicdy.Enabled = false;
                this.buttonPrintSet.Enabled = false;

                string errmsg = ClassPELSADEX.Instance.RePrintFP(invoiceCommonDatas.Fapdm, invoiceCommonDatas.Faphm);

                if (errmsg == string.Empty)
                {
                    // StandardPrintController prints without the default printing-status dialog.
                    this.printDocumentInvoice.PrintController = new System.Drawing.Printing.StandardPrintController();
                    printDocumentInvoice.PrinterSettings.PrinterName = ApplicationManager.Instance.PrinterName;
                    this.SetFaPiaoPaperSize(this.printDocumentInvoice);
                    this.printDocumentInvoice.Print();
                    // The count is only incremented on screen, for example "2" becomes "3"; KPJL
                    // is not read again. Non-numeric label text makes Int32.Parse throw into the
                    // catch below.
                    int i = Int32.Parse(this.labelPrintedNum.Text);
                    this.labelPrintedNum.Text = (i + 1).ToString();

                    ClassPELSADEX.Instance.currentForm_Closed(this, EventArgs.Empty);

                    // No is the default button. Only Yes re-enables the buttons; otherwise they
                    // stay disabled until the form is closed.
                    DialogResult dr = System.Windows.Forms.MessageBox.Show("重新打印成功， 是否继续打印？", "提示", System.Windows.Forms.MessageBoxButtons.YesNo,
                        System.Windows.Forms.MessageBoxIcon.None, System.Windows.Forms.MessageBoxDefaultButton.Button2);
                    if (dr.Equals(DialogResult.Yes))
                    {
                        this.buttonZaicdy.Enabled = true;
                        this.buttonPrintSet.Enabled = true;
                        this.buttonZaicdy.Focus();
                    }
                }
                else
                {
                    // When IsShenjCustom is set, errors are raised as a system error event tagged
                    // with the taxpayer name and id instead of a message box.
                    if (Manager.IsShenjCustom)
                    {
                        TypeSystemError error = new TypeSystemError(string.Format("{0} {1}", Manager.NSRMC, Manager.NSRSBM), "开票->重打发票", errmsg);
                        Manager.TrigSysOccurErrorEvent(error);
                    }
                    else
                        StaticLib.PromptMsg(errmsg);
                }
            }
            catch (Exception ex)
            {
                // Every exception is logged with its stack trace and re-enables both buttons. The
                // same printer-not-found text is then reported whatever the cause.
                StaticLib.WrtieErrorLog("再次打印失败 " + ex.Message + "\r\n"+ex.StackTrace);
                this.buttonZaicdy.Enabled = true;
                this.buttonPrintSet.Enabled = true;
                if (Manager.IsShenjCustom)
                {
                    TypeSystemError error = new TypeSystemError(string.Format("{0} {1}", Manager.NSRMC, Manager.NSRSBM), "开票->退票打印", "打印失败，未检测到打印机，请点击[打印设置]选择适合的打印机！");
                    Manager.TrigSysOccurErrorEvent(error);
                }
                else
                    StaticLib.PromptMsg("打印失败，未检测到打印机，请点击[打印设置]选择适合的打印机！");
            }
        }

        private void buttonPrintSet_Click(object sender, System.EventArgs e)
        {
            FormInvoiceDYSZ fip = new FormInvoiceDYSZ();
            // The paper is reset only when the settings dialog returns OK and reports a changed
            // printer.
            if (fip.ShowDialog(this) == DialogResult.OK && fip.PrinterChanged)
                this.SetPrinterPaper();
        }

        private void buttonClose_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }
        #endregion

        #region 打印事件处理方法
        private void printDocumentInvoice_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            // The page unit depends on IsPreview, so preview and real printing can scale
            // differently. The control then draws itself. HasMorePages is never set, so each print
            // is one page.
            Selvoza.Common.UserControlInvioce.SetPrintPageUnit(e.Graphics, ((System.Drawing.Printing.PrintDocument)sender).PrintController.IsPreview);
            userControlInvioce.SetInvoiceData(e.Graphics);
        }
        #endregion

        private void FormInvoiceChongD_Activated(object sender, EventArgs e)
        {
            if (firstActive)
            {
                firstActive = false;
                this.ReadInvoicePMXX();
                this.ReadInvoicePrintedNum();
            }
        }

        private void buttonPrintView_Click(object sender, System.EventArgs e)
        {
            // Uses the same printer and paper setup as the reprint, but calls no RePrintFP and
            // leaves the print count unchanged.
            printDocumentInvoice.PrintController = new System.Drawing.Printing.StandardPrintController();
            printDocumentInvoice.PrinterSettings.PrinterName = ApplicationManager.Instance.PrinterName;
            this.SetFaPiaoPaperSize(this.printDocumentInvoice);
            this.printPreviewDialog1.Document = printDocumentInvoice;
            this.printPreviewDialog1.ShowDialog(this);
        }
    }
}
