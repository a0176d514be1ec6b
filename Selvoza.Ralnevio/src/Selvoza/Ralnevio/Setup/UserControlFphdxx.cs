/*
 * Shows the rows of the HD_FPZL table in a DevExpress grid on a settings page. InitializeComponent
 * builds the grid, its view and seven designer columns. The Load handler then appends more columns
 * through AddGridColumn. After that, it binds the grid to the first table of DataSetHdxx, which
 * reads the table once and keeps it. The KPJZBZ flag column is drawn with a check box editor
 * instead of text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors.Repository;

namespace Selvoza.Ralnevio.Setup
{
    /// <summary>
    /// Settings page that lists the approved invoice limits for each invoice code.
    /// </summary>
    public class UserControlFphdxx : UserControlSetupBase
    {
        private GridView gridViewHdxx;
        private GridControl gridControlHdxx;
        private GridColumn gridColumnFpdm;
        private GridColumn gridColumnDzex;
        private GridColumn gridColumnZpljxe;
        private GridColumn gridColumnTpxe;
        private GridColumn gridColumnKpjzrq;
        private GridColumn gridColumnJzkp;
        private GridColumn gridColumnHdrq;
        /// <summary>
        /// Check editor for the designer's KPJZBZ column: it stores integer 1 as checked and 0 as
        /// unchecked, and shows the text "0" for a null value.
        /// </summary>
        private RepositoryItemCheckEdit repositoryItemCheckEdit1;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Stays null until DataSetHdxx is first read.
        /// </summary>
        private DataSet dataSetHdxx = null;

        public UserControlFphdxx()
        {
            BT = "发票核定信息";
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            // components is never assigned in the shown code, so this check keeps Dispose from
            // being called on null.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The BeginInit/EndInit pairs hold back grid initialization until every property below has
        /// been set.
        /// </summary>
        private void InitializeComponent()
        {
            this.gridControlHdxx = new DevExpress.XtraGrid.GridControl();
            this.gridViewHdxx = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumnFpdm = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnDzex = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnZpljxe = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnTpxe = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnKpjzrq = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnJzkp = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnHdrq = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.panelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlHdxx)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewHdxx)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
            // 
            // paneltop
            // 
            this.paneltop.Name = "paneltop";
            this.paneltop.Size = new System.Drawing.Size(584, 48);
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.gridControlHdxx);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(584, 328);
            // 
            // gridControlHdxx
            // 
            this.gridControlHdxx.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // gridControlHdxx.EmbeddedNavigator
            // 
            this.gridControlHdxx.EmbeddedNavigator.Name = "";
            this.gridControlHdxx.Location = new System.Drawing.Point(17, 0);
            this.gridControlHdxx.MainView = this.gridViewHdxx;
            this.gridControlHdxx.Name = "gridControlHdxx";
            this.gridControlHdxx.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemCheckEdit1});
            this.gridControlHdxx.Size = new System.Drawing.Size(550, 280);
            this.gridControlHdxx.Styles.AddReplace("ColumnFilterButtonActive", new DevExpress.Utils.ViewStyleEx("ColumnFilterButtonActive", "Grid", System.Drawing.SystemColors.Control, System.Drawing.Color.Blue, System.Drawing.SystemColors.ControlLightLight, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControlHdxx.TabIndex = 4;
            // 
            // gridViewHdxx
            // 
            this.gridViewHdxx.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnFpdm,
            this.gridColumnDzex,
            this.gridColumnZpljxe,
            this.gridColumnTpxe,
            this.gridColumnKpjzrq,
            this.gridColumnJzkp,
            this.gridColumnHdrq});
            this.gridViewHdxx.DetailTabHeaderLocation = DevExpress.XtraTab.TabHeaderLocation.Bottom;
            this.gridViewHdxx.GroupPanelText = "";
            this.gridViewHdxx.Name = "gridViewHdxx";
            this.gridViewHdxx.OptionsMenu.EnableFooterMenu = false;
            this.gridViewHdxx.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridViewHdxx.OptionsView.ShowGroupPanel = false;
            this.gridViewHdxx.ViewCaption = "Hello";
            // 
            // gridColumnFpdm
            // 
            this.gridColumnFpdm.Caption = "发票代码";
            this.gridColumnFpdm.FieldName = "FPDM";
            this.gridColumnFpdm.Name = "gridColumnFpdm";
            this.gridColumnFpdm.VisibleIndex = 0;
            // 
            // gridColumnDzex
            // 
            this.gridColumnDzex.Caption = "单张开票金额限额";
            this.gridColumnDzex.FieldName = "XE_DZKPJE";
            this.gridColumnDzex.Name = "gridColumnDzex";
            this.gridColumnDzex.VisibleIndex = 1;
            // 
            // gridColumnZpljxe
            // 
            this.gridColumnZpljxe.Caption = "正票累计金额限额";
            this.gridColumnZpljxe.FieldName = "XE_ZPLJJE";
            this.gridColumnZpljxe.Name = "gridColumnZpljxe";
            this.gridColumnZpljxe.VisibleIndex = 2;
            // 
            // gridColumnTpxe
            // 
            this.gridColumnTpxe.Caption = "退票累计金额限额";
            this.gridColumnTpxe.FieldName = "XE_TPLJJE";
            this.gridColumnTpxe.Name = "gridColumnTpxe";
            this.gridColumnTpxe.VisibleIndex = 3;
            // 
            // gridColumnKpjzrq
            // 
            this.gridColumnKpjzrq.Caption = "开票截止日期";
            this.gridColumnKpjzrq.FieldName = "KPJZRQ";
            this.gridColumnKpjzrq.Name = "gridColumnKpjzrq";
            this.gridColumnKpjzrq.VisibleIndex = 4;
            // 
            // gridColumnJzkp
            // 
            this.gridColumnJzkp.Caption = "禁止开票";
            this.gridColumnJzkp.ColumnEdit = this.repositoryItemCheckEdit1;
            this.gridColumnJzkp.FieldName = "KPJZBZ";
            this.gridColumnJzkp.Name = "gridColumnJzkp";
            this.gridColumnJzkp.VisibleIndex = 5;
            // 
            // gridColumnHdrq
            // 
            this.gridColumnHdrq.Caption = "核定日期";
            this.gridColumnHdrq.FieldName = "HDRQ";
            this.gridColumnHdrq.Name = "gridColumnHdrq";
            this.gridColumnHdrq.VisibleIndex = 6;
            // 
            // repositoryItemCheckEdit1
            // 
            this.repositoryItemCheckEdit1.AutoHeight = false;
            this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            this.repositoryItemCheckEdit1.NullText = "0";
            this.repositoryItemCheckEdit1.ReadOnly = true;
            this.repositoryItemCheckEdit1.ValueChecked = 1;
            this.repositoryItemCheckEdit1.ValueUnchecked = 0;
            // 
            // UserControlFphdxx
            // 
            this.Name = "UserControlFphdxx";
            this.Size = new System.Drawing.Size(584, 376);
            this.Load += new System.EventHandler(this.UserControlZskpj_Load);
            this.panelMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlHdxx)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewHdxx)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
        }

        private DataSet DataSetHdxx
        {
            get
            {
                if (dataSetHdxx == null)
                {
                    // Loaded from the HD_FPZL table on first access and cached, so later reads
                    // return the same DataSet without querying the database again.
                    dataSetHdxx = Selvoza.Data.Database.Instance.LoadTable("HD_FPZL");
                }
                return dataSetHdxx;
            }
        }

        private void UserControlZskpj_Load(object sender, EventArgs e)
        {
            // Each field name must match a column of HD_FPZL, or that grid column stays empty.
            AddGridColumn("发票代码", "FPDM");
            AddGridColumn("单张发票限额", "XE_DZKPJE");
            AddGridColumn("整票累计金额限额", "XE_ZPLJJE");
            AddGridColumn("退票累计金额限额", "XE_TPLJJE");
            AddGridColumn("开票截止日期", "KPJZRQ");
            AddGridColumn("禁止开票", "KPJZBZ");
            AddGridColumn("核定日期", "HDRQ");
            // Tables[0] needs the loaded DataSet to hold at least one table.
            gridControlHdxx.DataSource = DataSetHdxx.Tables[0];
        }

        /// <summary>
        /// Each call builds one column and appends it after the columns already in gridViewHdxx.
        /// </summary>
        private void AddGridColumn(string caption, string mappingname)
        {
            GridColumn gridcol = new GridColumn();
            gridcol.Caption = caption;
            gridcol.FieldName = mappingname;
            // ReadOnly keeps the approved limits from being edited in the grid, while filtering
            // and column resizing stay available.
            gridcol.Options = ColumnOptions.CanFiltered | ColumnOptions.CanResized | ColumnOptions.ReadOnly;
            // Only the exact field name KPJZBZ gets a check editor; this one's checked value is a
            // string, unlike the integer used by repositoryItemCheckEdit1.
            if (mappingname == "KPJZBZ")
            {
                RepositoryItemCheckEdit edit = new RepositoryItemCheckEdit();
                // A cell shows as checked only when its value equals the string "1".
                edit.ValueChecked = "1";
                gridcol.ColumnEdit = edit;
            }
            gridViewHdxx.Columns.Add(gridcol);
        }
    }
}
