using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Selvoza.Common.InvoiceJTYSY;
using Selvoza.Common.App.Entities;
using Selvoza.Common.App.Util;
using Selvoza.Data;
using Selvoza.Lib;

namespace Selvoza.Common.InvoiceJTYSY
{
    /// <summary>
    /// 货物运输业增值税计算机发票开票UC
    /// </summary>
    public partial class UserControlInvoiceJTYSY : UserControlInvioce
    {
        #region 公共数据方法重写
        /// <summary>
        /// Replaces the item list that the grid combo offers. The combo is cleared even when the
        /// new array is null or empty. The array passed in is sorted in place before it is added.
        /// </summary>
        public override void SetItemInfos(ClassItemInfo[] iteminfos)
        {
            this.itemInfos = iteminfos;
            if (repositoryItemComboBox1.Items.Count > 0)
                repositoryItemComboBox1.Items.Clear();
            if (iteminfos != null && iteminfos.Length > 0)
            {
                this.SortArrayHPByMcpysx(this.itemInfos);
                repositoryItemComboBox1.Items.AddRange(itemInfos);
            }
        }
        
        /// <summary>
        /// Fills the four party combos. Only the carrier combo gets the current taxpayer, added
        /// first and preselected at index 0. The other three contain just the supplied clients,
        /// sorted in place.
        /// </summary>
        public override void SetClientInfos(ClassClientInfo[] clientinfos)
        {
            comboBoxChengyr.Items.Clear();
            comboBoxShijspf.Items.Clear();
            comboBoxFahr.Items.Clear();
            comboBoxShouhr.Items.Clear();
            // The taxpayer entry needs its own pinyin key, because it is not part of the sorted
            // client array.
            ClassClientInfo nsrClientInfo = new ClassClientInfo(this.Manager.NSRMC, this.Manager.NSRSBM);
            nsrClientInfo.Mcpysx = HZPY.ConvertToPYSX(this.Manager.NSRMC);
            comboBoxChengyr.Items.Add(nsrClientInfo);
            this.clientInfos = clientinfos;
            if (this.clientInfos != null && this.clientInfos.Length > 0)
            {
                this.SortArrayKHByMcpysx(this.clientInfos);                
                foreach (ClassClientInfo item in this.clientInfos)
                {
                    comboBoxChengyr.Items.Add(item);
                    comboBoxShijspf.Items.Add(item);
                    comboBoxFahr.Items.Add(item);
                    comboBoxShouhr.Items.Add(item);
                }
            }
            comboBoxChengyr.SelectedIndex = 0;
            // The carrier's tax ID is reset to the application's own, to match the preselected
            // carrier.
            textBoxNsrsbm1.Text = Selvoza.Data.ApplicationManager.Instance.NSRSBM;
        }

        /// <summary>
        /// A null or empty list leaves both signer combos as they were. Otherwise both combos
        /// receive the same names.
        /// </summary>
        public override void SetKaprInfos(string[] kprinfos)
        {
            if (kprinfos != null && kprinfos.Length > 0)
            {
                comboBoxShoukr.Items.Clear();
                comboBoxFuhr.Items.Clear();
                foreach (string item in kprinfos)
                {
                    comboBoxShoukr.Items.Add(item);
                    comboBoxFuhr.Items.Add(item);
                }
            }
        }
        #endregion

