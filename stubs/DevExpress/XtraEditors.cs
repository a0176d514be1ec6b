// Stand-in for the DevExpress suite (over plain WinForms): DevExpress.XtraEditors, the editor
// controls. TextEdit and ComboBoxEdit are the grid's in-place editors (their repository item's
// events are raised with the editor as sender); TimeEdit is a standalone time box.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraEditors
{
	/// <summary>
	/// 编辑器的公共状态：所属的 RepositoryItem、所在的表格视图、是否正在由代码赋值、
	/// 用户是否已修改、错误提示。
	/// </summary>
	internal class EditorState
	{
		private static ToolTip tip;

		internal RepositoryItem item;
		internal GridView owner;
		internal bool loading;
		internal bool modified;
		internal string errorText = string.Empty;

		internal void KeyDown(Control editor, KeyEventArgs e)
		{
			// The item's handlers see the key first; the grid acts on it only if they leave it.
			if (this.item != null)
				this.item.RaiseKeyDown(editor, e);
			if (!e.Handled && this.owner != null)
				this.owner.EditorKeyDown(editor, e);
		}

		internal void KeyPress(Control editor, KeyPressEventArgs e)
		{
			if (this.item != null)
				this.item.RaiseKeyPress(editor, e);
		}

		/// <summary>
		/// 文本改变：代码赋值时不算修改；用户第一次修改时返回 true。
		/// </summary>
		internal bool Changed(Control editor)
		{
			if (this.loading || this.modified)
				return false;
			this.modified = true;
			if (this.item != null)
				this.item.RaiseModified(editor);
			return true;
		}

		/// <summary>
		/// 错误提示：编辑器底色变为浅红，并在其下方显示提示文字。
		/// </summary>
		internal void SetError(Control editor, string text)
		{
			this.errorText = text == null ? string.Empty : text;
			if (tip == null && this.errorText.Length == 0)
				return;
			if (tip == null)
				tip = new ToolTip();
			editor.BackColor = this.errorText.Length > 0 ? Color.MistyRose : SystemColors.Window;
			if (this.errorText.Length > 0 && editor.Visible)
				tip.Show(this.errorText, editor, 0, editor.Height, 4000);
			else
				tip.Hide(editor);
		}

		internal void Load(Control editor, string text)
		{
			this.loading = true;
			try
			{
				editor.Text = text;
			}
			finally
			{
				this.loading = false;
			}
			this.modified = false;
			this.SetError(editor, string.Empty);
		}

		internal static bool IsGridKey(EditorState state, Keys keyData)
		{
			Keys key = keyData & Keys.KeyCode;
			return state.owner != null && (key == Keys.Enter || key == Keys.Escape || key == Keys.Up
				|| key == Keys.Down || (key == Keys.Tab && state.owner.OptionsNavigation.UseTabKey));
		}
	}

	/// <summary>
	/// 文本编辑框（表格内的文本编辑器，也是 TimeEdit 的基类）。
	/// </summary>
	public class TextEdit : TextBox
	{
		internal EditorState state = new EditorState();

		public string ErrorText
		{
			get { return this.state.errorText; }
			set { this.state.SetError(this, value); }
		}

		protected override bool IsInputKey(Keys keyData)
		{
			return EditorState.IsGridKey(this.state, keyData) || base.IsInputKey(keyData);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			this.state.KeyDown(this, e);
			if (!e.Handled)
				base.OnKeyDown(e);
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			this.state.KeyPress(this, e);
			if (!e.Handled)
				base.OnKeyPress(e);
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			if (this.state.Changed(this))
				this.OnUserModified();
		}

		internal virtual void OnUserModified()
		{
		}
	}

	/// <summary>
	/// 下拉编辑框（表格内的 ComboBox 与 LookUp 编辑器）。
	/// </summary>
	public class ComboBoxEdit : ComboBox
	{
		internal EditorState state = new EditorState();

		public string ErrorText
		{
			get { return this.state.errorText; }
			set { this.state.SetError(this, value); }
		}

		public bool IsPopupOpen
		{
			get { return this.DroppedDown; }
		}

		public void ShowPopup()
		{
			this.DroppedDown = true;
		}

		public void ClosePopup()
		{
			this.DroppedDown = false;
		}

		protected override bool IsInputKey(Keys keyData)
		{
			return EditorState.IsGridKey(this.state, keyData) || base.IsInputKey(keyData);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Up and Down pick another item in the list, so they stay with the box.
			if (this.state.owner != null && (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down))
			{
				if (this.state.item != null)
					this.state.item.RaiseKeyDown(this, e);
			}
			else
				this.state.KeyDown(this, e);
			if (!e.Handled)
				base.OnKeyDown(e);
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			this.state.KeyPress(this, e);
			if (!e.Handled)
				base.OnKeyPress(e);
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			this.state.Changed(this);
		}

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged(e);
			if (this.state.loading)
				return;
			this.state.Changed(this);
			RepositoryItemComboBox combo = this.state.item as RepositoryItemComboBox;
			if (combo != null)
				combo.RaiseSelectedIndexChanged(this, e);
		}
	}

	/// <summary>
	/// 时间编辑框：显示 HH:mm:ss，上下键按光标所在的时、分、秒增减。
	/// Modified 只在用户修改时发生，代码给 EditValue 赋值不会引发。
	/// </summary>
	public class TimeEdit : TextEdit
	{
		private const string TimeFormat = "HH:mm:ss";
		private RepositoryItemTimeEdit properties = new RepositoryItemTimeEdit();
		private DateTime value = DateTime.Today;

		public TimeEdit()
		{
			this.state.item = this.properties;
			this.state.Load(this, this.value.ToString(TimeFormat));
		}

		public new event EventHandler Modified;

		public RepositoryItemTimeEdit Properties
		{
			get { return this.properties; }
		}

		public object EditValue
		{
			get
			{
				TimeSpan time;
				if (TimeSpan.TryParse(this.Text.Trim(), out time) && time >= TimeSpan.Zero && time.TotalDays < 1)
					return this.value.Date.Add(time);
				return this.value;
			}
			set
			{
				this.value = value is DateTime ? (DateTime)value : DateTime.Today;
				int caret = this.SelectionStart;
				this.state.Load(this, this.value.ToString(TimeFormat));
				this.SelectionStart = Math.Min(caret, this.TextLength);
			}
		}

		internal override void OnUserModified()
		{
			// Every user edit counts, so the flag is cleared again for the next one.
			this.state.modified = false;
			if (this.Modified != null)
				this.Modified(this, EventArgs.Empty);
		}

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			this.properties.RaiseClick(this);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.Handled || (e.KeyCode != Keys.Up && e.KeyCode != Keys.Down))
				return;
			int caret = this.SelectionStart;
			TimeSpan step = caret <= 2 ? TimeSpan.FromHours(1) : caret <= 5 ? TimeSpan.FromMinutes(1) : TimeSpan.FromSeconds(1);
			DateTime now = (DateTime)this.EditValue;
			this.value = now.Date.Add(TimeSpan.FromTicks(((now.TimeOfDay + (e.KeyCode == Keys.Up ? step : -step)).Ticks
				+ TimeSpan.TicksPerDay) % TimeSpan.TicksPerDay));
			this.Text = this.value.ToString(TimeFormat);
			this.SelectionStart = caret;
			this.properties.RaiseButtonClick(this, new ButtonPressedEventArgs());
			e.Handled = true;
		}
	}
}

