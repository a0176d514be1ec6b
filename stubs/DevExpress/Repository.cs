// Stand-in for the DevExpress suite (over plain WinForms): DevExpress.XtraEditors.Repository,
// the editor settings a grid column uses. Each item makes its in-place editor, loads the cell
// value into it, reads the edited value back and gives the cell's display text.
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraEditors.Repository
{
	public class RepositoryItem : Component, ISupportInitialize
	{
		private string name = string.Empty;
		private bool autoHeight = true;
		private bool readOnly;
		private ContextMenu contextMenu;
		private FormatInfo displayFormat = new FormatInfo();
		private FormatInfo editFormat = new FormatInfo();
		private BorderStyles borderStyle;
		private ViewStyle style;
		private Control editor;

		public event KeyPressEventHandler KeyPress;
		public event KeyEventHandler KeyDown;
		public event EventHandler Modified;
		public event EventHandler Click;
		public event EventHandler DoubleClick;

		public string Name
		{
			get { return this.name; }
			set { this.name = value; }
		}

		public bool AutoHeight
		{
			get { return this.autoHeight; }
			set { this.autoHeight = value; }
		}

		public bool ReadOnly
		{
			get { return this.readOnly; }
			set { this.readOnly = value; }
		}

		/// <summary>
		/// 编辑器的右键菜单（给一个空菜单即可去掉默认的剪切/粘贴菜单）。
		/// </summary>
		public ContextMenu ContextMenu
		{
			get { return this.contextMenu; }
			set { this.contextMenu = value; }
		}

		public FormatInfo DisplayFormat
		{
			get { return this.displayFormat; }
		}

		public FormatInfo EditFormat
		{
			get { return this.editFormat; }
		}

		public BorderStyles BorderStyle
		{
			get { return this.borderStyle; }
			set { this.borderStyle = value; }
		}

		public ViewStyle Style
		{
			get { return this.style; }
			set { this.style = value; }
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		internal void RaiseKeyPress(object sender, KeyPressEventArgs e)
		{
			if (this.KeyPress != null)
				this.KeyPress(sender, e);
		}

		internal void RaiseKeyDown(object sender, KeyEventArgs e)
		{
			if (this.KeyDown != null)
				this.KeyDown(sender, e);
		}

		internal void RaiseModified(object sender)
		{
			if (this.Modified != null)
				this.Modified(sender, EventArgs.Empty);
		}

		internal void RaiseClick(object sender)
		{
			if (this.Click != null)
				this.Click(sender, EventArgs.Empty);
		}

		internal void RaiseDoubleClick(object sender)
		{
			if (this.DoubleClick != null)
				this.DoubleClick(sender, EventArgs.Empty);
		}

		/// <summary>
		/// 是否有在单元格里打开的编辑器（超链接和复选框没有，点击即生效）。
		/// </summary>
		internal virtual bool HasEditor
		{
			get { return true; }
		}

		internal virtual Control CreateEditor()
		{
			return new TextEdit();
		}

		internal static EditorState StateOf(Control editor)
		{
			TextEdit text = editor as TextEdit;
			if (text != null)
				return text.state;
			ComboBoxEdit combo = editor as ComboBoxEdit;
			return combo == null ? null : combo.state;
		}

		/// <summary>
		/// 取得本项的编辑器（每项一个，重复使用），并把它交给表格视图。
		/// </summary>
		internal Control GetEditor(GridView owner)
		{
			if (this.editor == null || this.editor.IsDisposed)
				this.editor = this.CreateEditor();
			EditorState state = StateOf(this.editor);
			state.item = this;
			state.owner = owner;
			this.editor.ContextMenu = this.contextMenu;
			return this.editor;
		}

		internal virtual void LoadEditor(Control editor, object value)
		{
			StateOf(editor).Load(editor, value == null || value == DBNull.Value ? string.Empty : value.ToString());
		}

		internal virtual object GetEditorValue(Control editor)
		{
			return editor.Text;
		}

		internal virtual string GetDisplayText(object value, FormatInfo format)
		{
			return format.Format(value);
		}
	}

	public class RepositoryItemTextEdit : RepositoryItem
	{
		private int maxLength;

		public int MaxLength
		{
			get { return this.maxLength; }
			set { this.maxLength = value; }
		}

		/// <summary>
		/// A MaxLength of 0 becomes a 32767-character cap in this stub, while in DevExpress 0 means
		/// no limit.
		/// </summary>
		internal override void LoadEditor(Control editor, object value)
		{
			TextBox text = editor as TextBox;
			if (text != null)
				text.MaxLength = this.maxLength > 0 ? this.maxLength : 32767;
			ComboBox combo = editor as ComboBox;
			if (combo != null)
				combo.MaxLength = this.maxLength;
			base.LoadEditor(editor, value);
		}
	}

	public class RepositoryItemButtonEdit : RepositoryItemTextEdit
	{
		private EditorButtonCollection buttons = new EditorButtonCollection();

		public event ButtonPressedEventHandler ButtonClick;

		public EditorButtonCollection Buttons
		{
			get { return this.buttons; }
		}

		internal void RaiseButtonClick(object sender, ButtonPressedEventArgs e)
		{
			if (this.ButtonClick != null)
				this.ButtonClick(sender, e);
		}
	}

	public class RepositoryItemComboBox : RepositoryItemButtonEdit
	{
		private ComboBoxItemCollection items = new ComboBoxItemCollection();
		private bool allowFocused = true;

		public event EventHandler SelectedIndexChanged;

		public ComboBoxItemCollection Items
		{
			get { return this.items; }
		}

		public bool AllowFocused
		{
			get { return this.allowFocused; }
			set { this.allowFocused = value; }
		}

		internal void RaiseSelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.SelectedIndexChanged != null)
				this.SelectedIndexChanged(sender, e);
		}

		internal override Control CreateEditor()
		{
			ComboBoxEdit combo = new ComboBoxEdit();
			combo.DropDownStyle = ComboBoxStyle.DropDown;
			return combo;
		}

		internal override void LoadEditor(Control editor, object value)
		{
			// The list is filled each time the editor opens, as callers change it between rows.
			ComboBoxEdit combo = (ComboBoxEdit)editor;
			combo.state.loading = true;
			combo.Items.Clear();
			combo.Items.AddRange(this.items.list.ToArray());
			combo.state.loading = false;
			base.LoadEditor(editor, value);
		}
	}

	public class RepositoryItemLookUpEdit : RepositoryItemButtonEdit
	{
		private object dataSource;
		private string displayMember = string.Empty;
		private string valueMember = string.Empty;
		private LookUpColumnInfoCollection columns = new LookUpColumnInfoCollection();

		public object DataSource
		{
			get { return this.dataSource; }
			set { this.dataSource = value; }
		}

		public string DisplayMember
		{
			get { return this.displayMember; }
			set { this.displayMember = value; }
		}

		public string ValueMember
		{
			get { return this.valueMember; }
			set { this.valueMember = value; }
		}

		public LookUpColumnInfoCollection Columns
		{
			get { return this.columns; }
		}

		internal override Control CreateEditor()
		{
			ComboBoxEdit combo = new ComboBoxEdit();
			combo.DropDownStyle = ComboBoxStyle.DropDownList;
			return combo;
		}

		internal override void LoadEditor(Control editor, object value)
		{
			ComboBoxEdit combo = (ComboBoxEdit)editor;
			combo.state.loading = true;
			try
			{
				combo.DisplayMember = this.displayMember;
				combo.ValueMember = this.valueMember;
				combo.DataSource = this.dataSource;
				DataRow row = this.FindRow(value);
				if (row == null)
					combo.SelectedIndex = -1;
				else
					combo.SelectedValue = row[this.valueMember];
			}
			finally
			{
				combo.state.loading = false;
			}
			combo.state.modified = false;
			combo.ErrorText = string.Empty;
		}

		internal override object GetEditorValue(Control editor)
		{
			object value = ((ComboBoxEdit)editor).SelectedValue;
			return value == null ? DBNull.Value : value;
		}

		internal override string GetDisplayText(object value, FormatInfo format)
		{
			DataRow row = this.FindRow(value);
			return row == null || !row.Table.Columns.Contains(this.displayMember) ? base.GetDisplayText(value, format)
				: row[this.displayMember].ToString();
		}

		private DataRow FindRow(object value)
		{
			DataTable table = this.dataSource as DataTable;
			if (table == null || value == null || value == DBNull.Value || !table.Columns.Contains(this.valueMember))
				return null;
			string key = value.ToString();
			foreach (DataRow row in table.Rows)
				if (row[this.valueMember].ToString() == key)
					return row;
			return null;
		}
	}

	public class RepositoryItemHyperLinkEdit : RepositoryItem
	{
		private string caption = string.Empty;

		public string Caption
		{
			get { return this.caption; }
			set { this.caption = value == null ? string.Empty : value; }
		}

		internal override bool HasEditor
		{
			get { return false; }
		}

		internal override string GetDisplayText(object value, FormatInfo format)
		{
			return this.caption.Length > 0 ? this.caption : base.GetDisplayText(value, format);
		}
	}

	public class RepositoryItemCheckEdit : RepositoryItem
	{
		private string nullText = string.Empty;
		private object valueChecked = true;
		private object valueUnchecked = false;

		public string NullText
		{
			get { return this.nullText; }
			set { this.nullText = value; }
		}

		public object ValueChecked
		{
			get { return this.valueChecked; }
			set { this.valueChecked = value; }
		}

		public object ValueUnchecked
		{
			get { return this.valueUnchecked; }
			set { this.valueUnchecked = value; }
		}

		internal override bool HasEditor
		{
			get { return false; }
		}

		internal bool IsChecked(object value)
		{
			return value != null && value != DBNull.Value && value.ToString() == Convert.ToString(this.valueChecked);
		}

		/// <summary>
		/// This stub shows the text mark "√" for a checked value and nothing otherwise; DevExpress
		/// draws a check box in the cell instead.
		/// </summary>
		internal override string GetDisplayText(object value, FormatInfo format)
		{
			return this.IsChecked(value) ? "√" : string.Empty;
		}
	}

	public class RepositoryItemTimeEdit : RepositoryItemButtonEdit
	{
		private bool useCtrlIncrement = true;

		public bool UseCtrlIncrement
		{
			get { return this.useCtrlIncrement; }
			set { this.useCtrlIncrement = value; }
		}
	}

	public class RepositoryItemCollection
	{
		private System.Collections.Generic.List<RepositoryItem> list = new System.Collections.Generic.List<RepositoryItem>();

		public void AddRange(RepositoryItem[] items)
		{
			this.list.AddRange(items);
		}
	}
}
