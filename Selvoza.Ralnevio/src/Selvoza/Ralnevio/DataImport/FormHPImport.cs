using System;
using System.Data;
using Selvoza.Data;
using Selvoza.Ralnevio.Setup;

namespace Selvoza.Ralnevio.DataImport
{
	/// <summary>
	/// 从Excel文件导入货品或项目，名称和规格型号相同的覆盖
	/// </summary>
	public class FormHPImport : FormImport
	{
		public FormHPImport()
		{
			this.Text = "导入货品或项目";
			this.labelHint.Text = "Excel文件第一行为列名：编码、名称、规格型号、计量单位、单价、税率（小数，如0.03）。名称和规格型号与已有货品相同时覆盖。";
		}

		protected override string TableName { get { return "HP"; } }
		protected override string KeyColumn { get { return "HPID"; } }
		protected override string NameColumn { get { return "HPMC"; } }
		protected override string[] Columns { get { return new string[] { "HPBM", "HPMC", "GGXH", "DW", "DJ", "SL" }; } }
		protected override string[] NewRowColumns { get { return new string[] { "KPZLID", "LRKPJBH" }; } }

		protected override DataSet LoadExcel(string path, out string errMsg)
		{
			return DataBaseExcel.LoadHPDataSet(path, out errMsg);
		}

		protected override string CheckRow(DataRow source)
		{
			return FormHpxm.CheckHp(source["HPMC"].ToString(), source["DJ"].ToString(), source["SL"].ToString());
		}

		protected override DataRow FindRow(DataTable table, DataRow source)
		{
			foreach (DataRow row in table.Rows)
			{
				// Only the Excel side is trimmed and the comparison is case-sensitive, so a stored
				// name or model with surrounding spaces never matches and a new row is added
				// instead.
				if (row["HPMC"].ToString() == source["HPMC"].ToString().Trim() && row["GGXH"].ToString() == source["GGXH"].ToString().Trim())
					return row;
			}
			return null;
		}

		protected override void InitNewRow(DataRow row)
		{
			// Written only for new rows, so an overwritten item keeps the KPZLID and LRKPJBH it
			// already had.
			row["KPZLID"] = ApplicationManager.Instance.KPZLID;
			row["LRKPJBH"] = ApplicationManager.Instance.KPJBH;
		}
	}
}
