// Stand-in for System.Data.OleDb over SQLite (Mono.Data.Sqlite): turns the Jet SQL the program
// sends into SQLite SQL, and registers the Jet functions it calls (NOW, FORMAT, YEAR, MONTH).
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	internal static class JetSql
	{
		/// <summary>
		/// Called once, by OleDbConnection's static constructor: SQLite binds the functions to
		/// every connection opened after.
		/// </summary>
		public static void Register()
		{
			SqliteFunction.RegisterFunction(typeof(JetNow));
			SqliteFunction.RegisterFunction(typeof(JetFormat));
			SqliteFunction.RegisterFunction(typeof(JetYear));
			SqliteFunction.RegisterFunction(typeof(JetMonth));
		}

		/// <summary>
		/// Jet SQL to SQLite SQL: bare now becomes NOW(), @@IDENTITY becomes last_insert_rowid()
		/// and a binary literal 0x1FA0 becomes X'1FA0' (all outside string literals), date literals
		/// Jet would read become ISO text, and an UPDATE over joined or comma-listed tables becomes
		/// UPDATE … FROM.
		/// </summary>
		public static string Translate(string sql)
		{
			if (sql == null) return sql;
			// Split keeps the quoted literals at the odd indexes.
			string[] parts = Regex.Split(sql, "('(?:[^']|'')*')");
			for (int i = 0; i < parts.Length; i++)
			{
				if (i % 2 == 1)
					parts[i] = DateLiteral(parts[i]);
				else
				{
					parts[i] = Regex.Replace(parts[i], @"\bnow\b(?!\s*\()", "NOW()", RegexOptions.IgnoreCase);
					parts[i] = Regex.Replace(parts[i], @"@@IDENTITY\b", "last_insert_rowid()", RegexOptions.IgnoreCase);
					parts[i] = Regex.Replace(parts[i], @"\b0x([0-9A-Fa-f]*)\b", "X'$1'");
				}
			}
			return TranslateJoinedUpdate(string.Concat(parts));
		}

		/// <summary>
		/// A quoted date that Jet reads as a date but SQLite would keep as text nobody can read
		/// back as DATETIME: '2024年03月05日' (the grid's text) and a DateTime written in the current
		/// culture ("'" + dateTime + "'", as in the KPLog SQL). Both become ISO text.
		/// </summary>
		private static string DateLiteral(string literal)
		{
			string text = literal.Substring(1, literal.Length - 2);
			DateTime date;
			if (DateTime.TryParseExact(text, "yyyy年M月d日", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
				return "'" + date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + "'";
			if (DateTime.TryParseExact(text, "G", CultureInfo.CurrentCulture, DateTimeStyles.None, out date))
				return "'" + date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
			return literal;
		}

		/// <summary>
		/// "update A inner join B on C set A.x=… where W" becomes "update A set x=… from B where C and (W)";
		/// "update A as a, B as b set a.x=… where W" becomes "update A as a set x=… from B as b where W".
		/// </summary>
		private static string TranslateJoinedUpdate(string sql)
		{
			Match m = Regex.Match(sql, @"^\s*update\s+(.+?)\s+set\s+(.+?)(?:\s+where\s+(.*))?$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
			if (!m.Success) return sql;
			string tables = m.Groups[1].Value;
			string target, from, on = null;
			Match join = Regex.Match(tables, @"^(.+?)\s+inner\s+join\s+(.+?)\s+on\s+(.+)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
			if (join.Success)
			{
				target = join.Groups[1].Value;
				from = join.Groups[2].Value;
				on = join.Groups[3].Value;
			}
			else if (tables.IndexOf(',') > 0)
			{
				target = tables.Substring(0, tables.IndexOf(','));
				from = tables.Substring(tables.IndexOf(',') + 1);
			}
			else
				return sql;

			// SQLite wants the SET targets unqualified.
			string[] names = Regex.Split(target.Trim(), @"\s+(?:as\s+)?", RegexOptions.IgnoreCase);
			string alias = Regex.Escape(names[names.Length - 1]);
			string assignments = Regex.Replace(m.Groups[2].Value, @"(^|,)\s*" + alias + @"\.(\w+)\s*=", "$1$2=", RegexOptions.IgnoreCase);

			string where = m.Groups[3].Success ? m.Groups[3].Value : null;
			if (on != null)
				where = where == null ? on : on + " and (" + where + ")";
			return "update " + target.Trim() + " set " + assignments + " from " + from.Trim() + (where == null ? "" : " where " + where);
		}

		/// <summary>
		/// Jet keeps a date, SQLite keeps it as text; "" and unreadable text give false.
		/// </summary>
		internal static bool TryDate(object value, out DateTime date)
		{
			date = DateTime.MinValue;
			if (value is DateTime)
			{
				date = (DateTime) value;
				return true;
			}
			string text = value as string;
			return text != null && Regex.IsMatch(text, @"^\d{4}-\d{2}-\d{2}")
				&& DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
		}

		/// <summary>
		/// Jet's Now(): local time, stored the way Mono.Data.Sqlite reads back a DATETIME.
		/// </summary>
		[SqliteFunction(Name = "NOW", Arguments = 0, FuncType = FunctionType.Scalar)]
		private class JetNow : SqliteFunction
		{
			public override object Invoke(object[] args)
			{
				return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
			}
		}

		/// <summary>
		/// Jet's FORMAT(date, 'fmt'), with .NET format letters as the program writes them.
		/// </summary>
		[SqliteFunction(Name = "FORMAT", Arguments = 2, FuncType = FunctionType.Scalar)]
		private class JetFormat : SqliteFunction
		{
			public override object Invoke(object[] args)
			{
				DateTime date;
				if (args[0] == null || args[0] is DBNull) return null;
				if (!TryDate(args[0], out date)) return Convert.ToString(args[0], CultureInfo.InvariantCulture);
				return date.ToString(Convert.ToString(args[1], CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
			}
		}

		/// <summary>
		/// Jet's year(): text, because the program compares it with quoted text (year(SJ) = '2024').
		/// </summary>
		[SqliteFunction(Name = "YEAR", Arguments = 1, FuncType = FunctionType.Scalar)]
		private class JetYear : SqliteFunction
		{
			public override object Invoke(object[] args)
			{
				DateTime date;
				return TryDate(args[0], out date) ? date.Year.ToString(CultureInfo.InvariantCulture) : null;
			}
		}

		/// <summary>
		/// Jet's month(): text without a leading zero (month(SJ) = '3').
		/// </summary>
		[SqliteFunction(Name = "MONTH", Arguments = 1, FuncType = FunctionType.Scalar)]
		private class JetMonth : SqliteFunction
		{
			public override object Invoke(object[] args)
			{
				DateTime date;
				return TryDate(args[0], out date) ? date.Month.ToString(CultureInfo.InvariantCulture) : null;
			}
		}
	}
}
