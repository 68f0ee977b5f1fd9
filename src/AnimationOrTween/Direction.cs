namespace AnimationOrTween
{
	/// <summary>
	/// Direction that should be chosen when calling the Play function.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// The sign gives the play direction, and 0 flips whichever direction is current.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}
