/*
 * KPLog holds one logged SQL statement with its table name, optional primary keys and nested child
 * logs. PrimaryKey is a column name/value pair. PrimaryKeys stays null unless it is assigned. The
 * child list is created per instance and exposed without a setter, so callers add to it rather
 * than replace it.
 */
using System.Windows.Forms;
using System.Collections;
using System.Data.SqlTypes;

namespace Selvoza.Data.DataKPLog
{
	public class KPLog
	{
		#region 成员变量

		private PrimaryKey[] _primaryKeys;
		private string _tableName=string.Empty;
		private string _sql = string.Empty;
		private System.Collections.ArrayList _childKpLogs = new ArrayList();

		#endregion

		#region 构造函数
		
		public KPLog()
		{
			
		}

		public KPLog(string tableName,string sql)
		{
			_tableName = tableName;
			_sql = sql;
		}
		
		#endregion

		public string TableName
		{
			get{return _tableName;}
			set{_tableName=value;}
		}

		public PrimaryKey[] PrimaryKeys
		{
			get {return _primaryKeys;}
			set {_primaryKeys= value; }
		}

		public string Sql
		{
			get{return _sql;}
			set{_sql = value;}
		}
		
		/// <summary>
		/// Items are untyped; callers store KPLog objects here.
		/// </summary>
		public System.Collections.ArrayList ChildKpLogs 		
		{
			get {return _childKpLogs;}
		}


	}

	public class PrimaryKey
	{
		public PrimaryKey()
		{			
		}

		public PrimaryKey(string columnname,string columnvalue)
		{
			_columnName = columnname;
			_columnValue = columnvalue;
		}

		private string _columnName = string.Empty;
		private string _columnValue= string.Empty;

		public string ColumnName 
		{
			get {return _columnName;}
			set {_columnName = value;}
		}

		public string ColumnValue
		{
			get {return _columnValue;}
			set {_columnValue = value;}
		}


	}
}
