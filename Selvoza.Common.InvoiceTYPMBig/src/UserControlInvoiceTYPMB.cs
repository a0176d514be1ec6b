/*
 * Edits, checks, serialises to XML and prints one general machine-printed invoice inside a
 * WinForms control. The constructor builds dataTable, binds it to the grid and may switch to
 * purchasing mode, after which the host calls the Set* methods to fill pick lists or to restore an
 * invoice from XML or from a stored row. Grid and field events keep the total labels, INVOICE_JE,
 * ITEM_ROWS and NeedSave in step while the user types. CheckingInvoiceData validates the header
 * and items, and GetInvoiceUIInfos writes them out as XML. SetInvoiceData draws the page from
 * coordinates that are reloaded from an embedded XML resource on every call, then shifted by
 * ChangePosition for wrapped names and by ReCountPrintBeiZHeigh when the remarks are collapsed.
 * NeedPromptOnClose compares dataTable with originalDataTable, a baseline that is reset on load,
 * on sync and on clearing.
 */
namespace Selvoza.Common.InvoiceTYPMBig {
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Data;
	using System.Xml;
	using System.Text;
	using System.Reflection;
	using System.IO;
	using DevExpress.XtraEditors.Repository;
	using DevExpress.XtraGrid.Columns;
	using DevExpress.XtraGrid.Views.Grid;
	using Selvoza.Common.App.Entities;
	using Selvoza.Common.App.Util;
	using Selvoza.Lib;
	using Selvoza.Common;
	using DevExpress.XtraEditors;
	using DevExpress.XtraGrid.Views.Base;

    /// <summary>
    /// Invoice editor and printer for the general machine-printed form. It keeps the grid, total
    /// labels and print layout in step.
    /// </summary>
    public class UserControlInvoiceTYPMB : Selvoza.Common.UserControlInvioce
    {
		#region UI输入控件
		/// <summary>
		/// Plain grey backdrop placed behind panel1, which holds every visible element of the
		/// invoice form.
		/// </summary>
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Panel panel4;
		private System.Windows.Forms.Panel panel5;
		private System.Windows.Forms.Panel panel6;
		private System.Windows.Forms.Panel panel7;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label labelKaiprq;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		/// <summary>
		/// Payer name. Typing looks up the ID through ClientIsExistedByMC, and leaving the box
		/// reflows the printed layout for a wrapped name.
		/// </summary>
		private ComboBoxEx comboBoxFukdwmc;
		private System.Windows.Forms.Label label6;
		/// <summary>
		/// Payer identification number. It is filled from the chosen client and checked by
		/// InvoiceDataVerification both when focus leaves and in CheckingInvoiceData.
		/// </summary>
		private Selvoza.Common.NsrsbmEditBox textBoxNsrsbm1;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.Label label21;
		private System.Windows.Forms.Label label22;
		/// <summary>
		/// Item grid. Its data source is dataTable, so row handles below dataTable.Rows.Count
		/// address stored rows directly.
		/// </summary>
		private DevExpress.XtraGrid.GridControl gridControl1;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnXMMC;
		/// <summary>
		/// Editor for the item-name column. SetItemInfos fills its list, and choosing an entry
		/// copies that item's unit and price into the row.
		/// </summary>
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnJLDW;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnSL;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit2;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnDJ;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit3;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnJE;
		/// <summary>
		/// Read-only editor for the amount column, because gridView1_ValidateRow computes the
		/// amount from quantity and price.
		/// </summary>
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit4;
		/// <summary>
		/// Delete-link column. DisabledUIInputControl hides it by setting VisibleIndex to -1.
		/// </summary>
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnDel;
		private DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit repositoryItemHyperLinkEdit1;
		/// <summary> 
		/// 必需的设计器变量
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Figure total, always written with a one-character "￥" prefix. GetInvoiceUIInfos strips
		/// exactly one character before parsing, so the prefix must stay a single character.
		/// </summary>
		private System.Windows.Forms.Label labelHjrmbXX;
		/// <summary>
		/// Total in capital words, prefixed with "ⓧ" and, for refunds, with 负.
		/// </summary>
		private System.Windows.Forms.Label labelHjrmbDX;
		#endregion
		#region GDI+打印参数

		/// <summary>
		/// Printed page width and height. Nothing else in this file reads them.
		/// </summary>
		private float pageWidth = 241f;
		private float pageHeight = 177.8f;
		/// <summary>
		/// Horizontal length of every full-width separator line, measured from leftMargin.
		/// </summary>
		protected float printWidth = 200f;
		/// <summary>
		/// These four margins come from the print config, and the left and top ones also include
		/// the printer offsets from Manager.
		/// </summary>
		private float leftMargin;
		private float topMargin;
		private float rightMargin;
		private float bottomMargin;
		/// <summary>
		/// Each print element has a Top, Left, Heigh and Width group. Top and Left already include
		/// the margins, while Width and Heigh are taken from the config as they stand.
		/// </summary>
		private float kaiprqTop;
		private float kaiprqLeft;
		private float kaiprqHeigh;
		private float kaiprqWidth;
		private float hangylbTop;
		private float hangylbLeft;
		private float hangylbHeigh;
		private float hangylbWidth;
		private float fukdwmcTop;
		private float fukdwmcLeft;
		private float fukdwmcHeigh;
		private float fukdwmcWidth;
		/// <summary>
		/// Payee name position. It moves down when the payer name wraps onto extra rows.
		/// </summary>
		private float shoukdwmcTop;
		private float shoukdwmcLeft;
		private float shoukdwmcHeigh;
		private float shoukdwmcWidth;
		private float nsrsbm1Top;
		private float nsrsbm1Left;
		private float nsrsbm1Heigh;
		private float nsrsbm1Width;
		/// <summary>
		/// Payee ID position. It moves together with shoukdwmcTop whenever ChangePosition handles
		/// the payer.
		/// </summary>
		private float nsrsbm2Top;
		private float nsrsbm2Left;
		private float nsrsbm2Heigh;
		private float nsrsbm2Width;
		/// <summary>
		/// Item-name column. Its height also decides how many item rows fit, both through
		/// CountItemRows and through the stop test in PrintFeiyxmjJe.
		/// </summary>
		private float xiangmmcTop;
		private float xiangmmcLeft;
		private float xiangmmcHeigh;
		private float xiangmmcWidth;
		private float danwTop;
		private float danwLeft;
		private float danwHeigh;
		private float danwWidth;
		private float shulTop;
		private float shulLeft;
		private float shulHeigh;
		private float shulWidth;
		private float danjTop;
		private float danjLeft;
		private float danjHeigh;
		private float danjWidth;
		/// <summary>
		/// The five column groups from xiangmmc to jine shift and shrink together, so their Top and
		/// Heigh values must stay equal across the group.
		/// </summary>
		private float jineTop;
		private float jineLeft;
		private float jineHeigh;
		private float jineWidth;
		/// <summary>
		/// Capital-words total position. The figure total below reuses the width of this row's
		/// caption as its horizontal offset.
		/// </summary>
		private float hejrmbDXTop;
		private float hejrmbDXLeft;
		private float hejrmbDXHeigh;
		private float hejrmbDXWidth;
		private float hejrmbXXTop;
		private float hejrmbXXLeft;
		private float hejrmbXXHeigh;
		private float hejrmbXXWidth;
		/// <summary>
		/// Remark area. SetInvoiceData divides beizHeigh into five equal lines and draws the two
		/// vertical captions at its left and right edges.
		/// </summary>
		private float beizTop;
		private float beizLeft;
		private float beizHeigh;
		private float beizWidth;
		/// <summary>
		/// Anchor for the machine-printed code, number and tax-control code drawn by PrintBeiz.
		/// </summary>
		private float beizFZTop;
		private float beizFZLeft;
		private float beizFZHeigh;
		private float beizFZWidth;
		/// <summary>
		/// Payee-seal row. Its Top is also the lower end of the vertical separator lines in the
		/// remark area.
		/// </summary>
		private float shoukdwmcZTop;
		private float shoukdwmcZLeft;
		private float shoukdwmcZHeigh;
		private float shoukdwmcZWidth;
		private float kaiprTop;
		private float kaiprLeft;
		private float kaiprHeigh;
		private float kaiprWidth;
		private float fuhrTop;
		private float fuhrLeft;
		private float fuhrHeigh;
		private float fuhrWidth;

		/// <summary>
		/// Reviewer name. Its items come from SetKaprInfos, and its text is written as FHRXM and
		/// printed after "复核人: ".
		/// </summary>
		private ComboBox comboBoxFuhr;
		#endregion

		/// <summary>
		/// 当前显示发票
		/// </summary>
		private DataTable dataTable;
		/// <summary>
		/// Row snapshot used by NeedPromptOnClose. It starts as an empty Clone and is replaced by a
		/// Copy when an invoice is restored or synced.
		/// </summary>
		private DataTable originalDataTable;
		/// <summary>
		/// Industry name. It is written as HY, and the restore methods compare it with "收购业" to
		/// enter purchasing mode.
		/// </summary>
		private System.Windows.Forms.Label labelHYFL;
		/// <summary>
		/// Despite its name this is a Label. It shows the invoice code, and textBoxFaphm shows the
		/// invoice number.
		/// </summary>
		private System.Windows.Forms.Label textBoxFapdm;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.Label textBoxFaphm;
		private System.Windows.Forms.Label label17;
		/// <summary>
		/// Drawer name, taken from InvoiceCommomDatas.Kaiprxm or from the KPRXM element of restored
		/// XML.
		/// </summary>
		private System.Windows.Forms.Label labelKaipr;
		/// <summary>
		/// Payee name and ID labels. They are used outside purchasing mode and show the issuing
		/// taxpayer from ApplicationManager.
		/// </summary>
		private System.Windows.Forms.Label labelShoukdwmc;
		private System.Windows.Forms.Label labelShoukdwsbm;
		/// <summary>
		/// Form heading. It switches to the local tax bureau wording when BDiShui is set, or for a
		/// shown invoice whose GSDS is "2".
		/// </summary>
		private System.Windows.Forms.Label labelHeader;
        /// <summary>
        /// Panel with the five free remark boxes, used when DKDWBZ is 0.
        /// </summary>
        private System.Windows.Forms.Panel panelBZ;
        private System.Windows.Forms.TextBox textBoxBeiz5;
        private System.Windows.Forms.TextBox textBoxBeiz4;
        private System.Windows.Forms.TextBox textBoxBeiz3;
        private System.Windows.Forms.TextBox textBoxBeiz2;
        private System.Windows.Forms.TextBox textBoxBeiz1;
        /// <summary>
        /// The width passed to CountRowsByFiledWidth when deciding how many rows a payer or payee
        /// name wraps to on paper.
        /// </summary>
        protected int headTextLenght = 34;
		/// <summary>
		/// Manifest resource name that LoadPrintConfig opens from the assembly holding this
		/// control's runtime type.
		/// </summary>
		protected string printConfigName = "Selvoza.Common.TYPMBig.InvoiceTYPMBig.Config.PrintConfig.xml";

		/// <summary>
		/// This is the number of name rows ChangePosition last applied, so that later calls shift
		/// only by the difference.
		/// </summary>
		private int rowSkr = 1;
		/// <summary>
		/// Payer counterpart of rowSkr. A payer shift also moves the payee name and ID fields, not
		/// only the item table.
		/// </summary>
		private int rowFkr = 1;
        /// <summary>
        /// Panel with the merchant, certificate-number and tax-amount fields. It replaces panelBZ
        /// when DKDWBZ is 1.
        /// </summary>
        private System.Windows.Forms.Panel panelBZDK;
        private System.Windows.Forms.Label labelShangh;
        /// <summary>
        /// Merchant combo. While empty it shows the grey placeholder "（选择商户）", which ComboBox_Enter
        /// and ComboBox_Leave swap in and out.
        /// </summary>
        private System.Windows.Forms.ComboBox comboBoxDaikkh;
        private System.Windows.Forms.Label labelWanszh;
        private System.Windows.Forms.TextBox textBoxWanszh;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxBZ4;
        private TextBox textBoxBZ5;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Panel panelJDXX;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label13;
        /// <summary>
        /// Tax amount. It is written after the fixed prefix "完税金额：" in BZ3 and restored by cutting
        /// off five characters.
        /// </summary>
        private EditBox textBoxWansje;
        /// <summary>
        /// Toggle icon that collapses or expands the remark area through pictureBoxBz_Click.
        /// </summary>
        private PictureBox pictureBoxBz;

		/// <summary>
		/// Recomputed from the printed item height by CountItemRows on load, on payer change and on
		/// the remarks toggle. 22 holds only until then.
		/// </summary>
		private int ITEM_ROWS = 22;	//可供打印的项目行数
		/// <summary>
		/// Purchasing mode. When set, the payee is entered in comboBoxShoukdw and textBoxNsrsbm2
		/// instead of being shown in fixed labels.
		/// </summary>
		private bool isShouGY = false;	//是否是收购业单位
        /// <summary>
        /// SetInvoiceData reads this to choose the collapsed or expanded print layout for the
        /// remarks.
        /// </summary>
        private bool beizShowed = true; //备注是否展开
        /// <summary>
        /// Payee name in purchasing mode. Its list starts with the issuing taxpayer, and typing
        /// looks up the ID just as the payer box does.
        /// </summary>
        private ComboBoxEx comboBoxShoukdw;
        private NsrsbmEditBox textBoxNsrsbm2;
        /// <summary>
        /// Shows the ID verification message beside textBoxNsrsbm1 or textBoxNsrsbm2.
        /// </summary>
        private System.Windows.Forms.ErrorProvider errorProviderMessage;	//验证提示
		/// <summary>
		/// Set last in the constructor. The change handlers compare against it so that programmatic
		/// filling right after creation does not set NeedSave.
		/// </summary>
		private DateTime controlLoadTime;

