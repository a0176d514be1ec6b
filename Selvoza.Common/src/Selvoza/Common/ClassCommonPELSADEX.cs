using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using System.Globalization;
using System.Xml;
using Selvoza.Common.App.Entities;
using Selvoza.Data;
using Selvoza.Data.DataKPLog;
using Selvoza.Lib;

namespace Selvoza.Common
{
	/// <summary>
	/// 开票公共业务逻辑（月度检查、发票号码计算、客户和货品、开票记录与发票台账）
	/// </summary>
	public class ClassCommonPELSADEX
	{
		private static ClassCommonPELSADEX instance;
		/// <summary>
		/// The arrays start empty, so readers never get null before RefrushData runs.
		/// </summary>
		private ClassClientInfo[] clentInfos = new ClassClientInfo[0];
		private ClassClientInfo[] daiKClientInfos = new ClassClientInfo[0];
		private ClassItemInfo[] itemInfos = new ClassItemInfo[0];

		public static ClassCommonPELSADEX Instance
		{
			get
			{
				if (instance == null)
					instance = new ClassCommonPELSADEX();
				return instance;
			}
		}

		/// <summary>
		/// 往来单位（客户）
		/// </summary>
		public ClassClientInfo[] ClentInfos
		{
			get { return clentInfos; }
		}

		/// <summary>
		/// 代开的商户（KH.SHBZ = 1）
		/// </summary>
		public ClassClientInfo[] DaiKClientInfos
		{
			get { return daiKClientInfos; }
		}

		/// <summary>
		/// 货品或项目
		/// </summary>
		public ClassItemInfo[] ItemInfos
		{
			get { return itemInfos; }
		}

		/// <summary>
		/// 重新读取客户、商户和货品
		/// </summary>
		public void RefrushData()
		{
			DataSet ds = new DataSet();
			Database.Instance.LoadTable(ds, "KH", "SELECT KHMC, NSRSBM, MCPYSX, LRRQ, SHBZ FROM KH ORDER BY KHMC", null);
			Database.Instance.LoadTable(ds, "HP", "SELECT HPMC, DW, DJ, MCPYSX, LRRQ FROM HP ORDER BY HPMC", null);
			ArrayList clients = new ArrayList();
			ArrayList daiKClients = new ArrayList();
			foreach (DataRow row in ds.Tables["KH"].Rows)
			{
				// A NULL KHMC or NSRSBM reaches the constructor as null.
				ClassClientInfo client = new ClassClientInfo(row["KHMC"] as string, row["NSRSBM"] as string);
				client.Mcpysx = row["MCPYSX"] == DBNull.Value ? string.Empty : row["MCPYSX"].ToString();
				if (row["LRRQ"] != DBNull.Value)
					client.Lrrq = Convert.ToDateTime(row["LRRQ"]);
				// SHBZ is compared as text, so numeric 1 and "1" both mark a 代开 merchant, and NULL
				// counts as a regular client.
				if (row["SHBZ"].ToString() == "1")
					daiKClients.Add(client);
				else
					clients.Add(client);
			}
			ArrayList items = new ArrayList();
			foreach (DataRow row in ds.Tables["HP"].Rows)
			{
				ClassItemInfo item = new ClassItemInfo();
				item.Huopmc = row["HPMC"] == DBNull.Value ? string.Empty : row["HPMC"].ToString();
				item.Danw = row["DW"] == DBNull.Value ? string.Empty : row["DW"].ToString();
				item.Danj = row["DJ"] == DBNull.Value ? 0 : Convert.ToDecimal(row["DJ"]);
				item.Mcpysx = row["MCPYSX"] == DBNull.Value ? string.Empty : row["MCPYSX"].ToString();
				if (row["LRRQ"] != DBNull.Value)
					item.Lrrq = Convert.ToDateTime(row["LRRQ"]);
				items.Add(item);
			}
			// All three arrays are replaced only after both tables have loaded, so a failed load
			// keeps the previous data, and holders of the old arrays keep a consistent set.
			clentInfos = (ClassClientInfo[])clients.ToArray(typeof(ClassClientInfo));
			daiKClientInfos = (ClassClientInfo[])daiKClients.ToArray(typeof(ClassClientInfo));
			itemInfos = (ClassItemInfo[])items.ToArray(typeof(ClassItemInfo));
		}

