/*
 * Reads an Excel workbook through the Jet OLE DB provider into a DataSet and checks that the
 * expected column titles are present, for five kinds of import. Each public loader builds the same
 * connection string, gets the sheet list from GetSheetSetNames, fills named DataTables from the
 * sheets it wants, and then checks the required titles. Any missing titles are collected into the
 * errMsg out parameter. The loaders share no state, and every call opens its own connections. The
 * DataSet is returned even when the checks fail, so callers have to treat a non-empty errMsg as
 * the failure signal rather than a null result.
 */
using System;
using System.Data;
using System.Data.OleDb;

namespace Selvoza.Ralnevio.BratchPrinting
{
    /// <summary>
    /// 读取Excel功能类
    /// </summary>
    public class ClassDataExcel
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public ClassDataExcel()
        {
        }

        /// <summary>
        /// 获取sheet名称
        /// </summary>
        /// <param name="strConn">ExcelConnection字符串</param>
        /// <returns></returns>
        private static string[] GetSheetSetNames(string strConn)
        {
            // Opening can throw, for example when the file is missing or the provider is not
            // installed. Nothing in this class catches that, so the exception reaches the caller
            // of the loader.
            OleDbConnection objConn = new OleDbConnection(strConn);
            objConn.Open();
            // The restriction array filters the Tables schema rowset on its fourth column,
            // TABLE_TYPE, keeping only rows of type "TABLE". With the Excel driver, worksheet
            // names come back with a trailing "$", such as "Sheet1$", which is why the loaders
            // compare against that form.
            DataTable schemaTable = objConn.GetOleDbSchemaTable(System.Data.OleDb.OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });
            // The connection can be closed before the names are read because the schema DataTable
            // is a disconnected copy.
            objConn.Close();
            // Stays null when the workbook reports no tables. Every loader checks for both null
            // and length zero before using the result.
            string[] sheetNames = null;
            if (schemaTable != null && schemaTable.Rows.Count > 0)
            {
                sheetNames = new string[schemaTable.Rows.Count];
                for (int i = 0; i < schemaTable.Rows.Count; i++)
                    sheetNames[i] = schemaTable.Rows[i][2].ToString();
            }
            return sheetNames;
        }

        /// <summary>
        /// 加载幼托缴费数据
        /// </summary>
        /// <param name="filePath">Excel文件路径</param>
        /// <param name="errMsg">返回错误信息</param>
        /// <returns></returns>
        public static DataSet LoadDataYTJYFromExcel(string filePath, out string errMsg)
        {
            // Assigned first so that the out parameter has a value on every path that returns
            // normally.
            errMsg = string.Empty;

            // HDR=YES makes the first row of each sheet supply the column titles that the checks
            // below look for. IMEX=1 has the driver read mixed-type columns as text, and Excel 8.0
            // is the .xls format.
            string strCon = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + filePath + ";" + ";Extended Properties =\"Excel 8.0;HDR=YES;IMEX=1\";Persist Security Info=False;";
            DataSet objData = new DataSet();
            string[] sheetNames = GetSheetSetNames(strCon);
            if (sheetNames != null && sheetNames.Length>0)
            {
                // Reads only the first entry of the schema list, whatever its name. The other
                // loaders instead look for Sheet1 and Sheet2 by name.
                OleDbDataAdapter odda = new OleDbDataAdapter("select * from [" + sheetNames[0] + "]", strCon);
                // Fill creates the table under this name, opening and closing its own connection
                // from the connection string.
                odda.Fill(objData, "KPJL_YTJY");
            }

            // Null here means no sheet was listed, so no table was filled.
            DataTable mainTable = objData.Tables["KPJL_YTJY"];
            if (mainTable != null)
            {
                // Each missing title is appended in corner quotes followed by a space, so the list
                // builds up in the order of the checks.
                if (!mainTable.Columns.Contains("姓名")) errMsg += "“姓名” ";
                if (!mainTable.Columns.Contains("班级")) errMsg += "“班级” ";
                if (!mainTable.Columns.Contains("托幼管理费")) errMsg += "“托幼管理费” ";
                if (!mainTable.Columns.Contains("晚托班服务费")) errMsg += "“晚托班服务费” ";
                if (!mainTable.Columns.Contains("双休日班服务费")) errMsg += "“双休日班服务费” ";

                // Example: if only 班级 and 晚托班服务费 are missing, errMsg is "“班级” “晚托班服务费” " at this
                // point and becomes "Excel数据中应包含“班级” “晚托班服务费” 等列".
                if (errMsg != string.Empty) errMsg = "Excel数据中应包含" + errMsg + "等列";
            }
            else
                errMsg = "未能从Excel文件中读取数据";

            // Returned even when errMsg is set, possibly with no tables in it at all.
            return objData;
        }

        /// <summary>
        /// 加载TYPM项目数据
        /// </summary>
        /// <param name="filePath">Excel文件路径</param>
        /// <param name="errMsg">返回错误信息</param>
        /// <returns></returns>
        public static DataSet LoadDataTYPMFromExcel(string filePath, out string errMsg )
        {
            errMsg = string.Empty;

            string strCon = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + filePath + ";" + ";Extended Properties =\"Excel 8.0;HDR=YES;IMEX=1\";Persist Security Info=False;";
            DataSet objData = new DataSet();
            string[] sheetNames = GetSheetSetNames(strCon);
            // One adapter variable is reused for each sheet. An adapter built for a sheet that
            // matches neither name is never filled, so no query runs for it.
            OleDbDataAdapter odda;

            if (sheetNames != null && sheetNames.Length > 0)
            {
                foreach (string sheetName in sheetNames)
                {
                    odda = new OleDbDataAdapter("select * from [" + sheetName + "]", strCon);
                    // ToLower makes the match case-insensitive, so "SHEET1$" also matches. Sheet1
                    // fills the main table and Sheet2 fills the table with the _MX suffix, and
                    // both sheets must carry a 流水号 column.
                    if (sheetName.ToLower() == "sheet1$")
                        odda.Fill(objData, "KPJL_TYPM");
                    else if (sheetName.ToLower() == "sheet2$")
                        odda.Fill(objData, "KPJL_TYPM_MX");

                }
            }

            // A workbook without a sheet named Sheet1 leaves this null and produces the
            // read-failure message.
            DataTable mainTable = objData.Tables["KPJL_TYPM"];
            if (mainTable != null)
            {
                if (!mainTable.Columns.Contains("流水号")) errMsg += "“流水号” ";
                if (!mainTable.Columns.Contains("付款单位(个人)名称")) errMsg += "“付款单位(个人)名称” ";
                if (!mainTable.Columns.Contains("纳税人识别号(证件号)")) errMsg += "“纳税人识别号(证件号)” ";
                if (!mainTable.Columns.Contains("合计人民币")) errMsg += "“合计人民币” ";
                if (!mainTable.Columns.Contains("复核人")) errMsg += "“复核人” ";
                if (!mainTable.Columns.Contains("备注1")) errMsg += "“备注1” ";
                if (!mainTable.Columns.Contains("备注2")) errMsg += "“备注2” ";
                if (!mainTable.Columns.Contains("备注3")) errMsg += "“备注3” ";
                if (!mainTable.Columns.Contains("备注4")) errMsg += "“备注4” ";
                
                // Unlike the message in the YTJY loader, this one names the sheet so the user can
                // tell which sheet to correct.
                if (errMsg != string.Empty) errMsg = "Excel文件“Sheet1”工作簿中应包含" + errMsg + "等列";
            }
            else
                errMsg = "未能从Excel文件“Sheet1”工作簿读出数据";

            // The second sheet is checked only when the first one passed, so each call reports the
            // problems of at most one sheet.
            if (errMsg == string.Empty)
            {
                DataTable mxTable = objData.Tables["KPJL_TYPM_MX"];
                if (mxTable != null)
                {
                    if (!mxTable.Columns.Contains("流水号")) errMsg += "“流水号” ";
                    if (!mxTable.Columns.Contains("项目名称")) errMsg += "“项目名称” ";
                    if (!mxTable.Columns.Contains("计量单位")) errMsg += "“计量单位” ";
                    if (!mxTable.Columns.Contains("数量")) errMsg += "“数量” ";
                    if (!mxTable.Columns.Contains("单价")) errMsg += "“单价” ";
                    if (!mxTable.Columns.Contains("金额")) errMsg += "“金额” ";

                    // Also warns that titles must not contain spaces, since a title with an extra
                    // space does not match the exact string passed to Contains.
                    if (errMsg != string.Empty) errMsg = "Excel文件“Sheet2”工作簿中应包含" + errMsg + "等列, 注意：标题不能包含空格！";
                }
                else
                    errMsg = "未能从Excel文件“Sheet2”工作簿读出数据";
            }


            // The DataSet comes back with whatever tables were filled, even when errMsg describes
            // a problem.
            return objData;
        }

        /// <summary>
        /// 加载CKZY项目数据
        /// </summary>
        /// <param name="filePath">Excel文件路径</param>
        /// <param name="errMsg">返回错误信息</param>
        /// <returns></returns>
        public static DataSet LoadDataCKZYFromExcel(string filePath, out string errMsg)
        {
            errMsg = string.Empty;

            string strCon = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + filePath + ";" + ";Extended Properties =\"Excel 8.0;HDR=YES;IMEX=1\";Persist Security Info=False;";
            DataSet objData = new DataSet();
            // Follows the same sheet-to-table flow as the TYPM loader, with CKZY table names and
            // its own lists of required columns.
            string[] sheetNames = GetSheetSetNames(strCon);
            OleDbDataAdapter odda;

            if (sheetNames != null && sheetNames.Length > 0)
            {
                foreach (string sheetName in sheetNames)
                {
                    odda = new OleDbDataAdapter("select * from [" + sheetName + "]", strCon);
                    if (sheetName.ToLower() == "sheet1$")
                        odda.Fill(objData, "KPJL_CKZY");
                    else if (sheetName.ToLower() == "sheet2$")
                        odda.Fill(objData, "KPJL_CKZY_MX");

                }
            }

            // Twelve titles are required here. The checks do not stop at the first miss, so every
            // missing title is listed.
            DataTable mainTable = objData.Tables["KPJL_CKZY"];
            if (mainTable != null)
            {
                if (!mainTable.Columns.Contains("流水号")) errMsg += "“流水号” ";
                if (!mainTable.Columns.Contains("客户名称")) errMsg += "“客户名称” ";
                if (!mainTable.Columns.Contains("合同编号")) errMsg += "“合同编号” ";
                if (!mainTable.Columns.Contains("发货通知书")) errMsg += "“发货通知书” ";
                if (!mainTable.Columns.Contains("出口通知书")) errMsg += "“出口通知书” ";
                if (!mainTable.Columns.Contains("出口序号")) errMsg += "“出口序号” ";
                if (!mainTable.Columns.Contains("会计编码")) errMsg += "“会计编码” ";
                if (!mainTable.Columns.Contains("核销单号")) errMsg += "“核销单号” ";
                if (!mainTable.Columns.Contains("合计人民币")) errMsg += "“合计人民币” ";
                if (!mainTable.Columns.Contains("备注1")) errMsg += "“备注1” ";
                if (!mainTable.Columns.Contains("备注2")) errMsg += "“备注2” ";
                if (!mainTable.Columns.Contains("备注3")) errMsg += "“备注3” ";

                if (errMsg != string.Empty) errMsg = "Excel文件“Sheet1”工作簿中应包含" + errMsg + "等列, 注意：标题不能包含空格！";
            }
            else
                errMsg = "未能从Excel文件“Sheet1”工作簿读出数据";

            // The detail checks run only after the main sheet has passed.
            if (errMsg == string.Empty)
            {
                DataTable mxTable = objData.Tables["KPJL_CKZY_MX"];
                if (mxTable != null)
                {
                    if (!mxTable.Columns.Contains("流水号")) errMsg += "“流水号” ";
                    // Unlike the TYPM detail sheet, this sheet has no 项目名称 or 计量单位 column; each
                    // item is named by 品名及规格 instead.
                    if (!mxTable.Columns.Contains("品名及规格")) errMsg += "“品名及规格” ";
                    if (!mxTable.Columns.Contains("数量")) errMsg += "“数量” ";
                    if (!mxTable.Columns.Contains("单价")) errMsg += "“单价” ";
                    if (!mxTable.Columns.Contains("金额")) errMsg += "“金额” ";

                    if (errMsg != string.Empty) errMsg = "Excel文件“Sheet2”工作簿中应包含" + errMsg + "等列, 注意：标题不能包含空格！";
                }
                else
                    errMsg = "未能从Excel文件“Sheet2”工作簿读出数据";
            }


            return objData;
        }

        /// <summary>
        /// 加载JTYSY项目数据
        /// </summary>
        /// <param name="filePath">Excel文件路径</param>
        /// <param name="errMsg">返回错误信息</param>
        /// <returns></returns>
        public static DataSet LoadDataJTYSYFromExcel(string filePath, out string errMsg)
        {
            errMsg = string.Empty;

            string strCon = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + filePath + ";" + ";Extended Properties =\"Excel 8.0;HDR=YES;IMEX=1\";Persist Security Info=False;";
            DataSet objData = new DataSet();
            // Same flow again, this time with JTYSY table names.
            string[] sheetNames = GetSheetSetNames(strCon);
            OleDbDataAdapter odda;

            if (sheetNames != null && sheetNames.Length > 0)
            {
                foreach (string sheetName in sheetNames)
                {
                    odda = new OleDbDataAdapter("select * from [" + sheetName + "]", strCon);
                    if (sheetName.ToLower() == "sheet1$")
                        odda.Fill(objData, "KPJL_JTYSY");
                    else if (sheetName.ToLower() == "sheet2$")
                        odda.Fill(objData, "KPJL_JTYSY_MX");

                }
            }

            DataTable mainTable = objData.Tables["KPJL_JTYSY"];
            if (mainTable != null)
            {
                if (!mainTable.Columns.Contains("流水号")) errMsg += "“流水号” ";
                if (!mainTable.Columns.Contains("实际受票方名称")) errMsg += "“实际受票方名称” ";
                if (!mainTable.Columns.Contains("实际受票方税号")) errMsg += "“实际受票方税号” ";
                if (!mainTable.Columns.Contains("收货人名称")) errMsg += "“收货人名称” ";
                if (!mainTable.Columns.Contains("收货人税号")) errMsg += "“收货人税号” ";
                if (!mainTable.Columns.Contains("发货人名称")) errMsg += "“发货人名称” ";
                if (!mainTable.Columns.Contains("发货人税号")) errMsg += "“发货人税号” ";
                // The title includes the enumeration comma 、 exactly as written, and it must match
                // character for character.
                if (!mainTable.Columns.Contains("起运地、经由、到达地")) errMsg += "“起运地、经由、到达地” ";
                if (!mainTable.Columns.Contains("运输货物信息")) errMsg += "“运输货物信息” ";
                if (!mainTable.Columns.Contains("合计金额")) errMsg += "“合计金额” ";
                // The percent sign and the parentheses are part of the title. This title, like
                // 付款单位(个人)名称 above, uses ASCII parentheses, so a sheet with full-width parentheses
                // would not match.
                if (!mainTable.Columns.Contains("税率(%)")) errMsg += "“税率(%)” ";
                if (!mainTable.Columns.Contains("税额")) errMsg += "“税额” ";
                if (!mainTable.Columns.Contains("价税合计人民币")) errMsg += "“价税合计人民币” ";
                if (!mainTable.Columns.Contains("付款人")) errMsg += "“付款人” ";
                if (!mainTable.Columns.Contains("复核人")) errMsg += "“复核人” ";
                if (!mainTable.Columns.Contains("备注1")) errMsg += "“备注1” ";
                if (!mainTable.Columns.Contains("备注2")) errMsg += "“备注2” ";
                if (!mainTable.Columns.Contains("备注3")) errMsg += "“备注3” ";
                if (!mainTable.Columns.Contains("备注4")) errMsg += "“备注4” ";

                if (errMsg != string.Empty) errMsg = "Excel文件“Sheet1”工作簿中应包含" + errMsg + "等列, 注意：标题不能包含空格！";
            }
            else
                errMsg = "未能从Excel文件“Sheet1”工作簿读出数据";

            if (errMsg == string.Empty)
            {
                DataTable mxTable = objData.Tables["KPJL_JTYSY_MX"];
                if (mxTable != null)
                {
                    if (!mxTable.Columns.Contains("流水号")) errMsg += "“流水号” ";
                    if (!mxTable.Columns.Contains("费用项目")) errMsg += "“费用项目” ";
                    if (!mxTable.Columns.Contains("费用金额")) errMsg += "“费用金额” ";

                    // Unlike the detail checks of the other two-sheet loaders, this message has no
                    // warning about spaces.
                    if (errMsg != string.Empty) errMsg = "Excel文件“Sheet2”工作簿中应包含" + errMsg + "等列";
                }
                else
                    errMsg = "未能从Excel文件“Sheet2”工作簿读出数据";
            }


            return objData;
        }

        /// <summary>
        /// 加载QNMY项目数据
        /// </summary>
        /// <param name="filePath">Excel文件路径</param>
        /// <param name="errMsg">返回错误信息</param>
        /// <returns></returns>
        public static DataSet LoadDataQNMYFromExcel(string filePath, out string errMsg)
        {
            errMsg = string.Empty;

            string strCon = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + filePath + ";" + ";Extended Properties =\"Excel 8.0;HDR=YES;IMEX=1\";Persist Security Info=False;";
            DataSet objData = new DataSet();
            // Same flow once more, this time with QNMY table names.
            string[] sheetNames = GetSheetSetNames(strCon);
            OleDbDataAdapter odda;

            if (sheetNames != null && sheetNames.Length > 0)
            {
                foreach (string sheetName in sheetNames)
                {
                    odda = new OleDbDataAdapter("select * from [" + sheetName + "]", strCon);
                    if (sheetName.ToLower() == "sheet1$")
                        odda.Fill(objData, "KPJL_QNMY");
                    else if (sheetName.ToLower() == "sheet2$")
                        odda.Fill(objData, "KPJL_QNMY_MX");

                }
            }

            DataTable mainTable = objData.Tables["KPJL_QNMY"];
            if (mainTable != null)
            {
                if (!mainTable.Columns.Contains("流水号")) errMsg += "“流水号” ";
                if (!mainTable.Columns.Contains("客户名称")) errMsg += "“客户名称” ";
                if (!mainTable.Columns.Contains("合同编号")) errMsg += "“合同编号” ";
                if (!mainTable.Columns.Contains("发货通知书")) errMsg += "“发货通知书” ";
                if (!mainTable.Columns.Contains("会计编码")) errMsg += "“会计编码” ";
                if (!mainTable.Columns.Contains("核销单号")) errMsg += "“核销单号” ";
                // Besides the fields it shares with CKZY, this main sheet also requires currency,
                // exchange rate and a foreign-currency total, but not the 出口 columns.
                if (!mainTable.Columns.Contains("币种")) errMsg += "“币种” ";
                if (!mainTable.Columns.Contains("汇率")) errMsg += "“汇率” ";
                if (!mainTable.Columns.Contains("外币金额合计")) errMsg += "“外币金额合计” ";
                if (!mainTable.Columns.Contains("合计人民币")) errMsg += "“合计人民币” ";
                if (!mainTable.Columns.Contains("备注1")) errMsg += "“备注1” ";
                if (!mainTable.Columns.Contains("备注2")) errMsg += "“备注2” ";
                if (!mainTable.Columns.Contains("备注3")) errMsg += "“备注3” ";

                if (errMsg != string.Empty) errMsg = "Excel文件“Sheet1”工作簿中应包含" + errMsg + "等列, 注意：标题不能包含空格！";
            }
            else
                errMsg = "未能从Excel文件“Sheet1”工作簿读出数据";

            if (errMsg == string.Empty)
            {
                DataTable mxTable = objData.Tables["KPJL_QNMY_MX"];
                if (mxTable != null)
                {
                    if (!mxTable.Columns.Contains("流水号")) errMsg += "“流水号” ";
                    if (!mxTable.Columns.Contains("品名及规格")) errMsg += "“品名及规格” ";
                    if (!mxTable.Columns.Contains("数量")) errMsg += "“数量” ";
                    if (!mxTable.Columns.Contains("单价")) errMsg += "“单价” ";
                    // Each detail row needs both a foreign-currency amount and 金额, and both are
                    // checked independently.
                    if (!mxTable.Columns.Contains("外币金额")) errMsg += "“外币金额” ";
                    if (!mxTable.Columns.Contains("金额")) errMsg += "“金额” ";

                    if (errMsg != string.Empty) errMsg = "Excel文件“Sheet2”工作簿中应包含" + errMsg + "等列, 注意：标题不能包含空格！";
                }
                else
                    errMsg = "未能从Excel文件“Sheet2”工作簿读出数据";
            }


            // As in every loader, the caller must inspect errMsg, because a DataSet is returned in
            // every case that does not throw.
            return objData;
        }

    }
}
