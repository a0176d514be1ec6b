/*
 * Builds the invoice's print layout from an embedded XML resource and handles the editing
 * behaviour of the invoice entry form. LoadPrintConfig fills one Top/Left/Width/Height field set
 * per printed block, shifted by the page margins plus the printer offsets. ChangePosition,
 * ChangedBeiZSize and ReCountPrintBeiZHeigh then move or resize those blocks as party text wraps
 * or the notes area changes size. CountItemRows turns the item block's height into ITEM_ROWS,
 * which gridView1_BeforeLeaveRow uses to cap how many grid lines may be added. CountJine sums the
 * JE column and ShownXMJine derives tax and totals, setting the labels and INVOICE_JE, which is
 * then checked against the invoice limit. The party combo handlers copy taxpayer IDs into their
 * textboxes and, like the delete action, flag NeedSave only when at least two seconds have passed
 * since controlLoadTime, so that filling the form during load does not count as an edit.
 */
using DevExpress.XtraEditors;
using System;
using System.Windows.Forms;
using System.Drawing;
using Selvoza.Common.App.Entities;
using Selvoza.Data;
using Selvoza.Lib;
using System.Reflection;
using System.Xml;
using System.Data.OleDb;
using System.IO;
using Selvoza.Common.App.Util;
using System.Data;


