namespace AnimationOrTween
{
	/// <summary>
	/// What to do if the tweener is currently disabled.
	/// </summary>

	public enum EnableCondition
	{
		DoNothing,
		/// <summary>
		/// Enables a disabled tweener before playing it, rather than skipping it.
		/// </summary>
		EnableThenPlay,
	}
}
