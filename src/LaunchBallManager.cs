using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 发射球管理: keeps the ball at the launch point (launchBall) and the next one, makes them from the
/// MoveBall prefabs of the ball group's ResourceLoader, moves each new ball to the launch point along
/// PathController's paths, swaps the two, loads tool balls and shoots. beReady is true only while a
/// ball waits at the launch point.
/// </summary>
public class LaunchBallManager : MonoBehaviour
{
    public static LaunchBallManager instance;

    public ToolsGuide Guide;

    public MoveBall launchBall;      //发射点上的球，射出后直到下一次装填仍指向飞行球

    public MoveBall nextBall;        //备选球

    public bool beReady;             //发射点上有球等待发射

    public float shootSpeed = 150f;  //飞行速度

    public float moveTime = 0.25f;   //沿路径移到发射点的时间

    private BallGroupManager _group;
    private ParticleControl _particle;
    private AudioControl _audios;
    private PathController _path;
    private int _orderIndex;

    void Awake()
    {
        instance = this;
        _path = GetComponent<PathController>();
        GameObject camera = GameObject.Find("tk2dCamera");
        _group = camera.GetComponent<BallGroupManager>();
        _particle = camera.GetComponent<ParticleControl>();
        _audios = camera.GetComponent<AudioControl>();
    }

    /// <summary>
    /// 第一次装填: the next ball waits at the start of the common path and the launch ball moves in.
    /// </summary>
    public void InitLaunchBall()
    {
        _orderIndex = 0;
        if (launchBall != null)
        {
            Destroy(launchBall.gameObject);
        }
        if (nextBall != null)
        {
            Destroy(nextBall.gameObject);
        }
        launchBall = null;
        nextBall = MakeBall(_path.path_Common[0]);
        ReloadLaunchBall();
    }

    /// <summary>
    /// 装填: the next ball moves to the launch point along the common path and a new next ball is made.
    /// </summary>
    public void ReloadLaunchBall()
    {
        beReady = false;
        launchBall = nextBall;
        nextBall = MakeBall(_path.path_Common[0]);
        _path.Refresh_Common_Path();
        MoveToLaunchPoint(launchBall, _path.path_Common);
    }

    /// <summary>
    /// 交换发射球与备选球
    /// </summary>
    public void ChangeLaunchBall()
    {
        if (!beReady || launchBall == null || nextBall == null)
        {
            return;
        }
        MoveBall ball = launchBall;
        launchBall = nextBall;
        nextBall = ball;
        Vector3 launchPos = launchBall.transform.position;
        launchBall.transform.position = nextBall.transform.position;
        nextBall.transform.position = launchPos;
        _audios.changeLaunchBall.Play();
        CheckGuide();
    }

    /// <summary>
    /// 道具球: the tool ball of the type comes in along the path of prop slot 1 or 2; the ball that was
    /// waiting becomes the next ball. Refused while no ball waits at the launch point.
    /// </summary>
    public bool UseToolBall(ToolBallType type, int slot)
    {
        GameObject prefab = _group.ResourceLoader.GetToolBallPrefabByType(type);
        if (prefab == null || !beReady || launchBall == null)
        {
            return false;
        }
        Transform[] path = slot == 1 ? _path.path_Prop_1 : _path.path_Prop_2;
        if (nextBall != null)
        {
            Destroy(nextBall.gameObject);
        }
        nextBall = launchBall;
        nextBall.transform.position = _path.path_Common[0].position;
        launchBall = Place(prefab, path[0]);
        beReady = false;
        if (slot == 1)
        {
            _path.Refresh_Prop_1_Path();
        }
        else
        {
            _path.Refresh_Prop_2_Path();
        }
        MoveToLaunchPoint(launchBall, path);
        _audios.useProp.Play();
        return true;
    }

    /// <summary>
    /// 发射: the waiting ball flies towards the point.
    /// </summary>
    public void ShootBall(Vector3 clickPos)
    {
        if (!beReady || launchBall == null)
        {
            return;
        }
        iTween.Stop(launchBall.gameObject);
        Vector3 direction = clickPos - launchBall.transform.position;
        direction.z = 0;
        beReady = false;
        launchBall.Shoot(direction.normalized * shootSpeed, _group, _particle, _audios);
        if (launchBall.GetComponent<WindBall>() != null)
        {
            _audios.windFireShoot.Play();
        }
        else if (launchBall.GetComponent<BombBall>() != null)
        {
            _audios.flyBombShoot.Play();
        }
        else
        {
            _audios.shoot.Play();
        }
    }

    /// <summary>
    /// 飞行球的碰撞结果
    /// </summary>
    public MoveBallMotionResult HitBall()
    {
        return launchBall.motionResult;
    }

    private void MoveToLaunchPoint(MoveBall ball, Transform[] path)
    {
        iTween.MoveTo(ball.gameObject, iTween.Hash("path", path, "time", moveTime, "easetype", "linear",
                                                  "oncomplete", "BallReady", "oncompletetarget", gameObject));
        CheckGuide();
    }

    void BallReady()
    {
        beReady = launchBall != null;
    }

    private void CheckGuide()
    {
        if (Constants.GuideMode && Guide != null && launchBall != null)
        {
            Guide.CheckBallsType(launchBall);
        }
    }

    /// <summary>
    /// 选球: the level's order first, then a special ball by the pet skills' odds, else a colour that
    /// is still on the board.
    /// </summary>
    private MoveBall MakeBall(Transform point)
    {
        ResourceInit loader = _group.ResourceLoader;
        GameObject prefab = null;
        if (_orderIndex < Constants.BallOrder.Count)
        {
            prefab = loader.GetPrefabBySecretNum(Constants.BallOrder[_orderIndex++].ToString());
        }
        if (prefab == null && Pet.skills != null)
        {
            foreach (LaunchBallRatioStruct skill in Pet.skills)
            {
                if (Random.value < skill.ratio)
                {
                    prefab = loader.GetPrefabByType(skill.type);
                    break;
                }
            }
        }
        if (prefab == null)
        {
            prefab = loader.GetPrefabByType(PickColor());
        }
        return Place(prefab, point);
    }

    private LauchBallType PickColor()
    {
        List<BallColor> onBoard = new List<BallColor>();
        foreach (CommonBall ball in _group.ballGroupTran.GetComponentsInChildren<CommonBall>())
        {
            onBoard.Add(ball.type);
        }
        List<LauchBallType> colors = new List<LauchBallType>();
        foreach (LauchBallType type in _group.LauchBallTypes)
        {
            CommonBall ball = _group.ResourceLoader.GetPrefabByType(type).GetComponent<CommonBall>();
            if (ball != null && onBoard.Contains(ball.type))
            {
                colors.Add(type);
            }
        }
        if (colors.Count == 0)
        {
            colors = _group.LauchBallTypes.Count > 0 ? _group.LauchBallTypes : new List<LauchBallType> { LauchBallType.RedBall };
        }
        return colors[Random.Range(0, colors.Count)];
    }

    private MoveBall Place(GameObject prefab, Transform point)
    {
        GameObject go = Instantiate(prefab, point.position, Quaternion.identity) as GameObject;
        go.transform.parent = transform;
        //颜色球预制只有固定球部分，发射时加上飞行部分
        MoveBall ball = go.GetComponent<MoveBall>();
        return ball != null ? ball : go.AddComponent<MoveBall>();
    }
}
