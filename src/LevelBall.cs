/*
 * One level button on the map. InitLevel picks one of three looks. A level beyond the next
 * playable one is disabled and dark. A reachable level short of the stars it needs shows a lock
 * and records how many stars are missing. Any other level lights up and shows the stars earned.
 * OnClick either ignores the click, shows the missing-star message through LevelManager, or starts
 * the level.
 */
using UnityEngine;
using System.Collections.Generic;
using BubbleGame.Scripts.View;

public class LevelBall : MonoBehaviour 
{
	public UILabel LevelTxt;
	public LevelManager manager;
	public GameObject[] Stars;
	public GameObject BgOff;
	public GameObject BgOn;
	public UISprite Lock;

	private int Level;
	private int RotatePos;
	private bool isLock;
	private int star;
	// Use this for initialization
	void Awake()
	{
		isLock = false;
	}

	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void InitLevel(int level,int rPos)
	{	
		this.Level = level;
        // Only the level right after CurrStage keeps its animation running while it is off-screen.
        if (UserInfo.CurrStage + 1 == Level)
        {
            BgOn.GetComponent<Animator>().cullingMode = AnimatorCullingMode.AlwaysAnimate;
        }
		this.RotatePos = rPos;
		
		this.LevelTxt.text = level.ToString();

	   int userStagePass = UserInfo.Stage;

		//解锁数
		int NeedStarNum = UserScoresManager.GetInstance().UserScores[this.Level - 1].UnlockNum;
		// 判断是否可以玩，只能一关一关玩
		if (level > userStagePass+1)
		{
		    this.GetComponent<UIButton>().isEnabled = false;
		    BgOff.SetActive(true);
		    BgOn.SetActive(false);
            Lock.gameObject.SetActive(false);
        }
		else
        {
			// Levels are numbered from 1 while UserScores starts at 0, hence Level - 1. For
			// example, a TotalStar of 20 against an UnlockNum of 24 locks the button, and
			// CountStar stores 4.
			if (manager.TotalStar < NeedStarNum)
			{
				Lock.gameObject.SetActive(true);
				isLock = true;
				CountStar();
				BgOff.SetActive(true);
				BgOn.SetActive(false);
			}
			else
			{
				BgOff.SetActive(false);
				BgOn.SetActive(true);
				Lock.gameObject.SetActive(false);
				InitStars();
			}
		}
	}



	private void InitStars()
	{
		UserScore UserScore = UserScoresManager.GetInstance().UserScores[this.Level-1];
		
        foreach (var item in this.Stars)
        {
            item.SetActive(false);
        }
		
		// Turns on the first Star objects in order, so a score of 2 lights Stars[0] and Stars[1].
		for (int i = 0; i < UserScore.Star; i++)
		{
			this.Stars[i].SetActive(true);
		}
	}

	void OnClick()
	{
	    BallsBll.GetUserInfo();

		//需要第X关刚球过关过后才可以玩第X+1关
        if (Level > UserInfo.Stage+1)
            return;

        // A locked level never reaches StartGame and only shows the count stored by CountStar.
        if (isLock)
        {
            manager.ShowPopWindow("还差" + star + "颗星星才能解锁下一关！\n重新挑战之前的关卡获得更多星星吧！",null,null,false);
            return;
        }

		if (manager != null)
		{
			manager.StartGame(this.Level,this.RotatePos);
		}
	}

    /// <summary>
    /// Stores UnlockNum minus the map's total stars in star, and returns true when no stars are
    /// missing.
    /// </summary>
    public  bool CountStar()
    {
        List<UserScore> userStageInfo = BallsBll.GetStageInfo();
        int index = Level - 1;
        star = userStageInfo[index].UnlockNum - manager.TotalStar;
        if (star <= 0)
            return true;
        return false;
    }
}
