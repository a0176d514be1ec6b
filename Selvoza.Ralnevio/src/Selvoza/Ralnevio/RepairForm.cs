/*
 * Dialog that repairs invoice booklet and billing data in the Access database behind
 * Database.Instance. The first click compacts the database, then runs the repair steps in order:
 * fill industry codes, fix booklets in state 3, fix booklets in state 4, fill unsaved amounts.
 * When it finishes, the button is relabelled 确定, and the next click closes the dialog with OK. If
 * any step throws, its message is shown and the button is re-enabled, so the user can run the
 * sequence again. The click handler ignores the return values of the repair steps.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Selvoza.Lib;
using Selvoza.Data;
using Selvoza.Common;
using DataKPLog = Selvoza.Data.DataKPLog;

namespace Selvoza.Ralnevio
{
	/// <summary>
	/// 修复数据库中的发票簿及开票数据。
	/// </summary>
	public class RepairForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label labelInfo;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public RepairForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.buttonOK = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.labelInfo = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(136, 90);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(64, 23);
			this.buttonOK.TabIndex = 0;
			this.buttonOK.Text = "开始修复";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(13, 14);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(307, 34);
			this.label1.TabIndex = 1;
			this.label1.Text = "    当无法保存开票数据或发票簿状态错误时，可能是数据库出了问题，需要进行数据库修复。";
			// 
			// labelInfo
			// 
			this.labelInfo.ForeColor = System.Drawing.SystemColors.GrayText;
			this.labelInfo.Location = new System.Drawing.Point(48, 60);
			this.labelInfo.Name = "labelInfo";
			this.labelInfo.Size = new System.Drawing.Size(256, 16);
			this.labelInfo.TabIndex = 3;
			this.labelInfo.Text = "正在检查并修复数据库结构...";
			this.labelInfo.Visible = false;
			// 
			// RepairForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(338, 116);
			this.Controls.Add(this.labelInfo);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.buttonOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RepairForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "数据库修复";
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// 转义SQL字符串中的单引号
		/// </summary>
		/// <param name="value">字符串值</param>
		/// <returns>string</returns>
		private static string SqlText(string value)
		{
			// Doubles every single quote, so a'b becomes a''b. A null input returns null, which
			// string.Format then inserts as nothing.
			return value == null ? null : value.Replace("'", "''");
		}
		
		/// <summary>
		/// 如果一个发票簿中的发票号段没有全部开完，更新状态为已开且缺号退回使用。
		/// </summary>
		/// <returns>bool</returns>
		private bool ModifyUnCloseFpb()
		{
			try
			{
				string strSql = "select FPBID, FPDM, FPHS, FPHZ from FPB_TZ where ZTID = 3";
				System.Data.OleDb.OleDbDataReader drFpb = Database.Instance.ExecuteReader(strSql);
				// Only the first booklet with ZTID 3 is handled on each call. Any other booklets
				// in state 3 wait for a later run.
				if (drFpb.Read())
				{
					string fpbID = drFpb["FPBID"].ToString();
					string fpdm = drFpb["FPDM"].ToString();
					string fphs = drFpb["FPHS"].ToString();
					string fphz = drFpb["FPHZ"].ToString();
					// The reader is closed before the next query is run on the database.
					drFpb.Close();
					//查询是否开票
					strSql = string.Format("select Max(FPHM) from FP_TZ where ZTID = 0 and FPBID = {0}", fpbID);
					object maxFphm = Database.Instance.ExecuteScalar2(strSql, null);
					// No invoice with ZTID 0 exists for this booklet, so the usage row is deleted
					// and the booklet is closed out. If invoices do exist, nothing changes and the
					// method returns true.
					if (maxFphm == null || maxFphm==DBNull.Value)
					{
						//未开过，用删掉的办法修复
						System.Data.OleDb.OleDbConnection dbcon = new System.Data.OleDb.OleDbConnection(Database.Instance.ConnectionString);
						strSql = string.Format("delete from SK_FPBSY where FPDM = '{0}' and FPHS = '{1}' and FPHZ = '{2}'", 
							SqlText(fpdm), SqlText(fphs), SqlText(fphz));
						System.Data.OleDb.OleDbTransaction cmdtran = null;
						// The delete and UpdateFPBTZWhenOver share one transaction on a separate
						// connection, so either both take effect or neither does. The log is
						// written only after the commit.
						try
						{
							dbcon.Open();
							cmdtran = dbcon.BeginTransaction();
							Database.Instance.ExecuteNonQuery(strSql, cmdtran);
							DataKPLog.KPLog toplog = new DataKPLog.KPLog("SK_FPBSY", strSql);
							ClassCommonPELSADEX.Instance.UpdateFPBTZWhenOver(fpbID, fpdm, fphs, fphz, cmdtran, toplog);
							cmdtran.Commit();
							Database.WriteSqlLog(toplog);//写日志
							return true;
						}
						catch
						{
							if (cmdtran != null) 
								cmdtran.Rollback();
							// A failed transaction is rolled back and reported as false rather
							// than thrown.
							return false;
						}
						finally
						{
							if (dbcon != null) dbcon.Close();
						}
					}
				}
				else
					drFpb.Close();
				return true;
			}
			catch
			{
				throw;
			}

		}
	
		
		/// <summary>
		/// 如果一个发票簿中的发票号段全部开完，状态未改变为已开已满状态。
		/// </summary>
		/// <returns>bool</returns>
		private bool ModifyClosedNoOverFpb()
		{
			try
			{
				string strSql = "select FPBID, KPJID, FPDM, FPHS, FPHZ from FPB_TZ where ZTID = 4";
				System.Data.OleDb.OleDbDataReader drFpb = Database.Instance.ExecuteReader(strSql);
				if(drFpb.HasRows)
				{
					// Checks every booklet in state 4, not only the first.
					while(drFpb.Read())
					{
						string fpbID = drFpb["FPBID"].ToString();
						string kpjID = drFpb["KPJID"].ToString();
						string fpdm = drFpb["FPDM"].ToString();
						string fphs = drFpb["FPHS"].ToString();
						string fphz = drFpb["FPHZ"].ToString();
						strSql = string.Format("select Count(*) from FP_TZ where FPBID = {0} and FPDM = '{1}' and FPHM >= '{2}' and FPHM <= '{3}'",
												fpbID, SqlText(fpdm), fphs, fphz);
						// Gives the expected number of invoices. For example, start 00000101 and
						// end 00000150 give 50. int.Parse throws on a non-numeric bound, and that
						// error reaches the click handler's message box.
						int fpsl = int.Parse(fphz) - int.Parse(fphs) + 1;
						object count=Database.Instance.ExecuteScalar2(strSql,null);
						// FPHM is compared as text, so the range count matches only when numbers
						// share the same zero-padded width. A count below the expected number
						// sends the booklet to ModifyFpb.
						if(count!=DBNull.Value && int.Parse(count.ToString()) < fpsl)
							this.ModifyFpb(fpbID, kpjID, fpdm, fphs, fphz);
					}
				}
				return true;
			}
			catch
			{
				throw;
			}	
		}


		/// <summary>
		/// 修复发票Fp及发票簿信息
		/// </summary>
		/// <param name="fpbID">发票簿编码</param>
		/// <param name="kpjID">开票机编码</param>
		/// <param name="fpdm">发票代码</param>
		/// <param name="fphs">开始号码</param>
		/// <param name="fphz">终止号码</param>
		private void ModifyFpb(string fpbID, string kpjID, string fpdm, string fphs, string fphz)
		{
			string strSql = string.Format("select * from FP_TZ where FPBID = {0} and FPDM = '{1}'", fpbID, SqlText(fpdm));
			System.Data.DataSet dsFp = new System.Data.DataSet();
			Database.Instance.LoadTable(dsFp, "FP_TZ", strSql, null);
			int fphsint = int.Parse(fphs);
			int fphzint = int.Parse(fphz);
			ArrayList alSql = new ArrayList();
			string dqkyh = string.Empty;
				for (int i = fphsint; i <= fphzint; i++)
				{
					string fphm = "" + i;
					// Left-pads the number with zeros to 8 digits, so 123 becomes 00000123. A
					// number with 8 or more digits is left as it is.
					for (int k = 0; k < 8 - ("" + i).Length; k++)
						fphm = "0" + fphm;
					//检查是否分化时多生成发票明细
					System.Data.DataRow[] drs=dsFp.Tables["FP_TZ"].Select(string.Format("FPHM = '{0}'",fphm));
					// The lookup uses the padded form, so an existing row is found only if its
					// FPHM was stored with the same 8-digit text.
					if(drs!=null && drs.Length > 0)
					{
						continue;
					}
					// The lowest missing number becomes the booklet's DQKYH.
					if (dqkyh == string.Empty)
						dqkyh = fphm;
					strSql = string.Format("insert into FP_TZ(FPBID, KPJID, FPDM, FPHM, ZTID, BGRQ) values({0}, {1}, '{2}', '{3}', 0, '{4}')"
						, fpbID, kpjID, SqlText(fpdm), fphm, System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
					alSql.Add(strSql);
				}

			// Booklets with no missing numbers are left unchanged.
			if (alSql.Count > 0)
			{
				
				// Puts the booklet back in state 2, starting at the first missing number, and
				// clears its count and amount columns.
				strSql = string.Format("update FPB_TZ set DQKYH = '{0}', ZTID = 2, ZPFS = null, ZPJE = null, FPFS = null, TPFS = null, TPJE = null where FPBID = {1}"
					, dqkyh, fpbID);
				DataKPLog.KPLog fplog = new DataKPLog.KPLog("FPB_TZ", strSql);
				fplog.PrimaryKeys=new DataKPLog.PrimaryKey[]{new DataKPLog.PrimaryKey("FPBID",fpbID)};
				foreach (string ss in alSql)
					fplog.ChildKpLogs.Add(new DataKPLog.KPLog("FP_TZ", ss));
				alSql.Add(strSql);
				//移除与发票簿相关的发票明细
				strSql=string.Format("delete from SK_FPBSY where FPDM = '{0}' and FPHS = '{1}' and FPHZ = '{2}'", SqlText(fpdm), fphs, fphz);
				fplog.ChildKpLogs.Add(new DataKPLog.KPLog("SK_FPBSY", strSql));
				alSql.Add(strSql);
				// Sends the whole batch in one call: the inserts, then the booklet update, then
				// the usage-row delete. In the log, the booklet update is the parent and the
				// inserts and delete are its children.
				Database.Instance.ExecuteNonQuery(alSql);
				Database.WriteSqlLog(fplog);//写日志
			}
		}

		/// <summary>
		/// 新的开票信息里该成生成未保存金额
		/// </summary>
		private bool ModifyKpjl()
		{
			// Only records with KPZLID 9 and a null WBJE get price times quantity.
			string strSql = "update KPJL_MX inner join KPJL on KPJL_MX.KPJLID = KPJL.JLID  set KPJL_MX.WBJE = KPJL_MX.DJ * KPJL_MX.SL where KPJL_MX.WBJE is null and KPJL.KPZLID = 9";
			int updateCount = Database.Instance.ExecuteNonQuery(strSql);
			DataKPLog.KPLog toplog=new DataKPLog.KPLog("KPJL_MX", strSql); 
			if (updateCount > 0)
			{
				// Rounds every WBJE of type 9 to two decimals, not only the rows just filled. For
				// example, DJ 3.333 and SL 3 give 9.999, which becomes 10.00.
				strSql = "update KPJL_MX inner join KPJL on KPJL_MX.KPJLID = KPJL.JLID  set KPJL_MX.WBJE = round(KPJL_MX.WBJE, 2) where KPJL.KPZLID = 9";
				Database.Instance.ExecuteNonQuery(strSql);
				toplog.ChildKpLogs.Add(new DataKPLog.KPLog("KPJL_MX", strSql));
				// The log is written only when the first update changed at least one row.
				Database.WriteSqlLog(toplog);//写日志
			}
			return true;
		}
		/// <summary>
		/// 行业分类代码为空或为0的开票记录，
		/// 按开票账户的行业分类修正行业分类代码和名称
		/// </summary>
		private void ModifyKPJLWhenHYFLDMIsError()
		{
			string strSql;

			// Takes the code and name from DM_FPHYFL rows matched through KPZH.HYFLID. Only KPJL
			// rows whose code is null or '0' are changed. Unlike the other repairs, this update is
			// not written to the SQL log.
			strSql = "update KPJL as a, KPZH as b, DM_FPHYFL as c set a.HYFLDM=c.HYFLDM,a.HYFLMC=c.HYFLMC where b.HYFLID=c.HYFLID and (a.HYFLDM is null or a.HYFLDM = '0')"; 
			Database.Instance.ExecuteNonQuery(strSql);
		}
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			try
			{
				
				// The button text tells the two clicks apart: 确定 appears only after a full
				// successful run.
				if (this.buttonOK.Text == "确定")
				{
					this.DialogResult = DialogResult.OK;
					return;
				}
				this.buttonOK.Enabled = false;
				this.labelInfo.Visible = true;
				this.labelInfo.Text = "正在检查并修复数据库...";
				// Compaction runs before any repair, so the repairs operate on the compacted
				// database.
				Database.Instance.CompactAccessDB();

				this.ModifyKPJLWhenHYFLDMIsError();

				this.labelInfo.Text = "正在检查发票库存状态并尝试修复...";
				this.ModifyUnCloseFpb();
				this.ModifyClosedNoOverFpb();
				this.labelInfo.Text = "正在检查开票信息是否完整并尝试修复...";

				this.ModifyKpjl();
				this.labelInfo.Text = "数据库已修复，请关闭软件并重新启动。";
				this.buttonOK.Enabled = true;
				this.buttonOK.Text = "确定";
			}
			catch (Exception ex)
			{
				StaticLib.PromptMsg(ex.Message);
				this.buttonOK.Enabled = true;
			}
		}
	}
}
