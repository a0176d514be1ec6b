extern alias Restore;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Selvoza.Data;
using Selvoza.Lib;
using Selvoza.Ralnevio;
using Selvoza.Ralnevio.DataImport;
using Selvoza.Ralnevio.Setup;
using Xunit;

namespace Selvoza.Tests
{
	/// <summary>
	/// Settings: each section through its panel as FormSetup shows it. Dialogs the panels open are
	/// answered from a queue; message boxes are answered Yes and their texts kept.
	/// </summary>
	public class SetupTests : IDisposable
	{
		private readonly List<KeyValuePair<Type, Action<Form>>> answers = new List<KeyValuePair<Type, Action<Form>>>();
		private readonly List<string> messages = new List<string>();
		private readonly HashSet<Form> answered = new HashSet<Form>();
		private readonly Timer timer = new Timer();
		private FormSetup form;

		public SetupTests()
		{
			TestDatabase.Fresh();
			Database.Instance.ExecuteNonQuery("INSERT INTO KPZH (NSRSBM, NSRMC, KPJBH, KPJID, DJKPBZ, ZJBZ, DKDWBZ, KPZLID, HYFLID) VALUES ('310101000000001', '测试公司', '01', 1, 1, 1, 1, 2, 6)");
			Database.Instance.ExecuteNonQuery("INSERT INTO KPJ (KPJID, KPJBH, KPJMC) VALUES (1, '01', '主机')");
			Database.Instance.ExecuteNonQuery("INSERT INTO YD (YD, KSSJ) VALUES ('202612', '2026-12-01 00:00:00')");
			timer.Interval = 50;
			timer.Tick += AnswerDialogs;
			timer.Start();
			form = Login("admin", "admin");
		}

		public void Dispose()
		{
			timer.Dispose();
			form.Dispose();
		}

		/// <summary>Logs in and shows the settings window (the grant cache is built per login, as after a restart).</summary>
		private static FormSetup Login(string dlm, string password)
		{
			Assert.True(FormLogin.Login(dlm, password));
			typeof(TypeUserGrant).GetField("HashtableUserGrant", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(TypeUserGrant.Instance, null);
			ApplicationManager.Instance.LoadKPZH();
			FormSetup setup = new FormSetup();
			setup.Show();
			Application.DoEvents();
			return setup;
		}

		private void AnswerDialogs(object sender, EventArgs e)
		{
			List<Form> forms = new List<Form>();
			foreach (Form open in Application.OpenForms)
				forms.Add(open);
			foreach (Form open in forms)
			{
				if (!open.Visible || answered.Contains(open))
					continue;
				if (open.GetType().Name == "MessageBoxForm")
				{
					answered.Add(open);
					messages.Add((string)open.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(open));
					open.DialogResult = DialogResult.Yes;
				}
				else if (answers.Count > 0 && answers[0].Key.IsInstanceOfType(open))
				{
					answered.Add(open);
					Action<Form> answer = answers[0].Value;
					answers.RemoveAt(0);
					answer(open);
				}
			}
		}

		/// <summary>Answers the next dialog of type T; fill ends by pressing a button of it.</summary>
		private void Answer<T>(Action<T> fill) where T : Form
		{
			answers.Add(new KeyValuePair<Type, Action<Form>>(typeof(T), delegate(Form f) { fill((T)f); }));
		}

		private static T Find<T>(Control root, Predicate<T> match) where T : Control
		{
			foreach (Control child in root.Controls)
			{
				if (child is T && match((T)child))
					return (T)child;
				T found = Find<T>(child, match);
				if (found != null)
					return found;
			}
			return null;
		}

		private static void Click(Control root, string text)
		{
			Control c = Find<Control>(root, x => x.Text == text && (x is Button || x is LinkLabel));
			if (c is Button)
				((Button)c).PerformClick();
			else
				typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { new LinkLabelLinkClickedEventArgs(((LinkLabel)c).Links[0]) });
			Application.DoEvents();
		}

		/// <summary>Clicks the menu label with this Tag and returns the panel shown.</summary>
		private T Open<T>(string tag) where T : Control
		{
			Label label = Find<Label>(form, l => tag.Equals(l.Tag));
			typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(label, new object[] { EventArgs.Empty });
			Application.DoEvents();
			return Find<T>(form, c => true);
		}

