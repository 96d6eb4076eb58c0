/*
 * Drives the in-game UI of a bubble-shooting stage: pause and resume, the revive prompt, the fail
 * and success panels, combo and danger feedback, the two prop buttons with their cooldowns,
 * in-game purchases and screenshot sharing. Awake collects scene objects by name and loads the
 * popup prefabs, Start fills the first labels, and Update animates prop cooldowns and turns Escape
 * into a pause. Pausing and shop windows stop play by setting Time.timeScale to 0, and each resume
 * path sets it back to 1 before any scaled-time Invoke or wait. Stored player data goes through
 * BallsBll, while per-stage counts come from ScoreManager.instance and pass through
 * Code.EasyDecode before use.
 */
using System.Collections;
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using BubbleGame.Scripts.View;
using BubbleGame.Scripts;
using LitJson;
using cn.sharesdk.unity3d;

public class GameUIControl : MonoBehaviour
{
    /// <summary>
    /// launch and gameManager are filled in Awake. The public manager field is looked up from the
    /// same "Game Manager" object, so manager and gameManager hold one component and the methods
    /// below use either name.
    /// </summary>
    LaunchBallManager launch;
    GameManager gameManager;

    #region game variable
    public int score;

    public int coin;
    #endregion

    #region prefebs
    public GameManager manager;
    public GameObject panelPause;
    public GameObject panelSuccess;
    public GameObject panelFail;
    public GameObject panelShare;
    public GameObject panelBlackBG;
    public GameObject Mask;
    public BoxCollider rayHitCollider;
    public GameObject successBackBtn;
    public GameObject successRestartBtn;
    public GameObject successPlayBtn;
    public GameObject shareBtn;
    #endregion

    #region label
    public UILabel label_Score;
    public UILabel label_TopScore;
    public UILabel label_Coin;
    public UILabel label_Percent;
    public UILabel label_stageScore;
    public UILabel label_petScore;
    public UILabel label_timeScore;
    public UILabel label_stage;
    public UILabel label_suc_stage;
    #endregion

    #region Properties
    public GameObject sprite_prod_1;
    public GameObject sprite_prod_2;
    public int id_prop_1;
    public int id_prop_2;

    public GameObject lackCoinTips;
    public bool isShowingLackCoinTips;

    public Material skillCDMaterial;
    public Material skillCDMaterial2;

    /// <summary>
    /// Cooldown sweep values fed to the "_Offset" property of the two prop cooldown materials.
    /// IE_SkillCD and IE_SkillCD2 set them to 1, and Update lowers them by 0.2 per second, so a
    /// full sweep lasts 5 seconds, matching the cooldown length passed in.
    /// </summary>
    private float CDfloat;
    private float CDfloat2;

    /// <summary>
    /// Cleared for the length of a prop cooldown and set again when it ends. Update animates a
    /// sweep only while its flag is false.
    /// </summary>
    public bool isCanUseProp;
    public bool isCanUseProp2;

    public tk2dTextMesh text_Pearl;
    public tk2dTextMesh text_Score;
    public tk2dTextMesh text_Level;

    public bool isHaveUpgradeToGold;
    public bool isHaveUpgradeToSilver;

    public tk2dTextMesh text_prop_1;
    public tk2dTextMesh text_prop_2;
    #endregion

    #region danger line
    public GameObject dangerPlane;
    #endregion 

    /// <summary>
    /// Set true by GameBtnProhibit once it has disabled the game button colliders, and back to
    /// false by GameBtnActive, so true here means the buttons are currently blocked.
    /// </summary>
    public bool isGameButtonActive;
    public BoxCollider[] gameButton;

    /// <summary>
    /// Saved by Game_Pause and written back by Game_Play, so resuming returns to the state play was
    /// in rather than to a fixed one.
    /// </summary>
    public GameState stateBeforePause;

    public UILabel shareSocre;
    public UILabel sharePlayerName;
    public UISprite sharePlayerHeadProtrait;

    public GameObject rebirthDrug;
    public GameObject drugHighlight;
    public GameObject drugBacklight;
    public UILabel label_Drugprice;

    public AudioControl _audio;
    public BallGroupManager group;
    public ParticleControl particleControl;

    public Texture2D gold;
    public Texture2D silver;
    public Texture2D copper;

    /// <summary>
    /// Result of BallsBll.CheckScore kept by DataHandle for the stage just finished.
    /// </summary>
    private bool breakRecord;

    /// <summary>
    /// Last streak values handled by ShowMotivateText and ShowCombText. A call with the same value
    /// as the last one returns at once, so one streak shows its effect a single time.
    /// </summary>
    private int _motivateTextStreak;
    private int _combTextStreak;

    #region SuccessUI
    public GameObject Star1;
    public GameObject Star2;
    public GameObject Star3;
    public GameObject GoldenMedal;
    public GameObject BackLight;
    #endregion

