/*
 * Builds one ring of twelve level buttons for a stage. It clears any earlier buttons, tints the
 * background by stage and shows the stage's stars out of 36. It then places the buttons clockwise
 * from the top at Radius, giving each one the scene's LevelManager and its level number.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelCircle : MonoBehaviour 
{

	public GameObject LevelBall;
	public float Radius;
	float Degree;
	int Stage;
	public UISprite Pointer;

	public UISprite Bg;

	public UILabel StarLabel;

	public List<GameObject> balls;

	/// <summary>
	/// Six colours, one for each stage from 0 to 5.
	/// </summary>
	private UnityEngine.Color32[] colors = 
	{
		new UnityEngine.Color32(255,240,69,255),
		new UnityEngine.Color32(0,184,125,255),
		new UnityEngine.Color32(171,55,87,255),
		new UnityEngine.Color32(179,104,34,255),
		new UnityEngine.Color32(122,84,136,255),
		new UnityEngine.Color32(103,144,40,255),
	};

	// Use this for initialization
	void Awake()
	{
		// Degrees-to-radians factor, pi / 180.
		this.Degree = 0.0174532924f;
	}

	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	public void CreateLevels(int stage)
	{
		Stage = stage;
		//最低层级
		int baseLevel = stage*12; 
		//层级球总数
		int total = 12; 

		// Sprite names count from 1, so stage 0 uses the name ending in 01.
		Pointer.spriteName = "指针0"+(stage+1);

		if (balls == null)
		{
			balls = new List<GameObject>();
		}
		else
		{
			for (int i = 0; i < balls.Count; i++)
			{
				Destroy(balls[i]);
			}
			balls.Clear();
		}

		Bg.color = colors[stage];
		
		List<UserScore> userStageInfo = BallsBll.GetStageInfo();
		int starNum = 0;

		LevelManager Manager = GameObject.Find("LevelManager").GetComponent<LevelManager>();
		for (int i = 0; i < total;i++)
		{
			starNum += userStageInfo[baseLevel + i].Star;
		}
		
		// 36 is twelve levels at three stars each.
		StarLabel.text = starNum + "/36";

		for (int i =0 ; i < total; i++)
		{
			// Each step is 30 degrees. Cos gives y and sin gives x, so i = 0 is straight up and i
			// = 3 is at (Radius, 0), which makes the order clockwise.
			float height = Radius * Mathf.Cos(Degree * i * 30);
			float width = Radius * Mathf.Sin(Degree * i * 30);
			Vector3 Pos = new Vector3(width, height, 0);
			
			
			GameObject levelBall =  Instantiate(this.LevelBall, Pos, Quaternion.identity) as GameObject;
			
			
			levelBall.transform.parent = this.gameObject.transform;
			levelBall.transform.localScale = Vector3.one;
			levelBall.transform.localPosition = Pos;

			LevelBall ballItem = levelBall.GetComponent<LevelBall>();

			ballItem.manager = Manager;

			// Level numbers start at 1, so stage 1 with i = 0 gives level 13.
			ballItem.InitLevel(baseLevel + i+1 ,i);

			this.balls.Add(levelBall);
		}
	}
}
