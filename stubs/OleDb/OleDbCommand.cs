// Stand-in for System.Data.OleDb.OleDbCommand over SQLite (Mono.Data.Sqlite): runs the Jet SQL
// translated by JetSql, and answers SELECTs on an Excel connection from the workbook.
using System;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public sealed class OleDbCommand : DbCommand
	{
		private string commandText = string.Empty;
		private OleDbConnection connection;
		private OleDbTransaction transaction;
		private readonly OleDbParameterCollection parameters = new OleDbParameterCollection();

		public OleDbCommand()
		{
		}

		public OleDbCommand(string cmdText)
		{
			this.CommandText = cmdText;
		}

		public OleDbCommand(string cmdText, OleDbConnection connection)
		{
			this.CommandText = cmdText;
			this.connection = connection;
		}

		public OleDbCommand(string cmdText, OleDbConnection connection, OleDbTransaction transaction)
			: this(cmdText, connection)
		{
			this.transaction = transaction;
		}

		public override string CommandText
		{
			get { return commandText; }
			set { commandText = value ?? string.Empty; }
		}

		public new OleDbConnection Connection
		{
			get { return connection; }
			set { connection = value; }
		}

		protected override DbConnection DbConnection
		{
			get { return connection; }
			set { connection = (OleDbConnection) value; }
		}

		public new OleDbTransaction Transaction
		{
			get { return transaction; }
			set { transaction = value; }
		}

		protected override DbTransaction DbTransaction
		{
			get { return transaction; }
			set { transaction = (OleDbTransaction) value; }
		}

		public new OleDbParameterCollection Parameters
		{
			get { return parameters; }
		}

		protected override DbParameterCollection DbParameterCollection
		{
			get { return parameters; }
		}

		public new OleDbParameter CreateParameter()
		{
			return new OleDbParameter();
		}

		protected override DbParameter CreateDbParameter()
		{
			return CreateParameter();
		}

		/// <summary>
		/// Starts at 0 and is never applied, unlike OleDbCommand, which defaults to 30 seconds.
		/// </summary>
		public override int CommandTimeout { get; set; }
		/// <summary>
		/// Starts at 0, which is no CommandType member, unlike OleDbCommand, which defaults to
		/// Text.
		/// </summary>
		public override CommandType CommandType { get; set; }
		public override bool DesignTimeVisible { get; set; }

		/// <summary>
		/// None, so that DbDataAdapter.Update runs ExecuteNonQuery for each row.
		/// </summary>
		public override UpdateRowSource UpdatedRowSource { get; set; }

		public override void Cancel()
		{
		}

		public override void Prepare()
		{
		}

		public override int ExecuteNonQuery()
		{
			using (SqliteCommand command = CreateSqliteCommand())
				return command.ExecuteNonQuery();
		}

		/// <summary>
		/// Jet's types: COUNT(*) and @@IDENTITY as Int32, MAX/MIN of a date as DateTime; null when
		/// there is no row.
		/// </summary>
		public override object ExecuteScalar()
		{
			using (OleDbDataReader reader = ExecuteReader(CommandBehavior.Default))
			{
				if (!reader.Read() || reader.FieldCount == 0)
					return null;
				object value = reader.GetValue(0);
				DateTime date;
				if (value is string && reader.IsExpression(0) && JetSql.TryDate(value, out date))
					return date;
				return value;
			}
		}

		public new OleDbDataReader ExecuteReader()
		{
			return ExecuteReader(CommandBehavior.Default);
		}

		public new OleDbDataReader ExecuteReader(CommandBehavior behavior)
		{
			if (connection != null && connection.Workbook != null)
				return new OleDbDataReader(JetExcel.Select(connection.Workbook, commandText).CreateDataReader(), null, null);
			SqliteCommand command = CreateSqliteCommand();
			try
			{
				return new OleDbDataReader(command.ExecuteReader(behavior & ~CommandBehavior.CloseConnection), command,
					(behavior & CommandBehavior.CloseConnection) != 0 ? connection : null);
			}
			catch
			{
				command.Dispose();
				throw;
			}
		}

		protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
		{
			return ExecuteReader(behavior);
		}

		private SqliteCommand CreateSqliteCommand()
		{
			if (connection == null)
				throw new InvalidOperationException("Connection property has not been initialized.");
			SqliteCommand command = new SqliteCommand(JetSql.Translate(commandText), connection.Sqlite);
			if (transaction != null)
				command.Transaction = transaction.Sqlite;
			foreach (OleDbParameter parameter in parameters)
			{
				object value = parameter.Value;
				// Binds by name, unlike OleDbCommand, which binds parameters by position and
				// ignores their names.
				command.Parameters.Add(new SqliteParameter(parameter.ParameterName, value == null ? DBNull.Value : value));
			}
			return command;
		}
	}
}