    /// <summary>
    /// 弹窗的prefab
    /// </summary>
    public GameObject PopWindow;
    public GameObject GWindow;
    public GameObject Root;
    /// <summary>
    /// GameObject.Find returns only active objects, so the pause, success, fail, mask and danger
    /// objects must be active when the scene loads; Start deactivates them only after they are
    /// looked up here. Any name that is not found leaves a null, which fails at the GetComponent or
    /// renderer access that follows.
    /// </summary>
    private void Awake()
    {
        Root = GameObject.Find("UI Root (2D)");

        launch = GameObject.Find("Launch Ball Manager").GetComponent<LaunchBallManager>();
        gameManager = GameObject.Find("Game Manager").GetComponent<GameManager>();

        manager = GameObject.Find("Game Manager").GetComponent<GameManager>();
        panelPause = GameObject.Find("Panel(Pause)");
        panelSuccess = GameObject.Find("Panel(Success)");
        panelFail = GameObject.Find("Panel(Fail)");
        panelBlackBG = GameObject.Find("Panel(Black BG)");
        rayHitCollider = GameObject.Find("Sprite BG").GetComponent<BoxCollider>();
        Mask = GameObject.Find("Mask");

        successBackBtn = GameObject.Find("Panel(Success)/Button Menu");
        successRestartBtn = GameObject.Find("Panel(Success)/Button Restart");
        successPlayBtn = GameObject.Find("Panel(Success)/Button Play");
        shareBtn = GameObject.Find("Panel(Success)/Button Share");

        Star1 = GameObject.Find("Panel(Success)/Star1");
        Star2 = GameObject.Find("Panel(Success)/Star2");
        Star3 = GameObject.Find("Panel(Success)/Star3");
        GoldenMedal = GameObject.Find("Panel(Success)/Sprite (text_suc)");
        BackLight = GameObject.Find("Panel(Success)/BackLight");

        label_Score = GameObject.Find("Label Score").GetComponent<UILabel>();
        label_TopScore = GameObject.Find("Label TopScore").GetComponent<UILabel>();
        label_Coin = GameObject.Find("Label Coin").GetComponent<UILabel>();
        label_Percent = GameObject.Find("Label Percent").GetComponent<UILabel>();
        label_stageScore = GameObject.Find("Label StageScore").GetComponent<UILabel>();
        label_timeScore = GameObject.Find("Label TimeScore").GetComponent<UILabel>();
        label_petScore = GameObject.Find("Label PetScore").GetComponent<UILabel>();
        label_stage = GameObject.Find("Label Stage").GetComponent<UILabel>();
        label_suc_stage = GameObject.Find("Label Suc Stage").GetComponent<UILabel>();
        sprite_prod_1 = GameObject.Find("Sprite Prop 1");
        sprite_prod_2 = GameObject.Find("Sprite Prop 2");
        // The two slots hold prop ids 1 and 2. An id of -1 marks an empty slot, which Start and
        // the UseProPerty handlers check before touching BallsBll.
        id_prop_1 = 1;
        id_prop_2 = 2;

        lackCoinTips = GameObject.Find("Lack Coin");
        isShowingLackCoinTips = false;

        // Renderer.material gives this renderer its own material instance, so the SetFloat calls
        // in Update change only these two cooldown overlays.
        skillCDMaterial = GameObject.Find("Prop CD").renderer.material;
        skillCDMaterial2 = GameObject.Find("Prop CD2").renderer.material;
        isCanUseProp = true;
        isCanUseProp2 = true;

        text_Pearl = GameObject.Find("Text Pearl").GetComponent<tk2dTextMesh>();
        text_Score = GameObject.Find("Text Score").GetComponent<tk2dTextMesh>();
        text_Level = GameObject.Find("Text Level").GetComponent<tk2dTextMesh>();
        text_prop_1 = GameObject.Find("Text Prop 1").GetComponent<tk2dTextMesh>();
        text_prop_2 = GameObject.Find("Text Prop 2").GetComponent<tk2dTextMesh>();

        dangerPlane = GameObject.Find("Sprite Danger");

        isGameButtonActive = false;

        _audio = GameObject.Find("tk2dCamera").GetComponent<AudioControl>();
        group = GameObject.Find("tk2dCamera").GetComponent<BallGroupManager>();
        particleControl = GameObject.Find("tk2dCamera").GetComponent<ParticleControl>();
        // Both popup prefabs are loaded from Resources on every Awake, replacing anything assigned
        // in the inspector. ShowPopWindow and ShowShopWindow instantiate them.
        this.PopWindow = Resources.Load("Prefab/UI Prefabs/PopWindow Game")as GameObject;
        this.GWindow = Resources.Load("Prefab/UI Prefabs/GiftWindow Game")as GameObject;
    }
    #region 实例化&控制一个弹窗
    /// <summary>
    /// Instantiates the popup prefab under the UI root, centred and at scale zero, then passes the
    /// text and callbacks to its PopWindow component. suc and fail may be null, and most calls here
    /// leave them null.
    /// </summary>
    public void ShowPopWindow(String content, PopWindow.CallBack suc = null, PopWindow.CallBack fail = null, bool delay = false)
    {
        GameObject pw = Instantiate(this.PopWindow, Vector3.zero, Quaternion.identity) as GameObject;
        pw.transform.parent = Root.transform;
        pw.transform.localScale = Vector3.zero;
        pw.transform.localPosition = Vector3.zero;
        pw.GetComponent<PopWindow>().ShowPopWindow(content, suc, fail, delay);
    }
    /// <summary>
    /// Ss the show shop window.
    /// </summary>
    /// <param name="type">道具类型。arrow为箭，wave为反击光波。</param>
    public void ShowShopWindow(String type, PopWindow.CallBack suc = null, PopWindow.CallBack fail = null)
    {
        // Uses the same placement as ShowPopWindow but with the gift-window prefab. The type
        // string goes to GiftWindow.ShowItem, and the callers here pass "arrow" or "wave".
        GameObject pw = Instantiate(this.GWindow, Vector3.zero, Quaternion.identity) as GameObject;
        pw.transform.parent = Root.transform;
        pw.transform.localScale = Vector3.zero;
        pw.transform.localPosition = Vector3.zero;
        pw.GetComponent<GiftWindow>().ShowItem(type, suc, fail);
    }
    public void HideShopWindow()
    {
        // Time scale is restored first because Invoke counts scaled time. With timeScale still at
        // 0, the 0.1 s ResetMask call would never fire and the mask would stay on.
        Time.timeScale = 1;
        Invoke("ResetMask", 0.1f);
    }
    public void ResetMask()
    {
        Mask.SetActive(false);
    }
    #endregion
    void Start()
    {
        // Hides the panels that Awake could only find while they were active.
        panelPause.SetActive(false);
        panelSuccess.SetActive(false);
        panelFail.SetActive(false);
        dangerPlane.SetActive(false);

        BackLight.SetActive(false);
        Mask.SetActive(false);

        // The label shows CurrStage + 1, so CurrStage is zero-based: stage index 0 is shown as
        // "1".
        text_Level.text = (UserInfo.CurrStage + 1).ToString();

        if (id_prop_1 != -1)
        {
            text_prop_1.text = BallsBll.GetUserTool(id_prop_1).Numb.ToString();
            sprite_prod_1.GetComponent<tk2dSprite>().spriteId = GetSpriteId(id_prop_1);
        }

        if (id_prop_2 != -1)
        {
            text_prop_2.text = BallsBll.GetUserTool(id_prop_2).Numb.ToString();
            sprite_prod_2.GetComponent<tk2dSprite>().spriteId = GetSpriteId(id_prop_2);
        }

        isHaveUpgradeToGold = false;
        isHaveUpgradeToSilver = false;

        // Setting the page to Game lets the Escape check in Update pause the game.
        Constants.CurrPage = PageName.Game;
    }

