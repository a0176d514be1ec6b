/*
 * Wraps one Access .mdb file, reached through the Jet OLE DB provider, with helpers to load, query
 * and save data. Most methods take an optional OleDbTransaction. When it is null they open and
 * close a connection of their own. Otherwise they borrow the transaction's open connection and
 * leave it open, so a caller can chain several calls inside one transaction. Saves go either
 * through adapters the caller builds or through UpdateDataSet(dataSet, tableNames, transaction),
 * which reads keys and columns from the database schema to build its commands. Other helpers turn
 * a DataRow into literal INSERT or UPDATE text, compact the file through the JRO engine and write
 * a tagged SQL log.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Collections;
using Selvoza.Lib;
using System.Runtime.InteropServices;

namespace Selvoza.Data
{
	/// <summary>
	/// Database 的摘要说明。
	/// </summary>
	public class Database
	{
		/// <summary>
		/// File name joined with ApplicationManager.DataDirectory to form the data source path;
		/// CompactAccessDB also deletes and replaces the file at this path.
		/// </summary>
		public const string DataBaseFileName = "DB_KP.mdb";
		public const string EmptyDataBaseFileName = "DB_KP0.mdb";

		private const string ParameterToken="@";
		/// <summary>
		/// Quote characters put around column names in the SET list of generated UPDATE text.
		/// </summary>
		private const string ColumnTokenLeft="`";
		private const string ColumnTokenRight="`";

		/// <summary>
		/// Created on the first read of Instance and returned unchanged after that.
		/// </summary>
		private static Database instance=null;
		/// <summary>
		/// Read by every connection the class opens, and passed as the source connection string
		/// when compacting.
		/// </summary>
		public string ConnectionString;

		/// <summary>
		/// Private, so the only way to get an instance is through Instance.
		/// ApplicationManager.DataDirectory is read here, so the file path is fixed when Instance
		/// is first read.
		/// </summary>
		private Database()
		{
			//建立连接字符串
			ConnectionString="Provider=Microsoft.Jet.OLEDB.4.0;"
				+ "Data Source='" + Path.Combine(ApplicationManager.DataDirectory, DataBaseFileName) + "';"
				+ "Jet OLEDB:Database Password=YOUR_DB_PASSWORD;";
		}

		private ApplicationManager manager
		{
			get { return ApplicationManager.Instance; }
		}

		/// <summary>
		/// The first call builds the object and every later call returns that same object.
		/// </summary>
		public static Database Instance
		{
			get{
				if (instance==null)
					instance=new Database();
				
				return instance;
			}
		}

		#region "数据集操作函数"
		/// <summary>
		/// Builds SELECT * for the table and fills a new DataSet under that table name, using a
		/// connection of its own.
		/// </summary>
		public DataSet LoadTable(string tableName)
		{
			string sql="SELECT * FROM " + tableName;
			DataSet dataSet=new DataSet();
			LoadTable(dataSet,tableName,sql,null);
			return dataSet;
		}

		public void LoadTable(DataSet dataSet, string tableName)
		{
			string sql="SELECT * FROM " + tableName;
			LoadTable(dataSet,tableName,sql,null);
		}

		public void LoadTable(DataSet dataSet, string tableName, string sql)
		{
			LoadTable(dataSet,tableName,sql,null);
		}

		/// <summary>
		/// Central loader that the other LoadTable overloads call. With a transaction it runs on
		/// that transaction's connection and leaves it open; without one it opens and closes a
		/// private connection.
		/// </summary>
		public void LoadTable(DataSet dataSet, string tableName, string sql, OleDbTransaction transaction)
		{
			OleDbConnection connection=transaction==null ? new OleDbConnection(ConnectionString) : transaction.Connection;
			// Only a connection created here is opened, because a transaction's connection is
			// already open.
			if (transaction==null) connection.Open();

			try{
				using (OleDbDataAdapter dataAdapter=new OleDbDataAdapter(sql,connection))
				{
					// When the table is new to the DataSet, AddWithKey makes Fill also load
					// primary-key information. Later fills into the same table then refresh rows
					// that have a matching key instead of appending duplicates.
					if (!dataSet.Tables.Contains(tableName))
						// Change Add another table
						dataAdapter.MissingSchemaAction=MissingSchemaAction.AddWithKey;

					dataAdapter.Fill(dataSet,tableName);
				}
			}
			finally{
				// Closes only a connection opened here; closing the transaction's connection would
				// end the caller's transaction.
				if (transaction==null) connection.Close();
			}
		}

		/// <summary>
		/// Fills the DataSet from a list of adapters that all share one connection. Every element
		/// must be an OleDbDataAdapter, or the cast throws. An empty list just opens and closes the
		/// connection.
		/// </summary>
		public void LoadDataSet(DataSet dataSet, ArrayList OleDbDataAdapterList)
		{
			OleDbConnection connection=new OleDbConnection(ConnectionString);
			try{
				connection.Open();
				for (int i=0; i<OleDbDataAdapterList.Count; i++) 
				{
					OleDbDataAdapter adapter=(OleDbDataAdapter) OleDbDataAdapterList[i];

					// Adapters can be built without a connection; each command that is present is
					// attached to the shared one here.
					if (adapter.SelectCommand!=null)
						adapter.SelectCommand.Connection=connection;
					if (adapter.InsertCommand!=null)
						adapter.InsertCommand.Connection=connection;
					if (adapter.UpdateCommand!=null)
						adapter.UpdateCommand.Connection=connection;
					if (adapter.DeleteCommand!=null)
						adapter.DeleteCommand.Connection=connection;

					// The connection is already open, so Fill leaves it open between adapters
					// rather than opening and closing it for each one.
					adapter.Fill(dataSet);
				}
			}
			finally{
				connection.Close();
			}
		}

		/// <summary>
		/// Saves changes through caller-built adapters. With an empty list it returns before any
		/// connection opens.
		/// </summary>
		public void UpdateDataSet(DataSet dataSet, ArrayList OleDbDataAdapterList)
		{
			if (OleDbDataAdapterList.Count==0) return;

			OleDbConnection connection=new OleDbConnection(ConnectionString);
			OleDbTransaction transaction=null;
			
			try{
				connection.Open();

				// With three adapters, all their updates share one transaction and succeed or fail
				// together. With exactly one adapter the transaction stays null, so each row's
				// change is committed as it is sent.
				if (OleDbDataAdapterList.Count>1)
					transaction=connection.BeginTransaction();
				
				for (int i=0; i<OleDbDataAdapterList.Count; i++) 
				{
					OleDbDataAdapter adapter=(OleDbDataAdapter) OleDbDataAdapterList[i];

					if (adapter.SelectCommand!=null)
						adapter.SelectCommand.Connection=connection;
					if (adapter.InsertCommand!=null)
					{
						adapter.InsertCommand.Connection=connection;
						adapter.InsertCommand.Transaction=transaction;
					}
					if (adapter.UpdateCommand!=null)
					{
						adapter.UpdateCommand.Connection=connection;
						adapter.UpdateCommand.Transaction=transaction;
					}
					if (adapter.DeleteCommand!=null)
					{
						adapter.DeleteCommand.Connection=connection;
						adapter.DeleteCommand.Transaction=transaction;
					}

					// Update(DataSet) saves the DataSet table picked by the adapter's table
					// mappings for its default source table, so each adapter must be mapped to the
					// table it saves.
					adapter.Update(dataSet);
				}

				if (transaction!=null)
					transaction.Commit();
			}
			catch(Exception e){		
				// Undoes every adapter's work before the exception goes to the caller; the finally
				// block closes the connection on both paths.
				if (transaction!=null)
					transaction.Rollback();
				throw e;	
			}
			finally{
				connection.Close();
			}
		}
		#endregion

		/// <summary>
		/// Runs a list of SQL strings. Each element must be a string, and an empty list returns at
		/// once. With more than one statement they all run in one transaction, so one failure rolls
		/// back the whole list.
		/// </summary>
		public void ExecuteNonQuery(ArrayList sqlList)
		{
			if (sqlList.Count <=0)
				return;

			OleDbConnection connection=new OleDbConnection(ConnectionString);
			OleDbTransaction transaction=null;
			
			try{
				connection.Open();

				if (sqlList.Count>1)
					transaction=connection.BeginTransaction();
				
				for (int i=0; i<sqlList.Count; i++) 
				{
					string sqlStatement = (string) sqlList[i];
					// With a single statement the transaction stays null, so this call runs on a
					// connection of its own rather than the one opened above.
					this.ExecuteNonQuery(sqlStatement,transaction);
				}

				if (transaction!=null)
					transaction.Commit();
			}
			catch(Exception e){		
				if (transaction!=null)
					transaction.Rollback();
				throw e;				
			}
			finally{ connection.Close(); }
		}
		
		#region 执行查询语句
		public int ExecuteNonQuery(string sql)
		{
			return ExecuteNonQuery(sql,null);
		}

		/// <summary>
		/// Returns the affected-row count reported by OleDbCommand.ExecuteNonQuery.
		/// </summary>
		public int ExecuteNonQuery(string sql, OleDbTransaction transaction)
		{
			int rows=0;
			OleDbConnection  connection=transaction==null ? new OleDbConnection (ConnectionString) : transaction.Connection;
			if (transaction==null) connection.Open();
			try{
				OleDbCommand command=new OleDbCommand(sql,connection,transaction);
				rows=command.ExecuteNonQuery();
			}
			finally{
				if (transaction==null) connection.Close();
			}

			return rows;
		}
		#endregion

		public int ExecuteScalar(string tableName)
		{
			return ExecuteScalar(tableName,null,null);
		}

		/// <summary>
		/// Counts rows in the table. The filter is appended verbatim after WHERE, and an empty
		/// filter counts like null. For example, ("Orders", "Id&gt;5", null) runs "SELECT COUNT(*)
		/// FROM Orders WHERE Id&gt;5".
		/// </summary>
		public int ExecuteScalar(string tableName, string filter, OleDbTransaction transaction)
		{
			int result=0;
			OleDbConnection  connection=transaction==null ? new OleDbConnection (ConnectionString) : transaction.Connection;
			if (transaction==null) connection.Open();
			try{
				string sqlCmd = "SELECT COUNT(*) FROM " + tableName;
				if (filter != null && filter.Length > 0)
					sqlCmd += " WHERE " + filter;
				OleDbCommand command=new OleDbCommand(sqlCmd,connection,transaction);
				// The result is unboxed straight to int, so this relies on the provider returning
				// COUNT as an Int32.
				result=(int) command.ExecuteScalar();
			}
			finally{
				if (transaction==null) connection.Close();
			}

			return result;
		}

		/// <summary>
		/// Execute a SQL
		/// </summary>
		public object ExecuteScalar2(string sql, OleDbTransaction transaction)
		{
			// Returns the raw first column of the first row, so the caller must cast it and handle
			// null for no rows or DBNull for a null value.
			OleDbConnection  connection=transaction==null ? new OleDbConnection (ConnectionString) : transaction.Connection;
			if (transaction==null) connection.Open();
			try{
				OleDbCommand command=new OleDbCommand(sql,connection,transaction);
				return command.ExecuteScalar();
			}
			finally{
				if (transaction==null) connection.Close();
			}
		}


		/// <summary>
		/// CommandBehavior.CloseConnection ties the connection to the reader, so the caller must
		/// close or dispose the reader to release it. If the command fails, the connection is
		/// closed before the exception is rethrown.
		/// </summary>
		public OleDbDataReader ExecuteReader(string sql)
		{
			OleDbConnection  connection=new OleDbConnection (ConnectionString);
			connection.Open();
			try{
				OleDbCommand command=new OleDbCommand(sql,connection);
				return command.ExecuteReader(CommandBehavior.CloseConnection);
			}
			catch(Exception e){
				connection.Close();
				throw e;
			}
		}

		public OleDbDataReader ExecuteReader(string sql, OleDbTransaction transaction)
		{
			OleDbConnection  connection=transaction==null ? new OleDbConnection (ConnectionString) : transaction.Connection;
			if (transaction==null) connection.Open();
			try{
				OleDbCommand command=new OleDbCommand(sql,connection,transaction);
				// With a transaction, Default behaviour is used, so closing the reader leaves the
				// caller's connection open.
				return command.ExecuteReader(transaction==null ? CommandBehavior.CloseConnection : CommandBehavior.Default);
			}
			catch(Exception e){
				connection.Close();
				throw e;
			}
		}

		public int InsertIdentityRows(DataTable dataTable, DataRow[] dataRows, string[] columns)
		{
			return InsertIdentityRows(dataTable,dataRows,columns, null);
		}

		public int InsertIdentityRows(DataTable dataTable, DataRow[] dataRows, string[] columns, OleDbTransaction transaction)
		{
			int id=0;
			OleDbConnection  connection=transaction==null ? new OleDbConnection (ConnectionString) : transaction.Connection;
			if (transaction==null) connection.Open();
			try{
				string sqlString=GetInsertCommandString(dataTable.TableName, columns);
				OleDbCommand command=new OleDbCommand(sqlString,connection,transaction);
				foreach (DataRow dataRow in dataRows)
				{
					// Parameters hold fixed values rather than source columns, so they are rebuilt
					// for every row.
					command.Parameters.Clear();
					foreach (string columnName in columns)
						AddInParameter(command,ParameterToken + columnName,GetDbType(dataTable.Columns[columnName].DataType),dataRow[columnName]);

					command.ExecuteNonQuery();
				}

				// Runs on the same command and connection as the inserts because @@IDENTITY is
				// scoped to the connection.
				command.CommandText="SELECT @@IDENTITY";
				id=(int) command.ExecuteScalar();
			}
			finally{
				if (transaction==null) connection.Close();
			}

			return id;
		}

		/// <summary>
		/// Saves every table in the DataSet, so each DataSet table name must match a database
		/// table.
		/// </summary>
		public void UpdateDataSet(DataSet dataSet)
		{
			string[] tableName=new string[dataSet.Tables.Count];
			for (int i=0; i<dataSet.Tables.Count; i++)
				tableName[i]=dataSet.Tables[i].TableName;

			UpdateDataSet(dataSet, tableName, null);
		}

		public void UpdateDataSet(DataSet dataSet, params string[] tableNames)
		{
			UpdateDataSet(dataSet, tableNames, null);
		}

		/// <summary>
		/// For each table, reads the key columns and column list from the database schema, builds
		/// DELETE, UPDATE and INSERT commands from them, and hands those to an adapter. Without a
		/// transaction, each row is committed as it is sent.
		/// </summary>
		public void UpdateDataSet(DataSet dataSet, string[] tableNames, OleDbTransaction transaction)
		{
			OleDbConnection  connection=transaction==null ? new OleDbConnection (ConnectionString) : transaction.Connection;
			if (transaction==null) connection.Open();

			try{
				foreach (string tableName in tableNames)
				{
					ArrayList columnList=new ArrayList();
					ArrayList wherePKColumnList=new ArrayList();

					//获取数据库中,指定数据表中的主键列名
					DataTable pkTable=connection.GetOleDbSchemaTable(OleDbSchemaGuid.Primary_Keys, new object[]{null,null,tableName});
					// The restriction array is catalog, schema, table, so the schema rows returned
					// are only this table's key columns.
					string[] pkColumns=new string[pkTable.Rows.Count];
					for (int i=0; i<(int) pkColumns.GetLength(0); i++)
						pkColumns[i]=pkTable.Rows[i]["COLUMN_NAME"] as string;

					//获取数据库中,指定数据表的列信息
					DataTable dataTable=connection.GetOleDbSchemaTable(OleDbSchemaGuid.Columns, new object[]{null,null,tableName});

					//根据列信息，读取本地数据表数据
					foreach (DataRow dataRow in dataTable.Rows)
					{
						string columnName=dataRow["COLUMN_NAME"] as string;
						// Schema columns that the DataSet table lacks fall into the empty branch
						// and are skipped. AutoIncrement columns are left out of both lists, so
						// the database assigns their values.
						if (!dataSet.Tables[tableName].Columns.Contains(columnName))
						{
						}
						else if (dataSet.Tables[tableName].Columns[columnName].AutoIncrement)
							continue;
						else
						{
							//主键不放在UpdateCommand的where中
							if (Array.IndexOf(pkColumns,columnName)<0)
								columnList.Add(columnName);
							// Despite its name, this list collects every kept column, key or not,
							// and feeds the INSERT. For example, with key Id, plus Name and Qty,
							// columnList holds Name and Qty, while wherePKColumnList holds Id,
							// Name and Qty.
							wherePKColumnList.Add(columnName);
						}
					}

					string commandText;
					//创建deleteCommand
					commandText="DELETE FROM "  + tableName;
					//添加WHERE条件时，防止没有主键。
					if (pkColumns.Length>0)
						commandText += " WHERE ";
					// For keys Id and Line the text becomes "DELETE FROM T WHERE Id=@Id AND
					// Line=@Line".
					for (int i=0; i<pkColumns.Length; i++)
					{
						commandText += pkColumns[i] + "=" + ParameterToken + pkColumns[i];
						if (i<pkColumns.Length-1)
							commandText += " AND ";
					}
					OleDbCommand deleteCommmand=new OleDbCommand(commandText,connection,transaction);

					//添加主键
					foreach (string columnName in pkColumns)
						AddInParameter(deleteCommmand,ParameterToken + columnName,GetDbType(dataSet.Tables[tableName].Columns[columnName].DataType), columnName, DataRowVersion.Default);

					//创建updateCommand
					commandText=GetUpdateCommandString(tableName, (string[]) columnList.ToArray(typeof(string)), pkColumns);
					// SET placeholders come first and key placeholders last, so parameters are
					// added in that same order. If every kept column is a key, columnList is empty
					// and the text is an empty string.
					OleDbCommand updateCommmand=new OleDbCommand(commandText,connection,transaction);
					foreach (string columnName in columnList)
						AddInParameter(updateCommmand,ParameterToken + columnName,GetDbType(dataSet.Tables[tableName].Columns[columnName].DataType), columnName, DataRowVersion.Default);
					//添加主键
					foreach (string columnName in pkColumns)
						AddInParameter(updateCommmand, ParameterToken + columnName, GetDbType(dataSet.Tables[tableName].Columns[columnName].DataType), columnName, DataRowVersion.Default);

					
					//创建insertCommand
					commandText=GetInsertCommandString(tableName, (string[]) wherePKColumnList.ToArray(typeof(string)));
					// The INSERT includes key columns as well, so keys that are not AutoIncrement
					// must be set in each added row.
					OleDbCommand insertCommmand=new OleDbCommand(commandText,connection,transaction);
					foreach (string columnName in wherePKColumnList)
						AddInParameter(insertCommmand,ParameterToken + columnName,GetDbType(dataSet.Tables[tableName].Columns[columnName].DataType), columnName, DataRowVersion.Default);

					// The adapter's select text is never run here; Update only uses the three
					// commands assigned next.
					OleDbDataAdapter dataAdapter=new OleDbDataAdapter(commandText,connection);
					try{
						//添加主键
						dataAdapter.InsertCommand=insertCommmand;
						dataAdapter.UpdateCommand=updateCommmand;
						dataAdapter.DeleteCommand=deleteCommmand;

						//更新数据表
						dataAdapter.Update(dataSet, tableName);
					}
					finally{
						if (dataAdapter!=null)
							dataAdapter.Dispose();
					}
				}
			}
			finally{ if (transaction==null) connection.Close(); }
		}

		/// <summary>
		/// Value-carrying parameter, used where each row's values are set by hand; a null value
		/// becomes DBNull.
		/// </summary>
		private OleDbParameter AddInParameter(OleDbCommand command, string name, DbType dbType, object value)
		{
			return AddParameter(command, name, dbType, 0, ParameterDirection.Input, true, 0, 0, string.Empty, DataRowVersion.Default, value);
		}

		/// <summary>
		/// Parameter with no value of its own; the adapter fills it per row from sourceColumn in
		/// the given row version.
		/// </summary>
		private void AddInParameter(OleDbCommand command, string name, DbType dbType, string sourceColumn, DataRowVersion sourceVersion)
		{
			AddParameter(command, name, dbType, 0, ParameterDirection.Input, true, 0, 0, sourceColumn, sourceVersion, null);
		}

		private OleDbParameter AddParameter(OleDbCommand command, string name, DbType dbType, int size, ParameterDirection direction, bool nullable, byte precision, byte scale, string sourceColumn, DataRowVersion sourceVersion, object value)
		{
			OleDbParameter parameter=CreateParameter(command, name, dbType, size, direction, nullable, precision, scale, sourceColumn, sourceVersion, value);
			return command.Parameters.Add(parameter);
		}

		private OleDbParameter CreateParameter(OleDbCommand command, string name, DbType type, int size, ParameterDirection direction, bool nullable, byte precision, byte scale, string sourceColumn, DataRowVersion sourceVersion, object value)
		{
			// DateTime and Int32 are set through OleDbType as Date and Integer. Other DbTypes are
			// left to the provider's own mapping. Size, precision and scale of 0 let the provider
			// infer them.
			OleDbParameter param=command.CreateParameter();
			param.ParameterName=name;
			if (type==DbType.DateTime)
				param.OleDbType = OleDbType.Date;
			else if (type==DbType.Int32)
				param.OleDbType = OleDbType.Integer;
			else 
				param.DbType = type;
			param.Size=size;
			param.Direction=direction;
			param.IsNullable=nullable;
			param.Precision=precision;
			param.Scale=scale;
			param.SourceColumn=sourceColumn;
			param.SourceVersion=sourceVersion;
			param.Value=(value==null) ? DBNull.Value : value;

			return param;
		}

		private string GetUpdateCommandString(string tableName, string[] updateColumns, string[] whereColumns)
		{
			if (updateColumns==null || updateColumns.Length==0)
				return string.Empty;

			//创建sql语句
			string commandString="UPDATE " + tableName + " SET ";
			for (int i=0; i<updateColumns.Length; i++)
			{
				commandString += ColumnTokenLeft + updateColumns[i] + ColumnTokenRight + "=" + GetParameterColumn(updateColumns[i]);
				if (i<updateColumns.Length-1)
					commandString += ", ";
			}

			//添加where语句
			if (whereColumns==null || whereColumns.Length==0)
				return commandString;
			commandString += " WHERE " ;
			for (int i=0; i<whereColumns.Length; i++)
			{
				commandString += whereColumns[i] + "=" + GetParameterColumn(whereColumns[i]);
				if (i<whereColumns.Length-1)
					commandString += " AND ";
			}

			return commandString;
		}

		private string GetInsertCommandString(string tableName, string[] columns)
		{
			if (columns==null || columns.Length==0)
				return string.Empty;

			string commandString="INSERT INTO " + tableName + "(";
			for (int i=0; i<columns.Length; i++)
			{
				commandString += "`" + columns[i] + "`";
				if (i<columns.Length-1)
					commandString += ", ";
			}
			commandString += ") VALUES(";
			for (int i=0; i<columns.Length; i++)
			{
				commandString += ParameterToken;
				commandString += columns[i];
				if (i<columns.Length-1)
					commandString += ", ";
			}
			commandString += ")";
	
			return commandString;
		}

		private string GetParameterColumn(string columnName)
		{
			return ParameterToken + columnName;
		}

		/// <summary>
		/// Maps only int, short, decimal, DateTime and byte[]. Any other type, for example long,
		/// double or bool, falls back to String.
		/// </summary>
		public static DbType GetDbType(Type type)
		{
			DbType dbType = DbType.String;
			if (type == typeof(int))
				dbType = DbType.Int32;
			else if (type == typeof(short))
				dbType = DbType.Int16;
			else if (type == typeof(decimal))
				dbType = DbType.Decimal;
			else if (type == typeof(DateTime))
				dbType = DbType.DateTime;
			else if(type == typeof(byte[]))
				dbType = DbType.Binary;
			return dbType;
		}

		/// <summary>
		/// Builds the literal INSERT against the row's own table, then swaps the table name. With
		/// row table Tmp and target Main, the first 15 characters "INSERT INTO Tmp" are replaced,
		/// giving "INSERT INTO Main(...) VALUES(...)".
		/// </summary>
		public string GetInsertCommandSqlString(string tableName, string[] columns, DataRow dataRow)
		{
			string sql=GetInsertCommandSqlString(dataRow.Table, dataRow, columns);
			return "INSERT INTO " + tableName + sql.Substring(("INSERT INTO " + dataRow.Table.TableName).Length);
		}

		public string GetInsertCommandSqlString(DataTable dataTable, DataRow dataRow, string[] columns)
		{
			string ns=this.GetInsertCommandString(dataTable.TableName, columns);
			for (int i=0; i<columns.Length; i++)
			{
				string s=columns[i];
				string splitString=",";
				if(i==columns.Length-1)
					splitString = "";

				switch(Database.GetDbType(dataTable.Columns[s].DataType))
				{
					case DbType.Int32:
					case DbType.Int16:
					case DbType.Int64:
					case DbType.Double:
					case DbType.Decimal:
						// Numbers are written unquoted using the value's default ToString; DBNull
						// becomes null.
						if(dataRow[s] != DBNull.Value)
							ns=ns.Replace("@" + s + splitString, ""+dataRow[s]+splitString);
						else
							ns=ns.Replace("@" + s + splitString, "null" + splitString);
						break;
					case DbType.String:
						if(dataRow[s] != DBNull.Value)
						{
							// Single quotes are doubled so the text stays a single SQL string
							// literal.
							String oldTxt=dataRow[s].ToString();
							if(oldTxt.IndexOf('\'') >= 0)
								oldTxt=oldTxt.Replace("'","''");
							ns=ns.Replace("@" + s + splitString, "'"+oldTxt+"'" + splitString);
						}
						else
							ns=ns.Replace("@" + s + splitString, "null" + splitString);
						break;
					case DbType.DateTime:
						// Dates are written inside single quotes in their default string form.
						if(dataRow[s] != DBNull.Value)
							ns=ns.Replace("@" + s + splitString,"'"+dataRow[s]+"'" + splitString);
						else
							ns=ns.Replace("@" + s + splitString, "null" + splitString);
						break;
					case DbType.Binary:
						if(dataRow[s] == DBNull.Value)
							ns=ns.Replace("@" + s + splitString, "null" + splitString);
						else
						{
							// Each byte becomes two uppercase hex digits after 0x, so bytes 0A and
							// FF give 0x0AFF.
							byte[] str=(byte[])dataRow[s];
							string binaryString="0x";
							foreach(byte tmp in str)
								binaryString = binaryString + tmp.ToString("X2");
							ns=ns.Replace("@" + s + splitString, binaryString + splitString);
						}
						break;
				}
			}
			return ns;
		}

		/// <summary>
		/// Builds UPDATE text with literals, using the same replacement scheme as the INSERT
		/// builder. SET keys end in a comma, and WHERE keys end in " AND". For Name = x with keys
		/// Id = 5 and Line = 2, the result is "UPDATE T SET `Name`='x' WHERE Id=5 AND Line=2".
		/// </summary>
		public string GetUpdateCommandSqlString(DataTable dataTable, DataRow dataRow, string[] columns, string[] whereColumns)
		{
			string commandSql=this.GetUpdateCommandString(dataTable.TableName, columns, whereColumns);
			for (int i=0; i<columns.Length; i++)
			{
				string s=columns[i];
				string splitString=",";
				if(i==columns.Length-1)
					splitString = "";
				switch(Database.GetDbType(dataTable.Columns[s].DataType))
				{
					case DbType.Int32:
					case DbType.Int16:
					case DbType.Int64:
					case DbType.Double:
					case DbType.Decimal:
						if(dataRow[s]!=DBNull.Value)
							commandSql=commandSql.Replace("@" + s + splitString, ""+dataRow[s]+splitString);
						else
							commandSql=commandSql.Replace("@" + s + splitString, "null" + splitString);
						break;
					case DbType.String:
						if(dataRow[s]!=DBNull.Value)
						{
							String oldTxt=dataRow[s].ToString();
							if(oldTxt.IndexOf('\'') >= 0)
								oldTxt=oldTxt.Replace("'","''");
							commandSql=commandSql.Replace("@" + s + splitString, "'"+oldTxt+"'" + splitString);
						}
						else
							commandSql=commandSql.Replace("@" + s + splitString, "null" + splitString);
						break;
					case DbType.DateTime:
						if(dataRow[s]!=DBNull.Value)
							commandSql=commandSql.Replace("@" + s + splitString,"'"+dataRow[s]+"'" + splitString);
						else
							commandSql=commandSql.Replace("@" + s + splitString, "null" + splitString);
						break;
					case DbType.Binary:
						if(dataRow[s]==DBNull.Value)
							commandSql=commandSql.Replace("@" + s + splitString, "null" + splitString);
						else
						{
							byte[] str=(byte[])dataRow[s];
							string binaryString="0x";
							foreach(byte tmp in str)
								binaryString = binaryString + tmp.ToString("X2");
							commandSql=commandSql.Replace("@" + s + splitString, binaryString + splitString);
						}
						break;
				}
			}

			// Null where columns are allowed here and leave the text without a WHERE clause.
			if(whereColumns != null)
			{
				for (int i=0; i<whereColumns.Length; i++)
				{
					string s=whereColumns[i];
					// The key includes " AND", so "@Id AND" is replaced as a unit before the last
					// key, which has no suffix.
					string splitString=" AND";
					if(i==whereColumns.Length-1)
						splitString = "";
					switch(Database.GetDbType(dataTable.Columns[s].DataType))
					{
						case DbType.Int32:
						case DbType.Int16:
						case DbType.Int64:
						case DbType.Double:
						case DbType.Decimal:
							if(dataRow[s]!=DBNull.Value)
								commandSql=commandSql.Replace("@" + s + splitString, ""+dataRow[s]+splitString);
							else
								commandSql=commandSql.Replace("@" + s + splitString, "null" + splitString);
							break;
						case DbType.String:
							if(dataRow[s]!=DBNull.Value)
								commandSql=commandSql.Replace("@" + s + splitString, "'"+dataRow[s].ToString().Replace("'","''")+"'" + splitString);
							else
								commandSql=commandSql.Replace("@" + s + splitString, "null" + splitString);
							break;
						case DbType.DateTime:
							if(dataRow[s]!=DBNull.Value)
								commandSql=commandSql.Replace("@" + s + splitString,"'"+dataRow[s]+"'" + splitString);
							else
								commandSql=commandSql.Replace("@" + s + splitString, "null" + splitString);
							break;
						case DbType.Binary:
							if(dataRow[s]==DBNull.Value)
								commandSql=commandSql.Replace("@" + s + splitString, "null" + splitString);
							else
							{
								byte[] str=(byte[])dataRow[s];
								string binaryString="0x";
								foreach(byte tmp in str)
									binaryString = binaryString + tmp.ToString("X2");
								commandSql=commandSql.Replace("@" + s + splitString, binaryString + splitString);
							}
							break;
					}
				}
			}
			return commandSql;
		}

		/// <summary>
		/// Makes one string column per name, trimmed. Names that are equal after trimming make
		/// Columns.Add throw. An empty array gives a table with no columns.
		/// </summary>
		public static DataTable CreateDataTable(string[] str)
		{
			DataTable dataTable=new DataTable();
			DataColumn dataColumn;
			for(int i=0;i<str.Length; i++)
			{
				dataColumn=new DataColumn();
				dataColumn.DataType=System.Type.GetType("System.String");
				dataColumn.ColumnName=str[i].Trim();
				dataTable.Columns.Add(dataColumn);
			}
			return dataTable;
		}

		public void CompactAccessDB()
		{
			try
			{
				// Destination for the compacted copy; it is then moved over the live database
				// file.
				string ConnStr = "Provider=Microsoft.Jet.OLEDB.4.0;"
					+ "Data Source='C:\\tempdb.mdb';"
					+ "Jet OLEDB:Database Password=YOUR_DB_PASSWORD;"
					+ "Jet OLEDB:Engine Type=5";

				object objJRO = Activator.CreateInstance(typeof(JRO.JetEngine));

				object[] Parameters;
				Parameters = new object[2];
				Parameters[0] = this.ConnectionString;
				Parameters[1] = ConnStr;

				// CompactDatabase is called late-bound, with the live connection string as source
				// and the temporary file as destination.
				objJRO.GetType().InvokeMember("CompactDatabase",
					System.Reflection.BindingFlags.InvokeMethod,
					null,
					objJRO,
					Parameters);
				// The original must be deleted first because File.Move fails when the destination
				// exists.
				File.Delete(Path.Combine(ApplicationManager.DataDirectory, DataBaseFileName));
				File.Move(@"C:\tempdb.mdb", Path.Combine(ApplicationManager.DataDirectory, DataBaseFileName));

				if (Marshal.IsComObject(objJRO)) Marshal.ReleaseComObject(objJRO);
				objJRO = null;
			}
			catch(Exception err)
			{
				// Any failure, whether in compaction or in replacing the file, is logged with its
				// stack trace and replaced by a DataException with a fixed message.
				StaticLib.WrtieErrorLog(err.Message+"\r\n" + err.StackTrace);
				throw new DataException("压缩修复数据库失败， 请联系技术支持人员。");
			}
		}

		/// <summary>
		/// Writes one tagged record: the table tag, a PK element, an SQL element, each child
		/// wrapped the same way, then the closing table tag. Nothing is written when NSRSBM is null
		/// or empty.
		/// </summary>
		public static void WriteSqlLog(DataKPLog.KPLog kplog)
		{
			string vendorTag = ApplicationManager.Instance.NSRSBM;
			if(vendorTag == null || vendorTag==string.Empty) return;

			String tableName = kplog.TableName; 
			StaticLib.WriteSqlLog(String.Format("<{0}>", tableName), vendorTag); 

			//写入主键
			string pkString = CreatePKString(kplog.PrimaryKeys);
			StaticLib.WriteSqlLog(pkString, vendorTag);

			// Appends the semicolon to the log object itself, so the caller's Sql value changes.
			if(!kplog.Sql.EndsWith(";"))
				kplog.Sql += ";"; 
			StaticLib.WriteSqlLog(String.Format("<SQL>{0}</SQL>",kplog.Sql), vendorTag); 

			
			if(kplog.ChildKpLogs.Count > 0) 
			{          
				int i = 1; 
				foreach(DataKPLog.KPLog subLog in kplog.ChildKpLogs) 
				{           
					// A child with the same table name as the parent gets a counter suffix, so its
					// tags differ from the parent's. With parent Inv and children Inv, Item, Inv,
					// the tags are Inv1, Item and Inv2.
					string subTableName = (subLog.TableName == tableName) ? (subLog.TableName + i++) : subLog.TableName; 
					StaticLib.WriteSqlLog(String.Format("<{0}>", subTableName), vendorTag); 
					string subPkString = CreatePKString(subLog.PrimaryKeys);
					StaticLib.WriteSqlLog(subPkString, vendorTag);  
					if(!subLog.Sql.EndsWith(";"))
						subLog.Sql += ";"; 
					StaticLib.WriteSqlLog(String.Format("<SQL>{0}</SQL>", subLog.Sql), vendorTag); 
					StaticLib.WriteSqlLog(String.Format("</{0}>", subTableName), vendorTag); 
				}
			
			}

			StaticLib.WriteSqlLog(String.Format("</{0}>", kplog.TableName), vendorTag); 
		}
		
		/// <summary>
		/// Joins keys as name=value pairs separated by commas, for example
		/// "&lt;PK&gt;Id=5,Line=2&lt;/PK&gt;". A null or empty array gives "&lt;PK&gt;&lt;/PK&gt;".
		/// </summary>
		private static string CreatePKString(DataKPLog.PrimaryKey[] pks)
		{
			System.Text.StringBuilder sb = new  System.Text.StringBuilder("<PK>");
			if(pks != null)
			{
				for(int i=0; i < pks.Length; i++) 
				{ 
					DataKPLog.PrimaryKey pk = pks[i]; 
					if(i != (pks.Length -1)) 					
						sb.Append(String.Format("{0}={1}", pk.ColumnName, pk.ColumnValue) + ","); 		 
					else 					
						sb.Append(String.Format("{0}={1}", pk.ColumnName, pk.ColumnValue)); 		  
				} 
			}
			sb.Append("</PK>");

			return sb.ToString();
		}

	}
}
