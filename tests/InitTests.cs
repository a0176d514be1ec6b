using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using Selvoza.Data;
using Selvoza.Lib;
using Selvoza.Ralnevio;
using Selvoza.Ralnevio.Initialization;
using Selvoza.Ralnevio.Setup;
using Xunit;

namespace Selvoza.Tests
{
	/// <summary>
	/// First-run initialisation: the host walks the steps and commits them in one transaction.
	/// </summary>
	public class InitTests
	{
		public InitTests()
		{
			// Every test starts on a fresh database, so the first-run state holds and nothing one
			// test commits is seen by another.
			TestDatabase.Fresh();
		}

		private static T Find<T>(Control root, string name) where T : Control
		{
			// Searches all descendants and takes the first match; a name that no control has
			// throws IndexOutOfRangeException.
			return (T)root.Controls.Find(name, true)[0];
		}

		/// <summary>
		/// Depth-first search for the first control of type T; returns null when there is none.
		/// </summary>
		private static T Step<T>(Control root) where T : Control
		{
			foreach (Control child in root.Controls)
			{
				if (child is T)
					return (T)child;
				T found = Step<T>(child);
				if (found != null)
					return found;
			}
			return null;
		}

		private static void FillJbsz(Control jbsz, string nsrsbm, string nsrmc)
		{
			Find<TextBox>(jbsz, "textBoxNsrsbm").Text = nsrsbm;
			Find<TextBox>(jbsz, "textBoxNsrmc").Text = nsrmc;
			Find<ComboBox>(jbsz, "comboBoxHyfl").SelectedIndex = 4;   // 6 服务业
			Find<ComboBox>(jbsz, "comboBoxKpzl").SelectedIndex = 1;   // 2 国税统一发票（大票面）
		}

		private static void AddKpr(DataTable kpr, string dlm, string password)
		{
			DataRow row = kpr.NewRow();
			row["XM"] = "张三";
			row["DLM"] = dlm;
			row["PASSWORD"] = StaticLib.Encrypt(password);
			row["KPRJS"] = 2;
			row["CJRQ"] = DateTime.Now;
			kpr.Rows.Add(row);
		}

