using DevExpress.XtraPrinting.Localization;

namespace Selvoza.Ralnevio.Util
{
	/// <summary>
	/// 打印预览的中文本地化（预览窗口的文字已是中文，不需另行替换）
	/// </summary>
	public class Printingzhcn : PreviewLocalizer
	{
	}
}