namespace Selvoza.Common.InvoiceJTYSY
{
    public partial class UserControlInvoiceJTYSY : UserControlInvioce
    {
        /// <summary>
        /// 装载打印配置
        /// </summary>
        private void LoadPrintConfig()
        {
            // The layout is read from an embedded resource in this class's own assembly,
            // so edits to PrintConfig.xml take effect only after a rebuild.
            using (Stream file = GetType().Assembly.GetManifestResourceStream("Selvoza.Common.JTYSY.InvoiceJTYSY.Config.PrintConfig.xml"))
            {
                // Any exception raised while loading or parsing the XML is caught below, so fields
                // assigned before the failing element keep their new values and the rest keep
                // whatever they held before.
                try
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.Load(file);
                    // Each setting is looked up as a direct child element of the root, by element
                    // name.
                    XmlNode node = xmlDoc.DocumentElement;
                    // float.Parse uses the current culture, so the decimal separator in the XML
                    // must match the machine's culture.
                    this.leftMargin = float.Parse(node.SelectSingleNode("leftMargin").InnerText);
                    // Only the left and top margins get the printer-specific offset; the right and
                    // bottom margins are used exactly as configured. For example, leftMargin 5 in
                    // the XML with PrinterLeftMargin 2 gives 7.
                    this.leftMargin += Manager.PrinterLeftMargin;
                    this.topMargin = float.Parse(node.SelectSingleNode("topMargin").InnerText);
                    this.topMargin += Manager.PrinterTopMargin;
                    this.rightMargin = float.Parse(node.SelectSingleNode("rightMargin").InnerText);
                    this.bottomMargin = float.Parse(node.SelectSingleNode("bottomMargin").InnerText);
                    // Every field element is optional; when one is absent its fields are left
                    // unchanged. Position is made absolute by adding the margins, while size is
                    // copied as is. For example, x=10 and y=20 with leftMargin 7 and topMargin 3
                    // give Left 17 and Top 23.
                    XmlNode kaiprq = node.SelectSingleNode("kaiprq");
                    if (kaiprq != null)
                    {
                        NodeConfig config = this.ReadNodeConfig(kaiprq);
                        kaiprqTop = config.Top + topMargin;
                        kaiprqLeft = config.Left + leftMargin;
                        kaiprqWidth = config.Width;
                        kaiprqHeigh = config.Height;
                    }
                    XmlNode hangylb = node.SelectSingleNode("hangylb");
                    if (hangylb != null)
                    {
                        NodeConfig config = this.ReadNodeConfig(hangylb);
                        hangylbTop = config.Top + topMargin;
                        hangylbLeft = config.Left + leftMargin;
                        hangylbWidth = config.Width;
                        hangylbHeigh = config.Height;
                    }
                    XmlNode chengyr = node.SelectSingleNode("chengyr");
                    if (chengyr != null)
                    {
                        NodeConfig config = this.ReadNodeConfig(chengyr);
                        chengyrTop = config.Top + topMargin;
                        chengyrLeft = config.Left + leftMargin;
                        chengyrWidth = config.Width;
                        chengyrHeigh = config.Height;
                    }
                    XmlNode shijspf = node.SelectSingleNode("shijspf");
                    if (shijspf != null)
                    {
                        NodeConfig config = this.ReadNodeConfig(shijspf);
                        shijspfTop = config.Top + topMargin;
                        shijspfLeft = config.Left + leftMargin;
                        shijspfWidth = config.Width;
                        shijspfHeigh = config.Height;
                    }
                    XmlNode shouhr = node.SelectSingleNode("shouhr");
                    if (shouhr != null)
                    {
                        NodeConfig config = this.ReadNodeConfig(shouhr);
                        shouhrTop = config.Top + topMargin;
                        shouhrLeft = config.Left + leftMargin;
                        shouhrWidth = config.Width;
                        shouhrHeigh = config.Height;
                    }
                    XmlNode fahr = node.SelectSingleNode("fahr");
                    if (fahr != null)
                    {
                        NodeConfig config = this.ReadNodeConfig(fahr);
                        fahrTop = config.Top + topMargin;
                        fahrLeft = config.Left + leftMargin;
                        fahrWidth = config.Width;
                        fahrHeigh = config.Height;
                    }
                    XmlNode qiyd = node.SelectSingleNode("qiyd");
                    if (qiyd != null)
                    {
                        NodeConfig config = this.ReadNodeConfig(qiyd);
                        qiydTop = config.Top + topMargin;
                        qiydLeft = config.Left + leftMargin;
                        qiydWidth = config.Width;
                        qiydHeigh = config.Height;
                    }
                    XmlNode nsrsbm1 = node.SelectSingleNode("nsrsbm1");
                    if (nsrsbm1 != null)
                    {
                        NodeConfig config = this.ReadNodeConfig(nsrsbm1);
                        nsrsbm1Top = config.Top + topMargin;
                        nsrsbm1Left = config.Left + leftMargin;
                        nsrsbm1Width = config.Width;
                        nsrsbm1Heigh = config.Height;
                    }
                    XmlNode nsrsbm2 = node.SelectSingleNode("nsrsbm2");
                    if (nsrsbm2 != null)
                    {
                        NodeConfig config = this.ReadNodeConfig(nsrsbm2);
                        nsrsbm2Top = config.Top + topMargin;
                        nsrsbm2Left = config.Left + leftMargin;
                        nsrsbm2Width = config.Width;
                        nsrsbm2Heigh = config.Height;
                    }
                    XmlNode nsrsbm3 = node.SelectSingleNode("nsrsbm3");
                    if (nsrsbm3 != null)
                    {
                        NodeConfig config = this.ReadNodeConfig(nsrsbm3);
                        nsrsbm3Top = config.Top + topMargin;
                        nsrsbm3Left = config.Left + leftMargin;
                        nsrsbm3Width = config.Width;
                        nsrsbm3Heigh = config.Height;
                    }
                    XmlNode nsrsbm4 = node.SelectSingleNode("nsrsbm4");
                    if (nsrsbm4 != null)
                    {
                        NodeConfig config = this.ReadNodeConfig(nsrsbm4);
                        nsrsbm4Top = config.Top + topMargin;
                        nsrsbm4Left = config.Left + leftMargin;
                        nsrsbm4Width = config.Width;
                        nsrsbm4Heigh = config.Height;
                    }
                    XmlNode feiyxmjje = node.SelectSingleNode("feiyxmjje");
                    if (feiyxmjje != null)
                    {
                        NodeConfig config = this.ReadNodeConfig(feiyxmjje);
                        feiyxmjjeTop = config.Top + topMargin;
                        feiyxmjjeLeft = config.Left + leftMargin;
                        feiyxmjjeWidth = config.Width;
                        feiyxmjjeHeigh = config.Height;
                    }
                    XmlNode yunshwxx = node.SelectSingleNode("yunshwxx");
                    if (yunshwxx != null)
                    {
                        NodeConfig config = this.ReadNodeConfig(yunshwxx);
                        yunshwxxTop = config.Top + topMargin;
                        yunshwxxLeft = config.Left + leftMargin;
                        yunshwxxWidth = config.Width;
                        yunshwxxHeigh = config.Height;
                    }
                    // The element is named hejqe, but its values go into the hejje fields.
                    XmlNode hejqe = node.SelectSingleNode("hejqe");
                    if (hejqe != null)
                    {
                        NodeConfig config = this.ReadNodeConfig(hejqe);
                        hejjeTop = config.Top + topMargin;
                        hejjeLeft = config.Left + leftMargin;
                        hejjeWidth = config.Width;
                        hejjeHeigh = config.Height;
                    }
                    XmlNode shuil = node.SelectSingleNode("shuil");
                    if (shuil != null)
                    {
                        NodeConfig config = this.ReadNodeConfig(shuil);
                        shuilTop = config.Top + topMargin;
                        shuilLeft = config.Left + leftMargin;
                        shuilWidth = config.Width;
                        shuilHeigh = config.Height;
                    }
                    XmlNode shuie = node.SelectSingleNode("shuie");
                    if (shuie != null)
                    {
                        NodeConfig config = this.ReadNodeConfig(shuie);
                        shuieTop = config.Top + topMargin;
                        shuieLeft = config.Left + leftMargin;
                        shuieWidth = config.Width;
                        shuieHeigh = config.Height;
                    }
                    XmlNode jiaghjDX = node.SelectSingleNode("jiaghjDX");
                    if (jiaghjDX != null)
                    {
                        NodeConfig config = this.ReadNodeConfig(jiaghjDX);
                        jiaghjDXTop = config.Top + topMargin;
                        jiaghjDXLeft = config.Left + leftMargin;
                        jiaghjDXWidth = config.Width;
                        jiaghjDXHeigh = config.Height;
                    }
                    XmlNode jiaghjXX = node.SelectSingleNode("jiaghjXX");
                    if (jiaghjXX != null)
                    {
                        NodeConfig config = this.ReadNodeConfig(jiaghjXX);
                        jiaghjXXTop = config.Top + topMargin;
                        jiaghjXXLeft = config.Left + leftMargin;
                        jiaghjXXWidth = config.Width;
                        jiaghjXXHeigh = config.Height;
                    }
                    XmlNode zhugswjgdm = node.SelectSingleNode("zhugswjgdm");
                    if (zhugswjgdm != null)
                    {
                        NodeConfig config = this.ReadNodeConfig(zhugswjgdm);
                        zhugswjgdmTop = config.Top + topMargin;
                        zhugswjgdmLeft = config.Left + leftMargin;
                        zhugswjgdmWidth = config.Width;
                        zhugswjgdmHeigh = config.Height;
                    }
                    XmlNode beiz = node.SelectSingleNode("beiz");
                    if (beiz != null)
                    {
                        NodeConfig config = this.ReadNodeConfig(beiz);
                        beizTop = config.Top + topMargin;
                        beizLeft = config.Left + leftMargin;
                        beizWidth = config.Width;
                        beizHeigh = config.Height;
                    }
                    XmlNode beizFZ = node.SelectSingleNode("beizFZ");
                    if (beizFZ != null)
                    {
                        NodeConfig config = this.ReadNodeConfig(beizFZ);
                        beizFZTop = config.Top + topMargin;
                        beizFZLeft = config.Left + leftMargin;
                        beizFZWidth = config.Width;
                        beizFZHeigh = config.Height;
                    }
                    XmlNode shoukr = node.SelectSingleNode("shoukr");
                    if (shoukr != null)
                    {
                        NodeConfig config = this.ReadNodeConfig(shoukr);
                        shoukrTop = config.Top + topMargin;
                        shoukrLeft = config.Left + leftMargin;
                        shoukrWidth = config.Width;
                        shoukrHeigh = config.Height;
                    }
                    XmlNode fuhr = node.SelectSingleNode("fuhr");
                    if (fuhr != null)
                    {
                        NodeConfig config = this.ReadNodeConfig(fuhr);
                        fuhrTop = config.Top + topMargin;
                        fuhrLeft = config.Left + leftMargin;
                        fuhrWidth = config.Width;
                        fuhrHeigh = config.Height;
                    }
                    XmlNode kaipr = node.SelectSingleNode("kaipr");
                    if (kaipr != null)
                    {
                        NodeConfig config = this.ReadNodeConfig(kaipr);
                        kaiprTop = config.Top + topMargin;
                        kaiprLeft = config.Left + leftMargin;
                        kaiprWidth = config.Width;
                        kaiprHeigh = config.Height;
                    }
                    XmlNode chengyrZ = node.SelectSingleNode("chengyrZ");
                    if (chengyrZ != null)
                    {
                        NodeConfig config = this.ReadNodeConfig(chengyrZ);
                        chengyrZTop = config.Top + topMargin;
                        chengyrZLeft = config.Left + leftMargin;
                        chengyrZWidth = config.Width;
                        chengyrZHeigh = config.Height;
                    }
                }
                catch (Exception ex)
                {
                    // The error is only shown, and the method then returns normally, so loading
                    // continues with whatever layout was read before the failure.
                    MessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// 读取打印配置节点
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        private NodeConfig ReadNodeConfig(XmlNode node)
        {
            // The y element becomes Top and x becomes Left. All four child elements are required:
            // if one is missing, SelectSingleNode returns null, the InnerText access throws, and
            // the exception reaches the catch in LoadPrintConfig.
            NodeConfig config = new NodeConfig();
            config.Top = float.Parse(node.SelectSingleNode("y").InnerText);
            config.Left = float.Parse(node.SelectSingleNode("x").InnerText);
            config.Width = float.Parse(node.SelectSingleNode("width").InnerText);
            config.Height = float.Parse(node.SelectSingleNode("height").InnerText);
            return config;
        }

        /// <summary>
        /// 改变打印位置
        /// </summary>
        /// <param name="type"></param>
        /// <param name="rows"></param>
        private void ChangePosition(string type, int rows)
        {
            // A row count of zero or less leaves every position unchanged.
            if (rows > 0)
            {
                // oldRows stays 1 when type matches none of the cases, so the item blocks below
                // still shift by rows − 1.
                int oldRows = 1;
                // Each case moves down only the party blocks printed below the one that changed,
                // by the row difference times fontHeight, and then records the new row count so
                // the next call measures from it. For example, with rowChengyr 1, rows 3 and
                // fontHeight 4, every block below moves down by 8.
                switch (type)
                {
                    case "cyr":
                        this.shijspfTop += (rows - rowChengyr) * fontHeight;
                        this.nsrsbm2Top += (rows - rowChengyr) * fontHeight;
                        this.shouhrTop += (rows - rowChengyr) * fontHeight;
                        this.nsrsbm3Top += (rows - rowChengyr) * fontHeight;
                        this.fahrTop += (rows - rowChengyr) * fontHeight;
                        this.nsrsbm4Top += (rows - rowChengyr) * fontHeight;
                        this.qiydTop += (rows - rowChengyr) * fontHeight;
                        oldRows = rowChengyr;
                        rowChengyr = rows;
                        break;
                    case "spf":
                        this.shouhrTop += (rows - rowShijspf) * fontHeight;
                        this.nsrsbm3Top += (rows - rowShijspf) * fontHeight;
                        this.fahrTop += (rows - rowShijspf) * fontHeight;
                        this.nsrsbm4Top += (rows - rowShijspf) * fontHeight;
                        this.qiydTop += (rows - rowShijspf) * fontHeight;
                        oldRows = rowShijspf;
                        rowShijspf = rows;
                        break;
                    case "shr":
                        this.fahrTop += (rows - rowShouhr) * fontHeight;
                        this.nsrsbm4Top += (rows - rowShouhr) * fontHeight;
                        this.qiydTop += (rows - rowShouhr) * fontHeight;
                        oldRows = rowShouhr;
                        rowShouhr = rows;
                        break;
                    case "fhr":
                        this.qiydTop += (rows - rowFahr) * fontHeight;
                        oldRows = rowFahr;
                        rowFahr = rows;
                        break;
                    case "ralnevio":
                        oldRows = rowQiyd;
                        rowQiyd = rows;
                        break;
                }
                // The item and transport blocks move down by the same amount and shrink by it, so
                // their bottom edges stay put. With delta 2 and fontHeight 4, Top grows by 8 and
                // the height drops by 8. A smaller row count moves them up and enlarges them
                // instead. The height change is truncated to an int.
                this.feiyxmjjeTop += (rows - oldRows) * fontHeight;
                this.feiyxmjjeHeigh -= (int)((rows - oldRows) * fontHeight);
                this.yunshwxxTop += (rows - oldRows) * fontHeight;
                this.yunshwxxHeigh -= (int)((rows - oldRows) * fontHeight);
            }
        }

        /// <summary>
        /// 计算发票可打印的条目行
        /// </summary>
        /// <returns></returns>
        private int CountItemRows()
        {
            int rows = 0;
            // Four units of the item block's height are reserved, and each further four units
            // allow one item line. A height of 50 gives (50 − 4) / 4 = 11 after truncation. Any
            // height of 4 or less yields 0 rows.
            if (feiyxmjjeHeigh - 4 > 0)
                rows = (int)((feiyxmjjeHeigh - 4) / 4);
            return rows;
        }

        /// <summary>
        /// 删除当前选项
        /// </summary>
        private void DeleteCurrentItem()
        {
            // The first selected handle is taken as the row to delete.
            int currRow = gridView1.GetSelectedRows()[0];
            // A handle within the table's range is treated as an index into dataTable and removed
            // there. Any other handle, such as the negative handle of an unsaved new row, is
            // deleted through the grid instead.
            if (currRow >= 0 && currRow < dataTable.Rows.Count)
            {
                dataTable.Rows.RemoveAt(currRow);
                gridControl1.Refresh();
            }
            else gridView1.DeleteRow(currRow);
            // Totals and INVOICE_JE are recomputed after the removal, so the labels reflect the
            // remaining rows.
            CountJine();
            //判断控件是否是刚加载的，如果不是则表示有数据变动
            if ((DateTime.Now - this.controlLoadTime).TotalSeconds >= 2)
            {
                // Flags unsaved changes and lets the base control react through OnState.
                NeedSave = true;
                base.OnState();
            }
        }

        /// <summary>
        /// 计算金额
        /// </summary>
        private decimal CountJine()
        {
            //金额
            decimal jine = new decimal(0);
            try
            {
                // With an empty table the sum stays 0, and ShownXMJine still runs, so the labels
                // reset to zero.
                int len = dataTable.Rows.Count;
                if (len > 0)
                {
                    foreach (DataRow row in dataTable.Rows)
                    {
                        // Only rows that have both an item name and an amount count toward the
                        // sum; partly filled rows are skipped.
                        if (row["XMMC"] != DBNull.Value && row["JE"] != DBNull.Value)
                        {
                            string s = row["JE"].ToString();
                            // A JE value that is not a valid decimal throws. The catch then logs
                            // it, the labels are not updated, and the partial sum is returned.
                            decimal je = decimal.Parse(s);
                            jine += je;
                        }
                    }
                }
                // Rounds the sum to two decimals by formatting with "n2" and parsing the result
                // back; the number style used by decimal.Parse accepts the group separators. For
                // example, 10.004 + 5 becomes 15.00.
                jine = decimal.Parse(jine.ToString("n2"));
                //显示合计金额以及税额
                ShownXMJine(jine);
            }
            catch (Exception ex)
            {
                StaticLib.WrtieErrorLog(ex.Message + "\r\n" + ex.StackTrace);
            }
            return jine;
        }

        /// <summary>
        /// 显示汇总金额
        /// </summary>
        private void ShownXMJine(decimal jiaghj)
        {
            //合计
            string s_sl = comboBoxShuiL.Text.Trim();
            // The tax rate is read from the combo text as a percentage. Non-numeric text throws
            // here, and CountJine catches it.
            decimal sl = decimal.Parse(s_sl);
            // Tax is amount × rate / 100, rounded to two decimals. The local named shuie is the
            // amount plus tax. For example, 1000 at rate 9 gives tax 90.00 and a total of 1090.00.
            decimal shul = decimal.Parse((jiaghj * sl / 100).ToString("n2"));
            decimal shuie = jiaghj + shul;
            // When Faplx is 2, the amounts are shown with a minus sign, the wording gets the 负
            // prefix, and INVOICE_JE is stored as a negative value. Every other type stores a
            // positive value.
            if (InvoiceCommomDatas.Faplx == 2)
            {
                this.labelHjje.Text = "￥-" + jiaghj.ToString("n2");
                this.labelShuie.Text = shul.ToString("n2");
                // The text comes from ConvertNumToRMB.CmycurD applied to the total including tax.
                string hj = ConvertNumToRMB.CmycurD(shuie);
                this.labelJiashj.Text = "ⓧ负" + hj;
                this.labelJiashjXX.Text = "￥-" + shuie.ToString("n2");
                INVOICE_JE = -shuie;
            }
            else
            {
                this.labelHjje.Text = "￥" + jiaghj.ToString("n2");
                this.labelShuie.Text = shul.ToString("n2");
                string hj = ConvertNumToRMB.CmycurD(shuie);
                this.labelJiashj.Text = "ⓧ" + hj;
                this.labelJiashjXX.Text = "￥" + shuie.ToString("n2");
                INVOICE_JE = shuie;
            }
        }

        /// <summary>
        /// 获取税务机关代码，以及税务机关名称
        /// </summary>
        /// <param name="fapdm">发票代码</param>
        /// <param name="nsrsbm">纳税人识别码</param>
        /// <returns></returns>
        private string[] ReadSWJGDMAndSWJGMC(string fapdm, string nsrsbm)
        {
            // null is returned when the first character of fapdm is not a digit or when no row
            // matches. The caller checks for null before using the result.
            string[] strs = null;
            //文件类型
            string wjlx = fapdm.Substring(0, 1);
            //取纳税人所属的税务机关的编码的前6位
            string swjgBm = nsrsbm.Substring(0, 6);
            int gsds;
            if (!int.TryParse(wjlx, out gsds))
                return strs;
            // Single quotes in the prefix are doubled so they stay inside the SQL string literal.
            // The LIKE pattern matches any code that contains those six characters anywhere, not
            // only at the start.
            string sql = "select SWJGDM,SWJGMC from dm_swjg where gsds=" + gsds + " and swjgdm like '%" + swjgBm.Replace("'", "''") + "%'";
            OleDbDataReader odr = Database.Instance.ExecuteReader(sql);
            // Only the first matching row is used, even when several codes match.
            if (odr.Read())
            {
                strs = new string[2];
                strs[0] = odr["SWJGDM"].ToString();
                strs[1] = odr["SWJGMC"].ToString();
            }
            // The reader is closed before returning.
            odr.Close();
            return strs;
        }

        /// <summary>
        /// 改变备注的大小
        /// </summary>
        /// <param name="type"></param>
        private void ChangedBeiZSize(bool type)
        {
            // true expands the notes panel from 32 to 122, and false collapses it. The 90-unit
            // difference is the distance the panels below are moved. Each move is relative to the
            // current location, so calls must alternate true and false, or the panels drift by 90
            // with each repeat.
            this.panel7.Height = !type ? 32 : 122;
            this.panel7.Location = !type ? new System.Drawing.Point(this.panel7.Location.X, this.panel7.Location.Y + 90) :
                new System.Drawing.Point(this.panel7.Location.X, this.panel7.Location.Y - 90);
            this.panel6.Location = !type ? new System.Drawing.Point(this.panel6.Location.X, this.panel6.Location.Y + 90) :
                new System.Drawing.Point(this.panel6.Location.X, this.panel6.Location.Y - 90);
            this.panel5.Location = !type ? new System.Drawing.Point(this.panel5.Location.X, this.panel5.Location.Y + 90) :
                new System.Drawing.Point(this.panel5.Location.X, this.panel5.Location.Y - 90);
            this.pictureBoxBz.Location = !type ? new System.Drawing.Point(this.pictureBoxBz.Location.X, this.pictureBoxBz.Location.Y + 90) :
                new System.Drawing.Point(this.pictureBoxBz.Location.X, this.pictureBoxBz.Location.Y - 90);
            // The remaining label tweaks undo one another between the two states in the same way,
            // because each adds or subtracts a fixed amount.
            this.panel4.Height = !type ? 260 : 170;
            this.label19.Width = !type ? 34 : 24;
            this.label29.Location = !type ? new System.Drawing.Point(this.label29.Location.X + 10, this.label29.Location.Y) :
                new System.Drawing.Point(this.label29.Location.X - 10, this.label29.Location.Y);
            this.label25.Width = !type ? 70 : 40;
            this.label1.Location = !type ? new System.Drawing.Point(this.label1.Location.X + 30, this.label1.Location.Y) :
                new System.Drawing.Point(this.label1.Location.X - 30, this.label1.Location.Y);
            this.labelShuiwjgjdm.Width = !type ? this.labelShuiwjgjdm.Width - 30 : this.labelShuiwjgjdm.Width + 30;
            // The print layout is adjusted only when bShown is false. In that case the extra note
            // boxes are enabled to match the expanded state, and 22 units of item-block height are
            // traded for note space. For example, 50 becomes 28, and ITEM_ROWS becomes (28 − 4) /
            // 4 = 6.
            if (!this.bShown)
            {
                textBoxBeiz2.Enabled = type;
                textBoxBeiz3.Enabled = type;
                textBoxBeiz4.Enabled = type;
                textBoxBeiz5.Enabled = type;
                feiyxmjjeHeigh = !type ? feiyxmjjeHeigh + 22 : feiyxmjjeHeigh - 22;
                // ITEM_ROWS must be recomputed after the height changes, because
                // gridView1_BeforeLeaveRow limits the grid against it.
                ITEM_ROWS = this.CountItemRows();
            }
        }

        /// <summary>
        /// 重新计算打印备注的高度
        /// </summary>
        private void ReCountPrintBeiZHeigh()
        {
            // The item block grows by 22, and every block printed below it moves down by the same
            // 22. The tax-authority and notes blocks also shrink by 22, so their bottom edges stay
            // where they were.
            feiyxmjjeHeigh += 22;
            hejjeTop += 22;
            shuilTop += 22;
            shuieTop += 22;
            jiaghjDXTop += 22;
            jiaghjXXTop += 22;
            zhugswjgdmTop += 22;
            zhugswjgdmHeigh -= 22;
            beizTop += 22;
            beizHeigh -= 22;
        }

        /// <summary>
        /// Runs each time the control loads. The prefill and layout work happens only on a first
        /// show or when bChongD is set, but the tax authority lookup runs every time.
        /// </summary>
        private void UserControlInvoiceJTYSY_Load(object sender, EventArgs e)
        {
            //判断是否是重新打开
            if (!this.bShown || this.bChongD)
            {
                // Payer name and payer ID are prefilled only when the shared invoice data actually
                // holds them.
                if (InvoiceCommomDatas.FKRMC.Length > 0)
                    comboBoxShijspf.Text = InvoiceCommomDatas.FKRMC;
                if (InvoiceCommomDatas.FKRSH.Length > 0)
                    textBoxNsrsbm2.Text = InvoiceCommomDatas.FKRSH;
                // The layout must be loaded before CountItemRows, because the row count is derived
                // from the loaded height of the item block.
                this.LoadPrintConfig();
                //打印条目的可打印行数
                ITEM_ROWS = this.CountItemRows();
            }
            //获取税务机关代码
            string[] shuiwjg = this.ReadSWJGDMAndSWJGMC(InvoiceCommomDatas.Fapdm, InvoiceCommomDatas.Nsrsbm);
            // Code and name are shown on two lines. When there is no match, the label keeps its
            // current text.
            if (shuiwjg != null)
                labelShuiwjgjdm.Text = shuiwjg[0] + "\n" + shuiwjg[1];
        }

        /// <summary>
        /// 出票人改变提交的时候
        /// </summary>
        private void ComboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // When the payer's own taxpayer name is chosen, its ID comes from ApplicationManager;
            // otherwise it comes from the selected client entry.
            if (comboBoxChengyr.Text.Equals(Selvoza.Data.ApplicationManager.Instance.NSRMC))
                this.textBoxNsrsbm1.Text = ApplicationManager.Instance.NSRSBM;
            else
            {
                // An item that is not a ClassClientInfo gives null, and the ID textbox is then
                // left unchanged.
                ClassClientInfo cci = (sender as ComboBox).SelectedItem as ClassClientInfo;
                if (cci != null)
                    this.textBoxNsrsbm1.Text = cci.Nsrsbm;
            }
            //判断控件是否是刚加载的，如果不是则表示有数据变动
            if ((DateTime.Now - this.controlLoadTime).TotalSeconds >= 2)
            {
                NeedSave = true;
                base.OnState();
            }
        }

        /// <summary>
        /// 收款人改变时
        /// </summary>
        private void ComboBoxShijspf_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // The chosen client's taxpayer ID is copied into the matching textbox.
            ClassClientInfo cci = (sender as ComboBox).SelectedItem as ClassClientInfo;
            this.textBoxNsrsbm2.Text = cci.Nsrsbm;
            //判断控件是否是刚加载的，如果不是则表示有数据变动
            if ((DateTime.Now - this.controlLoadTime).TotalSeconds >= 2)
            {
                NeedSave = true;
                base.OnState();
            }
        }

