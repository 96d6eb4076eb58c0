/*
 * Treasure ball that pays a coin reward when shot. Start caches the box effect prefab in a static
 * field, spawns a hidden copy, and works out roughTime from a static per-stage count. The award
 * property computes the reward once and then caches it. shootDestory plays the effect, grants the
 * award, counts the ball and destroys it.
 */
using UnityEngine;
using System.Collections.Generic;

public class TreasureBall : ToolBall
{
    /// <summary>
    /// UI控制脚本组件
    /// </summary>
    public GameUIControl UI;

	private const string _treasureBoxEffectName = "Particle/Treasure Box Effect";
	private static TreasureBoxEffect treasureBoxPrefab;	//宝箱球缓存
	private TreasureBoxEffect treasureBox;	//宝箱球对象引用
	/// <summary>
	/// Integer ratio of treaNum to ScoreManager's Total, set in Start; 6 / 4 gives 1, and it is 0
	/// when Total is 0 or treaNum is still -1.
	/// </summary>
	private int roughTime; //打的大概次数

	/// <summary>
	/// Shared by every treasure ball: -1 means it has not yet been read from stage info, and any
	/// OnDestroy sets it back to -1.
	/// </summary>
	static int treaNum=-1;	//轮数设置的宝箱球数量，次过关置零
    
    /// <summary>
    /// 第几个宝箱球
    /// </summary>
    public TreasureBallLevel level;	//获得奖励信息

    private TreasureBallAward _award;
    private bool _isCalcAward;
    /// <summary>
    /// 宝箱球爆炸获得的奖励
    /// </summary>
    public TreasureBallAward award
    {
        get
        {
            // The award is cached after the first read, so PlayEffect and DoAward use the same
            // random amount.
            if (_isCalcAward)
            {
                return _award;
            }
            _isCalcAward = true;
            // Coins range from 80 to 199. A roughTime of 0 keeps them, 1 halves them, and 2 or
            // more keeps 20%, so 150 coins with roughTime 2 give 30.
            _award.coin = Random.Range(80, 200);
            _award.score = 0;
            
            float factor = 1f;
            if (roughTime == 1)
                factor = 0.5f;
            if (roughTime >= 2)
                factor = 0.2f;

            _award.coin = (int)(_award.coin * factor);

            _award.score = (int)(_award.score * factor);
            return _award;
        }
    }

    /// <summary>
    /// 初始化组件
    /// </summary>
    void Start()
    {
        UI = GameObject.Find("Game UI Control").GetComponent<GameUIControl>();

		//加载宝箱球预设
		if (treasureBoxPrefab == null)
		{
			treasureBoxPrefab = Resources.Load<TreasureBoxEffect>(_treasureBoxEffectName);
		}
		treasureBox = Instantiate(treasureBoxPrefab, transform.position + new Vector3(0.5f, -0.25f, 0f), Quaternion.identity) as TreasureBoxEffect;
		treasureBox.gameObject.SetActive(false);

		//初始化第一次过关宝箱球数量
		if (treaNum == -1) 
		{
			List<UserScore> stage = BallsBll.GetStageInfo ();
			int currStage = BubbleGame.Scripts.View.UserInfo.CurrStage;
			// Read only when the stage index exists and Total is nonzero; otherwise it stays -1.
			if(stage.Count>currStage && ScoreManager.instance.Total!=0)
				treaNum = stage[currStage].TreaNum;
		}


		//用上次正向的颜色数量统计本次新添加颜色球的宝箱球总数量，大致数量
		roughTime = ScoreManager.instance.Total != 0 ? treaNum/ScoreManager.instance.Total : 0;


    }

    // Update is called once per frame
    void Update()
    {

    }

	void OnDestroy()
	{
		// Destroying any treasure ball drops the shared prefab and unloads unused assets, so the
		// next Start loads the prefab again.
		if (treasureBoxPrefab != null)
		{
			treasureBoxPrefab = null;
			Resources.UnloadUnusedAssets();
		}
		treaNum = -1;
	}

    /// <summary>
    /// 爆炸
    /// </summary>
    public void shootDestory(BallManager ballGroup)
    {
        //宝箱球爆炸总数加1
        ScoreManager.instance.AddTrea();

        // The effect runs first because it reads award, which fixes the amount that DoAward then
        // grants.
        PlayEffect();

        DoAward();

        ScoreManager.instance.AddShootDownBall();
        shootDestory(ballGroup, false, 0, 0, 1);
    }
    /// <summary>
    /// 发奖励
    /// </summary>
    public void DoAward()
    {
        if (award.coin > 0)
        {
            ScoreManager.instance.addPearl(award.coin);
        }
        if (award.bombBall > 0)
        {
            ScoreManager.instance.AddFlyBomb(award.bombBall);
        }
        if (award.score > 0)
        {
            ScoreManager.instance.QuickAddScore(award.score);
            GameWidget.ShowScoreOnly(award.score, transform.position + new Vector3(0f, -5f, 0f));
        }
    }
    /// <summary>
    /// 播放爆炸特效
    /// </summary>
    public void PlayEffect()
    {
		//播放宝箱球预设特效
		treasureBox.gameObject.SetActive(true);
		treasureBox.transform.position = transform.position;
		treasureBox.PlayEffect(gameObject, award);
    }
}
