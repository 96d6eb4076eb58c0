/*
 * Tracks a stage's score, pearls, fly bombs, treasure, shot statistics and deaths, and mirrors
 * them onto the game UI and the star bar. Score, stage tallies, star thresholds, treasure and the
 * time point are held as strings from Code.EasyEncode. They are updated by decoding, changing and
 * re-encoding, and start as the string λ. Awake registers the first instance as the shared one and
 * finds the UI that the other methods write to, so calls must come after Awake. In guide mode the
 * star bar is hidden and never updated.
 */
using UnityEngine;

public class ScoreManager : MonoBehaviour
{

    private GameUIControl UI;
    public StarBar Bar;
    /// <summary>
    /// Only the first ScoreManager to wake is stored; later ones still run but are not reachable
    /// through instance.
    /// </summary>
    private static ScoreManager _instance = null;

    public static ScoreManager instance
    {
        get { return _instance; }
    }

    public string CurrentScore
    {
        get;
        private set;
    }

    public long CurrentPearl
    {
        get;
        private set;
    }

    public int CurrentFlyBomb
    {
        get;
        private set;
    }

    public long CurrentFishes
    {
        get;
        private set;
    }

    public int CurrentDieTimes
    {
        get;
        set;
    }

    public string StagePearl
    {
        get;
        private set;
    }

    public string StageFlyBomb
    {
        get;
        private set;
    }

    public int StageFish
    {
        get;
        private set;
    }

    public string Copper
    {
        get;
        private set;
    }

    public string Silver
    {
        get;
        private set;
    }

    public string Gold
    {
        get;
        private set;
    }

    public int Total
    {
        get;
        private set;
    }

    public string Treasure
    {
        get;
        private set;
    }

    void Awake()
    {
        if (_instance == null) _instance = this;
        this.CurrentScore = "λ";
        this.StagePearl = "λ";
        this.StageFlyBomb = "λ";
        this.StageFish = 0;
        this.Total = 0;
        this.Gold = "λ";
        this.Silver = "λ";
        this.Copper = "λ";
        this.Treasure = "λ";
        this.UI = GameObject.Find("Game UI Control").GetComponent<GameUIControl>();
    }

    void Start()
    {
        ResetShootDownBall();
        GameUIControl UI = GameObject.Find("Game UI Control").GetComponent<GameUIControl>();
        this.CurrentPearl = 0;
        UI.text_Pearl.text = this.CurrentPearl.ToString();
        this.UpdateFlyBomb();
    }

    void Update()
    {
    }

    /// <summary>
    /// score(n, n) returns n×n, so the gain is n²×streak×doubleFactor: 4 balls at streak 2,
    /// doubled, gives 16×2×2 = 64. The call also counts one shot toward the hit percentage.
    /// </summary>
    public void AddScore(int clearUpBallNumber, int streak = 1, int doubleFactor = 1)
    {
        this.AddShootDownBall(clearUpBallNumber);
        CurrentScore = Code.EasyEncode(Code.EasyDecode(CurrentScore) + (score(clearUpBallNumber, clearUpBallNumber) * streak * doubleFactor));
        UI.StartCoroutine("ShowMotivateText", streak);
        UI.ShowCombText(streak);
        UI.text_Score.text = Code.EasyDecodeToLong(CurrentScore).ToString();
        if (!Constants.GuideMode)
        {
             Bar.SetProgress(Code.EasyDecode(CurrentScore));
        }
    }

    /// <summary>
    /// Seconds since the last SetTimePoint call, so TimePoint must have been set first.
    /// </summary>
    public float CalculateTime()
    {
        var currentTime = Time.time;  //float type
        var cost = currentTime - Code.EasyDecodeToFloat(this.TimePoint);
        return cost;
    }

    public void SetTimePoint()
    {
        this.TimePoint = Code.EasyEncode(Time.time);
    }

    public string TimePoint;

    public string SpeedTime;

    /// <summary>
    /// Adds a flat amount without touching shot counts or the streak texts.
    /// </summary>
    public void QuickAddScore(int score)
    {

        CurrentScore = Code.EasyEncode(Code.EasyDecode(CurrentScore) + score);
        UI.text_Score.text = Code.EasyDecode(CurrentScore).ToString();
        if (!Constants.GuideMode)
        {
            Bar.SetProgress(Code.EasyDecode(CurrentScore));
        }
    }

