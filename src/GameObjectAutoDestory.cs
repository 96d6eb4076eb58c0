using UnityEngine;

public class GameObjectAutoDestory : MonoBehaviour {
	public float time;

	// Use this for initialization
	void Start () {
        if (time>0)
	    Destroy( gameObject, time);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
