/*
 * Builds the level-select map. CreateLevels first destroys balls left from an earlier call, then
 * creates one Ball prefab per Positions entry (72 in the default array) as children of this
 * object. Array order sets the numbering, so index i becomes stage i + 1. Each ball is given the
 * scene's LevelManager, found by object name, and initialised with InitLevel(i + 1, i).
 * LevelManager.InitMapPos also reads Positions to scroll the map to the current stage.
 */
using UnityEngine;
using System.Collections.Generic;
using BubbleGame.Scripts.View;
/// <summary>
/// 2015-08-24 关卡点位图 从左下角向右，按S型排列
/// </summary>
public class LevelMap : MonoBehaviour
{
    /// <summary>
    /// 关卡控制球预制物
    /// </summary>
    public GameObject Ball;

    /// <summary>
    /// 关卡列表
    /// </summary>
    public List<GameObject> balls;

    /// <summary>
    /// 所有关卡的节点位置
    /// </summary>
    public Vector2[] Positions = new Vector2[]{
        new Vector2(180, -145), new Vector2(80, -200), new Vector2(-35, -180), new Vector2(-140, -140),
        new Vector2(-85, -65), new Vector2(0, -45), new Vector2(5, 40), new Vector2(-105, 60), new Vector2(-180, 110),
        new Vector2(-230, 180), new Vector2(-170, 240), new Vector2(-70, 280), new Vector2(35, 300), new Vector2(150, 320),
        new Vector2(110, 390), new Vector2(0, 395), new Vector2(-80, 425), new Vector2(-190, 475), new Vector2(-60, 550), new Vector2(30, 490),
        new Vector2(127, 550), new Vector2(187, 620), new Vector2(225, 715), new Vector2(125, 765), new Vector2(-10, 780),
        new Vector2(-130, 820), new Vector2(-220, 870), new Vector2(-190, 960), new Vector2(-50, 990), new Vector2(80, 1020),
        new Vector2(35, 1120), new Vector2(-70, 1165), new Vector2(-175, 1200), new Vector2(-210, 1265), new Vector2(-140, 1310),
        new Vector2(0, 1325), new Vector2(140, 1340), new Vector2(200, 1420), new Vector2(65, 1475), new Vector2(-70, 1445),
        new Vector2(-190, 1465), new Vector2(-140, 1530), new Vector2(10, 1590), new Vector2(-60, 1660), new Vector2(0, 1730),
        new Vector2(110, 1740), new Vector2(220, 1760), new Vector2(190, 1865), new Vector2(55, 1880), new Vector2(-105, 1860),
        new Vector2(-195, 1945), new Vector2(-85, 1980), new Vector2(20, 1980), new Vector2(115, 2010), new Vector2(20, 2100),
        new Vector2(-105, 2090), new Vector2(-205, 2140), new Vector2(-220, 2230), new Vector2(-105, 2265), new Vector2(10, 2240),
        new Vector2(85, 2300), new Vector2(-35, 2330), new Vector2(-125, 2347), new Vector2(-225, 2385), new Vector2(-175, 2455),
        new Vector2(-75, 2460), new Vector2(25, 2465), new Vector2(115, 2430), new Vector2(183, 2390), new Vector2(225, 2445),
         new Vector2(190, 2505), new Vector2(220, 2561)
    };
    public void CreateLevels()
    {
        // A null or empty list is simply replaced; otherwise every existing ball is destroyed
        // before the list is cleared, so repeated calls do not stack duplicates.
        if (balls == null || balls.Count == 0)
        {
            balls = new List<GameObject>();
        }
        else
        {
            for (int i = 0; i < balls.Count; i++)
            {
                Destroy(balls[i]);
            }
            balls.Clear();
        }
        //1.获取通关存储数据
        List<UserScore> scores = BallsBll.GetStageInfo();//此方法内存储了最后通关
        int stage = 0;
        // Needs a scene object named "LevelManager" that has that component.
        LevelManager manager = GameObject.Find("LevelManager").GetComponent<LevelManager>();
        for (int i = 0; i < Positions.Length; ++i)
        {
            //////当前实例化的关卡都是可解锁的,直接创建精灵
            Vector3 pos = new Vector3(Positions[i].x, Positions[i].y, 0);
            // Instantiate places the ball in world space, so after parenting, localScale and
            // localPosition are set again to put it at the map coordinates.
            GameObject ball = Instantiate(Ball, pos, Quaternion.identity) as GameObject;
            ball.transform.parent = gameObject.transform;
            ball.transform.localScale = Vector3.one;
            ball.transform.localPosition = pos;
            var levelBall = ball.GetComponent<LevelBall>();
            levelBall.manager = manager;
            // The first argument is the 1-based stage number and the second is the 0-based index.
            levelBall.InitLevel(i + 1, i);
            balls.Add(ball);
        }
    }


    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
