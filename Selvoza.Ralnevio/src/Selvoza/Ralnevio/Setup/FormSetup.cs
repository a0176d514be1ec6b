/*
 * Runs a settings dialog in which a left column of tagged labels chooses which settings panel
 * fills the right area. Clicking a label highlights it, clears the right panel, maps the label's
 * Tag through a shared hashtable in CacheStore.CacheSlotD to an index, and adds the matching user
 * control. Each control is built on first use and reused afterwards. On load, labels are hidden
 * according to ApplicationManager flags and TypeUserGrant permissions, and then the topmost
 * visible label is selected. SettingsFilter can narrow the column to the one label whose Tag
 * equals a given key.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Selvoza.Data;

namespace Selvoza.Ralnevio.Setup
{
    public class FormSetup : System.Windows.Forms.Form
    {
        /// <summary>
        /// Holds the SettingsFilter value; "ALL" means the column is left unfiltered.
        /// </summary>
        private string strSzms = "ALL";
        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.Panel panelMain;
        private System.Windows.Forms.Panel panelRight;
        private System.Windows.Forms.Panel panelLeft;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Label labelQyxx;
        private System.Windows.Forms.Label labelJbsz;
        private System.Windows.Forms.Label labelKpjsz;
        private System.Windows.Forms.Label labelKprsz;
        private System.Windows.Forms.Label labelJsqxsz;
        private System.Windows.Forms.Label labelHpxmsz;
        private System.Windows.Forms.Label labelKhxxsz;
        private System.Windows.Forms.Label labelShxxsz;
        private System.Windows.Forms.Label labelDqkpzl;
        private System.Windows.Forms.Label labelKpxesz;//开票限额设置标签
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Cached settings panels, each null until its property getter first runs and then kept for
        /// the life of the form, so switching back to a page shows the same instance.
        /// </summary>
        private UserControlJbszDj usercontrolJbsz = null;
        private UserControlQyxx userControlQyxx = null;//企业用户控件
        private UserControlKprsz uKprsz = null;
        private UserControlZskpj uKpj = null;
        private UserControlHpxm uHp = null;
        private UserControlDqkpzl uKpzl = null;
        private UserControlFphdxx uFphd = null;
        private UserControlKPXESZ uKpxesz = null; //开票限额设置
        private UserControlKh uKh = null;
        /// <summary>
        /// Same control type as uKh; only the SHBZ value set in its getter (1 here, 0 for uKh)
        /// tells the two pages apart.
        /// </summary>
        private UserControlKh uSh = null;//商户信息设置
        private UserControlQxjssz uJs = null;


        /// <summary>
        /// The "all" test ignores case, but matching against a label Tag is exact and
        /// case-sensitive. A null value throws at ToLower. Any value other than "all" hides every
        /// non-matching label, so an unknown key hides the whole column and leaves the title
        /// unchanged. Setting "ALL" later does not re-show hidden labels. If this is set before the
        /// form is shown, FormSetup_Load still runs afterwards and may hide the chosen label.
        /// </summary>
        public string SettingsFilter
        {
            get
            {
                return strSzms;
            }
            set
            {
                strSzms = value;
                if (value.ToLower() != "all")
                {
                    for (int i = panelLeft.Controls.Count - 1; i >= 0; i--)
                    {
                        if (panelLeft.Controls[i].Tag.ToString() == value)
                        {
                            panelLeft.Controls[i].Visible = true;
                            // The dialog title takes the text of the single label left visible.
                            this.Text = panelLeft.Controls[i].Text;
                        }
                        else
                            panelLeft.Controls[i].Visible = false;
                    }
                }
            }
        }

        public FormSetup()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelBottom = new System.Windows.Forms.Panel();
            this.button1 = new System.Windows.Forms.Button();
            this.panelMain = new System.Windows.Forms.Panel();
            this.panelRight = new System.Windows.Forms.Panel();
            this.panelLeft = new System.Windows.Forms.Panel();
            this.labelDqkpzl = new System.Windows.Forms.Label();
            this.labelKpxesz = new System.Windows.Forms.Label();
            this.labelShxxsz = new System.Windows.Forms.Label();
            this.labelKhxxsz = new System.Windows.Forms.Label();
            this.labelHpxmsz = new System.Windows.Forms.Label();
            this.labelJsqxsz = new System.Windows.Forms.Label();
            this.labelKprsz = new System.Windows.Forms.Label();
            this.labelKpjsz = new System.Windows.Forms.Label();
            this.labelQyxx = new System.Windows.Forms.Label();
            this.labelJbsz = new System.Windows.Forms.Label();
            this.panelBottom.SuspendLayout();
            this.panelMain.SuspendLayout();
            this.panelLeft.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelBottom
            // 
            this.panelBottom.BackColor = System.Drawing.SystemColors.Control;
            this.panelBottom.Controls.Add(this.button1);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 382);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(594, 40);
            this.panelBottom.TabIndex = 0;
            // 
            // button1
            // 
            this.button1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button1.Location = new System.Drawing.Point(232, 8);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(80, 24);
            this.button1.TabIndex = 0;
            this.button1.Text = "关闭";
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.panelRight);
            this.panelMain.Controls.Add(this.panelLeft);
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMain.Location = new System.Drawing.Point(0, 0);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(594, 382);
            this.panelMain.TabIndex = 1;
            // 
            // panelRight
            // 
            this.panelRight.BackColor = System.Drawing.SystemColors.Control;
            this.panelRight.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelRight.Location = new System.Drawing.Point(120, 0);
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new System.Drawing.Size(474, 382);
            this.panelRight.TabIndex = 1;
            // 
            // panelLeft
            // 
            this.panelLeft.BackColor = System.Drawing.Color.White;
            this.panelLeft.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelLeft.Controls.Add(this.labelDqkpzl);
            this.panelLeft.Controls.Add(this.labelKpxesz);
            this.panelLeft.Controls.Add(this.labelShxxsz);
            this.panelLeft.Controls.Add(this.labelKhxxsz);
            this.panelLeft.Controls.Add(this.labelHpxmsz);
            this.panelLeft.Controls.Add(this.labelJsqxsz);
            this.panelLeft.Controls.Add(this.labelKprsz);
            this.panelLeft.Controls.Add(this.labelKpjsz);
            this.panelLeft.Controls.Add(this.labelQyxx);
            this.panelLeft.Controls.Add(this.labelJbsz);
            this.panelLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelLeft.Location = new System.Drawing.Point(0, 0);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(120, 382);
            this.panelLeft.TabIndex = 2;
            // 
            // labelDqkpzl
            // 
            this.labelDqkpzl.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.labelDqkpzl.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelDqkpzl.ForeColor = System.Drawing.Color.Black;
            this.labelDqkpzl.Location = new System.Drawing.Point(0, 220);
            this.labelDqkpzl.Name = "labelDqkpzl";
            this.labelDqkpzl.Size = new System.Drawing.Size(118, 24);
            this.labelDqkpzl.TabIndex = 9;
            this.labelDqkpzl.Tag = "DQKPZL";
            this.labelDqkpzl.Text = "当前开票种类";
            this.labelDqkpzl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelDqkpzl.Click += new System.EventHandler(this.labelKpjsz_Click);
            // 
            // labelKpxesz
            // 
            this.labelKpxesz.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.labelKpxesz.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelKpxesz.ForeColor = System.Drawing.Color.Black;
            this.labelKpxesz.Location = new System.Drawing.Point(0, 196);
            this.labelKpxesz.Name = "labelKpxesz";
            this.labelKpxesz.Size = new System.Drawing.Size(118, 24);
            this.labelKpxesz.TabIndex = 8;
            this.labelKpxesz.Tag = "KPXESZ";
            this.labelKpxesz.Text = "开票限额设置";
            this.labelKpxesz.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelKpxesz.Click += new System.EventHandler(this.labelKpjsz_Click);
            // 
            // labelShxxsz
            // 
            this.labelShxxsz.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.labelShxxsz.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelShxxsz.ForeColor = System.Drawing.Color.Black;
            this.labelShxxsz.Location = new System.Drawing.Point(0, 172);
            this.labelShxxsz.Name = "labelShxxsz";
            this.labelShxxsz.Size = new System.Drawing.Size(118, 24);
            this.labelShxxsz.TabIndex = 7;
            this.labelShxxsz.Tag = "SHXXSZ";
            this.labelShxxsz.Text = "商户信息设置";
            this.labelShxxsz.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelShxxsz.Click += new System.EventHandler(this.labelKpjsz_Click);
            // 
            // labelKhxxsz
            // 
            this.labelKhxxsz.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.labelKhxxsz.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelKhxxsz.ForeColor = System.Drawing.Color.Black;
            this.labelKhxxsz.Location = new System.Drawing.Point(0, 148);
            this.labelKhxxsz.Name = "labelKhxxsz";
            this.labelKhxxsz.Size = new System.Drawing.Size(118, 24);
            this.labelKhxxsz.TabIndex = 6;
            this.labelKhxxsz.Tag = "KHXXSZ";
            this.labelKhxxsz.Text = "客户信息设置";
            this.labelKhxxsz.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelKhxxsz.Click += new System.EventHandler(this.labelKpjsz_Click);
            // 
            // labelHpxmsz
            // 
            this.labelHpxmsz.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.labelHpxmsz.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelHpxmsz.ForeColor = System.Drawing.Color.Black;
            this.labelHpxmsz.Location = new System.Drawing.Point(0, 124);
            this.labelHpxmsz.Name = "labelHpxmsz";
            this.labelHpxmsz.Size = new System.Drawing.Size(118, 24);
            this.labelHpxmsz.TabIndex = 5;
            this.labelHpxmsz.Tag = "HPXMSZ";
            this.labelHpxmsz.Text = "货品项目设置";
            this.labelHpxmsz.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelHpxmsz.Click += new System.EventHandler(this.labelKpjsz_Click);
            // 
            // labelJsqxsz
            // 
            this.labelJsqxsz.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.labelJsqxsz.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelJsqxsz.ForeColor = System.Drawing.Color.Black;
            this.labelJsqxsz.Location = new System.Drawing.Point(0, 100);
            this.labelJsqxsz.Name = "labelJsqxsz";
            this.labelJsqxsz.Size = new System.Drawing.Size(118, 24);
            this.labelJsqxsz.TabIndex = 4;
            this.labelJsqxsz.Tag = "JSQXSZ";
            this.labelJsqxsz.Text = "角色权限设置";
            this.labelJsqxsz.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelJsqxsz.Click += new System.EventHandler(this.labelKpjsz_Click);
            // 
            // labelKprsz
            // 
            this.labelKprsz.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.labelKprsz.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelKprsz.ForeColor = System.Drawing.Color.Black;
            this.labelKprsz.Location = new System.Drawing.Point(0, 76);
            this.labelKprsz.Name = "labelKprsz";
            this.labelKprsz.Size = new System.Drawing.Size(118, 24);
            this.labelKprsz.TabIndex = 3;
            this.labelKprsz.Tag = "KPRSZ";
            this.labelKprsz.Text = "开票人设置";
            this.labelKprsz.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelKprsz.Click += new System.EventHandler(this.labelKpjsz_Click);
            // 
            // labelKpjsz
            // 
            this.labelKpjsz.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.labelKpjsz.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelKpjsz.ForeColor = System.Drawing.Color.Black;
            this.labelKpjsz.Location = new System.Drawing.Point(0, 52);
            this.labelKpjsz.Name = "labelKpjsz";
            this.labelKpjsz.Size = new System.Drawing.Size(118, 24);
            this.labelKpjsz.TabIndex = 2;
            this.labelKpjsz.Tag = "KPJSZ";
            this.labelKpjsz.Text = "开票机设置";
            this.labelKpjsz.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelKpjsz.Click += new System.EventHandler(this.labelKpjsz_Click);
            // 
            // labelQyxx
            // 
            this.labelQyxx.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.labelQyxx.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelQyxx.ForeColor = System.Drawing.Color.Black;
            this.labelQyxx.Location = new System.Drawing.Point(0, 28);
            this.labelQyxx.Name = "labelQyxx";
            this.labelQyxx.Size = new System.Drawing.Size(118, 24);
            this.labelQyxx.TabIndex = 1;
            this.labelQyxx.Tag = "QYXX";
            this.labelQyxx.Text = "企业信息";
            this.labelQyxx.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelQyxx.Click += new System.EventHandler(this.labelKpjsz_Click);
            // 
            // labelJbsz
            // 
            this.labelJbsz.BackColor = System.Drawing.Color.White;
            this.labelJbsz.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelJbsz.Location = new System.Drawing.Point(0, 0);
            this.labelJbsz.Name = "labelJbsz";
            this.labelJbsz.Size = new System.Drawing.Size(118, 28);
            this.labelJbsz.TabIndex = 0;
            this.labelJbsz.Tag = "JBSZ";
            this.labelJbsz.Text = "基 本 设 置    ";
            this.labelJbsz.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelJbsz.Click += new System.EventHandler(this.labelKpjsz_Click);
            // 
            // FormSetup
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(594, 422);
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.panelBottom);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSetup";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "设置- eTax@SH 电脑开票";
            this.Load += new System.EventHandler(this.FormSetup_Load);
            this.panelBottom.ResumeLayout(false);
            this.panelMain.ResumeLayout(false);
            this.panelLeft.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Reads DJKPBZ and ZJBZ once, at creation, turning the value 1 into true and anything else
        /// into false; later changes in ApplicationManager do not reach an already built panel.
        /// </summary>
        private UserControlJbszDj UsercontrolJBSZ
        {
            get
            {
                if (usercontrolJbsz == null)
                {
                    usercontrolJbsz = new UserControlJbszDj();
                    usercontrolJbsz.Dock = DockStyle.Fill;
                    usercontrolJbsz.DJKPBZ = ApplicationManager.Instance.DJKPBZ == 1 ? true : false;
                    usercontrolJbsz.ZJBZ = ApplicationManager.Instance.ZJBZ == 1 ? true : false;
                }
                return usercontrolJbsz;
            }
        }

        private UserControlQyxx UQyxx
        {
            get
            {
                if (userControlQyxx == null)
                {
                    userControlQyxx = new UserControlQyxx();
                    userControlQyxx.Dock = DockStyle.Fill;
                }
                return userControlQyxx;
            }
        }

        private UserControlKprsz UKprsz
        {
            get
            {
                if (uKprsz == null)
                {
                    uKprsz = new UserControlKprsz();
                    uKprsz.Dock = DockStyle.Fill;
                }
                return uKprsz;
            }
        }

        private UserControlZskpj UKpjsz
        {
            get
            {
                if (uKpj == null)
                {
                    uKpj = new UserControlZskpj();
                    uKpj.Dock = DockStyle.Fill;
                }
                return uKpj;
            }
        }

        private UserControlHpxm UHp
        {
            get
            {
                if (uHp == null)
                {
                    uHp = new UserControlHpxm();
                    // Only this panel has HeadVisable set, on its first creation.
                    uHp.HeadVisable = true;
                    uHp.Dock = DockStyle.Fill;
                }
                return uHp;
            }
        }

        private UserControlDqkpzl UKpzl
        {
            get
            {
                if (uKpzl == null)
                {
                    uKpzl = new UserControlDqkpzl();
                    uKpzl.Dock = DockStyle.Fill;
                }
                return uKpzl;
            }
        }

        private UserControlFphdxx UFphd
        {
            get
            {
                if (uFphd == null)
                {
                    uFphd = new UserControlFphdxx();
                    uFphd.Dock = DockStyle.Fill;
                }
                return uFphd;
            }
        }
        private UserControlKPXESZ UKpxesz
        {
            get
            {
                if (uKpxesz == null)
                {
                    uKpxesz = new UserControlKPXESZ();
                    uKpxesz.Dock = DockStyle.Fill;
                }
                return uKpxesz;
            }
        }

        private UserControlKh UKh
        {
            get
            {
                if (uKh == null)
                {
                    uKh = new UserControlKh();
                    uKh.Dock = DockStyle.Fill;
                    // SHBZ 0 makes this instance the customer page, versus 1 in USh.
                    uKh.SHBZ = 0;
                }
                return uKh;
            }
        }
        private UserControlKh USh
        {
            get
            {
                if (uSh == null)
                {
                    uSh = new UserControlKh();
                    uSh.Dock = DockStyle.Fill;
                    uSh.SHBZ = 1;
                }
                return uSh;
            }
        }
        private UserControlQxjssz UJs
        {
            get
            {
                if (uJs == null)
                {
                    uJs = new UserControlQxjssz();
                    uJs.Dock = DockStyle.Fill;
                }
                return uJs;
            }
        }

        #region 事件
        /// <summary>
        /// Hiding runs in two passes, first by application flags and then by permissions. Both
        /// passes only set Visible to false and never back to true, so a label hidden by either
        /// pass stays hidden.
        /// </summary>
        private void FormSetup_Load(object sender, System.EventArgs e)
        {
            // The invoicing-machine label stays only when both DJKPBZ and ZJBZ equal 1.
            if (ApplicationManager.Instance.DJKPBZ == 1 && ApplicationManager.Instance.ZJBZ == 1)
            { }
			else
				labelKpjsz.Visible = false;
			if (ApplicationManager.Instance.DKDWBZ != 1)
				labelShxxsz.Visible = false;
			#region 权限
			// Each QX permission controls one label; a missing grant hides it.
			if (!TypeUserGrant.Instance[EAuthority.QX001])
				labelJbsz.Visible = false;
			if (!TypeUserGrant.Instance[EAuthority.QX002])
				labelKpjsz.Visible = false;
			if (!TypeUserGrant.Instance[EAuthority.QX003])
				labelKprsz.Visible = false;
			if (!TypeUserGrant.Instance[EAuthority.QX004])
				labelJsqxsz.Visible = false;
			if (!TypeUserGrant.Instance[EAuthority.QX005])
				labelHpxmsz.Visible = false;
			if (!TypeUserGrant.Instance[EAuthority.QX006])
				labelKhxxsz.Visible = false;
			// The merchant and limit pages are also hidden in the BoolQNMYVer or BoolSysLimitVer
			// variants, while the invoice-type page is hidden only for BoolQNMYVer.
			if (!TypeUserGrant.Instance[EAuthority.QX007] || ApplicationManager.Instance.BoolQNMYVer || ApplicationManager.Instance.BoolSysLimitVer)
				labelShxxsz.Visible = false;
			if (!TypeUserGrant.Instance[EAuthority.QX008] || ApplicationManager.Instance.BoolQNMYVer || ApplicationManager.Instance.BoolSysLimitVer)
				labelKpxesz.Visible = false;
			if (!TypeUserGrant.Instance[EAuthority.QX009] || ApplicationManager.Instance.BoolQNMYVer)
				labelDqkpzl.Visible = false;
			#endregion
			// Labels docked to Top with a higher collection index sit higher, so walking down from
			// the last index reaches them top to bottom: labelJbsz, index 9, is at y 0. If every
			// label is hidden, nothing is selected and the right panel stays empty.
			for (int i = panelLeft.Controls.Count - 1; i > -1; i--)
            {
                if (panelLeft.Controls[i].Visible)
                {
                    // Simulates a click; null EventArgs is fine because the handler never reads e.
                    labelKpjsz_Click(panelLeft.Controls[i], null);
                    break;
                }
            }
        }

        /// <summary>
        /// Shared Click handler for all ten labels in panelLeft. It relies on sender being a Label
        /// whose Tag is one of the keys below.
        /// </summary>
        private void labelKpjsz_Click(object sender, System.EventArgs e)
        {
            // The tag-to-index map is built once and stored in CacheStore.CacheSlotD, so later
            // instances of this form reuse it. If that slot was already filled elsewhere, its
            // contents are used as they are.
            if (CacheStore.CacheSlotD == null)
            {
                // Initial capacity 20 with load factor 0.5 for the ten entries.
                System.Collections.Hashtable ht = new System.Collections.Hashtable(20, .5f);
                ht.Add("JBSZ", 0);
                ht.Add("QYXX", 1);
                ht.Add("KPRSZ", 2);
                ht.Add("KPJSZ", 3);
                ht.Add("DQKPZL", 4);
                ht.Add("HPXMSZ", 5);
                ht.Add("KHXXSZ", 6);
                ht.Add("SHXXSZ", 7);
                ht.Add("KPXESZ", 8);//开票限额设置
                ht.Add("JSQXSZ", 9);
                CacheStore.CacheSlotD = ht;
            }
            Label lb = (Label)sender;

            // Repaints every label: the clicked one gets the caption colour with white text, and
            // all others become white with black text, including those first drawn with
            // ControlLightLight.
            foreach (Control c in panelLeft.Controls)
            {
                if (c != lb)
                {
                    c.BackColor = Color.White;
                    c.ForeColor = Color.Black;
                }
                else
                {
                    c.BackColor = SystemColors.ActiveCaption;
                    c.ForeColor = Color.White;
                }
            }
            // Clear only detaches the previous panel; its cached field still holds it, so it is
            // neither rebuilt nor lost.
            panelRight.Controls.Clear();

            string tag = lb.Tag.ToString();
            // A Tag missing from the map gives null from the Hashtable indexer, and then no panel
            // is added.
            object index = tag != null ? CacheStore.CacheSlotD[tag] : null;
            if (index != null)
            {
                // The unboxing cast needs the stored values to be boxed ints, as the map above
                // stores them. For example, "HPXMSZ" gives 5, which adds UHp and reloads its data.
                switch ((int)index)
                {
                    case 0:
                        panelRight.Controls.Add(UsercontrolJBSZ);
                        break;
                    case 1:
                        panelRight.Controls.Add(UQyxx);
                        break;
                    case 2:
                        panelRight.Controls.Add(UKprsz);
                        break;
                    case 3:
                        panelRight.Controls.Add(UKpjsz);
                        break;
                    case 4:
                        panelRight.Controls.Add(UKpzl);
                        break;
                    // Cases 5 to 7 call RefreshData on every selection, so those lists reload each
                    // time, while the other panels keep whatever state they had.
                    case 5:
                        panelRight.Controls.Add(UHp);
                        UHp.RefreshData();
                        break;
                    case 6:
                        panelRight.Controls.Add(UKh);
                        UKh.RefreshData();
                        break;
                    case 7:
                        panelRight.Controls.Add(USh);
                        USh.RefreshData();
                        break;
                    case 8:
                        panelRight.Controls.Add(UKpxesz);
                        break;
                    case 9:
                        panelRight.Controls.Add(UJs);
                        break;
                    default: break;
                }
            }
            // Focus returns to the clicked label after its panel has been swapped in.
            lb.Focus();
        }
        #endregion
    }
}
