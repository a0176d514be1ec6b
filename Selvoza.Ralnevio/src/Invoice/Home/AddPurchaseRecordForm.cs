/*
 * Dialog that validates one batch of invoice numbers (code, begin number, end number, count and
 * date) and hands it to ClassDBUtil.AddGPRecord. The caller sets DataTableFpbTz before the form
 * loads. The load handler fills the code picker from that table's FPDM column, or shows a
 * free-entry box instead when the table is empty. On OK, the input is checked against format rules
 * and against the table for repeated or overlapping ranges, and DialogResult reports the outcome.
 * Leaving either number box gives advisory warnings only and never blocks OK.
 */
#region

using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Selvoza.Data.DataFPP;
using Selvoza.Lib;
using Selvoza.Ralnevio.App;

#endregion

namespace Invoice.Home
{
    /// <summary>
    /// 窗体：增加购票记录
    /// 描    述：对发票初始化数据进行添加购票记录
    /// </summary>
    public class AddPurchaseRecordForm : Form
    {
        /// <summary>
        /// Picks which control supplies the invoice code: true reads comboBoxFPDM, false reads
        /// numberEditBoxFPDM. It is set false in the load handler when the table has no rows.
        /// </summary>
        private bool hadLG = true;

        /// <summary>
        /// 初始化窗体
        /// </summary>
        public AddPurchaseRecordForm()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Enter is turned into a Tab move so it steps through the fields. Returning true marks the
        /// key as handled, so Enter does not reach the focused control.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Enter)
            {
                ProcessDialogKey(Keys.Tab);
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        #region

        #region 变量定义

        #region 控件变量定义--Label

        private Label label2;
        private Label label3;
        private Label label4;
        private Label label6;

        #endregion

        #region 控件变量定义--TextBox

        private NumberEditBox textBoxBeginNum;
        private NumberEditBox textBoxEndNum;

        #endregion

        #region 控件变量定义--DateTimePicker

        private DateTimePicker dateTimePickerGPRQ;

        #endregion

        #region 控件变量定义--Button

        private Button buttonOK;
        private Button buttonCancel;

        #endregion

        #region 控件变量定义--其他

        private Label label7;
        private NumberEditBox textBoxSL;
        private NumComboBox comboBoxFPDM;
        private NumberEditBox numberEditBoxFPDM;
        private IContainer components;
        private DataTable dataTableFpbTz;

        #endregion

        #endregion

        #region 窗体设计器生成的代码

        /// <summary>
        /// comboBoxFPDM and numberEditBoxFPDM share the same position and TabIndex 7, and the
        /// second starts hidden. The load handler decides which one is shown. The Leave handler of
        /// the begin-number box is also attached to the end-number box.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            label2 = new Label();
            label3 = new Label();
            label4 = new Label();
            label6 = new Label();
            textBoxBeginNum = new NumberEditBox(components);
            textBoxEndNum = new NumberEditBox(components);
            dateTimePickerGPRQ = new DateTimePicker();
            buttonOK = new Button();
            buttonCancel = new Button();
            label7 = new Label();
            textBoxSL = new NumberEditBox(components);
            comboBoxFPDM = new NumComboBox(components);
            numberEditBoxFPDM = new NumberEditBox(components);
            SuspendLayout();
            // 
            // label2
            // 
            label2.Location = new Point(16, 19);
            label2.Name = "label2";
            label2.Size = new Size(64, 16);
            label2.TabIndex = 1;
            label2.Text = "发票代码";
            label2.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            label3.Location = new Point(16, 47);
            label3.Name = "label3";
            label3.Size = new Size(64, 16);
            label3.TabIndex = 2;
            label3.Text = "开始号码";
            label3.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            label4.Location = new Point(16, 131);
            label4.Name = "label4";
            label4.Size = new Size(64, 16);
            label4.TabIndex = 5;
            label4.Text = "购票日期";
            label4.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label6
            // 
            label6.Location = new Point(16, 75);
            label6.Name = "label6";
            label6.Size = new Size(64, 16);
            label6.TabIndex = 3;
            label6.Text = "截止号码";
            label6.TextAlign = ContentAlignment.MiddleRight;
            // 
            // textBoxBeginNum
            // 
            textBoxBeginNum.ImeMode = ImeMode.Disable;
            textBoxBeginNum.Location = new Point(88, 43);
            textBoxBeginNum.MaxLength = 8;
            textBoxBeginNum.Name = "textBoxBeginNum";
            textBoxBeginNum.Size = new Size(64, 21);
            textBoxBeginNum.TabIndex = 8;
            textBoxBeginNum.Text = "";
            textBoxBeginNum.Leave += textBoxBeginNum_Leave;
            textBoxBeginNum.TextChanged += textBoxBeginNum_TextChanged;
            // 
            // textBoxEndNum
            // 
            textBoxEndNum.ImeMode = ImeMode.Disable;
            textBoxEndNum.Location = new Point(88, 71);
            textBoxEndNum.MaxLength = 8;
            textBoxEndNum.Name = "textBoxEndNum";
            textBoxEndNum.Size = new Size(64, 21);
            textBoxEndNum.TabIndex = 9;
            textBoxEndNum.Text = "";
            textBoxEndNum.Leave += textBoxBeginNum_Leave;
            textBoxEndNum.TextChanged += textBoxBeginNum_TextChanged;
            // 
            // dateTimePickerGPRQ
            // 
            dateTimePickerGPRQ.Location = new Point(88, 127);
            dateTimePickerGPRQ.Name = "dateTimePickerGPRQ";
            dateTimePickerGPRQ.Size = new Size(120, 21);
            dateTimePickerGPRQ.TabIndex = 11;
            // 
            // buttonOK
            // 
            buttonOK.Location = new Point(48, 168);
            buttonOK.Name = "buttonOK";
            buttonOK.Size = new Size(64, 24);
            buttonOK.TabIndex = 12;
            buttonOK.Text = "确定";
            buttonOK.Click += buttonOK_Click;
            // 
            // buttonCancel
            // 
            buttonCancel.Location = new Point(144, 168);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new Size(56, 24);
            buttonCancel.TabIndex = 13;
            buttonCancel.Text = "取消";
            buttonCancel.Click += buttonCancel_Click;
            // 
            // label7
            // 
            label7.Location = new Point(24, 103);
            label7.Name = "label7";
            label7.Size = new Size(56, 16);
            label7.TabIndex = 14;
            label7.Text = "份数";
            label7.TextAlign = ContentAlignment.MiddleRight;
            // 
            // textBoxSL
            // 
            textBoxSL.ImeMode = ImeMode.Disable;
            textBoxSL.Location = new Point(88, 99);
            textBoxSL.MaxLength = 4;
            textBoxSL.Name = "textBoxSL";
            textBoxSL.Size = new Size(64, 21);
            textBoxSL.TabIndex = 10;
            textBoxSL.Text = "";
            textBoxSL.TextAlign = HorizontalAlignment.Right;
            // 
            // comboBoxFPDM
            // 
            comboBoxFPDM.ImeMode = ImeMode.Disable;
            comboBoxFPDM.Location = new Point(88, 16);
            comboBoxFPDM.MaxLength = 12;
            comboBoxFPDM.Name = "comboBoxFPDM";
            comboBoxFPDM.Size = new Size(104, 20);
            comboBoxFPDM.TabIndex = 7;
            // 
            // numberEditBoxFPDM
            // 
            numberEditBoxFPDM.ImeMode = ImeMode.Disable;
            numberEditBoxFPDM.Location = new Point(88, 16);
            numberEditBoxFPDM.MaxLength = 12;
            numberEditBoxFPDM.Name = "numberEditBoxFPDM";
            numberEditBoxFPDM.Size = new Size(104, 21);
            numberEditBoxFPDM.TabIndex = 7;
            numberEditBoxFPDM.Text = "";
            numberEditBoxFPDM.Visible = false;
            // 
            // AddPurchaseRecordForm
            // 
            AutoScaleBaseSize = new Size(6, 14);
            ClientSize = new Size(258, 208);
            Controls.Add(numberEditBoxFPDM);
            Controls.Add(comboBoxFPDM);
            Controls.Add(textBoxSL);
            Controls.Add(textBoxEndNum);
            Controls.Add(textBoxBeginNum);
            Controls.Add(label7);
            Controls.Add(buttonCancel);
            Controls.Add(buttonOK);
            Controls.Add(dateTimePickerGPRQ);
            Controls.Add(label4);
            Controls.Add(label6);
            Controls.Add(label3);
            Controls.Add(label2);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "AddPurchaseRecordForm";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "增加购票记录";
            Load += AddPurchaseRecordForm_Load;
            ResumeLayout(false);
        }

