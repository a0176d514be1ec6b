/*
 * A settings panel that shows the company's registration number, bank details, registered address,
 * phone and fax in disabled text boxes filled from ApplicationManager. When the control loads, the
 * fields are filled from ApplicationManager. The edit link opens FormQyxx, seeded with what the
 * fields show. On OK, it writes the nine values into the first KPZH row, saves the dataset and
 * logs the generated update SQL. It then has ApplicationManager reload KPZH and refills the fields
 * from it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Selvoza.Lib;
using Selvoza.Data;
using DataKPLog = Selvoza.Data.DataKPLog;

namespace Selvoza.Ralnevio.Setup
{
	/// <summary>
	/// The paneltop and panelMain panels come from UserControlSetupBase; InitializeComponent places
	/// every label and text box inside panelMain.
	/// </summary>
	public class UserControlQyxx : Selvoza.Ralnevio.Setup.UserControlSetupBase
	{
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// Every text box is set Enabled = false, so the values can only change through the edit
		/// dialog opened by linkLabelBj.
		/// </summary>
		private System.Windows.Forms.TextBox textBoxGszch;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.TextBox textBoxSwiftCode;
		private System.Windows.Forms.TextBox textBoxYhzh;
		private System.Windows.Forms.TextBox textBoxTel;
		private System.Windows.Forms.TextBox textBoxFax;
		private System.Windows.Forms.LinkLabel linkLabelBj;
		private System.Windows.Forms.TextBox textBoxKhyhZH;
		private System.Windows.Forms.TextBox textBoxKhyhEN;
		private System.Windows.Forms.TextBox textBoxZcdzZH;
		private System.Windows.Forms.TextBox textBoxZcdzEN;

		/// <summary>
		/// Replaced by a fresh load each time the dialog returns OK, and only read inside that
		/// handler.
		/// </summary>
		private System.Data.DataSet kpzhDataSet;

		/// <summary>
		/// Nothing is added to this container here, so it stays null and Dispose skips it.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public UserControlQyxx()
		{
			InitializeComponent();
		}

		/// <summary> 
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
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

		#region 组件设计器生成的代码
		/// <summary> 
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.textBoxGszch = new System.Windows.Forms.TextBox();
			this.textBoxKhyhZH = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.textBoxKhyhEN = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.textBoxSwiftCode = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.textBoxYhzh = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.textBoxZcdzZH = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.textBoxZcdzEN = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.textBoxTel = new System.Windows.Forms.TextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.textBoxFax = new System.Windows.Forms.TextBox();
			this.label9 = new System.Windows.Forms.Label();
			this.linkLabelBj = new System.Windows.Forms.LinkLabel();
			this.panelMain.SuspendLayout();
			// 
			// paneltop
			// 
			this.paneltop.Name = "paneltop";
			// 
			// panelMain
			// 
			this.panelMain.Controls.Add(this.linkLabelBj);
			this.panelMain.Controls.Add(this.textBoxFax);
			this.panelMain.Controls.Add(this.label9);
			this.panelMain.Controls.Add(this.textBoxTel);
			this.panelMain.Controls.Add(this.label8);
			this.panelMain.Controls.Add(this.textBoxZcdzEN);
			this.panelMain.Controls.Add(this.label7);
			this.panelMain.Controls.Add(this.textBoxZcdzZH);
			this.panelMain.Controls.Add(this.label6);
			this.panelMain.Controls.Add(this.textBoxYhzh);
			this.panelMain.Controls.Add(this.label5);
			this.panelMain.Controls.Add(this.textBoxSwiftCode);
			this.panelMain.Controls.Add(this.label4);
			this.panelMain.Controls.Add(this.textBoxKhyhEN);
			this.panelMain.Controls.Add(this.label3);
			this.panelMain.Controls.Add(this.textBoxKhyhZH);
			this.panelMain.Controls.Add(this.label2);
			this.panelMain.Controls.Add(this.textBoxGszch);
			this.panelMain.Controls.Add(this.label1);
			this.panelMain.Name = "panelMain";
			this.panelMain.Size = new System.Drawing.Size(408, 304);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(40, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(80, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "工商注册号：";
			// 
			// textBoxGszch
			// 
			this.textBoxGszch.Location = new System.Drawing.Point(144, 13);
			this.textBoxGszch.Name = "textBoxGszch";
			this.textBoxGszch.Size = new System.Drawing.Size(248, 21);
			this.textBoxGszch.TabIndex = 1;
			this.textBoxGszch.Text = "";
			this.textBoxGszch.Enabled = false;
			// 
			// textBoxKhyhZH
			// 
			this.textBoxKhyhZH.Location = new System.Drawing.Point(144, 42);
			this.textBoxKhyhZH.Name = "textBoxKhyhZH";
			this.textBoxKhyhZH.Size = new System.Drawing.Size(248, 21);
			this.textBoxKhyhZH.TabIndex = 3;
			this.textBoxKhyhZH.Text = "";
			this.textBoxKhyhZH.Enabled = false;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(40, 45);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(72, 16);
			this.label2.TabIndex = 2;
			this.label2.Text = "开户银行：";
			// 
			// textBoxKhyhEN
			// 
			this.textBoxKhyhEN.Location = new System.Drawing.Point(144, 71);
			this.textBoxKhyhEN.Name = "textBoxKhyhEN";
			this.textBoxKhyhEN.Size = new System.Drawing.Size(248, 21);
			this.textBoxKhyhEN.TabIndex = 5;
			this.textBoxKhyhEN.Text = "";
			this.textBoxKhyhEN.Enabled = false;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(40, 74);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(112, 16);
			this.label3.Text = "Bank of Deposit：";
			// 
			// textBoxSwiftCode
			// 
			this.textBoxSwiftCode.Location = new System.Drawing.Point(144, 100);
			this.textBoxSwiftCode.Name = "textBoxSwiftCode";
			this.textBoxSwiftCode.Size = new System.Drawing.Size(248, 21);
			this.textBoxSwiftCode.TabIndex = 7;
			this.textBoxSwiftCode.Text = "";
			this.textBoxSwiftCode.Enabled = false;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(40, 103);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(80, 16);
			this.label4.TabIndex = 6;
			this.label4.Text = "SWIFT CODE：";
			// 
			// textBoxYhzh
			// 
			this.textBoxYhzh.Location = new System.Drawing.Point(144, 129);
			this.textBoxYhzh.Name = "textBoxYhzh";
			this.textBoxYhzh.Size = new System.Drawing.Size(248, 21);
			this.textBoxYhzh.TabIndex = 9;
			this.textBoxYhzh.Text = "";
			this.textBoxYhzh.Enabled = false;
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(40, 132);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(72, 16);
			this.label5.TabIndex = 8;
			this.label5.Text = "银行账号：";
			// 
			// textBoxZcdzZH
			// 
			this.textBoxZcdzZH.Location = new System.Drawing.Point(144, 158);
			this.textBoxZcdzZH.Name = "textBoxZcdzZH";
			this.textBoxZcdzZH.Size = new System.Drawing.Size(248, 21);
			this.textBoxZcdzZH.TabIndex = 11;
			this.textBoxZcdzZH.Text = "";
			this.textBoxZcdzZH.Enabled = false;
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(40, 161);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(72, 16);
			this.label6.TabIndex = 10;
			this.label6.Text = "注册地址：";
			// 
			// textBoxZcdzEN
			// 
			this.textBoxZcdzEN.Location = new System.Drawing.Point(144, 187);
			this.textBoxZcdzEN.Name = "textBoxZcdzEN";
			this.textBoxZcdzEN.Size = new System.Drawing.Size(248, 21);
			this.textBoxZcdzEN.TabIndex = 13;
			this.textBoxZcdzEN.Text = "";
			this.textBoxZcdzEN.Enabled = false;
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(40, 190);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(72, 16);
			this.label7.TabIndex = 12;
			this.label7.Text = "Address：";
			// 
			// textBoxTel
			// 
			this.textBoxTel.Location = new System.Drawing.Point(144, 216);
			this.textBoxTel.Name = "textBoxTel";
			this.textBoxTel.Size = new System.Drawing.Size(248, 21);
			this.textBoxTel.TabIndex = 15;
			this.textBoxTel.Text = "";
			this.textBoxTel.Enabled = false;
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(40, 219);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(72, 16);
			this.label8.TabIndex = 14;
			this.label8.Text = "电话：";
			// 
			// textBoxFax
			// 
			this.textBoxFax.Location = new System.Drawing.Point(144, 245);
			this.textBoxFax.Name = "textBoxFax";
			this.textBoxFax.Size = new System.Drawing.Size(248, 21);
			this.textBoxFax.TabIndex = 17;
			this.textBoxFax.Text = "";
			this.textBoxFax.Enabled = false;
			// 
			// label9
			// 
			this.label9.Location = new System.Drawing.Point(40, 248);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(72, 16);
			this.label9.TabIndex = 16;
			this.label9.Text = "传真：";
			// 
			// linkLabelBj
			// 
			this.linkLabelBj.Cursor = System.Windows.Forms.Cursors.Hand;
			this.linkLabelBj.Location = new System.Drawing.Point(232, 279);
			this.linkLabelBj.Name = "linkLabelBj";
			this.linkLabelBj.Size = new System.Drawing.Size(32, 16);
			this.linkLabelBj.TabIndex = 18;
			this.linkLabelBj.TabStop = true;
			this.linkLabelBj.Text = "编辑";
			this.linkLabelBj.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelBj_LinkClicked);
			// 
			// UserControlQyxx
			// 
			this.Name = "UserControlQyxx";
			this.Size = new System.Drawing.Size(408, 352);
			this.Load += new System.EventHandler(this.UserControlQyxx_Load);
			this.panelMain.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Copies the values held by ApplicationManager into the read-only fields.
		/// </summary>
		private void ReBindData()
		{
			// Runs on load and after a successful save; values changed in ApplicationManager by
			// other code appear only on the next of those calls.
			this.textBoxGszch.Text = ApplicationManager.Instance.GSZCH;
			this.textBoxKhyhZH.Text = ApplicationManager.Instance.KHYH_ZH;
			this.textBoxKhyhEN.Text = ApplicationManager.Instance.KHYH_EN;
			this.textBoxSwiftCode.Text = ApplicationManager.Instance.SWIFTCODE;
			this.textBoxYhzh.Text = ApplicationManager.Instance.YHZH;
			this.textBoxZcdzZH.Text = ApplicationManager.Instance.ZCDZ_ZH;
			this.textBoxZcdzEN.Text = ApplicationManager.Instance.ZCDZ_EN;
			this.textBoxTel.Text = ApplicationManager.Instance.TEL;
			this.textBoxFax.Text = ApplicationManager.Instance.FAX;
		}

		/// <summary>
		/// Each of the nine dialog properties set here maps to one of the nine KPZH columns written
		/// below.
		/// </summary>
		private void linkLabelBj_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// The dialog starts from the values currently shown in the fields, not from the
			// dataset.
			FormQyxx f = new FormQyxx();
			f.GSZCH = this.textBoxGszch.Text;
			f.KHYH_ZH = this.textBoxKhyhZH.Text;
			f.KHYH_EN = this.textBoxKhyhEN.Text;
			f.SWIFTCODE = this.textBoxSwiftCode.Text;
			f.YHZH = this.textBoxYhzh.Text;
			f.ZCDZ_ZH = this.textBoxZcdzZH.Text;
			f.ZCDZ_EN = this.textBoxZcdzEN.Text;
			f.TEL = this.textBoxTel.Text;
			f.Fax = this.textBoxFax.Text;

			// Nothing is written unless the dialog returns OK.
			if(f.ShowDialog(this.FindForm()) == System.Windows.Forms.DialogResult.OK)
			{
				// Only the first row of KPZH is read and written; this code treats that row as the
				// account record. It is read just before the save, so the save starts from the stored row.
				this.kpzhDataSet = Database.Instance.LoadTable("KPZH");
				System.Data.DataTable dt = this.kpzhDataSet.Tables["KPZH"];
				// If KPZH comes back with no rows, Rows[0] throws. These assignments sit outside
				// the try block, so that exception is not caught by this handler.
				dt.Rows[0]["GSZCH"] = f.GSZCH;
				dt.Rows[0]["KHYH_ZH"] = f.KHYH_ZH;
				dt.Rows[0]["KHYH_EN"] = f.KHYH_EN;
				dt.Rows[0]["SWIFTCODE"] = f.SWIFTCODE;
				dt.Rows[0]["YHZH"] = f.YHZH;
				dt.Rows[0]["ZCDZ_ZH"] = f.ZCDZ_ZH;
				dt.Rows[0]["ZCDZ_EN"] = f.ZCDZ_EN;
				dt.Rows[0]["TEL"] = f.TEL;
				dt.Rows[0]["FAX"] = f.Fax;

				try
				{
					// The log entry is built and written only after the update call returns
					// without throwing, so a failed save leaves no log entry.
					Database.Instance.UpdateDataSet(this.kpzhDataSet);

					// The SQL text for the log is built from the same row and the same nine
					// columns that were just assigned above.
					string sqlString = Database.Instance.GetUpdateCommandSqlString(dt, dt.Rows[0], 
						new string[9]{"GSZCH", "KHYH_ZH", "KHYH_EN", "SWIFTCODE", "YHZH", "ZCDZ_ZH", 
						"ZCDZ_EN", "TEL", "FAX"} , null);
					DataKPLog.KPLog kpLog = new DataKPLog.KPLog("KPZH", sqlString);
					Database.WriteSqlLog(kpLog);
				}
				catch(System.Exception ex)
				{
					// ToString("G") yields the enum member's name, which is the key used to look
					// up the message text.
					string strErrorInfo = ApplicationManager.Instance.FindExcepInfosByKey(ESysExcepInfos.数据库异常.ToString("G"));
					// If no message is found for this key, the exception's own message is shown
					// instead.
					if(strErrorInfo == string.Empty)
						strErrorInfo = ex.Message;
					StaticLib.PromptMsg(strErrorInfo, this.FindForm());
					// The error log gets the message and the stack trace, separated by a line
					// break.
					StaticLib.WrtieErrorLog(ex.Message + "\r\n" + ex.StackTrace);
					// Returning here skips ReBindData, so the fields keep the values they showed
					// before the edit.
					return;
				}

				//显示的是ApplicationManager中的企业信息，保存后重新读取
				ApplicationManager.Instance.LoadKPZH();
				// LoadKPZH must run first so that ReBindData reads the freshly saved values rather
				// than the ones cached before the edit.
				ReBindData();
			}
		}

		/// <summary>
		/// Attached to the Load event in InitializeComponent.
		/// </summary>
		private void UserControlQyxx_Load(object sender, System.EventArgs e)
		{
			// The fields are filled when the control loads, not in the constructor.
			ReBindData();
		}
	}
}
