using UnityEngine;

// 魔法实心小球
public class MagicFixedBall : CommonBall { 
    // Use this for initialization
    void Start()
    {
        base.Start();
        type = BallColor.X;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
