// Stand-in for the DevExpress suite (over plain WinForms): DevExpress.XtraTab. The program only
// names the tab header position of a grid's detail tabs, which is stored and not drawn.
namespace DevExpress.XtraTab
{
	public enum TabHeaderLocation
	{
		Top,
		Bottom,
		Right
	}
}