		/// <summary>
		/// 税控码：由税控装置按发票代码、号码、开票日期、纳税人识别号和金额给出
		/// </summary>
		public string CreateShuikm(string fpdm, string fphm, string kprq, string nsrsbm, string je)
		{
			return TaxDevice.TaxControlDevice.CreateShuikm(fpdm, fphm, kprq, nsrsbm, je);
		}

		/// <summary>
		/// 发票簿（代码 fpdm，号码 fphs 至 fphz）中最小的未用号码，没有时返回空串
		/// </summary>
		public string GetFPTZMinKYH(string fpdm, string fphs, string fphz, OleDbTransaction transaction)
		{
			// ZTID 0 marks an unused number; the range includes both ends.
			object fphm = Execute(transaction, true, "SELECT MIN(FPHM) FROM FP_TZ WHERE FPDM = @FPDM AND FPHM >= @FPHS AND FPHM <= @FPHZ AND ZTID = 0",
				"@FPDM", fpdm, "@FPHS", fphs, "@FPHZ", fphz);
			return fphm == null || fphm == DBNull.Value ? string.Empty : fphm.ToString();
		}

		/// <summary>
		/// 发票簿中未用的份数
		/// </summary>
		public string GetCurrentFPBKYFS(string fpdm, string fphs, string fphz, OleDbTransaction transaction)
		{
			// COUNT always returns a value, so the scalar here is never null.
			return Execute(transaction, true, "SELECT COUNT(*) FROM FP_TZ WHERE FPDM = @FPDM AND FPHM >= @FPHS AND FPHM <= @FPHZ AND ZTID = 0",
				"@FPDM", fpdm, "@FPHS", fphs, "@FPHZ", fphz).ToString();
		}

		/// <summary>
		/// 开出号码 dqkyh 后，发票簿的当前可用号码改为 nextFphm，结存份数改为 syfs
		/// </summary>
		public void UpdateFPBTZAfterKP(string fpbid, string dqkyh, string fphs, string syfs, string nextFphm, OleDbTransaction transaction)
		{
			// int.Parse of syfs and fpbid runs before the update, so malformed values throw with
			// nothing written.
			Execute(transaction, false, "UPDATE FPB_TZ SET DQKYH = @DQKYH, JCFS = @JCFS WHERE FPBID = @FPBID",
				"@DQKYH", nextFphm, "@JCFS", int.Parse(syfs), "@FPBID", int.Parse(fpbid));
			// The log repeats the update as literal SQL for recovery replay, so quotes in nextFphm
			// are doubled.
			KPLog kpLog = new KPLog("FPB_TZ", string.Format("UPDATE FPB_TZ SET DQKYH = '{0}', JCFS = {1} WHERE FPBID = {2}", nextFphm.Replace("'", "''"), int.Parse(syfs), int.Parse(fpbid)));
			kpLog.PrimaryKeys = new PrimaryKey[] { new PrimaryKey("FPBID", int.Parse(fpbid).ToString()) };
			Database.WriteSqlLog(kpLog);
		}

		/// <summary>
		/// 发票簿已用完：状态改为 4，结存 0
		/// </summary>
		public void UpdateFPBTZWhenOver(string fpbid, string fpdm, string fphs, string fphz)
		{
			// This overload runs on its own connection, outside any transaction, and adds no log
			// entry.
			UpdateFPBTZWhenOver(fpbid, fpdm, fphs, fphz, null, null);
		}