    public int FishScore()
    {
        // Range with int bounds excludes the upper end, giving 100 to 999.
        int newScore = UnityEngine.Random.Range(100, 1000);
        QuickAddScore(newScore);
        return newScore;
    }

    public int score(int index, int streak)
    {
        return 1 * index * streak;
    }

    int _ballTotalCount = 0;

    /// <summary>
    /// CurrentPearl is what the screen shows. StagePearl separately counts what this stage added,
    /// and it is the only one ResetPearl clears.
    /// </summary>
    public void addPearl(int count = 5)
    {
        CurrentPearl += count;
        StagePearl = Code.EasyEncode(Code.EasyDecode(this.StagePearl) + count);
        UI.text_Pearl.text = this.CurrentPearl.ToString();
    }

    public void ResetPearl()
    {
        StagePearl = "λ";
    }

    public void UpdatePearl()
    {
        UI.text_Pearl.text = this.CurrentPearl.ToString();
    }

    public void AddFlyBomb(int count = 1)
    {
        CurrentFlyBomb += count;
        StageFlyBomb = Code.EasyEncode(Code.EasyDecode(this.StageFlyBomb) + count);
        UI.text_prop_1.text = this.CurrentFlyBomb.ToString();
    }

    public void ResetFlyBomb()
    {
        StageFlyBomb = "λ";
    }

    public void UpdateFlyBomb()
    {
        // The shown fly bomb count is tool 1's stored count plus those earned this stage; tool 2's
        // count is shown unchanged.
        CurrentFlyBomb = BallsBll.GetUserTool(1).Numb + Code.EasyDecode(StageFlyBomb);
        int currentMissle = BallsBll.GetUserTool(2).Numb;
        UI.text_prop_1.text = this.CurrentFlyBomb.ToString();
        UI.text_prop_2.text = currentMissle + string.Empty;
    }

    public void addFish()
    {
        int plusScore = UnityEngine.Random.Range(500, 1000);
        this.QuickAddScore(plusScore);
    }

    public void AddTrea()
    {
        this.Treasure = Code.EasyEncode(Code.EasyDecode(this.Treasure) + 1);    
    }

    public void SetBallTotalCount(int count)
    {
        this._ballTotalCount = count;
    }

    /// <summary>
    /// Each call counts one shot in _ballTotalCount however many balls it brought down. The
    /// parameterless overload adds a hit without counting a shot.
    /// </summary>
    public int AddShootDownBall(int count)
    {
        _ballTotalCount++;
        this.shootDownBallCount += count;
        return shootDownBallCount;
    }

    public void AddShootDownBall()
    {
        this.shootDownBallCount++;
    }

    public void ResetShootDownBall()
    {
        shootDownBallCount = 0;
    }

    public int shootDownBallCount
    {
        get;
        private set;
    }

    public int shootDownBallPercent
    {
        // Clamped to 0–99, so it never reads 100: 30 hits over 40 shots gives 75, while 50 over 40
        // gives 125 and is reported as 99.
        get { return (int)Mathf.Clamp(shootDownBallCount * 100f / _ballTotalCount, 0, 99); }
    }

    public void SetStageCondition(string copper, string silver, string gold, int total)
    {
        Copper = copper;
        Silver = silver;
        Gold = gold;
        Total = total;
        if (!Constants.GuideMode)
        {
            // Thresholds arrive encoded and are decoded only for the bar; the properties keep the
            // encoded strings.
            Bar.InitBar(Code.EasyDecode(copper), Code.EasyDecode(silver), Code.EasyDecode(gold));
        }
        else
        {
            Bar.gameObject.SetActive(false);
        }
    }

    public void AddDieTimes()
    {
        this.CurrentDieTimes += 1;
    }

    /// <summary>
    /// Cost rises with CurrentDieTimes. Zero, its starting value, and five or more both fall to the
    /// default of 2880.
    /// </summary>
    public int GetRebirthCostMoney()
    {
        int moneyCost;

        switch (this.CurrentDieTimes)
        {
            case 1:
                moneyCost = 300;
                break;
            case 2:
                moneyCost = 360;
                break;
            case 3:
                moneyCost = 720;
                break;
            case 4:
                moneyCost = 1440;
                break;
            default:
                moneyCost = 2880;
                break;
        }

        return moneyCost;
    }
}
