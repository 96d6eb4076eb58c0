/*
 * Runs the main menu scene. On start it resets time scale and page state, sets up the payment
 * callback and analytics outside the editor, and, once the UserGuide flag is set, gives a
 * once-per-day sign-in reward. Prompts go through ShowPopWindow, which parents a PopWindow prefab
 * under Root. The gift and bag offers go through ShowGifWindow, and their confirm callbacks start
 * purchases of items 5 and 6. Escape opens a quit confirmation.
 */
using UnityEngine;
using System.Collections;

public class MenuManager : MonoBehaviour {

	public GameObject Index;
	public GameObject PopWindow;
	public GameObject Root;
	public GameObject GiftWindow;
	
	void Start () {
		StartCoroutine(SetCallBackObj ());
		Time.timeScale = 1;
		
		Constants.PrePage = PageName.Main;
		Constants.CurrPage = PageName.Main;
		// The same UserGuide flag decides which scene Enter loads.
		if(PlayerPrefs.GetInt ("UserGuide",0) == 1)
		{
			//签到
			Sign();
		}

	}
	
	IEnumerator SetCallBackObj()
	{
		// Payment and analytics setup is skipped in the macOS and Windows editors.
		if (Application.platform != RuntimePlatform.OSXEditor && Application.platform != RuntimePlatform.WindowsEditor) {
			MMPay.GetInstance().SetCallBackName ("MainMenuManager");
			TalkingDataGA.OnStart ("YOUR_TALKINGDATA_APP_ID", "MM Market");
			Constants.TkAcount = TDGAAccount.SetAccount (TalkingDataGA.GetDeviceId ());
			Constants.TkAcount.SetAccountType (AccountType.ANONYMOUS);
		}
		yield return null;
	}
	/// <summary>
	/// Ends the analytics session on pause and starts it again on resume.
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{
		if(pauseStatus) //退出
		{
			TalkingDataGA.OnEnd();
		}
		else
		{
			TalkingDataGA.OnStart("YOUR_TALKINGDATA_APP_ID", "MM Market");
		}
	}
	
	void OnApplicationQuit()
	{
		TalkingDataGA.OnEnd ();
	}
	
	void Sign()
	{
		string today = System.DateTime.Now.ToString("yyyyMMdd");
		// The key is "sign" plus the local yyyyMMdd date, so each calendar day has its own key and
		// the reward is given at most once per day on this device.
		string signKey = "sign" + today;
		//判断今天是否签到过
		if(PlayerPrefs.GetInt(signKey,0) == 0)
		{
			//没有则签到 先添加记录
			PlayerPrefs.SetInt(signKey,1);
			//随机2-8百送一个
			int giveCoin = UnityEngine.Random.Range(200,800);
			// The integer Random.Range excludes its upper bound, so giveCoin is 200 to 799 before
			// it is added here.
			BallsBll.GetUserInfo();
			BallsBll.AddMoney(giveCoin);
			BallsBll.GetUserTool(1);
			//td signes reward
			if(Application.platform != RuntimePlatform.OSXEditor && Application.platform != RuntimePlatform.WindowsEditor)
			{
				TDGAVirtualCurrency.OnReward(giveCoin,"签到奖励");
			}
			// Dropping the last two characters removes the day, leaving "box" plus yyyyMM, one key
			// per month.
			string boxKey = "box"+today.Substring(0,today.Length - 2);
			//如果开启大礼包
			if(ToolsManager.GetInstance().ShopTools[5].CurrBuyNum > 0)
			{
				if(PlayerPrefs.GetInt(boxKey,0) == 0)
				{
					ShowPopWindow("今日首次登陆\n您获得" + giveCoin + "金币！",ShowBox,ShowBox);
				}
				else
				{
					ShowPopWindow("今日首次登陆\n您获得" + giveCoin + "金币！",null,null);
				}
			}
			else
			{
				ShowPopWindow("今日首次登陆\n您获得" + giveCoin + "金币！",ShowGif,ShowGif);
			}
		}
	}

	public void ShowGif()
	{
		ShowGifWindow ("gift", ShowGiftPay);
	}

	public void ShowGiftPay()
	{
		MMPay.GetInstance().Buy (5, "BuyCallBack");
	}

	public void ShowBagPay()
	{
		MMPay.GetInstance().Buy (6, "BuyCallBack");
	}

	public void ShowBox()
	{
		ShowGifWindow ("bag", ShowBagPay);
	}
	
	// Update is called once per frame
	void Update () {
	if(Input.GetKeyDown(KeyCode.Escape))
		{
			// Only the confirm callback quits; closing the popup just dismisses it.
			ShowPopWindow("点击确定退出游戏",QuitGame);
		}
	}
	
	void QuitGame()
	{
		// The analytics session is ended before the application exits.
		TalkingDataGA.OnEnd ();
		Application.Quit();
	}
	
	void Enter()
	{
		// With the guide finished it loads Select. Otherwise it turns on guide mode and goes
		// through Loading.
		if(PlayerPrefs.GetInt ("UserGuide",0) == 1)
		{
			Constants.FromGame = false;
			Application.LoadLevel ("Select");
		}
		else
		{
			Constants.FromGame = true;
			Constants.GuideMode = true;
			Application.LoadLevel ("Loading" );
		}
	}
	
	
	/// <summary>
	/// Spawns the popup under Root at zero scale; PopWindow tweens it up to full size. Passing true
	/// sets the text at once instead of after the 0.2 s delay.
	/// </summary>
	public void ShowPopWindow(string content,PopWindow.CallBack suc = null,PopWindow.CallBack fail = null)
	{
		GameObject win = Instantiate (PopWindow, Vector3.zero, Quaternion.identity) as GameObject;
		win.transform.parent = Root.transform;
		win.transform.localScale = Vector3.zero;
		win.GetComponent<PopWindow> ().ShowPopWindow (content, suc, fail, true);
	}

	/// <summary>
	/// Same setup as ShowPopWindow, but uses the GiftWindow prefab and passes the offer type to it.
	/// </summary>
	public void ShowGifWindow(string type,PopWindow.CallBack suc = null,PopWindow.CallBack fail = null)
	{
		GameObject win = Instantiate (GiftWindow, Vector3.zero, Quaternion.identity) as GameObject;
		win.transform.parent = Root.transform;
		win.transform.localScale = Vector3.zero;
		win.GetComponent<GiftWindow> ().ShowItem (type, suc, fail);
	}
	
}