		/// <summary>
		/// 在调用者的事务中把发票簿改为已用完，语句加入调用者的开票日志
		/// </summary>
		public void UpdateFPBTZWhenOver(string fpbid, string fpdm, string fphs, string fphz, OleDbTransaction transaction, KPLog kpLog)
		{
			int id = int.Parse(fpbid);
			Execute(transaction, false, "UPDATE FPB_TZ SET ZTID = 4, JCFS = 0 WHERE FPBID = @FPBID", "@FPBID", id);
			// The entry joins the caller's log; the caller writes it together with its parent.
			if (kpLog != null)
				kpLog.ChildKpLogs.Add(new KPLog("FPB_TZ", "UPDATE FPB_TZ SET ZTID = 4, JCFS = 0 WHERE FPBID = " + id));
		}

		/// <summary>
		/// 保存一张已开发票：票面信息 kpxx 写入开票记录 KPJL 和明细 KPJL_MX，发票台账中该号码记为已开（ZTID 1）。
		/// kpid 返回开票记录的 JLID。号码不是未用的库存发票时抛出异常，由调用者回滚事务。
		/// </summary>
		public void SaveFPToDb(string kpxx, ref string kpid, OleDbTransaction transaction)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(kpxx);
			XmlElement root = doc.DocumentElement;
			string fpdm = root.SelectSingleNode("FPDM").InnerText;
			string fphm = root.SelectSingleNode("FPHM").InnerText;
			// The ZTID = 0 condition makes this update the claim on the number. A used or missing
			// number changes no row and throws before anything is inserted.
			if (Convert.ToInt32(Execute(transaction, false, "UPDATE FP_TZ SET ZTID = 1, BGRQ = @BGRQ WHERE FPDM = @FPDM AND FPHM = @FPHM AND ZTID = 0",
				"@BGRQ", DateTime.Now, "@FPDM", fpdm, "@FPHM", fphm)) == 0)
				throw new ApplicationException("发票" + fpdm + " " + fphm + "不是未用的库存发票！");

			DataSet ds = new DataSet();
			Database.Instance.LoadTable(ds, "KPJL", "SELECT * FROM KPJL WHERE 1=2", transaction);
			Database.Instance.LoadTable(ds, "KPJL_MX", "SELECT * FROM KPJL_MX WHERE 1=2", transaction);
			DataTable kpjl = ds.Tables["KPJL"];
			DataRow row = kpjl.NewRow();
			ArrayList columns = new ArrayList();
			//票面信息中与开票记录同名的项：代码、号码、开票类型、金额、单位、开票日期、税控码、备注等
			foreach (XmlNode node in root.ChildNodes)
			{
				// JLID is skipped because the database assigns it. Blank items are left out of the
				// column list, so their columns keep the table default.
				if (node.NodeType == XmlNodeType.Element && node.Name != "JLID" && kpjl.Columns.Contains(node.Name) && node.InnerText.Trim() != string.Empty)
					SetValue(row, columns, node.Name, node.InnerText.Trim());
			}
			// Set after the loop, so the HY item overrides any HYFLMC item.
			if (root.SelectSingleNode("HY") != null)
				SetValue(row, columns, "HYFLMC", root.SelectSingleNode("HY").InnerText);
			SetValue(row, columns, "KPJID", ApplicationManager.Instance.KPJID);
			SetValue(row, columns, "YD", ApplicationManager.Instance.YD);
			// A new record has been printed zero times.
			SetValue(row, columns, "DYCS", 0);
			SetValue(row, columns, "PMXX", kpxx);
			SetValue(row, columns, "XGSJ", DateTime.Now);
			// Only the listed columns are inserted; id is the new identity JLID.
			int id = Database.Instance.InsertIdentityRows(kpjl, new DataRow[] { row }, (string[])columns.ToArray(typeof(string)), transaction);
			kpid = id.ToString();

			//开票日志：数据恢复时按记录号重做开票记录、明细和发票台账
			row["JLID"] = id;
			// JLID goes into the logged INSERT so that replay recreates the record under the
			// number its details point to.
			columns.Insert(0, "JLID");
			KPLog kpLog = new KPLog("KPJL", Database.Instance.GetInsertCommandSqlString(kpjl, row, (string[])columns.ToArray(typeof(string))));
			kpLog.PrimaryKeys = new PrimaryKey[] { new PrimaryKey("JLID", kpid) };

