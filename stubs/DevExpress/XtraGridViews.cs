// Stand-in for the DevExpress suite (over plain WinForms): DevExpress.XtraGrid.Views, the grid
// view. Row handles are positions in a private DataView over the bound table (so they follow
// the columns' sort and filter); with ShowNewItemRow the blank new-item row is the last handle.
// Editing opens the repository item's editor over the cell; values pass ValidatingEditor, a
// modified row passes ValidateRow / InvalidRowException / BeforeLeaveRow when focus leaves it.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Base
{
	public abstract class BaseView : Component, ISupportInitialize
	{
		internal GridControl grid;
		internal int initCount;
		private string name = string.Empty;

		public string Name
		{
			get { return this.name; }
			set { this.name = value; }
		}

		public void BeginInit()
		{
			this.initCount++;
		}

		public void EndInit()
		{
			if (this.initCount > 0)
				this.initCount--;
			if (this.initCount == 0)
				this.LayoutChanged();
		}

		public abstract void LayoutChanged();

		internal abstract void Attach(GridControl grid);

		internal abstract void SetDataSource(object dataSource);

		internal abstract void RefreshData();

		internal abstract void GridLeave();
	}

	public enum ShowButtonModeEnum
	{
		Default,
		ShowOnlyInEditor
	}

	public class FocusedRowChangedEventArgs : EventArgs
	{
		private int prevFocusedRowHandle;
		private int focusedRowHandle;

		public FocusedRowChangedEventArgs(int prevFocusedRowHandle, int focusedRowHandle)
		{
			this.prevFocusedRowHandle = prevFocusedRowHandle;
			this.focusedRowHandle = focusedRowHandle;
		}

		public int PrevFocusedRowHandle
		{
			get { return this.prevFocusedRowHandle; }
		}

		public int FocusedRowHandle
		{
			get { return this.focusedRowHandle; }
		}
	}

	public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

	public class FocusedColumnChangedEventArgs : EventArgs
	{
		private GridColumn focusedColumn;

		internal FocusedColumnChangedEventArgs(GridColumn focusedColumn)
		{
			this.focusedColumn = focusedColumn;
		}

		public GridColumn FocusedColumn
		{
			get { return this.focusedColumn; }
		}
	}

	public delegate void FocusedColumnChangedEventHandler(object sender, FocusedColumnChangedEventArgs e);

	public class ValidateRowEventArgs : EventArgs
	{
		private int rowHandle;
		private bool valid = true;
		private string errorText = string.Empty;

		public ValidateRowEventArgs(int rowHandle)
		{
			this.rowHandle = rowHandle;
		}

		public int RowHandle
		{
			get { return this.rowHandle; }
		}

		public bool Valid
		{
			get { return this.valid; }
			set { this.valid = value; }
		}

		public string ErrorText
		{
			get { return this.errorText; }
			set { this.errorText = value == null ? string.Empty : value; }
		}
	}

	public delegate void ValidateRowEventHandler(object sender, ValidateRowEventArgs e);

	public class InvalidRowExceptionEventArgs : EventArgs
	{
		private string errorText;
		private string windowCaption = "Error";
		private ExceptionMode exceptionMode = ExceptionMode.DisplayError;

		internal InvalidRowExceptionEventArgs(string errorText)
		{
			this.errorText = errorText;
		}

		public string ErrorText
		{
			get { return this.errorText; }
			set { this.errorText = value == null ? string.Empty : value; }
		}

		public string WindowCaption
		{
			get { return this.windowCaption; }
			set { this.windowCaption = value; }
		}

		public ExceptionMode ExceptionMode
		{
			get { return this.exceptionMode; }
			set { this.exceptionMode = value; }
		}
	}

	public delegate void InvalidRowExceptionEventHandler(object sender, InvalidRowExceptionEventArgs e);

	public class RowAllowEventArgs : EventArgs
	{
		private int rowHandle;
		private bool allow;

		public RowAllowEventArgs(int rowHandle, bool allow)
		{
			this.rowHandle = rowHandle;
			this.allow = allow;
		}

		public int RowHandle
		{
			get { return this.rowHandle; }
		}

		public bool Allow
		{
			get { return this.allow; }
			set { this.allow = value; }
		}
	}

	public delegate void RowAllowEventHandler(object sender, RowAllowEventArgs e);

	/// <summary>
	/// This class has no members, and no event here raises it. The DevExpress class carries the
	/// cell's row handle, column, value, bounds and graphics, plus a Handled flag.
	/// </summary>
	public class RowCellCustomDrawEventArgs : EventArgs
	{
	}
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
	public class GridHitInfo
	{
		private bool inRow;
		private bool inRowCell;
		private int rowHandle;
		private GridColumn column;

		internal GridHitInfo(bool inRow, bool inRowCell, int rowHandle, GridColumn column)
		{
			this.inRow = inRow;
			this.inRowCell = inRowCell;
			this.rowHandle = rowHandle;
			this.column = column;
		}

		public bool InRow
		{
			get { return this.inRow; }
		}

		public bool InRowCell
		{
			get { return this.inRowCell; }
		}

		public int RowHandle
		{
			get { return this.rowHandle; }
		}

		public GridColumn Column
		{
			get { return this.column; }
		}
	}
}

namespace DevExpress.XtraGrid.Views.Grid
{
	public enum DrawFocusRectStyle
	{
		CellFocus,
		None
	}

	public class IndicatorObjectInfoArgs
	{
		private string displayText = string.Empty;
		private int imageIndex = -1;

		public bool IsRowIndicator
		{
			// This is always true in this stub. In DevExpress it is false for the indicator cell
			// beside the column headers, and this stub never raises that cell.
			get { return true; }
		}

		public string DisplayText
		{
			get { return this.displayText; }
			set { this.displayText = value == null ? string.Empty : value; }
		}

		public int ImageIndex
		{
			get { return this.imageIndex; }
			set { this.imageIndex = value; }
		}
	}

	public class RowIndicatorCustomDrawEventArgs : EventArgs
	{
		private int rowHandle;
		private IndicatorObjectInfoArgs info = new IndicatorObjectInfoArgs();

		internal RowIndicatorCustomDrawEventArgs(int rowHandle)
		{
			this.rowHandle = rowHandle;
		}

		public int RowHandle
		{
			get { return this.rowHandle; }
		}

		public IndicatorObjectInfoArgs Info
		{
			get { return this.info; }
		}
	}

	public delegate void RowIndicatorCustomDrawEventHandler(object sender, RowIndicatorCustomDrawEventArgs e);

	public class CustomRowCellEditEventArgs : EventArgs
	{
		private int rowHandle;
		private GridColumn column;
		private RepositoryItem repositoryItem;

