/*
 * Enums that steer which way a tween plays and whether its object is enabled or disabled around
 * playback. Reverse and Forward have opposite signs, with Toggle as the zero default.
 */
namespace AnimationOrTween
{
	/// <summary>
	/// Direction that the tween will be played in -- forward (the opposite of reverse), reverse, or whatever direction the toggle last used.
	/// </summary>

	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>
	/// Actions to perform when a tween is disabled.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// The sign of each nonzero value matches the Direction after which the object is disabled.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}

	/// <summary>
	/// Actions to perform when the tween is enabled.
	/// </summary>

	public enum EnableCondition
	{
		DoNothing = 0,

		EnableThenPlay = 1,
	}
}
