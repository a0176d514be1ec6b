// Stand-in for System.Data.OleDb.OleDbDataAdapter over SQLite (Mono.Data.Sqlite): DbDataAdapter's
// Fill and Update over OleDbCommand (so Fill gets Jet's types from OleDbDataReader).
using System;
using System.Data.Common;

namespace System.Data.OleDb
{
	/// <summary>
	/// Unlike the .NET class, this stub declares no RowUpdating or RowUpdated events, so no handler
	/// can be attached.
	/// </summary>
	public sealed class OleDbDataAdapter : DbDataAdapter, IDbDataAdapter
	{
		private OleDbCommand selectCommand;
		private OleDbCommand insertCommand;
		private OleDbCommand updateCommand;
		private OleDbCommand deleteCommand;

		public OleDbDataAdapter()
		{
		}

		public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection)
		{
			this.selectCommand = new OleDbCommand(selectCommandText, selectConnection);
		}

		public OleDbDataAdapter(string selectCommandText, string selectConnectionString)
			: this(selectCommandText, new OleDbConnection(selectConnectionString))
		{
		}

		public new OleDbCommand SelectCommand
		{
			get { return selectCommand; }
			set { selectCommand = value; }
		}

		public new OleDbCommand InsertCommand
		{
			get { return insertCommand; }
			set { insertCommand = value; }
		}

		public new OleDbCommand UpdateCommand
		{
			get { return updateCommand; }
			set { updateCommand = value; }
		}

		public new OleDbCommand DeleteCommand
		{
			get { return deleteCommand; }
			set { deleteCommand = value; }
		}

		IDbCommand IDbDataAdapter.SelectCommand
		{
			get { return selectCommand; }
			set { selectCommand = (OleDbCommand) value; }
		}

		IDbCommand IDbDataAdapter.InsertCommand
		{
			get { return insertCommand; }
			set { insertCommand = (OleDbCommand) value; }
		}

		IDbCommand IDbDataAdapter.UpdateCommand
		{
			get { return updateCommand; }
			set { updateCommand = (OleDbCommand) value; }
		}

		IDbCommand IDbDataAdapter.DeleteCommand
		{
			get { return deleteCommand; }
			set { deleteCommand = (OleDbCommand) value; }
		}

		protected override RowUpdatedEventArgs CreateRowUpdatedEvent(DataRow dataRow, IDbCommand command, StatementType statementType, DataTableMapping tableMapping)
		{
			return new OleDbRowUpdatedEventArgs(dataRow, command, statementType, tableMapping);
		}
	}
}
