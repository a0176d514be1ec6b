// Stand-in for System.Data.OleDb.OleDbRowUpdatedEventArgs over SQLite (Mono.Data.Sqlite): the
// program names the type in a handler it never attaches.
using System;
using System.Data.Common;

namespace System.Data.OleDb
{
	public sealed class OleDbRowUpdatedEventArgs : RowUpdatedEventArgs
	{
		public OleDbRowUpdatedEventArgs(DataRow dataRow, IDbCommand command, StatementType statementType, DataTableMapping tableMapping)
			: base(dataRow, command, statementType, tableMapping)
		{
		}
	}
}
