/*
 * A setup step that shows the current date and time in a date picker and a time editor, lets the
 * user correct them, and can write the result to the machine clock. The Load handler fills both
 * editors with the current time and clears timeUpdated, and the one-second timer then keeps the
 * time editor current. Each edit handler only sets timeUpdated, and SetSystemTime reads both
 * editors and applies them only after such an edit.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using Selvoza.Ralnevio.Setup;
using Selvoza.Lib;
using Selvoza.Data;

namespace Selvoza.Ralnevio.Initialization
{
	/// <summary>
	/// 确认电脑时间的设置步骤。
	/// </summary>
	public class UserControlQrdqsj : Selvoza.Ralnevio.Setup.UserControlSetupBase
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.DateTimePicker dateTimePickerRq;
		private System.Windows.Forms.PictureBox pictureBox2;
		private DevExpress.XtraEditors.TimeEdit timeEditSj;
		private System.Windows.Forms.Timer timerSj;
		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Once set by any edit to the date or time, this stays true, so the timer stops
		/// overwriting the user's value and SetSystemTime applies it.
		/// </summary>
		private bool timeUpdated = false;

		public UserControlQrdqsj()
		{
			// 该调用是 Windows.Forms 窗体设计器所必需的。
			InitializeComponent();
			this.BT="确认电脑时间";
			
		}

		/// <summary> 
		/// 清理所有正在使用的资源。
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

		#region 组件设计器生成的代码
		/// <summary> 
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.label1 = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.dateTimePickerRq = new System.Windows.Forms.DateTimePicker();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.timeEditSj = new DevExpress.XtraEditors.TimeEdit();
			this.timerSj = new System.Windows.Forms.Timer(this.components);
			this.panelMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.timeEditSj.Properties)).BeginInit();
			// 
			// paneltop
			// 
			this.paneltop.Name = "paneltop";
			// 
			// panelMain
			// 
			this.panelMain.Controls.Add(this.pictureBox2);
			this.panelMain.Controls.Add(this.timeEditSj);
			this.panelMain.Controls.Add(this.pictureBox1);
			this.panelMain.Controls.Add(this.dateTimePickerRq);
			this.panelMain.Controls.Add(this.label1);
			this.panelMain.Name = "panelMain";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(14, 14);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(328, 18);
			this.label1.TabIndex = 0;
			this.label1.Text = "请确认当前电脑的时间，如不正确请修改，以保证正确开票";
			// 
			// pictureBox1
			// 
			this.pictureBox1.Location = new System.Drawing.Point(21, 50);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(72, 24);
			this.pictureBox1.TabIndex = 108;
			this.pictureBox1.TabStop = false;
			// 
			// dateTimePickerRq
			// 
			this.dateTimePickerRq.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.dateTimePickerRq.Location = new System.Drawing.Point(101, 46);
			this.dateTimePickerRq.Name = "dateTimePickerRq";
			this.dateTimePickerRq.Size = new System.Drawing.Size(160, 29);
			this.dateTimePickerRq.TabIndex = 107;
			this.dateTimePickerRq.ValueChanged += new System.EventHandler(this.dateTimePickerRq_ValueChanged);
			// 
			// pictureBox2
			// 
			this.pictureBox2.Location = new System.Drawing.Point(21, 92);
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.Size = new System.Drawing.Size(72, 24);
			this.pictureBox2.TabIndex = 110;
			this.pictureBox2.TabStop = false;
			// 
			// timeEditSj
			// 
			this.timeEditSj.EditValue = new System.DateTime(2011, 12, 29, 0, 0, 0, 0);
			this.timeEditSj.Location = new System.Drawing.Point(101, 89);
			this.timeEditSj.Name = "timeEditSj";
			this.timeEditSj.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.DarkStyle;
			this.timeEditSj.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.timeEditSj.Properties.DisplayFormat.FormatString = "T";
			this.timeEditSj.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
			this.timeEditSj.Properties.Style = new DevExpress.Utils.ViewStyle("ControlStyle", null, new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))), "", DevExpress.Utils.StyleOptions.StyleEnabled, true, false, false, DevExpress.Utils.HorzAlignment.Default, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText);
			this.timeEditSj.Properties.UseCtrlIncrement = false;
			this.timeEditSj.Properties.Click += new System.EventHandler(this.timeEditSj_Properties_Click);
			this.timeEditSj.Properties.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.timeEditSj_Properties_ButtonClick);
			this.timeEditSj.Size = new System.Drawing.Size(104, 30);
			this.timeEditSj.TabIndex = 109;
			this.timeEditSj.Modified += new System.EventHandler(this.timeEditSj_Modified);
			// 
			// timerSj
			// 
			this.timerSj.Enabled = true;
			this.timerSj.Interval = 1000;
			this.timerSj.Tick += new System.EventHandler(this.timerSj_Tick);
			// 
			// UserControlQrdqsj
			// 
			this.Name = "UserControlQrdqsj";
			this.Load += new System.EventHandler(this.UserControlQrdqsj_Load);
			this.panelMain.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.timeEditSj.Properties)).EndInit();

		}
		#endregion


		/// <summary>
		/// Changes the machine clock only if the user touched the date or time; otherwise the clock
		/// is left as is. Failures are shown and logged, not thrown.
		/// </summary>
		public void SetSystemTime()
		{
			if (timeUpdated)
			{
				// EditValue is cast straight to DateTime; the designer, Load and the timer all
				// store DateTime values in it.
				DateTime nowTime = (DateTime)timeEditSj.EditValue;
				// Date comes from the date picker and time of day from the time editor, e.g.
				// picker 2012-03-05 plus editor 14:30:00 gives 2012-03-05 14:30:00.
				DateTime time = dateTimePickerRq.Value.Date.Add(nowTime.TimeOfDay);
				try
				{
					StaticLib.SetSystemDate(time);
				}
				catch(Exception e)
				{
					// The message is looked up by the unknown-error key; a null or empty message
					// skips the prompt, but the error is still logged.
					string msg=ApplicationManager.Instance.FindExcepInfosByKey(ESysExcepInfos.Unknown.ToString("G"));
					if(msg!=null && msg.Length>0) StaticLib.PromptMsg(msg,this.FindForm());
					StaticLib.WrtieErrorLog(e.Message+"\r\n"+e.StackTrace);
				}
			}

		}

		private void UserControlQrdqsj_Load(object sender, System.EventArgs e)
		{
			dateTimePickerRq.Value = DateTime.Now;
			timeEditSj.EditValue = DateTime.Now;
			// Setting the picker's Value above can raise ValueChanged, which sets the flag;
			// clearing it here keeps loading from counting as a user edit.
			timeUpdated = false;
		}

		/// <summary>
		/// Ticks every second, keeping the shown time live until the user edits it.
		/// </summary>
		private void timerSj_Tick(object sender, System.EventArgs e)
		{
			if(!timeUpdated)
				timeEditSj.EditValue=DateTime.Now;
		}

		private void dateTimePickerRq_ValueChanged(object sender, System.EventArgs e)
		{
			// A date change, a button press or click in the time editor, and a modified time value
			// all set the flag, and nothing after Load clears it.
			timeUpdated = true;
		}
		private void timeEditSj_Properties_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			timeUpdated = true;
		}

		private void timeEditSj_Properties_Click(object sender, System.EventArgs e)
		{
			timeUpdated = true;
		}

		private void timeEditSj_Modified(object sender, System.EventArgs e)
		{
			timeUpdated = true;
		}
	}
}
