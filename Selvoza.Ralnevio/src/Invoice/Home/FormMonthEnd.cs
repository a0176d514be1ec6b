/*
 * Closes the open invoicing month. On load, the form sums per-kind figures from
 * UserControlDataSet.MonthFPSYTJ into kpzlFPSYTJ and the read-only boxes, adds stock and hand-in
 * counts from several tables, and disables the next-step button while the period end time JSSJ has
 * not passed. On confirmation, buttonOK_Click zips the database and the month's log, then builds
 * one list of SQL statements with a matching KPLog tree. The list closes the current YD row,
 * stamps KPJL, opens the next YD row, adds one YD_KPZL row per kind and marks finished FPB_LG
 * batches. It runs the list, writes the log, and only then moves ApplicationManager.Instance.YD to
 * the new period.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using Selvoza.Data;
using Selvoza.Ralnevio;
using Selvoza.Ralnevio.Data;
using Selvoza.Ralnevio.Home;
using DataKPLog = Selvoza.Data.DataKPLog;

namespace Invoice.Home
{
	public class FormMonthEnd : System.Windows.Forms.Form
	{
		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Resolves to Database.Instance on every access; the form keeps no database field of its
		/// own.
		/// </summary>
		private Selvoza.Data.Database database
		{
			get
			{
                return Database.Instance;
			}
		}

		#region 结转数据

		/// <summary>
		/// Shows the normal-invoice count and amount for one kind and always returns an empty
		/// string.
		/// </summary>
		public string MonthJZ(int KPZLID, string YD, int KPJID)
		{
			// Writes one kind's figures as text into the same two boxes that Load fills with
			// all-kind totals, so a call after Load replaces those totals and changes what
			// buttonOK_Click later writes to YD.
			TypeFPSY fpsyTJ = UserControlDataSet.Instance.MonthFPSYTJ(KPZLID, YD, KPJID);

			this.textBoxZPFS.Text = "" + fpsyTJ.ZPFS;
			this.textBoxZPJE.Text = "" + fpsyTJ.ZPJE;

			return "";
		}

		/// <summary>
		/// Queues, but does not run, one YD_KPZL insert per kind into sqlList and hangs a matching
		/// KPLog under ydLog. It is called before ApplicationManager.Instance.YD moves on, so every
		/// row carries the period being closed, and the figures are the ones captured in Load, not
		/// fresh ones.
		/// </summary>
		private void MonthJZ_YDKPZL(DataSet myDataSet, ArrayList sqlList, Selvoza.Data.DataKPLog.KPLog ydLog)
		{
			string sql = "select KPZLID from DM_KPZL";
			database.LoadTable(myDataSet, "DM_KPZL", sql, null);

			DataTable kpzlData = myDataSet.Tables["DM_KPZL"];
			// Every KPZLID in DM_KPZL gets exactly one YD_KPZL row. Kinds that were not in
			// kpzlFPSYTJ when the form loaded get a row of zeros.
			for (int i = kpzlData.Rows.Count - 1; i >= 0; i--)
			{
				bool hasBuild=false;
				int KPZLID = int.Parse(kpzlData.Rows[i]["KPZLID"].ToString());
				// The kpzlFPSYTJ keys are the boxed int KPZLIDs added in Load and a Hashtable
				// holds each key once, so this scan finds at most one match and breaks on it.
				foreach (int k in kpzlFPSYTJ.Keys)
				{
					if (k == KPZLID)
					{
						TypeFPSY fpsy = kpzlFPSYTJ[k] as TypeFPSY;
                        sql = "insert into YD_KPZL(YD, KPZLID, ZPFS, ZPJE, FPFS, TPFS, TPJE) values('" + ApplicationManager.Instance.YD + "', " + KPZLID + ", " + fpsy.ZPFS + ", " + fpsy.ZPJE + ", " + fpsy.FPFS + ", " + fpsy.TPFS + ", " + fpsy.TPJE + ")";
                        sqlList.Add(sql);

						DataKPLog.KPLog kpLog = new Selvoza.Data.DataKPLog.KPLog("YD_KPZL", sql);
						ydLog.ChildKpLogs.Add(kpLog);
						hasBuild = true;
						break;
					}
				}

				// Reached for a kind added to DM_KPZL after the form loaded, since Load stored a
				// TypeFPSY for every kind it read.
				if (!hasBuild)
				{
                    sql = "insert into YD_KPZL(YD, KPZLID, ZPFS, ZPJE, FPFS, TPFS, TPJE) values('" + ApplicationManager.Instance.YD + "', " + KPZLID + ", 0, 0.0, 0, 0, 0.0)";
                    sqlList.Add(sql);

					DataKPLog.KPLog kpLog = new Selvoza.Data.DataKPLog.KPLog("YD_KPZL", sql);
					ydLog.ChildKpLogs.Add(kpLog);
				}
			}
		}
		#endregion

		/// <summary>
		/// Only lays out controls; every figure is filled in by FormYJZ_Load, which the designer
		/// wires to the Load event.
		/// </summary>
		public FormMonthEnd()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are released only on an explicit Dispose, not during
			// finalization.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.labelMsg = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.textBoxQCJCFS = new Selvoza.Common.EditBox();
			this.textBoxBQRKFS = new Selvoza.Common.EditBox();
			this.label4 = new System.Windows.Forms.Label();
			this.textBoxZPFS = new Selvoza.Common.EditBox();
			this.label5 = new System.Windows.Forms.Label();
			this.textBoxQMJCFS = new Selvoza.Common.EditBox();
			this.label6 = new System.Windows.Forms.Label();
			this.textBoxZPJE = new Selvoza.Common.EditBox();
			this.label7 = new System.Windows.Forms.Label();
			this.textBoxSJFS = new Selvoza.Common.EditBox();
			this.label8 = new System.Windows.Forms.Label();
			this.textBoxYSFS = new Selvoza.Common.EditBox();
			this.label9 = new System.Windows.Forms.Label();
			this.textBoxTPJE = new Selvoza.Common.EditBox();
			this.label10 = new System.Windows.Forms.Label();
			this.textBoxTPFS = new Selvoza.Common.EditBox();
			this.label11 = new System.Windows.Forms.Label();
			this.textBoxFeiPFS = new Selvoza.Common.EditBox();
			this.label12 = new System.Windows.Forms.Label();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelMsg
			// 
			this.labelMsg.Location = new System.Drawing.Point(24, 16);
			this.labelMsg.Name = "labelMsg";
			this.labelMsg.Size = new System.Drawing.Size(352, 32);
			this.labelMsg.TabIndex = 0;
			this.labelMsg.Text = "    结转后，就进入到下一个开票月度，本开票月度开具的发票就不能作废了。";
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.label2.Location = new System.Drawing.Point(152, 48);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(64, 16);
			this.label2.TabIndex = 1;
			this.label2.Text = "本月情况";
			// 
			// label3
			// 
			this.label3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.label3.Location = new System.Drawing.Point(24, 72);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(104, 21);
			this.label3.TabIndex = 2;
			this.label3.Text = " 期初结存份数";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textBoxQCJCFS
			// 
			this.textBoxQCJCFS.BackColor = System.Drawing.Color.White;
			this.textBoxQCJCFS.DecimalFormat = "#,##0";
			this.textBoxQCJCFS.IsModified = false;
			this.textBoxQCJCFS.Location = new System.Drawing.Point(120, 72);
			this.textBoxQCJCFS.Name = "textBoxQCJCFS";
			this.textBoxQCJCFS.NullIfZero = false;
			this.textBoxQCJCFS.ReadOnly = true;
			this.textBoxQCJCFS.Size = new System.Drawing.Size(85, 21);
			this.textBoxQCJCFS.TabIndex = 3;
			// 
			// textBoxBQRKFS
			// 
			this.textBoxBQRKFS.BackColor = System.Drawing.Color.White;
			this.textBoxBQRKFS.DecimalFormat = "#,##0";
			this.textBoxBQRKFS.IsModified = false;
			this.textBoxBQRKFS.Location = new System.Drawing.Point(120, 92);
			this.textBoxBQRKFS.Name = "textBoxBQRKFS";
			this.textBoxBQRKFS.NullIfZero = false;
			this.textBoxBQRKFS.ReadOnly = true;
			this.textBoxBQRKFS.Size = new System.Drawing.Size(85, 21);
			this.textBoxBQRKFS.TabIndex = 5;
			// 
			// label4
			// 
			this.label4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label4.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.label4.Location = new System.Drawing.Point(24, 92);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(104, 21);
			this.label4.TabIndex = 4;
			this.label4.Text = " 本期入库份数";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textBoxZPFS
			// 
			this.textBoxZPFS.BackColor = System.Drawing.Color.White;
			this.textBoxZPFS.DecimalFormat = "#,##0";
			this.textBoxZPFS.IsModified = false;
			this.textBoxZPFS.Location = new System.Drawing.Point(120, 132);
			this.textBoxZPFS.Name = "textBoxZPFS";
			this.textBoxZPFS.NullIfZero = false;
			this.textBoxZPFS.ReadOnly = true;
			this.textBoxZPFS.Size = new System.Drawing.Size(85, 21);
			this.textBoxZPFS.TabIndex = 9;
			// 
			// label5
			// 
			this.label5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label5.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.label5.Location = new System.Drawing.Point(24, 132);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(104, 21);
			this.label5.TabIndex = 8;
			this.label5.Text = " 正常票份数";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textBoxQMJCFS
			// 
			this.textBoxQMJCFS.BackColor = System.Drawing.Color.White;
			this.textBoxQMJCFS.DecimalFormat = "#,##0";
			this.textBoxQMJCFS.IsModified = false;
			this.textBoxQMJCFS.Location = new System.Drawing.Point(120, 112);
			this.textBoxQMJCFS.Name = "textBoxQMJCFS";
			this.textBoxQMJCFS.NullIfZero = false;
			this.textBoxQMJCFS.ReadOnly = true;
			this.textBoxQMJCFS.Size = new System.Drawing.Size(85, 21);
			this.textBoxQMJCFS.TabIndex = 7;
			// 
			// label6
			// 
			this.label6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label6.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.label6.Location = new System.Drawing.Point(24, 112);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(104, 21);
			this.label6.TabIndex = 6;
			this.label6.Text = " 期末结存份数";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textBoxZPJE
			// 
			this.textBoxZPJE.BackColor = System.Drawing.Color.White;
			this.textBoxZPJE.IsModified = false;
			this.textBoxZPJE.Location = new System.Drawing.Point(120, 152);
			this.textBoxZPJE.Name = "textBoxZPJE";
			this.textBoxZPJE.NullIfZero = false;
			this.textBoxZPJE.ReadOnly = true;
			this.textBoxZPJE.Size = new System.Drawing.Size(85, 21);
			this.textBoxZPJE.TabIndex = 11;
			// 
			// label7
			// 
			this.label7.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label7.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.label7.Location = new System.Drawing.Point(24, 152);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(104, 21);
			this.label7.TabIndex = 10;
			this.label7.Text = " 正常票金额";
			this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textBoxSJFS
			// 
			this.textBoxSJFS.BackColor = System.Drawing.Color.White;
			this.textBoxSJFS.DecimalFormat = "#,##0";
			this.textBoxSJFS.IsModified = false;
			this.textBoxSJFS.Location = new System.Drawing.Point(284, 152);
			this.textBoxSJFS.Name = "textBoxSJFS";
			this.textBoxSJFS.NullIfZero = false;
			this.textBoxSJFS.ReadOnly = true;
			this.textBoxSJFS.Size = new System.Drawing.Size(85, 21);
			this.textBoxSJFS.TabIndex = 21;
			// 
			// label8
			// 
			this.label8.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label8.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.label8.Location = new System.Drawing.Point(204, 152);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(85, 21);
			this.label8.TabIndex = 20;
			this.label8.Text = " 上缴份数";
			this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textBoxYSFS
			// 
			this.textBoxYSFS.BackColor = System.Drawing.Color.White;
			this.textBoxYSFS.DecimalFormat = "#,##0";
			this.textBoxYSFS.IsModified = false;
			this.textBoxYSFS.Location = new System.Drawing.Point(284, 132);
			this.textBoxYSFS.Name = "textBoxYSFS";
			this.textBoxYSFS.NullIfZero = false;
			this.textBoxYSFS.ReadOnly = true;
			this.textBoxYSFS.Size = new System.Drawing.Size(85, 21);
			this.textBoxYSFS.TabIndex = 19;
			// 
			// label9
			// 
			this.label9.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label9.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.label9.Location = new System.Drawing.Point(204, 132);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(85, 21);
			this.label9.TabIndex = 18;
			this.label9.Text = " 遗失份数";
			this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textBoxTPJE
			// 
			this.textBoxTPJE.BackColor = System.Drawing.Color.White;
			this.textBoxTPJE.IsModified = false;
			this.textBoxTPJE.Location = new System.Drawing.Point(284, 112);
			this.textBoxTPJE.Name = "textBoxTPJE";
			this.textBoxTPJE.NullIfZero = false;
			this.textBoxTPJE.ReadOnly = true;
			this.textBoxTPJE.Size = new System.Drawing.Size(85, 21);
			this.textBoxTPJE.TabIndex = 17;
			// 
			// label10
			// 
			this.label10.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label10.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.label10.Location = new System.Drawing.Point(204, 112);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(85, 21);
			this.label10.TabIndex = 16;
			this.label10.Text = " 退票金额";
			this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textBoxTPFS
			// 
			this.textBoxTPFS.BackColor = System.Drawing.Color.White;
			this.textBoxTPFS.DecimalFormat = "#,##0";
			this.textBoxTPFS.IsModified = false;
			this.textBoxTPFS.Location = new System.Drawing.Point(284, 92);
			this.textBoxTPFS.Name = "textBoxTPFS";
			this.textBoxTPFS.NullIfZero = false;
			this.textBoxTPFS.ReadOnly = true;
			this.textBoxTPFS.Size = new System.Drawing.Size(85, 21);
			this.textBoxTPFS.TabIndex = 15;
			// 
			// label11
			// 
			this.label11.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label11.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.label11.Location = new System.Drawing.Point(204, 92);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(85, 21);
			this.label11.TabIndex = 14;
			this.label11.Text = " 退票份数";
			this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textBoxFeiPFS
			// 
			this.textBoxFeiPFS.BackColor = System.Drawing.Color.White;
			this.textBoxFeiPFS.DecimalFormat = "#,##0";
			this.textBoxFeiPFS.IsModified = false;
			this.textBoxFeiPFS.Location = new System.Drawing.Point(284, 72);
			this.textBoxFeiPFS.Name = "textBoxFeiPFS";
			this.textBoxFeiPFS.NullIfZero = false;
			this.textBoxFeiPFS.ReadOnly = true;
			this.textBoxFeiPFS.Size = new System.Drawing.Size(85, 21);
			this.textBoxFeiPFS.TabIndex = 13;
			// 
			// label12
			// 
			this.label12.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label12.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.label12.Location = new System.Drawing.Point(204, 72);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(85, 21);
			this.label12.TabIndex = 12;
			this.label12.Text = " 废票份数";
			this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(240, 184);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(56, 24);
			this.buttonCancel.TabIndex = 0;
			this.buttonCancel.Text = "取消";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonOK.Location = new System.Drawing.Point(88, 184);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(64, 24);
			this.buttonOK.TabIndex = 31;
			this.buttonOK.Text = "下一步";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// FormMonthEnd
			// 
			this.AcceptButton = this.buttonCancel;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(386, 224);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.textBoxSJFS);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.textBoxYSFS);
			this.Controls.Add(this.label9);
			this.Controls.Add(this.textBoxTPJE);
			this.Controls.Add(this.label10);
			this.Controls.Add(this.textBoxTPFS);
			this.Controls.Add(this.label11);
			this.Controls.Add(this.textBoxFeiPFS);
			this.Controls.Add(this.label12);
			this.Controls.Add(this.textBoxZPJE);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.textBoxZPFS);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.textBoxQMJCFS);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.textBoxBQRKFS);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.textBoxQCJCFS);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.labelMsg);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormMonthEnd";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "月结转";
			this.Load += new System.EventHandler(this.FormYJZ_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOK;
		/// <summary>
		/// Load fills these read-only boxes, and buttonOK_Click reads their Value back into the YD
		/// update and into the next period's opening stock, so they carry the figures the close
		/// writes.
		/// </summary>
		private Selvoza.Common.EditBox textBoxQCJCFS;
		private Selvoza.Common.EditBox textBoxBQRKFS;
		private Selvoza.Common.EditBox textBoxZPFS;
		private Selvoza.Common.EditBox textBoxQMJCFS;
		private Selvoza.Common.EditBox textBoxZPJE;
		private Selvoza.Common.EditBox textBoxSJFS;
		private Selvoza.Common.EditBox textBoxYSFS;
		private Selvoza.Common.EditBox textBoxTPJE;
		private Selvoza.Common.EditBox textBoxTPFS;
		private Selvoza.Common.EditBox textBoxFeiPFS;
		private System.Windows.Forms.Label labelMsg;

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			// Closes the modal form. The button also has DialogResult.Cancel and is set as both
			// AcceptButton and CancelButton, so Enter and Esc cancel as well.
			this.DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Per-kind TypeFPSY totals keyed by KPZLID, filled once in Load and read again when the
		/// period is closed.
		/// </summary>
		private Hashtable kpzlFPSYTJ = new Hashtable();
		private void FormYJZ_Load(object sender, System.EventArgs e)
		{
			// Running totals over all kinds. For example, two kinds with ZPFS 30 and 12 show 42 in
			// textBoxZPFS.
			int zpfs = 0;
			Decimal zpje = 0;
			int fpfs = 0;
			int tpfs = 0;
			Decimal tpje = 0;

			//数据集
			DataSet ds = new DataSet();
			
			string sqlString = "select KPZLID, KPZLMC from DM_KPZL";
			database.LoadTable(ds, "DM_KPZL", sqlString, null);
			DataTable dataTable = ds.Tables["DM_KPZL"];

			for (int i=dataTable.Rows.Count-1; i>=0; i--)
			{
				int KPZLID = int.Parse(dataTable.Rows[i]["KPZLID"].ToString());
                // Figures are fetched per kind for the open period YD on this machine KPJID.
                TypeFPSY fpsyTJ = UserControlDataSet.Instance.MonthFPSYTJ(KPZLID, ApplicationManager.Instance.YD, ApplicationManager.Instance.KPJID);
                                
                zpfs += fpsyTJ.ZPFS;
                zpje += fpsyTJ.ZPJE;
				fpfs += fpsyTJ.FPFS;
				tpfs += fpsyTJ.TPFS;
                tpje += fpsyTJ.TPJE;

				// Hashtable.Add throws if DM_KPZL returns the same KPZLID twice.
				this.kpzlFPSYTJ.Add(KPZLID, fpsyTJ);
			}

            sqlString = "select QCJCFS,JSSJ from YD where YD='" + ApplicationManager.Instance.YD + "'";
			database.LoadTable(ds, "YD", sqlString, null);
			DataTable ydTable = ds.Tables["YD"];
			if (ydTable.Rows.Count > 0)
			{
				// Columns are read by position, so the select list must keep QCJCFS first and JSSJ
				// second. Because of int.Parse, a stored count that does not print as a whole
				// number throws.
				if (ydTable.Rows[0][0] != DBNull.Value)
					this.textBoxQCJCFS.Value = (decimal)int.Parse(ydTable.Rows[0][0].ToString());
				if (ydTable.Rows[0][1] != DBNull.Value)
					JSSJ = (DateTime)ydTable.Rows[0][1];
			}

			// BQRKFS counts only copies whose RKYD is the open period, while the QMJCFS query
			// below sums JCFS over every period for this machine.
			sqlString = "select sum(FS) from FPB_TZ where KPJID=" + ApplicationManager.Instance.KPJID + " and RKYD = '" + ApplicationManager.Instance.YD + "'";
			database.LoadTable(ds, "FPB_TZ_1", sqlString, null);
			DataTable t_Table = ds.Tables["FPB_TZ_1"];
			// An aggregate over no rows still returns one row holding NULL, so this DBNull test
			// leaves the box unset when nothing matches.
			if (t_Table.Rows.Count > 0 && t_Table.Rows[0][0] != DBNull.Value)
				this.textBoxBQRKFS.Value = (decimal)int.Parse(t_Table.Rows[0][0].ToString());

			sqlString = "select sum(JCFS) from FPB_TZ where KPJID=" + ApplicationManager.Instance.KPJID;
			database.LoadTable(ds, "FPB_TZ_2", sqlString, null);
			t_Table = ds.Tables["FPB_TZ_2"];
			if (t_Table.Rows.Count > 0 && t_Table.Rows[0][0] != DBNull.Value)
				this.textBoxQMJCFS.Value = (decimal)int.Parse(t_Table.Rows[0][0].ToString());

									
			// The YSBZ=1 query and the YSBZ null-or-not-1 query split the period's FP_YSSJ rows
			// between YSFS and SJFS, so no row is counted in both.
			sqlString = "select sum (FS) from FP_YSSJ where YSBZ=1 and YD = '" + ApplicationManager.Instance.YD + "'";
			database.LoadTable(ds, "KPJL_3", sqlString, null);
			t_Table = ds.Tables["KPJL_3"];
			if(t_Table.Rows.Count > 0 && t_Table.Rows[0][0] != DBNull.Value)
				this.textBoxYSFS.Value = (t_Table.Rows[0][0] == System.DBNull.Value) ? 0 : int.Parse(t_Table.Rows[0][0].ToString());

			sqlString = "select sum (FS) from FP_YSSJ where (YSBZ is null or YSBZ<>1) and YD = '" + ApplicationManager.Instance.YD + "'";
			database.LoadTable(ds, "KPJL_4", sqlString, null);
			t_Table = ds.Tables["KPJL_4"];
			if(t_Table.Rows.Count > 0 && t_Table.Rows[0][0] != DBNull.Value)
				this.textBoxSJFS.Value = (t_Table.Rows[0][0] == System.DBNull.Value) ? 0 : int.Parse(t_Table.Rows[0][0].ToString());

			this.textBoxZPFS.Value = zpfs;
			this.textBoxZPJE.Value = zpje;
			this.textBoxFeiPFS.Value = fpfs;
			this.textBoxTPFS.Value = tpfs;
			this.textBoxTPJE.Value = tpje;

			// Closing is refused while the period end time is at or after the current time. If the
			// YD row is missing or JSSJ is null, JSSJ stays at DateTime.MinValue and this check
			// lets the close go ahead.
			if(JSSJ.CompareTo(DateTime.Now)>=0)
			{
				this.labelMsg.Text = "本期(结束时间："+JSSJ.ToString("yyyy-MM-dd HH:mm:ss")+")未结束,不能结转!";
				this.labelMsg.ForeColor=Color.Red;
				this.buttonOK.Enabled=false;
			}
		}

		/// <summary>
		/// End of the open period. Load sets it from YD.JSSJ, and both Load and buttonOK_Click
		/// compare it with the clock.
		/// </summary>
		private DateTime JSSJ = DateTime.MinValue;
		/// <summary>
		/// Makes the backups first, then builds every statement and log entry in memory and runs
		/// them together, so the database is not written before ExecuteNonQuery.
		/// </summary>
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			(sender as Button).Enabled = false;
			Selvoza.Common.FormPeriodConfirm From_Sj = new Selvoza.Common.FormPeriodConfirm();
			From_Sj.WhenYjz();

			if (From_Sj.ShowDialog(this) != DialogResult.OK)
			{
				(sender as Button).Enabled = true;
				return;
			}

			// Repeats the load-time check after the confirm dialog, before any backup or write.
			if(JSSJ.CompareTo(DateTime.Now)>=0)
			{
				this.labelMsg.Text = "本期(结束时间："+JSSJ.ToString("yyyy-MM-dd HH:mm:ss")+")未结束,不能结转!";
				this.labelMsg.ForeColor=Color.Red;
				this.buttonOK.Enabled=false;
				Refresh();
				return;
			}			

			if (!System.IO.Directory.Exists(Application.StartupPath + "\\Backup\\" + ApplicationManager.Instance.NSRSBM))
			{
				System.IO.Directory.CreateDirectory(Application.StartupPath + "\\Backup\\" + ApplicationManager.Instance.NSRSBM);
			}

			// The zip is named by day only, so two closes on the same day aim at the same path.
			string ZipFile_Name = System.IO.Path.Combine(Application.StartupPath + "\\Backup\\" + ApplicationManager.Instance.NSRSBM, "DB_KP_" + DateTime.Now.ToString("yyyyMMdd") + ".zip");
            string fileName = System.IO.Path.Combine(ApplicationManager.DataDirectory, "DB_KP.mdb");
            string dz = ApplicationManager.RootDirectory;
			// The log is named by the current month and goes into the dated zip only if that file
			// exists.
			string logFile = System.IO.Path.Combine(dz, "Log\\KPLog\\" + ApplicationManager.Instance.NSRSBM + "\\kplog"+ DateTime.Now.ToString("yyyyMM") +".txt");

			if (System.IO.File.Exists(logFile))
			{
				Selvoza.Lib.Zip.ZipUtility.ZipFiles(new string[2] { fileName, logFile }, ZipFile_Name);
			}
			else
			{
				Selvoza.Lib.Zip.ZipUtility.ZipFiles(new string[1] { fileName }, ZipFile_Name);
			}

			//创建备份目录
			string ksdzfsdFiles = System.IO.Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "eTaxBack\\" + ApplicationManager.Instance.NSRSBM);
			// This directory is created outside the try below, so an exception here ends the
			// handler before any SQL is built.
			if(!System.IO.Directory.Exists(ksdzfsdFiles))
				System.IO.Directory.CreateDirectory(ksdzfsdFiles);
			//创建备份文件

			try
			{
				// The per-user copy always holds only the latest database. Any failure here is
				// swallowed, so the close goes on without it.
				string backupFile = System.IO.Path.Combine(ksdzfsdFiles, "DB_KP.zip");
				if (System.IO.File.Exists(backupFile))
					System.IO.File.Delete(backupFile);
				Selvoza.Lib.Zip.ZipUtility.ZipFiles(new string[1] { fileName }, backupFile);
			}
			catch
			{
			}


			// The statements run in list order in one ExecuteNonQuery call: YD update, KPJL
			// update, new YD insert, YD_KPZL inserts, then FPB_LG updates.
			ArrayList sqlList = new ArrayList();
			string sql = "";
			// Closes the open period's row with the figures shown in the boxes, and JZSJ=now is
			// evaluated by the database. The column QMJSFS takes textBoxQMJCFS.
			sql = "update YD set QCJCFS=" + this.textBoxQCJCFS.Value + ",ZPFS=" + this.textBoxZPFS.Value + ",BQRKFS=" + this.textBoxBQRKFS.Value +
                ",QMJSFS=" + this.textBoxQMJCFS.Value + ",ZPJE=" + this.textBoxZPJE.Value + ",FPFS=" + this.textBoxFeiPFS.Value + ",TPFS=" + this.textBoxTPFS.Value
                + ",TPJE=" + this.textBoxTPJE.Value + ",YSFS=" + this.textBoxYSFS.Value + ",SJFS=" + this.textBoxSJFS.Value + ",JZSJ=now where YD='" + ApplicationManager.Instance.YD + "'";
			sqlList.Add(sql);
			
			// The statement goes into sqlList before this Replace, so the database runs it with
			// its own now while the log copy gets a fixed timestamp. The same order is kept for
			// the KPJL update below.
			sql = sql.Replace("now", string.Format("'{0}'", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo)));
			DataKPLog.KPLog ydLog = new Selvoza.Data.DataKPLog.KPLog("YD", sql);

			// Stamps every KPJL row of the closing period with the database's current time.
			sql = "update KPJL set JZSJ=now where YD='" + ApplicationManager.Instance.YD + "'";
			sqlList.Add(sql);

			sql = sql.Replace("now", string.Format("'{0}'", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo)));
			DataKPLog.KPLog kpjlLog = new Selvoza.Data.DataKPLog.KPLog("KPJL", sql);

			
			//获取下月度开始日期
			System.DateTime KSSJ;
			System.DateTime ydJSSJ;
			string ydfjsj = ApplicationManager.Instance.YDFJSJ;
			// YDFJSJ needs at least two characters, and the first two must parse as an int unless
			// they are "00".
			string YDV1 = ydfjsj.Substring(0, 2);
			string YDV2 = ydfjsj.Substring(2);
			// Example: with the clock one month past YD and YDFJSJ starting 00, the else branch
			// gives the clock's own month, the same month the first branch gives when run inside
			// YD.
			string YD;

			// If the open period is the current calendar month, the next period is the month after
			// it, and AddMonths rolls the year after December.
			if (System.DateTime.Now.ToString("yyyyMM")==ApplicationManager.Instance.YD)
				YD=System.DateTime.ParseExact(ApplicationManager.Instance.YD, "yyyyMM", System.Globalization.DateTimeFormatInfo.InvariantInfo).AddMonths(1).ToString("yyyyMM");
			else
			{
				// YDV1 is the first two characters of YDFJSJ. "00" means the current month.
				// Otherwise a value above today's day and at most 15 means the previous month:
				// "10" on the 5th gives last month, and on the 12th gives this month.
				if(YDV1=="00")
					YD=System.DateTime.Now.ToString("yyyyMM",System.Globalization.DateTimeFormatInfo.InvariantInfo);
				else
				{
				if(int.Parse(YDV1)>System.DateTime.Now.Day && int.Parse(YDV1)<=15)
					YD=System.DateTime.Now.AddMonths(-1).ToString("yyyyMM",System.Globalization.DateTimeFormatInfo.InvariantInfo);
				else
					YD=System.DateTime.Now.ToString("yyyyMM",System.Globalization.DateTimeFormatInfo.InvariantInfo);
				}
			}

            // Element 0 is used as the new period's start and element 1 as its end, both worked
            // out from YD and YDFJSJ.
            DateTime[] counttimes = ApplicationManager.Instance.CountYDKSSJAndYDJSSJ(YD, ydfjsj);
            KSSJ = counttimes[0];
            ydJSSJ = counttimes[1];

			// The new period opens with this period's closing stock (QMJCFS) as its opening stock.
			sql = "insert into YD(YD,KSSJ,JSSJ,QCJCFS) values('"+YD+"','"+KSSJ.ToString("yyyy-MM-dd HH:mm:ss")+"','"+ydJSSJ.ToString("yyyy-MM-dd HH:mm:ss")+"',"+this.textBoxQMJCFS.Value+")";
			sqlList.Add(sql);


			DataKPLog.KPLog ydLog0 = new Selvoza.Data.DataKPLog.KPLog("YD", sql);
			// ydLog0 is keyed by the new YD. Its children are the YD and KPJL updates, one YD_KPZL
			// insert per kind, and one entry per batch marked used up.
			DataKPLog.PrimaryKey key = new Selvoza.Data.DataKPLog.PrimaryKey("YD", string.Format("'{0}'", YD));

            ydLog0.PrimaryKeys = new DataKPLog.PrimaryKey[] { key };
            ydLog0.ChildKpLogs.Add(ydLog);
            ydLog0.ChildKpLogs.Add(kpjlLog);

            //进入一月度结转
            DataSet tzDataSet = new DataSet();

            // Its DM_KPZL table goes into tzDataSet, which the FPB_LG loop below also uses, and
            // its inserts follow the new YD insert in sqlList.
            MonthJZ_YDKPZL(tzDataSet, sqlList, ydLog0);

			// Only batches not yet marked (YWBZ null) are checked, so a batch set to 1 is never
			// looked at again.
			string sqlString = "select JLID,FPDM,FPHS,FPHZ,FS from FPB_LG where YWBZ is null";
			database.LoadTable(tzDataSet, "FPB_LG", sqlString, null);
			DataTable fpdjDataTable = tzDataSet.Tables["FPB_LG"];
			foreach (DataRow dataRow in fpdjDataTable.Rows)
			{
				// FS is taken as text. A NULL FS gives an empty string, which never equals a
				// count, so such a batch is not marked.
				string tziye="" + dataRow["FS"];

				// A batch is marked used up when the number of FP_TZ rows in its FPDM/FPHM range
				// with a nonzero ZTID equals its FS. Both are compared as text, so 50 rows against
				// FS 50 marks it.
				sqlString = "select count(*)  from FP_TZ where ZTID is not null and  ZTID <>0 and FPDM='" + dataRow["FPDM"] + "' and FPHM>='" + dataRow["FPHS"] + "' and FPHM<='" + dataRow["FPHZ"] + "'";
				string TableName = "FP_TZ_";
				database.LoadTable(tzDataSet, TableName, sqlString, null);
				DataTable t_Table = tzDataSet.Tables[TableName];
				if (t_Table.Rows.Count > 0 && t_Table.Rows[0][0] != DBNull.Value && tziye == "" + t_Table.Rows[0][0])
				{
					sql = "update FPB_LG set YWBZ=1 where JLID=" + dataRow["JLID"];
					sqlList.Add(sql);

					DataKPLog.KPLog fpLog = new Selvoza.Data.DataKPLog.KPLog("FPB_LOG", sql);
					ydLog0.ChildKpLogs.Add(fpLog);
				}

				// Dropped so the next batch loads its count into a new table, not the one just
				// read.
				tzDataSet.Tables.Remove(t_Table);
			}

			try
			{
				database.ExecuteNonQuery(sqlList);
                // The log tree is written only after every statement has run without throwing.
                Database.WriteSqlLog(ydLog0);
			}
			catch(Exception ex)
			{
				// The message is looked up by the enum member's name. A missing or empty entry
				// falls back to a text that carries the exception message.
				string info = ApplicationManager.Instance.FindExcepInfosByKey(ESysExcepInfos.月结转失败.ToString("G"));
				if (info == null || info.Length == 0)
				{
					info = string.Format("月结转失败， 原因：{0}", ex.Message);
				}

				Selvoza.Lib.StaticLib.WrtieErrorLog(ex.Message + "\r\n" + ex.StackTrace);
				Selvoza.Lib.StaticLib.PromptMsg (info, this);

			
				// Returns with the dialog still open and the button disabled, and the zip backups
				// already written stay on disk.
				return;
			}
			

			// The in-memory period advances only on success. After a failure it still names the
			// old period.
			ApplicationManager.Instance.YD = YD;

			// Shown modally before DialogResult is set, so this form closes only after the
			// completion dialog is dismissed.
			FormCarryOverComplete frmYDWC = new FormCarryOverComplete();
			// int.Parse drops the month's leading zero, so a month part of "04" is shown as 4.
			frmYDWC.DQYD = YD.Substring(0, 4) + "年" + int.Parse(YD.Substring(4, 2)) + "月";
			frmYDWC.ShowDialog (this);
			
			

			// Closes this modal form and reports success to the caller.
			this.DialogResult = DialogResult.OK;
		}
	}
}
