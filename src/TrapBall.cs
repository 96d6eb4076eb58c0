/*
 * Trap ball. DoPunishment empties its grid cell and then calls MoveDown on the group. It then
 * destroys the ball through the base overload, checks for falling balls and counts one shot-down
 * ball.
 */
using UnityEngine;

public class TrapBall : ToolBall
{
    public override void collision()
    {
    }

    public void fixPosition()
    {

    }

    public override void shootDestory()
    {
        Destroy(gameObject);
    }
    public void DoPunishment(BallManager ballGroup)
    {
        _ballGroup.ballGroup[position.x, position.y] = null;
        _ballGroup.MoveDown();

        shootDestory(ballGroup, false, 0, 0, 1);

        GameLogic.instance.CheckFall();
        ScoreManager.instance.AddShootDownBall();
    }

    void Start()
    {

    }
    // Update is called once per frame
    void Update()
    {

    }
}
