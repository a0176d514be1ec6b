// Stand-in for the DevExpress suite (over plain WinForms): DevExpress.XtraTreeList. The program
// only imports these namespaces (UserControlKprsz, UserControlKPXESZ) and uses none of their
// types, so each namespace holds one empty placeholder.
namespace DevExpress.XtraTreeList
{
	public class TreeList : System.Windows.Forms.Control
	{
	}
}

namespace DevExpress.XtraTreeList.Columns
{
	public class TreeListColumn : System.ComponentModel.Component
	{
	}
}
