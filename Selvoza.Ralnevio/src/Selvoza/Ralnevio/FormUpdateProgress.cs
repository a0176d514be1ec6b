/*
 * Dialog that runs a software update through its FormUpdate base and shows the progress. The first
 * button click picks the server address, runs UpdateSoftware on the UI thread, and then sets the
 * end state. While the update runs, the SetProgressMessage and StepProgressBar overrides each move
 * a 50-step bar forward by one. The static UpdateForm points at the most recently built instance.
 * A later click closes the dialog with OK when RestartRalnevio is set, and with Cancel otherwise.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Configuration;
using Selvoza.Data;
using DataKPLog = Selvoza.Data.DataKPLog;
using Selvoza.Lib;
using Selvoza.Common;
using Selvoza.Common.App.Util;

namespace Selvoza.Ralnevio
{
	/// <summary>
	/// Summary description for FormUpdateProgress.
	/// </summary>
	public class FormUpdateProgress : FormUpdate
	{
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.ProgressBar progressBar;
		private System.Windows.Forms.Label labelProgress;

		private bool updateStarted = false;
		
		private string progressMessage = string.Empty;
		public static FormUpdateProgress UpdateForm;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		public FormUpdateProgress()
		{
			InitializeComponent();
			// With a maximum of 50 and a step of 1, the bar is full after 50 messages or steps.
			// Any further calls leave it at 50.
			progressBar.Maximum = 50;
			progressBar.Step = 1;
			// Each new instance overwrites this static, so it always refers to the last form
			// constructed.
			UpdateForm=this;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.labelProgress = new System.Windows.Forms.Label();
			this.buttonOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// progressBar
			// 
			this.progressBar.Location = new System.Drawing.Point(16, 48);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(328, 16);
			this.progressBar.TabIndex = 0;
			// 
			// labelProgress
			// 
			this.labelProgress.Location = new System.Drawing.Point(16, 8);
			this.labelProgress.Name = "labelProgress";
			this.labelProgress.Size = new System.Drawing.Size(328, 32);
			this.labelProgress.TabIndex = 1;
			this.labelProgress.Text = "按更新按钮开始更新软件";
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(264, 72);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.TabIndex = 2;
			this.buttonOK.Text = "更新(&U)";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// FormUpdateProgress
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(354, 103);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.labelProgress);
			this.Controls.Add(this.progressBar);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "FormUpdateProgress";
			this.ShowInTaskbar = false;
			this.Text = "InvoiceDesk 电脑开票";
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// 按钮更新
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// The first click runs the whole update before returning. Later clicks close the form,
			// with OK only when RestartRalnevio is set.
			if (!updateStarted)
			{
				buttonOK.Enabled = false;
				// This flag is set before the update runs, so every later click goes to the else
				// branch and closes the dialog.
				updateStarted = true;

                // If the ServerUrl key is missing, the built-in address is used. If the key is
                // present but empty, the empty value is used as is.
                if(ConfigurationSettings.AppSettings["ServerUrl"]==null)
                    serverUrl = @"http://invoice-update.example";                    
                else
				    serverUrl = ConfigurationSettings.AppSettings["ServerUrl"];

                // Runs synchronously and does not return until the update ends, so the UI thread
                // is held for the whole run.
                UpdateSoftware();

				SetUpdateEndStatus();
			}
			else
			{
				if (RestartRalnevio)
					DialogResult = DialogResult.OK;
				else
					DialogResult = DialogResult.Cancel;
			}
		}

		/// <summary>
		/// 更新提示
		/// </summary>
		/// <param name="message"></param>
		protected override void SetProgressMessage(string message)
		{
			this.labelProgress.Text = message;
            // Repaints at once, because the click handler blocks the message loop while the update
            // runs.
            this.labelProgress.Refresh();
           
            // Once Value reaches Maximum, later messages change only the label text.
            if (this.progressBar.Value < this.progressBar.Maximum)
            {
                this.progressBar.PerformStep();
                this.progressBar.Refresh();
            }
		}

		/// <summary>
		/// 没用到 不知道用来干什么
		/// </summary>
		private void UpdateProgressMessage()
		{
			this.labelProgress.Text = progressMessage;
		}

		/// <summary>
		/// 获得进度条最大值
		/// </summary>
		/// <returns></returns>
		protected override int GetProgressBarMax()
		{
			return this.progressBar.Maximum;
		}

		/// <summary>
		/// 更新结束
		/// </summary>
		protected override void UpdateEnd()
		{
		}

		/// <summary>
		/// 设置程序结束后程序的显示状态
		/// </summary>
		private void SetUpdateEndStatus()
		{
			// On failure the label keeps its last progress message. Only the bar and the button
			// below change.
			if (UpdateSuccess)
			{
				//修改客户端显示时间为标准时间
				string sql="update XT_RJXX SET GXRQ = NOW()";
				Database.Instance.ExecuteNonQuery(sql);
                // The logged copy replaces NOW() with the local time as a literal, formatted with
                // the invariant culture.
                sql = sql.Replace("NOW()", string.Format("'{0}'", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss",System.Globalization.DateTimeFormatInfo.InvariantInfo)));
                DataKPLog.KPLog sqlLog = new DataKPLog.KPLog("XT_RJXX", sql);
                Database.WriteSqlLog(sqlLog);//写日志

				DateTime dt = CommonUtil.GetBeiJingTime();
				// Takes the day from GetBeiJingTime and the hour, minute and second from the local
				// clock, then passes the combined value to SetSystemDate.
				dt = new System.DateTime(dt.Year,dt.Month,dt.Day,System.DateTime.Now.Hour,System.DateTime.Now.Minute,System.DateTime.Now.Second);
				StaticLib.SetSystemDate(dt);
				
				if (RestartRalnevio)
				{
					this.labelProgress.Text = "下载结束，需要重新启动计算机完成软件更新。";
				}
				else
				{
					labelProgress.Text="软件已是最新版本！";
				}
            }
			// Runs whether or not the update succeeded. It fills the bar, relabels the button and
			// re-enables it for the closing click.
			this.progressBar.Value = this.progressBar.Maximum;
            this.buttonOK.Text = "完成(&C)";
			this.buttonOK.Enabled=true;
		}

		protected override void StepProgressBar()
		{
			if (this.progressBar.Value < this.progressBar.Maximum)
			{
				this.progressBar.PerformStep();
				this.progressBar.Refresh();
			}
		}
	}

}
