// Stand-in for System.Data.OleDb.OleDbSchemaGuid over SQLite (Mono.Data.Sqlite): the schema
// rowsets the program asks for, with OLE DB's GUIDs.
using System;

namespace System.Data.OleDb
{
	public sealed class OleDbSchemaGuid
	{
		public static readonly Guid Columns = new Guid("c8b52214-5cf3-11ce-ade5-00aa0044773d");
		public static readonly Guid Primary_Keys = new Guid("c8b522c5-5cf3-11ce-ade5-00aa0044773d");
		public static readonly Guid Tables = new Guid("c8b52229-5cf3-11ce-ade5-00aa0044773d");
	}
}
