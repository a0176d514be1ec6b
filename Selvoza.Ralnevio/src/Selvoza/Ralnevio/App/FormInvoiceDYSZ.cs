using System;
using System.Drawing.Printing;
using System.Windows.Forms;
using Selvoza.Data;
using Selvoza.Lib;

namespace Selvoza.Ralnevio.App
{
	/// <summary>
	/// 打印设置：打印机、打印偏移（左、上边距，毫米）和发票纸尺寸（毫米）
	/// </summary>
	public class FormInvoiceDYSZ : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelPrinter;
		private System.Windows.Forms.Label labelLeft;
		private System.Windows.Forms.Label labelTop;
		private System.Windows.Forms.Label labelWidth;
		private System.Windows.Forms.Label labelHeight;
		private System.Windows.Forms.ComboBox comboBoxPrinter;
		private System.Windows.Forms.NumericUpDown numericLeft;
		private System.Windows.Forms.NumericUpDown numericTop;
		private System.Windows.Forms.NumericUpDown numericWidth;
		private System.Windows.Forms.NumericUpDown numericHeight;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private bool printerChanged = false;

		public FormInvoiceDYSZ()
		{
			InitializeComponent();
			ApplicationManager manager = ApplicationManager.Instance;
			foreach (string printer in PrinterSettings.InstalledPrinters)
				this.comboBoxPrinter.Items.Add(printer);
			//没有设置过打印机时选系统默认的打印机
			string printerName = manager.PrinterName;
			// Null or empty means no printer has been chosen yet.
			if (printerName == null || printerName == string.Empty)
				printerName = new PrinterSettings().PrinterName;
			// A name not in the list leaves nothing selected, and then OK prompts to install a
			// printer.
			this.comboBoxPrinter.SelectedItem = printerName;
			// Value throws if the stored setting lies outside the control range: margins -50..100
			// mm, paper 50..500 mm.
			this.numericLeft.Value = (decimal)manager.PrinterLeftMargin;
			this.numericTop.Value = (decimal)manager.PrinterTopMargin;
			this.numericWidth.Value = (decimal)manager.CurrentFPSizeWidth;
			this.numericHeight.Value = (decimal)manager.CurrentFPSizeHeight;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.labelPrinter = new System.Windows.Forms.Label();
			this.labelLeft = new System.Windows.Forms.Label();
			this.labelTop = new System.Windows.Forms.Label();
			this.labelWidth = new System.Windows.Forms.Label();
			this.labelHeight = new System.Windows.Forms.Label();
			this.comboBoxPrinter = new System.Windows.Forms.ComboBox();
			this.numericLeft = new System.Windows.Forms.NumericUpDown();
			this.numericTop = new System.Windows.Forms.NumericUpDown();
			this.numericWidth = new System.Windows.Forms.NumericUpDown();
			this.numericHeight = new System.Windows.Forms.NumericUpDown();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.numericLeft)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericTop)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericWidth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericHeight)).BeginInit();
			this.SuspendLayout();
			// 
			// labelPrinter
			// 
			this.labelPrinter.Location = new System.Drawing.Point(20, 23);
			this.labelPrinter.Name = "labelPrinter";
			this.labelPrinter.Size = new System.Drawing.Size(90, 20);
			this.labelPrinter.Text = "打印机：";
			// 
			// labelLeft
			// 
			this.labelLeft.Location = new System.Drawing.Point(20, 55);
			this.labelLeft.Name = "labelLeft";
			this.labelLeft.Size = new System.Drawing.Size(90, 20);
			this.labelLeft.Text = "左边距(毫米)：";
			// 
			// labelTop
			// 
			this.labelTop.Location = new System.Drawing.Point(20, 87);
			this.labelTop.Name = "labelTop";
			this.labelTop.Size = new System.Drawing.Size(90, 20);
			this.labelTop.Text = "上边距(毫米)：";
			// 
			// labelWidth
			// 
			this.labelWidth.Location = new System.Drawing.Point(20, 119);
			this.labelWidth.Name = "labelWidth";
			this.labelWidth.Size = new System.Drawing.Size(90, 20);
			this.labelWidth.Text = "纸宽(毫米)：";
			// 
			// labelHeight
			// 
			this.labelHeight.Location = new System.Drawing.Point(20, 151);
			this.labelHeight.Name = "labelHeight";
			this.labelHeight.Size = new System.Drawing.Size(90, 20);
			this.labelHeight.Text = "纸高(毫米)：";
			// 
			// comboBoxPrinter
			// 
			this.comboBoxPrinter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxPrinter.Location = new System.Drawing.Point(115, 20);
			this.comboBoxPrinter.Name = "comboBoxPrinter";
			this.comboBoxPrinter.Size = new System.Drawing.Size(180, 20);
			this.comboBoxPrinter.TabIndex = 0;
			// 
			// numericLeft
			// 
			this.numericLeft.DecimalPlaces = 1;
			this.numericLeft.Location = new System.Drawing.Point(115, 52);
			this.numericLeft.Minimum = new decimal(new int[] { 50, 0, 0, -2147483648 });
			this.numericLeft.Name = "numericLeft";
			this.numericLeft.Size = new System.Drawing.Size(80, 21);
			this.numericLeft.TabIndex = 1;
			// 
			// numericTop
			// 
			this.numericTop.DecimalPlaces = 1;
			this.numericTop.Location = new System.Drawing.Point(115, 84);
			this.numericTop.Minimum = new decimal(new int[] { 50, 0, 0, -2147483648 });
			this.numericTop.Name = "numericTop";
			this.numericTop.Size = new System.Drawing.Size(80, 21);
			this.numericTop.TabIndex = 2;
			// 
			// numericWidth
			// 
			this.numericWidth.DecimalPlaces = 1;
			this.numericWidth.Location = new System.Drawing.Point(115, 116);
			this.numericWidth.Maximum = new decimal(new int[] { 500, 0, 0, 0 });
			this.numericWidth.Minimum = new decimal(new int[] { 50, 0, 0, 0 });
			this.numericWidth.Name = "numericWidth";
			this.numericWidth.Size = new System.Drawing.Size(80, 21);
			this.numericWidth.TabIndex = 3;
			this.numericWidth.Value = new decimal(new int[] { 50, 0, 0, 0 });
			// 
			// numericHeight
			// 
			this.numericHeight.DecimalPlaces = 1;
			this.numericHeight.Location = new System.Drawing.Point(115, 148);
			this.numericHeight.Maximum = new decimal(new int[] { 500, 0, 0, 0 });
			this.numericHeight.Minimum = new decimal(new int[] { 50, 0, 0, 0 });
			this.numericHeight.Name = "numericHeight";
			this.numericHeight.Size = new System.Drawing.Size(80, 21);
			this.numericHeight.TabIndex = 4;
			this.numericHeight.Value = new decimal(new int[] { 50, 0, 0, 0 });
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(95, 190);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 25);
			this.buttonOK.TabIndex = 5;
			this.buttonOK.Text = "确定";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(190, 190);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 25);
			this.buttonCancel.TabIndex = 6;
			this.buttonCancel.Text = "取消";
			// 
			// FormInvoiceDYSZ
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(320, 232);
			this.Controls.Add(this.labelPrinter);
			this.Controls.Add(this.labelLeft);
			this.Controls.Add(this.labelTop);
			this.Controls.Add(this.labelWidth);
			this.Controls.Add(this.labelHeight);
			this.Controls.Add(this.comboBoxPrinter);
			this.Controls.Add(this.numericLeft);
			this.Controls.Add(this.numericTop);
			this.Controls.Add(this.numericWidth);
			this.Controls.Add(this.numericHeight);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormInvoiceDYSZ";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "打印设置";
			((System.ComponentModel.ISupportInitialize)(this.numericLeft)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericTop)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericWidth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericHeight)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// 是否换了打印机（换了要在新打印机上登记发票纸）
		/// </summary>
		public bool PrinterChanged
		{
			get { return this.printerChanged; }
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			if (this.comboBoxPrinter.SelectedItem == null)
			{
				StaticLib.PromptMsg("本机器尚未安装打印机，请先安装打印机！", this);
				return;
			}
			ApplicationManager manager = ApplicationManager.Instance;
			string printerName = this.comboBoxPrinter.SelectedItem.ToString();
			// Compared before overwriting. A null stored name counts as a change.
			this.printerChanged = printerName != manager.PrinterName;
			manager.PrinterName = printerName;
			// decimal to float, one decimal place.
			manager.PrinterLeftMargin = (float)this.numericLeft.Value;
			manager.PrinterTopMargin = (float)this.numericTop.Value;
			manager.CurrentFPSizeWidth = (float)this.numericWidth.Value;
			manager.CurrentFPSizeHeight = (float)this.numericHeight.Value;
			// Set only after all settings are stored. This closes the dialog.
			this.DialogResult = DialogResult.OK;
		}
	}
}