		internal CustomRowCellEditEventArgs(int rowHandle, GridColumn column, RepositoryItem repositoryItem)
		{
			this.rowHandle = rowHandle;
			this.column = column;
			this.repositoryItem = repositoryItem;
		}

		public int RowHandle
		{
			get { return this.rowHandle; }
		}

		public GridColumn Column
		{
			get { return this.column; }
		}

		public RepositoryItem RepositoryItem
		{
			get { return this.repositoryItem; }
			set { this.repositoryItem = value; }
		}
	}

	public delegate void CustomRowCellEditEventHandler(object sender, CustomRowCellEditEventArgs e);

	public class GridOptionsBehavior
	{
		private GridView view;
		private bool editable = true;

		internal GridOptionsBehavior(GridView view)
		{
			this.view = view;
		}

		/// <summary>
		/// 是否可编辑（默认可编辑）。
		/// </summary>
		public bool Editable
		{
			get { return this.editable; }
			set { this.editable = value; this.view.OptionsChanged(false); }
		}
	}

	public class GridOptionsCustomization
	{
		private bool allowFilter = true;

		public bool AllowFilter
		{
			// This value is only stored, and headers never get filter buttons. DevExpress shows or
			// hides the filter button in each column header.
			get { return this.allowFilter; }
			set { this.allowFilter = value; }
		}
	}

	public class GridOptionsMenu
	{
		private bool enableColumnMenu = true;
		private bool enableFooterMenu = true;
		private bool enableGroupPanelMenu = true;

		public bool EnableColumnMenu
		{
			// This value is only stored, and right-clicking a header opens no menu. DevExpress
			// shows the column header context menu while it is true.
			get { return this.enableColumnMenu; }
			set { this.enableColumnMenu = value; }
		}

		public bool EnableFooterMenu
		{
			get { return this.enableFooterMenu; }
			set { this.enableFooterMenu = value; }
		}

		public bool EnableGroupPanelMenu
		{
			get { return this.enableGroupPanelMenu; }
			set { this.enableGroupPanelMenu = value; }
		}
	}

	public class GridOptionsNavigation
	{
		private bool enterMoveNextColumn;
		private bool useTabKey = true;

		/// <summary>
		/// 回车提交并移到下一个可编辑的列（行末则到下一行）。
		/// </summary>
		public bool EnterMoveNextColumn
		{
			get { return this.enterMoveNextColumn; }
			set { this.enterMoveNextColumn = value; }
		}

		public bool UseTabKey
		{
			get { return this.useTabKey; }
			set { this.useTabKey = value; }
		}
	}

	public class GridOptionsSelection
	{
		private GridView view;
		private bool multiSelect;

		internal GridOptionsSelection(GridView view)
		{
			this.view = view;
		}

		public bool MultiSelect
		{
			get { return this.multiSelect; }
			set { this.multiSelect = value; this.view.OptionsChanged(true); }
		}
	}

	public class GridOptionsView
	{
		private GridView view;
		private bool autoCalcPreviewLineCount;
		private bool columnAutoWidth = true;
		private bool showDetailButtons = true;
		private bool showFilterPanel = true;
		private bool showGroupPanel = true;
		private bool showIndicator = true;
		private bool showNewItemRow;

		internal GridOptionsView(GridView view)
		{
			this.view = view;
		}

		public bool AutoCalcPreviewLineCount
		{
			get { return this.autoCalcPreviewLineCount; }
			set { this.autoCalcPreviewLineCount = value; }
		}

		public bool ColumnAutoWidth
		{
			get { return this.columnAutoWidth; }
			set { this.columnAutoWidth = value; this.view.OptionsChanged(true); }
		}

		public bool ShowDetailButtons
		{
			get { return this.showDetailButtons; }
			set { this.showDetailButtons = value; }
		}

		public bool ShowFilterPanel
		{
			get { return this.showFilterPanel; }
			set { this.showFilterPanel = value; }
		}

		public bool ShowGroupPanel
		{
			// This value is only stored, and no group panel is drawn. DevExpress shows or hides
			// the group-by panel above the column headers.
			get { return this.showGroupPanel; }
			set { this.showGroupPanel = value; }
		}

		public bool ShowIndicator
		{
			get { return this.showIndicator; }
			set { this.showIndicator = value; this.view.OptionsChanged(true); }
		}

		/// <summary>
		/// 在末尾显示一行空白的新行；在其中编辑即开始一条新记录。
		/// </summary>
		public bool ShowNewItemRow
		{
			get { return this.showNewItemRow; }
			set { this.showNewItemRow = value; this.view.OptionsChanged(false); }
		}
	}

	/// <summary>
	/// 承载表格的 DataGridView（虚拟模式）：键盘与鼠标先交给 GridView 处理。
	/// </summary>
	internal class GridCanvas : DataGridView
	{
		internal GridView view;

		public GridCanvas()
		{
			this.VirtualMode = true;
			this.ReadOnly = true;
			this.AllowUserToAddRows = false;
			this.AllowUserToDeleteRows = false;
			this.AllowUserToResizeRows = false;
			this.AllowUserToOrderColumns = false;
			this.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			this.MultiSelect = false;
			this.StandardTab = true;
			this.BackgroundColor = SystemColors.Window;
			this.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
		}

		protected override bool IsInputKey(Keys keyData)
		{
			switch (keyData & Keys.KeyCode)
			{
				case Keys.Enter:
				case Keys.Escape:
				case Keys.Up:
				case Keys.Down:
				case Keys.Left:
				case Keys.Right:
				case Keys.PageUp:
				case Keys.PageDown:
				case Keys.Home:
				case Keys.End:
					return true;
				case Keys.Tab:
					return this.view != null && this.view.OptionsNavigation.UseTabKey;
			}
			return base.IsInputKey(keyData);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (this.view != null && this.view.GridKeyDown(e))
			{
				e.Handled = true;
				return;
			}
			base.OnKeyDown(e);
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			if (this.view != null && this.view.GridKeyPress(e.KeyChar))
			{
				e.Handled = true;
				return;
			}
			base.OnKeyPress(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (this.view == null || !this.view.GridMouseDown(e))
				base.OnMouseDown(e);
		}
	}

	/// <summary>
	/// 表格视图。
	/// </summary>
	public class GridView : BaseView
	{
		internal const int InvalidRowHandle = int.MinValue;