		private static void Focus(Control panel, string column, string value)
		{
			GridView view = (GridView)Find<GridControl>(panel, g => true).MainView;
			for (int i = 0; i < view.RowCount; i++)
				if (view.GetDataRow(i)[column].ToString() == value)
					view.FocusedRowHandle = i;
		}

		private static object Scalar(string sql)
		{
			return Database.Instance.ExecuteScalar2(sql, null);
		}

		private static int Count(string table, string filter)
		{
			return Database.Instance.ExecuteScalar(table, filter, null);
		}

		[Fact]
		public void EverySectionOpensItsPanel()
		{
			Assert.IsType<UserControlJbszDj>(Find<UserControlSetupBase>(form, c => true));
			Assert.IsType<UserControlQyxx>(Open<UserControlSetupBase>("QYXX"));
			Assert.IsType<UserControlZskpj>(Open<UserControlSetupBase>("KPJSZ"));
			Assert.IsType<UserControlKprsz>(Open<UserControlSetupBase>("KPRSZ"));
			Assert.IsType<UserControlQxjssz>(Open<UserControlSetupBase>("JSQXSZ"));
			Assert.IsType<UserControlHpxm>(Open<UserControlSetupBase>("HPXMSZ"));
			Assert.Equal(0, Open<UserControlKh>("KHXXSZ").SHBZ);
			Assert.Equal(1, Open<UserControlKh>("SHXXSZ").SHBZ);
			Assert.IsType<UserControlKPXESZ>(Open<UserControlSetupBase>("KPXESZ"));
			Assert.IsType<UserControlDqkpzl>(Open<UserControlSetupBase>("DQKPZL"));
			Assert.IsType<UserControlJbszDj>(Open<UserControlSetupBase>("JBSZ"));
		}

		[Fact]
		public void CompanyInfoIsEditedAndShown()
		{
			UserControlQyxx panel = Open<UserControlQyxx>("QYXX");
			// the kind changed in another panel after this one was opened stays
			UserControlDqkpzl kind = Open<UserControlDqkpzl>("DQKPZL");
			ComboBox kinds = Find<ComboBox>(kind, c => true);
			kinds.SelectedIndex = kinds.FindStringExact("交通运输业发票");
			Click(kind, "确定");
			Assert.Same(panel, Open<UserControlQyxx>("QYXX"));
			Answer<FormQyxx>(f => { f.GSZCH = "GS-310101"; f.TEL = "021-5555"; f.AcceptButton.PerformClick(); });
			Click(panel, "编辑");
			Assert.Equal("GS-310101", Scalar("SELECT GSZCH FROM KPZH"));
			Assert.NotNull(Find<TextBox>(panel, t => t.Text == "021-5555"));
			Assert.Equal(5, Convert.ToInt32(Scalar("SELECT KPZLID FROM KPZH")));
		}

		[Fact]
		public void IssuersAreAddedEditedProtectedAndDeleted()
		{
			UserControlKprsz panel = Open<UserControlKprsz>("KPRSZ");
			Answer<FormKpr>(f => { f.XingM = "张三"; f.LoginName = "zs"; f.PassWord = "123"; f.JueS = "2"; f.AcceptButton.PerformClick(); });
			Click(panel, "增加开票人");
			Assert.Equal("123", StaticLib.Decrypt((string)Scalar("SELECT PASSWORD FROM KPR WHERE DLM = 'zs'")));

			Answer<FormKpr>(f => { f.XingM = "李四"; f.AcceptButton.PerformClick(); });
			Click(Find<UserControlKpr>(panel, k => k.LoginName == "zs"), "修改");
			Assert.Equal("李四", Scalar("SELECT XM FROM KPR WHERE DLM = 'zs'"));

			Answer<FormValidatePass>(f => { Find<TextBox>(f, t => true).Text = "admin"; f.AcceptButton.PerformClick(); });
			Answer<FormSetMMBH>(f => { Find<ComboBox>(f, c => true).SelectedIndex = 0; Find<TextBox>(f, t => true).Text = "上海"; f.AcceptButton.PerformClick(); });
			LinkLabel mmbh = Find<LinkLabel>(Find<UserControlKpr>(panel, k => k.LoginName == "admin"), l => l.Text == "密码保护(未设)");
			typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(mmbh, new object[] { EventArgs.Empty });
			Assert.Equal("上海", Scalar("SELECT MMWTDA FROM KPR WHERE DLM = 'admin' AND MMWTID = 1"));

			Click(Find<UserControlKpr>(panel, k => k.LoginName == "zs"), "删除");
			Assert.Equal(0, Count("KPR", "DLM = 'zs'"));
		}

