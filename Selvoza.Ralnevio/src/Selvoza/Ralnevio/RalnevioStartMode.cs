/*
 * Start modes, numbered from zero in declaration order: Exception is 0 and Normal is 3.
 */
using System;

namespace Selvoza.Ralnevio
{
	/// <summary>
	/// 启动模式
	/// </summary>
	public enum RalnevioStartMode
	{
		Exception, 
		Close, 
		Restart, 
		Normal
	};
}
