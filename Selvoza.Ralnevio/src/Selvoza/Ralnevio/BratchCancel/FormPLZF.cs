/*
 * A dialog that takes an invoice code and a start and end number, then checks whether every
 * invoice in that range may be voided in bulk. buttonOK_Click validates the three inputs, stores
 * the range size in fs and calls SelectZfKPJL, so fs must be set first. When the KPJL query
 * returns exactly fs rows, each row is checked and the passing rows are collected in plzfList,
 * which PlzfFpList exposes. Otherwise each number is probed separately in KPJL and FP_TZ, and a
 * message lists the missing ones. The dialog ends with DialogResult.OK only when SelectZfKPJL
 * returns an empty message.
 */
using System;
using System.Collections;
using System.Data;
using System.Text;

namespace Selvoza.Ralnevio.BratchCancel
{
    #region << FormPLZF >>
	/// <summary>
	/// FormPLZF
	/// </summary>
	public class FormPLZF : System.Windows.Forms.Form
	{
        #region << 构造 >>

        /// <summary>
        /// The title is the current kind name from ApplicationManager followed by "批量作废", and the
        /// yellow banner repeats it. This must run after InitializeComponent, because
        /// InitializeComponent sets both texts to the plain "批量作废" and would overwrite the prefixed
        /// title.
        /// </summary>
        public FormPLZF()
        {
            InitializeComponent();
            this.Text = string.Format("{0}批量作废", Selvoza.Data.ApplicationManager.Instance.KPZLMC);
            this.labelInfo.Text = this.Text;
        }
        #endregion

        #region << 重写 >>

