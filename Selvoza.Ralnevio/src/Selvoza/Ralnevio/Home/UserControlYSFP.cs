/*
 * A home-screen control lists lost-invoice records (FP_YSSJ rows with YSBZ=1) in a DevExpress
 * grid, filtered by a year picked in a combo box. On load it fills the year list and selects the
 * current year, which raises SelectedIndexChanged and calls RefreshData. RefreshData reloads the
 * shared dataset table through a temporarily replaced select command, then totals the FS column
 * into a label. Registering a loss opens a dialog after period and declaration checks. Deleting a
 * record removes its FP_YSSJ rows, resets the matching FP_TZ rows to ZTID=0, writes a log entry
 * and reloads.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

using Selvoza.Data;
using Selvoza.Lib;
using Selvoza.Lib.Resource;
using Selvoza.Common;

namespace Selvoza.Ralnevio.Home
{
	public class UserControlYSFP : Selvoza.Ralnevio.Home.UserControlHomeBase
	{
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label labelTitle;
		private System.Windows.Forms.Button buttonDelete;
		private System.Windows.Forms.Button buttonYSDJ;
		private DevExpress.XtraGrid.GridControl gridControlYSFP;
		private DevExpress.XtraGrid.Views.Grid.GridView gridViewYSFP;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox comboBoxND;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnDJRQ;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnYSRXM;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnYSRQ;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnFPDM;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnFPHS;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnFPHZ;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnFS;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnJLID;
		private System.Windows.Forms.Label labelSum;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnYD;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public UserControlYSFP()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// The grant is read once, here; because Instance keeps reusing one object, later grant
			// changes do not show or hide the buttons again.
			if (!TypeUserGrant.Instance[(int)EAuthority.EAuthPZGL])
			{
				this.buttonYSDJ.Visible = false;
				this.buttonDelete.Visible = false;
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		/// <summary>
		/// Creates the control on first access and returns that same object afterwards, so its grid
		/// contents and year choice persist between uses.
		/// </summary>
		public static UserControlYSFP Instance
		{
			get
			{
				if (instance == null)
					instance = new UserControlYSFP();
				return instance;
			}
		}
		

		#region 数据库连接操作
		private static UserControlYSFP instance = null;

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		/// 
		private void InitializeComponent()
		{
			this.panel1 = new System.Windows.Forms.Panel();
			this.labelSum = new System.Windows.Forms.Label();
			this.comboBoxND = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.buttonDelete = new System.Windows.Forms.Button();
			this.buttonYSDJ = new System.Windows.Forms.Button();
			this.labelTitle = new System.Windows.Forms.Label();
			this.gridControlYSFP = new DevExpress.XtraGrid.GridControl();
			this.gridViewYSFP = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gridColumnDJRQ = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumnYSRXM = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumnYSRQ = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumnFPDM = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumnFPHS = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumnFPHZ = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumnFS = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumnYD = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumnJLID = new DevExpress.XtraGrid.Columns.GridColumn();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridControlYSFP)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewYSFP)).BeginInit();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.LightYellow;
			this.panel1.Controls.Add(this.labelSum);
			this.panel1.Controls.Add(this.comboBoxND);
			this.panel1.Controls.Add(this.label2);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 56);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(700, 40);
			this.panel1.TabIndex = 17;
			// 
			// labelSum
			// 
			this.labelSum.Location = new System.Drawing.Point(208, 12);
			this.labelSum.Name = "labelSum";
			this.labelSum.Size = new System.Drawing.Size(232, 16);
			this.labelSum.TabIndex = 7;
			// 
			// comboBoxND
			// 
			this.comboBoxND.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxND.Location = new System.Drawing.Point(88, 8);
			this.comboBoxND.Name = "comboBoxND";
			this.comboBoxND.Size = new System.Drawing.Size(88, 20);
			this.comboBoxND.TabIndex = 6;
			this.comboBoxND.TextChanged += new System.EventHandler(this.comboBoxND_TextChanged);
			this.comboBoxND.SelectedIndexChanged += new System.EventHandler(this.comboBoxND_SelectedIndexChanged);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(40, 12);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(38, 16);
			this.label2.TabIndex = 5;
			this.label2.Text = "年度";
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.Brown;
			this.label1.Dock = System.Windows.Forms.DockStyle.Top;
			this.label1.Location = new System.Drawing.Point(0, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(700, 1);
			this.label1.TabIndex = 4;
			this.label1.Text = "label1";
			// 
			// buttonDelete
			// 
			this.buttonDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonDelete.BackColor = System.Drawing.SystemColors.Control;
			this.buttonDelete.Location = new System.Drawing.Point(312, 16);
			this.buttonDelete.Name = "buttonDelete";
			this.buttonDelete.Size = new System.Drawing.Size(80, 24);
			this.buttonDelete.TabIndex = 16;
			this.buttonDelete.Text = "删除";
			this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
			// 
			// buttonYSDJ
			// 
			this.buttonYSDJ.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonYSDJ.BackColor = System.Drawing.SystemColors.Control;
			this.buttonYSDJ.Location = new System.Drawing.Point(200, 16);
			this.buttonYSDJ.Name = "buttonYSDJ";
			this.buttonYSDJ.Size = new System.Drawing.Size(88, 24);
			this.buttonYSDJ.TabIndex = 15;
			this.buttonYSDJ.Text = "遗失登记";
			this.buttonYSDJ.Click += new System.EventHandler(this.buttonYSDJ_Click);
			// 
			// labelTitle
			// 
			this.labelTitle.BackColor = System.Drawing.Color.White;
			this.labelTitle.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelTitle.Font = new System.Drawing.Font("宋体", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.labelTitle.Location = new System.Drawing.Point(0, 0);
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.Size = new System.Drawing.Size(700, 56);
			this.labelTitle.TabIndex = 14;
			this.labelTitle.Text = "遗失发票";
			this.labelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelTitle.Paint += new System.Windows.Forms.PaintEventHandler(this.labelTitle_Paint);
			// 
			// gridControlYSFP
			// 
			this.gridControlYSFP.Dock = System.Windows.Forms.DockStyle.Fill;
			// 
			// gridControlYSFP.EmbeddedNavigator
			// 
			this.gridControlYSFP.EmbeddedNavigator.Name = "";
			this.gridControlYSFP.Location = new System.Drawing.Point(0, 96);
			this.gridControlYSFP.MainView = this.gridViewYSFP;
			this.gridControlYSFP.Name = "gridControlYSFP";
			this.gridControlYSFP.Size = new System.Drawing.Size(700, 520);
			this.gridControlYSFP.Styles.AddReplace("EvenRow", new DevExpress.Utils.ViewStyleEx("EvenRow", "Grid", new System.Drawing.Font("Microsoft Sans Serif", 8F), ((DevExpress.Utils.StyleOptions)((DevExpress.Utils.StyleOptions.StyleEnabled | DevExpress.Utils.StyleOptions.UseBackColor))), System.Drawing.Color.Azure, System.Drawing.SystemColors.WindowText, System.Drawing.Color.GhostWhite, System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal));
			this.gridControlYSFP.Styles.AddReplace("HeaderPanel", new DevExpress.Utils.ViewStyleEx("HeaderPanel", "Grid", "", true, false, false, DevExpress.Utils.HorzAlignment.Center, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Control, System.Drawing.SystemColors.ControlText, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
			this.gridControlYSFP.Styles.AddReplace("HorzLine", new DevExpress.Utils.ViewStyleEx("HorzLine", "Grid", System.Drawing.SystemColors.Control, System.Drawing.SystemColors.ControlDark, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
			this.gridControlYSFP.Styles.AddReplace("VertLine", new DevExpress.Utils.ViewStyleEx("VertLine", "Grid", "", true, false, false, DevExpress.Utils.HorzAlignment.Near, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Control, System.Drawing.SystemColors.ControlDark, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
			this.gridControlYSFP.Styles.AddReplace("StyleCenter", new DevExpress.Utils.ViewStyleEx("StyleCenter", "", "", true, false, false, DevExpress.Utils.HorzAlignment.Center, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
			this.gridControlYSFP.Styles.AddReplace("ColumnFilterButtonActive", new DevExpress.Utils.ViewStyleEx("ColumnFilterButtonActive", "Grid", System.Drawing.SystemColors.Control, System.Drawing.Color.Blue, System.Drawing.SystemColors.ControlLightLight, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
			this.gridControlYSFP.TabIndex = 18;
			this.gridControlYSFP.Text = "gridControl1";
			this.gridViewYSFP.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
																								this.gridColumnDJRQ,
																								this.gridColumnYSRXM,
																								this.gridColumnYSRQ,
																								this.gridColumnFPDM,
																								this.gridColumnFPHS,
																								this.gridColumnFPHZ,
																								this.gridColumnFS,
																								this.gridColumnYD,
																								this.gridColumnJLID});
			this.gridViewYSFP.Name = "gridViewYSFP";
			this.gridViewYSFP.OptionsBehavior.Editable = false;
			this.gridViewYSFP.OptionsCustomization.AllowFilter = false;
			this.gridViewYSFP.OptionsView.ShowFilterPanel = false;
			this.gridViewYSFP.OptionsView.ShowGroupPanel = false;
			this.gridViewYSFP.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.gridViewYSFP_CustomDrawRowIndicator);
			// 
			// gridColumnDJRQ
			// 
			this.gridColumnDJRQ.Caption = "登记日期";
			this.gridColumnDJRQ.DisplayFormat.FormatString = "yyyy年MM月dd日";
			this.gridColumnDJRQ.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
			this.gridColumnDJRQ.FieldName = "DJRQ";
			this.gridColumnDJRQ.Name = "gridColumnDJRQ";
			this.gridColumnDJRQ.StyleName = "StyleCenter";
			this.gridColumnDJRQ.VisibleIndex = 0;
			// 
			// gridColumnYSRXM
			// 
			this.gridColumnYSRXM.Caption = "遗失人";
			this.gridColumnYSRXM.FieldName = "YSRXM";
			this.gridColumnYSRXM.Name = "gridColumnYSRXM";
			this.gridColumnYSRXM.VisibleIndex = 1;
			// 
			// gridColumnYSRQ
			// 
			this.gridColumnYSRQ.Caption = "遗失日期";
			this.gridColumnYSRQ.DisplayFormat.FormatString = "yyyy年-MM月-dd日";
			this.gridColumnYSRQ.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
			this.gridColumnYSRQ.FieldName = "YSRQ";
			this.gridColumnYSRQ.Name = "gridColumnYSRQ";
			this.gridColumnYSRQ.StyleName = "StyleCenter";
			this.gridColumnYSRQ.VisibleIndex = 2;
			// 
			// gridColumnFPDM
			// 
			this.gridColumnFPDM.Caption = "发票代码";
			this.gridColumnFPDM.FieldName = "FPDM";
			this.gridColumnFPDM.Name = "gridColumnFPDM";
			this.gridColumnFPDM.StyleName = "StyleCenter";
			this.gridColumnFPDM.VisibleIndex = 3;
			// 
			// gridColumnFPHS
			// 
			this.gridColumnFPHS.Caption = "开始号码";
			this.gridColumnFPHS.FieldName = "FPHS";
			this.gridColumnFPHS.Name = "gridColumnFPHS";
			this.gridColumnFPHS.StyleName = "StyleCenter";
			this.gridColumnFPHS.VisibleIndex = 4;
			// 
			// gridColumnFPHZ
			// 
			this.gridColumnFPHZ.Caption = "截止号码";
			this.gridColumnFPHZ.FieldName = "FPHZ";
			this.gridColumnFPHZ.Name = "gridColumnFPHZ";
			this.gridColumnFPHZ.StyleName = "StyleCenter";
			this.gridColumnFPHZ.VisibleIndex = 5;
			// 
			// gridColumnFS
			// 
			this.gridColumnFS.Caption = "份数";
			this.gridColumnFS.FieldName = "FS";
			this.gridColumnFS.Name = "gridColumnFS";
			this.gridColumnFS.VisibleIndex = 6;
			// 
			// gridColumnYD
			// 
			this.gridColumnYD.Caption = "月度";
			this.gridColumnYD.FieldName = "YD";
			this.gridColumnYD.Name = "gridColumnYD";
			this.gridColumnYD.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)(((DevExpress.XtraGrid.Columns.ColumnOptions.CanGrouped 
				| DevExpress.XtraGrid.Columns.ColumnOptions.CanSorted) 
				| DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly)));
			this.gridColumnYD.StyleName = "StyleCenter";
			this.gridColumnYD.VisibleIndex = 7;
			// 
			// gridColumnJLID
			// 
			this.gridColumnJLID.Caption = "JLID";
			this.gridColumnJLID.FieldName = "JLID";
			this.gridColumnJLID.Name = "gridColumnJLID";
			// 
			// UserControlYSFP
			// 
			this.Controls.Add(this.gridControlYSFP);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.buttonDelete);
			this.Controls.Add(this.buttonYSDJ);
			this.Controls.Add(this.labelTitle);
			this.Name = "UserControlYSFP";
			this.Size = new System.Drawing.Size(700, 616);
			this.Load += new System.EventHandler(this.UserControlYSFP_Load);
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridControlYSFP)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewYSFP)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		#endregion

		#region 定义当前类使用的方法及事件
		private Database database
		{
			get
			{
				return Database.Instance;
			}
		}

		public void LoadDialogAddYsfp()
		{
			if (!ClassCommonPELSADEX.CheckIsNeedYJZ("遗失发票")) return;
            // 当前系统时间，是否在基础月度的范围内
            if (!ClassCommonPELSADEX.CheckSysTimeInYd("遗失发票"))
            {
                return;
            }

			// Year and week are joined as text with no padding, so week 7 gives the year digits
			// followed by 7, and week 12 gives the year digits followed by 12.
			ApplicationManager.Instance.CurrWeekofYear = int.Parse(DateTime.Now.Year+""+Selvoza.Common.App.Util.CalendarUtil.GetWeekOfYear(DateTime.Now));
			ApplicationManager.Instance.UnSBWeek = LoadUnSBWeek();

			// When NeedSBZSJ is set, the dialog opens only if the unreported week equals the
			// current week value; any other value stops here.
			if (ApplicationManager.Instance.NeedSBZSJ && ApplicationManager.Instance.CurrWeekofYear != ApplicationManager.Instance.UnSBWeek)
			{
				StaticLib.PromptMsg("前面周次开具的发票，尚未申报。需申报后，才能开具新的发票。");
				return;
			}

			Invoice.Home.FormYSDJ dialog =new Invoice.Home.FormYSDJ();
			// Only an OK result reloads the grid; cancelling leaves it as it was.
			if(dialog.ShowDialog(FindForm())== DialogResult.OK)
			{
				RefreshData();
			}
		}

		private void labelTitle_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// A new font is made on each paint and disposed after drawing; the title image is
			// stretched to the label's height and the text is drawn 70 and 10 pixels in from the
			// label's position.
			Font font = new Font(this.Font.Name, 20, FontStyle.Bold); 
			e.Graphics.DrawImage(ResourceUtility.TitleImage, 0, 0, ResourceUtility.TitleImage.Width, labelTitle.Height);
			e.Graphics.DrawString(labelTitle.Text, font, Brushes.Yellow, labelTitle.Left+70, labelTitle.Top+10);
			font.Dispose();		
		}

		private void gridViewYSFP_CustomDrawRowIndicator(object sender, DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventArgs e)
		{
			if (e.Info.IsRowIndicator)
			{
				e.Info.DisplayText = (e.RowHandle + 1).ToString();

				e.Info.ImageIndex = -1;
				// Row handles are zero-based, so handles 99, 999 and 9999 are the rows numbered
				// 100, 1000 and 10000, where the displayed number gains a digit; the width only
				// grows and is never reset.
				if (e.RowHandle  == 99)
					gridViewYSFP.IndicatorWidth = 36;
				if (e.RowHandle == 999)
					gridViewYSFP.IndicatorWidth = 48;
				if (e.RowHandle == 9999)
					gridViewYSFP.IndicatorWidth = 60;
			}
		}
		#endregion

		#region 定义公共方法
		public override void RefreshData()
		{
			string strYeahWhere = "";

			// "(不限)" means no year filter; otherwise the "年" suffix is stripped and the remaining
			// digits are compared with DJRQ's four-digit year.
			if (comboBoxND.Text != "(不限)")
			{
				strYeahWhere += "and FORMAT(DJRQ, 'yyyy')='" + comboBoxND.Text.Replace("年", "") + "'";
			}

			// Clearing first keeps rows from the previous filter out of the reloaded table.
			UserControlDataSet.Instance.dataSetFpgl1.FP_YSSJ.Clear();
			ArrayList tablelist = new ArrayList();
			UserControlDataSet.Instance.oleDbDataAdapterFP_YSSJ.SelectCommand = new System.Data.OleDb.OleDbCommand(UserControlDataSet.Instance.oleDbSelectCommandFP_YSSJ.CommandText
				+ " where YSBZ=1 " + strYeahWhere + " order by DJRQ desc");
			tablelist.Add(UserControlDataSet.Instance.oleDbDataAdapterFP_YSSJ);
			Database.Instance.LoadDataSet(UserControlDataSet.Instance.dataSetFpgl1, tablelist);
			UserControlDataSet.Instance.oleDbDataAdapterFP_YSSJ.SelectCommand = UserControlDataSet.Instance.oleDbSelectCommandFP_YSSJ;

			//统计份数
			int sum=0;
			// The grid is bound to the same table in Load, so its rows are the rows just reloaded.
			for(int i=0; i<this.gridViewYSFP.RowCount; i++)
			{
				DataSetFpgl.FP_YSSJRow row = (DataSetFpgl.FP_YSSJRow)((System.Data.DataRowView)this.gridViewYSFP.GetRow(i)).Row;
				sum+= row.FS;
			}

			// A total of zero, including an empty list, disables Delete and blanks the label.
			if (sum >0)
			{
				this.buttonDelete.Enabled=true;
				this.labelSum.Text =  "合计遗失份数："+sum;
			}
			else
			{
				this.buttonDelete.Enabled=false;
				this.labelSum.Text = "";
			}
		}

		public override string ReportTitle()
		{
			// The title reuses the combo and total label text, so it reflects the last refresh.
			string Title = string.Format("遗失发票\n\n{0}\n\n", GetReportQiyxx(52));
			Title += string.Format("年度:{0}        {1}", this.comboBoxND.Text, this.labelSum.Text);
			return Title;
		}

		#endregion

		#region 事件处理
		private void UserControlYSFP_Load(object sender, System.EventArgs e)
		{
			comboBoxND.Items.Add("(不限)");
			for(int i=-2; i<1; i++)
				comboBoxND.Items.Add(""+(DateTime.Now.Year+i)+"年");
			// Index 3 is the current year, because the items are "(不限)", then the years from two
			// years ago up to now. The grid is bound first, because setting the index raises
			// SelectedIndexChanged, which reloads the data and sums the grid's rows.
			gridControlYSFP.DataSource=UserControlDataSet.Instance.dataSetFpgl1.FP_YSSJ;
			comboBoxND.SelectedIndex=3;

		}

		private void buttonYSDJ_Click(object sender, System.EventArgs e)
		{
			LoadDialogAddYsfp();
		}

		private void comboBoxND_TextChanged(object sender, System.EventArgs e)
		{
			
		}

		private void buttonDelete_Click(object sender, System.EventArgs e)
		{
			// A negative handle means no data row is focused.
			if(this.gridViewYSFP.FocusedRowHandle  < 0)
			{
				MessageBox.Show("请选择要删除的行");
				return;
			}
			System.Data.DataRow RowEdit = ((System.Data.DataRowView)this.gridViewYSFP.GetRow(this.gridViewYSFP.FocusedRowHandle)).Row;
			string ydNow = RowEdit["YD"].ToString();
			// Only records whose YD equals the application's current YD may be deleted.
			if (ydNow != ApplicationManager.Instance.YD)
			{
				StaticLib.PromptMsg("对不起，上一月度遗失的发票，不能删除。");
				return;
			}

			if (MessageBox.Show(this, "是否要删除选定记录？", "是否删除？", MessageBoxButtons.YesNo) ==  DialogResult.Yes)
			{
				// A record with no FPDM is left untouched even after the user confirms.
				if(RowEdit["FPDM"] != System.DBNull.Value)
				{
					// Single quotes are doubled because the values are placed inside SQL string
					// literals.
					string strFPDM = (""+RowEdit["FPDM"]).Replace("'", "''");
					string strFPHS = (""+ RowEdit["FPHS"]).Replace("'", "''");
					string strFPHZ = (""+ RowEdit["FPHZ"]).Replace("'", "''");

					System.Collections.ArrayList sqlList = new System.Collections.ArrayList();

					// Removes every FP_YSSJ row with this code whose number range lies within the
					// selected record's range.
					string Sql = string.Format("delete from FP_YSSJ where FPDM='{0}' and FPHS>='{1}' and FPHZ<='{2}'", strFPDM, strFPHS, strFPHZ );
					sqlList.Add(Sql);
					Selvoza.Data.DataKPLog.KPLog kpLog = new Selvoza.Data.DataKPLog.KPLog("FP_YSSJ", Sql);

					// Invoices in FP_TZ with numbers in that range get ZTID reset to 0.
					Sql = string.Format("update FP_TZ set ZTID=0 where FPDM='{0}' and FPHM>='{1}' and FPHM<='{2}'", strFPDM, strFPHS, strFPHZ);
					sqlList.Add(Sql);

					Selvoza.Data.DataKPLog.KPLog kpLogChild = new Selvoza.Data.DataKPLog.KPLog("FP_TZ", Sql);
					kpLog.ChildKpLogs.Add(kpLogChild);

					try
					{
						// The log entry, with the FP_TZ statement as its child, is written only if
						// the statements run without an exception.
						database.ExecuteNonQuery(sqlList);
						Database.WriteSqlLog(kpLog);
						RefreshData();
						
					}
					catch(Exception ex)
					{
						// Uses the configured data-error message, falling back to the exception
						// text when none is found.
						string msg = ApplicationManager.Instance.FindExcepInfosByKey(ESysExcepInfos.Begin_DataHandlerExcep.ToString("G"));
						if(msg == null || msg.Length == 0)
							msg = ex.Message;
						StaticLib.WrtieErrorLog(ex.Message+"\r\n"+ex.StackTrace);
						StaticLib.PromptMsg(msg, FindForm());
					}
				}
			}
		}

		private void comboBoxND_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			RefreshData();
		}
		#endregion
	}
}