    void Update()
    {
        // Each cooldown value is written to its material and then lowered, for example from 1 to
        // 0.5 after 2.5 s. Once the value drops below 0 no further write happens, so the material
        // keeps the last small non-negative value. Time.deltaTime is scaled, so the sweep freezes
        // while the game is paused.
        if (!isCanUseProp)
        {
            if (CDfloat >= 0)
            {
                skillCDMaterial.SetFloat("_Offset", CDfloat);
                CDfloat -= 0.2f * Time.deltaTime;
            }
        }

        if (!isCanUseProp2)
        {
            if (CDfloat2 >= 0)
            {
                skillCDMaterial2.SetFloat("_Offset", CDfloat2);
                CDfloat2 -= 0.2f * Time.deltaTime;
            }
        }

        // Escape pauses only on the game page, outside the guide and while the state is START. A
        // second Escape while paused does nothing, because the state is then PAUSE.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (Constants.CurrPage == PageName.Game && !launch.Guide.IsGuide && manager.gameState == GameState.START)
            {
                Game_Pause();
            }
        }
    }

    #region Game Over UI
    public void Game_Pause()
    {
        if (_audio.BGMusic.isPlaying)
        {
            _audio.BGMusic.Pause();
        }
        if (_audio.dangerous.isPlaying)
        {
            _audio.dangerous.Pause();
        }
        // Dims the background and tweens the pause panel in, up from the 0.4 scale and 0.3 alpha
        // that Game_Play leaves it at.
        TweenColor.Begin(panelBlackBG, 0.1f, new Color32(0, 0, 0, 185));
        panelPause.SetActive(true);
        Mask.SetActive(true);
        TweenScale.Begin(panelPause, 0.1f, new Vector3(0.85f, 0.85f, 1));
        TweenAlpha.Begin(panelPause, 0.1f, 1);

        // Marks the game finished and saves the current state before switching to PAUSE, then
        // freezes scaled time. Game_Play undoes each of these steps. GameBtnProhibit disables the
        // pause, prop and buy colliders so they cannot be pressed under the panel.
        manager.isGameFinish = true;
        stateBeforePause = manager.gameState;
        manager.gameState = GameState.PAUSE;
        Time.timeScale = 0;
        GameBtnProhibit();
    }

    private void Game_ReturnMenu()
    {
        // Outside test mode, fly bombs gathered in the stage are added to the stored count and the
        // stage counter is reset. The chapter number is then saved for the menu. For example,
        // CurrStage 25 with a ChapterStageNum of 20 gives 25 / 20 + 1 = 2 by integer division.
        // Test mode skips all saving and loads the test scene.
        if (!Constants.TestMode)
        {
            BallsBll.AddBombNum(Code.EasyDecode(ScoreManager.instance.StageFlyBomb));
            ScoreManager.instance.ResetFlyBomb();

            int i = UserInfo.CurrStage / Constants.ChapterStageNum + 1;
            PlayerPrefs.SetInt("gameback", i);
            PlayerPrefs.SetString("LoadingScene", "Menu");
            Constants.FromGame = true;
            Application.LoadLevel("Select");
        }
        else
        {
            Application.LoadLevel("SceneTest");
        }
    }

    private void Game_PlayNextLevel()
    {
        // Bombs are committed first, so they are kept even when a check below stops the move. The
        // energy check runs before the star check, and either failure shows a popup and stays in
        // this scene.
        BallsBll.AddBombNum(Code.EasyDecode(ScoreManager.instance.StageFlyBomb));
        ScoreManager.instance.ResetFlyBomb();

        bool isSign;
        BallsBll.InitCount(out isSign);

        if (BubbleGame.Scripts.View.UserInfo.Energy <= 0)
        {
            ShowPopWindow("体力不足，请购买体力或等待体力恢复", null, null, true);
            return;
        }

        int StarTemp = 0;
        if (!CountStar(out StarTemp))
        {
            ShowPopWindow("还差" + StarTemp + "颗星星才能解锁下一关！\n" + "重新挑战之前的关卡获得更多星星吧！", null, null, true);
            return;
        }
        // The BallsBll stage calls in this class pass CurrStage + 1 for the stage just played, so
        // CurrStage + 2 selects the next one.
        BallsBll.UpdateCurrStage(UserInfo.CurrStage + 2);
        Application.LoadLevel("Game");
    }

    /// <summary>
    /// Sums Star over the first UserInfo.Stage + 1 entries of the stage list, then subtracts the
    /// sum from the UnlockNum of entry CurrStage + 1, the stage after the current one. Example:
    /// stars 3, 2 and 3 with Stage 2 give 8, and an UnlockNum of 10 leaves star = 2 and returns
    /// false; an UnlockNum of 8 or less returns true with star at 0 or below. The list must hold at
    /// least Stage + 1 and CurrStage + 2 entries, or the indexing throws.
    /// </summary>
    public bool CountStar(out int star)
    {
        List<UserScore> list = BallsBll.GetStageInfo();

        int sumStar = 0;
        int StageTemp = (UserInfo.Stage + 1 > UserInfo.MaxStage ? UserInfo.MaxStage : UserInfo.Stage + 1);
        for (int i = 0; i < UserInfo.Stage + 1; i++)
        {
            sumStar += list[i].Star;
        }
        int Stage = UserInfo.CurrStage + 1;
        star = list[Stage].UnlockNum - sumStar;
        if (star <= 0)
        {
            return true;
        }
        return false;
    }


    /// <summary>
    /// Players the start game.
    /// </summary>
    public void Game_Play()
    {
        // The danger sound restarts only if the manager still reports danger.
        if (manager.isDanger)
        {
            _audio.dangerous.Play();
        }

        _audio.BGMusic.Play();
        TweenColor.Begin(panelBlackBG, 0.1f, new Color32(0, 0, 0, 0));
        // Resets the pause panel to scale 0.4 and alpha 0.3, so the next Game_Pause tween grows it
        // from there.
        panelPause.transform.localScale = new Vector3(0.4f, 0.4f, 1);
        panelPause.GetComponent<UIPanel>().alpha = 0.3f;
        if (panelPause.activeInHierarchy)
        {
            panelPause.SetActive(false);
        }
        Mask.SetActive(false);

        GameBtnActive();

        manager.gameState = stateBeforePause;
        // The time scale must be back at 1 before the Invoke call, or the 0.1 s scaled delay
        // before GameContinue clears isGameFinish would never run out.
        Time.timeScale = 1;
        Invoke("GameContinue", 0.1f);
    }

    private void GameContinue()
    {
        manager.isGameFinish = false;
    }

    private void Game_Restart()
    {
        // Outside guide mode, a restart costs one energy and reloads only if DeductEnergy
        // succeeds; otherwise the low-energy popup shows and the scene stays. Guide mode reloads
        // without any charge.
        if (!Constants.GuideMode)
        {
            if (BallsBll.DeductEnergy(1))
            {
                Application.LoadLevel("Game");
            }
            else
            {
                ShowPopWindow("体力不足，请购买体力或等待体力恢复", null, null, true);
            }
        }
        else
        {
            Application.LoadLevel("Game");
        }
    }

    #region Game Buttons Activity
    /// <summary>
    /// Games the button active.
    /// </summary>
    public void GameBtnActive()
    {
        // Re-enables every collider in gameButton, which GameBtnProhibit normally fills. This
        // relies on gameButton already holding colliders.
        foreach (BoxCollider bc in gameButton)
        {
            bc.enabled = true;
        }
        isGameButtonActive = false;
    }

    /// <summary>
    /// Games the button prohibit.
    /// </summary>
    public void GameBtnProhibit()
    {
        // The flag makes repeated calls do nothing: the three colliders are looked up by name and
        // disabled only when they are not already blocked.
        if (!isGameButtonActive)
        {
            gameButton = new BoxCollider[3];
            gameButton[0] = GameObject.Find("Button Pause").GetComponent<BoxCollider>();
            gameButton[1] = GameObject.Find("Sprite Prop 1").GetComponent<BoxCollider>();
            gameButton[2] = GameObject.Find("Sprite Buy Button").GetComponent<BoxCollider>();
            foreach (BoxCollider bc in gameButton)
            {
                bc.enabled = false;
            }
            isGameButtonActive = true;
        }
    }
    #endregion
    #endregion

    #region revive UI
    private IEnumerator IE_ShowRebirthUI()
    {
        // Blocks input by turning on the mask, turning off the background collider and disabling
        // the game buttons, then dims the screen. After 0.1 s of scaled time it asks whether to
        // revive: confirming goes to ChooseToRebirth and declining goes to ChooseToDie.
        Mask.SetActive(true);
        rayHitCollider.enabled = false;
        TweenColor.Begin(panelBlackBG, 0.1f, new Color32(0, 0, 0, 185));
        GameBtnProhibit();
        yield return new WaitForSeconds(0.1f);

        ShowPopWindow("是否使用复活药水", ChooseToRebirth, ChooseToDie, true);


    }

    private IEnumerator IE_DrugScale()
    {
        // Pulses rebirthDrug between scale 0.8 and 1.1 while its highlight fades out and back in,
        // 0.3 s per half. It restarts itself by name after each cycle, so it runs until
        // StopCoroutine("IE_DrugScale") is called or its object is disabled. The null checks skip
        // the tweens while rebirthDrug is missing.
        if (rebirthDrug)
        {
            TweenScale.Begin(rebirthDrug, 0.3f, new Vector3(0.8f, 0.8f, 1));
            TweenAlpha.Begin(drugHighlight, 0.3f, 0);
        }
        yield return new WaitForSeconds(0.3f);
        if (rebirthDrug)
        {
            TweenScale.Begin(rebirthDrug, 0.3f, new Vector3(1.1f, 1.1f, 1));
            TweenAlpha.Begin(drugHighlight, 0.3f, 1);
        }
        yield return new WaitForSeconds(0.3f);
        StartCoroutine("IE_DrugScale");
    }
    public void ChooseToRebirth()
    {
        // Item 8 is consumed through UseTools. Only if that succeeds does the revive sequence
        // start and the prop counters refresh; otherwise the player goes to the game-over path, as
        // if they had declined.
        if (BallsBll.UseTools(8))
        {
            StartCoroutine(UseRebirthDrug());
            TDGAItem.OnUse("复活药水", 1);
            
            _audio.rebirth.Play();
            _audio.BGMusic.Play();
            text_prop_1.text = BallsBll.GetUserTool(id_prop_1).Numb.ToString();
            text_prop_2.text = BallsBll.GetUserTool(id_prop_2).Numb.ToString();
        }
        else
        {
            ChooseToDie();
        }
    }

    private IEnumerator UseRebirthDrug()
    {
        // Lifts the dimming and the mask, waits 0.2 s, then plays the revive wave, revives the
        // board and restarts the ball flow. isUseRebirthDrug stays true for the following 0.5 s
        // and is then cleared.
        TweenColor.Begin(panelBlackBG, 0.2f, new Color32(0, 0, 0, 0));
        Mask.SetActive(false);
        Resources.UnloadUnusedAssets();
        yield return new WaitForSeconds(0.2f);

        StartCoroutine(particleControl.IE_ShowRebirthWave());

        GameLogic.instance.Revive();

        gameManager.isUseRebirthDrug = true;
        gameManager.isGameFinish = false;
        gameManager.NextBall();
        group.isBallGroupMove = true;
        ScoreManager.instance.UpdatePearl();

        // Re-enables the buttons and the background collider only after the revive, undoing what
        // IE_ShowRebirthUI blocked.
        GameBtnActive();
        rayHitCollider.enabled = true;

        yield return new WaitForSeconds(0.5f);
        gameManager.isUseRebirthDrug = false;

    }
    public void ChooseToDie()
    {
        StartCoroutine(IE_ShowGameOverUI());
    }

    private IEnumerator IE_ShowGameOverUI()
    {
        _audio.gameOver.Play();
        TweenColor.Begin(panelBlackBG, 0.1f, new Color32(0, 0, 0, 0));
        // The wait below comes from the board animations. GreyBalls returns how long the greying
        // takes, RockBomb receives that time and returns its own end time, and half a second is
        // added before the fail panel slides to the centre over 0.4 s. For example, a RockBomb
        // return of 1.2 gives a 1.7 s pause.
        GameFail(Code.EasyDecode(ScoreManager.instance.CurrentScore));
        List<FixedBall> inTheScreenBalls = group.GetInTheScreenBalls();
        List<List<FixedBall>> sortFixedBalls = GameLogic.SortFixedBall(inTheScreenBalls);
        float greyUseT = GameLogic.GreyBalls(sortFixedBalls);
        float rockBombUseT = GameLogic.RockBomb(sortFixedBalls, greyUseT);
        yield return new WaitForSeconds(rockBombUseT + 0.5f);

        TweenColor.Begin(panelBlackBG, 0.4f, new Color32(0, 0, 0, 185));
        panelFail.SetActive(true);
        Mask.SetActive(true);
        label_stage.text = (UserInfo.CurrStage + 1).ToString();
        TweenPosition.Begin(panelFail, 0.4f, Vector3.zero);
        yield return new WaitForSeconds(0.4f);
    }
    #endregion
    #region Success Animation
    private IEnumerator IE_StartAlpha(GameObject obj, float time, float delay)
    {
        // Starts IE_ObjectAlpha after the delay. IE_ObjectAlpha fades obj to alpha 0 and back to
        // 1, taking time seconds each way, and restarts itself, so one call keeps the object
        // blinking until its coroutines are stopped.
        yield return new WaitForSeconds(delay);
        StartCoroutine(IE_ObjectAlpha(obj, time));
    }
    private IEnumerator IE_ObjectAlpha(GameObject obj, float time)
    {
        TweenAlpha.Begin(obj, time, 0);
        yield return new WaitForSeconds(time);
        TweenAlpha.Begin(obj, time, 1);
        yield return new WaitForSeconds(time);
        StartCoroutine(IE_ObjectAlpha(obj, time));
    }


    /// <summary>
    /// Shows the success UI.
    /// </summary>
    /// <returns>The success U.</returns>
    public IEnumerator IE_ShowSuccessUI(bool isLastLevel)
    {
        // Adds one energy, dims the screen over 1 s, then pops the success panel in.
        Mask.SetActive(true);
        BallsBll.AddEnergy(1);
        TweenColor.Begin(panelBlackBG, 1f, new Color32(0, 0, 0, 185));
        yield return new WaitForSeconds(1f);
        TweenAlpha.Begin(panelSuccess, 0.1f, 1);
        TweenScale.Begin(panelSuccess, 0.1f, new Vector3(0.9f, 0.9f, 1));

        label_suc_stage.text = (UserInfo.CurrStage + 1).ToString();

        // On the last level the Play button is hidden and the other three buttons are spread to x
        // = -120, 0 and 120 on the same row.
        if (isLastLevel)
        {
            successBackBtn.transform.localPosition = new Vector3(-120, -320, 0);
            successPlayBtn.SetActive(false);
            successRestartBtn.transform.localPosition = new Vector3(0, -320, 0);
            shareBtn.transform.localPosition = new Vector3(120, -320, 0);
        }

        yield return new WaitForSeconds(0.15f);
        TweenPosition.Begin(GoldenMedal, 0.3f, new Vector3(0, 310, 0));
        yield return new WaitForSeconds(0.3f);

        BackLight.SetActive(true);

        // The cup count is the number of stars. A decoded score at or above Gold gives 3, else at
        // or above Silver gives 2, else at or above Copper gives 1, else 0. The checks run from
        // the highest threshold down, so the best level reached wins. Example: thresholds 5000,
        // 3000 and 1000 with a score of 3500 give 2, so Star1 and Star2 fly in and Star3 stays
        // put.
        int cup = 0;
        if (Code.EasyDecode(ScoreManager.instance.CurrentScore) >= Code.EasyDecode(ScoreManager.instance.Gold))
        {
            cup = 3;
        }
        else if (Code.EasyDecode(ScoreManager.instance.CurrentScore) >= Code.EasyDecode(ScoreManager.instance.Silver))
        {
            cup = 2;
        }
        else if (Code.EasyDecode(ScoreManager.instance.CurrentScore) >= Code.EasyDecode(ScoreManager.instance.Copper))
        {
            cup = 1;
        }

        // Each star moves to its slot over 0.1 s and then scales to 1 over 0.3 s. Star3 has no
        // trailing wait, so the first particle burst follows at once.
        if (cup > 0)
        {
            TweenPosition.Begin(Star1, 0.1f, new Vector3(-79.0f, 206.0f, 0));
            yield return new WaitForSeconds(0.1f);
            TweenScale.Begin(Star1, 0.3f, new Vector3(1f, 1f, 1f));
            yield return new WaitForSeconds(0.3f);
        }
        if (cup > 1)
        {
            TweenPosition.Begin(Star2, 0.1f, new Vector3(4.9f, 228.0f, 0));
            yield return new WaitForSeconds(0.1f);
            TweenScale.Begin(Star2, 0.3f, new Vector3(1f, 1f, 1f));
            yield return new WaitForSeconds(0.3f);
        }
        if (cup > 2)
        {
            TweenPosition.Begin(Star3, 0.1f, new Vector3(90.5f, 204.9f, 0));
            yield return new WaitForSeconds(0.1f);
            TweenScale.Begin(Star3, 0.3f, new Vector3(1f, 1f, 1f));
        }

        // Two star particle effects are parented to the success panel, 1 s apart, left and right
        // above the centre, rotated 270 degrees on X.
        GameObject stars1 = Instantiate(particleControl.Pt_Show_Star, Vector3.zero, Quaternion.identity) as GameObject;
        stars1.transform.parent = panelSuccess.transform;
        stars1.transform.localScale = Vector3.one;
        stars1.transform.localPosition = new Vector3(-100, 300, -0.2f);
        stars1.transform.localRotation = Quaternion.Euler(new Vector3(270, 0, 0));
        yield return new WaitForSeconds(1f);
        GameObject stars2 = Instantiate(particleControl.Pt_Show_Star, Vector3.zero, Quaternion.identity) as GameObject;
        stars2.transform.parent = panelSuccess.transform;
        stars2.transform.localScale = Vector3.one;
        stars2.transform.localPosition = new Vector3(100, 350, -0.2f);
        stars2.transform.localRotation = Quaternion.Euler(new Vector3(270, 0, 0));
    }
    #endregion

    private IEnumerator DataSumbit()
    {
        // Uses the same thresholds as IE_ShowSuccessUI to turn the decoded score into 0 to 3
        // stars, then passes stars and score to DataHandle. The final yield only makes this a
        // coroutine; all the work happens in its first frame.
        int cup = 0;
        if (Code.EasyDecode(ScoreManager.instance.CurrentScore) >= Code.EasyDecode(ScoreManager.instance.Gold))
        {
            cup = 3;
        }
        else if (Code.EasyDecode(ScoreManager.instance.CurrentScore) >= Code.EasyDecode(ScoreManager.instance.Silver))
        {
            cup = 2;
        }
        else if (Code.EasyDecode(ScoreManager.instance.CurrentScore) >= Code.EasyDecode(ScoreManager.instance.Copper))
        {
            cup = 1;
        }
        DataHandle(cup, Code.EasyDecode(ScoreManager.instance.CurrentScore));
        yield return null;
    }

    private void GameFail(int score)
    {
    }

    private void DataHandle(int star, int score)
    {
        // CheckScore is called before UpdateScore writes this result, and its answer is kept in
        // breakRecord.
        breakRecord = BallsBll.CheckScore(UserInfo.CurrStage + 1, score);

        BallsBll.UpdateStage(UserInfo.CurrStage + 1);
        BallsBll.UpdateScore(UserInfo.CurrStage + 1, star, score, Code.EasyDecode(ScoreManager.instance.Treasure), true);

        // The stage's pearls are reported to analytics and added as money, and the collected fly
        // bombs go to the stored count. Star and score are also saved to PlayerPrefs under endStar
        // and endScore.
        TDGAVirtualCurrency.OnReward(Code.EasyDecode(ScoreManager.instance.StagePearl), "游戏中获得金币");
        BallsBll.AddMoney(Code.EasyDecode(ScoreManager.instance.StagePearl));
        BallsBll.AddBombNum(Code.EasyDecode(ScoreManager.instance.StageFlyBomb));

        PlayerPrefs.SetInt("endStar", star);
        PlayerPrefs.SetInt("endScore", score);
    }

    private IEnumerator ShowRibbon()
    {
        // After 1.6 s, spawns the ribbon particle at world position (68, 1, 0).
        yield return new WaitForSeconds(1.6f);
        GameObject ribbon = Instantiate(particleControl.Pt_Success_Ribbon) as GameObject;
        ribbon.transform.position = new Vector3(68, 1, 0);
    }
    #region PraiseText

    /// <summary>
    /// Show motivate text according to the streak
    /// </summary>
    /// <param name="streak"></param>
    public void ShowMotivateText(int streak)
    {
        // Only records the new streak; a repeat of the last value returns early.
        if (_motivateTextStreak == streak) return;

        _motivateTextStreak = streak;
    }

    /// <summary>
    /// Options the motivate text effect.
    /// </summary>
    /// <param name="p">P.</param>
    private void MotivateTextEffect(GameObject p)
    {
        // Places p at (0, -12, -0.3), scales it to 2 over 0.5 s and repeats that scale target
        // after 0.5 s. It starts fading at 0.7 s for 0.3 s and is destroyed at 1.1 s, so the fade
        // ends 0.1 s before removal.
        p.transform.position = new Vector3(0, -12F, -0.3F);
        iTween.ScaleTo(p, iTween.Hash("scale", new Vector3(2.0F, 2.0F, 1F), "time", 0.5F));
        iTween.ScaleTo(p, iTween.Hash("scale", new Vector3(2.0F, 2.0F, 1F), "time", 0.5F, "delay", 0.5F));
        iTween.FadeTo(p, iTween.Hash("alpha", 0F, "time", 0.3F, "delay", 0.7F));
        Destroy(p, 1.1F);
    }
    #endregion

    #region CombText
    public void ShowCombText(int streak)
    {
        // Ignores a repeat of the last streak value, so each new value starts exactly one display
        // coroutine.
        if (_combTextStreak == streak) return;

        _combTextStreak = streak;
        StartCoroutine(IE_ShowCombText(streak));
    }

    private IEnumerator IE_ShowCombText(int streak)
    {
        // Nothing shows below Constants.STREAK_COMB. Each display is named "CombText<streak>_1" or
        // "_2" so the next streak can find and destroy the previous pair; for example, streak 6
        // removes CombText5_1 and CombText5_2. If a value is skipped, the older pair is left to
        // its timed Destroy.
        if (streak >= Constants.STREAK_COMB)
        {
            GameObject last_p = GameObject.Find("CombText" + (streak - 1).ToString() + "_1");
            if (last_p) Destroy(last_p);
            GameObject last_pC = GameObject.Find("CombText" + (streak - 1).ToString() + "_2");
            if (last_pC) Destroy(last_pC);
            // The first copy starts at alpha 0.3 and fades in to 1 while scaling to 1.5 over 0.4
            // s. It then pulses to 1.8 and back to 1.5 and is destroyed at 1.1 s. Its number child
            // is found through the unique name just given.
            GameObject p = Instantiate(particleControl.Pt_Text_Comb) as GameObject;
            p.name = "CombText" + streak.ToString() + "_1";
            tk2dTextMesh t = GameObject.Find(p.name + "/Sprite Comb Num").GetComponent<tk2dTextMesh>();
            t.text = streak.ToString();
            p.transform.Find("Sprite Comb Text").gameObject.renderer.material.color = new Color(1F, 1F, 1F, 0.3F);
            p.transform.Find("Sprite Comb Num").gameObject.renderer.material.color = new Color(1F, 1F, 1F, 0.3F);
            iTween.FadeTo(p, iTween.Hash("alpha", 1.0F, "time", 0.4F));
            iTween.ScaleTo(p, iTween.Hash("scale", new Vector3(1.5F, 1.5F, 1F), "time", 0.4F));
            iTween.ScaleTo(p, iTween.Hash("scale", new Vector3(1.8F, 1.8F, 1F), "time", 0.2F, "delay", 0.4F));
            iTween.ScaleTo(p, iTween.Hash("scale", new Vector3(1.5F, 1.5F, 1F), "time", 0.2F, "delay", 0.6F));
            Destroy(p, 1.1f);

            // After 0.4 s a second copy appears at scale 1.5 and expands to 2.7 while fading out,
            // and is destroyed at 0.5 s, giving a burst behind the first copy.
            yield return new WaitForSeconds(0.4f);
            GameObject pC = Instantiate(particleControl.Pt_Text_Comb) as GameObject;
            pC.name = "CombText" + streak.ToString() + "_2";
            tk2dTextMesh t1 = GameObject.Find(pC.name + "/Sprite Comb Num").GetComponent<tk2dTextMesh>();
            t1.text = streak.ToString();
            pC.transform.position = new Vector3(0, 0, -0.3F);
            pC.transform.localScale = new Vector3(1.5F, 1.5F, 1F);
            iTween.FadeTo(pC, iTween.Hash("alpha", 0F, "time", 0.2F));
            iTween.ScaleTo(pC, iTween.Hash("scale", new Vector3(2.7F, 2.7F, 1F), "time", 0.4F));
            Destroy(pC, 0.5F);
            // Streaks 2 to 15 each have their own clip, and every streak above 15 shares one;
            // values below 2 play nothing.
            if (streak == 2)
            {
                _audio.comb_2.Play();
            }
            else if (streak == 3)
            {
                _audio.comb_3.Play();
            }
            else if (streak == 4)
            {
                _audio.comb_4.Play();
            }
            else if (streak == 5)
            {
                _audio.comb_5.Play();
            }
            else if (streak == 6)
            {
                _audio.comb_6.Play();
            }
            else if (streak == 7)
            {
                _audio.comb_7.Play();
            }
            else if (streak == 8)
            {
                _audio.comb_8.Play();
            }
            else if (streak == 9)
            {
                _audio.comb_9.Play();
            }
            else if (streak == 10)
            {
                _audio.comb_10.Play();
            }
            else if (streak == 11)
            {
                _audio.comb_11.Play();
            }
            else if (streak == 12)
            {
                _audio.comb_12.Play();
            }
            else if (streak == 13)
            {
                _audio.comb_13.Play();
            }
            else if (streak == 14)
            {
                _audio.comb_14.Play();
            }
            else if (streak == 15)
            {
                _audio.comb_15.Play();
            }
            else if (streak > 15)
            {
                _audio.comb_above_15.Play();
            }
            // After another 0.4 s, a praise text is chosen by the highest tier reached: 18 and up
            // gets Wonderful, 15 to 17 Perfect, 12 to 14 Great, 10 to 11 Nice, 5 to 9 Good, and
            // below 5 none. Example: a streak of 13 plays comb_13 and shows the Great text scaled
            // to 3.5.
            yield return new WaitForSeconds(0.4f);

            // Excellent,Wonderful,Perfect,Nice,Good
            if (streak >= 18)
            {
                GameObject EffectText = Instantiate(particleControl.Pt_Text_Wonderful) as GameObject;
                EffectText.transform.position = new Vector3(0, 10, -0.3f);
                EffectText.transform.localScale = new Vector3(1, 1, 1);
                iTween.FadeTo(EffectText, iTween.Hash("alpha", 0F, "time", 0.2F, "delay", 0.3F));
                iTween.ScaleTo(EffectText, iTween.Hash("scale", new Vector3(3.5F, 3.5F, 1F), "time", 0.4F));
                Destroy(EffectText, 0.5f);
            }
            else if (streak >= 15)
            {
                GameObject EffectText = Instantiate(particleControl.Pt_Text_Perfect) as GameObject;
                EffectText.transform.position = new Vector3(0, 10, -0.3f);
                EffectText.transform.localScale = new Vector3(1, 1, 1);
                iTween.FadeTo(EffectText, iTween.Hash("alpha", 0F, "time", 0.2F, "delay", 0.3F));
                iTween.ScaleTo(EffectText, iTween.Hash("scale", new Vector3(4F, 4F, 1F), "time", 0.4F));
                Destroy(EffectText, 0.5f);
            }
            else if (streak >= 12)
            {
                GameObject EffectText = Instantiate(particleControl.Pt_Text_Great) as GameObject;
                EffectText.transform.position = new Vector3(0, 10, -0.3f);
                EffectText.transform.localScale = new Vector3(1, 1, 1);
                iTween.FadeTo(EffectText, iTween.Hash("alpha", 0F, "time", 0.2F, "delay", 0.3F));
                iTween.ScaleTo(EffectText, iTween.Hash("scale", new Vector3(3.5F, 3.5F, 1F), "time", 0.4F));
                Destroy(EffectText, 0.5f);
            }
            else if (streak >= 10)
            {
                GameObject EffectText = Instantiate(particleControl.Pt_Text_Nice) as GameObject;
                EffectText.transform.position = new Vector3(0, 10, -0.3f);
                EffectText.transform.localScale = new Vector3(1, 1, 1);
                iTween.FadeTo(EffectText, iTween.Hash("alpha", 0F, "time", 0.2F, "delay", 0.3F));
                iTween.ScaleTo(EffectText, iTween.Hash("scale", new Vector3(3F, 3F, 1F), "time", 0.4F));
                Destroy(EffectText, 0.5f);
            }
            else if (streak >= 5)
            {
                GameObject EffectText = Instantiate(particleControl.Pt_Text_Good) as GameObject;
                EffectText.transform.position = new Vector3(0, 10, -0.3f);
                EffectText.transform.localScale = new Vector3(1, 1, 1);
                iTween.FadeTo(EffectText, iTween.Hash("alpha", 0F, "time", 0.2F, "delay", 0.3F));
                iTween.ScaleTo(EffectText, iTween.Hash("scale", new Vector3(2.5F, 2.5F, 1F), "time", 0.4F));
                Destroy(EffectText, 0.5f);
            }
        }
    }
    #endregion

    #region Danger Line
    public void ShowDangerPlane()
    {
        // While gameManager.isDanger holds, the plane fades up to 1 and back to 0.2 within a
        // second, and the method reschedules itself 1 s later. The first call after danger clears
        // hides the plane and ends the chain. Invoke uses scaled time, so the pulse stops while
        // the game is paused.
        if (gameManager.isDanger)
        {
            dangerPlane.SetActive(true);
            iTween.FadeTo(dangerPlane, iTween.Hash("alpha", 1f, "time", 0.5f));
            iTween.FadeTo(dangerPlane, iTween.Hash("alpha", 0.2f, "time", 0.5f, "delay", 0.5f));
            Invoke("ShowDangerPlane", 1f);
        }
        else
        {
            dangerPlane.SetActive(false);
        }
        
    }
    #endregion

    public void ShowDangerDline()
    {
    }

    public void CancelDangerDline()
    {
    }

    /// <summary>
    /// Maps prop ids 1 to 8 to sprite ids in the tk2d collection; any other id returns -1.
    /// </summary>
    private int GetSpriteId(int id_Prop)
    {
        int id = -1;
        switch (id_Prop)
        {
            case 1: id = 81; break;
            case 2: id = 157; break;
            case 3: id = 108; break;
            case 4: id = 115; break;
            case 5: id = 116; break;
            case 6: id = 117; break;
            case 7: id = 118; break;
            case 8: id = 119; break;
            default: break;
        }
        return id;
    }

    private void ChangeCommonLaunchBall()
    {
        launch.ChangeLaunchBall();
    }

    private void UseProPerty_1()
    {
        // Reads the count from ScoreManager's current fly bombs rather than from BallsBll. With
        // none left, or during the cooldown, it only plays the cooldown sound.
        if (id_prop_1 != -1)
        {
            if (ScoreManager.instance.CurrentFlyBomb > 0 && isCanUseProp)
            {
                // Before launching, the stage's collected fly bombs are moved into the stored
                // count and the stage counter is reset, ahead of UseTools and UpdateFlyBomb.
                BallsBll.AddBombNum(Code.EasyDecode(ScoreManager.instance.StageFlyBomb));
                ScoreManager.instance.ResetFlyBomb();
                // Stock is spent only if the launcher accepts the tool ball into slot 1. A refusal
                // leaves stock, counter and cooldown untouched.
                if (launch.UseToolBall((ToolBallType)id_prop_1, 1))
                {
                    BallsBll.UseTools(id_prop_1);
                    TDGAItem.OnUse("弓箭泡泡", 1);
                    ScoreManager.instance.UpdateFlyBomb();
                    iTween.ScaleFrom(sprite_prod_1, iTween.Hash("scale", new Vector3(0.2f, 0.2f, 1), "easetype", "linear", "time", 0.5f));
                    iTween.FadeFrom(sprite_prod_1, iTween.Hash("alpha", 0.8f, "easetype", "linear", "time", 0.5f));
                    StartCoroutine(IE_SkillCD(5f));
                }
            }
            else
            {
                _audio.CDRunning.Play();
            }
        }
    }

    private IEnumerator IE_SkillCD(float time)
    {
        // Blocks prop 1, starts the sweep at 1 and allows use again after time seconds of scaled
        // time. With 5 s and the 0.2 per second rate in Update, the overlay reaches 0 just as use
        // returns.
        isCanUseProp = false;
        CDfloat = 1f;
        yield return new WaitForSeconds(time);
        isCanUseProp = true;
    }

    private IEnumerator IE_SkillCD2(float time)
    {
        isCanUseProp2 = false;
        CDfloat2 = 1f;
        yield return new WaitForSeconds(time);
        isCanUseProp2 = true;
    }

    private void BuyFlyBomb()
    {
        // Freezes play and shows the mask before opening the arrow shop. The shop's success
        // callback is ShowShopArrow and its cancel is HideShopWindow, and both restore the time
        // scale.
        Time.timeScale = 0;
        Mask.SetActive(true);
        ShowShopWindow("arrow", ShowShopArrow, HideShopWindow);
    }

    /// <summary>
    /// 支付SDK支付飞镖成功后，调用
    /// </summary>
    public void ShowShopArrow()
    {
        // Closes the shop first, then starts a purchase through the payment singleton with item
        // number 4 and the callback name "BuyCallBack". ShowShopWave and ShowShopRevife differ
        // only in item number and callback name.
        HideShopWindow();
        MMPay.GetInstance().Buy(4, "BuyCallBack");
    }
    /// <summary>
    /// 支付SDK支付光波成功后,调用
    /// </summary>
    public void ShowShopWave()
    {
        HideShopWindow();
        MMPay.GetInstance().Buy(3, "BuyCallBack");
    }
    private void BuyWave()
    {
        Time.timeScale = 0;
        Mask.SetActive(true);
        ShowShopWindow("wave", ShowShopWave, HideShopWindow);
    }

    /// <summary>
    /// 支付SDK支付复活药水成功后,调用
    /// </summary>
    public void ShowShopRevife()
    {
        HideShopWindow();
        MMPay.GetInstance().Buy(7, "GameRevife");
    }

    private void ShowLackCoinTips()
    {
        // The flag stops a second slide from starting while one is running.
        if (!isShowingLackCoinTips)
        {
            StartCoroutine(IE_ShowLackCoinTips());
        }
    }

    private IEnumerator IE_ShowLackCoinTips()
    {
        isShowingLackCoinTips = true;
        // Slides the tip to local x 21.4 over 0.5 s, then back to 32.7 starting at 1.5 s. The flag
        // is cleared at 2 s, when the return slide ends (1.5 + 0.5).
        iTween.MoveTo(lackCoinTips, iTween.Hash("x", 21.4f, "islocal", true, "time", 0.5f, "easetype", "linear"));
        iTween.MoveTo(lackCoinTips, iTween.Hash("x", 32.7f, "islocal", true, "time", 0.5f, "delay", 1.5f, "easetype", "linear"));
        yield return new WaitForSeconds(2f);
        isShowingLackCoinTips = false;
    }

    private void UseProPerty_2()
    {
        // Does nothing in the FAIL, SUCCESS or PAUSE states.
        if (manager.gameState == GameState.FAIL ||
            manager.gameState == GameState.SUCCESS ||
            manager.gameState == GameState.PAUSE)
        {
            return;
        }
        if (id_prop_2 != -1)
        {
            // Unlike prop 1, this reads stock from BallsBll and plays no sound when blocked. Stock
            // is spent and the label refreshed only when the launcher accepts the tool ball into
            // slot 2, and a 5 s cooldown follows.
            int num = BallsBll.GetUserTool(id_prop_2).Numb;
            if (num > 0)
            {
                if (isCanUseProp2)
                {
                    if (launch.UseToolBall((ToolBallType)id_prop_2, 2))
                    {
                        BallsBll.UseTools(id_prop_2);
                        TDGAItem.OnUse("反击光波", 1);
                        text_prop_2.text = BallsBll.GetUserTool(id_prop_2).Numb.ToString();
                        iTween.ScaleFrom(sprite_prod_2, iTween.Hash("scale", new Vector3(0.2f, 0.2f, 1), "easetype", "linear", "time", 0.5f));
                        iTween.FadeFrom(sprite_prod_2, iTween.Hash("alpha", 0.8f, "easetype", "linear", "time", 0.5f));
                        StartCoroutine(IE_SkillCD2(5f));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Init Props Num.
    /// </summary>
    public void InitToolsNum()
    {
        text_prop_1.text = BallsBll.GetUserTool(id_prop_1).Numb.ToString();
        text_prop_2.text = BallsBll.GetUserTool(id_prop_2).Numb.ToString();
    }
    /// <summary>
    /// Init Share.
    /// </summary>
    public void InitShare()
    {
        // Registers app settings for each share platform with ShareSDK. The single wxConfig table
        // serves all three WeChat platform types.
        Hashtable sinaConfig = new Hashtable();
        sinaConfig.Add("app_key", "YOUR_SINA_APP_KEY");
        sinaConfig.Add("app_secret", "YOUR_SINA_APP_SECRET");
        sinaConfig.Add("redirect_uri", "http://download.example/app");
        ShareSDK.setPlatformConfig(PlatformType.SinaWeibo, sinaConfig);

        Hashtable qqConfig = new Hashtable();
        qqConfig.Add("app_key", "YOUR_TENCENT_WEIBO_APP_KEY");
        qqConfig.Add("app_secret", "YOUR_TENCENT_WEIBO_APP_SECRET");
        qqConfig.Add("redirect_uri", "http://download.example/app");
        ShareSDK.setPlatformConfig(PlatformType.TencentWeibo, qqConfig);

        Hashtable rrConfig = new Hashtable();
        rrConfig.Add("app_id","YOUR_QZONE_APP_ID");
        rrConfig.Add("app_key", "YOUR_QZONE_APP_KEY");
        rrConfig.Add("redirect_uri", "http://download.example/app");
        ShareSDK.setPlatformConfig(PlatformType.QZone, rrConfig);


        Hashtable wxConfig = new Hashtable();
        wxConfig.Add("app_id", "YOUR_WECHAT_APP_ID");
        wxConfig.Add("redirect_uri", "http://download.example/app");
        ShareSDK.setPlatformConfig(PlatformType.WeChat, wxConfig);
        ShareSDK.setPlatformConfig(PlatformType.WeChatMoments, wxConfig);
        ShareSDK.setPlatformConfig(PlatformType.WeChatFavorites, wxConfig);

        Hashtable qqkjConfig = new Hashtable();
        qqkjConfig.Add("app_id","YOUR_QQ_APP_ID");
        qqkjConfig.Add("redirect_uri", "http://download.example/app");
        ShareSDK.setPlatformConfig(PlatformType.QQ, qqkjConfig);
    }

    /// <summary>
    /// Whether or not to share,achieve eventShare.
    /// </summary>
    private void Share()
    {
        // Calls GetCapture with its defaults, so content is null: the screenshot is written but
        // nothing is shared.
        StartCoroutine(GetCapture());
    }
    /// <summary>
    /// Achieve Sina Whisper sharing.
    /// </summary>
    private void SinaSucShare()
    {
        // Builds the share payload for a cleared stage and passes it to GetCapture, which writes
        // the screenshot to the same path as content["image"] before sharing to SinaWeibo. On
        // Android and iOS the path is under persistentDataPath; elsewhere it is just
        // "/screencapture.jpg". The stage number in the text is CurrStage + 1, the number the
        // player sees, and ShareResultHandler receives the outcome.
        string imagePath = string.Empty;

        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            imagePath = Application.persistentDataPath;
        }

        imagePath = imagePath + "/screencapture.jpg";
        Hashtable content = new Hashtable();
        int stage = UserInfo.CurrStage + 1;
        content["content"] = "我在玩 @二萌泡泡 已经过了第" + stage + "关[偷乐]。小伙伴们快来一起玩[得意地笑]~~~下载地址：http://download.example/app ";
        content["image"] = imagePath;
        content["title"] = "2pop";
        content["description"] = "我在玩 @二萌泡泡 已经过了第" + stage + "关[偷乐]。小伙伴们快来一起玩[得意地笑]~~~下载地址：http://download.example/app ";
        content["url"] = "http://download.example/app";
        content["type"] = ContentType.Image + "";
        content["siteUrl"] = "http://download.example/app";
        content["site"] = "2pop";
        content["musicUrl"] = string.Empty;
        ShareResultEvent callback = new ShareResultEvent(ShareResultHandler);
        StartCoroutine(GetCapture(PlatformType.SinaWeibo, content, callback));
    }

    private void SinaFailShare()
    {
        // Same payload shape and path rules as SinaSucShare, with text for a stage the player is
        // stuck on.
        string imagePath = string.Empty;

        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            imagePath = Application.persistentDataPath;
        }

        imagePath = imagePath + "/screencapture.jpg";
        Hashtable content = new Hashtable();
        int stage = UserInfo.CurrStage + 1;
        content["content"] = "[哭]我在玩 @二萌泡泡 第"+stage+ "怎么破[可怜]？？下载地址：http://download.example/app ";
        content["image"] = imagePath;
        content["title"] = "2pop";
        content["description"] = "[哭]我在玩 @二萌泡泡 第" + stage + "怎么破[可怜]？？下载地址：http://download.example/app ";
        content["url"] = "http://download.example/app";
        content["type"] = ContentType.Image + "";
        content["siteUrl"] = "http://download.example/app";
        content["site"] = "2pop";
        content["musicUrl"] = string.Empty;
        ShareResultEvent callback = new ShareResultEvent(ShareResultHandler);
        StartCoroutine(GetCapture(PlatformType.SinaWeibo, content, callback));
    }

    private void WeSucShare()
    {
        // Payload for a cleared stage sent to WeChat; the text asks the reader to open the link in
        // a browser.
        string imagePath = string.Empty;

        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            imagePath = Application.persistentDataPath;
        }

        imagePath = imagePath + "/screencapture.jpg";
        Hashtable content = new Hashtable();
        int stage = UserInfo.CurrStage + 1;
        content["content"] = "我在玩二萌泡泡已经过了第" + stage + "关。高端大气上档次有木有\\^O^/【请复制以下网址并用浏览器打开】http://download.example/app";
        content["image"] = imagePath;
        content["title"] = "2pop";
        content["description"] = "我在玩 二萌泡泡 已经过了 第" + stage + "关。高端大气上档次有木有\\^O^/  【请复制以下网址并用浏览器打开】http://download.example/app";
        content["url"] = "http://download.example/app";
        content["type"] = ContentType.Image + "";
        content["siteUrl"] = "http://download.example/app";
        content["site"] = "2pop";
        content["musicUrl"] = string.Empty;
        ShareResultEvent callback = new ShareResultEvent(ShareResultHandler);
        StartCoroutine(GetCapture(PlatformType.WeChat, content, callback));
    }

    private void WeFailShare()
    {
        // Payload for a stage the player is stuck on, sent to WeChat.
        string imagePath = string.Empty;

        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            imagePath = Application.persistentDataPath;
        }

        imagePath = imagePath + "/screencapture.jpg";
        Hashtable content = new Hashtable();
        int stage = UserInfo.CurrStage + 1;
        content["content"] = "二萌泡泡第" + stage + "关怎么破？？(>﹏<)   知道的小伙伴帮忙(⊙o⊙)！【请复制以下网址并用浏览器打开】http://download.example/app";
        content["image"] = imagePath;
        content["title"] = "2pop";
        content["description"] = "二萌泡泡第"+ stage + "关怎么破？？(>﹏<)   知道的小伙伴帮忙(⊙o⊙)！【请复制以下网址并用浏览器打开】http://download.example/app";
        content["url"] = "http://download.example/app";
        content["type"] = ContentType.Image + "";
        content["siteUrl"] = "http://download.example/app";
        content["site"] = "2pop";
        content["musicUrl"] = string.Empty;
        ShareResultEvent callback = new ShareResultEvent(ShareResultHandler);
        StartCoroutine(GetCapture(PlatformType.WeChat, content, callback));
    }

    private void FirendFailShare()
    {
        // Payload for a stage the player is stuck on, sent to WeChatMoments.
        string imagePath = string.Empty;

        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            imagePath = Application.persistentDataPath;
        }

        imagePath = imagePath + "/screencapture.jpg";
        Hashtable content = new Hashtable();
        int stage = UserInfo.CurrStage + 1;
        content["content"] = "二萌泡泡第" + stage + "关怎么破？？(>﹏<)   知道的小伙伴帮忙(⊙o⊙)！【请复制以下网址并用浏览器打开】http://download.example/app";
        content["image"] = imagePath;
        content["title"] = "2pop";
        content["description"] = "二萌泡泡第" + stage + "关怎么破？？(>﹏<)   知道的小伙伴帮忙(⊙o⊙)！【请复制以下网址并用浏览器打开】http://download.example/app";
        content["url"] = "http://download.example/app";
        content["type"] = ContentType.Image + "";
        content["siteUrl"] = "http://download.example/app";
        content["site"] = "2pop";
        content["musicUrl"] = string.Empty;
        ShareResultEvent callback = new ShareResultEvent(ShareResultHandler);
        StartCoroutine(GetCapture(PlatformType.WeChatMoments, content, callback));
    }

    private void FriendSucShare()
    {
        // Payload for a cleared stage, sent to WeChatMoments.
        string imagePath = string.Empty;

        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            imagePath = Application.persistentDataPath;
        }

        imagePath = imagePath + "/screencapture.jpg";
        Hashtable content = new Hashtable();
        int stage = UserInfo.CurrStage + 1;
        content["content"] = "我在玩 二萌泡泡 已经过了 第" + stage + "关。高端大气上档次有木有\\^O^/  【请复制以下网址并用浏览器打开】http://download.example/app";
        content["image"] = imagePath;
        content["title"] = "2pop";
        content["description"] = "我在玩 二萌泡泡 已经过了 第" + stage + "关。高端大气上档次有木有\\^O^/  【请复制以下网址并用浏览器打开】http://download.example/app";
        content["url"] = "http://download.example/app";
        content["type"] = ContentType.Image + "";
        content["siteUrl"] = "http://download.example/app";
        content["site"] = "2pop";
        content["musicUrl"] = string.Empty;
        ShareResultEvent callback = new ShareResultEvent(ShareResultHandler);
        StartCoroutine(GetCapture(PlatformType.WeChatMoments, content, callback));
    }

    private string SceenCap()
    {
        // CaptureScreenshot writes the PNG later in the frame, so the returned path may not exist
        // yet when this method returns. The path is built the same way as in the share methods,
        // but with a .png name.
        Application.CaptureScreenshot("screencapture.png", 1);

        string imagePath = string.Empty;

        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            imagePath = Application.persistentDataPath;
        }

        imagePath = imagePath + "/screencapture.png";

        return imagePath;
    }

    /// <summary>
    /// Screenshot requests; with a content, shares it once the screenshot is written.
    /// </summary>
    /// <returns>The capture.</returns>
    private IEnumerator GetCapture(PlatformType type = PlatformType.SinaWeibo, Hashtable content = null, ShareResultEvent callback = null)
    {
        // Waiting for the end of the frame lets ReadPixels copy the fully rendered screen. The
        // JPEG bytes are taken before Compress and Destroy, so those steps do not affect the file.
        // The file goes to the same path the share methods put in content["image"], and sharing
        // starts only after the write.
        yield return new WaitForEndOfFrame();
        int width = Screen.width;
        int height = Screen.height;
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0, true);
        byte[] imagebytes = tex.EncodeToJPG();
        tex.Compress(false);
        Destroy(tex);

        string imagePath = string.Empty;

        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            imagePath = Application.persistentDataPath;
        }

        imagePath = imagePath + "/screencapture.jpg";

        File.WriteAllBytes(imagePath, imagebytes);
        if (content != null)
        {
            ShareSDK.shareContent(type, content, callback);
        }
    }
    public void ShareResultHandler(ResponseState state, PlatformType type, Hashtable shareInfo, Hashtable error, bool end)
    {

        // Success leads to ShareReward and Fail to an error popup; Cancel and any other state do
        // nothing.
        if (state == ResponseState.Success)
        {
            ShareReward();
        }
        else if (state == ResponseState.Fail)
        {
            ShowPopWindow("分享失败！", null, null, true);
        }
        else if (state == ResponseState.Cancel)
        {
        }
    }
    /// <summary>
    /// 分享成功后的奖励
    /// </summary>
    private void ShareReward()
    {
        // The key is "reward" plus today's local date as yyyyMMdd, so only one reward is given per
        // calendar day; later successes that day just confirm the share.
        string day = System.DateTime.Now.ToString("yyyyMMdd");
        string reward = "reward" + day;
        if (PlayerPrefs.GetInt(reward, 0) == 0)
        {
            PlayerPrefs.SetInt(reward, 1);
            // Random.Range(0, 100) with ints yields 0 to 99, so values 91 to 99 (9 in 100) give a
            // fly bomb and the other 91 give a wave.
            int randomTemp = UnityEngine.Random.Range(0, 100);
            string addName=string.Empty;
            if (randomTemp > 90)
            {
                BallsBll.AddBombNum(1);
                addName = "弓箭泡泡";
            }
            else
            {
                BallsBll.AddWaveNum(1);
                addName = "反击光波";
            }
            ShowPopWindow("恭喜您获得"+addName+"X1！", null, null, true);
        }
        else
        {
            ShowPopWindow("分享成功！", null, null, true);
        }
    }
}
