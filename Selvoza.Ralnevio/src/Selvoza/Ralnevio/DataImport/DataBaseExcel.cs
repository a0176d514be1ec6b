/*
 * Reads the first worksheet of an Excel workbook through the Jet OLE DB provider and returns its
 * rows as a DataSet for one of two import kinds. Each loader finds the sheet name, reads the whole
 * sheet once to check that the required header columns are present, then discards that table. If
 * no columns are missing, it reads the sheet again, selecting only the required columns under
 * short alias names. Problems come back through the out message, and in that case the returned
 * DataSet holds no table.
 */
#region 引用空间

using System;
using System.Data;
using System.Data.OleDb;

#endregion

namespace Selvoza.Ralnevio.DataImport
{
	public class DataBaseExcel
    {
        /// <summary>
        /// Returns the name of the first table that the schema query lists, which is the sheet the
        /// loaders read, or an empty string when none is listed. Any other sheets in the workbook
        /// are ignored.
        /// </summary>
        private static string GetSheetSetNames(string strConn)
        {
            OleDbConnection objConn = new OleDbConnection(strConn);
            objConn.Open();

            // to get tables on an OLE DB connection.

            DataTable dt = objConn.GetOleDbSchemaTable(
                OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });

            // The schema DataTable is already filled at this point, so closing before reading its
            // rows is fine.
            objConn.Close();   // close the connection.  

            string rtnValue = "";
            // Column index 2 of the Tables schema rowset is TABLE_NAME.
            if (dt != null && dt.Rows.Count > 0)
                rtnValue = dt.Rows[0][2].ToString();
                
            return rtnValue;
        }
       
        /// <param name="errMsg">加载Excel文件报错信息，为空表示加载成功</param>
		public static DataSet LoadHPDataSet(string excelFilePath, out string errMsg)
		{
            errMsg = string.Empty;

            // The Jet provider with Excel 8.0 reads the older .xls workbook format.
            string strConn = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + excelFilePath + ";;Extended Properties = Excel 8.0;";

            DataSet ds = new DataSet();

            string csSheetName = GetSheetSetNames(strConn);
            if (csSheetName != "") 
            {
                OleDbDataAdapter objAdapter = new OleDbDataAdapter("select * from [" + csSheetName + "]", strConn);

                // This first read of all columns is only used to check which headers exist.
                objAdapter.Fill(ds,"HP");
            }
            // This is null when no sheet name was found, because Fill never ran in that case.
            DataTable tbSource = ds.Tables["HP"];
            if (tbSource != null) 
            {
                // Each missing header is appended followed by a space. With two missing headers
                // the message names both inside the wrapper text below.
                if (!tbSource.Columns.Contains("编码"))
                    errMsg += "“编码” ";
                if (!tbSource.Columns.Contains("名称"))
                    errMsg += "“名称” ";
                if (!tbSource.Columns.Contains("规格型号"))
                    errMsg += "“规格型号” ";
                if (!tbSource.Columns.Contains("计量单位"))
                    errMsg += "“计量单位” ";
                if (!tbSource.Columns.Contains("单价"))
                    errMsg += "“单价” ";
                if (!tbSource.Columns.Contains("税率"))
                    errMsg += "“税率” ";
                
                if (errMsg != string.Empty)
                    errMsg = "Excel数据中应包含" + errMsg + "等列";
                
                // Removing the probe table lets the second Fill create a fresh "HP" table that
                // holds only the aliased columns.
                ds.Tables.Remove("HP");
            }
            else
                errMsg = "未能从Excel文件中读取数据";

            if (errMsg == string.Empty)  // 加载数据
            {
                // Reads the sheet again and renames each required header to its alias, so the rows
                // arrive under those column names.
                OleDbDataAdapter objAdapter = new OleDbDataAdapter("select 编码 as HPBM, 名称 as HPMC, 规格型号 as GGXH, 计量单位 as DW, 单价 as DJ, 税率 as SL from [" + csSheetName + "]", strConn);
                
                objAdapter.Fill(ds, "HP");
            }
            // On any error the DataSet is returned with no tables, so callers should check errMsg
            // first.
            return ds; ;
		}

        /// <param name="errMsg">加载Excel文件报错信息，为空表示加载成功</param>
        public static DataSet LoadKHDataSet(string excelFilePath, out string errMsg)
        {
            errMsg = string.Empty;

            string strConn = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + excelFilePath + ";;Extended Properties = Excel 8.0;";
            DataSet ds = new DataSet();

            string csSheetName = GetSheetSetNames(strConn);
            if (csSheetName != "") 
            {
                // Follows the same probe, check and reload sequence as LoadHPDataSet, but requires
                // eight columns and uses the table name "KH".
                OleDbDataAdapter objAdapter = new OleDbDataAdapter("select * from [" + csSheetName + "]", strConn);

                objAdapter.Fill(ds,"KH");
            }
            DataTable tbSource = ds.Tables["KH"];
            if (tbSource != null) 
            {
                if (!tbSource.Columns.Contains("客户名称"))
                    errMsg += "“客户名称” ";
                if (!tbSource.Columns.Contains("纳税人识别码"))
                    errMsg += "“纳税人识别码” ";
                if (!tbSource.Columns.Contains("联系电话"))
                    errMsg += "“联系电话” ";
                if (!tbSource.Columns.Contains("联系人"))
                    errMsg += "“联系人” ";
                if (!tbSource.Columns.Contains("联系地址"))
                    errMsg += "“联系地址” ";
                if (!tbSource.Columns.Contains("开户银行"))
                    errMsg += "“开户银行” ";
                if (!tbSource.Columns.Contains("银行账号"))
                    errMsg += "“银行账号” ";
                if (!tbSource.Columns.Contains("工商登记号"))
                    errMsg += "“工商登记号” ";

                if (errMsg != string.Empty)
                    errMsg = "Excel数据中应包含" + errMsg + "等列";
                
                // The probe table is dropped whether or not the check passed, so an error leaves
                // the DataSet empty.
                ds.Tables.Remove("KH");
            }
            else
                errMsg = "未能从Excel文件中读取数据";

            if (errMsg == string.Empty) // 加载数据
            {
                OleDbDataAdapter objAdapter = new OleDbDataAdapter("select 客户名称 as KHMC, 纳税人识别码 as NSRSBM, 联系电话 as LXDH, 联系人 as LXR, 联系地址 as LXDZ, 开户银行 as KHYH, 银行账号 as YHZH, 工商登记号 as GSDJH from [" + csSheetName + "]", strConn);

                objAdapter.Fill(ds, "KH");
            }
            return ds;
        }
	}
}
