// Stand-in for System.Data.OleDb.OleDbDataReader over SQLite (Mono.Data.Sqlite): wraps the SQLite
// reader (or a DataTableReader over an Excel sheet) and gives Jet's types: Int64 becomes Int32,
// as Jet has no 64-bit integers (AutoNumber, COUNT(*), SUM of a Long).
using System;
using System.Collections;
using System.Data.Common;

namespace System.Data.OleDb
{
	public sealed class OleDbDataReader : DbDataReader
	{
		private readonly DbDataReader reader;
		private readonly IDisposable command;
		private readonly OleDbConnection closeConnection;

		internal OleDbDataReader(DbDataReader reader, IDisposable command, OleDbConnection closeConnection)
		{
			this.reader = reader;
			this.command = command;
			this.closeConnection = closeConnection;
		}

		/// <summary>
		/// A computed column (MAX(x), COUNT(*), '' AS XH) has no declared SQLite type.
		/// </summary>
		internal bool IsExpression(int ordinal)
		{
			return reader is Mono.Data.Sqlite.SqliteDataReader && string.IsNullOrEmpty(reader.GetDataTypeName(ordinal));
		}

		private static object ToJet(object value)
		{
			if (value is long && (long) value >= int.MinValue && (long) value <= int.MaxValue)
				return (int) (long) value;
			return value;
		}

		public override object GetValue(int ordinal)
		{
			return ToJet(reader.GetValue(ordinal));
		}

		public override int GetValues(object[] values)
		{
			int count = Math.Min(values.Length, reader.FieldCount);
			for (int i = 0; i < count; i++)
				values[i] = GetValue(i);
			return count;
		}

		public override Type GetFieldType(int ordinal)
		{
			Type type = reader.GetFieldType(ordinal);
			return type == typeof(long) ? typeof(int) : type;
		}

		/// <summary>
		/// The same Int64 to Int32 change for the columns DbDataAdapter makes with AddWithKey. A
		/// join gets no keys and allows nulls: SQLite reports the base columns' NOT NULL and keys,
		/// which an outer join breaks.
		/// </summary>
		public override DataTable GetSchemaTable()
		{
			DataTable schema = reader.GetSchemaTable();
			if (schema == null || !schema.Columns.Contains("BaseTableName")) return schema;
			string table = null;
			bool join = false;
			foreach (DataRow row in schema.Rows)
			{
				string name = row["BaseTableName"] as string;
				if (string.IsNullOrEmpty(name)) continue;
				join |= table != null && !string.Equals(table, name, StringComparison.OrdinalIgnoreCase);
				table = name;
			}
			foreach (DataRow row in schema.Rows)
			{
				if (row["DataType"] as Type == typeof(long))
					row["DataType"] = typeof(int);
				if (join)
				{
					row["IsKey"] = false;
					row["IsUnique"] = false;
					row["AllowDBNull"] = true;
				}
			}
			return schema;
		}

		public override void Close()
		{
			if (reader.IsClosed) return;
			reader.Close();
			if (command != null) command.Dispose();
			if (closeConnection != null) closeConnection.Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing) Close();
			base.Dispose(disposing);
		}

		public override object this[int ordinal]
		{
			get { return GetValue(ordinal); }
		}

		public override object this[string name]
		{
			get { return GetValue(reader.GetOrdinal(name)); }
		}

		public override bool Read() { return reader.Read(); }
		public override bool NextResult() { return reader.NextResult(); }
		public override bool HasRows { get { return reader.HasRows; } }
		public override bool IsClosed { get { return reader.IsClosed; } }
		public override int Depth { get { return reader.Depth; } }
		public override int FieldCount { get { return reader.FieldCount; } }
		public override int RecordsAffected { get { return reader.RecordsAffected; } }
		public override string GetName(int ordinal) { return reader.GetName(ordinal); }
		public override int GetOrdinal(string name) { return reader.GetOrdinal(name); }
		public override string GetDataTypeName(int ordinal) { return reader.GetDataTypeName(ordinal); }
		public override bool IsDBNull(int ordinal) { return reader.IsDBNull(ordinal); }
		public override IEnumerator GetEnumerator() { return new DbEnumerator(this); }
		/// <summary>
		/// Typed getters go through Convert, so a text "12" reads as Int32 and DBNull gives "" from
		/// GetString, where the .NET reader throws InvalidCastException.
		/// </summary>
		public override bool GetBoolean(int ordinal) { return Convert.ToBoolean(GetValue(ordinal)); }
		public override byte GetByte(int ordinal) { return Convert.ToByte(GetValue(ordinal)); }
		public override char GetChar(int ordinal) { return Convert.ToChar(GetValue(ordinal)); }
		public override DateTime GetDateTime(int ordinal) { return Convert.ToDateTime(GetValue(ordinal)); }
		public override decimal GetDecimal(int ordinal) { return Convert.ToDecimal(GetValue(ordinal)); }
		public override double GetDouble(int ordinal) { return Convert.ToDouble(GetValue(ordinal)); }
		public override float GetFloat(int ordinal) { return Convert.ToSingle(GetValue(ordinal)); }
		public override Guid GetGuid(int ordinal) { return (Guid) GetValue(ordinal); }
		public override short GetInt16(int ordinal) { return Convert.ToInt16(GetValue(ordinal)); }
		public override int GetInt32(int ordinal) { return Convert.ToInt32(GetValue(ordinal)); }
		public override long GetInt64(int ordinal) { return Convert.ToInt64(GetValue(ordinal)); }
		public override string GetString(int ordinal) { return Convert.ToString(GetValue(ordinal)); }
		public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) { return reader.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length); }
		public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) { return reader.GetChars(ordinal, dataOffset, buffer, bufferOffset, length); }
	}
}
