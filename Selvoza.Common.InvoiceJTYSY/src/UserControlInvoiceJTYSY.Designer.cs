using System;
using System.Data;
using System.Windows.Forms;

namespace Selvoza.Common.InvoiceJTYSY
{
	/// <summary>
	/// 货物运输业增值税专用发票（发票种类 5）：控件、打印位置和构造
	/// </summary>
	public partial class UserControlInvoiceJTYSY
	{
		#region UI输入控件
		private System.ComponentModel.IContainer components = null;
		private Panel panel1;
		private Panel panel2;
		private Panel panel3;
		private Panel panel4;
		private Panel panel5;
		private Panel panel6;
		private Panel panel7;
		private Panel panel8;
		private Panel panelBeiZ;
		private PictureBox pictureBoxBz;
		private Label labelHeader;
		private Label label2;
		private Label labelKaiprq;
		private Label label3;
		private Label labelHangyfl;
		private Label label16;
		private Label textBoxFapdm;
		private Label label17;
		private Label textBoxFaphm;
		private Label label4;
		private ComboBox comboBoxChengyr;
		private Label label9;
		private NsrsbmEditBox textBoxNsrsbm1;
		private Label label5;
		private ComboBox comboBoxShijspf;
		private Label label10;
		private NsrsbmEditBox textBoxNsrsbm2;
		private Label label6;
		private ComboBox comboBoxShouhr;
		private Label label11;
		private NsrsbmEditBox textBoxNsrsbm3;
		private Label label7;
		private ComboBox comboBoxFahr;
		private Label label12;
		private NsrsbmEditBox textBoxNsrsbm4;
		private Label label8;
		private TextBox textBoxQiyd;
		private Label label13;
		private DevExpress.XtraGrid.GridControl gridControl1;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnXMMC;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnJE;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnDel;
		private DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit repositoryItemHyperLinkEdit1;
		private Label label14;
		private RichTextBox richTextBoxYunsxx;
		private Label label15;
		private Label labelHjje;
		private Label label18;
		private ComboBox comboBoxShuiL;
		private Label label20;
		private Label label21;
		private Label labelShuie;
		private Label label22;
		private Label labelJiashj;
		private Label label23;
		private Label labelJiashjXX;
		private Label label19;
		private Label label29;
		private Label labelShuiwjgjdm;
		private Label label25;
		private Label label1;
		private TextBox textBoxBeiz1;
		private TextBox textBoxBeiz2;
		private TextBox textBoxBeiz3;
		private TextBox textBoxBeiz4;
		private TextBox textBoxBeiz5;
		private Label label24;
		private ComboBox comboBoxShoukr;
		private Label label26;
		private ComboBox comboBoxFuhr;
		private Label label27;
		private Label labelKaipr;
		private Label label28;
		private ErrorProvider errorProviderMessage;	//验证提示
		#endregion

		#region GDI+打印参数（毫米，LoadPrintConfig 读入）
		private float printWidth = 200f;
		private float leftMargin, topMargin, rightMargin, bottomMargin;
		private float kaiprqTop, kaiprqLeft, kaiprqWidth, kaiprqHeigh;
		private float hangylbTop, hangylbLeft, hangylbWidth, hangylbHeigh;
		private float chengyrTop, chengyrLeft, chengyrWidth, chengyrHeigh;
		private float shijspfTop, shijspfLeft, shijspfWidth, shijspfHeigh;
		private float shouhrTop, shouhrLeft, shouhrWidth, shouhrHeigh;
		private float fahrTop, fahrLeft, fahrWidth, fahrHeigh;
		private float qiydTop, qiydLeft, qiydWidth, qiydHeigh;
		private float nsrsbm1Top, nsrsbm1Left, nsrsbm1Width, nsrsbm1Heigh;
		private float nsrsbm2Top, nsrsbm2Left, nsrsbm2Width, nsrsbm2Heigh;
		private float nsrsbm3Top, nsrsbm3Left, nsrsbm3Width, nsrsbm3Heigh;
		private float nsrsbm4Top, nsrsbm4Left, nsrsbm4Width, nsrsbm4Heigh;
		private float feiyxmjjeTop, feiyxmjjeLeft, feiyxmjjeWidth, feiyxmjjeHeigh;
		private float yunshwxxTop, yunshwxxLeft, yunshwxxWidth, yunshwxxHeigh;
		private float hejjeTop, hejjeLeft, hejjeWidth, hejjeHeigh;
		private float shuilTop, shuilLeft, shuilWidth, shuilHeigh;
		private float shuieTop, shuieLeft, shuieWidth, shuieHeigh;
		private float jiaghjDXTop, jiaghjDXLeft, jiaghjDXWidth, jiaghjDXHeigh;
		private float jiaghjXXTop, jiaghjXXLeft, jiaghjXXWidth, jiaghjXXHeigh;
		private float zhugswjgdmTop, zhugswjgdmLeft, zhugswjgdmWidth, zhugswjgdmHeigh;
		private float beizTop, beizLeft, beizWidth, beizHeigh;
		private float beizFZTop, beizFZLeft, beizFZWidth, beizFZHeigh;
		private float shoukrTop, shoukrLeft, shoukrWidth, shoukrHeigh;
		private float fuhrTop, fuhrLeft, fuhrWidth, fuhrHeigh;
		private float kaiprTop, kaiprLeft, kaiprWidth, kaiprHeigh;
		private float chengyrZTop, chengyrZLeft, chengyrZWidth, chengyrZHeigh;
		#endregion

		/// <summary>
		/// 可供打印的费用项目行数，装载时按打印配置重算
		/// </summary>
		private int ITEM_ROWS = 10;
		/// <summary>
		/// 各名称打印所占的行数（ChangePosition 按差值移动下方位置）
		/// </summary>
		private int rowChengyr = 1;
		private int rowShijspf = 1;
		private int rowShouhr = 1;
		private int rowFahr = 1;
		private int rowQiyd = 1;
		/// <summary>
		/// 名称打印时每行的字节数
		/// </summary>
		private readonly int headNRTextLenght = 34;
		private bool beizShowed = true;	//备注是否展开
		/// <summary>
		/// 构造结束的时间：此后 2 秒内的改动不算修改（程序填入的内容）
		/// </summary>
		private DateTime controlLoadTime;
		/// <summary>
		/// 费用项目（XMMC、JE、DEL）及其保存时的副本
		/// </summary>
		private DataTable dataTable;
		private DataTable originalDataTable;