        #region 发票数据打印重写
        /// <summary>
        /// Prints the whole invoice onto g. Any exception is caught and shown as a message, so a
        /// failed draw leaves the page partly printed rather than throwing.
        /// </summary>
        public override void SetInvoiceData(Graphics g)
        {
            try
            {
                LoadPrintConfig();
                // The row counters are reset to 1 on every print, so each page starts from the
                // single-line layout before the ChangePosition calls adjust it.
                rowChengyr = 1;
                rowShijspf = 1;
                rowShouhr = 1;
                rowFahr = 1;
                rowQiyd = 1;
                // When the remark block is hidden, its print height is recounted before any
                // position is used.
                if (!beizShowed)
                    ReCountPrintBeiZHeigh();
                string strPrint = string.Empty;
                Pen solidPen = new Pen(System.Drawing.Color.Black, 0.20F);
                //开票日期
                strPrint = labelKaiprq.Text;
                g.DrawString(strPrint, PMInfoValueFont, BlackBlush, kaiprqLeft, kaiprqTop);
                //行业类别
                strPrint = labelHangyfl.Text;
                g.DrawString(strPrint, PMInfoValueFont, BlackBlush, hangylbLeft, hangylbTop);
                //承运人：
                strPrint = "承  运  人: ";
                g.DrawString(strPrint, PMInfoFont, BlackBlush, chengyrLeft, chengyrTop);
                float filedWidth = CountFiledValueWidth(g, strPrint, PMInfoFont);
                strPrint = comboBoxChengyr.Text;
                // Long names wrap, and the rectangle grows by fontHeight for every row beyond the
                // first.
                int cyrRows = UserControlInvioce.CountRowsByFiledWidth(strPrint, headNRTextLenght);
                g.DrawString(strPrint, PMInfoValueFont, BlackBlush,
                    new RectangleF(chengyrLeft + filedWidth, chengyrTop, chengyrWidth - filedWidth, chengyrHeigh + (cyrRows - 1) * fontHeight));
                //位置信息重设
                this.ChangePosition("cyr", cyrRows);
                //纳税人识别码
                strPrint = "纳税人识别码: ";
                g.DrawString(strPrint, PMInfoFont, BlackBlush, nsrsbm1Left, nsrsbm1Top);
                filedWidth = CountFiledValueWidth(g, strPrint, PMInfoFont);
                strPrint = textBoxNsrsbm1.Text;
                g.DrawString(strPrint, PMInfoValueFont, BlackBlush, nsrsbm1Left + filedWidth, nsrsbm1Top);
                g.DrawLine(solidPen, leftMargin, shijspfTop - 1, leftMargin + printWidth, shijspfTop - 1);
                //实际受票方：
                strPrint = "实际受票方: ";
                g.DrawString(strPrint, PMInfoFont, BlackBlush, shijspfLeft, shijspfTop);
                filedWidth = CountFiledValueWidth(g, strPrint, PMInfoFont);
                strPrint = comboBoxShijspf.Text;
                int shijspfRows = UserControlInvioce.CountRowsByFiledWidth(strPrint, headNRTextLenght);
                g.DrawString(strPrint, PMInfoValueFont, BlackBlush,
                    new RectangleF(shijspfLeft + filedWidth, shijspfTop, shijspfWidth - filedWidth, shijspfHeigh + (shijspfRows - 1) * fontHeight));
                //纳税人识别码
                this.ChangePosition("spf", shijspfRows);
                strPrint = "纳税人识别码: ";
                g.DrawString(strPrint, PMInfoFont, BlackBlush, nsrsbm2Left, nsrsbm2Top);
                filedWidth = CountFiledValueWidth(g, strPrint, PMInfoFont);
                strPrint = textBoxNsrsbm2.Text;
                g.DrawString(strPrint, PMInfoValueFont, BlackBlush, nsrsbm2Left + filedWidth, nsrsbm2Top);
                g.DrawLine(solidPen, leftMargin, shouhrTop - 1, leftMargin + printWidth, shouhrTop - 1);
                //收货人：
                strPrint = "收  货  人: ";
                g.DrawString(strPrint, PMInfoFont, BlackBlush, shouhrLeft, shouhrTop);
                filedWidth = CountFiledValueWidth(g, strPrint, PMInfoFont);
                strPrint = comboBoxShouhr.Text;
                int shouhrRows = UserControlInvioce.CountRowsByFiledWidth(strPrint, headNRTextLenght);
                g.DrawString(strPrint, PMInfoValueFont, BlackBlush, new RectangleF(shouhrLeft + filedWidth, shouhrTop, shouhrWidth - filedWidth, shouhrHeigh + (shouhrRows - 1) * fontHeight));
                this.ChangePosition("shr", shouhrRows);
                //纳税人识别码
                strPrint = "纳税人识别码: ";
                g.DrawString(strPrint, PMInfoFont, BlackBlush, nsrsbm3Left, nsrsbm3Top);
                filedWidth = CountFiledValueWidth(g, strPrint, PMInfoFont);
                strPrint = textBoxNsrsbm3.Text;
                g.DrawString(strPrint, PMInfoValueFont, BlackBlush, nsrsbm3Left + filedWidth, nsrsbm3Top);
                g.DrawLine(solidPen, leftMargin, fahrTop - 1, leftMargin + printWidth, fahrTop - 1);
                //发货人：
                strPrint = "发  货  人: ";
                g.DrawString(strPrint, PMInfoFont, BlackBlush, fahrLeft, fahrTop);
                filedWidth = CountFiledValueWidth(g, strPrint, PMInfoFont);
                strPrint = comboBoxFahr.Text;
                int fahrRows = UserControlInvioce.CountRowsByFiledWidth(strPrint, headNRTextLenght);
                g.DrawString(strPrint, PMInfoValueFont, BlackBlush,
                    new RectangleF(fahrLeft + filedWidth, fahrTop, fahrWidth - filedWidth, fahrHeigh + (fahrRows - 1) * fontHeight));
                this.ChangePosition("fhr", fahrRows);
                //纳税人识别号
                strPrint = "纳税人识别码: ";
                g.DrawString(strPrint, PMInfoFont, BlackBlush, nsrsbm4Left, nsrsbm4Top);
                filedWidth = CountFiledValueWidth(g, strPrint, PMInfoFont);
                strPrint = textBoxNsrsbm4.Text;
                g.DrawString(strPrint, PMInfoValueFont, BlackBlush, nsrsbm4Left + filedWidth, nsrsbm4Top);
                g.DrawLine(solidPen, leftMargin, qiydTop - 1, leftMargin + printWidth, qiydTop - 1);
                //起运地、经由、到达地：
                strPrint = "起运地、经由、到达地: ";
                g.DrawString(strPrint, PMInfoFont, BlackBlush, qiydLeft, qiydTop);
                filedWidth = CountFiledValueWidth(g, strPrint, PMInfoFont);
                strPrint = textBoxQiyd.Text;
                // The route uses a fixed wrap width of 50 instead of headNRTextLenght.
                int qiydRows = UserControlInvioce.CountRowsByFiledWidth(strPrint, 50);
                g.DrawString(strPrint, PMInfoValueFont, BlackBlush,
                    new RectangleF(qiydLeft + filedWidth, qiydTop, qiydWidth - filedWidth, qiydHeigh + (qiydRows - 1) * fontHeight));
                this.ChangePosition("ralnevio", qiydRows);
                g.DrawLine(solidPen, leftMargin, feiyxmjjeTop - 1, leftMargin + printWidth, feiyxmjjeTop - 1);
                //费用项目及金额：
                strPrint = "费 用 项 目 及 金 额";
                float strHigh = CountFiledValueHeight(g, strPrint, PMInfoFont);
                g.DrawString(strPrint, PMInfoFont, Brushes.Black,
                    feiyxmjjeLeft, feiyxmjjeTop + (feiyxmjjeHeigh - strHigh) / 2,
                    new StringFormat(StringFormatFlags.DirectionVertical));
                // The vertical caption column is 4.5 wide. The divider runs from the section top
                // down to the totals line.
                g.DrawLine(solidPen, feiyxmjjeLeft + 4.5f, feiyxmjjeTop - 1, feiyxmjjeLeft + 4.5f, hejjeTop - 1);
                //项目及金额
                PrintFeiyxmjJe(g);
                //运输货物信息
                strPrint = "运 输 货 物 信 息";
                strHigh = CountFiledValueHeight(g, strPrint, PMInfoFont);
                g.DrawLine(solidPen, yunshwxxLeft - 0.5f, yunshwxxTop - 1, yunshwxxLeft - 0.5f, hejjeTop - 1);
                g.DrawString(strPrint, PMInfoFont, Brushes.Black,
                    yunshwxxLeft, yunshwxxTop + (yunshwxxHeigh - strHigh) / 2,
                    new StringFormat(StringFormatFlags.DirectionVertical));
                g.DrawLine(solidPen, yunshwxxLeft + 4.5f, yunshwxxTop - 1, yunshwxxLeft + 4.5f, hejjeTop - 1);
                
                strPrint = richTextBoxYunsxx.Text;
                g.DrawString(strPrint, PMInfoValueFont, BlackBlush,
                    new RectangleF(yunshwxxLeft + 4, yunshwxxTop - 0.5f, yunshwxxWidth, yunshwxxHeigh - 1.5f));
                g.DrawLine(solidPen, leftMargin, hejjeTop - 1, leftMargin + printWidth, hejjeTop - 1);
                //合计金额：
                strPrint = "合计金额 ";
                g.DrawString(strPrint, PMInfoFont, BlackBlush, hejjeLeft, hejjeTop);
                filedWidth = CountFiledValueWidth(g, strPrint, PMInfoFont);
                strPrint = labelHjje.Text;
                g.DrawString(strPrint, PMInfoValueFont, BlackBlush, hejjeLeft + filedWidth, hejjeTop);
                //税率 
                strPrint = "税率 ";
                g.DrawString(strPrint, PMInfoFont, BlackBlush, shuilLeft, shuilTop);
                filedWidth = CountFiledValueWidth(g, strPrint, PMInfoFont);
                strPrint = comboBoxShuiL.Text + "%";
                g.DrawString(strPrint, PMInfoValueFont, BlackBlush, shuilLeft + filedWidth, shuilTop);
                //税额 
                strPrint = "税额 ";
                g.DrawString(strPrint, PMInfoFont, BlackBlush, shuieLeft, shuieTop);
                filedWidth = CountFiledValueWidth(g, strPrint, PMInfoFont);
                strPrint = labelShuie.Text;
                g.DrawString(strPrint, PMInfoValueFont, BlackBlush, shuieLeft + filedWidth, shuieTop);
                g.DrawLine(solidPen, leftMargin, jiaghjDXTop - 1, leftMargin + printWidth, jiaghjDXTop - 1);
                //价税合计（大写）
                strPrint = "价税合计（大写） ";
                g.DrawString(strPrint, PMInfoFont, BlackBlush, jiaghjDXLeft, jiaghjDXTop);
                filedWidth = CountFiledValueWidth(g, strPrint, PMInfoFont);
                strPrint = labelJiashj.Text;
                g.DrawString(strPrint, PMInfoValueFont, BlackBlush, jiaghjDXLeft + filedWidth, jiaghjDXTop);
                //（小写）
                strPrint = "（小写） ";
                g.DrawString(strPrint, PMInfoFont, BlackBlush, jiaghjXXLeft, jiaghjXXTop);
                filedWidth = CountFiledValueWidth(g, strPrint, PMInfoFont);
                strPrint = labelJiashjXX.Text;
                g.DrawString(strPrint, PMInfoValueFont, BlackBlush, jiaghjXXLeft + filedWidth, jiaghjXXTop);
                //主管税务机关及代码
                g.DrawLine(solidPen, leftMargin, zhugswjgdmTop - 0.5f, leftMargin + printWidth, zhugswjgdmTop - 0.5f);
                strPrint = "主管税务机关及代码";
                // With the remark block shown, the tax office caption is a narrow column and its
                // value may keep line breaks. Otherwise the caption gets an 18-wide column and the
                // newlines are removed so the value fits one band.
                if (beizShowed)
                {
                    g.DrawString(strPrint, PMInfoFont, Brushes.Black,
                        zhugswjgdmLeft, zhugswjgdmTop,
                        new StringFormat(StringFormatFlags.DirectionVertical));
                    g.DrawLine(solidPen, zhugswjgdmLeft + 4.5f, zhugswjgdmTop - 0.5f, zhugswjgdmLeft + 4.5f, shoukrTop - 1);
                    strPrint = labelShuiwjgjdm.Text;
                    g.DrawString(strPrint, PMInfoValueFont, BlackBlush,
                        new RectangleF(zhugswjgdmLeft + 8, zhugswjgdmTop + 1, zhugswjgdmWidth - 8, zhugswjgdmHeigh - 2));
                }
                else
                {
                    g.DrawString(strPrint, PMInfoFont, Brushes.Black, new RectangleF(zhugswjgdmLeft, zhugswjgdmTop - 0.5f, 18, zhugswjgdmHeigh),
                        new StringFormat(StringFormatFlags.DirectionVertical));
                    g.DrawLine(solidPen, zhugswjgdmLeft + 18, zhugswjgdmTop - 0.5f, zhugswjgdmLeft + 18, shoukrTop - 1);
                    strPrint = labelShuiwjgjdm.Text.Replace("\n", "");
                    g.DrawString(strPrint, PMInfoValueFont, BlackBlush,
                        new RectangleF(zhugswjgdmLeft + 18, zhugswjgdmTop, zhugswjgdmWidth - 18, zhugswjgdmHeigh - 1));
                }
                //备注
                if (beizShowed)
                {
                    strPrint = "备         注";
                    strHigh = CountFiledValueHeight(g, strPrint, PMInfoFont);
                    g.DrawString(strPrint, PMInfoFont, Brushes.Black,
                        beizLeft, beizTop + (beizHeigh - strHigh) / 2,
                        new StringFormat(StringFormatFlags.DirectionVertical));
                }
                else
                {
                    strPrint = "备注";
                    g.DrawString(strPrint, PMInfoFont, Brushes.Black, beizLeft, beizTop - 0.5f,
                        new StringFormat(StringFormatFlags.DirectionVertical));
                }
                g.DrawLine(solidPen, beizLeft - 0.5f, beizTop - 0.5f, beizLeft - 0.5f, shoukrTop - 1);
                g.DrawLine(solidPen, beizLeft + 4.5f, beizTop - 0.5f, beizLeft + 4.5f, shoukrTop - 1);
                //备注1----------
                float strBeiz2Y = beizHeigh / 5;
                strPrint = textBoxBeiz1.Text;
                g.DrawString(strPrint, PMInfoValueFont, Brushes.Black,
                    new RectangleF(beizLeft + 5, beizTop + 0.8f, beizWidth - 2, 4));
                //备注2---------
                if (beizShowed)
                {
                    strPrint = textBoxBeiz2.Text;
                    g.DrawString(strPrint, PMInfoValueFont, Brushes.Black,
                        new RectangleF(beizLeft + 5, beizTop + strBeiz2Y + 0.8f, beizWidth - 1, 4));
                    //备注3---------
                    strPrint = textBoxBeiz3.Text;
                    g.DrawString(strPrint, PMInfoValueFont, Brushes.Black,
                        new RectangleF(beizLeft + 5, beizTop + strBeiz2Y * 2 + 0.8f, beizWidth - 1, 4));
                    //备注4---------
                    strPrint = textBoxBeiz4.Text;
                    g.DrawString(strPrint, PMInfoValueFont, Brushes.Black,
                        new RectangleF(beizLeft + 5, beizTop + strBeiz2Y * 3 + 0.8f, beizWidth - 1, 4));
                    //备注5---------
                    strPrint = textBoxBeiz5.Text;
                    g.DrawString(strPrint, PMInfoValueFont, Brushes.Black,
                    new RectangleF(beizLeft + 5, beizTop + strBeiz2Y * 4 + 0.8f, beizWidth - 1, 4));
                }
                // The limit text is built from Fapxe written in capital RMB form, with "整"
                // removed. It is right-aligned inside the remark box and placed 2 below the start
                // of the fifth band.
                string strChaoepaxdx = ConvertNumToRMB.CmycurD(InvoiceCommomDatas.Fapxe);
                strPrint = string.Format("超{0}无效", strChaoepaxdx).Replace("整", "");
                //得到字符宽度
                filedWidth = CountFiledValueWidth(g, strPrint, PMInfoFont);
                g.DrawString(strPrint, PMInfoValueFont, Brushes.Black, beizLeft + (beizWidth - filedWidth), beizTop + (strBeiz2Y * 4 + 2));
                //超额提示写在备注底部
                g.DrawLine(solidPen, beizLeft + beizWidth - 0.5f, beizTop - 0.5f, beizLeft + beizWidth - 0.5f, shoukrTop - 1);
                if (beizShowed)
                {
                    strPrint = "机 打 信 息";
                    strHigh = CountFiledValueHeight(g, strPrint, PMInfoFont);
                    g.DrawString(strPrint, PMInfoFont, Brushes.Black,
                        beizLeft + beizWidth, beizTop + (beizHeigh - strHigh) / 2,
                        new StringFormat(StringFormatFlags.DirectionVertical));
                    g.DrawLine(solidPen, beizLeft + beizWidth + 4.5f, beizTop - 0.5f, beizLeft + beizWidth + 4.5f, shoukrTop - 1);
                }
                else
                {
                    strPrint = "机打信息";
                    g.DrawString(strPrint, PMInfoFont, Brushes.Black, new RectangleF(beizLeft + beizWidth, beizTop - 0.5f, 10, beizHeigh),
                        new StringFormat(StringFormatFlags.DirectionVertical));
                    g.DrawLine(solidPen, beizLeft + beizWidth + 8, beizTop - 1, beizLeft + beizWidth + 8, shoukrTop - 1);
                }
                // The machine-printed code and number are drawn last in the side column, on two
                // lines 4 apart.
                PrintBeiz(g);
                g.DrawLine(solidPen, leftMargin, shoukrTop - 1, leftMargin + printWidth, shoukrTop - 1);
                //收款人
                strPrint = "收款人: ";
                g.DrawString(strPrint, PMInfoFont, BlackBlush, shoukrLeft, shoukrTop);
                filedWidth = CountFiledValueWidth(g, strPrint, PMInfoFont);
                strPrint = comboBoxShoukr.Text;
                g.DrawString(strPrint, PMInfoValueFont, BlackBlush, shoukrLeft + filedWidth, shoukrTop);
                //复核人
                strPrint = "复核人: ";
                g.DrawString(strPrint, PMInfoFont, BlackBlush, fuhrLeft, fuhrTop);
                filedWidth = CountFiledValueWidth(g, strPrint, PMInfoFont);
                strPrint = comboBoxFuhr.Text;
                g.DrawString(strPrint, PMInfoValueFont, BlackBlush, fuhrLeft + filedWidth, fuhrTop);
                //开票人
                strPrint = "开票人: ";
                g.DrawString(strPrint, PMInfoFont, BlackBlush, kaiprLeft, kaiprTop);
                filedWidth = CountFiledValueWidth(g, strPrint, PMInfoFont);
                strPrint = labelKaipr.Text;
                g.DrawString(strPrint, PMInfoValueFont, BlackBlush, kaiprLeft + filedWidth, kaiprTop);
                //承运人(章)
                strPrint = "承运人（章） ";
                g.DrawString(strPrint, PMInfoFont, BlackBlush, chengyrZLeft, chengyrZTop);
                solidPen.Dispose();
            }
            catch (Exception ex)
            {
                StaticLib.PromptMsg(ex.Message);
            }
        }

