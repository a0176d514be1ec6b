/*
 * Windows Forms window for issuing an invoice: it hosts an invoice user control picked by type
 * code, saves its contents, prints it, previews it, and can also page through earlier invoices
 * read-only. SetInvoiceContent must run first, because every other method works on the
 * userControlInvioce it creates and wires to the Save and Print buttons. Saving and printing go
 * through ClassPELSADEX, and a successful print updates the invoice status and loads the next code
 * and number into the same control for the next invoice. The enabled state of the Save and Print
 * buttons carries the workflow state: SaveInvoice and PrintInvoice return at once when their
 * button is disabled.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

using Selvoza.Lib;
using Selvoza.Common.App;
using Selvoza.Common.InvoiceTYPMBig;
using Selvoza.Common.InvoiceTYPMSmall;
using Selvoza.Common.InvoiceJTYSY;
using Selvoza.Common.InvoiceCKZY;
using Selvoza.Common.InvoiceYTJY;
using Selvoza.Common.InvoiceQNMY;
using Selvoza.Data;

namespace Selvoza.Ralnevio.App
{
	public class FormInvoiceKaiP : FormInvoice
	{
        private ToolBarButton toolBarButton1;
        private Button buttonSave;
        private Button buttonPrint;
        private Button buttonPrintSet;
        private Button buttonClose;
        private Panel panelInvoice;
        private PrintDialog printDialogInvoice;
        private PrintDocument printDocumentInvoice;
        private Label label1;
        private PrintPreviewDialog printPreviewDialog1;
        private Button buttonPrintView;
        private Button buttonUp;
        private Button buttonDown;
        private Label label2;
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Stays true unless a caller sets IsNullInvoice to false before Load; only then does Load
        /// prefill the control from the stored local data.
        /// </summary>
        private bool bNullInvoice = true;
        /// <summary>
        /// Cleared at the end of the first Activated or Shown handling; until then
        /// buttonSave_EnabledChanged keeps Save disabled.
        /// </summary>
        private bool firstActivated = true;
        public FormInvoiceKaiP()
        {
            InitializeComponent();
            this.Icon = Selvoza.Data.ApplicationManager.Instance.LogoIcon;

            //下面代码为解决预览无法获取PrintDocument.DocumentName的问题
            this.printDocumentInvoice = new PrintDocument();
            this.printDocumentInvoice.PrintPage += new PrintPageEventHandler(this.PrintDocument_PrintPage);
            // Reaches into the preview dialog's child controls and hides the first button of its
            // toolbar; if the control at index 1 is not a ToolBar, the as-cast gives null and
            // nothing is hidden.
            ToolBar tbar = ((System.Windows.Forms.Control)this.printPreviewDialog1).Controls[1] as ToolBar;
            if (tbar != null) { tbar.Buttons[0].Visible = false; }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
            this.buttonSave = new System.Windows.Forms.Button();
            this.buttonPrint = new System.Windows.Forms.Button();
            this.buttonPrintSet = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.buttonPrintView = new System.Windows.Forms.Button();
            this.panelInvoice = new System.Windows.Forms.Panel();
            this.printDialogInvoice = new System.Windows.Forms.PrintDialog();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.printPreviewDialog1 = new System.Windows.Forms.PrintPreviewDialog();
            this.buttonUp = new System.Windows.Forms.Button();
            this.buttonDown = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // toolBarButton1
            // 
            this.toolBarButton1.Text = "打印";
            // 
            // buttonSave
            // 
            this.buttonSave.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonSave.Location = new System.Drawing.Point(15, 12);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(57, 23);
            this.buttonSave.TabIndex = 0;
            this.buttonSave.Text = "保存";
            this.buttonSave.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            this.buttonSave.EnabledChanged += new System.EventHandler(this.buttonSave_EnabledChanged);
            // 
            // buttonPrint
            // 
            this.buttonPrint.Enabled = false;
            this.buttonPrint.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonPrint.Location = new System.Drawing.Point(85, 12);
            this.buttonPrint.Name = "buttonPrint";
            this.buttonPrint.Size = new System.Drawing.Size(57, 23);
            this.buttonPrint.TabIndex = 1;
            this.buttonPrint.Text = "打印";
            this.buttonPrint.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonPrint.Click += new System.EventHandler(this.buttonPrint_Click);
            // 
            // buttonPrintSet
            // 
            this.buttonPrintSet.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonPrintSet.Location = new System.Drawing.Point(248, 12);
            this.buttonPrintSet.Name = "buttonPrintSet";
            this.buttonPrintSet.Size = new System.Drawing.Size(80, 23);
            this.buttonPrintSet.TabIndex = 3;
            this.buttonPrintSet.Text = "打印设置";
            this.buttonPrintSet.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonPrintSet.Click += new System.EventHandler(this.buttonPrintSet_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonClose.Location = new System.Drawing.Point(352, 12);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(57, 23);
            this.buttonClose.TabIndex = 4;
            this.buttonClose.Text = "关闭";
            this.buttonClose.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            this.buttonClose.Leave += new System.EventHandler(this.buttonClose_Leave);
            // 
            // buttonPrintView
            // 
            this.buttonPrintView.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonPrintView.Location = new System.Drawing.Point(155, 12);
            this.buttonPrintView.Name = "buttonPrintView";
            this.buttonPrintView.Size = new System.Drawing.Size(80, 23);
            this.buttonPrintView.TabIndex = 2;
            this.buttonPrintView.Text = "打印预览";
            this.buttonPrintView.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonPrintView.Click += new System.EventHandler(this.buttonXiughm_Click);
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
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.White;
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(0, 45);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(886, 1);
            this.label1.TabIndex = 25;
            this.label1.Text = "label1";
            // 
            // label2
            // 
            this.label2.Enabled = false;
            this.label2.ForeColor = System.Drawing.SystemColors.GrayText;
            this.label2.Location = new System.Drawing.Point(568, 16);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(296, 24);
            this.label2.TabIndex = 26;
            this.label2.Text = "Ctrl+S 保存， Ctrl+P打印， F12查找货品或项目";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // printPreviewDialog1
            // 
            this.printPreviewDialog1.AutoScrollMargin = new System.Drawing.Size(0, 0);
            this.printPreviewDialog1.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.printPreviewDialog1.ClientSize = new System.Drawing.Size(400, 300);
            this.printPreviewDialog1.Enabled = true;
            this.printPreviewDialog1.Location = new System.Drawing.Point(198, 28);
            this.printPreviewDialog1.MinimumSize = new System.Drawing.Size(375, 250);
            this.printPreviewDialog1.Name = "printPreviewDialog1";
            this.printPreviewDialog1.TransparencyKey = System.Drawing.Color.Empty;
            this.printPreviewDialog1.Visible = false;
            // 
            // buttonUp
            // 
            this.buttonUp.Location = new System.Drawing.Point(40, 11);
            this.buttonUp.Name = "buttonUp";
            this.buttonUp.Size = new System.Drawing.Size(56, 23);
            this.buttonUp.TabIndex = 101;
            this.buttonUp.Text = "上一张";
            this.buttonUp.Visible = false;
            this.buttonUp.Click += new System.EventHandler(this.buttonUp_Click);
            // 
            // buttonDown
            // 
            this.buttonDown.Location = new System.Drawing.Point(160, 10);
            this.buttonDown.Name = "buttonDown";
            this.buttonDown.Size = new System.Drawing.Size(56, 23);
            this.buttonDown.TabIndex = 102;
            this.buttonDown.Text = "下一张";
            this.buttonDown.Visible = false;
            this.buttonDown.Click += new System.EventHandler(this.buttonDown_Click);
            // 
            // FormInvoiceKaiP
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(886, 688);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.panelInvoice);
            this.Controls.Add(this.buttonPrintView);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.buttonPrintSet);
            this.Controls.Add(this.buttonPrint);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.buttonDown);
            this.Controls.Add(this.buttonUp);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormInvoiceKaiP";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "正常开票 - eTax@SH 电脑开票";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormInvoiceKaip_KeyDown);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FormInvoiceKaiP_Closing);
            this.Load += new System.EventHandler(this.FormInvoice_Load);
            this.Activated += new System.EventHandler(this.FormInvoiceKaiP_Activated);
            this.Shown += new System.EventHandler(this.FormInvoiceKaiP_Activated);	//Mono 没有窗口管理器时不引发 Activated，显示后也做首次激活的处理
            this.ResumeLayout(false);

        }
        public bool IsNullInvoice
        {
            set { this.bNullInvoice = value; }
        }
        /// <summary>
        /// Exposes the buttons so userControlInvioce_OnStateChanged, and any owner of the form, can
        /// switch them.
        /// </summary>
        public Button SaveButton
        {
            get { return this.buttonSave; }
        }
        public Button PrintButton
        {
            get { return this.buttonPrint; }
        }
        public override void SetInvoiceContent(string fapzlid)
        {
            // Codes "1" and "3" share one control, as do "2", "4" and "8". Any other code leaves
            // userControlInvioce as it was, so the lines below run on whatever control that field
            // already held.
            switch (fapzlid)
            {
                case "1":
                    userControlInvioce = new UserControlInvoiceTYPMB();
                    break;
                case "2":
                    userControlInvioce = new UserControlInvoiceTYPMS();
                    break;
                case "3":
                    userControlInvioce = new UserControlInvoiceTYPMB();
                    break;
                case "4":
                    userControlInvioce = new UserControlInvoiceTYPMS();
                    break;
                case "5":
                    userControlInvioce = new UserControlInvoiceJTYSY();
                    break;
                case "6":
                    userControlInvioce = new UserControlInvoiceCKZY();
                    break;
                case "7":
                    userControlInvioce = new UserControlInvoiceYTJY();
                    break;
                case "8":
                    userControlInvioce = new UserControlInvoiceTYPMS();
                    break;
                case "9":
                    userControlInvioce = new UserControlInvoiceQNMY();
                    break;
            }
            this.userControlInvioce.Dock = DockStyle.None;
            this.panelInvoice.Controls.Add(this.userControlInvioce);
            this.userControlInvioce.Parent = this.panelInvoice;

            // From here on, every state change of the control flips Save and Print to opposite
            // states, based on NeedSave.
            this.userControlInvioce.OnStateChanged += new EventHandler(this.userControlInvioce_OnStateChanged);

            // Enables Save and Print Settings and fills the control's client and item lists. If
            // this runs before the first activation, buttonSave_EnabledChanged undoes the Save
            // enable.
            ReflushUserControlDatas();
        }
        public override void DisableUIControls()
        {
            // Marks the control as display-only before printing, so it stops accepting input while
            // the page is drawn.
            this.userControlInvioce.IsShown = true;
            this.userControlInvioce.DisabledUIInputControl();
            this.buttonSave.Enabled = false;
            this.buttonPrint.Enabled = false;
            this.buttonPrintSet.Enabled = false;
        }
        public override void SaveInvoice(bool checkKpData)
        {
            if (!this.buttonSave.Enabled)
                return;

            // Validation only decides what happens after the save. The XML save and the status
            // update below run even when CheckingInvoiceData fails. When checkKpData is false, as
            // on close, the check is skipped and treated as passed.
            bool bCheckKpData = true;
            if (checkKpData)
                bCheckKpData = this.userControlInvioce.CheckingInvoiceData(false);
            string strInvoiceUIInfos = this.userControlInvioce.GetInvoiceUIInfos();
            string ret = ClassPELSADEX.Instance.SaveFPToXml(strInvoiceUIInfos);
            // An empty return string means success. Anything else is an error message, which is
            // logged and shown only if validation passed.
            if (ret == string.Empty)
                ClassPELSADEX.Instance.UpdateKaipzt(ClassPELSADEX.Instance.FAPZT_SHUR);
            if (bCheckKpData)
            {
                if (ret == string.Empty)
                {
                    // After a successful, validated save, printing is allowed, and the control's
                    // new detail rows are copied into its original table.
                    this.buttonPrint.Enabled = true;
                    this.userControlInvioce.SyncNewMxToOriginalTable();
                }
                else
                {
                    StaticLib.WrtieErrorLog("保存发票失败：" + ret);
                    StaticLib.PromptMsg(ret);
                }
            }
        }
        public override void PrintInvoice()
        {
            // Four guards run in order: an installed printer, a configured printer name, an
            // enabled Print button, and the base pre-print check. Only then is the invoice
            // validated with CheckingInvoiceData(true).
            if (PrinterSettings.InstalledPrinters.Count == 0)
            {
                StaticLib.PromptMsg("本机器尚未安装打印机，请先安装打印机！");
            }
            else if (Selvoza.Data.ApplicationManager.Instance.PrinterName == null || Selvoza.Data.ApplicationManager.Instance.PrinterName == string.Empty)
            {
                StaticLib.PromptMsg("未检测到打印机，请点击[打印设置]选择适合的打印机！");
            }
            else
            {
                if (!this.buttonPrint.Enabled)
                    return;

                if (base.CheckBeforePrint() == false)
                    return;

                try
                {
                    if (this.userControlInvioce.CheckingInvoiceData(true))
                    {
                        this.userControlInvioce.DisabledUIInputControl();
                        string strInvoiceUIInfos = this.userControlInvioce.GetInvoiceUIInfos();
                        // PrintFP receives the current code and number with the control's content.
                        // As with saving, an empty string means success; otherwise the message is
                        // logged and reported as a system error event or as a prompt.
                        string ret = ClassPELSADEX.Instance.PrintFP(this.invoiceCommonDatas.Fapdm, this.invoiceCommonDatas.Faphm, strInvoiceUIInfos);
                        if (ret != string.Empty)
                        {
                            StaticLib.WrtieErrorLog("开票打印失败：" + ret);

                            if (base.Manager.IsShenjCustom)
                            {
                                string emInfo = string.Format("{0} {1}", base.Manager.NSRMC, base.Manager.NSRSBM);
                                TypeSystemError eVal = new TypeSystemError(emInfo, "开票->正票打印", ret);
                                base.Manager.TrigSysOccurErrorEvent(eVal);
                            }
                            else
                                StaticLib.PromptMsg("发票信息保存数据库失败，原因：" + ret);
                        }
                        else
                        {
                            this.buttonSave.Enabled = false;
                            this.buttonPrint.Enabled = false;
                            this.buttonPrintSet.Enabled = false;

                            // The tax code is put into the control before Print(), because
                            // PrintDocument_PrintPage draws from the control's current contents.
                            this.userControlInvioce.SetShuikm(ClassPELSADEX.Instance.GetShuikm);     //打印税控码

                            //打印开始
                            this.printDocumentInvoice.PrintController = new StandardPrintController();
                            this.printDocumentInvoice.DefaultPageSettings.PrinterSettings.PrinterName = Selvoza.Data.ApplicationManager.Instance.PrinterName;
                            base.SetFaPiaoPaperSize(this.printDocumentInvoice);
                            this.DisableUIControls();

                            // Print() runs synchronously and raises PrintPage here. If it throws,
                            // the catch below logs the error and FAPZT_PRINTED is not recorded.
                            this.printDocumentInvoice.Print();

                            ClassPELSADEX.Instance.UpdateKaipzt(ClassPELSADEX.Instance.FAPZT_PRINTED);

                            // Loads the next code and number, which may close the form, then
                            // re-enables Save and reloads the client and item lists for a fresh
                            // invoice.
                            this.UpdateUIInfos();
                            this.ReflushUserControlDatas();

                            ClassPELSADEX.Instance.currentForm_Closed(this, EventArgs.Empty);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception in the print path gets the same "no printer detected" message,
                    // whatever its actual cause.
                    StaticLib.WrtieErrorLog("发票打印失败 " + ex.Message + "\r\n" + ex.StackTrace);

                    if (base.Manager.IsShenjCustom)
                    {
                        string emInfo = string.Format("{0} {1}", base.Manager.NSRMC, base.Manager.NSRSBM);
                        TypeSystemError eVal = new TypeSystemError(emInfo, "开票->退票打印", "打印失败，未检测到打印机，请点击[打印设置]选择适合的打印机！");
                        base.Manager.TrigSysOccurErrorEvent(eVal);
                    }
                    else
                        StaticLib.PromptMsg("打印失败，未检测到打印机，请点击[打印设置]选择适合的打印机！");
                }
            }
        }
        private void UpdateUIInfos()
        {
            // Expects the code at index 0 and the number at index 1. If either is empty there is
            // nothing to issue next, so the form closes instead of resetting the control.
            string[] getStrings = ClassPELSADEX.Instance.GetFapdmAndFaphm();
            this.invoiceCommonDatas.Fapdm = getStrings[0];
            this.invoiceCommonDatas.Faphm = getStrings[1];
            if (this.invoiceCommonDatas.Fapdm != string.Empty && this.invoiceCommonDatas.Faphm != string.Empty)
            {
                this.invoiceCommonDatas.Kaiprq = ClassPELSADEX.Instance.Kaiprq;
                this.userControlInvioce.SetInvoiceCommomDatas(this.invoiceCommonDatas);
                this.userControlInvioce.IsShown = false;
                this.userControlInvioce.UpdateControlInfos();
                // The new invoice has not been saved yet, so Print stays off until a save or a
                // state change turns it on.
                this.buttonPrint.Enabled = false;
            }
            else
            {
                base.Close();
            }
        }
        private void ReflushUserControlDatas()
        {
            this.buttonSave.Enabled = true;
            this.buttonPrintSet.Enabled = true;
            Selvoza.Common.ClassCommonPELSADEX.Instance.RefrushData();
            this.userControlInvioce.SetClientInfos(Selvoza.Common.ClassCommonPELSADEX.Instance.ClentInfos);
            this.userControlInvioce.SetItemInfos(Selvoza.Common.ClassCommonPELSADEX.Instance.ItemInfos);
            // Agent client lists are loaded only when DKDWBZ equals 1.
            if (Selvoza.Data.ApplicationManager.Instance.DKDWBZ == 1)
                this.userControlInvioce.SetDaikClientInfos(Selvoza.Common.ClassCommonPELSADEX.Instance.DaiKClientInfos);
        }
        private void DisplayDialog()
        {
            try
            {
                printDialogInvoice.Document = this.printDocumentInvoice;
                DialogResult result = printDialogInvoice.ShowDialog(this);
                if (result == DialogResult.OK)
                {
                }
            }
            catch (Exception ex)
            {
                StaticLib.PromptMsg(ex.ToString());
            }
        }
        private void ReadInvoiceLocalPMXX()
        {
            // Prefills the control from stored local content, passing 1 as the mode argument, and
            // enables Save so it can be saved again.
            if (invoiceCommonDatas.InvoicePmxx != string.Empty)
            {
                this.buttonSave.Enabled = true;
                this.userControlInvioce.SetInvoiceByLocalInfos(this.invoiceCommonDatas.InvoicePmxx, 1);
            }

        }
        private void ReaderInvoiceDBPmxx()
        {
            // Shows a stored invoice using its PMXXBB value and locks input, because this path is
            // for viewing only.
            if (this.invoiceCommonDatas.InvoicePmxx != string.Empty)
            {
                this.userControlInvioce.SetInvoiceForShown(this.invoiceCommonDatas.InvoicePmxx, this.invoiceCommonDatas.PMXXBB);
                this.userControlInvioce.DisabledUIInputControl();
            }
        }
        void buttonSave_Click(object sender, System.EventArgs e)
        {
            bool checkKpData = true;
            this.SaveInvoice(checkKpData);
        }
        void buttonPrintSet_Click(object sender, System.EventArgs e)
        {
            FormInvoiceDYSZ frmShezt = new FormInvoiceDYSZ();
            // The paper setup is reapplied only when the settings dialog closes with OK and
            // reports a changed printer.
            if (frmShezt.ShowDialog(this) == DialogResult.OK)
            {
                if (frmShezt.PrinterChanged)
                    base.SetPrinterPaper();
            }
        }
        void buttonClose_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }
        void buttonPrint_Click(object sender, System.EventArgs e)
        {
            this.PrintInvoice();
        }
        void FormInvoice_Load(object sender, System.EventArgs e)
        {
            // A new invoice with stored content loads local data for editing. In browse mode
            // (bShown), the preview button is hidden and the database copy is shown instead.
            if (!this.bNullInvoice)
            {
                if (!this.bShown)
                    this.ReadInvoiceLocalPMXX();
            }
            if (this.bShown)
            {
                this.buttonPrintView.Visible = false;
                this.ReaderInvoiceDBPmxx();
            }
        }


        private void PrintDocument_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            if (!e.Cancel)
            {
                // Passes the preview flag so the unit setup can tell screen preview from real
                // printing. HasMorePages is never set, so each run produces one page.
                Selvoza.Common.UserControlInvioce.SetPrintPageUnit(e.Graphics, ((PrintDocument)sender).PrintController.IsPreview);//设置单位为毫米
                this.userControlInvioce.SetInvoiceData(e.Graphics);
            }
        }

        private void FormInvoiceKaip_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // KeyPreview is on, so these shortcuts reach the form even while a child control has
            // focus. They go through SaveInvoice and PrintInvoice, so they obey the same
            // enabled-button guards as the buttons.
            if (e.Control && e.KeyCode == Keys.S)	//Ctrl+S 保存发票修改信息
            {
                bool checkKpData = true;
                this.SaveInvoice(checkKpData);
            }
            if (e.Control && e.KeyCode == Keys.P)	//Ctrl+P 打印
            {
                this.PrintInvoice();
            }
            if (!this.bShown)
            {
                // 凡是从开票入口进来的都可使用Ctrl+Delete 删除明细
                if (e.Control && e.KeyCode == Keys.Delete)
                    this.userControlInvioce.DeleteSelectedItem();
            }
        }

        private void buttonXiughm_Click(object sender, System.EventArgs e)
        {
            // Preview uses the same PrintDocument and PrintPage handler as real printing, with the
            // same printer and paper size, so the preview matches the printed layout.
            printDocumentInvoice.PrinterSettings.PrinterName = Selvoza.Data.ApplicationManager.Instance.PrinterName;



            base.SetFaPiaoPaperSize(printDocumentInvoice);
            printPreviewDialog1.Document = printDocumentInvoice;
            printPreviewDialog1.ShowDialog(this);
        }


        private void FormInvoiceKaiP_Activated(object sender, System.EventArgs e)
        {
            if (firstActivated)
            {
                // Browse mode swaps the editing buttons for Up and Down and disables each one at
                // its end of the list. For example, with three invoices at index 0, Up is off and
                // Down is on; with a single invoice, both are off.
                if (this.bShown)
                {
                    buttonSave.Visible = false;
                    buttonPrint.Visible = false;
                    buttonPrintSet.Visible = false;
                    label2.Visible = false;
                    buttonDown.Visible = true;
                    buttonUp.Visible = true;
                    if (_currentShowIndex == _fpsList.Count - 1)
                        buttonDown.Enabled = false;
                    if (_currentShowIndex == 0)
                        buttonUp.Enabled = false;
                    buttonClose.Focus();
                }
                else
                {
                    // In issuing mode, printing starts enabled only when the control's amount is
                    // above zero.
                    if (this.userControlInvioce.INVOICE_JE > 0)
                        this.buttonPrint.Enabled = true;
                    else
                        this.buttonPrint.Enabled = false;

                    this.userControlInvioce.SetFocusControl();

                }
                firstActivated = false;
            }
        }
    
        private void buttonSave_EnabledChanged(object sender, System.EventArgs e)
        {
            if (firstActivated)
            {
                // Before the first activation, any change to Save's enabled state is forced back
                // to disabled. For example, ReflushUserControlDatas during SetInvoiceContent and
                // ReadInvoiceLocalPMXX during Load both enable it, and this handler undoes it. The
                // inner assignment raises the event once more, which changes nothing further.
                buttonSave.Enabled = false;
                if (buttonSave.Enabled)
                    this.buttonPrint.Enabled = false;
            }
        }

        private void buttonClose_Leave(object sender, System.EventArgs e)
        {
            // When focus leaves Close, it returns to the control's chosen input field.
            this.userControlInvioce.SetFocusControl();
        }

        private void userControlInvioce_OnStateChanged(object sender, EventArgs e)
        {
            // Save and Print are always opposite: unsaved changes allow only saving, and a saved
            // state allows only printing.
            this.SaveButton.Enabled = this.userControlInvioce.NeedSave;
            this.PrintButton.Enabled = !this.userControlInvioce.NeedSave;
        }

        private void buttonUp_Click(object sender, System.EventArgs e)
        {
            // The index never goes below 0, because Up is disabled on reaching 0. For example,
            // from index 1, Up shows entry 0, disables Up and re-enables Down.
            _currentShowIndex--;
            if (_currentShowIndex == 0)
                buttonUp.Enabled = false;
            string fphm = _fpsList[_currentShowIndex].ToString();
            base.ShowOldInvoice(fphm);
            buttonDown.Enabled = true;
        }

        private void buttonDown_Click(object sender, System.EventArgs e)
        {
            // The mirror of buttonUp_Click: reaching the last index disables Down, and moving
            // forward re-enables Up.
            _currentShowIndex++;
            if (_currentShowIndex == _fpsList.Count - 1)
                buttonDown.Enabled = false;
            string fphm = _fpsList[_currentShowIndex].ToString();
            base.ShowOldInvoice(fphm);
            buttonUp.Enabled = true;
        }

        private void FormInvoiceKaiP_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // 若发票可保存，说明还没有开具故需提示
            if (this.buttonSave.Enabled)
            {
                // The control decides whether there is content worth asking about. Answering Yes
                // saves without validation, and the close is never cancelled here, whatever the
                // answer or the save result.
                if (this.userControlInvioce.NeedPromptOnClose())
                {
                    DialogResult result = MessageBox.Show(this, "是否保存已填的开票内容？", "提示", MessageBoxButtons.YesNo, 
                        MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                    if (result == DialogResult.Yes)
                        this.SaveInvoice(false);
                }
            }
        }
	}
}
