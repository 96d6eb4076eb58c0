/*
 * Wooden tool ball. When shot it spawns a rock bomb particle that is removed after 1.5 seconds,
 * destroys itself through the base overload and counts one shot-down ball.
 */
using UnityEngine;

public class WoodXBall : ToolBall
{
    public override void collision()
    {

    }

    public void fixPosition()
    {

    }

    public void shootDestory(BallManager ballGroup)
    {

		Destroy (Instantiate(particle.Pt_RockBomb,transform.position,Quaternion.identity), 1.5f);
        shootDestory(ballGroup, false, 0, 0, 1);
        ScoreManager.instance.AddShootDownBall();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
