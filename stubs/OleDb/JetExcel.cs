// Stand-in for the Jet Excel driver behind System.Data.OleDb ("Extended Properties=Excel 8.0"):
// reads an .xls/.xlsx workbook with ExcelDataReader into one DataTable per sheet, named "Sheet1$",
// and answers "select * | col [as alias], … from [Sheet1$]" over it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using ExcelDataReader;

namespace System.Data.OleDb
{
	internal static class JetExcel
	{
		/// <summary>
		/// With hasHeader (HDR=YES, the default) the first row gives the column names; an empty
		/// name becomes F1, F2 … as in Jet. A column whose cells are all numbers is Double, all
		/// dates DateTime, otherwise text (IMEX=1). Empty rows are left out.
		/// </summary>
		public static DataSet Load(string path, bool hasHeader)
		{
			DataSet workbook = new DataSet();
			using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			using (IExcelDataReader reader = ExcelReaderFactory.CreateReader(stream))
			{
				do
				{
					List<object[]> rows = new List<object[]>();
					while (reader.Read())
					{
						object[] row = new object[reader.FieldCount];
						bool empty = true;
						for (int i = 0; i < row.Length; i++)
						{
							row[i] = reader.GetValue(i);
							if (row[i] is string && ((string) row[i]).Length == 0) row[i] = null;
							empty &= row[i] == null;
						}
						if (!empty) rows.Add(row);
					}
					workbook.Tables.Add(ToTable(reader.Name + "$", rows, hasHeader));
				}
				while (reader.NextResult());
			}
			return workbook;
		}

		private static DataTable ToTable(string name, List<object[]> rows, bool hasHeader)
		{
			DataTable table = new DataTable(name);
			int width = 0;
			foreach (object[] row in rows)
				width = Math.Max(width, row.Length);
			int first = hasHeader && rows.Count > 0 ? 1 : 0;
			for (int i = 0; i < width; i++)
			{
				string columnName = first == 1 && i < rows[0].Length && rows[0][i] != null ? Convert.ToString(rows[0][i], CultureInfo.InvariantCulture).Trim() : "F" + (i + 1);
				string baseName = columnName;
				for (int n = 1; table.Columns.Contains(columnName); n++)
					columnName = baseName + n;
				Type type = null;
				for (int r = first; r < rows.Count; r++)
				{
					object value = i < rows[r].Length ? rows[r][i] : null;
					if (value == null) continue;
					Type cellType = value is double || value is int ? typeof(double) : value.GetType();
					type = type == null || type == cellType ? cellType : typeof(string);
				}
				table.Columns.Add(columnName, type == typeof(double) || type == typeof(DateTime) || type == typeof(bool) ? type : typeof(string));
			}
			for (int r = first; r < rows.Count; r++)
			{
				DataRow dataRow = table.NewRow();
				for (int i = 0; i < rows[r].Length; i++)
					if (rows[r][i] != null)
						dataRow[i] = table.Columns[i].DataType == typeof(string) ? Convert.ToString(rows[r][i], CultureInfo.InvariantCulture) : rows[r][i];
				table.Rows.Add(dataRow);
			}
			return table;
		}

		/// <summary>
		/// "select * from [Sheet1$]" or "select 编码 as HPBM, 名称 as HPMC from [Sheet1$]".
		/// </summary>
		public static DataTable Select(DataSet workbook, string sql)
		{
			Match m = Regex.Match(sql, @"^\s*select\s+(.+?)\s+from\s+\[?'?([^\]']+?)'?\]?\s*;?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
			if (!m.Success)
				throw new NotSupportedException("Excel: only \"select … from [sheet$]\" is supported: " + sql);
			DataTable sheet = workbook.Tables[m.Groups[2].Value];
			if (sheet == null)
				throw new InvalidOperationException("The Microsoft Jet database engine could not find the object '" + m.Groups[2].Value + "'.");
			if (m.Groups[1].Value.Trim() == "*")
				return sheet.Copy();

			DataTable result = new DataTable(sheet.TableName);
			List<int> sources = new List<int>();
			foreach (string item in m.Groups[1].Value.Split(','))
			{
				Match column = Regex.Match(item.Trim(), @"^\[?(.+?)\]?(?:\s+as\s+\[?(.+?)\]?)?$", RegexOptions.IgnoreCase);
				int index = sheet.Columns.IndexOf(column.Groups[1].Value);
				if (index < 0)
					throw new InvalidOperationException("No value given for one or more required parameters (" + column.Groups[1].Value + ").");
				result.Columns.Add(column.Groups[2].Success ? column.Groups[2].Value : sheet.Columns[index].ColumnName, sheet.Columns[index].DataType);
				sources.Add(index);
			}
			foreach (DataRow row in sheet.Rows)
			{
				object[] values = new object[sources.Count];
				for (int i = 0; i < values.Length; i++)
					values[i] = row[sources[i]];
				result.Rows.Add(values);
			}
			return result;
		}
	}
}
