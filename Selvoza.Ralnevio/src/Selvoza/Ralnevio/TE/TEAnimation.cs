namespace Selvoza.Ralnevio.TE
{
	/// <summary>
	/// Shift,roll and blend animation mode for control
	/// </summary>
	public enum AnimateMode
	{
		/// <summary>
		/// Values are implicit from 0 in declared order. "Bottm" names are used as they stand.
		/// </summary>
		SlideRightToLeft,
		SlideLeftToRight,
		SlideTopToBottom,
		SlideBottmToTop,
		RollRightToLeft,
		RollLeftToRight,
		RollTopToBottom,
		RollBottmToTop,
		Blend,
		ExpandCollapse,
	}

	/// <summary>
	/// 任务栏通知类型
	/// </summary>
	public enum TaskbarStates
	{
		/// <summary>
		/// 隐藏
		/// </summary>
		hidden,
		/// <summary>
		/// 上升
		/// </summary>
		appearing,
		/// <summary>
		/// 可见
		/// </summary>
		visible,
		/// <summary>
		/// 消失
		/// </summary>
		disappearing
	}
}
