/*
 * Wraps a bound data source and data member in a CustomDataController and keeps the state a grid
 * needs around it: current row, selected row handles, editing mode, group sort info and summary
 * collections. Each change of source or member rebuilds the controller, unless BeginInit/EndInit
 * has deferred it. The rebuild reloads columns and the total summary, clears the selection and
 * raises DataSourceChanged. The controller's own events are re-raised as this class's public
 * events. Selection changes reach subclasses through OnSelectionChanged, which gets either one row
 * handle or InvalidRow for a change that covers many rows.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.ComponentModel;
using System.Collections;

namespace DevExpress.Data
{
	public class DataManager : ISupportInitialize, IDisposable
    {
        /// <summary>
        /// Sentinel row handle. It is passed to OnSelectionChanged for changes that cover many
        /// rows, marks removed rows in UpdateSelection, and ends the parent walk in
        /// GetNormalizedSelectedRows.
        /// </summary>
        const int InvalidRow = -999999;
        CustomDataController dataController = null;
        protected object fDataSource = null;
        protected string fDataMember = null;
        protected bool fEditingMode = false;
        protected bool fSaveExpandedGroups = false;
        protected bool fControlDataSource = true;
        /// <summary>
        /// Selected row handles are the keys and every value is null; only membership matters, so
        /// enumeration order is unspecified.
        /// </summary>
        protected Hashtable fSelectedRows = new System.Collections.Hashtable();

        /// <summary>
        /// A controller is built right away, so DataController is never null after construction.
        /// With a null DataSource the view is null and null is not an IList, so a
        /// DataViewDataController with a null source is created.
        /// </summary>
        public DataManager()
        {
            lockSelect = 0;
            lockInitialize = 0;
            dataController = null;
            CreateDataController();
        }
        public virtual void ForceRefresh() { }
        /// <summary>
        /// The controller is destroyed before the summaries are cleared. This is harmless because
        /// the summary setters call DataController only when the new value is non-null.
        /// </summary>
        public virtual void Dispose()
        {
            DestroyDataController();
            TotalSummary = null;
            GroupSummary = null;
        }
        public virtual IList GetChildDataView(int rowHandle, int relationIndex) { return null; }
        public virtual bool ControlDataSource
        {
            get { return fControlDataSource; }
            set { fControlDataSource = value; }
        }
        int lockInitialize = 0;
        public virtual void BeginInit() { lockInitialize++; }
        /// <summary>
        /// Nested BeginInit/EndInit pairs defer the rebuild until the outermost EndInit brings the
        /// counter back to zero.
        /// </summary>
        public virtual void EndInit()
        {
            if (--lockInitialize == 0) OnDataSourceChanged();
        }
        public virtual bool IsInitializing { get { return lockInitialize != 0; } }
        public void SetEditingMode() { fEditingMode = true; }
        public virtual bool IsEditingMode { get { return fEditingMode; } }
        public bool SaveExpandedGroups
        {
            get { return fSaveExpandedGroups; }
            set { fSaveExpandedGroups = value; }
        }
        /// <summary>
        /// The finally block makes EndSort run even if ForceRefresh throws, so the controller is
        /// never left inside an unfinished sort.
        /// </summary>
        public virtual void Refresh()
        {
            DataController.BeginSort();
            try
            {
                ForceRefresh();
            }
            finally
            {
                DataController.EndSort();
            }
        }
        public virtual void BeginEdit()
        {
            // Editing mode stays on until the current row changes; the CurrentRow setter is the
            // only place that clears it.
            if (this.IsEditingMode) return;
            fEditingMode = true;
        }
        public virtual void CancelEdit() { }
        public virtual void EndEdit() { }
        public virtual object DataSource
        {
            get { return fDataSource; }
            set
            {
                // This is a reference comparison on object, so assigning the same instance again
                // does not rebuild the controller.
                if (this.DataSource == value) return;
                fDataSource = value;
                // Outside BeginInit/EndInit, setting DataSource and then DataMember rebuilds the
                // controller twice.
                OnDataSourceChanged();
            }
        }
        public virtual string DataMember
        {
            get { return fDataMember; }
            set
            {
                if (this.DataMember == value) return;
                fDataMember = value;
                OnDataSourceChanged();
            }
        }
        public virtual bool CanSelect(int rowHandle)
        {
            // The new-item row and handles the controller rejects can never enter the selection.
            return (!DataController.IsNewRow(rowHandle)) && (DataController.IsValidRowHandle(rowHandle));
        }
        public virtual void AddSelected(int rowHandle)
        {
            if (!CanSelect(rowHandle)) return;
            // This check is required because InternalSelectRow uses Hashtable.Add, which throws on
            // a duplicate key.
            if (IsRowSelected(rowHandle)) return;
            InternalSelectRow(rowHandle);
            OnSelectionChanged(rowHandle, true);
        }
        public virtual void RemoveSelected(int rowHandle)
        {
            // Unlike AddSelected there is no CanSelect test, so any handle already in the set can
            // be removed.
            if (!IsRowSelected(rowHandle)) return;
            SelectedRows.Remove(rowHandle);
            OnSelectionChanged(rowHandle, false);
        }
        public virtual bool UpdateCurrentPosition(int rowHandle) { return false; }
        public class ReverseComparer : IComparer
        {
            /// <summary>
            /// The arguments are swapped to give descending order, e.g. {-1, -4, -2} sorts to {-1,
            /// -2, -4}.
            /// </summary>
            int IComparer.Compare(object a, object b) { return System.Collections.Comparer.Default.Compare(b, a); }
        }
        public virtual void SelectAll()
        {
            // Clearing first keeps the Add calls below from hitting existing keys. Rows are added
            // without CanSelect checks and without per-row notifications.
            SelectedRows.Clear();
            if (DataController.GroupRows != null)
            {
                int a = DataController.GroupRows.Count;
                for (int i = 0; i < a; i++)
                    InternalSelectRow(DataController.GroupIndex2RowHandle(i));
            }
            int b = DataController.RealDataRowCount;
            for (int i = 0; i < b; i++)
                InternalSelectRow(i);
            // One InvalidRow notification replaces a notification for each added row.
            this.OnSelectionChanged(InvalidRow, true);
        }
        public virtual int[] GetSelectedRows()
        {
            // Returns null rather than an empty array when nothing is selected, so callers must
            // test for null. Otherwise the order follows Hashtable enumeration.
            if (SelectedRowsCount == 0) return null;
            int[] res = new int[SelectedRowsCount];
            int npos = 0;
            foreach (DictionaryEntry item in SelectedRows)
            {
                res[npos++] = (int)item.Key;
            }
            return res;
        }
        public virtual int[] GetNormalizedSelectedRows()
        {
            int i = 0;
            int[] selectedRows = GetSelectedRows();
            // With no selection, the current row stands in if it is valid; otherwise the result is
            // an empty array, never null.
            if (selectedRows == null || selectedRows.Length == 0)
            {
                if (!DataController.IsValidRowHandle(this.CurrentRow)) return new int[] { };
                selectedRows = new int[] { CurrentRow };
            }
            // Outside group mode the result is simply the selected handles in ascending order.
            if (!DataController.IsGroupMode)
            {
                Array.Sort(selectedRows);
                return selectedRows;
            }
            // In group mode each selection is reduced to its outermost group row. The Hashtable
            // removes duplicates, so several rows under one top group give that group once.
            Hashtable sort = new Hashtable();
            for (i = 0; i < selectedRows.Length; i++)
            {
                int rowHandle = (int)selectedRows[i];
                // A data row is first replaced by its parent group, so the walk below starts from
                // a group row.
                if (!DataController.IsGroupRow(rowHandle))
                    rowHandle = DataController.GetParentRowHandle(rowHandle);
                if (DataController.IsGroupRow(rowHandle))
                {
                    int parent = rowHandle;
                    while (true)
                    {
                        int par = DataController.GetParentRowHandle(parent);
                        // The walk climbs parents until the controller answers InvalidRow or 0,
                        // keeping the last handle reached.
                        if (par == InvalidRow || par == 0) break;
                        parent = par;
                    }
                    // A top handle is kept only if it is still a group row.
                    if (DataController.IsGroupRow(parent))
                        sort[parent] = 1;
                }
            }
            int[] retval = new int[sort.Count];
            i = 0;
            foreach (DictionaryEntry item in sort)
            {
                retval[i++] = (int)item.Key;
            }
            // Top-level groups come back in descending handle order.
            Array.Sort(retval, new ReverseComparer());
            return retval;
        }
        /// <summary>
        /// Decrements the lock without the EndSelection notification, so a cancelled batch reports
        /// no change.
        /// </summary>
        public virtual void CancelSelection() { lockSelect--; }
        int lockSelect = 0;
        public virtual bool IsSelectionLocked { get { return lockSelect != 0; } }
        public virtual void BeginSelection() { lockSelect++; }
        public virtual void EndSelection()
        {
            // Only the outermost EndSelection reports, once, with InvalidRow.
            if (--lockSelect == 0)
            {
                OnSelectionChanged(InvalidRow, true);
            }
        }
        public virtual int SelectedRowsCount { get { return SelectedRows.Count; } }
        public virtual void ClearSelectionByRow()
        {
            int[] rows = GetSelectedRows();
            if (rows == null) return;
            // Goes through RemoveSelected, so each removed row gets its own
            // OnSelectionChanged(row, false).
            for (int i = rows.Length - 1; i >= 0; i--)
                RemoveSelected(rows[i]);

        }
        public virtual void ClearSelection()
        {
            if (this.SelectedRows.Count == 0) return;
            // A single selected row is cleared through the per-row path, so the notification
            // carries its real handle.
            if (this.SelectedRows.Count == 1)
            {
                ClearSelectionByRow();
                return;
            }
            
            // Several rows are dropped at once with a single InvalidRow notification.
            SelectedRows.Clear();
            this.OnSelectionChanged(InvalidRow, false);
        }
        public virtual bool IsRowSelected(int rowHandle) { return SelectedRows.ContainsKey(rowHandle); }        
        public virtual CustomDataController DataController { get { return dataController; } }
        public virtual int CurrentRow
        {
            get { return fCurrentRowHandle; }
            set
            {
                // Assigning the same row does nothing. A real change ends editing mode and raises
                // CurrentChanged through DoSetCurrentRow.
                if (fCurrentRowHandle != value)
                {
                    fEditingMode = false;
                    DoSetCurrentRow(value);
                }
            }
        }
        public virtual PropertyDescriptorCollection DataSourceItemProperties { get { return null; } }
        /// <summary>
        /// Sets the row without raising CurrentChanged and without touching editing mode.
        /// </summary>
        public virtual void InternalSetCurrentRow(int value)
        {
            fCurrentRowHandle = value;
        }
        public virtual void AddNewRow(bool immediateAdd) { }
        public virtual bool ShowNewItemRow { get { return false; } set { } }
        protected virtual void OnSelectionChanged(int rowHandle, bool added) { }
        protected int fCurrentRowHandle = 0;
        protected virtual void DoSetCurrentRow(int value)
        {
            InternalSetCurrentRow(value);
            RaiseCurrentChanged();
        }
        protected virtual Hashtable SelectedRows { get { return fSelectedRows; } }
        /// <summary>
        /// Both halves return early while initializing. EndInit calls this again once the counter
        /// reaches zero.
        /// </summary>
        internal void OnDataSourceChanged()
        {
            if (IsInitializing) return;
            OnDataSourceChangeStart();
            OnDataSourceChangeEnd();
        }
        internal void OnDataSourceChangeStart()
        {
            if (IsInitializing) return;
            // The current row is reset directly, so no CurrentChanged is raised for this reset.
            this.fCurrentRowHandle = 0;
            CreateDataController();
        }
        internal void OnDataSourceChangeEnd()
        {
            if (IsInitializing) return;
            // This runs on the controller just built by OnDataSourceChangeStart. ClearSelection
            // drops handles that referred to the old source.
            DataController.ReloadColumns();
            DataController.CalcTotalSummary();
            ClearSelection();
            RaiseDataSourceChanged();
        }
        protected virtual void UpdateDataControllerDataSource()
        {
            // Recomputes the view from the current source and member. Only a DataView-based
            // controller takes the new view; a list controller keeps its source.
            DataView view = GetValidDataView(this.DataSource, this.DataMember);
            if (this.dataController is DataViewDataController)
            {
                dataController.DataSource = view;
            }
        }
        protected virtual void DestroyDataController()
        {
            // Events are detached before Dispose so the old controller cannot call back into this
            // manager.
            RemoveControllerEvents();
            if (this.dataController != null) this.dataController.Dispose();
            this.dataController = null;
        }
        protected virtual void CreateDataController()
        {
            DestroyDataController();
            DataView view = GetValidDataView(this.DataSource, this.DataMember);
            object realSource = ExtractRealSource(this.DataSource, this.DataMember);
            // The list controller is used only when the source resolves to an IList and no
            // DataView can be derived. For example, an ArrayList gives a list controller, while a
            // DataTable gives its DefaultView and a DataView controller. Everything else,
            // including null, gets a DataView controller.
            if (realSource is IList && view == null)
            {
                this.dataController = new ListDataContoller(this);
                this.dataController.DataSource = realSource;
            }
            else
            {
                this.dataController = new DataViewDataController(this);
                this.dataController.DataSource = view;
            }
            // Handlers are attached last, after the summary reset and the sort and group
            // collection update, so those steps raise nothing through this manager.
            DataController.ResetTotalSummary();
            DataController.UpdateSortGroupCollections();
            SetControllerEvents();
        }
        protected virtual void RemoveControllerEvents()
        {
            if (DataController == null) return;
            // Removing a newly built delegate works because delegates with the same target and
            // method compare equal. This list must match SetControllerEvents handler for handler.
            DataController.Reset -= new EventHandler(OnController_Reset);
            DataController.VisibleListChanged -= new EventHandler(OnController_VisibleListChanged);
            DataController.CustomSummary -= new CustomSummaryEventHandler(OnController_CustomSummary);
            DataController.CustomSummaryExists -= new CustomSummaryExistEventHandler(OnController_CustomSummaryExists);
            DataController.ListChanged -= new ListChangedEventHandler(OnController_ListChanged);
            DataController.StartGrouping -= new EventHandler(OnController_StartGrouping);
            DataController.EndGrouping -= new EventHandler(OnController_EndGrouping);
            DataController.StartSorting -= new EventHandler(OnController_StartSorting);
            DataController.EndSorting -= new EventHandler(OnController_EndSorting);
            DataController.InitNewRow -= new InitNewRowEventHandler(OnController_InitNewRow);
            DataController.MasterRowCollapsed -= new DataMasterRowEventHandler(OnController_MasterRowCollapsed);
            DataController.MasterRowExpanded -= new DataMasterRowEventHandler(OnController_MasterRowExpanded);
        }
        protected virtual void SetControllerEvents()
        {
            if (DataController == null) return;
            DataController.MasterRowCollapsed += new DataMasterRowEventHandler(OnController_MasterRowCollapsed);
            DataController.MasterRowExpanded += new DataMasterRowEventHandler(OnController_MasterRowExpanded);
            DataController.InitNewRow += new InitNewRowEventHandler(OnController_InitNewRow);
            DataController.StartGrouping += new EventHandler(OnController_StartGrouping);
            DataController.EndGrouping += new EventHandler(OnController_EndGrouping);
            DataController.StartSorting += new EventHandler(OnController_StartSorting);
            DataController.EndSorting += new EventHandler(OnController_EndSorting);
            DataController.Reset += new EventHandler(OnController_Reset);
            DataController.VisibleListChanged += new EventHandler(OnController_VisibleListChanged);
            DataController.CustomSummary += new CustomSummaryEventHandler(OnController_CustomSummary);
            DataController.CustomSummaryExists += new CustomSummaryExistEventHandler(OnController_CustomSummaryExists);
            DataController.ListChanged += new ListChangedEventHandler(OnController_ListChanged);
        }
        protected virtual void OnController_InitNewRow(object sender, InitNewRowEventArgs e)
        {
            // The handlers below re-raise controller events with the controller as sender;
            // ListChanged is the exception and uses this manager as sender.
            if (InitNewRow != null) InitNewRow(sender, e);
        }
        protected virtual void OnController_StartSorting(object sender, EventArgs e)
        {
            if (StartSorting != null) StartSorting(sender, e);
        }

        protected virtual void OnController_MasterRowExpanded(object sender, DataMasterRowEventArgs e)
        {
            if (MasterRowExpanded != null) MasterRowExpanded(sender, e);
        }
        protected virtual void OnController_MasterRowCollapsed(object sender, DataMasterRowEventArgs e)
        {
            if (MasterRowCollapsed != null) MasterRowCollapsed(sender, e);
        }
        protected virtual void OnController_EndSorting(object sender, EventArgs e)
        {
            if (EndSorting != null) EndSorting(sender, e);
        }
        protected virtual void OnController_StartGrouping(object sender, EventArgs e)
        {
            if (StartGrouping != null) StartGrouping(sender, e);
        }
        protected virtual void OnController_EndGrouping(object sender, EventArgs e)
        {
            if (EndGrouping != null) EndGrouping(sender, e);
        }
        protected virtual void OnController_ListChanged(object sender, ListChangedEventArgs e)
        {
            RaiseListChanged(e);
        }
        protected virtual void OnController_CustomSummary(object sender, CustomSummaryEventArgs e)
        {
            if (CustomSummary != null) CustomSummary(sender, e);
        }
        protected virtual void OnController_CustomSummaryExists(object sender, CustomSummaryExistEventArgs e)
        {
            if (CustomSummaryExists != null) CustomSummaryExists(sender, e);
        }
        protected virtual void OnController_Reset(object sender, EventArgs e)
        {
            // The view is refreshed before subscribers hear of the reset, so they see the updated
            // source.
            UpdateDataControllerDataSource();
            if (Reset != null) Reset(sender, e);
        }
        protected virtual void OnController_VisibleListChanged(object sender, EventArgs e)
        {
            if (VisibleListChanged != null) VisibleListChanged(sender, e);
        }
        protected virtual object ExtractRealSource(object dataSource, string dataMember)
        {
            // dataMember is not used here; a list source is unwrapped to its list.
            if (dataSource is IListSource)
            {
                return (dataSource as IListSource).GetList();
            }
            return dataSource;
        }
        protected virtual DataView GetValidDataView(object dataSource, string dataMember)
        {
            if (dataSource == null) return null;
            // DataSet, DataView and DataTable are kept as they are so the typed checks below can
            // handle them. Other list sources are unwrapped first.
            if (!(dataSource is DataSet) && dataSource is IListSource && !(dataSource is DataView) && !(dataSource is DataTable))
            {
                dataSource = (dataSource as IListSource).GetList();
            }
            if (dataSource is DataViewManager)
            {
                dataSource = (dataSource as DataViewManager).DataSet;
            }
            if (dataSource is DataSet)
            {
                DataSet set = dataSource as DataSet;
                // A DataSet yields the DefaultView of the table named by dataMember. If no table
                // has that name, the checks below also fail and the result is null.
                if (set.Tables.Contains(dataMember))
                {
                    return set.Tables[dataMember].DefaultView;
                }
            }
            if (dataSource is DataView)
            {
                return dataSource as DataView;
            }
            if (dataSource is DataTable)
            {
                return (dataSource as DataTable).DefaultView;
            }
            return null;
        }
        protected virtual void RaiseListChanged(ListChangedEventArgs e)
        {
            if (ListChanged != null) ListChanged(this, e);
        }
        protected virtual void RaiseDataSourceChanged()
        {
            if (DataSourceChanged != null) DataSourceChanged(this, EventArgs.Empty);
        }
        public virtual void RaiseCurrentChanged()
        {
            if (CurrentChanged != null) CurrentChanged(this, EventArgs.Empty);
        }
        public virtual ColumnGroupSortInfoCollection GroupSortInfo
        {
            get { return groupSortInfo; }
            set
            {
                // Null is ignored, and so is a collection equal by IsEquals to the current one;
                // only a real change makes the controller regroup and re-sort.
                if (value == null || GroupSortInfo.IsEquals(value)) return;
                groupSortInfo = value;
                DataController.DoUpdateGroupSort();
            }
        }
        ColumnGroupSortInfoCollection groupSortInfo = new ColumnGroupSortInfoCollection();
        SummaryItemCollection groupSummary = null;
        public virtual SummaryItemCollection GroupSummary
        {
            get { return groupSummary; }
            set
            {
                if (GroupSummary == value) return;
                // The old collection is detached from this manager and its change handler removed
                // before the new one is attached, so a replaced collection no longer triggers
                // recalculation.
                if (GroupSummary != null)
                {
                    GroupSummary.SetDataManager(null);
                    GroupSummary.SummaryChanged -= new EventHandler(groupSummary_SummaryChanged);
                }
                groupSummary = value;
                if (GroupSummary != null)
                {
                    GroupSummary.SetDataManager(this);
                    GroupSummary.SummaryChanged += new EventHandler(groupSummary_SummaryChanged);
                }
                // Assigning null skips recalculation, which also lets Dispose clear this after the
                // controller is gone.
                if (GroupSummary != null) DataController.CalcGroupsSummary();
            }
        }
        SummaryItemCollection totalSummary = null;
        public virtual SummaryItemCollection TotalSummary
        {
            get { return totalSummary; }
            set
            {
                if (TotalSummary == value) return;
                if (TotalSummary != null)
                {
                    TotalSummary.SetDataManager(null);
                    TotalSummary.SummaryChanged -= new EventHandler(TotalSummary_SummaryChanged);
                }
                totalSummary = value;
                if (TotalSummary != null)
                {
                    TotalSummary.SetDataManager(this);
                    TotalSummary.SummaryChanged += new EventHandler(TotalSummary_SummaryChanged);
                }
                // Same attach and detach pattern as GroupSummary, but it recalculates the total
                // summary.
                if (TotalSummary != null) DataController.CalcTotalSummary();
            }
        }
        protected virtual void groupSummary_SummaryChanged(object sender, EventArgs e)
        {
            DataController.CalcGroupsSummary();
        }
        protected virtual void TotalSummary_SummaryChanged(object sender, EventArgs e)
        {
            DataController.CalcTotalSummary();
        }
        public virtual Hashtable GetGroupSummaryValues(int rowHandle)
        {
            CustomDataController.GroupRowInfo info = DataController.GetGroupRowInfo(rowHandle);
            // Returns null when the handle has no group info, when the group has no summary, or
            // when the summary is not a Hashtable.
            if (info == null || info.Summary == null) return null;
            return info.Summary as Hashtable;
        }
        internal void UpdateSelectionCore(int rowHandle, bool added)
        {
            UpdateSelection(rowHandle, added);
        }
        /// <summary>
        /// Shifts selected handles after a row is inserted (added) or removed at rowHandle. For
        /// example, with {2, 5, 7} selected, removing 5 turns 5 into InvalidRow and 7 into 6,
        /// leaving {2, 6}; inserting at 5 gives {2, 6, 8}.
        /// </summary>
        protected virtual void UpdateSelection(int rowHandle, bool added)
        {
            int[] rows = this.GetSelectedRows();
            if (rows == null) return;
            bool needRefresh = false;
            for (int i = rows.Length - 1; i >= 0; i--)
            {
                int row = (int)rows[i];
                int newRow = row;
                // Negative handles are never shifted.
                if (newRow < 0) continue;
                if (added)
                {
                    if (newRow >= rowHandle) newRow++;
                }
                else
                {
                    // InvalidRow is far below any non-negative rowHandle, so the decrement below
                    // leaves the marker unchanged.
                    if (newRow == rowHandle) newRow = InvalidRow;
                    if (newRow >= rowHandle) newRow--;
                }
                if (row != newRow)
                {
                    needRefresh = true;
                    rows[i] = newRow;
                }
            }
            // The set is rebuilt only if some handle moved. The rebuild raises no selection
            // notification, and since shifting keeps distinct handles distinct, Add sees no
            // duplicates.
            if (!needRefresh) return;
            this.SelectedRows.Clear();
            for (int i = rows.Length - 1; i >= 0; i--)
            {
                int row = (int)rows[i];
                if (row != InvalidRow)
                    InternalSelectRow(row);
            }
        }
        /// <summary>
        /// Hashtable.Add throws on a duplicate key, so callers check IsRowSelected or clear the set
        /// first.
        /// </summary>
        internal void InternalSelectRow(int rowHandle) { SelectedRows.Add(rowHandle, null); }
        /// <summary>
        /// Public events re-raised from the controller, plus DataSourceChanged and CurrentChanged,
        /// which this manager raises itself.
        /// </summary>
        public event EventHandler Reset;
        public event EventHandler DataSourceChanged;
        public event EventHandler CurrentChanged;
        public event EventHandler VisibleListChanged;
        public event EventHandler StartSorting;
        public event EventHandler EndSorting;
        public event EventHandler StartGrouping;
        public event EventHandler EndGrouping;
        public event ListChangedEventHandler ListChanged;
        public event CustomSummaryEventHandler CustomSummary;
        public event CustomSummaryExistEventHandler CustomSummaryExists;
        public event InitNewRowEventHandler InitNewRow;
        public event DataMasterRowEventHandler MasterRowExpanded;
        public event DataMasterRowEventHandler MasterRowCollapsed;
    }
}
