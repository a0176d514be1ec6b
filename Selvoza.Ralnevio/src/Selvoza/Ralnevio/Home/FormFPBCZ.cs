using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using Selvoza.Data;
using Selvoza.Lib;

namespace Selvoza.Ralnevio.Home
{
	/// <summary>
	/// 发票簿操作窗口的基类：列出状态相符的发票簿，对选定的一本加锁、解锁、启用或停用
	/// </summary>
	public class FormFPBCZ : System.Windows.Forms.Form
	{
		protected System.Windows.Forms.Label labelTS;
		private System.Windows.Forms.ListBox listBoxFPB;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		private DataSetFpgl dataSetFpgl;
		/// <summary>
		/// Holds one entry per listBoxFPB item in the same order, so SelectedIndex indexes straight
		/// into it.
		/// </summary>
		private DataRow[] rowsFPB;

		public FormFPBCZ()
		{
			InitializeComponent();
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
		private void InitializeComponent()
		{
			this.labelTS = new System.Windows.Forms.Label();
			this.listBoxFPB = new System.Windows.Forms.ListBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelTS
			// 
			this.labelTS.Location = new System.Drawing.Point(16, 12);
			this.labelTS.Name = "labelTS";
			this.labelTS.Size = new System.Drawing.Size(360, 16);
			this.labelTS.TabIndex = 0;
			// 
			// listBoxFPB
			// 
			this.listBoxFPB.Location = new System.Drawing.Point(16, 32);
			this.listBoxFPB.Name = "listBoxFPB";
			this.listBoxFPB.Size = new System.Drawing.Size(360, 148);
			this.listBoxFPB.TabIndex = 1;
			this.listBoxFPB.DoubleClick += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(216, 192);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(64, 24);
			this.buttonOK.TabIndex = 2;
			this.buttonOK.Text = "确定";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(304, 192);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(64, 24);
			this.buttonCancel.TabIndex = 3;
			this.buttonCancel.Text = "取消";
			// 
			// FormFPBCZ
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(392, 230);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.listBoxFPB);
			this.Controls.Add(this.labelTS);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormFPBCZ";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Load += new System.EventHandler(this.FormFPBCZ_Load);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// 发票库存界面的数据集：操作成功后重新读取其中的发票簿台账
		/// </summary>
		public DataSetFpgl DataSetFpgl
		{
			set { dataSetFpgl = value; }
		}

		/// <summary>
		/// 列出的发票簿（FPB_TZ）的筛选条件
		/// </summary>
		protected virtual string FPBFilter
		{
			// The default lists locked books (ZTID = 2); subclasses that do not override this also
			// get this filter.
			get { return "ZTID = 2"; }
		}

		/// <summary>
		/// 对选定的发票簿进行操作，成功时返回空串，否则返回提示信息
		/// </summary>
		protected virtual string Operate(DataRow rowFPB)
		{
			// The base performs nothing and returns an empty string, which counts as success.
			return string.Empty;
		}

		private void FormFPBCZ_Load(object sender, System.EventArgs e)
		{
			//读取发票簿台账，列出状态相符的发票簿
			DataTable table = Database.Instance.LoadTable("FPB_TZ").Tables["FPB_TZ"];
			// The sort uses string comparison under the table's locale, matching the list order to
			// rowsFPB.
			rowsFPB = table.Select(FPBFilter, "FPDM, FPHS");
			foreach (DataRow row in rowsFPB)
				listBoxFPB.Items.Add(string.Format("{0}    {1} - {2}    {3}份    结存{4}份", row["FPDM"], row["FPHS"], row["FPHZ"], row["FS"], row["JCFS"]));
			if (listBoxFPB.Items.Count > 0)
				listBoxFPB.SelectedIndex = 0;
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// When the filter matched nothing, the list is empty and SelectedIndex is -1.
			if (listBoxFPB.SelectedIndex < 0)
			{
				StaticLib.PromptMsg("没有可以操作的发票簿。", this);
				return;
			}
			string message;
			try
			{
				message = Operate(rowsFPB[listBoxFPB.SelectedIndex]);
			}
			catch (Exception ex)
			{
				StaticLib.WrtieErrorLog(ex.Message + "\r\n" + ex.StackTrace);
				message = ex.Message;
			}
			if (message.Length > 0)
			{
				StaticLib.PromptMsg(message, this);
				return;
			}

			//发票库存界面按台账计算发票簿的状态
			if (dataSetFpgl != null)
			{
				// The table is cleared before the refill, so the reload does not leave the old
				// rows next to the new ones.
				dataSetFpgl.FPB_TZ.Clear();
				ArrayList list = new ArrayList();
				list.Add(UserControlDataSet.Instance.oleDbDataAdapterFPB_TZ);
				Database.Instance.LoadDataSet(dataSetFpgl, list);
			}
			this.DialogResult = DialogResult.OK;
		}
	}
}
