using System;
using System.Data;
using Selvoza.Ralnevio.Setup;

namespace Selvoza.Ralnevio.DataImport
{
	/// <summary>
	/// 从Excel文件导入客户（商户），名称相同的覆盖
	/// </summary>
	public class FormKHImport : FormImport
	{
		private int shbz = 0;

		public FormKHImport()
		{
			this.Text = "导入客户";
			this.labelHint.Text = "Excel文件第一行为列名：客户名称、纳税人识别码、联系电话、联系人、联系地址、开户银行、银行账号、工商登记号。名称与已有的相同时覆盖。";
		}

		/// <summary>
		/// 0 导入客户，1 导入商户
		/// </summary>
		public int SHBZ
		{
			get { return shbz; }
			set { shbz = value; }
		}

		protected override string TableName { get { return "KH"; } }
		protected override string KeyColumn { get { return "KHID"; } }
		protected override string NameColumn { get { return "KHMC"; } }
		protected override string[] Columns { get { return new string[] { "KHMC", "NSRSBM", "LXDH", "LXR", "LXDZ", "KHYH", "YHZH", "GSDJH" }; } }
		protected override string[] NewRowColumns { get { return new string[] { "SHBZ" }; } }

		protected override DataSet LoadExcel(string path, out string errMsg)
		{
			return DataBaseExcel.LoadKHDataSet(path, out errMsg);
		}

		protected override string CheckRow(DataRow source)
		{
			return FormKh.CheckKh(source["KHMC"].ToString(), source["NSRSBM"].ToString());
		}

		protected override DataRow FindRow(DataTable table, DataRow source)
		{
			foreach (DataRow row in table.Rows)
			{
				//客户的SHBZ为0或空，商户为1
				bool sameKind = (row["SHBZ"] != DBNull.Value && Convert.ToInt32(row["SHBZ"]) == 1) == (shbz == 1);
				if (sameKind && row["KHMC"].ToString() == source["KHMC"].ToString().Trim())
					return row;
			}
			return null;
		}

		protected override void InitNewRow(DataRow row)
		{
			// Written only on insert, so an overwrite never moves a record between customers and
			// merchants.
			row["SHBZ"] = shbz;
		}
	}
}