		private GridColumnCollection columns;
		private GridOptionsBehavior optionsBehavior;
		private GridOptionsCustomization optionsCustomization = new GridOptionsCustomization();
		private GridOptionsMenu optionsMenu = new GridOptionsMenu();
		private GridOptionsNavigation optionsNavigation = new GridOptionsNavigation();
		private GridOptionsSelection optionsSelection;
		private GridOptionsView optionsView;
		private StyleFormatConditionCollection formatConditions = new StyleFormatConditionCollection();
		private int indicatorWidth = -1;
		private int rowHeight = -1;
		private DrawFocusRectStyle focusRectStyle;
		private string viewCaption = string.Empty;
		private string groupPanelText = string.Empty;
		private DevExpress.XtraTab.TabHeaderLocation detailTabHeaderLocation;
		private RepositoryItemTextEdit defaultItem = new RepositoryItemTextEdit();

		private DataView baseView;
		private DataView view;
		private List<GridColumn> visible = new List<GridColumn>();
		private int focusedHandle = InvalidRowHandle;
		private GridColumn focusedColumn;
		private DataRowView editRow;
		private bool editRowIsNew;
		private bool rowModified;
		private Control editor;
		private RepositoryItem editorItem;
		private bool leaving;
		private int anchorHandle = InvalidRowHandle;
		private int downHandle = InvalidRowHandle;
		private GridColumn downColumn;
		private Font linkFont;

		public event EventHandler Click;
		public event EventHandler DoubleClick;
		public event MouseEventHandler MouseDown;
		public event KeyEventHandler KeyDown;
		public event FocusedRowChangedEventHandler FocusedRowChanged;
		public event FocusedColumnChangedEventHandler FocusedColumnChanged;
		public event RowIndicatorCustomDrawEventHandler CustomDrawRowIndicator;
		public event CustomRowCellEditEventHandler CustomRowCellEdit;
		public event ValidateRowEventHandler ValidateRow;
		public event InvalidRowExceptionEventHandler InvalidRowException;
		public event BaseContainerValidateEditorEventHandler ValidatingEditor;
		public event RowAllowEventHandler BeforeLeaveRow;
		public event InitNewRowEventHandler InitNewRow;

		public GridView()
		{
			this.columns = new GridColumnCollection(this);
			this.optionsBehavior = new GridOptionsBehavior(this);
			this.optionsSelection = new GridOptionsSelection(this);
			this.optionsView = new GridOptionsView(this);
		}

		#region 属性

		public GridColumnCollection Columns
		{
			get { return this.columns; }
		}

		public GridOptionsBehavior OptionsBehavior
		{
			get { return this.optionsBehavior; }
		}

		public GridOptionsCustomization OptionsCustomization
		{
			get { return this.optionsCustomization; }
		}

		public GridOptionsMenu OptionsMenu
		{
			get { return this.optionsMenu; }
		}

		public GridOptionsNavigation OptionsNavigation
		{
			get { return this.optionsNavigation; }
		}

		public GridOptionsSelection OptionsSelection
		{
			get { return this.optionsSelection; }
		}

		public GridOptionsView OptionsView
		{
			get { return this.optionsView; }
		}

		/// <summary>
		/// Conditions added here never change how cells are drawn. DevExpress applies each
		/// condition's appearance to the cells it matches.
		/// </summary>
		public StyleFormatConditionCollection FormatConditions
		{
			get { return this.formatConditions; }
		}

		public int IndicatorWidth
		{
			get { return this.indicatorWidth; }
			set
			{
				// Row indicator handlers set this while the grid paints, so only the width changes.
				this.indicatorWidth = value;
				GridCanvas canvas = this.Canvas;
				if (canvas != null && value > 0 && canvas.RowHeadersWidth != Math.Max(4, value))
					canvas.RowHeadersWidth = Math.Max(4, value);
			}
		}

		public int RowHeight
		{
			get { return this.rowHeight; }
			set { this.rowHeight = value; this.LayoutChanged(); }
		}

		public DrawFocusRectStyle FocusRectStyle
		{
			get { return this.focusRectStyle; }
			set { this.focusRectStyle = value; }
		}

		public string ViewCaption
		{
			get { return this.viewCaption; }
			set { this.viewCaption = value; }
		}

		public string GroupPanelText
		{
			get { return this.groupPanelText; }
			set { this.groupPanelText = value; }
		}

		public DevExpress.XtraTab.TabHeaderLocation DetailTabHeaderLocation
		{
			get { return this.detailTabHeaderLocation; }
			set { this.detailTabHeaderLocation = value; }
		}

		public bool Editable
		{
			get { return this.optionsBehavior.Editable; }
		}

		/// <summary>
		/// 各列过滤条件的合写（DataView.RowFilter 的写法）。
		/// </summary>
		public string RowFilter
		{
			get
			{
				string filter = string.Empty;
				foreach (GridColumn column in this.columns)
					if (column.FilterInfo != null && column.FilterInfo.filterString.Length > 0)
						filter += (filter.Length > 0 ? " AND " : string.Empty) + "(" + column.FilterInfo.filterString + ")";
				return filter;
			}
		}

		/// <summary>
		/// 行数：视图中的数据行（含正在新增的行），显示新行时再加上末尾的空白新行。
		/// </summary>
		public int RowCount
		{
			get { return this.view == null ? 0 : this.view.Count + (this.NewItemRowShown ? 1 : 0); }
		}

		public int FocusedRowHandle
		{
			get { return this.focusedHandle; }
			// Negative handles are ignored here, so GridControl.NewItemRowHandle cannot be
			// focused. DevExpress focuses the new item row for that handle and uses other negative
			// handles for group rows.
			set { this.MoveFocus(value, this.focusedColumn); }
		}

		public GridColumn FocusedColumn
		{
			get { return this.focusedColumn; }
			set { this.SetFocusedColumn(value); }
		}

		private GridCanvas Canvas
		{
			get { return this.grid == null ? null : this.grid.canvas; }
		}

		private bool Initializing
		{
			get { return this.grid == null || this.initCount > 0 || this.grid.initCount > 0; }
		}

		private bool NewItemRowShown
		{
			get { return this.view != null && this.optionsView.ShowNewItemRow && this.optionsBehavior.Editable; }
		}

		#endregion

		#region 行与单元格

		private bool IsDataRow(int rowHandle)
		{
			return this.view != null && rowHandle >= 0 && rowHandle < this.view.Count;
		}

		private bool IsNewItemRow(int rowHandle)
		{
			return this.NewItemRowShown && rowHandle == this.view.Count;
		}

		/// <summary>
		/// 行对象（DataRowView）；无效的行号返回 null。
		/// </summary>
		public object GetRow(int rowHandle)
		{
			return this.IsDataRow(rowHandle) ? this.view[rowHandle] : null;
		}

		public DataRow GetDataRow(int rowHandle)
		{
			return this.IsDataRow(rowHandle) ? this.view[rowHandle].Row : null;
		}

