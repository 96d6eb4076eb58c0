using UnityEngine;

// 彩色实心泡
public class ColorXBall : CommonBall {

	// Use this for initialization
	void Start () {
        base.Start();
        type = BallColor.X;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
