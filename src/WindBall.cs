/*
 * Ball that passes through without rebounding at borders. WindDestroy destroys every ball it hits
 * and counts the common ones. shootDestory turns that count into score and a MaxHits step, moves
 * the group up, checks for falling balls and removes the whole object. MoveBall's CalculateMove
 * widens its hit range.
 */
using UnityEngine;
public class WindBall : MoveBall
{

    public int destroyNum; //本次打爆的球数量

    public override void collision()
    {
    }

    public override void shootDestory()
    {
        if (destroyNum > 0)
        {
            // MaxHits rises once for each shot with at least one kill, and the new value goes into
            // AddScore.
            GameLogic.instance.MaxHits++;

            ScoreManager.instance.AddScore(destroyNum, GameLogic.instance.MaxHits, 1);
            this._ballGroupManager.MoveUp();
        }
        GameLogic.instance.CheckFall();
        Destroy(gameObject);
    }
    protected override MoveBallMotionParam ConfigMotionParam(float deltaTime)
    {
        MoveBallMotionParam param = base.ConfigMotionParam(deltaTime);
        // Without rebound, CalculateMove clamps the ball to the border and keeps its direction.
        param.rebound = false;
        return param;
    }
    void Start()
    {
        destroyNum = 0;
        this.type = LauchBallType.WindFire;
    }
    // Update is called once per frame
    void Update()
    {

    }
    //打爆自己碰撞到的小球
    public void WindDestroy(BallGroupManager ballGroupManager, FixedBall[] DestroyBalls, ref GameState gameState)
    {
        // Stored so that shootDestory can later call MoveUp.
        this._ballGroupManager = ballGroupManager;
        if (DestroyBalls != null && DestroyBalls.Length > 0)
        {
            for (int i = 0; i < DestroyBalls.Length; i++)
            {
                // Wood, coin and trap balls use their own handlers and do not add to destroyNum.
                if (DestroyBalls[i].GetComponent<WoodXBall>() != null)
                {
                    DestroyBalls[i].GetComponent<WoodXBall>().shootDestory(this._ballGroupManager.ballGroup);
                }
                else if (DestroyBalls[i].GetComponent<CoinBall>() != null)
                {
                    DestroyBalls[i].GetComponent<CoinBall>().shootDestory(this._ballGroupManager.ballGroup);
                }
                else if (DestroyBalls[i].GetComponent<TrapBall>() != null)
                {
                    DestroyBalls[i].GetComponent<TrapBall>().DoPunishment(this._ballGroupManager.ballGroup);
                }
                else
                {
                    CommonBall target = DestroyBalls[i].GetComponent<CommonBall>();
                    // Counted before the call, so the first common ball gets 1 and the next gets
                    // 2. A KEY ball gets 0 and sets gameState to SUCCESS through ref.
                    destroyNum++;
                    if (target != null)
                    {
                        if (target.type == BallColor.KEY)
                        {
                            DestroyBalls[i].shootDestory(this._ballGroupManager.ballGroup, true, 0, 0, 1);
                            gameState = GameState.SUCCESS;
                        }
                        else
                            DestroyBalls[i].shootDestory(this._ballGroupManager.ballGroup, true, destroyNum, 0, 1);
                    }

                    else
                        DestroyBalls[i].shootDestory(this._ballGroupManager.ballGroup, false, destroyNum, 0, 1);
                }
            }
        }
    }
}
