/*
 * Map icon for one stage group. Clicking it opens the level page only when the group is unlocked,
 * and it can hide its fog and show route markers.
 */
using UnityEngine;
using BubbleGame.Scripts.View;

public class StageIcon : MonoBehaviour {

	public int Stage;
	public LevelManager manager;
	public GameObject[] RouteSpot;//每个关卡组件都自带一些路线
	public GameObject Fog;
	// Use this for initialization
	void Start () {
		manager = GameObject.Find ("LevelManager").GetComponent <LevelManager>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnClick()
	{
		BallsBll.GetUserInfo ();
		int stage = UserInfo.Stage;
		// Each 12 cleared levels unlock one group: UserInfo.Stage 25 gives floor(2.08) = 2, so
		// icons with Stage 0 to 2 respond.
		int maxStage = Mathf.FloorToInt(stage / 12f);
		if(Stage > maxStage) //判断是否解锁
		{
			return ;
		}
		// The chosen group is saved under CurrStage before the level page opens.
		PlayerPrefs.SetInt ("CurrStage",Stage);
		manager.ShowLevelPage();
	}
	
	public void HideFog()
	{
		if(Fog != null)
		{
	     Fog.SetActive (false);
		}
	}
	
	public void ShowRoute()
	{
		//提示下一关的路线
		if(RouteSpot != null && RouteSpot.Length > 0)
		{
			for(int i=0;i<RouteSpot.Length;i++)
			{
				RouteSpot[i].SetActive(true);
			}
		}
	}
}
