/// <summary>
/// One achievement: Type says what is counted (1 a stage passed with three stars, 2 fish, 3 score,
/// 4 pearls, 5 arrow balls owned), Numb the count to reach, Award the pearls it gives, and Status
/// its AchState.
/// </summary>
public class Achivement
{
	public Achivement ()
	{
	}

	public int Id { get; set; }

	public int Type { get; set; }

	public int Numb { get; set; }

	public int Award { get; set; }

	public int Status { get; set; }
}