        /// <summary>
        /// The designer container is disposed only when disposing is true; the base call runs in
        /// both cases.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
        {
            // Enter moves focus to the next control as Tab does. Returning true consumes the key,
            // so Enter never submits the form.
            if (keyData == System.Windows.Forms.Keys.Enter)
            {
                // Focus follows the TabIndex order of code box (3), start box (5), end box (7) and
                // OK button (8).
                base.ProcessDialogKey(System.Windows.Forms.Keys.Tab);
                return true;
            }
            // Every key other than Enter keeps the normal form handling.
            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion

        #region << 初始化控件 >>

        /// <summary>
        /// The MaxLength values of 12 and 8 here cap the input lengths, and buttonOK_Click supplies
        /// the lower bounds on those same lengths.
        /// </summary>
        private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.labelInfo = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxFPDM = new Selvoza.Ralnevio.App.NumberEditBox(this.components);
            this.textBoxFPHS = new Selvoza.Ralnevio.App.NumberEditBox(this.components);
            this.label3 = new System.Windows.Forms.Label();
            this.textBoxFPHZ = new Selvoza.Ralnevio.App.NumberEditBox(this.components);
            this.label4 = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelInfo
            // 
            this.labelInfo.BackColor = System.Drawing.Color.Yellow;
            this.labelInfo.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelInfo.Location = new System.Drawing.Point(0, 0);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(272, 24);
            this.labelInfo.TabIndex = 0;
            this.labelInfo.Text = "批量作废";
            this.labelInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(56, 31);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(168, 23);
            this.label1.TabIndex = 1;
            this.label1.Text = "请输入要作废发票的起止号码";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(34, 70);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(56, 16);
            this.label2.TabIndex = 2;
            this.label2.Text = "发票代码";
            // 
            // textBoxFPDM
            // 
            this.textBoxFPDM.Location = new System.Drawing.Point(93, 66);
            this.textBoxFPDM.MaxLength = 12;
            this.textBoxFPDM.Name = "textBoxFPDM";
            this.textBoxFPDM.Size = new System.Drawing.Size(120, 21);
            this.textBoxFPDM.TabIndex = 3;
            this.textBoxFPDM.Text = "";
            // 
            // textBoxFPHS
            // 
            this.textBoxFPHS.Location = new System.Drawing.Point(93, 108);
            this.textBoxFPHS.MaxLength = 8;
            this.textBoxFPHS.Name = "textBoxFPHS";
            this.textBoxFPHS.Size = new System.Drawing.Size(120, 21);
            this.textBoxFPHS.TabIndex = 5;
            this.textBoxFPHS.Text = "";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(34, 110);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(56, 16);
            this.label3.TabIndex = 4;
            this.label3.Text = "开始号码";
            // 
            // textBoxFPHZ
            // 
            this.textBoxFPHZ.Location = new System.Drawing.Point(93, 137);
            this.textBoxFPHZ.MaxLength = 8;
            this.textBoxFPHZ.Name = "textBoxFPHZ";
            this.textBoxFPHZ.Size = new System.Drawing.Size(120, 21);
            this.textBoxFPHZ.TabIndex = 7;
            this.textBoxFPHZ.Text = "";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(34, 139);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(56, 16);
            this.label4.TabIndex = 6;
            this.label4.Text = "截止号码";
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(104, 176);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(64, 23);
            this.buttonOK.TabIndex = 8;
            this.buttonOK.Text = "确定";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // FormPLZF
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(272, 202);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.textBoxFPHZ);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.textBoxFPHS);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.textBoxFPDM);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.labelInfo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormPLZF";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "批量作废";
            this.ResumeLayout(false);
        }
        #endregion

        #region << 变量 >>
        
        System.Windows.Forms.Label labelInfo;
        System.Windows.Forms.Label label1;
        System.Windows.Forms.Label label2;
        private Selvoza.Ralnevio.App.NumberEditBox textBoxFPDM;
        private Selvoza.Ralnevio.App.NumberEditBox textBoxFPHS;
        System.Windows.Forms.Label label3;
        private Selvoza.Ralnevio.App.NumberEditBox textBoxFPHZ;
        System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button buttonOK;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The list is created only in the branch where the row count equals fs. If a row fails a
        /// check, the list keeps the rows added before that row. A click that takes the other
        /// branch does not replace it.
        /// </summary>
        private ArrayList plzfList;
        /// <summary>
        /// Invoice count of the entered range. It is set in buttonOK_Click before SelectZfKPJL uses
        /// it.
        /// </summary>
        private int fs = 0;

        #endregion

        #region << 属性 >>

        /// <summary>
        /// Holds the KPJL DataRows of the range. It stays null until a query returns exactly fs
        /// rows.
        /// </summary>
        public ArrayList PlzfFpList
        {
            // Returns the field itself, so the value is null until the matching-count branch has
            // run.
            get { return plzfList; }
        }
        #endregion

        #region << 处理 >>

        /// <summary>
        /// Doubles single quotes so the value stays inside a quoted SQL literal. Null becomes an
        /// empty string.
        /// </summary>
        private static string SqlText(string value)
        {
            // For example, ab'c becomes ab''c.
            return value == null ? string.Empty : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns an empty string when every invoice in the range may be voided, and a message for
        /// the user otherwise. It reads fs, so fs must be set before the call.
        /// </summary>
        private string SelectZfKPJL()
        {
            string sMessage = string.Empty;
            //按照输入的条件在开票记录表中查询相关记录
            //把结果生成新的开票记录数据集
            string strSql = string.Format("select * from KPJL where FPDM='{0}' and FPHM >= '{1}' and FPHM <= '{2}'",SqlText(this.textBoxFPDM.Text),SqlText(this.textBoxFPHS.Text),SqlText(this.textBoxFPHZ.Text));
            DataSet KPJLDataSet = new DataSet();
            // FPHM is compared as text in this query. This gives numeric order because both bounds
            // were checked to be 8 digits long.
            Selvoza.Data.Database.Instance.LoadTable(KPJLDataSet, "KPJL", strSql, null);
            //如果开票记录数据集中记录数大于0，并且开票记录数据集个数等于段记录个数
            if (KPJLDataSet.Tables["KPJL"].Rows.Count > 0 &&
                KPJLDataSet.Tables["KPJL"].Rows.Count == fs)
            {
                //新建开票记录数组
                plzfList = new ArrayList();
                //后续判断
                foreach (DataRow dr in KPJLDataSet.Tables["KPJL"].Rows)
                {
                    //判断这是不是本月度的发票
                    //若不是本月度发票
                    string sYD = dr["YD"].ToString();
                    // Checks run in a fixed order: month, then already void, then kind. The first
                    // failing row stops the loop, so the message names only that one invoice.
                    if (sYD != Selvoza.Data.ApplicationManager.Instance.YD)
                    {
                        sMessage = string.Format("作废号段中发票代码为‘{0}’、发票号码为‘{1}’的发票是非本月度开出的发票，不能作废，请重新输入。",dr["FPDM"].ToString(),dr["FPHM"].ToString());
                        break;
                    }
                    //否则，若此发票是作废发票，不能作废
                    string sKPLXID = dr["KPLXID"].ToString();
                    // KPLXID "1" marks an invoice that is already void.
                    if ("1" == sKPLXID)
                    {
                        sMessage = string.Format("作废号段中发票代码为‘{0}’、 发票号码为‘{1}’的发票已是废票，不能作废，请重新输入。",dr["FPDM"].ToString(),dr["FPHM"].ToString());
                        break;
                    }
                    //否则，若此发票非本种类下的，不能作废
                    string sKPZLID = dr["KPZLID"].ToString();
                    // The configured KPZLID is converted to a string and then compared with the
                    // row value.
                    if (Selvoza.Data.ApplicationManager.Instance.KPZLID.ToString() != sKPZLID)
                    {
                        sMessage = string.Format("作废号段中发票代码为‘{0}’、 发票号码为‘{1}’的发票不是当前种类的发票，不能作废，请重新输入。",dr["FPDM"].ToString(),dr["FPHM"].ToString());
                        break;
                    }
                    //从数据集中取出此行添加至数组中
                    plzfList.Add(dr);
                }
            }
            else
            //否则（当前用户库存中没有此发票号码（包括不属于当前用户库存中的号码））
            {
                // falseKPJLList collects numbers found in FP_TZ but not in KPJL. falseKPJLList2
                // collects numbers found in neither table.
                ArrayList falseKPJLList = new ArrayList();
                ArrayList falseKPJLList2 = new ArrayList();
                // An 8-digit number is at most 99999999, which fits in an int.
                int tsHS = Int32.Parse(this.textBoxFPHS.Text);
                int tsHZ = Int32.Parse(this.textBoxFPHZ.Text);
                // Each number costs one KPJL count query, plus one FP_TZ query when KPJL has no
                // record. For example, 00000100 to 00000104 runs five times and makes between 5
                // and 10 queries.
                for (int i = tsHS; i <= tsHZ; i++)
                {
                    //对发票号码进行格式－－前面补0操作
                    string s1 = "" + i;
                    // Left-pads to the 8-digit stored form, e.g. 123 becomes "00000123", so
                    // equality with FPHM matches. Equal-length digit strings also compare in
                    // numeric order, which the range query above relies on.
                    for (int j = 0; j < 8 - ("" + i).Length; j++)
                    {
                        s1 = "0" + s1;
                    }
                    strSql = string.Format("select count(*) from KPJL where FPDM = '{0}' and FPHM = '{1}'", SqlText(this.textBoxFPDM.Text), s1);
                    // ExecuteScalar2 returns the single count value that both checks below read.
                    object count = Selvoza.Data.Database.Instance.ExecuteScalar2(strSql, null);
                    // Null, DBNull and "0" all count as no record.
                    if (count == null || count == System.DBNull.Value || count.ToString() == "0")
                    {
                        // A number missing from KPJL but present in FP_TZ goes to falseKPJLList as
                        // not yet issued. A number missing from both goes to falseKPJLList2 as not
                        // found in stock.
                        strSql = string.Format("select count(*) from FP_TZ where FPDM = '{0}' and FPHM = '{1}'", SqlText(this.textBoxFPDM.Text), s1);
                        object count2 = Selvoza.Data.Database.Instance.ExecuteScalar2(strSql, null);
                        if (count2 == null || count2 == System.DBNull.Value || count2.ToString() == "0")
                            falseKPJLList2.Add(s1);
                        else
                            falseKPJLList.Add(s1);
                    }
                }
                //如果不符合条件的号码个数大于0
                if (falseKPJLList.Count > 0 || falseKPJLList2.Count>0)
                {
                    // sb builds the "not yet issued" message from falseKPJLList, and sb1 builds
                    // the "not found in stock" message from falseKPJLList2.
                    StringBuilder sb = null;
                    // The "(1)"/"(2)" prefixes appear only when both lists are non-empty and both
                    // messages are shown.
                    if (falseKPJLList2.Count > 0)
                        sb = new StringBuilder(string.Format("(1)作废号段中发票代码为‘{0}’, ", this.textBoxFPDM.Text));
                    else
                        sb = new StringBuilder(string.Format("作废号段中发票代码为‘{0}’, ", this.textBoxFPDM.Text));
                    // Without entries, sb keeps only its prefix, and the selection below does not
                    // use it.
                    if (falseKPJLList.Count > 0)
                    {
                        sb.Append("发票号码为");
                        //则循环此个数，依次把不符合条件的号码取出来，
                        for (int i = 0; i < falseKPJLList.Count; i++)
                        {
                            // For example, the list 00000101, 00000103 appends
                            // ‘00000101’、‘00000103’的发票 followed by the closing text. Only the last
                            // item gets that ending.
                            string s = falseKPJLList[i].ToString();
                            //拼接字符串
                            if (i != falseKPJLList.Count - 1)
                                sb.Append("‘" + s + "’、");
                            else
                                sb.Append("‘" + s + "’的发票，为当前未开具发票，不能作废，请重新输入。");
                        }
                    }

                    // The "(2)" prefix is added only when falseKPJLList also has entries, which
                    // mirrors the "(1)" rule for sb.
                    StringBuilder sb1 = null;
                    if (falseKPJLList.Count > 0)
                        sb1 = new StringBuilder(string.Format("(2)作废号段中发票代码为‘{0}’, ", this.textBoxFPDM.Text));
                    else
                        sb1 = new StringBuilder(string.Format("作废号段中发票代码为‘{0}’, ", this.textBoxFPDM.Text));
                    if (falseKPJLList2.Count > 0)
                    {
                        sb1.Append("发票号码为");
                        //则循环此个数，依次把不符合条件的号码取出来，
                        for (int i = 0; i < falseKPJLList2.Count; i++)
                        {
                            string s = falseKPJLList2[i].ToString();
                            //拼接字符串
                            if (i != falseKPJLList2.Count - 1)
                                sb1.Append("‘" + s + "’、");
                            else
                                sb1.Append("‘" + s + "’的发票，在库存中未找到，不能作废，请重新输入。");
                        }
                    }
                    // When both lists have entries, the two messages are joined on a new line.
                    if (falseKPJLList.Count > 0 && falseKPJLList2.Count > 0)
                        sMessage = sb.ToString() + "\n " + sb1.ToString();
                    else if (falseKPJLList.Count > 0)
                        sMessage = sb.ToString();
                    else if (falseKPJLList2.Count > 0)
                        sMessage = sb1.ToString();
                }
                else
                    sMessage = string.Format("作废号段中发票代码为‘{0}’的开票记录数与号段张数不符，不能作废，请重新输入。", this.textBoxFPDM.Text);
            }
            // An empty string comes back only from the matching-count branch when every row
            // passes. The fallback branch always produces a message: if every number was found in
            // KPJL one by one, it reports the generic count mismatch.
            return sMessage;
        }

        #endregion

        #region << 事件 >>

        /// <summary>
        /// Each failed check shows a prompt, focuses the offending box and returns, so DialogResult
        /// stays unset and the dialog stays open for another try.
        /// </summary>
        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            // The empty checks come before the length checks, so an empty box gets its own message
            // and not the length message.
            if (this.textBoxFPDM.Text.Length == 0)
            {
                Selvoza.Lib.StaticLib.PromptMsg("发票代码不能为空。");
                this.textBoxFPDM.Focus();
                return;
            }
            // Together with MaxLength 12, this forces the code to exactly 12 characters. The
            // 8-character checks below do the same for the numbers.
            if (this.textBoxFPDM.Text.Length < 12)
            {
                Selvoza.Lib.StaticLib.PromptMsg("发票代码的长度应为12位。");
                this.textBoxFPDM.Focus();
                return;
            }
            if (this.textBoxFPHS.Text.Length == 0)
            {
                Selvoza.Lib.StaticLib.PromptMsg("开始号码不能为空。");
                this.textBoxFPHS.Focus();
                return;
            }
            if (this.textBoxFPHS.Text.Length < 8)
            {
                Selvoza.Lib.StaticLib.PromptMsg("开始号码的长度应为8位。");
                this.textBoxFPHS.Focus();
                return;
            }
            if (this.textBoxFPHZ.Text.Length == 0)
            {
                Selvoza.Lib.StaticLib.PromptMsg("截止号码不能为空。");
                this.textBoxFPHZ.Focus();
                return;
            }
            if (this.textBoxFPHZ.Text.Length < 8)
            {
                Selvoza.Lib.StaticLib.PromptMsg("截止号码的长度应为8位。");
                this.textBoxFPHZ.Focus();
                return;
            }
            // Equal numbers pass and give fs = 1. For example, 00000100 to 00000104 gives fs = 5.
            if (long.Parse(this.textBoxFPHZ.Text) < long.Parse(this.textBoxFPHS.Text))
            {
                Selvoza.Lib.StaticLib.PromptMsg("截止号码应大于开始号码。");
                this.textBoxFPHZ.Focus();
                return;
            }
            //根据输入计算发票的张数
            fs = (int)(long.Parse(this.textBoxFPHZ.Text) - long.Parse(this.textBoxFPHS.Text)) + 1;
            //按输入的条件查询开票记录
            string isBeyond = SelectZfKPJL();
            // DialogResult is set to OK only when no message came back.
            if (isBeyond != string.Empty)
                Selvoza.Lib.StaticLib.PromptMsg(isBeyond);
            else
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }
        #endregion
    }
    #endregion
}