		[Fact]
		public void EditingTheAdministratorKeepsItsRole()
		{
			form.Dispose();
			Database.Instance.ExecuteNonQuery("INSERT INTO KPR (XM, DLM, PASSWORD, KPRJS) VALUES ('赵六', 'zl', '" + StaticLib.Encrypt("1") + "', 1)");
			form = Login("zl", "1");
			Answer<FormKpr>(f => { f.XingM = "管理员甲"; f.AcceptButton.PerformClick(); });
			Click(Find<UserControlKpr>(Open<UserControlKprsz>("KPRSZ"), k => k.LoginName == "admin"), "修改");
			Assert.Equal(0, Convert.ToInt32(Scalar("SELECT KPRJS FROM KPR WHERE XM = '管理员甲'")));
		}

		[Fact]
		public void IssuerAndBasicSettingChangesAreReplayedOnceByRestore()
		{
			string logFolder = Path.Combine(Application.StartupPath, "Log", "KPLog", "310101000000001");
			if (Directory.Exists(logFolder)) Directory.Delete(logFolder, true);
			UserControlKprsz panel = Open<UserControlKprsz>("KPRSZ");
			Answer<FormKpr>(f => { f.XingM = "张三"; f.LoginName = "zs"; f.PassWord = "1"; f.JueS = "2"; f.AcceptButton.PerformClick(); });
			Click(panel, "增加开票人");
			Answer<FormKpr>(f => { f.XingM = "李四%"; f.AcceptButton.PerformClick(); });
			Click(Find<UserControlKpr>(panel, k => k.LoginName == "zs"), "修改");
			MemoryStream photo = new MemoryStream();
			new System.Drawing.Bitmap(20, 20).Save(photo, System.Drawing.Imaging.ImageFormat.Png);
			Answer<FormKpr>(f => { f.XingM = "王五%"; f.LoginName = "wang"; f.PassWord = "1"; f.JueS = "2"; f.HeadFile = photo.ToArray(); f.AcceptButton.PerformClick(); });
			Click(panel, "增加开票人");
			UserControlJbszDj basic = Open<UserControlJbszDj>("JBSZ");
			ComboBox kinds = Find<ComboBox>(basic, c => c.Name == "comboBoxKpzl");
			kinds.SelectedIndex = kinds.FindStringExact("交通运输业发票");
			Click(basic, "保存");
			// the restored backup holds the new issuer, but still the old kind
			Database.Instance.ExecuteNonQuery("UPDATE KPZH SET KPZLID = 2");
			// and was made before the issuer with a photo
			Database.Instance.ExecuteNonQuery("DELETE FROM KPR WHERE DLM = 'wang'");

			// 数据恢复 replays the month's log
			Restore::Selvoza.Data.ApplicationManager.RootDirectory = TestDatabase.Root;
			typeof(Restore::Selvoza.Restore.FormRestore).GetMethod("UpdateDataBase", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(new Restore::Selvoza.Restore.FormRestore(), new object[] { new ArrayList(Directory.GetFiles(logFolder)) });
			Assert.Equal(1, Count("KPR", "DLM = 'zs'"));
			Assert.Equal(1, Count("KPR", "XM = '李四%'"));
			Assert.Equal(1, Count("KPR", "DLM = 'admin' AND KPRJS = 0"));
			Assert.Equal(1, Count("KPR", "DLM = 'wang' AND XM = '王五%'"));
			Assert.Equal(photo.ToArray(), (byte[])Scalar("SELECT TX FROM KPR WHERE DLM = 'wang'"));
			Assert.Equal(5, Convert.ToInt32(Scalar("SELECT KPZLID FROM KPZH")));
			Directory.Delete(logFolder, true);
		}

		[Fact]
		public void GoodsAreAddedEditedAndDeleted()
		{
			UserControlHpxm panel = Open<UserControlHpxm>("HPXMSZ");
			Answer<FormHpxm>(f => { f.HPBH = "B001"; f.HPMC = "钢笔"; f.JLDW = "支"; f.DJ = 2.5m; f.SL = 0.13m; f.AcceptButton.PerformClick(); });
			Click(panel, "增加货品");
			Assert.Equal(1, Count("HP", "HPMC = '钢笔' AND DJ = 2.5 AND SL = 0.13 AND KPZLID = 2"));

			Focus(panel, "HPMC", "钢笔");
			Answer<FormHpxm>(f => { f.DJ = f.DJ + 0.5m; f.AcceptButton.PerformClick(); });
			Click(panel, "修改");
			Assert.Equal(1, Count("HP", "HPMC = '钢笔' AND DJ = 3"));

			Click(panel, "删除");
			Assert.Equal(0, Count("HP", null));
		}

		[Fact]
		public void CustomersAndMerchantsAreKeptApart()
		{
			UserControlKh customers = Open<UserControlKh>("KHXXSZ");
			Answer<FormKh>(f => { f.KHMC = "甲公司"; f.NSRSBM = "310101000000002"; f.AcceptButton.PerformClick(); });
			Click(customers, "增加客户");
			Focus(customers, "KHMC", "甲公司");
			Answer<FormKh>(f => { f.LXDH = "021-1111"; f.AcceptButton.PerformClick(); });
			Click(customers, "修改");
			Assert.Equal(1, Count("KH", "KHMC = '甲公司' AND LXDH = '021-1111' AND SHBZ = 0"));

			UserControlKh merchants = Open<UserControlKh>("SHXXSZ");
			Answer<FormKh>(f => { f.KHMC = "甲公司"; f.AcceptButton.PerformClick(); });
			Click(merchants, "增加客户");
			Assert.Equal(1, Count("KH", "KHMC = '甲公司' AND SHBZ = 1"));
			Focus(merchants, "KHMC", "甲公司");
			Click(merchants, "删除");
			Assert.Equal(0, Count("KH", "SHBZ = 1"));
			Assert.Equal(1, Count("KH", null));
		}

		[Fact]
		public void ImportAddsValidRowsOverwritesSameNamesAndReportsInvalidOnes()
		{
			string xls = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(Path.GetDirectoryName(TestDatabase.Template))), "tests", "SetupTests.xls");
			List<string> results = new List<string>();
			Action<Control, Type> import = delegate(Control panel, Type kind)
			{
				answers.Add(new KeyValuePair<Type, Action<Form>>(kind, delegate(Form f) { Find<TextBox>(f, t => true).Text = xls; f.AcceptButton.PerformClick(); }));
				Answer<FormDRResult>(f =>
				{
					results.Add(Find<Label>(f, l => true).Text);
					foreach (object item in Find<ListBox>(f, l => true).Items)
						results.Add(item.ToString());
					f.AcceptButton.PerformClick();
				});
				Click(panel, "导入");
			};
			UserControlHpxm goods = Open<UserControlHpxm>("HPXMSZ");
			import(goods, typeof(FormHPImport));
			import(goods, typeof(FormHPImport));
			Assert.Equal(new string[] { "新增 2 条，覆盖 0 条，失败 1 条。", "第3行：单价应为不小于0的数字！",
				"新增 0 条，覆盖 2 条，失败 1 条。", "第3行：单价应为不小于0的数字！" }, results);
			Assert.Equal(2, Count("HP", null));
			Assert.Equal(1, Count("HP", "HPBM = 'B003' AND HPMC = '纸张' AND DW = '箱' AND DJ = 30 AND SL = 0.03"));