			//明细：项目名称 HPMC 记入 XMMC，其余同名
			DataTable mx = ds.Tables["KPJL_MX"];
			foreach (XmlNode item in root.SelectNodes("MX/Row"))
			{
				DataRow mxRow = mx.NewRow();
				ArrayList mxColumns = new ArrayList();
				// KPJLID always comes from the new record, never from the row's attributes.
				SetValue(mxRow, mxColumns, "KPJLID", id);
				foreach (XmlAttribute attribute in item.Attributes)
				{
					string column = attribute.Name == "HPMC" ? "XMMC" : attribute.Name;
					if (column != "JLID" && column != "KPJLID" && mx.Columns.Contains(column) && attribute.Value.Trim() != string.Empty)
						SetValue(mxRow, mxColumns, column, attribute.Value.Trim());
				}
				Database.Instance.InsertIdentityRows(mx, new DataRow[] { mxRow }, (string[])mxColumns.ToArray(typeof(string)), transaction);
				kpLog.ChildKpLogs.Add(new KPLog("KPJL_MX", Database.Instance.GetInsertCommandSqlString(mx, mxRow, (string[])mxColumns.ToArray(typeof(string)))));
			}
			// The timestamp is a literal and quotes are doubled because the log is replayed as
			// plain SQL.
			kpLog.ChildKpLogs.Add(new KPLog("FP_TZ", string.Format("UPDATE FP_TZ SET ZTID = 1, BGRQ = '{0}' WHERE FPDM = '{1}' AND FPHM = '{2}'",
				DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), fpdm.Replace("'", "''"), fphm.Replace("'", "''"))));
			// The log is written only after every insert succeeds; an exception leaves no log
			// entry.
			Database.WriteSqlLog(kpLog);
		}

		/// <summary>
		/// 按列的类型写入值：票面信息中的日期为 "yyyyMMdd HH:mm:ss"，数字可带千分位
		/// </summary>
		private static void SetValue(DataRow row, ArrayList columns, string column, object value)
		{
			// Callers check Columns.Contains first; an unknown name gives a null column here.
			Type type = row.Table.Columns[column].DataType;
			string text = value as string;
			if (text != null && type == typeof(DateTime))
			{
				DateTime date;
				// Face-data dates use "yyyyMMdd HH:mm:ss". Other text falls back to DateTime.Parse
				// with the current culture, which throws if it cannot parse.
				value = DateTime.TryParseExact(text, "yyyyMMdd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out date) ? date : DateTime.Parse(text);
			}
			else if (text != null && type != typeof(string))
				value = Convert.ChangeType(decimal.Parse(text, NumberStyles.Number), type);
			// Text for non-string columns has gone through decimal.Parse with thousands
			// separators, so "1,234.50" is accepted, and integer columns round to even, 2.5 giving
			// 2. Non-text values pass unchanged.
			row[column] = value;
			// Each column is listed once even if set twice; the last value wins.
			if (!columns.Contains(column))
				columns.Add(column);
		}

		/// <summary>
		/// 执行带参数（名称、值成对给出）的语句：scalar 为 true 时返回第一行第一列，否则返回影响的行数
		/// </summary>
		internal static object Execute(OleDbTransaction transaction, bool scalar, string sql, params object[] parameters)
		{
			// Without a transaction, a private connection is opened and closed here; with one, the
			// caller's connection stays open.
			OleDbConnection connection = transaction == null ? new OleDbConnection(Database.Instance.ConnectionString) : transaction.Connection;
			if (transaction == null)
				connection.Open();
			try
			{
				OleDbCommand command = new OleDbCommand(sql, connection, transaction);
				AddParameters(command, parameters);
				// OleDb binds parameters by position, so the pairs must follow the order of the
				// placeholders in sql.
				return scalar ? command.ExecuteScalar() : command.ExecuteNonQuery();
			}
			finally
			{
				if (transaction == null)
					connection.Close();
			}
		}

		/// <summary>
		/// 带参数（名称、值成对给出）的查询
		/// </summary>
		internal static DataTable Select(string sql, params object[] parameters)
		{
			DataTable table = new DataTable();
			using (OleDbConnection connection = new OleDbConnection(Database.Instance.ConnectionString))
			{
				OleDbDataAdapter adapter = new OleDbDataAdapter();
				adapter.SelectCommand = new OleDbCommand(sql, connection);
				AddParameters(adapter.SelectCommand, parameters);
				adapter.Fill(table);
			}
			return table;
		}

		/// <summary>
		/// 给语句加参数（名称、值成对给出）
		/// </summary>
		internal static void AddParameters(OleDbCommand command, object[] parameters)
		{
			// Parameters come as name, value pairs; an odd count throws IndexOutOfRangeException.
			for (int i = 0; i < parameters.Length; i += 2)
			{
				OleDbParameter parameter = command.CreateParameter();
				parameter.ParameterName = (string)parameters[i];
				// null is sent as DBNull.Value.
				parameter.Value = parameters[i + 1] == null ? DBNull.Value : parameters[i + 1];
				command.Parameters.Add(parameter);
			}
		}

		/// <summary>
		/// 取当前月度（未结转的月度）的开始时间和结束时间，没有月度时返回 null
		/// </summary>
		private static DateTime[] GetCurrentYdTime()
		{
			DataSet ds = new DataSet();
			// A month without JZSJ is open; only the first such row is used.
			Database.Instance.LoadTable(ds, "YD", "SELECT KSSJ, JSSJ FROM YD WHERE JZSJ IS NULL", null);
			DataTable table = ds.Tables["YD"];
			if (table.Rows.Count == 0 || table.Rows[0][0] == DBNull.Value || table.Rows[0][1] == DBNull.Value)
				return null;
			return new DateTime[] { Convert.ToDateTime(table.Rows[0][0]), Convert.ToDateTime(table.Rows[0][1]) };
		}

		/// <summary>
		/// 检查是否需要先做月结转：当前月度已结束（系统时间晚于月度结束时间）时提示并返回 false
		/// </summary>
		/// <param name="operation">要进行的操作名称</param>
		public static bool CheckIsNeedYJZ(string operation)
		{
			DateTime[] ydsj = GetCurrentYdTime();
			// With no open month this passes; the end time itself still counts as inside.
			if (ydsj != null && DateTime.Now > ydsj[1])
			{
				StaticLib.PromptMsg("本月度(结束时间：" + ydsj[1].ToString("yyyy-MM-dd HH:mm:ss") + ")已结束，请先进行月结转，再" + operation + "！");
				return false;
			}
			return true;
		}

		/// <summary>
		/// 检查当前系统时间是否在当前月度的范围内，不在时提示并返回 false
		/// </summary>
		/// <param name="operation">要进行的操作名称</param>
		public static bool CheckSysTimeInYd(string operation)
		{
			DateTime[] ydsj = GetCurrentYdTime();
			DateTime now = DateTime.Now;
			// Both bounds are inclusive and compared with local DateTime.Now.
			if (ydsj != null && (now < ydsj[0] || now > ydsj[1]))
			{
				StaticLib.PromptMsg("当前系统时间不在本月度(" + ydsj[0].ToString("yyyy-MM-dd HH:mm:ss") + " 至 " + ydsj[1].ToString("yyyy-MM-dd HH:mm:ss") + ")范围内，不能" + operation + "！");
				return false;
			}
			return true;
		}

		/// <summary>
		/// 发票号码加上一个数，保持原来的位数，如 "00000150" 加 1 为 "00000151"
		/// </summary>
		public static string CurrentFaphmAddNum(string fphm, int num)
		{
			// Width comes from the trimmed input and grows on overflow: "99999999" plus 1 gives
			// "100000000". Non-numeric text throws FormatException.
			return (long.Parse(fphm.Trim()) + num).ToString().PadLeft(fphm.Trim().Length, '0');
		}
	}
}
