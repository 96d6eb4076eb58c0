using UnityEngine;

// 变色块
public class MagicBall : MoveBall {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