namespace DevExpress.XtraEditors.Controls
{
	public enum ButtonPredefines
	{
		Glyph,
		Combo
	}

	public enum BorderStyles
	{
		Default,
		DarkStyle
	}

	/// <summary>
	/// Only DisplayError is defined in this stub, while the DevExpress enum has further modes.
	/// </summary>
	public enum ExceptionMode
	{
		DisplayError
	}

	public class EditorButton
	{
		internal ButtonPredefines kind;
		internal string caption;

		public EditorButton()
			: this(ButtonPredefines.Combo)
		{
		}

		public EditorButton(ButtonPredefines kind)
			: this(kind, string.Empty, -1, true, true, false, DevExpress.Utils.HorzAlignment.Center, null)
		{
		}

		/// <summary>
		/// width, enabled, visible, isLeft, imageAlignment and image are ignored here. The
		/// DevExpress button keeps them as properties.
		/// </summary>
		public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft,
			DevExpress.Utils.HorzAlignment imageAlignment, Image image)
		{
			this.kind = kind;
			this.caption = caption;
		}
	}

	public class EditorButtonCollection
	{
		private List<EditorButton> list = new List<EditorButton>();

		public void AddRange(EditorButton[] buttons)
		{
			this.list.AddRange(buttons);
		}
	}

	public class LookUpColumnInfo
	{
		internal string fieldName;

		public LookUpColumnInfo(string fieldName)
		{
			this.fieldName = fieldName;
		}
	}

	public class LookUpColumnInfoCollection
	{
		private List<LookUpColumnInfo> list = new List<LookUpColumnInfo>();

		public void AddRange(LookUpColumnInfo[] columns)
		{
			this.list.AddRange(columns);
		}
	}

	public class ComboBoxItemCollection
	{
		internal List<object> list = new List<object>();

		public int Count
		{
			get { return this.list.Count; }
		}

		public void AddRange(object[] items)
		{
			this.list.AddRange(items);
		}

		public void Clear()
		{
			this.list.Clear();
		}
	}

	public class BaseContainerValidateEditorEventArgs : EventArgs
	{
		private object value;
		private bool valid = true;
		private string errorText = string.Empty;

		public BaseContainerValidateEditorEventArgs(object value)
		{
			this.value = value;
		}

		public object Value
		{
			get { return this.value; }
			set { this.value = value; }
		}

		public bool Valid
		{
			get { return this.valid; }
			set { this.valid = value; }
		}

		public string ErrorText
		{
			get { return this.errorText; }
			set { this.errorText = value; }
		}
	}

	public delegate void BaseContainerValidateEditorEventHandler(object sender, BaseContainerValidateEditorEventArgs e);

	/// <summary>
	/// Empty in this stub, whereas the DevExpress args carry the Button that was pressed.
	/// </summary>
	public class ButtonPressedEventArgs : EventArgs
	{
	}

	public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);
}
