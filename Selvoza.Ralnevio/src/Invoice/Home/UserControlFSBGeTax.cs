/*
 * Shows a period code as a year plus a week number, with that week's start and end dates trimmed
 * away from SFJL records that cover either end. Setting ZC splits the code, reads the stored start
 * and end from the ZC table, adjusts them through CountZcKssjAndJzsj and writes them into the two
 * disabled date boxes. KSSJ and JSSJ then parse those boxes back into the first and last second of
 * the range.
 */
namespace Invoice.Home
{
    public class UserControlFSBGeTax : System.Windows.Forms.UserControl
    {
        System.Windows.Forms.TextBox textBoxJSSJ;
        System.Windows.Forms.Label label5;
        System.Windows.Forms.TextBox textBoxKSSJ;
        System.Windows.Forms.Label label4;
        System.Windows.Forms.Label labelYear;
        System.Windows.Forms.Label label1;
        System.Windows.Forms.Label label2;
        System.Windows.Forms.TextBox textBoxWeek;

        private System.ComponentModel.Container components = null;

        public UserControlFSBGeTax() {
            InitializeComponent();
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
            this.textBoxJSSJ = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.textBoxKSSJ = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.labelYear = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxWeek = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // textBoxJSSJ
            // 
            this.textBoxJSSJ.Enabled = false;
            this.textBoxJSSJ.Location = new System.Drawing.Point(91, 85);
            this.textBoxJSSJ.Name = "textBoxJSSJ";
            this.textBoxJSSJ.Size = new System.Drawing.Size(176, 21);
            this.textBoxJSSJ.TabIndex = 12;
            this.textBoxJSSJ.Text = "";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(35, 87);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(56, 16);
            this.label5.TabIndex = 11;
            this.label5.Text = "结束日期";
            // 
            // textBoxKSSJ
            // 
            this.textBoxKSSJ.Enabled = false;
            this.textBoxKSSJ.Location = new System.Drawing.Point(91, 53);
            this.textBoxKSSJ.Name = "textBoxKSSJ";
            this.textBoxKSSJ.Size = new System.Drawing.Size(176, 21);
            this.textBoxKSSJ.TabIndex = 10;
            this.textBoxKSSJ.Text = "";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(35, 55);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(56, 16);
            this.label4.TabIndex = 9;
            this.label4.Text = "开始日期";
            // 
            // labelYear
            // 
            this.labelYear.Location = new System.Drawing.Point(56, 27);
            this.labelYear.Name = "labelYear";
            this.labelYear.Size = new System.Drawing.Size(32, 16);
            this.labelYear.TabIndex = 13;
            this.labelYear.Text = "2012";
            this.labelYear.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(84, 27);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(36, 16);
            this.label1.TabIndex = 14;
            this.label1.Text = "年 第";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxWeek
            // 
            this.textBoxWeek.Location = new System.Drawing.Point(120, 25);
            this.textBoxWeek.Name = "textBoxWeek";
            this.textBoxWeek.ReadOnly = true;
            this.textBoxWeek.Size = new System.Drawing.Size(32, 21);
            this.textBoxWeek.TabIndex = 15;
            this.textBoxWeek.Text = "41";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(152, 27);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(21, 16);
            this.label2.TabIndex = 16;
            this.label2.Text = "周";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // UserControlFSBGeTax
            // 
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBoxWeek);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.labelYear);
            this.Controls.Add(this.textBoxJSSJ);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.textBoxKSSJ);
            this.Controls.Add(this.label4);
            this.Name = "UserControlFSBGeTax";
            this.Size = new System.Drawing.Size(304, 128);
            this.ResumeLayout(false);

        }
        #endregion Component Designer generated code

        public string ZC {
            get {
                return this.labelYear.Text + this.textBoxWeek.Text;
            }
            set {
                // Codes of four characters or fewer are ignored. For longer ones, the first four
                // characters go to the year label and the rest to the week box, so a six-character
                // code splits four and two.
                if (value.Length > 4) {
                    this.labelYear.Text = value.Substring(0, 4);
                    this.textBoxWeek.Text = value.Substring(4);

                    // Single quotes are doubled so the code stays one SQL string literal. If no
                    // row matches, the date boxes keep their previous text.
                    string commandText = "select KSSJ, JSSJ from ZC where ZC = '" + value.Replace("'", "''") + "'";
                    System.Data.OleDb.OleDbDataReader dataReader = Selvoza.Data.Database.Instance.ExecuteReader(commandText);
                    if (dataReader.Read()) {
                        System.DateTime kssj = (System.DateTime)dataReader["KSSJ"];
                        System.DateTime jzsj = (System.DateTime)dataReader["JSSJ"];

                        System.DateTime[] dtArr = CountZcKssjAndJzsj(kssj, jzsj);
                        kssj = dtArr[0];
                        jzsj = dtArr[1];

                        this.textBoxKSSJ.Text = kssj.ToString("yyyy年MM月dd日");
                        this.textBoxJSSJ.Text = jzsj.ToString("yyyy年MM月dd日");
                    }
                    dataReader.Close();
                }
            }
        }

        public System.DateTime KSSJ {
            get {
                // The appended midnight makes the start cover the whole first day. ParseExact
                // throws if the box is empty or not in this format.
                return System.DateTime.ParseExact(this.textBoxKSSJ.Text + " 00:00:00", "yyyy年MM月dd日 HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo);
            }
        }

        public System.DateTime JSSJ {
            get {
                // Appending 23:59:59 makes the end cover the whole last day.
                return System.DateTime.ParseExact(this.textBoxJSSJ.Text + " 23:59:59", "yyyy年MM月dd日 HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo);
            }
        }

        private System.DateTime[] CountZcKssjAndJzsj(System.DateTime kssj, System.DateTime jzsj) {
            try {
                // Both sides are compared as yyyy-MM-dd HH:mm:ss strings, whose text order matches
                // time order. Among records whose SSQS..SSQZ span covers the start, the latest
                // SSQZ is taken. If that SSQZ is the 10th, the start moves to the 11th. With no
                // match, Max yields DBNull and the start is kept.
                string commandText = string.Format("select Max(SSQZ) from SFJL where FORMAT(SSQS, 'yyyy-MM-dd HH:mm:ss') < '{0}' and FORMAT(SSQZ, 'yyyy-MM-dd HH:mm:ss') >= '{1}'", kssj.ToString("yyyy-MM-dd HH:mm:ss"), kssj.ToString("yyyy-MM-dd HH:mm:ss"));
                object value = Selvoza.Data.Database.Instance.ExecuteScalar2(commandText, null);
                if (value != System.DBNull.Value) kssj = ((System.DateTime)value).AddDays(1);

                // The earliest SSQS among records covering the end moves the end to the day before
                // it. The end is never allowed to fall before the start.
                commandText = string.Format("select Min(SSQS) from SFJL where FORMAT(SSQS, 'yyyy-MM-dd HH:mm:ss') < '{0}' and FORMAT(SSQZ, 'yyyy-MM-dd HH:mm:ss') >= '{1}'", jzsj.ToString("yyyy-MM-dd HH:mm:ss"), jzsj.ToString("yyyy-MM-dd HH:mm:ss"));
                value = Selvoza.Data.Database.Instance.ExecuteScalar2(commandText, null);
                if (value != System.DBNull.Value) {
                    jzsj = ((System.DateTime)value).AddDays(-1);
                    if (jzsj.CompareTo(kssj) < 0) jzsj = kssj;
                }

                return new System.DateTime[] { kssj, jzsj };
            }
            catch (System.Exception) {
                return null;
            }
        }
    } 
}
