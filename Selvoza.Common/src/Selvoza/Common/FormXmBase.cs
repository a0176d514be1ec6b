using System;
using System.Data;
using System.Windows.Forms;
using Selvoza.Data;

namespace Selvoza.Common
{
	/// <summary>
	/// 一张已开发票（开票记录 JLID）的项目明细（只读），各发票种类显示各自的列
	/// </summary>
	public class FormXmBase : System.Windows.Forms.Form
	{
		private System.Windows.Forms.DataGridView dataGridViewXm;
		private System.Windows.Forms.Button buttonClose;

		private string jlid = string.Empty;

		/// <param name="columns">明细表 KPJL_MX 的列与标题，成对给出</param>
		protected FormXmBase(params string[] columns)
		{
			InitializeComponent();
			// Columns come as field/header pairs. An odd count throws at columns[i + 1].
			for (int i = 0; i < columns.Length; i += 2)
			{
				DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
				column.DataPropertyName = columns[i];
				column.HeaderText = columns[i + 1];
				// XMMC is 200 wide and every other column is 80 wide.
				column.Width = columns[i] == "XMMC" ? 200 : 80;
				//金额列保留两位小数
				if (columns[i].EndsWith("JE"))
				{
					// The EndsWith test also matches WBJE. n2 uses the current culture's grouping,
					// so 1234.5 shows as 1,234.50.
					column.DefaultCellStyle.Format = "n2";
					column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
				}
				this.dataGridViewXm.Columns.Add(column);
			}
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
		/// 开票记录的 JLID
		/// </summary>
		public string JLID
		{
			set { this.jlid = value; }
		}

		private void FormXmBase_Load(object sender, EventArgs e)
		{
			// Rows() runs on Load, so JLID must be set before the form is shown.
			this.dataGridViewXm.DataSource = Rows();
		}

		/// <summary>
		/// 要显示的明细：开票记录 JLID 的项目明细
		/// </summary>
		protected virtual object Rows()
		{
			// jlid starts empty, so int.Parse throws unless JLID was given a number first.
			return ClassCommonPELSADEX.Select("select * from KPJL_MX where KPJLID = @KPJLID order by XH, JLID", "@KPJLID", int.Parse(this.jlid));
		}
	}
}
