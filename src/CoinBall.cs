/*
 * Implements a collectible ball that, when hit, plays a burst effect loaded from Resources and
 * leaves the grid without the standard particle or score popup. It also awards 5 pearls and one
 * shot-down ball.
 */
using UnityEngine;

public class CoinBall : ToolBall {

    private const string _pearlBallFxPrefabName = "Particle/Pearl Ball Bomb Fx";

    public int money;
    public void fixPosition()
    {
        
    }

    public override void collision()
    {
        
    }

    public void shootDestory(BallManager ballGroup)
    {
        PlayEffect();
        shootDestory(ballGroup, false, 0, 0);
        ScoreManager.instance.addPearl(5);
        ScoreManager.instance.AddShootDownBall();
    }


	void Update()
	{

	}


    public void PlayEffect()
    {

        // The prefab is loaded on every call; if it is missing, no effect is shown.
        CoinBallEffect coinBallEffectPrefab = Resources.Load<CoinBallEffect>(_pearlBallFxPrefabName);
        if(coinBallEffectPrefab != null)
        {
            Instantiate(coinBallEffectPrefab, transform.position, Quaternion.identity);
        }
    }	
}
