using System.Collections;

namespace Selvoza.Ralnevio.Setup
{
	/// <summary>
	/// 设置窗口共用的缓存
	/// </summary>
	public class CacheStore
	{
		/// <summary>
		/// 设置窗口左侧菜单标签Tag到页面序号的对照表
		/// </summary>
		public static Hashtable CacheSlotD = null;
	}
}