		public UserControlInvoiceJTYSY()
		{
			// 该调用是 Windows.Forms 设计器所必需的。
			InitializeComponent();

			this.Load += new EventHandler(UserControlInvoiceJTYSY_Load);
			this.repositoryItemComboBox1.Modified += new EventHandler(repositoryItemComboBox1_Modified);
			InitialDataSource();	//初始化费用项目数据源
			controlLoadTime = DateTime.Now;
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.panel1 = new System.Windows.Forms.Panel();
			this.pictureBoxBz = new System.Windows.Forms.PictureBox();
			this.labelHeader = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.labelKaiprq = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.labelHangyfl = new System.Windows.Forms.Label();
			this.label16 = new System.Windows.Forms.Label();
			this.textBoxFapdm = new System.Windows.Forms.Label();
			this.label17 = new System.Windows.Forms.Label();
			this.textBoxFaphm = new System.Windows.Forms.Label();
			this.panel2 = new System.Windows.Forms.Panel();
			this.panel3 = new System.Windows.Forms.Panel();
			this.label4 = new System.Windows.Forms.Label();
			this.comboBoxChengyr = new System.Windows.Forms.ComboBox();
			this.label9 = new System.Windows.Forms.Label();
			this.textBoxNsrsbm1 = new Selvoza.Common.NsrsbmEditBox(this.components);
			this.label5 = new System.Windows.Forms.Label();
			this.comboBoxShijspf = new System.Windows.Forms.ComboBox();
			this.label10 = new System.Windows.Forms.Label();
			this.textBoxNsrsbm2 = new Selvoza.Common.NsrsbmEditBox(this.components);
			this.label6 = new System.Windows.Forms.Label();
			this.comboBoxShouhr = new System.Windows.Forms.ComboBox();
			this.label11 = new System.Windows.Forms.Label();
			this.textBoxNsrsbm3 = new Selvoza.Common.NsrsbmEditBox(this.components);
			this.label7 = new System.Windows.Forms.Label();
			this.comboBoxFahr = new System.Windows.Forms.ComboBox();
			this.label12 = new System.Windows.Forms.Label();
			this.textBoxNsrsbm4 = new Selvoza.Common.NsrsbmEditBox(this.components);
			this.label8 = new System.Windows.Forms.Label();
			this.textBoxQiyd = new System.Windows.Forms.TextBox();
			this.panel4 = new System.Windows.Forms.Panel();
			this.label13 = new System.Windows.Forms.Label();
			this.gridControl1 = new DevExpress.XtraGrid.GridControl();
			this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gridColumnXMMC = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.gridColumnJE = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.gridColumnDel = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repositoryItemHyperLinkEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit();
			this.label14 = new System.Windows.Forms.Label();
			this.richTextBoxYunsxx = new System.Windows.Forms.RichTextBox();
			this.panel5 = new System.Windows.Forms.Panel();
			this.label15 = new System.Windows.Forms.Label();
			this.labelHjje = new System.Windows.Forms.Label();
			this.label18 = new System.Windows.Forms.Label();
			this.comboBoxShuiL = new System.Windows.Forms.ComboBox();
			this.label20 = new System.Windows.Forms.Label();
			this.label21 = new System.Windows.Forms.Label();
			this.labelShuie = new System.Windows.Forms.Label();
			this.panel6 = new System.Windows.Forms.Panel();
			this.label22 = new System.Windows.Forms.Label();
			this.labelJiashj = new System.Windows.Forms.Label();
			this.label23 = new System.Windows.Forms.Label();
			this.labelJiashjXX = new System.Windows.Forms.Label();
			this.panel7 = new System.Windows.Forms.Panel();
			this.label19 = new System.Windows.Forms.Label();
			this.label29 = new System.Windows.Forms.Label();
			this.labelShuiwjgjdm = new System.Windows.Forms.Label();
			this.label25 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.panelBeiZ = new System.Windows.Forms.Panel();
			this.textBoxBeiz1 = new System.Windows.Forms.TextBox();
			this.textBoxBeiz2 = new System.Windows.Forms.TextBox();
			this.textBoxBeiz3 = new System.Windows.Forms.TextBox();
			this.textBoxBeiz4 = new System.Windows.Forms.TextBox();
			this.textBoxBeiz5 = new System.Windows.Forms.TextBox();
			this.panel8 = new System.Windows.Forms.Panel();
			this.label24 = new System.Windows.Forms.Label();
			this.comboBoxShoukr = new System.Windows.Forms.ComboBox();
			this.label26 = new System.Windows.Forms.Label();
			this.comboBoxFuhr = new System.Windows.Forms.ComboBox();
			this.label27 = new System.Windows.Forms.Label();
			this.labelKaipr = new System.Windows.Forms.Label();
			this.label28 = new System.Windows.Forms.Label();
			this.errorProviderMessage = new System.Windows.Forms.ErrorProvider();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.panel3.SuspendLayout();
			this.panel4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemHyperLinkEdit1)).BeginInit();
			this.panel5.SuspendLayout();
			this.panel6.SuspendLayout();
			this.panel7.SuspendLayout();
			this.panelBeiZ.SuspendLayout();
			this.panel8.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.SystemColors.Info;
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel1.Controls.Add(this.pictureBoxBz);
			this.panel1.Controls.Add(this.textBoxFapdm);
			this.panel1.Controls.Add(this.label16);
			this.panel1.Controls.Add(this.textBoxFaphm);
			this.panel1.Controls.Add(this.label17);
			this.panel1.Controls.Add(this.labelHangyfl);
			this.panel1.Controls.Add(this.labelKaiprq);
			this.panel1.Controls.Add(this.label3);
			this.panel1.Controls.Add(this.label2);
			this.panel1.Controls.Add(this.panel2);
			this.panel1.Controls.Add(this.labelHeader);
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(872, 630);
			this.panel1.TabIndex = 1;
			// 
			// pictureBoxBz
			// 
			this.pictureBoxBz.Image = this.imageList1.Images[0];
			this.pictureBoxBz.Location = new System.Drawing.Point(0, 466);
			this.pictureBoxBz.Name = "pictureBoxBz";
			this.pictureBoxBz.Size = new System.Drawing.Size(16, 16);
			this.pictureBoxBz.TabIndex = 38;
			this.pictureBoxBz.TabStop = false;
			this.pictureBoxBz.Click += new System.EventHandler(this.pictureBoxBz_Click);
			this.pictureBoxBz.MouseHover += new System.EventHandler(this.pictureBoxBz_MouseHover);
			this.pictureBoxBz.MouseLeave += new System.EventHandler(this.pictureBoxBz_MouseLeave);
			// 
			// textBoxFapdm
			// 
			this.textBoxFapdm.AutoSize = true;
			this.textBoxFapdm.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
			this.textBoxFapdm.ForeColor = System.Drawing.Color.Red;
			this.textBoxFapdm.Location = new System.Drawing.Point(750, 69);
			this.textBoxFapdm.Name = "textBoxFapdm";
			this.textBoxFapdm.Size = new System.Drawing.Size(46, 17);
			this.textBoxFapdm.TabIndex = 36;
			this.textBoxFapdm.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// label16
			// 
			this.label16.AutoSize = true;
			this.label16.Location = new System.Drawing.Point(683, 74);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(54, 17);
			this.label16.TabIndex = 34;
			this.label16.Text = "发票代码";
			this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textBoxFaphm
			// 
			this.textBoxFaphm.AutoSize = true;
			this.textBoxFaphm.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
			this.textBoxFaphm.ForeColor = System.Drawing.Color.Red;
			this.textBoxFaphm.Location = new System.Drawing.Point(748, 94);
			this.textBoxFaphm.Name = "textBoxFaphm";
			this.textBoxFaphm.Size = new System.Drawing.Size(92, 25);
			this.textBoxFaphm.TabIndex = 37;
			this.textBoxFaphm.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label17
			// 
			this.label17.AutoSize = true;
			this.label17.Location = new System.Drawing.Point(683, 99);
			this.label17.Name = "label17";
			this.label17.Size = new System.Drawing.Size(54, 17);
			this.label17.TabIndex = 35;
			this.label17.Text = "发票号码";
			this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelHangyfl
			// 
			this.labelHangyfl.Location = new System.Drawing.Point(352, 97);
			this.labelHangyfl.Name = "labelHangyfl";
			this.labelHangyfl.Size = new System.Drawing.Size(160, 16);
			this.labelHangyfl.TabIndex = 5;
			this.labelHangyfl.Text = "交通运输业";
			this.labelHangyfl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelKaiprq
			// 
			this.labelKaiprq.Location = new System.Drawing.Point(72, 97);
			this.labelKaiprq.Name = "labelKaiprq";
			this.labelKaiprq.Size = new System.Drawing.Size(116, 16);
			this.labelKaiprq.TabIndex = 4;
			this.labelKaiprq.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(288, 96);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(64, 18);
			this.label3.TabIndex = 3;
			this.label3.Text = "行业分类:";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(10, 97);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(64, 18);
			this.label2.TabIndex = 2;
			this.label2.Text = "开票日期:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// labelHeader
			// 
			this.labelHeader.Font = new System.Drawing.Font("仿宋", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
			this.labelHeader.Location = new System.Drawing.Point(219, 0);
			this.labelHeader.Name = "labelHeader";
			this.labelHeader.Size = new System.Drawing.Size(432, 96);
			this.labelHeader.TabIndex = 0;
			this.labelHeader.Text = "货 物 运 输 业 增 值 税 专 用 发 票";
			this.labelHeader.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// panel2
			// 
			this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel2.Controls.Add(this.panel8);
			this.panel2.Controls.Add(this.panel7);
			this.panel2.Controls.Add(this.panel6);
			this.panel2.Controls.Add(this.panel5);
			this.panel2.Controls.Add(this.panel4);
			this.panel2.Controls.Add(this.panel3);
			this.panel2.Location = new System.Drawing.Point(16, 124);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(840, 492);
			this.panel2.TabIndex = 1;
			// 
			// panel3
			// 
			this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel3.Controls.Add(this.label4);
			this.panel3.Controls.Add(this.comboBoxChengyr);
			this.panel3.Controls.Add(this.label9);
			this.panel3.Controls.Add(this.textBoxNsrsbm1);
			this.panel3.Controls.Add(this.label5);
			this.panel3.Controls.Add(this.comboBoxShijspf);
			this.panel3.Controls.Add(this.label10);
			this.panel3.Controls.Add(this.textBoxNsrsbm2);
			this.panel3.Controls.Add(this.label6);
			this.panel3.Controls.Add(this.comboBoxShouhr);
			this.panel3.Controls.Add(this.label11);
			this.panel3.Controls.Add(this.textBoxNsrsbm3);
			this.panel3.Controls.Add(this.label7);
			this.panel3.Controls.Add(this.comboBoxFahr);
			this.panel3.Controls.Add(this.label12);
			this.panel3.Controls.Add(this.textBoxNsrsbm4);
			this.panel3.Controls.Add(this.label8);
			this.panel3.Controls.Add(this.textBoxQiyd);
			this.panel3.Location = new System.Drawing.Point(0, 0);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(838, 124);
			this.panel3.TabIndex = 0;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(8, 6);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(136, 18);
			this.label4.TabIndex = 20;
			this.label4.Text = "承  运  人:";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// comboBoxChengyr
			// 
			this.comboBoxChengyr.Location = new System.Drawing.Point(144, 5);
			this.comboBoxChengyr.MaxLength = 200;
			this.comboBoxChengyr.Name = "comboBoxChengyr";
			this.comboBoxChengyr.Size = new System.Drawing.Size(376, 20);
			this.comboBoxChengyr.TabIndex = 1;
			this.comboBoxChengyr.Tag = "cyr";
			this.comboBoxChengyr.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ComboBox_KeyDown);
			this.comboBoxChengyr.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.comboBox_KeyPress);
			this.comboBoxChengyr.Leave += new System.EventHandler(this.ComboBox_Leave);
			this.comboBoxChengyr.Enter += new System.EventHandler(this.ComboBox_Enter);
			this.comboBoxChengyr.SelectionChangeCommitted += new System.EventHandler(this.ComboBox_SelectionChangeCommitted);
			this.comboBoxChengyr.TextChanged += new System.EventHandler(this.ComboBoxChengyr_TextChanged);
			// 
			// label9
			// 
			this.label9.Location = new System.Drawing.Point(544, 6);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(148, 18);
			this.label9.TabIndex = 21;
			this.label9.Text = "纳税人识别号（证件号）:";
			this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textBoxNsrsbm1
			// 
			this.textBoxNsrsbm1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textBoxNsrsbm1.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.textBoxNsrsbm1.Location = new System.Drawing.Point(692, 4);
			this.textBoxNsrsbm1.MaxLength = 20;
			this.textBoxNsrsbm1.Name = "textBoxNsrsbm1";
			this.textBoxNsrsbm1.Size = new System.Drawing.Size(128, 21);
			this.textBoxNsrsbm1.TabIndex = 2;
			this.textBoxNsrsbm1.Tag = "sbm1";
			this.textBoxNsrsbm1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBox_KeyDown);
			this.textBoxNsrsbm1.Leave += new System.EventHandler(this.TextBox_Leave);
			this.textBoxNsrsbm1.Enter += new System.EventHandler(this.TextBox_Enter);
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(8, 30);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(136, 18);
			this.label5.TabIndex = 22;
			this.label5.Text = "实际受票方:";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// comboBoxShijspf
			// 
			this.comboBoxShijspf.Location = new System.Drawing.Point(144, 29);
			this.comboBoxShijspf.MaxLength = 200;
			this.comboBoxShijspf.Name = "comboBoxShijspf";
			this.comboBoxShijspf.Size = new System.Drawing.Size(376, 20);
			this.comboBoxShijspf.TabIndex = 3;
			this.comboBoxShijspf.Tag = "spf";
			this.comboBoxShijspf.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ComboBox_KeyDown);
			this.comboBoxShijspf.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.comboBox_KeyPress);
			this.comboBoxShijspf.Leave += new System.EventHandler(this.ComboBox_Leave);
			this.comboBoxShijspf.Enter += new System.EventHandler(this.ComboBox_Enter);
			this.comboBoxShijspf.SelectionChangeCommitted += new System.EventHandler(this.ComboBoxShijspf_SelectionChangeCommitted);
			this.comboBoxShijspf.TextChanged += new System.EventHandler(this.ComboBoxShijspf_TextChanged);
			// 
			// label10
			// 
			this.label10.Location = new System.Drawing.Point(544, 30);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(148, 18);
			this.label10.TabIndex = 23;
			this.label10.Text = "纳税人识别号（证件号）:";
			this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textBoxNsrsbm2
			// 
			this.textBoxNsrsbm2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textBoxNsrsbm2.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.textBoxNsrsbm2.Location = new System.Drawing.Point(692, 28);
			this.textBoxNsrsbm2.MaxLength = 20;
			this.textBoxNsrsbm2.Name = "textBoxNsrsbm2";
			this.textBoxNsrsbm2.Size = new System.Drawing.Size(128, 21);
			this.textBoxNsrsbm2.TabIndex = 4;
			this.textBoxNsrsbm2.Tag = "sbm2";
			this.textBoxNsrsbm2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBox_KeyDown);
			this.textBoxNsrsbm2.Leave += new System.EventHandler(this.TextBox_Leave);
			this.textBoxNsrsbm2.Enter += new System.EventHandler(this.TextBox_Enter);
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(8, 54);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(136, 18);
			this.label6.TabIndex = 24;
			this.label6.Text = "收  货  人:";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// comboBoxShouhr
			// 
			this.comboBoxShouhr.Location = new System.Drawing.Point(144, 53);
			this.comboBoxShouhr.MaxLength = 200;
			this.comboBoxShouhr.Name = "comboBoxShouhr";
			this.comboBoxShouhr.Size = new System.Drawing.Size(376, 20);
			this.comboBoxShouhr.TabIndex = 5;
			this.comboBoxShouhr.Tag = "shr";
			this.comboBoxShouhr.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ComboBox_KeyDown);
			this.comboBoxShouhr.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.comboBox_KeyPress);
			this.comboBoxShouhr.Leave += new System.EventHandler(this.ComboBox_Leave);
			this.comboBoxShouhr.Enter += new System.EventHandler(this.ComboBox_Enter);
			this.comboBoxShouhr.SelectionChangeCommitted += new System.EventHandler(this.ComboBoxShouhr_SelectionChanageCommitted);
			this.comboBoxShouhr.TextChanged += new System.EventHandler(this.ComboBoxShouhr_TextChanged);
			// 
			// label11
			// 
			this.label11.Location = new System.Drawing.Point(544, 54);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(148, 18);
			this.label11.TabIndex = 25;
			this.label11.Text = "纳税人识别号（证件号）:";
			this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textBoxNsrsbm3
			// 
			this.textBoxNsrsbm3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textBoxNsrsbm3.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.textBoxNsrsbm3.Location = new System.Drawing.Point(692, 52);
			this.textBoxNsrsbm3.MaxLength = 20;
			this.textBoxNsrsbm3.Name = "textBoxNsrsbm3";
			this.textBoxNsrsbm3.Size = new System.Drawing.Size(128, 21);
			this.textBoxNsrsbm3.TabIndex = 6;
			this.textBoxNsrsbm3.Tag = "sbm3";
			this.textBoxNsrsbm3.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBox_KeyDown);
			this.textBoxNsrsbm3.Leave += new System.EventHandler(this.TextBox_Leave);
			this.textBoxNsrsbm3.Enter += new System.EventHandler(this.TextBox_Enter);
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(8, 78);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(136, 18);
			this.label7.TabIndex = 26;
			this.label7.Text = "发  货  人:";
			this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// comboBoxFahr
			// 
			this.comboBoxFahr.Location = new System.Drawing.Point(144, 77);
			this.comboBoxFahr.MaxLength = 200;
			this.comboBoxFahr.Name = "comboBoxFahr";
			this.comboBoxFahr.Size = new System.Drawing.Size(376, 20);
			this.comboBoxFahr.TabIndex = 7;
			this.comboBoxFahr.Tag = "fhr";
			this.comboBoxFahr.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ComboBox_KeyDown);
			this.comboBoxFahr.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.comboBox_KeyPress);
			this.comboBoxFahr.Leave += new System.EventHandler(this.ComboBox_Leave);
			this.comboBoxFahr.Enter += new System.EventHandler(this.ComboBox_Enter);
			this.comboBoxFahr.SelectionChangeCommitted += new System.EventHandler(this.ComboBoxFahr_SelectionChangeCommitted);
			this.comboBoxFahr.TextChanged += new System.EventHandler(this.ComboBoxFahr_TextChanged);
			// 
			// label12
			// 
			this.label12.Location = new System.Drawing.Point(544, 78);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(148, 18);
			this.label12.TabIndex = 27;
			this.label12.Text = "纳税人识别号（证件号）:";
			this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textBoxNsrsbm4
			// 
			this.textBoxNsrsbm4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textBoxNsrsbm4.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.textBoxNsrsbm4.Location = new System.Drawing.Point(692, 76);
			this.textBoxNsrsbm4.MaxLength = 20;
			this.textBoxNsrsbm4.Name = "textBoxNsrsbm4";
			this.textBoxNsrsbm4.Size = new System.Drawing.Size(128, 21);
			this.textBoxNsrsbm4.TabIndex = 8;
			this.textBoxNsrsbm4.Tag = "sbm4";
			this.textBoxNsrsbm4.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBox_KeyDown);
			this.textBoxNsrsbm4.Leave += new System.EventHandler(this.TextBox_Leave);
			this.textBoxNsrsbm4.Enter += new System.EventHandler(this.TextBox_Enter);
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(8, 102);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(136, 18);
			this.label8.TabIndex = 28;
			this.label8.Text = "起运地、经由、到达地:";
			this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textBoxQiyd
			// 
			this.textBoxQiyd.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textBoxQiyd.Location = new System.Drawing.Point(144, 100);
			this.textBoxQiyd.MaxLength = 200;
			this.textBoxQiyd.Name = "textBoxQiyd";
			this.textBoxQiyd.Size = new System.Drawing.Size(676, 21);
			this.textBoxQiyd.TabIndex = 9;
			this.textBoxQiyd.Tag = "ralnevio";
			this.textBoxQiyd.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBox_KeyDown);
			this.textBoxQiyd.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
			this.textBoxQiyd.Leave += new System.EventHandler(this.textBoxQiyd_Leave);
			this.textBoxQiyd.Enter += new System.EventHandler(this.textBoxQiyd_Enter);
			this.textBoxQiyd.TextChanged += new System.EventHandler(this.textBoxQiyd_TextChanged);
			// 
			// panel4
			// 
			this.panel4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel4.Controls.Add(this.label13);
			this.panel4.Controls.Add(this.gridControl1);
			this.panel4.Controls.Add(this.label14);
			this.panel4.Controls.Add(this.richTextBoxYunsxx);
			this.panel4.Location = new System.Drawing.Point(0, 122);
			this.panel4.Name = "panel4";
			this.panel4.Size = new System.Drawing.Size(838, 170);
			this.panel4.TabIndex = 1;
			// 
			// label13
			// 
			this.label13.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
			this.label13.Location = new System.Drawing.Point(0, 0);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(24, 168);
			this.label13.TabIndex = 3;
			this.label13.Text = "费用项目及金额";
			this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// gridControl1
			// 
			this.gridControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
			this.gridControl1.Location = new System.Drawing.Point(24, 0);
			this.gridControl1.MainView = this.gridView1;
			this.gridControl1.Name = "gridControl1";
			this.gridControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
			this.repositoryItemComboBox1,
			this.repositoryItemTextEdit1,
			this.repositoryItemHyperLinkEdit1});
			this.gridControl1.Size = new System.Drawing.Size(400, 168);
			this.gridControl1.TabIndex = 0;
			this.gridControl1.Text = "gridControl1";
			// 
			// gridView1
			// 
			this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
			this.gridColumnXMMC,
			this.gridColumnJE,
			this.gridColumnDel});
			this.gridView1.IndicatorWidth = 20;
			this.gridView1.Name = "gridView1";
			this.gridView1.OptionsNavigation.EnterMoveNextColumn = true;
			this.gridView1.OptionsNavigation.UseTabKey = false;
			this.gridView1.OptionsView.ShowGroupPanel = false;
			this.gridView1.OptionsView.ShowNewItemRow = true;
			this.gridView1.InitNewRow += new DevExpress.Data.InitNewRowEventHandler(this.gridView1_InitNewRow);
			this.gridView1.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.gridView1_CustomDrawRowIndicator);
			this.gridView1.InvalidRowException += new DevExpress.XtraGrid.Views.Base.InvalidRowExceptionEventHandler(this.gridView1_InvalidRowException);
			this.gridView1.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.gridView1_ValidatingEditor);
			this.gridView1.BeforeLeaveRow += new DevExpress.XtraGrid.Views.Base.RowAllowEventHandler(this.gridView1_BeforeLeaveRow);
			this.gridView1.ValidateRow += new DevExpress.XtraGrid.Views.Base.ValidateRowEventHandler(this.gridView1_ValidateRow);
			this.gridView1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.GridView_KeyDown);
			// 
			// gridColumnXMMC
			// 
			this.gridColumnXMMC.Caption = "项  目";
			this.gridColumnXMMC.ColumnEdit = this.repositoryItemComboBox1;
			this.gridColumnXMMC.FieldName = "XMMC";
			this.gridColumnXMMC.Name = "gridColumnXMMC";
			this.gridColumnXMMC.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)(136));
			this.gridColumnXMMC.VisibleIndex = 0;
			this.gridColumnXMMC.Width = 220;
			// 
			// repositoryItemComboBox1
			// 
			this.repositoryItemComboBox1.AutoHeight = false;
			this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.repositoryItemComboBox1.MaxLength = 60;
			this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
			this.repositoryItemComboBox1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.repositoryItemComboBox1_KeyPress);
			this.repositoryItemComboBox1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.repositoryItemComboBox1_KeyDown);
			this.repositoryItemComboBox1.SelectedIndexChanged += new System.EventHandler(this.repositoryItemComboBox1_SelectedIndexChanged);
			// 
			// gridColumnJE
			// 
			this.gridColumnJE.Caption = "金  额";
			this.gridColumnJE.ColumnEdit = this.repositoryItemTextEdit1;
			this.gridColumnJE.DisplayFormat.FormatString = "n2";
			this.gridColumnJE.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.gridColumnJE.FieldName = "JE";
			this.gridColumnJE.Name = "gridColumnJE";
			this.gridColumnJE.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)(136));
			this.gridColumnJE.VisibleIndex = 1;
			this.gridColumnJE.Width = 110;
			// 
			// repositoryItemTextEdit1
			// 
			this.repositoryItemTextEdit1.AutoHeight = false;
			this.repositoryItemTextEdit1.MaxLength = 16;
			this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
			this.repositoryItemTextEdit1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.repositoryItemTextEdit_KeyPress);
			this.repositoryItemTextEdit1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.repositoryItemTextEdit1_KeyDown);
			// 
			// gridColumnDel
			// 
			this.gridColumnDel.ColumnEdit = this.repositoryItemHyperLinkEdit1;
			this.gridColumnDel.FieldName = "DEL";
			this.gridColumnDel.Name = "gridColumnDel";
			this.gridColumnDel.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)(192));
			this.gridColumnDel.VisibleIndex = 2;
			this.gridColumnDel.Width = 45;
			// 
			// repositoryItemHyperLinkEdit1
			// 
			this.repositoryItemHyperLinkEdit1.AutoHeight = false;
			this.repositoryItemHyperLinkEdit1.Caption = "  删除";
			this.repositoryItemHyperLinkEdit1.Name = "repositoryItemHyperLinkEdit1";
			this.repositoryItemHyperLinkEdit1.Click += new System.EventHandler(this.reositoryItemHyperLinkEdit1_Click);
			// 
			// label14
			// 
			this.label14.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
			this.label14.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label14.Location = new System.Drawing.Point(424, -1);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(24, 170);
			this.label14.TabIndex = 4;
			this.label14.Text = "运输货物信息";
			this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// richTextBoxYunsxx
			// 
			this.richTextBoxYunsxx.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
			this.richTextBoxYunsxx.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.richTextBoxYunsxx.Location = new System.Drawing.Point(452, 4);
			this.richTextBoxYunsxx.MaxLength = 200;
			this.richTextBoxYunsxx.Name = "richTextBoxYunsxx";
			this.richTextBoxYunsxx.Size = new System.Drawing.Size(380, 160);
			this.richTextBoxYunsxx.TabIndex = 1;
			this.richTextBoxYunsxx.Text = "";
			this.richTextBoxYunsxx.Enter += new System.EventHandler(this.richTextBoxYunsxx_Enter);
			this.richTextBoxYunsxx.Leave += new System.EventHandler(this.richTextBoxYunsxx_Leave);
			this.richTextBoxYunsxx.TextChanged += new System.EventHandler(this.richTextBoxYunsxx_TextChanged);
			// 
			// panel5
			// 
			this.panel5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel5.Controls.Add(this.label15);
			this.panel5.Controls.Add(this.labelHjje);
			this.panel5.Controls.Add(this.label18);
			this.panel5.Controls.Add(this.comboBoxShuiL);
			this.panel5.Controls.Add(this.label20);
			this.panel5.Controls.Add(this.label21);
			this.panel5.Controls.Add(this.labelShuie);
			this.panel5.Location = new System.Drawing.Point(0, 290);
			this.panel5.Name = "panel5";
			this.panel5.Size = new System.Drawing.Size(838, 28);
			this.panel5.TabIndex = 2;
			// 
			// label15
			// 
			this.label15.Location = new System.Drawing.Point(8, 5);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(64, 18);
			this.label15.TabIndex = 1;
			this.label15.Text = "合计金额:";
			this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelHjje
			// 
			this.labelHjje.Location = new System.Drawing.Point(72, 5);
			this.labelHjje.Name = "labelHjje";
			this.labelHjje.Size = new System.Drawing.Size(200, 18);
			this.labelHjje.TabIndex = 2;
			this.labelHjje.Text = "￥0.00";
			this.labelHjje.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label18
			// 
			this.label18.Location = new System.Drawing.Point(320, 5);
			this.label18.Name = "label18";
			this.label18.Size = new System.Drawing.Size(40, 18);
			this.label18.TabIndex = 3;
			this.label18.Text = "税率:";
			this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// comboBoxShuiL
			// 
			this.comboBoxShuiL.Items.AddRange(new object[] {
			"11",
			"3",
			"0"});
			this.comboBoxShuiL.Location = new System.Drawing.Point(360, 4);
			this.comboBoxShuiL.MaxLength = 5;
			this.comboBoxShuiL.Name = "comboBoxShuiL";
			this.comboBoxShuiL.Size = new System.Drawing.Size(48, 20);
			this.comboBoxShuiL.TabIndex = 0;
			this.comboBoxShuiL.Text = "11";
			this.comboBoxShuiL.SelectionChangeCommitted += new System.EventHandler(this.comboBoxShuiL_SelectionChangeCommitted);
			this.comboBoxShuiL.Leave += new System.EventHandler(this.comboBoxShuiL_SelectionChangeCommitted);
			// 
			// label20
			// 
			this.label20.Location = new System.Drawing.Point(410, 5);
			this.label20.Name = "label20";
			this.label20.Size = new System.Drawing.Size(16, 18);
			this.label20.TabIndex = 4;
			this.label20.Text = "%";
			this.label20.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label21
			// 
			this.label21.Location = new System.Drawing.Point(560, 5);
			this.label21.Name = "label21";
			this.label21.Size = new System.Drawing.Size(40, 18);
			this.label21.TabIndex = 5;
			this.label21.Text = "税额:";
			this.label21.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelShuie
			// 
			this.labelShuie.Location = new System.Drawing.Point(600, 5);
			this.labelShuie.Name = "labelShuie";
			this.labelShuie.Size = new System.Drawing.Size(200, 18);
			this.labelShuie.TabIndex = 6;
			this.labelShuie.Text = "0.00";
			this.labelShuie.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// panel6
			// 
			this.panel6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel6.Controls.Add(this.label22);
			this.panel6.Controls.Add(this.labelJiashj);
			this.panel6.Controls.Add(this.label23);
			this.panel6.Controls.Add(this.labelJiashjXX);
			this.panel6.Location = new System.Drawing.Point(0, 316);
			this.panel6.Name = "panel6";
			this.panel6.Size = new System.Drawing.Size(838, 28);
			this.panel6.TabIndex = 3;
			// 
			// label22
			// 
			this.label22.Location = new System.Drawing.Point(8, 5);
			this.label22.Name = "label22";
			this.label22.Size = new System.Drawing.Size(120, 18);
			this.label22.TabIndex = 1;
			this.label22.Text = "价税合计（大写）:";
			this.label22.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelJiashj
			// 
			this.labelJiashj.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
			this.labelJiashj.Location = new System.Drawing.Point(128, 2);
			this.labelJiashj.Name = "labelJiashj";
			this.labelJiashj.Size = new System.Drawing.Size(460, 23);
			this.labelJiashj.TabIndex = 2;
			this.labelJiashj.Text = "ⓧ零元整";
			this.labelJiashj.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label23
			// 
			this.label23.Location = new System.Drawing.Point(600, 5);
			this.label23.Name = "label23";
			this.label23.Size = new System.Drawing.Size(60, 18);
			this.label23.TabIndex = 3;
			this.label23.Text = "（小写）:";
			this.label23.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelJiashjXX
			// 
			this.labelJiashjXX.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
			this.labelJiashjXX.Location = new System.Drawing.Point(660, 2);
			this.labelJiashjXX.Name = "labelJiashjXX";
			this.labelJiashjXX.Size = new System.Drawing.Size(170, 23);
			this.labelJiashjXX.TabIndex = 4;
			this.labelJiashjXX.Text = "￥0.00";
			this.labelJiashjXX.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// panel7
			// 
			this.panel7.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel7.Controls.Add(this.label19);
			this.panel7.Controls.Add(this.label29);
			this.panel7.Controls.Add(this.labelShuiwjgjdm);
			this.panel7.Controls.Add(this.label25);
			this.panel7.Controls.Add(this.label1);
			this.panel7.Controls.Add(this.panelBeiZ);
			this.panel7.Location = new System.Drawing.Point(0, 342);
			this.panel7.Name = "panel7";
			this.panel7.Size = new System.Drawing.Size(838, 122);
			this.panel7.TabIndex = 4;
			// 
			// label19
			// 
			this.label19.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
			this.label19.Location = new System.Drawing.Point(0, 0);
			this.label19.Name = "label19";
			this.label19.Size = new System.Drawing.Size(24, 120);
			this.label19.TabIndex = 1;
			this.label19.Text = "主管税务机关及代码";
			this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label29
			// 
			this.label29.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
			this.label29.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label29.Location = new System.Drawing.Point(24, 0);
			this.label29.Name = "label29";
			this.label29.Size = new System.Drawing.Size(1, 122);
			this.label29.TabIndex = 2;
			// 
			// labelShuiwjgjdm
			// 
			this.labelShuiwjgjdm.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
			this.labelShuiwjgjdm.Location = new System.Drawing.Point(38, 4);
			this.labelShuiwjgjdm.Name = "labelShuiwjgjdm";
			this.labelShuiwjgjdm.Size = new System.Drawing.Size(200, 112);
			this.labelShuiwjgjdm.TabIndex = 3;
			this.labelShuiwjgjdm.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label25
			// 
			this.label25.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
			this.label25.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label25.Location = new System.Drawing.Point(244, -1);
			this.label25.Name = "label25";
			this.label25.Size = new System.Drawing.Size(40, 122);
			this.label25.TabIndex = 4;
			this.label25.Text = "备注";
			this.label25.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
			this.label1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label1.Location = new System.Drawing.Point(284, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(1, 122);
			this.label1.TabIndex = 5;
			// 
			// panelBeiZ
			// 
			this.panelBeiZ.Controls.Add(this.textBoxBeiz1);
			this.panelBeiZ.Controls.Add(this.textBoxBeiz2);
			this.panelBeiZ.Controls.Add(this.textBoxBeiz3);
			this.panelBeiZ.Controls.Add(this.textBoxBeiz4);
			this.panelBeiZ.Controls.Add(this.textBoxBeiz5);
			this.panelBeiZ.Dock = System.Windows.Forms.DockStyle.Right;
			this.panelBeiZ.Location = new System.Drawing.Point(316, 0);
			this.panelBeiZ.Name = "panelBeiZ";
			this.panelBeiZ.Size = new System.Drawing.Size(520, 120);
			this.panelBeiZ.TabIndex = 0;
			// 
			// textBoxBeiz1
			// 
			this.textBoxBeiz1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBoxBeiz1.Location = new System.Drawing.Point(8, 7);
			this.textBoxBeiz1.MaxLength = 52;
			this.textBoxBeiz1.Name = "textBoxBeiz1";
			this.textBoxBeiz1.Size = new System.Drawing.Size(500, 14);
			this.textBoxBeiz1.TabIndex = 11;
			this.textBoxBeiz1.Tag = "bz1";
			this.textBoxBeiz1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBox_KeyDown);
			this.textBoxBeiz1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
			this.textBoxBeiz1.TextChanged += new System.EventHandler(this.textBoxBeiz_TextChanged);
			this.textBoxBeiz1.Leave += new System.EventHandler(this.TextBox_Leave);
			this.textBoxBeiz1.Enter += new System.EventHandler(this.TextBox_Enter);
			// 
			// textBoxBeiz2
			// 
			this.textBoxBeiz2.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBoxBeiz2.Location = new System.Drawing.Point(8, 30);
			this.textBoxBeiz2.MaxLength = 52;
			this.textBoxBeiz2.Name = "textBoxBeiz2";
			this.textBoxBeiz2.Size = new System.Drawing.Size(500, 14);
			this.textBoxBeiz2.TabIndex = 12;
			this.textBoxBeiz2.Tag = "bz2";
			this.textBoxBeiz2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBox_KeyDown);
			this.textBoxBeiz2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
			this.textBoxBeiz2.TextChanged += new System.EventHandler(this.textBoxBeiz_TextChanged);
			this.textBoxBeiz2.Leave += new System.EventHandler(this.TextBox_Leave);
			this.textBoxBeiz2.Enter += new System.EventHandler(this.TextBox_Enter);
			// 
			// textBoxBeiz3
			// 
			this.textBoxBeiz3.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBoxBeiz3.Location = new System.Drawing.Point(8, 53);
			this.textBoxBeiz3.MaxLength = 52;
			this.textBoxBeiz3.Name = "textBoxBeiz3";
			this.textBoxBeiz3.Size = new System.Drawing.Size(500, 14);
			this.textBoxBeiz3.TabIndex = 13;
			this.textBoxBeiz3.Tag = "bz3";
			this.textBoxBeiz3.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBox_KeyDown);
			this.textBoxBeiz3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
			this.textBoxBeiz3.TextChanged += new System.EventHandler(this.textBoxBeiz_TextChanged);
			this.textBoxBeiz3.Leave += new System.EventHandler(this.TextBox_Leave);
			this.textBoxBeiz3.Enter += new System.EventHandler(this.TextBox_Enter);
			// 
			// textBoxBeiz4
			// 
			this.textBoxBeiz4.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBoxBeiz4.Location = new System.Drawing.Point(8, 76);
			this.textBoxBeiz4.MaxLength = 52;
			this.textBoxBeiz4.Name = "textBoxBeiz4";
			this.textBoxBeiz4.Size = new System.Drawing.Size(500, 14);
			this.textBoxBeiz4.TabIndex = 14;
			this.textBoxBeiz4.Tag = "bz4";
			this.textBoxBeiz4.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBox_KeyDown);
			this.textBoxBeiz4.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
			this.textBoxBeiz4.TextChanged += new System.EventHandler(this.textBoxBeiz_TextChanged);
			this.textBoxBeiz4.Leave += new System.EventHandler(this.TextBox_Leave);
			this.textBoxBeiz4.Enter += new System.EventHandler(this.TextBox_Enter);
			// 
			// textBoxBeiz5
			// 
			this.textBoxBeiz5.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBoxBeiz5.Location = new System.Drawing.Point(8, 99);
			this.textBoxBeiz5.MaxLength = 52;
			this.textBoxBeiz5.Name = "textBoxBeiz5";
			this.textBoxBeiz5.Size = new System.Drawing.Size(500, 14);
			this.textBoxBeiz5.TabIndex = 15;
			this.textBoxBeiz5.Tag = "bz5";
			this.textBoxBeiz5.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBox_KeyDown);
			this.textBoxBeiz5.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
			this.textBoxBeiz5.TextChanged += new System.EventHandler(this.textBoxBeiz_TextChanged);
			this.textBoxBeiz5.Leave += new System.EventHandler(this.TextBox_Leave);
			this.textBoxBeiz5.Enter += new System.EventHandler(this.TextBox_Enter);
			// 
			// panel8
			// 
			this.panel8.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel8.Controls.Add(this.label24);
			this.panel8.Controls.Add(this.comboBoxShoukr);
			this.panel8.Controls.Add(this.label26);
			this.panel8.Controls.Add(this.comboBoxFuhr);
			this.panel8.Controls.Add(this.label27);
			this.panel8.Controls.Add(this.labelKaipr);
			this.panel8.Controls.Add(this.label28);
			this.panel8.Location = new System.Drawing.Point(0, 462);
			this.panel8.Name = "panel8";
			this.panel8.Size = new System.Drawing.Size(838, 28);
			this.panel8.TabIndex = 5;
			// 
			// label24
			// 
			this.label24.Location = new System.Drawing.Point(8, 5);
			this.label24.Name = "label24";
			this.label24.Size = new System.Drawing.Size(56, 18);
			this.label24.TabIndex = 3;
			this.label24.Text = "收款人:";
			this.label24.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// comboBoxShoukr
			// 
			this.comboBoxShoukr.Location = new System.Drawing.Point(64, 4);
			this.comboBoxShoukr.MaxLength = 10;
			this.comboBoxShoukr.Name = "comboBoxShoukr";
			this.comboBoxShoukr.Size = new System.Drawing.Size(120, 20);
			this.comboBoxShoukr.TabIndex = 0;
			this.comboBoxShoukr.Tag = "skr";
			this.comboBoxShoukr.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ComboBox_KeyDown);
			this.comboBoxShoukr.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.comboBox_KeyPress);
			this.comboBoxShoukr.TextChanged += new System.EventHandler(this.comboBoxShoukr_TextChanged);
			this.comboBoxShoukr.Leave += new System.EventHandler(this.ComboBox_Leave);
			this.comboBoxShoukr.Enter += new System.EventHandler(this.ComboBox_Enter);
			// 
			// label26
			// 
			this.label26.Location = new System.Drawing.Point(208, 5);
			this.label26.Name = "label26";
			this.label26.Size = new System.Drawing.Size(56, 18);
			this.label26.TabIndex = 4;
			this.label26.Text = "复核人:";
			this.label26.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// comboBoxFuhr
			// 
			this.comboBoxFuhr.Location = new System.Drawing.Point(264, 4);
			this.comboBoxFuhr.MaxLength = 10;
			this.comboBoxFuhr.Name = "comboBoxFuhr";
			this.comboBoxFuhr.Size = new System.Drawing.Size(120, 20);
			this.comboBoxFuhr.TabIndex = 1;
			this.comboBoxFuhr.Tag = "cmbfhr";
			this.comboBoxFuhr.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ComboBox_KeyDown);
			this.comboBoxFuhr.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.comboBox_KeyPress);
			this.comboBoxFuhr.TextChanged += new System.EventHandler(this.comboBoxFuhr_TextChanged);
			this.comboBoxFuhr.Leave += new System.EventHandler(this.ComboBox_Leave);
			this.comboBoxFuhr.Enter += new System.EventHandler(this.ComboBox_Enter);
			// 
			// label27
			// 
			this.label27.Location = new System.Drawing.Point(408, 5);
			this.label27.Name = "label27";
			this.label27.Size = new System.Drawing.Size(56, 18);
			this.label27.TabIndex = 5;
			this.label27.Text = "开票人:";
			this.label27.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelKaipr
			// 
			this.labelKaipr.Location = new System.Drawing.Point(464, 5);
			this.labelKaipr.Name = "labelKaipr";
			this.labelKaipr.Size = new System.Drawing.Size(100, 18);
			this.labelKaipr.TabIndex = 6;
			this.labelKaipr.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label28
			// 
			this.label28.Location = new System.Drawing.Point(620, 5);
			this.label28.Name = "label28";
			this.label28.Size = new System.Drawing.Size(100, 18);
			this.label28.TabIndex = 7;
			this.label28.Text = "承运人（章）";
			this.label28.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// errorProviderMessage
			// 
			this.errorProviderMessage.ContainerControl = this;
			// 
			// UserControlInvoiceJTYSY
			// 
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.panel1);
			this.Name = "UserControlInvoiceJTYSY";
			this.Size = new System.Drawing.Size(876, 634);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.panel2.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.panel3.PerformLayout();
			this.panel4.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemHyperLinkEdit1)).EndInit();
			this.panel5.ResumeLayout(false);
			this.panel6.ResumeLayout(false);
			this.panel7.ResumeLayout(false);
			this.panelBeiZ.ResumeLayout(false);
			this.panelBeiZ.PerformLayout();
			this.panel8.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
