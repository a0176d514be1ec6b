/*
 * Copies one batch of spreadsheet invoice data into two local tables, checks it row by row and
 * shows the header rows in a read-only grid. CheckDataSource is the entry point. It calls
 * IntializeBindDataSource to fill a header table from the inherited dataset's "KPJL_TYPM" table
 * and an item table from "KPJL_TYPM_MX", with renamed columns and numeric checks. It then checks
 * each header row's lengths, tax ID, item count and totals, using GetXMMXJinE and
 * CountMaxPrintRows. The first failure ends the check and its message is returned; an empty string
 * means the batch passed.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using Selvoza.Data;

namespace Selvoza.Ralnevio.BratchPrinting
{
	/// <summary>
	///行式普通专用发票批量开票数据解析控件
	/// </summary>
	public class UserControlQrsjTYPM : UserControlQrsjBase
	{
		private System.Windows.Forms.Label labelHjje;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label labelNum;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;


		private DevExpress.XtraGrid.Columns.GridColumn gridColumnLiuSH;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnFKDWMC;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnFKSWSH;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnHJRMB;
		private DevExpress.XtraGrid.GridControl gridControlTYPM;
		private DevExpress.XtraGrid.Views.Grid.GridView gridViewTYPM;
		private DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit repositoryItemHyperLinkEdit1;

		/// <summary>
		/// Header rows keyed by LSH; it is bound to the grid and summed for the total label.
		/// </summary>
		private DataTable userControlTable;
		/// <summary>
		/// Item rows, each tied to a header row only by a matching LSH value.
		/// </summary>
		private DataTable userControlXMTable;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Last mouse-down position in the grid, kept because the double-click event carries no
		/// coordinates.
		/// </summary>
		private double thisgridY = 0;
		private double thisgridX = 0;

		public UserControlQrsjTYPM()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Must follow InitializeComponent, because it assigns the grid's DataSource.
			this.InitializeDataTable();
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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.labelHjje = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.labelNum = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.gridControlTYPM = new DevExpress.XtraGrid.GridControl();
			this.gridViewTYPM = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gridColumnLiuSH = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumnFKDWMC = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumnFKSWSH = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumnHJRMB = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repositoryItemHyperLinkEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit();
			((System.ComponentModel.ISupportInitialize)(this.gridControlTYPM)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewTYPM)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemHyperLinkEdit1)).BeginInit();
			this.SuspendLayout();
			// 
			// labelHjje
			// 
			this.labelHjje.ForeColor = System.Drawing.Color.Red;
			this.labelHjje.Location = new System.Drawing.Point(536, 26);
			this.labelHjje.Name = "labelHjje";
			this.labelHjje.Size = new System.Drawing.Size(176, 16);
			this.labelHjje.TabIndex = 7;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(472, 28);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(72, 16);
			this.label3.TabIndex = 8;
			this.label3.Text = "合计金额：";
			// 
			// labelNum
			// 
			this.labelNum.Location = new System.Drawing.Point(288, 27);
			this.labelNum.Name = "labelNum";
			this.labelNum.Size = new System.Drawing.Size(100, 16);
			this.labelNum.TabIndex = 9;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(248, 28);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(48, 16);
			this.label2.TabIndex = 6;
			this.label2.Text = "份数：";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(32, 28);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(100, 16);
			this.label1.TabIndex = 5;
			this.label1.Text = "确认导入的数据";
			// 
			// gridControlTYPM
			// 
			// 
			// gridControlTYPM.EmbeddedNavigator
			// 
			this.gridControlTYPM.EmbeddedNavigator.Name = "";
			this.gridControlTYPM.Location = new System.Drawing.Point(15, 56);
			this.gridControlTYPM.MainView = this.gridViewTYPM;
			this.gridControlTYPM.Name = "gridControlTYPM";
			this.gridControlTYPM.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
																													repositoryItemHyperLinkEdit1});
			this.gridControlTYPM.Size = new System.Drawing.Size(688, 288);
			this.gridControlTYPM.Styles.AddReplace("Style3", new DevExpress.Utils.ViewStyleEx("Style3", "", "", true, false, false, DevExpress.Utils.HorzAlignment.Center, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
			this.gridControlTYPM.Styles.AddReplace("Style2", new DevExpress.Utils.ViewStyleEx("Style2", "", "", true, false, false, DevExpress.Utils.HorzAlignment.Far, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
			this.gridControlTYPM.Styles.AddReplace("Style1", new DevExpress.Utils.ViewStyleEx("Style1", "", System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
			this.gridControlTYPM.Styles.AddReplace("ColumnFilterButtonActive", new DevExpress.Utils.ViewStyleEx("ColumnFilterButtonActive", "Grid", System.Drawing.SystemColors.Control, System.Drawing.Color.Blue, System.Drawing.SystemColors.ControlLightLight, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
			this.gridControlTYPM.TabIndex = 10;
			this.gridControlTYPM.Text = "gridControl1";
			// 
			// gridViewTYPM
			// 
			this.gridViewTYPM.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
                                                                                                gridColumnLiuSH,
                                                                                                gridColumnFKDWMC,
                                                                                                gridColumnFKSWSH,
                                                                                                gridColumnHJRMB});
			this.gridViewTYPM.Name = "gridViewTYPM";
			this.gridViewTYPM.OptionsBehavior.Editable = false;
			this.gridViewTYPM.OptionsView.ShowGroupPanel = false;
			this.gridViewTYPM.OptionsView.ShowIndicator = false;
			this.gridViewTYPM.DoubleClick += new System.EventHandler(this.gridViewTYPM_DoubleClick);
			this.gridViewTYPM.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridViewTYPM_MouseDown);
			// 
			// gridColumnLiuSH
			// 
			this.gridColumnLiuSH.Caption = "流水号";
			this.gridColumnLiuSH.FieldName = "LSH";
			this.gridColumnLiuSH.HeaderStyleName = "Style3";
			this.gridColumnLiuSH.Name = "gridColumnLiuSH";
			this.gridColumnLiuSH.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)((((DevExpress.XtraGrid.Columns.ColumnOptions.ShowInCustomizationForm | DevExpress.XtraGrid.Columns.ColumnOptions.NonEditable) 
				| DevExpress.XtraGrid.Columns.ColumnOptions.CanFiltered) 
				| DevExpress.XtraGrid.Columns.ColumnOptions.CanGrouped)));
			this.gridColumnLiuSH.StyleName = "Style1";
			this.gridColumnLiuSH.VisibleIndex = 0;
			// 
			// gridColumnFKDWMC
			// 
			this.gridColumnFKDWMC.Caption = "付款单位名称";
			this.gridColumnFKDWMC.FieldName = "FKDWMC";
			this.gridColumnFKDWMC.HeaderStyleName = "Style3";
			this.gridColumnFKDWMC.Name = "gridColumnFKDWMC";
			this.gridColumnFKDWMC.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)((((DevExpress.XtraGrid.Columns.ColumnOptions.ShowInCustomizationForm | DevExpress.XtraGrid.Columns.ColumnOptions.NonEditable) 
				| DevExpress.XtraGrid.Columns.ColumnOptions.CanFiltered) 
				| DevExpress.XtraGrid.Columns.ColumnOptions.CanGrouped)));
			this.gridColumnFKDWMC.StyleName = "Style1";
			this.gridColumnFKDWMC.VisibleIndex = 1;
			// 
			// gridColumnFKSWSH
			// 
			this.gridColumnFKSWSH.Caption = "纳税人识别号(证件号)";
			this.gridColumnFKSWSH.FieldName = "FKDWSH";
			this.gridColumnFKSWSH.HeaderStyleName = "Style3";
			this.gridColumnFKSWSH.Name = "gridColumnFKSWSH";
			this.gridColumnFKSWSH.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)((((DevExpress.XtraGrid.Columns.ColumnOptions.ShowInCustomizationForm | DevExpress.XtraGrid.Columns.ColumnOptions.NonEditable) 
				| DevExpress.XtraGrid.Columns.ColumnOptions.CanFiltered) 
				| DevExpress.XtraGrid.Columns.ColumnOptions.CanGrouped)));
			this.gridColumnFKSWSH.StyleName = "Style2";
			this.gridColumnFKSWSH.VisibleIndex = 2;
			// 
			// gridColumnHJRMB
			// 
			this.gridColumnHJRMB.Caption = "合计人民币";
			this.gridColumnHJRMB.ColumnEdit = this.repositoryItemHyperLinkEdit1;
			this.gridColumnHJRMB.DisplayFormat.FormatString = "n2";
			this.gridColumnHJRMB.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.gridColumnHJRMB.FieldName = "HJRMB";
			this.gridColumnHJRMB.HeaderStyleName = "Style3";
			this.gridColumnHJRMB.Name = "gridColumnHJRMB";
			this.gridColumnHJRMB.Options = ((DevExpress.XtraGrid.Columns.ColumnOptions)((((DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly | DevExpress.XtraGrid.Columns.ColumnOptions.ShowInCustomizationForm) 
				| DevExpress.XtraGrid.Columns.ColumnOptions.CanFiltered) 
				| DevExpress.XtraGrid.Columns.ColumnOptions.CanGrouped)));
			this.gridColumnHJRMB.StyleName = "Style2";
			this.gridColumnHJRMB.VisibleIndex = 3;
			// 
			// repositoryItemHyperLinkEdit1
			// 
			this.repositoryItemHyperLinkEdit1.AutoHeight = false;
			this.repositoryItemHyperLinkEdit1.Name = "repositoryItemHyperLinkEdit1";
			// 
			// UserControlQrsjTYPM
			// 
			this.Controls.Add(this.gridControlTYPM);
			this.Controls.Add(this.labelHjje);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.labelNum);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Name = "UserControlQrsjTYPM";
			this.Size = new System.Drawing.Size(720, 360);
			this.Load += new System.EventHandler(this.UserControlQrsjTYPM_Load);
			((System.ComponentModel.ISupportInitialize)(this.gridControlTYPM)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewTYPM)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemHyperLinkEdit1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// 初始化数据表结构
		/// </summary>
		private void InitializeDataTable()
		{
			userControlTable=new DataTable();

			// These names match the grid columns' FieldName values, so LSH, FKDWMC, FKDWSH and
			// HJRMB show in the grid and the other columns stay hidden.
			userControlTable.Columns.Add("LSH");
			userControlTable.Columns.Add("FKDWMC");
			userControlTable.Columns.Add("FKDWSH");
			// Typed Decimal so Compute("Sum(HJRMB)") adds numbers rather than text.
			userControlTable.Columns.Add("HJRMB",typeof(Decimal));
			userControlTable.Columns.Add("FHRXM");
			userControlTable.Columns.Add("BZ1");
			userControlTable.Columns.Add("BZ2");
			userControlTable.Columns.Add("BZ3");
			userControlTable.Columns.Add("BZ4");
            userControlTable.Columns.Add("BZ5");

			this.gridControlTYPM.DataSource=userControlTable;

			userControlXMTable=new DataTable();

			userControlXMTable.Columns.Add("LSH");
			userControlXMTable.Columns.Add("XMMC");
			userControlXMTable.Columns.Add("JLDW");
			userControlXMTable.Columns.Add("SL",typeof(Decimal));
			userControlXMTable.Columns.Add("DJ",typeof(Decimal));
			userControlXMTable.Columns.Add("JE",typeof(Decimal));
		}

		/// <summary>
		/// 初始化数据源
		/// </summary>
		private string IntializeBindDataSource()
		{
			string strError=string.Empty;

			// Clearing first keeps a repeated CheckDataSource call from doubling the rows.
			this.userControlTable.Clear();
			this.userControlXMTable.Clear();

			//获取开票清单
			DataTable dataTableKPQD=userControDataSet.Tables["KPJL_TYPM"];
				
			// A missing or empty sheet leaves the header table empty, which CheckDataSource then
			// reports as having no invoice.
			if(dataTableKPQD!=null && dataTableKPQD.Rows.Count>0)
			{
				for(int i=0;i<dataTableKPQD.Rows.Count;i++)
				{
					// Rows with no serial number, such as blank trailing spreadsheet rows, are
					// skipped without error.
					if(dataTableKPQD.Rows[i]["流水号"]==System.DBNull.Value || dataTableKPQD.Rows[i]["流水号"].ToString() == string.Empty)
						continue;

					DataRow row=this.userControlTable.NewRow();

					row["LSH"]=dataTableKPQD.Rows[i]["流水号"];
					row["FKDWMC"]=dataTableKPQD.Rows[i]["付款单位(个人)名称"];
					row["FKDWSH"]=dataTableKPQD.Rows[i]["纳税人识别号(证件号)"];
					// Parsing happens only after this check returns an empty string; a non-empty
					// result is returned with the sheet name in front.
					strError=CheckNumberFiled(dataTableKPQD.Rows[i]["流水号"].ToString(),"合计人民币",dataTableKPQD.Rows[i]["合计人民币"].ToString(),true,false);
					if(strError.Length>0)
					{
						return "“Sheet1”中" + strError;
					}

					// The amount is rounded to two places before it is stored, e.g. 12.346 becomes
					// 12.35. That rounded value is what is later compared with the item total.
					row["HJRMB"]=decimal.Parse(dataTableKPQD.Rows[i]["合计人民币"].ToString()).ToString("n2");
					row["FHRXM"]=dataTableKPQD.Rows[i]["复核人"];
					row["BZ1"]=dataTableKPQD.Rows[i]["备注1"];
					row["BZ2"]=dataTableKPQD.Rows[i]["备注2"];
					row["BZ3"]=dataTableKPQD.Rows[i]["备注3"];
					row["BZ4"]=dataTableKPQD.Rows[i]["备注4"];
					// 备注5 is optional. When the column is absent, BZ5 stays DBNull, whose text is
					// empty, so its later length check passes.
					if(dataTableKPQD.Columns.Contains("备注5"))
						row["BZ5"]=dataTableKPQD.Rows[i]["备注5"];

					this.userControlTable.Rows.Add(row);				
				}

				// Counts only the rows kept, not the source rows.
				this.labelNum.Text=this.userControlTable.Rows.Count.ToString();

				// If every source row was skipped, the sum is DBNull and the total label is left
				// as it was.
				object objHJ=this.userControlTable.Compute("Sum(HJRMB)","1=1");
				if(objHJ!=System.DBNull.Value)
					this.labelHjje.Text="￥" + decimal.Parse(objHJ.ToString()).ToString("n2");
			}

			// Items are read independently of the headers; matching by serial number happens later
			// in CheckDataSource.
			DataTable dataTableXMMX=this.userControDataSet.Tables["KPJL_TYPM_MX"];
				
			if(dataTableXMMX!=null && dataTableXMMX.Rows.Count>0)
			{
				for(int i=0;i<dataTableXMMX.Rows.Count;i++)
				{
					if(dataTableXMMX.Rows[i]["流水号"]==System.DBNull.Value || dataTableXMMX.Rows[i]["流水号"].ToString() == string.Empty)
						continue;

					string liush=dataTableXMMX.Rows[i]["流水号"].ToString();
					DataRow row=this.userControlXMTable.NewRow();

					row["LSH"]=dataTableXMMX.Rows[i]["流水号"];
					row["XMMC"]=dataTableXMMX.Rows[i]["项目名称"];
					row["JLDW"]=dataTableXMMX.Rows[i]["计量单位"];
					//检验数量不能为null
					strError=CheckNumberFiled(dataTableXMMX.Rows[i]["流水号"].ToString(),"数量",dataTableXMMX.Rows[i]["数量"].ToString(),false,false);
					if(strError.Length>0)
					{
						return "“Sheet2”中" + strError;
					}
					// Quantity is stored as read. Unit price is parsed without rounding, and
					// amount is rounded to two places.
					row["SL"]=dataTableXMMX.Rows[i]["数量"];

					//检验单价不能为null
					strError=CheckNumberFiled(dataTableXMMX.Rows[i]["流水号"].ToString(),"单价",dataTableXMMX.Rows[i]["单价"].ToString(),true,false);
					if(strError.Length>0)
					{
						return "“Sheet2”中" + strError;
					}

					row["DJ"]=decimal.Parse(dataTableXMMX.Rows[i]["单价"].ToString()).ToString();

					//检验金额不能为null
					strError=CheckNumberFiled(dataTableXMMX.Rows[i]["流水号"].ToString(),"金额",dataTableXMMX.Rows[i]["金额"].ToString(),true,false);
					if(strError.Length>0)
					{
						return "“Sheet2”中" + strError;
					}

					row["JE"]=decimal.Parse(dataTableXMMX.Rows[i]["金额"].ToString()).ToString("n2");
					this.userControlXMTable.Rows.Add(row);				
				}
			}
			// Reaching here means every check returned empty, so the result is empty.
			return strError;
		}

		/// <summary>
		/// 检验DataSource
		/// </summary>
		/// <returns>错误信息</returns>
		public override string CheckDataSource()
		{
			string strError=string.Empty;

			// Exceptions from decimal.Parse or from a missing source column become the returned
			// message.
			try
			{
				strError=IntializeBindDataSource();
			}
			catch(Exception ex)
			{
				strError=ex.Message;
			}				

			if(strError==string.Empty)
			{
				if(userControlTable.Rows.Count==0)
					strError="Excel文件中至少应包含一条发票打印信息！";
			}
			if(strError==string.Empty)
			{
				foreach(DataRow row in userControlTable.Rows)
				{
					string liush=row["LSH"].ToString();
					// These defaults apply unless KPZL is "2", "4" or "8", which use smaller
					// widths and heights.
					int conn=35;//购方单位栏文字存储位数
					int fpg=22;//打印项目行数
					int beizhu=80;//备注栏文字位数
					float feiyxmheigth=90; //非营业项目打印高度(mm)
					if(this.KPZL=="2"||this.KPZL=="4"||this.KPZL=="8")
					{
						conn=25;
						beizhu=68;
						fpg=12;
						feiyxmheigth=55;
					}

					if(row["FKDWMC"].ToString().Trim()==string.Empty)
					{
						strError = "“Sheet1”中流水号为" + liush + "的发票 “付款单位名称”不应为空。";
						return strError;
					}

					if(row["FKDWMC"].ToString().Length>200)
					{
						strError = "“Sheet1”中流水号为" + liush + "的发票 “付款单位名称”长度不应大于200个字符。";
						return strError;
					}

					//计算付款单位名称显示行数
					int FKDWMCrows=Selvoza.Common.UserControlInvioce.CountRowsByFiledWidth(row["FKDWMC"].ToString(),conn);

					//修改目标打印行数
					fpg=CountMaxPrintRows(ref feiyxmheigth,FKDWMCrows);

					// An empty or null tax ID is allowed; only a non-empty one is verified.
					if(row["FKDWSH"]!=System.DBNull.Value && row["FKDWSH"].ToString()!=string.Empty && 
						!Selvoza.Common.App.Util.InvoiceDataVerification.NsrsbmVerification(row["FKDWSH"].ToString()))
					{
						strError="“Sheet1”中流水号为" + liush + "的发票 “纳税人识别号”应为15、18或20位！";
						return strError;
					}

					if(row["FHRXM"].ToString().Length>30)
					{
						strError = "“Sheet1”中流水号为" + liush + "的发票 “复核人”长度不应大于30个字符";
						return strError;
					}					
					if(Selvoza.Common.App.Util.PMXXUtil.CountStrLength(row["BZ1"].ToString())>beizhu)
					{
						// The message halves the limit to express it in Chinese characters, e.g.
						// 80 becomes 40.
						strError = "“Sheet1”中流水号为" + liush + "的发票 “备注1”长度不应大于" + (beizhu/2).ToString() + "个（中文）字符";
						return strError;
					}
					if(Selvoza.Common.App.Util.PMXXUtil.CountStrLength(row["BZ2"].ToString())>beizhu)
					{
						strError = "“Sheet1”中流水号为" + liush + "的发票 “备注2”长度不应大于" + (beizhu/2).ToString() + "个（中文）字符";
						return strError;
					}
					if(Selvoza.Common.App.Util.PMXXUtil.CountStrLength(row["BZ3"].ToString())>beizhu)
					{
						strError = "“Sheet1”中流水号为" + liush + "的发票 “备注3”长度不应大于" + (beizhu/2).ToString() + "个（中文）字符";
						return strError;
					}
					if(Selvoza.Common.App.Util.PMXXUtil.CountStrLength(row["BZ4"].ToString())>beizhu)
					{
						strError = "“Sheet1”中流水号为" + liush + "的发票 “备注4”长度不应大于" + (beizhu/2).ToString() + "个（中文）字符";
						return strError;
					}
					if(Selvoza.Common.App.Util.PMXXUtil.CountStrLength(row["BZ5"].ToString())>beizhu)
					{
						strError = "“Sheet1”中流水号为" + liush + "的发票 “备注5”长度不应大于" + (beizhu/2).ToString() + "个（中文）字符";
						return strError;
					}

					//获取项目明细信息表的数据
					DataRow[] rows=userControlXMTable.Select("LSH = '" + liush.Replace("'", "''") + "'");

					//检验是否存在项目明细
					if(rows==null || rows.Length==0)
					{
						strError = "“Sheet1”中流水号为" + liush + "的发票至少包含一条项目名称记录";
						return strError;
					}

					//检验项目明细信息条数是否超过打印范围
					if(rows.Length>fpg)
					{
						strError = "“Sheet1”中流水号为" + liush + "的发票，项目明细超出打印范围，最多为" + fpg + "项！";
						return strError;
					}

					//检验项目明细信息合计金额是否等于合计人民币
					decimal xmhjje;
					// On an item error the loop breaks, and that message reaches the final return.
					strError=GetXMMXJinE(rows,out xmhjje);
					if(strError==string.Empty)
					{
						// Both sides come from values already rounded to two places, so a header
						// total must equal the sum of its stored item amounts exactly.
						if(decimal.Parse(row["HJRMB"].ToString())!=xmhjje)
						{
							strError = "“Sheet1”中流水号为" + liush + "的发票“合计人民币”不等于“货品项目”的“金额”之和！";
							return strError;
						}
					
						// Only totals strictly above DZKPXE are rejected; an equal total passes.
						if(xmhjje>Selvoza.Data.ApplicationManager.DZKPXE)
						{
							strError = "“Sheet1”中流水号为" + liush + "的发票“合计人民币”大于"+Selvoza.Data.ApplicationManager.DZKPXE.ToString("n2") + "元！";
							return strError;
						}
					}
					else
						break;
				}
			}

			return strError;			
		}

		/// <summary>
		/// Needs at least one row, because dataRows[0] supplies the serial number used in messages;
		/// the caller checks this first. hjje is the sum of JE over the rows that pass, and it is
		/// complete only when the returned string is empty.
		/// </summary>
		private string GetXMMXJinE(DataRow[] dataRows,out decimal hjje)
		{
			//取货品项目的最大长度
			string strError=string.Empty;
			// Item-name limit in Chinese characters; CountStrLength is compared with twice this
			// value.
			int maxlen=26;
			hjje=0;//货品项目合计金额

			string liush=dataRows[0]["LSH"].ToString();
			if(this.KPZL=="2" || this.KPZL=="4" || this.KPZL=="8")
				maxlen = 20;

			foreach(DataRow row in dataRows)
			{
				//检验项目名称不许空
				if(row["XMMC"].ToString().Trim()==string.Empty)
				{
					strError = "“Sheet2”中流水号为" + liush + "的发票“项目名称”不应为空。";
					break;
				}

				//检验项目明细信息项目名称长度不应太长
				if(Selvoza.Common.App.Util.PMXXUtil.CountStrLength(row["XMMC"].ToString())>(maxlen * 2))
				{
					strError = "“Sheet2”中流水号为" + liush + "的发票“项目名称”长度不应大于" + maxlen + "个（中文）字符。";
					break;
				}

				if(row["JLDW"].ToString()==string.Empty)
				{
					strError = "“Sheet2”中流水号为" + liush + "的发票“计量单位”不能为空！";
					break;
				}
				//检验项目明细信息金额是否等于数量和单价之积
				decimal je=decimal.Parse(row["SL"].ToString())*decimal.Parse(row["DJ"].ToString());
				if(decimal.Parse(row["JE"].ToString())!=decimal.Parse(je.ToString("n2")))
				{
					strError = "“Sheet2”中流水号为" + liush + "的发票“金额”不等于“数量”与“单价”之积！";
					break;
				}
				hjje+=decimal.Parse(row["JE"].ToString());
			}
			return strError;
		}

		/// <summary>
		/// 计算最大打印行数
		/// </summary>
		/// <param name="feiyxmHeight">目标打印行可高度</param>
		/// <param name="rows">当前打印行数</param>
		/// <returns>计算出来的最大打印行数</returns>
		private int CountMaxPrintRows(ref float feiyxmHeight,int rows)
		{
			int maxRows=0;//最大打印行数
			float xmHeight=3.9F;

			// At 7 mm or less the result is 0 and the height is left unchanged.
			if(feiyxmHeight-7>0)
			{
				// Each payer-name line beyond the first takes 3.9 mm.
				feiyxmHeight=feiyxmHeight-(rows-1) * xmHeight;
				// 7 mm is reserved, and each item row needs 4 mm; the cast drops the fraction.
				maxRows=(int)((feiyxmHeight-7)/4);
			}

			return maxRows;
		}

		/// <summary>
		/// 开票记录信息表
		/// </summary>
		/// <returns></returns>
		public override DataTable DataTableKPJL()
		{
			// Returns the field itself, so callers see the rows from the latest fill.
			return userControlTable;
		}

		/// <summary>
		/// 数据库项目明细信息表
		/// </summary>
		/// <returns></returns>
		public override DataTable DataTableXMMX()
		{
			return userControlXMTable;
		}

		private void UserControlQrsjTYPM_Load(object sender, System.EventArgs e)
		{
			
		}

		private void gridViewTYPM_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Kept for the double-click handler, which uses it to find the cell under the pointer.
			thisgridX=e.X;
			thisgridY=e.Y;
		}

		
		private void gridViewTYPM_DoubleClick(object sender, System.EventArgs e)
		{
			// e.X and e.Y are integers, so their stored text parses back without a fraction.
			DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo info = this.gridViewTYPM.CalcHitInfo(new System.Drawing.Point(int.Parse(thisgridX.ToString()), int.Parse(thisgridY.ToString())));		
			if(info.InRowCell)
			{
				// Only a double-click on the total cell opens the dialog. The dialog gets that
				// row's serial number and the whole item table.
				if(info.Column.FieldName=="HJRMB")
				{
					DataRow row=this.gridViewTYPM.GetDataRow(info.RowHandle);

					FormXmTYPM frm=new FormXmTYPM();
					frm.Liush=row["LSH"].ToString();
					frm.UserControlDataTable=this.userControlXMTable;
					
					frm.ShowDialog();				
				}
			}
		}

	}
}
