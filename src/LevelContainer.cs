/*
 * On Start, lays out map pages side by side, one ring group for every twelve levels, 562 units
 * apart, and records the page count.
 */
using UnityEngine;

public class LevelContainer : MonoBehaviour
{
	public GameObject BallGroup;
	public int TotalPage;
	// Use this for initialization
	void Start () 
	{
		this.InitLevels(0,60);
	}

	// Update is called once per frame
	void Update () 
	{
	 
	}

	/// <summary>
	/// 行星模式
	/// </summary>
	/// <param name="begin">第一个关卡一般应该为0</param>
	/// <param name="total">总共多少关</param>
	public void InitLevels(int begin, int total)
	{
		// Rounds up, so 60 levels give 5 pages and 61 levels would give 6.
		int totalStage = (int)(Mathf.Ceil(total*1.0f/12));
		this.TotalPage = totalStage;
		for (int i = 0; i < totalStage;i++)
		{
			GameObject g = Instantiate(BallGroup,Vector3.zero,Quaternion.identity) as GameObject;
			g.transform.parent = this.transform;
			g.transform.localPosition = new Vector3(562*i,0,0);
			g.transform.localScale = Vector3.one;
		}
	}


}