			results.Clear();
			import(Open<UserControlKh>("KHXXSZ"), typeof(FormKHImport));
			Assert.Equal(new string[] { "新增 2 条，覆盖 0 条，失败 1 条。", "第4行：纳税人识别号应为15、18或20位字母或数字！" }, results);
			Assert.Equal(1, Count("KH", "KHMC = '甲公司' AND NSRSBM = '310101000000002' AND LXR = '张三' AND SHBZ = 0"));

			// the goods as 导出 writes them import again
			results.Clear();
			xls = Path.Combine(TestDatabase.Root, "HPXM.xls");
			Selvoza.Ralnevio.Home.SJSC.ExportExcel(xls, (GridView)Find<GridControl>(Open<UserControlHpxm>("HPXMSZ"), g => true).MainView);
			string error;
			Assert.Equal(2, DataBaseExcel.LoadHPDataSet(xls, out error).Tables["HP"].Rows.Count);
			import(Open<UserControlHpxm>("HPXMSZ"), typeof(FormHPImport));
			Assert.Equal(new string[] { "新增 0 条，覆盖 2 条，失败 0 条。" }, results);
		}

		[Fact]
		public void NewRoleGetsChangedPermissionsThatARestrictedIssuerSeesAfterLogin()
		{
			UserControlQxjssz panel = Open<UserControlQxjssz>("JSQXSZ");
			Answer<FormJs>(f => { f.JSMC = "收银员"; f.AcceptButton.PerformClick(); });
			Click(panel, "增加角色");
			Assert.Equal(3, Convert.ToInt32(Scalar("SELECT JSID FROM DM_KPRJS WHERE JSMC = '收银员'")));

			Find<ListView>(panel, l => true).Items[3].Selected = true;
			Application.DoEvents();
			TreeView tree = Find<TreeView>(panel, t => true);
			tree.Nodes[0].Nodes[1].Checked = false;                 // 发票重打
			tree.Nodes[tree.Nodes.Count - 2].Nodes[1].Checked = true; // 设置 - 开票人设置
			Click(panel, "保存");
			Assert.Equal(0, Convert.ToInt32(Scalar("SELECT SQBZ FROM JS_YM WHERE JSID = 3 AND YMID = 12")));
			Assert.Equal(1, Convert.ToInt32(Scalar("SELECT SQBZ FROM JS_YM WHERE JSID = 3 AND YMID = 93")));

			form.Dispose();
			Database.Instance.ExecuteNonQuery("INSERT INTO KPR (XM, DLM, PASSWORD, KPRJS) VALUES ('王五', 'ww', '" + StaticLib.Encrypt("1") + "', 3)");
			form = Login("ww", "1");
			List<string> shown = new List<string>();
			foreach (Control label in Find<Panel>(form, p => p.Controls.Count == 10 && p.Controls[0] is Label).Controls)
				if (label.Visible)
					shown.Add(label.Tag.ToString());
			shown.Sort();
			Assert.Equal(new string[] { "HPXMSZ", "KHXXSZ", "KPRSZ", "QYXX" }, shown);
		}

