/*
 * Caches the KPZH table and one shared manager instance, both loaded on first use, and adds static
 * helpers for checking a taxpayer number and inserting invoice batches. InsertFpb writes a batch
 * in three steps on the caller's transaction. First it adds an FPB_LG record and takes its
 * generated JLID. It then stores that JLID in the FPB row's GPJLID before inserting that row.
 * Last, it adds one FP_TZ row for each invoice in the batch.
 */
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;
using Selvoza.Data;
using Selvoza.Lib;

namespace Selvoza.Ralnevio.Setup
{
	/// <summary>
	/// 开票设置管理。
	/// </summary>
	public class ClassKpszManager
	{
		public ClassKpszManager()
		{
		
		}

		private DataSet datasetKpzh=null;
		public DataSet DataSetKpzh
		{
			get
			{
                // The table is loaded once and reused until ReflushDataSetKpzh replaces it.
                if (datasetKpzh == null)
                    datasetKpzh = Database.Instance.LoadTable("KPZH");
				return datasetKpzh;
			}
		}

		public void ReflushDataSetKpzh()
		{
			datasetKpzh=Database.Instance.LoadTable("KPZH");
		}

		#region ClassKpszManager 的单例实现
		private static ClassKpszManager instance=null;
		public static ClassKpszManager Instance
		{
			get
			{
                if (instance == null)
                    instance = new ClassKpszManager();
                return instance;
			}
		}
		#endregion

		public string LastHpxmjldw="";

        /// <summary>
        /// 检查纳税人识别号是否为空
        /// </summary>
                /// <param name="nsrsbm">纳税人识别号</param>
		public static bool NsrsbmIsValidate(string nsrsbm)
		{
			// Both null and the empty string count as invalid; a string of spaces passes.
			if(nsrsbm==null || nsrsbm.Length==0)
				return false;
			return true;

        }

        /// <summary>
        /// 插入发票
        /// </summary>
        /// <param name="rowFpb">要插入的发票</param>
        public static int InsertFpb(DataRow rowFpb, OleDbTransaction transaction)
        {
            DataSet ds = new DataSet();
            // The condition 1=2 matches no row, so only the table's columns are loaded, giving
            // empty tables to add new rows to.
            Database.Instance.LoadTable(ds, "FPB_LG", "select * from FPB_LG where 1=2", null);
            Database.Instance.LoadTable(ds, "FP_TZ", "select * from FP_TZ where 1=2", null);
            return InsertFpb(rowFpb, ds.Tables["FPB_LG"], ds.Tables["FP_TZ"], transaction);
        }
		public static int InsertFpb(DataRow rowFpb, DataTable tablg, DataTable tabFp, OleDbTransaction transaction)
		{
			//插入FPB_LG
			DataRow rowLg=tablg.NewRow();
			rowLg["FPDM"]=rowFpb["FPDM"];
			rowLg["FPHS"]=rowFpb["FPHS"];
			rowLg["FPHZ"]=rowFpb["FPHZ"];
			rowLg["FS"]=rowFpb["FS"];
			rowLg["LGSJ"]=rowFpb["GPSJ"];
			tablg.Rows.Add(rowLg);

			string[] fields = new string[]{"FPDM", "FPHS", "FPHZ", "FS", "LGSJ"};

			// The generated identity is written back into the row, because the FPB row below needs
			// it as GPJLID.
			rowLg["JLID"]=Database.Instance.InsertIdentityRows(rowLg.Table, new DataRow[]{rowLg}, fields, transaction);
			rowLg.AcceptChanges();

			//插入FPB
			rowFpb["GPJLID"]=rowLg["JLID"];

			fields = new string[]{"FPDM", "FPHS", "FPHZ", "FS", "JCFS", "DQKYH","GPSJ", "RKYD", "KPJID", "RKSJ", "GPJLID"};
			int fpbid=Database.Instance.InsertIdentityRows(rowFpb.Table, new DataRow[]{rowFpb}, fields, transaction);
			rowFpb.Table.AcceptChanges();

			//插入FP_TZ
			for(int i=0; i<int.Parse(rowFpb["FS"].ToString()); i++)
			{
				string fphm=(int.Parse(rowFpb["FPHS"].ToString())+i).ToString("00000000");
				DataRow rowFptz=tabFp.NewRow();
                rowFptz["FPBID"] = fpbid;
				rowFptz["FPDM"]=rowFpb["FPDM"];
				rowFptz["FPHM"]=fphm;
				rowFptz["KPJID"]=rowFpb["KPJID"];
				rowFptz["ZTID"]=0;
				tabFp.Rows.Add(rowFptz);
			}
			// All new FP_TZ rows are saved in one call on the same transaction as the two inserts
			// above.
			Database.Instance.UpdateDataSet(tabFp.DataSet, new string[]{"FP_TZ"}, transaction);

			return int.Parse(fpbid.ToString());
		}
	}
}