		/// <summary>
		/// Runs InitializeComponent before any control is touched. It then fills the payee from
		/// ApplicationManager and switches to purchasing mode for that industry name or HYFLID 4.
		/// </summary>
		public UserControlInvoiceTYPMB()
		{
			// 该调用是 Windows.Forms 设计器所必需的。
			InitializeComponent();

			// The layout reload and ITEM_ROWS calculation happen in this handler when the control
			// loads, not in the constructor.
			this.Load += new EventHandler(UserControlInvoiceTYPMB_Load);
			#region 报税盘开票平台改造代码
			//显示税控方授权空白发票的发放单位信息
			labelShoukdwmc.Text = Selvoza.Data.ApplicationManager.Instance.NSRMC;
			labelShoukdwsbm.Text = Selvoza.Data.ApplicationManager.Instance.NSRSBM;
            if (Selvoza.Data.ApplicationManager.Instance.BDiShui)
                labelHeader.Text = "上 海 市 地 方 税 务 局 通 用 机 打 发 票";

			// In purchasing mode the payee becomes an editable name and ID instead of fixed labels
			// showing the issuing taxpayer.
			if (Selvoza.Data.ApplicationManager.Instance.HYFLMC == "收购业"
				|| Selvoza.Data.ApplicationManager.Instance.HYFLID==4)
			{
				// Setting the flag here makes SetClientInfos add the taxpayer entry at the top of
				// the payee list.
				isShouGY = true;
				labelShoukdwmc.Visible = false;
				labelShoukdwsbm.Visible = false;
				comboBoxShoukdw.Visible = true;
				textBoxNsrsbm2.Visible = true;
			}
			#endregion

			// The Modified event marks the invoice as changed when the item-name editor is edited,
			// subject to the same two-second start window as the other change handlers.
			this.repositoryItemComboBox1.Modified += new EventHandler(repositoryItemComboBox1_Modified);
			// The data table must exist before the Load handler and the Set* methods fill the
			// grid.
			InitialDataSource();	//初始化发票通用机打发票数据源
			controlLoadTime = DateTime.Now;
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only managed components are released here, and only when disposing is true. The base
			// class handles the remaining cleanup.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region UI
		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(UserControlInvoiceTYPMB));
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.panel1 = new System.Windows.Forms.Panel();
            this.pictureBoxBz = new System.Windows.Forms.PictureBox();
            this.textBoxFapdm = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.textBoxFaphm = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.labelHYFL = new System.Windows.Forms.Label();
            this.labelKaiprq = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.panelJDXX = new System.Windows.Forms.Panel();
            this.label13 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.panelBZDK = new System.Windows.Forms.Panel();
            this.textBoxBZ5 = new System.Windows.Forms.TextBox();
            this.textBoxBZ4 = new System.Windows.Forms.TextBox();
            this.textBoxWansje = new EditBox();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxWanszh = new System.Windows.Forms.TextBox();
            this.labelWanszh = new System.Windows.Forms.Label();
            this.comboBoxDaikkh = new System.Windows.Forms.ComboBox();
            this.labelShangh = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.panelBZ = new System.Windows.Forms.Panel();
            this.textBoxBeiz5 = new System.Windows.Forms.TextBox();
            this.textBoxBeiz4 = new System.Windows.Forms.TextBox();
            this.textBoxBeiz3 = new System.Windows.Forms.TextBox();
            this.textBoxBeiz2 = new System.Windows.Forms.TextBox();
            this.textBoxBeiz1 = new System.Windows.Forms.TextBox();
            this.panel5 = new System.Windows.Forms.Panel();
            this.labelHjrmbXX = new System.Windows.Forms.Label();
            this.labelHjrmbDX = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.panel4 = new System.Windows.Forms.Panel();
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumnXMMC = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.gridColumnJLDW = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.gridColumnSL = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemTextEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.gridColumnDJ = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemTextEdit3 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.gridColumnJE = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemTextEdit4 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.gridColumnDel = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemHyperLinkEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit();
            this.panel3 = new System.Windows.Forms.Panel();
            this.labelShoukdwsbm = new System.Windows.Forms.Label();
            this.labelShoukdwmc = new System.Windows.Forms.Label();
            this.textBoxNsrsbm1 = new Selvoza.Common.NsrsbmEditBox(this.components);
            this.label6 = new System.Windows.Forms.Label();
            this.comboBoxFukdwmc = new ComboBoxEx();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.comboBoxShoukdw = new ComboBoxEx();
            this.textBoxNsrsbm2 = new Selvoza.Common.NsrsbmEditBox(this.components);
            this.label7 = new System.Windows.Forms.Label();
            this.panel7 = new System.Windows.Forms.Panel();
            this.labelKaipr = new System.Windows.Forms.Label();
            this.comboBoxFuhr = new System.Windows.Forms.ComboBox();
            this.label22 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.labelHeader = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.errorProviderMessage = new System.Windows.Forms.ErrorProvider();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel6.SuspendLayout();
            this.panelJDXX.SuspendLayout();
            this.panelBZDK.SuspendLayout();
            this.panelBZ.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemHyperLinkEdit1)).BeginInit();
            this.panel3.SuspendLayout();
            this.panel7.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.LightGray;
            this.pictureBox1.Location = new System.Drawing.Point(5, 5);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(876, 626);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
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
            this.panel1.Controls.Add(this.labelHYFL);
            this.panel1.Controls.Add(this.labelKaiprq);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Controls.Add(this.labelHeader);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(872, 622);
            this.panel1.TabIndex = 1;
            // 
            // pictureBoxBz
            // 
            this.pictureBoxBz.Image = this.imageList1.Images[0];
            this.pictureBoxBz.Location = new System.Drawing.Point(0, 462);
            this.pictureBoxBz.Name = "pictureBoxBz";
            this.pictureBoxBz.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxBz.TabIndex = 38;
            this.pictureBoxBz.TabStop = false;
            this.toolTip1.SetToolTip(this.pictureBoxBz, "隐藏或缩小备注区域");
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
            this.textBoxFapdm.Text = "123123";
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
            this.textBoxFaphm.Text = "12312312";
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
            // labelHYFL
            // 
            this.labelHYFL.AutoSize = true;
            this.labelHYFL.Location = new System.Drawing.Point(352, 97);
            this.labelHYFL.Name = "labelHYFL";
            this.labelHYFL.Size = new System.Drawing.Size(0, 17);
            this.labelHYFL.TabIndex = 5;
            this.labelHYFL.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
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
            // panel2
            // 
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Controls.Add(this.panel6);
            this.panel2.Controls.Add(this.panel5);
            this.panel2.Controls.Add(this.panel4);
            this.panel2.Controls.Add(this.panel3);
            this.panel2.Controls.Add(this.panel7);
            this.panel2.Location = new System.Drawing.Point(16, 124);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(840, 486);
            this.panel2.TabIndex = 1;
            // 
            // panel6
            // 
            this.panel6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.panel6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel6.Controls.Add(this.panelJDXX);
            this.panel6.Controls.Add(this.label9);
            this.panel6.Controls.Add(this.panelBZDK);
            this.panel6.Controls.Add(this.label11);
            this.panel6.Controls.Add(this.panelBZ);
            this.panel6.Location = new System.Drawing.Point(0, 336);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(838, 122);
            this.panel6.TabIndex = 3;
            // 
            // panelJDXX
            // 
            this.panelJDXX.Controls.Add(this.label13);
            this.panelJDXX.Controls.Add(this.label10);
            this.panelJDXX.Controls.Add(this.label12);
            this.panelJDXX.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelJDXX.Location = new System.Drawing.Point(604, 0);
            this.panelJDXX.Name = "panelJDXX";
            this.panelJDXX.Size = new System.Drawing.Size(232, 120);
            this.panelJDXX.TabIndex = 13;
            // 
            // label13
            // 
            this.label13.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label13.Location = new System.Drawing.Point(24, 0);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(1, 122);
            this.label13.TabIndex = 7;
            // 
            // label10
            // 
            this.label10.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label10.Location = new System.Drawing.Point(0, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(1, 122);
            this.label10.TabIndex = 6;
            // 
            // label12
            // 
            this.label12.Dock = System.Windows.Forms.DockStyle.Left;
            this.label12.Location = new System.Drawing.Point(0, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(24, 120);
            this.label12.TabIndex = 5;
            this.label12.Text = "机打信息";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label9
            // 
            this.label9.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label9.Location = new System.Drawing.Point(24, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(1, 122);
            this.label9.TabIndex = 12;
            // 
            // panelBZDK
            // 
            this.panelBZDK.Controls.Add(this.textBoxBZ5);
            this.panelBZDK.Controls.Add(this.textBoxBZ4);
            this.panelBZDK.Controls.Add(this.textBoxWansje);
            this.panelBZDK.Controls.Add(this.label1);
            this.panelBZDK.Controls.Add(this.textBoxWanszh);
            this.panelBZDK.Controls.Add(this.labelWanszh);
            this.panelBZDK.Controls.Add(this.comboBoxDaikkh);
            this.panelBZDK.Controls.Add(this.labelShangh);
            this.panelBZDK.Location = new System.Drawing.Point(24, 0);
            this.panelBZDK.Name = "panelBZDK";
            this.panelBZDK.Size = new System.Drawing.Size(584, 120);
            this.panelBZDK.TabIndex = 16;
            this.panelBZDK.Visible = false;
            // 
            // textBoxBZ5
            // 
            this.textBoxBZ5.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxBZ5.Location = new System.Drawing.Point(15, 98);
            this.textBoxBZ5.MaxLength = 80;
            this.textBoxBZ5.Name = "textBoxBZ5";
            this.textBoxBZ5.Size = new System.Drawing.Size(552, 14);
            this.textBoxBZ5.TabIndex = 10;
            this.textBoxBZ5.Tag = "bz5";
            this.textBoxBZ5.Text = "";
            this.textBoxBZ5.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_KeyDown);
            this.textBoxBZ5.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            this.textBoxBZ5.TextChanged += new System.EventHandler(this.textBoxBeiz_TextChanged);
            this.textBoxBZ5.Leave += new System.EventHandler(this.TextBox_Leave);
            this.textBoxBZ5.Enter += new System.EventHandler(this.TextBox_Enter);
            // 
            // textBoxBZ4
            // 
            this.textBoxBZ4.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxBZ4.Location = new System.Drawing.Point(15, 75);
            this.textBoxBZ4.MaxLength = 80;
            this.textBoxBZ4.Name = "textBoxBZ4";
            this.textBoxBZ4.Size = new System.Drawing.Size(552, 14);
            this.textBoxBZ4.TabIndex = 9;
            this.textBoxBZ4.Tag = "bz4";
            this.textBoxBZ4.Text = "";
            this.textBoxBZ4.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_KeyDown);
            this.textBoxBZ4.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            this.textBoxBZ4.TextChanged += new System.EventHandler(this.textBoxBeiz_TextChanged);
            this.textBoxBZ4.Leave += new System.EventHandler(this.TextBox_Leave);
            this.textBoxBZ4.Enter += new System.EventHandler(this.TextBox_Enter);
            // 
            // textBoxWansje
            // 
            this.textBoxWansje.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxWansje.IsModified = false;
            this.textBoxWansje.Location = new System.Drawing.Point(74, 52);
            this.textBoxWansje.MaxLength = 80;
            this.textBoxWansje.Name = "textBoxWansje";
            this.textBoxWansje.Size = new System.Drawing.Size(213, 14);
            this.textBoxWansje.TabIndex = 8;
            this.textBoxWansje.Tag = "wansje";
            this.textBoxWansje.Leave += new System.EventHandler(this.TextBox_Leave);
            this.textBoxWansje.TextChanged += new System.EventHandler(this.textBoxBeiz_TextChanged);
            this.textBoxWansje.Enter += new System.EventHandler(this.TextBox_Enter);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(17, 54);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(64, 16);
            this.label1.TabIndex = 4;
            this.label1.Text = "完税金额:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxWanszh
            // 
            this.textBoxWanszh.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxWanszh.Location = new System.Drawing.Point(74, 30);
            this.textBoxWanszh.MaxLength = 80;
            this.textBoxWanszh.Name = "textBoxWanszh";
            this.textBoxWanszh.Size = new System.Drawing.Size(213, 14);
            this.textBoxWanszh.TabIndex = 7;
            this.textBoxWanszh.Text = "";
            this.textBoxWanszh.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_KeyDown);
            this.textBoxWanszh.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            this.textBoxWanszh.TextChanged += new System.EventHandler(this.textBoxBeiz_TextChanged);
            this.textBoxWanszh.Leave += new System.EventHandler(this.TextBox_Leave);
            this.textBoxWanszh.Enter += new System.EventHandler(this.TextBox_Enter);
            // 
            // labelWanszh
            // 
            this.labelWanszh.Location = new System.Drawing.Point(17, 31);
            this.labelWanszh.Name = "labelWanszh";
            this.labelWanszh.Size = new System.Drawing.Size(64, 16);
            this.labelWanszh.TabIndex = 2;
            this.labelWanszh.Text = "完税证号:";
            this.labelWanszh.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // comboBoxDaikkh
            // 
            this.comboBoxDaikkh.ForeColor = System.Drawing.Color.DarkGray;
            this.comboBoxDaikkh.Location = new System.Drawing.Point(74, 5);
            this.comboBoxDaikkh.MaxLength = 80;
            this.comboBoxDaikkh.Name = "comboBoxDaikkh";
            this.comboBoxDaikkh.Size = new System.Drawing.Size(496, 20);
            this.comboBoxDaikkh.TabIndex = 6;
            this.comboBoxDaikkh.Tag = "daikkh";
            this.comboBoxDaikkh.Text = "（选择商户）";
            this.comboBoxDaikkh.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ComboBox_KeyDown);
            this.comboBoxDaikkh.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.comboBox_KeyPress);
            this.comboBoxDaikkh.TextChanged += new System.EventHandler(this.comboBoxDaikkh_TextChanged);
            this.comboBoxDaikkh.Leave += new System.EventHandler(this.ComboBox_Leave);
            this.comboBoxDaikkh.Enter += new System.EventHandler(this.ComboBox_Enter);
            // 
            // labelShangh
            // 
            this.labelShangh.Location = new System.Drawing.Point(16, 8);
            this.labelShangh.Name = "labelShangh";
            this.labelShangh.Size = new System.Drawing.Size(64, 16);
            this.labelShangh.TabIndex = 0;
            this.labelShangh.Text = "商    户:";
            this.labelShangh.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label11
            // 
            this.label11.Dock = System.Windows.Forms.DockStyle.Left;
            this.label11.Location = new System.Drawing.Point(0, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(24, 120);
            this.label11.TabIndex = 3;
            this.label11.Text = "备                 注";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panelBZ
            // 
            this.panelBZ.Controls.Add(this.textBoxBeiz5);
            this.panelBZ.Controls.Add(this.textBoxBeiz4);
            this.panelBZ.Controls.Add(this.textBoxBeiz3);
            this.panelBZ.Controls.Add(this.textBoxBeiz2);
            this.panelBZ.Controls.Add(this.textBoxBeiz1);
            this.panelBZ.Location = new System.Drawing.Point(24, 0);
            this.panelBZ.Name = "panelBZ";
            this.panelBZ.Size = new System.Drawing.Size(584, 120);
            this.panelBZ.TabIndex = 11;
            // 
            // textBoxBeiz5
            // 
            this.textBoxBeiz5.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxBeiz5.Location = new System.Drawing.Point(8, 99);
            this.textBoxBeiz5.MaxLength = 80;
            this.textBoxBeiz5.Name = "textBoxBeiz5";
            this.textBoxBeiz5.Size = new System.Drawing.Size(568, 14);
            this.textBoxBeiz5.TabIndex = 15;
            this.textBoxBeiz5.Tag = "bz5";
            this.textBoxBeiz5.Text = "";
            this.textBoxBeiz5.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_KeyDown);
            this.textBoxBeiz5.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            this.textBoxBeiz5.Leave += new System.EventHandler(this.TextBox_Leave);
            this.textBoxBeiz5.Enter += new System.EventHandler(this.TextBox_Enter);
            // 
            // textBoxBeiz4
            // 
            this.textBoxBeiz4.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxBeiz4.Location = new System.Drawing.Point(8, 75);
            this.textBoxBeiz4.MaxLength = 80;
            this.textBoxBeiz4.Name = "textBoxBeiz4";
            this.textBoxBeiz4.Size = new System.Drawing.Size(568, 14);
            this.textBoxBeiz4.TabIndex = 14;
            this.textBoxBeiz4.Tag = "bz4";
            this.textBoxBeiz4.Text = "";
            this.textBoxBeiz4.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_KeyDown);
            this.textBoxBeiz4.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            this.textBoxBeiz4.TextChanged += new System.EventHandler(this.textBoxBeiz_TextChanged);
            this.textBoxBeiz4.Leave += new System.EventHandler(this.TextBox_Leave);
            this.textBoxBeiz4.Enter += new System.EventHandler(this.TextBox_Enter);
            // 
            // textBoxBeiz3
            // 
            this.textBoxBeiz3.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxBeiz3.Location = new System.Drawing.Point(8, 51);
            this.textBoxBeiz3.MaxLength = 80;
            this.textBoxBeiz3.Name = "textBoxBeiz3";
            this.textBoxBeiz3.Size = new System.Drawing.Size(568, 14);
            this.textBoxBeiz3.TabIndex = 13;
            this.textBoxBeiz3.Tag = "bz3";
            this.textBoxBeiz3.Text = "";
            this.textBoxBeiz3.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_KeyDown);
            this.textBoxBeiz3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            this.textBoxBeiz3.TextChanged += new System.EventHandler(this.textBoxBeiz_TextChanged);
            this.textBoxBeiz3.Leave += new System.EventHandler(this.TextBox_Leave);
            this.textBoxBeiz3.Enter += new System.EventHandler(this.TextBox_Enter);
            // 
            // textBoxBeiz2
            // 
            this.textBoxBeiz2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxBeiz2.Location = new System.Drawing.Point(8, 28);
            this.textBoxBeiz2.MaxLength = 80;
            this.textBoxBeiz2.Name = "textBoxBeiz2";
            this.textBoxBeiz2.Size = new System.Drawing.Size(568, 14);
            this.textBoxBeiz2.TabIndex = 12;
            this.textBoxBeiz2.Tag = "bz2";
            this.textBoxBeiz2.Text = "";
            this.textBoxBeiz2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_KeyDown);
            this.textBoxBeiz2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            this.textBoxBeiz2.TextChanged += new System.EventHandler(this.textBoxBeiz_TextChanged);
            this.textBoxBeiz2.Leave += new System.EventHandler(this.TextBox_Leave);
            this.textBoxBeiz2.Enter += new System.EventHandler(this.TextBox_Enter);
            // 
            // textBoxBeiz1
            // 
            this.textBoxBeiz1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxBeiz1.Location = new System.Drawing.Point(8, 7);
            this.textBoxBeiz1.MaxLength = 80;
            this.textBoxBeiz1.Name = "textBoxBeiz1";
            this.textBoxBeiz1.Size = new System.Drawing.Size(568, 14);
            this.textBoxBeiz1.TabIndex = 11;
            this.textBoxBeiz1.Tag = "bz1";
            this.textBoxBeiz1.Text = "";
            this.textBoxBeiz1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_KeyDown);
            this.textBoxBeiz1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            this.textBoxBeiz1.TextChanged += new System.EventHandler(this.textBoxBeiz_TextChanged);
            this.textBoxBeiz1.Leave += new System.EventHandler(this.TextBox_Leave);
            this.textBoxBeiz1.Enter += new System.EventHandler(this.TextBox_Enter);
            // 
            // panel5
            // 
            this.panel5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel5.Controls.Add(this.labelHjrmbXX);
            this.panel5.Controls.Add(this.labelHjrmbDX);
            this.panel5.Controls.Add(this.label8);
            this.panel5.Location = new System.Drawing.Point(0, 302);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(838, 36);
            this.panel5.TabIndex = 2;
            // 
            // labelHjrmbXX
            // 
            this.labelHjrmbXX.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelHjrmbXX.Location = new System.Drawing.Point(624, 6);
            this.labelHjrmbXX.Name = "labelHjrmbXX";
            this.labelHjrmbXX.Size = new System.Drawing.Size(200, 23);
            this.labelHjrmbXX.TabIndex = 6;
            this.labelHjrmbXX.Text = "￥0.00";
            this.labelHjrmbXX.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelHjrmbDX
            // 
            this.labelHjrmbDX.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelHjrmbDX.Location = new System.Drawing.Point(132, 6);
            this.labelHjrmbDX.Name = "labelHjrmbDX";
            this.labelHjrmbDX.Size = new System.Drawing.Size(440, 23);
            this.labelHjrmbDX.TabIndex = 5;
            this.labelHjrmbDX.Text = "ⓧ零元整";
            this.labelHjrmbDX.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(8, 8);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(136, 18);
            this.label8.TabIndex = 3;
            this.label8.Text = "合计人民币（大写）:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel4
            // 
            this.panel4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel4.Controls.Add(this.gridControl1);
            this.panel4.Location = new System.Drawing.Point(0, 56);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(838, 248);
            this.panel4.TabIndex = 1;
            // 
            // gridControl1
            // 
            this.gridControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // gridControl1.EmbeddedNavigator
            // 
            this.gridControl1.EmbeddedNavigator.Name = "";
            this.gridControl1.Location = new System.Drawing.Point(0, 0);
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemComboBox1,
            this.repositoryItemTextEdit1,
            this.repositoryItemTextEdit2,
            this.repositoryItemTextEdit3,
            this.repositoryItemTextEdit4,
            this.repositoryItemHyperLinkEdit1});
            this.gridControl1.Size = new System.Drawing.Size(836, 246);
            this.gridControl1.Styles.AddReplace("Style2", new DevExpress.Utils.ViewStyleEx("Style2", "", "", true, false, false, DevExpress.Utils.HorzAlignment.Far, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControl1.Styles.AddReplace("FocusedRow", new DevExpress.Utils.ViewStyleEx("FocusedRow", "Grid", new System.Drawing.Font("Microsoft Sans Serif", 8F), ((DevExpress.Utils.StyleOptions)((((((DevExpress.Utils.StyleOptions.StyleEnabled | DevExpress.Utils.StyleOptions.UseBackColor) 
            | DevExpress.Utils.StyleOptions.UseDrawFocusRect) 
            | DevExpress.Utils.StyleOptions.UseFont) 
            | DevExpress.Utils.StyleOptions.UseForeColor) 
            | DevExpress.Utils.StyleOptions.UseImage))), System.Drawing.SystemColors.ActiveCaption, System.Drawing.SystemColors.ActiveCaptionText, System.Drawing.SystemColors.HighlightText, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControl1.Styles.AddReplace("SelectedRow", new DevExpress.Utils.ViewStyleEx("SelectedRow", "Grid", new System.Drawing.Font("Microsoft Sans Serif", 8F), ((DevExpress.Utils.StyleOptions)((((((DevExpress.Utils.StyleOptions.StyleEnabled | DevExpress.Utils.StyleOptions.UseBackColor) 
            | DevExpress.Utils.StyleOptions.UseDrawFocusRect) 
            | DevExpress.Utils.StyleOptions.UseFont) 
            | DevExpress.Utils.StyleOptions.UseForeColor) 
            | DevExpress.Utils.StyleOptions.UseImage))), System.Drawing.SystemColors.Highlight, System.Drawing.SystemColors.ActiveCaptionText, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControl1.Styles.AddReplace("Style1", new DevExpress.Utils.ViewStyleEx("Style1", "", "", true, false, false, DevExpress.Utils.HorzAlignment.Center, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControl1.Styles.AddReplace("ColumnFilterButtonActive", new DevExpress.Utils.ViewStyleEx("ColumnFilterButtonActive", "Grid", System.Drawing.SystemColors.Control, System.Drawing.Color.Blue, System.Drawing.SystemColors.ControlLightLight, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControl1.TabIndex = 5;
            this.gridControl1.Text = "gridControl1";
            // 
            // gridView1
            // 
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnXMMC,
            this.gridColumnJLDW,
            this.gridColumnSL,
            this.gridColumnDJ,
            this.gridColumnJE,
            this.gridColumnDel});
            this.gridView1.IndicatorWidth = 20;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsNavigation.EnterMoveNextColumn = true;
            this.gridView1.OptionsNavigation.UseTabKey = false;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.OptionsView.ShowNewItemRow = true;
            this.gridView1.InvalidRowException += new DevExpress.XtraGrid.Views.Base.InvalidRowExceptionEventHandler(this.gridView1_InvalidRowException);
            this.gridView1.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.gridView1_ValidatingEditor);
            this.gridView1.BeforeLeaveRow += new DevExpress.XtraGrid.Views.Base.RowAllowEventHandler(this.gridView1_BeforeLeaveRow);
            this.gridView1.ValidateRow += new DevExpress.XtraGrid.Views.Base.ValidateRowEventHandler(this.gridView1_ValidateRow);
            this.gridView1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.GridView_KeyDown);
            // 
            // gridColumnXMMC
            // 
            this.gridColumnXMMC.Caption = "项目名称";
            this.gridColumnXMMC.ColumnEdit = this.repositoryItemComboBox1;
            this.gridColumnXMMC.FieldName = "XMMC";
            this.gridColumnXMMC.HeaderStyleName = "Style1";
            this.gridColumnXMMC.Name = "gridColumnXMMC";
            this.gridColumnXMMC.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)(136));
            this.gridColumnXMMC.VisibleIndex = 0;
            this.gridColumnXMMC.Width = 338;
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
            this.repositoryItemComboBox1.SelectedIndexChanged += new System.EventHandler(this.repositoryItemComboBox_SelectedIndexChanged);
            // 
            // gridColumnJLDW
            // 
            this.gridColumnJLDW.Caption = "计量单位";
            this.gridColumnJLDW.ColumnEdit = this.repositoryItemTextEdit1;
            this.gridColumnJLDW.FieldName = "JLDW";
            this.gridColumnJLDW.HeaderStyleName = "Style1";
            this.gridColumnJLDW.Name = "gridColumnJLDW";
            this.gridColumnJLDW.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)(136));
            this.gridColumnJLDW.VisibleIndex = 1;
            this.gridColumnJLDW.Width = 97;
            // 
            // repositoryItemTextEdit1
            // 
            this.repositoryItemTextEdit1.AutoHeight = false;
            this.repositoryItemTextEdit1.MaxLength = 20;
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            this.repositoryItemTextEdit1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.repositoryItemTextEdit_KeyPress);
            this.repositoryItemTextEdit1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.repositoryItemTextEdit1_KeyDown);
            // 
            // gridColumnSL
            // 
            this.gridColumnSL.Caption = "数量";
            this.gridColumnSL.ColumnEdit = this.repositoryItemTextEdit2;
            this.gridColumnSL.DisplayFormat.FormatString = "###,###,###.####";
            this.gridColumnSL.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColumnSL.FieldName = "SL";
            this.gridColumnSL.HeaderStyleName = "Style1";
            this.gridColumnSL.Name = "gridColumnSL";
            this.gridColumnSL.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)(136));
            this.gridColumnSL.StyleName = "Style2";
            this.gridColumnSL.VisibleIndex = 2;
            this.gridColumnSL.Width = 97;
            // 
            // repositoryItemTextEdit2
            // 
            this.repositoryItemTextEdit2.AutoHeight = false;
            this.repositoryItemTextEdit2.EditFormat.FormatString = "n5";
            this.repositoryItemTextEdit2.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemTextEdit2.Name = "repositoryItemTextEdit2";
            this.repositoryItemTextEdit2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.repositoryItemTextEdit_KeyPress);
            this.repositoryItemTextEdit2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.repositoryItemTextEdit2_KeyDown);
            // 
            // gridColumnDJ
            // 
            this.gridColumnDJ.Caption = "单价";
            this.gridColumnDJ.ColumnEdit = this.repositoryItemTextEdit3;
            this.gridColumnDJ.FieldName = "DJ";
            this.gridColumnDJ.HeaderStyleName = "Style1";
            this.gridColumnDJ.Name = "gridColumnDJ";
            this.gridColumnDJ.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)(136));
            this.gridColumnDJ.StyleName = "Style2";
            this.gridColumnDJ.VisibleIndex = 3;
            this.gridColumnDJ.Width = 97;
            // 
            // repositoryItemTextEdit3
            // 
            this.repositoryItemTextEdit3.AutoHeight = false;
            this.repositoryItemTextEdit3.Name = "repositoryItemTextEdit3";
            this.repositoryItemTextEdit3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.repositoryItemTextEdit_KeyPress);
            this.repositoryItemTextEdit3.KeyDown += new System.Windows.Forms.KeyEventHandler(this.repositoryItemTextEdit3_KeyDown);
            // 
            // gridColumnJE
            // 
            this.gridColumnJE.Caption = "金额";
            this.gridColumnJE.ColumnEdit = this.repositoryItemTextEdit4;
            this.gridColumnJE.DisplayFormat.FormatString = "n2";
            this.gridColumnJE.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColumnJE.FieldName = "JE";
            this.gridColumnJE.HeaderStyleName = "Style1";
            this.gridColumnJE.Name = "gridColumnJE";
            this.gridColumnJE.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)(680));
            this.gridColumnJE.StyleName = "Style2";
            this.gridColumnJE.VisibleIndex = 4;
            this.gridColumnJE.Width = 97;
            // 
            // repositoryItemTextEdit4
            // 
            this.repositoryItemTextEdit4.AutoHeight = false;
            this.repositoryItemTextEdit4.Name = "repositoryItemTextEdit4";
            this.repositoryItemTextEdit4.ReadOnly = true;
            // 
            // gridColumnDel
            // 
            this.gridColumnDel.ColumnEdit = this.repositoryItemHyperLinkEdit1;
            this.gridColumnDel.FieldName = "DEL";
            this.gridColumnDel.Name = "gridColumnDel";
            this.gridColumnDel.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)(192));
            this.gridColumnDel.VisibleIndex = 5;
            this.gridColumnDel.Width = 45;
            // 
            // repositoryItemHyperLinkEdit1
            // 
            this.repositoryItemHyperLinkEdit1.AutoHeight = false;
            this.repositoryItemHyperLinkEdit1.Caption = "  删除";
            this.repositoryItemHyperLinkEdit1.Name = "repositoryItemHyperLinkEdit1";
            this.repositoryItemHyperLinkEdit1.Click += new System.EventHandler(this.repositoryItemHyperLinkEdit1_Click);
            // 
            // panel3
            // 
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel3.Controls.Add(this.labelShoukdwsbm);
            this.panel3.Controls.Add(this.labelShoukdwmc);
            this.panel3.Controls.Add(this.textBoxNsrsbm1);
            this.panel3.Controls.Add(this.label6);
            this.panel3.Controls.Add(this.comboBoxFukdwmc);
            this.panel3.Controls.Add(this.label5);
            this.panel3.Controls.Add(this.label4);
            this.panel3.Controls.Add(this.comboBoxShoukdw);
            this.panel3.Controls.Add(this.textBoxNsrsbm2);
            this.panel3.Controls.Add(this.label7);
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(838, 58);
            this.panel3.TabIndex = 0;
            // 
            // labelShoukdwsbm
            // 
            this.labelShoukdwsbm.Location = new System.Drawing.Point(691, 28);
            this.labelShoukdwsbm.Name = "labelShoukdwsbm";
            this.labelShoukdwsbm.Size = new System.Drawing.Size(137, 23);
            this.labelShoukdwsbm.TabIndex = 13;
            this.labelShoukdwsbm.Text = "开票测试公司";
            this.labelShoukdwsbm.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelShoukdwmc
            // 
            this.labelShoukdwmc.Location = new System.Drawing.Point(143, 29);
            this.labelShoukdwmc.Name = "labelShoukdwmc";
            this.labelShoukdwmc.Size = new System.Drawing.Size(401, 23);
            this.labelShoukdwmc.TabIndex = 12;
            this.labelShoukdwmc.Text = "开票测试公司";
            this.labelShoukdwmc.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxNsrsbm1
            // 
            this.textBoxNsrsbm1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.errorProviderMessage.SetIconAlignment(this.textBoxNsrsbm1, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.textBoxNsrsbm1.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.textBoxNsrsbm1.Location = new System.Drawing.Point(692, 5);
            this.textBoxNsrsbm1.MaxLength = 20;
            this.textBoxNsrsbm1.Name = "textBoxNsrsbm1";
            this.textBoxNsrsbm1.Size = new System.Drawing.Size(128, 21);
            this.textBoxNsrsbm1.TabIndex = 2;
            this.textBoxNsrsbm1.Tag = "sbm1";
            this.textBoxNsrsbm1.Text = "";
            this.textBoxNsrsbm1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxNsrsbm1_KeyDown);
            this.textBoxNsrsbm1.Leave += new System.EventHandler(this.TextBox_Leave);
            this.textBoxNsrsbm1.TextChanged += new System.EventHandler(this.textBoxNsrsbm1_TextChanged);
            this.textBoxNsrsbm1.Enter += new System.EventHandler(this.TextBox_Enter);
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(544, 6);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(152, 18);
            this.label6.TabIndex = 7;
            this.label6.Text = "纳税人识别号（证件号）:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // comboBoxFukdwmc
            // 
            this.comboBoxFukdwmc.Location = new System.Drawing.Point(144, 6);
            this.comboBoxFukdwmc.MaxLength = 200;
            this.comboBoxFukdwmc.Name = "comboBoxFukdwmc";
            this.comboBoxFukdwmc.Size = new System.Drawing.Size(376, 20);
            this.comboBoxFukdwmc.TabIndex = 1;
            this.comboBoxFukdwmc.Tag = "fkr";
            this.comboBoxFukdwmc.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ComboBox_KeyDown);
            this.comboBoxFukdwmc.Leave += new System.EventHandler(this.ComboBox_Leave);
            this.comboBoxFukdwmc.SelectionChangeCommitted += new System.EventHandler(this.comboBoxFukdwmc_SelectionChangeCommitted);
            this.comboBoxFukdwmc.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.comboBox_KeyPress);
            this.comboBoxFukdwmc.TextChanged += new System.EventHandler(this.comboBoxFukdwmc_TextChanged);
            this.comboBoxFukdwmc.Enter += new System.EventHandler(this.ComboBox_Enter);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(8, 30);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(136, 18);
            this.label5.TabIndex = 4;
            this.label5.Text = "收款单位（个人）名称:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(8, 6);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(136, 18);
            this.label4.TabIndex = 3;
            this.label4.Text = "付款单位（个人）名称:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // comboBoxShoukdw
            // 
            this.comboBoxShoukdw.Location = new System.Drawing.Point(144, 29);
            this.comboBoxShoukdw.MaxLength = 200;
            this.comboBoxShoukdw.Name = "comboBoxShoukdw";
            this.comboBoxShoukdw.Size = new System.Drawing.Size(376, 20);
            this.comboBoxShoukdw.TabIndex = 14;
            this.comboBoxShoukdw.Tag = "skr";
            this.comboBoxShoukdw.Visible = false;
            this.comboBoxShoukdw.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ComboBox_KeyDown);
            this.comboBoxShoukdw.Leave += new System.EventHandler(this.ComboBox_Leave);
            this.comboBoxShoukdw.SelectionChangeCommitted += new System.EventHandler(this.comboBoxShoukdw_SelectionChangeCommitted);
            this.comboBoxShoukdw.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.comboBox_KeyPress);
            this.comboBoxShoukdw.TextChanged += new System.EventHandler(this.comboBoxShoukdw_TextChanged);
            this.comboBoxShoukdw.Enter += new System.EventHandler(this.ComboBox_Enter);
            // 
            // textBoxNsrsbm2
            // 
            this.textBoxNsrsbm2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.errorProviderMessage.SetIconAlignment(this.textBoxNsrsbm2, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.textBoxNsrsbm2.Location = new System.Drawing.Point(692, 29);
            this.textBoxNsrsbm2.MaxLength = 20;
            this.textBoxNsrsbm2.Name = "textBoxNsrsbm2";
            this.textBoxNsrsbm2.Size = new System.Drawing.Size(128, 21);
            this.textBoxNsrsbm2.TabIndex = 15;
            this.textBoxNsrsbm2.Tag = "sbm2";
            this.textBoxNsrsbm2.Text = "";
            this.textBoxNsrsbm2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxNsrsbm2_KeyDown);
            this.textBoxNsrsbm2.Leave += new System.EventHandler(this.TextBox_Leave);
            this.textBoxNsrsbm2.TextChanged += new System.EventHandler(this.textBoxNsrsbm2_TextChanged);
            this.textBoxNsrsbm2.Enter += new System.EventHandler(this.TextBox_Enter);
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(544, 30);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(152, 18);
            this.label7.TabIndex = 11;
            this.label7.Text = "纳税人识别号（证件号）:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panel7
            // 
            this.panel7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.panel7.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel7.Controls.Add(this.labelKaipr);
            this.panel7.Controls.Add(this.comboBoxFuhr);
            this.panel7.Controls.Add(this.label22);
            this.panel7.Controls.Add(this.label21);
            this.panel7.Controls.Add(this.label19);
            this.panel7.Location = new System.Drawing.Point(0, 456);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(838, 28);
            this.panel7.TabIndex = 4;
            // 
            // labelKaipr
            // 
            this.labelKaipr.Location = new System.Drawing.Point(463, 5);
            this.labelKaipr.Name = "labelKaipr";
            this.labelKaipr.TabIndex = 13;
            this.labelKaipr.Text = "开票人";
            this.labelKaipr.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // comboBoxFuhr
            // 
            this.comboBoxFuhr.Location = new System.Drawing.Point(696, 6);
            this.comboBoxFuhr.MaxLength = 20;
            this.comboBoxFuhr.Name = "comboBoxFuhr";
            this.comboBoxFuhr.Size = new System.Drawing.Size(136, 20);
            this.comboBoxFuhr.TabIndex = 11;
            this.comboBoxFuhr.Tag = "fhr";
            this.comboBoxFuhr.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ComboBox_KeyDown);
            this.comboBoxFuhr.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.comboBox_KeyPress);
            this.comboBoxFuhr.TextChanged += new System.EventHandler(this.comboBoxFuhr_TextChanged);
            this.comboBoxFuhr.Leave += new System.EventHandler(this.ComboBox_Leave);
            this.comboBoxFuhr.Enter += new System.EventHandler(this.ComboBox_Enter);
            // 
            // label22
            // 
            this.label22.Location = new System.Drawing.Point(640, 8);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(56, 18);
            this.label22.TabIndex = 7;
            this.label22.Text = "复核人:";
            this.label22.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label21
            // 
            this.label21.Location = new System.Drawing.Point(408, 8);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(56, 18);
            this.label21.TabIndex = 6;
            this.label21.Text = "开票人:";
            this.label21.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label19
            // 
            this.label19.Location = new System.Drawing.Point(8, 8);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(176, 18);
            this.label19.TabIndex = 3;
            this.label19.Text = "收款单位（个人）名称（章）:";
            this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelHeader
            // 
            this.labelHeader.Font = new System.Drawing.Font("仿宋", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelHeader.Location = new System.Drawing.Point(219, 0);
            this.labelHeader.Name = "labelHeader";
            this.labelHeader.Size = new System.Drawing.Size(432, 96);
            this.labelHeader.TabIndex = 0;
            this.labelHeader.Text = "上 海 市 国 家 税 务 局 通 用 机 打 发 票";
            this.labelHeader.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // errorProviderMessage
            // 
            this.errorProviderMessage.ContainerControl = this;
            // 
            // UserControlInvoiceTYPMB
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.pictureBox1);
            this.Name = "UserControlInvoiceTYPMB";
            this.Size = new System.Drawing.Size(876, 626);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.panelJDXX.ResumeLayout(false);
            this.panelBZDK.ResumeLayout(false);
            this.panelBZ.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemHyperLinkEdit1)).EndInit();
            this.panel3.ResumeLayout(false);
            this.panel7.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		#endregion
		#region 1.内部方法

		/// <summary>
		/// 初始化发票通用机打发票数据源
		/// </summary>
		private void InitialDataSource()
		{
			// Column names must match the grid FieldName values XMMC, JLDW, SL, DJ, JE and DEL, or
			// the grid shows empty columns.
			dataTable = new DataTable();
			dataTable.Columns.Add("XMMC");
			dataTable.Columns.Add("JLDW");
			dataTable.Columns.Add("SL");
			// SL stays a string column, while DJ and JE are decimal. DEL only backs the delete
			// link.
			dataTable.Columns.Add("DJ", typeof(decimal));
			dataTable.Columns.Add("JE", typeof(decimal));
			dataTable.Columns.Add("DEL");
			// From here on the grid edits dataTable directly. CountJine and the XML writer,
			// however, read values back through gridView1.
			gridControl1.DataSource = dataTable;
			// Clone copies only the schema, so the baseline starts empty.
			originalDataTable = dataTable.Clone();
		}

		/// <summary>
		/// 设置商品项目数据
		/// </summary>
		/// <param name="iteminfos">商品项目数据集</param>
		public override void SetItemInfos(ClassItemInfo[] iteminfos)
		{
			// itemInfos is kept so that repositoryItemComboBox_SelectedIndexChanged can look up
			// the unit and price of a chosen name.
			this.itemInfos = iteminfos;
			// A null or empty array leaves the item list empty after clearing.
			if (repositoryItemComboBox1.Items.Count > 0)
				repositoryItemComboBox1.Items.Clear();
			if (itemInfos != null && itemInfos.Length > 0)
			{
				// Items are ordered by SortArrayHPByMcpysx before they are added, so the dropdown
				// follows that ordering.
				SortArrayHPByMcpysx(itemInfos);
				repositoryItemComboBox1.Items.AddRange(itemInfos);
			}
		}

		/// <summary>
		/// 设置往来单位数据
		/// </summary>
		/// <param name="clientinfos">往来单位数据集</param>
		public override void SetClientInfos(ClassClientInfo[] clientinfos)
		{
			// The payer list is rebuilt on every call, so calling this twice does not leave
			// duplicate entries.
			comboBoxFukdwmc.Items.Clear();

			if (isShouGY)
			{
				comboBoxShoukdw.Items.Clear();
				// In purchasing mode the payee list starts with the issuing taxpayer itself,
				// followed by every client.
				ClassClientInfo _nsrinfo = new ClassClientInfo(Manager.NSRMC, Manager.NSRSBM);
				// The taxpayer entry gets its Mcpysx value from the taxpayer name through
				// Lib.HZPY.ConvertToPYSX.
				_nsrinfo.Mcpysx = Lib.HZPY.ConvertToPYSX(Manager.NSRMC);
				comboBoxShoukdw.Items.Add(_nsrinfo);
			}

			// Stored for ClientIsExistedByMC-style lookups and for the sort below. A null array
			// leaves both lists holding only what was added above.
			this.clientInfos = clientinfos;
			if (clientInfos != null && clientInfos.Length > 0)
			{
				SortArrayKHByMcpysx(clientInfos);
				// Each client goes into the payer list and, in purchasing mode, into the payee
				// list after the taxpayer entry.
				for (int i=0;i<clientInfos.Length ;i++ )
				{
					ClassClientInfo _clientinfo = clientInfos[i];
					comboBoxFukdwmc.Items.Add(_clientinfo);
					if (isShouGY)
						comboBoxShoukdw.Items.Add(_clientinfo);
				}
				// No payee is preselected, so the box stays empty until chosen.
				if (isShouGY)
					comboBoxShoukdw.SelectedIndex = -1;
			}
		}


		/// <summary>
		/// 设置代开单位信息
		/// </summary>
		/// <param name="clientinfos"></param>
		public override void SetDaikClientInfos(ClassClientInfo[] clientinfos)
		{
			// Merchant entries are ordered by SortArrayKHByLRRQ, a different order from the client
			// lists above.
			comboBoxDaikkh.Items.Clear();
			this.daiKClientInfos = clientinfos;
			if (daiKClientInfos != null && daiKClientInfos.Length > 0)
			{
				SortArrayKHByLRRQ(daiKClientInfos);
				for (int i = 0; i < daiKClientInfos.Length; i++)
				{
					ClassClientInfo _clientinfo = daiKClientInfos[i];
					comboBoxDaikkh.Items.Add(_clientinfo);
				}
			}
		}

		/// <summary>
		/// Fills the reviewer dropdown with the given names in the order they arrive.
		/// </summary>
		public override void SetKaprInfos(string[] kprinfos)
		{
			// A null or empty array keeps the existing reviewer names instead of clearing them.
			if (kprinfos != null && kprinfos.Length > 0)
			{
				comboBoxFuhr.Items.Clear();
				foreach (string _kprxm in kprinfos)
					comboBoxFuhr.Items.Add(_kprxm);
			}
		}

		/// <summary>
		/// 校验发票UI输入数据
		/// </summary>
		/// <param name="isOnPrint">如果数据校验通过, 是否马上打印发票</param>
		/// <returns></returns>
		public override bool CheckingInvoiceData(bool isOnPrint)
		{
			#region 检查发票抬头
			// Faplx 2 is the refund case. It skips the payer name and ID checks and the
			// same-company check, because those fields come from the original invoice.
			bool _isRed = (InvoiceCommomDatas.Faplx == 2);
			if (!_isRed && comboBoxFukdwmc.Text == string.Empty)
			{
				StaticLib.PromptMsg("付款单位名称”未填写！");
				comboBoxFukdwmc.Focus();
				return false;
			}
			// The ID is verified in every case, but for a refund the result is ignored by the test
			// below.
			bool _isValid = InvoiceDataVerification.NsrsbmVerification(textBoxNsrsbm1.Text);
			if (!_isRed && _isValid == false)
			{
				StaticLib.PromptMsg("纳税人识别号（证件号）录入错误，请重新输入！");
				textBoxNsrsbm1.Focus();
				return false;
			}
			// The payee checks apply to refunds too, since _isRed does not guard this block.
			if (isShouGY)	//是否是收购业开票
			{
				if (comboBoxShoukdw.Text == string.Empty)
				{
					StaticLib.PromptMsg("收款单位名称”未填写！");
					comboBoxShoukdw.Focus();
					return false;
				}
				_isValid = InvoiceDataVerification.NsrsbmVerification(textBoxNsrsbm2.Text);
				if (_isValid == false)
				{
					StaticLib.PromptMsg("纳税人识别号（证件号）录入错误，请重新输入！");
					textBoxNsrsbm2.Focus();
					return false;
				}
			}

			// The payee is read from the editable controls in purchasing mode and from the fixed
			// labels otherwise, the same choice GetInvoiceUIInfos makes.
			string _shouk = isShouGY ? comboBoxShoukdw.Text : labelShoukdwmc.Text;
			string _shoukSh = isShouGY ? textBoxNsrsbm2.Text : labelShoukdwsbm.Text;

			// The same-company check needs both the name and the ID to match. The same name with a
			// different ID passes.
			if (!_isRed && comboBoxFukdwmc.Text.Equals(_shouk) && textBoxNsrsbm1.Text.Equals(_shoukSh))
			{
				StaticLib.PromptMsg("“付款单位”与“收款单位”不能为同一家企业！");
				comboBoxFukdwmc.Focus();
				return false;
			}
			#endregion

			#region 检查商品项目数据
			// VerifyXMMXDatas also commits the row being edited, so INVOICE_JE below reflects the
			// latest grid values.
			if (VerifyXMMXDatas() == true)
			{
				// No prompt is shown here; the limit warning is raised by gridView1_BeforeLeaveRow
				// when a row is left.
				if (INVOICE_JE > InvoiceCommomDatas.Fapxe)
					return false;
				//正票判断不能小于等于0
				if (InvoiceCommomDatas.Faplx == 0 && INVOICE_JE <= 0)
				{
					StaticLib.PromptMsg("正票的合计金额不能小于等于0！");
					return false;
				}
				//退票判断不能大于和等于0
				if (InvoiceCommomDatas.Faplx == 2 && INVOICE_JE >= 0)
				{
					StaticLib.PromptMsg("退票的合计金额不能大于等于0！");
					return false;
				}
			}
			else
				return false;
			#endregion
			// Reached only when the header, the name lengths, the limit and the sign of the total
			// all pass.
			return true;
		}

		/// <summary>
		/// Commits the current row and checks that each item name is at most 52 counted units long.
		/// Refunds always return true.
		/// </summary>
		private bool VerifyXMMXDatas()
		{
			bool _valid = true;

			// Refunds skip the item checks and always pass.
			if (InvoiceCommomDatas.Faplx != 2)
			{
				#region 检查商品项目项
				// The selected row is committed first by moving focus off it. On the last row
				// there is nothing below to move to, so BeforeLeaveRow is called directly to run
				// the row-count and limit checks.
				int[] _iselRowHandles = gridView1.GetSelectedRows();
				if (_iselRowHandles != null && _iselRowHandles.Length > 0)
				{
					int _selectedRowHandle = _iselRowHandles[0];	//选中行
					if (_selectedRowHandle != gridView1.RowCount - 1)
						gridView1.FocusedRowHandle = _selectedRowHandle + 1;
					else
						gridView1_BeforeLeaveRow(gridView1, new RowAllowEventArgs(gridView1.RowCount - 2, true));
				}
				// Every grid row is checked, including the new-item row, whose null name is
				// skipped.
				for (int j = 0; j < gridView1.RowCount; j++)
				{
					object _projectName = gridView1.GetRowCellValue(j, gridColumnXMMC);
					// The limit of 52 matches the 26 Chinese characters in the prompt, so
					// CountStrLength counts each such character as two. Every over-long row gets
					// its own prompt before the method returns false.
					if (_projectName != null
						&& PMXXUtil.CountStrLength(_projectName.ToString()) > 52)
					{
						_valid = false;
						StaticLib.PromptMsg("第" + (j + 1) + "条项目费用“名称”长度不应大于26个（中文）字符！");
					}
				}
				#endregion
			}

			return _valid;
		}

		/// <summary>
		/// 获取待打印发票的UI输入信息, XML格式
		/// </summary>
		public override string GetInvoiceUIInfos()
		{
			// The XML is built by string concatenation under a root named SK_KPJL. Element order
			// matters to whatever reads it, so new elements should be appended rather than
			// inserted.
			StringBuilder _invoiceMessage = new StringBuilder("<?xml version=\"1.0\" encoding=\"utf-8\"?><SK_KPJL>");
			_invoiceMessage.Append("<HYFLDM>" + Selvoza.Data.ApplicationManager.Instance.HYFLDM + "</HYFLDM>");
            _invoiceMessage.Append("<HY>" + PMXXUtil.EscapingXmlSpecialChar(labelHYFL.Text) + "</HY>");
			// KPZLID, FPDM and FPHM come from InvoiceCommomDatas rather than from the on-screen
			// labels.
			_invoiceMessage.Append("<KPZLID>" + InvoiceCommomDatas.Kaipzldm + "</KPZLID>");
			_invoiceMessage.Append("<KPZLMC>" + PMXXUtil.EscapingXmlSpecialChar(Selvoza.Data.ApplicationManager.Instance.KPZLMC) + "</KPZLMC>");
			_invoiceMessage.Append("<FPDM>" + InvoiceCommomDatas.Fapdm + "</FPDM>");
			_invoiceMessage.Append("<FPHM>" + InvoiceCommomDatas.Faphm + "</FPHM>");

			// Same payee choice as in CheckingInvoiceData, so the saved payee matches what was
			// validated.
			string _shouk = isShouGY ? comboBoxShoukdw.Text : labelShoukdwmc.Text;
			string _shoukSh = isShouGY ? textBoxNsrsbm2.Text : labelShoukdwsbm.Text;

			_invoiceMessage.Append("<SKRMC>" + PMXXUtil.EscapingXmlSpecialChar(_shouk) + "</SKRMC>");
			_invoiceMessage.Append("<SKRSH>" + _shoukSh + "</SKRSH>");
			_invoiceMessage.Append("<FKRMC>" + PMXXUtil.EscapingXmlSpecialChar(comboBoxFukdwmc.Text) + "</FKRMC>");
			_invoiceMessage.Append("<FKRSH>" + textBoxNsrsbm1.Text + "</FKRSH>");
			// KPRMC and KPRSH hold the issuing taxpayer from InvoiceCommomDatas, separately from
			// the payee fields.
			_invoiceMessage.Append("<KPRMC>" + PMXXUtil.EscapingXmlSpecialChar(InvoiceCommomDatas.Nsrmc) + "</KPRMC>");
			_invoiceMessage.Append("<KPRSH>" + InvoiceCommomDatas.Nsrsbm + "</KPRSH>");

			// Substring(1) drops the leading "￥". decimal.Parse accepts the "n2" group separators
			// and a minus sign, so "￥-1,234.50" gives -1234.50. The "￥0.00" reset text gives 0.
			decimal _hejje = decimal.Parse(this.labelHjrmbXX.Text.Substring(1));	//ⓧ合计金额小写
			_invoiceMessage.Append("<JE>" + _hejje.ToString() + "</JE>");

			_invoiceMessage.Append("<KPRXM>" + PMXXUtil.EscapingXmlSpecialChar(this.labelKaipr.Text) + "</KPRXM>");	//开票人姓名
			// KPRQ is the time this XML is built, not the date shown in labelKaiprq.
			_invoiceMessage.Append("<KPRQ>" + System.DateTime.Now.ToString("yyyyMMdd HH:mm:ss") + "</KPRQ>");	//开票时间
			_invoiceMessage.Append("<SKM></SKM>");								//税控码信息
			_invoiceMessage.Append("<FHRXM>" + PMXXUtil.EscapingXmlSpecialChar(comboBoxFuhr.Text) + "</FHRXM>");		//复核人姓名
			_invoiceMessage.Append("<FPXE>" + InvoiceCommomDatas.Fapxe.ToString() + "</FPXE>");				//发票限额
			_invoiceMessage.Append("<YFPDM>" + InvoiceCommomDatas.YFapdm + "</YFPDM>");		//原发票代码
			_invoiceMessage.Append("<YFPHM>" + InvoiceCommomDatas.YFaphm + "</YFPHM>");		//原发票号码
			// TWBPBZ is "1" when TSTuiP is set and "0" otherwise.
			string _twBpBz = this.TSTuiP ? "1" : "0";
			_invoiceMessage.Append("<TWBPBZ>" + _twBpBz + "</TWBPBZ>");

			// KPLXID carries Faplx unchanged: 0 for a normal invoice, 1 for the void case that
			// adds ZFRQ and ZFRXM, and 2 for a refund.
			_invoiceMessage.Append("<KPLXID>" + InvoiceCommomDatas.Faplx + "</KPLXID>");
			// Faplx 1 also records the void time and the name of the person who voided the
			// invoice.
			if (InvoiceCommomDatas.Faplx == 1)
			{
				_invoiceMessage.Append("<ZFRQ>" + System.DateTime.Now.ToString("yyyyMMdd HH:mm:ss") + "</ZFRQ>");						//作废时间
				_invoiceMessage.Append("<ZFRXM>" + PMXXUtil.EscapingXmlSpecialChar(InvoiceCommomDatas.Zuofrxm) + "</ZFRXM>");	//作废人姓名	//放在InvoiceData的Zuofrxm中传过来
			}

			// With DKDWBZ 0 the five free remark boxes are written. Otherwise the first three
			// lines are built from the merchant, certificate-number and amount fields, each with a
			// fixed prefix.
			if (Selvoza.Data.ApplicationManager.Instance.DKDWBZ == 0)
			{
				_invoiceMessage.Append("<BZ1>" + PMXXUtil.EscapingXmlSpecialChar(textBoxBeiz1.Text) + "</BZ1>");		//备注1
				_invoiceMessage.Append("<BZ2>" + PMXXUtil.EscapingXmlSpecialChar(textBoxBeiz2.Text) + "</BZ2>");		//备注2
				_invoiceMessage.Append("<BZ3>" + PMXXUtil.EscapingXmlSpecialChar(textBoxBeiz3.Text) + "</BZ3>");		//备注3
				_invoiceMessage.Append("<BZ4>" + PMXXUtil.EscapingXmlSpecialChar(textBoxBeiz4.Text) + "</BZ4>");		//备注4
				_invoiceMessage.Append("<BZ5>" + PMXXUtil.EscapingXmlSpecialChar(textBoxBeiz5.Text) + "</BZ5>");		//备注5
			}
			else
			{
				// The prefixes here must stay in step with the Substring calls that restore them.
				// "商    户：" is 7 characters, and "完税证号：" and "完税金额：" are 5 each, matching
				// Substring(7) and Substring(5).
				_invoiceMessage.Append("<BZ1>商    户：" + PMXXUtil.EscapingXmlSpecialChar(comboBoxDaikkh.Text) + "</BZ1>");		//备注1
				_invoiceMessage.Append("<BZ2>完税证号：" + PMXXUtil.EscapingXmlSpecialChar(textBoxWanszh.Text) + "</BZ2>");		//备注2
				_invoiceMessage.Append("<BZ3>完税金额：" + textBoxWansje.Text + "</BZ3>");		//备注3
				_invoiceMessage.Append("<BZ4>" + PMXXUtil.EscapingXmlSpecialChar(textBoxBZ4.Text) + "</BZ4>");		//备注4
                _invoiceMessage.Append("<BZ5>" + PMXXUtil.EscapingXmlSpecialChar(textBoxBZ5.Text) + "</BZ5>");		//备注5
			}

			//商品项目信息
			if (gridView1.RowCount > 0)
			{
				// XH is the grid position plus one, so a skipped row leaves a gap in the
				// numbering.
				_invoiceMessage.Append("<MX RecNum= \"" + dataTable.Rows.Count + "\" " + "HJJE=\"" + this.labelHjrmbXX.Text.Substring(1) + "\">");		// 明细条数	合计金额
				// Rows are walked through the view, so their order is the displayed order of the
				// grid.
				for (int i = 0; i < gridView1.RowCount; i++)
				{
					// Display text is used, so SL carries the "###,###,###.####" grid format and
					// JE the "n2" format.
					string _hpmc = gridView1.GetRowCellDisplayText(i, gridColumnXMMC);	// HPMC 项目名称
					string _jldw = gridView1.GetRowCellDisplayText(i, gridColumnJLDW);	// JLDW 计量单位
					string _sl = gridView1.GetRowCellDisplayText(i, gridColumnSL);		// SL 数量
					string _dj = gridView1.GetRowCellDisplayText(i, gridColumnDJ);		// DJ 单价
					string _je = gridView1.GetRowCellDisplayText(i, gridColumnJE);		// JE 金额
					// Only rows with both a name and an amount are written, which leaves out the
					// new-item row.
					if (_hpmc != string.Empty && _je != string.Empty)
					{
						// DJ and JE pass through FormatJineStr, while SL keeps the grid's display
						// text.
						_invoiceMessage.Append("<Row " +
							"XH=\"" + (i + 1).ToString() + "\" " +
							"HPMC=\"" + PMXXUtil.EscapingXmlSpecialChar(_hpmc) + "\" " +
							"JLDW=\"" + PMXXUtil.EscapingXmlSpecialChar(_jldw) + "\" " +
							"SL=\"" + _sl + "\" " +
							"DJ=\"" + FormatJineStr(_dj) + "\" " +
							"JE=\"" + FormatJineStr(_je) + "\" " +
							"BZ=\"\"></Row>");
					}
				}
			}
			else
				_invoiceMessage.Append("<MX RecNum= \"0\" HJJE=\"" + "0.00" + "\">");	//构建成空记录集

			// Both branches leave MX open, and this single append closes it and the root.
			_invoiceMessage.Append("</MX></SK_KPJL>");	//HJJE是合计金额
			return _invoiceMessage.ToString();
		}

		/// <summary>
		/// 根据本地存储的UI输入信息, 恢复发票界面
		/// </summary>
		/// <param name="xmlinfo">发票的UI输入信息, XML格式</param>
		/// <param name="pmxxbb">UI信息版本, 0打印接口信息, 1存储到数据库的XML拼接信息</param>
		public override void SetInvoiceByLocalInfos(string xmlinfo, short pmxxbb)
		{
			// Restores an editable invoice from saved XML. Unlike SetInvoiceForShown, it strips
			// "\r\n" from values and recomputes the totals from the grid.
			System.Xml.XmlDocument _xmldoc = new XmlDocument();
			_xmldoc.PreserveWhitespace = true;
			// Whitespace is preserved, so the stored "\r\n" sequences survive loading; each value
			// below removes them with Replace.
			_xmldoc.LoadXml(xmlinfo);
			XmlNode _root = _xmldoc.DocumentElement;

			// Each value has "\r\n" removed, so a line break inside a stored name does not reach
			// the single-line controls.
			string _hymc = _root.SelectSingleNode("HY").InnerText.Replace("\r\n","");	//行业名称
			labelHYFL.Text = _hymc;
			// This only ever switches to purchasing mode. A different industry name leaves the
			// current mode unchanged.
			if (_hymc == "收购业")
			{
				isShouGY = true;
				labelShoukdwmc.Visible = false;
				labelShoukdwsbm.Visible = false;
				comboBoxShoukdw.Visible = true;
				textBoxNsrsbm2.Visible = true;
			}

			// Setting Text fires comboBoxFukdwmc_TextChanged, which overwrites textBoxNsrsbm1. The
			// next line therefore has to come after this one.
			comboBoxFukdwmc.Text = _root.SelectSingleNode("FKRMC").InnerText.Replace("\r\n","");	//付款单位名称 FKRMC 
			// pmxxbb 0 reads the ID elements as FKRSBM and SKRSBM and the remarks under a BZ
			// element. pmxxbb 1 reads FKRSH and SKRSH with the BZ1 to BZ5 elements directly under
			// the root. Every element read here must exist, or InnerText is taken on null and
			// throws.
			string _fkr = pmxxbb == 0 ? "FKRSBM" : "FKRSH";
			textBoxNsrsbm1.Text = _root.SelectSingleNode(_fkr).InnerText.Replace("\r\n","");		//付款人识别码 pmxxbb==0 FKRSBM pmxxbb==1 FKRSH

			if (isShouGY)	//是否是收购业开票
				comboBoxShoukdw.Text = _root.SelectSingleNode("SKRMC").InnerText.Replace("\r\n","");	// SKRMC 收款单位名称
			else
				labelShoukdwmc.Text = _root.SelectSingleNode("SKRMC").InnerText.Replace("\r\n","");

			string _struip = pmxxbb == 0 ? "SKRSBM" : "SKRSH";	//收款人识别码 pmxxbb==0 SKRSBM pmxxbb==1 SKRSH
			if (isShouGY)	//是否是收购业开票
				textBoxNsrsbm2.Text = _root.SelectSingleNode(_struip).InnerText.Replace("\r\n","");
			else
				labelShoukdwsbm.Text = _root.SelectSingleNode(_struip).InnerText.Replace("\r\n","");

			//开票人与复核人
			comboBoxFuhr.Text = _root.SelectSingleNode("FHRXM").InnerText.Replace("\r\n","");				//复核人姓名	FHRXM
			// For a refund (Faplx 2), the drawer and the first remark line come from
			// InvoiceCommomDatas, not from the XML. The first remark line holds the original
			// invoice code and number.
			if (InvoiceCommomDatas.Faplx == 2)
			{
				// For a refund the drawer comes from InvoiceCommomDatas, so KPRXM in the XML is
				// never read in that case.
				labelKaipr.Text = InvoiceCommomDatas.Kaiprxm;	//开票人姓名	KPRXM
				if (Selvoza.Data.ApplicationManager.Instance.DKDWBZ == 0)
					textBoxBeiz1.Text = "原发票代码：" + InvoiceCommomDatas.YFapdm + " 原发票号码：" + InvoiceCommomDatas.YFaphm;
				else
					textBoxBZ4.Text = "原发票代码：" + InvoiceCommomDatas.YFapdm +" 原发票号码：" + InvoiceCommomDatas.YFaphm;
			}

			//备注1 - 备注5
			XmlNode _bzNode = pmxxbb == 0 ? _root.SelectSingleNode("BZ") : _root;
			if (InvoiceCommomDatas.Faplx != 2)
			{
				if (Selvoza.Data.ApplicationManager.Instance.DKDWBZ == 0)
					textBoxBeiz1.Text = _bzNode.SelectSingleNode("BZ1").InnerText.Replace("\r\n","");
				else
					textBoxBZ4.Text = _bzNode.SelectSingleNode("BZ4").InnerText.Replace("\r\n", "");
				// Outside refunds the first remark line and the drawer are both taken from the
				// XML.
				labelKaipr.Text = _root.SelectSingleNode("KPRXM").InnerText.Replace("\r\n","");	//开票人姓名	KPRXM
			}
			if (Selvoza.Data.ApplicationManager.Instance.DKDWBZ == 0)
			{
				textBoxBeiz2.Text = _bzNode.SelectSingleNode("BZ2").InnerText.Replace("\r\n","");
				textBoxBeiz3.Text = _bzNode.SelectSingleNode("BZ3").InnerText.Replace("\r\n","");
				textBoxBeiz4.Text = _bzNode.SelectSingleNode("BZ4").InnerText.Replace("\r\n","");
				textBoxBeiz5.Text = _bzNode.SelectSingleNode("BZ5").InnerText.Replace("\r\n","");
			}
			else
			{
				// The prefix is cut before "\r\n" is removed. A BZ1 shorter than 7 characters, or
				// a BZ2 or BZ3 shorter than 5, throws ArgumentOutOfRangeException.
				comboBoxDaikkh.Text = _bzNode.SelectSingleNode("BZ1").InnerText.Substring(7).Replace("\r\n", "");
				textBoxWanszh.Text = _bzNode.SelectSingleNode("BZ2").InnerText.Substring(5).Replace("\r\n","");
				textBoxWansje.Text = _bzNode.SelectSingleNode("BZ3").InnerText.Substring(5).Replace("\r\n","");
				textBoxBZ5.Text = _bzNode.SelectSingleNode("BZ5").InnerText.Replace("\r\n","");
			}

			//商品项目明细
			XmlNode _mxNode = _root.SelectSingleNode("MX");
            
			// Rows are appended without clearing the table first.
			foreach (XmlNode _rowNode in _mxNode.SelectNodes("Row"))
			{
                // DJ and JE receive strings that the decimal columns convert when set, so a
                // non-numeric value throws here.
                DataRow newRow = dataTable.NewRow();
                newRow["XMMC"] = _rowNode.Attributes["HPMC"].Value.Replace("\r\n","");
                newRow["JLDW"] = _rowNode.Attributes["JLDW"].Value.Replace("\r\n","");
                newRow["SL"] = _rowNode.Attributes["SL"].Value.Replace("\r\n","");
                newRow["DJ"] = _rowNode.Attributes["DJ"].Value.Replace("\r\n","");
                newRow["JE"] = _rowNode.Attributes["JE"].Value.Replace("\r\n","");
                dataTable.Rows.Add(newRow);
			}
			// Copy, unlike the Clone in InitialDataSource, keeps the rows. The loaded items
			// therefore become the baseline NeedPromptOnClose compares against.
			originalDataTable = dataTable.Copy();
			// CountJine rebuilds both total labels and INVOICE_JE from the rows just added,
			// applying the refund sign when Faplx is 2.
			CountJine();//计算合计

		}

		/// <summary>
		/// Fills the control for viewing only. Values are used as stored without removing "\r\n",
		/// and the totals come from the JE element rather than being recalculated.
		/// </summary>
		public override void SetInvoiceForShown(string xmlinfo, short pmxxbb)
		{
			System.Xml.XmlDocument _xmldoc = new XmlDocument();
			_xmldoc.PreserveWhitespace = true;
			_xmldoc.LoadXml(xmlinfo);
			XmlNode _root = _xmldoc.DocumentElement;
			//行业分类
			string _hymc = _root.SelectSingleNode("HY").InnerText;	//行业名称
			labelHYFL.Text = _hymc;
			if (_hymc == "收购业")
			{
				isShouGY = true;
				labelShoukdwmc.Visible = false;
				labelShoukdwsbm.Visible = false;
				comboBoxShoukdw.Visible = true;
				textBoxNsrsbm2.Visible = true;
			}

			// The heading lookup runs only when IsShown is set, and it uses FPZLDM for pmxxbb 0 or
			// KPZLID otherwise.
			if (IsShown)
			{
				string _fplxField = pmxxbb == 0 ? "FPZLDM" : "KPZLID";
				string _kpzlid = _root.SelectSingleNode(_fplxField).InnerText;
				// The id is spliced into the query text, so it is only used when it is non-empty
				// and every character is an ASCII digit.
				bool _isNumeric = _kpzlid.Length > 0;
				foreach (char _ch in _kpzlid)
					if (_ch < '0' || _ch > '9')
						_isNumeric = false;
				if (_isNumeric)
				{
					object _faplxObj = Manager.Database.ExecuteScalar2("select GSDS from DM_KPZL where KPZLID = " + _kpzlid, (System.Data.OleDb.OleDbTransaction)null);
					// Only a GSDS value of "2" switches the heading to the local tax bureau form.
					if (_faplxObj.ToString() == "2")
						this.labelHeader.Text = "上 海 市 地 方 税 务 局 通 用 机 打 发 票"; 
				}
			}

			//往来单位信息

			comboBoxFukdwmc.Text = _root.SelectSingleNode("FKRMC").InnerText;	//付款单位名称 FKRMC 
			// The payer ID element name depends on the XML version, exactly as in
			// SetInvoiceByLocalInfos.
			string _sbmField = pmxxbb == 0 ? "FKRSBM" : "FKRSH";
			textBoxNsrsbm1.Text = _root.SelectSingleNode(_sbmField).InnerText;		//付款人识别码 pmxxbb==0 FKRSBM pmxxbb==1 FKRSH

			if (isShouGY)	//是否是收购业开票
				comboBoxShoukdw.Text = _root.SelectSingleNode("SKRMC").InnerText;	// SKRMC 收款单位名称
			else
				labelShoukdwmc.Text = _root.SelectSingleNode("SKRMC").InnerText;

			_sbmField = pmxxbb == 0 ? "SKRSBM" : "SKRSH";
			if (isShouGY)	//是否是收购业开票
				textBoxNsrsbm2.Text = _root.SelectSingleNode(_sbmField).InnerText;
			else
				labelShoukdwsbm.Text = _root.SelectSingleNode(_sbmField).InnerText;

			labelKaipr.Text = _root.SelectSingleNode("KPRXM").InnerText;	//开票人姓名	KPRXM
			comboBoxFuhr.Text = _root.SelectSingleNode("FHRXM").InnerText;		//复核人姓名	FHRXM
			string _hejrmb = _root.SelectSingleNode("JE").InnerText;
			// The figure label shows JE as stored, so its format follows the XML rather than "n2".
			labelHjrmbXX.Text = "￥" + _hejrmb;
			string _hejrmbCN = "ⓧ";
			// A negative JE is split into the word 负 plus the capital words for its absolute
			// value. Example: "-120.50" becomes "ⓧ负" followed by CmycurD(120.50), while the figure
			// label keeps "￥-120.50".
			if (_hejrmb.StartsWith("-"))	//负的时候
			{
				_hejrmb = _hejrmb.Substring(1);
				_hejrmbCN += "负";
			}
			// Example: "250" becomes "ⓧ" followed by CmycurD(250). The words follow the absolute
			// value, with 负 already added for negatives.
			labelHjrmbDX.Text = _hejrmbCN + ConvertNumToRMB.CmycurD(decimal.Parse(_hejrmb));

			//备注1 - 备注5
			XmlNode _bzNode = pmxxbb == 0 ? _root.SelectSingleNode("BZ") : _root;
			if (Selvoza.Data.ApplicationManager.Instance.DKDWBZ == 0)
			{
				textBoxBeiz1.Text = _bzNode.SelectSingleNode("BZ1").InnerText;
				textBoxBeiz2.Text = _bzNode.SelectSingleNode("BZ2").InnerText;
				textBoxBeiz3.Text = _bzNode.SelectSingleNode("BZ3").InnerText;
				textBoxBeiz4.Text = _bzNode.SelectSingleNode("BZ4").InnerText;
				textBoxBeiz5.Text = _bzNode.SelectSingleNode("BZ5").InnerText;
			}
			else
			{
				// The merchant, certificate and amount prefixes are cut by the same lengths used
				// in SetInvoiceByLocalInfos.
				comboBoxDaikkh.Text = _bzNode.SelectSingleNode("BZ1").InnerText.Substring(7);
				textBoxWanszh.Text = _bzNode.SelectSingleNode("BZ2").InnerText.Substring(5);
				textBoxWansje.Text = _bzNode.SelectSingleNode("BZ3").InnerText.Substring(5);
				textBoxBZ4.Text = _bzNode.SelectSingleNode("BZ4").InnerText;
				textBoxBZ5.Text = _bzNode.SelectSingleNode("BZ5").InnerText;
			}

			//商品项目明细
			XmlNode _mxNode = _root.SelectSingleNode("MX");
			// The grid is refilled here but not totalled. The total labels keep the JE element set
			// above.
			dataTable.Clear();
			foreach (XmlNode _rowNode in _mxNode.SelectNodes("Row"))
			{
                DataRow newRow = dataTable.NewRow();
				newRow["XMMC"] = _rowNode.Attributes["HPMC"].Value;
				newRow["JLDW"] = _rowNode.Attributes["JLDW"].Value;
				newRow["SL"] = _rowNode.Attributes["SL"].Value;
				// Only DJ passes through FormatJineStr here. JE is stored exactly as written in
				// the XML.
				newRow["DJ"] = FormatJineStr(_rowNode.Attributes["DJ"].Value);
				newRow["JE"] = _rowNode.Attributes["JE"].Value;
				dataTable.Rows.Add(newRow);
			}

		}

		/// <summary>
		/// 由数据源中的发票信息和基础信息刷新发票界面
		/// </summary>
		public override void SetInvoiceByDataSource(string fpdm, string fphm, string hymc, DataRow kpjlRow, DataRow[] xmmxRows)
		{
			// Rebuilds the view from a stored invoice row and its item rows. The date and drawer
			// come from InvoiceCommomDatas.
			labelKaiprq.Text = InvoiceCommomDatas.Kaiprq;	// 开票日期
			textBoxFapdm.Text = fpdm;	// 发票代码
			textBoxFaphm.Text = fphm;	// 发票号码
			labelHYFL.Text = hymc;	// 行业

			//往来单位信息
			if (hymc == "收购业")
			{
				isShouGY = true;
				labelShoukdwmc.Visible = false;
				labelShoukdwsbm.Visible = false;
				comboBoxShoukdw.Visible = true;
				textBoxNsrsbm2.Visible = true;
			}

			// Setting the payer text triggers the ID lookup, but the stored FKDWSH assigned next
			// replaces whatever it found.
			comboBoxFukdwmc.Text = kpjlRow["FKDWMC"].ToString();	// 付款单位名称
			textBoxNsrsbm1.Text = kpjlRow["FKDWSH"].ToString();		// 付款人识别号

			// The payee is always the current taxpayer from ApplicationManager, whatever the
			// stored row holds.
			if (isShouGY)	//是否是收购业开票
			{
				comboBoxShoukdw.Text = Selvoza.Data.ApplicationManager.Instance.NSRMC;	// 收款单位名称
			}
			else
				labelShoukdwmc.Text = Selvoza.Data.ApplicationManager.Instance.NSRMC;

			if (isShouGY)	//是否是收购业开票
				textBoxNsrsbm2.Text = Selvoza.Data.ApplicationManager.Instance.NSRSBM;	// 收款人识别号
			else
				labelShoukdwsbm.Text = Selvoza.Data.ApplicationManager.Instance.NSRSBM;

			//开票人与复核人
			comboBoxFuhr.Text = kpjlRow["FHRXM"].ToString();	// 复核人
			labelKaipr.Text = InvoiceCommomDatas.Kaiprxm;//开票人

			//合计金额
			decimal _hejrmb = decimal.Parse(kpjlRow["HJRMB"].ToString());
			labelHjrmbXX.Text = "￥" + _hejrmb.ToString("n2");
			labelHjrmbDX.Text = "ⓧ" + ConvertNumToRMB.CmycurD(_hejrmb);

			//备注
			textBoxBeiz1.Text = kpjlRow["BZ1"].ToString();
			textBoxBeiz2.Text = kpjlRow["BZ2"].ToString();
			textBoxBeiz3.Text = kpjlRow["BZ3"].ToString();
			textBoxBeiz4.Text = kpjlRow["BZ4"].ToString();
			textBoxBeiz5.Text = kpjlRow["BZ5"].ToString();

			//项目明细
			dataTable.Clear();
			// Stored DJ and JE values are reformatted through FormatJineStr before the decimal
			// columns convert them.
			if (xmmxRows != null && xmmxRows.Length > 0)
			{
				foreach (DataRow xmmmxRow in xmmxRows)
				{
					DataRow newRow = dataTable.NewRow();
					newRow["XMMC"] = xmmmxRow["XMMC"];
					newRow["JLDW"] = xmmmxRow["JLDW"];
					newRow["SL"] = xmmmxRow["SL"];
					newRow["DJ"] = FormatJineStr(xmmmxRow["DJ"].ToString());
					newRow["JE"] = FormatJineStr(xmmmxRow["JE"].ToString());
					dataTable.Rows.Add(newRow);
				}
			}
		}

		/// <summary>
		/// 控制发票UI界面控件
		/// </summary>
		public override void DisabledUIInputControl()
		{
			// Header fields are editable only when bTstuip is set and the invoice is not just
			// being shown.
			comboBoxFukdwmc.Enabled = bTstuip && !bShown;
			textBoxNsrsbm1.Enabled = bTstuip && !bShown;
			comboBoxShoukdw.Enabled = bTstuip && !bShown;
			textBoxNsrsbm2.Enabled = bTstuip && !bShown;
			// && binds tighter than ||, so this reads (Faplx != 0 && !bTstuip) || bShown. The
			// delete link stays visible for Faplx 0 and whenever bTstuip is set, unless the
			// invoice is only being shown.
			if (InvoiceCommomDatas.Faplx != 0 && !bTstuip || bShown)
				gridColumnDel.VisibleIndex = -1;
			// The first remark line and textBoxBZ4 hold the original invoice reference and are
			// never editable here.
			textBoxBeiz1.Enabled = false;
			// The remaining remark lines, the reviewer and textBoxBZ5 are editable only for a
			// refund that is not just being shown.
			textBoxBeiz2.Enabled = (InvoiceCommomDatas.Faplx == 2 && !bShown);
			textBoxBeiz3.Enabled = (InvoiceCommomDatas.Faplx == 2 && !bShown);
			textBoxBeiz4.Enabled = (InvoiceCommomDatas.Faplx == 2 && !bShown);
			textBoxBeiz5.Enabled = (InvoiceCommomDatas.Faplx == 2 && !bShown);
			// Merchant and certificate fields follow the header rule rather than the remark rule.
			comboBoxDaikkh.Enabled = bTstuip && !bShown;
			textBoxWanszh.Enabled = bTstuip && !bShown;
			textBoxWansje.Enabled = bTstuip && !bShown;
			textBoxBZ4.Enabled = false;
			textBoxBZ5.Enabled = (InvoiceCommomDatas.Faplx == 2 && !bShown);

			comboBoxFuhr.Enabled = (InvoiceCommomDatas.Faplx == 2 && !bShown);
			// Grid editing and the new-item row follow the header rule, so a shown invoice cannot
			// be edited.
			gridView1.OptionsBehavior.Editable = bTstuip && !bShown;
			gridView1.OptionsView.ShowNewItemRow = bTstuip && !bShown;
		}

		/// <summary>
		/// 更新界面相关控件
		/// </summary>
		public override void UpdateControlInfos()
		{
			// Resets the control to a blank invoice. Enable states are restored for the controls
			// of the current remark mode only.
			comboBoxFukdwmc.Enabled = true;
			comboBoxFukdwmc.Text = string.Empty;
			// When an invoice is only being shown, the identification numbers are kept.
			if (!IsShown)
			{
				textBoxNsrsbm1.Text = string.Empty;
				textBoxNsrsbm1.Enabled = true;
			}

			if (isShouGY)					//是否是收购业开票
			{
				comboBoxShoukdw.Enabled = true;
				comboBoxShoukdw.Text = string.Empty;
				if (!IsShown)
				{
					textBoxNsrsbm2.Enabled = true;
					textBoxNsrsbm2.Text = string.Empty;
				}
			}

			comboBoxFuhr.Enabled = true;
			comboBoxFuhr.Text = string.Empty;
			// Only the remark boxes of the active DKDWBZ mode are cleared and enabled.
			if (Selvoza.Data.ApplicationManager.Instance.DKDWBZ == 0)
			{
				textBoxBeiz1.Enabled = true;
				textBoxBeiz1.Text = string.Empty;
				textBoxBeiz2.Enabled = true;
				textBoxBeiz2.Text = string.Empty;
				textBoxBeiz3.Enabled = true;
				textBoxBeiz3.Text = string.Empty;
				textBoxBeiz4.Enabled = true;
				textBoxBeiz4.Text = string.Empty;
				textBoxBeiz5.Enabled = true;
				textBoxBeiz5.Text = string.Empty;
			}
			else
			{
				comboBoxDaikkh.Enabled = true;
				comboBoxDaikkh.Text = string.Empty;
				textBoxWanszh.Enabled = true;
				textBoxWanszh.Text = string.Empty;
				textBoxWansje.Enabled = true;
				textBoxWansje.Text = string.Empty;
				textBoxBZ4.Enabled = true;
				textBoxBZ4.Text = string.Empty;
				textBoxBZ5.Enabled = true;
				textBoxBZ5.Text = string.Empty;
			}

			// Cleared in both remark modes.
			textBoxBeiz5.Text = string.Empty;


			// These texts match the defaults set in InitializeComponent and the zero case of
			// CountJine.
			labelHjrmbDX.Text = "ⓧ零元整";
			labelHjrmbXX.Text = "￥0.00";

			// Editing and the new-item row are switched back on unconditionally, undoing
			// DisabledUIInputControl.
			gridView1.OptionsBehavior.Editable = true;
			gridView1.OptionsView.ShowNewItemRow = true;

			// Both tables are emptied so that NeedPromptOnClose finds no difference on a fresh
			// invoice.
			dataTable.Clear();
			originalDataTable.Clear();

			// Focus goes back to the payer name, the first field for a new invoice.
			comboBoxFukdwmc.Focus();
		}

		/// <summary>
		/// 同步新添加的商品项目到基础信息表中
		/// </summary>
		public override void SyncNewMxToOriginalTable()
		{
			// The base sync runs first, and then the baseline is copied, so NeedPromptOnClose
			// reports no change right after a sync.
			base.SyncNewMxToOriginalTable();
			// After the base sync, the current rows become the baseline for detecting unsaved
			// changes.
			originalDataTable = dataTable.Copy();
		}

		/// <summary>
		/// 关闭发票控件时验证
		/// </summary>
		/// <returns>是否关闭</returns>
		public override bool NeedPromptOnClose()
		{
			// This commits any pending cell edit before comparing. While the grid is below
			// ITEM_ROWS, focus moves to the new-item row, which makes the current row validate.
			// When the grid is full, ValidateRow is run directly.
			if (gridView1.RowCount != ITEM_ROWS)
				gridView1.FocusedRowHandle = gridView1.RowCount;
			else
				gridView1_ValidateRow(gridView1, new ValidateRowEventArgs(gridView1.RowCount - 1));

			// Rows are compared position by position as strings, skipping the DEL column. Any
			// difference in count or value asks before closing.
			if (dataTable.Rows.Count != originalDataTable.Rows.Count)
				return true;
			else
			{
				// Position-by-position comparison means that reordering otherwise identical rows
				// also counts as a change.
				for (int i = 0; i < dataTable.Rows.Count; i++)
				{
					DataRow curRow = dataTable.Rows[i];
					DataRow orrRow = originalDataTable.Rows[i];
					foreach (DataColumn column in dataTable.Columns)
					{
						// Values are compared through ToString, so a decimal and the same text
						// with matching formatting compare equal.
						if (column.ColumnName != "DEL"
							&& curRow[column.ColumnName].ToString() != orrRow[column.ColumnName].ToString())
							return true;
					}
				}
				// Identical rows still prompt when NeedSave is set and either table has rows.
				if ((dataTable.Rows.Count > 0 || originalDataTable.Rows.Count > 0) && NeedSave)
					return true;
				return false;
			}
		}

		#region GDI+打印发票控件
		/// <summary>
		/// 加载打印参数。
		/// 字段的打印精度、精确到分（小数点后两位）比较合理，默认使用GDI+即可。
		/// Top、Left用于设置字段的起始坐标，在打印区域（requestBody节点指定的矩形区域内），字段打印Hegih/Width范围最好设置小一些。
		/// </summary>
		private void LoadPrintConfig()
		{
			// GetType() returns the runtime type, so a derived class loads printConfigName from
			// its own assembly.
			System.Reflection.Assembly ass = GetType().Assembly;
			string path = printConfigName;
			using (Stream stream = ass.GetManifestResourceStream(path))
			{
				try
				{
					System.Xml.XmlDocument xDom = new XmlDocument();
					// A missing resource leaves stream null. Load then throws, and the catch below
					// shows the message.
					xDom.Load(stream);
					XmlNode root = xDom.DocumentElement;
					//边界
					this.leftMargin = float.Parse(root.SelectSingleNode("leftMargin").InnerText);
					// Printer offsets from Manager are added to the left and top margins, and
					// every element below is placed relative to those. Widths and heights are
					// taken as they stand.
					leftMargin += this.Manager.PrinterLeftMargin;
					this.topMargin = float.Parse(root.SelectSingleNode("topMargin").InnerText);
					topMargin += this.Manager.PrinterTopMargin;
					this.rightMargin = float.Parse(root.SelectSingleNode("rightMargin").InnerText);
					// The right and bottom margins are stored but do not take part in positioning
					// below.
					this.bottomMargin = float.Parse(root.SelectSingleNode("bottomMargin").InnerText);


					// Each of the blocks below repeats the same pattern for one element: Top gets
					// topMargin and Left gets leftMargin.
					XmlNode _pmxxNode = root.SelectSingleNode("kaiprq");
					// A missing element keeps its previous values. A parse error shows its message
					// and leaves every later field unread.
					if (_pmxxNode != null)
					{
						NodeConfig _kaiprqConfig = ReadNodeConfig(_pmxxNode);
						kaiprqTop = _kaiprqConfig.Top + topMargin;
						kaiprqLeft = _kaiprqConfig.Left + leftMargin;
						kaiprqWidth = _kaiprqConfig.Width;
						kaiprqHeigh = _kaiprqConfig.Height;
					}
					_pmxxNode = root.SelectSingleNode("hangylb");
					if (_pmxxNode != null)
					{
						NodeConfig _hangylbConfig = ReadNodeConfig(_pmxxNode);
						hangylbTop = _hangylbConfig.Top + topMargin;
						hangylbLeft = _hangylbConfig.Left + leftMargin;
						hangylbWidth = _hangylbConfig.Width;
						hangylbHeigh = _hangylbConfig.Height;
					}
					_pmxxNode = root.SelectSingleNode("fukdwmc");
					if (_pmxxNode != null)
					{
						NodeConfig _fukdwmcConfig = ReadNodeConfig(_pmxxNode);
						fukdwmcTop = _fukdwmcConfig.Top + topMargin;
						fukdwmcLeft = _fukdwmcConfig.Left + leftMargin;
						fukdwmcWidth = _fukdwmcConfig.Width;
						fukdwmcHeigh = _fukdwmcConfig.Height;
					}
					_pmxxNode = root.SelectSingleNode("shoukdwmc");
					if (_pmxxNode != null)
					{
						NodeConfig _shoukdwmcConfig = ReadNodeConfig(_pmxxNode);
						shoukdwmcTop = _shoukdwmcConfig.Top + topMargin;
						shoukdwmcLeft = _shoukdwmcConfig.Left + leftMargin;
						shoukdwmcWidth = _shoukdwmcConfig.Width;
						shoukdwmcHeigh = _shoukdwmcConfig.Height;
					}
					_pmxxNode = root.SelectSingleNode("nsrsbm1");
					if (_pmxxNode != null)
					{
						NodeConfig _nsrsbm1Config = ReadNodeConfig(_pmxxNode);
						nsrsbm1Top = _nsrsbm1Config.Top + topMargin;
						nsrsbm1Left = _nsrsbm1Config.Left + leftMargin;
						nsrsbm1Width = _nsrsbm1Config.Width;
						nsrsbm1Heigh = _nsrsbm1Config.Height;
					}
					_pmxxNode = root.SelectSingleNode("nsrsbm2");
					if (_pmxxNode != null)
					{
						NodeConfig _nsrsbm2Config = ReadNodeConfig(_pmxxNode);
						nsrsbm2Top = _nsrsbm2Config.Top + topMargin;
						nsrsbm2Left = _nsrsbm2Config.Left + leftMargin;
						nsrsbm2Width = _nsrsbm2Config.Width;
						nsrsbm2Heigh = _nsrsbm2Config.Height;
					}

					_pmxxNode = root.SelectSingleNode("xiangmmc");
					if (_pmxxNode != null)
					{
						NodeConfig _xiangmmcConfig = ReadNodeConfig(_pmxxNode);
						xiangmmcTop = _xiangmmcConfig.Top + topMargin;
						xiangmmcLeft = _xiangmmcConfig.Left + leftMargin;
						xiangmmcWidth = _xiangmmcConfig.Width;
						xiangmmcHeigh = _xiangmmcConfig.Height;
					}
					_pmxxNode = root.SelectSingleNode("danw");
					if (_pmxxNode != null)
					{
						NodeConfig _danwConfig = ReadNodeConfig(_pmxxNode);
						danwTop = _danwConfig.Top + topMargin;
						danwLeft = _danwConfig.Left + leftMargin;
						danwWidth = _danwConfig.Width;
						danwHeigh = _danwConfig.Height;
					}
					_pmxxNode = root.SelectSingleNode("shul");
					if (_pmxxNode != null)
					{
						NodeConfig _shulConfig = ReadNodeConfig(_pmxxNode);
						shulTop = _shulConfig.Top + topMargin;
						shulLeft = _shulConfig.Left + leftMargin;
						shulWidth = _shulConfig.Width;
						shulHeigh = _shulConfig.Height;
					}
					_pmxxNode = root.SelectSingleNode("danj");
					if (_pmxxNode != null)
					{
						NodeConfig _danjConfig = ReadNodeConfig(_pmxxNode);
						danjTop = _danjConfig.Top + topMargin;
						danjLeft = _danjConfig.Left + leftMargin;
						danjWidth = _danjConfig.Width;
						danjHeigh = _danjConfig.Height;
					}
					_pmxxNode = root.SelectSingleNode("jine");
					if (_pmxxNode != null)
					{
						NodeConfig _jineConfig = ReadNodeConfig(_pmxxNode);
						jineTop = _jineConfig.Top + topMargin;
						jineLeft = _jineConfig.Left + leftMargin;
						jineWidth = _jineConfig.Width;
						jineHeigh = _jineConfig.Height;
					}
					_pmxxNode = root.SelectSingleNode("hejrmbDX");
					if (_pmxxNode != null)
					{
						NodeConfig _hejrmbDXConfig = ReadNodeConfig(_pmxxNode);
						hejrmbDXTop = _hejrmbDXConfig.Top + topMargin;
						hejrmbDXLeft = _hejrmbDXConfig.Left + leftMargin;
						hejrmbDXWidth = _hejrmbDXConfig.Width;
						hejrmbDXHeigh = _hejrmbDXConfig.Height;
					}
					_pmxxNode = root.SelectSingleNode("hejrmbXX");
					if (_pmxxNode != null)
					{
						NodeConfig _hejrmbXXConfig = ReadNodeConfig(_pmxxNode);
						hejrmbXXTop = _hejrmbXXConfig.Top + topMargin;
						hejrmbXXLeft = _hejrmbXXConfig.Left + leftMargin;
						hejrmbXXWidth = _hejrmbXXConfig.Width;
						hejrmbXXHeigh = _hejrmbXXConfig.Height;
					}
					_pmxxNode = root.SelectSingleNode("beiz");
					if (_pmxxNode != null)
					{
						NodeConfig _beizConfig = ReadNodeConfig(_pmxxNode);
						beizTop = _beizConfig.Top + topMargin;
						beizLeft = _beizConfig.Left + leftMargin;
						beizWidth = _beizConfig.Width;
						beizHeigh = _beizConfig.Height;
					}
					_pmxxNode = root.SelectSingleNode("beizFZ");
					if (_pmxxNode != null)
					{
						NodeConfig _beizFZConfig = ReadNodeConfig(_pmxxNode);
						beizFZTop = _beizFZConfig.Top + topMargin;
						beizFZLeft = _beizFZConfig.Left + leftMargin;
						beizFZWidth = _beizFZConfig.Width;
						beizFZHeigh = _beizFZConfig.Height;
					}
					_pmxxNode = root.SelectSingleNode("shoukdwmcZ");
					if (_pmxxNode != null)
					{
						NodeConfig _shoukdwmcZConfig = ReadNodeConfig(_pmxxNode);
						shoukdwmcZTop = _shoukdwmcZConfig.Top + topMargin;
						shoukdwmcZLeft = _shoukdwmcZConfig.Left + leftMargin;
						shoukdwmcZWidth = _shoukdwmcZConfig.Width;
						shoukdwmcZHeigh = _shoukdwmcZConfig.Height;
					}
					_pmxxNode = root.SelectSingleNode("kaipr");
					if (_pmxxNode != null)
					{
						NodeConfig _kaiprConfig = ReadNodeConfig(_pmxxNode);
						kaiprTop = _kaiprConfig.Top + topMargin;
						kaiprLeft = _kaiprConfig.Left + leftMargin;
						kaiprWidth = _kaiprConfig.Width;
						kaiprHeigh = _kaiprConfig.Height;
					}
					_pmxxNode = root.SelectSingleNode("fuhr");
					if (_pmxxNode != null)
					{
						NodeConfig _fuhrConfig = ReadNodeConfig(_pmxxNode);
						fuhrTop = _fuhrConfig.Top + topMargin;
						fuhrLeft = _fuhrConfig.Left + leftMargin;
						fuhrWidth = _fuhrConfig.Width;
						fuhrHeigh = _fuhrConfig.Height;
					}
				}
				catch (Exception _ex)
				{
					// The message is shown and loading stops, so every field not yet read keeps
					// its value from the previous load.
					MessageBox.Show(_ex.Message);
				}
			}
		}

		/// <summary>
		/// Reads one element's y, x, width and height as floats. A missing child makes
		/// SelectSingleNode return null and throws in the caller's try block.
		/// </summary>
		private NodeConfig ReadNodeConfig(XmlNode node)
		{
			// Example: an element with y 20 and x 15 yields Top 20 and Left 15. LoadPrintConfig
			// then adds topMargin and leftMargin.
			NodeConfig _nodeConfig = new NodeConfig();
			// The child elements are y, x, width and height, with y becoming Top and x becoming
			// Left.
			_nodeConfig.Top = float.Parse(node.SelectSingleNode("y").InnerText);
			_nodeConfig.Left = float.Parse(node.SelectSingleNode("x").InnerText);
			_nodeConfig.Width = float.Parse(node.SelectSingleNode("width").InnerText);
			_nodeConfig.Height = float.Parse(node.SelectSingleNode("height").InnerText);
			return _nodeConfig;
		}

		/// <summary>
		/// 设置发票UI数据, 用于打印 PrintPage
		/// </summary>
		/// <param name="g"></param>
		public override void SetInvoiceData(Graphics g)
		{
			// Both counters go back to 1 because the fresh config describes one-row names. The
			// ChangePosition calls below then apply only the extra rows.
			rowSkr = 1; //收款人公司名称占的行
			rowFkr = 1; //付款人公司名称占的行
			// The layout fields are reloaded on every print because ChangePosition and
			// ReCountPrintBeiZHeigh shift them in place. Without the reload, offsets from the
			// previous page would pile up on the next one.
			LoadPrintConfig();	//加载打印配置参数

			// This must follow LoadPrintConfig so the 12-unit collapse offset is applied once to
			// fresh values, not added again on each print.
			if (!beizShowed)    //计算备注展开后打印高度
                ReCountPrintBeiZHeigh();

			string _print = string.Empty;
			// A single pen of width 0.2 draws every separator. It is created on each call.
			Pen myPen = new Pen(Color.Black, 0.2f); //构造线条

			// 开票日期
			_print = labelKaiprq.Text;
			// Date and industry are drawn at their configured points, with no caption and no
			// wrapping.
			g.DrawString(_print, PMInfoValueFont, Brushes.Black, kaiprqLeft, kaiprqTop);
			// 行业分类
			_print = labelHYFL.Text;
			g.DrawString(_print, PMInfoValueFont, Brushes.Black, hangylbLeft, hangylbTop);
			// fkr位置
			_print = "付款单位(个人)名称: ";
			g.DrawString(_print, PMInfoFont, Brushes.Black, fukdwmcLeft, fukdwmcTop);
			// The field's value is drawn right after its measured caption.
			float _froWidth = CountFiledValueWidth(g, _print, PMInfoFont);
			_print = comboBoxFukdwmc.Text;
			// The wrapped row count both sizes the drawing rectangle and drives the shift below.
			int _rows = CountRowsByFiledWidth(_print, headTextLenght);
			g.DrawString(_print, PMInfoValueFont, Brushes.Black, new RectangleF(fukdwmcLeft + _froWidth, fukdwmcTop, fukdwmcWidth - _froWidth, fukdwmcTop + (_rows - 1) * fontHeight));
			// fkrsbm1
			ChangePosition("fkr",_rows);	//重新计算付款人识别号
			_print = "纳税人识别码: ";
			g.DrawString(_print, PMInfoFont, Brushes.Black, nsrsbm1Left, nsrsbm1Top);
			_froWidth = CountFiledValueWidth(g, _print, PMInfoFont);
			_print = textBoxNsrsbm1.Text;
			g.DrawString(_print, PMInfoValueFont, Brushes.Black, nsrsbm1Left + _froWidth, nsrsbm1Top);
			//虚线
			g.DrawLine(myPen, leftMargin, shoukdwmcTop - 1, leftMargin + printWidth, shoukdwmcTop - 1);			
			// skr位置
			_print = "收款单位(个人)名称: ";
			g.DrawString(_print, PMInfoFont, Brushes.Black, shoukdwmcLeft, shoukdwmcTop);
			_froWidth = CountFiledValueWidth(g, _print, PMInfoFont);
			_print = isShouGY ? comboBoxShoukdw.Text : labelShoukdwmc.Text;
			_rows = CountRowsByFiledWidth(_print, headTextLenght);
			// The payee name wraps at the same headTextLenght as the payer name.
			g.DrawString(_print, PMInfoValueFont, Brushes.Black, new RectangleF(shoukdwmcLeft + _froWidth, shoukdwmcTop, shoukdwmcWidth - _froWidth, shoukdwmcTop + (_rows - 1) * fontHeight));
			// shoukdwsbm2
			ChangePosition("skr", _rows);	//重新计算收款人识别号
			_print = "纳税人识别码: ";
			g.DrawString(_print, PMInfoFont, Brushes.Black, nsrsbm2Left, nsrsbm2Top);
			_froWidth = CountFiledValueWidth(g, _print, PMInfoFont);
			_print = isShouGY ? textBoxNsrsbm2.Text : labelShoukdwsbm.Text;
			g.DrawString(_print, PMInfoValueFont, Brushes.Black, nsrsbm2Left + _froWidth, nsrsbm2Top);
			//虚线
			g.DrawLine(myPen, leftMargin, xiangmmcTop - 1, leftMargin + printWidth, xiangmmcTop - 1);
			// 费用项目及金额
			PrintFeiyxmjJe(g);
			//虚线
			g.DrawLine(myPen, leftMargin, hejrmbDXTop - 1, leftMargin + printWidth, hejrmbDXTop - 1);
			// 合计人民币
			_print = "合计人民币（大写） ";
			g.DrawString(_print, PMInfoFont, Brushes.Black, hejrmbDXLeft, hejrmbDXTop);
			_froWidth = CountFiledValueWidth(g, _print, PMInfoFont);
			_print = labelHjrmbDX.Text;
			g.DrawString(_print, PMInfoValueFont, Brushes.Black, hejrmbDXLeft + _froWidth, hejrmbDXTop);
			_print = labelHjrmbXX.Text;
			// The figure total is offset by the width of the capital-words caption measured above,
			// so both values start at the same distance from their Left.
			g.DrawString(_print, PMInfoValueFont, Brushes.Black, hejrmbXXLeft + _froWidth, hejrmbXXTop);
			//虚线
			g.DrawLine(myPen, leftMargin, beizTop - 1, leftMargin + printWidth, beizTop - 1);
            // 备注
            _print = beizShowed ? "备       注" : "备注";
            // _froWidth holds a height here and is used to centre the vertical caption within the
            // remark area.
            _froWidth = CountFiledValueHeight(g, _print, PMInfoFont);
			// The caption is drawn vertically, and its measured height centres it inside
			// beizHeigh.
			g.DrawString(_print, PMInfoFont, Brushes.Black, beizLeft, beizTop + (beizHeigh - _froWidth) / 2, new StringFormat(StringFormatFlags.DirectionVertical));
			//虚线
			g.DrawLine(myPen, beizLeft + 4.5f, beizTop - 1, beizLeft + 4.5f, shoukdwmcZTop - 1);
            // The remark area is split into five equal lines, with line k drawn at beizTop + k
            // times this height.
            float _beizlineHeight = beizHeigh / 5;

			// The first remark line is always printed. With DKDWBZ 1 it is the merchant name
			// behind the "商    户：" prefix.
			_print = Selvoza.Data.ApplicationManager.Instance.DKDWBZ == 1 ? "商    户：" + comboBoxDaikkh.Text : textBoxBeiz1.Text;
			g.DrawString(_print, PMInfoValueFont, System.Drawing.Brushes.Black, new RectangleF(beizLeft + 5, beizTop + 0.1f, beizWidth - 3, 4));
			//bz2
            if (beizShowed) 
            {
			    _print = Selvoza.Data.ApplicationManager.Instance.DKDWBZ == 1 ? "完税账号：" + textBoxWanszh.Text : textBoxBeiz2.Text;
			    g.DrawString(_print, PMInfoValueFont, System.Drawing.Brushes.Black, new RectangleF(beizLeft + 5, beizTop + _beizlineHeight, beizWidth - 3, 4));
			    //bz3
			    _print = Selvoza.Data.ApplicationManager.Instance.DKDWBZ == 1 ? "完税金额：" + textBoxWansje.Text : textBoxBeiz3.Text;
			    g.DrawString(_print, PMInfoValueFont, System.Drawing.Brushes.Black, new RectangleF(beizLeft + 5, beizTop + _beizlineHeight * 2, beizWidth - 3, 4));
			    //bz4
			    _print = Selvoza.Data.ApplicationManager.Instance.DKDWBZ == 1 ? textBoxBZ4.Text : textBoxBeiz4.Text;
                g.DrawString(_print, PMInfoValueFont, System.Drawing.Brushes.Black, new RectangleF(beizLeft + 5, beizTop + _beizlineHeight * 3, beizWidth - 3, 4));
			    //bz5
			    _print = Selvoza.Data.ApplicationManager.Instance.DKDWBZ == 1 ? textBoxBZ5.Text : textBoxBeiz5.Text;
                g.DrawString(_print, PMInfoValueFont, System.Drawing.Brushes.Black, new RectangleF(beizLeft + 5, beizTop + _beizlineHeight * 4, beizWidth - 3, 4));
            }
			//超上限金额无效
			string _fapxe = Selvoza.Common.App.Util.ConvertNumToRMB.CmycurD(InvoiceCommomDatas.Fapxe);
            // The limit notice is "超" plus the capital words for Fapxe with any "整" removed. It is
            // right-aligned on the fifth remark line.
            _print = string.Format("超{0}无效", _fapxe).Replace("整", "");
			_froWidth = CountFiledValueWidth(g, _print, PMInfoFont);
			// The notice is drawn on the fifth remark line even when the remarks are collapsed.
			g.DrawString(_print, PMInfoValueFont, System.Drawing.Brushes.Black, beizLeft + (beizWidth - _froWidth), beizTop + _beizlineHeight * 4);

			//虚线
			g.DrawLine(myPen, beizLeft + beizWidth, beizTop - 1, beizLeft + beizWidth, shoukdwmcZTop - 1);
            if (beizShowed) 
            {
                _print = "机 打 信 息";
                g.DrawString(_print, PMInfoFont, System.Drawing.Brushes.Black, beizLeft + beizWidth, beizTop, new StringFormat(StringFormatFlags.DirectionVertical));
                //虚线
                g.DrawLine(myPen, beizLeft + beizWidth + 4.5f, beizTop - 1, beizLeft + beizWidth + 4.5f, shoukdwmcZTop - 1);
            }
            else 
            {
                _print = "机打信息";
                g.DrawString(_print, PMInfoFont, System.Drawing.Brushes.Black, new RectangleF(beizLeft + beizWidth, beizTop - 0.5f, 10, beizHeigh), new StringFormat(StringFormatFlags.DirectionVertical));
                //虚线
                g.DrawLine(myPen, beizLeft + beizWidth + 7.5f, beizTop - 1, beizLeft + beizWidth + 7.5f, shoukdwmcZTop - 1);
            }
			//备注防伪标志 打印
			PrintBeiz(g);

			//虚线
			g.DrawLine(myPen, leftMargin, shoukdwmcZTop - 1, leftMargin + printWidth, shoukdwmcZTop - 1);
			// skr(章)位置
			_print = "收款单位(个人)名称(章) ";
			// Only the caption is printed for the seal row, and the space for the stamp is left
			// blank.
			g.DrawString(_print, PMInfoFont, Brushes.Black, shoukdwmcZLeft, shoukdwmcZTop);
			// kaipr
			_print = "开票人: ";
			g.DrawString(_print, PMInfoFont, Brushes.Black, kaiprLeft, kaiprTop);
			_froWidth = CountFiledValueWidth(g, _print, PMInfoFont);
			_print = labelKaipr.Text;
			// Drawer and reviewer values follow their captions, like the header fields.
			g.DrawString(_print, PMInfoValueFont, Brushes.Black, kaiprLeft + _froWidth, kaiprTop);
			// fuhr
			_print = "复核人: ";
			g.DrawString(_print, PMInfoFont, Brushes.Black, fuhrLeft, fuhrTop);
			_froWidth = CountFiledValueWidth(g, _print, PMInfoFont);
			_print = comboBoxFuhr.Text;
			g.DrawString(_print, PMInfoValueFont, Brushes.Black, fuhrLeft + _froWidth, fuhrTop);
		}

		/// <summary>
		/// Draws the item table: five centred headings, four vertical separators and one line per
		/// item row that has both a name and an amount.
		/// </summary>
		private void PrintFeiyxmjJe(Graphics g)
		{
			//列名
			Pen myPen = new Pen(Color.Black, 0.2f); //构造线条
			// 9 points times 25.4 over 72 gives about 3.175, the same 9-point size expressed in
			// millimetres.
			Font myFont = new Font("宋体", 9f * 25.4f / 72f, FontStyle.Bold);	//字号按毫米，同 PMInfoFont
			// One width, measured for "项 目", centres all five headings, since each heading is two
			// characters with a space between them.
			float _froWidth = CountFiledValueWidth(g, "项 目", PMInfoValueFont);
			g.DrawString("项 目", myFont, Brushes.Black, xiangmmcLeft + (xiangmmcWidth - _froWidth) / 2, xiangmmcTop + 1);
			g.DrawString("单 位", myFont, Brushes.Black, danwLeft + (danwWidth - _froWidth) / 2, danwTop + 1);
			g.DrawString("数 量", myFont, Brushes.Black, shulLeft + (shulWidth - _froWidth) / 2, shulTop + 1);
			g.DrawString("单 价", myFont, Brushes.Black, danjLeft + (danjWidth - _froWidth) / 2, danjTop + 1);
			g.DrawString("金 额", myFont, Brushes.Black, jineLeft + (jineWidth - _froWidth) / 2, jineTop + 1);
			//虚线
			g.DrawLine(myPen, danwLeft + 1, xiangmmcTop - 1, danwLeft + 1, hejrmbDXTop - 1);
			g.DrawLine(myPen, shulLeft + 1, xiangmmcTop - 1, shulLeft + 1, hejrmbDXTop - 1);
			g.DrawLine(myPen, danjLeft + 1, xiangmmcTop - 1, danjLeft + 1, hejrmbDXTop - 1);
			g.DrawLine(myPen, jineLeft + 2, xiangmmcTop - 1, jineLeft + 2, hejrmbDXTop - 1);

			if (gridView1.RowCount > 0)
			{
				// Item rows start 5 below the column top and step by 4. Printing stops once the
				// next offset reaches the column height minus 2. Example: a height of 50 prints
				// rows at offsets 5 to 45, which is 11 rows.
				float _feiyxmjeLineHegih = 5;
				// The stop limit is taken from xiangmmcHeigh, so the shifts from ChangePosition
				// and ReCountPrintBeiZHeigh change how many rows print.
				float _rowheight=(xiangmmcHeigh - 2);
				//费用项目及金额明细
				for (int i = 0; i < gridView1.RowCount; i++)
				{
					// Display text is printed, so quantities and amounts appear in the grid's
					// formats.
					string _hpmc = gridView1.GetRowCellDisplayText(i, gridColumnXMMC);	// HPMC 项目名称
					string _jldw = gridView1.GetRowCellDisplayText(i, gridColumnJLDW);	// JLDW 计量单位
					string _sl = gridView1.GetRowCellDisplayText(i, gridColumnSL);		// SL 数量
					string _dj = gridView1.GetRowCellDisplayText(i, gridColumnDJ);		// DJ 单价
					string _je = gridView1.GetRowCellDisplayText(i, gridColumnJE);		// JE 金额

					string _printvalue = string.Empty;
					// Rows without a name or an amount, such as the new-item row, are skipped and
					// do not advance the print offset.
					if (_hpmc != string.Empty && _je != string.Empty)
					{
						// 项目名称
						_printvalue = _hpmc;
						// The name is clipped to a 4-unit-high rectangle of the full column width,
						// so a long name does not spill into the next row.
						g.DrawString(_printvalue, PMInfoValueFont, Brushes.Black, new RectangleF(xiangmmcLeft + 1, xiangmmcTop + _feiyxmjeLineHegih, xiangmmcWidth, 4));
						// 单位
						_printvalue = _jldw;
						g.DrawString(_printvalue, PMInfoValueFont, Brushes.Black, new RectangleF(danwLeft + 1, danwTop + _feiyxmjeLineHegih, danwWidth - 2, 4));
						// 数量
						_printvalue = _sl;
						// Numbers are right-aligned by starting the text at the column's right
						// edge minus its measured width.
						_froWidth = CountFiledValueWidth(g, _sl, PMInfoValueFont);
						g.DrawString(_printvalue, PMInfoValueFont, Brushes.Black, new RectangleF(shulLeft + shulWidth - _froWidth, shulTop + _feiyxmjeLineHegih, shulWidth - 2, 4));
						// 单价
						_printvalue = FormatJineStr(_dj);
						_froWidth = CountFiledValueWidth(g, _printvalue, PMInfoValueFont);
						g.DrawString(_printvalue, PMInfoValueFont, Brushes.Black, new RectangleF(danjLeft + danjWidth - _froWidth, danjTop + _feiyxmjeLineHegih, danjWidth - 2, 4));
						// 金额
						_printvalue = _je;
						_froWidth = CountFiledValueWidth(g, _je, PMInfoValueFont);
						g.DrawString(_printvalue, PMInfoValueFont, Brushes.Black, new RectangleF(jineLeft + jineWidth - _froWidth, jineTop + _feiyxmjeLineHegih, jineWidth, 4));
						_feiyxmjeLineHegih += 4;	//每行的高度为4px
						if (_feiyxmjeLineHegih >= _rowheight)
						{
							break;
						}
					}
				}
			}

			// The pen and the heading font are created per call and released here. The Graphics
			// object belongs to the caller.
			myPen.Dispose();
			myFont.Dispose();
		}

		/// <summary>
		/// 打印备注
		/// </summary>
		/// <param name="g"></param>
		private void PrintBeiz(Graphics g)
		{
            //备注打印

            string _print = "机打代码 " + InvoiceCommomDatas.Fapdm;
            // The invoice code and number print on two lines, 4 apart, in the heading font.
            g.DrawString(_print, PMInfoHTFont, System.Drawing.Brushes.Black, beizFZLeft + 8, beizFZTop);

            // The number is printed 4 below the code, and the tax-control code 4 further below.
            _print = "机打号码 " + InvoiceCommomDatas.Faphm;
            g.DrawString(_print, PMInfoHTFont, System.Drawing.Brushes.Black, beizFZLeft + 8, beizFZTop + 4);

            // shuikm is printed as it stands after the "税控码 " caption.
            _print = "税控码 " + shuikm;
            g.DrawString(_print, PMInfoHTFont, System.Drawing.Brushes.Black, beizFZLeft + 8, beizFZTop + 8);
        }

		public override void SetInvoiceCommomDatas(InvoiceCommonDatas invoiceCommomDatas)
		{
			// The base call runs first so that InvoiceCommomDatas already holds the new values
			// read below.
			base.SetInvoiceCommomDatas(invoiceCommomDatas);
			textBoxFapdm.Text = InvoiceCommomDatas.Fapdm;
			textBoxFaphm.Text = InvoiceCommomDatas.Faphm;
			labelKaiprq.Text = InvoiceCommomDatas.Kaiprq;
			labelKaipr.Text = InvoiceCommomDatas.Kaiprxm;

			// For bTstuip the first remark line carries the original invoice code and number and
			// is read-only.
			if (bTstuip)
			{
				// This sets only the free remark box. Whether it is shown depends on DKDWBZ, which
				// UserControlInvoiceTYPMB_Load applies.
				textBoxBeiz1.Text = "原发票代码：" + InvoiceCommomDatas.YFapdm + "原发票号码：" + InvoiceCommomDatas.YFaphm;
				textBoxBeiz1.ReadOnly = true;
			}
		}

		/// <summary>
		/// 根据文本字段的行数, 成比例的增加相关表格项目的高度
		/// </summary>
		/// <param name="type">字段类型: skr-收款单位, fkr-付款单位</param>
		/// <param name="rows">字段的行数</param>
		private void ChangePosition(string type, int rows)
		{
			// Shifts are relative to the row count already applied (rowSkr or rowFkr), so calling
			// again with the same count moves nothing. Example: a payer name going from 1 to 2
			// rows moves the payee fields and all five item columns down by one fontHeight. The
			// item heights shrink by the same amount, so the table's bottom edge stays where it
			// was.
			if (rows > 0)
			{
				// Any type other than "skr" or "fkr" keeps _lastRows at 1, so the item table
				// shifts by rows minus one.
				int _lastRows = 1;
				switch (type)
				{
					case "skr":
						_lastRows = rowSkr;
						rowSkr = rows;
						break;
					// Only the payer case moves the payee name and its ID, because those sit below
					// the payer block. A payee change moves only the item table.
					case "fkr":
						shoukdwmcTop += (rows - rowFkr) * fontHeight;
						nsrsbm2Top += (rows - rowFkr) * fontHeight;
						_lastRows = rowFkr;
						rowFkr = rows;
						break;
				}

				//项目名称
				xiangmmcTop += (rows - _lastRows) * fontHeight;
				xiangmmcHeigh -= (rows - _lastRows) * fontHeight;
				//单位
				danwTop += (rows - _lastRows) * fontHeight;
				danwHeigh -= (rows - _lastRows) * fontHeight;
				//数量
				shulTop += (rows - _lastRows) * fontHeight;
				shulHeigh -= (rows - _lastRows) * fontHeight;
				//单价
				danjTop += (rows - _lastRows) * fontHeight;
				danjHeigh -= (rows - _lastRows) * fontHeight;
				//金额
				jineTop += (rows - _lastRows) * fontHeight;
				jineHeigh -= (rows - _lastRows) * fontHeight;
			}
		}

		/// <summary>
		/// 计算表格中允许展示的项目行数
		/// </summary>
		/// <returns></returns>
		private int CountItemRows()
		{
			// The result is truncated. For example, a height of 50 gives (50 - 7) / 4 = 10.75,
			// which becomes 10.
			int _itemRows = 0;
			// 7 units are kept for the column heading and each item row takes 4. Example: a height
			// of 95 gives (95 - 7) / 4 = 22 rows, and a height of 7 or less gives 0.
			if (xiangmmcHeigh - 7 > 0)
				_itemRows = (int)((xiangmmcHeigh - 7) / 4);
			return _itemRows;
		}
		#endregion GDI+打印发票控件

		/// <summary>
		/// 设置UI界面的初始焦点
		/// </summary>
		public override void SetFocusControl()
		{
			// A refund starts in the second remark line, since the first holds the original
			// reference. Faplx 1 focuses nothing.
			if (InvoiceCommomDatas.Faplx == 2)
				textBoxBeiz2.Focus();
			else if (InvoiceCommomDatas.Faplx == 0)
				comboBoxFukdwmc.Focus();
		}

		/// <summary>
		/// 删除当前选中的商品项目
		/// </summary>
		public override void DeleteSelectedItem()
		{
			// Public entry point for the host. It behaves like the row's delete link.
			DeleteCurrentItem();
		}

		/// <summary>
		/// 删除当前选中的商品项目
		/// </summary>
		private void DeleteCurrentItem()
		{
			// The first selected row is used; with no selection, indexing the empty array throws.
			// A non-negative index below dataTable.Rows.Count is a stored row. Anything else is the
			// new-item row and is deleted through the view.
			int _selectedRowIndex = gridView1.GetSelectedRows()[0];//选中的行号
			if (_selectedRowIndex >= 0 && _selectedRowIndex < dataTable.Rows.Count)
			{
				// Stored rows are removed from the table and the grid is refreshed to show the
				// change.
				dataTable.Rows.RemoveAt(_selectedRowIndex);
				gridControl1.Refresh();
			}
			else
				gridView1.DeleteRow(_selectedRowIndex);
			// Totals and the save flag follow every deletion, including one made from the grid's
			// Ctrl+Delete.
			CountJine();
			NeedSave = true;
			// OnState tells the host that the save state may have changed.
			OnState();
		}

		/// <summary>
		/// 计算表格中总金额
		/// </summary>
		private decimal CountJine()
		{
			// Rows whose JE is null or DBNull are skipped, so the new-item row adds nothing.
			// Example: rows of 100 and 20.50 total 120.50.
			decimal _total = 0;
			for (int i = 0; i < gridView1.RowCount; i++)
			{
				// The column is looked up by field name, and each value must parse as a decimal.
				object _je = gridView1.GetRowCellValue(i, gridView1.Columns["JE"]);
				if (_je != null && _je != DBNull.Value)
				{
					string _jeValue = _je.ToString();
					decimal _jeNum = decimal.Parse(_jeValue);
					_total += _jeNum;
				}
			}

			// A refund is entered with positive amounts. The total is shown with 负 and a minus
			// sign and stored as a negative INVOICE_JE, for example -120.50. CheckingInvoiceData
			// relies on that sign.
			if (InvoiceCommomDatas.Faplx == 2)
			{
				string _hejrmbCN = Selvoza.Common.App.Util.ConvertNumToRMB.CmycurD(_total);
				labelHjrmbDX.Text = "ⓧ负" + _hejrmbCN;
				labelHjrmbXX.Text = "￥-" + _total.ToString("n2");
				// INVOICE_JE is negated while both labels show the positive total behind a minus
				// sign or 负.
				INVOICE_JE = 0 - _total;
			}
			else
			{
				string _hejrmbCN = Selvoza.Common.App.Util.ConvertNumToRMB.CmycurD(_total);
				labelHjrmbDX.Text = "ⓧ" + _hejrmbCN;
				labelHjrmbXX.Text = "￥" + _total.ToString("n2");
				INVOICE_JE = _total;
			}
			return _total;
		}

		#endregion 内部方法

		#region UI事件
		/// <summary>
		/// Expanding and collapsing move the remark block by 90 pixels. panel6 goes between 122 and
		/// 32 while panel4 goes between 248 and 338, and panel5 and the toggle icon move by the
		/// same 90 so nothing overlaps.
		/// </summary>
		private void ChangedBeiZSize(bool type)
		{
			// true expands the remarks and false collapses them. The moves are relative, so the
			// two calls must alternate to return to the designer layout.
			if (type)
			{
				panel6.Height = 122;
				panel6.Location = new System.Drawing.Point(panel6.Location.X, panel6.Location.Y - 90);
				panel5.Location = new System.Drawing.Point(panel5.Location.X, panel5.Location.Y - 90);
				pictureBoxBz.Location = new System.Drawing.Point(pictureBoxBz.Location.X, pictureBoxBz.Location.Y - 90);
				panel4.Height = 248;
				// The machine-info caption gets 10 pixels wider when collapsed, and its divider
				// line moves by the same amount.
				label12.Width = 24;
				label13.Location = new System.Drawing.Point(label13.Location.X - 10, label13.Location.Y);
			}
			else
			{
				panel6.Height = 32;
				panel6.Location = new System.Drawing.Point(panel6.Location.X, panel6.Location.Y + 90);
				panel5.Location = new System.Drawing.Point(panel5.Location.X, panel5.Location.Y + 90);
				pictureBoxBz.Location = new System.Drawing.Point(pictureBoxBz.Location.X, pictureBoxBz.Location.Y + 90);
				panel4.Height = 338;
				label12.Width = 34;
				label13.Location = new System.Drawing.Point(label13.Location.X + 10, label13.Location.Y);
			}
            // For a shown invoice only the layout moves. Enable states, item height and ITEM_ROWS
            // stay as they are.
            if (!bShown) 
            {
                textBoxBeiz2.Enabled = type;
                textBoxBeiz3.Enabled = type;
                textBoxBeiz4.Enabled = type;
                textBoxBeiz5.Enabled = type;
                // The 12 here must match ReCountPrintBeiZHeigh so the on-screen row limit agrees
                // with the printed layout. At 4 per row, collapsing frees 3 more item rows.
                if (type)
                    xiangmmcHeigh -= 12;
                else 
                    xiangmmcHeigh += 12;
                // The new limit takes effect at the next row leave through
                // gridView1_BeforeLeaveRow.
                ITEM_ROWS = CountItemRows();
            }
		}

        /// <summary>
        /// 重新计算折叠备注后项目高度
        /// </summary>
        private void ReCountPrintBeiZHeigh() 
        {
            // All five item columns grow by 12 and the totals and remark top move down by 12. The
            // remark height shrinks by 12, so the remark area's bottom edge stays fixed.
            xiangmmcHeigh += 12;
            // The same 12 is added to every column, so the five columns stay equal in height.
            danwHeigh += 12;
            shulHeigh += 12;
            danjHeigh += 12;
            jineHeigh += 12;
            hejrmbDXTop += 12;
            hejrmbXXTop += 12;
            beizTop += 12;
            beizHeigh -= 12;
        }

		/// <summary>
		/// Layout and ITEM_ROWS are prepared for editing or reprinting (bChongD), and the payer is
		/// prefilled from InvoiceCommomDatas. A shown invoice skips this.
		/// </summary>
		private void UserControlInvoiceTYPMB_Load(object sender, EventArgs e)
		{
			// The print config is loaded here so ITEM_ROWS reflects the printed item height before
			// any rows are entered.
			if (!bShown || this.bChongD)
			{
				LoadPrintConfig();
				ITEM_ROWS = CountItemRows();	//由界面控件的高度来决定表格中行项目个数
				if (InvoiceCommomDatas.FKRMC.Length > 0)
					comboBoxFukdwmc.Text = InvoiceCommomDatas.FKRMC;
				if (InvoiceCommomDatas.FKRSH.Length > 0)
					textBoxNsrsbm1.Text = InvoiceCommomDatas.FKRSH;
			}
			// Outside a restore, the industry label always shows the current ApplicationManager
			// industry.
			labelHYFL.Text = Selvoza.Data.ApplicationManager.Instance.HYFLMC;

			// The original invoice reference goes into whichever remark box the active DKDWBZ mode
			// shows, and that box is disabled.
			if (bTstuip)
				if (Selvoza.Data.ApplicationManager.Instance.DKDWBZ == 0)
				{
					textBoxBeiz1.Text = "原发票代码：" + InvoiceCommomDatas.YFapdm + " 原发票号码：" + InvoiceCommomDatas.YFaphm;
					textBoxBeiz1.Enabled = false;
				}
				else
				{
					textBoxBZ4.Text = "原发票代码：" + InvoiceCommomDatas.YFapdm + " 原发票号码：" + InvoiceCommomDatas.YFaphm;
					textBoxBZ4.Enabled = false;
				}

			// DKDWBZ 1 swaps the free remark panel for the merchant and tax-certificate panel.
			if (Selvoza.Data.ApplicationManager.Instance.DKDWBZ == 1)
			{
				this.panelBZDK.Visible = true;
				this.panelBZ.Visible = false;
			}
		}

		private void gridView1_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
		{
			if (e.Info.IsRowIndicator && e.RowHandle >= 0)
				e.Info.DisplayText = (e.RowHandle + 1).ToString().Trim();
		}

		/// <summary>
		/// 选择付款单位后触发
		/// </summary>
		private void comboBoxFukdwmc_SelectionChangeCommitted(object sender, EventArgs e)
		{
			// Only a ClassClientInfo selection copies its ID. Otherwise the ID box keeps its text.
			Selvoza.Common.App.Entities.ClassClientInfo _currentClientInfo = (sender as ComboBox).SelectedItem as Selvoza.Common.App.Entities.ClassClientInfo;
			if (_currentClientInfo != null)
				this.textBoxNsrsbm1.Text = _currentClientInfo.Nsrsbm;
			// Changes made in the first two seconds after construction, including values filled in
			// during setup, do not mark the invoice as needing a save.
			if ((DateTime.Now - controlLoadTime).TotalSeconds >= 2)
			{
				NeedSave = true;
				OnState();
			}
		}

		/// <summary>
		/// 检查单位
		/// </summary>
		private void comboBoxFukdwmc_TextChanged(object sender, EventArgs e)
		{
			string _clientName = comboBoxFukdwmc.Text;
			// The ID box is overwritten on every keystroke with whatever ClientIsExistedByMC
			// returns for the typed name.
			string _clientSh = ClientIsExistedByMC(_clientName);
			textBoxNsrsbm1.Text = _clientSh;
			if ((DateTime.Now - controlLoadTime).TotalSeconds >= 2)
			{
				NeedSave = true;
				OnState();
			}
		}

        /// <summary>
        /// 商品信息选中事件()
        /// </summary>
        private void repositoryItemComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The unit is always overwritten, and left empty when no item matches the name
            // exactly. The price is only set when a match is found.
            int _currentRowIndex = gridView1.GetSelectedRows()[0];
            // The row is taken from the grid selection, and the name from the editor's current
            // text.
            string _selectedHpmc = (sender as DevExpress.XtraEditors.ComboBoxEdit).Text;
            string _selectedDj = string.Empty;
            string _selectedJldw = string.Empty;
            foreach (Selvoza.Common.App.Entities.ClassItemInfo _itemInfo in this.itemInfos)
            {
                // Names are matched exactly and the first match wins.
                if (_itemInfo.Huopmc.Equals(_selectedHpmc))
                {
                    _selectedDj = _itemInfo.Danj.ToString();
                    _selectedJldw = _itemInfo.Danw;
                    break;
                }
            }

            // Writing JLDW and DJ goes through the view, so the row is updated while the name
            // editor is still active.
            gridView1.SetRowCellValue(_currentRowIndex, gridView1.Columns["JLDW"], _selectedJldw);
            if (_selectedDj != string.Empty)
                gridView1.SetRowCellValue(_currentRowIndex, gridView1.Columns["DJ"], _selectedDj);

            (sender as DevExpress.XtraEditors.ComboBoxEdit).ErrorText = string.Empty;
            
        }
		/// <summary>
		/// 记录行删除按钮
		/// </summary>
		private void repositoryItemHyperLinkEdit1_Click(object sender, EventArgs e)
		{
			DeleteCurrentItem();
		}

		/// <summary>
		/// 一行的数据编辑完成后，检查界面UI的展示整体表格中行元素的数目和展示数值
		/// </summary>
		private void gridView1_BeforeLeaveRow(object sender, RowAllowEventArgs e)
		{
			// Past ITEM_ROWS rows the new-item row is hidden. Below that count it is shown again,
			// and at exactly ITEM_ROWS it is left as it is.
			if (gridView1.Editable)
			{
				// RowCount is compared with ITEM_ROWS, the number of rows the printed table can
				// hold.
				if (gridView1.RowCount > ITEM_ROWS)
				{
					gridView1.OptionsView.ShowNewItemRow = false;
					StaticLib.WarningMsg("添加的项目数已达到了发票所能打印的范围， 不能添加新的项目！");
				}
				if (gridView1.RowCount < ITEM_ROWS)
					gridView1.OptionsView.ShowNewItemRow = true;
				
				// CountJine also updates both total labels and INVOICE_JE on each row leave.
				decimal _curTotal = CountJine();
				// A total above the invoice limit keeps focus on the current row.
				if (_curTotal > InvoiceCommomDatas.Fapxe)
				{
					string _msg = string.Empty;
					if (InvoiceCommomDatas.Faplx == 0)
						_msg = "开票金额不能大于";
					else
						_msg = "退票金额不能大于";
					StaticLib.WarningMsg(_msg + InvoiceCommomDatas.Fapxe.ToString("n2") + "元！");
					e.Allow = false;
				}
			}
		}

		private void ComboBox_KeyDown(object sender, KeyEventArgs e)
		{
			// F12 opens the dropdown of any combo using this handler.
			if (e.KeyCode == Keys.F12)
			{
				(sender as ComboBox).DroppedDown = true;//弹出下拉

			}
            if (e.Control && e.KeyCode == Keys.S)
            {
                // Ctrl+S and Ctrl+P call the base Save and Print directly from a header combo.
                Save();
            }
			if (e.Control && e.KeyCode == Keys.P)
			{
				Print();
			}
			// The system clipboard itself is rewritten before the paste goes through, so the
			// cleaned text stays there after this control.
			if (e.Control && e.KeyCode == Keys.V)	//限制 ENTER 不能粘贴到文本框
			{
				// The paste filter applies only when the clipboard holds text.
				if (Clipboard.GetDataObject().GetData(DataFormats.Text) != null)
				{
					string value = Clipboard.GetDataObject().GetData(DataFormats.Text).ToString();
					value = RemoveSpecialCharacter(value);
					Clipboard.SetDataObject(value);	//将处理后的值赋予剪切板
				}
			}
			// Enter on the payer moves to its ID and Enter on the payee moves to the second ID;
			// other combos stay put.
			if (e.KeyCode == Keys.Enter)
			{
				// The Tag decides where Enter leads, so the tags set in InitializeComponent must
				// stay "fkr" and "skr".
				ComboBox _currentBox = sender as ComboBox;
				//光标跳入纳税人识别号输入框
				if (_currentBox.Tag != null
					&& _currentBox.Tag.Equals("fkr"))
				{
					textBoxNsrsbm1.Focus();
				}

				if (_currentBox.Tag != null
					&& _currentBox.Tag.Equals("skr"))
				{
					textBoxNsrsbm2.Focus();
				}
			}
			// Every key is marked handled, including Enter after the focus jump.
			e.Handled = true;
		}

		private void repositoryItemComboBox1_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Enforces the name rules on each typed character: no leading space, and no character
			// rejected by KeyIsSpecialCharacter.
			DevExpress.XtraEditors.ComboBoxEdit _currentBox = sender as DevExpress.XtraEditors.ComboBoxEdit;
			// A space at the start of the name is refused. If text is selected at that point, the
			// text is cleared as well.
			if (_currentBox.SelectionStart == 0)
			{
				if (e.KeyChar == ' ')
				{
					if (_currentBox.SelectionLength > 0)
						_currentBox.Text = string.Empty;
					e.Handled = true;
				}
				else
					e.Handled = KeyIsSpecialCharacter(e.KeyChar, true);
			}
			else
				e.Handled = KeyIsSpecialCharacter(e.KeyChar, true);
			return;
		}

		/// <summary>
		/// 商品名称输入框的粘贴处理与下拉弹出
		/// </summary>
		private void repositoryItemComboBox1_KeyDown(object sender, KeyEventArgs e)
		{
			// The exact Control modifier is required, so Ctrl+Shift+V is not filtered.
			if ((int)e.Modifiers == (int)Keys.Control && e.KeyCode == Keys.V)	//限制 ENTER 不能粘贴到文本框
			{
				if (Clipboard.GetDataObject().GetData(DataFormats.Text) != null)
				{
					string value = Clipboard.GetDataObject().GetData(DataFormats.Text).ToString();
					// Pasted names lose only their leading spaces. Spaces inside a name are kept.
					value = value.TrimStart(' ');
					value = RemoveSpecialCharacter(value);
					Clipboard.SetDataObject(value);	//将处理后的值赋予剪切板
				}
			}
			if (e.KeyCode == Keys.F12)
			{
				// F12 opens the item list, and the key does not reach the grid.
				e.Handled = true;
				(sender as DevExpress.XtraEditors.ComboBoxEdit).ShowPopup();
			}
			if (e.KeyCode == Keys.Enter)
			{
				DevExpress.XtraEditors.ComboBoxEdit _currentBox = (sender as DevExpress.XtraEditors.ComboBoxEdit);
				string _selectedValue = _currentBox.Text;
				// Enter opens the list when the name is empty, or when it has an error and the
				// list is closed. Enter closes an open list. Otherwise Enter passes on to the
				// grid.
				if (_selectedValue == string.Empty
					|| ((_currentBox.ErrorText != string.Empty && !_currentBox.IsPopupOpen)))
				{
					_currentBox.ShowPopup();
					e.Handled = true;
				}
				else if (_currentBox.IsPopupOpen)
				{
					_currentBox.ClosePopup();
					e.Handled = true;
				}
			}
		}

		private void GridView_KeyDown(object sender, KeyEventArgs e)
		{
			// Ctrl+Delete takes the same path as the delete link, so totals and the save flag are
			// updated.
			if (e.Control && e.KeyCode == Keys.Delete)
			{
				e.Handled = true;
				DeleteCurrentItem();
			}
		}

		private void comboBoxFuhr_TextChanged(object sender, EventArgs e)
		{
			// Reviewer edits count as changes once the start window has passed.
			if ((DateTime.Now - controlLoadTime).TotalSeconds >= 2)
			{
				NeedSave = true;
				OnState();
			}
		}

		/// <summary>
		/// 备注的自动换行机制
		/// </summary>
		private void textBoxBeiz_TextChanged(object sender, EventArgs e)
		{
			if ((DateTime.Now - controlLoadTime).TotalSeconds >= 2)
			{
				NeedSave = true;
				OnState();
			}

			// Handles both the free remark boxes and the merchant-mode boxes, and only tagged
			// boxes are measured.
			TextBox _currentBox = sender as TextBox;
			if (_currentBox != null && _currentBox.Tag != null)
			{
				// CountStrLength gives the counted width used for the jump threshold below.
				int _curTextBoxLen = PMXXUtil.CountStrLength(_currentBox.Text);
				// Text fills half a row per counted unit, rounded up. With MaxLength 80, focus
				// jumps once 40 rows are reached, for example at a counted length of 79 or 80.
				int _rows = _curTextBoxLen % 2 == 0 ? _curTextBoxLen / 2 : _curTextBoxLen / 2 + 1;
				if (_rows >= _currentBox.MaxLength / 2)
				{
					// Only the bz1 to bz5 tags jump. bz5 jumps to the reviewer box, and other tags
					// such as wansje never move focus.
					switch (_currentBox.Tag.ToString())
					{
						case "bz1":
							textBoxBeiz2.Focus();
							break;
						case "bz2":
							textBoxBeiz3.Focus();
							break;
						case "bz3":
							textBoxBeiz4.Focus();
							break;
						case "bz4":
							textBoxBeiz5.Focus();
							break;
						case "bz5":
							comboBoxFuhr.Focus();
							break;
					}
				}
			}
		}

		private void ComboBox_Leave(object sender, EventArgs e)
		{
			ComboBox _currentBox = sender as ComboBox;
			if (_currentBox != null)
			{
				if (_currentBox.Tag != null)
				{
					// Leaving the payer reflows the print layout for a wrapped name, which changes
					// how many item rows fit.
					if (_currentBox.Tag.ToString() == "fkr")
					{
						// headTextLenght is the same wrap width used when printing, so the screen
						// limit agrees with the page.
						int _rows = CountRowsByFiledWidth(_currentBox.Text, headTextLenght);
						ChangePosition(_currentBox.Tag.ToString(), _rows);
						ITEM_ROWS = CountItemRows();
					}
					// An empty merchant box gets the grey placeholder back. ComboBox_Enter removes
					// the placeholder again only if it is still unchanged.
					if (_currentBox.Tag.ToString() == "daikkh" && _currentBox.Text == string.Empty)
					{
						_currentBox.Text = "（选择商户）";
						_currentBox.ForeColor = Color.DarkGray;
					}
				}
				_currentBox.BackColor = Color.White;
			}
		}

		private void ComboBox_Enter(object sender, EventArgs e)
		{
			ComboBox _currentBox = sender as ComboBox;
			if (_currentBox != null)
			{
                // The focused box is highlighted in pale green and turns white again when focus
                // leaves.
                _currentBox.BackColor = Color.PaleGreen;
				if (_currentBox.Tag != null
					&& _currentBox.Tag.ToString() == "daikkh"
					&& _currentBox.Text == "（选择商户）")
				{
					_currentBox.Text = string.Empty;
					_currentBox.ForeColor = Color.Black;
				}
			}
		}

		private void TextBox_Leave(object sender, EventArgs e)
		{
			TextBox _currentBox = sender as TextBox;
			if (_currentBox != null)
			{
				// Only the two ID boxes, tagged sbm1 and sbm2, are verified when focus leaves.
				if (_currentBox.Tag != null)
					if (_currentBox.Tag.ToString() == "sbm1"
						|| _currentBox.Tag.ToString() == "sbm2")
					{
						string _errorText = string.Empty;
						// An empty error text clears the icon, so a valid ID removes an earlier
						// warning.
						InvoiceDataVerification.NsrsbmVerification(_currentBox.Text, out _errorText);
						// The icon is moved to the top-right on each check, replacing the
						// middle-left alignment set in InitializeComponent.
						errorProviderMessage.SetIconAlignment(_currentBox, System.Windows.Forms.ErrorIconAlignment.TopRight);
						errorProviderMessage.SetError(_currentBox, _errorText);
					}
				_currentBox.BackColor = Color.White;
			}
		}
		/// <summary>
		/// Gives focused text boxes the same pale-green highlight as the combos.
		/// </summary>
		private void TextBox_Enter(object sender, EventArgs e)
		{
			TextBox _currentBox = sender as TextBox;
			if (_currentBox != null)
				_currentBox.BackColor = Color.PaleGreen;
		}

		/// <summary>
		/// Fires on every ID change, including the overwrite done by the payer name lookup.
		/// </summary>
		private void textBoxNsrsbm1_TextChanged(object sender, EventArgs e)
		{
			if ((DateTime.Now - controlLoadTime).TotalSeconds >= 2)
			{
				NeedSave = true;
				OnState();
			}
		}

		/// <summary>
		/// Outside purchasing mode Enter does nothing here, and the key passes through.
		/// </summary>
		private void textBoxNsrsbm1_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				// Enter moves on from the payer ID only in purchasing mode, where the payee combo
				// is shown.
				if (isShouGY)
				{
					comboBoxShoukdw.Focus();
				}
			}
		}

		/// <summary>
		/// Shared by the unit, quantity and price editors.
		/// </summary>
		private void repositoryItemTextEdit_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Spaces are refused anywhere in the unit, quantity and price cells.
			if (e.KeyChar == ' ')
				e.Handled = true;
			else
				e.Handled = KeyIsSpecialCharacter(e.KeyChar, true);
			return;
		}

		private void repositoryItemTextEdit1_KeyDown(object sender, KeyEventArgs e)
		{
			if ((int)e.Modifiers == (int)Keys.Control && e.KeyCode == Keys.V)	//限制 ENTER 不能粘贴到文本框
			{
				if (Clipboard.GetDataObject().GetData(DataFormats.Text) != null)
				{
					string value = Clipboard.GetDataObject().GetData(DataFormats.Text).ToString();
					// The unit loses every space as well as special characters, matching the key
					// filter that refuses spaces.
					value = value.Replace(" ", "");
					value = RemoveSpecialCharacter(value);
					Clipboard.SetDataObject(value);	//将处理后的值赋予剪切板
				}
			}
			if (e.KeyCode == Keys.Enter)
			{
				TextEdit _currentBox = sender as TextEdit;
				string _selectedValue = _currentBox.Text;
				if (_selectedValue == string.Empty)
				{
					// An empty unit sets the editor's error text and keeps Enter from moving on.
					_currentBox.ErrorText = "商品计量单位不能为空！";
					e.Handled = true;
				}
				else
					_currentBox.ErrorText = string.Empty;
			}
		}

		private void repositoryItemTextEdit2_KeyDown(object sender, KeyEventArgs e)
		{
			if ((int)e.Modifiers == (int)Keys.Control && e.KeyCode == Keys.V)	//限制 ENTER 不能粘贴到文本框
			{
				if (Clipboard.GetDataObject().GetData(DataFormats.Text) != null)
				{
					string value = Clipboard.GetDataObject().GetData(DataFormats.Text).ToString();
					// For quantity, pasting removes only the spaces. Special characters are left
					// for gridView1_ValidatingEditor to reject.
					Clipboard.SetDataObject(value.Replace(" ", ""));	//将处理后的值赋予剪切板
				}
			}
			if (e.KeyCode == Keys.Enter)
			{
				TextEdit _currentBox = sender as TextEdit;
				string _selectedValue = _currentBox.Text;
				if (_selectedValue == string.Empty)
				{
					_currentBox.ErrorText = "商品数量不能为空！";
					e.Handled = true;
				}
				else
					_currentBox.ErrorText = string.Empty;
			}
		}

		private void repositoryItemTextEdit3_KeyDown(object sender, KeyEventArgs e)
		{
			if ((int)e.Modifiers == (int)Keys.Control && e.KeyCode == Keys.V)	//限制 ENTER 不能粘贴到文本框
			{
				if (Clipboard.GetDataObject().GetData(DataFormats.Text) != null)
				{
					string value = Clipboard.GetDataObject().GetData(DataFormats.Text).ToString();
					// Price pastes are cleaned the same way as quantity pastes.
					Clipboard.SetDataObject(value.Replace(" ", ""));	//将处理后的值赋予剪切板
				}
			}
			if (e.KeyCode == Keys.Enter)
			{
				TextEdit _currentBox = sender as TextEdit;
				string _selectedValue = _currentBox.Text;
				if (_selectedValue == string.Empty)
				{
					_currentBox.ErrorText = "商品单价不能为空！";
					e.Handled = true;
				}
				else
				{
					_currentBox.ErrorText = string.Empty;
					//回车跳到下一行的输入框
					int[] _iselRowHandles = gridView1.GetSelectedRows();
					if (_iselRowHandles != null && _iselRowHandles.Length > 0)
					{
						int _selectedRowHandle = _iselRowHandles[0];	//选中行
						// On a row other than the last, Enter moves to the next row's name column.
						// Enter is always consumed once a price is present.
						if (_selectedRowHandle < gridView1.RowCount - 1)
						{
							gridView1.FocusedRowHandle = _iselRowHandles[0] + 1;
							gridView1.FocusedColumn = gridColumnXMMC;
							e.Handled = true;
						}
					}
					// Enter is consumed on the last row as well, where focus stays put.
					e.Handled = true;
				}
			}
		}

		/// <summary>
		/// The validated row e.RowHandle is checked, and the last row is skipped. Fields are
		/// checked in order: name, unit, quantity, price. Focus goes to the first empty one.
		/// </summary>
		private void gridView1_ValidateRow(object sender, ValidateRowEventArgs e)
		{
			int _currentHandle = e.RowHandle;

			// Rows past the data, and the last row, are not checked, so a half-filled last row is
			// left alone.
			if (_currentHandle != gridView1.RowCount - 1								//不是最后一行
				&& _currentHandle < gridView1.RowCount)									//且有数据
			{
				object _projectName = gridView1.GetRowCellValue(_currentHandle, gridView1.Columns["XMMC"]);
				if (_projectName == null || _projectName.ToString() == string.Empty)
				{
					e.ErrorText = "项目名称尚未填写！是否重新填写？";
					e.Valid = false;
					gridView1.FocusedColumn = gridColumnXMMC;
				}
				else
				{
					object _jldw = gridView1.GetRowCellValue(_currentHandle, gridView1.Columns["JLDW"]);
					if (_jldw == null || _jldw.ToString() == string.Empty)
					{
						e.Valid = false;
						e.ErrorText = "计量单位尚未填写！是否重新填写？";
						gridView1.FocusedColumn = gridColumnJLDW;
					}
					else
					{
						object _shul = gridView1.GetRowCellValue(_currentHandle, gridView1.Columns["SL"]);
						if (_shul == null || _shul.ToString() == string.Empty)
						{
							e.Valid = false;
							e.ErrorText = "货品数量尚未填写！是否重新填写？";
							gridView1.FocusedColumn = gridColumnSL;
						}
						else
						{
							object _danjia = gridView1.GetRowCellValue(_currentHandle, gridView1.Columns["DJ"]);
							if (_danjia == null || _danjia.ToString() == string.Empty)
							{
								e.ErrorText = "货品单价尚未填写！是否重新填写？";
								e.Valid = false;
								gridView1.FocusedColumn = gridColumnDJ;
							}
							else
							{
								// Both values must parse as decimals; the ValidatingEditor checks
								// above make that the normal case.
								decimal _shuliang = decimal.Parse(_shul.ToString());
								decimal _danjiaNum = decimal.Parse(_danjia.ToString());
								// The amount is quantity times price, formatted with "n2".
								// Example: 1.5 × 7.333 = 10.9995, stored as "11.00".
								gridView1.SetRowCellValue(_currentHandle, gridView1.Columns["JE"], (_shuliang * _danjiaNum).ToString("n2"));
							}
						}
					}
				}
			}
		}

		private void gridView1_InvalidRowException(object sender, InvalidRowExceptionEventArgs e)
		{
			// Any text after the first full-width question mark is dropped, and the dialog caption
			// becomes 警告.
			if (e.ErrorText.IndexOf('？') > 0)
			{
				// Example: "项目名称尚未填写！是否重新填写？" has its only ？ at the end, so the text stays the
				// same and only the caption changes.
				e.WindowCaption = "警告";
				e.ErrorText = e.ErrorText.Split('？')[0] + "？";
			}
		}

		private void gridView1_ValidatingEditor(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
		{
			// The switch matches the column captions, so renaming "数量" or "单价" silently turns its
			// check off.
			string _columnName = gridView1.FocusedColumn.Caption;
			// e.Value is converted to text before the numeric checks.
			string _columnValue = e.Value.ToString();
			switch (_columnName)
			{
				case "数量":
					// IsNumber runs first, so double.Parse below only sees text that passed that
					// check.
					if (!StaticLib.IsNumber(_columnValue))
					{
						e.Valid = false;
						e.ErrorText = "商品项目的数量应输入为数字格式！";
					}
					else
					{
						// Quantity and price must be numeric and greater than zero; zero and
						// negative values are rejected.
						if (double.Parse(_columnValue) <= 0)
						{
							e.Valid = false;
							e.ErrorText = "商品的数量应大于0！";
						}
					}
					break;
				case "单价":
					if (!StaticLib.IsNumber(_columnValue))
					{
						e.Valid = false;
						e.ErrorText = "商品项目的单价应输入为数字格式！";
					}
					else
					{
						if (double.Parse(_columnValue) <= 0)
						{
							e.Valid = false;
							e.ErrorText = "商品的单价应大于0！";
						}
					}
					break;
			}
		}

        private void pictureBoxBz_Click(object sender, EventArgs e)
        {
            // imageList1 holds the expanded icons and imageList2 the collapsed ones. Index 0 is
            // the normal icon, 1 the hover icon and 2 the icon shown after a click.
            if (this.beizShowed)
            {
                // The flag is switched before the layout moves. SetInvoiceData reads it on the
                // next print to choose the remark layout.
                beizShowed = false;
                this.ChangedBeiZSize(false);
                pictureBoxBz.Image = imageList2.Images[2];

            }
            else
            {
                beizShowed = true;
                this.ChangedBeiZSize(true);
                pictureBoxBz.Image = imageList1.Images[2];
            }
        }

        private void pictureBoxBz_MouseHover(object sender, EventArgs e)
        {
            // The hover icon follows the current state of the remarks.
            if (beizShowed)
                pictureBoxBz.Image = imageList1.Images[1];
            else
                pictureBoxBz.Image = imageList2.Images[1];

        }

        private void pictureBoxBz_MouseLeave(object sender, EventArgs e)
        {
            // Leaving restores the normal icon for the current state.
            if (this.beizShowed)
                pictureBoxBz.Image = imageList1.Images[0];
            else
                pictureBoxBz.Image = imageList2.Images[0];

        }
		private void comboBoxDaikkh_TextChanged(object sender, EventArgs e)
		{
			// The grey placeholder written by ComboBox_Leave also fires this handler.
			if ((DateTime.Now - controlLoadTime).TotalSeconds >= 2)
			{
				NeedSave = true;
				OnState();
			}
		}

		private void repositoryItemComboBox1_Modified(object sender, EventArgs e)
		{
			// Counts an item-name edit as a change once the start window has passed.
			if ((DateTime.Now - controlLoadTime).TotalSeconds >= 2)
			{
				NeedSave = true;
				OnState();
			}
		}

        private void comboBoxShoukdw_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // Mirrors the payer handler for the payee combo and textBoxNsrsbm2.
            ClassClientInfo _curshoukdw = (sender as ComboBox).SelectedItem as ClassClientInfo;
            if (_curshoukdw != null)
                this.textBoxNsrsbm2.Text = _curshoukdw.Nsrsbm;
            if ((DateTime.Now - controlLoadTime).TotalSeconds >= 2)
            {
                NeedSave = true;
                OnState();
            }
        }

        private void comboBoxShoukdw_TextChanged(object sender, EventArgs e)
        {
            string _clientName = comboBoxShoukdw.Text;
            // In purchasing mode the payee ID follows the typed name, just as the payer ID does.
            string _clientSh = ClientIsExistedByMC(_clientName);
            textBoxNsrsbm2.Text = _clientSh;
            if ((DateTime.Now - controlLoadTime).TotalSeconds >= 2)
            {
                NeedSave = true;
                OnState();
            }
        }

        private void textBoxNsrsbm2_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter from the payee ID returns focus to the payee combo.
            if (e.KeyCode == Keys.Enter)
                comboBoxShoukdw.Focus();
        }

        /// <summary>
        /// Payee ID edits count as changes once the start window has passed.
        /// </summary>
        private void textBoxNsrsbm2_TextChanged(object sender, EventArgs e)
        {
            if ((DateTime.Now - controlLoadTime).TotalSeconds >= 2)
            {
                NeedSave = true;
                OnState();
            }
        }

		private void comboBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Header combos refuse the characters KeyIsSpecialCharacter rejects.
			e.Handled = KeyIsSpecialCharacter(e.KeyChar, true);
		}

        private void textBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Text boxes apply the same character filter as the combos.
            e.Handled = KeyIsSpecialCharacter(e.KeyChar, true);
        }

		/// <summary>
		/// 剪切板处理，对清除的字符进行处理
		/// </summary>
		private void textBox_KeyDown(object sender, KeyEventArgs e)
		{
			// Unlike ComboBox_KeyDown, this does not mark the key handled, so the paste goes ahead
			// with the cleaned clipboard text.
			if (e.Control && e.KeyCode == Keys.V)	//限制 ENTER 不能粘贴到文本框
			{
				if (Clipboard.GetDataObject().GetData(DataFormats.Text) != null)
				{
					string value = Clipboard.GetDataObject().GetData(DataFormats.Text).ToString();
					value = RemoveSpecialCharacter(value);
					Clipboard.SetDataObject(value);	//将处理后的值赋予剪切板
				}
			}
		}
		#endregion UI事件
    }
}
