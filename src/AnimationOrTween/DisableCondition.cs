namespace AnimationOrTween
{
	/// <summary>
	/// What happens after the tweening finishes is determined by this enum.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// The values follow Direction's signs: 1 for forward and -1 for reverse.
		/// </summary>
		DoNotDisable = 0,
		DisableAfterForward = 1,
		DisableAfterReverse = -1,
	}
}
