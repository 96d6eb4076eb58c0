/*
 * Runs the level-select scene. Panels for levels, shop and pet are shown one at a time, and their
 * labels are filled from the static UserInfo, Pet and ToolsManager data after BallsBll reloads it.
 * Purchases go through MMPay with "BuyCallBack" as the reply name. Most page-changing methods
 * record the open page in Constants.CurrPage, and Update reads it so Escape closes that page.
 * Starting a level runs StartGame, then ShowStartBoard, then NormalStart, whose heart animation
 * takes one energy before the "Loading" scene loads. While energy is below maximum, a coroutine
 * refreshes the recovery timer once a second.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BubbleGame.Scripts.View;
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    /// <summary>
    /// Skill list page index. NextSkillRow and PreSkillRow keep it between 1 and Skills.TotalPage,
    /// and InitPetInfo resets it to 1. The list itself is moved by UIScrollView, not by this value.
    /// </summary>
    private int CurrPage;
    public LevelMap Map;
    public GameObject MapObj;
    public UILabel Money;//货币数量
    public UILabel Life;//体力
    public float Distance;
    /// <summary>
    /// Sum of the Star values of all stored stage scores, recomputed by CountStar.
    /// </summary>
    public int TotalStar;
    public GameObject NormalBoard;
    public GameObject PowerBoard;
    public UISprite NormalBtn;
    public UISprite PowerBtn;
    public GameObject ShopPanel;
    public GameObject LevelPanel;
    public GameObject PetPanel;
    public GameObject StartBoard;
    public GameObject SettingPannel;
    public GameObject UsPannel;
    public GameObject WorldPannel;
    public GameObject GuidePannel;
    public GameObject GuidePage;
    public GameObject PopWindow;
    public GameObject GiftWindow;
    public GameObject Root;

    public SkillList Skills;

    #region 商店

    public UILabel Coin; //金币
    public UILabel ArrowNum;//锄头
    public UILabel WindNum; //扳手
    public UILabel ReviveNum; //复活卡
    #endregion

    #region 宠物系统

    public UILabel Health;
    public UILabel FeedMoney;
    public UILabel Property;
    public UILabel ScoreAdd;
    public UILabel CurrExp;
    public UILabel NeedExp;
    public UILabel LvTxt;

    public UISprite SkillImg;
    public UILabel SkillLvText;
    public UILabel SkillContent;
    public UILabel SkillScoreAdd;
    public UILabel SkillEnergyAdd;

    public UILabel TotalLife;
    public UILabel TotalScoreAdd;

    public UILabel StarTxt;
    public GameObject PetSprite;
    /// <summary>
    /// Awake replaces any Inspector value with the particle prefab loaded from Resources.
    /// </summary>
    public GameObject LevelUpStars;

    public UILabel StagePetLv;
    public UILabel StageScoreAdd;
    public UILabel StageTopScore;
    public UILabel StageTxt;
    public UILabel CountsTxt;
    public UILabel MinusTxt;

    #endregion 宠物系统

    #region 设置

    public UISlider soundValue;
    public UISprite MusicOnBtn;
    public UISprite MusicOffBtn;
    public UISprite AudioOnBtn;
    public UISprite AudioOffBtn;

    #endregion 设置

    public UIProgressBar ExpBar;

    public StageIcon[] StageIcons;

    public SkillTab[] Tabs;
    public AudioControl _audios;

    /// <summary>
    /// Sprite that AnimateStart flies along a three-point path, scales and fades when a level
    /// starts.
    /// </summary>
    public GameObject FlyHeart;
    public GameObject LevelWidget;
    /// <summary>
    /// Hidden by Start and UpdateGiftState once ShopTools[5] has been bought at least once.
    /// </summary>
    public GameObject GiftIcon;

    /// <summary>
    /// Cloud objects named Clouds3 to Clouds22, so index 0 is Clouds3; InitClouds hides a leading
    /// run of them.
    /// </summary>
    private List<GameObject> Clouds;


    private void Awake()
    {
        // Runs before Start so the star label is filled before the first frame.
        CountStar();
        BallsBll.GetUserInfo();
        LevelUpStars = Resources.Load("Particle/Pt_levelup_Star") as GameObject;
        Clouds = new List<GameObject>();
        // Adds 20 entries in name order. GameObject.Find returns null for a missing name, and that
        // null is still added, so each index stays tied to its name.
        for (int i = 3; i <= 22; i++)
        {
            Clouds.Add(GameObject.Find("Clouds" + i));
        }
        StartCoroutine(SetCallBackObj());
    }

    //2015-09-08增加容错
    IEnumerator SetCallBackObj()
    {
		// The callback object name is registered with MMPay only when not running in the OSX or
		// Windows editor.
		if (Application.platform != RuntimePlatform.OSXEditor&&Application.platform!= RuntimePlatform.WindowsEditor)//2015-12-28增加移动平台
		{
			MMPay.GetInstance().SetCallBackName("LevelManager");//增加设置方法, 传入主场景LevelManager
		}

        // The coroutine ends after one frame.
        yield return null;

    }

    /// <summary>
    /// Ends the analytics session when the app pauses and starts a new one when it resumes;
    /// OnApplicationQuit ends it too.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        // Pause.
        if (pauseStatus)
        {
            TalkingDataGA.OnEnd();
        }
        // Restart.
        else
        {
            TalkingDataGA.OnStart("YOUR_TALKINGDATA_APP_ID", "MM Market");
        }
    }

    private void OnApplicationQuit()
    {
        TalkingDataGA.OnEnd();
    }


    void Start()
    {
        // Reloads tool data so CurrBuyNum reflects past purchases; this is the same check that
        // UpdateGiftState repeats after a purchase.
        BallsBll.GetUserTool(1);
        if (ToolsManager.GetInstance().ShopTools[5].CurrBuyNum > 0)
        {
            GiftIcon.GetComponent<Animator>().cullingMode = AnimatorCullingMode.CullUpdateTransforms;
            GiftIcon.SetActive(false);
        }
        CurrPage = 1;
        //上来先直接显示关卡页
        ShowLevelPage();
        // Runs after ShowLevelPage has rebuilt the level balls, and scrolls the map to
        // UserInfo.CurrStage.
        InitMapPos();
        InitClouds();
        InitPetInfo();
        // Restores normal time speed so WaitForSeconds and the tweens in this scene run in real
        // time.
        Time.timeScale = 1f;
        //判断是否已经完成了教程
        if (PlayerPrefs.GetInt("UserGuide", 0) == 1)
        {
           
            // Coming back from the guide stage opens the guide page and clears both guide flags so
            // they do not carry over.
            if (Constants.FromGuide)
            {
                ShowGuidePage();
                Constants.FromGuide = false;
                Constants.GuideMode = false;
            }
            Constants.CurrPage = PageName.Select;
        }
        else
        {
            // The manager must be set before NextStep, because guide steps call back into this
            // object.
            GuidePannel.GetComponent<MenuGuide>().manager = this;
            GuidePannel.GetComponent<MenuGuide>().NextStep();
            GuidePannel.SetActive(true);
            Constants.CurrPage = PageName.Select;
        }
        //给Audio类传递场景关键字和BGMusic
        _audios.SetBgSound("Menu");
        _audios.BGMusic.Play();
        // Reloads user data so the energy comparison below uses current values.
        BallsBll.GetUserInfo();
        if (UserInfo.Energy < UserInfo.MaxEnergy)
        {
            StartCoroutine(StartCounts());
        }
    }


    public void InitMapPos()
    {
        // Subtracts the current stage node's y from the map's current local y and clamps the
        // result to -1065..1150; x is reset to 0. Example: map at 0 and stage 5 (node y -45) gives
        // 45; stage 40 (node y 1465) gives -1465, clamped to -1065.
        int stage = UserInfo.CurrStage;
        float posY = Map.Positions[stage].y;
        float mPos = MapObj.gameObject.transform.localPosition.y - posY;
        mPos = Mathf.Clamp(mPos, -1065, 1150);
        MapObj.transform.localPosition = new Vector3(0, mPos, 0);
    }

    public void InitClouds()
    {
        BallsBll.GetUserInfo();
        // hideCount = floor(Stage / 6), and the first hideCount*2-2 clouds are hidden. Stage 14
        // gives 2 and hides Clouds3 and Clouds4; Stage 6 gives 1 and hides none.
        int hideCount = Mathf.FloorToInt(UserInfo.Stage/6f);
        if (hideCount > 0)
        {
            for (int i = 0; i < hideCount*2-2; i++)
            {
                Clouds[i].SetActive(false);
            }
        }
        
    }

    /// <summary>
    /// 处理返回键功能
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            switch (Constants.CurrPage)
            {
                case PageName.Select:
                    // From the level page, Escape leaves this scene for Menu.
                    Application.LoadLevel("Menu");
                    break;
                case PageName.Shop:
                    ShowLevelPage();
                    break;
                case PageName.Pet:
                    ShowLevelPage();
                    break;
                case PageName.Setting:
                    //1.首先关闭UsPannel
                    CloseUs();
                    HideSetting();
                    Constants.CurrPage = PageName.Select;
                    break;
                case PageName.Guide:
                    ShowLevelPage();
                    break;
                case PageName.Confirm:
                    // Closes the start-level confirmation board and returns CurrPage to Select.
                    HideStartBoard();
                    break;
            }
        }
    }

    IEnumerator StartCounts()
    {
        bool isAdd = false;
        // InitCount gives the seconds left until the next energy point and reports through isAdd
        // whether energy was just added, which is when the life label needs refreshing.
        int Counts = BallsBll.InitCount(out isAdd);
        CountsTxt.text = TickToTime(Counts);
        if (isAdd)
        {
            Life.text = UserInfo.Energy + "/" + UserInfo.MaxEnergy;
        }
        yield return new WaitForSeconds(1f);
        if (UserInfo.Energy < UserInfo.MaxEnergy)
        {
            // Each run handles one tick and then starts a fresh coroutine while energy is still
            // below maximum; once full, the timer label is cleared.
            StartCoroutine(StartCounts());
        }
        else
        {
             CountsTxt.text = string.Empty;
        }
    }

    public string TickToTime(int counts)
    {
        // Formats seconds as (m:ss) with unpadded minutes: 125 gives (2:05), 60 gives (1:00), 600
        // gives (10:00).
        int minutes = (int) Math.Floor(counts/60f);
        int seconds = counts%60;
        string time1 = minutes + string.Empty;
        string time2 = seconds + string.Empty;
        if (seconds < 10)
        {
            if (seconds == 0) time2 = "00";
            else time2 = "0" + time2;
        }
        return "(" + time1 + ":" + time2 + ")";
    }

    public void ShowGiftPay()
    {
        // Passed as the success callback of the gift window opened by BuyGift.
        MMPay.GetInstance().Buy(5, "BuyCallBack");
    }

    public void ShowGifWindow(string type, PopWindow.CallBack suc = null, PopWindow.CallBack fail = null)
    {
        // Each call creates a new gift window instance under Root, starting at scale zero, and
        // passes the type and callbacks to GiftWindow.ShowItem.
        var mask = Instantiate(GiftWindow, Vector3.zero, Quaternion.identity) as GameObject;
        mask.transform.parent = Root.transform;
        mask.transform.localScale = Vector3.zero;
        mask.GetComponent<GiftWindow>().ShowItem(type,suc,fail);
    }

    public void ShowPopWindow(string content, PopWindow.CallBack suc = null, PopWindow.CallBack fail = null, bool delay = false)
    {
        // Each call creates a new popup under Root, starting at scale zero; suc and fail are
        // handed to PopWindow for its buttons.
        var mask = Instantiate(PopWindow, Vector3.zero, Quaternion.identity) as GameObject;
        mask.transform.parent = Root.transform;
        mask.transform.localScale = Vector3.zero;
        mask.GetComponent<PopWindow>().ShowPopWindow(content, suc, fail, delay);
    }

    public void CountStar()
    {
        List<UserScore> scores = BallsBll.GetStageInfo();
        // Reloads user data so UserInfo.Stage is current before computing the maximum.
        BallsBll.GetUserInfo();
        TotalStar = 0;
        // Allows three stars per stage up to and including UserInfo.Stage, so Stage 4 gives a
        // maximum of 15.
        int totalStar = (UserInfo.Stage + 1)*3;
        for (int i = 0; i < scores.Count; i++)
        {
            TotalStar += scores[i].Star;
        }
        StarTxt.text = TotalStar + "/" + totalStar;
    }

    public void StartGame(int level, int rPos)
    {
        // With no energy, only a popup is shown, and the stage is not stored.
        if (UserInfo.Energy <= 0)
        {
            ShowPopWindow("体力不足，请购买体力或等待体力恢复", null, null, true);
            return;
        }
        //1.存储当前关卡状态
        BallsBll.UpdateCurrStage(level);
        Constants.FromGuide = false;
        //2.加载关卡
        Invoke("ShowStartBoard", 0.1f);
    }

    public void EnterGuideStage()
    {
        // Goes straight to loading, skipping the start board, the heart animation and the energy
        // deduction.
        Constants.GuideMode = true;
        GameStart();
    }

    IEnumerator AnimateStart()
    {
        // In guide mode only the final 0.8 s wait runs before loading.
        if (!Constants.GuideMode)
        {
            Transform[] path = new Transform[3];
            FlyHeart.GetComponent<UISprite>().depth = 50;
            path[0] = FlyHeart.transform;
            path[1] = GameObject.Find("HeartPath").transform;
            path[2] = GameObject.Find("StartGame").transform;
            //1.扣除体力值
            BallsBll.DeductEnergy(1);
            Life.depth = 45;
            Life.text = UserInfo.Energy.ToString();
            MinusTxt.gameObject.SetActive(true);
            iTween.ScaleTo(MinusTxt.gameObject, new Vector3(2f, 2f, 2f), .5f);
            // Flies the heart from its own position through HeartPath to StartGame in 0.8 s while
            // the "-1" text grows.
            iTween.MoveTo(FlyHeart, iTween.Hash("path", path, "easetype", "linear", "time", 0.8f, "movetopath", false));
            iTween.ScaleTo(FlyHeart, new Vector3(2, 2, 2), 0.8f);
            yield return new WaitForSeconds(0.8f);
            TweenAlpha.Begin(FlyHeart, .8f, 0);
            TweenAlpha.Begin(MinusTxt.gameObject, .8f, 0);
            iTween.ScaleTo(FlyHeart, iTween.Hash("scale", new Vector3(5, 5f, 5f), "time", .8f));
        }
        // In normal mode this makes about 1.6 s in total before the Loading scene.
        yield return new WaitForSeconds(0.8f);
        GameStart();
    }


    public void NormalStart()
    {
        // Started by name, which Unity requires if it is to be stopped by name.
        StartCoroutine("AnimateStart");
    }

    public void GameStart()
    {
        Application.LoadLevel("Loading");
    }

    public void ShowStartBoard()
    {
        BallsBll.GetUserInfo();
        // Stages are stored from 0 and shown from 1.
        StageTxt.text = (UserInfo.CurrStage + 1) + string.Empty;
        StagePetLv.text = Pet.Level + "级";
        // ScoreAdd is a fraction, shown as a percent: 0.15 displays as 15%.
        StageScoreAdd.text = (Pet.ScoreAdd*100) + "%";
        // The high score is taken from UserScores at index CurrStage.
        StageTopScore.text =  UserScoresManager.GetInstance().UserScores[UserInfo.CurrStage].HighScores+ string.Empty;

        StartBoard.SetActive(true);
        Constants.CurrPage = PageName.Confirm;
    }

    public void HideStartBoard()
    {
        StartBoard.SetActive(false);
        Constants.CurrPage = PageName.Select;
    }

    public void NextSkillRow()
    {
        // Moves the page index forward, capped at Skills.TotalPage, and scrolls the list by a
        // fixed 2.3.
        CurrPage += 1;
        if (CurrPage >= Skills.TotalPage)
        {
            CurrPage = Skills.TotalPage;
        }
        Skills.GetComponent<UIScrollView>().Scroll(2.3f);
    }

    public void PreSkillRow()
    {
        // Moves the page index back, floored at 1, and scrolls the list the other way by the same
        // 2.3.
        CurrPage -= 1;
        if (CurrPage <= 1)
        {
            CurrPage = 1;
        }
        Skills.GetComponent<UIScrollView>().Scroll(-2.3f);
    }

    public void MusicOn()
    {
        // Stores the music switch as 1 or 0 and sets the two button sprites to match; ResetSound
        // then applies the stored settings. The other three switches below follow the same
        // pattern.
        PlayerPrefs.SetInt("IsMusicOn", 1);
        MusicOnBtn.spriteName = "音乐按下";
        MusicOffBtn.spriteName = "音乐关闭正常";
        _audios.ResetSound();
    }

    public void MusicOff()
    {
        PlayerPrefs.SetInt("IsMusicOn", 0);
        MusicOnBtn.spriteName = "音乐正常";
        MusicOffBtn.spriteName = "音乐关闭按下";
        _audios.ResetSound();
    }

    public void AudioOn()
    {
        PlayerPrefs.SetInt("IsSoundOn", 1);
        AudioOnBtn.spriteName = "音效按下";
        AudioOffBtn.spriteName = "音效关闭正常";
        _audios.ResetSound();
    }

    public void AudioOff()
    {
        PlayerPrefs.SetInt("IsSoundOn", 0);
        AudioOnBtn.spriteName = "音效正常";
        AudioOffBtn.spriteName = "音效关闭按下";
        _audios.ResetSound();
    }

    public void ChangeVolume()
    {
        // ShowSetting reads this value back, with 1 as its default.
        PlayerPrefs.SetFloat("soundvalue", soundValue.value);
        _audios.ResetSound();
    }


    public void GoBack()
    {
        Application.LoadLevel("Menu");
    }


    public void BuyRmbTools(string type)
    {
		try
		{
			// The product index passed to MMPay comes from Code.EasyDecode(type).
			MMPay.GetInstance().Buy(Code.EasyDecode(type), "BuyCallBack");
		}
		catch (Exception)
		{
		}
    }

    public void BuyGift()
    {
        // Opens the confirmation window for this item, with the matching purchase method as its
        // success callback; BuyArrow and BuyWave work the same way with products 4 and 3.
        ShowGifWindow("gift", ShowGiftPay);
    }

    public void BuyArrow()
    {
        ShowGifWindow("arrow", MMArrow);
    }

    public void MMArrow()
    {
        MMPay.GetInstance().Buy(4, "BuyCallBack");
    }

    public void BuyWave()
    {
        ShowGifWindow("wave", MMWave);
    }

    public void MMWave()
    {
        MMPay.GetInstance().Buy(3, "BuyCallBack");
    }

    public void UpdateGiftState()
    {
        BallsBll.GetUserTool(1);
        if (ToolsManager.GetInstance().ShopTools[5].CurrBuyNum > 0)
        {
            GiftIcon.GetComponent<Animator>().cullingMode = AnimatorCullingMode.CullUpdateTransforms;
            GiftIcon.SetActive(false);
        }
    }

    public void BuyCoinTools(string type)
    {
        // The decoded type is the index into ShopTools for the item being bought.
        GoodsItem check = ToolsManager.GetInstance().ShopTools[Code.EasyDecode(type)];
        if (check.Rmb == "σ")//2015-12-28 判断金钱购买货道具
        {
        }
        else
        {
            // Refuses when CurrBuyNum has already reached the decoded MaxPurchaseNum.
            if (check.CurrBuyNum >= Code.EasyDecode(check.MaxPurchaseNum))
            {
                ShowPopWindow("已达到最大购买次数");
                return;
            }
            // Result codes: 1 means bought and reported to analytics, 0 means too few coins and
            // offers BuyCoin, and 3 means the item can be bought only once. Any other value shows
            // no message.
            int result = BallsBll.BuyItems(Code.EasyDecode(type), 1);
            if (result == 1)
            {
                ShowPopWindow("购买成功");
                TDGAItem.OnPurchase(check.Content, 1, Code.EasyDecodeToFloat(check.Price));
            }
            else if (result == 0)
            {
                ShowPopWindow("金币不足，点击确认立即获得12000金币，只需6元", BuyCoin);
            }
            else if (result == 3)
            {
                ShowPopWindow("只能购买一次");
            }
            // Tool counts and the power board are refreshed whatever the result.
            InitToolsNum();
            PowerBoard.GetComponent<PowerUpBoard>().UpdateItem();
        }
    }

    public void BuyCoin()
    {
		MMPay.GetInstance().Buy(0, "BuyCallBack");
    }

    public void MMCoin()
    {
		MMPay.GetInstance().Buy(0, "BuyCallBack");
    }


    /// <summary>
    /// 显示常规道具信息
    /// 显示增益道具信息
    /// </summary>
    public void ShowNormalBoard()
    {
        NormalBoard.SetActive(true);
        PowerBoard.SetActive(false);
        // A white tint marks the active tab and (180, 180, 120) dims the other; ShowPowerUpBoard
        // swaps them.
        NormalBtn.color = new Color32(255, 255, 255, 255);
        PowerBtn.color = new Color32(180, 180, 120, 255);
    }

    public void ShowPowerUpBoard()
    {
        PowerBoard.SetActive(true);
        NormalBoard.SetActive(false);
        NormalBtn.color = new Color32(180, 180, 120, 255);
        PowerBtn.color = new Color32(255, 255, 255, 255);
    }

    public void HideAllPannel()
    {
        // Hides only the main panels. The settings panel is hidden separately, for example by
        // ShowGuidePage.
        WorldPannel.SetActive(false);
        LevelPanel.SetActive(false);
        ShopPanel.SetActive(false);
        PetPanel.SetActive(false);
        GuidePage.SetActive(false);
    }

    private void CheckGuide()
    {
        // The guide opens only while the MenuGuide preference is 0, which is then set to 1 so it
        // shows once.
        if (PlayerPrefs.GetInt("MenuGuide", 0) == 0)
        {
            GuidePannel.SetActive(true);
            GuidePannel.GetComponent<MenuGuide>().manager = this;
            GuidePannel.GetComponent<MenuGuide>().NextStep();
            PlayerPrefs.SetInt("MenuGuide", 1);
        }
    }

    public void ShowLevelPage()
    {
        int stage = PlayerPrefs.GetInt("CurrStage", 0);
        HideAllPannel();
        LevelPanel.SetActive(true);
        // Rebuilds every level ball each time the page is shown.
        Map.CreateLevels();
        // Uses the values last loaded into UserInfo; this method does not reload them.
        Money.text = UserInfo.Pearl+ string.Empty;
        Life.text = UserInfo.Energy + "/" + UserInfo.MaxEnergy;
        Constants.CurrPage = PageName.Select;
    }

    public void ShowShopPage()
    {
        HideAllPannel();
        ShopPanel.SetActive(true);
        ShowNormalBoard();
        InitToolsNum();
        Constants.CurrPage = PageName.Shop;
    }

    public void ShowPetPage()
    {
        HideAllPannel();
        PetPanel.SetActive(true);
        InitPetInfo();
        Constants.CurrPage = PageName.Pet;
    }

    public void ShowSetting()
    {
        SettingPannel.SetActive(true);
        float volume = PlayerPrefs.GetFloat("soundvalue", 1);
        int musicswitch = PlayerPrefs.GetInt("IsMusicOn", 1);
        int audioswitch = PlayerPrefs.GetInt("IsSoundOn", 1);
        soundValue.value = volume;
        // Calling MusicOn or MusicOff re-saves the stored value and also sets the button sprites
        // and sound to match.
        if (musicswitch == 1)
            MusicOn();
        else
        {
            MusicOff();
        }
        if (audioswitch == 1)
            AudioOn();
        else
        {
            AudioOff();
        }
        Constants.CurrPage = PageName.Setting;
    }

    public void ShowUsPannel()
    {
        // Replaces the settings panel with UsPannel. CurrPage stays Setting, so Escape goes
        // through CloseUs.
        UsPannel.SetActive(true);
        SettingPannel.SetActive(false);
    }

    public void CloseUs()
    {
        UsPannel.SetActive(false);
        ShowSetting();
    }

    public void ShowGuidePage()
    {
        HideAllPannel();
        SettingPannel.SetActive(false);
        GuidePage.SetActive(true);
        Constants.CurrPage = PageName.Guide;
    }

    public void HideSetting()
    {
        SettingPannel.SetActive(false);
    }

    public void ShowCallConfirm()
    {
        ShowPopWindow("点击确认拨打客服热线", CallService, null, true);
    }

    public void CallService()
    {
		// The service call is made only outside the OSX and Windows editors.
		if (Application.platform != RuntimePlatform.OSXEditor&&Application.platform!= RuntimePlatform.WindowsEditor)
		{
			MMPay.GetInstance().CallService();
		}

    }

    public void ShowNextTab()
    {
        // The two tabs are exclusive: ShowNextTab activates Tabs[0] and ShowOweTab activates
        // Tabs[1].
        Tabs[0].SetStatue(true);
        Tabs[1].SetStatue(false);
    }

    public void ShowOweTab()
    {
        Tabs[0].SetStatue(false);
        Tabs[1].SetStatue(true);
    }

    public void InitPetInfo()
    {
        BallsBll.GetUserInfo();
        //设置骑士经验等信息
        LvTxt.text = Pet.Level + string.Empty;
        // Below level 20, next-level data is read at index Level. At level 20 or above the bar is
        // shown full, using ExpData[19].
        if (Pet.Level < 20)
        {
            NeedExp.text = Pet.ExpData[Pet.Level] + string.Empty;
            CurrExp.text = Pet.CurrExp + string.Empty;
            // The float cast avoids integer division: CurrExp 30 with ExpData 120 gives 0.25.
            ExpBar.value = (float) Pet.CurrExp/Pet.ExpData[Pet.Level];
            // The feed cost shown is a tenth of the experience needed: 120 gives 12.
            FeedMoney.text = (Pet.ExpData[Pet.Level]/10) + string.Empty;
            ///技能描述
            SkillImg.spriteName = Pet.SkillsImg[Pet.Level];
            SkillContent.text = Pet.SkillsContent[Pet.Level];
            SkillLvText.text = string.Empty + ((Pet.Level + 1));//2015-09-06 修正探险鸟的显示技能等级
            // Shows the score bonus gained at the next level as a truncated percent: for example,
            // Add values 0.15 and 0.20 give 5%.
            SkillScoreAdd.text = "分数 +" + (int)((Pet.Add[Pet.Level + 1] - Pet.Add[Pet.Level]) * 100) + "%";
            // The energy bonus line is shown only below level 10.
            if(Pet.Level<10)
            {
                SkillEnergyAdd.text = "体力 +1";
            }
            else
            {
                SkillEnergyAdd.text = string.Empty;
            }
            ShowNextTab();
        }
        else
        {
            ExpBar.value = 1f;
            FeedMoney.text = string.Empty;
            NeedExp.text = Pet.ExpData[19] + string.Empty;
            CurrExp.text = Pet.ExpData[19] + string.Empty;
            ShowOweTab();
            // At the top level the next-level tab is hidden.
            Tabs[0].Hide();
        }
        Property.text = UserInfo.Pearl+ string.Empty;
        ScoreAdd.text = (Pet.ScoreAdd * 100) + string.Empty;//变成百分比
        StagePetLv.text = Pet.Level + "级";
        StageScoreAdd.text = (Pet.ScoreAdd * 100) + "%";
        TotalScoreAdd.text = "分数 +" + (Pet.ScoreAdd * 100) + "%";
        TotalLife.text = "体力 +" + UserInfo.MaxEnergy;
        // Equals Level + 5, capped at 15: level 4 shows 9 and level 12 shows 15.
        Health.text = (Pet.Level + 5 > 15 ? 15 : Pet.Level + 5) + string.Empty;//调整基础生命值变更为生命上限变更
        // Returns the skill list to its first page and start position before refilling it.
        CurrPage = 1;
        Skills.gameObject.transform.localPosition = new Vector3(0, 10, 0);
        Skills.InitSkillList();
    }

    public void InitShopItem()
    {
        InitToolsNum();
        NormalBoard.GetComponent<ToolBoard>().UpdateItem();
    }

    public void InitToolsNum()
    {
        //2015-09-06 直接计算
        BallsBll.GetUserInfo();
        BallsBll.GetUserTool(1);
        Coin.text = UserInfo.Pearl+ string.Empty;
        // UserTools index 1 is shown as the wrench count, index 0 as the arrow count and index 7
        // as the revive count.
        WindNum.text = ToolsManager.GetInstance().UserTools[1].Numb+ string.Empty; //扳手
        ArrowNum.text = ToolsManager.GetInstance().UserTools[0].Numb + string.Empty;
        ReviveNum.text = ToolsManager.GetInstance().UserTools[7].Numb + string.Empty;
    }

    public void FeedPet()
    {
        string reason = string.Empty;
        // BallsBll.FeedPet reports success and sets reason; "升级" marks a level-up.
        if (BallsBll.FeedPet(out reason))
        {
            _audios.Pet.Play();
            //1.宠物播放急动画  暂停
            PetSprite.GetComponent<Animator>().enabled = false;
            // The first tween moves the pet to (60, -10) in 0.3 s; the second, delayed 0.3 s,
            // drops it to (60, -37).
            iTween.MoveTo(PetSprite, iTween.Hash("position", new Vector3(60, -10, 0), "time", .3f, "easetype", "easeInBack", "islocal", true));
            iTween.MoveTo(PetSprite, iTween.Hash("position", new Vector3(60, -37, 0), "time", .3f, "easetype", "linear", "islocal", true, "delay", .3f, "oncomplete", "ResetPet", "oncompletetarget", gameObject));
            //2.UI刷新    
            InitPetInfo();
            //3.输出提示信息
            if (reason == "升级")
            {
                //4.升级特效
                var star = Instantiate(LevelUpStars, Vector3.zero, Quaternion.identity) as GameObject;
                // Level-up particles are parented to the pet, 50 units above it.
                star.transform.parent = PetSprite.transform;
                star.transform.localPosition = new Vector3(0, 50, 0);
                star.transform.localScale = Vector3.one;
                Constants.TkAcount.SetLevel(Pet.Level);               
            }					
        }
        else
        {
            // Any feeding failure shows the coin-shortage popup, with BuyCoin on confirm.
            ShowPopWindow("金币不足，点击确认立即获得12000金币，只需6元", BuyCoin);
        }
    }

    public void ResetPet()
    {
        PetSprite.GetComponent<Animator>().enabled = true;
    }
}
