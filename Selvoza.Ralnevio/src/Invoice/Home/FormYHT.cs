/*
 * Shows a fixed dialog that moves the application's billing month (ApplicationManager.Instance.YD)
 * back to an earlier month. Clicking the back button first runs CheckIsCanBackUpYd, which counts
 * rows for the current month in four tables and stops with a prompt at the first non-zero count.
 * If that passes, the click handler finds the latest other month in YD and builds a list of SQL
 * statements with a matching KPLog tree. It then executes the list and writes the log. Success
 * closes the dialog with DialogResult.OK, and Cancel closes it with DialogResult.Cancel.
 */
#region 引用

using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data.OleDb;
using Selvoza.Data;
using Selvoza.Data.DataKPLog;
using System.Windows.Forms;

#endregion

namespace Invoice.Home
{
    /// <summary>
    /// 月度回退 的摘要说明。
    /// </summary>
    public class FormYHT : Form
    {
        private Label label1;
        private Label label2;
        private Button buttonBack;
        private Button buttonCancel;
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private Container components = null;

        public FormYHT()
        {
            //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only designer components are released when disposing is true, and the base call
            // always runs.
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
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.buttonBack = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.World, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(8, 11);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(168, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "将开票月度回退到上月度。";
            // 
            // label2
            // 
            this.label2.ForeColor = System.Drawing.Color.Red;
            this.label2.Location = new System.Drawing.Point(33, 32);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(232, 72);
            this.label2.TabIndex = 1;
            this.label2.Text = "若本月度已做了以下操作，不能回退！                                   " +
                "(1)开具了发票                      (2)遗失或上缴了发票                 (" +
                "3)发票簿入库                       (4)发票明细申报" +
                "";
            // 
            // buttonBack
            // 
            this.buttonBack.Location = new System.Drawing.Point(39, 112);
            this.buttonBack.Name = "buttonBack";
            this.buttonBack.TabIndex = 2;
            this.buttonBack.Text = "回退到上月";
            this.buttonBack.Click += new System.EventHandler(this.buttonBack_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(167, 112);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(56, 23);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "取消";
            // 
            // FormYHT
            // 
            this.AcceptButton = this.buttonCancel;
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(266, 140);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonBack);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormYHT";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "月度回退";
            this.ResumeLayout(false);

        }
        #endregion

        #region 检验是否可以回退月度

        /// <summary>
        /// Checks run in this order: issued invoices (KPJL), invoice-book stock-in (FPB_TZ by
        /// RKYD), lost or surrendered invoices (FP_YSSJ), then detail declarations (SFJL). Only the
        /// first match is reported.
        /// </summary>
        private bool CheckIsCanBackUpYd()
        {
            string sql = string.Format("select count(*) from KPJL where YD = '{0}'",ApplicationManager.Instance.YD);
            object obj = Database.Instance.ExecuteScalar2(sql, (OleDbTransaction)null);
            // The count is parsed from its string form, and any value above zero blocks the
            // rollback.
            if (obj != DBNull.Value && int.Parse(obj.ToString()) > 0) 
            {
                Selvoza.Lib.StaticLib.PromptMsg("本月度已开具了发票， 不能回退！");
                return false;
            }
            sql = string.Format("select count(*) from FPB_TZ where RKYD = '{0}'",ApplicationManager.Instance.YD);
            obj = Database.Instance.ExecuteScalar2(sql, (OleDbTransaction)null);
            if (obj != DBNull.Value && int.Parse(obj.ToString()) > 0)
            {
                Selvoza.Lib.StaticLib.PromptMsg("本月度已做过发票簿入库，不能回退！");
                return false;
            }
            sql = string.Format("select count(*) from FP_YSSJ where YD = '{0}'",ApplicationManager.Instance.YD);
            obj = Database.Instance.ExecuteScalar2(sql, (OleDbTransaction)null);
            if (obj != DBNull.Value && int.Parse(obj.ToString()) > 0)
            {
                Selvoza.Lib.StaticLib.PromptMsg("本月度已遗失或缴销过发票，不能回退！");
                return false;
            }

            sql = string.Format("select count(*) from SFJL where YD = '{0}'", ApplicationManager.Instance.YD);
            obj = Database.Instance.ExecuteScalar2(sql, (OleDbTransaction)null);
            if (obj != DBNull.Value && int.Parse(obj.ToString()) > 0)
            {
                Selvoza.Lib.StaticLib.PromptMsg("本月度已做过开票明细申报，不能回退！");
                return false;
            }
            return true;
        }
        #endregion

        #region 月度回退

        private void buttonBack_Click(object sender, EventArgs e)
        {
            if (CheckIsCanBackUpYd())
            {
                // The largest YD other than the current one is the month to return to. DBNull
                // means the YD table holds no other month.
                string sql = string.Format("select Max(YD) from YD where YD <> '{0}'", ApplicationManager.Instance.YD);
                object obj = Database.Instance.ExecuteScalar2(sql, (OleDbTransaction)null);
                if (obj == DBNull.Value)
                {
                    Selvoza.Lib.StaticLib.PromptMsg("您是第一个月度开票，无法回退到上个月度，请重新初始化！");
                }
                else
                {
                    ArrayList headSQLs = new ArrayList();

                    #region 记录Sql写入本地;
                    // The head entry takes whichever statement comes first, and later statements
                    // become children, so the log follows the order of headSQLs.
                    KPLog headKPLogSql = new KPLog();
                    #endregion;

                    string yd = obj.ToString();
                    string currYd = DateTime.Now.ToString("yyyyMM");
                    bool isCreateYd = false; 

                    //当前月度小于系统月度,则需要创建当前月度
                    if (int.Parse(yd) < int.Parse(currYd) && currYd != ApplicationManager.Instance.YD)
                    {
                        // Example: current YD is 202403, previous month 202402, and the clock
                        // shows 202405. Because 202402 < 202405 and 202405 differs from 202403, a
                        // 202405 row is inserted and becomes the target. If the clock shows
                        // 202403, nothing is created.
                        isCreateYd = true;
                        object qcjcfs = Database.Instance.ExecuteScalar2(string.Format("select QMJSFS from YD where YD='{0}'", yd), (OleDbTransaction)null);
                        // The new month's opening count copies the previous month's closing count
                        // QMJSFS, and becomes "0" when that is null.
                        string strQCJCFS = qcjcfs == DBNull.Value ? "0" : qcjcfs.ToString();

                        yd = currYd;

                        // Index 0 is the month's start time and index 1 its end, computed from yd
                        // and the configured YDFJSJ.
                        DateTime[] klist = ApplicationManager.Instance.CountYDKSSJAndYDJSSJ(yd, ApplicationManager.Instance.YDFJSJ);
                        DateTime ksrq = klist[0];
                        DateTime jsrq = klist[1];
                        sql = string.Format("insert into YD(YD, KSSJ, JSSJ, QCJCFS) values('{0}', '{1}', '{2}', '{3}')", yd, ksrq.ToString("yyyy-MM-dd HH:mm:ss"),jsrq.ToString("yyyy-MM-dd HH:mm:ss"),strQCJCFS);
                        headSQLs.Add(sql);
                        headKPLogSql.Sql = sql;
                        headKPLogSql.TableName = "YD";
                    }

                    // The current month's YD row is deleted in both paths. When a month was
                    // created, the insert comes before this delete in the batch.
                    sql = string.Format("delete from YD where YD = '{0}'", ApplicationManager.Instance.YD);
                    headSQLs.Add(sql);
                    if (isCreateYd) headKPLogSql.ChildKpLogs.Add(new KPLog("YD_KPZL", sql));
                    else { headKPLogSql.Sql = sql; headKPLogSql.TableName = "YD"; }

                    // With no new month, the previous month is reopened: its YD_KPZL rows are
                    // deleted and its closing time, counts and amounts are set to null.
                    if (!isCreateYd)
                    {
                        sql = string.Format("delete from YD_KPZL where YD = '{0}'", yd);
                        headSQLs.Add(sql);
                        headKPLogSql.ChildKpLogs.Add(new KPLog("YD",sql));

                        sql = string.Format("update YD set JZSJ = null, BQRKFS = null, QMJSFS = null, ZPFS = null, ZPJE = null, FPFS = null, TPFS = null, TPJE = null,  YSFS = null, SJFS = null where YD = '{0}'", yd);
                        headSQLs.Add(sql);
                        headKPLogSql.ChildKpLogs.Add(new KPLog("YD", sql));
                    }

                    try
                    {
                        // The log is written only if executing the statement list does not throw.
                        Database.Instance.ExecuteNonQuery(headSQLs);
                        Database.WriteSqlLog(headKPLogSql);
                    }
                    catch (Exception se)
                    {
                        // A configured message for the rollback-failure key is preferred, with one
                        // built from the exception text as the fallback. The trace goes to the
                        // error log and the dialog stays open.
                        string sexep = ApplicationManager.Instance.FindExcepInfosByKey(ESysExcepInfos.月度回退失败.ToString("G"));
                        if (sexep == null || sexep.Length == 0)
                            sexep = string.Format("月度回退失败， 原因：{0}", se.Message);
                        Selvoza.Lib.StaticLib.WrtieErrorLog(se.Message + "\r\n" + se.StackTrace); 
                        Selvoza.Lib.StaticLib.PromptMsg(sexep, this);
                        return;
                    }
                    // yd is yyyyMM, so characters 0–3 give the year and 4–5 the month: 202402
                    // shows as 2024年02月.
                    Selvoza.Lib.StaticLib.PromptMsg(string.Format("月度已回退到：{0}年{1}月！",yd.Substring(0,4),yd.Substring(4,2)), this);
                    // Setting DialogResult closes the modal dialog and reports success to the
                    // caller.
                    this.DialogResult = DialogResult.OK;
                }
            }
        }
        #endregion
    }
}