        /// <summary>
        /// 售货人
        /// </summary>
        private void ComboBoxShouhr_SelectionChanageCommitted(object sender, EventArgs e)
        {
            // Works the same way as the previous handler, but for the seller block and
            // textBoxNsrsbm3.
            ClassClientInfo cci = (sender as ComboBox).SelectedItem as ClassClientInfo;
            this.textBoxNsrsbm3.Text = cci.Nsrsbm;
            //判断控件是否是刚加载的，如果不是则表示有数据变动
            if ((DateTime.Now - this.controlLoadTime).TotalSeconds >= 2)
            {
                NeedSave = true;
                base.OnState();
            }
        }

        /// <summary>
        /// 发货人
        /// </summary>
        private void ComboBoxFahr_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // Works the same way as the previous handler, but for the shipper block and
            // textBoxNsrsbm4.
            ClassClientInfo cci = (sender as ComboBox).SelectedItem as ClassClientInfo;
            this.textBoxNsrsbm4.Text = cci.Nsrsbm;
            //判断控件是否是刚加载的，如果不是则表示有数据变动
            if ((DateTime.Now - this.controlLoadTime).TotalSeconds >= 2)
            {
                NeedSave = true;
                base.OnState();
            }
        }

        /// <summary>
        /// 表格中的项目选择改变时填入对应的金额
        /// </summary>
        private void repositoryItemComboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The amount is written into the first selected grid row.
            int currRow = gridView1.GetSelectedRows()[0];
            string s = (sender as ComboBoxEdit).Text;
            string je = string.Empty;
            // The first item whose Huopmc equals the chosen text supplies its Danj as the amount.
            // When nothing matches, the JE cell is left unchanged.
            foreach (ClassItemInfo info in itemInfos)
            {
                if (info.Huopmc.Equals(s))
                {
                    je = info.Danj.ToString();
                    break;
                }
            }
            // The item's error text is cleared whether or not a matching item was found.
            if (je != string.Empty)
                gridView1.SetRowCellValue(currRow, gridView1.Columns["JE"], je);
            (sender as ComboBoxEdit).ErrorText = string.Empty;
        }

        #region gridcontrol相关事件

        private void gridView1_InitNewRow(object sender, DevExpress.Data.InitNewRowEventArgs e)
        {
        }

        #endregion

        //这些是出票人，收票人，售货人，发货人的脚本事件

        #region ComboBox_TextChanged

        private void ComboBoxChengyr_TextChanged(object sender, EventArgs e)
        {
            // Works like the selection handler, but runs on every text change, including typed
            // text. The own taxpayer name maps to the application's own ID; any other name is
            // looked up through ClientIsExistedByMC.
            string text = comboBoxChengyr.Text;
            string id = string.Empty;
            if (text.Equals(Selvoza.Data.ApplicationManager.Instance.NSRMC))
                id = Selvoza.Data.ApplicationManager.Instance.NSRSBM;
            else
            {
                //根据出票人名称取得纳税人识别码
                id = this.ClientIsExistedByMC(text);
            }
            // The ID textbox is overwritten with the lookup result on every change.
            this.textBoxNsrsbm1.Text = id;
            //判断控件是否是刚加载的，如果不是则表示有数据变动
            if ((DateTime.Now - this.controlLoadTime).TotalSeconds >= 2)
            {
                NeedSave = true;
                base.OnState();
            }
        }

        /// <summary>
        /// Same text-to-ID lookup as the other party combos, filling textBoxNsrsbm2.
        /// </summary>
        private void ComboBoxShijspf_TextChanged(object sender, EventArgs e)
        {
            string text = comboBoxShijspf.Text;
            //根据出票人名称取得纳税人识别码
            string id = this.ClientIsExistedByMC(text);
            this.textBoxNsrsbm2.Text = id;
            //判断控件是否是刚加载的，如果不是则表示有数据变动
            if ((DateTime.Now - this.controlLoadTime).TotalSeconds >= 2)
            {
                NeedSave = true;
                base.OnState();
            }
        }

        /// <summary>
        /// Same lookup, filling textBoxNsrsbm3.
        /// </summary>
        private void ComboBoxShouhr_TextChanged(object sender, EventArgs e)
        {
            string text = comboBoxShouhr.Text;
            //根据出票人名称取得纳税人识别码
            string id = this.ClientIsExistedByMC(text);
            this.textBoxNsrsbm3.Text = id;
            //判断控件是否是刚加载的，如果不是则表示有数据变动
            if ((DateTime.Now - this.controlLoadTime).TotalSeconds >= 2)
            {
                NeedSave = true;
                base.OnState();
            }
        }

        /// <summary>
        /// Same lookup, filling textBoxNsrsbm4.
        /// </summary>
        private void ComboBoxFahr_TextChanged(object sender, EventArgs e)
        {
            string text = comboBoxFahr.Text;
            //根据出票人名称取得纳税人识别码
            string id = this.ClientIsExistedByMC(text);
            this.textBoxNsrsbm4.Text = id;
            //判断控件是否是刚加载的，如果不是则表示有数据变动
            if ((DateTime.Now - this.controlLoadTime).TotalSeconds >= 2)
            {
                NeedSave = true;
                base.OnState();
            }
        }
        #endregion ComboBox_TextChanged

        //下面的是表格相关脚本
        #region gridview相关脚本

        /// <summary>
        /// 当表格行离开的时候判断是否可以离开以及是否是合法的行
        /// 1.是否是合法的行
        /// 2.是否超过了竖向可以打印的行数
        /// </summary>
        private void gridView1_BeforeLeaveRow(object sender, DevExpress.XtraGrid.Views.Base.RowAllowEventArgs e)
        {
            // The checks run only while the grid is editable; a read-only grid never blocks
            // leaving a row.
            if (gridView1.OptionsBehavior.Editable)
            {
                // More rows than ITEM_ROWS hides the new-item row, and fewer rows shows it again.
                // With exactly ITEM_ROWS rows the setting is left as it was. With ITEM_ROWS 6, 7
                // rows hide it, 5 rows show it, and 6 rows keep the current setting.
                if (gridView1.RowCount > ITEM_ROWS)
                {
                    gridView1.OptionsView.ShowNewItemRow = false;
                    StaticLib.WarningMsg("添加的项目数已达到了发票所能打印的范围， 不能添加新的项目！");
                }
                //如果小于可打印的行数
                if (gridView1.RowCount < ITEM_ROWS)
                    gridView1.OptionsView.ShowNewItemRow = true;

                //每离开一行的时候进行金额和合计金额的计算
                decimal jine = this.CountJine();
                //每离开一行的时候进行判断，是否已超出开票的限额
                if (INVOICE_JE > InvoiceCommomDatas.Fapxe)
                {
                    string content = string.Empty;
                    // Faplx 0 gets the issuing wording; every other type gets the refund wording.
                    if (InvoiceCommomDatas.Faplx == 0)
                        content = "开票金额不能大于";
                    else
                        content = "退票金额不能大于";
                    StaticLib.WarningMsg(content + InvoiceCommomDatas.Fapxe.ToString("n2") + "元！");
                    // Refusing the leave keeps focus on the current row until the amount is
                    // brought within the limit.
                    e.Allow = false;
                }
            }
        }

        /// <summary>
        /// 自定义gridcontrol的指示器的时候发生
        /// </summary>
        private void gridView1_CustomDrawRowIndicator(object sender, DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventArgs e)
        {
            // Only data rows, which have non-negative handles, get a 1-based line number; other
            // rows keep the default indicator.
            if (e.Info.IsRowIndicator && e.RowHandle >= 0)
            {
                e.Info.DisplayText = (e.RowHandle + 1).ToString().Trim();
            }
        }

        #endregion gridview相关脚本

        /// <summary>
        /// Clicking the hyperlink column deletes the selected row and recalculates the totals.
        /// </summary>
        private void reositoryItemHyperLinkEdit1_Click(object sender, EventArgs e)
        {
            this.DeleteCurrentItem();
        }

        /// <summary>
        /// 捕获ComboBox的F12打开
        /// </summary>
        private void ComboBox_KeyDown(object sender, KeyEventArgs e)
        {
            //F12 打开ComboBox的DropDown
            if (e.KeyCode == Keys.F12)
                (sender as System.Windows.Forms.ComboBox).DroppedDown = true;
            //ctrl + s保存
            if (e.Control && e.KeyCode == Keys.S)
                this.Save();
            //ctrl + p打印
            if (e.Control && e.KeyCode == Keys.P)
                this.Print();
            //ctrl + v
            if (e.Control && e.KeyCode == Keys.V)
            {
                // On Ctrl+V the clipboard text is replaced with its RemoveSpecialCharacter result
                // before the paste is handled, so the filtered text is what gets pasted. The
                // clipboard keeps the filtered text afterwards.
                if (System.Windows.Forms.Clipboard.GetDataObject().GetData(DataFormats.Text) != null)
                {
                    string text = System.Windows.Forms.Clipboard.GetDataObject().GetData(DataFormats.Text).ToString();
                    text = RemoveSpecialCharacter(text);
                    Clipboard.SetDataObject(text);
                }
            }

            //回车跳转到对应的文本框中
            if (e.KeyCode == Keys.Enter)
            {
                // Enter moves focus according to the combo's Tag. The tag "combfhr", any other
                // tag, and a missing tag all leave focus where it is.
                ComboBox comb = sender as ComboBox;
                if (comb.Tag != null)
                {
                    switch (comb.Tag.ToString())
                    {
                        case "cyr":
                            this.textBoxNsrsbm1.Focus();
                            break;
                        case "spf":
                            this.textBoxNsrsbm2.Focus();
                            break;
                        case "shr":
                            this.textBoxNsrsbm3.Focus();
                            break;
                        case "fhr":
                            this.textBoxNsrsbm4.Focus();
                            break;
                        case "skr":
                            this.comboBoxFuhr.Focus();
                            break;
                        case "combfhr":
                            break;
                    }
                }
            }
        }
    }
}
