/*
 * Registers one purchased invoice batch. It adds a row to FPB_LG and, when
 * ApplicationManager.Instance.DJKPBZ is 0, also adds a stock row to FPB_TZ and a history row to
 * FPB_LS, all under one OleDb transaction. Each statement's SQL is gathered into a KPLog tree,
 * with the FPB_LG insert as the parent and the other two as children. That tree is written through
 * Database.WriteSqlLog only after commit. AddGPRecord returns an empty string on success and an
 * error message otherwise.
 */
using System;
using System.Xml.Serialization;
using System.Data;
using System.Windows.Forms;
using System.Data.OleDb;
using Selvoza.Lib;
using Selvoza.Data;
using Selvoza.Data.Options;
using Selvoza.Data.DataKPLog;
using Selvoza.Data.DataRegistryApp;

namespace Selvoza.Data.DataFPP
{
	public class ClassDBUtil
	{
		private ClassDBUtil()
		{}
		/// <summary>
		/// 发票购票登记
		/// </summary>
		/// <param name="FPDM">发票代码</param>
		/// <param name="FPHS">发票起始号码</param>
		/// <param name="FPHZ">发票终止号码</param>
		/// <param name="FS">发票张数</param>
		/// <param name="LGSJ">录入时间</param>
		/// <returns></returns>
		public static string AddGPRecord(string FPDM,string FPHS,string FPHZ,string FS,DateTime LGSJ)
		{			
			string error = string.Empty;
			OleDbConnection conn=null;
			OleDbTransaction tran=null;
			try
			{
				conn = new OleDbConnection(Database.Instance.ConnectionString );
				conn.Open();
				tran = conn.BeginTransaction();
				DataTable dt=Database.Instance.LoadTable("FPB_LG").Tables["FPB_LG"];
			    DataRow dr=dt.NewRow();
				dr["FPDM"]=FPDM;
				dr["FPHS"]=FPHS;
				dr["FPHZ"]=FPHZ;
				dr["LGSJ"]=LGSJ;
				dr["FS"]=FS;

				string[] PKS ={"FPDM","FPHS","FPHZ","LGSJ","FS"};				
				// The returned int is used as the new row's JLID; it becomes GPJLID in FPB_TZ and
				// the logged primary key.
				int JLID =Database.Instance.InsertIdentityRows(dt,new DataRow[]{dr},PKS,tran);
				//往发票登记表写数据成功后，把购票信息和发票售购信息写入到历史日志中
				Selvoza.Data.DataKPLog.KPLog kpLog = new KPLog();
				kpLog.TableName = "FPB_LG";
				PrimaryKey pk = new PrimaryKey("JLID",JLID.ToString());
				kpLog.PrimaryKeys = new PrimaryKey[]{pk};
				kpLog.Sql = Database.Instance.GetInsertCommandSqlString(dt,dr,PKS);				
				if (ApplicationManager.Instance.DJKPBZ == 0)
				{
					// int.Parse normalises the count, so "050" is written as 50. A non-numeric FS
					// throws here, which sends control to the catch and rolls back the FPB_LG
					// insert.
					string fsValue = int.Parse(FS).ToString();
					// FPHS is written twice and the count twice. Text values are escaped and
					// quoted, and the timestamp uses the database's Now().
					string sql = "insert into FPB_TZ(KPJID, GPJLID,FPDM,FPHS,FPHZ,GPSJ,FS, DQKYH, JCFS,RKSJ,RKYD) values(" + ApplicationManager.Instance.KPJID.ToString () + ", " + 
							JLID + ", '" + EscapeSql(FPDM) + "', '" + EscapeSql(FPHS) + "', '" + EscapeSql(FPHZ) + "', '" + LGSJ.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo) + "', " + fsValue + ", '" + EscapeSql(FPHS) + "', " + fsValue + ", Now(), '" + EscapeSql(ApplicationManager.Instance.YD) + "')";
					//写发票库存表
					Database.Instance.ExecuteNonQuery(sql,tran);
					Selvoza.Data.DataKPLog.KPLog cKpLog1 = new KPLog();
					cKpLog1.TableName = "FPB_TZ";
					// The logged copy replaces Now() with a literal local timestamp, so a replay
					// writes a fixed time. That time can differ slightly from the one the database
					// stored.
					sql = sql.Replace("Now()",string.Format("'{0}'",DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo)));
					cKpLog1.Sql = sql;
					kpLog.ChildKpLogs.Add(cKpLog1);
                    
					sql = @"insert into FPB_LS(KPJID, FPDM, FPHS, FPHZ, FS, DQKYH, JCFS, CZLX, CZRXM, CZRQ) values(" + ApplicationManager.Instance.KPJID.ToString () + @", '" + 
						EscapeSql(FPDM) + @"', '" + EscapeSql(FPHS) + @"', '" + EscapeSql(FPHZ) + @"', " + fsValue + @", '" + EscapeSql(FPHS) + @"', " + fsValue + @", 1, '" + EscapeSql(ApplicationManager.Instance.LoginUserName) + @"', Now())";
					//往发票历史日志表写数据
					Database.Instance.ExecuteNonQuery(sql,tran);					
					Selvoza.Data.DataKPLog.KPLog cKpLog2 = new KPLog();
					cKpLog2.TableName = "FPB_LS";
					sql = sql.Replace("Now()",string.Format("'{0}'",DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo)));
					cKpLog2.Sql = sql;
					kpLog.ChildKpLogs.Add(cKpLog2);
				}
				// The SQL log is written only after commit, so a rolled-back batch leaves no log
				// entry. A committed batch is not rolled back when the log write fails.
				tran.Commit();
				// Clearing tran keeps the catch block from calling Rollback on a committed
				// transaction if WriteSqlLog throws.
				tran = null;
				Database.WriteSqlLog(kpLog);

			}
			catch(Exception ex)
			{
				if (tran != null)
				{
					tran.Rollback();
				}
				// A configured message for this failure is preferred; the raw exception text is
				// used only when none is found.
				error = ApplicationManager.Instance.FindExcepInfosByKey(ESysExcepInfos.FPLG_LGNewFpb_Excep.ToString("G"));
				if (error == null || error.Length == 0){
					error = ex.Message;
				}
				StaticLib.WrtieErrorLog(ex.Message + "\r\n" + ex.StackTrace);
			}
			finally
			{
				if (conn!=null)
				{
					conn.Close();
				}
			}
			return error;
		}

		/// <summary>
		/// 转义SQL字符串中的单引号
		/// </summary>
		private static string EscapeSql(string value)
		{
			// Doubling quotes turns O'Brien into O''Brien. A null passes through, and
			// concatenation then yields an empty '' literal.
			return value == null ? null : value.Replace("'", "''");
		}
	}
}
