/*
 * Handles the invoice data of a transport-industry invoice screen: it validates the item grid,
 * writes the screen's fields to an XML record, and fills the screen back from XML or from data
 * rows. Item lines live in dataTable, which is bound to gridView1. originalDataTable is a snapshot
 * of dataTable, taken by InitialDataSource, SyncNewMxToOriginalTable and SetInvoiceByLocalInfos.
 * NeedPromptOnClose compares the two tables to find unsaved edits. InvoiceCommomDatas.Faplx and
 * the bTstuip and bShown flags decide which controls stay editable and which fields are filled.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Data;
using Selvoza.Common;
using Selvoza.Common.App.Util;
using Selvoza.Common.App.Entities;
using System.Resources;
using Selvoza.Lib;
namespace Selvoza.Common.InvoiceJTYSY
{
    public partial class UserControlInvoiceJTYSY : UserControlInvioce
    {
        #region Method
        /// <summary>
        /// 检测必填项是否为空
        /// </summary>
        /// <returns>bool</returns>
        private bool VerifyXMMXDatas()
        {
            // Starts as valid. Only the checks below can clear it, so with no selected row the
            // method returns true without checking anything.
            bool bret = true;

            int[] selRows = gridView1.GetSelectedRows();

            if (selRows != null && selRows.Length > 0)
            {
                // Only the first selected row is checked for a missing amount or item name.
                int currentRowHandle = selRows[0];
                object jeCellVal = gridView1.GetRowCellValue(currentRowHandle, gridColumnJE);
                object xmmcCellVal = gridView1.GetRowCellValue(currentRowHandle, gridColumnXMMC);

                // For any row but the last, focus moves to the next row, and the selected row's JE
                // and XMMC must both be present.
                if (currentRowHandle != gridView1.RowCount - 1)
                {
                    gridView1.FocusedRowHandle = currentRowHandle + 1;

                    if (jeCellVal == null || jeCellVal == DBNull.Value || xmmcCellVal == null || xmmcCellVal == DBNull.Value)
                    {
                        bret = false;
                    }
                }
                else
                {
                    // On the last row, focus is not moved. The row-leave handler is called
                    // directly, with handle RowCount - 2, and the empty-cell test above is not
                    // applied.
                    this.gridView1_BeforeLeaveRow(this.gridView1, new DevExpress.XtraGrid.Views.Base.RowAllowEventArgs(this.gridView1.RowCount - 2, true));
                }

                //  操作发票时需要验证项目名称长度
                if (InvoiceCommomDatas.Faplx != 2)
                {
                    // Every grid row is checked here, not only the selected one. Each row that is
                    // too long gets its own prompt, and the loop goes on to the end.
                    for (int i = 0; i < this.gridView1.RowCount; i++)
                    {
                        object xmmcCellVal1 = gridView1.GetRowCellValue(i, gridColumnXMMC);

                        // A row fails when PMXXUtil.CountStrLength of its name exceeds 60. A null
                        // cell is skipped.
                        if (xmmcCellVal1 != null && PMXXUtil.CountStrLength(xmmcCellVal1.ToString()) > 60)
                        {
                            bret = false;
                            StaticLib.PromptMsg("第" + (i + 1) + "条项目费用“名称”长度不应大于30个（中文）字符！");
                        }
                    }
                }
            }

            return bret;
        }

        /// <summary>
        /// 获取当前UI界面信息
        /// </summary>
        /// <returns>xml格式</returns>
        public override string GetInvoiceUIInfos()
        {
            // Builds the XML by string concatenation under the root SK_KPJL. Name and free-text
            // fields go through PMXXUtil.EscapingXmlSpecialChar; code and number fields are
            // appended as they are.
            System.Text.StringBuilder sb = new System.Text.StringBuilder("<?xml version=\"1.0\" encoding=\"utf-8\"?>" + "<SK_KPJL>");

            sb.Append("<HYFLDM>" + Selvoza.Data.ApplicationManager.Instance.HYFLDM + "</HYFLDM>");                         //行业分类代码
            sb.Append("<HY>" + "交通运输业" + "</HY>");                        //交通运输业
            sb.Append("<KPZLID>" + InvoiceCommomDatas.Kaipzldm + "</KPZLID>");                  //开票种类
            sb.Append("<KPZLMC>" + PMXXUtil.EscapingXmlSpecialChar(Selvoza.Data.ApplicationManager.Instance.KPZLMC) + "</KPZLMC>");
            sb.Append("<FPDM>" + InvoiceCommomDatas.Fapdm + "</FPDM>");                            //发票代码
            sb.Append("<FPHM>" + InvoiceCommomDatas.Faphm + "</FPHM>");                            //发票号码
            sb.Append("<SKRMC>" + PMXXUtil.EscapingXmlSpecialChar(comboBoxChengyr.Text) + "</SKRMC>");                            //承运人
            sb.Append("<SKRSH>" + textBoxNsrsbm1.Text + "</SKRSH>");                            //承运人识别号
            sb.Append("<FKRMC>" + PMXXUtil.EscapingXmlSpecialChar(comboBoxShijspf.Text) + "</FKRMC>");

            sb.Append("<FKRSH>" + textBoxNsrsbm2.Text + "</FKRSH>");

            sb.Append("<SHRMC>" + PMXXUtil.EscapingXmlSpecialChar(comboBoxShouhr.Text) + "</SHRMC>");
            sb.Append("<SHRSH>" + textBoxNsrsbm3.Text + "</SHRSH>");
            sb.Append("<FHRMC>" + PMXXUtil.EscapingXmlSpecialChar(comboBoxFahr.Text) + "</FHRMC>");
            sb.Append("<FHRSH>" + textBoxNsrsbm4.Text + "</FHRSH>");
            // SPRMC and SPRSH take the same controls as FKRMC and FKRSH (comboBoxShijspf and
            // textBoxNsrsbm2).
            sb.Append("<SPRMC>" + PMXXUtil.EscapingXmlSpecialChar(comboBoxShijspf.Text) + "</SPRMC>");
            sb.Append("<SPRSH>" + textBoxNsrsbm2.Text + "</SPRSH>");
            sb.Append("<KPRMC>" + PMXXUtil.EscapingXmlSpecialChar(InvoiceCommomDatas.Nsrmc) + "</KPRMC>");
            sb.Append("<KPRSH>" + InvoiceCommomDatas.Nsrsbm + "</KPRSH>");
            sb.Append("<YSLJ>" + PMXXUtil.EscapingXmlSpecialChar(textBoxQiyd.Text) + "</YSLJ>");        //运输路径
            sb.Append("<YSHWXX>" + PMXXUtil.EscapingXmlSpecialChar(richTextBoxYunsxx.Text) + "</YSHWXX>");       //运输信息
            // labelHjje carries a leading currency sign, which Substring(1) drops: "￥123.40" gives
            // 123.40. A label that is not numeric after the first character throws
            // FormatException.
            sb.Append("<JE>" + decimal.Parse(this.labelHjje.Text.Substring(1)).ToString() + "</JE>");                     //合计金额

            // labelShuie holds a bare number with no currency sign, so it is parsed whole.
            sb.Append("<SE>" + decimal.Parse(this.labelShuie.Text).ToString() + "</SE>");                        //合计税额

            // The combo shows the tax rate as a percentage and the XML stores a fraction: "11"
            // becomes 0.11. SetInvoiceByLocalInfos multiplies by 100 to reverse this.
            sb.Append("<SL>" + (decimal.Parse(comboBoxShuiL.Text) / 100M).ToString() + "</SL>");

            // Like JE, the total including tax has its leading currency sign stripped before
            // parsing.
            sb.Append("<JSHJ>" + decimal.Parse(this.labelJiashjXX.Text.Substring(1)).ToString() + "</JSHJ>");

            // SKM is always written empty.
            sb.Append("<SKM></SKM>");

            sb.Append("<KPRXM>" + PMXXUtil.EscapingXmlSpecialChar(labelKaipr.Text) + "</KPRXM>");                        //开票人姓名

            // The issue time is the current local time at the moment the XML is built, formatted
            // as yyyyMMdd HH:mm:ss.
            sb.Append("<KPRQ>" + DateTime.Now.ToString("yyyyMMdd HH:mm:ss") + "</KPRQ>");      //开票日期
            sb.Append("<FHRXM>" + PMXXUtil.EscapingXmlSpecialChar(comboBoxFuhr.Text) + "</FHRXM>");      //复核人姓名
            sb.Append("<SKRXM>" + PMXXUtil.EscapingXmlSpecialChar(comboBoxShoukr.Text) + "</SKRXM>");
            sb.Append("<FPXE>" + InvoiceCommomDatas.Fapxe.ToString() + "</FPXE>");
            sb.Append("<YFPDM>" + InvoiceCommomDatas.YFapdm + "</YFPDM>");
            sb.Append("<YFPHM>" + InvoiceCommomDatas.YFaphm + "</YFPHM>");
            // TWBPBZ is "1" when TSTuiP is true and "0" otherwise.
            var temp = this.TSTuiP ? "1" : "0";
            sb.Append("<TWBPBZ>" + temp + "</TWBPBZ>");
            sb.Append("<KPLXID>" + InvoiceCommomDatas.Faplx + "</KPLXID>");               //开票类型ID

            // Only for Faplx 1 are the void time (current time) and the voider name added.
            if (InvoiceCommomDatas.Faplx == 1) //作废
            {
                sb.Append("<ZFRQ>" + DateTime.Now.ToString("yyyyMMdd HH:mm:ss") + "</ZFRQ>");
                sb.Append("<ZFRXM>" + PMXXUtil.EscapingXmlSpecialChar(InvoiceCommomDatas.Zuofrxm) + "</ZFRXM>");     //作废人
            }


            //税务机关
            if (labelShuiwjgjdm.Text.Length > 0 && this.labelShuiwjgjdm.Text.IndexOf('\n') > 0)
            {
                sb.Append("<SWJGDM>" + this.labelShuiwjgjdm.Text.Split('\n')[0] + "</SWJGDM>");
                sb.Append("<SWJGMC>" + PMXXUtil.EscapingXmlSpecialChar(this.labelShuiwjgjdm.Text.Split('\n')[1]) + "</SWJGMC>"); //税务机关名称
            }

            //备注
            sb.Append("<BZ1>" + PMXXUtil.EscapingXmlSpecialChar(textBoxBeiz1.Text) + "</BZ1>");
            sb.Append("<BZ2>" + PMXXUtil.EscapingXmlSpecialChar(textBoxBeiz2.Text) + "</BZ2>");
            sb.Append("<BZ3>" + PMXXUtil.EscapingXmlSpecialChar(textBoxBeiz3.Text) + "</BZ3>");
            sb.Append("<BZ4>" + PMXXUtil.EscapingXmlSpecialChar(textBoxBeiz4.Text) + "</BZ4>");
            sb.Append("<BZ5>" + PMXXUtil.EscapingXmlSpecialChar(textBoxBeiz5.Text) + "</BZ5>");

            if (this.gridView1.RowCount > 0)
            {
                // RecNum counts every dataTable row, including rows skipped below. HJJE is the raw
                // label text, currency sign included.
                sb.Append("<MX RecNum= \"" + this.dataTable.Rows.Count + "\" HJJE=\"" + this.labelHjje.Text + "\">");       //合计金额

                //明细行数

                string itemName;
                string jine;

                // Walks the grid's display text rather than dataTable. Rows with an empty name or
                // amount are skipped, but XH keeps the grid index + 1, so numbers can have gaps.
                for (int i = 0; i < this.gridView1.RowCount; i++)
                {
                    itemName = this.gridView1.GetRowCellDisplayText(i, this.gridColumnXMMC);
                    jine = this.gridView1.GetRowCellDisplayText(i, this.gridColumnJE);

                    if (itemName != string.Empty && jine != string.Empty)
                    {
                        // Each item is written with quantity SL fixed at 1, empty unit, price and
                        // note, and the amount normalised by FormatJineStr.
                        sb.Append("<Row XH=\"" + (i + 1).ToString() + "\" HPMC=\"" + PMXXUtil.EscapingXmlSpecialChar(itemName) + "\" JLDW=\"\" SL=\"1\" DJ=\"\" JE=\"" + FormatJineStr(jine) + "\" BZ=\"\"></Row>");
                    }
                }
            }
            else
                sb.Append("<MX RecNum= \"" + "0" + "\" HJJE=\"0.00\">");



            // Both branches leave MX open, so this one line closes MX and the root.
            sb.Append("</MX></SK_KPJL>");
            return sb.ToString();
        }

        /// <summary>
        /// 禁用操作界面控件
        /// </summary>
        public override void DisabledUIInputControl()
        {
            // Header inputs in panel3 are locked unless the control is in bTstuip mode and not
            // shown. Being shown locks them regardless of bTstuip.
            if (!bTstuip || this.bShown) //通用机打：非调票
            {
                foreach (Control c in panel3.Controls)
                {
                    if (c is ComboBox || c is TextBox)
                        c.Enabled = false;
                }
                richTextBoxYunsxx.Enabled = false;
                comboBoxShuiL.Enabled = false;
            }

            //不需要删除列，即直接不显示
            if ((InvoiceCommomDatas.Faplx != 0 && !bTstuip) || this.bShown)
            {
                // A VisibleIndex of -1 hides the delete column rather than removing it.
                gridColumnDel.VisibleIndex = -1;
            }

            // BZ1 is never editable here. BZ2 to BZ5 are editable only when Faplx is 2 and the
            // invoice is not just being shown.
            textBoxBeiz1.Enabled = false;
            textBoxBeiz2.Enabled = InvoiceCommomDatas.Faplx == 2 && !bShown;
            textBoxBeiz3.Enabled = InvoiceCommomDatas.Faplx == 2 && !bShown;
            textBoxBeiz4.Enabled = InvoiceCommomDatas.Faplx == 2 && !bShown;
            textBoxBeiz5.Enabled = InvoiceCommomDatas.Faplx == 2 && !bShown;

            comboBoxShoukr.Enabled = !bShown;
            comboBoxFuhr.Enabled = !bShown;

            // Item rows can be edited, and the new-item row appears, only in bTstuip mode.
            this.gridView1.OptionsBehavior.Editable = this.bTstuip;
            this.gridView1.OptionsView.ShowNewItemRow = this.bTstuip;
        }

        /// <summary>
        /// 清空界面控件
        /// </summary>
        public override void UpdateControlInfos()
        {
            // Header fields are cleared and re-enabled only when the invoice is not shown. The
            // steps below run in both cases.
            if (!IsShown)
            {
                foreach (Control c in panel3.Controls)
                {
                    if (c is ComboBox || c is TextBox)
                    {
                        if (c is ComboBox)
                            (c as ComboBox).Text = string.Empty;
                        if (c is TextBox)
                            (c as TextBox).Text = string.Empty;
                        c.Enabled = true;
                    }
                }
            }
            //发票项目可以编辑
            this.gridView1.OptionsBehavior.Editable = true;
            this.gridView1.OptionsView.ShowNewItemRow = true;

            richTextBoxYunsxx.Enabled = true;
            richTextBoxYunsxx.Text = string.Empty;
            comboBoxShuiL.Enabled = true;
            // Selecting the third tax rate entry is not kept across a reset; it goes back to the
            // first entry.
            if (comboBoxShuiL.SelectedIndex == 2)
                comboBoxShuiL.SelectedIndex = 0;



            // Totals go back to zero in the same formats the other methods use: currency sign on
            // the amount labels, none on the tax label.
            labelHjje.Text = "￥0.00";
            labelShuie.Text = "0.00";
            labelJiashj.Text = "ⓧ零元整";
            labelJiashjXX.Text = "￥0.00";

            //清空备注
            foreach (Control c in panelBeiZ.Controls)
            {
                if (c is TextBox)
                {
                    (c as TextBox).Text = string.Empty;
                    c.Enabled = true;
                }
            }


            comboBoxShoukr.Enabled = true;
            comboBoxShoukr.Text = string.Empty;
            comboBoxFuhr.Enabled = true;
            comboBoxFuhr.Text = string.Empty;

            // Clearing both tables makes them equal and empty, so NeedPromptOnClose then depends
            // only on NeedSave.
            dataTable.Clear();
            originalDataTable.Clear();

            this.comboBoxChengyr.Focus();

        }

        /// <summary>
        /// 复制一份最新发票列表曾数据到原始副本(新增发票操作)
        /// </summary>
        public override void SyncNewMxToOriginalTable()
        {
            base.SyncNewMxToOriginalTable();
            // DataTable.Copy takes schema and rows, so later grid edits to dataTable do not change
            // this snapshot.
            originalDataTable = dataTable.Copy();//保存原始的
        }

        /// <summary>
        /// 关闭时是否存在修改未保存数据
        /// </summary>
        /// <returns>有未修改保存的数据，返回true,否则false</returns>
        public override bool NeedPromptOnClose()
        {
            //为保证与原始数据行数相同，一定要移动焦点至最后一行
            if (this.gridView1.RowCount != ITEM_ROWS)
            {
                // When the grid does not hold ITEM_ROWS rows, focus goes to handle RowCount, one
                // past the last data row. Otherwise the ValidateRow handler is called directly on
                // the last row. Either way this runs before the tables are compared.
                this.gridView1.FocusedRowHandle = this.gridView1.RowCount;
            }
            else
            {
                this.gridView1_ValidateRow(this.gridView1, new DevExpress.XtraGrid.Views.Base.ValidateRowEventArgs(this.gridView1.RowCount - 1));
            }

            // A different row count counts as an unsaved change, with no need to compare cells.
            if (dataTable.Rows.Count != originalDataTable.Rows.Count)
                return true;

            DataRow updatedIssueItemInfos;
            DataRow originalIssueItemInfos;

            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                updatedIssueItemInfos = dataTable.Rows[i];
                originalIssueItemInfos = originalDataTable.Rows[i];

                // Cells are compared through ToString in row order, so a decimal 10 and a string
                // "10" count as equal. The first mismatch returns true.
                foreach (DataColumn dc in dataTable.Columns)
                {
                    //gridview中删除控件列DEL中内容一直为false,所以排除此列
                    if (dc.ColumnName != "DEL"&&updatedIssueItemInfos[dc.ColumnName].ToString() != originalIssueItemInfos[dc.ColumnName].ToString())
                        return true;
                }
            }

            //存在明细记录且需要保存时提示
            if (dataTable.Rows.Count > 0 || originalDataTable.Rows.Count > 0)
                if (NeedSave) return true;

            return false;
        }

        /// <summary>
        /// 实例化发票明细列表信息
        /// </summary>
        void InitialDataSource()
        {
            // Called to create the item table. XMMC and DEL are untyped and so hold strings; JE is
            // decimal, so a value assigned to it must convert to a decimal.
            dataTable = new DataTable();

            DataColumn xmmcColumn = new DataColumn("XMMC");
            DataColumn jeColumn = new DataColumn("JE", typeof(decimal));
            DataColumn delColumn = new DataColumn("DEL");
            dataTable.Columns.Add(xmmcColumn);
            dataTable.Columns.Add(jeColumn);
            dataTable.Columns.Add(delColumn);

            // The grid is bound to this table instance. Code that replaces dataTable rather than
            // clearing it would leave the grid on the old table.
            gridControl1.DataSource = dataTable;

            // Clone copies only the columns, so the snapshot starts empty, with the same schema.
            originalDataTable = dataTable.Clone();
        }

        /// <summary>
        /// 设置发票控件焦点(启动后焦点)
        /// </summary>
        public override void SetFocusControl()
        {
            // Only Faplx 2 and 0 move focus; any other value leaves focus where it is.
            if (InvoiceCommomDatas.Faplx == 2)
                textBoxBeiz2.Focus();
            else if (InvoiceCommomDatas.Faplx == 0)
                comboBoxChengyr.Focus();
        }

        /// <summary>
        /// 删除选择的发票项目
        /// </summary>
        public override void DeleteSelectedItem()
        {
            DeleteCurrentItem();
        }

        /// <summary>
        /// 根据传入的xml格式发票信息，对控件赋实际值
        /// </summary>
        /// <param name="xmlinfo"></param>
        public override void SetInvoiceByLocalInfos(string xmlinfo, short pmxxbb)
        {
            // Whitespace is preserved, so text is read as stored, and only CRLF pairs are stripped
            // below. Every tag read here must exist: a missing one makes SelectSingleNode return
            // null, and the InnerText access throws.
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.PreserveWhitespace = true;
            xmldoc.LoadXml(xmlinfo);

            XmlNode rootNode = xmldoc.DocumentElement;   //获取根节点


            // When pmxxbb is 0, the older tag names (CYR, SJSPF, YSDZ and so on) are read. Any
            // other value reads the names that GetInvoiceUIInfos writes.
            string nodeName = pmxxbb == 0 ? "CYR" : "SKRMC";

            comboBoxChengyr.Text = rootNode.SelectSingleNode(nodeName).InnerText.Replace("\r\n", "");

            nodeName = pmxxbb == 0 ? "CYRSH" : "SKRSH";
            textBoxNsrsbm1.Text = rootNode.SelectSingleNode(nodeName).InnerText.Replace("\r\n", "");

            nodeName = pmxxbb == 0 ? "SJSPF" : "SPRMC";
            comboBoxShijspf.Text = rootNode.SelectSingleNode(nodeName).InnerText.Replace("\r\n", "");


            nodeName = pmxxbb == 0 ? "SJSPFSH" : "SPRSH";
            textBoxNsrsbm2.Text = rootNode.SelectSingleNode(nodeName).InnerText.Replace("\r\n", "");

            nodeName = pmxxbb == 0 ? "SHR" : "SHRMC";
            comboBoxShouhr.Text = rootNode.SelectSingleNode(nodeName).InnerText.Replace("\r\n", "");

            textBoxNsrsbm3.Text = rootNode.SelectSingleNode("SHRSH").InnerText.Replace("\r\n", "");

            nodeName = pmxxbb == 0 ? "FHR" : "FHRMC";
            comboBoxFahr.Text = rootNode.SelectSingleNode(nodeName).InnerText.Replace("\r\n", "");

            textBoxNsrsbm4.Text = rootNode.SelectSingleNode("FHRSH").InnerText.Replace("\r\n", "");

            nodeName = pmxxbb == 0 ? "YSDZ" : "YSLJ";
            textBoxQiyd.Text = rootNode.SelectSingleNode(nodeName).InnerText.Replace("\r\n", "");

            richTextBoxYunsxx.Text = rootNode.SelectSingleNode("YSHWXX").InnerText.Replace("\r\n", "");

            comboBoxFuhr.Text = rootNode.SelectSingleNode("FHRXM").InnerText.Replace("\r\n", "");

            labelKaipr.Text = rootNode.SelectSingleNode("KPRXM").InnerText.Replace("\r\n", "");

            nodeName = pmxxbb == 0 ? "SKR" : "SKRXM";
            comboBoxShoukr.Text = rootNode.SelectSingleNode(nodeName).InnerText.Replace("\r\n", "");

            string sl = rootNode.SelectSingleNode("SL").InnerText.Replace("\r\n", "");
            // The stored fraction is turned back into the combo's percentage text: "0.11" becomes
            // 11, then "11". If that text is not an item, IndexOf gives -1 and the combo is left
            // with no selection.
            int shuil = (int)(decimal.Parse(sl) * 100);
            comboBoxShuiL.SelectedIndex =
              comboBoxShuiL.Items.IndexOf(shuil.ToString().ToString());

            // For Faplx 2, the issuer name comes from the common data instead of the XML. BZ1 is
            // rebuilt from the original invoice code and number.
            if (InvoiceCommomDatas.Faplx == 2 || InvoiceCommomDatas.Faplx == 2)
            {
                labelKaipr.Text = InvoiceCommomDatas.Kaiprxm;
                textBoxBeiz1.Text = "原发票代码：" + InvoiceCommomDatas.YFapdm + " 原发票号码：" + InvoiceCommomDatas.YFaphm;
            }

            // 备注
            XmlNode beizNode = pmxxbb == 0 ? rootNode.SelectSingleNode("BZ") : rootNode;
            // BZ1 is skipped for Faplx 2, so the text set above is not overwritten.
            if (InvoiceCommomDatas.Faplx != 2)
                textBoxBeiz1.Text = beizNode.SelectSingleNode("BZ1").InnerText.Replace("\r\n", "");
            textBoxBeiz2.Text = beizNode.SelectSingleNode("BZ2").InnerText.Replace("\r\n", "");
            textBoxBeiz3.Text = beizNode.SelectSingleNode("BZ3").InnerText.Replace("\r\n", "");
            textBoxBeiz4.Text = beizNode.SelectSingleNode("BZ4").InnerText.Replace("\r\n", "");
            textBoxBeiz5.Text = beizNode.SelectSingleNode("BZ5").InnerText.Replace("\r\n", "");

            XmlNode detailNode = rootNode.SelectSingleNode("MX");

            // Rows are appended to whatever dataTable already holds; the table is not cleared
            // first.
            foreach (XmlNode node in detailNode.SelectNodes("Row"))
            {
                DataRow dr = dataTable.NewRow();
                dr["XMMC"] = node.Attributes["HPMC"].Value.Replace("\r\n", "");
                string je = node.Attributes["JE"].Value.Replace("\r\n", "");
                // The JE attribute text is assigned to the decimal column, which converts it when
                // it is set.
                dr["JE"] = je;
                dataTable.Rows.Add(dr);
            }

            // The snapshot is taken after loading, so a later close prompt compares against the
            // loaded state. CountJine is then called with the rows in place.
            originalDataTable = dataTable.Copy();
            CountJine();
        }

        /// <summary>
        /// 此方法不支持调票，用于新开发票autoComplete=true
        /// </summary> 
        public override void SetInvoiceByDataSource(string fpdm, string fphm, string hymc, DataRow kpjlRow, DataRow[] xmmxRows)
        {
            textBoxFapdm.Text = fpdm;
            textBoxFaphm.Text = fphm;
            labelHangyfl.Text = hymc;
            labelKaiprq.Text = InvoiceCommomDatas.Kaiprq;
            // The carrier name and tax number come from the common data, not from kpjlRow.
            comboBoxChengyr.Text = InvoiceCommomDatas.Nsrmc;
            textBoxNsrsbm1.Text = InvoiceCommomDatas.Nsrsbm;
            comboBoxShijspf.Text = kpjlRow["SPFMC"].ToString();
            textBoxNsrsbm2.Text = kpjlRow["SPFSH"].ToString();
            comboBoxShouhr.Text = kpjlRow["SHRMC"].ToString();
            textBoxNsrsbm3.Text = kpjlRow["SHRSH"].ToString();
            comboBoxFahr.Text = kpjlRow["FHRMC"].ToString();
            textBoxNsrsbm4.Text = kpjlRow["FHRSH"].ToString();
            textBoxQiyd.Text = kpjlRow["YSLJ"].ToString();
            richTextBoxYunsxx.Text = kpjlRow["YSHWXX"].ToString();

            // The rate is cut at the decimal point before it goes into the combo: "11.00" becomes
            // "11".
            string shuil = kpjlRow["SL"].ToString();
            if (shuil.IndexOf(".") > -1)
                shuil = shuil.Substring(0, shuil.IndexOf('.'));
            comboBoxShuiL.Text = shuil;

            textBoxBeiz1.Text = kpjlRow["BZ1"].ToString();
            textBoxBeiz2.Text = kpjlRow["BZ2"].ToString();
            textBoxBeiz3.Text = kpjlRow["BZ3"].ToString();
            textBoxBeiz4.Text = kpjlRow["BZ4"].ToString();
            textBoxBeiz5.Text = kpjlRow["BZ5"].ToString();
            comboBoxFuhr.Text = kpjlRow["FHRXM"].ToString();
            // The payee combo is filled from the FKRXM column.
            comboBoxShoukr.Text = kpjlRow["FKRXM"].ToString();

            // Item rows are replaced by xmmxRows. originalDataTable is left as it was.
            this.dataTable.Clear();

            DataRow xmdr;
            foreach (DataRow dr in xmmxRows)
            {
                xmdr = dataTable.NewRow();
                xmdr["XMMC"] = dr["XMMC"];
                xmdr["JE"] = dr["JE"];
                dataTable.Rows.Add(xmdr);
            }
            CountJine();
        }

        /// <summary>
        /// 根据传入的xml格式发票信息，对控件赋实际值
        /// </summary>
        public override void SetInvoiceForShown(string xmlinfo, short pmxxbb)
        {
            // Same tag selection as SetInvoiceByLocalInfos, but text is kept as stored, with no
            // CRLF stripping. Totals are read from the XML instead of being recomputed.
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.PreserveWhitespace = true;
            xmldoc.LoadXml(xmlinfo);

            XmlNode rootNode = xmldoc.DocumentElement;   //获取根节点

            string nodeName = pmxxbb == 0 ? "CYR" : "SKRMC";

            comboBoxChengyr.Text = rootNode.SelectSingleNode(nodeName).InnerText;

            nodeName = pmxxbb == 0 ? "CYRSH" : "SKRSH";

            textBoxNsrsbm1.Text = rootNode.SelectSingleNode(nodeName).InnerText;

            nodeName = pmxxbb == 0 ? "SJSPF" : "SPRMC";

            comboBoxShijspf.Text = rootNode.SelectSingleNode(nodeName).InnerText;

            nodeName = pmxxbb == 0 ? "SJSPFSH" : "SPRSH";
            textBoxNsrsbm2.Text = rootNode.SelectSingleNode(nodeName).InnerText;

            nodeName = pmxxbb == 0 ? "SHR" : "SHRMC";
            comboBoxShouhr.Text = rootNode.SelectSingleNode(nodeName).InnerText;

            textBoxNsrsbm3.Text = rootNode.SelectSingleNode("SHRSH").InnerText;

            nodeName = pmxxbb == 0 ? "FHR" : "FHRMC";
            comboBoxFahr.Text = rootNode.SelectSingleNode(nodeName).InnerText;

            textBoxNsrsbm4.Text = rootNode.SelectSingleNode("FHRSH").InnerText;

            nodeName = pmxxbb == 0 ? "YSDZ" : "YSLJ";
            textBoxQiyd.Text = rootNode.SelectSingleNode(nodeName).InnerText;

            richTextBoxYunsxx.Text = rootNode.SelectSingleNode("YSHWXX").InnerText;

            string shuil = rootNode.SelectSingleNode("SL").InnerText;
            int shuil1 = (int)(decimal.Parse(shuil) * 100);
            comboBoxShuiL.SelectedIndex =
              comboBoxShuiL.Items.IndexOf(shuil1.ToString().ToString());


            // The currency sign is added back here because GetInvoiceUIInfos wrote JE and JSHJ
            // without it.
            labelHjje.Text = "￥" + rootNode.SelectSingleNode("JE").InnerText;

            labelShuie.Text = rootNode.SelectSingleNode("SE").InnerText;

            string jshj = rootNode.SelectSingleNode("JSHJ").InnerText;
            labelJiashjXX.Text = "￥" + jshj;
            string jshjStr = "ⓧ";
            // A negative total is shown as a prefix plus the absolute amount: "-12.50" becomes the
            // negative marker followed by ConvertNumToRMB.CmycurD(12.50).
            if (jshj.StartsWith("-"))
            {
                jshj = jshj.Substring(1);
                jshjStr += "负";
            }
            labelJiashj.Text = jshjStr + ConvertNumToRMB.CmycurD(decimal.Parse(jshj));

            comboBoxFuhr.Text = rootNode.SelectSingleNode("FHRXM").InnerText;

            labelKaipr.Text = rootNode.SelectSingleNode("KPRXM").InnerText;

            nodeName = pmxxbb == 0 ? "SKR" : "SKRXM";
            comboBoxShoukr.Text = rootNode.SelectSingleNode(nodeName).InnerText;


            //备注
            XmlNode beizNode = pmxxbb == 0 ? rootNode.SelectSingleNode("BZ") : rootNode;
            textBoxBeiz1.Text = beizNode.SelectSingleNode("BZ1").InnerText;
            textBoxBeiz2.Text = beizNode.SelectSingleNode("BZ2").InnerText;
            textBoxBeiz3.Text = beizNode.SelectSingleNode("BZ3").InnerText;
            textBoxBeiz4.Text = beizNode.SelectSingleNode("BZ4").InnerText;
            textBoxBeiz5.Text = beizNode.SelectSingleNode("BZ5").InnerText;


            XmlNode detailNode = rootNode.SelectSingleNode("MX");

            // Unlike SetInvoiceByLocalInfos, the table is cleared first. Amounts go through
            // FormatJineStr. The snapshot and CountJine are not touched.
            dataTable.Clear();
            foreach (XmlNode node in detailNode.SelectNodes("Row"))
            {
                DataRow dr = dataTable.NewRow();
                dr["XMMC"] = node.Attributes["HPMC"].Value;
                string je = FormatJineStr(node.Attributes["JE"].Value);
                dr["JE"] = je;
                this.dataTable.Rows.Add(dr);
            }
        }

        /// <summary>
        /// 设置发票操作所需的共用数据
        /// </summary>
        /// <param name="invoiceCommomDatas"></param>
        public override void SetInvoiceCommomDatas(InvoiceCommonDatas invoiceCommomDatas)
        {
            // The base call comes first, and every InvoiceCommomDatas read below comes after it.
            base.SetInvoiceCommomDatas(invoiceCommomDatas);

            textBoxFapdm.Text = InvoiceCommomDatas.Fapdm;
            textBoxFaphm.Text = InvoiceCommomDatas.Faphm;
            labelKaiprq.Text = InvoiceCommomDatas.Kaiprq;
            labelKaipr.Text = InvoiceCommomDatas.Kaiprxm;

            // In bTstuip mode, BZ1 gets the original invoice code and number and is made
            // read-only, so it cannot be typed over.
            if (bTstuip)
            {
                textBoxBeiz1.Text = "原发票代码：" + InvoiceCommomDatas.YFapdm + "原发票号码：" + InvoiceCommomDatas.YFaphm;
                //调票，备注1只读
                this.textBoxBeiz1.ReadOnly = true;
            }
        }
        #endregion

    }
}
