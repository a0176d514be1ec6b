/*
 * Reads the ZC table once at construction and offers only weeks before the current application
 * week. Choosing a year fills the week list with that year's earlier weeks. Choosing a week looks
 * up its row and writes its KSSJ and JSSJ values into two disabled text boxes as formatted dates.
 * KSSJ and JSSJ parse those boxes back into DateTime values, so the format written by the week
 * handler and the parse format must stay identical.
 */
namespace Invoice.Home
{
    /// <summary>
    /// Lets the user pick a past year and week from the ZC table and shows that week's stored
    /// dates, untrimmed.
    /// </summary>
    public class UserControlFSSJGeTaxOldZC : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox comboBoxYear;
        private System.Windows.Forms.ComboBox comboBoxWeek;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textBoxKSSJ;
        private System.Windows.Forms.TextBox textBoxJSSJ;
        private System.Windows.Forms.Label label5;

        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Loaded once in the constructor; both combo boxes are filled from it.
        /// </summary>
        private System.Data.DataTable userControlDataTable;

        /// <summary>
        /// InitializeComponent must run first, because InitializeData adds items to comboBoxYear,
        /// which does not exist until then.
        /// </summary>
        public UserControlFSSJGeTaxOldZC() {
            InitializeComponent();
            InitializeData();
        }

        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.comboBoxYear = new System.Windows.Forms.ComboBox();
            this.comboBoxWeek = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.textBoxKSSJ = new System.Windows.Forms.TextBox();
            this.textBoxJSSJ = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(48, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(32, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "周次";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(168, 24);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(16, 16);
            this.label2.TabIndex = 1;
            this.label2.Text = "第";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(240, 24);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(16, 16);
            this.label3.TabIndex = 2;
            this.label3.Text = "周";
            // 
            // comboBoxYear
            // 
            this.comboBoxYear.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxYear.Location = new System.Drawing.Point(80, 22);
            this.comboBoxYear.Name = "comboBoxYear";
            this.comboBoxYear.Size = new System.Drawing.Size(80, 20);
            this.comboBoxYear.TabIndex = 3;
            this.comboBoxYear.SelectedIndexChanged += new System.EventHandler(this.comboBoxYear_SelectedIndexChanged);
            // 
            // comboBoxWeek
            // 
            this.comboBoxWeek.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxWeek.Location = new System.Drawing.Point(184, 22);
            this.comboBoxWeek.Name = "comboBoxWeek";
            this.comboBoxWeek.Size = new System.Drawing.Size(56, 20);
            this.comboBoxWeek.TabIndex = 4;
            this.comboBoxWeek.SelectedIndexChanged += new System.EventHandler(this.comboBoxWeek_SelectedIndexChanged);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(24, 56);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(56, 16);
            this.label4.TabIndex = 5;
            this.label4.Text = "开始日期";
            // 
            // textBoxKSSJ
            // 
            this.textBoxKSSJ.Enabled = false;
            this.textBoxKSSJ.Location = new System.Drawing.Point(80, 54);
            this.textBoxKSSJ.Name = "textBoxKSSJ";
            this.textBoxKSSJ.Size = new System.Drawing.Size(176, 21);
            this.textBoxKSSJ.TabIndex = 6;
            this.textBoxKSSJ.Text = "";
            // 
            // textBoxJSSJ
            // 
            this.textBoxJSSJ.Enabled = false;
            this.textBoxJSSJ.Location = new System.Drawing.Point(80, 82);
            this.textBoxJSSJ.Name = "textBoxJSSJ";
            this.textBoxJSSJ.Size = new System.Drawing.Size(176, 21);
            this.textBoxJSSJ.TabIndex = 8;
            this.textBoxJSSJ.Text = "";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(24, 84);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(56, 16);
            this.label5.TabIndex = 7;
            this.label5.Text = "结束日期";
            // 
            // UserControlFSSJGeTaxOldZC
            // 
            this.Controls.Add(this.textBoxJSSJ);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.textBoxKSSJ);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.comboBoxWeek);
            this.Controls.Add(this.comboBoxYear);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Name = "UserControlFSSJGeTaxOldZC";
            this.Size = new System.Drawing.Size(304, 128);
            this.ResumeLayout(false);

        }
        #endregion Component Designer generated code

        /// <summary>
        /// Needs a selected year (see ValidateData), otherwise Substring throws. "2012年" with week
        /// 41 gives "201241".
        /// </summary>
        public string ZC { 
            get {
                return this.comboBoxYear.Text.Substring(0, 4) + this.comboBoxWeek.Text;
            }
        }

        public System.DateTime KSSJ {
            get {
                // An empty box yields DateTime.MinValue instead of a parse failure.
                if (this.textBoxKSSJ.Text.Length == 0) return System.DateTime.MinValue; 
                // The box holds only a date in the form written by
                // comboBoxWeek_SelectedIndexChanged; appending midnight makes KSSJ the first
                // moment of the start day, and InvariantInfo keeps the parse independent of the
                // current culture.
                return System.DateTime.ParseExact(this.textBoxKSSJ.Text + " 00:00:00", "yyyy年MM月dd日 HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo);
            }
        }

        public System.DateTime JSSJ {
            get {
                if (this.textBoxJSSJ.Text.Length == 0) return System.DateTime.MinValue;
                // Appending 23:59:59 makes the range from KSSJ to JSSJ reach through the end day
                // to its last whole second.
                return System.DateTime.ParseExact(this.textBoxJSSJ.Text + " 23:59:59", "yyyy年MM月dd日 HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo);
            }
        }

        private void InitializeData() {
            // LoadTable returns a DataSet; its ZC table is kept for the later Select calls in both
            // selection handlers.
            this.userControlDataTable = Selvoza.Data.Database.Instance.LoadTable("ZC").Tables["ZC"];
            // With at most one ZC row both boxes are disabled, so ValidateData always fails.
            if (this.userControlDataTable.Rows.Count > 1) {      // 如果设置了过去的周次
                // The padding below shows that CurrWeekofYear renders as the four-digit year
                // followed by the week number, which has one digit for weeks below 10.
                string currZcValue = Selvoza.Data.ApplicationManager.Instance.CurrWeekofYear.ToString();
                // Pads a one-digit week, e.g. 20125 becomes 201205, so the numeric comparison
                // below lines up with six-digit codes.
                if (currZcValue.Length == 5) currZcValue = currZcValue.Insert(4, "0");
                // Only weeks before the current one; KSSJ DESC puts the newest years first.
                System.Data.DataRow[] dataRows = this.userControlDataTable.Select("Convert(ZC, 'System.Int32') < " + currZcValue, "KSSJ DESC");
                foreach (System.Data.DataRow dataRow in dataRows) {
                    string zcValue = dataRow["ZC"].ToString();
                    // The first four characters of a code are its year; the 年 suffix is stripped
                    // again with Substring(0, 4) by the year handler and the ZC property.
                    string zcYear = zcValue.Substring(0, 4) + "年";
                    // One entry per year, since many weeks share a year.
                    if (this.comboBoxYear.Items.Contains(zcYear)) {
                        continue; 
                    }
                    else {
                        this.comboBoxYear.Items.Add(zcYear);
                    }
                }
            }
            else this.comboBoxWeek.Enabled = this.comboBoxYear.Enabled = false;
        }

        /// <summary>
        /// Both a year and a week must be chosen; otherwise the user is prompted and false is
        /// returned.
        /// </summary>
        public bool ValidateData() {
            // An index of -1 means nothing is selected, which is also the state while the boxes
            // are disabled or right after the week list is cleared.
            if (this.comboBoxYear.SelectedIndex == -1 || this.comboBoxWeek.SelectedIndex == -1) {
                Selvoza.Lib.StaticLib.PromptMsg("请选择要申报的周次。");
                return false;
            }
            return true;
        }

        private void comboBoxYear_SelectedIndexChanged(object sender, System.EventArgs e) {
            // Clearing first keeps weeks of a previously chosen year from staying in the list.
            this.comboBoxWeek.Items.Clear();
            string year = this.comboBoxYear.Text.Substring(0, 4);
            // The prefix match selects every week code of the chosen year.
            string str = "ZC like '" + year + "%'"; 
            System.Data.DataRow[] dataRows = this.userControlDataTable.Select(str, "KSSJ DESC");

            int currYear = int.Parse(Selvoza.Data.ApplicationManager.Instance.CurrWeekofYear.ToString().Substring(0, 4));
            // The current code splits into year and week, e.g. 201241 gives 2012 and 41, and 20125
            // gives 2012 and 5; comparing as integers needs no padding here.
            int currWeek = int.Parse(Selvoza.Data.ApplicationManager.Instance.CurrWeekofYear.ToString().Substring(4));
            int yaer = int.Parse(year);
            foreach (System.Data.DataRow dataRow in dataRows) {
                // Trim keeps any spaces after the week digits out of the number and, below, out of
                // the list text.
                int week = int.Parse(dataRow["ZC"].ToString().Substring(4).Trim());
                // Same cut-off as InitializeData: the current and later weeks are left out.
                if (yaer > currYear || (currYear == yaer && week >= currWeek)) {
                    continue;
                }
                else {
                    this.comboBoxWeek.Items.Add(dataRow["ZC"].ToString().Substring(4).Trim());
                }
            }
        }

        private void comboBoxWeek_SelectedIndexChanged(object sender, System.EventArgs e) {
            string zc = this.comboBoxYear.Text.Substring(0, 4) + this.comboBoxWeek.Text;
            // The code is rebuilt the same way as the ZC property, and the first matching row is
            // used.
            System.Data.DataRow dataRow = this.userControlDataTable.Select("ZC = '" + zc + "'")[0];
            // This is the format KSSJ and JSSJ parse back, minus the time part they append.
            this.textBoxKSSJ.Text = ((System.DateTime)dataRow["KSSJ"]).ToString("yyyy年MM月dd日");
            this.textBoxJSSJ.Text = ((System.DateTime)dataRow["JSSJ"]).ToString("yyyy年MM月dd日");
        }
    }
}
