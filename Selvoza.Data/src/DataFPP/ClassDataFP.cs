/*
 * Moves tax-control invoice data between the local database and transfer entities, in both
 * directions. The Create methods build a month or machine-number filter into a SQL string, load
 * the matching rows through Database.Instance, and copy each column into a row entity as text,
 * turning database nulls into empty strings or zeros. The Handle methods go the other way: they
 * merge received customer or goods entities into a DataTable supplied by the caller, keyed by
 * name, updating a matching row or appending a new one. The two Deserial methods parse invoice XML
 * from the billing machine in two layouts into a ClassPMXX, and both pass the MX element to one
 * shared parser for the detail rows. Every literal placed into SQL text or a Select filter goes
 * through EscapeQuote first.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using Selvoza.Data.DataFPP.Fpp;
using System.Globalization;
using System.Data;
using System.Data.OleDb;

namespace Selvoza.Data.DataFPP
{
    /// <summary>
    /// Holds only static helpers and keeps no state between calls, so the methods can be called in
    /// any order.
    /// </summary>
    public class ClassDataFP
    {
        /// <summary>
        /// The private constructor prevents instances, since every member is static.
        /// </summary>
        private ClassDataFP()
        {
        }

        /// <summary>
        /// 转义SQL及筛选表达式中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeQuote(string value)
        {
            // Doubles each single quote so the value can sit inside a quoted literal in SQL text
            // or in a DataTable.Select expression; for example A'B becomes A''B. Null is returned
            // as null, and string concatenation then renders it as nothing, which gives an empty
            // literal ''.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 创建税控IC卡税控发票表实体
        /// </summary>
        /// <param name="SBYD">申报月度</param>
        /// <returns></returns>
        public static SK_FPBSY CreateSBSJSKFPBSY(string SBYD)
        {
            SK_FPBSY objFpbsy = new SK_FPBSY();

            // SBYD is split into its first four characters for the year and the rest for the
            // month. The month text goes through int.Parse, so a tail of "07" becomes '7' and "11"
            // stays '11'. SBYD must not be null and must have at least four characters, or
            // Substring throws; an empty or non-numeric tail throws FormatException.
            string strSQL = "select * from SK_FPBSY where year(SJ) = '" + EscapeQuote(SBYD.Substring(0, 4)) + "' and month(SJ) = '" + int.Parse(SBYD.Substring(4)).ToString() + "'";
            DataSet objDataSet = new DataSet();
            // The rows are loaded into a DataSet table named like the source table, and that same
            // name is used to read it back on the next line; a missing table is tolerated by the
            // check below.
            Database.Instance.LoadTable(objDataSet, "SK_FPBSY", strSQL, null);
            DataTable objDataTable = objDataSet.Tables["SK_FPBSY"];
            // RecNum starts at "0", and DataRows is not assigned when nothing matches, so callers
            // should check RecNum or test DataRows for null before iterating.
            objFpbsy.RecNum = "0";
            if (objDataTable != null && objDataTable.Rows.Count > 0)
            {
                // RecNum carries the row count as text and always equals the DataRows length; for
                // example, 12 matching rows give "12".
                objFpbsy.RecNum = objDataTable.Rows.Count.ToString();
                objFpbsy.DataRows = new SK_FPBSYRow[objDataTable.Rows.Count];
                for (int i = 0; i < objDataTable.Rows.Count; i++)
                {
                    SK_FPBSYRow objFpbsyRow = new SK_FPBSYRow();
                    // FPDM, FPHS, FPHZ and SJ use plain ToString. Because DBNull.ToString yields
                    // an empty string, a null in these columns ends up as "", the same result as
                    // the explicit checks on CAXH and DATA.
                    objFpbsyRow.FPDM = objDataTable.Rows[i]["FPDM"].ToString();
                    objFpbsyRow.FPHS = objDataTable.Rows[i]["FPHS"].ToString();
                    objFpbsyRow.FPHZ = objDataTable.Rows[i]["FPHZ"].ToString();
                    objFpbsyRow.CAXH = objDataTable.Rows[i]["CAXH"] == DBNull.Value ? "" : objDataTable.Rows[i]["CAXH"].ToString();
                    objFpbsyRow.DATA = objDataTable.Rows[i]["DATA"] == DBNull.Value ? "" : objDataTable.Rows[i]["DATA"].ToString();
                    // KEY is never read from the table; it is always set to an empty string here.
                    objFpbsyRow.KEY = string.Empty;
                    // SJ is copied as the stored value's ToString text and is not reformatted.
                    objFpbsyRow.SJ = objDataTable.Rows[i]["SJ"].ToString();

                    objFpbsy.DataRows[i] = objFpbsyRow;
                }
            }

            return objFpbsy;
        }

        /// <summary>
        /// 创建税控IC卡抄报税记录表实体
        /// </summary>
        /// <param name="SBYD">申报月度</param>
        /// <returns></returns>
        public static SK_JYJL CreateSBSJSKJYJL(string SBYD)
        {
            SK_JYJL objJyjl = new SK_JYJL();

            // Uses the same year/month split and the same preconditions on SBYD as the invoice
            // table query. These rows map FPHM instead of FPHS and FPHZ.
            string strSQL = "select * from SK_JYJL where year(SJ) = '" + EscapeQuote(SBYD.Substring(0, 4)) + "' and month(SJ) = '" + int.Parse(SBYD.Substring(4)).ToString() + "'";
            DataSet objDataSet = new DataSet();
            Database.Instance.LoadTable(objDataSet, "SK_JYJL", strSQL, null);
            DataTable objDataTable = objDataSet.Tables["SK_JYJL"];
            objJyjl.RecNum = "0";
            if (objDataTable != null && objDataTable.Rows.Count > 0)
            {
                objJyjl.RecNum = objDataTable.Rows.Count.ToString();
                objJyjl.DataRows = new SK_JYJLRow[objDataTable.Rows.Count];
                for (int i = 0; i < objDataTable.Rows.Count; i++)
                {
                    SK_JYJLRow objJyjlRow = new SK_JYJLRow();
                    objJyjlRow.FPDM = objDataTable.Rows[i]["FPDM"].ToString();
                    objJyjlRow.FPHM = objDataTable.Rows[i]["FPHM"].ToString();
                    objJyjlRow.CAXH = objDataTable.Rows[i]["CAXH"] == DBNull.Value ? "" : objDataTable.Rows[i]["CAXH"].ToString();
                    objJyjlRow.DATA = objDataTable.Rows[i]["DATA"] == DBNull.Value ? "" : objDataTable.Rows[i]["DATA"].ToString();
                    // As with SK_FPBSY, KEY is always left empty instead of being loaded.
                    objJyjlRow.KEY = string.Empty;
                    objJyjlRow.SJ = objDataTable.Rows[i]["SJ"].ToString();

                    objJyjl.DataRows[i] = objJyjlRow;
                }
            }

            return objJyjl;
        }

        /// <summary>
        /// 创建上报税数据月度表实体
        /// </summary>
        /// <param name="SBYD">申报月度</param>
        /// <returns></returns>
        public static FP06_YD CreateSBSJYD(string SBYD)
        {
            FP06_YD objFp06_YD = new FP06_YD();

            // The whole SBYD is compared to the YD column as text, with no splitting, so it must
            // be passed in the same form the table stores.
            string strSQL = "select * from YD where YD = '" + EscapeQuote(SBYD) + "'";
            OleDbDataReader objDataReader = Database.Instance.ExecuteReader(strSQL);
            // Only the first matching row is read, and any further rows with the same YD are
            // ignored. If there is no match, the returned object keeps whatever its constructor
            // set.
            if (objDataReader.Read())
            {
                objFp06_YD.YD = objDataReader["YD"].ToString();
                objFp06_YD.KSSJ = objDataReader["KSSJ"].ToString();
                objFp06_YD.JSSJ = objDataReader["JSSJ"].ToString();
                objFp06_YD.JZSJ = objDataReader["JZSJ"].ToString();
                // When null, count columns default to "0" and the amount columns ZPJE and TPJE
                // default to "0.00". YD, KSSJ, JSSJ and JZSJ use plain ToString.
                objFp06_YD.QCJCFS = objDataReader["QCJCFS"] == DBNull.Value ? "0" : objDataReader["QCJCFS"].ToString();
                objFp06_YD.BQRKFS = objDataReader["BQRKFS"] == DBNull.Value ? "0" : objDataReader["BQRKFS"].ToString();
                objFp06_YD.QMJSFS = objDataReader["QMJSFS"] == DBNull.Value ? "0" : objDataReader["QMJSFS"].ToString();
                objFp06_YD.ZPFS = objDataReader["ZPFS"] == DBNull.Value ? "0" : objDataReader["ZPFS"].ToString();
                objFp06_YD.ZPJE = objDataReader["ZPJE"] == DBNull.Value ? "0.00" : objDataReader["ZPJE"].ToString();
                objFp06_YD.FPFS = objDataReader["FPFS"] == DBNull.Value ? "0" : objDataReader["FPFS"].ToString();
                objFp06_YD.TPFS = objDataReader["TPFS"] == DBNull.Value ? "0" : objDataReader["TPFS"].ToString();
                objFp06_YD.TPJE = objDataReader["TPJE"] == DBNull.Value ? "0.00" : objDataReader["TPJE"].ToString();
                objFp06_YD.YSFS = objDataReader["YSFS"] == DBNull.Value ? "0" : objDataReader["YSFS"].ToString();
                objFp06_YD.SJFS = objDataReader["SJFS"] == DBNull.Value ? "0" : objDataReader["SJFS"].ToString();
            }
            // The reader is closed after the single read, before the entity is returned.
            objDataReader.Close();

            return objFp06_YD;
        }

        /// <summary>
        /// 创建税局客户信息表实体
        /// </summary>
        /// <param name="lrkpjbh">录入开票机编号</param>
        /// <returns></returns>
        public static Selvoza.Data.DataFPP.Fpp.KH CreateSJKH(string lrkpjbh)
        {
            // An empty yd means no month filter, so every row entered for this machine number is
            // returned.
            return CreateSJKH(lrkpjbh, string.Empty);
        } 

        /// <summary>
        /// 创建税局客户信息表实体
        /// </summary>
        /// <param name="lrkpjbh">录入开票机编号</param>
        /// <returns></returns>
        public static Selvoza.Data.DataFPP.Fpp.KH CreateSJKH(string lrkpjbh, string yd)
        {
            Selvoza.Data.DataFPP.Fpp.KH objKH = new Selvoza.Data.DataFPP.Fpp.KH();

            string strSQL = "select * from KH where LRKPJBH = '" + EscapeQuote(lrkpjbh) + "'";
            // The month filter is added only when yd has exactly six characters; any other length,
            // such as four or eight, silently falls back to all months. yd must not be null,
            // because the length check dereferences it.
            if (yd != string.Empty && yd.Length == 6)
            {
                // The year and month are split the same way as SBYD; for example, a yd ending in
                // "03" filters on month(LRRQ) = '3'.
                strSQL += " and year(LRRQ) = '" + EscapeQuote(yd.Substring(0, 4)) + "' and month(LRRQ) = '" + int.Parse(yd.Substring(4)).ToString() + "'";
            }
            DataSet objDataSet = new DataSet();
            Database.Instance.LoadTable(objDataSet, "KH", strSQL, null);
            DataTable objDataTable = objDataSet.Tables["KH"]; 
            // Unlike the SK tables, KH carries no RecNum. DataRows stays unassigned when nothing
            // matches, and HandleSJKH treats that as zero rows.
            if (objDataTable != null && objDataTable.Rows.Count > 0)
            {
                objKH.DataRows = new Selvoza.Data.DataFPP.Fpp.KHRow[objDataTable.Rows.Count];
                for (int i = 0; i < objDataTable.Rows.Count; i++)
                {
                    Selvoza.Data.DataFPP.Fpp.KHRow objKHRow = new Selvoza.Data.DataFPP.Fpp.KHRow();
                    // KHMC, LRKPJBH and LRRQ use plain ToString, while the optional contact and
                    // bank columns are turned from null into "".
                    objKHRow.KHMC = objDataTable.Rows[i]["KHMC"].ToString();
                    objKHRow.NSRSBM = objDataTable.Rows[i]["NSRSBM"] == DBNull.Value ? "" : objDataTable.Rows[i]["NSRSBM"].ToString();
                    objKHRow.LXDZ = objDataTable.Rows[i]["LXDZ"] == DBNull.Value ? "" : objDataTable.Rows[i]["LXDZ"].ToString();
                    objKHRow.LXDH = objDataTable.Rows[i]["LXDH"] == DBNull.Value ? "" : objDataTable.Rows[i]["LXDH"].ToString();
                    objKHRow.LXR = objDataTable.Rows[i]["LXR"] == DBNull.Value ? "" : objDataTable.Rows[i]["LXR"].ToString();
                    objKHRow.KHYH = objDataTable.Rows[i]["KHYH"] == DBNull.Value ? "" : objDataTable.Rows[i]["KHYH"].ToString();
                    objKHRow.YHZH = objDataTable.Rows[i]["YHZH"] == DBNull.Value ? "" : objDataTable.Rows[i]["YHZH"].ToString();
                    objKHRow.GSDJH = objDataTable.Rows[i]["GSDJH"] == DBNull.Value ? "" : objDataTable.Rows[i]["GSDJH"].ToString();
                    objKHRow.LRKPJBH = objDataTable.Rows[i]["LRKPJBH"].ToString();
                    objKHRow.LRRQ = objDataTable.Rows[i]["LRRQ"].ToString();

                    objKH.DataRows[i] = objKHRow;
                }
            }

            return objKH;
        }

        /// <summary>
        /// 创建税局货品信息表实体
        /// </summary>
        /// <param name="lrkpjbh">录入开票机编号</param>
        /// <returns></returns>
        public static Selvoza.Data.DataFPP.Fpp.HP CreateSJHP(string lrkpjbh)
        {
            // An empty yd means all goods rows for the machine number, the same rule as the
            // customer overload.
            return CreateSJHP(lrkpjbh, string.Empty);
        } 

        /// <summary>
        /// 创建税局货品信息表实体
        /// </summary>
        /// <param name="lrkpjbh">录入开票机编号</param>
        /// <returns></returns>
        public static Selvoza.Data.DataFPP.Fpp.HP CreateSJHP(string lrkpjbh, string yd)
        {
            Selvoza.Data.DataFPP.Fpp.HP objHP = new Selvoza.Data.DataFPP.Fpp.HP();

            // The filter is built the same way as for KH: by machine number, with an optional
            // month added under the six-character rule below.
            string strSQL = "select * from hp where LRKPJBH = '" + EscapeQuote(lrkpjbh) + "'";
            if (string.Empty != yd && yd.Length == 6)
            {
                strSQL += " and year(LRRQ) = '" + EscapeQuote(yd.Substring(0, 4)) + "' and month(LRRQ) = '" + int.Parse(yd.Substring(4)).ToString() + "'";
            }
            DataSet objDataSet = new DataSet();
            Database.Instance.LoadTable(objDataSet, "HP", strSQL, null);
            DataTable objDataTable = objDataSet.Tables["HP"];
            if (objDataTable != null && objDataTable.Rows.Count > 0)
            {
                objHP.DataRows = new Selvoza.Data.DataFPP.Fpp.HPRow[objDataTable.Rows.Count];
                for (int i = 0; i < objDataTable.Rows.Count; i++)
                {
                    Selvoza.Data.DataFPP.Fpp.HPRow objHPRow = new Selvoza.Data.DataFPP.Fpp.HPRow();
                    objHPRow.HPBM = objDataTable.Rows[i]["HPBM"].ToString();
                    objHPRow.HPMC = objDataTable.Rows[i]["HPMC"].ToString();
                    objHPRow.KPZLID = objDataTable.Rows[i]["KPZLID"].ToString();
                    objHPRow.FJBH = objDataTable.Rows[i]["FJBH"] == DBNull.Value ? "" : objDataTable.Rows[i]["FJBH"].ToString();
                    objHPRow.GGXH = objDataTable.Rows[i]["GGXH"] == DBNull.Value ? "" : objDataTable.Rows[i]["GGXH"].ToString();
                    objHPRow.DW = objDataTable.Rows[i]["DW"] == DBNull.Value ? "" : objDataTable.Rows[i]["DW"].ToString();
                    // DJ and SL become "" when null. HandleSJHP turns an empty SL back into
                    // DBNull, but writes DJ back as given.
                    objHPRow.DJ = objDataTable.Rows[i]["DJ"] == DBNull.Value ? "" : objDataTable.Rows[i]["DJ"].ToString();
                    objHPRow.SL = objDataTable.Rows[i]["SL"] == DBNull.Value ? "" : objDataTable.Rows[i]["SL"].ToString();
                    objHPRow.LRKPJBH = objDataTable.Rows[i]["LRKPJBH"].ToString();
                    objHPRow.LRRQ = objDataTable.Rows[i]["LRRQ"].ToString();

                    objHP.DataRows[i] = objHPRow;
                }
            }

            return objHP;
        }

        /// <summary>
        /// 处理税局客户信息表
        /// </summary>
        /// <param name="dataTable"></param>
        /// <param name="dataKH"></param>
        public static void HandleSJKH(DataTable dataTable, Selvoza.Data.DataFPP.Fpp.KH dataKH)
        {
            // DataRows may be null, as CreateSJKH leaves it when nothing matched; that counts as
            // zero rows and leaves the table untouched. dataKH itself must not be null.
            int dataRowCount = 0;
            if (dataKH.DataRows != null)
                dataRowCount = dataKH.DataRows.Length;
            if (dataRowCount > 0)
            {
                for (int i = 0; i < dataRowCount; i++)
                {
                    bool blnIsNew = true;
                    DataRow objDataRow;
                    // Rows are matched by customer name only, and the first match is used if the
                    // table holds several rows with that name. Rows added earlier in this loop are
                    // found as well, so two entities with the same KHMC produce one row holding
                    // the later entity's values.
                    DataRow[] rows = dataTable.Select("KHMC = '" + EscapeQuote(dataKH.DataRows[i].KHMC) + "'");
                    if (rows.Length > 0)
                    {
                        objDataRow = rows[0];
                        blnIsNew = false;
                    }
                    else
                        objDataRow = dataTable.NewRow();
                    // Every column is overwritten on an update, including LRKPJBH and LRRQ, so the
                    // received values fully replace the stored ones.
                    objDataRow["KHMC"] = dataKH.DataRows[i].KHMC;
                    // MCPYSX is recomputed from KHMC on every write rather than taken from the
                    // entity.
                    objDataRow["MCPYSX"] = Selvoza.Lib.HZPY.ConvertToPYSX(dataKH.DataRows[i].KHMC);
                    objDataRow["NSRSBM"] = dataKH.DataRows[i].NSRSBM;
                    objDataRow["LXDZ"] = dataKH.DataRows[i].LXDZ;
                    objDataRow["LXDH"] = dataKH.DataRows[i].LXDH;
                    objDataRow["LXR"] = dataKH.DataRows[i].LXR;
                    objDataRow["KHYH"] = dataKH.DataRows[i].KHYH;
                    objDataRow["YHZH"] = dataKH.DataRows[i].YHZH;
                    objDataRow["GSDJH"] = dataKH.DataRows[i].GSDJH;
                    objDataRow["LRKPJBH"] = dataKH.DataRows[i].LRKPJBH;
                    objDataRow["LRRQ"] = dataKH.DataRows[i].LRRQ;
                    // Only new rows need Rows.Add, because matched rows were edited in place.
                    // Nothing here writes back to the database; the caller has to persist the
                    // table.
                    if(blnIsNew)
                        dataTable.Rows.Add(objDataRow);
                }
            }
        }

        /// <summary>
        /// 处理税局货品信息表
        /// </summary>
        /// <param name="dataTable"></param>
        /// <param name="dataHP"></param>
        public static void HandleSJHP(DataTable dataTable, Selvoza.Data.DataFPP.Fpp.HP dataHP)
        {
            int dataRowCount = 0;
            if (dataHP.DataRows != null)
                dataRowCount = dataHP.DataRows.Length;
            if (dataRowCount > 0)
            {
                for (int i = 0; i < dataRowCount; i++)
                {
                    bool blnIsNew = true;
                    DataRow objDataRow;
                    // Goods are matched on HPMC, not HPBM, so two items that share a code but
                    // differ in name become separate rows. Duplicate names within one call
                    // collapse into one row, and the last one wins.
                    DataRow[] rows = dataTable.Select("HPMC = '" + EscapeQuote(dataHP.DataRows[i].HPMC) + "'");
                    if (rows.Length > 0)
                    {
                        objDataRow = rows[0];
                        blnIsNew = false;
                    }
                    else
                        objDataRow = dataTable.NewRow();
                    objDataRow["HPBM"] = dataHP.DataRows[i].HPBM;
                    objDataRow["HPMC"] = dataHP.DataRows[i].HPMC;
                    // MCPYSX is derived from HPMC on each write, in the same way as for customers.
                    objDataRow["MCPYSX"] = Selvoza.Lib.HZPY.ConvertToPYSX(dataHP.DataRows[i].HPMC);
                    objDataRow["KPZLID"] = dataHP.DataRows[i].KPZLID;
                    objDataRow["FJBH"] = dataHP.DataRows[i].FJBH;
                    objDataRow["GGXH"] = dataHP.DataRows[i].GGXH;
                    objDataRow["DW"] = dataHP.DataRows[i].DW;
                    objDataRow["DJ"] = dataHP.DataRows[i].DJ;
                    // An empty SL is stored as DBNull rather than an empty string; any other text
                    // is handed to the column as it is.
                    if (dataHP.DataRows[i].SL != string.Empty)
                        objDataRow["SL"] = dataHP.DataRows[i].SL;
                    else
                        objDataRow["SL"] = DBNull.Value;
                    objDataRow["LRKPJBH"] = dataHP.DataRows[i].LRKPJBH;
                    objDataRow["LRRQ"] = dataHP.DataRows[i].LRRQ;
                    // Existing rows were changed in place; only rows created by NewRow are
                    // appended.
                    if (blnIsNew)
                        dataTable.Rows.Add(objDataRow);
                }
            }
        }

        /// <summary>
        /// 解析开票机上传给税控的开票数据
        /// </summary>
        /// <param name="invoiceXml"></param>
        /// <returns></returns>
        public static ClassPMXX DeserialPMXX(string invoiceXml)
        {
            ClassPMXX objClassPMXX = new ClassPMXX();
            XmlDocument xmlDoc = new XmlDocument();
            // Whitespace nodes from the machine's text are kept. LoadXml throws XmlException if
            // the string is not well-formed.
            xmlDoc.PreserveWhitespace = true;
            xmlDoc.LoadXml(invoiceXml);
            XmlNode root = xmlDoc.DocumentElement;
            // FPZLDM is required. For this element and every other element read here without a
            // null check, a missing element makes SelectSingleNode return null, and the InnerText
            // access then throws NullReferenceException. The raw text is kept in kpzlid for the
            // branch further down.
            string kpzlid = root.SelectSingleNode("FPZLDM").InnerText;
            objClassPMXX.KPZLID = int.Parse(kpzlid);
            XmlNode node = null;
            // KPJID is optional; when it is absent, the property keeps its constructed value.
            if ((node = root.SelectSingleNode("KPJID")) != null)
                objClassPMXX.KPJID = int.Parse(node.InnerText);
            objClassPMXX.FPDM = root.SelectSingleNode("FPDM").InnerText;
            objClassPMXX.FPHM = root.SelectSingleNode("FPHM").InnerText;
            // In this layout the remarks are nested under a BZ element, and all five children BZ1
            // to BZ5 are required.
            XmlNode nodeBz = root.SelectSingleNode("BZ");
            objClassPMXX.BZ1 = nodeBz.SelectSingleNode("BZ1").InnerText;
            objClassPMXX.BZ2 = nodeBz.SelectSingleNode("BZ2").InnerText;
            objClassPMXX.BZ3 = nodeBz.SelectSingleNode("BZ3").InnerText;
            objClassPMXX.BZ4 = nodeBz.SelectSingleNode("BZ4").InnerText;
            objClassPMXX.BZ5 = nodeBz.SelectSingleNode("BZ5").InnerText;
            objClassPMXX.FKRMC = root.SelectSingleNode("FKRMC").InnerText;
            // The element names differ from the property names here: FKRSBM fills FKRSH, NSRMC
            // fills KPRMC, and NSRSBM fills KPRSH.
            objClassPMXX.FKRSH = root.SelectSingleNode("FKRSBM").InnerText;
            objClassPMXX.KPRMC = root.SelectSingleNode("NSRMC").InnerText;
            objClassPMXX.KPRSH = root.SelectSingleNode("NSRSBM").InnerText;
            node = root.SelectSingleNode("JE");
            // The JE element is required but may be empty; empty text leaves JE unset instead of
            // parsing it to zero.
            if (node.InnerText != string.Empty)
                objClassPMXX.JE = decimal.Parse(node.InnerText);
            objClassPMXX.KPRXM = root.SelectSingleNode("KPRXM").InnerText;
            string strTime = root.SelectSingleNode("KPRQ").InnerText;
            // The format is chosen by whether a '-' appears after the first character: dashed text
            // is parsed as "yyyy-MM-dd HH:mm:ss", and anything else as "yyyyMMdd HH:mm:ss". Both
            // formats need the time with seconds, and any other shape throws FormatException.
            string strFormat = strTime.IndexOf('-') > 0 ? "yyyy-MM-dd HH:mm:ss" : "yyyyMMdd HH:mm:ss";
            objClassPMXX.KPRQ = DateTime.ParseExact(strTime,
                strFormat,
                DateTimeFormatInfo.InvariantInfo);
            objClassPMXX.FHRXM = root.SelectSingleNode("FHRXM").InnerText;
            objClassPMXX.YFPDM = root.SelectSingleNode("YFPDM").InnerText;
            objClassPMXX.YFPHM = root.SelectSingleNode("YFPHM").InnerText;
            // The KPLX element fills KPLXID.
            objClassPMXX.KPLXID = int.Parse(root.SelectSingleNode("KPLX").InnerText);
            // ZFRQ is required but may be empty, which means no void date. When it has text, the
            // same format rule applies, but parsing uses the current culture's format info instead
            // of the invariant one used for KPRQ.
            node = root.SelectSingleNode("ZFRQ");
            if (node.InnerText != string.Empty)
            {
                strTime = node.InnerText;
                strFormat = strTime.IndexOf('-') > 0 ? "yyyy-MM-dd HH:mm:ss" : "yyyyMMdd HH:mm:ss";
                objClassPMXX.ZFRQ = DateTime.ParseExact(strTime,
                    strFormat,
                    DateTimeFormatInfo.CurrentInfo);
            }
            objClassPMXX.ZFRXM = root.SelectSingleNode("ZFRXM").InnerText;
            objClassPMXX.SKM = root.SelectSingleNode("SKM").InnerText;
            // DYCS, TWBPBZ, DKDWBZ, MYID, YD and FPXE are optional; when present they must parse,
            // and DKDWBZ fills DKBZ.
            if ((node = root.SelectSingleNode("DYCS")) != null)
                objClassPMXX.DYCS = int.Parse(node.InnerText);
            if ((node = root.SelectSingleNode("TWBPBZ")) != null)
                objClassPMXX.TWBPBZ = byte.Parse(node.InnerText);
            if ((node = root.SelectSingleNode("DKDWBZ")) != null)
                objClassPMXX.DKBZ = byte.Parse(node.InnerText);
            if ((node = root.SelectSingleNode("MYID")) != null)
                objClassPMXX.MYID = int.Parse(node.InnerText);
            if ((node = root.SelectSingleNode("YD")) != null)
                objClassPMXX.YD = node.InnerText;
            if ((node = root.SelectSingleNode("FPXE")) != null)
                objClassPMXX.FPXE = decimal.Parse(node.InnerText);
            // The full XML string is kept unchanged in PMXX alongside the parsed fields.
            objClassPMXX.PMXX = invoiceXml;
            XmlNode mxNode = root.SelectSingleNode("MX");
            // MX is required; the detail parser reads its RecNum attribute.
            objClassPMXX.MXRows = DeserialPMXXMxRows(mxNode);
            // The raw text is compared, not the parsed KPZLID, so only exactly "5" takes this
            // branch. A value of "05" sets KPZLID to 5 but falls into the else branch.
            if (kpzlid == "5")
            {
                // 解析专票信息
                objClassPMXX.SKRMC = root.SelectSingleNode("CYR").InnerText;
                // In this branch, CYR and CYRSH fill the SKR fields, SHR fills SHRMC, FHR fills
                // FHRMC, SJSPF fills SPRMC and YSDZ fills YSLJ; every element here is required.
                objClassPMXX.SKRSH = root.SelectSingleNode("CYRSH").InnerText;
                objClassPMXX.SHRMC = root.SelectSingleNode("SHR").InnerText;
                objClassPMXX.SHRSH = root.SelectSingleNode("SHRSH").InnerText;
                objClassPMXX.FHRMC = root.SelectSingleNode("FHR").InnerText;
                objClassPMXX.FHRSH = root.SelectSingleNode("FHRSH").InnerText;
                objClassPMXX.SPRMC = root.SelectSingleNode("SJSPF").InnerText;
                objClassPMXX.SPRSH = root.SelectSingleNode("SJSPFSH").InnerText;
                objClassPMXX.YSLJ = root.SelectSingleNode("YSDZ").InnerText;
                objClassPMXX.YSHWXX = root.SelectSingleNode("YSHWXX").InnerText;
                objClassPMXX.SWJGDM = root.SelectSingleNode("SWJGDM").InnerText;
                objClassPMXX.SWJGMC = root.SelectSingleNode("SWJGMC").InnerText;
                node = root.SelectSingleNode("SE");
                if (node.InnerText != string.Empty)
                    objClassPMXX.SE = decimal.Parse(node.InnerText);
                // SL must be present and non-empty here, whereas SE and JSHJ may be empty and are
                // then left unset.
                objClassPMXX.SL = float.Parse(root.SelectSingleNode("SL").InnerText);
                node = root.SelectSingleNode("JSHJ");
                if (node.InnerText != string.Empty)
                    objClassPMXX.JSHJ = decimal.Parse(node.InnerText);
            }
            else
            {
                // 解析普票信息
                objClassPMXX.SKRMC = root.SelectSingleNode("SKRMC").InnerText;
                // In the else branch, SKRSBM fills SKRSH, and the other branch-specific fields
                // keep their constructed values.
                objClassPMXX.SKRSH = root.SelectSingleNode("SKRSBM").InnerText;
            }
            return objClassPMXX;
        } 

        /// <summary>
        /// 解析开票机上传给税控的开票数据(BB0100也使用的)
        /// </summary>
        /// <param name="invoiceXml"></param>
        /// <returns></returns>
        public static Selvoza.Data.DataFPP.Fpp.ClassPMXX DeserialPMXXWhenPmxxBB1(string invoiceXml)
        {
            Selvoza.Data.DataFPP.Fpp.ClassPMXX objClassPMXX = new Selvoza.Data.DataFPP.Fpp.ClassPMXX();
            System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
            xmlDoc.PreserveWhitespace = true;
            xmlDoc.LoadXml(invoiceXml);
            System.Xml.XmlNode root = xmlDoc.DocumentElement;

            // This layout is flat. The type comes from KPZLID instead of FPZLDM, the remarks BZ1
            // to BZ5 sit directly under the root, and most element names match the property names.
            // Only KPZLID, FPDM, FPHM, SKRMC, SKRSH, JE, KPRQ, KPLXID and MX are required;
            // everything else is optional.
            objClassPMXX.KPZLID = int.Parse(root.SelectSingleNode("KPZLID").InnerText);
            objClassPMXX.FPDM = root.SelectSingleNode("FPDM").InnerText;
            objClassPMXX.FPHM = root.SelectSingleNode("FPHM").InnerText;
            objClassPMXX.SKRMC = root.SelectSingleNode("SKRMC").InnerText;
            objClassPMXX.SKRSH = root.SelectSingleNode("SKRSH").InnerText;
            System.Xml.XmlNode node = null;
            // Every optional text element follows this pattern: when the element is absent, the
            // property keeps the value the constructor gave it.
            if ((node = root.SelectSingleNode("FKRMC")) != null)
                objClassPMXX.FKRMC = node.InnerText;
            if ((node = root.SelectSingleNode("FKRSH")) != null)
                objClassPMXX.FKRSH = node.InnerText; ;
            if ((node = root.SelectSingleNode("SHRMC")) != null)
                objClassPMXX.SHRMC = node.InnerText;
            if ((node = root.SelectSingleNode("SHRSH")) != null)
                objClassPMXX.SHRSH = node.InnerText;
            if ((node = root.SelectSingleNode("FHRMC")) != null)
                objClassPMXX.FHRMC = node.InnerText;
            if ((node = root.SelectSingleNode("FHRSH")) != null)
                objClassPMXX.FHRSH = node.InnerText;
            if ((node = root.SelectSingleNode("SPRMC")) != null)
                objClassPMXX.SPRMC = node.InnerText;
            if ((node = root.SelectSingleNode("SPRSH")) != null)
                objClassPMXX.SPRSH = node.InnerText;
            if ((node = root.SelectSingleNode("KPRMC")) != null)
                objClassPMXX.KPRMC = node.InnerText;
            if ((node = root.SelectSingleNode("KPRSH")) != null)
                objClassPMXX.KPRSH = node.InnerText;
            if ((node = root.SelectSingleNode("FKRLXDH")) != null)
                objClassPMXX.FKRLXDH = node.InnerText;
            if ((node = root.SelectSingleNode("FKRKHYH")) != null)
                objClassPMXX.FKRKHYH = node.InnerText;
            if ((node = root.SelectSingleNode("FKRYHZH")) != null)
                objClassPMXX.FKRYHZH = node.InnerText;
            if ((node = root.SelectSingleNode("SKRKHYH")) != null)
                objClassPMXX.SKRKHYH = node.InnerText;
            if ((node = root.SelectSingleNode("SKRYHZH")) != null)
                objClassPMXX.SKRYHZH = node.InnerText;
            if ((node = root.SelectSingleNode("YSLJ")) != null)
                objClassPMXX.YSLJ = node.InnerText;
            if ((node = root.SelectSingleNode("YSHWXX")) != null)
                objClassPMXX.YSHWXX = node.InnerText;
            if ((node = root.SelectSingleNode("SWJGDM")) != null)
                objClassPMXX.SWJGDM = root.SelectSingleNode("SWJGDM").InnerText;
            if ((node = root.SelectSingleNode("SWJGMC")) != null)
                objClassPMXX.SWJGMC = root.SelectSingleNode("SWJGMC").InnerText;
            // JE must be present, as in the other layout, and empty text leaves it unset.
            node = root.SelectSingleNode("JE");
            if (node.InnerText != string.Empty)
                objClassPMXX.JE = decimal.Parse(node.InnerText);
            // SE, SL and JSHJ may be missing or empty, and either case leaves the property unset.
            node = root.SelectSingleNode("SE");
            if (node != null && node.InnerText != string.Empty)
                objClassPMXX.SE = decimal.Parse(node.InnerText);
            node = root.SelectSingleNode("SL");
            if (node != null && node.InnerText != string.Empty)
                objClassPMXX.SL = float.Parse(node.InnerText);
            node = root.SelectSingleNode("JSHJ");
            if (node != null && node.InnerText != string.Empty)
                objClassPMXX.JSHJ = decimal.Parse(node.InnerText);
            if ((node = root.SelectSingleNode("SKM")) != null)
                objClassPMXX.SKM = node.InnerText;
            if ((node = root.SelectSingleNode("KPRXM")) != null)
                objClassPMXX.KPRXM = node.InnerText;
            string strTime = root.SelectSingleNode("KPRQ").InnerText;
            string strFormat = strTime.IndexOf('-') > 0 ? "yyyy-MM-dd HH:mm:ss" : "yyyyMMdd HH:mm:ss";
            // KPRQ uses the same dash-based format choice but parses with the current culture's
            // info. ZFRQ below uses the invariant info, the reverse of DeserialPMXX.
            objClassPMXX.KPRQ = DateTime.ParseExact(strTime, strFormat, DateTimeFormatInfo.CurrentInfo);
            if ((node = root.SelectSingleNode("FHRXM")) != null)
                objClassPMXX.FHRXM = node.InnerText;
            node = root.SelectSingleNode("FPXE");
            if (node != null && node.InnerText != string.Empty)
                objClassPMXX.FPXE = decimal.Parse(node.InnerText);
            if ((node = root.SelectSingleNode("HTBH")) != null)
                objClassPMXX.HTBH = node.InnerText;
            if ((node = root.SelectSingleNode("HTDZ")) != null)
                objClassPMXX.HTDZ = node.InnerText;
            if ((node = root.SelectSingleNode("YYSNR")) != null)
                objClassPMXX.YYSNR = node.InnerText;
            // YYSJE, FKFSID and TWBPBZ are parsed whenever their element exists, so a present
            // element must hold a number.
            if ((node = root.SelectSingleNode("YYSJE")) != null)
                objClassPMXX.YYSJE = decimal.Parse(node.InnerText);
            if ((node = root.SelectSingleNode("FKFSID")) != null)
                objClassPMXX.FKFSID = int.Parse(node.InnerText);
            if ((node = root.SelectSingleNode("FKFSMC")) != null)
                objClassPMXX.FKFSMC = node.InnerText;
            if ((node = root.SelectSingleNode("YFPDM")) != null)
                objClassPMXX.YFPDM = node.InnerText;
            if ((node = root.SelectSingleNode("YFPHM")) != null)
                objClassPMXX.YFPHM = node.InnerText;
            if ((node = root.SelectSingleNode("TWBPBZ")) != null)
                objClassPMXX.TWBPBZ = byte.Parse(node.InnerText);
            // KPLXID is required and replaces the KPLX element of the other layout.
            objClassPMXX.KPLXID = int.Parse(root.SelectSingleNode("KPLXID").InnerText);
            node = root.SelectSingleNode("ZFRQ");
            if (node != null && node.InnerText != string.Empty)
            {
                strTime = node.InnerText;
                strFormat = strTime.IndexOf('-') > 0 ? "yyyy-MM-dd HH:mm:ss" : "yyyyMMdd HH:mm:ss";
                objClassPMXX.ZFRQ = DateTime.ParseExact(strTime, strFormat, DateTimeFormatInfo.InvariantInfo);
            }
            if ((node = root.SelectSingleNode("ZFRXM")) != null)
                objClassPMXX.ZFRXM = node.InnerText;
            // The remarks are read directly from the root here, and each one is optional.
            if ((node = root.SelectSingleNode("BZ1")) != null)
                objClassPMXX.BZ1 = node.InnerText;
            if ((node = root.SelectSingleNode("BZ2")) != null)
                objClassPMXX.BZ2 = node.InnerText;
            if ((node = root.SelectSingleNode("BZ3")) != null)
                objClassPMXX.BZ3 = node.InnerText;
            if ((node = root.SelectSingleNode("BZ4")) != null)
                objClassPMXX.BZ4 = node.InnerText;
            if ((node = root.SelectSingleNode("BZ5")) != null)
                objClassPMXX.BZ5 = node.InnerText;
            if ((node = root.SelectSingleNode("FHTZSBH")) != null)
                objClassPMXX.FHTZSBH = node.InnerText;
            if ((node = root.SelectSingleNode("CKTZSBH")) != null)
                objClassPMXX.CKTZSBH = node.InnerText;
            if ((node = root.SelectSingleNode("CKXH")) != null)
                objClassPMXX.CKXH = node.InnerText;
            if ((node = root.SelectSingleNode("KJBH")) != null)
                objClassPMXX.KJBH = node.InnerText;
            if ((node = root.SelectSingleNode("HXDH")) != null)
                objClassPMXX.HXDH = node.InnerText;
            // The three fee amounts are parsed only when present and non-empty.
            node = root.SelectSingleNode("YTGLF");
            if (node != null && node.InnerText != string.Empty)
                objClassPMXX.YTGLF = decimal.Parse(node.InnerText);
            node = root.SelectSingleNode("WTBGLF");
            if (node != null && node.InnerText != string.Empty)
                objClassPMXX.WTBGLF = decimal.Parse(node.InnerText);
            node = root.SelectSingleNode("SXRBFFF");
            if (node != null && node.InnerText != string.Empty)
                objClassPMXX.SXRBFFF = decimal.Parse(node.InnerText);
            
            #region 外币信息
            // The foreign-currency fields map BiZ (case as written) to BIZHONG, HL to HuiL and
            // HJJE to WBJE, and are skipped when missing or empty.
            node = root.SelectSingleNode("BiZ");
            if (node != null && node.InnerText != string.Empty)
                objClassPMXX.BIZHONG = node.InnerText;
            node = root.SelectSingleNode("HL");
            if (node != null && node.InnerText != string.Empty)
                objClassPMXX.HuiL = decimal.Parse(node.InnerText);
            node = root.SelectSingleNode("HJJE");
            if (node != null && node.InnerText != string.Empty)
                objClassPMXX.WBJE = decimal.Parse(node.InnerText);
            #endregion

            if ((node = root.SelectSingleNode("DYCS")) != null)
                objClassPMXX.DYCS = int.Parse(node.InnerText);
            if ((node = root.SelectSingleNode("DKDWBZ")) != null)
                objClassPMXX.DKBZ = byte.Parse(node.InnerText);
            if ((node = root.SelectSingleNode("MYID")) != null)
                objClassPMXX.MYID = int.Parse(node.InnerText);
            if ((node = root.SelectSingleNode("YD")) != null)
                objClassPMXX.YD = node.InnerText;
            // The raw XML is kept as received, and the detail rows use the same parser as
            // DeserialPMXX.
            objClassPMXX.PMXX = invoiceXml;
            System.Xml.XmlNode mxNode = root.SelectSingleNode("MX");
            objClassPMXX.MXRows = DeserialPMXXMxRows(mxNode);

            return objClassPMXX;
        }

        /// <summary>
        /// [PRIVATE] 解析开票数据明细行
        /// </summary>
        /// <param name="mxNode"></param>
        /// <returns></returns>
        private static MXRow[] DeserialPMXXMxRows(XmlNode mxNode)
        {
            // Returns null rather than an empty array when RecNum is zero or negative.
            MXRow[] mxRows = null;
            // MX must carry an integer RecNum attribute; a null mxNode or a missing attribute
            // throws NullReferenceException.
            int rowCount = int.Parse(((XmlNode)mxNode.Attributes["RecNum"]).Value);
            if (rowCount > 0)
            {
                XmlNodeList rowList = mxNode.SelectNodes("Row");
                // For example, RecNum 3 with five Row children reads the first three and ignores
                // the rest, while RecNum 3 with two children throws XmlException before any row is
                // read.
                if (rowCount > rowList.Count)
                    throw new XmlException("明细行数与RecNum不符");
                mxRows = new MXRow[rowCount];
                // Rows are taken in the document order of the Row children; XH is copied as text
                // and plays no part in ordering.
                for (int i = 0; i < rowCount; i++)
                {
                    XmlNode rowNode = rowList[i];
                    MXRow mxRow = new MXRow();
                    // Every attribute is required except WBJE, and a missing one throws
                    // NullReferenceException. Values are kept as strings and are not parsed.
                    mxRow.XH = ((XmlNode)rowNode.Attributes["XH"]).Value;
                    mxRow.HPMC = ((XmlNode)rowNode.Attributes["HPMC"]).Value;
                    mxRow.JLDW = ((XmlNode)rowNode.Attributes["JLDW"]).Value;
                    mxRow.DJ = ((XmlNode)rowNode.Attributes["DJ"]).Value;
                    mxRow.SL = ((XmlNode)rowNode.Attributes["SL"]).Value;
                    // WBJE is optional and is left unset when the attribute is absent.
                    if (rowNode.Attributes["WBJE"] != null)
                        mxRow.WBJE = ((XmlNode)rowNode.Attributes["WBJE"]).Value;
                    mxRow.JE = ((XmlNode)rowNode.Attributes["JE"]).Value;
                    mxRow.BZ = ((XmlNode)rowNode.Attributes["BZ"]).Value;
                    mxRows[i] = mxRow;
                }
            }               
            return mxRows;
        }
    }
}
