
/// <summary>
/// Pairs a launch-ball type with a name; ratio looks that name up in ToolsManager's BallRadios on
/// every read.
/// </summary>
public class LaunchBallRatioStruct
{
    public string ballName;
    public LauchBallType type;

    public LaunchBallRatioStruct(LauchBallType tp, string name)
    {
        this.ballName = name;
        this.type = tp;
    }

    public float ratio
    {
        get { return ToolsManager.GetInstance().BallRadios[ballName]; }
    }
}