		[Fact]
		public void RoleTreeRefusesAdministratorOwnRoleAndBasicFunctions()
		{
			UserControlQxjssz panel = Open<UserControlQxjssz>("JSQXSZ");
			ListView roles = Find<ListView>(panel, l => true);
			TreeView tree = Find<TreeView>(panel, t => true);
			roles.Items[0].Selected = true;                          // 企业管理员 (also the logged-in role)
			Application.DoEvents();
			tree.Nodes[0].Nodes[1].Checked = false;
			Assert.True(tree.Nodes[0].Nodes[1].Checked);
			Assert.False(Find<Button>(panel, b => b.Text == "保存").Enabled);

			roles.Items[2].Selected = true;                          // 开票人
			Application.DoEvents();
			tree.Nodes[0].Nodes[0].Checked = false;                  // 正常开票 is basic
			Assert.True(tree.Nodes[0].Nodes[0].Checked);
			Assert.Equal(new string[] { "不能修改企业管理员的权限！", "\"正常开票\" 属于基本开票操作，不能修改！" }, messages);
		}

		[Fact]
		public void LimitAndCurrentInvoiceKindAreChanged()
		{
			UserControlKPXESZ limits = Open<UserControlKPXESZ>("KPXESZ");
			Focus(limits, "KPZLID", "2");
			GridView view = (GridView)Find<GridControl>(limits, g => true).MainView;
			view.SetRowCellValue(view.FocusedRowHandle, view.Columns["KPXE"], 1000000m);
			Click(limits, "确定");
			Assert.Equal(1000000m, Convert.ToDecimal(Scalar("SELECT KPXE FROM SK_KPXE WHERE KPZLID = 2")));
			Assert.Equal(1000000m, ApplicationManager.DZKPXE);

			UserControlDqkpzl kind = Open<UserControlDqkpzl>("DQKPZL");
			ComboBox kinds = Find<ComboBox>(kind, c => true);
			Assert.Equal("国税统一发票（大票面）", kinds.Text);
			kinds.SelectedIndex = kinds.FindStringExact("交通运输业发票");
			Click(kind, "确定");
			Assert.Equal(5, Convert.ToInt32(Scalar("SELECT KPZLID FROM KPZH")));

			// the new kind is taken up at once: by new goods, and by 基本设置 saved afterwards
			Answer<FormHpxm>(f => { f.HPMC = "运费"; f.AcceptButton.PerformClick(); });
			Click(Open<UserControlHpxm>("HPXMSZ"), "增加货品");
			Assert.Equal(1, Count("HP", "HPMC = '运费' AND KPZLID = 5"));
			Click(Open<UserControlJbszDj>("JBSZ"), "保存");
			Assert.Equal(5, Convert.ToInt32(Scalar("SELECT KPZLID FROM KPZH")));
			// and 当前开票种类 shows a kind saved in 基本设置
			UserControlJbszDj basic = Open<UserControlJbszDj>("JBSZ");
			ComboBox basicKinds = Find<ComboBox>(basic, c => c.Name == "comboBoxKpzl");
			basicKinds.SelectedIndex = basicKinds.FindStringExact("国税统一发票（大票面）");
			Click(basic, "保存");
			Assert.Equal("国税统一发票（大票面）", Find<ComboBox>(Open<UserControlDqkpzl>("DQKPZL"), c => true).Text);
		}

