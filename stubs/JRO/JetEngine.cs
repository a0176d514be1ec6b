// Stand-in for the COM class JRO.JetEngine (Jet and Replication Objects) over SQLite
// (Mono.Data.Sqlite): CompactDatabase writes a compacted copy of the source database to the
// destination's Data Source with VACUUM INTO.
using System;
using System.Data.OleDb;
using System.IO;

namespace JRO
{
	public class JetEngine
	{
		/// <summary>
		/// Both arguments are Jet connection strings, as for JRO. Like Jet, it fails when the
		/// destination file already exists. The destination path is taken the way System.IO takes
		/// it, so the caller's File.Move finds the copy under the same name.
		/// </summary>
		public void CompactDatabase(string SourceConnection, string Destconnection)
		{
			string destination = Path.GetFullPath(OleDbConnection.Value(OleDbConnection.Parse(Destconnection), "Data Source"));
			if (File.Exists(destination))
				throw new IOException("Database already exists: " + destination);

			using (OleDbConnection connection = new OleDbConnection(SourceConnection))
			{
				connection.Open();
				// An empty WAL file is left behind, so nothing stale is replayed into the file
				// that the caller moves in place of the source.
				new OleDbCommand("PRAGMA wal_checkpoint(TRUNCATE)", connection).ExecuteNonQuery();
				new OleDbCommand("VACUUM INTO '" + destination.Replace("'", "''") + "'", connection).ExecuteNonQuery();
			}
		}
	}
}
