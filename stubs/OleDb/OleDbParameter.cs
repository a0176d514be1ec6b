// Stand-in for System.Data.OleDb.OleDbParameter over SQLite (Mono.Data.Sqlite): holds what the
// program sets; OleDbCommand binds the value by name ("@x") or by position ("?").
using System;
using System.Data.Common;

namespace System.Data.OleDb
{
	public sealed class OleDbParameter : DbParameter
	{
		private OleDbType oleDbType = OleDbType.VarWChar;
		private DbType dbType = DbType.String;
		private object value;
		private string parameterName = string.Empty;
		private string sourceColumn = string.Empty;

		public OleDbParameter()
		{
			this.Direction = ParameterDirection.Input;
			this.SourceVersion = DataRowVersion.Current;
		}

		public OleDbParameter(string name, OleDbType dataType, int size, string srcColumn) : this()
		{
			this.ParameterName = name;
			this.OleDbType = dataType;
			this.Size = size;
			this.SourceColumn = srcColumn;
		}

		public OleDbParameter(string parameterName, OleDbType dbType, int size, ParameterDirection direction, bool isNullable, byte precision, byte scale, string srcColumn, DataRowVersion srcVersion, object value)
			: this(parameterName, dbType, size, srcColumn)
		{
			this.Direction = direction;
			this.IsNullable = isNullable;
			this.Precision = precision;
			this.Scale = scale;
			this.SourceVersion = srcVersion;
			this.Value = value;
		}

		/// <summary>
		/// Kept for the program; the value is bound with the type it has (SQLite columns convert).
		/// </summary>
		public OleDbType OleDbType
		{
			get { return oleDbType; }
			set { oleDbType = value; }
		}

		/// <summary>
		/// Setting DbType here leaves OleDbType as it was, and the reverse; the .NET class keeps
		/// the two in step.
		/// </summary>
		public override DbType DbType
		{
			get { return dbType; }
			set { dbType = value; }
		}

		public override void ResetDbType()
		{
			dbType = DbType.String;
		}

		public override string ParameterName
		{
			get { return parameterName; }
			set { parameterName = value ?? string.Empty; }
		}

		public override string SourceColumn
		{
			get { return sourceColumn; }
			set { sourceColumn = value ?? string.Empty; }
		}

		public override object Value
		{
			get { return value; }
			set { this.value = value; }
		}

		public override ParameterDirection Direction { get; set; }
		public override bool IsNullable { get; set; }
		public override byte Precision { get; set; }
		public override byte Scale { get; set; }
		public override int Size { get; set; }
		public override bool SourceColumnNullMapping { get; set; }
		public override DataRowVersion SourceVersion { get; set; }
	}
}
