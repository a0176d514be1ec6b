using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Selvoza.Common.App.Entities;
using System.Data;
using Selvoza.Lib;
using System.Drawing;
using Selvoza.Common.App.Util;
using System.Drawing.Printing;
using System.IO;
using System.Xml;
using Selvoza.Data;
using System.Reflection;

namespace Selvoza.Common.InvoiceCKZY
{
    /// <summary>
    /// Export-only invoice screen. Line items live in dataTable, bound to gridViewCKZY, and
    /// originalDataTable holds the last loaded or saved copy. Print positions come from the
    /// embedded PrintConfig.xml, shifted by the printer margins. Faplx changes validation, signs
    /// and which fields are editable.
    /// </summary>
    public class UserControlInvoiceCKZY : UserControlInvioce
    {
        private PictureBox pictureBox1;
        private Panel panel1;
        private Label labelHeader; 
        private Label labelHYFL;
        private Label labelKaiprq;
        private Label label3;
        private Label label2;
        private Label textBoxFapdm;
        private Label label16;
        private Label textBoxFaphm;
        private Label label17;
        private Panel panelContent;
        private Panel panelTop;
        private Label label4;
        private ComboBoxEx comboBoxKhmc;
        private Label label7;
        protected Label label8;
        protected Label label9;
        private Label label10;
        private Label label6;
        private Label label12;
        private Panel panelGrid;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnJE;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnDel;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnPMGG;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnShuL;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnDanJ;
        protected Panel panelHeJ;
        private Label labelHjrmbXX;
        private Label labelHjrmbDX;
        private Label label13;
        private Panel panelBottom;
        private Label label14;
        private Label labelGSZCH;
        private Label label19;
        private Label labelSWDJH;
        private Label label21;
        private Label label23;
        private TextBox textBoxHTBH;
        private TextBox textBoxFHTZS;
        protected TextBox textBoxCKTZS;
        protected TextBox textBoxCKXH;
        private TextBox textBoxKJBM;
        private TextBox textBoxHTXH;
        private DevExpress.XtraGrid.GridControl gridControlCKZY;
        protected DevExpress.XtraGrid.Views.Grid.GridView gridViewCKZY;
        private Label labelSW;
        private Label labelAccountN;
        private Label label15;
        protected Label label27;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit2;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit3;
        private DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit repositoryItemHyperLinkEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;

        protected DataTable dataTable;
        protected DataTable originalDataTable;
        private Label labelTel;
        private Label label30;
        private Label labelFax;
        private Label label32;
        private Label labelZCDZ;
        private Label label26;
        private Label labelAddr;
        private Label label28;
        private Label label1;
        private Label label5;
        private Label label11;

        private Label labelKHYH_ZH;
        private Label labelKHYH_EN;

        protected int ITEM_ROWS = 24;//货物清单的行数为24
        private float pageWidth = 210.0f;//210mm
        private float pageHeight = 304.7f;//304.7mm
        /// <summary>
        /// Ruled lines run from leftMargin to leftMargin + printWidth.
        /// </summary>
        private float printWidth = 170.2f;

        /// <summary>
        /// 客户名称、品名及规格的最大长度（CountStrLength，中文算 2）和打印配置的资源名；
        /// 发票种类 9（UserControlInvoiceQNMY）换成自己的
        /// </summary>
        protected int khmcMaxLength = 170;
        protected int pmggMaxLength = 60;
        protected string printConfigName = "Selvoza.Common.CKZY.InvoiceCKZY.Config.PrintConfig.xml";
        /// <summary>
        /// 第三行两栏（出口通知书、出口序号）：票面 XML 的元素名、批量开票数据的列名、打印的标题
        /// </summary>
        protected string[,] exportFields = { { "CKTZSBH", "CKTZS", "出口通知书：\nOutput No." }, { "CKXH", "CKXH", "出口序号：\nCX" } };
        /// <summary>
        /// 打印在左上角框里的字；空串时不打印这个框
        /// </summary>
        protected string stampText = "出口专用";
        /// <summary>
        /// 项目区数量栏右边按金额打印的栏，最后一栏为金额
        /// </summary>
        protected DevExpress.XtraGrid.Columns.GridColumn[] printAmountColumns;

        #region 打印配置变量
        /// <summary>
        /// These are filled by LoadPrintConfig. leftMargin and topMargin already include the
        /// printer offsets.
        /// </summary>
        private float leftMargin;

        private float topMargin;
        private float rightMargin;
        private float bottomMargin;

        /// <summary>
        /// Each area below has Top, Left, Heigh and Width. Top and Left include the margins, and
        /// Width and Heigh are taken from the file unchanged.
        /// </summary>
        private float kaiprqTop;
        private float kaiprqLeft;
        private float kaiprqHeigh;
        private float kaiprqWidth;

        private float hangylbTop;
        private float hangylbLeft;
        private float hangylbHeigh;
        private float hangylbWidth;

        private float kehmcTop;
        private float kehmcLeft;
        private float kehmcHeigh;
        private float kehmcWidth;

        private float kprqTop;
        private float kprqLeft;
        private float kprqHeigh;
        private float kprqWidth;

        private float kaiprTop;
        private float kaiprLeft;
        private float kaiprHeigh;
        private float kaiprWidth;

        private float hetbhTop;
        private float hetbhLeft;
        private float hetbhHeigh;
        private float hetbhWidth;

        private float fahtzsTop;
        private float fahtzsLeft;
        private float fahtzsHeigh;
        private float fahtzsWidth;

        private float chuktzsTop;
        private float chuktzsLeft;
        private float chuktzsHeigh;
        private float chuktzsWidth;

        private float chukxhTop;
        private float chukxhLeft;
        private float chukxhHeigh;
        private float chukxhWidth;

        private float kuaijbmTop;
        private float kuaijbmLeft;
        private float kuaijbmHeigh;
        private float kuaijbmWidth;

        private float hexdhTop;
        private float hexdhLeft;
        private float hexdhHeigh;
        private float hexdhWidth;

        protected float feiyxmjjeTop;
        protected float feiyxmjjeLeft;
        protected float feiyxmjjeHeigh;
        protected float feiyxmjjeWidth;

        private float rmbHjDXTop;
        private float rmbHjDXLeft;
        private float rmbHjDXHeigh;
        private float rmbHjDXWidth;

        private float rmbHjXXTop;
        private float rmbHjXXLeft;
        private float rmbHjXXHeigh;
        private float rmbHjXXWidth;

        private float qyxxLeftTop;
        private float qyxxLeftLeft;
        private float qyxxLeftHeigh;
        private float qyxxLeftWidth;

        private float qyxxRightTop;
        private float qyxxRightLeft;
        private float qyxxRightHeigh;
        private float qyxxRightWidth;

        private float beizFZTop;
        private float beizFZLeft;
        private float beizFZHeigh;
        private float beizFZWidth;

        private float beizTop;
        private float beizLeft;
        private float beizHeigh;
        private float beizWidth;
        #endregion

        private Label textBoxDate;
        private Label textBoxKaipr;
        private Panel panelBZ;
        private Label label18;
        private Panel panelBeiZ;
        private TextBox textBoxBeiZ1;
        private TextBox textBoxBeiZ2;
        private TextBox textBoxBeiZ3;
        private TextBox textBoxBeiZ4;
        private TextBox textBoxBeiZ5;
        private PictureBox pictureBoxBz;
        private ToolTip toolTip1;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// True while the remarks area is expanded.
        /// </summary>
        private bool beizShowed = true;

        /// <summary>
        /// Start of the quiet window used by the change handlers.
        /// </summary>
        private DateTime controlLoadTime;

        public UserControlInvoiceCKZY()
        {
            InitializeComponent();
            // printAmountColumns can only be filled after InitializeComponent has created the
            // columns. Price comes before amount because the print layout treats the last entry as
            // the amount column.
            printAmountColumns = new DevExpress.XtraGrid.Columns.GridColumn[] { gridColumnDanJ, gridColumnJE };

            // This is only the starting value. SetInvoiceByLocalInfos and SetInvoiceByDataSource
            // overwrite it with the stored industry name.
            labelHYFL.Text = ApplicationManager.Instance.HYFLMC;
            this.repositoryItemComboBox1.Modified += new EventHandler(repositoryItemComboBox1_Modified); 
            // This runs after InitializeComponent because it binds to gridControlCKZY, which must
            // already exist.
            InitialDataSource();
        }

