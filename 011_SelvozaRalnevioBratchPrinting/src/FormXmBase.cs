using System;
using System.Data;
using System.Windows.Forms;

namespace Selvoza.Ralnevio.BratchPrinting
{
	/// <summary>
	/// 导入的一张发票的项目明细（只读）：按流水号（或序号）从项目明细表中选出
	/// </summary>
	public class FormXmBase : System.Windows.Forms.Form
	{
		private System.Windows.Forms.DataGridView dataGridViewXm;
		private System.Windows.Forms.Button buttonClose;

		private string keyName;
		private string keyValue = string.Empty;
		private DataTable xmTable;

		/// <param name="keyName">发票与明细关联的列</param>
		protected FormXmBase(string keyName)
		{
			InitializeComponent();
			this.keyName = keyName;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.dataGridViewXm = new System.Windows.Forms.DataGridView();
			this.buttonClose = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewXm)).BeginInit();
			this.SuspendLayout();
			// 
			// dataGridViewXm
			// 
			this.dataGridViewXm.AllowUserToAddRows = false;
			this.dataGridViewXm.AllowUserToDeleteRows = false;
			this.dataGridViewXm.AutoGenerateColumns = false;
			this.dataGridViewXm.Location = new System.Drawing.Point(12, 12);
			this.dataGridViewXm.Name = "dataGridViewXm";
			this.dataGridViewXm.ReadOnly = true;
			this.dataGridViewXm.RowHeadersVisible = false;
			this.dataGridViewXm.Size = new System.Drawing.Size(536, 240);
			this.dataGridViewXm.TabIndex = 0;
			// 
			// buttonClose
			// 
			this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonClose.Location = new System.Drawing.Point(473, 262);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new System.Drawing.Size(75, 25);
			this.buttonClose.TabIndex = 1;
			this.buttonClose.Text = "关闭";
			// 
			// FormXmBase
			// 
			this.CancelButton = this.buttonClose;
			this.ClientSize = new System.Drawing.Size(560, 299);
			this.Controls.Add(this.dataGridViewXm);
			this.Controls.Add(this.buttonClose);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormXmBase";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "项目明细";
			this.Load += new System.EventHandler(this.FormXmBase_Load);
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewXm)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// 发票的流水号（或序号）
		/// </summary>
		protected string KeyValue
		{
			set { this.keyValue = value; }
		}

		/// <summary>
		/// 全部发票的项目明细表
		/// </summary>
		protected DataTable XmTable
		{
			set { this.xmTable = value; }
		}

		/// <summary>
		/// 添加显示列
		/// </summary>
		/// <param name="fieldName">明细表的列</param>
		/// <param name="caption">标题</param>
		/// <param name="format">显示格式，金额为 "n2"</param>
		protected void AddColumn(string fieldName, string caption, string format)
		{
			DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
			column.DataPropertyName = fieldName;
			column.HeaderText = caption;
			column.Width = fieldName == "XMMC" ? 180 : 85;
			if (format != null)
			{
				column.DefaultCellStyle.Format = format;
				column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
			}
			this.dataGridViewXm.Columns.Add(column);
		}

		private void FormXmBase_Load(object sender, EventArgs e)
		{
			if (this.xmTable != null)
				this.dataGridViewXm.DataSource = new DataView(this.xmTable, this.keyName + " = '" + this.keyValue.Replace("'", "''") + "'", string.Empty, DataViewRowState.CurrentRows);
		}
	}
}