        /// <summary>
        /// Draws the fee item rows in the fee box. A row is skipped unless both its item name and
        /// its amount are non-empty, and skipped rows do not use up vertical space.
        /// </summary>
        private void PrintFeiyxmjJe(Graphics g)
        {
            // This sample string reserves the amount column width, measured in the value font plus
            // 4. Names are clipped to the space left of that column.
            string xmStr = "00000000.00";
            float maxJeWidth = CountFiledValueWidth(g, xmStr, PMInfoValueFont) + 4;
            g.DrawString("项  目", PMInfoValueFont, Brushes.Black, feiyxmjjeLeft + 28, feiyxmjjeTop + 0.5f);
            g.DrawString("金  额", PMInfoValueFont, BlackBlush, feiyxmjjeLeft + feiyxmjjeWidth - maxJeWidth + 6, feiyxmjjeTop + 0.5f);
            if (gridView1.RowCount > 0)
            {
                float maxWidth = feiyxmjjeWidth - 8;
                float maxHeigh = feiyxmjjeHeigh - 2;
                int linhgt = PMInfoValueFont.Height;
                // Rows start 4.5 below the box top and advance by 4 each. Drawing stops once the
                // offset reaches the box height minus 2. For example, a height of 20 gives rows at
                // 4.5, 8.5, 12.5 and 16.5, then stops at 20.5.
                float jytop = 4.5f;
                for (int i = 0; i < gridView1.RowCount; i++)
                {
                    string xmDesc = gridView1.GetRowCellDisplayText(i, gridColumnXMMC);
                    string je = gridView1.GetRowCellDisplayText(i, gridColumnJE);
                    if (xmDesc != string.Empty && je != string.Empty)
                    {
                        xmStr = xmDesc;
                        g.DrawString(xmStr, PMInfoValueFont, BlackBlush,
                            new RectangleF(feiyxmjjeLeft + 4, feiyxmjjeTop + jytop, feiyxmjjeWidth - maxJeWidth - 4, 4));
                        //项目金额
                        xmStr = FormatJineStr(je);
                        // The amount is right-aligned by measuring its formatted width against the
                        // right edge of the box.
                        float jeWidth = CountFiledValueWidth(g, xmStr, PMInfoValueFont);

                        g.DrawString(xmStr, PMInfoValueFont, BlackBlush,
                           new RectangleF(feiyxmjjeLeft + feiyxmjjeWidth - jeWidth, feiyxmjjeTop + jytop, maxJeWidth, 4));
                        jytop += 4;
                        if (jytop >= maxHeigh)
                            return;
                    }
                }
            }
        }

