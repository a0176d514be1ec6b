/*
 * A WinForms dialog that registers a range of invoice numbers under one invoice code: it writes a
 * row to FP_YSSJ and sets ZTID=5 on the matching FP_TZ rows. The user types a 12-digit code and
 * 8-digit begin and end numbers, and leaving either number box refills the read-only count box. On
 * OK, the code checks the inputs, then runs a chain of queries against FPB_TZ and FP_TZ, stopping
 * at the first failed check. If all checks pass, the insert and update go to the database in one
 * ExecuteNonQuery call, and a log entry mirroring both statements is written afterwards.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;
using System.Globalization;

using Selvoza.Lib;
using Selvoza.Data;
using DataKPLog = Selvoza.Data.DataKPLog;

namespace Invoice.Home
{
	public class InvoiceVoidRegistrationForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Read-only and skipped by Tab; only textBoxBeginNum_Leave fills it, and its text is later
		/// used both as a check value and as the FS column.
		/// </summary>
		private System.Windows.Forms.TextBox textBoxTotal;
		private Selvoza.Ralnevio.App.NumberEditBox textBoxEndNum;
		private Selvoza.Ralnevio.App.NumberEditBox textBoxBeginNum;
		private Selvoza.Ralnevio.App.NumberEditBox textBoxFPDM;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public InvoiceVoidRegistrationForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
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

		/// <summary>
		/// 回车键切换
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData) 
		{
			// Enter is turned into a Tab press, so the user moves from field to field; returning
			// true marks the key as handled.
			if (keyData == Keys.Enter) 
			{
				this.ProcessDialogKey(Keys.Tab);
				return true;
			}
			else
				return base.ProcessCmdKey (ref msg, keyData);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.textBoxTotal = new System.Windows.Forms.TextBox();
			this.textBoxEndNum = new Selvoza.Ralnevio.App.NumberEditBox(this.components);
			this.textBoxBeginNum = new Selvoza.Ralnevio.App.NumberEditBox(this.components);
			this.textBoxFPDM = new Selvoza.Ralnevio.App.NumberEditBox(this.components);
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// textBoxTotal
			// 
			this.textBoxTotal.Location = new System.Drawing.Point(72, 80);
			this.textBoxTotal.Name = "textBoxTotal";
			this.textBoxTotal.ReadOnly = true;
			this.textBoxTotal.Size = new System.Drawing.Size(128, 21);
			this.textBoxTotal.TabIndex = 38;
			this.textBoxTotal.TabStop = false;
			this.textBoxTotal.Text = "";
			this.textBoxTotal.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// textBoxEndNum
			// 
			this.textBoxEndNum.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.textBoxEndNum.Location = new System.Drawing.Point(272, 48);
			this.textBoxEndNum.MaxLength = 8;
			this.textBoxEndNum.Name = "textBoxEndNum";
			this.textBoxEndNum.Size = new System.Drawing.Size(128, 21);
			this.textBoxEndNum.TabIndex = 37;
			this.textBoxEndNum.Text = "";
			this.textBoxEndNum.Leave += new System.EventHandler(this.textBoxBeginNum_Leave);
			// 
			// textBoxBeginNum
			// 
			this.textBoxBeginNum.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.textBoxBeginNum.Location = new System.Drawing.Point(72, 48);
			this.textBoxBeginNum.MaxLength = 8;
			this.textBoxBeginNum.Name = "textBoxBeginNum";
			this.textBoxBeginNum.Size = new System.Drawing.Size(128, 21);
			this.textBoxBeginNum.TabIndex = 36;
			this.textBoxBeginNum.Text = "";
			this.textBoxBeginNum.Leave += new System.EventHandler(this.textBoxBeginNum_Leave);
			// 
			// textBoxFPDM
			// 
			this.textBoxFPDM.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.textBoxFPDM.Location = new System.Drawing.Point(72, 16);
			this.textBoxFPDM.MaxLength = 12;
			this.textBoxFPDM.Name = "textBoxFPDM";
			this.textBoxFPDM.Size = new System.Drawing.Size(128, 21);
			this.textBoxFPDM.TabIndex = 35;
			this.textBoxFPDM.Text = "";
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonCancel.Location = new System.Drawing.Point(219, 117);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(56, 24);
			this.buttonCancel.TabIndex = 46;
			this.buttonCancel.Text = "取消";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonOK.Location = new System.Drawing.Point(123, 117);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(64, 24);
			this.buttonOK.TabIndex = 45;
			this.buttonOK.Text = "确定";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(16, 88);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(48, 16);
			this.label5.TabIndex = 34;
			this.label5.Text = "份数";
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(216, 56);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(64, 16);
			this.label6.TabIndex = 33;
			this.label6.Text = "截止号码";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(16, 56);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(64, 16);
			this.label3.TabIndex = 32;
			this.label3.Text = "开始号码";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(16, 16);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(56, 16);
			this.label2.TabIndex = 31;
			this.label2.Text = "发票代码";
			// 
			// InvoiceVoidRegistrationForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(418, 156);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.textBoxTotal,
																		  this.textBoxEndNum,
																		  this.textBoxBeginNum,
																		  this.textBoxFPDM,
																		  this.buttonCancel,
																		  this.buttonOK,
																		  this.label5,
																		  this.label6,
																		  this.label3,
																		  this.label2});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "InvoiceVoidRegistrationForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "缴销登记";
			this.Load += new System.EventHandler(this.InvoiceVoidRegistrationForm_Load);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Each access reads the shared Database.Instance.
		/// </summary>
		private Database database
		{
			get{ return Database.Instance;}
		}

		private void InvoiceVoidRegistrationForm_Load(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// Accepts only ASCII '0' to '9', so "0012a" gives false; an empty string gives true, which
		/// is why callers test the length first.
		/// </summary>
		private static bool IsDigits(string text)
		{
			foreach (char c in text)
			{
				if (c < '0' || c > '9') return false;
			}
			return true;
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// Each failed check shows a message, focuses the offending box and returns, so checks
			// run in order: code, begin, end, count.
			if (textBoxFPDM.Text == "")
			{
				StaticLib.PromptMsg("发票代码不能为空");
				this.textBoxFPDM.Focus();
				return;
			}
			if (textBoxFPDM.Text.Length != 12 || !IsDigits(textBoxFPDM.Text))
			{
				StaticLib.PromptMsg("发票代码长度为12位");
				this.textBoxFPDM.Focus();
				return;
			}
			if (textBoxBeginNum.Text == "")
			{
				StaticLib.PromptMsg("开始号码不能为空");
				this.textBoxBeginNum.Focus();
				return;
			}
			if (textBoxBeginNum.Text.Length != 8 || !IsDigits(textBoxBeginNum.Text))
			{
				StaticLib.PromptMsg("开始号码长度为8位数字");
				this.textBoxBeginNum.Focus();
				return;
			}
			if (textBoxEndNum.Text == "")
			{
				StaticLib.PromptMsg("截止号码不能为空");
				this.textBoxEndNum.Focus();
				return;
			}
			if (textBoxEndNum.Text.Length != 8 || !IsDigits(textBoxEndNum.Text))
			{
				StaticLib.PromptMsg("截止号码长度为8位数字");
				this.textBoxEndNum.Focus();
				return;
			}
			// An empty count means the Leave handler never produced a valid range, because begin
			// was greater than end, the range was over 1000, or the handler never ran.
			if (textBoxTotal.Text == "")
			{
				StaticLib.PromptMsg("份数不能为空");
				this.textBoxTotal.Focus();
				return;
			}

			//1.是否存在
			string strSql = string.Format("select * from FPB_TZ where FPDM='{0}' and FPHS<='{1}' and FPHZ>='{2}'",
				this.textBoxFPDM.Text, this.textBoxBeginNum.Text, this.textBoxEndNum.Text);
			DataSet mDataSet = new DataSet();
			// Requires a book row whose FPHS..FPHZ span covers the whole entered range; for
			// example, book 00001000-00001099 covers 00001010-00001020.
			database.LoadTable(mDataSet, "FPB_TZ", strSql, null);
			DataTable dtFPB_TZ = mDataSet.Tables["FPB_TZ"];
			if ( dtFPB_TZ.Rows.Count == 0)
			{
				StaticLib.PromptMsg("库存中没有该发票簿。");
				this.textBoxFPDM.Focus();
				return;
			}
			//2.是否校验过
			strSql = string.Format("select * from FP_TZ where FPDM='{0}' and FPHM>='{1}' and FPHM<='{2}'",
				this.textBoxFPDM.Text, this.textBoxBeginNum.Text, this.textBoxEndNum.Text);
			// Each query loads into a new table name in the same DataSet, so the earlier results
			// stay separate.
			database.LoadTable(mDataSet, "FP_TZ", strSql, null);
			DataTable dtFP_TZ = mDataSet.Tables["FP_TZ"];
			if ( dtFP_TZ.Rows.Count == 0)
			{
				StaticLib.PromptMsg("未校验加锁的票不能登记。");
				return;
			}
			//3.是否使用
			strSql = string.Format("select * from FPB_TZ where FPDM='{0}' and FPHS<='{1}' and FPHZ>='{2}' and ZTID=3",
				this.textBoxFPDM.Text, this.textBoxBeginNum.Text, this.textBoxEndNum.Text);
			database.LoadTable(mDataSet, "FPB_TZ_1", strSql, null);
			DataTable dtFPB_TZ_1 = mDataSet.Tables["FPB_TZ_1"];
			// Any covering book with ZTID=3 blocks the registration.
			if ( dtFPB_TZ_1.Rows.Count >0)
			{
				StaticLib.PromptMsg("正在使用的发票不能登记。");
				return;
			}
			//4.未使用的数量少于份数
			strSql = string.Format("select * from FP_TZ where ZTID=0 and FPDM='{0}' and FPHM>='{1}' and FPHM<='{2}'",
				this.textBoxFPDM.Text, this.textBoxBeginNum.Text, this.textBoxEndNum.Text);
			database.LoadTable(mDataSet, "FP_TZ_1", strSql, null);
			DataTable dtFP_TZ_1 = mDataSet.Tables["FP_TZ_1"];
			// For 00001010-00001020 the count is 11, so at least 11 rows in that span must have
			// ZTID=0.
			if ( dtFP_TZ_1.Rows.Count < StaticLib.ToInt(textBoxTotal.Text))
			{
				StaticLib.PromptMsg("要登记的部分或全部发票已被用掉或已被登记为遗失或缴销，不能登记。");
				return;
			}
			//5.  是否有用过的票
			strSql = string.Format("select * from FP_TZ where FPDM='{0}' and FPHM>='{1}' and FPHM<='{2}' and ZTID>0",
				this.textBoxFPDM.Text, this.textBoxBeginNum.Text, this.textBoxEndNum.Text);
			database.LoadTable(mDataSet, "FP_TZ_2", strSql, null);
			DataTable dtFP_TZ_2 = mDataSet.Tables["FP_TZ_2"];
			// Any row in the span with a ZTID above 0 rejects the whole range.
			if (dtFP_TZ_2.Rows.Count > 0)
			{
				StaticLib.PromptMsg("号段中存在用过的票，不能登记。");
				return;
			}
			//6.插入数据
			ArrayList tempArrayList = new ArrayList();
			string sql = "INSERT INTO FP_YSSJ(DJRQ, FPDM, FPHS, FPHZ, FS, KPJID, YD, YSBZ, JXRQ,YSRQ, ZC) " +
				"VALUES (now, '{0}', '{1}', '{2}', {3}, {4}, '{5}', null,now,now, '{6}')";
			sql = string.Format(sql,
				this.textBoxFPDM.Text, 
				this.textBoxBeginNum.Text,
				this.textBoxEndNum.Text,
				this.textBoxTotal.Text,
				ApplicationManager.Instance.KPJID,
				ApplicationManager.Instance.YD,
				ApplicationManager.Instance.CurrWeekofYear);
			// The executed statement keeps the bare now token, so the database fills in the date
			// columns.
			tempArrayList.Add(sql);
			// For the log copy, every "now" is swapped for a quoted current timestamp in invariant
			// format, so the log holds a fixed time.
			sql = sql.Replace("now", string.Format("'{0}'", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", DateTimeFormatInfo.InvariantInfo)));
			DataKPLog.KPLog parentKpLog = new DataKPLog.KPLog("FP_YSSJ", sql);
			DataKPLog.PrimaryKey fpdm = new DataKPLog.PrimaryKey("FPDM", string.Format("'{0}'", this.textBoxFPDM.Text));
			DataKPLog.PrimaryKey fphs = new DataKPLog.PrimaryKey("FPHS", string.Format("'{0}'", this.textBoxBeginNum.Text));
			DataKPLog.PrimaryKey fphz = new DataKPLog.PrimaryKey("FPHZ", string.Format("'{0}'", this.textBoxEndNum.Text));
			// FPDM, FPHS and FPHZ together identify the inserted FP_YSSJ row in the log.
			parentKpLog.PrimaryKeys = new DataKPLog.PrimaryKey[]{fpdm, fphs, fphz};

			sql = string.Format("update FP_TZ set ZTID=5 where FPDM='{0}' and FPHM>='{1}' and FPHM<='{2}'",
				this.textBoxFPDM.Text, this.textBoxBeginNum.Text, this.textBoxEndNum.Text);
			tempArrayList.Add(sql);
			DataKPLog.KPLog childKpLog = new DataKPLog.KPLog("FP_TZ", sql);
			// The FP_TZ update is logged as a child of the insert entry.
			parentKpLog.ChildKpLogs.Add(childKpLog);

			try
			{
				// Statements run in list order, insert before update; the log is written only if
				// this call does not throw.
				database.ExecuteNonQuery(tempArrayList);
				Database.WriteSqlLog(parentKpLog);
			}
			catch (Exception ex)
			{
				// The message is looked up by the enum name and falls back to the exception text;
				// the dialog stays open for another try.
				string msg = ApplicationManager.Instance.FindExcepInfosByKey(ESysExcepInfos.数据入库异常.ToString("G"));
				if (msg == null || msg.Length == 0) msg = ex.Message;
				StaticLib.WrtieErrorLog(ex.Message + "\r\n" + ex.StackTrace);
				StaticLib.PromptMsg(msg, this);
				return;
			}
			// Setting DialogResult closes the modal dialog with OK.
			DialogResult = DialogResult.OK;
		}

		private void textBoxBeginNum_Leave(object sender, System.EventArgs e)
		{
			// Handles Leave for both number boxes, and does nothing until the code and both
			// numbers are filled in.
			if (this.textBoxFPDM.Text == "" || this.textBoxBeginNum.Text =="" || this.textBoxEndNum.Text =="") return;
			int begin = int.Parse(this.textBoxBeginNum.Text);
			int end = int.Parse(this.textBoxEndNum.Text);
			if (begin > end)
			{
				this.textBoxTotal.Text = "";
				StaticLib.PromptMsg("开始号码必须小于截止号码");
				return;
			}
			else
			{
				// The count includes both ends: 00001010 to 00001020 gives 11.
				int numcount = end - begin + 1;
				// Over 1000 is refused, and the count box is cleared.
				if (numcount > 1000) 
				{
					this.textBoxTotal.Text = "";
					StaticLib.PromptMsg("份数太大");
					return;
				}
				// The count stored here is the value the OK handler compares and inserts.
				this.textBoxTotal.Text = "" + numcount;
			}
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			// Closes the dialog without writing anything.
			DialogResult = DialogResult.Cancel;
		}
	}
}
