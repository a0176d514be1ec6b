/*
 * Sixteen colour names, numbered 0 to 15 in declaration order, from Black to White.
 */
using System.Windows.Forms;
using System.Drawing.Printing;


namespace VelvaTo.Controls {
	public enum RtfColor{
		Black,Maroon,Green,Olive,Navy,Purple,Teal,Gray,Silver,Red,Lime
		,Yellow,Blue,Fuchsia,Aqua,White
	}
}