		public object GetRowCellValue(int rowHandle, GridColumn column)
		{
			if (column == null || !this.IsDataRow(rowHandle) || !this.view.Table.Columns.Contains(column.FieldName))
				return null;
			return this.view[rowHandle][column.FieldName];
		}

		/// <summary>
		/// 单元格的显示文本：按列的 DisplayFormat 格式化（LookUp 列显示对应的名称）。
		/// </summary>
		public string GetRowCellDisplayText(int rowHandle, GridColumn column)
		{
			if (column == null || !this.IsDataRow(rowHandle))
				return string.Empty;
			object value = this.GetRowCellValue(rowHandle, column);
			return column.ColumnEdit == null ? column.DisplayFormat.Format(value)
				: column.ColumnEdit.GetDisplayText(value, column.DisplayFormat);
		}

		public void SetRowCellValue(int rowHandle, GridColumn column, object value)
		{
			if (column != null)
				this.WriteCell(rowHandle, column, value);
		}

		/// <summary>
		/// 选中的行；单选时即焦点行。
		/// </summary>
		public int[] GetSelectedRows()
		{
			GridCanvas canvas = this.Canvas;
			if (this.optionsSelection.MultiSelect && canvas != null)
			{
				List<int> rows = new List<int>();
				foreach (DataGridViewRow row in canvas.SelectedRows)
					if (this.IsDataRow(row.Index))
						rows.Add(row.Index);
				rows.Sort();
				if (rows.Count > 0)
					return rows.ToArray();
			}
			return this.focusedHandle == InvalidRowHandle ? new int[0] : new int[] { this.focusedHandle };
		}

		/// <summary>
		/// 删除行（正在新增的行则取消）；无效的行号不做任何事。
		/// </summary>
		public void DeleteRow(int rowHandle)
		{
			if (!this.IsDataRow(rowHandle))
				return;
			if (this.editRow != null && this.view[rowHandle] == this.editRow)
			{
				this.CloseEditor(false);
				this.CancelRowEdit();
				return;
			}
			this.view[rowHandle].Delete();
		}

		/// <summary>
		/// 不做任何事：唯一的调用者（SJSC）只是为了绕开只有一行时导出出错，随后以 GridControl.NewItemRowHandle 删掉它。
		/// </summary>
		public void AddNewRow()
		{
		}

		public GridHitInfo CalcHitInfo(Point point)
		{
			GridCanvas canvas = this.Canvas;
			if (canvas == null)
				return new GridHitInfo(false, false, InvalidRowHandle, null);
			DataGridView.HitTestInfo hit = canvas.HitTest(point.X, point.Y);
			bool inRowCell = hit.Type == DataGridViewHitTestType.Cell && hit.RowIndex >= 0;
			bool inRow = inRowCell || (hit.Type == DataGridViewHitTestType.RowHeader && hit.RowIndex >= 0);
			GridColumn column = hit.ColumnIndex >= 0 && hit.ColumnIndex < this.visible.Count ? this.visible[hit.ColumnIndex] : null;
			return new GridHitInfo(inRow, inRowCell, inRow ? hit.RowIndex : InvalidRowHandle, column);
		}

		public DevExpress.XtraGrid.Export.BaseExportLink CreateExportLink(DevExpress.XtraExport.IExportProvider provider)
		{
			return new DevExpress.XtraGrid.Export.GridViewExportLink(this, provider);
		}

		/// <summary>
		/// 导出与打印用：可见列，以及数据行的值（或显示文本）。
		/// </summary>
		internal List<GridColumn> VisibleColumns
		{
			get { return new List<GridColumn>(this.visible); }
		}

		internal int DataRowCount
		{
			get { return this.view == null ? 0 : this.view.Count; }
		}

		private RepositoryItem CellItem(int rowHandle, GridColumn column)
		{
			RepositoryItem item = column.ColumnEdit;
			if (this.CustomRowCellEdit != null && this.IsDataRow(rowHandle))
			{
				CustomRowCellEditEventArgs e = new CustomRowCellEditEventArgs(rowHandle, column, item);
				this.CustomRowCellEdit(this, e);
				item = e.RepositoryItem;
			}
			return item == null ? this.defaultItem : item;
		}

		private bool CanEdit(int rowHandle, GridColumn column)
		{
			if (column == null || !this.optionsBehavior.Editable || column.IsReadOnly || this.view == null
				|| !this.view.Table.Columns.Contains(column.FieldName))
				return false;
			if (!this.IsDataRow(rowHandle) && !this.IsNewItemRow(rowHandle))
				return false;
			return !this.CellItem(rowHandle, column).ReadOnly;
		}