        #endregion

        #region 基本函数事件

        /// <summary>
        /// DataTableFpbTz must be assigned before Load fires, because this handler reads its rows.
        /// </summary>
        private void AddPurchaseRecordForm_Load(object sender, EventArgs e)
        {
            // Tracks codes already added, so each distinct FPDM appears once in the combo box even
            // if several rows share it.
            var hashMap = new System.Collections.Hashtable();
            if (dataTableFpbTz.Rows.Count == 0) //没发票数据
            {
                hadLG = false;
                comboBoxFPDM.Visible = false;
                numberEditBoxFPDM.Visible = true;
            }

            for (var i = 0; i < dataTableFpbTz.Rows.Count; i++)
            {
                var drFpbTz = dataTableFpbTz.Rows[i];
                if (!hashMap.ContainsKey(drFpbTz["FPDM"].ToString()))
                {
                    comboBoxFPDM.Items.Add(drFpbTz["FPDM"].ToString());
                    hashMap[drFpbTz["FPDM"].ToString()] = "";
                }
            }
        }

        #endregion

        #region 按钮事件

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // When the table had rows, the code comes from the combo text, so a typed value not in
            // the list is accepted too.
            var fpDM = hadLG ? comboBoxFPDM.Text : numberEditBoxFPDM.Text;
            if (fpDM == "")
            {
                StaticLib.PromptMsg("发票代码不能为空");
                if (hadLG)
                {
                    comboBoxFPDM.Focus();
                }
                else
                {
                    numberEditBoxFPDM.Focus();
                }
            }
            else if (fpDM.Length != 12)
            {
                StaticLib.PromptMsg("发票代码长度为12位");
                if (hadLG)
                {
                    comboBoxFPDM.Focus();
                }
                else
                {
                    numberEditBoxFPDM.Focus();
                }
            }
            else
            {
                // Length is already known to be 12 here, so taking the first character cannot
                // fail.
                var sfirst = fpDM.Substring(0, 1);
                if (sfirst != "1" && sfirst != "2")
                {
                    StaticLib.PromptMsg("发票代码第一位只能是1或者2，请重新输入");
                    if (hadLG)
                    {
                        comboBoxFPDM.Focus();
                    }
                    else
                    {
                        numberEditBoxFPDM.Focus();
                    }
                }
                else if (textBoxBeginNum.Text == "")
                {
                    StaticLib.PromptMsg("开始号码不能为空");
                    textBoxBeginNum.Focus();
                }
                else if (textBoxBeginNum.Text.Length != 8)
                {
                    StaticLib.PromptMsg("开始号码长度为8位数字");
                    textBoxBeginNum.Focus();
                }
                else if (textBoxEndNum.Text == "")
                {
                    StaticLib.PromptMsg("截止号码不能为空");
                    textBoxEndNum.Focus();
                }
                else if (textBoxEndNum.Text.Length != 8)
                {
                    StaticLib.PromptMsg("截止号码长度为8位数字");
                    textBoxEndNum.Focus();
                }
                else if (textBoxSL.Text == "")
                {
                    StaticLib.PromptMsg("数量不能为空");
                    textBoxSL.Focus();
                }
                else
                {
                    // The count must match the range size. For example, begin 00000001 and end
                    // 00000050 give 50 - 1 + 1 = 50, so an entered count of 50 passes and 40 is
                    // rejected.
                    var num = short.Parse(textBoxSL.Text);
                    var num1 = int.Parse(textBoxBeginNum.Text);
                    var num2 = int.Parse(textBoxEndNum.Text);
                    var num3 = (short) (num2 - num1 + 1);
                    if (num != num3)
                    {
                        StaticLib.PromptMsg("输入份数有误，请重新输入。");
                        textBoxSL.Focus();
                    }
                    else
                    {
                        // A row with the same code whose FPHS equals the new begin number counts
                        // as this batch already being recorded.
                        var drFPBTZ = dataTableFpbTz.Select("FPDM='" + fpDM + "' and FPHS='" + textBoxBeginNum.Text + "'");
                        if (drFPBTZ.Length >= 1)
                            StaticLib.PromptMsg("该卷发票簿信息已录入，请重新输入！");
                        else
                        {
                            // The values are quoted, so the filter compares them as strings. Both
                            // inputs are exactly eight digits at this point. Example: an existing
                            // row FPHS 00000001, FPHZ 00000050 and a new range 00000026–00000075
                            // match, because "00000050" >= "00000026" and "00000001" <=
                            // "00000075".
                            drFPBTZ = dataTableFpbTz.Select("FPDM = '" + fpDM + "' and FPHZ >= '" +
                                                            textBoxBeginNum.Text + "' and FPHS <= '" + textBoxEndNum.Text +
                                                            "'");
                            if (drFPBTZ.Length >= 1)
                                StaticLib.PromptMsg("发票开始号码或截止号码录入错误，请重新输入！");
                            else
                            {
                                var gprq = dateTimePickerGPRQ.Value;
                                string errMsg;
                                // An empty result is treated as success and closes the dialog with
                                // OK. Any other text is shown and the dialog closes with Cancel.
                                errMsg = ClassDBUtil.AddGPRecord(fpDM, textBoxBeginNum.Text, textBoxEndNum.Text,
                                    num3.ToString(), gprq);
                                if (errMsg == string.Empty)
                                    DialogResult = DialogResult.OK;
                                else
                                {
                                    StaticLib.PromptMsg(errMsg, this);
                                    DialogResult = DialogResult.Cancel;
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion

        private void textBoxBeginNum_TextChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Runs when either number box loses focus and does nothing until both hold text. The
        /// messages are warnings only and do not stop the OK checks. Example: 00000001 to 00000030
        /// gives 30, which is not a multiple of 50 and is flagged. 00000001 to 00000050 gives 50
        /// and passes.
        /// </summary>
        private void textBoxBeginNum_Leave(object sender, EventArgs e)
        {
            if (textBoxBeginNum.Text == "" || textBoxEndNum.Text == "")
            {
                return;
            }
            try
            {
                var intBegin = int.Parse(textBoxBeginNum.Text);
                var intEnd = int.Parse(textBoxEndNum.Text);
                if (intBegin >= intEnd)
                {
                    StaticLib.PromptMsg("开始号码必须小于截止号码");
                }
                else
                {
                    var sl = intEnd - intBegin + 1;
                    if (sl > 1000)
                    {
                        StaticLib.PromptMsg("份数太大");
                        return;
                    }
                    if (sl%50 != 0)
                    {
                        StaticLib.PromptMsg("新购发票的份数通常为50的整数倍，请确认一下是否输入有误。");
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                StaticLib.PromptMsg("开始截止号码异常\r\n" + ex.ToString());
            }
        }

        #region 属性设置

        /// <summary>
        /// Write-only and read by both the load handler and the OK handler.
        /// </summary>
        public DataTable DataTableFpbTz
        {
            set { dataTableFpbTz = value; }
        }

        #endregion

        #endregion
    }
}
