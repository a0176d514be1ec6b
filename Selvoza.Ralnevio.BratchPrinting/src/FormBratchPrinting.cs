using System;
using System.Data;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using Selvoza.Data;
using Selvoza.Lib;

namespace Selvoza.Ralnevio.BratchPrinting
{
	/// <summary>
	/// 批量打印：一、选择Excel文件（按当前开票种类读取）；二、确认导入的数据；三、在启用的发票簿上批量打印
	/// </summary>
	public class FormBratchPrinting : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel panelStep;
		private System.Windows.Forms.Panel panelFile;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label labelKPZL;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox textBoxFile;
		private System.Windows.Forms.Button buttonBrowse;
		private System.Windows.Forms.Button buttonPrev;
		private System.Windows.Forms.Button buttonNext;
		private System.Windows.Forms.Button buttonClose;
		private System.Windows.Forms.OpenFileDialog openFileDialogExcel;

		/// <summary>
		/// 当前步骤：1 选择文件，2 确认数据，3 打印
		/// </summary>
		private int step = 1;
		/// <summary>
		/// Held as a string so it matches the string cases in LoadExcel.
		/// </summary>
		private string kpzl;
		private UserControlQrsjBase userControlQrsj;

		public FormBratchPrinting()
		{
			InitializeComponent();
			this.kpzl = ApplicationManager.Instance.KPZLID.ToString();
			this.labelKPZL.Text = "当前开票种类：" + ApplicationManager.Instance.KPZLMC;
			this.Text = "批量打印 - " + ApplicationManager.Instance.NSRMC;
			this.Icon = ApplicationManager.Instance.LogoIcon;
			ShowStep(1, this.panelFile);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.panelStep = new System.Windows.Forms.Panel();
			this.panelFile = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.labelKPZL = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.textBoxFile = new System.Windows.Forms.TextBox();
			this.buttonBrowse = new System.Windows.Forms.Button();
			this.buttonPrev = new System.Windows.Forms.Button();
			this.buttonNext = new System.Windows.Forms.Button();
			this.buttonClose = new System.Windows.Forms.Button();
			this.openFileDialogExcel = new System.Windows.Forms.OpenFileDialog();
			this.panelFile.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelStep
			// 
			this.panelStep.Location = new System.Drawing.Point(8, 8);
			this.panelStep.Name = "panelStep";
			this.panelStep.Size = new System.Drawing.Size(720, 360);
			this.panelStep.TabIndex = 0;
			// 
			// panelFile
			// 
			this.panelFile.Controls.Add(this.label1);
			this.panelFile.Controls.Add(this.label2);
			this.panelFile.Controls.Add(this.labelKPZL);
			this.panelFile.Controls.Add(this.label3);
			this.panelFile.Controls.Add(this.textBoxFile);
			this.panelFile.Controls.Add(this.buttonBrowse);
			this.panelFile.Location = new System.Drawing.Point(0, 0);
			this.panelFile.Name = "panelFile";
			this.panelFile.Size = new System.Drawing.Size(720, 360);
			this.panelFile.TabIndex = 0;
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.label1.Location = new System.Drawing.Point(32, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(160, 20);
			this.label1.TabIndex = 0;
			this.label1.Text = "选择Excel文件";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(80, 56);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(528, 16);
			this.label2.TabIndex = 1;
			this.label2.Text = "请选择保存了发票数据的Excel文件，单击“下一步”导入。";
			// 
			// labelKPZL
			// 
			this.labelKPZL.Location = new System.Drawing.Point(80, 96);
			this.labelKPZL.Name = "labelKPZL";
			this.labelKPZL.Size = new System.Drawing.Size(528, 16);
			this.labelKPZL.TabIndex = 2;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(80, 131);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(72, 16);
			this.label3.TabIndex = 3;
			this.label3.Text = "Excel文件";
			// 
			// textBoxFile
			// 
			this.textBoxFile.Location = new System.Drawing.Point(152, 128);
			this.textBoxFile.Name = "textBoxFile";
			this.textBoxFile.Size = new System.Drawing.Size(376, 21);
			this.textBoxFile.TabIndex = 4;
			// 
			// buttonBrowse
			// 
			this.buttonBrowse.Location = new System.Drawing.Point(536, 127);
			this.buttonBrowse.Name = "buttonBrowse";
			this.buttonBrowse.Size = new System.Drawing.Size(75, 23);
			this.buttonBrowse.TabIndex = 5;
			this.buttonBrowse.Text = "浏览...";
			this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
			// 
			// buttonPrev
			// 
			this.buttonPrev.Location = new System.Drawing.Point(470, 378);
			this.buttonPrev.Name = "buttonPrev";
			this.buttonPrev.Size = new System.Drawing.Size(80, 25);
			this.buttonPrev.TabIndex = 1;
			this.buttonPrev.Text = "上一步";
			this.buttonPrev.Click += new System.EventHandler(this.buttonPrev_Click);
			// 
			// buttonNext
			// 
			this.buttonNext.Location = new System.Drawing.Point(558, 378);
			this.buttonNext.Name = "buttonNext";
			this.buttonNext.Size = new System.Drawing.Size(80, 25);
			this.buttonNext.TabIndex = 2;
			this.buttonNext.Text = "下一步";
			this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
			// 
			// buttonClose
			// 
			this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonClose.Location = new System.Drawing.Point(646, 378);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new System.Drawing.Size(80, 25);
			this.buttonClose.TabIndex = 3;
			this.buttonClose.Text = "关闭";
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			// 
			// openFileDialogExcel
			// 
			this.openFileDialogExcel.Filter = "Excel文件(*.xls)|*.xls|所有文件(*.*)|*.*";
			// 
			// FormBratchPrinting
			// 
			this.CancelButton = this.buttonClose;
			this.ClientSize = new System.Drawing.Size(736, 413);
			this.Controls.Add(this.panelStep);
			this.Controls.Add(this.buttonPrev);
			this.Controls.Add(this.buttonNext);
			this.Controls.Add(this.buttonClose);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "FormBratchPrinting";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.panelFile.ResumeLayout(false);
			this.panelFile.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// 显示一个步骤
		/// </summary>
		private void ShowStep(int step, Control control)
		{
			this.step = step;
			this.panelStep.Controls.Clear();
			this.panelStep.Controls.Add(control);
			// Next is off on step 3 because printing is driven by the step-3 control itself.
			this.buttonPrev.Enabled = step > 1;
			this.buttonNext.Enabled = step < 3;
		}

		/// <summary>
		/// 第一步：按当前开票种类读取Excel文件，检验通过后显示确认数据的控件
		/// </summary>
		private void LoadExcel()
		{
			string file = this.textBoxFile.Text.Trim();
			if (!File.Exists(file))
			{
				StaticLib.PromptMsg("请选择要导入的Excel文件。", this);
				return;
			}
			DataSet dataSet;
			string errMsg;
			UserControlQrsjBase qrsj;
			try
			{
				// Kinds 5, 6, 7 and 9 have their own reader and confirmation control, and every
				// other kind falls back to the TYPM pair. Each reader and control must stay
				// matched.
				switch (this.kpzl)
				{
					case "5":
						dataSet = ClassDataExcel.LoadDataJTYSYFromExcel(file, out errMsg);
						qrsj = new UserControlQrsjJTYSY();
						break;
					case "6":
						dataSet = ClassDataExcel.LoadDataCKZYFromExcel(file, out errMsg);
						qrsj = new UserControlQrsjCKZY();
						break;
					case "7":
						dataSet = ClassDataExcel.LoadDataYTJYFromExcel(file, out errMsg);
						qrsj = new UserControlQrsjYTJY();
						break;
					case "9":
						dataSet = ClassDataExcel.LoadDataQNMYFromExcel(file, out errMsg);
						qrsj = new UserControlQrsjQNMY();
						break;
					default:
						dataSet = ClassDataExcel.LoadDataTYPMFromExcel(file, out errMsg);
						qrsj = new UserControlQrsjTYPM();
						break;
				}
			}
			catch (Exception ex)
			{
				StaticLib.PromptMsg("未能从Excel文件中读取数据：" + ex.Message, this);
				return;
			}
			// errMsg is always assigned here, because an exception returns before this line.
			if (errMsg != string.Empty)
			{
				StaticLib.PromptMsg(errMsg, this);
				return;
			}

			qrsj.userControDataSet = dataSet;
			qrsj.KPZL = this.kpzl;
			// The control is shown before the check. On failure the form goes back to step 1 and
			// the control is disposed, so it is never kept.
			ShowStep(2, qrsj);
			errMsg = qrsj.CheckDataSource();
			if (errMsg != string.Empty)
			{
				ShowStep(1, this.panelFile);
				qrsj.Dispose();
				StaticLib.PromptMsg(errMsg, this);
				return;
			}
			// Set only after the check passes. buttonPrev returns to this control from step 3
			// without reloading the file.
			this.userControlQrsj = qrsj;
		}

		/// <summary>
		/// 第二步：取启用的发票簿和打印机，显示批量打印的控件
		/// </summary>
		private void ShowPrint()
		{
			//只取当前开票种类启用的发票簿
			DataTable fpbTable = Selvoza.Common.ClassCommonPELSADEX.Select("SELECT FPBID, FPDM, FPHS, FPHZ FROM FPB_TZ WHERE ZTID = 3 AND KPZLID = @KPZLID", "@KPZLID", ApplicationManager.Instance.KPZLID);
			if (fpbTable.Rows.Count == 0)
			{
				StaticLib.PromptMsg("没有启用的发票簿，请先在开票程序中启用发票簿！", this);
				return;
			}
			// Only the first matching book is used when several are enabled.
			DataRow fpb = fpbTable.Rows[0];
			//从发票簿中最小的未用号码开始打印
			string ksh = Selvoza.Common.ClassCommonPELSADEX.Instance.GetFPTZMinKYH(fpb["FPDM"].ToString(), fpb["FPHS"].ToString(), fpb["FPHZ"].ToString(), null);
			// An empty string means the book has no unused number left.
			if (ksh == string.Empty)
			{
				StaticLib.PromptMsg("启用的发票簿已用完，请先在开票程序中启用新的发票簿！", this);
				return;
			}
			if (PrinterSettings.InstalledPrinters.Count == 0)
			{
				StaticLib.PromptMsg("本机器尚未安装打印机，请先安装打印机！", this);
				return;
			}
			// Without a printer name the settings dialog must be accepted. Cancelling leaves the
			// form on step 2.
			if (ApplicationManager.Instance.PrinterName == null || ApplicationManager.Instance.PrinterName == string.Empty)
			{
				using (Selvoza.Ralnevio.App.FormInvoiceDYSZ formDYSZ = new Selvoza.Ralnevio.App.FormInvoiceDYSZ())
				{
					if (formDYSZ.ShowDialog(this) != DialogResult.OK)
						return;
				}
			}

			UserControlPLDY pldy = new UserControlPLDY();
			pldy.InvoiceCode = fpb["FPDM"].ToString();
			pldy.StartInvoiceNo = ksh;
			pldy.InvoiceBookNo = fpb["FPHZ"].ToString();
			pldy.FPBID = fpb["FPBID"].ToString();
			pldy.InvoiceType = this.kpzl;
			pldy.DataTableKPJL = this.userControlQrsj.DataTableKPJL();
			pldy.DataTableXMMX = this.userControlQrsj.DataTableXMMX();
			ShowStep(3, pldy);
		}

		private void buttonBrowse_Click(object sender, System.EventArgs e)
		{
			if (this.openFileDialogExcel.ShowDialog(this) == DialogResult.OK)
				this.textBoxFile.Text = this.openFileDialogExcel.FileName;
		}

		private void buttonNext_Click(object sender, System.EventArgs e)
		{
			if (this.step == 1)
				LoadExcel();
			else if (this.step == 2)
				ShowPrint();
		}

		private void buttonPrev_Click(object sender, System.EventArgs e)
		{
			// From step 2 this goes back to file selection, and from step 3 to the kept
			// confirmation control.
			if (this.step == 3)
				ShowStep(2, this.userControlQrsj);
			else
				ShowStep(1, this.panelFile);
		}

		private void buttonClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
	}
}
