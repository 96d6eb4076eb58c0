/// <summary>
/// An achievement is CanUse until it is reached, Success once reached, and End once its award is taken.
/// </summary>
public enum AchState
{
    CanUse = 0,
    Success = 1,
    End = 2
}
