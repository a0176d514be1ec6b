/*
 * Edits, checks, exports and prints one invoice form made of a class and name header, three fixed
 * fee boxes and a grid of extra item rows bound to dataTable. Two calculators share state through
 * their labels. CountGuDXMJine sums the fee boxes and reads the grid subtotal back from labelHJJE.
 * CountJine/ShownXMJine sum the grid and read the fee subtotal back from labelXMFYHJ. Each of them
 * rewrites INVOICE_JE and the capital-amount label. The host feeds data through the overrides,
 * then calls CheckingInvoiceData, GetInvoiceUIInfos or SetInvoiceData, which reloads the XML
 * layout before drawing. originalDataTable is the baseline NeedPromptOnClose compares against, and
 * NeedSave is set only by events more than one second after Load.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.IO;
using DevExpress.XtraGrid.Columns;
using System.Xml;
using System.Reflection;
using Selvoza.Lib;
using Selvoza.Common.App;
using Selvoza.Common.App.Util;

namespace Selvoza.Common.InvoiceYTJY
{
    /// <summary>
    /// 开票明细页面的控件
    /// </summary>
    public class UserControlInvoiceYTJY : UserControlInvioce
    {
        /// <summary>
        /// Sized to the whole control and added after panel1, so in the control collection it sits
        /// behind panel1.
        /// </summary>
        private PictureBox pictureBox1;
        private Panel panel1;
        private Label textBoxFapdm;
        private Label label16;
        private Label textBoxFaphm;
        private Label label17;
        private Label labelHYFL;
        private Label labelKaiprq;
        private Label label3;
        private Label label2;
        private Label labelHeader;
        private Panel panelContent;
        private Label label1;
        private Label label4;
        private Label label5;
        private Label label6;
        private Label label7;
        private Label label8;
        private Label label9;
        private Label label10;
        private Label label11;
        private Label label12;
        private Label label13;
        private Panel panelGrid;
        private DevExpress.XtraGrid.GridControl gridControlYTJY;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewYTJY;
        private Label label14;
        private Label labelHJJE;
        private Panel panel2;
        private Label labelHjrmbDX;
        private Label label15;
        private Panel panelTail;
        private Label label25;
        private Label labelDWMC;
        private Label label24;
        private GridColumn gridColumnXMMC;
        private GridColumn gridColumnJE;
        private GridColumn gridColumnDel;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit repositoryItemHyperLinkEdit1;
        private TextBox textBoxMc;
        private EditBox textBoxTuoyglf;
        private EditBox textBoxWanbfwf;
        private EditBox textBoxShuangxfwf;
        private Label label19;
        private Label labelXMFYHJ;
        private Label labelKaipr;
        private IContainer components = null;
        /// <summary>
        /// Read by gridViewYTJY_BeforeLeaveRow to show or hide the new-item row and by
        /// NeedPromptOnClose to choose how a pending edit is committed; VerifyXMMXDatas compares
        /// against the literal 3, which matches this value of 4.
        /// </summary>
        private int ITEM_ROWS = 4; //项目表格允许输入的行数

        /// <summary>
        /// Holds ClassClientInfo objects from SetClientInfos, but only its Text is validated,
        /// exported as FKRMC and printed.
        /// </summary>
        private ComboBoxEx comboBoxBanj;

        /// <summary>
        /// pageWidth is used in SetInvoiceData to right-align the invoice-limit text near the
        /// page's right edge.
        /// </summary>
        float pageWidth = 150.6f;
        float pageHeight = 177.8f;
        float printWidth = 104.2f;               
        /// <summary>
        /// Filled by LoadPrintConfig; left and top already include the printer offsets from Manager
        /// and are added to every element's Left and Top.
        /// </summary>
        float leftMargin;
        float topMargin;
        float rightMargin;
        float bottomMargin;                     

        //开票日期
        float kaiprqYTop;
        /// <summary>
        /// Year, month and day each get their own box; SetInvoiceData fills them from the three
        /// parts of labelKaiprq split on '-'.
        /// </summary>
        float kaiprqYLeft;
        float kaiprqYHeigh;
        float kaiprqYWidth;

        float kaiprqMTop;
        float kaiprqMLeft;
        float kaiprqMHeigh;
        float kaiprqMWidth;

        float kaiprqDTop;
        float kaiprqDLeft;
        float kaiprqDHeigh;
        float kaiprqDWidth;

        //班级
        float banjTop;
        /// <summary>
        /// Like every position field below, this stays 0 until LoadPrintConfig finds the matching
        /// config node.
        /// </summary>
        float banjLeft;
        float banjHeigh;
        float banjWidth;                     

        //姓名
        float xingmTop;
        float xingmLeft;
        float xingmHeigh;
        float xingmWidth;             

        //金额
        float jineTop;
        /// <summary>
        /// One box serves all three fixed fees; SetInvoiceData draws them at Top + 1, + 9.6 and +
        /// 18.3 and right-aligns them against Left + Width.
        /// </summary>
        float jineLeft;
        float jineHeigh;
        float jineWidth;        

        //项目小计
        float xmXiaoJTop;
        float xmXiaoJLeft;
        float xmXiaoJHeigh;
        float xmXiaoJWidth;        

        //费用项目名称
        float feiyxmMCTop;
        /// <summary>
        /// The Height of this box is used in PrintFeiyxmjJe as the largest row offset allowed, not
        /// as a drawing height.
        /// </summary>
        float feiyxmMCLeft;
        float feiyxmMCHeigh;
        float feiyxmMCWidth;        

        //费用项目金额
        float feiyxmJETop;
        float feiyxmJELeft;
        float feiyxmJEHeigh;
        float feiyxmJEWidth;        

        //代办费小计
        float dbfXiaoJTop;
        float dbfXiaoJLeft;
        float dbfXiaoJHeigh;
        float dbfXiaoJWidth;        

        //人民币大写
        float rmbHjDXTop;
        float rmbHjDXLeft;
        float rmbHjDXHeigh;
        float rmbHjDXWidth;        

        //收款单位
        float shoukdwTop;
        float shoukdwLeft;
        float shoukdwHeigh;
        float shoukdwWidth;

        //收款人
        float shoukrTop;
        float shoukrLeft;
        float shoukrHeigh;
        float shoukrWidth;

        //备注区
        float beizFZTop;
        float beizFZLeft;
        float beizFZHeigh;
        float beizFZWidth;

        /// <summary>
        /// Columns are XMMC (text), JE (double) and DEL (holds nothing, it backs the delete link);
        /// the grid shows this table and CountJine, NeedPromptOnClose and GetInvoiceUIInfos read
        /// it.
        /// </summary>
        DataTable dataTable;
        DataTable originalDataTable = null;   //原始的开票项目细目数据源

        DateTime controlLoadTime; //自动控件加载时间，keypress等事件加载前会发生，需另做判断

        public UserControlInvoiceYTJY()
        {
            // The designer controls must exist before labelHYFL is overwritten and before
            // InitialDataSource binds the grid.
            InitializeComponent();
            // Replaces the designer text of the industry label with the value held by
            // ApplicationManager.
            labelHYFL.Text = Selvoza.Data.ApplicationManager.Instance.HYFLMC;
            InitialDataSource();
           
        }

        protected override void Dispose(bool disposing)
        {
            // components stays null in this class, so only the base disposal does work here.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// Besides layout, this wires every event handler; the fee boxes carry the Tag values
        /// TextBox_Leave looks for, and the JE column caption "金  额" must match the case in
        /// gridView1_ValidatingEditor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(UserControlInvoiceYTJY));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panelContent = new System.Windows.Forms.Panel();
            this.comboBoxBanj = new ComboBoxEx();
            this.labelXMFYHJ = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.panelTail = new System.Windows.Forms.Panel();
            this.labelKaipr = new System.Windows.Forms.Label();
            this.label25 = new System.Windows.Forms.Label();
            this.labelDWMC = new System.Windows.Forms.Label();
            this.label24 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.labelHjrmbDX = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.labelHJJE = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.panelGrid = new System.Windows.Forms.Panel();
            this.gridControlYTJY = new DevExpress.XtraGrid.GridControl();
            this.gridViewYTJY = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumnXMMC = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.gridColumnJE = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.gridColumnDel = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemHyperLinkEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit();
            this.label13 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.textBoxShuangxfwf = new EditBox();
            this.textBoxWanbfwf = new EditBox();
            this.textBoxTuoyglf = new EditBox();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.textBoxMc = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxFapdm = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.textBoxFaphm = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.labelHYFL = new System.Windows.Forms.Label();
            this.labelKaiprq = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.labelHeader = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.panelContent.SuspendLayout();
            this.panelTail.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panelGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlYTJY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewYTJY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemHyperLinkEdit1)).BeginInit();
            this.SuspendLayout();
            this.pictureBox1.Location = new System.Drawing.Point(5, 5);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(876, 626);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            this.panel1.BackColor = System.Drawing.SystemColors.Info;
            this.panel1.Controls.Add(this.panelContent);
            this.panel1.Controls.Add(this.textBoxFapdm);
            this.panel1.Controls.Add(this.label16);
            this.panel1.Controls.Add(this.textBoxFaphm);
            this.panel1.Controls.Add(this.label17);
            this.panel1.Controls.Add(this.labelHYFL);
            this.panel1.Controls.Add(this.labelKaiprq);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.labelHeader);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(872, 622);
            this.panel1.TabIndex = 1;
            this.panelContent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelContent.Controls.Add(this.comboBoxBanj);
            this.panelContent.Controls.Add(this.labelXMFYHJ);
            this.panelContent.Controls.Add(this.label19);
            this.panelContent.Controls.Add(this.panelTail);
            this.panelContent.Controls.Add(this.panel2);
            this.panelContent.Controls.Add(this.labelHJJE);
            this.panelContent.Controls.Add(this.label14);
            this.panelContent.Controls.Add(this.panelGrid);
            this.panelContent.Controls.Add(this.label13);
            this.panelContent.Controls.Add(this.label12);
            this.panelContent.Controls.Add(this.label11);
            this.panelContent.Controls.Add(this.label10);
            this.panelContent.Controls.Add(this.textBoxShuangxfwf);
            this.panelContent.Controls.Add(this.textBoxWanbfwf);
            this.panelContent.Controls.Add(this.textBoxTuoyglf);
            this.panelContent.Controls.Add(this.label9);
            this.panelContent.Controls.Add(this.label8);
            this.panelContent.Controls.Add(this.label7);
            this.panelContent.Controls.Add(this.label6);
            this.panelContent.Controls.Add(this.label5);
            this.panelContent.Controls.Add(this.textBoxMc);
            this.panelContent.Controls.Add(this.label4);
            this.panelContent.Controls.Add(this.label1);
            this.panelContent.Location = new System.Drawing.Point(8, 112);
            this.panelContent.Name = "panelContent";
            this.panelContent.Size = new System.Drawing.Size(848, 496);
            this.panelContent.TabIndex = 47;
            this.comboBoxBanj.Location = new System.Drawing.Point(64, 0);
            this.comboBoxBanj.MaxLength = 100;
            this.comboBoxBanj.Name = "comboBoxBanj";
            this.comboBoxBanj.Size = new System.Drawing.Size(368, 20);
            this.comboBoxBanj.TabIndex = 0;
            this.comboBoxBanj.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBox_KeyDown);
            this.comboBoxBanj.Leave += new System.EventHandler(this.TextBox_Leave);
            this.comboBoxBanj.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBox_KeyPress);
            this.comboBoxBanj.TextChanged += new System.EventHandler(this.comboBoxBanj_TextChanged);
            this.comboBoxBanj.SelectedIndexChanged += new System.EventHandler(this.comboBoxBanj_SelectedIndexChanged);
            this.comboBoxBanj.Enter += new System.EventHandler(this.TextBox_Enter);
            this.labelXMFYHJ.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelXMFYHJ.Location = new System.Drawing.Point(564, 105);
            this.labelXMFYHJ.Name = "labelXMFYHJ";
            this.labelXMFYHJ.Size = new System.Drawing.Size(282, 21);
            this.labelXMFYHJ.TabIndex = 23;
            this.labelXMFYHJ.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label19.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label19.Location = new System.Drawing.Point(0, 105);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(564, 21);
            this.label19.TabIndex = 22;
            this.label19.Text = "小          计";
            this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.panelTail.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelTail.Controls.Add(this.labelKaipr);
            this.panelTail.Controls.Add(this.label25);
            this.panelTail.Controls.Add(this.labelDWMC);
            this.panelTail.Controls.Add(this.label24);
            this.panelTail.Location = new System.Drawing.Point(0, 465);
            this.panelTail.Name = "panelTail";
            this.panelTail.Size = new System.Drawing.Size(846, 29);
            this.panelTail.TabIndex = 21;
            this.labelKaipr.Location = new System.Drawing.Point(735, 4);
            this.labelKaipr.Name = "labelKaipr";
            this.labelKaipr.Size = new System.Drawing.Size(99, 18);
            this.labelKaipr.TabIndex = 15;
            this.labelKaipr.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label25.Location = new System.Drawing.Point(672, 4);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(64, 18);
            this.label25.TabIndex = 14;
            this.label25.Text = "收款人：";
            this.label25.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelDWMC.Location = new System.Drawing.Point(143, 4);
            this.labelDWMC.Name = "labelDWMC";
            this.labelDWMC.Size = new System.Drawing.Size(392, 18);
            this.labelDWMC.TabIndex = 13;
            this.labelDWMC.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label24.Location = new System.Drawing.Point(7, 4);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(145, 18);
            this.label24.TabIndex = 12;
            this.label24.Text = "收款单位（盖章有效）：";
            this.label24.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Controls.Add(this.labelHjrmbDX);
            this.panel2.Controls.Add(this.label15);
            this.panel2.Location = new System.Drawing.Point(0, 437);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(846, 28);
            this.panel2.TabIndex = 20;
            this.labelHjrmbDX.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelHjrmbDX.Location = new System.Drawing.Point(126, 2);
            this.labelHjrmbDX.Name = "labelHjrmbDX";
            this.labelHjrmbDX.Size = new System.Drawing.Size(714, 23);
            this.labelHjrmbDX.TabIndex = 10;
            this.labelHjrmbDX.Text = "ⓧ零元整";
            this.labelHjrmbDX.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label15.Location = new System.Drawing.Point(6, 4);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(128, 18);
            this.label15.TabIndex = 9;
            this.label15.Text = "合计人民币（大写）:";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelHJJE.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelHJJE.Location = new System.Drawing.Point(564, 416);
            this.labelHJJE.Name = "labelHJJE";
            this.labelHJJE.Size = new System.Drawing.Size(282, 21);
            this.labelHJJE.TabIndex = 19;
            this.labelHJJE.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label14.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label14.Location = new System.Drawing.Point(0, 416);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(564, 21);
            this.label14.TabIndex = 18;
            this.label14.Text = "小          计";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.panelGrid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelGrid.Controls.Add(this.gridControlYTJY);
            this.panelGrid.Location = new System.Drawing.Point(0, 168);
            this.panelGrid.Name = "panelGrid";
            this.panelGrid.Size = new System.Drawing.Size(846, 248);
            this.panelGrid.TabIndex = 17;
            this.gridControlYTJY.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControlYTJY.EmbeddedNavigator.Name = "";
            this.gridControlYTJY.Location = new System.Drawing.Point(0, 0);
            this.gridControlYTJY.MainView = this.gridViewYTJY;
            this.gridControlYTJY.Name = "gridControlYTJY";
            this.gridControlYTJY.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemComboBox1,
            this.repositoryItemTextEdit1,
            this.repositoryItemHyperLinkEdit1});
            this.gridControlYTJY.Size = new System.Drawing.Size(844, 246);
            this.gridControlYTJY.Styles.AddReplace("HideSelectionRow", new DevExpress.Utils.ViewStyleEx("HideSelectionRow", "Grid", "", DevExpress.Utils.StyleOptions.StyleEnabled | DevExpress.Utils.StyleOptions.UseBackColor | DevExpress.Utils.StyleOptions.UseDrawFocusRect | DevExpress.Utils.StyleOptions.UseFont | DevExpress.Utils.StyleOptions.UseForeColor | DevExpress.Utils.StyleOptions.UseImage, true, false, false, DevExpress.Utils.HorzAlignment.Center, DevExpress.Utils.VertAlignment.Center, ((System.Drawing.Image)(null)), System.Drawing.Color.White, System.Drawing.Color.Black, System.Drawing.Color.White, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControlYTJY.Styles.AddReplace("Style3", new DevExpress.Utils.ViewStyleEx("Style3", "", "", true, false, false, DevExpress.Utils.HorzAlignment.Center, DevExpress.Utils.VertAlignment.Center, ((System.Drawing.Image)(null)), System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControlYTJY.Styles.AddReplace("Style2", new DevExpress.Utils.ViewStyleEx("Style2", "", "", true, false, false, DevExpress.Utils.HorzAlignment.Far, DevExpress.Utils.VertAlignment.Center, ((System.Drawing.Image)(null)), System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControlYTJY.Styles.AddReplace("HeaderPanel", new DevExpress.Utils.ViewStyleEx("HeaderPanel", "Grid", "", true, false, false, DevExpress.Utils.HorzAlignment.Center, DevExpress.Utils.VertAlignment.Center, ((System.Drawing.Image)(null)), System.Drawing.SystemColors.Control, System.Drawing.SystemColors.ControlText, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControlYTJY.Styles.AddReplace("FocusedRow", new DevExpress.Utils.ViewStyleEx("FocusedRow", "Grid", new System.Drawing.Font("Microsoft Sans Serif", 8F), DevExpress.Utils.StyleOptions.StyleEnabled | DevExpress.Utils.StyleOptions.UseBackColor | DevExpress.Utils.StyleOptions.UseDrawFocusRect | DevExpress.Utils.StyleOptions.UseFont | DevExpress.Utils.StyleOptions.UseForeColor | DevExpress.Utils.StyleOptions.UseImage, System.Drawing.SystemColors.ActiveCaption, System.Drawing.Color.Black, System.Drawing.Color.White, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControlYTJY.Styles.AddReplace("SelectedRow", new DevExpress.Utils.ViewStyleEx("SelectedRow", "Grid", new System.Drawing.Font("Microsoft Sans Serif", 8F), DevExpress.Utils.StyleOptions.StyleEnabled | DevExpress.Utils.StyleOptions.UseBackColor | DevExpress.Utils.StyleOptions.UseDrawFocusRect | DevExpress.Utils.StyleOptions.UseFont | DevExpress.Utils.StyleOptions.UseForeColor | DevExpress.Utils.StyleOptions.UseImage, System.Drawing.SystemColors.Highlight, System.Drawing.SystemColors.ActiveCaptionText, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControlYTJY.Styles.AddReplace("Style1", new DevExpress.Utils.ViewStyleEx("Style1", "", "", true, false, false, DevExpress.Utils.HorzAlignment.Center, DevExpress.Utils.VertAlignment.Center, ((System.Drawing.Image)(null)), System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControlYTJY.Styles.AddReplace("Style4", new DevExpress.Utils.ViewStyleEx("Style4", "", "", true, false, false, DevExpress.Utils.HorzAlignment.Near, DevExpress.Utils.VertAlignment.Center, ((System.Drawing.Image)(null)), System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControlYTJY.Styles.AddReplace("ColumnFilterButtonActive", new DevExpress.Utils.ViewStyleEx("ColumnFilterButtonActive", "Grid", System.Drawing.SystemColors.Control, System.Drawing.Color.Blue, System.Drawing.SystemColors.ControlLightLight, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControlYTJY.TabIndex = 5;
            this.gridControlYTJY.Text = "gridControl1";
            this.gridViewYTJY.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnXMMC,
            this.gridColumnJE,
            this.gridColumnDel});
            this.gridViewYTJY.IndicatorWidth = 20;
            this.gridViewYTJY.Name = "gridViewYTJY";
            this.gridViewYTJY.OptionsNavigation.EnterMoveNextColumn = true;
            this.gridViewYTJY.OptionsNavigation.UseTabKey = false;
            this.gridViewYTJY.OptionsView.ShowGroupPanel = false;
            this.gridViewYTJY.OptionsView.ShowNewItemRow = true;
            this.gridViewYTJY.InvalidRowException += new DevExpress.XtraGrid.Views.Base.InvalidRowExceptionEventHandler(this.gridView1_InvalidRowException);
            this.gridViewYTJY.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.gridView1_ValidatingEditor);
            this.gridViewYTJY.BeforeLeaveRow += new DevExpress.XtraGrid.Views.Base.RowAllowEventHandler(this.gridViewYTJY_BeforeLeaveRow);
            this.gridViewYTJY.ValidateRow += new DevExpress.XtraGrid.Views.Base.ValidateRowEventHandler(this.gridView1_ValidateRow);
            this.gridViewYTJY.KeyDown += new System.Windows.Forms.KeyEventHandler(this.GridView_KeyDown);
            this.gridColumnXMMC.Caption = "项  目";
            this.gridColumnXMMC.ColumnEdit = this.repositoryItemComboBox1;
            this.gridColumnXMMC.FieldName = "XMMC";
            this.gridColumnXMMC.HeaderStyleName = "Style1";
            this.gridColumnXMMC.Name = "gridColumnXMMC";
            this.gridColumnXMMC.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)(136));
            this.gridColumnXMMC.StyleName = "Style4";
            this.gridColumnXMMC.VisibleIndex = 0;
            this.gridColumnXMMC.Width = 314;
            this.repositoryItemComboBox1.AutoHeight = false;
            this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(-1)))});
            this.repositoryItemComboBox1.MaxLength = 200;
            this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
            this.repositoryItemComboBox1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.repositoryItemComboBox1_KeyPress);
            this.repositoryItemComboBox1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.repositoryItemComboBox1_KeyDown);
            this.repositoryItemComboBox1.SelectedIndexChanged += new System.EventHandler(this.repositoryItemComboBox1_SelectedIndexChanged);
            this.gridColumnJE.Caption = "金  额";
            this.gridColumnJE.ColumnEdit = this.repositoryItemTextEdit1;
            this.gridColumnJE.FieldName = "JE";
            this.gridColumnJE.HeaderStyleName = "Style1";
            this.gridColumnJE.Name = "gridColumnJE";
            this.gridColumnJE.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)(136));
            this.gridColumnJE.StyleName = "Style2";
            this.gridColumnJE.VisibleIndex = 1;
            this.gridColumnJE.Width = 54;
            this.repositoryItemTextEdit1.AutoHeight = false;
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            this.repositoryItemTextEdit1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.repositoryItemTextEdit_KeyPress);
            this.repositoryItemTextEdit1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.repositoryItemTextEdit1_KeyDown);
            this.gridColumnDel.ColumnEdit = this.repositoryItemHyperLinkEdit1;
            this.gridColumnDel.FieldName = "DEL";
            this.gridColumnDel.Name = "gridColumnDel";
            this.gridColumnDel.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)(192));
            this.gridColumnDel.StyleName = "Style3";
            this.gridColumnDel.VisibleIndex = 2;
            this.gridColumnDel.Width = 67;
            this.repositoryItemHyperLinkEdit1.AutoHeight = false;
            this.repositoryItemHyperLinkEdit1.Caption = "删除";
            this.repositoryItemHyperLinkEdit1.Name = "repositoryItemHyperLinkEdit1";
            this.repositoryItemHyperLinkEdit1.Click += new System.EventHandler(this.reositoryItemHyperLinkEdit1_Click);
            this.label13.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label13.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label13.Location = new System.Drawing.Point(0, 126);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(846, 42);
            this.label13.TabIndex = 16;
            this.label13.Text = "代 办 费";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label12.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label12.Location = new System.Drawing.Point(282, 84);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(282, 21);
            this.label12.TabIndex = 15;
            this.label12.Text = " 双休日班服务费";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label11.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label11.Location = new System.Drawing.Point(282, 63);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(282, 21);
            this.label11.TabIndex = 14;
            this.label11.Text = " 晚托班服务费";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label10.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label10.Location = new System.Drawing.Point(282, 42);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(282, 21);
            this.label10.TabIndex = 13;
            this.label10.Text = " 托幼管理费";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.textBoxShuangxfwf.IsCanNegative = false;
            this.textBoxShuangxfwf.IsModified = false;
            this.textBoxShuangxfwf.Location = new System.Drawing.Point(564, 84);
            this.textBoxShuangxfwf.MaxLength = 12;
            this.textBoxShuangxfwf.Name = "textBoxShuangxfwf";
            this.textBoxShuangxfwf.ShowFormatStyle = false;
            this.textBoxShuangxfwf.Size = new System.Drawing.Size(282, 21);
            this.textBoxShuangxfwf.TabIndex = 4;
            this.textBoxShuangxfwf.Tag = "sxfwf";
            this.textBoxShuangxfwf.Leave += new System.EventHandler(this.TextBox_Leave);
            this.textBoxShuangxfwf.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            this.textBoxShuangxfwf.Enter += new System.EventHandler(this.TextBox_Enter);
            this.textBoxWanbfwf.IsCanNegative = false;
            this.textBoxWanbfwf.IsModified = false;
            this.textBoxWanbfwf.Location = new System.Drawing.Point(564, 63);
            this.textBoxWanbfwf.MaxLength = 12;
            this.textBoxWanbfwf.Name = "textBoxWanbfwf";
            this.textBoxWanbfwf.ShowFormatStyle = false;
            this.textBoxWanbfwf.Size = new System.Drawing.Size(282, 21);
            this.textBoxWanbfwf.TabIndex = 3;
            this.textBoxWanbfwf.Tag = "wtfwf";
            this.textBoxWanbfwf.Leave += new System.EventHandler(this.TextBox_Leave);
            this.textBoxWanbfwf.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            this.textBoxWanbfwf.Enter += new System.EventHandler(this.TextBox_Enter);
            this.textBoxTuoyglf.AutoSize = false;
            this.textBoxTuoyglf.IsCanNegative = false;
            this.textBoxTuoyglf.IsModified = false;
            this.textBoxTuoyglf.Location = new System.Drawing.Point(564, 42);
            this.textBoxTuoyglf.MaxLength = 12;
            this.textBoxTuoyglf.Name = "textBoxTuoyglf";
            this.textBoxTuoyglf.ShowFormatStyle = false;
            this.textBoxTuoyglf.Size = new System.Drawing.Size(282, 21);
            this.textBoxTuoyglf.TabIndex = 2;
            this.textBoxTuoyglf.Tag = "tyglf";
            this.textBoxTuoyglf.Leave += new System.EventHandler(this.TextBox_Leave);
            this.textBoxTuoyglf.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            this.textBoxTuoyglf.Enter += new System.EventHandler(this.TextBox_Enter);
            this.label9.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label9.Location = new System.Drawing.Point(0, 63);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(282, 42);
            this.label9.TabIndex = 9;
            this.label9.Text = "080311002";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label8.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label8.Location = new System.Drawing.Point(0, 42);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(282, 21);
            this.label8.TabIndex = 8;
            this.label8.Text = "080311001";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label7.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label7.Location = new System.Drawing.Point(564, 21);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(282, 21);
            this.label7.TabIndex = 7;
            this.label7.Text = "金额";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label6.Location = new System.Drawing.Point(282, 21);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(282, 21);
            this.label6.TabIndex = 6;
            this.label6.Text = "收费项目";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label5.Location = new System.Drawing.Point(0, 21);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(282, 21);
            this.label5.TabIndex = 5;
            this.label5.Text = "项目代码";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.textBoxMc.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxMc.Location = new System.Drawing.Point(494, 0);
            this.textBoxMc.MaxLength = 200;
            this.textBoxMc.Name = "textBoxMc";
            this.textBoxMc.Size = new System.Drawing.Size(352, 21);
            this.textBoxMc.TabIndex = 1;
            this.textBoxMc.Text = "";
            this.textBoxMc.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBox_KeyDown);
            this.textBoxMc.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBox_KeyPress);
            this.textBoxMc.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            this.textBoxMc.Leave += new System.EventHandler(this.TextBox_Leave);
            this.textBoxMc.Enter += new System.EventHandler(this.TextBox_Enter);
            this.label4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label4.Location = new System.Drawing.Point(430, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(64, 21);
            this.label4.TabIndex = 3;
            this.label4.Text = "姓名";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(64, 21);
            this.label1.TabIndex = 0;
            this.label1.Text = "班级";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.textBoxFapdm.AutoSize = true;
            this.textBoxFapdm.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.textBoxFapdm.ForeColor = System.Drawing.Color.Red;
            this.textBoxFapdm.Location = new System.Drawing.Point(740, 63);
            this.textBoxFapdm.Name = "textBoxFapdm";
            this.textBoxFapdm.Size = new System.Drawing.Size(66, 17);
            this.textBoxFapdm.TabIndex = 45;
            this.textBoxFapdm.Text = "123123000";
            this.textBoxFapdm.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(680, 68);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(54, 17);
            this.label16.TabIndex = 43;
            this.label16.Text = "发票代码";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.textBoxFaphm.AutoSize = true;
            this.textBoxFaphm.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.textBoxFaphm.ForeColor = System.Drawing.Color.Red;
            this.textBoxFaphm.Location = new System.Drawing.Point(740, 86);
            this.textBoxFaphm.Name = "textBoxFaphm";
            this.textBoxFaphm.Size = new System.Drawing.Size(92, 25);
            this.textBoxFaphm.TabIndex = 46;
            this.textBoxFaphm.Text = "00000000";
            this.textBoxFaphm.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(681, 92);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(54, 17);
            this.label17.TabIndex = 44;
            this.label17.Text = "发票号码";
            this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelHYFL.AutoSize = true;
            this.labelHYFL.Location = new System.Drawing.Point(356, 95);
            this.labelHYFL.Name = "labelHYFL";
            this.labelHYFL.Size = new System.Drawing.Size(66, 17);
            this.labelHYFL.TabIndex = 42;
            this.labelHYFL.Text = "文化体育业";
            this.labelHYFL.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelKaiprq.Location = new System.Drawing.Point(69, 95);
            this.labelKaiprq.Name = "labelKaiprq";
            this.labelKaiprq.Size = new System.Drawing.Size(127, 16);
            this.labelKaiprq.TabIndex = 41;
            this.labelKaiprq.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label3.Location = new System.Drawing.Point(292, 95);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(64, 18);
            this.label3.TabIndex = 40;
            this.label3.Text = "行业分类:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label2.Location = new System.Drawing.Point(4, 95);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(64, 18);
            this.label2.TabIndex = 39;
            this.label2.Text = "开票日期:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelHeader.Font = new System.Drawing.Font("仿宋", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelHeader.Location = new System.Drawing.Point(224, 7);
            this.labelHeader.Name = "labelHeader";
            this.labelHeader.Size = new System.Drawing.Size(424, 88);
            this.labelHeader.TabIndex = 38;
            this.labelHeader.Text = "上 海 市 幼 托 教 育 统 一 发 票";
            this.labelHeader.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.BackColor = System.Drawing.Color.LightGray;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.pictureBox1);
            this.Name = "UserControlInvoiceYTJY";
            this.Size = new System.Drawing.Size(876, 626);
            this.Load += new System.EventHandler(this.UserControlInvoiceYTJY_Load);
            this.panel1.ResumeLayout(false);
            this.panelContent.ResumeLayout(false);
            this.panelTail.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panelGrid.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlYTJY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewYTJY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemHyperLinkEdit1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        #region UserControlInvoice的方法

        /// <summary>
        /// Runs once from the constructor; other methods empty dataTable with Clear instead of
        /// replacing it, so the grid binding stays intact.
        /// </summary>
        private void InitialDataSource()
        {
            dataTable = new DataTable();
            dataTable.Columns.Add("XMMC");
            // JE is typed double, so values put in as strings are converted on assignment, while
            // CountJine reads them back through ToString and decimal.Parse.
            dataTable.Columns.Add("JE", typeof(double));
            dataTable.Columns.Add("DEL");
            //初始化表格框架 

            this.gridControlYTJY.DataSource = dataTable;
            // The baseline table takes only the schema; it starts empty.
            originalDataTable = dataTable.Clone();
        }

        /// <summary>
        /// 设置学生信息集合
        /// </summary>
        /// <param name="clientinfos"></param>
        public override void SetClientInfos(Selvoza.Common.App.Entities.ClassClientInfo[] clientinfos)
        {
            // The list is cleared first, so a null or empty array leaves the class combo with no
            // items.
            this.comboBoxBanj.Items.Clear();
            // Stored even when null.
            clientInfos = clientinfos;
            if (clientInfos != null && clientInfos.Length > 0)
            {
                // Sorting happens before the loop, so items appear in whatever order
                // SortArrayKHByMcpysx leaves in clientInfos.
                SortArrayKHByMcpysx(clientInfos);
                for (int i = 0; i < clientInfos.Length; i++)
                {
                    Selvoza.Common.App.Entities.ClassClientInfo khinfo = clientInfos[i];
                    comboBoxBanj.Items.Add(khinfo);
                }
            }
        }
        /// <summary>
        /// These items become the choices of the XMMC editor, and
        /// repositoryItemComboBox1_SelectedIndexChanged searches itemInfos by name to fill in a
        /// unit price.
        /// </summary>
        public override void SetItemInfos(Selvoza.Common.App.Entities.ClassItemInfo[] iteminfos)
        {
            itemInfos = iteminfos;
            // Old items are removed even when the new array is null or empty.
            if (repositoryItemComboBox1.Items.Count > 0)
                repositoryItemComboBox1.Items.Clear();
            if (iteminfos != null && iteminfos.Length > 0)
            {
                SortArrayHPByLRRQ(itemInfos);
                repositoryItemComboBox1.Items.AddRange(itemInfos);
            }
        }
        /// <summary>
        /// Called from Load (unless only displaying and not reprinting) and again at the start of
        /// every SetInvoiceData, so each print picks up the current printer offsets.
        /// </summary>
        private void LoadPrintConfig()
        {
            // The layout comes from an embedded resource. If any float.Parse or lookup fails, the
            // remaining fields keep their old values and only a message is shown.
            using (Stream stream = GetType().Assembly.GetManifestResourceStream("Selvoza.Common.YTJY.InvoiceYTJY.Config.PrintConfig.xml"))
            {
                // If the resource is not found the stream is null, doc.Load throws, and the catch
                // below shows the message.
                try
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(stream);
                    XmlNode node = doc.DocumentElement;

                    // Left and top margins include the printer's own offset from Manager, and
                    // every element's Left and Top are shifted by them. Width, height and the
                    // right and bottom margins are not shifted.
                    leftMargin = float.Parse(node.SelectSingleNode("leftMargin").InnerText);
                    // Example: a config leftMargin of 5 with a printer offset of 2 gives 7, and an
                    // element at x 10 is then drawn at 17.
                    leftMargin += this.Manager.PrinterLeftMargin;

                    topMargin = float.Parse(node.SelectSingleNode("topMargin").InnerText);
                    topMargin += this.Manager.PrinterTopMargin;

                    rightMargin = float.Parse(node.SelectSingleNode("rightMargin").InnerText);
                    bottomMargin = float.Parse(node.SelectSingleNode("bottomMargin").InnerText);

                    //开票日期
                    XmlNode kaiprqYNodeConfig = node.SelectSingleNode("kaiprqY");
                    // An element missing from the config keeps whatever position it had before,
                    // which is 0 until the first successful load.
                    if (kaiprqYNodeConfig != null)
                    {
                        // ReadNodeConfig throws if any of x, y, width or height is missing, which
                        // ends this try block and leaves all later elements at their earlier
                        // values.
                        NodeConfig nodeConfig = ReadNodeConfig(kaiprqYNodeConfig);
                        kaiprqYTop = nodeConfig.Top + topMargin;
                        kaiprqYLeft = nodeConfig.Left + leftMargin;
                        kaiprqYWidth = nodeConfig.Width;
                        kaiprqYHeigh = nodeConfig.Height;
                    }

                    //开票日期
                    XmlNode kaiprqMNodeConfig = node.SelectSingleNode("kaiprqM");
                    if (kaiprqMNodeConfig != null)
                    {
                        NodeConfig nodeConfig = ReadNodeConfig(kaiprqMNodeConfig);
                        kaiprqMTop = nodeConfig.Top + topMargin;
                        kaiprqMLeft = nodeConfig.Left + leftMargin;
                        kaiprqMWidth = nodeConfig.Width;
                        kaiprqMHeigh = nodeConfig.Height;
                    }

                    //开票日期
                    XmlNode kaiprqDNodeConfig = node.SelectSingleNode("kaiprqD");
                    if (kaiprqDNodeConfig != null)
                    {
                        NodeConfig nodeConfig = ReadNodeConfig(kaiprqDNodeConfig);
                        kaiprqDTop = nodeConfig.Top + topMargin;
                        kaiprqDLeft = nodeConfig.Left + leftMargin;
                        kaiprqDWidth = nodeConfig.Width;
                        kaiprqDHeigh = nodeConfig.Height;
                    }

                    //班级
                    XmlNode banjNodeConfig = node.SelectSingleNode("banj");
                    if (banjNodeConfig != null)
                    {
                        NodeConfig nodeConfig = ReadNodeConfig(banjNodeConfig);
                        banjTop = nodeConfig.Top + topMargin;
                        banjLeft = nodeConfig.Left + leftMargin;
                        banjWidth = nodeConfig.Width;
                        banjHeigh = nodeConfig.Height;
                    }

                    //姓名
                    XmlNode xingmNodeConfig = node.SelectSingleNode("xingm");
                    if (xingmNodeConfig != null)
                    {
                        NodeConfig nodeConfig = ReadNodeConfig(xingmNodeConfig);
                        xingmTop = nodeConfig.Top + topMargin;
                        xingmLeft = nodeConfig.Left + leftMargin;
                        xingmWidth = nodeConfig.Width;
                        xingmHeigh = nodeConfig.Height;
                    }

                    //金额
                    XmlNode jineNodeConfig = node.SelectSingleNode("jine");
                    if (jineNodeConfig != null)
                    {
                        // SetInvoiceData uses this Left, Width and Top for the fees; the Height is
                        // stored but not used in drawing.
                        NodeConfig nodeConfig = ReadNodeConfig(jineNodeConfig);
                        jineTop = nodeConfig.Top + topMargin;
                        jineLeft = nodeConfig.Left + leftMargin;
                        jineWidth = nodeConfig.Width;
                        jineHeigh = nodeConfig.Height;
                    }

                    //项目小计
                    XmlNode xmXiaoJNodeConfig = node.SelectSingleNode("xmXiaoJ");
                    if (xmXiaoJNodeConfig != null)
                    {
                        NodeConfig nodeConfig = ReadNodeConfig(xmXiaoJNodeConfig);
                        xmXiaoJTop = nodeConfig.Top + topMargin;
                        xmXiaoJLeft = nodeConfig.Left + leftMargin;
                        xmXiaoJWidth = nodeConfig.Width;
                        xmXiaoJHeigh = nodeConfig.Height;
                    }

                    //费用项目名称
                    XmlNode feiyxmMCNodeConfig = node.SelectSingleNode("feiyxmMC");
                    if (feiyxmMCNodeConfig != null)
                    {
                        // Height here becomes the row limit in PrintFeiyxmjJe, so it controls how
                        // many item rows get printed.
                        NodeConfig nodeConfig = ReadNodeConfig(feiyxmMCNodeConfig);
                        feiyxmMCTop = nodeConfig.Top + topMargin;
                        feiyxmMCLeft = nodeConfig.Left + leftMargin;
                        feiyxmMCWidth = nodeConfig.Width;
                        feiyxmMCHeigh = nodeConfig.Height;
                    }

                    //费用项目金额
                    XmlNode feiyxmJENodeConfig = node.SelectSingleNode("feiyxmJE");
                    if (feiyxmJENodeConfig != null)
                    {
                        NodeConfig nodeConfig = ReadNodeConfig(feiyxmJENodeConfig);
                        feiyxmJETop = nodeConfig.Top + topMargin;
                        feiyxmJELeft = nodeConfig.Left + leftMargin;
                        feiyxmJEWidth = nodeConfig.Width;
                        feiyxmJEHeigh = nodeConfig.Height;
                    }

                    //代办费小计
                    XmlNode dbfXiaoJNodeConfig = node.SelectSingleNode("dbfXiaoJ");
                    if (dbfXiaoJNodeConfig != null)
                    {
                        NodeConfig nodeConfig = ReadNodeConfig(dbfXiaoJNodeConfig);
                        dbfXiaoJTop = nodeConfig.Top + topMargin;
                        dbfXiaoJLeft = nodeConfig.Left + leftMargin;
                        dbfXiaoJWidth = nodeConfig.Width;
                        dbfXiaoJHeigh = nodeConfig.Height;
                    }

                    //人民币大写
                    XmlNode rmbHjDXNodeConfig = node.SelectSingleNode("rmbHjDX");
                    if (rmbHjDXNodeConfig != null)
                    {
                        NodeConfig nodeConfig = ReadNodeConfig(rmbHjDXNodeConfig);
                        rmbHjDXTop = nodeConfig.Top + topMargin;
                        rmbHjDXLeft = nodeConfig.Left + leftMargin;
                        rmbHjDXWidth = nodeConfig.Width;
                        rmbHjDXHeigh = nodeConfig.Height;
                    }

                    //收款单位
                    XmlNode shoukdwNodeConfig = node.SelectSingleNode("shoukdw");
                    if (shoukdwNodeConfig != null)
                    {
                        NodeConfig nodeConfig = ReadNodeConfig(shoukdwNodeConfig);
                        shoukdwTop = nodeConfig.Top + topMargin;
                        shoukdwLeft = nodeConfig.Left + leftMargin;
                        shoukdwWidth = nodeConfig.Width;
                        shoukdwHeigh = nodeConfig.Height;
                    }

                    //收款人
                    XmlNode shoukrNodeConfig = node.SelectSingleNode("shoukr");
                    if (shoukrNodeConfig != null)
                    {
                        NodeConfig nodeConfig = ReadNodeConfig(shoukrNodeConfig);
                        shoukrTop = nodeConfig.Top + topMargin;
                        shoukrLeft = nodeConfig.Left + leftMargin;
                        shoukrWidth = nodeConfig.Width;
                        shoukrHeigh = nodeConfig.Height;
                    }

                    XmlNode beizFZNodeConfig = node.SelectSingleNode("beizFZ");
                    if (beizFZNodeConfig != null)
                    {
                        // Same pattern as the other elements; PrintBeiz is the only reader of
                        // these four fields.
                        NodeConfig nodeConfig = ReadNodeConfig(beizFZNodeConfig);
                        beizFZTop = nodeConfig.Top + topMargin;
                        beizFZLeft = nodeConfig.Left + leftMargin;
                        beizFZWidth = nodeConfig.Width;
                        beizFZHeigh = nodeConfig.Height;
                    }
                }
                catch (Exception ex)
                {
                    // The error is shown but not rethrown, so SetInvoiceData goes on printing with
                    // whatever positions the fields already hold.
                    MessageBox.Show(ex.Message);
                }
            }
        }
        /// <summary>
        /// In the config, "y" maps to Top and "x" to Left. Each value is read with float.Parse
        /// under the current culture.
        /// </summary>
        private NodeConfig ReadNodeConfig(XmlNode node)
        {
            // SelectSingleNode returns null for a missing child, so a missing x, y, width or
            // height ends in a NullReferenceException that the caller catches.
            NodeConfig nodeConfig = new NodeConfig();
            nodeConfig.Top = float.Parse(node.SelectSingleNode("y").InnerText);
            nodeConfig.Left = float.Parse(node.SelectSingleNode("x").InnerText);
            nodeConfig.Width = float.Parse(node.SelectSingleNode("width").InnerText);
            nodeConfig.Height = float.Parse(node.SelectSingleNode("height").InnerText);
            return nodeConfig;
        }

        /// <summary>
        /// 生成票面信息（外部程序指定）
        /// </summary>
        public override void SetInvoiceData(Graphics g)
        {
            // Drawing order is date, class, name, fixed fees, fee subtotal, item rows with their
            // subtotal, capital amount, payee unit, payee, limit text and remarks; an exception
            // stops at that point and earlier output stays on g.
            try
            {
                // Reading the layout here, not only at Load, means every print uses positions
                // computed with the current printer offsets.
                LoadPrintConfig();               

                string strInfo = string.Empty;

                //开票日期
                string kaiprqStr = this.labelKaiprq.Text;
                // Kaiprq must have the form "yyyy-MM-dd". If it has fewer than three parts,
                // indexing throws and the catch below shows the message.
                string[] split = kaiprqStr.Split('-');
                // SetInvoiceCommomDatas and SetInvoiceByDataSource fill labelKaiprq, and the
                // second always uses the invariant "yyyy-MM-dd" form this split relies on.
                strInfo = split[0];
                g.DrawString(strInfo, this.PMInfoValueFont, BlackBlush, kaiprqYLeft, kaiprqYTop);

                strInfo = split[1];
                g.DrawString(strInfo, this.PMInfoValueFont, BlackBlush, kaiprqMLeft, kaiprqMTop);

                strInfo = split[2];
                g.DrawString(strInfo, this.PMInfoValueFont, BlackBlush, kaiprqDLeft, kaiprqDTop);

                //班级
                strInfo = this.comboBoxBanj.Text;
                // Class and name are drawn from the top-left corner of their boxes with no
                // clipping, so their widths do not limit the text.
                g.DrawString(strInfo, this.PMInfoValueFont, BlackBlush, banjLeft, banjTop);

                //姓名
                strInfo = this.textBoxMc.Text;
                g.DrawString(strInfo, this.PMInfoValueFont, BlackBlush, xingmLeft, xingmTop);

                //金额
                strInfo = this.textBoxTuoyglf.Text;
                // Text is measured and drawn with the same font so the right edge lands exactly on
                // jineLeft + jineWidth. Example: Left 80, Width 20 and a measured width of 6 draw
                // the text from x 94.
                float strInfoWidth = CountFiledValueWidth(g, strInfo, this.PMInfoFont);
                // Amounts are right-aligned by subtracting the measured text width from the
                // field's right edge. The three fixed fees share the jine box, offset by 1, 9.6
                // and 18.3 units down.
                g.DrawString(strInfo, this.PMInfoFont, BlackBlush, jineLeft + jineWidth - strInfoWidth, jineTop + 1);

                strInfo = this.textBoxWanbfwf.Text;
                strInfoWidth = CountFiledValueWidth(g, strInfo, this.PMInfoFont);
                g.DrawString(strInfo, this.PMInfoFont, BlackBlush, jineLeft + jineWidth - strInfoWidth, jineTop + 9.6f);

                strInfo = this.textBoxShuangxfwf.Text;
                strInfoWidth = CountFiledValueWidth(g, strInfo, this.PMInfoFont);
                g.DrawString(strInfo, this.PMInfoFont, BlackBlush, jineLeft + jineWidth - strInfoWidth, jineTop + 18.3f);

                //项目小计
                strInfo = this.labelXMFYHJ.Text;
                strInfoWidth = CountFiledValueWidth(g, strInfo, this.PMInfoFont);
                // labelXMFYHJ is printed as shown, including its "￥" or "￥-" prefix.
                g.DrawString(strInfo, this.PMInfoFont, BlackBlush, xmXiaoJLeft + xmXiaoJWidth - strInfoWidth, xmXiaoJTop + 1);

                //费用项目
                PrintFeiyxmjJe(g);

                //人民币大写
                strInfo = this.labelHjrmbDX.Text;
                // Printed exactly as on screen, including the leading "ⓧ" and, for refunds, "负".
                g.DrawString(strInfo, this.PMInfoValueFont, BlackBlush, rmbHjDXLeft, rmbHjDXTop);

                //收款单位
                strInfo = labelDWMC.Text;
                g.DrawString(strInfo, this.PMInfoValueFont, BlackBlush, shoukdwLeft, shoukdwTop);

                //收款人
                strInfoWidth = CountFiledValueWidth(g, strInfo, this.PMInfoFont);
                strInfo = labelKaipr.Text;
                g.DrawString(strInfo, this.PMInfoValueFont, BlackBlush, shoukrLeft, shoukrTop);

                // The limit comes from InvoiceCommomDatas.Fapxe, the same value
                // CheckingInvoiceData and gridViewYTJY_BeforeLeaveRow compare INVOICE_JE with.
                string  fpxelj = ConvertNumToRMB.CmycurD(InvoiceCommomDatas.Fapxe);
                strInfo = string.Format("超{0}无效", fpxelj).Replace("整", "");
                strInfoWidth = CountFiledValueWidth(g, strInfo, this.PMInfoFont);
                // The limit text is right-aligned to 53 units from the page width. "整" is removed
                // so the wording reads "超…无效".
                g.DrawString(strInfo, this.PMInfoValueFont, Brushes.Black, pageWidth - (strInfoWidth + 53), shoukrTop + 4);

                //备注区
                PrintBeiz(g);
            }
            catch (Exception ex)
            {
                StaticLib.WarningMsg(ex.Message);
            }
        }

        /// <summary>
        /// 打印费用项目明细
        /// </summary>
        /// <param name="g"></param>
        private void PrintFeiyxmjJe(Graphics g)
        {
            // Names and amounts come from the grid's display text, so FormatJineStr receives the
            // amount as the grid shows it.
            string strInfo = string.Empty;
            // With no rows only the grid subtotal below is drawn.
            if (gridViewYTJY.RowCount > 0)
            {
                // Item rows are printed 8 units apart. Printing stops once the offset exceeds the
                // configured item-name height. Example: with a height of 24, rows print at offsets
                // 0, 8, 16 and 24, and the offset then reaches 32, which stops the loop.
                float strTop = feiyxmMCHeigh;
                float topOffset = 0;
                for (int i = 0; i < gridViewYTJY.RowCount; i++)
                {
                    string xmmc = gridViewYTJY.GetRowCellDisplayText(i, gridColumnXMMC);
                    string je = gridViewYTJY.GetRowCellDisplayText(i, gridColumnJE);
                    // A row with an empty name or an empty amount is skipped and does not take up
                    // a print line.
                    if (xmmc != string.Empty && je != string.Empty)
                    {                        
                        //项目名称
                        strInfo = xmmc;
                        // Each item is clipped to a rectangle 8 units high, so a long name cannot
                        // run into the next line.
                        g.DrawString(strInfo, this.PMInfoValueFont, BlackBlush, new RectangleF(feiyxmMCLeft, feiyxmMCTop + topOffset, feiyxmMCWidth, 8));
                        
                        //项目金额
                        strInfo = FormatJineStr(je);
                        float strInfoWidth = CountFiledValueWidth(g, strInfo, this.PMInfoValueFont);
                        // The amount's rectangle starts at the right-aligned x but keeps the full
                        // field width, and it is clipped to 8 units high like the name.
                        g.DrawString(strInfo, this.PMInfoValueFont, BlackBlush, new RectangleF(feiyxmJELeft + feiyxmJEWidth - strInfoWidth, feiyxmJETop + topOffset, feiyxmJEWidth, 8));

                        topOffset = topOffset + 8;
                        if (topOffset > strTop)
                        {
                            break;
                        }
                    }
                }
            }
                
            //代办费小计
            strInfo = this.labelHJJE.Text;
            // The grid subtotal is measured and drawn with PMInfoValueFont, while the fee subtotal
            // above uses PMInfoFont; in each case the measuring font matches the drawing font.
            float strInfoWidth1 = CountFiledValueWidth(g, strInfo, this.PMInfoValueFont);
            g.DrawString(strInfo, this.PMInfoValueFont, BlackBlush, dbfXiaoJLeft + dbfXiaoJWidth - strInfoWidth1, dbfXiaoJTop + 1);
        }

        /// <summary>
        /// 打印备注
        /// </summary>
        /// <param name="g"></param>
        private void PrintBeiz(Graphics g)
        {
            // Code and number come from InvoiceCommomDatas, not from the labels on screen, and are
            // drawn with Brushes.Black in the PMInfoHTFont.
            string strInfo = "机打代码 " + InvoiceCommomDatas.Fapdm;
            g.DrawString(strInfo, this.PMInfoHTFont, Brushes.Black, beizFZLeft + 8, beizFZTop);

            strInfo = "机打号码 " + InvoiceCommomDatas.Faphm;
            g.DrawString(strInfo, this.PMInfoHTFont, Brushes.Black, beizFZLeft + 8, beizFZTop + 4);
        }

        /// <summary>
        /// 校验界面上的开票信息（外部程序指定）
        /// </summary>
        /// <returns></returns>
        public override bool CheckingInvoiceData(bool isOnPrint)
        {
            // Refunds (Faplx 2) skip the class and name checks, because those fields may be
            // disabled for them.
            bool bIsTuiP = InvoiceCommomDatas.Faplx == 2;
            // VerifyXMMXDatas runs first because it moves focus off the edited row, which commits
            // the pending edit and recalculates totals, so the INVOICE_JE checks below see current
            // values.
            if (VerifyXMMXDatas())
            {

                // Checks run in order, and the first failure shows one message, moves focus and
                // returns false.
                if (!bIsTuiP && comboBoxBanj.Text.Trim() == string.Empty)
                {
                    StaticLib.PromptMsg("“班级”不应为空！");
                    comboBoxBanj.Focus();
                    return false;
                }
                // CountStrLength must not exceed 24; the message presents this to the user as 12
                // Chinese characters. The name limit works the same way with 16, shown as 8.
                if (!bIsTuiP && PMXXUtil.CountStrLength(comboBoxBanj.Text) > 24)
                {
                    StaticLib.PromptMsg("“班级”长度不应大于12个（中文）字符！");
                    comboBoxBanj.Focus();
                    return false;
                }
                if (!bIsTuiP && string.Empty == textBoxMc.Text.Trim())
                {
                    StaticLib.PromptMsg("“姓名”不应为空！");
                    textBoxMc.Focus();
                    return false;
                }

                if (!bIsTuiP && PMXXUtil.CountStrLength(textBoxMc.Text) > 16)
                {
                    StaticLib.PromptMsg("“姓名”长度不应大于8个（中文）字符！");
                    comboBoxBanj.Focus();
                    return false;
                }

                // The limit is checked against the signed INVOICE_JE, so a negative refund total
                // always passes this check.
                if (INVOICE_JE > InvoiceCommomDatas.Fapxe)
                {
                    string msgCommon = string.Empty;
                    // Faplx 0 gets the issuing wording; every other type gets the refund wording.
                    if (InvoiceCommomDatas.Faplx == 0)
                        msgCommon = "开票金额不能大于";
                    else
                        msgCommon = " 退票金额不能大于";
                    StaticLib.PromptMsg(msgCommon + InvoiceCommomDatas.Fapxe.ToString("n2") + "元！");
                    return false;
                }
                // Sign rule: an ordinary invoice (Faplx 0) must total above 0, and a refund must
                // total below 0.
                if (InvoiceCommomDatas.Faplx == 0 && INVOICE_JE <= 0)
                {
                    StaticLib.PromptMsg("正票的合计金额不能小于等于0！");
                    return false;
                }
                if (InvoiceCommomDatas.Faplx == 2 && INVOICE_JE >= 0)
                {
                    StaticLib.PromptMsg("退票的合计金额不能大于等于0！");
                    return false;
                }


            }
            else
            {
                // A grid failure already showed its own message or grid error, so none is shown
                // here.
                return false;
            }
            return true;
        }

        /// <summary>
        /// 验证项目明细数据集
        /// </summary>
        /// <returns>true为验证通过，false为验证未通过</returns>
        private bool VerifyXMMXDatas()
        {
            // Stays true unless the last-row check below fails; a long item name returns false at
            // once.
            bool result = true;
            // Only the first selected handle is examined; with no selection the method skips every
            // check and returns true.
            int[] rowhandles = this.gridViewYTJY.GetSelectedRows();
            if (rowhandles != null && rowhandles.Length > 0)
            {
                int rowhandle = rowhandles[0];
                // Both cells are read before focus moves, so they hold the values as they were
                // before the edit was committed.
                object cellvalueJE = this.gridViewYTJY.GetRowCellValue(rowhandle, gridColumnJE);
                object cellvalueMC = this.gridViewYTJY.GetRowCellValue(rowhandle, gridColumnXMMC);
                // Moving focus off the selected row makes the grid commit and validate the pending
                // edit. The last row has nowhere to move to, so the before-leave handler is called
                // directly instead; that still recalculates totals and applies the invoice-limit
                // check.
                if (rowhandle != this.gridViewYTJY.RowCount - 1)
                    this.gridViewYTJY.FocusedRowHandle = rowhandle + 1;
                else
                    gridViewYTJY_BeforeLeaveRow(this.gridViewYTJY, new DevExpress.XtraGrid.Views.Base.RowAllowEventArgs(this.gridViewYTJY.RowCount - 2, true));
                
                // When the selected row is both the last row and handle 3 (the fourth row,
                // matching ITEM_ROWS of 4), focus goes back to row 0. Validation then fails if
                // either cell read before the focus move was empty.
                if (rowhandle == this.gridViewYTJY.RowCount - 1 && rowhandle == 3)
                {
                    this.gridViewYTJY.FocusedRowHandle = 0;
                    if (cellvalueJE == null || cellvalueJE == DBNull.Value || cellvalueMC == null || cellvalueMC == DBNull.Value)
                    {
                        result = false;
                    }
                }

                // All grid rows are checked, not just the selected one.
                if (InvoiceCommomDatas.Faplx != 2)
                {
                    for (int i = 0; i < gridViewYTJY.RowCount; i++)
                    {
                        object cellMc = gridViewYTJY.GetRowCellValue(i, gridColumnXMMC);
                        // Each item name must have a CountStrLength of 32 or less. Refunds skip
                        // this check.
                        if (cellMc != null && PMXXUtil.CountStrLength(cellMc.ToString()) > 32)
                        {
                            // The message numbers rows from 1.
                            StaticLib.PromptMsg("第" + (i + 1) + "条代办费“名称”长度不应大于16个（中文）字符！");
                            return false;
                        }
                    } 
                }
            }
            return result;
        }

        /// <summary>
        /// 获取界面录入信息的XML串
        /// </summary>
        /// <returns></returns>
        public override string GetInvoiceUIInfos()
        {
            // Free-text values pass through PMXXUtil.EscapingXmlSpecialChar, while codes, numbers
            // and flags are appended directly.
            StringBuilder sb = new StringBuilder("<?xml version=\"1.0\" encoding=\"utf-8\"?><SK_KPJL>");
            sb.Append("<HYFLDM>" + Selvoza.Data.ApplicationManager.Instance.HYFLDM + "</HYFLDM>");
            sb.Append("<HY>" + PMXXUtil.EscapingXmlSpecialChar(labelHYFL.Text) + "</HY>");
            sb.Append("<KPZLID>" + InvoiceCommomDatas.Kaipzldm + "</KPZLID>");
            sb.Append("<KPZLMC>" + PMXXUtil.EscapingXmlSpecialChar(Selvoza.Data.ApplicationManager.Instance.KPZLMC) + "</KPZLMC>");
            sb.Append("<FPDM>" + InvoiceCommomDatas.Fapdm + "</FPDM>");
            sb.Append("<FPHM>" + InvoiceCommomDatas.Faphm + "</FPHM>");
            sb.Append("<SKRMC>" + PMXXUtil.EscapingXmlSpecialChar(InvoiceCommomDatas.Nsrmc) + "</SKRMC>");
            sb.Append("<SKRSH>" + PMXXUtil.EscapingXmlSpecialChar(InvoiceCommomDatas.Nsrsbm) + "</SKRSH>");

            // The class text is stored as FKRMC and the student name as SPRMC;
            // SetInvoiceByLocalInfos reads these same tags back, so the names must stay the same
            // in both methods.
            sb.Append("<FKRMC>" + PMXXUtil.EscapingXmlSpecialChar(comboBoxBanj.Text) + "</FKRMC>");
            sb.Append("<SPRMC>" + PMXXUtil.EscapingXmlSpecialChar(textBoxMc.Text) + "</SPRMC>");
            // INVOICE_JE is signed, so a refund total is written negative; ToString uses the
            // current culture.
            sb.Append("<JE>" + INVOICE_JE.ToString() + "</JE>");
            // The export date is taken when the XML is built, in the form "yyyyMMdd HH:mm:ss". It
            // is not taken from the displayed invoice date.
            sb.Append("<KPRQ>" + DateTime.Now.ToString("yyyyMMdd HH:mm:ss") + "</KPRQ>");
            sb.Append("<SKM>" + "" + "</SKM>");
            sb.Append("<KPRXM>" + PMXXUtil.EscapingXmlSpecialChar(InvoiceCommomDatas.Kaiprxm) + "</KPRXM>");
            sb.Append("<FPXE>" + InvoiceCommomDatas.Fapxe.ToString() + "</FPXE>");
            sb.Append("<YFPDM>" + InvoiceCommomDatas.YFapdm + "</YFPDM>");
            sb.Append("<YFPHM>" + InvoiceCommomDatas.YFaphm + "</YFPHM>");
            // TSTuiP becomes "1" or "0".
            string TSTPIAO = (TSTuiP) ? "1" : "0";
            sb.Append("<TWBPBZ>" + TSTPIAO + "</TWBPBZ>");
            sb.Append("<KPLXID>" + InvoiceCommomDatas.Faplx + "</KPLXID>");
            // Void fields are written only when Faplx is 1.
            if (InvoiceCommomDatas.Faplx == 1)
            {
                sb.Append("<ZFRQ>" + DateTime.Now.ToString("yyyyMMdd HH:mm:ss") + "</ZFRQ>");
                sb.Append("<ZFRXM>" + PMXXUtil.EscapingXmlSpecialChar(InvoiceCommomDatas.Zuofrxm) + "</ZFRXM>");
            }

            // These three tags are read back by SetInvoiceByLocalInfos into the fee boxes.
            sb.Append("<YTGLF>" + FormatJineStr(this.textBoxTuoyglf.Text) + "</YTGLF>");
            sb.Append("<WTBGLF>" + FormatJineStr(this.textBoxWanbfwf.Text) + "</WTBGLF>");
            sb.Append("<SXRBFFF>" + FormatJineStr(this.textBoxShuangxfwf.Text) + "</SXRBFFF>");

            if (gridViewYTJY.RowCount > 0)
            {
                // Stays "0.00" when labelHJJE is empty, for example right after
                // UpdateControlInfos.
                string hjje = "0.00";         //合计金额

                // labelHJJE starts with "￥", which is removed here. For a refund the remaining
                // text keeps its "-".
                if (this.labelHJJE.Text.Length > 0)
                    hjje = this.labelHJJE.Text.Substring(1);

                // RecNum counts every data-table row, but only rows with both a name and an amount
                // are written below. XH keeps the grid index plus 1, so numbering can skip values.
                sb.Append("<MX RecNum= \"" + dataTable.Rows.Count + "\" HJJE=\"" + FormatJineStr(hjje) + "\">");
                for (int i = 0; i < gridViewYTJY.RowCount; i++)
                {
                    string strXMMC = gridViewYTJY.GetRowCellDisplayText(i, gridColumnXMMC);
                    string strJE = gridViewYTJY.GetRowCellDisplayText(i, gridColumnJE);
                    if (strXMMC != string.Empty && strJE != string.Empty)
                    {
                        // Each row gets SL "1" and empty JLDW, DJ and BZ; only HPMC and JE are
                        // read back by SetInvoiceByLocalInfos.
                        sb.Append("<Row XH=\"" + (i + 1).ToString() + "\"" +
                                " HPMC=\"" + PMXXUtil.EscapingXmlSpecialChar(strXMMC) + "\"" +
                                " JLDW=\"" + "" + "\"" +
                                " SL=\"" + "1" + "\"" +
                                " DJ=\"" + "" + "\"" +
                                " JE=\"" + FormatJineStr(strJE) + "\"" +
                                " BZ=\"" + "" + "\"" +
                                "></Row>");
                    }
                }
            }
            else
            {
                // With no grid rows the total is written as 0.00 and no Row elements follow.
                sb.Append("<MX RecNum= \"" + "0" + "\" HJJE=\"0.00\">");
            }
            // Closes the MX element opened in whichever branch ran, together with the root.
            sb.Append("</MX></SK_KPJL>");
            return sb.ToString();
        }

        /// <summary>
        /// 根据不同开票类型对界面控件的状态进行调整（外部接口）
        /// </summary>
        public override void DisabledUIInputControl()
        {
            // The delete column is hidden in every case except an ordinary invoice or a special
            // refund, and it is always hidden when only displaying.
            if ((InvoiceCommomDatas.Faplx != 0 && !bTstuip) || this.bShown)
            {
                // VisibleIndex -1 hides the delete column.
                gridColumnDel.VisibleIndex = -1;
            }
            // Example: an ordinary invoice not being shown leaves every input enabled; a refund
            // without bTstuip, or anything with bShown set, disables them all.
            this.comboBoxBanj.Enabled = (InvoiceCommomDatas.Faplx == 0 || bTstuip) && !this.bShown;
            this.textBoxMc.Enabled = (InvoiceCommomDatas.Faplx == 0 || bTstuip) && !this.bShown;
            this.textBoxTuoyglf.Enabled = (InvoiceCommomDatas.Faplx == 0 || bTstuip) && !this.bShown;
            this.textBoxWanbfwf.Enabled = (InvoiceCommomDatas.Faplx == 0 || bTstuip) && !this.bShown;
            this.textBoxShuangxfwf.Enabled = (InvoiceCommomDatas.Faplx == 0 || bTstuip) && !this.bShown;
            // Grid editing and the new-item row follow the same rule as the other inputs.
            this.gridViewYTJY.OptionsBehavior.Editable = (InvoiceCommomDatas.Faplx == 0 || bTstuip) && !this.bShown;
            this.gridViewYTJY.OptionsView.ShowNewItemRow = (InvoiceCommomDatas.Faplx == 0 || bTstuip) && !this.bShown;
        }

        /// <summary>
        /// 刷新界面内容
        /// </summary>
        public override void UpdateControlInfos()
        {
            // Returns the form to a blank, editable state whatever the invoice type;
            // DisabledUIInputControl is what narrows the inputs by type.
            comboBoxBanj.Enabled = true;
            comboBoxBanj.Text = string.Empty;
            // The student name is not cleared while shown, so the value set at Load survives.
            if (!this.IsShown)
            {
                textBoxMc.Enabled = true;
                textBoxMc.Text = string.Empty;
            }
            textBoxTuoyglf.Enabled = true;
            textBoxTuoyglf.Text = string.Empty;
            textBoxWanbfwf.Enabled = true;
            textBoxWanbfwf.Text = string.Empty;
            textBoxShuangxfwf.Enabled = true;
            textBoxShuangxfwf.Text = string.Empty;

            labelXMFYHJ.Text = string.Empty;
            labelHJJE.Text = string.Empty;
            // The capital-amount label goes back to the zero text it has in the designer.
            labelHjrmbDX.Text = "ⓧ零元整";
            gridViewYTJY.OptionsBehavior.Editable = true;
            gridViewYTJY.OptionsView.ShowNewItemRow = true;

            // Both tables are emptied, so a following NeedPromptOnClose compares zero rows with
            // zero rows.
            dataTable.Clear();
            originalDataTable.Clear();
            comboBoxBanj.Focus();
        }

        /// <summary>
        /// 冲打同步新明细到原始数据集
        /// </summary>
        public override void SyncNewMxToOriginalTable()
        {
            // The base sync runs before the new baseline is copied.
            base.SyncNewMxToOriginalTable();
            // After a reprint the current rows become the new baseline for change detection.
            originalDataTable = dataTable.Copy();
        }

        /// <summary>
        /// 窗体关闭时提示用户是否保存数据
        /// </summary>
        /// <returns></returns>
        public override bool NeedPromptOnClose()
        {
            //如果界面上的数据未发生更改则不提示
            if (this.gridViewYTJY.RowCount != ITEM_ROWS)
                this.gridViewYTJY.FocusedRowHandle = this.gridViewYTJY.RowCount;
            else
                gridView1_ValidateRow(this.gridViewYTJY, new DevExpress.XtraGrid.Views.Base.ValidateRowEventArgs(this.gridViewYTJY.RowCount - 1));

            // Before this line a pending grid edit is committed, either by moving focus to handle
            // RowCount or, when exactly ITEM_ROWS rows exist, by calling the row validation
            // directly, whose result is not used.
            if (dataTable.Rows.Count != originalDataTable.Rows.Count)
                return true;
            else
            {
                // Rows are compared by position, so the same rows in a different order count as
                // changed.
                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    DataRow row = dataTable.Rows[i];
                    DataRow originalRow = originalDataTable.Rows[i];
                    foreach (DataColumn col in dataTable.Columns)
                    {
                        // The comparison is done on string forms, so 5 and "5" count as equal. The
                        // DEL column holds no data and is ignored.
                        if (col.ColumnName != "DEL" && row[col.ColumnName].ToString() != originalRow[col.ColumnName].ToString())
                            return true;
                    }
                }
                //增加用户修改的表头信息比较
                if (dataTable.Rows.Count > 0 || originalDataTable.Rows.Count > 0)
                    if (NeedSave)
                        return true;

                // Header edits tracked by NeedSave count only when either table has rows, so with
                // no rows at all this returns false even when NeedSave is set.
                return false;
            }
        }

        /// <summary>
        /// 附加数据录入焦点设置
        /// </summary>
        public override void SetFocusControl()
        {
            // Focus is set only for ordinary invoices; other types leave focus where it is.
            if (InvoiceCommomDatas.Faplx == 0)
                comboBoxBanj.Focus();
        }

        /// <summary>
        /// 删除当前焦点行的明细记录(外部接口)
        /// </summary>
        public override void DeleteSelectedItem()
        {
            // Shares the same path as the delete link and Ctrl+Delete.
            DeleteCurrentItem();
        }

        /// <summary>
        /// 页面重新展现时构造累计式系统独有的UTP使用
        /// </summary>
        /// <param name="xmlinfo">本机记录的信息</param>
        /// <param name="pmxxbb">本机记录的票面信息版本</param>
        public override void SetInvoiceByLocalInfos(string xmlinfo, short pmxxbb)
        {
            // Every tag read below must exist; a missing one makes SelectSingleNode return null,
            // and the InnerText access throws, which this method does not catch.
            XmlDocument doc = new XmlDocument();
            // Resolving external entities is switched off. PreserveWhitespace keeps line breaks,
            // so they are stripped from each value below.
            doc.XmlResolver = null;
            doc.PreserveWhitespace = true;
            doc.LoadXml(xmlinfo);
            XmlNode dy_kpjl = doc.DocumentElement;

            // Only "\r\n" pairs are removed; a lone "\n" stays in the value.
            this.comboBoxBanj.Text = dy_kpjl.SelectSingleNode("FKRMC").InnerText.Replace("\r\n", "");
            this.textBoxMc.Text = dy_kpjl.SelectSingleNode("SPRMC").InnerText.Replace("\r\n", "");
            this.textBoxTuoyglf.Text = dy_kpjl.SelectSingleNode("YTGLF").InnerText.Replace("\r\n", "");
            this.textBoxWanbfwf.Text = dy_kpjl.SelectSingleNode("WTBGLF").InnerText.Replace("\r\n", "");
            this.textBoxShuangxfwf.Text = dy_kpjl.SelectSingleNode("SXRBFFF").InnerText.Replace("\r\n", "");
            this.labelKaipr.Text = dy_kpjl.SelectSingleNode("KPRXM").InnerText.Replace("\r\n", "");
            // The fixed-fee subtotal is computed before the grid is reloaded, so it adds the old
            // labelHJJE. CountJine at the end then recomputes the grand total from both new
            // subtotals.
            CountGuDXMJine();

            XmlNode dy_mx = dy_kpjl.SelectSingleNode("MX");
            // Clearing the existing table keeps the grid binding.
            dataTable.Clear();
            foreach (XmlNode row in dy_mx.SelectNodes("Row"))
            {
                // Rows must carry both HPMC and JE attributes; GetInvoiceUIInfos writes them for
                // every exported row.
                string hpmc = ((XmlAttribute)row.Attributes["HPMC"]).Value.Replace("\r\n", "");
                string je = ((XmlAttribute)row.Attributes["JE"]).Value.Replace("\r\n", "");
                DataRow newRow = dataTable.NewRow();
                newRow["XMMC"] = hpmc;
                // The amount string is converted to the JE column's double type when assigned.
                newRow["JE"] = je;
                dataTable.Rows.Add(newRow);
            }
            // The loaded rows become the unchanged baseline, so a redisplay does not prompt for
            // saving on close.
            originalDataTable = dataTable.Copy();
            // Recomputes the grid subtotal and adds the fee subtotal set by CountGuDXMJine above,
            // so the grand total and INVOICE_JE end up consistent.
            CountJine();
        }

        /// <summary>
        /// 外部展示开票页面
        /// </summary>
        /// <param name="xmlinfo">转帐接口配置的记录</param>
        /// <param name="pmxxbb">转帐接口配置的票面版本</param>
        public override void SetInvoiceForShown(string xmlinfo, short pmxxbb)
        {
            // Displaying reuses the locally stored path unchanged.
            SetInvoiceByLocalInfos(xmlinfo, pmxxbb);
        }

        /// <summary>
        /// 根据查询得到的信息设置页面的内容(跳转到外部查询界面)
        /// </summary>
        public override void SetInvoiceByDataSource(string fpdm, string fphm, string hymc, DataRow kpjlRow, DataRow[] xmmxRows)
        {
            // The invoice date is set to today in the invariant "yyyy-MM-dd" form, which is
            // exactly what SetInvoiceData splits on '-'.
            this.labelKaiprq.Text = DateTime.Now.ToString("yyyy-MM-dd", System.Globalization.DateTimeFormatInfo.InvariantInfo);
            this.labelHYFL.Text = hymc;
            this.textBoxFapdm.Text = fpdm;
            this.textBoxFaphm.Text = fphm;
            // The source row uses its own column names (BJ, XM, YTGLF, WTBFWF, SXRBFWF), not the
            // XML tag names.
            this.comboBoxBanj.Text = kpjlRow["BJ"].ToString();
            this.textBoxMc.Text = kpjlRow["XM"].ToString();
            this.textBoxTuoyglf.Text = kpjlRow["YTGLF"].ToString();
            this.textBoxWanbfwf.Text = kpjlRow["WTBFWF"].ToString();
            this.textBoxShuangxfwf.Text = kpjlRow["SXRBFWF"].ToString();
            // The payee shown is the current login user, not a value from the record.
            this.labelKaipr.Text = Selvoza.Data.ApplicationManager.Instance.LoginUserName;            
            // As in SetInvoiceByLocalInfos, the fee subtotal is computed before the grid rows are
            // replaced, and CountJine at the end settles the grand total.
            CountGuDXMJine();

            dataTable.Clear();
            if (xmmxRows != null && xmmxRows.Length > 0)
            {
                foreach (DataRow row in xmmxRows)
                {
                    DataRow nRow = dataTable.NewRow();
                    // Only name and amount are copied; DEL stays null.
                    nRow["XMMC"] = row["XMMC"];
                    nRow["JE"] = row["JE"];
                    dataTable.Rows.Add(nRow);
                }
            }

            CountJine();
        }

        /// <summary>
        /// 外部程序传递系统参数给用户控件
        /// </summary>
        /// <param name="invoiceCommomDatas"></param>
        public override void SetInvoiceCommomDatas(Selvoza.Common.App.Entities.InvoiceCommonDatas invoiceCommomDatas)
        {
            // The base call comes first, and the labels below are then filled from
            // InvoiceCommomDatas.
            base.SetInvoiceCommomDatas(invoiceCommomDatas);
            this.textBoxFapdm.Text = InvoiceCommomDatas.Fapdm;
            this.textBoxFaphm.Text = InvoiceCommomDatas.Faphm;
            // This text must be in "yyyy-MM-dd" form for SetInvoiceData to split it into year,
            // month and day.
            this.labelKaiprq.Text = InvoiceCommomDatas.Kaiprq;            
            this.labelKaipr.Text = InvoiceCommomDatas.Kaiprxm;
        }
        #endregion
        #region 页面操作事件处理

        /// <summary>
        /// 删除当前焦点行的明细记录
        /// </summary>
        private void DeleteCurrentItem()
        {
            // The grid handle is used directly as a dataTable row index.
            int rowhandle = gridViewYTJY.GetSelectedRows()[0];
            // A handle beyond the data-table rows is the grid's new-item row. It has no table row,
            // so it is removed through the grid instead.
            if (rowhandle >= 0 && rowhandle < dataTable.Rows.Count)
            {
                dataTable.Rows.RemoveAt(rowhandle);
                // Refresh repaints the grid after the table row is removed.
                this.gridControlYTJY.Refresh();
            }
            else
            {
                gridViewYTJY.DeleteRow(rowhandle);
            }
            // Totals are recalculated before the form is marked unsaved, and OnState then reports
            // the new state.
            CountJine();
            NeedSave = true;
            OnState();
        }

        /// <summary>
        /// 合计金额
        /// </summary>
        private decimal CountJine()
        {
            // Rows missing either a name or an amount add nothing. Example: rows of 30 and 20.5
            // with one blank row sum to 50.5.
            decimal jiaghj = 0;
            try
            {
                int rowcount = dataTable.Rows.Count;
                if (rowcount > 0)
                {
                    foreach (DataRow row in dataTable.Rows)
                        if (row["XMMC"] != DBNull.Value && row["JE"] != DBNull.Value)
                        {
                            string tmpje = row["JE"].ToString();
                            // The double from the JE column goes through its string form under the
                            // current culture before decimal.Parse.
                            decimal dtmpje = decimal.Parse(tmpje);
                            jiaghj += dtmpje;
                        }
                }
                // Skipped if a parse throws, which leaves the labels and INVOICE_JE as they were
                // while the partial sum is still returned.
                ShownXMJine(jiaghj);
            }
            catch (Exception ex)
            {
                // Failures are only written to the error log; no message reaches the user.
                StaticLib.WrtieErrorLog(ex.Message + "\r\n" + ex.StackTrace);
            }
            return jiaghj;
        }

        /// <summary>
        /// 显示学杂费项目金额
        /// </summary>
        /// <param name="jiaghj">项目金额</param>
        private void ShownXMJine(decimal jiaghj)
        {
            // The grand total is this grid sum plus the fixed-fee subtotal already shown in
            // labelXMFYHJ. That label starts with "￥", or "￥-" for a refund, so one or two leading
            // characters are stripped before parsing. Example: "￥-120.00" adds 120.00.
            decimal fgzh = jiaghj;
            if (this.labelXMFYHJ.Text != string.Empty)
                if (this.labelXMFYHJ.Text.IndexOf("-") > -1)
                    fgzh += decimal.Parse(this.labelXMFYHJ.Text.Substring(2));
                else
                    fgzh += decimal.Parse(this.labelXMFYHJ.Text.Substring(1));
            // The Chinese-capital amount is built from the positive sum. The refund sign is added
            // only as the "负" text prefix and by negating INVOICE_JE.
            string rmbDX = ConvertNumToRMB.CmycurD(fgzh);
            //开票金额，只有开票才会调用CountJine方法，差额只是用于与开票限额比较
            if (InvoiceCommomDatas.Faplx == 2)
            {
                // Example: grid 50 with labelXMFYHJ "￥-450.00" gives fgzh 500, labelHJJE "￥-50.00"
                // and INVOICE_JE -500.
                this.labelHJJE.Text = "￥-" + jiaghj.ToString("n2");
                labelHjrmbDX.Text = "ⓧ负" + rmbDX;
                // For a refund (Faplx 2), INVOICE_JE is stored negative. CheckingInvoiceData then
                // requires it to be below 0.
                INVOICE_JE = -fgzh;
            }
            else
            {
                this.labelHJJE.Text = "￥" + jiaghj.ToString("n2");
                labelHjrmbDX.Text = "ⓧ" + rmbDX;
                // Example: grid 50 with labelXMFYHJ "￥450.00" gives labelHJJE "￥50.00" and
                // INVOICE_JE 500.
                INVOICE_JE = fgzh;
            }
        }   

        /// <summary>
        /// 计算学杂费复合金额
        /// </summary>
        private void CountGuDXMJine()
        {
            // Called when a fee box loses focus and from the two load paths;
            // DisabledUIInputControl and UpdateControlInfos do not call it.
            decimal xmjine = 0;
            // An empty fee box counts as 0. Any other non-numeric text makes decimal.Parse throw,
            // and this method does not catch it.
            if (this.textBoxTuoyglf.Text != string.Empty)
                xmjine += decimal.Parse(this.textBoxTuoyglf.Text);

            if (this.textBoxWanbfwf.Text != string.Empty)
                xmjine += decimal.Parse(this.textBoxWanbfwf.Text);

            if (this.textBoxShuangxfwf.Text != string.Empty)
                xmjine += decimal.Parse(this.textBoxShuangxfwf.Text);

            // This mirrors ShownXMJine with the roles swapped. The fixed-fee sum here plus the
            // grid subtotal parsed back from labelHJJE gives the grand total. Example: fees 300 +
            // 150 + 0 with labelHJJE "￥50.00" gives 500.
            decimal fgzh = xmjine;
            // labelHJJE is formatted with "n2", so it may contain group separators, for example
            // "￥1,234.50". decimal.Parse accepts that form under the default number style.
            if (this.labelHJJE.Text != string.Empty)
                if (this.labelHJJE.Text.IndexOf("-") > -1)
                    fgzh += decimal.Parse(this.labelHJJE.Text.Substring(2));
                else
                    fgzh += decimal.Parse(this.labelHJJE.Text.Substring(1));
            // This calculator and ShownXMJine both rewrite labelHjrmbDX and INVOICE_JE, so
            // whichever runs last decides their values.
            string rmbDX = ConvertNumToRMB.CmycurD(fgzh);

            if (InvoiceCommomDatas.Faplx == 2)
            {
                // For a refund the fee subtotal label gets "￥-" in front of the positive sum, the
                // same form ShownXMJine strips with Substring(2).
                this.labelXMFYHJ.Text = "￥-" + xmjine.ToString("n2");
                labelHjrmbDX.Text = "ⓧ负" + rmbDX;
                INVOICE_JE = -fgzh;
            }
            else
            {
                this.labelXMFYHJ.Text = "￥" + xmjine.ToString("n2");
                labelHjrmbDX.Text = "ⓧ" + rmbDX;
                INVOICE_JE = fgzh;
            }
        }

        /// <summary>
        /// 响应booksName下拉菜单选择改变事件
        /// 将对应商品的金额信息加载到当前条目中
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void repositoryItemComboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The selected row is taken as the row being edited.
            int rowHandle = gridViewYTJY.GetSelectedRows()[0];
            DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit = (DevExpress.XtraEditors.ComboBoxEdit)sender;
            // The editor's text is matched against item names, not the selected item object.
            string editValues = comboBoxEdit.Text;
            string danjia = string.Empty;
            // The first item with an exactly equal Huopmc wins; later duplicates are ignored.
            foreach (Selvoza.Common.App.Entities.ClassItemInfo info in itemInfos)
            {
                if (info.Huopmc.Equals(editValues))
                {
                    danjia = info.Danj.ToString();
                    break;
                }
            }
            // When the name matches a known item, its unit price fills the amount. Otherwise the
            // amount typed earlier is kept.
            if (danjia != string.Empty)
                gridViewYTJY.SetRowCellValue(rowHandle, gridViewYTJY.Columns["JE"], danjia); //自动将商品对应单价设置到表格中
            // Clears an error left on the editor, which the Enter handling in
            // repositoryItemComboBox1_KeyDown checks.
            comboBoxEdit.ErrorText = string.Empty;
        }

        /// <summary>
        /// 判断商品的项目已经存在
        /// </summary>
        /// <param name="xmmc"></param>
        /// <returns></returns>
        private bool HuoPContained(string xmmc)
        {
            // Matching is an exact, case-sensitive comparison against each XMMC value already in
            // dataTable.
            bool result = false;
            if (dataTable != null && dataTable.Rows.Count > 0)
            {
                foreach (DataRow row in dataTable.Rows)
                {
                    if (xmmc.Equals(row["XMMC"].ToString()))
                    {
                        result = true;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 细目信息离开确认后发生，表格只允许最多输入ITEM_ROWS行，输入完指定行数后入不允许再新增
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gridViewYTJY_BeforeLeaveRow(object sender, DevExpress.XtraGrid.Views.Base.RowAllowEventArgs e)
        {
            // When the grid is not editable, for example while displaying, neither the row limit
            // nor the invoice-limit check runs.
            if (this.gridViewYTJY.OptionsBehavior.Editable)
            {
                // Above ITEM_ROWS the new-item row is hidden, and below it the row is shown. At
                // exactly ITEM_ROWS the current setting is kept.
                if (gridViewYTJY.RowCount > ITEM_ROWS)
                    gridViewYTJY.OptionsView.ShowNewItemRow = false;
                if (gridViewYTJY.RowCount < ITEM_ROWS)
                    gridViewYTJY.OptionsView.ShowNewItemRow = true;
                //有增加更改行情况下统一校验

                decimal jine = CountJine();
                // INVOICE_JE was just refreshed by CountJine and includes the fixed fees.
                if (INVOICE_JE > InvoiceCommomDatas.Fapxe)
                {
                    string msgCommon = string.Empty;
                    if (InvoiceCommomDatas.Faplx == 0)
                        msgCommon = "开票金额不能大于";
                    else
                        msgCommon = "退票金额不能大于";

                    StaticLib.PromptMsg(msgCommon + InvoiceCommomDatas.Fapxe.ToString("n2") + "元！");

                    // Refusing the row change keeps focus on the row until the total is within the
                    // limit.
                    e.Allow = false;
                }
            }
        }

        /// <summary>
        /// Same deletion as Ctrl+Delete: DeleteCurrentItem removes the row returned by
        /// GetSelectedRows.
        /// </summary>
        private void reositoryItemHyperLinkEdit1_Click(object sender, EventArgs e)
        {
            DeleteCurrentItem();
        }

        private void repositoryItemComboBox1_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Handles only repositoryItemComboBox1, whose in-place editors are ComboBoxEdit, so
            // the cast succeeds.
            DevExpress.XtraEditors.ComboBoxEdit cboxedit = sender as DevExpress.XtraEditors.ComboBoxEdit;
            //如果空格是第一个字母，那么左侧过滤掉所有的空格，不允许输入
            if (cboxedit.SelectionStart == 0)
            {
                if (e.KeyChar == ' ')
                {
                    if (cboxedit.SelectionLength > 0)
                        cboxedit.Text = string.Empty;
                    e.Handled = true;
                }
                else
                {
                    // A leading space is never accepted. If text is selected at position 0, a
                    // space clears the field instead.
                    e.Handled = KeyIsSpecialCharacter((int)e.KeyChar, true);
                }
            }
            else
                e.Handled = KeyIsSpecialCharacter((int)e.KeyChar, true);
        }
        private void repositoryItemComboBox1_KeyDown(object sender, KeyEventArgs e)
        {
            //捕获Ctrl+V键，过滤非法字符
            if (e.Modifiers == Keys.Control && e.KeyCode == Keys.V && Clipboard.GetDataObject().GetData(DataFormats.Text) != null)
            {
                // The cleaned text is written back to the clipboard before the paste runs, so the
                // cleaned version stays on the clipboard afterwards.
                string txt = Clipboard.GetDataObject().GetData(DataFormats.Text).ToString();
                // Leading spaces are trimmed to match the KeyPress rule that refuses a space at
                // position 0.
                txt = txt.TrimStart(' ');
                txt = RemoveSpecialCharacter(txt);
                Clipboard.SetDataObject(txt);
            }
            // F12 opens the item list.
            if (e.KeyCode == Keys.F12)
            {
                ((DevExpress.XtraEditors.ComboBoxEdit)sender).ShowPopup();
                e.Handled = true;
            }
            if (e.KeyCode == Keys.Enter)
            {
                DevExpress.XtraEditors.ComboBoxEdit cb = sender as DevExpress.XtraEditors.ComboBoxEdit;
                string txt = cb.Text;
                // Enter opens the list if the text is empty, or if there is an error and the list
                // is closed. Otherwise, if the list is open, Enter closes it.
                if (txt == string.Empty || (cb.ErrorText != string.Empty && !cb.IsPopupOpen))
                {
                    cb.ShowPopup();
                    e.Handled = true;
                }
                else if (cb.IsPopupOpen)
                {
                    cb.ClosePopup();
                    e.Handled = true;
                }
            }            
        }

        private void GridView_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+Delete deletes the selected row and marks the key handled so the grid does not
            // act on it as well.
            if (e.Control && e.KeyCode == Keys.Delete)
            {
                e.Handled = true;
                DeleteCurrentItem();
            }          
        }

        private void TextBox_Leave(object sender, EventArgs e)
        {
            // A sender that is not a TextBox is treated as a ComboBox when its highlight is reset.
            TextBox textbox = sender as TextBox;
            if (textbox != null)
                textbox.BackColor = Color.White;
            else
                (sender as ComboBox).BackColor = Color.White;

            if (textbox != null && textbox.Tag != null)
            {
                string tag = textbox.Tag.ToString();
                // Only the three fee boxes, identified by their Tag, trigger a recalculation when
                // focus leaves them.
                if (tag == "tyglf" || tag == "wtfwf" || tag == "sxfwf")
                    CountGuDXMJine();                
            }
        }

        private void TextBox_Enter(object sender, EventArgs e)
        {
            // Focused inputs are tinted PaleGreen, and TextBox_Leave turns them back to White.
            TextBox textbox = sender as TextBox;
            if (textbox != null)
                textbox.BackColor = Color.PaleGreen;
            else
                (sender as ComboBox).BackColor = Color.PaleGreen;
        }

        //排除特殊字符 
        private void repositoryItemTextEdit_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Space is blocked. The '-' branch only confirms that minus is not blocked.
            if (e.KeyChar == ' ')
                e.Handled = true;
            // Other keys are left to the editor, so validation of the value happens in
            // gridView1_ValidatingEditor.
            if (e.KeyChar == '-')
                e.Handled = false;
        }

        private void repositoryItemTextEdit1_KeyDown(object sender, KeyEventArgs e)
        {
            // Pasting into an amount cell removes every space from the clipboard text first.
            if (e.Modifiers == Keys.Control && e.KeyCode == Keys.V && Clipboard.GetDataObject().GetData(DataFormats.Text) != null)
            {
                string txt = Clipboard.GetDataObject().GetData(DataFormats.Text).ToString();
                Clipboard.SetDataObject(txt.Replace(" ", ""));
            }
            if (e.KeyCode == Keys.Enter)
            {
                DevExpress.XtraEditors.TextEdit tbe = sender as DevExpress.XtraEditors.TextEdit;
                string txt = tbe.Text;
                // An empty amount sets an error and swallows Enter, so focus stays in the cell.
                if (txt == string.Empty)
                {
                    tbe.ErrorText = "商品金额不能为空！";
                    e.Handled = true;
                }
                else
                {
                    //金额不为空就允许用户继续填写下一个项目的明细行
                    tbe.ErrorText = string.Empty;
                    int[] li = gridViewYTJY.GetSelectedRows();
                    if (li != null && li.Length > 0)
                    {
                        int presentRow = li[0];
                        // On Enter, focus jumps to the next row's name cell. On the last row the
                        // key is left for the grid to handle.
                        if (presentRow < gridViewYTJY.RowCount - 1)
                        {
                            gridViewYTJY.FocusedRowHandle = li[0] + 1;
                            gridViewYTJY.FocusedColumn = gridColumnXMMC;
                            e.Handled = true;
                        }
                    }
                }
            }
        }      

        /// <summary>
        /// 判断输入的项目金额是否符合要求
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gridView1_ValidateRow(object sender, DevExpress.XtraGrid.Views.Base.ValidateRowEventArgs e)
        {
            // Marking a row invalid makes the grid raise InvalidRowException, which
            // gridView1_InvalidRowException reformats.
            int rowHandle = e.RowHandle;
            // The last handle is the new-item row and is not validated. This method also runs when
            // called directly from NeedPromptOnClose.
            if (rowHandle != gridViewYTJY.RowCount - 1 && rowHandle <gridViewYTJY.RowCount )
            {
                object xmmcValue = gridViewYTJY.GetRowCellValue(rowHandle, gridViewYTJY.Columns["XMMC"]);
                // The name is checked before the amount, so a row missing both reports the name
                // and focuses that column.
                if (xmmcValue == null || xmmcValue.ToString() == string.Empty)
                {
                    e.ErrorText = "项目名称尚未填写！是否重新填写？";
                    e.Valid = false;
                    gridViewYTJY.FocusedColumn = gridColumnXMMC;
                }
                else
                {
                    object jeValue = gridViewYTJY.GetRowCellValue(rowHandle, gridViewYTJY.Columns["JE"]);
                    // A DBNull amount already gives an empty string through ToString, so the
                    // checks overlap.
                    if (jeValue == null || jeValue.ToString() == string.Empty || jeValue == DBNull.Value)
                    {
                        e.ErrorText = "项目金额尚未填写！是否重新填写？";
                        e.Valid = false;
                        gridViewYTJY.FocusedColumn = gridColumnJE;
                    }
                }
            }
        }

        /// <summary>
        /// 保持加载新增行之前判断不成功时未点击确定按钮时，退出当前单元格编辑状态之前消除警告对话框
        /// 加载新增行后显示的校验类型是警告形式
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gridView1_InvalidRowException(object sender, DevExpress.XtraGrid.Views.Base.InvalidRowExceptionEventArgs e)
        {
            // Text up to the full-width "？" is kept, followed by one "？". This drops whatever the
            // grid appends after the question.
            if (e.ErrorText.IndexOf('？') > 0)
            {
                // IndexOf must be above 0, so a message without "？" or starting with it is left
                // unchanged.
                e.WindowCaption = "警告";
                e.ErrorText = e.ErrorText.Split('？')[0] + "？";
            }
        }

        /// <summary>
        /// 对所填写的单元格进行有效性校验
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gridView1_ValidatingEditor(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
        {
            //商品数量验证
            string strColumnTitle = this.gridViewYTJY.FocusedColumn.Caption;
            // Only the column caption decides which check applies; the item-name column accepts
            // any value.
            string editValue = e.Value.ToString();
            // Columns are matched by caption, so this must stay exactly "金  额" with two spaces.
            switch (strColumnTitle)
            {
                case "金  额":
                    // Example: "abc" fails IsNumber, while "0" and "-5" fail the greater-than-zero
                    // rule, so refund amounts are also entered as positive values.
                    if (!StaticLib.IsNumber(editValue))
                    {
                        e.Valid = false;
                        e.ErrorText = "商品项目的数量应输入为数字格式！";
                    }
                    else if (double.Parse(editValue) <= 0)
                    {
                        e.Valid = false;
                        e.ErrorText = "商品的金额应大于0！";
                    }
                    break;
            }
        }        

        /// <summary>
        /// 为满足重打的需求，需要重新设定页面信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControlInvoiceYTJY_Load(object sender, EventArgs e)
        {            
            // Layout is read at load unless the control only displays a record and is not
            // reprinting.
            if (!this.bShown || this.bChongD)
            {
                LoadPrintConfig();               
                // The payer name, if one is supplied, goes into the student-name box.
                if (InvoiceCommomDatas.FKRMC.Length != 0)
                    this.textBoxMc.Text = InvoiceCommomDatas.FKRMC;
            }
           
            // Set after the body above, so change events raised by loading data still fall inside
            // the one-second window and do not set NeedSave.
            controlLoadTime = DateTime.Now;
        }

        /// <summary>
        /// 回车转换为tab 
        /// </summary>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Enter moves to the next control like Tab.
            if (keyData == Keys.Enter)
                keyData = Keys.Tab;           
            // Tab handling then moves focus to the next control in tab order.
            return base.ProcessDialogKey(keyData);
        }
        #endregion

        private void TextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Used by the class combo and the name box; KeyIsSpecialCharacter decides which
            // characters are refused.
            e.Handled = KeyIsSpecialCharacter((int)e.KeyChar, true);
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            //捕获Ctrl+V键，过滤非法字符
            if (e.Control && e.KeyCode == Keys.V && Clipboard.GetDataObject().GetData(DataFormats.Text) != null)
            {
                // Unlike the grid item combo, leading spaces are not trimmed here; only special
                // characters are removed.
                string txt = Clipboard.GetDataObject().GetData(DataFormats.Text).ToString();
                txt = RemoveSpecialCharacter(txt);
                Clipboard.SetDataObject(txt);
            }
        }

        private void comboBoxBanj_SelectedIndexChanged(object sender, EventArgs e)
        {            
            // Text and selection events fire while the control is still loading. Changes made
            // within 1 second of Load are therefore not counted as user edits, so they do not set
            // NeedSave.
            if ((DateTime.Now - controlLoadTime).TotalSeconds > 1)
            {
                //班级不在明细表中，所以在此手工修改保存标识
                NeedSave = true;
                // OnState reports the new unsaved state.
                this.OnState();
            }
        }

        private void comboBoxBanj_TextChanged(object sender, EventArgs e)
        {           
            // Typing into the class combo follows the same one-second rule as choosing from its
            // list.
            if ((DateTime.Now - controlLoadTime).TotalSeconds > 1)
            {                
                NeedSave = true;
                this.OnState();
            }
        }

        private void textBox_TextChanged(object sender, EventArgs e)
        {
            // Shared by the name box and the three fee boxes, so an edit to any of them marks the
            // form unsaved after the load window.
            if ((DateTime.Now - controlLoadTime).TotalSeconds > 1)
            {                
                NeedSave = true;
                this.OnState();
            }
        }

    }
}
