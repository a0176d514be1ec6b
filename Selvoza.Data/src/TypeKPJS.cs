/*
 * Holds an integer id, a text field and a short field, plus a read-only flag that is raised by
 * setting the id to zero.
 */
namespace Selvoza.Data
{
	/// <summary>
	/// TypeKPJS 的摘要说明。
	/// </summary>
	public class TypeKPJS
	{
		private int _kpjsid;
		private string _jsmc;
		private short _dyxz;
		private bool _qygly = false;

		public TypeKPJS()
		{
		}

		public int Kpjsid
		{
			get { return _kpjsid; }
			set {
				_kpjsid = value;
				// The flag is never cleared here, so it stays true even if a nonzero id is
				// assigned later.
				if (_kpjsid == 0)
					_qygly = true;
			}
		}

		public string Jsmc
		{
			get { return _jsmc; }
			set { _jsmc = value; }
		}

		public short Dyxz
		{
			get { return _dyxz; }
			set { _dyxz = value; }
		}

		public bool IsQygly
		{
			get { return _qygly; }
		}
	}
}
