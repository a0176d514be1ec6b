// Stand-in for System.Data.OleDb.OleDbType over SQLite (Mono.Data.Sqlite): the values the program
// names, with OLE DB's numbers.
using System;

namespace System.Data.OleDb
{
	public enum OleDbType
	{
		SmallInt = 2,
		Integer = 3,
		Double = 5,
		Date = 7,
		DBDate = 133,
		VarWChar = 202
	}
}
