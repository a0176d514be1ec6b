using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;
using Selvoza.Lib;
using Selvoza.Common.TYPMBig;
using Selvoza.Common.JTYSY;
using Selvoza.Common.CKZY;
using Selvoza.Common.YTJY;
using Selvoza.Common.QNMY;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using Selvoza.Data;
using Selvoza.Data.DataKPLog;

namespace Selvoza.Ralnevio.BratchCancel
{
	public class FormPlzfMain : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelInfo;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label labelFS;
		private System.Windows.Forms.Label labelHJJE;
		private System.Windows.Forms.Panel panelTop;
		private DevExpress.XtraGrid.GridControl gridControlContent;
		private DevExpress.XtraGrid.Views.Grid.GridView gridViewContent;
		private System.Windows.Forms.Panel panelBottom;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnFPDM;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnFPHM;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnJE;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnKPRQ;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnFKRMC;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnKPLX;
		private DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit repositoryItemHyperLinkEditJe;
		private System.ComponentModel.Container components = null;
        private System.Collections.ArrayList feipList = new System.Collections.ArrayList();

		public FormPlzfMain()
		{
			InitializeComponent();
            this.Text = string.Format("{0}批量作废", ApplicationManager.Instance.KPZLMC);
            this.labelInfo.Text = this.Text;

            DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit riDLKP = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            riDLKP.DisplayMember = "KPLXMC";
            riDLKP.ValueMember = "KPLXID";
            riDLKP.DataSource = ApplicationManager.Instance.LoadTable("DM_KPLX");
            this.gridColumnKPLX.ColumnEdit = riDLKP;

            this.gridControlContent.Styles.AddReplace("StyleRed", new DevExpress.Utils.ViewStyleEx("StyleRed", "", SystemColors.Window, Color.Red, Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            DevExpress.XtraGrid.StyleFormatCondition cp = new DevExpress.XtraGrid.StyleFormatCondition();
            cp.ApplyToRow = true;
            cp.Column = this.gridColumnKPLX;
            cp.Condition = DevExpress.XtraGrid.FormatConditionEnum.Equal;
            cp.Value1 = 2;
            cp.StyleName = "StyleRed";
            this.gridViewContent.FormatConditions.Add(cp);
            this.gridViewContent.LayoutChanged();
        }

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if ( components != null ) 
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
            this.labelInfo = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.labelFS = new System.Windows.Forms.Label();
            this.labelHJJE = new System.Windows.Forms.Label();
            this.panelTop = new System.Windows.Forms.Panel();
            this.gridControlContent = new DevExpress.XtraGrid.GridControl();
            this.gridViewContent = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumnFPDM = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnFPHM = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnJE = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemHyperLinkEditJe = new DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit();
            this.gridColumnKPRQ = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnFKRMC = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnKPLX = new DevExpress.XtraGrid.Columns.GridColumn();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.panelTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlContent)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewContent)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemHyperLinkEditJe)).BeginInit();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelInfo
            // 
            this.labelInfo.BackColor = System.Drawing.Color.Yellow;
            this.labelInfo.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelInfo.Location = new System.Drawing.Point(0, 0);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(728, 24);
            this.labelInfo.TabIndex = 0;
            this.labelInfo.Text = "批量作废";
            this.labelInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(24, 14);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(104, 16);
            this.label1.TabIndex = 1;
            this.label1.Text = "确认要作废的发票";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(387, 14);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(42, 16);
            this.label2.TabIndex = 2;
            this.label2.Text = "份数：";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(521, 15);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(68, 16);
            this.label3.TabIndex = 3;
            this.label3.Text = "合计金额：";
            // 
            // labelFS
            // 
            this.labelFS.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelFS.Location = new System.Drawing.Point(425, 12);
            this.labelFS.Name = "labelFS";
            this.labelFS.Size = new System.Drawing.Size(79, 22);
            this.labelFS.TabIndex = 4;
            this.labelFS.Text = "20";
            // 
            // labelHJJE
            // 
            this.labelHJJE.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelHJJE.ForeColor = System.Drawing.Color.Red;
            this.labelHJJE.Location = new System.Drawing.Point(577, 12);
            this.labelHJJE.Name = "labelHJJE";
            this.labelHJJE.Size = new System.Drawing.Size(144, 22);
            this.labelHJJE.TabIndex = 5;
            this.labelHJJE.Text = "￥20600.00";
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.label1);
            this.panelTop.Controls.Add(this.labelFS);
            this.panelTop.Controls.Add(this.labelHJJE);
            this.panelTop.Controls.Add(this.label3);
            this.panelTop.Controls.Add(this.label2);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 24);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(728, 32);
            this.panelTop.TabIndex = 6;
            // 
            // gridControlContent
            // 
            this.gridControlContent.Dock = System.Windows.Forms.DockStyle.Top;
            this.gridControlContent.EmbeddedNavigator.Name = "";
            this.gridControlContent.Location = new System.Drawing.Point(0, 56);
            this.gridControlContent.MainView = this.gridViewContent;
            this.gridControlContent.Name = "gridControlContent";
            this.gridControlContent.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemHyperLinkEditJe});
            this.gridControlContent.Size = new System.Drawing.Size(728, 330);
            this.gridControlContent.Styles.AddReplace("Style3", new DevExpress.Utils.ViewStyleEx("Style3", "", "", true, false, false, DevExpress.Utils.HorzAlignment.Far, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControlContent.Styles.AddReplace("Style2", new DevExpress.Utils.ViewStyleEx("Style2", "", "", true, false, false, DevExpress.Utils.HorzAlignment.Center, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControlContent.Styles.AddReplace("Style1", new DevExpress.Utils.ViewStyleEx("Style1", "", "", true, false, false, DevExpress.Utils.HorzAlignment.Center, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControlContent.Styles.AddReplace("ColumnFilterButtonActive", new DevExpress.Utils.ViewStyleEx("ColumnFilterButtonActive", "Grid", System.Drawing.SystemColors.Control, System.Drawing.Color.Blue, System.Drawing.SystemColors.ControlLightLight, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControlContent.TabIndex = 10;
            this.gridControlContent.Text = "gridControl1";
            // 
            // gridViewContent
            // 
            this.gridViewContent.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnFPDM,
            this.gridColumnFPHM,
            this.gridColumnJE,
            this.gridColumnKPRQ,
            this.gridColumnFKRMC,
            this.gridColumnKPLX});
            this.gridViewContent.Name = "gridViewContent";
            this.gridViewContent.OptionsView.ShowGroupPanel = false;
            // 
            // gridColumnFPDM
            // 
            this.gridColumnFPDM.Caption = "发票代码";
            this.gridColumnFPDM.FieldName = "FPDM";
            this.gridColumnFPDM.HeaderStyleName = "Style1";
            this.gridColumnFPDM.Name = "gridColumnFPDM";
            this.gridColumnFPDM.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)((((DevExpress.XtraGrid.Columns.ColumnOptions.CanFocus | DevExpress.XtraGrid.Columns.ColumnOptions.CanMoved) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.CanGrouped) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.CanSorted)));
            this.gridColumnFPDM.StyleName = "Style2";
            this.gridColumnFPDM.VisibleIndex = 0;
            this.gridColumnFPDM.Width = 118;
            // 
            // gridColumnFPHM
            // 
            this.gridColumnFPHM.Caption = "发票号码";
            this.gridColumnFPHM.FieldName = "FPHM";
            this.gridColumnFPHM.HeaderStyleName = "Style1";
            this.gridColumnFPHM.Name = "gridColumnFPHM";
            this.gridColumnFPHM.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)((((DevExpress.XtraGrid.Columns.ColumnOptions.CanFocus | DevExpress.XtraGrid.Columns.ColumnOptions.CanMoved) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.CanGrouped) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.CanSorted)));
            this.gridColumnFPHM.StyleName = "Style2";
            this.gridColumnFPHM.VisibleIndex = 1;
            this.gridColumnFPHM.Width = 118;
            // 
            // gridColumnJE
            // 
            this.gridColumnJE.Caption = "金额";
            this.gridColumnJE.ColumnEdit = this.repositoryItemHyperLinkEditJe;
            this.gridColumnJE.DisplayFormat.FormatString = "###,###,###.##";
            this.gridColumnJE.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColumnJE.FieldName = "JE";
            this.gridColumnJE.HeaderStyleName = "Style1";
            this.gridColumnJE.Name = "gridColumnJE";
            this.gridColumnJE.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)(((DevExpress.XtraGrid.Columns.ColumnOptions.CanFocus | DevExpress.XtraGrid.Columns.ColumnOptions.CanGrouped) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.CanSorted)));
            this.gridColumnJE.StyleName = "Style3";
            this.gridColumnJE.VisibleIndex = 2;
            this.gridColumnJE.Width = 118;
            // 
            // repositoryItemHyperLinkEditJe
            // 
            this.repositoryItemHyperLinkEditJe.AutoHeight = false;
            this.repositoryItemHyperLinkEditJe.Name = "repositoryItemHyperLinkEditJe";
            this.repositoryItemHyperLinkEditJe.DoubleClick += new System.EventHandler(this.repositoryItemHyperLinkEditJe_DoubleClick);
            // 
            // gridColumnKPRQ
            // 
            this.gridColumnKPRQ.Caption = "开票时间";
            this.gridColumnKPRQ.DisplayFormat.FormatString = "yyyy年MM月dd日";
            this.gridColumnKPRQ.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.gridColumnKPRQ.FieldName = "XGSJ";
            this.gridColumnKPRQ.HeaderStyleName = "Style1";
            this.gridColumnKPRQ.Name = "gridColumnKPRQ";
            this.gridColumnKPRQ.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)((((DevExpress.XtraGrid.Columns.ColumnOptions.CanFocus | DevExpress.XtraGrid.Columns.ColumnOptions.CanMoved) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.CanGrouped) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.CanSorted)));
            this.gridColumnKPRQ.StyleName = "Style2";
            this.gridColumnKPRQ.VisibleIndex = 3;
            this.gridColumnKPRQ.Width = 118;
            // 
            // gridColumnFKRMC
            // 
            this.gridColumnFKRMC.Caption = "付款人";
            this.gridColumnFKRMC.FieldName = "FKRMC";
            this.gridColumnFKRMC.HeaderStyleName = "Style1";
            this.gridColumnFKRMC.Name = "gridColumnFKRMC";
            this.gridColumnFKRMC.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)((((DevExpress.XtraGrid.Columns.ColumnOptions.CanFocus | DevExpress.XtraGrid.Columns.ColumnOptions.CanMoved) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.CanGrouped) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.CanSorted)));
            this.gridColumnFKRMC.VisibleIndex = 4;
            this.gridColumnFKRMC.Width = 163;
            // 
            // gridColumnKPLX
            // 
            this.gridColumnKPLX.Caption = "开票类型";
            this.gridColumnKPLX.FieldName = "KPLXID";
            this.gridColumnKPLX.HeaderStyleName = "Style1";
            this.gridColumnKPLX.Name = "gridColumnKPLX";
            this.gridColumnKPLX.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)((((DevExpress.XtraGrid.Columns.ColumnOptions.CanFocus | DevExpress.XtraGrid.Columns.ColumnOptions.CanMoved) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.CanGrouped) 
            | DevExpress.XtraGrid.Columns.ColumnOptions.CanSorted)));
            this.gridColumnKPLX.StyleName = "Style2";
            this.gridColumnKPLX.VisibleIndex = 5;
            this.gridColumnKPLX.Width = 76;
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.buttonCancel);
            this.panelBottom.Controls.Add(this.buttonOK);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 386);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(728, 56);
            this.panelBottom.TabIndex = 11;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(604, 18);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(48, 24);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "取消";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(320, 18);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(72, 24);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "全部作废";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // FormPlzfMain
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(728, 442);
            this.Controls.Add(this.panelBottom);
            this.Controls.Add(this.gridControlContent);
            this.Controls.Add(this.panelTop);
            this.Controls.Add(this.labelInfo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormPlzfMain";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "批量作废";
            this.panelTop.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlContent)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewContent)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemHyperLinkEditJe)).EndInit();
            this.panelBottom.ResumeLayout(false);
            this.ResumeLayout(false);
        }
		#endregion

        public void SetDataSource(System.Collections.ArrayList plzfFpList)
        {
            if (plzfFpList != null) this.feipList = plzfFpList;
            string strSql = "select * from KPJL where 1=2";
            System.Data.DataSet ds = new System.Data.DataSet();
            Database.Instance.LoadTable(ds, "KPJL", strSql, (System.Data.OleDb.OleDbTransaction)null);
            System.Data.DataTable dt = ds.Tables["KPJL"];

            foreach (System.Data.DataRow dr in this.feipList)
            {
                System.Data.DataRow row = dt.NewRow();
                foreach (System.Data.DataColumn dc in dt.Columns)
                    row[dc.ColumnName] = dr[dc.ColumnName];
                dt.Rows.Add(row);
            }

            this.labelFS.Text = this.feipList.Count.ToString();
            object objHjje = dt.Compute("Sum(JE)", "1=1");
            if ((objHjje != null) && (objHjje != DBNull.Value))
                this.labelHJJE.Text = "￥" + double.Parse(objHjje.ToString()).ToString("n2");

            this.gridControlContent.DataSource = dt;
        }

        private void ShowFapmx(string jlid)
        {
            switch (ApplicationManager.Instance.KPZLID.ToString())
            {
                case "4":
                    {
                        FormXmTYPM fTYPM = new FormXmTYPM();
                        fTYPM.JLID = jlid;
                        fTYPM.ShowDialog(this);
                        break;
                    }
                case "3":
                    {
                        FormXmTYPM fTYPM = new FormXmTYPM();
                        fTYPM.JLID = jlid;
                        fTYPM.ShowDialog(this);
                        break;
                    }
                case "2":
                    {
                        FormXmTYPM fTYPM = new FormXmTYPM();
                        fTYPM.JLID = jlid;
                        fTYPM.ShowDialog(this);
                        break;
                    }
                case "1":
                    {
                        FormXmTYPM fTYPM = new FormXmTYPM();
                        fTYPM.JLID = jlid;
                        fTYPM.ShowDialog(this);
                        break;
                    }
                case "8":
                    {
                        FormXmTYPM fTYPM = new FormXmTYPM();
                        fTYPM.JLID = jlid;
                        fTYPM.ShowDialog(this);
                        break;
                    }
                case "5":
                    {
                        FormXmJTYSY fTYPM = new FormXmJTYSY();
                        fTYPM.JLID = jlid;
                        fTYPM.ShowDialog(this);
                        break;
                    }
                case "9":
                    {
                        ForeignItemDetailForm fTYPM = new ForeignItemDetailForm();
                        fTYPM.JLID = jlid;
                        fTYPM.ShowDialog(this);
                        break;
                    }
                case "6":
                    {
                        FormXmCKZY fTYPM = new FormXmCKZY();
                        fTYPM.JLID = jlid;
                        fTYPM.ShowDialog(this);
                        break;
                    }
                case "7":
                    {
                        FormXmExemption fTYPM = new FormXmExemption();
                        fTYPM.JLID = jlid;
                        fTYPM.ShowDialog(this);
                        break;
                    }
                default:
                    break;
            }
        }

        private static string SqlText(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }

        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            if (StaticLib.OptionMsg("是否要将以上发票全部作废？") == DialogResult.Yes)
            {
                System.Collections.ArrayList fyList = new System.Collections.ArrayList();
                System.Collections.ArrayList amList = new System.Collections.ArrayList();
                string strSql = "";
                KPLog klog = null;
                foreach (System.Data.DataRow dr in this.feipList)
                {
                    strSql = "update KPJL set KPLXID = 1, ZFRQ = Now(), ZFRXM = '" + SqlText(ApplicationManager.Instance.LoginUserName) + "', XGSJ = Now(), ZC = " + ApplicationManager.Instance.CurrWeekofYear + " where JLID = " + dr["JLID"];
                    fyList.Add(strSql);
                    klog = new KPLog();
                    klog.TableName = "KPJL";
                    klog.PrimaryKeys = new PrimaryKey[] { new PrimaryKey("JLID", dr["JLID"].ToString()) };
                    klog.Sql = strSql.Replace("Now()", string.Format("'{0}'", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo)));

                    strSql = "update FP_TZ set ZTID = 2, BGRQ = Now() where FPDM = '" + SqlText(dr["FPDM"]) + "' and FPHM = '" + SqlText(dr["FPHM"]) + "'";
                    fyList.Add(strSql);
                    strSql = strSql.Replace("Now()", string.Format("'{0}'", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo)));
                    KPLog klog2 = new KPLog("FP_TZ", strSql);
                    klog.ChildKpLogs.Add(klog2);

                    amList.Add(klog);
                }
                if (fyList.Count > 0)
                {
                    Database.Instance.ExecuteNonQuery(fyList);
                    foreach (KPLog cklog in amList)
                        Database.WriteSqlLog(cklog);
                }
                this.DialogResult = DialogResult.OK;
            }
        }

        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void repositoryItemHyperLinkEditJe_DoubleClick(object sender, System.EventArgs e)
        {
            int index = this.gridViewContent.FocusedRowHandle;
            System.Data.DataRow drv = this.gridViewContent.GetDataRow(index);
            this.ShowFapmx(drv["JLID"].ToString());
        }
	}
}
