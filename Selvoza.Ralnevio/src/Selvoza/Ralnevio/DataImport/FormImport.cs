using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using Selvoza.Data;
using Selvoza.Data.DataKPLog;
using Selvoza.Lib;

namespace Selvoza.Ralnevio.DataImport
{
	/// <summary>
	/// 从Excel文件导入货品或客户的共用窗口：选择文件，逐行检查，同名的覆盖，新的增加，不合格的记入错误信息
	/// </summary>
	public abstract class FormImport : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelFile;
		private System.Windows.Forms.TextBox textBoxFile;
		private System.Windows.Forms.Button buttonBrowse;
		protected System.Windows.Forms.Label labelHint;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		/// <summary>
		/// Counts and messages accumulate over every import on the same instance; nothing resets
		/// them.
		/// </summary>
		private int sbNum = 0;
		private int fgNum = 0;
		private int drNum = 0;
		private ArrayList listErrInfos = new ArrayList();

		public FormImport()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.labelFile = new System.Windows.Forms.Label();
			this.textBoxFile = new System.Windows.Forms.TextBox();
			this.buttonBrowse = new System.Windows.Forms.Button();
			this.labelHint = new System.Windows.Forms.Label();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelFile
			// 
			this.labelFile.Location = new System.Drawing.Point(16, 23);
			this.labelFile.Name = "labelFile";
			this.labelFile.Size = new System.Drawing.Size(72, 20);
			this.labelFile.Text = "Excel文件：";
			// 
			// textBoxFile
			// 
			this.textBoxFile.Location = new System.Drawing.Point(88, 20);
			this.textBoxFile.Name = "textBoxFile";
			this.textBoxFile.Size = new System.Drawing.Size(232, 21);
			this.textBoxFile.TabIndex = 0;
			// 
			// buttonBrowse
			// 
			this.buttonBrowse.Location = new System.Drawing.Point(328, 18);
			this.buttonBrowse.Name = "buttonBrowse";
			this.buttonBrowse.Size = new System.Drawing.Size(56, 24);
			this.buttonBrowse.TabIndex = 1;
			this.buttonBrowse.Text = "浏览…";
			this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
			// 
			// labelHint
			// 
			this.labelHint.Location = new System.Drawing.Point(16, 52);
			this.labelHint.Name = "labelHint";
			this.labelHint.Size = new System.Drawing.Size(368, 44);
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(112, 104);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 25);
			this.buttonOK.TabIndex = 2;
			this.buttonOK.Text = "导入";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(208, 104);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 25);
			this.buttonCancel.TabIndex = 3;
			this.buttonCancel.Text = "取消";
			// 
			// FormImport
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(400, 142);
			this.Controls.Add(this.labelFile);
			this.Controls.Add(this.textBoxFile);
			this.Controls.Add(this.buttonBrowse);
			this.Controls.Add(this.labelHint);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormImport";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// 导入失败的行数
		/// </summary>
		public int SBNum
		{
			get { return sbNum; }
		}

		/// <summary>
		/// 覆盖已有记录的行数
		/// </summary>
		public int FGNum
		{
			get { return fgNum; }
		}

		/// <summary>
		/// 新增的行数
		/// </summary>
		public int DRNum
		{
			get { return drNum; }
		}

		/// <summary>
		/// 失败行的错误信息
		/// </summary>
		public ArrayList ListErrInfos
		{
			get { return listErrInfos; }
		}

		#region 由货品、客户导入实现
		/// <summary>
		/// 数据表名(HP/KH)
		/// </summary>
		protected abstract string TableName { get; }
		/// <summary>
		/// 自增主键列
		/// </summary>
		protected abstract string KeyColumn { get; }
		/// <summary>
		/// 名称列，用于生成拼音缩写
		/// </summary>
		protected abstract string NameColumn { get; }
		/// <summary>
		/// 从Excel复制的列
		/// </summary>
		protected abstract string[] Columns { get; }
		/// <summary>
		/// 只在新增时填写的列
		/// </summary>
		protected abstract string[] NewRowColumns { get; }
		protected abstract DataSet LoadExcel(string path, out string errMsg);
		/// <summary>
		/// 检查一行，不合格时返回提示，合格时返回空串
		/// </summary>
		protected abstract string CheckRow(DataRow source);
		/// <summary>
		/// 查找要覆盖的已有记录，没有时返回null
		/// </summary>
		protected abstract DataRow FindRow(DataTable table, DataRow source);
		protected abstract void InitNewRow(DataRow row);
		#endregion

		/// <summary>
		/// 导入Excel文件；文件不能读取或缺少列时返回false和提示
		/// </summary>
		private bool Import(string path, out string errMsg)
		{
			DataSet source;
			try
			{
				source = LoadExcel(path, out errMsg);
			}
			catch (Exception ex)
			{
				errMsg = "未能从Excel文件中读取数据：" + ex.Message;
				return false;
			}
			// Any non-empty message stops here, before the database table is loaded.
			if (errMsg != string.Empty)
				return false;
			DataSet ds = new DataSet();
			Database.Instance.LoadTable(ds, TableName);
			DataTable table = ds.Tables[TableName];
			// Columns plus LRRQ and MCPYSX are written on update; inserts add NewRowColumns. For
			// goods that is 6 + 2 = 8 update columns and 8 + 2 = 10 insert columns.
			string[] updateColumns = new string[Columns.Length + 2];
			Columns.CopyTo(updateColumns, 0);
			updateColumns[Columns.Length] = "LRRQ";
			updateColumns[Columns.Length + 1] = "MCPYSX";
			string[] insertColumns = new string[updateColumns.Length + NewRowColumns.Length];
			updateColumns.CopyTo(insertColumns, 0);
			NewRowColumns.CopyTo(insertColumns, updateColumns.Length);

			DataRowCollection rows = source.Tables[TableName].Rows;
			for (int i = 0; i < rows.Count; i++)
			{
				//第一行是列名，数据从第二行开始
				string info = CheckRow(rows[i]);
				// A failing row is counted and skipped; the remaining rows are still imported.
				if (info != string.Empty)
				{
					sbNum++;
					// Row i of the source is sheet row i + 2, so i = 0 is reported as 第2行.
					listErrInfos.Add(string.Format("第{0}行：{1}", i + 2, info));
					continue;
				}
				DataRow row = FindRow(table, rows[i]);
				bool isNew = row == null;
				if (isNew)
				{
					row = table.NewRow();
					InitNewRow(row);
				}
				foreach (string column in Columns)
				{
					object value = rows[i][column];
					if (value is string)
						value = ((string)value).Trim();
					// DBNull and an empty string, including one that was all spaces, are stored as
					// DBNull; anything else is converted to the target column's type.
					row[column] = value == DBNull.Value || value.Equals(string.Empty) ? DBNull.Value : Convert.ChangeType(value, table.Columns[column].DataType);
				}
				row["LRRQ"] = DateTime.Now;
				// Built after the copy so the abbreviation follows the trimmed name just written.
				row["MCPYSX"] = HZPY.ConvertToPYSX(row[NameColumn].ToString());
				try
				{
					KPLog kpLog;
					if (isNew)
					{
						// The key is set before the row joins the table and before the log SQL is
						// built, so the log carries the real key.
						row[KeyColumn] = Database.Instance.InsertIdentityRows(table, new DataRow[] { row }, insertColumns);
						table.Rows.Add(row);
						kpLog = new KPLog(TableName, Database.Instance.GetInsertCommandSqlString(table, row, insertColumns));
						kpLog.PrimaryKeys = new PrimaryKey[] { new PrimaryKey(KeyColumn, row[KeyColumn].ToString()) };
						drNum++;
					}
					else
					{
						// Sends every pending change in the table; since each successful row is
						// accepted right away, only this row is pending.
						Database.Instance.UpdateDataSet(ds, TableName);
						kpLog = new KPLog(TableName, Database.Instance.GetUpdateCommandSqlString(table, row, updateColumns, new string[] { KeyColumn }));
						fgNum++;
					}
					// Without this the next UpdateDataSet would send this row again.
					row.AcceptChanges();
					Database.WriteSqlLog(kpLog);
				}
				catch (Exception ex)
				{
					// Undoes the in-memory edits of the failed row so the next row's update does
					// not resend them.
					table.RejectChanges();
					sbNum++;
					listErrInfos.Add(string.Format("第{0}行：{1}", i + 2, ex.Message));
					StaticLib.WrtieErrorLog(ex.Message + "\r\n" + ex.StackTrace);
				}
			}
			// True even when every row failed; failures are reported only through SBNum and
			// ListErrInfos.
			return true;
		}

		private void buttonBrowse_Click(object sender, System.EventArgs e)
		{
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.Filter = "Microsoft Excel|*.xls";
				if (dialog.ShowDialog(this) == DialogResult.OK)
					this.textBoxFile.Text = dialog.FileName;
			}
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			string errMsg;
			if (!System.IO.File.Exists(this.textBoxFile.Text))
				errMsg = "请选择要导入的Excel文件！";
			else if (Import(this.textBoxFile.Text, out errMsg))
			{
				this.DialogResult = DialogResult.OK;
				return;
			}
			StaticLib.PromptMsg(errMsg, this);
		}
	}
}