		private static object ConvertValue(object value, DataColumn column)
		{
			if (value == null || value == DBNull.Value)
				return DBNull.Value;
			if (column.DataType == typeof(string))
				return value.ToString();
			string text = value as string;
			if (text != null)
			{
				text = text.Trim();
				if (text.Length == 0)
					return DBNull.Value;
				TypeCode code = Type.GetTypeCode(column.DataType);
				if (code >= TypeCode.SByte && code <= TypeCode.Decimal)
					return Convert.ChangeType(decimal.Parse(text, NumberStyles.Any, CultureInfo.CurrentCulture), column.DataType);
			}
			return Convert.ChangeType(value, column.DataType, CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// 写单元格：焦点行的修改进入行编辑（离开该行时校验并提交），其他行直接写入。
		/// </summary>
		private void WriteCell(int rowHandle, GridColumn column, object value)
		{
			if (this.IsNewItemRow(rowHandle) && rowHandle == this.focusedHandle)
				this.BeginNewRow();
			if (!this.IsDataRow(rowHandle) || !this.view.Table.Columns.Contains(column.FieldName))
				return;
			DataColumn dataColumn = this.view.Table.Columns[column.FieldName];
			object converted = ConvertValue(value, dataColumn);
			if (rowHandle == this.focusedHandle)
			{
				if (this.editRow == null)
				{
					this.editRow = this.view[rowHandle];
					this.editRowIsNew = false;
					this.editRow.BeginEdit();
				}
				this.editRow[dataColumn.ColumnName] = converted;
				this.rowModified = true;
			}
			else
				this.view[rowHandle].Row[dataColumn] = converted;
			GridCanvas canvas = this.Canvas;
			if (canvas != null && rowHandle < canvas.RowCount)
				canvas.InvalidateRow(rowHandle);
		}

		private void BeginNewRow()
		{
			// The new record takes the place of the blank new-item row, which moves down by one.
			this.editRow = this.view.AddNew();
			this.editRowIsNew = true;
			this.rowModified = false;
			this.RefreshData();
			if (this.InitNewRow != null)
				this.InitNewRow(this, new InitNewRowEventArgs(this.focusedHandle));
		}

		private void CancelRowEdit()
		{
			if (this.editRow == null)
				return;
			DataRowView row = this.editRow;
			this.editRow = null;
			this.rowModified = false;
			this.editRowIsNew = false;
			row.CancelEdit();
			this.RefreshData();
		}

		/// <summary>
		/// 提交焦点行的修改：ValidateRow 不通过时引发 InvalidRowException 并询问用户，
		/// 选“是”留在本行继续修改，选“否”放弃本行的修改。返回能否离开本行。
		/// </summary>
		private bool CommitRow()
		{
			if (this.editRow == null)
				return true;
			if (this.editRowIsNew && !this.rowModified)
			{
				this.CancelRowEdit();
				return true;
			}
			ValidateRowEventArgs e = new ValidateRowEventArgs(this.focusedHandle);
			if (this.ValidateRow != null)
				this.ValidateRow(this, e);
			if (!e.Valid)
			{
				InvalidRowExceptionEventArgs ie = new InvalidRowExceptionEventArgs(e.ErrorText);
				if (this.InvalidRowException != null)
					this.InvalidRowException(this, ie);
				// Every invalid row gets this Yes/No box, and ie.ExceptionMode is never read.
				// DevExpress honours it instead: NoAction keeps the row without a message, Ignore
				// drops the changes, and ThrowException throws.
				if (MessageBox.Show(this.grid == null ? null : this.grid.FindForm(), ie.ErrorText, ie.WindowCaption,
					MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes)
					return false;
				this.CancelRowEdit();
				return true;
			}
			if (this.editRow == null)
				return true;
			DataRowView row = this.editRow;
			this.editRow = null;
			this.rowModified = false;
			this.editRowIsNew = false;
			row.EndEdit();
			this.RefreshData();
			return true;
		}

		#endregion

		#region 焦点

		private bool LeaveRow()
		{
			if (!this.CloseEditor(true) || !this.CommitRow())
				return false;
			if (this.focusedHandle == InvalidRowHandle || this.BeforeLeaveRow == null)
				return true;
			RowAllowEventArgs e = new RowAllowEventArgs(this.focusedHandle, true);
			this.BeforeLeaveRow(this, e);
			return e.Allow;
		}

		/// <summary>
		/// 移动焦点：先提交当前行（校验不通过或 BeforeLeaveRow 不允许则留在原处）。
		/// 超出末行的行号按末行处理，负数不做任何事。
		/// </summary>
		private bool MoveFocus(int rowHandle, GridColumn column)
		{
			if (this.leaving || this.RowCount == 0 || rowHandle < 0)
				return false;
			rowHandle = Math.Min(rowHandle, this.RowCount - 1);
			if (rowHandle != this.focusedHandle)
			{
				this.leaving = true;
				try
				{
					if (!this.LeaveRow())
						return false;
				}
				finally
				{
					this.leaving = false;
				}
				if (this.RowCount == 0)
					return false;
				this.ChangeFocusedRow(Math.Min(rowHandle, this.RowCount - 1));
			}
			return column == null || this.SetFocusedColumn(column);
		}

		private void ChangeFocusedRow(int rowHandle)
		{
			int prev = this.focusedHandle;
			this.focusedHandle = rowHandle;
			this.anchorHandle = rowHandle;
			this.SyncCurrentCell(true);
			if (this.FocusedRowChanged != null)
				this.FocusedRowChanged(this, new FocusedRowChangedEventArgs(prev, rowHandle));
		}

		private bool SetFocusedColumn(GridColumn column)
		{
			if (column == this.focusedColumn)
				return true;
			if (!this.CloseEditor(true))
				return false;
			this.focusedColumn = column;
			this.SyncCurrentCell(false);
			if (this.FocusedColumnChanged != null)
				this.FocusedColumnChanged(this, new FocusedColumnChangedEventArgs(column));
			return true;
		}

		private void SyncCurrentCell(bool select)
		{
			GridCanvas canvas = this.Canvas;
			if (canvas == null || this.Initializing)
				return;
			int columnIndex = this.visible.IndexOf(this.focusedColumn);
			if (columnIndex < 0 && this.visible.Count > 0)
				columnIndex = 0;
			if (this.focusedHandle >= 0 && this.focusedHandle < canvas.RowCount && columnIndex >= 0)
			{
				DataGridViewCell cell = canvas[columnIndex, this.focusedHandle];
				if (canvas.CurrentCell != cell)
					canvas.CurrentCell = cell;
				if (select || !this.optionsSelection.MultiSelect)
				{
					canvas.ClearSelection();
					canvas.Rows[this.focusedHandle].Selected = true;
				}
			}
			else if (canvas.CurrentCell != null)
				canvas.CurrentCell = null;
		}

		private void MoveNext()
		{
			int index = this.visible.IndexOf(this.focusedColumn);
			for (int i = index + 1; i < this.visible.Count; i++)
				if (this.CanEdit(this.focusedHandle, this.visible[i]) && this.CellItem(this.focusedHandle, this.visible[i]).HasEditor)
				{
					this.SetFocusedColumn(this.visible[i]);
					return;
				}
			int next = this.focusedHandle + 1;
			if (next >= this.RowCount)
				return;
			GridColumn first = null;
			foreach (GridColumn column in this.visible)
				if (this.CanEdit(next, column) && this.CellItem(next, column).HasEditor)
				{
					first = column;
					break;
				}
			this.MoveFocus(next, first);
		}

		#endregion

		#region 编辑器

		private void OpenEditor(char first)
		{
			GridCanvas canvas = this.Canvas;
			if (this.editor != null || canvas == null || !this.CanEdit(this.focusedHandle, this.focusedColumn))
				return;
			RepositoryItem item = this.CellItem(this.focusedHandle, this.focusedColumn);
			if (!item.HasEditor)
				return;
			if (this.IsNewItemRow(this.focusedHandle))
				this.BeginNewRow();
			Control control = item.GetEditor(this);
			this.editor = control;
			this.editorItem = item;
			control.Font = canvas.Font;
			if (control.Parent != canvas)
				canvas.Controls.Add(control);
			this.PlaceEditor();
			item.LoadEditor(control, this.GetRowCellValue(this.focusedHandle, this.focusedColumn));
			control.Visible = true;
			control.Focus();
			TextBox text = control as TextBox;
			ComboBox combo = control as ComboBox;
			if (text != null)
				text.SelectAll();
			else if (combo.DropDownStyle == ComboBoxStyle.DropDown)
				combo.SelectAll();
			if (first == '\0' || (text == null && combo.DropDownStyle != ComboBoxStyle.DropDown))
				return;
			// The typed key replaces the cell text, after the item's KeyPress handlers have seen it.
			KeyPressEventArgs e = new KeyPressEventArgs(first);
			item.RaiseKeyPress(control, e);
			if (e.Handled)
				return;
			control.Text = first.ToString();
			if (text != null)
				text.SelectionStart = 1;
			else
				combo.SelectionStart = 1;
		}

		private void OpenEditorLater()
		{
			if (this.editor == null)
				this.OpenEditor('\0');
		}

		private void PlaceEditor()
		{
			GridCanvas canvas = this.Canvas;
			if (this.editor == null || canvas == null)
				return;
			int columnIndex = this.visible.IndexOf(this.focusedColumn);
			if (columnIndex < 0 || this.focusedHandle < 0 || this.focusedHandle >= canvas.RowCount)
				return;
			Rectangle bounds = canvas.GetCellDisplayRectangle(columnIndex, this.focusedHandle, false);
			if (bounds.Width > 0 && bounds.Height > 0)
				this.editor.Bounds = bounds;
		}

		/// <summary>
		/// 提交编辑器的值：用户改过才经 ValidatingEditor 校验后写入；不通过则显示错误并留在编辑器中。
		/// </summary>
		private bool PostEditor()
		{
			if (this.editor == null)
				return true;
			EditorState state = RepositoryItem.StateOf(this.editor);
			if (!state.modified)
				return true;
			object value = this.editorItem.GetEditorValue(this.editor);
			BaseContainerValidateEditorEventArgs e = new BaseContainerValidateEditorEventArgs(value == null ? string.Empty : value);
			if (this.ValidatingEditor != null)
				this.ValidatingEditor(this, e);
			if (e.Valid)
			{
				try
				{
					this.WriteCell(this.focusedHandle, this.focusedColumn, e.Value);
				}
				catch (Exception ex)
				{
					if (!(ex is FormatException || ex is InvalidCastException || ex is OverflowException || ex is ArgumentException))
						throw;
					e.Valid = false;
					e.ErrorText = ex.Message;
				}
			}
			if (!e.Valid)
			{
				state.SetError(this.editor, e.ErrorText.Length > 0 ? e.ErrorText : "Invalid value");
				this.editor.Focus();
				return false;
			}
			state.modified = false;
			return true;
		}

		private bool CloseEditor(bool post)
		{
			if (this.editor == null)
				return true;
			if (post && !this.PostEditor())
				return false;
			Control control = this.editor;
			this.editor = null;
			this.editorItem = null;
			bool hadFocus = control.ContainsFocus;
			ComboBox combo = control as ComboBox;
			if (combo != null && combo.DroppedDown)
				combo.DroppedDown = false;
			RepositoryItem.StateOf(control).SetError(control, string.Empty);
			control.Visible = false;
			GridCanvas canvas = this.Canvas;
			if (hadFocus && canvas != null && canvas.CanFocus)
				canvas.Focus();
			return true;
		}

		internal void EditorKeyDown(Control control, KeyEventArgs e)
		{
			if (control != this.editor)
				return;
			ComboBox combo = control as ComboBox;
			switch (e.KeyCode)
			{
				case Keys.Enter:
					e.Handled = true;
					if (this.CloseEditor(true) && this.optionsNavigation.EnterMoveNextColumn)
						this.MoveNext();
					break;
				case Keys.Escape:
					if (combo != null && combo.DroppedDown)
						return;
					e.Handled = true;
					this.CloseEditor(false);
					break;
				case Keys.Up:
				case Keys.Down:
					e.Handled = true;
					int target = this.focusedHandle + (e.KeyCode == Keys.Up ? -1 : 1);
					if (target >= 0 && target < this.RowCount)
						this.MoveFocus(target, this.focusedColumn);
					else
						this.CloseEditor(true);
					break;
				case Keys.Tab:
					if (!this.optionsNavigation.UseTabKey)
						return;
					e.Handled = true;
					if (this.CloseEditor(true))
						this.MoveNext();
					break;
			}
		}

		#endregion

		#region 数据源与布局

		internal override void Attach(GridControl gridControl)
		{
			if (this.grid == gridControl)
				return;
			this.grid = gridControl;
			GridCanvas canvas = gridControl.canvas;
			canvas.view = this;
			canvas.CellValueNeeded += new DataGridViewCellValueEventHandler(this.CanvasCellValueNeeded);
			canvas.CellFormatting += new DataGridViewCellFormattingEventHandler(this.CanvasCellFormatting);
			canvas.CellPainting += new DataGridViewCellPaintingEventHandler(this.CanvasCellPainting);
			canvas.Click += new EventHandler(this.CanvasClick);
			canvas.DoubleClick += new EventHandler(this.CanvasDoubleClick);
			canvas.Scroll += new ScrollEventHandler(this.CanvasScroll);
			canvas.ColumnWidthChanged += new DataGridViewColumnEventHandler(this.CanvasColumnWidthChanged);
			this.LayoutChanged();
		}

		internal override void SetDataSource(object dataSource)
		{
			this.CloseEditor(false);
			this.CancelRowEdit();
			if (this.baseView != null)
				this.baseView.ListChanged -= new ListChangedEventHandler(this.BaseViewListChanged);
			if (this.view != null)
				this.view.ListChanged -= new ListChangedEventHandler(this.ViewListChanged);
			// A table is read through its DefaultView, so a Sort set there orders the grid too
			// when no column is sorted.
			DataTable table = dataSource as DataTable;
			this.baseView = table != null ? table.DefaultView : dataSource as DataView;
			this.view = this.baseView == null ? null : new DataView(this.baseView.Table);
			if (this.view != null)
			{
				this.ApplySortFilterCore();
				this.view.ListChanged += new ListChangedEventHandler(this.ViewListChanged);
				this.baseView.ListChanged += new ListChangedEventHandler(this.BaseViewListChanged);
			}
			this.focusedHandle = InvalidRowHandle;
			this.RefreshData();
		}

		internal void ApplySortFilter()
		{
			if (this.view == null)
				return;
			if (!this.CloseEditor(true))
				this.CloseEditor(false);
			this.ApplySortFilterCore();
			this.RefreshData();
		}

		private void ApplySortFilterCore()
		{
			List<GridColumn> sorted = new List<GridColumn>();
			foreach (GridColumn column in this.columns)
				if (column.SortOrder != ColumnSortOrder.None && this.view.Table.Columns.Contains(column.FieldName))
					sorted.Add(column);
			// Columns with a SortIndex come first, in its order; the others follow as listed.
			List<GridColumn> ordered = new List<GridColumn>();
			foreach (GridColumn column in sorted)
				if (column.SortIndex >= 0)
					ordered.Add(column);
			ordered.Sort(delegate(GridColumn a, GridColumn b) { return a.SortIndex.CompareTo(b.SortIndex); });
			foreach (GridColumn column in sorted)
				if (column.SortIndex < 0)
					ordered.Add(column);
			string sort = string.Empty;
			foreach (GridColumn column in ordered)
				sort += (sort.Length > 0 ? ", " : string.Empty) + "[" + column.FieldName + "]"
					+ (column.SortOrder == ColumnSortOrder.Descending ? " DESC" : " ASC");
			if (sort.Length == 0)
				sort = this.baseView.Sort;
			string filter = this.RowFilter;
			if (this.baseView.RowFilter.Length > 0)
				filter = filter.Length == 0 ? this.baseView.RowFilter : "(" + this.baseView.RowFilter + ") AND " + filter;
			if (this.view.Sort != sort)
				this.view.Sort = sort;
			if (this.view.RowFilter != filter)
				this.view.RowFilter = filter;
		}

		private void BaseViewListChanged(object sender, ListChangedEventArgs e)
		{
			if (e.ListChangedType == ListChangedType.Reset && this.view != null)
			{
				this.ApplySortFilterCore();
				this.RefreshData();
			}
		}

		private void ViewListChanged(object sender, ListChangedEventArgs e)
		{
			GridCanvas canvas = this.Canvas;
			if (e.ListChangedType == ListChangedType.ItemChanged && canvas != null && e.NewIndex >= 0
				&& e.NewIndex < canvas.RowCount)
				canvas.InvalidateRow(e.NewIndex);
			else
				this.RefreshData();
		}

		internal void OptionsChanged(bool layout)
		{
			if (!this.optionsBehavior.Editable)
				this.CloseEditor(false);
			if (layout)
				this.LayoutChanged();
			else
				this.RefreshData();
		}

		/// <summary>
		/// 重建显示的列（按 VisibleIndex，-1 的列隐藏）。
		/// </summary>
		public override void LayoutChanged()
		{
			GridCanvas canvas = this.Canvas;
			if (canvas == null || this.Initializing)
				return;
			if (!this.CloseEditor(true))
				this.CloseEditor(false);
			List<GridColumn> shown = new List<GridColumn>();
			foreach (GridColumn column in this.columns)
				if (column.VisibleIndex >= 0)
					shown.Add(column);
			// A stable sort by VisibleIndex keeps the listed order for equal indexes.
			this.visible = new List<GridColumn>();
			for (int index = 0; shown.Count > 0; index++)
				for (int i = 0; i < shown.Count; i++)
					if (shown[i].VisibleIndex <= index)
					{
						this.visible.Add(shown[i]);
						shown.RemoveAt(i--);
					}
			canvas.RowCount = 0;
			canvas.Columns.Clear();
			canvas.MultiSelect = this.optionsSelection.MultiSelect;
			canvas.RowHeadersVisible = this.optionsView.ShowIndicator;
			if (this.indicatorWidth > 0)
				canvas.RowHeadersWidth = Math.Max(4, this.indicatorWidth);
			if (this.rowHeight > 0)
				canvas.RowTemplate.Height = this.rowHeight;
			canvas.AutoSizeColumnsMode = this.optionsView.ColumnAutoWidth ? DataGridViewAutoSizeColumnsMode.Fill
				: DataGridViewAutoSizeColumnsMode.None;
			foreach (GridColumn column in this.visible)
			{
				DataGridViewTextBoxColumn cell = new DataGridViewTextBoxColumn();
				cell.HeaderText = column.Caption;
				cell.SortMode = DataGridViewColumnSortMode.NotSortable;
				cell.MinimumWidth = Math.Max(2, column.MinWidth);
				cell.Width = Math.Max(cell.MinimumWidth, column.Width);
				cell.FillWeight = Math.Max(1, Math.Min(1000, column.Width));
				canvas.Columns.Add(cell);
			}
			if (this.focusedColumn == null || this.visible.IndexOf(this.focusedColumn) < 0)
				this.focusedColumn = this.visible.Count > 0 ? this.visible[0] : null;
			this.RefreshData();
		}

		internal override void RefreshData()
		{
			GridCanvas canvas = this.Canvas;
			if (canvas == null || this.Initializing)
				return;
			// The row being edited may have gone with a change made by code (Rows.RemoveAt, Clear).
			if (this.editRow != null && (this.editRowIsNew ? this.view.Count == 0 || this.view[this.view.Count - 1] != this.editRow
				: this.editRow.Row.RowState == DataRowState.Detached))
			{
				DataRowView lost = this.editRow;
				this.editRow = null;
				this.rowModified = false;
				this.CloseEditor(false);
				if (this.editRowIsNew)
					lost.CancelEdit();
				this.editRowIsNew = false;
			}
			int count = canvas.Columns.Count == 0 ? 0 : this.RowCount;
			if (canvas.RowCount != count)
				canvas.RowCount = count;
			int rowHandle = this.focusedHandle;
			if (this.RowCount == 0)
				rowHandle = InvalidRowHandle;
			else if (rowHandle < 0)
				rowHandle = 0;
			else if (rowHandle >= this.RowCount)
				rowHandle = this.RowCount - 1;
			if (this.editor != null && rowHandle != this.focusedHandle)
				this.CloseEditor(false);
			if (rowHandle != this.focusedHandle)
				this.ChangeFocusedRow(rowHandle);
			else
				this.SyncCurrentCell(false);
			this.PlaceEditor();
			canvas.Invalidate();
		}

		internal override void GridLeave()
		{
			this.CloseEditor(true);
		}

		#endregion

		#region 表格事件

		internal bool GridKeyDown(KeyEventArgs e)
		{
			if (this.KeyDown != null)
				this.KeyDown(this, e);
			if (e.Handled)
				return true;
			GridCanvas canvas = this.Canvas;
			int page = Math.Max(1, canvas.DisplayedRowCount(false));
			int columnIndex = this.visible.IndexOf(this.focusedColumn);
			switch (e.KeyCode)
			{
				case Keys.Up:
					this.MoveFocus(this.focusedHandle - 1, null);
					break;
				case Keys.Down:
					this.MoveFocus(this.focusedHandle + 1, null);
					break;
				case Keys.PageUp:
					this.MoveFocus(Math.Max(0, this.focusedHandle - page), null);
					break;
				case Keys.PageDown:
					this.MoveFocus(this.focusedHandle + page, null);
					break;
				case Keys.Home:
					this.MoveFocus(0, null);
					break;
				case Keys.End:
					this.MoveFocus(this.RowCount - 1, null);
					break;
				case Keys.Left:
					if (columnIndex > 0)
						this.SetFocusedColumn(this.visible[columnIndex - 1]);
					break;
				case Keys.Right:
					if (columnIndex >= 0 && columnIndex < this.visible.Count - 1)
						this.SetFocusedColumn(this.visible[columnIndex + 1]);
					break;
				case Keys.Enter:
				case Keys.F2:
					if (this.CanEdit(this.focusedHandle, this.focusedColumn))
						this.OpenEditor('\0');
					else if (e.KeyCode == Keys.Enter && this.optionsNavigation.EnterMoveNextColumn)
						this.MoveNext();
					break;
				case Keys.Tab:
					this.MoveNext();
					break;
				case Keys.Escape:
					this.CancelRowEdit();
					break;
				default:
					return false;
			}
			return true;
		}

		internal bool GridKeyPress(char key)
		{
			if (char.IsControl(key) || this.editor != null || !this.CanEdit(this.focusedHandle, this.focusedColumn))
				return false;
			this.OpenEditor(key);
			return true;
		}

		internal bool GridMouseDown(MouseEventArgs e)
		{
			GridCanvas canvas = this.Canvas;
			DataGridView.HitTestInfo hit = canvas.HitTest(e.X, e.Y);
			bool inRow = hit.RowIndex >= 0
				&& (hit.Type == DataGridViewHitTestType.Cell || hit.Type == DataGridViewHitTestType.RowHeader);
			this.downHandle = InvalidRowHandle;
			this.downColumn = null;
			if (inRow)
			{
				GridColumn column = hit.ColumnIndex >= 0 && hit.ColumnIndex < this.visible.Count ? this.visible[hit.ColumnIndex] : null;
				Keys modifiers = Control.ModifierKeys & (Keys.Control | Keys.Shift);
				bool multi = this.optionsSelection.MultiSelect && modifiers != Keys.None;
				int[] kept = multi ? this.GetSelectedRows() : null;
				int anchor = this.anchorHandle;
				if (this.editor == null && !canvas.Focused)
					canvas.Focus();
				if (this.MoveFocus(hit.RowIndex, column) && this.focusedHandle == hit.RowIndex)
				{
					if (multi)
						this.SelectMore(kept, anchor, modifiers == Keys.Shift);
					if (e.Button == MouseButtons.Left && column != null)
					{
						this.downHandle = this.focusedHandle;
						this.downColumn = column;
						if (this.CanEdit(this.focusedHandle, column) && this.focusedColumn == column)
						{
							RepositoryItemCheckEdit check = this.CellItem(this.focusedHandle, column) as RepositoryItemCheckEdit;
							if (check != null)
								this.WriteCell(this.focusedHandle, column, check.IsChecked(this.GetRowCellValue(this.focusedHandle, column))
									? check.ValueUnchecked : check.ValueChecked);
							else if (this.CellItem(this.focusedHandle, column).HasEditor)
								canvas.BeginInvoke(new MethodInvoker(this.OpenEditorLater));
						}
					}
				}
			}
			if (this.MouseDown != null)
				this.MouseDown(this, e);
			return inRow;
		}

		private void SelectMore(int[] kept, int anchor, bool range)
		{
			GridCanvas canvas = this.Canvas;
			if (range && this.IsDataRow(anchor))
			{
				canvas.ClearSelection();
				for (int i = Math.Min(anchor, this.focusedHandle); i <= Math.Max(anchor, this.focusedHandle); i++)
					canvas.Rows[i].Selected = true;
				this.anchorHandle = anchor;
				return;
			}
			bool wasSelected = false;
			foreach (int row in kept)
			{
				if (row == this.focusedHandle)
					wasSelected = true;
				else if (row < canvas.RowCount)
					canvas.Rows[row].Selected = true;
			}
			canvas.Rows[this.focusedHandle].Selected = !wasSelected;
		}

		private RepositoryItem LinkAtMouseDown()
		{
			if (this.downColumn == null || !this.IsDataRow(this.downHandle))
				return null;
			RepositoryItem item = this.CellItem(this.downHandle, this.downColumn);
			return item is RepositoryItemHyperLinkEdit ? item : null;
		}

		private void CanvasClick(object sender, EventArgs e)
		{
			RepositoryItem link = this.LinkAtMouseDown();
			if (link != null)
				link.RaiseClick(link);
			if (this.Click != null)
				this.Click(this, e);
		}

		private void CanvasDoubleClick(object sender, EventArgs e)
		{
			RepositoryItem link = this.LinkAtMouseDown();
			if (link != null)
				link.RaiseDoubleClick(link);
			if (this.DoubleClick != null)
				this.DoubleClick(this, e);
		}

		private void CanvasScroll(object sender, ScrollEventArgs e)
		{
			this.PlaceEditor();
		}

		private void CanvasColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
		{
			this.PlaceEditor();
		}

		private void CanvasCellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
		{
			if (e.ColumnIndex < 0 || e.ColumnIndex >= this.visible.Count || !this.IsDataRow(e.RowIndex))
			{
				e.Value = string.Empty;
				return;
			}
			GridColumn column = this.visible[e.ColumnIndex];
			e.Value = this.CellItem(e.RowIndex, column).GetDisplayText(this.GetRowCellValue(e.RowIndex, column), column.DisplayFormat);
		}

		private void CanvasCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			if (e.ColumnIndex < 0 || e.ColumnIndex >= this.visible.Count || !this.IsDataRow(e.RowIndex)
				|| !(this.CellItem(e.RowIndex, this.visible[e.ColumnIndex]) is RepositoryItemHyperLinkEdit))
				return;
			if (this.linkFont == null || !this.linkFont.FontFamily.Equals(e.CellStyle.Font.FontFamily))
				this.linkFont = new Font(e.CellStyle.Font, FontStyle.Underline);
			e.CellStyle.Font = this.linkFont;
			e.CellStyle.ForeColor = Color.Blue;
		}

		private void CanvasCellPainting(object sender, DataGridViewCellPaintingEventArgs e)
		{
			if (e.ColumnIndex != -1 || e.RowIndex < 0 || this.CustomDrawRowIndicator == null || !this.IsDataRow(e.RowIndex))
				return;
			RowIndicatorCustomDrawEventArgs args = new RowIndicatorCustomDrawEventArgs(e.RowIndex);
			this.CustomDrawRowIndicator(this, args);
			if (args.Info.DisplayText.Length == 0)
				return;
			e.Paint(e.CellBounds, DataGridViewPaintParts.Background | DataGridViewPaintParts.Border);
			TextRenderer.DrawText(e.Graphics, args.Info.DisplayText, e.CellStyle.Font, e.CellBounds, e.CellStyle.ForeColor,
				TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
			e.Handled = true;
		}

		#endregion
	}
}