		[Fact]
		public void MachinesAreAddedEditedAndDeletedButNotThisOne()
		{
			UserControlZskpj panel = Open<UserControlZskpj>("KPJSZ");
			Answer<FormKpjsz>(f => { f.BJBH = "02"; f.BJMC = "分机"; f.AcceptButton.PerformClick(); });
			Click(panel, "增加开票机");
			Assert.Equal(1, Count("KPJ", "KPJID = 2 AND KPJBH = '02' AND KPJMC = '分机'"));
			Answer<FormKpjsz>(f => { f.BJBH = "01"; f.AcceptButton.PerformClick(); });
			Click(panel, "增加开票机");
			Assert.Equal(2, Count("KPJ", null));

			Focus(panel, "KPJBH", "02");
			Answer<FormKpjsz>(f => { f.BJMC = "二号机"; f.AcceptButton.PerformClick(); });
			Click(panel, "修改");
			Assert.Equal(1, Count("KPJ", "KPJBH = '02' AND KPJMC = '二号机'"));
			Click(panel, "删除");
			Focus(panel, "KPJBH", "01");
			Click(panel, "删除");
			Assert.Equal(1, Count("KPJ", "KPJBH = '01'"));
			Assert.Equal(1, Count("KPJ", null));
			Assert.Equal(new string[] { "开票机编号“01”已存在！", "请问是否删除该开票机？", "本机或已有发票簿的开票机不能删除！" }, messages);
		}

		[Fact]
		public void EditDialogsCheckRequiredFieldsDuplicatesTaxpayerIdsAndNumbers()
		{
			Assert.Equal("客户名称不能为空！", FormKh.CheckKh(" ", null));
			Assert.Equal("", FormKh.CheckKh("甲", ""));
			foreach (string id in new string[] { "310101000000001", "91310101MA1FL00001", "310101000000000001AB" })
				Assert.Equal("", FormKh.CheckKh("甲", id));
			foreach (string id in new string[] { "12345", "3101010000000012", "31010100000000-" })
				Assert.Equal("纳税人识别号应为15、18或20位字母或数字！", FormKh.CheckKh("甲", id));

			DataTable kh = Database.Instance.LoadTable("KH").Tables["KH"];
			DataRow row = kh.Rows.Add();
			row["KHMC"] = "甲公司";
			using (FormKh f = new FormKh())
			{
				f.tabKh = kh;
				f.KHMC = "甲公司";
				Assert.Equal("名称“甲公司”已存在，请重新输入！", f.CheckInput());
				f.rowKh = row;
				Assert.Equal("", f.CheckInput());
			}

			Assert.Equal("名称不能为空！", FormHpxm.CheckHp("", "1", "0.03"));
			Assert.Equal("单价应为不小于0的数字！", FormHpxm.CheckHp("笔", "-1", ""));
			Assert.Equal("单价应为不小于0的数字！", FormHpxm.CheckHp("笔", "abc", ""));
			Assert.Equal("税率应为0到1之间的小数（如0.03）！", FormHpxm.CheckHp("笔", "", "13"));
			Assert.Equal("", FormHpxm.CheckHp("笔", "", ""));

			using (FormJs f = new FormJs())
			{
				f.tabJs = Database.Instance.LoadTable("DM_KPRJS").Tables["DM_KPRJS"];
				Assert.Equal("请输入角色名称！", f.CheckInput());
				f.JSMC = "开票人";
				Assert.Equal("角色名称“开票人”已存在，请重新输入！", f.CheckInput());
				f.Kprjsid = "2";
				Assert.Equal("", f.CheckInput());
			}
		}
	}
}
