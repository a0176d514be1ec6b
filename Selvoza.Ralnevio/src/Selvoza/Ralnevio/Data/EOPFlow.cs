using System;

namespace Selvoza.Ralnevio.Data
{
	/// <summary>
	/// 发票簿流程表 FPB_LS 的操作类型 CZLX（1 为入库）
	/// </summary>
	public enum EOPFlow
	{
		启用 = 2,
		停用 = 3
	}
}
