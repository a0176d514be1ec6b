// Stand-in for the DevExpress suite (over plain WinForms): DevExpress.XtraGrid, the grid control
// and its columns. GridControl hosts a WinForms DataGridView in virtual mode; its GridView owns
// the rows (a private DataView over the bound table), focus, editing and events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
	/// <summary>
	/// 表格控件：DataSource 接受 DataTable 或 DataView，行的显示与编辑由 MainView 负责。
	/// </summary>
	public class GridControl : Control, ISupportInitialize, DevExpress.XtraPrinting.IPrintable
	{
		/// <summary>AddNewRow 新增而尚未提交的行的行号（不是数据行）。</summary>
		public const int NewItemRowHandle = GridView.InvalidRowHandle + 1;

		internal GridCanvas canvas;
		private BaseView mainView;
		private object dataSource;
		private RepositoryItemCollection repositoryItems = new RepositoryItemCollection();
		private ViewStyleCollection styles = new ViewStyleCollection();
		private GridEmbeddedNavigator embeddedNavigator = new GridEmbeddedNavigator();
		internal int initCount;

		public GridControl()
		{
			this.canvas = new GridCanvas();
			this.canvas.Dock = DockStyle.Fill;
			this.Controls.Add(this.canvas);
		}

		public object DataSource
		{
			get { return this.dataSource; }
			set
			{
				this.dataSource = value;
				if (this.mainView != null)
					this.mainView.SetDataSource(value);
			}
		}

		public BaseView MainView
		{
			get { return this.mainView; }
			set
			{
				this.mainView = value;
				if (value != null)
				{
					value.Attach(this);
					value.SetDataSource(this.dataSource);
				}
			}
		}

		public BaseView DefaultView
		{
			get { return this.mainView; }
		}

		public RepositoryItemCollection RepositoryItems
		{
			get { return this.repositoryItems; }
		}

		public ViewStyleCollection Styles
		{
			get { return this.styles; }
		}

		public GridEmbeddedNavigator EmbeddedNavigator
		{
			get { return this.embeddedNavigator; }
		}

		public void BeginInit()
		{
			this.initCount++;
		}

		public void EndInit()
		{
			if (this.initCount > 0)
				this.initCount--;
			if (this.initCount == 0 && this.mainView != null)
				this.mainView.LayoutChanged();
		}

		/// <summary>
		/// 重新读取数据源的行（代码直接增删 DataTable 的行之后调用）。
		/// </summary>
		public override void Refresh()
		{
			if (this.mainView != null)
				this.mainView.RefreshData();
			base.Refresh();
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			if (this.canvas.CanFocus)
				this.canvas.Focus();
		}

		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave(e);
			if (this.mainView != null)
				this.mainView.GridLeave();
		}
	}

	/// <summary>
	/// Holds only a name, whereas the DevExpress navigator has its own buttons shown with the grid.
	/// </summary>
	public class GridEmbeddedNavigator
	{
		private string name = string.Empty;

		public string Name
		{
			get { return this.name; }
			set { this.name = value; }
		}
	}

	/// <summary>
	/// 按名字保存的样式（只保存，不参与绘制）。
	/// </summary>
	public class ViewStyleCollection
	{
		private Hashtable styles = new Hashtable();

		public void AddReplace(string name, ViewStyle style)
		{
			this.styles[name] = style;
		}
	}

	public enum FormatConditionEnum
	{
		None,
		Equal
	}

	/// <summary>
	/// 条件样式（只保存，不参与绘制）。
	/// </summary>
	public class StyleFormatCondition
	{
		private bool applyToRow;
		private DevExpress.XtraGrid.Columns.GridColumn column;
		private FormatConditionEnum condition;
		private object value1;
		private string styleName = string.Empty;

		public bool ApplyToRow
		{
			get { return this.applyToRow; }
			set { this.applyToRow = value; }
		}

		public DevExpress.XtraGrid.Columns.GridColumn Column
		{
			get { return this.column; }
			set { this.column = value; }
		}

		public FormatConditionEnum Condition
		{
			get { return this.condition; }
			set { this.condition = value; }
		}

		public object Value1
		{
			get { return this.value1; }
			set { this.value1 = value; }
		}

		public string StyleName
		{
			get { return this.styleName; }
			set { this.styleName = value; }
		}
	}

	public class StyleFormatConditionCollection
	{
		private List<StyleFormatCondition> list = new List<StyleFormatCondition>();

		public void Add(StyleFormatCondition condition)
		{
			this.list.Add(condition);
		}
	}
}

namespace DevExpress.XtraGrid.Columns
{
	/// <summary>
	/// 列选项。数值与设计器代码里的 (ColumnOptions)136 等强制转换一致：
	/// 只有 ReadOnly 与 NonEditable 起作用（不可编辑），其余只保存。
	/// </summary>
	[Flags]
	public enum ColumnOptions
	{
		CanFiltered = 1,
		CanMoved = 2,
		CanGrouped = 4,
		CanResized = 8,
		CanSorted = 16,
		ReadOnly = 32,
		FixedWidth = 64,
		CanFocused = 128,
		ShowInCustomizationForm = 256,
		NonEditable = 512,
		CanFocus = 1024,
		CanShowOnColumnChooser = 2048,
		ShowCaption = 4096,
		AllowIncrementalSearch = 8192
	}

	public enum ColumnFilterType
	{
		None,
		AutoFilter
	}

