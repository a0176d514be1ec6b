/*
 * Carries an error report as three strings (a Qyxx value, a module name and a message), which can
 * be set together through the constructor or one by one.
 */
namespace Selvoza.Data
{
	/// <summary>
	/// TypeSystemError 的摘要说明。
	/// </summary>
	public class TypeSystemError
	{
		/// <summary>
		/// The empty-string defaults mean an instance made with the parameterless constructor reads
		/// back empty text rather than null.
		/// </summary>
		private string qyxx=string.Empty;
		private string modualName=string.Empty;
		private string errorMessage=string.Empty;

		public TypeSystemError()
		{
		}

		public TypeSystemError(string qiyxx,string modualname,string errormsg):this()
		{
			this.qyxx=qiyxx;
			this.modualName=modualname;
			this.errorMessage=errormsg;
		}

		public string Qyxx
		{
			get{ return qyxx; }
			set{ qyxx = value; }
		}

		public string ModualName
		{
			get{ return modualName; }
			set{ modualName = value; }
		}

		public string ErrorMessage
		{
			get{ return errorMessage; }
			set{ errorMessage = value; }
		}

	}
}