        /// <summary>
        /// Prints the invoice code Fapdm and number Faphm in the header font, offset 8 from the
        /// column's left edge.
        /// </summary>
        private void PrintBeiz(Graphics g)
        {
            //机打代码：
            string strPrint = "机打代码 " + InvoiceCommomDatas.Fapdm;
            g.DrawString(strPrint, PMInfoHTFont, Brushes.Black, beizFZLeft + 8, beizFZTop);
            //机打号码：
            strPrint = "机打号码 " + InvoiceCommomDatas.Faphm;
            g.DrawString(strPrint, PMInfoHTFont, Brushes.Black, beizFZLeft + 8, beizFZTop + 4);
        }
        #endregion
        #region 发票录入检验重写
        //发票信息检验
        public override bool CheckingInvoiceData(bool isOnPrint)
        {
            // When Faplx is 2, all the required-field and tax ID checks below are bypassed. Only
            // the fee, amount and party-name rules further down still apply.
            bool isthfp = InvoiceCommomDatas.Faplx == 2;
            if (!isthfp && comboBoxChengyr.Text.Trim() == string.Empty)
            {
                StaticLib.PromptMsg("“承运人”名称未填写！");
                comboBoxChengyr.Focus();
                return false;
            }
            else if (!isthfp && !InvoiceDataVerification.NsrsbmVerification(textBoxNsrsbm1.Text))
            {
                StaticLib.PromptMsg("“承运人的纳税人识别号（证件号）录入错误，请重新输入！");
                textBoxNsrsbm1.Focus();
                return false;
            }
            if (!isthfp && comboBoxShijspf.Text.Trim() == string.Empty)
            {                
                StaticLib.PromptMsg("“实际受票方”名称未填写！");
                comboBoxShijspf.Focus();
                return false;
            }
            // The tax ID is verified even when Faplx is 2, but the result is only used when it is
            // not.
            bool vgnd2 = InvoiceDataVerification.NsrsbmVerification(textBoxNsrsbm2.Text);
            if (!isthfp && !vgnd2)
            {                
                StaticLib.PromptMsg("“实际受票方的纳税人识别号（证件号）录入错误，请重新输入！");
                textBoxNsrsbm2.Focus();
                return false;
            }
            if (!isthfp && comboBoxShouhr.Text.Trim() == string.Empty)
            {                
                StaticLib.PromptMsg("“收货人”名称未填写！");
                comboBoxShouhr.Focus();
                return false;
            }
            bool vgnd3 = InvoiceDataVerification.NsrsbmVerification(textBoxNsrsbm3.Text);
            if (!isthfp && !vgnd3)
            {                
                StaticLib.PromptMsg("“收货人的纳税人识别号（证件号）录入错误，请重新输入！");
                textBoxNsrsbm3.Focus();
                return false;
            }
            if (!isthfp && comboBoxFahr.Text.Trim() == string.Empty)
            {
                StaticLib.PromptMsg("“发货人”名称未填写！");
                comboBoxFahr.Focus();
                return false;
            }
            bool vgnd4 = InvoiceDataVerification.NsrsbmVerification(textBoxNsrsbm4.Text);
            if (!isthfp && !vgnd4)
            {
                StaticLib.PromptMsg("“发货人的纳税人识别号（证件号）录入错误，请重新输入！");
                textBoxNsrsbm4.Focus();
                return false;
            }
            if (!isthfp && textBoxQiyd.Text.Trim() == string.Empty)
            {                
                StaticLib.PromptMsg("“起运地、经由、到达地”未填写！");
                textBoxQiyd.Focus();
                return false;
            }
            if (!isthfp && richTextBoxYunsxx.Text.Trim() == string.Empty)
            {
                StaticLib.PromptMsg("“运输货物信息”未填写！");
                richTextBoxYunsxx.Focus();
                return false;
            }
            // The limit is (ITEM_ROWS + 2) * 56, capped at 200. For example, ITEM_ROWS = 1 gives
            // 168, and ITEM_ROWS = 2 gives 224, which is capped to 200. The message below halves
            // this value, so those cases report 84 and 100 (Chinese) characters.
            int maxRows = (ITEM_ROWS + 2) * 56 <= 200 ? (ITEM_ROWS + 2) * 56 : 200;
            // The length is measured with PMXXUtil.CountStrLength rather than string.Length, so
            // the limit is compared against that count.
            if (!isthfp && PMXXUtil.CountStrLength(richTextBoxYunsxx.Text) > maxRows)
            {
                StaticLib.PromptMsg("“运输货物信息”长度不应大于" + maxRows / 2 + "个（中文）字符！");
                richTextBoxYunsxx.Focus();
                return false;
            }
            // More fee rows than ITEM_ROWS are refused here. The print routine would also silently
            // drop rows that do not fit the fee box.
            if (!isthfp && gridView1.RowCount > ITEM_ROWS)
            {
                StaticLib.PromptMsg("“费用项目”数不应多于最大可打印范围数," + ITEM_ROWS + "行！");
                return false;
            }
            // The amount and party checks below run only once the fee item details pass
            // VerifyXMMXDatas. Otherwise the whole check fails.
            if (this.VerifyXMMXDatas())
            {
                // An amount above the invoice limit Fapxe fails with no prompt from this method.
                if (INVOICE_JE > InvoiceCommomDatas.Fapxe)
                    return false;
                // The sign rules depend on Faplx. Type 0 needs a positive total, type 2 needs a
                // negative total, and any other type has no sign check.
                if (InvoiceCommomDatas.Faplx == 0 && INVOICE_JE <= 0)
                {
                    StaticLib.PromptMsg("正票的价税合计不能小于等于0！");
                    return false;
                }
                if (InvoiceCommomDatas.Faplx == 2 && INVOICE_JE >= 0)
                {
                    StaticLib.PromptMsg("退票的价税合计不能大于等于0！");
                    return false;
                }
                // Names are compared as exact text, with no trimming. The actual recipient must
                // match the consignee or the consignor by name.
                if (!comboBoxShijspf.Text.Equals(comboBoxShouhr.Text) && !comboBoxShijspf.Text.Equals(comboBoxFahr.Text))
                {
                    StaticLib.PromptMsg("“实际受票方”应为“收货人”或“发货人”！");
                    comboBoxShijspf.Focus();
                    return false;
                }
                // A name match with a different tax ID only asks the user. Answering Yes moves
                // focus, but the method still returns true. This prompt is skipped while printing.
                if (!isOnPrint && comboBoxShijspf.Text.Equals(comboBoxShouhr.Text) && !textBoxNsrsbm2.Text.Equals(textBoxNsrsbm3.Text))
                {
                    if (StaticLib.OptionMsg("“实际受票方”与“收货人”名称相同，税号不同。"
                        + " 是否修改？") == DialogResult.Yes)
                        textBoxNsrsbm2.Focus();
                }
                if (!isOnPrint && comboBoxShijspf.Text.Equals(comboBoxFahr.Text) && !textBoxNsrsbm2.Text.Equals(textBoxNsrsbm4.Text))
                {
                    if (StaticLib.OptionMsg("“实际受票方”与“发货人”名称相同，税号不同。"
                        + "是否修改？") == DialogResult.Yes)
                        textBoxNsrsbm2.Focus();
                }
            }
            else
                return false;
            return true;
        }
        #endregion
    }
}