        #region 必须重写的方法

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing); 
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(UserControlInvoiceCKZY));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pictureBoxBz = new System.Windows.Forms.PictureBox();
            this.label27 = new System.Windows.Forms.Label();
            this.panelContent = new System.Windows.Forms.Panel();
            this.panelBZ = new System.Windows.Forms.Panel();
            this.panelBeiZ = new System.Windows.Forms.Panel();
            this.textBoxBeiZ5 = new System.Windows.Forms.TextBox();
            this.textBoxBeiZ4 = new System.Windows.Forms.TextBox();
            this.textBoxBeiZ3 = new System.Windows.Forms.TextBox();
            this.textBoxBeiZ2 = new System.Windows.Forms.TextBox();
            this.textBoxBeiZ1 = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.labelKHYH_EN = new System.Windows.Forms.Label();
            this.labelKHYH_ZH = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.labelAddr = new System.Windows.Forms.Label();
            this.label28 = new System.Windows.Forms.Label();
            this.labelZCDZ = new System.Windows.Forms.Label();
            this.label26 = new System.Windows.Forms.Label();
            this.labelFax = new System.Windows.Forms.Label();
            this.label32 = new System.Windows.Forms.Label();
            this.labelTel = new System.Windows.Forms.Label();
            this.label30 = new System.Windows.Forms.Label();
            this.labelAccountN = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.labelSW = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.labelSWDJH = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.labelGSZCH = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.panelHeJ = new System.Windows.Forms.Panel();
            this.labelHjrmbXX = new System.Windows.Forms.Label();
            this.labelHjrmbDX = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.panelGrid = new System.Windows.Forms.Panel();
            this.gridControlCKZY = new DevExpress.XtraGrid.GridControl();
            this.gridViewCKZY = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumnPMGG = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.gridColumnShuL = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.gridColumnDanJ = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemTextEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.gridColumnJE = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemTextEdit3 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.gridColumnDel = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemHyperLinkEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit();
            this.panelTop = new System.Windows.Forms.Panel();
            this.textBoxKaipr = new System.Windows.Forms.Label();
            this.textBoxDate = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.textBoxHTXH = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.textBoxKJBM = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.textBoxCKXH = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.textBoxCKTZS = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.textBoxFHTZS = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.comboBoxKhmc = new Selvoza.Common.InvoiceCKZY.ComboBoxEx();
            this.label4 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.textBoxHTBH = new System.Windows.Forms.TextBox();
            this.textBoxFapdm = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.textBoxFaphm = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.labelHYFL = new System.Windows.Forms.Label();
            this.labelKaiprq = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.labelHeader = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panel1.SuspendLayout();
            this.panelContent.SuspendLayout();
            this.panelBZ.SuspendLayout();
            this.panelBeiZ.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.panelHeJ.SuspendLayout();
            this.panelGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlCKZY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewCKZY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemHyperLinkEdit1)).BeginInit();
            this.panelTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            // 
            // imageList2
            // 
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.LightGray;
            this.pictureBox1.Location = new System.Drawing.Point(5, 5);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(876, 700);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Info;
            this.panel1.Controls.Add(this.pictureBoxBz);
            this.panel1.Controls.Add(this.label27);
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
            this.panel1.Size = new System.Drawing.Size(862, 695);
            this.panel1.TabIndex = 1;
            // 
            // pictureBoxBz
            // 
            this.pictureBoxBz.Image = this.imageList1.Images[0];
            this.pictureBoxBz.Location = new System.Drawing.Point(0, 579);
            this.pictureBoxBz.Name = "pictureBoxBz";
            this.pictureBoxBz.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxBz.TabIndex = 44;
            this.pictureBoxBz.TabStop = false;
            this.toolTip1.SetToolTip(this.pictureBoxBz, "缩放“备注”栏区域");
            this.pictureBoxBz.Click += new System.EventHandler(this.pictureBoxBz_Click);
            this.pictureBoxBz.MouseHover += new System.EventHandler(this.pictureBoxBz_MouseHover);
            this.pictureBoxBz.MouseLeave += new System.EventHandler(this.pictureBoxBz_MouseLeave);
            // 
            // label27
            // 
            this.label27.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label27.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label27.Location = new System.Drawing.Point(56, 40);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(100, 32);
            this.label27.TabIndex = 43;
            this.label27.Text = "出口专用";
            this.label27.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panelContent
            // 
            this.panelContent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelContent.Controls.Add(this.panelBZ);
            this.panelContent.Controls.Add(this.panelBottom);
            this.panelContent.Controls.Add(this.panelHeJ);
            this.panelContent.Controls.Add(this.panelGrid);
            this.panelContent.Controls.Add(this.panelTop);
            this.panelContent.Location = new System.Drawing.Point(16, 120);
            this.panelContent.Name = "panelContent";
            this.panelContent.Size = new System.Drawing.Size(832, 570);
            this.panelContent.TabIndex = 42;
            // 
            // panelBZ
            // 
            this.panelBZ.BackColor = System.Drawing.SystemColors.Info;
            this.panelBZ.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelBZ.Controls.Add(this.panelBeiZ);
            this.panelBZ.Controls.Add(this.label18);
            this.panelBZ.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBZ.Location = new System.Drawing.Point(0, 460);
            this.panelBZ.Name = "panelBZ";
            this.panelBZ.Size = new System.Drawing.Size(830, 108);
            this.panelBZ.TabIndex = 4;
            // 
            // panelBeiZ
            // 
            this.panelBeiZ.Controls.Add(this.textBoxBeiZ5);
            this.panelBeiZ.Controls.Add(this.textBoxBeiZ4);
            this.panelBeiZ.Controls.Add(this.textBoxBeiZ3);
            this.panelBeiZ.Controls.Add(this.textBoxBeiZ2);
            this.panelBeiZ.Controls.Add(this.textBoxBeiZ1);
            this.panelBeiZ.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelBeiZ.Location = new System.Drawing.Point(28, 0);
            this.panelBeiZ.Name = "panelBeiZ";
            this.panelBeiZ.Size = new System.Drawing.Size(800, 106);
            this.panelBeiZ.TabIndex = 26;
            // 
            // textBoxBeiZ5
            // 
            this.textBoxBeiZ5.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxBeiZ5.Location = new System.Drawing.Point(0, 84);
            this.textBoxBeiZ5.MaxLength = 100;
            this.textBoxBeiZ5.Name = "textBoxBeiZ5";
            this.textBoxBeiZ5.Size = new System.Drawing.Size(792, 14);
            this.textBoxBeiZ5.TabIndex = 33;
            this.textBoxBeiZ5.Tag = "bz5";
            this.textBoxBeiZ5.Text = "";
            this.textBoxBeiZ5.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBox_KeyDwon);
            this.textBoxBeiZ5.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            this.textBoxBeiZ5.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            this.textBoxBeiZ5.Leave += new System.EventHandler(this.TextBox_Leave);
            this.textBoxBeiZ5.Enter += new System.EventHandler(this.TextBox_Enter);
            // 
            // textBoxBeiZ4
            // 
            this.textBoxBeiZ4.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxBeiZ4.Location = new System.Drawing.Point(1, 64);
            this.textBoxBeiZ4.MaxLength = 100;
            this.textBoxBeiZ4.Name = "textBoxBeiZ4";
            this.textBoxBeiZ4.Size = new System.Drawing.Size(792, 14);
            this.textBoxBeiZ4.TabIndex = 32;
            this.textBoxBeiZ4.Tag = "bz4";
            this.textBoxBeiZ4.Text = "";
            this.textBoxBeiZ4.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBox_KeyDwon);
            this.textBoxBeiZ4.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            this.textBoxBeiZ4.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            this.textBoxBeiZ4.Leave += new System.EventHandler(this.TextBox_Leave);
            this.textBoxBeiZ4.Enter += new System.EventHandler(this.TextBox_Enter);
            // 
            // textBoxBeiZ3
            // 
            this.textBoxBeiZ3.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxBeiZ3.Location = new System.Drawing.Point(0, 44);
            this.textBoxBeiZ3.MaxLength = 100;
            this.textBoxBeiZ3.Name = "textBoxBeiZ3";
            this.textBoxBeiZ3.Size = new System.Drawing.Size(792, 14);
            this.textBoxBeiZ3.TabIndex = 31;
            this.textBoxBeiZ3.Tag = "bz3";
            this.textBoxBeiZ3.Text = "";
            this.textBoxBeiZ3.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBox_KeyDwon);
            this.textBoxBeiZ3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            this.textBoxBeiZ3.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            this.textBoxBeiZ3.Leave += new System.EventHandler(this.TextBox_Leave);
            this.textBoxBeiZ3.Enter += new System.EventHandler(this.TextBox_Enter);
            // 
            // textBoxBeiZ2
            // 
            this.textBoxBeiZ2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxBeiZ2.Location = new System.Drawing.Point(0, 24);
            this.textBoxBeiZ2.MaxLength = 100;
            this.textBoxBeiZ2.Name = "textBoxBeiZ2";
            this.textBoxBeiZ2.Size = new System.Drawing.Size(792, 14);
            this.textBoxBeiZ2.TabIndex = 30;
            this.textBoxBeiZ2.Tag = "bz2";
            this.textBoxBeiZ2.Text = "";
            this.textBoxBeiZ2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBox_KeyDwon);
            this.textBoxBeiZ2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            this.textBoxBeiZ2.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            this.textBoxBeiZ2.Leave += new System.EventHandler(this.TextBox_Leave);
            this.textBoxBeiZ2.Enter += new System.EventHandler(this.TextBox_Enter);
            // 
            // textBoxBeiZ1
            // 
            this.textBoxBeiZ1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxBeiZ1.Location = new System.Drawing.Point(0, 4);
            this.textBoxBeiZ1.MaxLength = 100;
            this.textBoxBeiZ1.Name = "textBoxBeiZ1";
            this.textBoxBeiZ1.Size = new System.Drawing.Size(792, 14);
            this.textBoxBeiZ1.TabIndex = 29;
            this.textBoxBeiZ1.Tag = "bz1";
            this.textBoxBeiZ1.Text = "";
            this.textBoxBeiZ1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBox_KeyDwon);
            this.textBoxBeiZ1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            this.textBoxBeiZ1.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            this.textBoxBeiZ1.Leave += new System.EventHandler(this.TextBox_Leave);
            this.textBoxBeiZ1.Enter += new System.EventHandler(this.TextBox_Enter);
            // 
            // label18
            // 
            this.label18.BackColor = System.Drawing.SystemColors.Info;
            this.label18.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label18.Dock = System.Windows.Forms.DockStyle.Left;
            this.label18.ForeColor = System.Drawing.Color.Black;
            this.label18.Location = new System.Drawing.Point(0, 0);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(24, 106);
            this.label18.TabIndex = 25;
            this.label18.Text = "备注";
            this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panelBottom
            // 
            this.panelBottom.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelBottom.Controls.Add(this.labelKHYH_EN);
            this.panelBottom.Controls.Add(this.labelKHYH_ZH);
            this.panelBottom.Controls.Add(this.label1);
            this.panelBottom.Controls.Add(this.labelAddr);
            this.panelBottom.Controls.Add(this.label28);
            this.panelBottom.Controls.Add(this.labelZCDZ);
            this.panelBottom.Controls.Add(this.label26);
            this.panelBottom.Controls.Add(this.labelFax);
            this.panelBottom.Controls.Add(this.label32);
            this.panelBottom.Controls.Add(this.labelTel);
            this.panelBottom.Controls.Add(this.label30);
            this.panelBottom.Controls.Add(this.labelAccountN);
            this.panelBottom.Controls.Add(this.label23);
            this.panelBottom.Controls.Add(this.labelSW);
            this.panelBottom.Controls.Add(this.label21);
            this.panelBottom.Controls.Add(this.labelSWDJH);
            this.panelBottom.Controls.Add(this.label19);
            this.panelBottom.Controls.Add(this.labelGSZCH);
            this.panelBottom.Controls.Add(this.label14);
            this.panelBottom.Controls.Add(this.label15);
            this.panelBottom.Location = new System.Drawing.Point(0, 316);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(830, 144);
            this.panelBottom.TabIndex = 3;
            // 
            // labelKHYH_EN
            // 
            this.labelKHYH_EN.Location = new System.Drawing.Point(6, 72);
            this.labelKHYH_EN.Name = "labelKHYH_EN";
            this.labelKHYH_EN.Size = new System.Drawing.Size(402, 16);
            this.labelKHYH_EN.TabIndex = 40;
            this.labelKHYH_EN.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelKHYH_ZH
            // 
            this.labelKHYH_ZH.Location = new System.Drawing.Point(5, 92);
            this.labelKHYH_ZH.Name = "labelKHYH_ZH";
            this.labelKHYH_ZH.Size = new System.Drawing.Size(403, 16);
            this.labelKHYH_ZH.TabIndex = 39;
            this.labelKHYH_ZH.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(424, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(408, 64);
            this.label1.TabIndex = 38;
            this.label1.Text = "企业盖章                                                           （Seal）";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelAddr
            // 
            this.labelAddr.Location = new System.Drawing.Point(448, 85);
            this.labelAddr.Name = "labelAddr";
            this.labelAddr.Size = new System.Drawing.Size(376, 12);
            this.labelAddr.TabIndex = 37;
            // 
            // label28
            // 
            this.label28.Location = new System.Drawing.Point(416, 83);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(66, 16);
            this.label28.TabIndex = 36;
            this.label28.Text = "Add：";
            this.label28.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelZCDZ
            // 
            this.labelZCDZ.Location = new System.Drawing.Point(480, 63);
            this.labelZCDZ.Name = "labelZCDZ";
            this.labelZCDZ.Size = new System.Drawing.Size(320, 16);
            this.labelZCDZ.TabIndex = 35;
            this.labelZCDZ.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label26
            // 
            this.label26.Location = new System.Drawing.Point(415, 63);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(68, 16);
            this.label26.TabIndex = 34;
            this.label26.Text = "注册地址：";
            this.label26.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelFax
            // 
            this.labelFax.Location = new System.Drawing.Point(480, 124);
            this.labelFax.Name = "labelFax";
            this.labelFax.Size = new System.Drawing.Size(344, 16);
            this.labelFax.TabIndex = 33;
            this.labelFax.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label32
            // 
            this.label32.Location = new System.Drawing.Point(414, 124);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(71, 16);
            this.label32.TabIndex = 32;
            this.label32.Text = "传真 Fax：";
            this.label32.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelTel
            // 
            this.labelTel.Location = new System.Drawing.Point(480, 104);
            this.labelTel.Name = "labelTel";
            this.labelTel.Size = new System.Drawing.Size(344, 16);
            this.labelTel.TabIndex = 31;
            this.labelTel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label30
            // 
            this.label30.Location = new System.Drawing.Point(416, 104);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(68, 16);
            this.label30.TabIndex = 30;
            this.label30.Text = "电话 Tel：";
            this.label30.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelAccountN
            // 
            this.labelAccountN.Location = new System.Drawing.Point(88, 126);
            this.labelAccountN.Name = "labelAccountN";
            this.labelAccountN.Size = new System.Drawing.Size(304, 16);
            this.labelAccountN.TabIndex = 20;
            this.labelAccountN.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label23
            // 
            this.label23.Location = new System.Drawing.Point(5, 126);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(91, 16);
            this.label23.TabIndex = 19;
            this.label23.Text = "Account No.：";
            this.label23.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelSW
            // 
            this.labelSW.Location = new System.Drawing.Point(79, 111);
            this.labelSW.Name = "labelSW";
            this.labelSW.Size = new System.Drawing.Size(313, 16);
            this.labelSW.TabIndex = 18;
            this.labelSW.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label21
            // 
            this.label21.Location = new System.Drawing.Point(5, 111);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(83, 16);
            this.label21.TabIndex = 17;
            this.label21.Text = "SWIFT CODE：";
            this.label21.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelSWDJH
            // 
            this.labelSWDJH.Location = new System.Drawing.Point(85, 36);
            this.labelSWDJH.Name = "labelSWDJH";
            this.labelSWDJH.Size = new System.Drawing.Size(315, 16);
            this.labelSWDJH.TabIndex = 15;
            this.labelSWDJH.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label19
            // 
            this.label19.Location = new System.Drawing.Point(5, 37);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(123, 29);
            this.label19.TabIndex = 14;
            this.label19.Text = "税务登记号：     (Tax Register.No.)";
            this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelGSZCH
            // 
            this.labelGSZCH.Location = new System.Drawing.Point(85, 6);
            this.labelGSZCH.Name = "labelGSZCH";
            this.labelGSZCH.Size = new System.Drawing.Size(315, 16);
            this.labelGSZCH.TabIndex = 12;
            this.labelGSZCH.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(6, 4);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(90, 32);
            this.label14.TabIndex = 11;
            this.label14.Text = "工商注册号：       (License No.)";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label15
            // 
            this.label15.BackColor = System.Drawing.SystemColors.Info;
            this.label15.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label15.Location = new System.Drawing.Point(408, 0);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(1, 164);
            this.label15.TabIndex = 13;
            // 
            // panelHeJ
            // 
            this.panelHeJ.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelHeJ.Controls.Add(this.labelHjrmbXX);
            this.panelHeJ.Controls.Add(this.labelHjrmbDX);
            this.panelHeJ.Controls.Add(this.label13);
            this.panelHeJ.Location = new System.Drawing.Point(0, 289);
            this.panelHeJ.Name = "panelHeJ";
            this.panelHeJ.Size = new System.Drawing.Size(830, 27);
            this.panelHeJ.TabIndex = 2;
            // 
            // labelHjrmbXX
            // 
            this.labelHjrmbXX.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelHjrmbXX.Location = new System.Drawing.Point(611, 5);
            this.labelHjrmbXX.Name = "labelHjrmbXX";
            this.labelHjrmbXX.Size = new System.Drawing.Size(215, 23);
            this.labelHjrmbXX.TabIndex = 9;
            this.labelHjrmbXX.Text = "￥0.00";
            this.labelHjrmbXX.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelHjrmbDX
            // 
            this.labelHjrmbDX.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelHjrmbDX.Location = new System.Drawing.Point(125, 5);
            this.labelHjrmbDX.Name = "labelHjrmbDX";
            this.labelHjrmbDX.Size = new System.Drawing.Size(352, 23);
            this.labelHjrmbDX.TabIndex = 8;
            this.labelHjrmbDX.Text = "ⓧ零元整";
            this.labelHjrmbDX.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(2, 7);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(128, 18);
            this.label13.TabIndex = 7;
            this.label13.Text = "合计人民币（大写）:";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelGrid
            // 
            this.panelGrid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelGrid.Controls.Add(this.gridControlCKZY);
            this.panelGrid.Location = new System.Drawing.Point(0, 136);
            this.panelGrid.Name = "panelGrid";
            this.panelGrid.Size = new System.Drawing.Size(830, 154);
            this.panelGrid.TabIndex = 1;
            // 
            // gridControlCKZY
            // 
            this.gridControlCKZY.AllowDrop = true;
            this.gridControlCKZY.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // 
            // 
            this.gridControlCKZY.EmbeddedNavigator.Name = "";
            this.gridControlCKZY.Location = new System.Drawing.Point(0, 0);
            this.gridControlCKZY.MainView = this.gridViewCKZY;
            this.gridControlCKZY.Name = "gridControlCKZY";
            this.gridControlCKZY.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1,
            this.repositoryItemTextEdit2,
            this.repositoryItemTextEdit3,
            this.repositoryItemHyperLinkEdit1,
            this.repositoryItemComboBox1});
            this.gridControlCKZY.Size = new System.Drawing.Size(828, 152);
            this.gridControlCKZY.Styles.AddReplace("Style2", new DevExpress.Utils.ViewStyleEx("Style2", "", "", true, false, false, DevExpress.Utils.HorzAlignment.Far, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControlCKZY.Styles.AddReplace("FocusedRow", new DevExpress.Utils.ViewStyleEx("FocusedRow", "Grid", new System.Drawing.Font("Microsoft Sans Serif", 8F), ((DevExpress.Utils.StyleOptions)((((((DevExpress.Utils.StyleOptions.StyleEnabled | DevExpress.Utils.StyleOptions.UseBackColor) 
            | DevExpress.Utils.StyleOptions.UseDrawFocusRect) 
            | DevExpress.Utils.StyleOptions.UseFont) 
            | DevExpress.Utils.StyleOptions.UseForeColor) 
            | DevExpress.Utils.StyleOptions.UseImage))), System.Drawing.SystemColors.ActiveCaption, System.Drawing.SystemColors.ActiveCaptionText, System.Drawing.SystemColors.HighlightText, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControlCKZY.Styles.AddReplace("SelectedRow", new DevExpress.Utils.ViewStyleEx("SelectedRow", "Grid", new System.Drawing.Font("Microsoft Sans Serif", 8F), ((DevExpress.Utils.StyleOptions)((((((DevExpress.Utils.StyleOptions.StyleEnabled | DevExpress.Utils.StyleOptions.UseBackColor) 
            | DevExpress.Utils.StyleOptions.UseDrawFocusRect) 
            | DevExpress.Utils.StyleOptions.UseFont) 
            | DevExpress.Utils.StyleOptions.UseForeColor) 
            | DevExpress.Utils.StyleOptions.UseImage))), System.Drawing.SystemColors.Highlight, System.Drawing.SystemColors.ActiveCaptionText, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControlCKZY.Styles.AddReplace("Style1", new DevExpress.Utils.ViewStyleEx("Style1", "", "", true, false, false, DevExpress.Utils.HorzAlignment.Center, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControlCKZY.Styles.AddReplace("ColumnFilterButtonActive", new DevExpress.Utils.ViewStyleEx("ColumnFilterButtonActive", "Grid", System.Drawing.SystemColors.Control, System.Drawing.Color.Blue, System.Drawing.SystemColors.ControlLightLight, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControlCKZY.TabIndex = 9;
            this.gridControlCKZY.Text = "gridControl1";
            // 
            // gridViewCKZY
            // 
            this.gridViewCKZY.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnPMGG,
            this.gridColumnShuL,
            this.gridColumnDanJ,
            this.gridColumnJE,
            this.gridColumnDel});
            this.gridViewCKZY.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gridViewCKZY.IndicatorWidth = 20;
            this.gridViewCKZY.Name = "gridViewCKZY";
            this.gridViewCKZY.OptionsCustomization.AllowFilter = false;
            this.gridViewCKZY.OptionsNavigation.EnterMoveNextColumn = true;
            this.gridViewCKZY.OptionsNavigation.UseTabKey = false;
            this.gridViewCKZY.OptionsView.AutoCalcPreviewLineCount = true;
            this.gridViewCKZY.OptionsView.ShowGroupPanel = false;
            this.gridViewCKZY.OptionsView.ShowNewItemRow = true;
            this.gridViewCKZY.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gridViewCKZY_KeyDown);
            this.gridViewCKZY.InvalidRowException += new DevExpress.XtraGrid.Views.Base.InvalidRowExceptionEventHandler(this.gridViewCKZY_InvalidRowException);
            this.gridViewCKZY.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.gridViewCKZY_ValidatingEditor);
            this.gridViewCKZY.BeforeLeaveRow += new DevExpress.XtraGrid.Views.Base.RowAllowEventHandler(this.gridViewCKZY_BeforeLeaveRow);
            this.gridViewCKZY.ValidateRow += new DevExpress.XtraGrid.Views.Base.ValidateRowEventHandler(this.gridViewCKZY_ValidateRow);
            // 
            // gridColumnPMGG
            // 
            this.gridColumnPMGG.Caption = "品名及规格 Stock Description";
            this.gridColumnPMGG.ColumnEdit = this.repositoryItemComboBox1;
            this.gridColumnPMGG.FieldName = "PMGG";
            this.gridColumnPMGG.HeaderStyleName = "Style1";
            this.gridColumnPMGG.Name = "gridColumnPMGG";
            this.gridColumnPMGG.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)(136));
            this.gridColumnPMGG.VisibleIndex = 0;
            this.gridColumnPMGG.Width = 338;
            // 
            // repositoryItemComboBox1
            // 
            this.repositoryItemComboBox1.AutoHeight = false;
            this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemComboBox1.MaxLength = 200;
            this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
            this.repositoryItemComboBox1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.repositoryItemComboBox1_KeyPress);
            this.repositoryItemComboBox1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.repositoryItemComboBox1_KeyDown);
            this.repositoryItemComboBox1.SelectedIndexChanged += new System.EventHandler(this.repositoryItemComboBox1_SelectedIndexChanged);
            // 
            // gridColumnShuL
            // 
            this.gridColumnShuL.Caption = "数量 Qty";
            this.gridColumnShuL.ColumnEdit = this.repositoryItemTextEdit1;
            this.gridColumnShuL.DisplayFormat.FormatString = "###,###,###.####";
            this.gridColumnShuL.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColumnShuL.FieldName = "SL";
            this.gridColumnShuL.HeaderStyleName = "Style1";
            this.gridColumnShuL.Name = "gridColumnShuL";
            this.gridColumnShuL.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)(136));
            this.gridColumnShuL.StyleName = "Style2";
            this.gridColumnShuL.VisibleIndex = 1;
            this.gridColumnShuL.Width = 97;
            // 
            // repositoryItemTextEdit1
            // 
            this.repositoryItemTextEdit1.AutoHeight = false;
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            this.repositoryItemTextEdit1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.repositoryItemTextEdit_KeyPress);
            this.repositoryItemTextEdit1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.repositoryItemTextEdit1_KeyDown);
            // 
            // gridColumnDanJ
            // 
            this.gridColumnDanJ.Caption = "单价 Unit";
            this.gridColumnDanJ.ColumnEdit = this.repositoryItemTextEdit2;
            this.gridColumnDanJ.FieldName = "DJ";
            this.gridColumnDanJ.HeaderStyleName = "Style1";
            this.gridColumnDanJ.Name = "gridColumnDanJ";
            this.gridColumnDanJ.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)(136));
            this.gridColumnDanJ.StyleName = "Style2";
            this.gridColumnDanJ.VisibleIndex = 2;
            this.gridColumnDanJ.Width = 97;
            // 
            // repositoryItemTextEdit2
            // 
            this.repositoryItemTextEdit2.AutoHeight = false;
            this.repositoryItemTextEdit2.Name = "repositoryItemTextEdit2";
            this.repositoryItemTextEdit2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.repositoryItemTextEdit_KeyPress);
            this.repositoryItemTextEdit2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.repositoryItemTextEdit2_KeyDown);
            // 
            // gridColumnJE
            // 
            this.gridColumnJE.Caption = "金额 Account";
            this.gridColumnJE.ColumnEdit = this.repositoryItemTextEdit3;
            this.gridColumnJE.DisplayFormat.FormatString = "n2";
            this.gridColumnJE.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColumnJE.FieldName = "JE";
            this.gridColumnJE.HeaderStyleName = "Style1";
            this.gridColumnJE.Name = "gridColumnJE";
            this.gridColumnJE.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)(552));
            this.gridColumnJE.StyleName = "Style2";
            this.gridColumnJE.VisibleIndex = 3;
            this.gridColumnJE.Width = 97;
            // 
            // repositoryItemTextEdit3
            // 
            this.repositoryItemTextEdit3.AutoHeight = false;
            this.repositoryItemTextEdit3.Name = "repositoryItemTextEdit3";
            // 
            // gridColumnDel
            // 
            this.gridColumnDel.ColumnEdit = this.repositoryItemHyperLinkEdit1;
            this.gridColumnDel.DisplayFormat.FormatString = "删除";
            this.gridColumnDel.FieldName = "DEL";
            this.gridColumnDel.Name = "gridColumnDel";
            this.gridColumnDel.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)(192));
            this.gridColumnDel.VisibleIndex = 4;
            this.gridColumnDel.Width = 45;
            // 
            // repositoryItemHyperLinkEdit1
            // 
            this.repositoryItemHyperLinkEdit1.AutoHeight = false;
            this.repositoryItemHyperLinkEdit1.Caption = "  删除";
            this.repositoryItemHyperLinkEdit1.Name = "repositoryItemHyperLinkEdit1";
            this.repositoryItemHyperLinkEdit1.Click += new System.EventHandler(this.repositoryItemHyperLinkEdit1_Click);
            // 
            // panelTop
            // 
            this.panelTop.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelTop.Controls.Add(this.textBoxKaipr);
            this.panelTop.Controls.Add(this.textBoxDate);
            this.panelTop.Controls.Add(this.label11);
            this.panelTop.Controls.Add(this.label5);
            this.panelTop.Controls.Add(this.textBoxHTXH);
            this.panelTop.Controls.Add(this.label12);
            this.panelTop.Controls.Add(this.textBoxKJBM);
            this.panelTop.Controls.Add(this.label6);
            this.panelTop.Controls.Add(this.textBoxCKXH);
            this.panelTop.Controls.Add(this.label9);
            this.panelTop.Controls.Add(this.textBoxCKTZS);
            this.panelTop.Controls.Add(this.label8);
            this.panelTop.Controls.Add(this.textBoxFHTZS);
            this.panelTop.Controls.Add(this.label7);
            this.panelTop.Controls.Add(this.comboBoxKhmc);
            this.panelTop.Controls.Add(this.label4);
            this.panelTop.Controls.Add(this.label10);
            this.panelTop.Controls.Add(this.textBoxHTBH);
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(830, 136);
            this.panelTop.TabIndex = 0;
            // 
            // textBoxKaipr
            // 
            this.textBoxKaipr.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxKaipr.Location = new System.Drawing.Point(568, 31);
            this.textBoxKaipr.Name = "textBoxKaipr";
            this.textBoxKaipr.Size = new System.Drawing.Size(256, 21);
            this.textBoxKaipr.TabIndex = 26;
            this.textBoxKaipr.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxDate
            // 
            this.textBoxDate.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxDate.Location = new System.Drawing.Point(156, 30);
            this.textBoxDate.Name = "textBoxDate";
            this.textBoxDate.Size = new System.Drawing.Size(244, 21);
            this.textBoxDate.TabIndex = 25;
            this.textBoxDate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(411, 32);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(133, 21);
            this.label11.TabIndex = 24;
            this.label11.Text = "开票人(Sinature)：";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(6, 32);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(114, 21);
            this.label5.TabIndex = 21;
            this.label5.Text = "开票日期(Date)：";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxHTXH
            // 
            this.textBoxHTXH.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxHTXH.Location = new System.Drawing.Point(568, 105);
            this.textBoxHTXH.MaxLength = 100;
            this.textBoxHTXH.Name = "textBoxHTXH";
            this.textBoxHTXH.Size = new System.Drawing.Size(256, 21);
            this.textBoxHTXH.TabIndex = 8;
            this.textBoxHTXH.Tag = "HXDH";
            this.textBoxHTXH.Text = "";
            this.textBoxHTXH.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBox_KeyDwon);
            this.textBoxHTXH.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            this.textBoxHTXH.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            this.textBoxHTXH.Leave += new System.EventHandler(this.TextBox_Leave);
            this.textBoxHTXH.Enter += new System.EventHandler(this.TextBox_Enter);
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(412, 107);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(96, 16);
            this.label12.TabIndex = 20;
            this.label12.Text = "核销单号(VF)：";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxKJBM
            // 
            this.textBoxKJBM.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxKJBM.Location = new System.Drawing.Point(156, 105);
            this.textBoxKJBM.MaxLength = 100;
            this.textBoxKJBM.Name = "textBoxKJBM";
            this.textBoxKJBM.Size = new System.Drawing.Size(244, 21);
            this.textBoxKJBM.TabIndex = 7;
            this.textBoxKJBM.Tag = "KJBM";
            this.textBoxKJBM.Text = "";
            this.textBoxKJBM.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBox_KeyDwon);
            this.textBoxKJBM.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            this.textBoxKJBM.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            this.textBoxKJBM.Leave += new System.EventHandler(this.TextBox_Leave);
            this.textBoxKJBM.Enter += new System.EventHandler(this.TextBox_Enter);
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(5, 105);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(103, 16);
            this.label6.TabIndex = 18;
            this.label6.Text = "会计编码(ACC)：";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxCKXH
            // 
            this.textBoxCKXH.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxCKXH.Location = new System.Drawing.Point(568, 81);
            this.textBoxCKXH.MaxLength = 100;
            this.textBoxCKXH.Name = "textBoxCKXH";
            this.textBoxCKXH.Size = new System.Drawing.Size(256, 21);
            this.textBoxCKXH.TabIndex = 6;
            this.textBoxCKXH.Tag = "CKXH";
            this.textBoxCKXH.Text = "";
            this.textBoxCKXH.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBox_KeyDwon);
            this.textBoxCKXH.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            this.textBoxCKXH.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            this.textBoxCKXH.Leave += new System.EventHandler(this.TextBox_Leave);
            this.textBoxCKXH.Enter += new System.EventHandler(this.TextBox_Enter);
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(413, 83);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(96, 16);
            this.label9.TabIndex = 16;
            this.label9.Text = "出口序号(CX)：";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxCKTZS
            // 
            this.textBoxCKTZS.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxCKTZS.Location = new System.Drawing.Point(156, 81);
            this.textBoxCKTZS.MaxLength = 100;
            this.textBoxCKTZS.Name = "textBoxCKTZS";
            this.textBoxCKTZS.Size = new System.Drawing.Size(244, 21);
            this.textBoxCKTZS.TabIndex = 5;
            this.textBoxCKTZS.Tag = "CKTZS";
            this.textBoxCKTZS.Text = "";
            this.textBoxCKTZS.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBox_KeyDwon);
            this.textBoxCKTZS.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            this.textBoxCKTZS.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            this.textBoxCKTZS.Leave += new System.EventHandler(this.TextBox_Leave);
            this.textBoxCKTZS.Enter += new System.EventHandler(this.TextBox_Enter);
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(5, 81);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(159, 16);
            this.label8.TabIndex = 14;
            this.label8.Text = "出口通知书(Outport No.)：";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxFHTZS
            // 
            this.textBoxFHTZS.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxFHTZS.Location = new System.Drawing.Point(568, 57);
            this.textBoxFHTZS.MaxLength = 100;
            this.textBoxFHTZS.Name = "textBoxFHTZS";
            this.textBoxFHTZS.Size = new System.Drawing.Size(256, 21);
            this.textBoxFHTZS.TabIndex = 4;
            this.textBoxFHTZS.Tag = "FHTZS";
            this.textBoxFHTZS.Text = "";
            this.textBoxFHTZS.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBox_KeyDwon);
            this.textBoxFHTZS.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            this.textBoxFHTZS.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            this.textBoxFHTZS.Leave += new System.EventHandler(this.TextBox_Leave);
            this.textBoxFHTZS.Enter += new System.EventHandler(this.TextBox_Enter);
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(413, 57);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(168, 16);
            this.label7.TabIndex = 12;
            this.label7.Text = "发货通知书(Contract No.)：";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // comboBoxKhmc
            // 
            this.comboBoxKhmc.Location = new System.Drawing.Point(156, 6);
            this.comboBoxKhmc.MaxLength = 200;
            this.comboBoxKhmc.Name = "comboBoxKhmc";
            this.comboBoxKhmc.Size = new System.Drawing.Size(668, 20);
            this.comboBoxKhmc.TabIndex = 0;
            this.comboBoxKhmc.Tag = "khmc";
            this.comboBoxKhmc.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ComboBox_KeyDown);
            this.comboBoxKhmc.Leave += new System.EventHandler(this.ComboBox_Leave);
            this.comboBoxKhmc.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            this.comboBoxKhmc.TextChanged += new System.EventHandler(this.comboBoxKhmc_TextChanged);
            this.comboBoxKhmc.SelectedIndexChanged += new System.EventHandler(this.comboBoxKhmc_SelectedIndexChanged);
            this.comboBoxKhmc.Enter += new System.EventHandler(this.ComboBox_Enter);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(5, 8);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(135, 16);
            this.label4.TabIndex = 4;
            this.label4.Text = "客户名称(Bill  To)：";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(5, 57);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(95, 21);
            this.label10.TabIndex = 10;
            this.label10.Text = "合同编号(PO)：";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxHTBH
            // 
            this.textBoxHTBH.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxHTBH.Location = new System.Drawing.Point(156, 56);
            this.textBoxHTBH.MaxLength = 30;
            this.textBoxHTBH.Name = "textBoxHTBH";
            this.textBoxHTBH.Size = new System.Drawing.Size(244, 21);
            this.textBoxHTBH.TabIndex = 3;
            this.textBoxHTBH.Tag = "HTBH";
            this.textBoxHTBH.Text = "";
            this.textBoxHTBH.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBox_KeyDwon);
            this.textBoxHTBH.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            this.textBoxHTBH.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            this.textBoxHTBH.Leave += new System.EventHandler(this.TextBox_Leave);
            this.textBoxHTBH.Enter += new System.EventHandler(this.TextBox_Enter);
            // 
            // textBoxFapdm
            // 
            this.textBoxFapdm.AutoSize = true;
            this.textBoxFapdm.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.textBoxFapdm.ForeColor = System.Drawing.Color.Red;
            this.textBoxFapdm.Location = new System.Drawing.Point(731, 72);
            this.textBoxFapdm.Name = "textBoxFapdm";
            this.textBoxFapdm.Size = new System.Drawing.Size(66, 17);
            this.textBoxFapdm.TabIndex = 40;
            this.textBoxFapdm.Text = "123123000";
            this.textBoxFapdm.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(672, 78);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(54, 17);
            this.label16.TabIndex = 38;
            this.label16.Text = "发票代码";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxFaphm
            // 
            this.textBoxFaphm.AutoSize = true;
            this.textBoxFaphm.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.textBoxFaphm.ForeColor = System.Drawing.Color.Red;
            this.textBoxFaphm.Location = new System.Drawing.Point(730, 96);
            this.textBoxFaphm.Name = "textBoxFaphm";
            this.textBoxFaphm.Size = new System.Drawing.Size(92, 25);
            this.textBoxFaphm.TabIndex = 41;
            this.textBoxFaphm.Text = "00000000";
            this.textBoxFaphm.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(672, 102);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(54, 17);
            this.label17.TabIndex = 39;
            this.label17.Text = "发票号码";
            this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelHYFL
            // 
            this.labelHYFL.AutoSize = true;
            this.labelHYFL.Location = new System.Drawing.Point(347, 104);
            this.labelHYFL.Name = "labelHYFL";
            this.labelHYFL.Size = new System.Drawing.Size(0, 17);
            this.labelHYFL.TabIndex = 9;
            this.labelHYFL.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelKaiprq
            // 
            this.labelKaiprq.Location = new System.Drawing.Point(76, 104);
            this.labelKaiprq.Name = "labelKaiprq";
            this.labelKaiprq.Size = new System.Drawing.Size(127, 16);
            this.labelKaiprq.TabIndex = 8;
            this.labelKaiprq.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(283, 104);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(64, 18);
            this.label3.TabIndex = 7;
            this.label3.Text = "行业分类:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(12, 104);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(64, 18);
            this.label2.TabIndex = 6;
            this.label2.Text = "开票日期:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelHeader
            // 
            this.labelHeader.Font = new System.Drawing.Font("仿宋", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelHeader.Location = new System.Drawing.Point(213, 4);
            this.labelHeader.Name = "labelHeader";
            this.labelHeader.Size = new System.Drawing.Size(437, 88);
            this.labelHeader.TabIndex = 1;
            this.labelHeader.Text = "上 海 市 国 家 税 务 局 通 用 机 打 发 票";
            this.labelHeader.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // UserControlInvoiceCKZY
            // 
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.pictureBox1);
            this.Name = "UserControlInvoiceCKZY";
            this.Size = new System.Drawing.Size(866, 700);
            this.Load += new System.EventHandler(this.UserControlInvoiceCKZY_Load);
            this.panel1.ResumeLayout(false);
            this.panelContent.ResumeLayout(false);
            this.panelBZ.ResumeLayout(false);
            this.panelBeiZ.ResumeLayout(false);
            this.panelBottom.ResumeLayout(false);
            this.panelHeJ.ResumeLayout(false);
            this.panelGrid.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlCKZY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewCKZY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemHyperLinkEdit1)).EndInit();
            this.panelTop.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private void InitialDataSource()
        {
            dataTable = new DataTable();
            // The column names must match the grid columns' FieldName values: PMGG, SL, DJ, JE and
            // DEL. Both the grid and NeedPromptOnClose look cells up by these names.
            dataTable.Columns.Add("PMGG");
            // SL stays a text column and keeps the quantity as typed. DJ and JE are decimal, and
            // totals are summed from JE.
            dataTable.Columns.Add("SL");
            dataTable.Columns.Add("DJ", typeof(decimal));
            dataTable.Columns.Add("JE", typeof(decimal)); 
            // DEL only backs the delete link column. NeedPromptOnClose leaves it out of the
            // comparison.
            dataTable.Columns.Add("DEL"); 

            gridControlCKZY.DataSource = dataTable; 

            // This is the empty snapshot of the line items. NeedPromptOnClose compares the live
            // table against it to decide whether there are unsaved edits.
            originalDataTable = dataTable.Copy();
        }  

        public override void SetItemInfos(ClassItemInfo[] iteminfos)
        {
            this.itemInfos = iteminfos; 
            // The list is rebuilt from scratch. A null or empty array leaves it empty.
            if (repositoryItemComboBox1.Items.Count > 0)
                repositoryItemComboBox1.Items.Clear();

            if (itemInfos != null && itemInfos.Length > 0)
            {
                // The sort runs before the items are added, so the drop-down shows the order
                // SortArrayHPByMcpysx produces. itemInfos is also the list the price lookup
                // searches.
                base.SortArrayHPByMcpysx(itemInfos);
                repositoryItemComboBox1.Items.AddRange(itemInfos);
            }
        }

        public override void SetClientInfos(ClassClientInfo[] clientinfos)
        {
            // The list is rebuilt from scratch. A null or empty array leaves it empty.
            comboBoxKhmc.Items.Clear();
            this.clientInfos = clientinfos;
            if (clientInfos != null && clientInfos.Length > 0)
            {
                base.SortArrayKHByMcpysx(clientInfos);
                for (int i = 0; i < clientInfos.Length; i++)
                {
                    ClassClientInfo clientinfo = clientInfos[i];
                    comboBoxKhmc.Items.Add(clientinfo);
                }
            }
        }

        /// <summary>
        /// The checks run in this order: customer name (skipped for Faplx 2), item descriptions,
        /// limit, then sign. Each failure shows its message and returns false; isOnPrint does not
        /// change the checks.
        /// </summary>
        public override bool CheckingInvoiceData(bool isOnPrint)
        {
            // For Faplx 2 the customer name checks are skipped.
            bool isTP = InvoiceCommomDatas.Faplx == 2;
            if (!isTP)
            {
                if (comboBoxKhmc.Text == string.Empty)
                {
                    StaticLib.PromptMsg("“客户名称”不能为空！");
                    comboBoxKhmc.Focus();
                    return false;
                }
                // CountStrLength counts a Chinese character as two, so 170 units is the 85
                // characters named in the message.
                if (PMXXUtil.CountStrLength(comboBoxKhmc.Text) > khmcMaxLength)
                {
                    StaticLib.PromptMsg("“客户名称”长度不应大于（" + khmcMaxLength / 2 + "）个中文字符！");
                    comboBoxKhmc.Focus();
                    return false;
                }
            }
            // For Faplx other than 2, VerifyXMMXDatas first ends the row edit, which runs the
            // leave-row handler and CountJine. The limit and sign checks below therefore read a
            // fresh INVOICE_JE.
            if (VerifyXMMXDatas())
            {
                // For Faplx 2, CountJine stores INVOICE_JE negated, so this limit compares the
                // signed total.
                if (INVOICE_JE > InvoiceCommomDatas.Fapxe)
                {
                    string msg = string.Empty; 
                    if (InvoiceCommomDatas.Faplx == 0) msg = "开票金额不能大于"; else msg = "退票金额不能大于";
                    StaticLib.PromptMsg(msg + InvoiceCommomDatas.Fapxe.ToString("n2") + "元！");
                    return false;
                }
                // Sign rule: a Faplx 0 total must be above zero and a Faplx 2 total below zero.
                // Other types face only the limit.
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
            else return false;
            return true;

        }

        /// <summary>
        /// The result is false only when some description is over pmggMaxLength. For Faplx 2
        /// nothing is checked and the result is true.
        /// </summary>
        private bool VerifyXMMXDatas()
        {
            bool result = true;
            if (InvoiceCommomDatas.Faplx != 2)
            {
                //如果选中行不是最后一行，需要结束编辑 
                int[] rowhandles = gridViewCKZY.GetSelectedRows();
                if (rowhandles != null && rowhandles.Length > 0)
                {
                    // Only the first selected row is used. When the leave handler is called
                    // directly, it reads no row handle from the arguments, and its Allow result is
                    // not looked at here, so an over-limit total there only shows the prompt.
                    int rowhandle = rowhandles[0];
                    // Moving focus off the selected row makes the grid validate and commit the
                    // edit before the cells are read. On the last row there is nowhere to move, so
                    // the leave handler is called directly to recount the total and recheck the
                    // row limit.
                    if (rowhandle != gridViewCKZY.RowCount - 1)
                        gridViewCKZY.FocusedRowHandle = rowhandle + 1;
                    else
                        this.gridViewCKZY_BeforeLeaveRow(this.gridViewCKZY,
                            new DevExpress.XtraGrid.Views.Base.RowAllowEventArgs(gridViewCKZY.RowCount - 2, true));
                }

                int charCount = 0;
                for (int i = 0; i < gridViewCKZY.RowCount; i++)
                {
                    //验证“品名及规格”长度
                    object pmdj = gridViewCKZY.GetRowCellValue(i, this.gridColumnPMGG);
                    if (pmdj != null)
                    {
                        charCount = Common.App.Util.PMXXUtil.CountStrLength(pmdj.ToString());
                        // 60 units equals the 30 Chinese characters named in the message. Every
                        // row over the limit gets its own prompt, and the result becomes false.
                        if (charCount > pmggMaxLength)
                        {
                            result = false;
                            StaticLib.PromptMsg("第" + (i + 1) + "条“品目及规格”长度不应大于" + pmggMaxLength / 2 + "个（中文）字符！");
                        }
                    }
                }
            }
            return result;
        } 
        /// <summary>
        /// This builds the SK_KPJL document that SetInvoiceByLocalInfos reads back. An element
        /// renamed here must be renamed there as well, or loading it throws.
        /// </summary>
        public override string GetInvoiceUIInfos() //获取发票相应的UI和数值信息 
        {
            // Values taken from text fields go through EscapingXmlSpecialChar before they are
            // placed in elements or attributes.
            StringBuilder xml = new StringBuilder("<?xml version=\"1.0\" encoding=\"utf-8\"?><SK_KPJL>");
            xml.Append("<HYFLDM>" + ApplicationManager.Instance.HYFLDM + "</HYFLDM>");	//行业代码	

            xml.Append("<HY>" + PMXXUtil.EscapingXmlSpecialChar(labelHYFL.Text) + "</HY>");//行业

            xml.Append("<KPZLID>" + InvoiceCommomDatas.Kaipzldm + "</KPZLID>"); //开票种类	

            xml.Append("<KPZLMC>" + PMXXUtil.EscapingXmlSpecialChar(ApplicationManager.Instance.KPZLMC) + "</KPZLMC>"); // 开票种类名称	

            xml.Append("<FPDM>" + InvoiceCommomDatas.Fapdm + "</FPDM>"); //发票代码	

            xml.Append("<FPHM>" + InvoiceCommomDatas.Faphm + "</FPHM>"); //发票号码

            xml.Append("<SKRMC>" + PMXXUtil.EscapingXmlSpecialChar(InvoiceCommomDatas.Nsrmc) + "</SKRMC>");  //收款人 客户纳税人名称

            xml.Append("<SKRSH>" + InvoiceCommomDatas.Nsrsbm + "</SKRSH>"); //收款人纳税人识别号

            xml.Append("<FKRMC>" + PMXXUtil.EscapingXmlSpecialChar(comboBoxKhmc.Text) + "</FKRMC>");	//客户名称

            // Substring(1) drops the leading "￥" that CountJine puts on the label. For a Faplx 2
            // total the rest is e.g. "-1,234.50", which decimal.Parse reads as -1234.50 because
            // the default number style allows a leading sign and group separators.
            xml.Append("<JE>" + decimal.Parse(labelHjrmbXX.Text.Substring(1)).ToString() + "</JE>"); //金额

            xml.Append("<SKM></SKM>");

            xml.Append("<KPRXM>" + PMXXUtil.EscapingXmlSpecialChar(textBoxKaipr.Text) + "</KPRXM>");//开票人名称

            // SetInvoiceByLocalInfos parses KPRQ with this same format, so the two must stay
            // identical. The date is taken when the XML is built, not from textBoxDate.
            xml.Append("<KPRQ>" + DateTime.Now.ToString("yyyyMMdd HH:mm:ss") + "</KPRQ>");//开票日期

            xml.Append("<FPXE>" + InvoiceCommomDatas.Fapxe.ToString() + "</FPXE>"); //发票限额 

            string htbh = PMXXUtil.EscapingXmlSpecialChar(textBoxHTBH.Text);
            xml.Append("<HTBH>" + htbh + "</HTBH>");

            xml.Append("<YFPDM>" + InvoiceCommomDatas.YFapdm + "</YFPDM>");//原发票代码 
            xml.Append("<YFPHM>" + InvoiceCommomDatas.YFaphm + "</YFPHM>");//原发票号码
            // TWBPBZ is "1" when TSTuiP is set and "0" otherwise.
            string tswBz = TSTuiP ? "1" : "0";
            xml.Append("<TWBPBZ>" + tswBz + "</TWBPBZ>");
            xml.Append("<KPLXID>" + InvoiceCommomDatas.Faplx + "</KPLXID>");
            // The void date and voiding person are written only for Faplx 1.
            if (InvoiceCommomDatas.Faplx == 1)
            {
                xml.Append("<ZFRQ>" + DateTime.Now.ToString("yyyyMMdd HH:mm:ss") + "</ZFRQ>"); //作废日期
                xml.Append("<ZFRXM>" + PMXXUtil.EscapingXmlSpecialChar(InvoiceCommomDatas.Zuofrxm) + "</ZFRXM>"); //作废人姓名
            }
            xml.Append("<FHTZSBH>" + PMXXUtil.EscapingXmlSpecialChar(textBoxFHTZS.Text) + "</FHTZSBH>"); //发货通知书编号
            // The element names come from exportFields so that a subclass can rename them.
            // SetInvoiceByLocalInfos reads the same entries, so both sides stay in step.
            xml.Append("<" + exportFields[0, 0] + ">" + PMXXUtil.EscapingXmlSpecialChar(textBoxCKTZS.Text) + "</" + exportFields[0, 0] + ">"); //出口通知书编号
            xml.Append("<" + exportFields[1, 0] + ">" + PMXXUtil.EscapingXmlSpecialChar(textBoxCKXH.Text) + "</" + exportFields[1, 0] + ">"); //出口序号
            xml.Append("<KJBH>" + PMXXUtil.EscapingXmlSpecialChar(textBoxKJBM.Text) + "</KJBH>"); //会计编号
            xml.Append("<HXDH>" + PMXXUtil.EscapingXmlSpecialChar(textBoxHTXH.Text) + "</HXDH>"); //核销单号
            xml.Append("<GSZCH>" + PMXXUtil.EscapingXmlSpecialChar(labelGSZCH.Text) + "</GSZCH>"); // 工商注册号
            xml.Append("<KHYH_ZH>" + PMXXUtil.EscapingXmlSpecialChar(labelKHYH_ZH.Text) + "</KHYH_ZH>");	//开户银行中文
            xml.Append("<KHYH_EN>" + PMXXUtil.EscapingXmlSpecialChar(labelKHYH_EN.Text) + "</KHYH_EN>");	//开户银行英文
            xml.Append("<SWIFTCODE>" + PMXXUtil.EscapingXmlSpecialChar(labelSW.Text) + "</SWIFTCODE>");	//SWIFT CODE
            xml.Append("<YHZH>" + PMXXUtil.EscapingXmlSpecialChar(labelAccountN.Text) + "</YHZH>");	//Account No.银行编码
            xml.Append("<ZCDZ_ZH>" + PMXXUtil.EscapingXmlSpecialChar(labelZCDZ.Text) + "</ZCDZ_ZH>");	//注册地址（中文）
            xml.Append("<ZCDZ_EN>" + PMXXUtil.EscapingXmlSpecialChar(labelAddr.Text) + "</ZCDZ_EN>");	//Add.注册地址（英文）
            xml.Append("<TEL>" + PMXXUtil.EscapingXmlSpecialChar(labelTel.Text) + "</TEL>");	//电话
            xml.Append("<FAX>" + PMXXUtil.EscapingXmlSpecialChar(labelFax.Text) + "</FAX>");	//传真
            xml.Append("<BZ1>" + PMXXUtil.EscapingXmlSpecialChar(textBoxBeiZ1.Text) + "</BZ1>"); //备注1
            xml.Append("<BZ2>" + PMXXUtil.EscapingXmlSpecialChar(textBoxBeiZ2.Text) + "</BZ2>"); //备注2
            xml.Append("<BZ3>" + PMXXUtil.EscapingXmlSpecialChar(textBoxBeiZ3.Text) + "</BZ3>"); //备注3
            xml.Append("<BZ4>" + PMXXUtil.EscapingXmlSpecialChar(textBoxBeiZ4.Text) + "</BZ4>"); //备注4
            xml.Append("<BZ5>" + PMXXUtil.EscapingXmlSpecialChar(textBoxBeiZ5.Text) + "</BZ5>"); //备注5 
            //项目明细 
            if (gridViewCKZY.RowCount > 0)
            {
                // RecNum counts every row of dataTable, but rows with an empty name or amount are
                // left out below. XH is the grid position plus one, so the numbers can skip. HJJE
                // is the figure label without its "￥".
                xml.Append("<MX RecNum= \"" + dataTable.Rows.Count + "\" HJJE=\"" + labelHjrmbXX.Text.Substring(1) + "\">");
                for (int i = 0; i < gridViewCKZY.RowCount; i++)
                {
                    string pmdj = gridViewCKZY.GetRowCellDisplayText(i, this.gridColumnPMGG);
                    string sl = gridViewCKZY.GetRowCellDisplayText(i, this.gridColumnShuL);
                    string dj = gridViewCKZY.GetRowCellDisplayText(i, this.gridColumnDanJ);
                    string je = gridViewCKZY.GetRowCellDisplayText(i, this.gridColumnJE);
                    if (pmdj != string.Empty && je != string.Empty)
                    {
                        xml.Append("<Row XH=\"" + (i + 1) +
                            "\" HPMC=\"" + PMXXUtil.EscapingXmlSpecialChar(pmdj) +
                            "\" JLDW=\"\" SL=\"" + sl +
                            "\" DJ=\"" + this.FormatJineStr(dj) + "\" JE=\"" + this.FormatJineStr(je) + "\" BZ=\"\"></Row>");
                    }
                }
            }
            else xml.Append("<MX RecNum= \"" + 0 + "\" HJJE=\"" + "0.00" + "\">");

            // Both branches leave MX open, and this closes it. An empty grid still writes an MX
            // element with RecNum 0, so the reader always finds MX.
            xml.Append("</MX></SK_KPJL>");
            return xml.ToString();
        }
        /// <summary>
        /// Every element read below must be present. SelectSingleNode returns null for a missing
        /// element, and reading InnerText from null throws NullReferenceException, which stops the
        /// load partway through.
        /// </summary>
        public override void SetInvoiceByLocalInfos(string xmlinfo, short pmxxbb)
        {
            XmlDocument xmldoc = new XmlDocument();
            // With no resolver, loading does not fetch external DTDs or entities.
            xmldoc.XmlResolver = null;
            // Whitespace is kept so values keep their inner spaces. Each value then drops "\r\n"
            // explicitly.
            xmldoc.PreserveWhitespace = true;
            xmldoc.LoadXml(xmlinfo);
            XmlNode node = xmldoc.DocumentElement;

            labelHYFL.Text = node.SelectSingleNode("HY").InnerText.Replace("\r\n", ""); //行业分类 
            comboBoxKhmc.Text = node.SelectSingleNode("FKRMC").InnerText.Replace("\r\n", ""); //客户名称
            // Only a displayed invoice shows its saved issue date. Otherwise the date comes from
            // labelKaiprq.
            if (this.IsShown) textBoxDate.Text = StaticLib.ToDate(node.SelectSingleNode("KPRQ").InnerText, "yyyyMMdd HH:mm:ss").ToString("yyyy-MM-dd"); //开票日期
            else textBoxDate.Text = labelKaiprq.Text;
            textBoxKaipr.Text = node.SelectSingleNode("KPRXM").InnerText.Replace("\r\n", "");

            textBoxHTBH.Text = node.SelectSingleNode("HTBH").InnerText.Replace("\r\n", ""); //合同编号
            textBoxFHTZS.Text = node.SelectSingleNode("FHTZSBH").InnerText.Replace("\r\n", ""); //发货通知书
            textBoxCKTZS.Text = node.SelectSingleNode(exportFields[0, 0]).InnerText.Replace("\r\n", "");//出口通知书
            textBoxCKXH.Text = node.SelectSingleNode(exportFields[1, 0]).InnerText.Replace("\r\n", "");//出口序号
            textBoxKJBM.Text = node.SelectSingleNode("KJBH").InnerText.Replace("\r\n", ""); //会计编码
            textBoxHTXH.Text = node.SelectSingleNode("HXDH").InnerText.Replace("\r\n", ""); //核销单号  

            labelGSZCH.Text = node.SelectSingleNode("GSZCH").InnerText.Replace("\r\n", ""); //工商注册号  
            labelKHYH_EN.Text = node.SelectSingleNode("KHYH_EN").InnerText.Replace("\r\n", ""); //开户银行英文 
            labelKHYH_ZH.Text = node.SelectSingleNode("KHYH_ZH").InnerText.Replace("\r\n", ""); //开户银行中文
            labelSW.Text = node.SelectSingleNode("SWIFTCODE").InnerText.Replace("\r\n", ""); //SWIFTCODE
            labelAccountN.Text = node.SelectSingleNode("YHZH").InnerText.Replace("\r\n", ""); //账号 
            labelZCDZ.Text = node.SelectSingleNode("ZCDZ_ZH").InnerText.Replace("\r\n", ""); //注册地址 
            labelAddr.Text = node.SelectSingleNode("ZCDZ_EN").InnerText.Replace("\r\n", ""); //Add 
            labelTel.Text = node.SelectSingleNode("TEL").InnerText.Replace("\r\n", ""); //电话
            labelFax.Text = node.SelectSingleNode("FAX").InnerText.Replace("\r\n", ""); //传真 

            if (InvoiceCommomDatas.Faplx == 2 || InvoiceCommomDatas.Faplx == 2)
                textBoxBeiZ1.Text = "原发票代码：" + InvoiceCommomDatas.YFapdm + " 原发票号码：" + InvoiceCommomDatas.YFaphm;
            // For Faplx 2 the first remark line keeps the original-invoice reference instead of
            // the saved text.
            if (InvoiceCommomDatas.Faplx != 2) textBoxBeiZ1.Text = node.SelectSingleNode("BZ1").InnerText.Replace("\r\n", ""); //备注 
            textBoxBeiZ2.Text = node.SelectSingleNode("BZ2").InnerText.Replace("\r\n", ""); //备注 
            textBoxBeiZ3.Text = node.SelectSingleNode("BZ3").InnerText.Replace("\r\n", ""); //备注 
            textBoxBeiZ4.Text = node.SelectSingleNode("BZ4").InnerText.Replace("\r\n", ""); //备注 
            textBoxBeiZ5.Text = node.SelectSingleNode("BZ5").InnerText.Replace("\r\n", ""); //备注 

            XmlNode mxnode = node.SelectSingleNode("MX");
            // The stored rows replace the current ones rather than adding to them.
            dataTable.Clear();

            DataRow drTemp;
            // Each Row needs HPMC, SL, DJ and JE attributes, or the indexer returns null and the
            // access throws. XH, JLDW and BZ are ignored, so rows load in document order.
            foreach (XmlNode item in mxnode.SelectNodes("Row"))
            {
                drTemp = dataTable.NewRow();
                drTemp["PMGG"] = item.Attributes["HPMC"].Value.Replace("\r\n", "");
                drTemp["SL"] = item.Attributes["SL"].Value.Replace("\r\n", "");
                // DJ and JE are decimal columns, so the attribute text is converted on assignment.
                drTemp["DJ"] = item.Attributes["DJ"].Value.Replace("\r\n", "");
                drTemp["JE"] = item.Attributes["JE"].Value.Replace("\r\n", "");
                dataTable.Rows.Add(drTemp);
            }

            // The snapshot is taken after loading, so a freshly loaded invoice compares as
            // unchanged in NeedPromptOnClose.
            originalDataTable = dataTable.Copy();
            // CountJine refreshes both total labels and INVOICE_JE from the rows just loaded.
            CountJine();
        }
        /// <summary>
        /// kpjlRow must have KHMC, HTBH, FHTZS, KJBM, HXDH, BZ1 to BZ3 and the two exportFields
        /// column names. BZ4 and BZ5 are optional.
        /// </summary>
        public override void SetInvoiceByDataSource(string fpdm, string fphm, string hymc, DataRow kpjlRow, DataRow[] xmmxRows)
        {
            // The load steps run first so BindDefaultInfos' values are in place before the stored
            // record below overwrites them.
            UserControlInvoiceCKZY_Load(this, new EventArgs());
            textBoxFapdm.Text = fpdm;
            textBoxFaphm.Text = fphm;
            labelHYFL.Text = hymc;
            comboBoxKhmc.Text = kpjlRow["KHMC"].ToString();
            // The issue date and issuer come from InvoiceCommomDatas, not from kpjlRow.
            textBoxDate.Text = InvoiceCommomDatas.Kaiprq;
            textBoxKaipr.Text = InvoiceCommomDatas.Kaiprxm;

            textBoxHTBH.Text = kpjlRow["HTBH"].ToString();
            textBoxFHTZS.Text = kpjlRow["FHTZS"].ToString();
            textBoxCKTZS.Text = kpjlRow[exportFields[0, 1]].ToString();
            textBoxCKXH.Text = kpjlRow[exportFields[1, 1]].ToString();
            textBoxKJBM.Text = kpjlRow["KJBM"].ToString();
            textBoxHTXH.Text = kpjlRow["HXDH"].ToString();
            textBoxBeiZ1.Text = kpjlRow["BZ1"].ToString();
            textBoxBeiZ2.Text = kpjlRow["BZ2"].ToString();
            textBoxBeiZ3.Text = kpjlRow["BZ3"].ToString();
            // 发票种类 9 的批量数据只有三行备注
            textBoxBeiZ4.Text = kpjlRow.Table.Columns.Contains("BZ4") ? kpjlRow["BZ4"].ToString() : string.Empty;
            textBoxBeiZ5.Text = kpjlRow.Table.Columns.Contains("BZ5") ? kpjlRow["BZ5"].ToString() : string.Empty;
            // Every xmmxRow must have XMMC, SL, DJ and JE. originalDataTable is not refreshed
            // here, so NeedPromptOnClose counts these rows as new until SyncNewMxToOriginalTable
            // copies them.
            dataTable.Clear();
            DataRow dr;
            foreach (DataRow drTemp in xmmxRows)
            {
                dr = dataTable.NewRow();
                dr["PMGG"] = drTemp["XMMC"].ToString();
                dr["SL"] = drTemp["SL"].ToString();
                dr["DJ"] = drTemp["DJ"].ToString();
                dr["JE"] = drTemp["JE"].ToString();
                dataTable.Rows.Add(dr);
            }
            CountJine();
        }
        /// <summary>
        /// A shown invoice is parsed exactly like a local one. While IsShown is set, the date comes
        /// from the stored KPRQ.
        /// </summary>
        public override void SetInvoiceForShown(string xmlinfo, short pmxxbb)
        {
            SetInvoiceByLocalInfos(xmlinfo, pmxxbb); 
        }

        public override void SetInvoiceCommomDatas(InvoiceCommonDatas invoiceCommomDatas)
        {
            // The base call comes first so InvoiceCommomDatas below reads the new data.
            base.SetInvoiceCommomDatas(invoiceCommomDatas);
            textBoxFapdm.Text = InvoiceCommomDatas.Fapdm;
            textBoxFaphm.Text = InvoiceCommomDatas.Faphm;
            labelKaiprq.Text = InvoiceCommomDatas.Kaiprq;
        }
        public override void DisabledUIInputControl()
        {
            // Header fields are editable only in bTstuip mode, and never while shown. CKXH is also
            // editable for Faplx 0.
            this.comboBoxKhmc.Enabled = bTstuip && !this.bShown;
            this.textBoxDate.Enabled = bTstuip && !this.bShown;
            this.textBoxKaipr.Enabled = bTstuip && !this.bShown;
            this.textBoxFHTZS.Enabled = bTstuip && !this.bShown;
            this.textBoxHTBH.Enabled = bTstuip && !this.bShown;
            this.textBoxHTXH.Enabled = bTstuip && !this.bShown;
            this.textBoxKJBM.Enabled = bTstuip && !this.bShown;
            this.textBoxCKTZS.Enabled = bTstuip && !this.bShown;
            this.textBoxCKXH.Enabled = (InvoiceCommomDatas.Faplx == 0 || bTstuip) && !this.bShown;
            // The first remark line is never enabled here. In bTstuip mode the load handler fills
            // it with the original invoice reference.
            this.textBoxBeiZ1.Enabled = false;
            // ChangedBeiZSize also sets Enabled on these four lines when the remarks area is
            // toggled on an invoice that is not shown, so whichever of the two runs last wins.
            this.textBoxBeiZ2.Enabled = (InvoiceCommomDatas.Faplx == 2 && !this.bShown);
            this.textBoxBeiZ3.Enabled = (InvoiceCommomDatas.Faplx == 2 && !this.bShown);
            this.textBoxBeiZ4.Enabled = (InvoiceCommomDatas.Faplx == 2 && !this.bShown);
            this.textBoxBeiZ5.Enabled = (InvoiceCommomDatas.Faplx == 2 && !this.bShown);

            // VisibleIndex −1 hides the delete column.
            if ((InvoiceCommomDatas.Faplx != 0 && !bTstuip) || this.bShown)
                gridColumnDel.VisibleIndex = -1;
            gridViewCKZY.OptionsBehavior.Editable = bTstuip && !this.bShown;
            gridViewCKZY.OptionsView.ShowNewItemRow = bTstuip && !this.bShown;  
        }
        /// <summary>
        /// This resets the inputs for a new invoice. The company labels, textBoxDate and
        /// textBoxKaipr keep their values.
        /// </summary>
        public override void UpdateControlInfos()
        {
            comboBoxKhmc.Enabled = true;
            // Every input and both item tables are cleared. After a reset NeedPromptOnClose sees
            // no difference until something is entered.
            comboBoxKhmc.Text = string.Empty;
            textBoxFHTZS.Enabled = true;
            textBoxFHTZS.Text = string.Empty;
            textBoxHTBH.Enabled = true;
            textBoxHTBH.Text = string.Empty;
            textBoxHTXH.Enabled = true;
            textBoxHTXH.Text = string.Empty;
            textBoxKJBM.Enabled = true;
            textBoxKJBM.Text = string.Empty;
            textBoxCKTZS.Enabled = true;
            textBoxCKTZS.Text = string.Empty;
            textBoxCKXH.Enabled = true;
            textBoxCKXH.Text = string.Empty;
            labelHjrmbDX.Text = "ⓧ零元整";
            labelHjrmbXX.Text = "￥0.00";
            textBoxBeiZ1.Enabled = true;
            textBoxBeiZ1.Text = string.Empty;
            textBoxBeiZ2.Enabled = true;
            textBoxBeiZ2.Text = string.Empty;
            textBoxBeiZ3.Enabled = true;
            textBoxBeiZ3.Text = string.Empty;
            textBoxBeiZ4.Enabled = true;
            textBoxBeiZ4.Text = string.Empty;
            textBoxBeiZ5.Enabled = true;
            textBoxBeiZ5.Text = string.Empty;

            gridViewCKZY.OptionsBehavior.Editable = true;
            gridViewCKZY.OptionsView.ShowNewItemRow = true;

            dataTable.Clear();
            // Clear keeps the columns of the snapshot, so NeedPromptOnClose can still compare by
            // column name.
            originalDataTable.Clear();

            comboBoxKhmc.Focus();
        }

        /// <summary>
        /// After a save the snapshot becomes the current rows, so closing right away does not
        /// prompt.
        /// </summary>
        public override void SyncNewMxToOriginalTable()
        {
            base.SyncNewMxToOriginalTable();
            originalDataTable = dataTable.Copy();
        }
        public override bool NeedPromptOnClose()
        {
            // Moving focus forces the row being edited to validate and commit before the
            // comparison. When all 24 rows are used the new-item row is hidden, so the last row's
            // validation is called directly.
            if (gridViewCKZY.RowCount != ITEM_ROWS)
                gridViewCKZY.FocusedRowHandle = gridViewCKZY.RowCount;
            else
                gridViewCKZY_ValidateRow(this.gridViewCKZY,
                    new DevExpress.XtraGrid.Views.Base.ValidateRowEventArgs(gridViewCKZY.RowCount - 1));
            // A different row count, or different cell text in any column but DEL, counts as
            // unsaved. Otherwise NeedSave decides, and only when either table has rows.
            if (dataTable.Rows.Count != originalDataTable.Rows.Count)
                return true;
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                DataRow dr1 = dataTable.Rows[i];
                DataRow dr2 = originalDataTable.Rows[i];
                foreach (DataColumn dc in dataTable.Columns)
                {
                    if (dc.ColumnName != "DEL")
                        if (dr1[dc.ColumnName].ToString() != dr2[dc.ColumnName].ToString())
                            return true;
                }
            }
            //XML Save
            if (dataTable.Rows.Count > 0 || originalDataTable.Rows.Count > 0)
                if (NeedSave) return true;
            return false;
        }

        private void LoadPrintConfig()
        {
            // GetType() gives the runtime type. A subclass therefore looks up printConfigName in
            // its own assembly, and the name must match an embedded resource there exactly.
            Assembly asm = GetType().Assembly;
            using (Stream fileStream = asm.GetManifestResourceStream(printConfigName))
            {
                try
                {
                    XmlDocument xmldoc = new XmlDocument();
                    xmldoc.Load(fileStream);
                    XmlNode node = xmldoc.DocumentElement;

                    // The margins are read before any area because every Top and Left below adds
                    // them.
                    leftMargin = float.Parse(node.SelectSingleNode("leftMargin").InnerText);
                    // Printer offsets from Manager shift only the left and top margins; right and
                    // bottom stay as in the file. Each margin is re-read from the file before the
                    // offset is added, so repeated loads do not stack the offset.
                    leftMargin += Manager.PrinterLeftMargin;
                    topMargin = float.Parse(node.SelectSingleNode("topMargin").InnerText);
                    topMargin += Manager.PrinterTopMargin;
                    rightMargin = float.Parse(node.SelectSingleNode("rightMargin").InnerText);

                    bottomMargin = float.Parse(node.SelectSingleNode("bottomMargin").InnerText);
                     
                    #region 基本信息配置
                    // Every layout node is optional. A missing node leaves that area's fields at
                    // their previous values, which are zero before the first load. Top and Left
                    // absorb the margins; Width and Height do not.
                    XmlNode node_kaiprq = node.SelectSingleNode("kaiprq");
                    if (null != node_kaiprq)
                    {
                        NodeConfig nodeconfig_kaiprq = ReadNodeConfig(node_kaiprq);
                        kaiprqTop = nodeconfig_kaiprq.Top + topMargin;
                        kaiprqLeft = nodeconfig_kaiprq.Left + leftMargin;
                        kaiprqWidth = nodeconfig_kaiprq.Width;
                        kaiprqHeigh = nodeconfig_kaiprq.Height;
                    }

                    XmlNode node_hangylb = node.SelectSingleNode("hangylb");
                    if (null != node_hangylb)
                    {
                        NodeConfig nodeconfig_hangylb = ReadNodeConfig(node_hangylb);
                        hangylbTop = nodeconfig_hangylb.Top + topMargin;
                        hangylbLeft = nodeconfig_hangylb.Left + leftMargin;
                        hangylbWidth = nodeconfig_hangylb.Width;
                        hangylbHeigh = nodeconfig_hangylb.Height;
                    }

                    XmlNode node_kehmc = node.SelectSingleNode("kehmc");
                    if (null != node_kehmc)
                    {
                        NodeConfig nodeconfig_kehmc = ReadNodeConfig(node_kehmc);
                        kehmcTop = nodeconfig_kehmc.Top + topMargin;
                        kehmcLeft = nodeconfig_kehmc.Left + leftMargin;
                        kehmcWidth = nodeconfig_kehmc.Width;
                        kehmcHeigh = nodeconfig_kehmc.Height;
                    }

                    XmlNode node_kprq = node.SelectSingleNode("kprq");
                    if (null != node_kprq)
                    {
                        NodeConfig nodeconfig_kprq = ReadNodeConfig(node_kprq);
                        kprqTop = nodeconfig_kprq.Top + topMargin;
                        kprqLeft = nodeconfig_kprq.Left + leftMargin;
                        kprqWidth = nodeconfig_kprq.Width;
                        kprqHeigh = nodeconfig_kprq.Height;
                    }

                    XmlNode node_kaipr = node.SelectSingleNode("kaipr");
                    if (null != node_kaipr)
                    {
                        NodeConfig nodeconfig_kaipr = ReadNodeConfig(node_kaipr);
                        kaiprTop = nodeconfig_kaipr.Top + topMargin;
                        kaiprLeft = nodeconfig_kaipr.Left + leftMargin;
                        kaiprWidth = nodeconfig_kaipr.Width;
                        kaiprHeigh = nodeconfig_kaipr.Height;
                    }

                    XmlNode node_hetbh = node.SelectSingleNode("hetbh");
                    if (null != node_hetbh)
                    {
                        NodeConfig nodeconfig_hetbh = ReadNodeConfig(node_hetbh);
                        hetbhTop = nodeconfig_hetbh.Top + topMargin;
                        hetbhLeft = nodeconfig_hetbh.Left + leftMargin;
                        hetbhWidth = nodeconfig_hetbh.Width;
                        hetbhHeigh = nodeconfig_hetbh.Height;
                    }

                    XmlNode node_fahtzs = node.SelectSingleNode("fahtzs");
                    if (null != node_fahtzs)
                    {
                        NodeConfig nodeconfig_fahtzs = ReadNodeConfig(node_fahtzs);
                        fahtzsTop = nodeconfig_fahtzs.Top + topMargin;
                        fahtzsLeft = nodeconfig_fahtzs.Left + leftMargin;
                        fahtzsWidth = nodeconfig_fahtzs.Width;
                        fahtzsHeigh = nodeconfig_fahtzs.Height;
                    }

                    XmlNode node_chuktzs = node.SelectSingleNode("chuktzs");
                    if (null != node_chuktzs)
                    {
                        NodeConfig nodeconfig_chuktzs = ReadNodeConfig(node_chuktzs);
                        chuktzsTop = nodeconfig_chuktzs.Top + topMargin;
                        chuktzsLeft = nodeconfig_chuktzs.Left + leftMargin;
                        chuktzsWidth = nodeconfig_chuktzs.Width;
                        chuktzsHeigh = nodeconfig_chuktzs.Height;
                    }

                    XmlNode node_chukxh = node.SelectSingleNode("chukxh");
                    if (null != node_chukxh)
                    {
                        NodeConfig nodeconfig_chukxh = ReadNodeConfig(node_chukxh);
                        chukxhTop = nodeconfig_chukxh.Top + topMargin;
                        chukxhLeft = nodeconfig_chukxh.Left + leftMargin;
                        chukxhWidth = nodeconfig_chukxh.Width;
                        chukxhHeigh = nodeconfig_chukxh.Height;
                    }

                    XmlNode node_kuaijbm = node.SelectSingleNode("kuaijbm");
                    if (null != node_kuaijbm)
                    {
                        NodeConfig node_kuaijbm_ = ReadNodeConfig(node_kuaijbm);
                        kuaijbmTop = node_kuaijbm_.Top + topMargin;
                        kuaijbmLeft = node_kuaijbm_.Left + leftMargin;
                        kuaijbmWidth = node_kuaijbm_.Width;
                        kuaijbmHeigh = node_kuaijbm_.Height;
                    }

                    XmlNode node_hexdh = node.SelectSingleNode("hexdh");
                    if (null != node_hexdh)
                    {
                        NodeConfig node_hexdh_ = ReadNodeConfig(node_hexdh);
                        hexdhTop = node_hexdh_.Top + topMargin;
                        hexdhLeft = node_hexdh_.Left + leftMargin;
                        hexdhWidth = node_hexdh_.Width;
                        hexdhHeigh = node_hexdh_.Height;
                    }



                    XmlNode node_feiyxmjje = node.SelectSingleNode("feiyxmjje");
                    if (null != node_feiyxmjje)
                    {
                        NodeConfig nodeconfig_feiyxmjje = ReadNodeConfig(node_feiyxmjje);
                        feiyxmjjeTop = nodeconfig_feiyxmjje.Top + topMargin;
                        feiyxmjjeLeft = nodeconfig_feiyxmjje.Left + leftMargin;
                        feiyxmjjeWidth = nodeconfig_feiyxmjje.Width;
                        feiyxmjjeHeigh = nodeconfig_feiyxmjje.Height;
                    }

                    XmlNode node_rmbHjDX = node.SelectSingleNode("rmbHjDX");
                    if (null != node_rmbHjDX)
                    {
                        NodeConfig nodeconfig_rmbHjDX = ReadNodeConfig(node_rmbHjDX);
                        rmbHjDXTop = nodeconfig_rmbHjDX.Top + topMargin;
                        rmbHjDXLeft = nodeconfig_rmbHjDX.Left + leftMargin;
                        rmbHjDXWidth = nodeconfig_rmbHjDX.Width;
                        rmbHjDXHeigh = nodeconfig_rmbHjDX.Height;
                    }

                    XmlNode node_rmbHjXX = node.SelectSingleNode("rmbHjXX");
                    if (null != node_rmbHjXX)
                    {
                        NodeConfig nodeconfig_rmbHjXX = ReadNodeConfig(node_rmbHjXX);
                        rmbHjXXTop = nodeconfig_rmbHjXX.Top + topMargin;
                        rmbHjXXLeft = nodeconfig_rmbHjXX.Left + leftMargin;
                        rmbHjXXWidth = nodeconfig_rmbHjXX.Width;
                        rmbHjXXHeigh = nodeconfig_rmbHjXX.Height;
                    }

                    XmlNode node_qyxxLeft = node.SelectSingleNode("qyxxLeft");
                    if (null != node_qyxxLeft)
                    {
                        NodeConfig nodeconfig_qyxxLeft = ReadNodeConfig(node_qyxxLeft);
                        qyxxLeftTop = nodeconfig_qyxxLeft.Top + topMargin;
                        qyxxLeftLeft = nodeconfig_qyxxLeft.Left + leftMargin;
                        qyxxLeftWidth = nodeconfig_qyxxLeft.Width;
                        qyxxLeftHeigh = nodeconfig_qyxxLeft.Height;
                    }

                    XmlNode node_qyxxRight = node.SelectSingleNode("qyxxRight");
                    if (null != node_qyxxRight)
                    {
                        NodeConfig nodeconfig_qyxxRight = ReadNodeConfig(node_qyxxRight);
                        qyxxRightTop = nodeconfig_qyxxRight.Top + topMargin;
                        qyxxRightLeft = nodeconfig_qyxxRight.Left + leftMargin;
                        qyxxRightWidth = nodeconfig_qyxxRight.Width;
                        qyxxRightHeigh = nodeconfig_qyxxRight.Height;
                    }

                    XmlNode node_beizFZ = node.SelectSingleNode("beizFZ");
                    if (null != node_beizFZ)
                    {
                        NodeConfig nodeconfig_beizFZ = ReadNodeConfig(node_beizFZ);
                        beizFZTop = nodeconfig_beizFZ.Top + topMargin;
                        beizFZLeft = nodeconfig_beizFZ.Left + leftMargin;
                        beizFZWidth = nodeconfig_beizFZ.Width;
                        beizFZHeigh = nodeconfig_beizFZ.Height;
                    }

                    XmlNode node_Beiz = node.SelectSingleNode("beiz");
                    if (null != node_Beiz)
                    {
                        NodeConfig node_Beiz_ = ReadNodeConfig(node_Beiz);
                        beizTop = node_Beiz_.Top + topMargin;
                        beizLeft = node_Beiz_.Left + leftMargin;
                        beizWidth = node_Beiz_.Width;
                        beizHeigh = node_Beiz_.Height;
                    }

                    #endregion

                }
                catch (Exception exp)
                {
                    // A parse failure shows the message and stops reading. Areas after the failing
                    // one keep their previous values.
                    MessageBox.Show(exp.Message);
                }

            }

        }

        /// <summary>
        /// x maps to Left and y to Top. A missing child or a non-number throws, and LoadPrintConfig
        /// catches it.
        /// </summary>
        private NodeConfig ReadNodeConfig(XmlNode node)
        {
            NodeConfig result = new NodeConfig();
            result.Top = float.Parse(node.SelectSingleNode("y").InnerText);
            result.Left = float.Parse(node.SelectSingleNode("x").InnerText);
            result.Width = float.Parse(node.SelectSingleNode("width").InnerText);
            result.Height = float.Parse(node.SelectSingleNode("height").InnerText);
            return result;
        }

        /// <summary>
        /// This draws the whole invoice onto g. Every position comes from the layout file plus
        /// fixed offsets, in the same units as printWidth. Any exception is shown as a warning, and
        /// nothing further is drawn.
        /// </summary>
        public override void SetInvoiceData(Graphics g)
        {
            try
            {
                // The layout is reloaded on every print, so changed printer offsets take effect.
                LoadPrintConfig();
                string strValue = string.Empty;
                if (stampText.Length > 0)
                {
                    // A 0.4 pen draws the stamp box, which is heavier than the 0.2 pen used for
                    // the ruled lines.
                    Pen drawline = new Pen(Color.Black, 0.4f);
                    // These four lines draw the box around the "出口专用" stamp. It is 23 wide (leftMargin
                    // + 2 to + 25) and 7 tall from beizFZTop.
                    g.DrawLine(drawline,
                        leftMargin + 2.0f,
                        beizFZTop,
                        leftMargin + 25.0f,
                        beizFZTop);
                    g.DrawLine(drawline,
                        leftMargin + 25.0f,
                        beizFZTop,
                        leftMargin + 25.0f,
                        beizFZTop + 7.0f);
                    g.DrawLine(drawline,
                        leftMargin + 2.0f,
                        beizFZTop + 7.0f,
                        leftMargin + 25.0f,
                        beizFZTop + 7.0f);
                    g.DrawLine(drawline,
                        leftMargin + 2.0f,
                        beizFZTop + 0f,
                        leftMargin + 2.0f,
                        beizFZTop + 7.0f);
                    strValue = stampText;
                    // The text starts 4.5 inside the box's left side at leftMargin + 2, and 2
                    // below its top.
                    g.DrawString(strValue, PMInfoHTFont, BlackBlush,
                        leftMargin + 6.5f,
                        beizFZTop + 2.0f);
                    drawline.Dispose();
                }

                Pen drawline1 = new Pen(Color.Black, 0.2f);
                #region 打印基本信息区
                // labelKaiprq holds InvoiceCommomDatas.Kaiprq. textBoxDate is printed separately
                // in the kprq area.
                strValue = this.labelKaiprq.Text;
                g.DrawString(strValue, PMInfoValueFont, BlackBlush,
                    kaiprqLeft, kaiprqTop);

                strValue = this.labelHYFL.Text;
                g.DrawString(strValue, PMInfoValueFont, BlackBlush,
                    hangylbLeft, hangylbTop);

                // Each caption gets a fixed-width box so its two-line Chinese/English text wraps.
                // The value starts WidthHJ to the right, which need not equal the box width (e.g.
                // a 20 box with the value at 18).
                strValue = "客户名称: \nBill To";
                g.DrawString(strValue, PMInfoFont, BlackBlush,
                    new RectangleF(kehmcLeft, kehmcTop, 18.0f, kehmcHeigh));
                float WidthHJ = 18.0f;
                strValue = this.comboBoxKhmc.Text;
                g.DrawString(strValue, PMInfoValueFont, BlackBlush,
                    new RectangleF(kehmcLeft + WidthHJ, kehmcTop, kehmcWidth - WidthHJ, kehmcHeigh));

                strValue = "开票日期：\nDate ";
                g.DrawString(strValue, PMInfoFont, BlackBlush,
                    new RectangleF(kprqLeft, kprqTop, 20.0f, kprqHeigh));
                WidthHJ = 18.0f;
                strValue = this.textBoxDate.Text;
                g.DrawString(strValue, PMInfoValueFont, BlackBlush,
                    kprqLeft + WidthHJ, kprqTop);

                strValue = "开票人：\nSinature ";
                g.DrawString(strValue, PMInfoFont, BlackBlush,
                    new RectangleF(kaiprLeft, kaiprTop, 16.0f, kaiprHeigh));
                WidthHJ = 16.0f;
                strValue = this.textBoxKaipr.Text;
                g.DrawString(strValue, PMInfoValueFont, BlackBlush,
                    kaiprLeft + WidthHJ, kaiprTop);

                strValue = "合同编号：\nPO";
                g.DrawString(strValue, PMInfoFont, BlackBlush,
                    new RectangleF(hetbhLeft, hetbhTop, 20.0f, hetbhHeigh));
                WidthHJ = 18.0f;
                strValue = this.textBoxHTBH.Text;
                g.DrawString(strValue, PMInfoValueFont, BlackBlush,
                    hetbhLeft + WidthHJ, hetbhTop);

                strValue = "发货通知书：\nContract No.";
                g.DrawString(strValue, PMInfoFont, BlackBlush,
                    new RectangleF(fahtzsLeft, fahtzsTop, 25.0f, fahtzsHeigh));
                WidthHJ = 25.0f;
                strValue = this.textBoxFHTZS.Text;
                g.DrawString(strValue, PMInfoValueFont, BlackBlush,
                    fahtzsLeft + WidthHJ, fahtzsTop);

                strValue = exportFields[0, 2];
                g.DrawString(strValue, PMInfoFont, BlackBlush,
                    new RectangleF(chuktzsLeft, chuktzsTop, 25.0f, chuktzsHeigh));
                WidthHJ = 25.0f;
                strValue = this.textBoxCKTZS.Text;
                g.DrawString(strValue, PMInfoValueFont, BlackBlush,
                    chuktzsLeft + WidthHJ, chuktzsTop);

                strValue = exportFields[1, 2];
                g.DrawString(strValue, PMInfoFont, BlackBlush,
                    new RectangleF(chukxhLeft, chukxhTop, 20.0f, chukxhHeigh));
                WidthHJ = 18.0f;
                strValue = this.textBoxCKXH.Text;
                g.DrawString(strValue, PMInfoValueFont, BlackBlush,
                    chukxhLeft + WidthHJ, chukxhTop);

                strValue = "会计编码：\nACC";
                g.DrawString(strValue, PMInfoFont, BlackBlush,
                    new RectangleF(kuaijbmLeft, kuaijbmTop, 20.0f, kuaijbmHeigh));
                WidthHJ = 18.0f;
                strValue = this.textBoxKJBM.Text;
                g.DrawString(strValue, PMInfoValueFont, BlackBlush,
                    kuaijbmLeft + WidthHJ, kuaijbmTop);

                strValue = "核销单号：\nVF";
                g.DrawString(strValue, PMInfoFont, BlackBlush,
                    new RectangleF(hexdhLeft, hexdhTop, 20.0f, hexdhHeigh));
                WidthHJ = 18.0f;
                strValue = this.textBoxHTXH.Text;
                g.DrawString(strValue, PMInfoValueFont, BlackBlush,
                    hexdhLeft + WidthHJ, hexdhTop);
                #endregion

                g.DrawLine(drawline1,
                    leftMargin, feiyxmjjeTop - 1.0f,
                    leftMargin + printWidth, feiyxmjjeTop - 1.0f);

                #region 费用项目及金额
                PrintFeiyxmjJe(g);
                #endregion

                g.DrawLine(drawline1,
                    leftMargin, rmbHjDXTop - 1.0f,
                    leftMargin + printWidth, rmbHjDXTop - 1.0f);

                //合计人民币（大写）
                strValue = "合计人民币（大写） ";
                g.DrawString(strValue, PMInfoFont, BlackBlush,
                    rmbHjDXLeft, rmbHjDXTop);
                // The caption width is measured, so the value starts right after the caption as
                // the font renders it.
                WidthHJ = CountFiledValueWidth(g, strValue, PMInfoFont);
                strValue = this.labelHjrmbDX.Text;
                g.DrawString(strValue, PMInfoValueFont, BlackBlush,
                    rmbHjDXLeft + WidthHJ, rmbHjDXTop);

                //合计人民币（小写）
                strValue = "（小写） ";
                g.DrawString(strValue, PMInfoFont, BlackBlush,
                    rmbHjXXLeft, rmbHjXXTop);
                WidthHJ = CountFiledValueWidth(g, strValue, PMInfoFont);
                strValue = this.labelHjrmbXX.Text;
                g.DrawString(strValue, PMInfoValueFont, BlackBlush,
                    rmbHjXXLeft + WidthHJ, rmbHjXXTop);

                g.DrawLine(drawline1,
                    leftMargin, qyxxLeftTop - 1.0f,
                    leftMargin + printWidth, qyxxLeftTop - 1.0f);

                //工商注册号
                strValue = "工商注册号：\n(Licence No.)";
                // The left block steps down from qyxxLeftTop: licence number at 0, tax number at
                // 7, the two bank names at 14 and 21, SWIFT code at 28 and account number at 31.
                g.DrawString(strValue, PMInfoFont, BlackBlush,
                    new RectangleF(qyxxLeftLeft, qyxxLeftTop, 25.0f, 7.0f));
                WidthHJ = 22.0f;
                strValue = this.labelGSZCH.Text;
                g.DrawString(strValue, PMInfoValueFont, BlackBlush,
                    qyxxLeftLeft + WidthHJ, qyxxLeftTop);

                strValue = "税务登记号：\n(Tax Register No.)";
                g.DrawString(strValue, PMInfoFont, BlackBlush,
                    new RectangleF(qyxxLeftLeft, qyxxLeftTop + 7.0f, 35.0f, 7.0f));
                WidthHJ = 22.0f;
                strValue = this.labelSWDJH.Text;
                g.DrawString(strValue, PMInfoValueFont, BlackBlush,
                    qyxxLeftLeft + WidthHJ, qyxxLeftTop + 7.0f);

                strValue = this.labelKHYH_EN.Text;
                g.DrawString(strValue, PMInfoValueFont, BlackBlush,
                    new RectangleF(qyxxLeftLeft, qyxxLeftTop + 14.0f, 83.0f, 7.0f));
                strValue = this.labelKHYH_ZH.Text;
                g.DrawString(strValue, PMInfoValueFont, BlackBlush,
                    new RectangleF(qyxxLeftLeft, qyxxLeftTop + 21.0f, 83.0f, 7.0f));

                strValue = "SWIFT CODE：";
                g.DrawString(strValue, PMInfoFont, BlackBlush,
                    qyxxLeftLeft, qyxxLeftTop + 28.0f);
                WidthHJ = CountFiledValueWidth(g, strValue, PMInfoFont);
                strValue = this.labelSW.Text;
                g.DrawString(strValue, PMInfoValueFont, BlackBlush,
                    qyxxLeftLeft + WidthHJ, qyxxLeftTop + 28.0f);

                strValue = "Account No.：";
                g.DrawString(strValue, PMInfoFont, BlackBlush,
                    qyxxLeftLeft, qyxxLeftTop + 31.0f);
                WidthHJ = CountFiledValueWidth(g, strValue, PMInfoFont);
                strValue = this.labelAccountN.Text;
                g.DrawString(strValue, PMInfoValueFont, BlackBlush,
                    qyxxLeftLeft + WidthHJ, qyxxLeftTop + 31.0f);

                // The divider's x is qyxxLeftWidth − 0.5 as read from the file, with no leftMargin
                // added. It runs from 1 above the company block down to beizTop.
                g.DrawLine(drawline1,
                    qyxxLeftWidth - 0.5f, qyxxLeftTop - 1.0f,
                    qyxxLeftWidth - 0.5f, beizTop);

                //企业盖章
                strValue = "企业盖章\n (Seal)";
                g.DrawString(strValue, PMInfoFont, BlackBlush,
                    new RectangleF(qyxxRightLeft + 30.0f, qyxxRightTop + 4.0f, 25.0f, 8.0f));

                //注册地址 
                strValue = "注册地址：";
                // The right block starts 2 left of qyxxRightLeft: registered address at +13,
                // English address at +17, phone at +26 and fax at +30.
                g.DrawString(strValue, PMInfoFont, BlackBlush,
                    qyxxRightLeft - 2.0f, qyxxRightTop + 13.0f);
                WidthHJ = CountFiledValueWidth(g, strValue, PMInfoFont);
                strValue = this.labelZCDZ.Text;
                g.DrawString(strValue, PMInfoValueFont, BlackBlush,
                    qyxxRightLeft + WidthHJ - 2.0f, qyxxRightTop + 13.0f);

                //英文地址
                strValue = "Add：";
                g.DrawString(strValue, PMInfoFont, BlackBlush,
                    qyxxRightLeft - 2.0f, qyxxRightTop + 17.0f);
                WidthHJ = CountFiledValueWidth(g, strValue, PMInfoFont);
                strValue = this.labelAddr.Text;
                // The English address wraps inside an 8-tall box, so it ends at +25, before the
                // phone line at +26.
                g.DrawString(strValue, PMInfoValueFont, BlackBlush,
                    new RectangleF(qyxxRightLeft + WidthHJ - 2.0f, qyxxRightTop + 17.0f, qyxxRightWidth - WidthHJ - 1.0f, 8.0f));

                //电话 
                strValue = "电话 Tel：";
                g.DrawString(strValue, PMInfoFont, BlackBlush,
                    qyxxRightLeft - 2.0f, qyxxRightTop + 26.0f);
                WidthHJ = CountFiledValueWidth(g, strValue, PMInfoFont);
                strValue = this.labelTel.Text;
                g.DrawString(strValue, PMInfoValueFont, BlackBlush,
                    qyxxRightLeft + WidthHJ - 2.0f, qyxxRightTop + 26.0f);

                //传真
                strValue = "传真 Fax：";
                g.DrawString(strValue, PMInfoFont, BlackBlush,
                    qyxxRightLeft - 2.0f, qyxxRightTop + 30.0f);
                WidthHJ = CountFiledValueWidth(g, strValue, PMInfoFont);
                strValue = this.labelFax.Text;
                g.DrawString(strValue, PMInfoValueFont, BlackBlush,
                    qyxxRightLeft + WidthHJ - 2.0f, qyxxRightTop + 30.0f);

                // The machine code and number go beside the stamp box, before the remark lines are
                // drawn.
                PrintBeiz(g);

                g.DrawLine(drawline1,
                    leftMargin, beizTop,
                    leftMargin + printWidth, beizTop);
                strValue = "备            注";
                // With DirectionVertical the measured string width is the printed height.
                // Subtracting it from beizHeigh and halving centres the caption: beizHeigh 25 and
                // width 15 start it at beizTop + 5.
                WidthHJ = CountFiledValueWidth(g, strValue, PMInfoFont);
                g.DrawString(strValue, PMInfoFont, Brushes.Black, beizLeft,
                    beizTop + (beizHeigh - WidthHJ) / 2.0f, new StringFormat(StringFormatFlags.DirectionVertical));
                // The caption column is 4.5 wide, and the remark text starts at beizLeft + 6, just
                // right of this line.
                g.DrawLine(drawline1,
                    beizLeft + 4.5f, beizTop,
                    beizLeft + 4.5f, beizTop + beizHeigh);
                // The remark area splits into five equal rows. With beizHeigh 25 each row is 5
                // tall, and row n starts at beizTop + (n − 1) × 5 + 0.8.
                float heigh = beizHeigh / 5.0f;
                #region 备注行
                strValue = this.textBoxBeiZ1.Text;
                // Each remark row draws into a box 4 tall. Text that does not fit the box is
                // clipped.
                g.DrawString(strValue, PMInfoValueFont, Brushes.Black, new RectangleF(beizLeft + 6.0f, beizTop + 0.8f, beizWidth - 2.0f, 4.0f));

                strValue = this.textBoxBeiZ2.Text;
                g.DrawString(strValue, PMInfoValueFont, Brushes.Black, new RectangleF(beizLeft + 6.0f, beizTop + heigh + 0.8f, beizWidth - 2.0f, 4.0f));

                strValue = this.textBoxBeiZ3.Text;
                g.DrawString(strValue, PMInfoValueFont, Brushes.Black, new RectangleF(beizLeft + 6.0f, beizTop + heigh * 2.0f + 0.8f, beizWidth - 2.0f, 4.0f));

                strValue = this.textBoxBeiZ4.Text;
                g.DrawString(strValue, PMInfoValueFont, Brushes.Black, new RectangleF(beizLeft + 6.0f, beizTop + heigh * 3.0f + 0.8f, beizWidth - 2.0f, 4.0f));

                strValue = this.textBoxBeiZ5.Text;
                g.DrawString(strValue, PMInfoValueFont, Brushes.Black, new RectangleF(beizLeft + 6.0f, beizTop + heigh * 4.0f + 0.8f, beizWidth - 2.0f, 4.0f));

                string fapxeDX = ConvertNumToRMB.CmycurD(InvoiceCommomDatas.Fapxe);
                // The limit in uppercase words loses its "整". The text is right-aligned on the
                // fifth remark row, ending at beizLeft + beizWidth.
                strValue = string.Format("超{0}无效", fapxeDX).Replace("整", "");
                WidthHJ = CountFiledValueWidth(g, strValue, PMInfoFont);
                g.DrawString(strValue, PMInfoValueFont, Brushes.Black,
                    beizLeft + (beizWidth - WidthHJ), beizTop + (heigh * 4.0f + 0.8f));
                #endregion 
                drawline1.Dispose(); 
            }
            catch (Exception ERR)
            {
                StaticLib.WarningMsg(ERR.Message);
            }
        }

        private void PrintFeiyxmjJe(Graphics g)
        {
            Pen drawline = new Pen(Color.Black, 0.2f);
            string str = "00000000.00";
            // tempWidth is one numeric column: the printed width of an 8-digit amount with cents,
            // plus 4 of padding. Amount takes the last tempWidth, unit price the one before it,
            // quantity a 22-wide column left of that, and the description the rest. For example,
            // width 170 and tempWidth 24 put the dividers at 100, 122 and 146 from feiyxmjjeLeft.
            float tempWidth = CountFiledValueWidth(g, str, PMInfoValueFont) + 4.0f;
            // The description header starts 26 in from the left edge of the item area.
            g.DrawString("品种及规格 Stock Description", PMInfoValueFont, Brushes.Black,
                this.feiyxmjjeLeft + 26.0f, feiyxmjjeTop);
            // 数量栏右边每个金额栏宽 tempWidth，标题用表格的列标题
            int n = printAmountColumns.Length;
            // With width 170 and tempWidth 24 (n = 2), the Qty header sits at 104, which is 4
            // right of the quantity divider at 100. The column headers sit at 124.5 and 148.5.
            g.DrawString("数量 Qty", PMInfoValueFont, BlackBlush,
                this.feiyxmjjeLeft + feiyxmjjeWidth - n * tempWidth - 18.0f, feiyxmjjeTop);
            for (int k = 0; k < n; k++)
                g.DrawString(printAmountColumns[k].Caption, PMInfoValueFont, BlackBlush,
                    this.feiyxmjjeLeft + feiyxmjjeWidth - (n - k) * tempWidth + 2.5f, feiyxmjjeTop);
            // The header underline runs 4 below the area top, from feiyxmjjeLeft to the right edge
            // of the print width.
            g.DrawLine(drawline,
                feiyxmjjeLeft, feiyxmjjeTop + 4.0f,
                leftMargin + printWidth, feiyxmjjeTop + 4.0f);

            // This is the left edge of the quantity column, 22 left of the first amount column.
            float lineLeft = this.feiyxmjjeLeft + feiyxmjjeWidth - n * tempWidth - 22.0f;
            g.DrawLine(drawline,
                lineLeft, feiyxmjjeTop - 1.0f,
                lineLeft, feiyxmjjeTop + feiyxmjjeHeigh - 1.0f);
            // Each pass draws the left edge of one amount column. The amount column's right edge
            // is the page frame, so no line is drawn there.
            for (int k = n; k > 0; k--)
            {
                lineLeft = this.feiyxmjjeLeft + feiyxmjjeWidth - k * tempWidth;
                g.DrawLine(drawline,
                    lineLeft, feiyxmjjeTop - 1.0f,
                    lineLeft, feiyxmjjeTop + feiyxmjjeHeigh - 1.0f);
            }

            if (gridViewCKZY.RowCount > 0)
            {
                float titleWidth = feiyxmjjeWidth - 8.0f;
                float titleHeigh = feiyxmjjeHeigh - 2.0f;
                int fontHeigh = this.PMInfoValueFont.Height;
                float tempHeigh = 5.0f;
                for (int i = 0; i < gridViewCKZY.RowCount; i++)
                {
                    string pmdj = gridViewCKZY.GetRowCellDisplayText(i, this.gridColumnPMGG);
                    string sl = gridViewCKZY.GetRowCellDisplayText(i, this.gridColumnShuL);
                    string je = gridViewCKZY.GetRowCellDisplayText(i, this.gridColumnJE);
                    // Rows with an empty name or amount are not printed and take no space.
                    if (pmdj != string.Empty && je != string.Empty)
                    {
                        str = pmdj;
                        // The description box is feiyxmjjeWidth − n × tempWidth − 23 wide and
                        // starts 1 in. With width 170 and tempWidth 24, it ends at 100, on the
                        // quantity divider.
                        g.DrawString(str, PMInfoValueFont, BlackBlush,
                            new RectangleF(feiyxmjjeLeft + 1.0f, feiyxmjjeTop + tempHeigh, feiyxmjjeWidth - n * tempWidth - 23.0f, 4.0f));
                        str = FormatJineStr(sl);
                        float tempWidth2 = CountFiledValueWidth(g, str, PMInfoValueFont);
                        // Each figure is right-aligned by starting its measured width before the
                        // next divider. Quantity ends at the price divider, price at the amount
                        // divider, and amount at the right edge.
                        g.DrawString(str, PMInfoValueFont, BlackBlush,
                            new RectangleF(this.feiyxmjjeLeft + feiyxmjjeWidth - n * tempWidth - tempWidth2, feiyxmjjeTop + tempHeigh, tempWidth, 4.0f));

                        for (int k = 0; k < n; k++)
                        {
                            str = FormatJineStr(gridViewCKZY.GetRowCellDisplayText(i, printAmountColumns[k]));
                            tempWidth2 = CountFiledValueWidth(g, str, PMInfoValueFont);
                            g.DrawString(str, PMInfoValueFont, BlackBlush,
                                new RectangleF(feiyxmjjeLeft + feiyxmjjeWidth - (n - 1 - k) * tempWidth - tempWidth2, feiyxmjjeTop + tempHeigh, tempWidth, 4.0f));
                        }

                        // Rows are 4 apart, starting 5 below the header. Printing stops once the
                        // next row would reach feiyxmjjeHeigh − 2: height 60 fits rows at 5, 9, …,
                        // 57, which is fourteen rows. Later rows are not printed.
                        tempHeigh += 4.0f;
                        if (tempHeigh >= titleHeigh) break;
                    }
                }
            }
            drawline.Dispose();
        }
        private void PrintBeiz(Graphics g)
        {
            // The code and number are printed at the stamp box's top, 4 apart.
            string str = "机打代码 " + InvoiceCommomDatas.Fapdm;
            g.DrawString(str, PMInfoHTFont, Brushes.Black,
                   this.beizFZLeft + 8.0f, beizFZTop);
            str = "机打号码 " + InvoiceCommomDatas.Faphm;
            g.DrawString(str, PMInfoHTFont, Brushes.Black,
                this.beizFZLeft + 8.0f, beizFZTop + 4.0f);
        }
        public override void SetFocusControl()
        {
            // Only Faplx 0 moves focus to the customer name.
            if (InvoiceCommomDatas.Faplx == 0) this.comboBoxKhmc.Focus();
        }

        public override void DeleteSelectedItem()
        {
            DeleteCurrentItem();
        }

        private void DeleteCurrentItem()
        {
            // GetSelectedRows()[0] needs a selected row. A non-negative handle below the table's row
            // count is a stored row and is removed from dataTable. Any other handle is the new-item
            // row being typed, and the view deletes it.
            int rowhandle = gridViewCKZY.GetSelectedRows()[0];
            if (rowhandle >= 0 && rowhandle < dataTable.Rows.Count)
            {
                dataTable.Rows.RemoveAt(rowhandle);
                gridControlCKZY.Refresh();
            }
            else
                gridViewCKZY.DeleteRow(rowhandle);
            // After any deletion the totals are recounted and the invoice is marked dirty.
            CountJine();
            NeedSave = true;
            OnState();
        }

        protected virtual decimal CountJine()
        {
            decimal value = 0L;
            for (int i = 0; i < gridViewCKZY.RowCount; i++)
            {
                object obj = gridViewCKZY.GetRowCellValue(i, this.gridViewCKZY.Columns["JE"]);
                if (obj != null && obj != DBNull.Value)
                {
                    string textvalue = obj.ToString();
                    // JE holds decimals, so ToString and Parse both use the current culture and
                    // the value round-trips.
                    decimal temp = decimal.Parse(textvalue);
                    value += temp;
                }
            }
            // For Faplx 2 the sum is shown with "负" and a minus sign, and INVOICE_JE is negated,
            // but the returned value stays the unsigned sum. For example, rows 100.00 and 50.50
            // show "￥-150.50", set INVOICE_JE to −150.50, and return 150.50.
            if (InvoiceCommomDatas.Faplx == 2)
            {
                string examv = ConvertNumToRMB.CmycurD(value);
                labelHjrmbDX.Text = "ⓧ负" + examv;
                labelHjrmbXX.Text = "￥-" + value.ToString("n2");
                INVOICE_JE = -value;
            }
            else
            {
                string examv = ConvertNumToRMB.CmycurD(value);
                labelHjrmbDX.Text = "ⓧ" + examv;
                labelHjrmbXX.Text = "￥" + value.ToString("n2");
                INVOICE_JE = value;
            }
            return value;
        }

        //显示系统内部默认的数据
        private void BindDefaultInfos()
        {
            // This also sets textBoxDate and textBoxKaipr, so anything that fills those from a
            // stored invoice must run after it, as SetInvoiceByDataSource does.
            labelGSZCH.Text = Data.ApplicationManager.Instance.GSZCH;
            labelKHYH_ZH.Text = Data.ApplicationManager.Instance.KHYH_ZH;  //开户银行 
            labelKHYH_EN.Text = Data.ApplicationManager.Instance.KHYH_EN;//开户银行 
            labelSW.Text = Data.ApplicationManager.Instance.SWIFTCODE;
            labelAccountN.Text = Data.ApplicationManager.Instance.YHZH;
            labelZCDZ.Text = Data.ApplicationManager.Instance.ZCDZ_ZH;
            labelAddr.Text = Data.ApplicationManager.Instance.ZCDZ_EN;
            labelTel.Text = Data.ApplicationManager.Instance.TEL;
            labelFax.Text = Data.ApplicationManager.Instance.FAX;
            labelSWDJH.Text = InvoiceCommomDatas.Nsrsbm;
            textBoxDate.Text = InvoiceCommomDatas.Kaiprq;
            textBoxKaipr.Text = InvoiceCommomDatas.Kaiprxm;
        }

        private void UserControlInvoiceCKZY_Load(object sender, EventArgs e)
        {
            // The print layout and the preset customer name are loaded only for an invoice that is
            // not being shown, or when bChongD is set.
            if (!bShown || bChongD)
            {
                LoadPrintConfig();
                if (InvoiceCommomDatas.FKRMC.Length != 0)
                    comboBoxKhmc.Text = InvoiceCommomDatas.FKRMC;
            }

            if (bTstuip)
            {
                // In bTstuip mode the first remark line carries the original invoice code and
                // number and is read-only.
                textBoxBeiZ1.Text = "原发票代码：" + InvoiceCommomDatas.YFapdm + " 原发票号码：" + InvoiceCommomDatas.YFaphm;
                textBoxBeiZ1.ReadOnly = true;
            }

            // beizShowed starts true, so this first toggle collapses the remarks area and sets its
            // icon.
            pictureBoxBz_Click(pictureBoxBz, new EventArgs());

            BindDefaultInfos();
            // The 2-second quiet window in the change handlers is measured from here. Text set by
            // a caller right after loading does not set NeedSave.
            controlLoadTime = DateTime.Now;
        }

        private void gridViewCKZY_BeforeLeaveRow(object sender, DevExpress.XtraGrid.Views.Base.RowAllowEventArgs e)
        {
            if (gridViewCKZY.Editable)
            {
                // More than 24 rows hides the new-item row and fewer than 24 shows it. At exactly
                // 24 it is left as it is.
                if (gridViewCKZY.RowCount > ITEM_ROWS)
                {
                    gridViewCKZY.OptionsView.ShowNewItemRow = false;
                    StaticLib.PromptMsg("添加的项目数已达到了发票所能打印的范围， 不能添加新的项目！");
                }
                if (gridViewCKZY.RowCount < ITEM_ROWS)
                    gridViewCKZY.OptionsView.ShowNewItemRow = true;
                // This uses CountJine's return value, the unsigned sum, so for Faplx 2 the limit
                // applies to the size of the total.
                decimal jine = CountJine();
                if (jine > InvoiceCommomDatas.Fapxe)
                {
                    string msg = string.Empty;
                    if (InvoiceCommomDatas.Faplx == 0) msg = "开票金额不能大于";
                    else msg = "退票金额不能大于";
                    StaticLib.PromptMsg(msg + InvoiceCommomDatas.Fapxe.ToString("n2") + "元！");
                    // Leaving the row is blocked while the total is over the limit, so the entry
                    // must be corrected first.
                    e.Allow = false;
                }
            }
        }

        /// <summary>
        /// This uses the same 2-second quiet window as textBox_TextChanged.
        /// </summary>
        private void comboBoxKhmc_SelectedIndexChanged(object sender, EventArgs e)
        {
            if ((DateTime.Now - controlLoadTime).TotalSeconds >= 2)
            {
                NeedSave = true;
                OnState();
            }
        }

        private void repositoryItemComboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            int rowhandle = gridViewCKZY.GetSelectedRows()[0];
            string hwmc = ((sender as DevExpress.XtraEditors.ComboBoxEdit).Text);
            string dj = string.Empty;
            // The first item whose name equals the chosen text supplies the unit price. With no
            // match the price cell is left as it is.
            foreach (ClassItemInfo item in itemInfos)
                if (item.Huopmc.Equals(hwmc))
                { dj = item.Danj.ToString(); break; }
            if (dj != string.Empty)
                gridViewCKZY.SetRowCellValue(rowhandle, this.gridViewCKZY.Columns["DJ"], dj);
            (sender as DevExpress.XtraEditors.ComboBoxEdit).ErrorText = string.Empty;
        }

        private void ChangedBeiZSize(bool type)
        {
            // In each of these five, the expanded and collapsed sizes differ by 76, so they must
            // change together to keep the panels aligned.
            this.panelBZ.Height = type ? 108 : 32;
            this.panel1.Height = type ? 695 : 619;
            this.panelContent.Height = type ? 570 : 494;
            this.pictureBox1.Height = type ? 700 : 624;
            this.Height = type ? 700 : 624;
            // Expanding or collapsing does not change which remark lines are enabled on a shown
            // invoice.
            if (!this.bShown)
            {
                this.textBoxBeiZ2.Enabled = type;
                this.textBoxBeiZ3.Enabled = type;
                this.textBoxBeiZ4.Enabled = type;
                this.textBoxBeiZ5.Enabled = type;
            }
        }

        private void repositoryItemHyperLinkEdit1_Click(object sender, EventArgs e)
        {
            DeleteCurrentItem();
        }

        private void ComboBox_KeyDown(object sender, KeyEventArgs e)
        {
            // F12 opens the customer list. Ctrl+S and Ctrl+P save and print straight from this
            // box.
            if (e.KeyCode == Keys.F12)
               (sender as ComboBox).DroppedDown = true;
            if (e.Control && e.KeyCode == Keys.S)
                Save();
            if (e.Control && e.KeyCode == Keys.P)
                Print();
            // The clipboard is rewritten on KeyDown, before the paste itself, so the box receives
            // the cleaned text. The clipboard keeps the cleaned text afterwards.
            if (e.Control && e.KeyCode == Keys.V && Clipboard.GetDataObject().GetData(DataFormats.Text) != null)
            {
                string copytext = Clipboard.GetDataObject().GetData(DataFormats.Text).ToString();
                copytext = RemoveSpecialCharacter(copytext);
                Clipboard.SetDataObject(copytext);
            }
        }
        private void repositoryItemComboBox1_KeyPress(object sender, KeyPressEventArgs e)
        {
            DevExpress.XtraEditors.ComboBoxEdit editor = sender as DevExpress.XtraEditors.ComboBoxEdit;
            //如果光标在开头，则不能输入空格
            if (editor.SelectionStart == 0)
            {
                // A space typed at the start is refused. If selected text starts at the beginning,
                // the space clears the whole text instead.
                if (e.KeyChar == ' ')
                {
                    if (editor.SelectionLength > 0) editor.Text = string.Empty;
                    e.Handled = true;
                }
                else
                    e.Handled = KeyIsSpecialCharacter(e.KeyChar, true);
            }
            else
                e.Handled = KeyIsSpecialCharacter(e.KeyChar, true);
        }
      
        private void repositoryItemComboBox1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Modifiers == Keys.Control && e.KeyCode == Keys.V && Clipboard.GetDataObject().GetData(DataFormats.Text) != null)
            {
                string copytext = Clipboard.GetDataObject().GetData(DataFormats.Text).ToString();
                // Leading spaces are stripped as well, matching the no-leading-space rule in the
                // key-press handler.
                copytext = copytext.TrimStart(' ');
                copytext = RemoveSpecialCharacter(copytext);
                Clipboard.SetDataObject(copytext);
            }
            // F12 is marked handled before the popup opens, so the grid does not act on the key as
            // well.
            if (e.KeyCode == Keys.F12)
            {
                e.Handled = true;
                (sender as DevExpress.XtraEditors.ComboBoxEdit).ShowPopup();
            }
            if (e.KeyCode == Keys.Enter)
            {
                DevExpress.XtraEditors.ComboBoxEdit editor = sender as DevExpress.XtraEditors.ComboBoxEdit;
                string value = editor.Text;
                // Enter on an empty or rejected value opens the list instead of committing. Enter
                // with the list open only closes it.
                if (value == string.Empty || (editor.ErrorText != string.Empty && !editor.IsPopupOpen))
                {
                    editor.ShowPopup();
                    e.Handled = true;
                }
                else if (editor.IsPopupOpen)
                {
                    editor.ClosePopup();
                    e.Handled = true;
                }
            }
        }
        private void gridViewCKZY_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+Delete removes the current line, as the delete link does.
            if (e.Control && e.KeyCode == Keys.Delete)
            {
               e.Handled = true;
               DeleteCurrentItem();
            }
            
        }

        private void textBox_TextChanged(object sender, EventArgs e)
        { 
            // A change within 2 seconds of controlLoadTime does not mark the invoice dirty. For
            // example, after a load at 10:00:00, a change at 10:00:01.5 is ignored and one at
            // 10:00:02 sets NeedSave.
            if ((DateTime.Now - controlLoadTime).TotalSeconds >= 2)
            {
                NeedSave = true;
                OnState();
            }
            
            //边打边回车
            TextBox textbox = sender as TextBox; 
            // Auto-advance measures the text in two-unit characters, rounded up, against half of
            // MaxLength. With MaxLength 100, either 99 ASCII characters (count 99, giving 50) or
            // 50 Chinese characters (count 100) move focus. Only the bz1 to bz4 tags move
            // anywhere.
            if(textbox != null && textbox.Tag != null)
            {
                int count = PMXXUtil.CountStrLength(textbox.Text);
                int multiNum = (count % 2 == 0) ? count / 2 : (count / 2 + 1);
                if (multiNum >= textbox.MaxLength / 2)
                {
                    switch (textbox.Tag.ToString())
                    {
                        case "bz1":
                            if (!beizShowed) pictureBoxBz_Click(this.pictureBoxBz, new EventArgs());
                            textBoxBeiZ2.Focus();
                            break;
                        case "bz2":
                            textBoxBeiZ3.Focus();
                            break;
                        case "bz3":
                            textBoxBeiZ4.Focus();
                            break;
                        case "bz4":
                            textBoxBeiZ5.Focus();
                            break;
                        default:
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// The focused input is PaleGreen and turns back to white when focus leaves. Only TextBox
        /// and ComboBox senders are recoloured.
        /// </summary>
        private void ComboBox_Leave(object sender, EventArgs e)
        {
            ComboBox cb = sender as ComboBox;
            if (cb != null) cb.BackColor = Color.White;
        }
        private void ComboBox_Enter(object sender, EventArgs e)
        {
            ComboBox cb = sender as ComboBox;
            if (cb != null) cb.BackColor = Color.PaleGreen;
        }
        private void TextBox_Leave(object sender, EventArgs e)
        {
            TextBox tb = sender as TextBox;
            if(tb != null) tb.BackColor = Color.White; 
        }
        private void TextBox_Enter(object sender, EventArgs e)
        {
            TextBox tb = sender as TextBox;
            if(tb != null) tb.BackColor = Color.PaleGreen;
        }

        /// <summary>
        /// Spaces are refused in the quantity and price editors.
        /// </summary>
        private void repositoryItemTextEdit_KeyPress(object sender, KeyPressEventArgs e)
        {
          if (e.KeyChar == ' ') e.Handled = true;
        }

        private void repositoryItemTextEdit1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Modifiers == Keys.Control && e.KeyCode == Keys.V && Clipboard.GetDataObject().GetData(DataFormats.Text) != null)
            {
                string copyText = Clipboard.GetDataObject().GetData(DataFormats.Text).ToString();
                // Spaces are removed from pasted numbers, since typed spaces are blocked as well.
                Clipboard.SetDataObject(copyText.Replace(" ", ""));
            }
            if (e.KeyCode == Keys.Enter)
            {
                DevExpress.XtraEditors.TextEdit editor = sender as DevExpress.XtraEditors.TextEdit;
                string value = editor.Text;
                // Enter on an empty quantity shows the error and is consumed.
                if (value == string.Empty)
                {
                    // The message stays on the editor until Enter is pressed with text in it.
                    editor.ErrorText = "商品数量不能为空！"; e.Handled = true;
                }
                else
                    editor.ErrorText = string.Empty;
            }

        }

        private void repositoryItemTextEdit2_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Modifiers == Keys.Control && e.KeyCode == Keys.V && Clipboard.GetDataObject().GetData(DataFormats.Text) != null)
            {
                string copyText = Clipboard.GetDataObject().GetData(DataFormats.Text).ToString();
                Clipboard.SetDataObject(copyText.Replace(" ", ""));
            }
            if (e.KeyCode == Keys.Enter)
            {
                DevExpress.XtraEditors.TextEdit editor = sender as DevExpress.XtraEditors.TextEdit;
                string value = editor.Text;
                if (value == string.Empty)
                {
                    editor.ErrorText = "商品单价不能为空！";
                    e.Handled = true;
                }
                else
                {
                    editor.ErrorText = string.Empty;
                    int[] rowhandles = gridViewCKZY.GetSelectedRows();
                    if (rowhandles != null && rowhandles.Length > 0)
                    {
                        int rowhandle = rowhandles[0];
                        // On rows before the last, Enter on a non-empty price moves to the next
                        // row's description. On the last row the key is left to the grid.
                        if (rowhandle < gridViewCKZY.RowCount - 1)
                        {
                            gridViewCKZY.FocusedRowHandle = rowhandles[0] + 1;
                            gridViewCKZY.FocusedColumn = this.gridColumnPMGG;
                            e.Handled = true;
                        }
                    }
                }
            }
        }

        private void gridViewCKZY_ValidateRow(object sender, DevExpress.XtraGrid.Views.Base.ValidateRowEventArgs e)
        {
            int rowhandle = e.RowHandle;
            // Only rows other than the last grid row are checked.
            if (rowhandle != gridViewCKZY.RowCount - 1 && rowhandle < gridViewCKZY.RowCount)
            {
                //验证品名不应为空
                object pmdj = gridViewCKZY.GetRowCellValue(rowhandle, this.gridViewCKZY.Columns["PMGG"]);
                if (pmdj == null || pmdj.ToString() == string.Empty)
                {
                    e.ErrorText = "项目名称尚未填写！是否重新填写？"; e.Valid = false;
                    gridViewCKZY.FocusedColumn = this.gridColumnPMGG;
                }
                else
                {
                    //验证数量不应为空并大于0
                    object sl = gridViewCKZY.GetRowCellValue(rowhandle, this.gridViewCKZY.Columns["SL"]);
                    if (sl == null || sl.ToString() == string.Empty)
                    {
                        e.Valid = false;
                        e.ErrorText = "货品数量尚未填写！是否重新填写？";
                        gridViewCKZY.FocusedColumn = this.gridColumnShuL;
                    }
                    else
                    {//验证单价不应为空并大于0
                        object dj = gridViewCKZY.GetRowCellValue(rowhandle, this.gridViewCKZY.Columns["DJ"]);
                        if (dj == null || dj.ToString() == string.Empty)
                        {
                            e.ErrorText = "货品单价尚未填写！是否重新填写？"; e.Valid = false;
                            gridViewCKZY.FocusedColumn = this.gridColumnDanJ;
                        }
                        else
                        {
                            // SL is a text column, so the quantity is parsed here. DJ already
                            // comes out of a decimal column.
                            decimal iSl = decimal.Parse(sl.ToString());
                            decimal iDj = decimal.Parse(dj.ToString());
                            CountRowJine(rowhandle, iSl, iDj);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 一行的金额（发票种类 9 先算外币金额，再乘汇率）
        /// </summary>
        protected virtual void CountRowJine(int rowhandle, decimal sl, decimal dj)
        {
            // The amount is quantity times unit price with two decimals: 2.5 × 4.2
            // gives "10.50". The decimal JE column converts the text back.
            gridViewCKZY.SetRowCellValue(rowhandle, this.gridViewCKZY.Columns["JE"], (sl * dj).ToString("n2"));
        }

        private void gridViewCKZY_InvalidRowException(object sender, DevExpress.XtraGrid.Views.Base.InvalidRowExceptionEventArgs e)
        {
            // A message with a full-width "？" after its first character is cut just after that
            // mark. It is then shown as a plain error with the caption "警告".
            if (e.ErrorText.IndexOf('？') > 0)
            {
                // The row messages have their only "？" at the end, so they keep their full text.
                // DisplayError shows them as a plain error.
                e.WindowCaption = "警告";
                e.ErrorText = e.ErrorText.Split('？')[0] + "？";
                e.ExceptionMode = DevExpress.XtraEditors.Controls.ExceptionMode.DisplayError;
            }
        }

        private void gridViewCKZY_ValidatingEditor(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
        {
            // Quantity and unit price must be numeric and greater than zero. Other columns pass
            // unchecked.
            string strfiel = this.gridViewCKZY.FocusedColumn.FieldName;
            string strValue = e.Value.ToString();
            switch (strfiel)
            {
                case "SL":
                    if (!StaticLib.IsNumber(strValue))
                    {
                        e.Valid = false; e.ErrorText = "商品项目的数量应输入为数字格式！";
                    }
                    else if (double.Parse(strValue) <= 0)
                    {
                        e.Valid = false; e.ErrorText = "商品项目的数量应大于0！";
                    }
                    break;
                case "DJ":
                    if (!StaticLib.IsNumber(strValue))
                    {
                        e.Valid = false; e.ErrorText = "商品项目的单价应输入为数字格式！";
                    }
                    else if (double.Parse(strValue) <= 0)
                    {
                        e.Valid = false; e.ErrorText = "商品项目的单价应大于0";
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// This uses the same 2-second quiet window, so items filled in by a load do not mark the
        /// invoice dirty.
        /// </summary>
        private void repositoryItemComboBox1_Modified(object sender, EventArgs e)
        {
            if ((DateTime.Now - controlLoadTime).TotalSeconds >= 2)
            {
                NeedSave = true;
                OnState();
            }
        }

        private void pictureBoxBz_Click(object sender, EventArgs e)
        {
            if (beizShowed)
            {
                beizShowed = false;
                ChangedBeiZSize(false);
                // Index 2 is the clicked image, 1 the hover image and 0 the normal one. imageList1
                // holds the expanded set and imageList2 the collapsed set.
                pictureBoxBz.Image = this.imageList2.Images[2];
            }
            else
            {
                beizShowed = true;
                ChangedBeiZSize(true);
                pictureBoxBz.Image = this.imageList1.Images[2];
            }
        }

        private void pictureBoxBz_MouseLeave(object sender, EventArgs e)
        {
            if (beizShowed)
                pictureBoxBz.Image = this.imageList1.Images[0];
            else
                pictureBoxBz.Image = this.imageList2.Images[0];
        }

        private void pictureBoxBz_MouseHover(object sender, EventArgs e)
        {
            if (beizShowed)
                pictureBoxBz.Image = this.imageList1.Images[1];
            else
                pictureBoxBz.Image = this.imageList2.Images[1];
        }

        private void TextBox_KeyDwon(object sender, KeyEventArgs e)
        {
            if (e.Modifiers == Keys.Control && e.KeyCode == Keys.V
                && Clipboard.GetDataObject().GetData(DataFormats.Text) != null)
            {
                string copytext = Clipboard.GetDataObject().GetData(DataFormats.Text).ToString();
                // Pasted header and remark text loses all spaces and special characters.
                copytext = copytext.Replace(" ", "");
                copytext = RemoveSpecialCharacter(copytext);
                Clipboard.SetDataObject(copytext);
            }
            // Enter walks through the remark lines in the same order as auto-advance.
            if (e.KeyCode == Keys.Enter)
            {
                TextBox textbox = sender as TextBox;
                if (textbox != null && textbox.Tag != null)
                {
                    switch (textbox.Tag.ToString())
                    {
                        case "bz1":
                            if (!beizShowed) pictureBoxBz_Click(this.pictureBoxBz, new EventArgs());
                            textBoxBeiZ2.Focus();
                            break;
                        case "bz2":
                            textBoxBeiZ3.Focus();
                            break;
                        case "bz3":
                            textBoxBeiZ4.Focus();
                            break;
                        case "bz4":
                            textBoxBeiZ5.Focus();
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        private void textBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = KeyIsSpecialCharacter(e.KeyChar, true);
        }

        /// <summary>
        /// Typed text follows the same quiet-window rule as a chosen list item.
        /// </summary>
        private void comboBoxKhmc_TextChanged(object sender, EventArgs e)
        {
            if ((DateTime.Now - controlLoadTime).TotalSeconds >= 2)
            {
                NeedSave = true;
                OnState();
            }
        }
    }

    #region 打印配置相关的类结构
    /// <summary>
    /// Position and size of one printed area as read from the layout file. LoadPrintConfig adds the
    /// margins to Top and Left.
    /// </summary>
    public class NodeConfig
    {
        public float Top { get; set; }
        public float Left { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
    }
    #endregion
}
