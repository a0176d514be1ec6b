using System;
using System.Collections;
using System.Windows.Forms;

namespace Selvoza.Ralnevio.DataImport
{
	/// <summary>
	/// 导入结果：新增、覆盖、失败的行数和失败原因
	/// </summary>
	public class FormDRResult : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelResult;
		private System.Windows.Forms.ListBox listBoxErr;
		private System.Windows.Forms.Button buttonOK;
		private int sbNum = 0;
		private int fgNum = 0;
		private int drNum = 0;

		public FormDRResult()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.labelResult = new System.Windows.Forms.Label();
			this.listBoxErr = new System.Windows.Forms.ListBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelResult
			// 
			this.labelResult.Location = new System.Drawing.Point(16, 16);
			this.labelResult.Name = "labelResult";
			this.labelResult.Size = new System.Drawing.Size(400, 20);
			// 
			// listBoxErr
			// 
			this.listBoxErr.HorizontalScrollbar = true;
			this.listBoxErr.Location = new System.Drawing.Point(16, 40);
			this.listBoxErr.Name = "listBoxErr";
			this.listBoxErr.Size = new System.Drawing.Size(400, 160);
			this.listBoxErr.TabIndex = 0;
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(178, 212);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 25);
			this.buttonOK.TabIndex = 1;
			this.buttonOK.Text = "确定";
			// 
			// FormDRResult
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonOK;
			this.ClientSize = new System.Drawing.Size(432, 250);
			this.Controls.Add(this.labelResult);
			this.Controls.Add(this.listBoxErr);
			this.Controls.Add(this.buttonOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormDRResult";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "导入结果";
			this.ResumeLayout(false);
		}
		#endregion

		private void ShowResult()
		{
			// Every setter redraws the whole summary, so the three counts can be assigned in any
			// order.
			this.labelResult.Text = string.Format("新增 {0} 条，覆盖 {1} 条，失败 {2} 条。", drNum, fgNum, sbNum);
		}

		public int SBNum
		{
			set { sbNum = value; ShowResult(); }
		}

		public int FGNum
		{
			set { fgNum = value; ShowResult(); }
		}

		public int DRNum
		{
			set { drNum = value; ShowResult(); }
		}

		/// <summary>
		/// 失败行的错误信息
		/// </summary>
		public ArrayList ListErrInfos
		{
			set
			{
				// Clearing first makes each assignment replace the list; null leaves it empty.
				this.listBoxErr.Items.Clear();
				if (value != null)
					this.listBoxErr.Items.AddRange(value.ToArray());
			}
		}
	}
}
