/*
 * Shows a batch-print panel whose read-only boxes display the form code, start number and record
 * count set by the host, and on a button click saves and prints each row of DataTableKPJL one at a
 * time. The host sets the write-only properties before Load. Load builds invoiceCommonDatas and
 * picks a form control by type code. The click then runs BratchPrint. For each row,
 * SaveBratchInvoices takes the lowest free number, fills the form control through SaveInvoiceToDB
 * and commits. Only an empty message lets Print run, and its PrintPage handler draws that same
 * filled form control.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraEditors;

namespace Selvoza.Ralnevio.BratchPrinting
{
    /// <summary>
    /// Panel that saves and prints each invoice record in DataTableKPJL onto blank forms, using the
    /// form code, start number and book set by the host.
    /// </summary>
    public class UserControlPLDY : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBoxDYFS;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textBoxFPKSH;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textBoxFPDM;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button buttonPrint;
        private System.Drawing.Printing.PrintDocument printDocumentPLDY;
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.Container components = null;

        private Selvoza.Common.ClassCommonPELSADEX commonPELSADEX;
        /// <summary>
        /// Number taken for the record being saved. Each SaveBratchInvoices call overwrites it, and
        /// it is passed on to UpdateFPBTZAfterKP as the used number.
        /// </summary>
        private string dqkyh=string.Empty;

        /// <summary>
        /// Form control chosen by type code in InitializeControlInvoice. SaveInvoiceToDB fills it
        /// and the PrintPage handler draws it, so the save and the print of a record share this one
        /// instance.
        /// </summary>
        private Selvoza.Common.UserControlInvioce userControlInvoice;
        /// <summary>
        /// Header values shared by every record of the batch. They are built once at Load, and only
        /// Faphm changes per record.
        /// </summary>
        private Selvoza.Common.App.Entities.InvoiceCommonDatas invoiceCommonDatas;

        public UserControlPLDY()
        {
            InitializeComponent();
            this.printDocumentPLDY = new System.Drawing.Printing.PrintDocument();

            // StandardPrintController prints without the progress dialog that PrintDocument
            // otherwise shows for every page.
            this.printDocumentPLDY.PrintController = new System.Drawing.Printing.StandardPrintController();
            this.printDocumentPLDY.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(printDocumentPLDY_PrintPage);
            // Shared instance used for every stock lookup, update and save below.
            commonPELSADEX = Selvoza.Common.ClassCommonPELSADEX.Instance;
        }

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码
        /// <summary> 
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxDYFS = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.textBoxFPKSH = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.textBoxFPDM = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.buttonPrint = new System.Windows.Forms.Button();
            this.printDocumentPLDY = new System.Drawing.Printing.PrintDocument();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
            this.label1.Location = new System.Drawing.Point(32, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(64, 20);
            this.label1.TabIndex = 1;
            this.label1.Text = "批量打印";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(80, 56);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(528, 16);
            this.label2.TabIndex = 2;
            this.label2.Text = "请确认已准备好打印机和空白发票，并核对空白发票的如下信息，单击“打印”开始批量打印。";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxDYFS
            // 
            this.textBoxDYFS.Location = new System.Drawing.Point(176, 160);
            this.textBoxDYFS.Name = "textBoxDYFS";
            this.textBoxDYFS.ReadOnly = true;
            this.textBoxDYFS.Size = new System.Drawing.Size(227, 21);
            this.textBoxDYFS.TabIndex = 12;
            this.textBoxDYFS.Text = "";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(104, 162);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(64, 16);
            this.label4.TabIndex = 11;
            this.label4.Text = "打印份数";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBoxFPKSH
            // 
            this.textBoxFPKSH.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
            this.textBoxFPKSH.ForeColor = System.Drawing.Color.OrangeRed;
            this.textBoxFPKSH.Location = new System.Drawing.Point(176, 128);
            this.textBoxFPKSH.Name = "textBoxFPKSH";
            this.textBoxFPKSH.ReadOnly = true;
            this.textBoxFPKSH.Size = new System.Drawing.Size(227, 23);
            this.textBoxFPKSH.TabIndex = 10;
            this.textBoxFPKSH.Text = "00000000";
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
            this.label3.Location = new System.Drawing.Point(72, 131);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(96, 20);
            this.label3.TabIndex = 9;
            this.label3.Text = "发票开始号码";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBoxFPDM
            // 
            this.textBoxFPDM.Location = new System.Drawing.Point(176, 96);
            this.textBoxFPDM.Name = "textBoxFPDM";
            this.textBoxFPDM.ReadOnly = true;
            this.textBoxFPDM.Size = new System.Drawing.Size(227, 21);
            this.textBoxFPDM.TabIndex = 8;
            this.textBoxFPDM.Text = "";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(104, 100);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(64, 16);
            this.label5.TabIndex = 7;
            this.label5.Text = "发票代码";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // buttonPrint
            // 
            this.buttonPrint.Font = new System.Drawing.Font("宋体", 12.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
            this.buttonPrint.Location = new System.Drawing.Point(232, 216);
            this.buttonPrint.Name = "buttonPrint";
            this.buttonPrint.Size = new System.Drawing.Size(96, 32);
            this.buttonPrint.TabIndex = 13;
            this.buttonPrint.Text = "打印";
            this.buttonPrint.Click += new System.EventHandler(this.buttonPrint_Click);
            // 
            // UserControlPLDY
            // 
            this.Controls.Add(this.buttonPrint);
            this.Controls.Add(this.textBoxDYFS);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.textBoxFPKSH);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.textBoxFPDM);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Name = "UserControlPLDY";
            this.Size = new System.Drawing.Size(720, 360);
            this.Load += new System.EventHandler(this.UserControlPLDY_Load);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// These properties are write-only and must be set before Load, because
        /// InitializeControlInvoice reads the type and the form code when the panel loads.
        /// </summary>
        public string InvoiceCode { set { this.textBoxFPDM.Text = value; } }
        /// <summary>
        /// This class never changes the text, so every lookup and update in the batch passes the
        /// same start number as a key beside the form code and book.
        /// </summary>
        public string StartInvoiceNo { set { this.textBoxFPKSH.Text = value; } }
        private string fpjzh;
        /// <summary>
        /// The book is passed with every number lookup and with UpdateFPBTZWhenOver.
        /// </summary>
        public string InvoiceBookNo { set { fpjzh = value; } }
        private string fpbid;
        /// <summary>
        /// Used only by the two stock-update calls after a save.
        /// </summary>
        public string FPBID { set { fpbid = value; } }
        private string kpzl;
        /// <summary>
        /// Chooses the form control at Load, and in SaveInvoiceToDB whether line items are matched
        /// by XH or by LSH.
        /// </summary>
        public string InvoiceType { set { kpzl = value; } }

        /// <summary>
        /// One row per invoice to save and print. When it is null or empty, a click only disables
        /// the button and nothing is saved.
        /// </summary>
        private System.Data.DataTable dataTableKPJL;
        public System.Data.DataTable DataTableKPJL { set { dataTableKPJL = value; } }
        /// <summary>
        /// Line items filtered per record. If it is null, each save throws inside the try, and the
        /// error text comes back so that nothing prints.
        /// </summary>
        private System.Data.DataTable dataTableXMMX;
        public System.Data.DataTable DataTableXMMX { set { dataTableXMMX = value; } }

        /// <summary>
        /// 初始化控件发票
        /// </summary>
        private void InitializeControlInvoice()
        {
            // The date below is taken once here, so every record in a batch that runs past
            // midnight still carries the Load day's date.
            invoiceCommonDatas = new Selvoza.Common.App.Entities.InvoiceCommonDatas();
            invoiceCommonDatas.Kaipzldm = this.kpzl;
            invoiceCommonDatas.Fapdm = this.textBoxFPDM.Text;
            invoiceCommonDatas.Kaiprxm = Selvoza.Data.ApplicationManager.Instance.LoginUserName;
            invoiceCommonDatas.Nsrmc = Selvoza.Data.ApplicationManager.Instance.NSRMC;
            invoiceCommonDatas.Nsrsbm = Selvoza.Data.ApplicationManager.Instance.NSRSBM;
            invoiceCommonDatas.Faplx = 0;
            // The invariant culture keeps the date as yyyy-MM-dd whatever the user's regional
            // settings are.
            invoiceCommonDatas.Kaiprq = DateTime.Now.ToString("yyyy-MM-dd", System.Globalization.DateTimeFormatInfo.InvariantInfo);
            invoiceCommonDatas.Fapxe = Selvoza.Data.ApplicationManager.DZKPXE;

            // Several type codes share a layout: "1" and "3" use the big form, while "2", "4" and
            // "8" use the small one. Any other code leaves userControlInvoice unassigned.
            switch (kpzl)
            {
                case "7":
                    userControlInvoice = new Selvoza.Common.InvoiceYTJY.UserControlInvoiceYTJY();
                    break;
                case "1":
                    userControlInvoice = new Selvoza.Common.InvoiceTYPMBig.UserControlInvoiceTYPMB();
                    break;
                case "2":
                    userControlInvoice = new Selvoza.Common.InvoiceTYPMSmall.UserControlInvoiceTYPMS();
                    break;
                case "8":
                    userControlInvoice = new Selvoza.Common.InvoiceTYPMSmall.UserControlInvoiceTYPMS();
                    break;
                case "3":
                    userControlInvoice = new Selvoza.Common.InvoiceTYPMBig.UserControlInvoiceTYPMB();
                    break;
                case "4":
                    userControlInvoice = new Selvoza.Common.InvoiceTYPMSmall.UserControlInvoiceTYPMS();
                    break;
                case "6":
                    userControlInvoice = new Selvoza.Common.InvoiceCKZY.UserControlInvoiceCKZY();
                    break;
                case "5":
                    userControlInvoice = new Selvoza.Common.InvoiceJTYSY.UserControlInvoiceJTYSY();
                    break;
                case "9":
                    userControlInvoice = new Selvoza.Common.InvoiceQNMY.UserControlInvoiceQNMY();
                    break;
            }
        }

        /// <summary>
        /// 保存一张批量开具的发票并更新发票台账
        /// </summary>
        /// <param name="kpjlRow"></param>
        private string SaveBratchInvoices(System.Data.DataRow kpjlRow)
        {
            string message = string.Empty;
            // Each record gets a fresh connection and its own transaction. The finally block
            // closes the connection whether the save succeeded or not.
            System.Data.OleDb.OleDbConnection conn = new System.Data.OleDb.OleDbConnection(Selvoza.Data.Database.Instance.ConnectionString);
            conn.Open();
            System.Data.OleDb.OleDbTransaction transaction = conn.BeginTransaction();
            try
            {
                // The lowest free number of this book is read inside the transaction and becomes
                // this invoice's number.
                dqkyh = commonPELSADEX.GetFPTZMinKYH(textBoxFPDM.Text, textBoxFPKSH.Text, fpjzh, transaction);
                //修改当前发票号码
                SaveInvoiceToDB(dqkyh, kpjlRow, transaction);

                // The same lookup is repeated after the save, inside the same transaction, so it
                // sees the stock as the save left it. An empty result means the book has no free
                // number left.
                string nextFPhm = commonPELSADEX.GetFPTZMinKYH(this.textBoxFPDM.Text, this.textBoxFPKSH.Text, fpjzh, transaction);
                if (nextFPhm != String.Empty)
                {
                    //更新当前开印号码与空余份数
                    string shengyufs = commonPELSADEX.GetCurrentFPBKYFS(this.textBoxFPDM.Text, this.textBoxFPKSH.Text, fpjzh, transaction);
                    // The used number, the remaining count and the next free number passed here
                    // were all read inside this same transaction.
                    commonPELSADEX.UpdateFPBTZAfterKP(fpbid, dqkyh, this.textBoxFPKSH.Text, shengyufs, nextFPhm, transaction);
                    transaction.Commit();
                }
                else
                {
                    //更新发票表的状态为已用完
                    transaction.Commit();
                    // This update takes no transaction, so it runs only after the commit.
                    commonPELSADEX.UpdateFPBTZWhenOver(fpbid, textBoxFPDM.Text, textBoxFPKSH.Text, fpjzh);
                }
                // This runs after either commit branch. An exception skips it, so a failed record
                // does not reach it.
                Common.ClassCommonPELSADEX.Instance.RefrushData();
            }
            catch (Exception ex)
            {
                // Errors are returned as text rather than thrown. An empty result means the record
                // was saved, and the caller prints only then.
                message = ex.Message;
                transaction.Rollback();
            }
            finally
            {
                if (conn != null) conn.Close();
            }
            return message;
        }

        /// <summary>
        /// 保存发票到数据库
        /// </summary>
        /// <param name="fphm"></param>
        /// <param name="kpjlRow"></param>
        /// <param name="transaction"></param>
        private void SaveInvoiceToDB(string fphm,System.Data.DataRow kpjlRow, System.Data.OleDb.OleDbTransaction transaction)
        {
            // Any failure is passed up so that SaveBratchInvoices rolls back and turns it into the
            // returned message.
            try
            {
                string condition = string.Empty;
                // Type "7" links line items by XH and the other types by LSH. Quotes are doubled
                // for the Select filter, so O'Neil becomes 'O''Neil'.
                if (kpzl == "7") condition = "XH = '" + kpjlRow["XH"].ToString().Replace("'", "''") + "'";
                else condition = "LSH = '" + kpjlRow["LSH"].ToString().Replace("'", "''") + "'";
                // A filter with no match gives a zero-length array, which is still passed to the
                // form.
                System.Data.DataRow[] xmmxRows = dataTableXMMX.Select(condition);

                // Common data is set before the row data. The same invoiceCommonDatas object is
                // reused for every record.
                userControlInvoice.SetInvoiceCommomDatas(invoiceCommonDatas);
                userControlInvoice.SetInvoiceByDataSource(textBoxFPDM.Text, fphm, Selvoza.Data.ApplicationManager.Instance.HYFLMC, kpjlRow,xmmxRows);

                // Until the next record overwrites it, the shared object now holds this record's
                // number.
                invoiceCommonDatas.Faphm = fphm;//发票号码
                // The text saved is read back from the filled form, so SetInvoiceByDataSource must
                // run first.
                string kpxx = userControlInvoice.GetInvoiceUIInfos();
                string kpid = string.Empty;
                // kpid receives a value from the save, but nothing here reads it afterwards.
                commonPELSADEX.SaveFPToDb(kpxx, ref kpid, transaction);
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 添加自定义打印纸张
        /// </summary>
        private void AddCustomPaperSize()
        {
            // Registers the configured paper with its width and height on the configured printer.
            // BratchPrint calls this before GetFaPiaoPaperSize, which looks the paper up by the
            // same name.
            Selvoza.Common.App.Util.MJMCustomPrintForm.AddCustomPaperSize(Data.ApplicationManager.Instance.PrinterName, Data.ApplicationManager.Instance.PaperName, Data.ApplicationManager.Instance.CurrentFPSizeWidth, Data.ApplicationManager.Instance.CurrentFPSizeHeight, false);
        }

        private System.Drawing.Printing.PaperSize GetFaPiaoPaperSize()
        {
            // Looks the paper up by the configured PaperName in the document's current printer
            // settings.
            return Selvoza.Common.App.Util.MJMCustomPrintForm.GetPaperSize(this.printDocumentPLDY.PrinterSettings, Selvoza.Data.ApplicationManager.Instance.PaperName);
        }

        /// <summary>
        /// 批量打印
        /// </summary>
        private void BratchPrint()
        {
            if (this.dataTableKPJL != null && this.dataTableKPJL.Rows.Count > 0)
            {
                // The printer is named before the custom paper is added and looked up, so the
                // lookup reads that printer's paper list.
                this.printDocumentPLDY.DefaultPageSettings.PrinterSettings.PrinterName = Selvoza.Data.ApplicationManager.Instance.PrinterName;
                //添加自定义纸张
                AddCustomPaperSize();
                System.Drawing.Printing.PaperSize PaperSizeInfo = GetFaPiaoPaperSize();
                this.printDocumentPLDY.PrinterSettings.PrinterName = Selvoza.Data.ApplicationManager.Instance.PrinterName;
                // The size is set on both the printer defaults and the document defaults.
                // PrintDocument builds each page's settings from DefaultPageSettings.
                this.printDocumentPLDY.PrinterSettings.DefaultPageSettings.PaperSize = PaperSizeInfo;
                this.printDocumentPLDY.DefaultPageSettings.PaperSize = PaperSizeInfo;

                string s;
                // A failed row does not stop the loop. With three rows where the second fails,
                // rows one and three are saved and printed, and row two is neither.
                foreach (System.Data.DataRow dr in this.dataTableKPJL.Rows)
                {
                    // Each record is committed in its own transaction before it is printed. The
                    // print handler draws whatever the form currently holds, so printing must
                    // follow the save of the same record. A failed record is skipped and the loop
                    // continues.
                    s = SaveBratchInvoices(dr);
                    if (s == string.Empty)
                        this.printDocumentPLDY.Print();
                }
            }
        }

        private void buttonPrint_Click(object sender, System.EventArgs e)
        {
            // The button is disabled before the batch starts, so a second click cannot start
            // another run.
            this.buttonPrint.Enabled = false;
            // The button is never re-enabled here, so the panel runs at most one batch.
            BratchPrint();
        }

        private void UserControlPLDY_Load(object sender, EventArgs e)
        {
            // The form control must exist before any save or print, because both call it without a
            // null check.
            InitializeControlInvoice();
            Selvoza.Data.Database.Instance.LoadTable("KPJL");
            // Shows the number of rows, which is the number of forms the batch will try to print.
            // It stays blank when no table was set.
            if (dataTableKPJL != null)
                this.textBoxDYFS.Text = this.dataTableKPJL.Rows.Count.ToString();
        }

        private void printDocumentPLDY_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            // The form control draws in millimetres on the custom paper.
            Selvoza.Common.UserControlInvioce.SetPrintPageUnit(e.Graphics, ((System.Drawing.Printing.PrintDocument)sender).PrintController.IsPreview);
            // Print raises this handler during the call, so it draws the record that was just
            // saved before the loop moves to the next row.
            userControlInvoice.SetInvoiceData(e.Graphics);
        }
    }
}
