/*
 * Moving ball whose shootDestory removes only this component, leaving the GameObject and its trail
 * in place.
 */
using UnityEngine;

public class XBall : MoveBall
{
    public override void collision()
    {
    }
    public override void shootDestory()
    {
        Destroy(this);
    }
    void Start()
    {
    
    }
    void Update()
    {
        
    }
}
