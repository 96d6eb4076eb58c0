using UnityEngine;

// 分裂球
public class DoubleBall : MoveBall {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