	/// <summary>
	/// 列过滤条件：filterString 是 DataView.RowFilter 的写法，如 "[JCFS] > 0"，空串表示不过滤。
	/// </summary>
	public class ColumnFilterInfo
	{
		internal string filterString;

		/// <summary>
		/// Only filterString is kept. type, value and displayText are ignored, though the
		/// DevExpress class keeps them.
		/// </summary>
		public ColumnFilterInfo(ColumnFilterType type, object value, string filterString, string displayText)
		{
			this.filterString = filterString == null ? string.Empty : filterString;
		}
	}

	public class GridColumn : Component
	{
		internal GridView view;
		private string name = string.Empty;
		private string caption = string.Empty;
		private string fieldName = string.Empty;
		private int visibleIndex = -1;
		private int width = 75;
		private int minWidth = 10;
		private RepositoryItem columnEdit;
		private FormatInfo displayFormat = new FormatInfo();
		private ColumnOptions options = ColumnOptions.CanFiltered | ColumnOptions.CanMoved | ColumnOptions.CanGrouped
			| ColumnOptions.CanResized | ColumnOptions.CanSorted | ColumnOptions.CanFocused | ColumnOptions.ShowInCustomizationForm;
		private string styleName = string.Empty;
		private string headerStyleName = string.Empty;
		private StringAlignment imageAlignment;
		private ShowButtonModeEnum showButtonMode;
		private ColumnSortOrder sortOrder = ColumnSortOrder.None;
		private int sortIndex = -1;
		private ColumnFilterInfo filterInfo;

		public string Name
		{
			get { return this.name; }
			set { this.name = value; }
		}

		public string Caption
		{
			get { return this.caption; }
			set { this.caption = value == null ? string.Empty : value; this.OnChanged(true); }
		}

		public string FieldName
		{
			get { return this.fieldName; }
			set { this.fieldName = value == null ? string.Empty : value; this.OnChanged(true); }
		}

		/// <summary>
		/// 显示位置；-1（默认）表示隐藏。
		/// </summary>
		public int VisibleIndex
		{
			get { return this.visibleIndex; }
			set { this.visibleIndex = value < 0 ? -1 : value; this.OnChanged(true); }
		}

		public int Width
		{
			get { return this.width; }
			set { this.width = value; this.OnChanged(true); }
		}

		public int MinWidth
		{
			get { return this.minWidth; }
			set { this.minWidth = value; this.OnChanged(true); }
		}

		public RepositoryItem ColumnEdit
		{
			get { return this.columnEdit; }
			set { this.columnEdit = value; this.OnChanged(false); }
		}

		public FormatInfo DisplayFormat
		{
			get { return this.displayFormat; }
		}

		public ColumnOptions Options
		{
			get { return this.options; }
			set { this.options = value; }
		}

		public string StyleName
		{
			get { return this.styleName; }
			set { this.styleName = value; }
		}

		public string HeaderStyleName
		{
			get { return this.headerStyleName; }
			set { this.headerStyleName = value; }
		}

		/// <summary>
		/// ImageAlignment and ShowButtonMode are only stored and change nothing on screen here. In
		/// DevExpress they set where the header image sits and when the editor button shows.
		/// </summary>
		public StringAlignment ImageAlignment
		{
			get { return this.imageAlignment; }
			set { this.imageAlignment = value; }
		}

		public ShowButtonModeEnum ShowButtonMode
		{
			get { return this.showButtonMode; }
			set { this.showButtonMode = value; }
		}

		public ColumnSortOrder SortOrder
		{
			get { return this.sortOrder; }
			set { this.sortOrder = value; this.OnSortFilterChanged(); }
		}

		public int SortIndex
		{
			get { return this.sortIndex; }
			set { this.sortIndex = value; this.OnSortFilterChanged(); }
		}

		public ColumnFilterInfo FilterInfo
		{
			get { return this.filterInfo; }
			set { this.filterInfo = value; this.OnSortFilterChanged(); }
		}

		internal bool IsReadOnly
		{
			get { return (this.options & (ColumnOptions.ReadOnly | ColumnOptions.NonEditable)) != 0; }
		}

		private void OnChanged(bool layout)
		{
			if (this.view != null)
			{
				if (layout)
					this.view.LayoutChanged();
				else
					this.view.RefreshData();
			}
		}

		private void OnSortFilterChanged()
		{
			if (this.view != null)
				this.view.ApplySortFilter();
		}
	}

	public class GridColumnCollection : IEnumerable
	{
		private GridView view;
		private List<GridColumn> list = new List<GridColumn>();

		internal GridColumnCollection(GridView view)
		{
			this.view = view;
		}

		/// <summary>
		/// 按 FieldName 查找列，找不到返回 null。
		/// </summary>
		public GridColumn this[string fieldName]
		{
			get
			{
				foreach (GridColumn column in this.list)
					if (column.FieldName == fieldName)
						return column;
				return null;
			}
		}

		public void Add(GridColumn column)
		{
			column.view = this.view;
			this.list.Add(column);
			this.view.LayoutChanged();
		}

		public void AddRange(GridColumn[] columns)
		{
			foreach (GridColumn column in columns)
			{
				column.view = this.view;
				this.list.Add(column);
			}
			this.view.LayoutChanged();
		}

		public IEnumerator GetEnumerator()
		{
			return this.list.GetEnumerator();
		}
	}
}
