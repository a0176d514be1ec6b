using System;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;
using Selvoza.Data;
using Selvoza.Lib;
using Selvoza.Ralnevio.Setup;

namespace Selvoza.Ralnevio.Initialization
{
	/// <summary>
	/// 新纳税人初始化向导：基本设置、确认电脑时间、添加开票人、期初数据录入、开票限额，完成时在一个事务中提交
	/// </summary>
	public class FormInitialization : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel panelStep;
		private System.Windows.Forms.Panel panelBottom;
		private System.Windows.Forms.Button buttonBack;
		private System.Windows.Forms.Button buttonNext;
		private System.Windows.Forms.Button buttonFinish;
		private System.Windows.Forms.Button buttonCancel;
		private UserControlJbszDj userControlJbsz;
		private UserControlQrdqsj userControlQrdqsj;
		private UserControlInitZskpr userControlZskpr;
		private UserControlInitQcsjlr userControlQcsjlr;
		private UserControlKPXESZ userControlKpxe;
		private UserControlSetupBase[] steps;
		private int current = 0;

		public FormInitialization()
		{
			InitializeComponent();
			//期初发票簿入库到当前月度、本机开票机
			ApplicationManager.Instance.YD = DateTime.Now.ToString("yyyyMM");
			this.userControlJbsz.SettingOnInitialize();
			this.userControlQcsjlr.IsCSH = true;
			this.userControlQcsjlr.KPJID = 1;
			this.userControlKpxe.SettingOnInitialize();
			// Array order is the wizard order; ShowStep needs it filled, so it comes last.
			this.steps = new UserControlSetupBase[] { this.userControlJbsz, this.userControlQrdqsj, this.userControlZskpr, this.userControlQcsjlr, this.userControlKpxe };
			ShowStep(0);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.panelStep = new System.Windows.Forms.Panel();
			this.panelBottom = new System.Windows.Forms.Panel();
			this.buttonBack = new System.Windows.Forms.Button();
			this.buttonNext = new System.Windows.Forms.Button();
			this.buttonFinish = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.userControlJbsz = new UserControlJbszDj();
			this.userControlQrdqsj = new UserControlQrdqsj();
			this.userControlZskpr = new UserControlInitZskpr();
			this.userControlQcsjlr = new UserControlInitQcsjlr();
			this.userControlKpxe = new UserControlKPXESZ();
			this.panelStep.SuspendLayout();
			this.panelBottom.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelStep
			// 
			this.panelStep.Controls.Add(this.userControlJbsz);
			this.panelStep.Controls.Add(this.userControlQrdqsj);
			this.panelStep.Controls.Add(this.userControlZskpr);
			this.panelStep.Controls.Add(this.userControlQcsjlr);
			this.panelStep.Controls.Add(this.userControlKpxe);
			this.panelStep.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelStep.Name = "panelStep";
			// 
			// steps
			// 
			this.userControlJbsz.Dock = System.Windows.Forms.DockStyle.Fill;
			this.userControlQrdqsj.Dock = System.Windows.Forms.DockStyle.Fill;
			this.userControlZskpr.Dock = System.Windows.Forms.DockStyle.Fill;
			this.userControlQcsjlr.Dock = System.Windows.Forms.DockStyle.Fill;
			this.userControlKpxe.Dock = System.Windows.Forms.DockStyle.Fill;
			// 
			// panelBottom
			// 
			this.panelBottom.Controls.Add(this.buttonBack);
			this.panelBottom.Controls.Add(this.buttonNext);
			this.panelBottom.Controls.Add(this.buttonFinish);
			this.panelBottom.Controls.Add(this.buttonCancel);
			this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelBottom.Name = "panelBottom";
			this.panelBottom.Size = new System.Drawing.Size(600, 44);
			// 
			// buttonBack
			// 
			this.buttonBack.Location = new System.Drawing.Point(250, 10);
			this.buttonBack.Name = "buttonBack";
			this.buttonBack.Size = new System.Drawing.Size(75, 25);
			this.buttonBack.TabIndex = 0;
			this.buttonBack.Text = "上一步";
			this.buttonBack.Click += new System.EventHandler(this.buttonBack_Click);
			// 
			// buttonNext
			// 
			this.buttonNext.Location = new System.Drawing.Point(335, 10);
			this.buttonNext.Name = "buttonNext";
			this.buttonNext.Size = new System.Drawing.Size(75, 25);
			this.buttonNext.TabIndex = 1;
			this.buttonNext.Text = "下一步";
			this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
			// 
			// buttonFinish
			// 
			this.buttonFinish.Location = new System.Drawing.Point(420, 10);
			this.buttonFinish.Name = "buttonFinish";
			this.buttonFinish.Size = new System.Drawing.Size(75, 25);
			this.buttonFinish.TabIndex = 2;
			this.buttonFinish.Text = "完成";
			this.buttonFinish.Click += new System.EventHandler(this.buttonFinish_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(505, 10);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 25);
			this.buttonCancel.TabIndex = 3;
			this.buttonCancel.Text = "取消";
			// 
			// FormInitialization
			// 
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(600, 464);
			this.Controls.Add(this.panelStep);
			this.Controls.Add(this.panelBottom);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "FormInitialization";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "初始化";
			this.panelStep.ResumeLayout(false);
			this.panelBottom.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// 显示第index步
		/// </summary>
		private void ShowStep(int index)
		{
			current = index;
			for (int i = 0; i < steps.Length; i++)
				steps[i].Visible = i == index;
			this.Text = string.Format("初始化 - 第{0}步，共{1}步：{2}", index + 1, steps.Length, steps[index].BT);
			this.buttonBack.Enabled = index > 0;
			this.buttonNext.Enabled = index < steps.Length - 1;
			this.buttonFinish.Enabled = index == steps.Length - 1;
		}

		/// <summary>
		/// 当前步骤有效时进入下一步
		/// </summary>
		public bool Next()
		{
			// Also rejects calls made on the last step or while the current step is invalid.
			if (current >= steps.Length - 1 || !steps[current].IsValidate)
				return false;
			//离开确认时间步骤时按用户的修改设置电脑时间
			if (steps[current] == this.userControlQrdqsj)
				this.userControlQrdqsj.SetSystemTime();
			ShowStep(current + 1);
			return true;
		}

		/// <summary>
		/// 最后一步有效时提交全部初始化数据
		/// </summary>
		public bool Finish()
		{
			if (current != steps.Length - 1 || !steps[current].IsValidate)
				return false;
			// Updated before each stage so the rollback message names the failing stage; a failure
			// in the basic settings still reports the unknown-error key.
			ESysExcepInfos step = ESysExcepInfos.CSH_UnKnown_Excep;
			OleDbConnection connection = new OleDbConnection(Database.Instance.ConnectionString);
			connection.Open();
			OleDbTransaction transaction = connection.BeginTransaction();
			try
			{
				//基本设置和本机开票机
				this.userControlJbsz.CommitChange(transaction);

				//开票人（用副本提交，失败后可以再次提交）
				step = ESysExcepInfos.CSH_AddNewKpr_Excep;
				Database.Instance.UpdateDataSet(this.userControlZskpr.DataSetKpr.Copy(), new string[] { "KPR" }, transaction);

				//期初发票簿
				step = ESysExcepInfos.CSH_AddNewFpb_Excep;
				DataTable fpb = this.userControlQcsjlr.DataSetFpb.Tables["FPB_TZ"].Copy();
				foreach (DataRow row in fpb.Select())
				{
					ClassKpszManager.InsertFpb(row, transaction);
				}

				//开票限额和第一个开票月度
				step = ESysExcepInfos.CSH_Commit_Excep;
				this.userControlKpxe.CommitChange(transaction);
				string yd = ApplicationManager.Instance.YD;
				DateTime[] sj = ApplicationManager.Instance.CountYDKSSJAndYDJSSJ(yd, UserControlJbszDj.YDFJSJ);
				DataSet ds = new DataSet();
				// 1=2 loads only the YD schema, giving an empty table to add the first month row
				// to.
				Database.Instance.LoadTable(ds, "YD", "SELECT * FROM YD WHERE 1=2", transaction);
				DataRow ydRow = ds.Tables["YD"].NewRow();
				ydRow["YD"] = yd;
				ydRow["KSSJ"] = sj[0];
				ydRow["JSSJ"] = sj[1];
				//期初发票簿已记为本月入库（RKYD），月初结存为0
				ydRow["QCJCFS"] = 0;
				ds.Tables["YD"].Rows.Add(ydRow);
				Database.Instance.UpdateDataSet(ds, new string[] { "YD" }, transaction);

				transaction.Commit();
			}
			catch (Exception ex)
			{
				transaction.Rollback();
				string msg = ApplicationManager.Instance.FindExcepInfosByKey(step.ToString("G"));
				// Falls back to the exception text when no message is configured for the stage
				// key.
				StaticLib.PromptMsg(msg.Length > 0 ? msg : "初始化失败：" + ex.Message, this);
				StaticLib.WrtieErrorLog(ex.Message + "\r\n" + ex.StackTrace);
				return false;
			}
			finally
			{
				connection.Close();
			}
			// Reached only after commit; after a failure the entered data stays in the steps so
			// Finish can be retried.
			this.DialogResult = DialogResult.OK;
			return true;
		}

		private void buttonBack_Click(object sender, System.EventArgs e)
		{
			// Back is disabled on the first step, so the index never goes below zero.
			ShowStep(current - 1);
		}

		private void buttonNext_Click(object sender, System.EventArgs e)
		{
			Next();
		}

		private void buttonFinish_Click(object sender, System.EventArgs e)
		{
			Finish();
		}
	}
}
