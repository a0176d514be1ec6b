/*
 * A modal dialog that records a range of blank invoices as lost. Leaving the code box or either
 * number box recomputes the inclusive count shown in the read-only total box. The OK button first
 * checks the fields, then runs a chain of queries through the shared Database instance. The chain
 * needs a book row in FPB_TZ that covers the range and matching rows in FP_TZ. The book row must
 * not have ZTID 3, and every row in the range must have ZTID 0. Only then are an insert into
 * FP_YSSJ and an update of FP_TZ run together and logged, and DialogResult is set to OK only after
 * both succeed.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.OleDb;
using Selvoza.Data;
using Selvoza.Lib;

namespace Invoice.Home
{
    /// <summary>
    /// A dialog that records a range of blank invoices as lost, after checking stock and status.
    /// </summary>
    public class FormYSDJ : System.Windows.Forms.Form
    {
        /// <summary>
        /// Read-only count, filled only by textBoxFPDM_Leave and cleared when the range is
        /// rejected. buttonOK_Click refuses to continue while it is empty.
        /// </summary>
        private System.Windows.Forms.TextBox textBoxTotal;
        /// <summary>
        /// End number, limited to 8 characters. Its Leave event recomputes the count.
        /// </summary>
        private Selvoza.Ralnevio.App.NumberEditBox textBoxEndNum;
        private Selvoza.Ralnevio.App.NumberEditBox textBoxBeginNum;
        /// <summary>
        /// Invoice code, limited to 12 characters. buttonOK_Click also requires exactly 12.
        /// </summary>
        private Selvoza.Ralnevio.App.NumberEditBox textBoxFPDM;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// Name of the person who lost the invoices, up to 50 characters. Its quotes are doubled
        /// before it goes into the insert.
        /// </summary>
        private System.Windows.Forms.TextBox textBoxYSR;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// The lost date. Its value is written to YSRQ as yyyy-MM-dd text, so the time of day is
        /// dropped.
        /// </summary>
        private System.Windows.Forms.DateTimePicker dateTimePickerYSRQ;
        private System.Windows.Forms.Label label4;
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.Container components = null;

        public FormYSDJ()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // components owns the three NumberEditBox controls, which are created with it in
                // InitializeComponent, so disposing it disposes them too.
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Enter moves focus like Tab, so pressing Enter in a field never submits the dialog.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Enter)
            {
                // Tab goes through ProcessDialogKey, so focus moves in TabIndex order. Returning
                // true keeps the Enter key from being handled any further.
                this.ProcessDialogKey(Keys.Tab);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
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
            this.textBoxYSR = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.dateTimePickerYSRQ = new System.Windows.Forms.DateTimePicker();
            this.label4 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // textBoxTotal
            // 
            this.textBoxTotal.Location = new System.Drawing.Point(72, 80);
            this.textBoxTotal.Name = "textBoxTotal";
            this.textBoxTotal.ReadOnly = true;
            this.textBoxTotal.Size = new System.Drawing.Size(128, 21);
            this.textBoxTotal.TabIndex = 48;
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
            this.textBoxEndNum.TabIndex = 47;
            this.textBoxEndNum.Text = "";
            this.textBoxEndNum.Leave += new System.EventHandler(this.textBoxFPDM_Leave);
            // 
            // textBoxBeginNum
            // 
            this.textBoxBeginNum.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.textBoxBeginNum.Location = new System.Drawing.Point(72, 48);
            this.textBoxBeginNum.MaxLength = 8;
            this.textBoxBeginNum.Name = "textBoxBeginNum";
            this.textBoxBeginNum.Size = new System.Drawing.Size(128, 21);
            this.textBoxBeginNum.TabIndex = 46;
            this.textBoxBeginNum.Text = "";
            this.textBoxBeginNum.Leave += new System.EventHandler(this.textBoxFPDM_Leave);
            // 
            // textBoxFPDM
            // 
            this.textBoxFPDM.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.textBoxFPDM.Location = new System.Drawing.Point(72, 16);
            this.textBoxFPDM.MaxLength = 12;
            this.textBoxFPDM.Name = "textBoxFPDM";
            this.textBoxFPDM.Size = new System.Drawing.Size(128, 21);
            this.textBoxFPDM.TabIndex = 45;
            this.textBoxFPDM.Text = "";
            this.textBoxFPDM.Leave += new System.EventHandler(this.textBoxFPDM_Leave);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.buttonCancel.Location = new System.Drawing.Point(216, 146);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(56, 24);
            this.buttonCancel.TabIndex = 56;
            this.buttonCancel.Text = "取消";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.buttonOK.Location = new System.Drawing.Point(120, 146);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(64, 24);
            this.buttonOK.TabIndex = 55;
            this.buttonOK.Text = "确定";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(16, 85);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(48, 16);
            this.label5.TabIndex = 44;
            this.label5.Text = "份数";
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(216, 53);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(64, 16);
            this.label6.TabIndex = 43;
            this.label6.Text = "截止号码";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(15, 53);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(64, 16);
            this.label3.TabIndex = 42;
            this.label3.Text = "开始号码";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(16, 19);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(56, 16);
            this.label2.TabIndex = 41;
            this.label2.Text = "发票代码";
            // 
            // textBoxYSR
            // 
            this.textBoxYSR.Location = new System.Drawing.Point(70, 112);
            this.textBoxYSR.MaxLength = 50;
            this.textBoxYSR.Name = "textBoxYSR";
            this.textBoxYSR.Size = new System.Drawing.Size(128, 21);
            this.textBoxYSR.TabIndex = 52;
            this.textBoxYSR.Text = "";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(15, 116);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(56, 16);
            this.label1.TabIndex = 51;
            this.label1.Text = "遗失人";
            // 
            // dateTimePickerYSRQ
            // 
            this.dateTimePickerYSRQ.Location = new System.Drawing.Point(270, 112);
            this.dateTimePickerYSRQ.Name = "dateTimePickerYSRQ";
            this.dateTimePickerYSRQ.Size = new System.Drawing.Size(128, 21);
            this.dateTimePickerYSRQ.TabIndex = 54;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(214, 115);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(64, 16);
            this.label4.TabIndex = 53;
            this.label4.Text = "遗失日期";
            // 
            // FormYSDJ
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(418, 188);
            this.Controls.Add(this.textBoxYSR);
            this.Controls.Add(this.textBoxTotal);
            this.Controls.Add(this.textBoxEndNum);
            this.Controls.Add(this.textBoxBeginNum);
            this.Controls.Add(this.textBoxFPDM);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.dateTimePickerYSRQ);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormYSDJ";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "遗失登记";
            this.Load += new System.EventHandler(this.FormYSDJ_Load);
            this.ResumeLayout(false);

        }
        #endregion

        private Selvoza.Data.Database database
        {
            // The property reads the singleton on every access, so the form keeps no database
            // reference of its own.
            get { return Selvoza.Data.Database.Instance; }
        }
        private void FormYSDJ_Load(object sender, System.EventArgs e)
        {
            
        }

        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            // For a form shown with ShowDialog, setting DialogResult closes it.
            this.DialogResult = DialogResult.Cancel;
        }

        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            // Each failed check prompts, focuses the offending box and returns, so nothing has
            // been queried or written yet.
            if (this.textBoxFPDM.Text == "")
            {
                StaticLib.PromptMsg("发票代码不能为空");
                this.textBoxFPDM.Focus();
                return;
            }
            // Only the length is checked here, not whether every character is a digit.
            if (this.textBoxFPDM.Text.Length != 12)
            {
                StaticLib.PromptMsg("发票代码长度为12位");
                this.textBoxFPDM.Focus();
                return;
            }
            if (this.textBoxBeginNum.Text == "")
            {
                StaticLib.PromptMsg("开始号码不能为空");
                this.textBoxBeginNum.Focus();
                return;
            }
            // An 8-character length is what makes the string comparisons in the SQL below follow
            // numeric order.
            if (this.textBoxBeginNum.Text.Length != 8)
            {
                StaticLib.PromptMsg("开始号码长度为8位数字");
                this.textBoxBeginNum.Focus();
                return;
            }
            if (this.textBoxEndNum.Text == "")
            {
                StaticLib.PromptMsg("截止号码不能为空");
                this.textBoxEndNum.Focus();
                return;
            }
            if (this.textBoxEndNum.Text.Length != 8)
            {
                StaticLib.PromptMsg("截止号码长度为8位数字");
                this.textBoxEndNum.Focus();
                return;
            }
            if (this.textBoxYSR.Text == "")
            {
                StaticLib.PromptMsg("遗失人不能为空");
                this.textBoxYSR.Focus();
                return;
            }
            // textBoxTotal is read-only and stays empty until textBoxFPDM_Leave computes it from a
            // valid range.
            if (this.textBoxTotal.Text == "")
            {
                StaticLib.PromptMsg("份数不能为空");
                this.textBoxTotal.Focus();
                return;
            }

            // Single quotes are doubled because these values are placed inside quoted SQL
            // literals.
            string strFPDM = textBoxFPDM.Text.Replace("'", "''");
            string strBeginNum = textBoxBeginNum.Text.Replace("'", "''");
            string strEndNum = textBoxEndNum.Text.Replace("'", "''");
            // FS in the insert takes this parsed count and does not recompute it from the two
            // numbers.
            int iTotal;
            // NumberStyles.None rejects signs, spaces and separators. Text that does not parse or
            // overflows int is reported as an empty count.
            if (!int.TryParse(textBoxTotal.Text, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture, out iTotal))
            {
                StaticLib.PromptMsg("份数不能为空");
                this.textBoxTotal.Focus();
                return;
            }

            // Each query loads into this one DataSet under its own table name, so each check reads
            // only the rows of its own query.
            System.Data.DataSet dataSet = new System.Data.DataSet();
            // The range must fit inside a single book row. Numbers are compared as strings, which
            // matches numeric order only because both bounds were checked to be exactly 8 digits,
            // e.g. '00000099' < '00000100'.
            string strSql = string.Format("select * from FPB_TZ where FPDM='{0}' and FPHS<='{1}' and FPHZ>='{2}'", strFPDM, strBeginNum, strEndNum);
            database.LoadTable(dataSet, "FPB_TZ", strSql);
            System.Data.DataTable table = dataSet.Tables["FPB_TZ"];
            // A range that runs across two book rows matches no single row and is refused here.
            // For example, 00000050 to 00000150 fails when one book ends at 00000100.
            if (table.Rows.Count == 0)
            {
                StaticLib.PromptMsg("库存中没有该发票簿。");
                return;
            }
            // At this point one FP_TZ row inside the range is enough, whatever its status.
            strSql = string.Format("select * from FP_TZ where FPDM='{0}' and FPHM>='{1}' and FPHM<='{2}'", strFPDM, strBeginNum, strEndNum);
            database.LoadTable(dataSet, "FP_TZ", strSql);
            table = dataSet.Tables["FP_TZ"];
            if (table.Rows.Count == 0)
            {
                StaticLib.PromptMsg("未校验加锁的票不能登记。");
                return;
            }
            // This reuses the book condition above and adds ZTID=3. Any matching book row with
            // that status stops the registration.
            strSql = string.Format("select * from FPB_TZ where FPDM='{0}' and FPHS<='{1}' and FPHZ>='{2}' and ZTID=3", strFPDM, strBeginNum, strEndNum);
            database.LoadTable(dataSet, "FPB_TZ_1", strSql);
            System.Data.DataTable tableUse = dataSet.Tables["FPB_TZ_1"];
            if (tableUse.Rows.Count > 0)
            {
                StaticLib.PromptMsg("正在使用的发票不能登记。");
                return;
            }
            // At least one row in the range must have ZTID 0.
            strSql = string.Format("select * from FP_TZ where ZTID=0 and FPDM='{0}' and FPHM>='{1}' and FPHM<='{2}'", strFPDM, strBeginNum, strEndNum);
            database.LoadTable(dataSet, "FP_TZ_1", strSql);
            table = dataSet.Tables["FP_TZ_1"];
            if (table.Rows.Count == 0)
            {
                StaticLib.PromptMsg("要登记的部分或全部发票已被用掉或已被登记为遗失或缴销，不能登记。");
                return;
            }
            // This check and the ZTID=0 check together require every existing row in the range to
            // have ZTID 0 and at least one such row to exist.
            strSql = string.Format("select * from FP_TZ where FPDM='{0}' and FPHM>='{1}' and FPHM<='{2}' and ZTID>0", strFPDM, strBeginNum, strEndNum);
            database.LoadTable(dataSet, "FP_TZ_2", strSql);

            System.Data.DataTable tableFP_TZ = dataSet.Tables["FP_TZ_2"];
            if (tableFP_TZ.Rows.Count > 0)
            {
                StaticLib.PromptMsg("号段中存在用过的票，不能登记。");
                return;
            }
            // Statements run in the order they are added: the insert first, then the status
            // update.
            ArrayList listStrSql = new ArrayList();
            // The invariant format keeps the date text independent of the user's culture.
            string strYSRQ = dateTimePickerYSRQ.Value.ToString("yyyy-MM-dd", System.Globalization.DateTimeFormatInfo.InvariantInfo);
            // FS and KPJID are left unquoted as numbers, YSBZ is the literal 1, and ZC gets the
            // current week of the year. DJRQ uses the database's now.
            string strOldSql = "INSERT INTO FP_YSSJ(DJRQ, FPDM, FPHS, FPHZ, FS, KPJID, YD, YSBZ, YSRQ, YSRXM, ZC) VALUES (now, '{0}', '{1}', '{2}', {3}, {4}, '{5}', 1, '{6}', '{7}', '{8}')";
            strSql = string.Format(strOldSql, strFPDM, strBeginNum, strEndNum, iTotal, ApplicationManager.Instance.KPJID, ApplicationManager.Instance.YD, strYSRQ, textBoxYSR.Text.Replace("'", "''"), ApplicationManager.Instance.CurrWeekofYear);
            listStrSql.Add(strSql);
            // Only the logged copy of the insert gets a literal timestamp in place of now. The
            // statement already queued still uses the database's now, so a replay of the log keeps
            // the original time.
            int iNowPos = strSql.IndexOf("VALUES (now,") + 8;
            // 'VALUES (' is 8 characters, so iNowPos lands on the n of now. Remove(iNowPos, 3)
            // drops exactly now, and Insert puts the quoted local time in its place. The template
            // must keep the text "VALUES (now," exactly, or IndexOf returns -1 and the edit lands
            // at position 7.
            strSql = strSql.Remove(iNowPos, 3).Insert(iNowPos, string.Format("'{0}'", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo)));
            // The logged statement is tagged with its target table, FP_YSSJ.
            Selvoza.Data.DataKPLog.KPLog kpLog = new Selvoza.Data.DataKPLog.KPLog("FP_YSSJ", strSql);
            // The key values are quoted SQL literals for the FPDM, FPHS and FPHZ columns the
            // insert fills.
            Selvoza.Data.DataKPLog.PrimaryKey primaryKeyFPDM = new Selvoza.Data.DataKPLog.PrimaryKey("FPDM", string.Format("'{0}'", strFPDM));
            Selvoza.Data.DataKPLog.PrimaryKey primaryKeyFPHM = new Selvoza.Data.DataKPLog.PrimaryKey("FPHS", string.Format("'{0}'", strBeginNum));
            Selvoza.Data.DataKPLog.PrimaryKey primaryKeyFPHM1 = new Selvoza.Data.DataKPLog.PrimaryKey("FPHZ", string.Format("'{0}'", strEndNum));
            kpLog.PrimaryKeys = new Selvoza.Data.DataKPLog.PrimaryKey[] { primaryKeyFPDM, primaryKeyFPHM, primaryKeyFPHM1 };
            // The queued insert runs before this update. Both go to the database in one
            // ExecuteNonQuery call.
            strSql = string.Format("update FP_TZ set ZTID=4 where FPDM='{0}' and FPHM>='{1}' and FPHM<='{2}'", strFPDM, strBeginNum, strEndNum);
            listStrSql.Add(strSql);
            // The update log gets no primary keys; its WHERE clause already names the whole range.
            Selvoza.Data.DataKPLog.KPLog kpLogFP_TZ = new Selvoza.Data.DataKPLog.KPLog("FP_TZ", strSql);
            // The update log is nested under the insert log, so one WriteSqlLog call records both.
            kpLog.ChildKpLogs.Add(kpLogFP_TZ);
            try
            {
                // The list holds the insert and the update from above.
                database.ExecuteNonQuery(listStrSql);
                // The log is written only after both statements succeed. Any exception keeps the
                // dialog open with DialogResult unset.
                Selvoza.Data.Database.WriteSqlLog(kpLog);
            }
            catch (System.Exception ex)
            {
                // The configured message is used when one exists. Otherwise the exception text is
                // shown.
                string strErrorMsg = ApplicationManager.Instance.FindExcepInfosByKey(Selvoza.Data.ESysExcepInfos.卡口日志写表出错.ToString("G"));
                if (strErrorMsg == null || strErrorMsg.Length == 0)
                    strErrorMsg = ex.Message;
                // The full message and stack trace go to the error log, while the user sees only
                // strErrorMsg.
                StaticLib.WrtieErrorLog(ex.Message + "\r\n" + ex.StackTrace);
                StaticLib.PromptMsg(strErrorMsg, this);
                return;
            }

            // Success closes the dialog with OK so the caller can react to the registration.
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// This handler runs on every Leave, so the count follows each edit of the code or either
        /// number.
        /// </summary>
        private void textBoxFPDM_Leave(object sender, System.EventArgs e)
        {
            // This handler is shared by the code and both number boxes. It does nothing until all
            // three are filled.
            if (this.textBoxFPDM.Text == "" || this.textBoxBeginNum.Text == "" || this.textBoxEndNum.Text == "")
                return;
            // Eight digits always fit in int, since 99999999 < 2147483647. Non-digit text makes
            // int.Parse throw.
            int iBeginNum = int.Parse(this.textBoxBeginNum.Text);
            int iEndNum = int.Parse(this.textBoxEndNum.Text);
            // Equal numbers pass this check and give a count of 1.
            if (iBeginNum > iEndNum)
            {
                StaticLib.PromptMsg("开始号码必须小于截止号码");
                this.textBoxTotal.Text = "";
                return;
            }
            // The range is inclusive, e.g. 00000101 to 00000150 gives 50.
            int iTotal = iEndNum - iBeginNum + 1;
            // Ranges over 1000 are refused and the count is cleared.
            if (iTotal > 1000)
            {
                StaticLib.PromptMsg("份数太大");
                this.textBoxTotal.Text = "";
                return;
            }
            // Concatenating with an empty string turns the count into its decimal text, e.g. 50
            // becomes "50".
            this.textBoxTotal.Text = "" + iTotal;
        }
    }
}
