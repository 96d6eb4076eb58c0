/*
 * Implements a ball that, when hit, plays a fish effect loaded from Resources, adds one to the
 * fish count, and leaves the grid without the standard particle or score popup.
 */
using UnityEngine;

public class FishBall : ToolBall {

    private const string _fishBallAnimatorName = "Particle/Fish Ball Bomb Fx";

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void shootDestory(BallManager ballGroup)
    {
        PlayEffect();
        ScoreManager.instance.addFish();
        shootDestory(ballGroup,false,0,0);
    }

    public void PlayEffect()
    {
        // The prefab is loaded on each call; if it is missing, the effect is skipped.
        FishBallEffect fishBallEffectPrefab = Resources.Load<FishBallEffect>(_fishBallAnimatorName);
        if(fishBallEffectPrefab != null)
        {
            Instantiate(fishBallEffectPrefab, transform.position, Quaternion.identity);
        }
    }

}
