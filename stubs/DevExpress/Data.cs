// Stand-in for the DevExpress suite (over plain WinForms): DevExpress.Data, the sort order and
// the new-row event of the grid.
using System;

namespace DevExpress.Data
{
	public enum ColumnSortOrder
	{
		None,
		Ascending,
		Descending
	}

	public class InitNewRowEventArgs : EventArgs
	{
		private int rowHandle;

		public InitNewRowEventArgs(int rowHandle)
		{
			this.rowHandle = rowHandle;
		}

		public int RowHandle
		{
			get { return this.rowHandle; }
		}
	}

	public delegate void InitNewRowEventHandler(object sender, InitNewRowEventArgs e);
}
