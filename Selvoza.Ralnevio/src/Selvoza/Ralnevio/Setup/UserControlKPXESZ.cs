/*
 * Shows each invoice type's issuing limit in a grid, lets the user pick a new limit from a
 * per-type option list, and writes changed limits back to SK_KPXE. LoadData fills the grid from a
 * join of DM_KPZL and SK_KPXE and loads the option table. It also keeps a copy of every type's
 * limit, as text, in a hashtable. The focus handlers refill the one shared combo editor with the
 * focused row's options. CommitChange compares each row against the hashtable copy and runs one
 * update per changed type, either in the caller's transaction or, from the OK button, with none
 * and then a reload.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Collections;
using System.Data.OleDb;
using System.Windows.Forms;
using System.ComponentModel;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;
using Selvoza.Data;
using Selvoza.Lib;
using Selvoza.Lib.Ctl;

namespace Selvoza.Ralnevio.Setup
{
	/// <summary>
	/// UserControlKPXESZ 的摘要说明。
	/// </summary>
	public class UserControlKPXESZ : UserControlSetupBase
    {
        private Label labelInfo;
        /// <summary>
        /// Holds the type key that the focus handlers and CommitChange read; unlike the other three
        /// columns it gets no VisibleIndex.
        /// </summary>
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnKPZLID;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnKPZLMC;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnKPXE;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnSZRQ;
        private DevExpress.XtraGrid.GridControl gridControlKPXEZE;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewKPXESZ;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
        private Button buttonOk;

        #region 成员变量
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// 开票限额数据集对象
        /// </summary>
        private DataTable userControlDataTable;

        /// <summary>
        /// 已添加的开票限额数据集
        /// </summary>
        private System.Data.DataTable dataTableDmKpxeOption;

        /// <summary>
        /// Maps each type id to its limit as loaded, both as strings; CommitChange sends only rows
        /// whose current text differs from this copy, and LoadData rebuilds it on every call.
        /// </summary>
        private System.Collections.Hashtable hashTableKpzlXe;
        #endregion
        /// <summary>
        /// 构造函数
        /// </summary>
        public UserControlKPXESZ()
		{
			// 该调用是 Windows.Forms 窗体设计器所必需的。
			InitializeComponent();
            BT = "开票限额设置";

            ((RepositoryItem)repositoryItemComboBox1).ContextMenu = new System.Windows.Forms.ContextMenu();
            LoadData();

            // Fills the combo for the first row before the handlers are attached, so the list is
            // ready if the grid starts on the limit column; it does nothing when another column
            // has focus.
            gridViewKPXESZ_FocusedRowChanged(gridViewKPXESZ, new FocusedRowChangedEventArgs(0, 0));
            this.gridViewKPXESZ.FocusedColumnChanged += new FocusedColumnChangedEventHandler(gridViewKPXESZ_FocusedColumnChanged);            
            this.gridViewKPXESZ.FocusedRowChanged += new FocusedRowChangedEventHandler(gridViewKPXESZ_FocusedRowChanged);
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
        protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
            base.Dispose(disposing);
		}

		#region 组件设计器生成的代码
		/// <summary> 
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
        private void InitializeComponent()
        {
            this.gridControlKPXEZE = new DevExpress.XtraGrid.GridControl();
            this.gridViewKPXESZ = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumnKPZLID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnKPZLMC = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnKPXE = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.gridColumnSZRQ = new DevExpress.XtraGrid.Columns.GridColumn();
            this.labelInfo = new System.Windows.Forms.Label();
            this.buttonOk = new System.Windows.Forms.Button();
            this.panelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlKPXEZE)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewKPXESZ)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
            // 
            // paneltop
            // 
            this.paneltop.Name = "paneltop";
            this.paneltop.Size = new System.Drawing.Size(472, 48);
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.buttonOk);
            this.panelMain.Controls.Add(this.labelInfo);
            this.panelMain.Controls.Add(this.gridControlKPXEZE);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(472, 336);
            // 
            // gridControlKPXEZE
            // 
            // 
            // gridControlKPXEZE.EmbeddedNavigator
            // 
            this.gridControlKPXEZE.EmbeddedNavigator.Name = "";
            this.gridControlKPXEZE.Location = new System.Drawing.Point(16, 32);
            this.gridControlKPXEZE.MainView = this.gridViewKPXESZ;
            this.gridControlKPXEZE.Name = "gridControlKPXEZE";
            this.gridControlKPXEZE.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemComboBox1});
            this.gridControlKPXEZE.Size = new System.Drawing.Size(432, 230);
            this.gridControlKPXEZE.Styles.AddReplace("Style3", new DevExpress.Utils.ViewStyleEx("Style3", "", "", true, false, false, DevExpress.Utils.HorzAlignment.Center, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControlKPXEZE.Styles.AddReplace("Style2", new DevExpress.Utils.ViewStyleEx("Style2", "", "", true, false, false, DevExpress.Utils.HorzAlignment.Far, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControlKPXEZE.Styles.AddReplace("Style1", new DevExpress.Utils.ViewStyleEx("Style1", "", "", true, false, false, DevExpress.Utils.HorzAlignment.Center, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Control, System.Drawing.SystemColors.WindowText, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControlKPXEZE.Styles.AddReplace("ColumnFilterButtonActive", new DevExpress.Utils.ViewStyleEx("ColumnFilterButtonActive", "Grid", System.Drawing.SystemColors.Control, System.Drawing.Color.Blue, System.Drawing.SystemColors.ControlLightLight, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControlKPXEZE.TabIndex = 0;
            // 
            // gridViewKPXESZ
            // 
            this.gridViewKPXESZ.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnKPZLID,
            this.gridColumnKPZLMC,
            this.gridColumnKPXE,
            this.gridColumnSZRQ});
            this.gridViewKPXESZ.IndicatorWidth = 4;
            this.gridViewKPXESZ.Name = "gridViewKPXESZ";
            this.gridViewKPXESZ.OptionsView.ShowGroupPanel = false;
            this.gridViewKPXESZ.RowHeight = 23;
            // 
            // gridColumnKPZLID
            // 
            this.gridColumnKPZLID.Caption = "gridColumn1";
            this.gridColumnKPZLID.FieldName = "KPZLID";
            this.gridColumnKPZLID.HeaderStyleName = "Style1";
            this.gridColumnKPZLID.Name = "gridColumnKPZLID";
            this.gridColumnKPZLID.StyleName = "Style1";
            this.gridColumnKPZLID.Width = 20;
            // 
            // gridColumnKPZLMC
            // 
            this.gridColumnKPZLMC.Caption = "发票种类";
            this.gridColumnKPZLMC.FieldName = "KPZLMC";
            this.gridColumnKPZLMC.HeaderStyleName = "Style1";
            this.gridColumnKPZLMC.Name = "gridColumnKPZLMC";
            this.gridColumnKPZLMC.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)((DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly | DevExpress.XtraGrid.Columns.ColumnOptions.CanGrouped)));
            this.gridColumnKPZLMC.VisibleIndex = 0;
            this.gridColumnKPZLMC.Width = 220;
            // 
            // gridColumnKPXE
            // 
            this.gridColumnKPXE.Caption = "开票限额(元)";
            this.gridColumnKPXE.ColumnEdit = this.repositoryItemComboBox1;
            this.gridColumnKPXE.FieldName = "KPXE";
            this.gridColumnKPXE.HeaderStyleName = "Style1";
            this.gridColumnKPXE.Name = "gridColumnKPXE";
            this.gridColumnKPXE.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)((DevExpress.XtraGrid.Columns.ColumnOptions.CanMoved | DevExpress.XtraGrid.Columns.ColumnOptions.CanFiltered)));
            this.gridColumnKPXE.StyleName = "Style2";
            this.gridColumnKPXE.VisibleIndex = 1;
            this.gridColumnKPXE.Width = 120;
            // 
            // repositoryItemComboBox1
            // 
            this.repositoryItemComboBox1.AutoHeight = false;
            this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
            this.repositoryItemComboBox1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.repositoryItemComboBox1_KeyPress);
            // 
            // gridColumnSZRQ
            // 
            this.gridColumnSZRQ.Caption = "设置日期";
            this.gridColumnSZRQ.DisplayFormat.FormatString = "yyyy年M月d日";
            this.gridColumnSZRQ.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.gridColumnSZRQ.FieldName = "SZRQ";
            this.gridColumnSZRQ.HeaderStyleName = "Style1";
            this.gridColumnSZRQ.Name = "gridColumnSZRQ";
            this.gridColumnSZRQ.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)((DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly | DevExpress.XtraGrid.Columns.ColumnOptions.CanGrouped)));
            this.gridColumnSZRQ.StyleName = "Style3";
            this.gridColumnSZRQ.VisibleIndex = 2;
            this.gridColumnSZRQ.Width = 100;
            // 
            // labelInfo
            // 
            this.labelInfo.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.labelInfo.Location = new System.Drawing.Point(16, 8);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(264, 16);
            this.labelInfo.TabIndex = 1;
            this.labelInfo.Text = "依据税务机关对本企业的开票规定要求进行设置";
            // 
            // buttonOk
            // 
            this.buttonOk.Location = new System.Drawing.Point(208, 288);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(56, 23);
            this.buttonOk.TabIndex = 2;
            this.buttonOk.Text = "确定";
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // UserControlKPXESZ
            // 
            this.Name = "UserControlKPXESZ";
            this.Size = new System.Drawing.Size(472, 384);
            this.panelMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlKPXEZE)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewKPXESZ)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();

        }
		#endregion

        #region 初始化
        /// <summary>
        /// 初始化显示
        /// </summary>
        public void SettingOnInitialize()
        {
            // Without the button nothing in this control saves, so the host has to call
            // CommitChange itself.
            buttonOk.Visible = false;
            Height -= 40;
        }
        #endregion

        /// <summary>
        /// Collects every update first and runs them afterwards through the given transaction,
        /// which may be null. For example, a type loaded as 10000 whose cell now reads 100000 gets
        /// KPXE=100000 and SZRQ set to the current time as yyyy-MM-dd HH:mm:ss, while rows whose
        /// text equals the stored copy are skipped. When the changed type is the application's
        /// current KPZLID, ApplicationManager.DZKPXE also takes the new value.
        /// </summary>
        public void CommitChange(OleDbTransaction transaction)
		{
            ArrayList sqlArray = new ArrayList();

            for (int i = 0; i < this.gridViewKPXESZ.RowCount; i++)
			{
                string kpxeStr = this.gridViewKPXESZ.GetRowCellValue(i, this.gridColumnKPXE).ToString();
                string kpzlid = this.gridViewKPXESZ.GetRowCellValue(i, this.gridColumnKPZLID).ToString();

                // The comparison is on text, so it relies on the option values and the loaded
                // limits formatting the same number the same way.
                if (kpxeStr != hashTableKpzlXe[kpzlid].ToString())
				{
                    sqlArray.Add(string.Format("update SK_KPXE set KPXE={0}, SZRQ='{1}' where KPZLID = {2}", kpxeStr, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo), kpzlid));

                    if (kpzlid == ApplicationManager.Instance.KPZLID.ToString())
                        ApplicationManager.DZKPXE = decimal.Parse(kpxeStr);
				}
            }

            if (sqlArray.Count > 0)
            {
                foreach (string sql in sqlArray)
                    Database.Instance.ExecuteNonQuery(sql, transaction);
            }
		}
		/// <summary>
		/// 加载数据
		/// </summary>
		private void LoadData()
		{
            // Inner join, so a type without an SK_KPXE row is neither shown nor updated; KPZLID 9
            // is left out.
            string loadDataStr = "select a.KPZLID, a.KPZLMC, b.KPXE, b.SZRQ from DM_KPZL a, SK_KPXE b where a.KPZLID = b.KPZLID and a.KPZLID <> 9";
            DataSet dataSetTemp = new DataSet();
            Database.Instance.LoadTable(dataSetTemp, "KPXESZ", loadDataStr, null);
            if (dataSetTemp.Tables.Count > 0)
            {
                userControlDataTable = (DataTable)dataSetTemp.Tables["KPXESZ"];
                gridControlKPXEZE.DataSource = userControlDataTable;
            }
            // Goes into the same DataSet under its own table name; each call starts with a new
            // DataSet, so the reload after OK does not meet earlier tables.
            Database.Instance.LoadTable(dataSetTemp, "DM_KPXE_OPTION", "select KPZLID, KPXE from DM_KPXE_OPTION", null);
            dataTableDmKpxeOption = (DataTable)dataSetTemp.Tables["DM_KPXE_OPTION"];

            // Hashtable.Add throws if the join returns the same KPZLID twice.
            hashTableKpzlXe = new Hashtable(userControlDataTable.Rows.Count);
            foreach (DataRow dr in userControlDataTable.Rows)
                hashTableKpzlXe.Add(dr["KPZLID"].ToString(), dr["KPXE"].ToString());
        }
        #region 事件
        private void gridViewKPXESZ_FocusedColumnChanged(object sender, FocusedColumnChangedEventArgs e)
        {
            // The single combo editor serves every row, so its items are rebuilt from the focused
            // type's DM_KPXE_OPTION rows, largest first, taking column 1 (KPXE) of each row.
            if (e.FocusedColumn == gridColumnKPXE)
            {
                this.repositoryItemComboBox1.Items.Clear();

                string kpzlid = this.gridViewKPXESZ.GetRowCellValue(this.gridViewKPXESZ.FocusedRowHandle, this.gridColumnKPZLID).ToString();
                DataRow[] drs = dataTableDmKpxeOption.Select("KPZLID = " + kpzlid, "KPXE DESC");
                string[] itemsStr = new string[drs.Length];
                for (int i = 0; i < drs.Length; i++)
                    itemsStr[i] = drs[i][1].ToString();
                this.repositoryItemComboBox1.Items.AddRange(itemsStr);
            }
        }

        private void gridViewKPXESZ_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            // Same refill as the column handler, for moving between rows while staying on the
            // limit column.
            if (this.gridViewKPXESZ.FocusedColumn == gridColumnKPXE)
            {
                this.repositoryItemComboBox1.Items.Clear();

                string kpzlid = this.gridViewKPXESZ.GetRowCellValue(this.gridViewKPXESZ.FocusedRowHandle, this.gridColumnKPZLID).ToString();
                DataRow[] drs = dataTableDmKpxeOption.Select("KPZLID = " + kpzlid, "KPXE DESC");
                string[] itemsStr = new string[drs.Length];
                for (int i = 0; i < drs.Length; i++)
                    itemsStr[i] = drs[i][1].ToString();
                this.repositoryItemComboBox1.Items.AddRange(itemsStr);
            }
        }

        private void repositoryItemComboBox1_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Swallowing every key press leaves the drop-down list as the only way to set a limit,
            // which keeps the cell text among the option values.
            e.Handled = true;
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // The reload afterwards shows the new SZRQ and resets the stored copy so the saved
            // values no longer count as changes.
            CommitChange(null);
            LoadData();
        }        
        #endregion
	}
}
