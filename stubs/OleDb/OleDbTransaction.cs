// Stand-in for System.Data.OleDb.OleDbTransaction over SQLite (Mono.Data.Sqlite).
using System;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	/// <summary>
	/// No Begin for nested transactions, unlike the .NET class.
	/// </summary>
	public sealed class OleDbTransaction : DbTransaction
	{
		private OleDbConnection connection;
		private SqliteTransaction transaction;

		internal OleDbTransaction(OleDbConnection connection, SqliteTransaction transaction)
		{
			this.connection = connection;
			this.transaction = transaction;
		}

		public new OleDbConnection Connection
		{
			get { return connection; }
		}

		protected override DbConnection DbConnection
		{
			get { return connection; }
		}

		public override IsolationLevel IsolationLevel
		{
			get { return transaction.IsolationLevel; }
		}

		internal SqliteTransaction Sqlite
		{
			get { return transaction; }
		}

		public override void Commit()
		{
			transaction.Commit();
		}

		public override void Rollback()
		{
			transaction.Rollback();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				transaction.Dispose();
			base.Dispose(disposing);
		}
	}
}
