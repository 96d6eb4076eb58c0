using UnityEngine;


public class SkullBall : FixedBall
{
    // Update is called once per frame
    void Update()
    {

    }

    public override void shootDestory()
    {
    }
}
