// Stand-in for System.Data.OleDb.OleDbConnection over SQLite (Mono.Data.Sqlite): a Jet connection
// string opens the SQLite file at its Data Source; one with "Extended Properties=Excel …" reads
// the workbook (ExcelDataReader) into one DataTable per sheet.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public sealed class OleDbConnection : DbConnection
	{
		private string connectionString = string.Empty;
		private ConnectionState state = ConnectionState.Closed;
		private SqliteConnection sqlite;
		private DataSet workbook;

		static OleDbConnection()
		{
			JetSql.Register();
		}

		public OleDbConnection()
		{
		}

		public OleDbConnection(string connectionString)
		{
			this.ConnectionString = connectionString;
		}

		/// <summary>
		/// Set is only parsed on Open, so the designer's long Jet string is accepted as it is.
		/// </summary>
		public override string ConnectionString
		{
			get { return connectionString; }
			set
			{
				if (state != ConnectionState.Closed)
					throw new InvalidOperationException("The connection is open.");
				connectionString = value ?? string.Empty;
			}
		}

		public override string Database
		{
			get { return string.Empty; }
		}

		public override string DataSource
		{
			get { return Value(Parse(connectionString), "Data Source"); }
		}

		public override string ServerVersion
		{
			get { return "04.00.0000"; }
		}

		public override ConnectionState State
		{
			get { return state; }
		}

		internal SqliteConnection Sqlite
		{
			get
			{
				if (sqlite == null)
					throw new InvalidOperationException(workbook == null ? "The connection is not open." : "Only SELECT is supported on an Excel workbook.");
				return sqlite;
			}
		}

		internal DataSet Workbook
		{
			get { return workbook; }
		}

		public override void Open()
		{
			if (state == ConnectionState.Open)
				throw new InvalidOperationException("The connection is already open.");
			Dictionary<string, string> keys = Parse(connectionString);
			string path = Value(keys, "Data Source");
			// Backslash paths from the Windows code, unless a file has exactly that name.
			if (Path.DirectorySeparatorChar == '/' && path.IndexOf('\\') >= 0 && !File.Exists(path))
				path = path.Replace('\\', '/');

			string properties = Value(keys, "Extended Properties");
			if (properties.IndexOf("Excel", StringComparison.OrdinalIgnoreCase) >= 0)
				workbook = JetExcel.Load(path, !Regex.IsMatch(properties, @"HDR\s*=\s*NO", RegexOptions.IgnoreCase));
			else
			{
				// The password is dropped (Mono's SQLite cannot encrypt). WAL lets the program write
				// while a reader is open on another connection, as Jet did.
				SqliteConnection connection = new SqliteConnection("Data Source=" + path + ";Journal Mode=WAL;FailIfMissing=True");
				connection.Open();
				sqlite = connection;
			}
			state = ConnectionState.Open;
		}

		public override void Close()
		{
			if (sqlite != null)
				sqlite.Dispose();
			sqlite = null;
			workbook = null;
			state = ConnectionState.Closed;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				Close();
			base.Dispose(disposing);
		}

		public override void ChangeDatabase(string databaseName)
		{
			throw new NotSupportedException();
		}

		public new OleDbTransaction BeginTransaction()
		{
			return BeginTransaction(IsolationLevel.Unspecified);
		}

		/// <summary>
		/// SQLite has one isolation level; the level asked for (ReadUncommitted too) is ignored.
		/// </summary>
		public new OleDbTransaction BeginTransaction(IsolationLevel isolationLevel)
		{
			return new OleDbTransaction(this, Sqlite.BeginTransaction());
		}

		protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
		{
			return BeginTransaction(isolationLevel);
		}

		protected override DbCommand CreateDbCommand()
		{
			return new OleDbCommand(null, this);
		}

		/// <summary>
		/// Primary_Keys and Columns of a SQLite table (restrictions[2] = table name), Tables of an
		/// Excel workbook (one "TABLE" per sheet, named "Sheet1$"). Columns as in OLE DB:
		/// TABLE_CATALOG, TABLE_SCHEMA, TABLE_NAME, then COLUMN_NAME or TABLE_TYPE.
		/// </summary>
		public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
		{
			DataTable table = new DataTable(schema == OleDbSchemaGuid.Tables ? "Tables" : schema == OleDbSchemaGuid.Columns ? "Columns" : "Primary_Keys");
			table.Columns.Add("TABLE_CATALOG", typeof(string));
			table.Columns.Add("TABLE_SCHEMA", typeof(string));
			table.Columns.Add("TABLE_NAME", typeof(string));
			if (schema == OleDbSchemaGuid.Tables)
			{
				table.Columns.Add("TABLE_TYPE", typeof(string));
				if (workbook == null)
					throw new NotSupportedException("Tables is read from Excel workbooks only.");
				List<string> names = new List<string>();
				foreach (DataTable sheet in workbook.Tables)
					names.Add(sheet.TableName);
				// OLE DB lists the sheets by name.
				names.Sort(StringComparer.OrdinalIgnoreCase);
				foreach (string name in names)
					table.Rows.Add(null, null, name, "TABLE");
				return table;
			}
			if (schema != OleDbSchemaGuid.Columns && schema != OleDbSchemaGuid.Primary_Keys)
				throw new NotSupportedException("Schema " + schema + " is not supported.");

			table.Columns.Add("COLUMN_NAME", typeof(string));
			table.Columns.Add("ORDINAL", typeof(long));
			string tableName = restrictions != null && restrictions.Length > 2 ? restrictions[2] as string : null;
			if (tableName == null)
				throw new NotSupportedException("A table name is required.");
			using (SqliteCommand command = new SqliteCommand("PRAGMA table_info(\"" + tableName.Replace("\"", "\"\"") + "\")", Sqlite))
			using (SqliteDataReader reader = command.ExecuteReader())
			{
				while (reader.Read())
				{
					long pk = Convert.ToInt64(reader["pk"]);
					if (schema == OleDbSchemaGuid.Columns)
						table.Rows.Add(null, null, tableName, reader["name"], Convert.ToInt64(reader["cid"]) + 1);
					else if (pk > 0)
						table.Rows.Add(null, null, tableName, reader["name"], pk);
				}
			}
			table.DefaultView.Sort = "ORDINAL";
			return table.DefaultView.ToTable();
		}

		/// <summary>
		/// Reads "key=value;…" as OLE DB does: keys are trimmed and case-blind, a value may be quoted
		/// with " or ' (then it may hold ';'), and empty segments (";;") are skipped.
		/// </summary>
		internal static Dictionary<string, string> Parse(string text)
		{
			Dictionary<string, string> keys = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			int i = 0;
			while (i < text.Length)
			{
				int equal = text.IndexOf('=', i);
				int semicolon = text.IndexOf(';', i);
				if (equal < 0 || (semicolon >= 0 && semicolon < equal))
				{
					i = semicolon < 0 ? text.Length : semicolon + 1;
					continue;
				}
				string key = text.Substring(i, equal - i).Trim();
				i = equal + 1;
				while (i < text.Length && char.IsWhiteSpace(text[i]))
					i++;
				int end;
				if (i < text.Length && (text[i] == '"' || text[i] == '\''))
				{
					end = text.IndexOf(text[i], i + 1);
					if (end < 0) end = text.Length;
					keys[key] = text.Substring(i + 1, end - i - 1);
					end = end < text.Length ? text.IndexOf(';', end) : -1;
				}
				else
				{
					end = text.IndexOf(';', i);
					keys[key] = text.Substring(i, (end < 0 ? text.Length : end) - i).Trim();
				}
				i = end < 0 ? text.Length : end + 1;
			}
			return keys;
		}

		internal static string Value(Dictionary<string, string> keys, string key)
		{
			string value;
			return keys.TryGetValue(key, out value) ? value : string.Empty;
		}
	}
}
