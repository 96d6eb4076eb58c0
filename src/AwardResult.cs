/// <summary>
/// The answer to taking an achievement's award: State 1 granted, 2 no such achievement, 3 already
/// taken, 4 not reached yet; Numb is the pearls granted.
/// </summary>
public class AwardResult
{
	public AwardResult ()
	{
	}

	public int State { get; set; }

	public int Numb { get; set; }
}