		/// <summary>Clicks OK of a dialog and returns the message it shows (null when it closes).</summary>
		private static string ClickOK(Form form)
		{
			List<string> messages = TestDatabase.Answering(delegate
			{
				// The private handler is invoked by reflection, so renaming buttonOK_Click makes
				// GetMethod return null and the call throw.
				form.GetType().GetMethod("buttonOK_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
			});
			// At least one message must have been shown whenever the dialog does not end with OK,
			// or messages[0] throws.
			return form.DialogResult == DialogResult.OK ? null : messages[0];
		}

		[Fact]
		public void FinishCommitsCompanyIssuersBooksLimitAndPeriod()
		{
			using (FormInitialization host = new FormInitialization())
			{
				host.Show();
				// Show raises the host's Load, and pumping messages lets that finish before any
				// field is filled.
				Application.DoEvents();
				FillJbsz(host, "310101123456789", "测试贸易公司");
				Find<CheckBox>(host, "checkBoxWz").Checked = true;
				Find<ComboBox>(host, "comboBoxWzxx").SelectedIndex = 0;
				Assert.True(host.Next());
				Assert.True(host.Next());
				Application.DoEvents();
				DataTable kpr = Step<UserControlInitZskpr>(host).DataSetKpr.Tables["KPR"];
				// Without a security question on admin, the issuer step refuses to move on.
				kpr.Select("DLM = 'admin'")[0]["MMWTID"] = (short)1;
				AddKpr(kpr, "zhangsan", "123");
				Assert.True(host.Next());
				Application.DoEvents();
				DataTable fpb = Step<UserControlInitQcsjlr>(host).DataSetFpb.Tables["FPB_TZ"];
				DataRow book = fpb.NewRow();
				book["FPDM"] = "131011260101";
				// Numbers 00000101 to 00000150 make 50 invoices, hence 50 in both FS and JCFS.
				book["FPHS"] = book["DQKYH"] = "00000101";
				book["FPHZ"] = "00000150";
				book["FS"] = book["JCFS"] = 50;
				book["GPSJ"] = book["RKSJ"] = DateTime.Today;
				// RKYD is the current period, so the month's stock-in sum below includes this
				// book.
				book["RKYD"] = ApplicationManager.Instance.YD;
				book["KPJID"] = 1;
				fpb.Rows.Add(book);
				Assert.True(host.Next());
				// Next returns false on the last step; Finish then commits everything in one go.
				Assert.False(host.Next());
				Assert.True(host.Finish());
			}

			ApplicationManager manager = ApplicationManager.Instance;
			Assert.False(manager.NeedInitialization());
			manager.LoadKPZH();
			Assert.Equal("测试贸易公司", manager.NSRMC);
			Assert.Equal("310101123456789", manager.NSRSBM);
			Assert.Equal(2, manager.KPZLID);
			Assert.Equal("6", manager.HYFLDM);
			Assert.Equal("01", manager.GetWzxxInfoByConfigFile()[0]);
			Assert.Equal(DateTime.Now.ToString("yyyyMM"), manager.YD);
			Assert.True(FormLogin.Login("zhangsan", "123"));
			Assert.Equal(1, Database.Instance.ExecuteScalar("KPJ"));
			Assert.Equal(1, Database.Instance.ExecuteScalar("FPB_TZ", "FPDM = '131011260101' AND KPJID = 1 AND GPJLID IS NOT NULL", null));
			// BETWEEN compares strings, which only works because the numbers are zero-padded to
			// eight digits.
			Assert.Equal(50, Database.Instance.ExecuteScalar("FP_TZ", "FPHM BETWEEN '00000101' AND '00000150' AND ZTID = 0", null));
			// the opening books are this month's stock-in, counted once: none in the opening stock
			Assert.Equal(50, Convert.ToInt32(Database.Instance.ExecuteScalar2("SELECT SUM(FS) FROM FPB_TZ WHERE RKYD = '" + manager.YD + "'", null)));
			Assert.Equal(0, Convert.ToInt32(Database.Instance.ExecuteScalar2("SELECT QCJCFS FROM YD", null)));
		}

		[Fact]
		public void BasicSettingsNeedIdNameIndustryAndKind()
		{
			UserControlJbszDj jbsz = new UserControlJbszDj();
			bool valid = true;
			// Validation stops at the first failing field, so each check shows exactly one
			// message.
			Assert.Equal(new string[] { "请输入纳税人识别号！" }, TestDatabase.Answering(delegate { valid = jbsz.IsValidate; }));
			Assert.False(valid);
			Find<TextBox>(jbsz, "textBoxNsrsbm").Text = "31010112";
			// Eight characters are refused; 15 to 20 digits or letters are needed.
			Assert.Equal(new string[] { "纳税人识别号应为15到20位数字或字母！" }, TestDatabase.Answering(delegate { valid = jbsz.IsValidate; }));
			FillJbsz(jbsz, "310101123456789", "测试贸易公司");
			Find<CheckBox>(jbsz, "checkBoxWz").Checked = true;
			Assert.Equal(new string[] { "请选择外资类型！" }, TestDatabase.Answering(delegate { valid = jbsz.IsValidate; }));
			Find<ComboBox>(jbsz, "comboBoxWzxx").SelectedIndex = 0;
			Assert.True(jbsz.IsValidate);
			jbsz.Dispose();
		}

		[Fact]
		public void IssuerStepNeedsAnotherIssuerAndAdminsSecurityQuestion()
		{
			using (Form form = new Form())
			{
				UserControlInitZskpr zskpr = new UserControlInitZskpr();
				form.Controls.Add(zskpr);
				form.Show();
				Application.DoEvents();
				bool valid = true;
				Assert.Equal(new string[] { "除了admin外，至少增加一个开票人！" }, TestDatabase.Answering(delegate { valid = zskpr.IsValidate; }));
				Assert.False(valid);
				DataTable kpr = zskpr.DataSetKpr.Tables["KPR"];
				AddKpr(kpr, "zhangsan", "123");
				Assert.Single(TestDatabase.Answering(delegate { valid = zskpr.IsValidate; }));
				Assert.False(valid);
				kpr.Select("DLM = 'admin'")[0]["MMWTID"] = (short)1;
				Assert.True(zskpr.IsValidate);
			}
		}

		[Fact]
		public void IssuerDialogRefusesMissingOrMismatchedEntriesAndTakenLoginNames()
		{
			using (FormKpr form = new FormKpr())
			{
				form.XingM = "张三";
				form.LoginName = "ADMIN";
				Assert.Equal("请输入密码！", ClickOK(form));
				form.PassWord = "123";
				form.Controls["textBoxQrmm"].Text = "124";
				Assert.Equal("两次输入的密码不一致，请重新输入！", ClickOK(form));
				form.Controls["textBoxQrmm"].Text = "123";
				Assert.Null(ClickOK(form)); // editing admin keeps its own name
			}
			using (FormKpr form = new FormKpr())
			{
				form.XingM = "张三";
				// The taken-name check ignores case, so "Admin" collides with admin.
				form.Controls["textBoxDlm"].Text = "Admin";
				form.PassWord = "123";
				Assert.Equal("登录名“Admin”已存在，请重新输入！", ClickOK(form));
				form.Controls["textBoxDlm"].Text = "zhangsan";
				Assert.Null(ClickOK(form));
				Assert.Equal("2", form.JueS);
			}
		}

		[Fact]
		public void BookDialogNeedsCodeNumbersInOrderAndNoFutureDate()
		{
			using (FormFpb form = new FormFpb())
			{
				form.FPDM = "1310112601";
				form.FPHQ = "150";
				form.FPHZ = "101";
				Assert.Equal("截止号码不能小于起始号码！", ClickOK(form));
				form.FPDM = "13101126010";
				Assert.Equal("发票代码应为10位或12位数字！", ClickOK(form));
				form.FPDM = "131011260101";
				form.FPHZ = "00000200";
				// FS follows the range: 200 − 150 + 1 = 51.
				Assert.Equal("51", form.FS);
				form.GPRQ = DateTime.Today.AddDays(1);
				Assert.Equal("购票日期不能晚于今天！", ClickOK(form));
				form.GPRQ = DateTime.Today;
				Assert.Null(ClickOK(form));
				// On OK, the start number is zero-padded to eight digits.
				Assert.Equal("00000150", form.FPHQ);
			}
		}
	}
}
