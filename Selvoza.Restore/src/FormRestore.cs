/*
 * Restores the program's database from a zip backup and then brings it up to date. buttonOk_Click
 * checks that the chosen file holds the database file and asks for confirmation. It then unzips
 * the backup into the data directory, and UpdateDatabase runs any versioned SQL scripts embedded
 * in the installer assembly that are newer than the stored SJKBBH. Next, monthly kplog files under
 * the Log folder are replayed record by record through UpdateDataBase, HandleKpLog and
 * ExcuteKpLogNode. Every database call goes through the shared Database.Instance, and the form's
 * close ends the application.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;
using System.Xml;
using System.IO;
using System.Reflection;
using Selvoza.Lib;
using Selvoza.Lib.Zip;
using Selvoza.Data;

namespace Selvoza.Restore
{
        /// <summary>
        /// The form is also the program's entry point through Main, so the restore runs as its own
        /// process, and closing this form ends that process.
        /// </summary>
        public class FormRestore : System.Windows.Forms.Form
        {
                private System.Windows.Forms.Button buttonLl;
                private System.Windows.Forms.Label label4;
                private System.Windows.Forms.Label label3;
                /// <summary>
                /// MaxLength limits only what is typed; a path chosen through buttonLl is assigned
                /// in code and may be longer.
                /// </summary>
                private System.Windows.Forms.TextBox textBoxFileName;
                private System.Windows.Forms.Label label2;
                private System.Windows.Forms.Panel panel1;
                private System.Windows.Forms.Button buttonOk;
                private System.Windows.Forms.Button buttonCancel;

                /// <summary>
                ///  必需的设计器变量。
                /// </summary>
                private System.ComponentModel.Container components = null;

                public FormRestore()
                {
                        // Builds the controls and hooks the Click and Closed handlers that drive
                        // the whole restore.
                        InitializeComponent();
                }

                /// <summary> 
                ///  清理所有正在使用的资源。
                /// </summary>
                protected override void Dispose(bool disposing)
                {
                        // Managed child objects are released only on an explicit Dispose; the
                        // finalizer path skips them.
                        if (disposing)
                        {
                                if (components != null)
                                {
                                        components.Dispose();
                                }
                        }
                        // The base form disposes its controls, including the panel and progress
                        // bar.
                        base.Dispose(disposing);
                }

                #region Windows 窗体设计器生成的代码
                /// <summary>
                ///  设计器支持所需的方法 - 不要使用代码编辑器
                ///  修改此方法的内容。
                /// </summary>
                private void InitializeComponent()
                {
                        System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormRestore));
                        this.buttonLl = new System.Windows.Forms.Button();
                        this.label4 = new System.Windows.Forms.Label();
                        this.label3 = new System.Windows.Forms.Label();
                        this.textBoxFileName = new System.Windows.Forms.TextBox();
                        this.label2 = new System.Windows.Forms.Label();
                        this.panel1 = new System.Windows.Forms.Panel();
                        this.buttonOk = new System.Windows.Forms.Button();
                        this.buttonCancel = new System.Windows.Forms.Button();
                        this.label6 = new System.Windows.Forms.Label();
                        this.progressBar1 = new System.Windows.Forms.ProgressBar();
                        this.panel1.SuspendLayout();
                        this.SuspendLayout();
                        // 
                        // buttonLl
                        // 
                        this.buttonLl.Location = new System.Drawing.Point(315, 135);
                        this.buttonLl.Name = "buttonLl";
                        this.buttonLl.Size = new System.Drawing.Size(48, 24);
                        this.buttonLl.TabIndex = 112;
                        this.buttonLl.Text = "浏览";
                        this.buttonLl.Click += new System.EventHandler(this.buttonLl_Click);
                        // 
                        // label4
                        // 
                        this.label4.ForeColor = System.Drawing.Color.Red;
                        this.label4.Location = new System.Drawing.Point(16, 36);
                        this.label4.Name = "label4";
                        this.label4.Size = new System.Drawing.Size(352, 32);
                        this.label4.TabIndex = 111;
                        this.label4.Text = "   数据恢复是将备份数据覆盖现有的数据。恢复后现有数据将永久丢失，无法找回！";
                        this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                        // 
                        // label3
                        // 
                        this.label3.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
                        this.label3.Location = new System.Drawing.Point(16, 4);
                        this.label3.Name = "label3";
                        this.label3.Size = new System.Drawing.Size(136, 32);
                        this.label3.TabIndex = 110;
                        this.label3.Text = "数据恢复";
                        this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                        // 
                        // textBoxFileName
                        // 
                        this.textBoxFileName.Location = new System.Drawing.Point(96, 137);
                        this.textBoxFileName.MaxLength = 15;
                        this.textBoxFileName.Name = "textBoxFileName";
                        this.textBoxFileName.Size = new System.Drawing.Size(216, 21);
                        this.textBoxFileName.TabIndex = 106;
                        this.textBoxFileName.Text = "";
                        // 
                        // label2
                        // 
                        this.label2.Location = new System.Drawing.Point(8, 136);
                        this.label2.Name = "label2";
                        this.label2.Size = new System.Drawing.Size(88, 23);
                        this.label2.TabIndex = 108;
                        this.label2.Text = "备份文件名:";
                        this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
                        // 
                        // panel1
                        // 
                        this.panel1.Controls.Add(this.progressBar1);
                        this.panel1.Controls.Add(this.buttonOk);
                        this.panel1.Controls.Add(this.buttonCancel);
                        this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
                        this.panel1.Location = new System.Drawing.Point(0, 172);
                        this.panel1.Name = "panel1";
                        this.panel1.Size = new System.Drawing.Size(394, 40);
                        this.panel1.TabIndex = 107;
                        // 
                        // buttonOk
                        // 
                        this.buttonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Bottom)));
                        this.buttonOk.Location = new System.Drawing.Point(257, 8);
                        this.buttonOk.Name = "buttonOk";
                        this.buttonOk.Size = new System.Drawing.Size(64, 24);
                        this.buttonOk.TabIndex = 11;
                        this.buttonOk.Text = "恢复";
                        this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
                        // 
                        // buttonCancel
                        // 
                        this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Bottom)));
                        this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                        this.buttonCancel.Location = new System.Drawing.Point(325, 8);
                        this.buttonCancel.Name = "buttonCancel";
                        this.buttonCancel.Size = new System.Drawing.Size(64, 24);
                        this.buttonCancel.TabIndex = 12;
                        this.buttonCancel.Text = "取消(&C)";
                        this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
                        // 
                        // label6
                        // 
                        this.label6.ForeColor = System.Drawing.SystemColors.ControlDark;
                        this.label6.Location = new System.Drawing.Point(24, 72);
                        this.label6.Name = "label6";
                        this.label6.Size = new System.Drawing.Size(344, 48);
                        this.label6.TabIndex = 114;
                        this.label6.Text = "  系统每月结转时都会做一次数据备份，备份文件位于本软件安装目录下的”Backup”目录中。";
                        this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                        // 
                        // progressBar1
                        // 
                        this.progressBar1.Location = new System.Drawing.Point(8, 14);
                        this.progressBar1.Name = "progressBar1";
                        this.progressBar1.Size = new System.Drawing.Size(152, 16);
                        this.progressBar1.TabIndex = 13;
                        // 
                        // FormRestore
                        // 
                        this.AcceptButton = this.buttonCancel;
                        this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
                        this.CancelButton = this.buttonCancel;
                        this.ClientSize = new System.Drawing.Size(394, 212);
                        this.Controls.Add(this.label6);
                        this.Controls.Add(this.buttonLl);
                        this.Controls.Add(this.label4);
                        this.Controls.Add(this.label3);
                        this.Controls.Add(this.textBoxFileName);
                        this.Controls.Add(this.label2);
                        this.Controls.Add(this.panel1);
                        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
                        this.Icon = ApplicationManager.Instance.LogoIcon;
                        this.MaximizeBox = false;
                        this.MinimizeBox = false;
                        this.Name = "FormRestore";
                        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
                        this.Text = "数据恢复";
                        this.Closed += new System.EventHandler(this.FormRestore_Closed);
                        this.panel1.ResumeLayout(false);
                        this.ResumeLayout(false);

                }
                #endregion

                /// <summary>
                /// 应用程序的主入口点。
                /// </summary>
                [STAThread]
                static void Main()
                {
                        // Runs the message loop until FormRestore_Closed calls Application.Exit.
                        Application.Run(new FormRestore());
                }

                private void buttonLl_Click(object sender, System.EventArgs e)
                {
                        // The dialog has no filter, so any file can be chosen; IsBackupFile
                        // rejects non-backups later, in buttonOk_Click.
                        OpenFileDialog open = new OpenFileDialog();
                        DialogResult result = open.ShowDialog();
                        if (result == DialogResult.OK)
                        {
                                // FileName is the full path, which is what File.Exists and the
                                // unzip step need.
                                this.textBoxFileName.Text = open.FileName;
                        }
                }

                //更新数据库结构
                public void UpdateDatabase(out bool updateSuccess)
                {
                        // Stays false only if an exception escapes this method; every normal
                        // return sets it true.
                        updateSuccess = false;
                        string installerPath = Path.Combine(Application.StartupPath, "Selvoza.Ralnevio.Installer.dll");
                        // Without the installer DLL there are no upgrade scripts, so the restored
                        // schema is accepted as it is.
                        if (!File.Exists(installerPath))
                        {
                                updateSuccess = true;
                                return;
                        }

                        // -1 means the version row was not found, so every script whose XH is 0 or
                        // more is applied; a NULL SJKBBH counts as version 0.
                        int sjkbbh = -1;
                        // Records whether an XT_RJXX row exists, which chooses UPDATE or INSERT
                        // when the new version number is written.
                        bool modifyKind = false;
                        string sql = "SELECT SJKBBH FROM XT_RJXX";
                        try
                        {
                                // A failure here, such as a missing table, is caught below. The
                                // method then goes on with sjkbbh at -1 and modifyKind false, so
                                // every script runs and the version row is inserted.
                                OleDbDataReader dr = Database.Instance.ExecuteReader(sql);
                                if (dr.Read())
                                {
                                        modifyKind = true;
                                        object obj = dr["SJKBBH"];
                                        if (obj != DBNull.Value)
                                                sjkbbh = StaticLib.ToInt("" + obj);
                                        else
                                                sjkbbh = 0;
                                }
                                dr.Close();
                        }
                        catch (System.Exception)
                        {
                                // Success is set here, but execution still continues into the
                                // script loop rather than returning.
                                updateSuccess = true;
                        }

                        //保留原始版本号
                        int oldSjkbbh = sjkbbh;

                        // The scripts and their index are manifest resources of this assembly, not
                        // files on disk.
                        Assembly installerDLL = Assembly.LoadFile(installerPath);
                        XmlDocument xmldoc = new XmlDocument();
                        // The index lists Row elements, each with an XH version number and a
                        // FILENAME naming another embedded resource.
                        xmldoc.Load(installerDLL.GetManifestResourceStream("Selvoza.Ralnevio.Installer.Update.SQLFileList.xml"));
                        bool first = false;
                        foreach(XmlNode xmlNode in xmldoc.DocumentElement.SelectNodes("/SQLFileList/Row"))
                        {
                                // Rows are compared with the running version. Example: with stored
                                // version 5 and rows XH 3 to 8 in order, only 6, 7 and 8 run. A
                                // row listed after a higher XH is also skipped.
                                int newSjkbbh = int.Parse(xmlNode.Attributes["XH"].Value);
                                if (newSjkbbh <= sjkbbh)
                                {
                                        continue;
                                }

                                ArrayList sqlList = new ArrayList();
                                Stream filestream = installerDLL.GetManifestResourceStream(string.Format("Selvoza.Ralnevio.Installer.Update.Files.{0}", xmlNode.Attributes["FILENAME"].Value));
                                // Script resources are decoded with the system's default ANSI code
                                // page.
                                StreamReader sr = new StreamReader(filestream,System.Text.Encoding.Default);
                                // Splits the script into single statements in sqlList; the version
                                // write is appended after them.
                                GetAccessSQLS(sr.ReadToEnd(), sqlList);

                                // Only before the first applied script is the database copied into
                                // DBUpdate and zipped as DB_KP.zip, then the loose copy is
                                // deleted. If no script applies, no snapshot is made.
                                if (!first)
                                {
                                        ArrayList filelist = new ArrayList();
                                        string folder = Path.Combine(Application.StartupPath, "DBUpdate");
                                        if (!Directory.Exists(folder)) Directory.CreateDirectory(folder);
                                        string mdbFileName = Path.Combine(folder, "DB_KP.mdb");
                                        File.Copy(Path.Combine(Application.StartupPath, "Data\\DB_KP.mdb"), mdbFileName, true);
                                        filelist.Add(mdbFileName);
                                        string zipFileName = Path.Combine(folder, "DB_KP.zip");
                                        ZipUtility.ZipFiles(filelist, zipFileName);
                                        File.Delete(mdbFileName);
                                }

                                // The running version moves forward, so later rows are compared
                                // against the newest applied number.
                                sjkbbh = newSjkbbh;
                                if (modifyKind)
                                {
                                        // Reaching version 7 also stamps GXRQ with the current
                                        // time; other versions change only SJKBBH.
                                        if (sjkbbh == 7)
                                                sql = "UPDATE XT_RJXX SET SJKBBH="+ sjkbbh + ", GXRQ = NOW()";
                                        else
                                                sql = "UPDATE XT_RJXX SET SJKBBH=" + sjkbbh;
                                }
                                else
                                {
                                        if (sjkbbh == 7)
                                                sql = "INSERT INTO XT_RJXX(ID, SJKBBH, GXRQ) VALUES(0, " + sjkbbh + ", NOW())";
                                        else
                                                sql = "INSERT INTO XT_RJXX(ID, SJKBBH) VALUES(0, " + sjkbbh + ")";
                                }
                                // The version write is the last statement of this script's batch,
                                // so it runs after the script's own statements.
                                sqlList.Add(sql);

                                Database.Instance.ExecuteNonQuery(sqlList);
                                // Once a row has been inserted, later scripts must update it
                                // instead of inserting a second row with ID 0.
                                modifyKind = true;
                                first = true;
                                updateSuccess = true;
                        }

                        // Also set when no script was newer, so the caller's wait loop ends at
                        // once.
                        updateSuccess = true;
                }

                //根据数据库结构的更新生成更新列表
                private void GetAccessSQLS(string sqlString, ArrayList sqlList)
                {
                        // Turns script text into statements. A line equal to "go" (any case) ends
                        // a statement and is dropped, while a line ending in ';' ends a statement
                        // and is kept. Example: "CREATE TABLE T (A INT)" then "GO" gives one
                        // entry, "CREATE TABLE T (A INT)" plus a newline.
                        StringReader sr = new StringReader(sqlString);
                        StringWriter st = new StringWriter();
                        //重新生成
                        while (sr.Peek() > -1)
                        {
                                // Trim with an empty char array removes white space from both
                                // ends.
                                string s = sr.ReadLine().TrimEnd(new char[] { }).TrimStart(new char[] { });
                                // Blank lines are skipped before indexing s, so s[s.Length - 1]
                                // below never sees an empty string.
                                if (s.Length == 0) continue;
                                if (s.Length > 1 && s.Substring(0, 2) == "/*") continue;
                                if (s.ToLower() != "go") st.WriteLine(s);
                                if (s.ToLower() == "go" || s[s.Length - 1] == ';')
                                {
                                        // Lines collected since the last terminator become one
                                        // entry; text after the final terminator is never added.
                                        sqlList.Add(st.ToString());
                                        st.Close();
                                        st = new StringWriter();
                                }
                        }
                        st.Close();
                        sr.Close();
                }

                /// <summary>
                /// Replays kplog files in the order given. Each file is read line by line as
                /// gb2312, with a byte order mark taking precedence. The lines are grouped into
                /// records that open with a start-tag line and close with the matching end-tag
                /// line.
                /// </summary>
                private void UpdateDataBase(ArrayList backupSqlFiles)
                {
                        if (backupSqlFiles.Count == 0)
                                return;
                        StreamReader sr = null;

                        foreach (string backupSqlFile in backupSqlFiles)
                        {
                                sr = new StreamReader(backupSqlFile, System.Text.Encoding.GetEncoding("gb2312"), true);
                                string nodeStart = string.Empty;
                                string innerXml = string.Empty;
                                ArrayList values = new ArrayList();

                                while (sr.Peek() >= 0)
                                {
                                        string curLine = sr.ReadLine();
                                        if (nodeStart == string.Empty)
                                        {
                                                // The first line of each record is taken as its
                                                // start tag, for example "<FP>".
                                                nodeStart = curLine;
                                        }

                                        if (curLine.StartsWith("<SQL>"))
                                        {
                                                // The SQL text must sit on one line between "<SQL>"
                                                // and "</SQL>". It is cut out into values and
                                                // replaced by an empty element, so the statement is
                                                // never parsed as XML. Example: "<SQL>delete from
                                                // T</SQL>" adds "delete from T".
                                                values.Add(curLine.Substring(5, curLine.IndexOf("</SQL>") - 5));
                                                innerXml += "<SQL></SQL>";
                                        }
                                        else
                                        {
                                                innerXml += curLine;
                                        }

                                        // The end tag is the start line with every "<" turned into
                                        // "</". Example: "<FP>" closes at "</FP>".
                                        if (curLine == nodeStart.Replace("<", "</"))
                                        {
                                                HandleKpLog(innerXml, values);
                                                // Lets the window repaint between records, since
                                                // this whole replay runs on the UI thread.
                                                Application.DoEvents();
                                                values.Clear();
                                                nodeStart = string.Empty;
                                                innerXml = string.Empty;
                                        }
                                }
                                sr.Close();
                        }
                }

                /// <summary>
                /// Replays one record. A record with exactly two child nodes runs only its first
                /// statement through Database.Instance. Any other record runs all its statements
                /// through ExcuteKpLogNode. For inserts, the PK text is checked first and nothing
                /// is run if a matching row already exists.
                /// </summary>
                private void HandleKpLog(string kpLog, ArrayList sqlList)
                {
                        XmlDocument kpLogDoc = new XmlDocument();
                        try
                        {
                                kpLogDoc.LoadXml(kpLog);
                                XmlNode rootNode = kpLogDoc.DocumentElement;
                                // An empty statement list throws here, and that exception is
                                // caught below like any other.
                                string firstSQL = sqlList[0].ToString();

                                if (rootNode.ChildNodes.Count == 2)
                                {
                                        if (firstSQL.StartsWith("insert") || firstSQL.StartsWith("INSERT"))
                                        {
                                                // The PK element's text is used as SQL conditions,
                                                // not as column names; see IsExistInTable.
                                                string pks = rootNode.SelectSingleNode("PK").InnerText;
                                                //如果已经存在相同的主键的记录则不添加，否则会出现数据库操作错误。
                                                string[] pkArray = GetPrimaryKeys(pks);
                                                if (pkArray != null)
                                                {
                                                        // The record's root element name is used as the
                                                        // table name.
                                                        string tableName = rootNode.Name;
                                                        if (!IsExistInTable(tableName, pkArray))
                                                        {
                                                                Database.Instance.ExecuteNonQuery(firstSQL);
                                                        }
                                                }
                                                else
                                                {
                                                        Database.Instance.ExecuteNonQuery(firstSQL);
                                                }
                                        }
                                        else
                                        {
                                                Database.Instance.ExecuteNonQuery(firstSQL);
                                        }
                                }
                                else
                                {
                                        if (firstSQL.StartsWith("insert") || firstSQL.StartsWith("INSERT"))
                                        {
                                                // A record with no PK element throws on InnerText;
                                                // the record is then skipped by the catch below.
                                                XmlNode PKNode = rootNode.SelectSingleNode("PK");
                                                string[] pkArray = GetPrimaryKeys(PKNode.InnerText);

                                                if (pkArray == null)
                                                {
                                                        ExcuteKpLogNode(sqlList);
                                                }
                                                else
                                                {
                                                        string tableName = rootNode.Name;
                                                        if (!IsExistInTable(tableName, pkArray))
                                                        {
                                                                ExcuteKpLogNode(sqlList);
                                                        }
                                                }
                                        }
                                        else
                                        {
                                                ExcuteKpLogNode(sqlList);
                                        }
                                }
                        }
                        catch (Exception ex)
                        {
                                // Every failure is swallowed, so one bad record is dropped and the
                                // replay moves on to the next.
                                string mess = ex.Message;
                                string stac = ex.StackTrace;
                        }
                }

                /// <summary>
                /// Returns null for a null or empty string, which callers treat as "insert without
                /// checking". Example: "ID=1;LX=2" gives two conditions, and "ID=1" gives one.
                /// </summary>
                private string[] GetPrimaryKeys(string pks)
                {
                        string[] pkArray = null;

                        if (pks != null && pks != string.Empty)
                        {
                                // A ';' only at index 0 does not split, so the whole string is
                                // kept as one element.
                                if (pks.IndexOf(";") > 0)
                                        pkArray = pks.Split( ';');
                                else
                                        pkArray = new string[] { pks};
                        }

                        return pkArray;
                }

                /// <summary>
                /// Joins each condition with "and" into a count query. Example: table FP with
                /// {"ID=1","LX=2"} gives "select Count(*) from FP where ID=1 and LX=2".
                /// </summary>
                private bool IsExistInTable(string tableName, string[] pkArray)
                {
                        string sql = string.Format("select Count(*) from {0} where ",tableName);

                        for (int i = 0; i < pkArray.Length; i++)
                        {
                                string pk = pkArray[i];
                                if (i == pkArray.Length - 1)
                                {
                                        sql += pk;
                                }
                                else
                                {
                                        sql +=  pk + " and ";
                                }
                        }

                        object result = Database.Instance.ExecuteScalar2(sql, null);
                        if (result != null && result != DBNull.Value)
                        {
                                // A count other than "0" means a row already matches; a null or
                                // DBNull result counts as no match.
                                if (result.ToString() == "0")
                                        return false;
                                else
                                        return true;
                        }
                        else
                        {
                                return false;
                        }
                }

                /// <summary>
                /// Runs all statements of one record on a fresh connection inside a single
                /// transaction. Either all commit, or the first failure rolls the whole record back
                /// and the error is swallowed.
                /// </summary>
                private void ExcuteKpLogNode(ArrayList sqlList)
                {
                        OleDbConnection conn = new OleDbConnection(Database.Instance.ConnectionString);
                        OleDbTransaction trans = null;
                        try
                        {
                                conn.Open();
                                // ReadUncommitted is requested for this transaction.
                                trans = conn.BeginTransaction(IsolationLevel.ReadUncommitted);
                                foreach (string sql in sqlList)
                                {
                                        OleDbCommand cmd = new OleDbCommand(sql, conn, trans);
                                        cmd.ExecuteNonQuery();
                                }
                                trans.Commit();
                        }
                        catch (Exception ex)
                        {
                                string mess = ex.Message;
                                if (trans != null)
                                        trans.Rollback();
                        }
                        finally
                        {
                                // Runs on success and on failure, so each record's connection is
                                // closed before the next record.
                                conn.Close();
                        }
                }

                /// <summary>
                /// Runs the restore in a fixed order: validate, confirm, unzip, upgrade the schema,
                /// replay logs, clean up, then close. Each later step reads the database that the
                /// unzip step put in place.
                /// </summary>
                private void buttonOk_Click(object sender, System.EventArgs e)
                {
                        // Covers both a typed path and an empty box; nothing has changed yet when
                        // it returns.
                        if (!System.IO.File.Exists(this.textBoxFileName.Text))
                        {
                                StaticLib.WarningMsg("请输入或者选择正确的备份文件！");
                                return;
                        }

                        if (!IsBackupFile(this.textBoxFileName.Text))
                        {
                                StaticLib.ErrMsg("所选文件不是数据备份文件，不能恢复！");
                                return;
                        }

                        // Only an explicit Yes continues; any other answer leaves the current data
                        // untouched.
                        if (StaticLib.OptionMsg("数据恢复后现有数据将永久丢失，不可恢复。要继续据进行数据恢复吗？")
                                != DialogResult.Yes) return;

                        // Both buttons are disabled so a second click cannot run the restore twice
                        // or close the form partway.
                        buttonOk.Enabled = false;
                        buttonCancel.Enabled = false;

                        // From here on, the steps work on the database extracted from the backup.
                        ZipUtility.UnZip2(this.textBoxFileName.Text, ApplicationManager.DataDirectory);

                        progressBar1.Value = 10;

                        bool isFinish;
                        // UpdateDatabase is synchronous and sets isFinish before every normal
                        // return, so the loop below does not spin; an exception leaves this
                        // handler first.
                        this.UpdateDatabase(out isFinish);
                        while (!isFinish)
                        {
                                Application.DoEvents();
                        }

                        progressBar1.Value = 20;

                        // The backup file's last write time sets the first month whose kplog is
                        // replayed.
                        System.IO.FileInfo fi = new System.IO.FileInfo(this.textBoxFileName.Text);
                        // NSRSBM from KPZH selects the log folder; without a value, the replay is
                        // skipped.
                        object extStr = Database.Instance.ExecuteScalar2("select NSRSBM from KPZH", null);
                        if (extStr != null && extStr != DBNull.Value)
                        {
                                ArrayList kpLogFiles = new ArrayList();
                                string nsrsbm = extStr.ToString();
                                string logFolder = Path.Combine(Application.StartupPath, "Log\\KPLog\\" + nsrsbm);

                                DateTime datHeBei = fi.LastWriteTime;
                                if (!Directory.Exists(logFolder)) Directory.CreateDirectory(logFolder);

                                DateTime datStart = datHeBei;
                                string kpLogFileName;
                                // Collects kplog files month by month from the backup's month up
                                // to the current month. Collection stops at the first missing
                                // month. Example: if the backup month and the next two months have
                                // files and the third is missing, three files are replayed.
                                do
                                {
                                        kpLogFileName = Path.Combine(logFolder, "kplog" + datStart.ToString("yyyyMM") + ".txt");
                                        if (File.Exists(kpLogFileName))
                                        {
                                                // Only the backup's own month is checked for
                                                // coverage. If that log began at or after the backup
                                                // time, the loop ends and no file at all is
                                                // replayed.
                                                if (datStart.ToString("yyyyMM") == datHeBei.ToString("yyyyMM"))
                                                {
                                                        //开票日志的最小日期应该早与或等于回报文件的最小日期
                                                        FileInfo fiKPLog = new FileInfo(kpLogFileName);
                                                        // Uses the earlier of FileBirthTime.Of and the last
                                                        // write time as the log's earliest moment.
                                                        DateTime datMinLog = FileBirthTime.Of(fiKPLog).CompareTo(fiKPLog.LastWriteTime) <= 0 ? FileBirthTime.Of(fiKPLog) : fiKPLog.LastWriteTime;
                                                        if (datMinLog.CompareTo(datHeBei) >= 0)
                                                                break;
                                                }
                                                kpLogFiles.Add(kpLogFileName);
                                        }
                                        else
                                        {
                                                break;
                                        }
                                        datStart = datStart.AddMonths(1);
                                }
                                while (datStart.CompareTo(DateTime.Now.AddMonths(1)) < 0);

                                progressBar1.Value = 50;
                                // Files are replayed oldest month first, in the order they were
                                // collected.
                                UpdateDataBase(kpLogFiles);
                                progressBar1.Value = 90;
                        }

                        // After the replay, every kplog* file in the data directory is removed;
                        // the replay read its files from the Log folder.
                        string[] kplogfiles = Directory.GetFiles(ApplicationManager.DataDirectory, "kplog*");
                        if (kplogfiles != null && kplogfiles.Length > 0)
                        {
                                foreach (string kpfile in kplogfiles) File.Delete(kpfile);
                        }

                        // The bar uses its default maximum of 100, so the values set above are
                        // percentages.
                        progressBar1.Value = 100;

                        StaticLib.PromptMsg("数据库恢复成功，请重新运行软件！");
                        // Closing raises FormRestore_Closed, which exits the application, so the
                        // user has to start the program again.
                        this.Close();
                }

                /// <summary>
                /// 备份文件是压缩包，其中必须有数据库文件 DB_KP.mdb。
                /// </summary>
                private static bool IsBackupFile(string fileName)
                {
                        // Any failure opening or reading the file as a zip, such as a non-zip
                        // file, counts as "not a backup".
                        try
                        {
                                ICSharpCode.SharpZipLib.Zip.ZipFile zip = new ICSharpCode.SharpZipLib.Zip.ZipFile(fileName);
                                // A backup is any zip that has an entry named
                                // Database.DataBaseFileName; other entries are not checked.
                                bool isBackup = zip.GetEntry(Database.DataBaseFileName) != null;
                                zip.Close();
                                return isBackup;
                        }
                        catch (Exception)
                        {
                                return false;
                        }
                }

                private void buttonCancel_Click(object sender, System.EventArgs e)
                {
                        // buttonCancel is both AcceptButton and CancelButton, so Enter and Escape
                        // close the form here instead of starting a restore.
                        this.Close();
                }

                /// <summary>
                /// Closing the form always ends the program, whether it closes after a restore or
                /// after Cancel.
                /// </summary>
                private void FormRestore_Closed(object sender, System.EventArgs e)
                {
                        this.Dispose();
                        Application.Exit();
                }
                /// <summary>
                /// Shows where the automatic monthly backups are stored.
                /// </summary>
                private System.Windows.Forms.Label label6;
                /// <summary>
                /// Advances in fixed steps (10, 20, 50, 90, 100) at the stages of buttonOk_Click.
                /// </summary>
                private System.Windows.Forms.ProgressBar progressBar1;
        }
}
