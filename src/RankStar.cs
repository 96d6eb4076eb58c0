using UnityEngine;

public class RankStar : MonoBehaviour {

	public GameObject Star;
	
	private bool IsShow;
	// Use this for initialization
	void Start () {
		IsShow = false;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void SetStarOn()
	{
		if(IsShow) return;
		Star.SetActive(true);
		IsShow = true;
	}
}
