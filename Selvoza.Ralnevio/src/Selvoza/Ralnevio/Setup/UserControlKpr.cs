/*
 * Card control for one 开票人 that shows the login name, full name, role name and head image, with
 * links to edit, delete, change the image and set a password-protection question. Edits and delete
 * requests are reported to the parent through the OnEdit and OnDelete events, while the
 * password-protection answer is written straight to the KPR table. The role name is looked up in
 * DM_KPRJS, which is loaded when the control is created. Setting KPRID, LoginName or LoginedKPRJS
 * can hide the delete link, and none of them shows it again.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Selvoza.Data;
using Selvoza.Lib;

namespace Selvoza.Ralnevio.Setup
{
	/// <summary>
	/// UserControlKpr 的摘要说明。
	/// </summary>
	public class UserControlKpr : System.Windows.Forms.UserControl
	{
        #region   编辑    删除事件
        public event System.EventHandler OnDelete;
        public event System.EventHandler OnEdit;
        #endregion
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label labelLoginName;
        private System.Windows.Forms.Label labelXingM;
        private System.Windows.Forms.PictureBox pictureBoxHead;
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;
        private System.Windows.Forms.LinkLabel linkLabelDel;
        /// <summary>
        /// Role ID for this card, exposed through JueS, which returns it unchanged; it stays "2"
        /// until JueS is assigned.
        /// </summary>
        public  string strJsid="2";
        //strJsid:页面上显示的开票人角色ID
        private System.Data.DataTable tabKprjs = Database.Instance.LoadTable("DM_KPRJS").Tables[0];
        //存储 DM_KPRJS表，在页面显示的角色名称时使用。
        private bool isLoginKpr = false;
        //isLoginKpr:用于判断当前开票人是否登录过的开票人。供外部调用。
        private int intKprid = 0;
        //开票人ID:显示到窗体的 KPRID;供外部调用。
        private System.Windows.Forms.Label labelJueS;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.LinkLabel linkLabelMMBH;
        private System.Windows.Forms.LinkLabel linkLabelGGTX;
        private System.Windows.Forms.LinkLabel linkLabelUpdate;
        private byte[] bsHeadFile = null;
        private string strPassword = "";
		public UserControlKpr()
		{
			//
			// Windows.Forms 类撰写设计器支持所必需的
			//
			InitializeComponent();
		}

		/// <summary> 
		/// 清理所有正在使用的资源。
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

		#region 组件设计器生成的代码
		/// <summary> 
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
        {
            this.pictureBoxHead = new System.Windows.Forms.PictureBox();
            this.linkLabelGGTX = new System.Windows.Forms.LinkLabel();
            this.label1 = new System.Windows.Forms.Label();
            this.labelLoginName = new System.Windows.Forms.Label();
            this.labelXingM = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.linkLabelDel = new System.Windows.Forms.LinkLabel();
            this.linkLabelUpdate = new System.Windows.Forms.LinkLabel();
            this.labelJueS = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.linkLabelMMBH = new System.Windows.Forms.LinkLabel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBoxHead
            // 
            this.pictureBoxHead.Location = new System.Drawing.Point(1, 1);
            this.pictureBoxHead.Name = "pictureBoxHead";
            this.pictureBoxHead.Size = new System.Drawing.Size(79, 76);
            this.pictureBoxHead.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxHead.TabIndex = 0;
            this.pictureBoxHead.TabStop = false;
            // 
            // linkLabelGGTX
            // 
            this.linkLabelGGTX.Location = new System.Drawing.Point(8, 80);
            this.linkLabelGGTX.Name = "linkLabelGGTX";
            this.linkLabelGGTX.Size = new System.Drawing.Size(72, 21);
            this.linkLabelGGTX.TabIndex = 1;
            this.linkLabelGGTX.TabStop = true;
            this.linkLabelGGTX.Text = "更换头像";
            this.linkLabelGGTX.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.linkLabelGGTX.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelGGTX_LinkClicked);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(80, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(48, 21);
            this.label1.TabIndex = 2;
            this.label1.Text = "登录名:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelLoginName
            // 
            this.labelLoginName.AutoSize = true;
            this.labelLoginName.Location = new System.Drawing.Point(128, 10);
            this.labelLoginName.Name = "labelLoginName";
            this.labelLoginName.Size = new System.Drawing.Size(42, 17);
            this.labelLoginName.TabIndex = 3;
            this.labelLoginName.Text = "张三";
            this.labelLoginName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelXingM
            // 
            this.labelXingM.AutoSize = true;
            this.labelXingM.Location = new System.Drawing.Point(128, 34);
            this.labelXingM.Name = "labelXingM";
            this.labelXingM.Size = new System.Drawing.Size(42, 17);
            this.labelXingM.TabIndex = 5;
            this.labelXingM.Text = "张三";
            this.labelXingM.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(80, 32);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(48, 21);
            this.label4.TabIndex = 4;
            this.label4.Text = "姓  名:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(80, 56);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(48, 21);
            this.label6.TabIndex = 6;
            this.label6.Text = "角  色:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // linkLabelDel
            // 
            this.linkLabelDel.Location = new System.Drawing.Point(95, 80);
            this.linkLabelDel.Name = "linkLabelDel";
            this.linkLabelDel.Size = new System.Drawing.Size(36, 21);
            this.linkLabelDel.TabIndex = 8;
            this.linkLabelDel.TabStop = true;
            this.linkLabelDel.Text = "删除";
            this.linkLabelDel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.linkLabelDel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelDel_LinkClicked);
            // 
            // linkLabelUpdate
            // 
            this.linkLabelUpdate.Location = new System.Drawing.Point(152, 80);
            this.linkLabelUpdate.Name = "linkLabelUpdate";
            this.linkLabelUpdate.Size = new System.Drawing.Size(36, 21);
            this.linkLabelUpdate.TabIndex = 9;
            this.linkLabelUpdate.TabStop = true;
            this.linkLabelUpdate.Text = "修改";
            this.linkLabelUpdate.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.linkLabelUpdate.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelUpdate_LinkClicked);
            // 
            // labelJueS
            // 
            this.labelJueS.AutoSize = true;
            this.labelJueS.Location = new System.Drawing.Point(128, 59);
            this.labelJueS.Name = "labelJueS";
            this.labelJueS.Size = new System.Drawing.Size(42, 17);
            this.labelJueS.TabIndex = 10;
            this.labelJueS.Text = "张三";
            this.labelJueS.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.linkLabelDel);
            this.panel1.Controls.Add(this.pictureBoxHead);
            this.panel1.Controls.Add(this.labelJueS);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.label6);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.labelLoginName);
            this.panel1.Controls.Add(this.labelXingM);
            this.panel1.Controls.Add(this.linkLabelMMBH);
            this.panel1.Controls.Add(this.linkLabelUpdate);
            this.panel1.Controls.Add(this.linkLabelGGTX);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(205, 110);
            this.panel1.TabIndex = 11;
            // 
            // linkLabelMMBH
            // 
            this.linkLabelMMBH.Location = new System.Drawing.Point(118, 80);
            this.linkLabelMMBH.Name = "linkLabelMMBH";
            this.linkLabelMMBH.Size = new System.Drawing.Size(96, 21);
            this.linkLabelMMBH.TabIndex = 11;
            this.linkLabelMMBH.TabStop = true;
            this.linkLabelMMBH.Text = "密码保护(未设)";
            this.linkLabelMMBH.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.linkLabelMMBH.Visible = false;
            this.linkLabelMMBH.Click += new System.EventHandler(this.linkLabelMMBH_Click);
            this.linkLabelMMBH.Paint += new System.Windows.Forms.PaintEventHandler(this.linkLabelMMBH_Paint);
            // 
            // UserControlKpr
            // 
            this.Controls.Add(this.panel1);
            this.Name = "UserControlKpr";
            this.Size = new System.Drawing.Size(205, 110);
            this.Load += new System.EventHandler(this.UserControlKpr_Load);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

        private void linkLabelUpdate_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            FormKpr f = new FormKpr();
            f.Text ="修改开票人";
            f.XingM = this.XingM;
            f.LoginName = this.LoginName;
            f.PassWord = this.PassWord;
            f.HeadFile = this.HeadFile;
            f.JueS = this.JueS;
            // Tells the dialog whether this card belongs to the user who is logged in.
            f.IsLoginedKpr = isLoginKpr;
            if (f.ShowDialog(this.FindForm()) ==DialogResult.OK)
            {
                // Values are copied back only on OK; the HeadFile setter also reloads the picture
                // from the returned bytes.
                this.HeadFile = f.HeadFile;
                this.XingM = f.XingM;
                this.LoginName = f.LoginName;
                this.JueS = f.JueS;
                this.PassWord = f.PassWord;
                // The null check avoids an exception when no parent has subscribed.
                if (OnEdit != null)
                    this.OnEdit(this, null );
            }
        }

        public string LoginName
        {
            get { return this.labelLoginName.Text; }
            set {
                labelLoginName.Text  = value ;
                // Only the exact login name "admin" loses the delete link. If the logged-in role
                // is 0 or 1, the password-protection link is also shown. When a question already
                // exists, the link sits at 138 and "修改" at 95; when none exists, the longer "(未设)"
                // text moves them to 118 and 75.
                if (value == "admin")
                {
                    linkLabelDel.Visible = false;
                    if (ApplicationManager.Instance.LoginKPRJS == 0 || ApplicationManager.Instance.LoginKPRJS == 1)
                    {
                        bool hadExsit = HadSetMMBHQuestion(value);
                        linkLabelMMBH.Text = hadExsit ? "密码保护" : "密码保护(未设)";
                        linkLabelMMBH.Left = hadExsit ? 138 : 118;
                        linkLabelMMBH.Visible = true;
                        linkLabelUpdate.Left = hadExsit ? 95 : 75;
                    }
                }
            }
        }

        public string XingM
        {
            get { return this.labelXingM.Text; }
            set { labelXingM.Text =value; }
        }
        
        public string JueS
        {
            get { return strJsid.ToString();}
            set {
                strJsid = value;
                // The filter is built as "JSID = " + value, so the value "2" gives "JSID = 2". If
                // no row matches, the label keeps its previous text while strJsid still changes.
                System.Data.DataRow[] foundRow = tabKprjs.Select("JSID = " + value );
                if (foundRow.Length > 0) this.labelJueS.Text = foundRow[0]["JSMC"].ToString();
            }
        }

        public bool IsLoginKpr
        {
            get{ return isLoginKpr ; }
        }

        public int KPRID
        {
            get{ return intKprid ; }
            set { 
                intKprid = value;
                // A card whose ID matches the logged-in user's ID cannot be deleted and is marked
                // as the logged-in user; nothing resets either flag later.
                if (value == ApplicationManager.Instance.LoginKPRID)
                {
                    this.linkLabelDel.Visible = false;
                    this.isLoginKpr = true;
                }
            }
        }

        public string PassWord
        {
            get{return strPassword;}
            set{strPassword = value;}
        }

        private void linkLabelDel_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            // Only asks the user to confirm; the delete itself is left to the OnDelete subscriber.
            if (StaticLib.OptionMsg("请问是否删除该操作员") != DialogResult.Yes)
                return;
            //在父级窗体中执行该方法。
            if (OnDelete !=null )
                this.OnDelete(this, null );
        }

        private void linkLabelGGTX_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            //调用选择图片文件，赋值给该属性。
            OpenFileDialog f = new OpenFileDialog ();
            if(f.ShowDialog (this.FindForm ())==DialogResult.OK )
            {
                // The file is read twice: once for display and once for the bytes kept in
                // bsHeadFile. OnEdit is raised so the parent can save the new image.
                this.pictureBoxHead.Image = Image.FromFile (f.FileName );
                this.bsHeadFile =StaticLib.GenarateByteFromFile (f.FileName );
                if (OnEdit != null)
                    this.OnEdit(this, null );
            }
        }

        private void UserControlKpr_Load(object sender, System.EventArgs e)
        {
        }

        private void linkLabelMMBH_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            // "未设" never starts the text, so IndexOf > 0 detects the "(未设)" state. The word is
            // then drawn in red, vertically, at x 54 and y 2.5 over the link.
            if (this.linkLabelMMBH.Visible && linkLabelMMBH.Text.IndexOf("未设") > 0)
                e.Graphics.DrawString("未设", new Font("宋体", 9), new SolidBrush(Color.Red), 54, 2.5f, new StringFormat(StringFormatFlags.DirectionVertical));
        }

        private void linkLabelMMBH_Click(object sender, System.EventArgs e)
        {
            // The password is validated for this KPRID before the question dialog opens;
            // cancelling either dialog changes nothing.
            FormValidatePass f = new FormValidatePass();
            f.Kprid = KPRID;
            if (f.ShowDialog(FindForm()) == DialogResult.OK)
            {
                FormSetMMBH f1 = new FormSetMMBH();
                if (f1.ShowDialog(FindForm()) == DialogResult.OK)
                {
                    string mmbhwtid = f1.MMBHWTID;
                    string mmbhwtda = f1.MMBHWTDA;
                    // Single quotes in the answer are doubled, while the question ID is inserted
                    // without quotes.
                    string sql = string.Format("update KPR set MMWTID = {0}, MMWTDA = '{1}' where KPRID = {2}", mmbhwtid, (mmbhwtda ?? string.Empty).Replace("'", "''"), this.KPRID);
                    try
                    {
                        Database.Instance.ExecuteNonQuery(sql);
                    }
                    catch (Exception ex)
                    {
                        // Looks up a configured message for this error and falls back to the
                        // exception text when the lookup returns empty. It returns before the link
                        // text changes or the SQL log is written.
                        string errorInfo = ApplicationManager.Instance.FindExcepInfosByKey(Selvoza.Data.ESysExcepInfos.KPRWTSZERR.ToString("G"));
                        if (errorInfo == string.Empty) errorInfo = ex.Message;
                        StaticLib.PromptMsg(errorInfo, this.FindForm());
                        StaticLib.WrtieErrorLog(ex.Message + "\r\n" + ex.StackTrace);
                        return;
                    }
                    // Switches the link to the "set" layout the first time only, using the same
                    // positions as the LoginName setter.
                    if (linkLabelMMBH.Text.IndexOf("未设") > -1)
                    {
                        linkLabelMMBH.Text = "密码保护";
                        linkLabelMMBH.Left = 138;
                        linkLabelUpdate.Left = 95;
                    }
                    //日志
                    Selvoza.Data.DataKPLog.KPLog kplog = new Selvoza.Data.DataKPLog.KPLog("KPR", sql);
                    // The executed statement is logged only after the update succeeds.
                    Database.WriteSqlLog(kplog);
                }
            }
        }

        public byte[] HeadFile
        {
            get { return this.bsHeadFile; }
            set
            {
                // The bytes are stored even when decoding fails. A null or non-image value throws
                // inside the try, is only logged, and leaves the previous picture on screen.
                this.bsHeadFile = value;
                try
                {
                    this.pictureBoxHead.Image = Image.FromStream(new System.IO.MemoryStream(value));
                }
                catch (Exception ex)
                {
                    StaticLib.WriteLog(ex.Message);
                }
            }
        }

        public string LoginedKPRJS
        {
            set
            {
                // Write-only: any role other than "0" or "1" hides the delete link, and "0" or "1"
                // leave it as it is.
                if (value != "0" && value != "1")
                    linkLabelDel.Visible = false;
            }
        }

        private bool HadSetMMBHQuestion(string loginName)
        {
            string sql = string.Format("select MMWTID from KPR where DLM = '{0}'", (loginName ?? string.Empty).Replace("'", "''"));
            object objMMWTID = Selvoza.Data.Database.Instance.ExecuteScalar2(sql,null );
            // No matching row, or a row whose MMWTID is NULL, counts as not set.
            if (objMMWTID != null && objMMWTID != DBNull.Value)
                return true;
            else
                return false;
        }
	}
}
