using UnityEngine;

/// <summary>
/// 发射球管理: keeps the ball to launch and the next one.
/// </summary>
public class LaunchBallManager : MonoBehaviour
{
    public static LaunchBallManager instance;

    public ToolsGuide Guide;

    public MoveBall launchBall;

    public bool beReady;

    void Awake()
    {
        instance = this;
    }

    public void InitLaunchBall()
    {
    }

    public void ReloadLaunchBall()
    {
    }

    public void ChangeLaunchBall()
    {
    }

    public bool UseToolBall(ToolBallType type, int slot)
    {
        return false;
    }

    public void ShootBall(Vector3 clickPos)
    {
    }

    public MoveBallMotionResult HitBall()
    {
        return launchBall.motionResult;
    }
}
