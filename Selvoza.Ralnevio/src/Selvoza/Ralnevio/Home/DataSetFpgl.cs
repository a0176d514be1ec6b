using System;
using System.Data;
using System.Globalization;

namespace Selvoza.Ralnevio.Home
{
	/// <summary>
	/// 发票管理数据集：发票簿库存 FPBKCB、发票簿台账 FPB_TZ、发票台账 FP_TZ、遗失缴销数据 FP_YSSJ。
	/// 表中只预先定义主页模块按类型读写的列，其余的列由 UserControlDataSet 的适配器填充时加入。
	/// </summary>
	public class DataSetFpgl : DataSet
	{
		private FPBKCBDataTable tableFPBKCB;
		private DataTable tableFPB_TZ;
		private DataTable tableFP_TZ;
		private FP_YSSJDataTable tableFP_YSSJ;

		public DataSetFpgl()
		{
			this.DataSetName = "DataSetFpgl";
			// Tables added without a locale of their own take this culture, so string comparisons
			// in Select filters and sorts follow zh-CN rules.
			this.Locale = new CultureInfo("zh-CN");
			this.tableFPBKCB = new FPBKCBDataTable();
			// FPB_TZ and FP_TZ start with no columns; every column they have comes from the
			// adapter fill.
			this.tableFPB_TZ = new DataTable("FPB_TZ");
			this.tableFP_TZ = new DataTable("FP_TZ");
			this.tableFP_YSSJ = new FP_YSSJDataTable();
			// The table order here is the order of the Tables collection.
			this.Tables.AddRange(new DataTable[] { this.tableFPBKCB, this.tableFPB_TZ, this.tableFP_TZ, this.tableFP_YSSJ });
		}

		/// <summary>
		/// 发票簿库存（FPB_TZ、开票机、开票种类），ZT 和 PXBZ 由发票库存界面计算
		/// </summary>
		public FPBKCBDataTable FPBKCB
		{
			get { return this.tableFPBKCB; }
		}

		public DataTable FPB_TZ
		{
			get { return this.tableFPB_TZ; }
		}

		public DataTable FP_TZ
		{
			get { return this.tableFP_TZ; }
		}

		public FP_YSSJDataTable FP_YSSJ
		{
			get { return this.tableFP_YSSJ; }
		}

		public class FPBKCBDataTable : DataTable
		{
			internal DataColumn columnXH;
			internal DataColumn columnZT;
			internal DataColumn columnFPDM;
			internal DataColumn columnFPHS;
			internal DataColumn columnFPHZ;
			internal DataColumn columnFS;
			internal DataColumn columnJCFS;
			internal DataColumn columnZTID;
			internal DataColumn columnPXBZ;

			public FPBKCBDataTable() : base("FPBKCB")
			{
				// The strong-typed tables predefine only the columns their row properties read;
				// columns such as FPBID or KPJID must come from the fill.
				this.columnXH = this.Columns.Add("XH", typeof(string));
				this.columnZT = this.Columns.Add("ZT", typeof(string));
				this.columnFPDM = this.Columns.Add("FPDM", typeof(string));
				this.columnFPHS = this.Columns.Add("FPHS", typeof(string));
				this.columnFPHZ = this.Columns.Add("FPHZ", typeof(string));
				// The row getters unbox FS, JCFS and ZTID as short, so these columns must stay
				// typed Int16.
				this.columnFS = this.Columns.Add("FS", typeof(short));
				this.columnJCFS = this.Columns.Add("JCFS", typeof(short));
				this.columnZTID = this.Columns.Add("ZTID", typeof(short));
				//排序标志：启用 1，加锁 2，入库 3，用完 4
				this.columnPXBZ = this.Columns.Add("PXBZ", typeof(int));
			}

			/// <summary>
			/// GetRowType and NewRowFromBuilder are overridden together so that both NewRow and the
			/// adapter fill create FPBKCBRow instances.
			/// </summary>
			protected override Type GetRowType()
			{
				return typeof(FPBKCBRow);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new FPBKCBRow(builder);
			}
		}

		public class FPBKCBRow : DataRow
		{
			private FPBKCBDataTable table;

			internal FPBKCBRow(DataRowBuilder builder) : base(builder)
			{
				// The cast always holds, because only FPBKCBDataTable builds this row type.
				this.table = (FPBKCBDataTable)this.Table;
			}

			public string XH
			{
				// These getters cast directly and have no IsNull checks, so a DBNull value throws
				// InvalidCastException.
				get { return (string)this[this.table.columnXH]; }
				set { this[this.table.columnXH] = value; }
			}

			public string ZT
			{
				get { return (string)this[this.table.columnZT]; }
				set { this[this.table.columnZT] = value; }
			}

			public string FPDM
			{
				get { return (string)this[this.table.columnFPDM]; }
			}

			public string FPHS
			{
				get { return (string)this[this.table.columnFPHS]; }
			}

			public string FPHZ
			{
				get { return (string)this[this.table.columnFPHZ]; }
			}

			public short FS
			{
				get { return (short)this[this.table.columnFS]; }
			}

			public short JCFS
			{
				get { return (short)this[this.table.columnJCFS]; }
			}

			public short ZTID
			{
				get { return (short)this[this.table.columnZTID]; }
			}

			/// <summary>
			/// Values follow the PXBZ sort flags above: 1 to 4.
			/// </summary>
			public int PXBZ
			{
				get { return (int)this[this.table.columnPXBZ]; }
				set { this[this.table.columnPXBZ] = value; }
			}
		}

		public class FP_YSSJDataTable : DataTable
		{
			internal DataColumn columnFS;

			public FP_YSSJDataTable() : base("FP_YSSJ")
			{
				this.columnFS = this.Columns.Add("FS", typeof(short));
			}

			protected override Type GetRowType()
			{
				return typeof(FP_YSSJRow);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new FP_YSSJRow(builder);
			}
		}

		public class FP_YSSJRow : DataRow
		{
			internal FP_YSSJRow(DataRowBuilder builder) : base(builder)
			{
			}

			/// <summary>
			/// 份数
			/// </summary>
			public short FS
			{
				// This getter throws InvalidCastException when FS is DBNull.
				get { return (short)this[((FP_YSSJDataTable)this.Table).columnFS]; }
			}
		}
	}
}
