/*
 * Runs the in-game flow around the ball line. Awake finds the shared managers by scene object
 * name. ReadyGo plays the start animation and then lets the ball group move. GameOver and Success
 * stop the group and the music, then hand off to the UI for the revive choice or the results.
 * Success also adds pet and time bonuses through ScoreManager, stores the total in score and fills
 * the result labels. The group's isBallGroupMove flag is the shared switch these routines turn on
 * and off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameWidget : MonoBehaviour
{
    public BallGroupManager group; //the ball line group
    public ParticleControl particleControl; //particle control module
    public GameManager gameManager; //the level data
    public AudioControl audios; //the audio it used

    public GameUIControl UI; //ui

    public int score;

    void Awake()
    {
        //初始化各manager，获取引用
        group = GameObject.Find("tk2dCamera").GetComponent<BallGroupManager>();
        particleControl = GameObject.Find("tk2dCamera").GetComponent<ParticleControl>();
        gameManager = GameObject.Find("Game Manager").GetComponent<GameManager>();
        audios = GameObject.Find("tk2dCamera").GetComponent<AudioControl>();
        UI = GameObject.Find("Game UI Control").GetComponent<GameUIControl>();
    }

    // Use this for initialization
    void Start()
    {
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Menu))
        {
            //回到ui界面
            Application.LoadLevel("Loading");
        }
    }

    /// <summary>
    /// Returns the CommonBall component on the move ball's object, or null when that object has
    /// none.
    /// </summary>
    public CommonBall replaceBall(MoveBall ball)
    {
        return ball.GetComponent<CommonBall>();
    }

    /// <summary>
    /// Times are measured after the 0.1 s wait. Ready slides in over 0–0.8 s and out over 1.45–2.35
    /// s. Go slides in over 0.8–1.6 s, grows over 2.2–2.7 s and fades over 2.5–2.9 s. Both sprites
    /// are destroyed at 3.1 s, after every tween has ended.
    /// </summary>
    IEnumerator ReadyGo()
    {
        yield return new WaitForSeconds(0.1f);

        GameObject UI_Ready = GameObject.Find("Sprite Ready");
        GameObject UI_Go = GameObject.Find("Sprite Go");
        //anim move
        iTween.MoveTo(UI_Ready,
                      iTween.Hash("position", new Vector3(0, 0, -0.3f), "islocal", true,
                                    "easetype", "linear", "time", .8f));

        iTween.MoveTo(UI_Ready,
                      iTween.Hash("position", new Vector3(0, -60, -0.3f), "islocal", true, "delay", 1.45f,
                                    "easetype", "linear", "time", .9f));

        iTween.MoveTo(UI_Go,
                      iTween.Hash("position", new Vector3(0, 0, -0.3f), "islocal", true, "delay", 0.8f,
                                    "easetype", "linear", "time", .8f));

        //anim scale
        iTween.ScaleTo(UI_Go,
                       iTween.Hash("scale", new Vector3(1.8f, 1.8f, 1f), "delay", 2.2f,
                                     "easetype", "linear", "time", .5f));

        //anim fade
        iTween.FadeTo(UI_Go,
                      iTween.Hash("alpha", 0f, "delay", 2.5f, "easetype", "linear", "time", .4f));

        //anim sound
        audios.readyGo.Play();
        audios.BGMusic.Play();
        audios.BGMusic.loop = true;

        yield return new WaitForSeconds(3.1f);
        Destroy(UI_Ready);
        Destroy(UI_Go);

        // Pause is checked only once; if it is set, a fixed 12 s wait follows and the flag is not
        // read again.
        if (group.isPause)
        {
            yield return new WaitForSeconds(12f);
        }

        // A fail or success reached during the countdown keeps the group stopped, because movement
        // is only switched on in the other states.
        if ((gameManager.gameState != GameState.FAIL) &&
            (gameManager.gameState != GameState.SUCCESS))
        {
            group.isBallGroupMove = true;
        }
    }

    /// <summary>
    /// 得到新的move ball
    /// </summary>
    /// <param name="firstLoad">if set to <c>true</c> [first load].</param>
    /// <returns></returns>
    public MoveBall prepareNewMoveBall(bool firstLoad = false)
    {
        if (firstLoad)
        {
            LaunchBallManager.instance.InitLaunchBall();
        }
        else
        {
            LaunchBallManager.instance.ReloadLaunchBall();
        }

        return LaunchBallManager.instance.launchBall;
    }

    //game over

    /// <summary>
    /// Games the over.
    /// </summary>
    public void GameOver()
    {
        if (audios.BGMusic.isPlaying)
        {
            audios.BGMusic.Stop();
        }
        if (audios.dangerous.isPlaying)
        {
            audios.dangerous.Stop();
        }
        
        UI.GameBtnProhibit();
        group.isBallGroupMove = false;
        ScoreManager.instance.AddDieTimes();

        
        // With at least one of user tool 8 in stock the rebirth UI is shown; with none, the shop
        // window opens with ShowShopRevife and ChooseToDie as callbacks.
        int revifenumb = BallsBll.GetUserTool(8).Numb;
        if (revifenumb > 0)
        {
            UI.StartCoroutine("IE_ShowRebirthUI");
        }
        else
        {
            UI.ShowShopWindow("revife", new PopWindow.CallBack(UI.ShowShopRevife), new PopWindow.CallBack(UI.ChooseToDie));
        }
        ScoreManager sm = GameObject.Find("scoreManager").GetComponent<ScoreManager>();
        UI.label_Percent.text = sm.shootDownBallPercent.ToString()+"%"; 
    }

    //游戏暂停
    public void Pause()
    {
        UI.Game_Pause();
    }

    //success
    /// <summary>
    /// Success this instance.
    /// </summary>
    /// <returns></returns>
    IEnumerator Success()
    {
        StartCoroutine(particleControl.SuccessEffect(gameManager.keyPosition));
        var boss = FindObjectOfType(typeof(Boss)) as Boss;
        if (boss != null)
        {
            StartCoroutine(boss.IE_BossDisappear());
        }
        var a = group.GetInTheScreenBalls();
        var b = GameLogic.SortFixedBall(a);

        //自动消除
        
        var destroyUseT = GameLogic.AutoDestroyBalls(b);
        
        UI.GameBtnProhibit();
        group.isBallGroupMove = false;

        // The wait is the longer of 6 s and the destroy time plus 0.6 s, switching once
        // destroyUseT reaches 5.8 s: 3 s waits 6 s, and 5.9 s waits 6.5 s.
        float animTime = 6;

        if ((destroyUseT + 0.2f) >= animTime)
        {
            yield return new WaitForSeconds(destroyUseT + 0.6f);
        }
        else
        {
            yield return new WaitForSeconds(animTime);
        }

        // Guide mode goes straight to the Select scene, with no bonuses, score or result panel.
        if (Constants.GuideMode)
        {
            Application.LoadLevel("Select");
        }
        else
        {

            /******增加游戏数据统计*********/
            var time = ScoreManager.instance.CalculateTime();
            // stagePoint and PetAdd are read before either bonus is added, so the pet bonus
            // applies to the stage score alone. The time bonus is 50 per second left under
            // Constants.StageTime and is clamped at zero, so 20 s left gives 1000.
            var stagePoint = Code.EasyDecode(ScoreManager.instance.CurrentScore);
            var PetAdd = (int)(Code.EasyDecode(ScoreManager.instance.CurrentScore) * Pet.ScoreAdd);
            var TimeAdd = Mathf.RoundToInt((Constants.StageTime - time) * 50);
            TimeAdd = TimeAdd > 0 ? TimeAdd : 0;
            ScoreManager.instance.QuickAddScore(PetAdd);
            ScoreManager.instance.QuickAddScore(TimeAdd);
            // The score is decoded again after both QuickAddScore calls, so it holds the stage
            // score plus both bonuses.
            score = Code.EasyDecode(ScoreManager.instance.CurrentScore);
            UI.StartCoroutine("DataSumbit");

            UI.panelSuccess.SetActive(true);
            UI.panelSuccess.GetComponent<UIPanel>().alpha = 0f;
            UI.label_Score.text = score.ToString();
            UI.label_timeScore.text = TimeAdd.ToString();
            UI.label_petScore.text = PetAdd.ToString();
            UI.label_stageScore.text = stagePoint.ToString();
            NumJump(UI.label_Score, score, 0.5f);
            UI.label_Coin.text = ScoreManager.instance.CurrentPearl.ToString();

            var levelIndex = BubbleGame.Scripts.View.UserInfo.CurrStage;
            var topScore =
                UserScoresManager.Instance.UserScores[levelIndex].HighScores;
            // The label shows the larger of this result and the stored stage high score; the
            // stored value is not changed here.
            if(score > topScore){
                UI.label_TopScore.text = score.ToString();
            }else{
                UI.label_TopScore.text = topScore.ToString();
            }
            if(levelIndex + 1 == BubbleGame.Scripts.View.UserInfo.MaxStage)
            {
                StartCoroutine(UI.IE_ShowSuccessUI(true));
            }
            else
            {
                StartCoroutine(UI.IE_ShowSuccessUI(false));
            }

            yield return new WaitForSeconds(0.1f);
            if (audios.BGMusic.isPlaying)
            {
                audios.BGMusic.Stop();
            }
            if (audios.dangerous.isPlaying)
            {
                audios.dangerous.Stop();
            }
            audios.success.Play();
        }
    }

    /// <summary>
    /// The step size assumes 30 steps per second of time, so a score of 300 over 0.5 s gives 20 per
    /// step.
    /// </summary>
    void NumJump(UILabel label, int num, float time)
    {
        float frameNum = num / (time * 30);
        StartCoroutine(IE_NumJump(label, frameNum, num, 0));

    }

    /// <summary>
    /// Each step shows frame times the step size, waits 0.1 s and starts a new coroutine for the
    /// next frame. At 20 per step, 300 takes 16 steps, about 1.5 s. Once the count reaches num, the
    /// exact value is shown, and a num of 0 or less ends on the first step.
    /// </summary>
    IEnumerator IE_NumJump(UILabel label, float frameNum, int num, int frame)
    {
        int countedNum = (int)(0 + frame * frameNum);
        label.text = "" + countedNum;
        if (countedNum < num)
        {
            frame = frame + 1;
            yield return new WaitForSeconds(0.1f);
            StartCoroutine(IE_NumJump(label, frameNum, num, frame));
        }
        else
        {
            label.text = "" + num;
        }
    }

    //当index=0时候不显示
    public static void ShowScore(FixedBall destroyBall, int index, int doubleFactor = 1, int score = 0)
    {
        if (index != 0)
        {
            int num = ((index) * (1) * doubleFactor * (GameLogic.instance.MaxHits + 1));
            if (score > 0)
            {
                num = score;
            }
            byte a = (byte)(255 - num * 0.3f);
            if (a < 75)
            {
                a = 75;
            }
        }
    }

    public static void ShowScoreOnly(int score, Vector3 pos)
    {
    }
}
