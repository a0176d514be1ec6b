/*
 * Lays out one UserControlKpr card per row of the KPR table inside a scrolling panel and handles
 * adding, deleting and editing issuers. The table is loaded on first use through DataSetKpr and
 * kept in datasetKpr. Add and delete change the database, then the cached table, accepting changes
 * so the cache matches the database. Both then rebuild every card with LoadKprsControl. Edit
 * reloads the table before applying a card's values, and each successful change also writes a
 * KPLog entry holding equivalent SQL through Database.WriteSqlLog.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Data.OleDb;
using System.Windows.Forms;
using System.ComponentModel;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraGrid;
using DevExpress.XtraTreeList;
using Selvoza.Data;
using Selvoza.Data.DataKPLog;
using Selvoza.Lib;
using Selvoza.Lib.Ctl;

namespace Selvoza.Ralnevio.Setup
{
	/// <summary>
	/// UserControlKprsz 的摘要说明。
	/// </summary>
	public class UserControlKprsz : UserControlSetupBase
    {
        private Panel panelKprs;
        private Panel panelbottom;
        private Button buttonAddKpr;
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Cache shared by the handlers; kpr_OnDelete reads the field directly, relying on
        /// LoadKprsControl having filled it through DataSetKpr before any card existed, and
        /// kpr_OnEdit replaces it with a fresh load.
        /// </summary>
        private System.Data.DataSet datasetKpr = null;

        /// <summary>
        /// Role of the logged-in issuer, handed to every card; the initial value is replaced from
        /// that issuer's KPR row in LoadKprsControl.
        /// </summary>
        private string loginedKPRJS = "2";
        /// <summary>
        /// 构造函数
        /// </summary>
        public UserControlKprsz()
		{
            BT = "开票人设置";
			// 该调用是 Windows.Forms 窗体设计器所必需的。
			InitializeComponent();
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
        protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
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
            this.panelKprs = new System.Windows.Forms.Panel();
            this.panelbottom = new System.Windows.Forms.Panel();
            this.buttonAddKpr = new System.Windows.Forms.Button();
            this.panelMain.SuspendLayout();
            this.panelbottom.SuspendLayout();
            // 
            // paneltop
            // 
            this.paneltop.Name = "paneltop";
            this.paneltop.Size = new System.Drawing.Size(480, 32);
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.panelKprs);
            this.panelMain.Controls.Add(this.panelbottom);
            this.panelMain.Location = new System.Drawing.Point(0, 32);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(480, 344);
            // 
            // panelKprs
            // 
            this.panelKprs.AutoScroll = true;
            this.panelKprs.BackColor = System.Drawing.Color.White;
            this.panelKprs.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelKprs.Location = new System.Drawing.Point(16, 4);
            this.panelKprs.Name = "panelKprs";
            this.panelKprs.Size = new System.Drawing.Size(440, 292);
            this.panelKprs.TabIndex = 0;
            // 
            // panelbottom
            // 
            this.panelbottom.Controls.Add(this.buttonAddKpr);
            this.panelbottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelbottom.Location = new System.Drawing.Point(0, 304);
            this.panelbottom.Name = "panelbottom";
            this.panelbottom.Size = new System.Drawing.Size(480, 40);
            this.panelbottom.TabIndex = 1;
            // 
            // buttonAddKpr
            // 
            this.buttonAddKpr.Location = new System.Drawing.Point(16, 8);
            this.buttonAddKpr.Name = "buttonAddKpr";
            this.buttonAddKpr.Size = new System.Drawing.Size(80, 24);
            this.buttonAddKpr.TabIndex = 0;
            this.buttonAddKpr.Text = "增加开票人";
            this.buttonAddKpr.Click += new System.EventHandler(this.buttonAddKpr_Click);
            // 
            // UserControlKprsz
            // 
            this.Name = "UserControlKprsz";
            this.Size = new System.Drawing.Size(480, 376);
            this.Load += new System.EventHandler(this.UserControlKprsz_Load);
            this.panelMain.ResumeLayout(false);
            this.panelbottom.ResumeLayout(false);

        }
		#endregion
		#region 属性
		/// <summary>
		/// Loads KPR on first access only; later reads return the same DataSet until kpr_OnEdit
		/// swaps it.
		/// </summary>
		private DataSet DataSetKpr
		{
			get
			{
				if (datasetKpr == null)
					datasetKpr = Database.Instance.LoadTable("KPR");
				return datasetKpr;
			}
		}

		#endregion

		#region 事件
        private void UserControlKprsz_Load(object sender, System.EventArgs e)
        {
            LoadKprsControl();
        }
        /// <summary>
        /// 加载开票人控件
        /// </summary>
		private void LoadKprsControl()
		{
			// Dropping all cards first makes each call a full rebuild, which the load, add and
			// delete paths depend on.
			this.panelKprs.Controls.Clear();

			if (DataSetKpr == null || DataSetKpr.Tables.Count == 0)
				return;

            // Expects the logged-in KPRID to have a row; with none, indexing the empty Select
            // result throws.
            loginedKPRJS = DataSetKpr.Tables[0].Select("KPRID = " + ApplicationManager.Instance.LoginKPRID)[0]["KPRJS"].ToString();

			int limitWidth = 205;
			int limitHeight = 110;			
			int count = 2;//每行显示count个

            // Cards per row: with the designer width of 440, (440 - 20) / 205 = 2. A panel
            // narrower than 225 pixels gives 0, and the modulo below then divides by zero.
            count = (panelKprs.Width - 20) / limitWidth;

			for (int i = 0; i < DataSetKpr.Tables[0].Rows.Count; i++)
			{
				UserControlKpr userControlKpr = new UserControlKpr();				
				userControlKpr.LoginName = DataSetKpr.Tables[0].Rows[i]["DLM"].ToString();
				userControlKpr.XingM = DataSetKpr.Tables[0].Rows[i]["XM"].ToString();
				userControlKpr.JueS = DataSetKpr.Tables[0].Rows[i]["KPRJS"].ToString();
                userControlKpr.HeadFile = DataSetKpr.Tables[0].Rows[i]["TX"] != DBNull.Value ? (byte[])DataSetKpr.Tables[0].Rows[i]["TX"] : null;
				// The card receives the password decrypted; edits pass it back through
				// StaticLib.Encrypt before saving.
				userControlKpr.PassWord = StaticLib.Decrypt(DataSetKpr.Tables[0].Rows[i]["PASSWORD"].ToString());

                // Grid position with a 10-pixel gap: for count 2 and i = 3, Left = 1 × 215 + 10 =
                // 225 and Top = 1 × 120 + 10 = 130.
                userControlKpr.Left = i % count * (limitWidth + 10) + 10;
                userControlKpr.Top = i / count * (limitHeight + 10) + 10;
                userControlKpr.Width = limitWidth;
                userControlKpr.Height = limitHeight;
				userControlKpr.KPRID = (int)DataSetKpr.Tables[0].Rows[i]["KPRID"];
				userControlKpr.LoginedKPRJS = loginedKPRJS;
				// Each card raises these itself, and the handlers take the card as sender.
				userControlKpr.OnDelete += new EventHandler(kpr_OnDelete);
				userControlKpr.OnEdit += new EventHandler(kpr_OnEdit);
				this.panelKprs.Controls.Add(userControlKpr);
			}
		}

        /// <summary>
        /// 按钮增加开票人事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonAddKpr_Click(object sender, System.EventArgs e)
        {
            FormKpr f = new FormKpr();
            if (f.ShowDialog(this.FindForm()) == DialogResult.OK)
            {
                // The row is built detached and added to the cached table only after the insert
                // succeeds, so a failure leaves the cache untouched.
                DataRow dr = DataSetKpr.Tables["KPR"].NewRow();
                dr["XM"] = f.XingM;
                dr["DLM"] = f.LoginName;
                dr["PASSWORD"] = StaticLib.Encrypt(f.PassWord);
                dr["MMCZRQ"] = DateTime.Now;
                dr["KPRJS"] = f.JueS;
                dr["CJRQ"] = DateTime.Now;
                if (f.HeadFile != null)
                    dr["TX"] = f.HeadFile;
                
                string[] targetCoumnArray = new string[] { "XM", "DLM", "PASSWORD", "MMCZRQ", "KPRJS", "CJRQ", "TX" };
                try
				{
                    // The value returned from the insert becomes the row's KPRID, which both log
                    // entries below need.
                    dr["KPRID"] = Database.Instance.InsertIdentityRows(dr.Table, new DataRow[] { dr }, targetCoumnArray);

					string insertSql = Database.Instance.GetInsertCommandSqlString("KPR", targetCoumnArray, dr);
					KPLog insertLog = new KPLog("KPR", insertSql);
					// 带主键KPRID记录，数据恢复时备份中已有该开票人则不再插入
					insertLog.PrimaryKeys = new PrimaryKey[] { new PrimaryKey("KPRID", dr["KPRID"].ToString()) };
					Database.WriteSqlLog(insertLog);
					// Logs an insert that gives the new issuer every czb operation whose fxid
					// equals the logged-in issuer's id.
					Database.WriteSqlLog(new KPLog("kprqxgl", string.Format("insert into kprqxgl (kprid, qxcz) select {0}, czid from czb where fxid = {1}", (int)dr["KPRID"], ApplicationManager.Instance.LoginKPRID)));
                }
				catch (Exception ex)
				{
					// The message is looked up in the application's table by the enum value,
					// falling back to the exception text when that lookup is empty; delete and
					// edit do the same.
					string errorString = ApplicationManager.Instance.FindExcepInfosByKey(((int)ESysExcepInfos.新增开票人失败).ToString());
					if (errorString == string.Empty)
						errorString = ex.Message;
					StaticLib.PromptMsg(errorString, this.FindForm());
					StaticLib.WrtieErrorLog(ex.Message + "\r\n" + ex.StackTrace);
					return;
				}
                DataSetKpr.Tables["KPR"].Rows.Add(dr);
                // AcceptChanges marks the row unchanged so a later UpdateDataSet on this DataSet
                // does not insert it again.
                dr.AcceptChanges();
                LoadKprsControl();
            }
        }
        /// <summary>
        /// 类UserControlKpr的开票人删除事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void kpr_OnDelete(object sender, System.EventArgs e)
        {
            UserControlKpr Kpr = (UserControlKpr)sender;
            string deleteSqlStr = string.Format("Delete From KPR where KPRID = {0}", Kpr.KPRID);

            try
            {
                Database.Instance.ExecuteNonQuery(deleteSqlStr);
            }
			catch (Exception ex)
			{
				string errorString = ApplicationManager.Instance.FindExcepInfosByKey(((int)ESysExcepInfos.删除开票人失败).ToString());
				if (errorString == string.Empty)
					errorString = ex.Message;
				StaticLib.PromptMsg(errorString, this.FindForm());
				StaticLib.WrtieErrorLog(ex.Message + "\r\n" + ex.StackTrace);
				return;
            }
            // Logged only after the delete succeeded.
            Database.WriteSqlLog(new KPLog("KPR", deleteSqlStr));

            DataRow[] drs = datasetKpr.Tables["KPR"].Select("KPRID = " + Kpr.KPRID);
            if (drs.Length > 0)
                drs[0].Delete();
            // Without AcceptChanges the row would stay in Rows in the Deleted state, and reading
            // its fields during the rebuild would throw.
            datasetKpr.Tables["KPR"].AcceptChanges();
            LoadKprsControl();        
        }

        /// <summary>
        /// 修改开票员基本信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void kpr_OnEdit(object sender, System.EventArgs e)
        {
            UserControlKpr Kpr = (UserControlKpr)sender;
            //从库中保存的行开始修改，不覆盖别处（如密码保护）已保存的更改
            datasetKpr = Database.Instance.LoadTable("KPR");
            DataRow[] drs = datasetKpr.Tables["KPR"].Select("KPRID = " + Kpr.KPRID);
            if (drs.Length > 0)
            {
                DataRow dr = drs[0];
                // The card's values overwrite the freshly loaded row; MMCZRQ and CJRQ both take
                // the current time, and TX keeps its stored value when the card has no picture.
                dr["XM"] = Kpr.XingM;
                dr["DLM"] = Kpr.LoginName;
                dr["PASSWORD"] = StaticLib.Encrypt(Kpr.PassWord);
                dr["MMCZRQ"] = DateTime.Now;
                dr["KPRJS"] = Kpr.JueS;
                dr["CJRQ"] = DateTime.Now;
                if (Kpr.HeadFile != null)
                    dr["TX"] = Kpr.HeadFile;

                // Keeps the application's shown name and picture in step when the logged-in issuer
                // is edited; this happens before UpdateDataSet runs.
                if (Kpr.KPRID == ApplicationManager.Instance.LoginKPRID)
                {
                    ApplicationManager.Instance.LoginHead = Kpr.HeadFile;
                    ApplicationManager.Instance.LoginUserName = Kpr.XingM;
                }
                
                try
                {
                    Database.Instance.UpdateDataSet(datasetKpr, new string[] { "KPR" });
                }
				catch (Exception ex)
				{
					string errorString = ApplicationManager.Instance.FindExcepInfosByKey(((int)ESysExcepInfos.修改开票人失败).ToString());
					if (errorString == string.Empty)
						errorString = ex.Message;
					StaticLib.PromptMsg(errorString, this.FindForm());
					StaticLib.WrtieErrorLog(ex.Message + "\r\n" + ex.StackTrace);
					return;
				}

                // Picture bytes become a hexadecimal literal, so bytes 0x1A and 0xFF give 0x1AFF;
                // with no picture the logged statement sets TX to null.
                string headFileStr = "null";
                if (Kpr.HeadFile != null)
                {
                    headFileStr = "0x";
                    foreach (byte b in Kpr.HeadFile)
                        headFileStr += b.ToString("X2");
                }

                // A second DateTime.Now, formatted with the invariant culture and taken apart from
                // the values stored in the row.
                string opdate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                // The logged statement changes only the edited issuer's row, and both MMCZRQ and
                // CJRQ get one shared timestamp.
                string strSql = string.Format("update KPR set XM = '{0}', DLM = '{1}', PASSWORD = '{2}', MMCZRQ = '{3}', KPRJS = {4}, CJRQ = '{5}', TX = {6} where KPRID = {7}",
                                                dr["XM"].ToString(),
                                                dr["DLM"].ToString(),
                                                dr["PASSWORD"].ToString(),
                                                opdate,
                                                dr["KPRJS"].ToString(),
                                                opdate,
                                                headFileStr,
                                                Kpr.KPRID);

                KPLog kpLog = new KPLog("KPR", strSql);
                Database.WriteSqlLog(kpLog);



                // Setting the hosting form's DialogResult to Retry ends the settings dialog with
                // that result.
                if (Kpr.IsLoginKpr)
                {
                    this.FindForm().DialogResult = DialogResult.Retry;
                    StaticLib.PromptMsg("登录人的基本信息已更改， 需重新登录。");
                    FormMain.Instance.StartUpdator = true;
                    //主窗口在设置窗口返回Retry后自行关闭（Mono中在模式窗口里关闭主窗口会使消息循环无法结束）
                }
            }
        }
		#endregion
		
	}
}
