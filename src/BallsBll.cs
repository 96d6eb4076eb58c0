/*
 * Game rules over BallsAdo: static methods for energy, pearls, tools, pet feeding, shop purchases,
 * achievements and stage rewards, most of them creating a fresh BallsAdo and calling its P_
 * procedures. Methods that read the static UserInfo or Pet call GetUserInfo or P_USER_INFO_GET
 * before reading them. Energy regeneration is computed from a whole-seconds timestamp kept in
 * PlayerPrefs under Constants.TimePot; DeductEnergy triggers InitCount when energy was full. Pearl
 * changes all go through P_UPDATE_PEARL with a change amount, which is positive from AddMoney and
 * negated from DeductMoney, BuyGoods and BuyItems. Stage numbers are 1-based, while
 * UserInfo.CurrStage holds the stage minus one: UpdateCurrStage writes it that way and other
 * methods add 1 back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BubbleGame.Scripts.View;
using Elvatec.Common.Unity.JsonEntity;

public class BallsBll
{
    public static void GetUserInfo()
    {
        BallsAdo dal = new BallsAdo();
        dal.P_USER_INFO_GET();
    }

    /// <summary>
    /// Records a result with isWin false; ExtraReward uses this overload and passes the decoded
    /// current score as treaNum.
    /// </summary>
    public static void UpdateScore(int stage, int star, int score,int treaNum)
    {
        UpdateScore(stage, star, score, treaNum, false);
    }

    public static void UpdateScore(int stage, int star, int score,int treaNum,bool isWin)
    {
        BallsAdo dal = new BallsAdo();
        dal.P_UPDATE_SCORE(stage, star, score,treaNum,isWin);
    }
    public static void UpdateCrown(int stage)
    {
        BallsAdo dal = new BallsAdo();
        // The crown value written is the constant 1 for the given stage.
        dal.P_UPDATE_CROWN(stage,1);
    }

    public static void UpdateCurrStage(int stage)
    {
        BallsAdo dal = new BallsAdo();
        // Stage 4 is stored as 3; CheckAchivements, ExtraReward and StageReward read
        // UserInfo.CurrStage + 1 to get the stage number back.
        dal.P_UPDATE_CURRSTAGE(stage - 1);
    }

    //本地判断
    public static bool CheckScore(int stage,int score)
    {
        List<UserScore> userScores = GetStageInfo();
        UserScore us = userScores.Find(p=>p.Stage ==stage);
        // True only when score strictly exceeds the stored high score for that stage, so an equal
        // score returns false.
        if (score > us.HighScores)
        {
            return true;
        }
        return false;
    }

    public static void AddEnergy(int energy)
    {
        GetUserInfo();
        // The new value is the current Energy plus the argument with no limit applied here, e.g. 4
        // + 2 writes 6.
        int newEnergy = UserInfo.Energy + energy;
        BallsAdo dal = new BallsAdo();
        dal.P_UPDATE_USER_ENERGY(newEnergy);
    }

    public static void RecoverEnergy()
    {
        GetUserInfo();
        BallsAdo dal = new BallsAdo();
        // Energy is set straight to MaxEnergy whatever the current value is.
        dal.P_UPDATE_USER_ENERGY(UserInfo.MaxEnergy);
    }

    public static bool DeductEnergy(int energy)
    {
        GetUserInfo();
        // Refuses, writing nothing, when the spend would go below zero; spending exactly the
        // remaining energy is allowed.
        if (UserInfo.Energy - energy < 0)
        {
            return false;
        }
        // At full energy InitCount takes its else branch and resets the stored timestamp to now,
        // so the regeneration interval starts from this spend rather than from an old stamp.
        if (UserInfo.Energy == UserInfo.MaxEnergy)
        {
            bool b;
            InitCount(out b);
        }

        int newEnergy = UserInfo.Energy - energy;
        BallsAdo dal = new BallsAdo();
        dal.P_UPDATE_USER_ENERGY(newEnergy);
        return true;
    }

    public static void AddMaxEnergy(int energy)
    {
        GetUserInfo();
        int newEnergy = UserInfo.MaxEnergy + energy;
        BallsAdo dal = new BallsAdo();
        dal.P_UPDATE_USER_MAX_ENERGY(newEnergy);
    }

    /// <summary>
    /// Returns the seconds left until the next regenerated energy point, or -1 when energy is at or
    /// above MaxEnergy; isAdd tells whether this call granted any points. Timestamps are whole
    /// seconds because DateTime ticks are 100 ns, hence the division by 10,000,000.
    /// </summary>
    public static int InitCount(out bool isAdd)
    {
        GetUserInfo();
        int dis = 0;
        isAdd = false;
        if (UserInfo.Energy < UserInfo.MaxEnergy)
        {
            //时间戳
            if (PlayerPrefs.GetString(Constants.TimePot, string.Empty) == string.Empty)
            {
                // With no stored stamp the clock starts now, and dis is set to TimeDis so the
                // final subtraction returns 0.
                var curr = (DateTime.Now.Ticks / 10000000).ToString();
                PlayerPrefs.SetString(Constants.TimePot, curr);

                dis = Constants.TimeDis;
            }
            else
            {
                var str = PlayerPrefs.GetString(Constants.TimePot);
                long now = DateTime.Now.Ticks / 10000000;
                long past = Int64.Parse(str);
                dis = (int) (now - past);
                // Whole intervals elapsed; both operands are integers, so the division already
                // truncates before FloorToInt.
                int gas = Mathf.FloorToInt(dis / Constants.TimeDis);
                if (gas > 0)
                {
                    AddEnergy(gas);
                    // The stamp advances by whole intervals only, not to now, so leftover seconds
                    // count toward the next point. E.g. with TimeDis 300 and 700 s elapsed: gas 2,
                    // stamp + 600, remainder 100, result 200.
                    var curr = (past + gas * Constants.TimeDis).ToString();
                    PlayerPrefs.SetString(Constants.TimePot, curr);
                    isAdd = true;
                }
                dis %= Constants.TimeDis;
                // A remainder of 0 becomes TimeDis so that the result is 0 rather than a full
                // interval.
                if (dis == 0)
                {
                    dis = Constants.TimeDis;
                }

            }
            dis = Constants.TimeDis - dis;
        }
        else
        {
            dis = -1;
            // While energy is full, the stamp keeps being reset to now and is written as an
            // integer string.
            var curr = long.Parse((DateTime.Now.Ticks / 10000000).ToString());
            PlayerPrefs.SetString(Constants.TimePot, curr.ToString("F0"));
        }
        return dis;
    }

    public static List<UserScore> GetStageInfo()
    {
        BallsAdo dal = new BallsAdo();
        return dal.P_USER_SCORES_GET();
    }


    /// <summary>
    /// Grants 5 max energy, 5 energy, 10 of tool type 2 and 10 of tool type 1; GetUserTool(1) runs
    /// P_USER_TOOLS_INIT before the additions.
    /// </summary>
    public static void PurchaseGift()
    {
        GetUserInfo();
        GetUserTool(1);
        AddMaxEnergy(5);
        AddEnergy(5);
        AddWaveNum(10);
        AddBombNum(10);
    }

    public static bool FeedPet(out string msg)
    {
        GetUserInfo();
        // Level 20 is the ceiling; msg is set on every return path for display.
        if (Pet.Level == 20)
        {
            msg = "当前已经最高级，无法继续升级";
            return false;
        }

        // The cost in pearls is a tenth of the current level's ExpData threshold, truncated by
        // integer division, and the same amount is added as experience. E.g. a threshold of 1000
        // costs 100 pearls and gives 100 exp, so ten feeds reach it.
        if (UserInfo.Pearl >= Pet.ExpData[Pet.Level]/10 )
        {
            
            DeductMoney(Pet.ExpData[Pet.Level] / 10);
            msg = "喂养成功";
            BallsAdo dal= new BallsAdo();
            dal.P_EXP_ADD(Pet.ExpData[Pet.Level]/10);
            // At most one level is gained per feed: the threshold is subtracted, the level is
            // incremented and saved, Pet is set up again for the new level, and LevelUpReward
            // applies the level just reached.
            if (Pet.CurrExp >= Pet.ExpData[Pet.Level])
            {
                msg = "升级";
                Pet.CurrExp -= Pet.ExpData[Pet.Level];
                Pet.Level ++;
                dal.P_UPDATE_PET_LV();
                Pet.Init(Pet.Level);
                LevelUpReward();
                return true;
            }

            return true;
        }

        msg = "金币不足";
        return false;
    }

    public static void AddExp()
    {
        BallsAdo dal = new BallsAdo();
        // Adds a fixed 90 experience points.
        dal.P_EXP_ADD(90);
    }

    static void AddRevife(int num)
    {
        BallsAdo dal = new BallsAdo();
        // Adds num to tool type 8, the revive count.
        dal.P_UPDATE_TOOLS_NUM(8,num);
    }

    /// <summary>
    /// Rewards Pet.Level after FeedPet has incremented it. Levels 1-10 add one max energy and one
    /// energy. Levels 8-15 each raise one named tool ratio. Levels 16-20 call P_TOOL_POWER_UPDATE
    /// with fixed argument pairs. Any other level grants nothing.
    /// </summary>
    static void LevelUpReward()
    {
        BallsAdo dal = new BallsAdo();

        switch (Pet.Level)
        {
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
            case 6:
            case 7:
                AddMaxEnergy(1);
                AddEnergy(1);
                break;
            case 8:
                AddMaxEnergy(1);
                AddEnergy(1);
                dal.P_TOOL_RATIO_UPDATE("arrow", 0.005f);
                break;
            case 9:
                AddMaxEnergy(1);
                AddEnergy(1);
                dal.P_TOOL_RATIO_UPDATE("bomb", 0.005f);
                break;
            case 10:
                AddMaxEnergy(1);
                AddEnergy(1);
                dal.P_TOOL_RATIO_UPDATE("beam", 0.01f);
                break;
            case 11:
                dal.P_TOOL_RATIO_UPDATE("light", 0.01f);
                break;
            case 12:
                dal.P_TOOL_RATIO_UPDATE("xball", 0.02f);
                break;
            case 13:
                dal.P_TOOL_RATIO_UPDATE("freeze", 0.01f);
                break;
            case 14:
                dal.P_TOOL_RATIO_UPDATE("magic", 0.01f);
                break;
            case 15:
                dal.P_TOOL_RATIO_UPDATE("double", 0.01f);
                break;

            case 16:
                dal.P_TOOL_POWER_UPDATE(5, 3);
                break;
            case 17:
                dal.P_TOOL_POWER_UPDATE(3, 1);
                break;
            case 18:
                dal.P_TOOL_POWER_UPDATE(2, 1);
                break;
            case 19:
                dal.P_TOOL_POWER_UPDATE(1,1);
                break;
            case 20:
                dal.P_TOOL_POWER_UPDATE(4,1);
                break;
        }
    }

    public static void UpdateCoin(decimal coin)
    {
        GetUserInfo();
        BallsAdo dal = new BallsAdo();
        // The decimal is truncated toward zero, so 12.9 writes 12; values outside the int range
        // throw OverflowException.
        dal.P_UPDATE_COIN( (int)coin);
    }

    public static void UpdateStage(int stage)
    {
        GetUserInfo();
        // Never lowers the stored stage: a stage at or below UserInfo.Stage is ignored.
        if (UserInfo.Stage >= stage)
        {
            return;
        }
        BallsAdo dal = new BallsAdo();
        dal.P_UPDATE_STAGE(stage);
    }

    public static void UpdateMaxStage(int maxStage)
    {
        GetUserInfo();
        BallsAdo dal = new BallsAdo();
        dal.P_UPDATE_MAXSTAGE(maxStage);
    }

    public static void UpdateNick(string nick)
    {
        GetUserInfo();
        BallsAdo dal = new BallsAdo();
        dal.P_UPDATE_USER_NAME(nick);
    }

    public static void InitTools()
    {
        BallsAdo dal = new BallsAdo();
        dal.P_USER_TOOLS_INIT();
    }

    public static bool AddMoney(int num)
    {
        // Negative amounts are refused so this path only ever adds pearls.
        if (num < 0)
        {
            return false;
        }
        BallsAdo dal = new BallsAdo();
        dal.P_USER_INFO_GET();
        dal.P_UPDATE_PEARL(num);
        return true;
    }

    public static bool DeductMoney(int num)
    {
        if (num < 0)
        {
            return false;
        }
        BallsAdo dal = new BallsAdo();
        dal.P_USER_INFO_GET();
        // Fails without deducting when the balance is short; an exact balance is allowed.
        if (num > UserInfo.Pearl)
        {
            return false;
        }
        dal.P_UPDATE_PEARL(-1 * num);
        // The analytics purchase event is skipped in the Windows and macOS editors.
        if (Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.OSXEditor)
        {
            TDGAItem.OnPurchase("喂养宠物", 1, num);
        }
        
        return true;
    }

    public static bool BuyGoods(int type, int num)
    {
        BallsAdo dal = new BallsAdo();
        dal.P_USER_TOOLS_INIT();
        List<UserTool> gl = dal.P_TOOL_LIST_GET();
        // type is a 1-based index into the tool list, checked against its count; num must be
        // positive.
        if (type <= 0 || type > gl.Count || num <= 0 )
        {
            return false;
        }
        dal.P_USER_INFO_GET();
        // The total cost is Price times num, e.g. price 50 and num 3 need 150 pearls. The pearls
        // are deducted before the tool count is raised.
        if (gl[type-1].Price*num > UserInfo.Pearl)
        {
            return false;
        }
        dal.P_UPDATE_PEARL(-1 * gl[type - 1].Price * num);
        dal.P_UPDATE_TOOLS_NUM(type, num);
        return true;
    }

    //加密
    public static int BuyItems(int type, int num)
    {
        // Returns 1 on success and 0 when pearls are short. type indexes ShopTools directly and
        // also selects the PurchaseEffect case. The stored price is encoded, and it is decoded as
        // a float for the check and as an int for the deduction.
        GoodsItem gi = ToolsManager.GetInstance().ShopTools[type];
        BallsAdo dal = new BallsAdo();
        dal.P_USER_INFO_GET();
        if (Code.EasyDecodeToFloat(gi.Price)*num > UserInfo.Pearl)
        {
            return 0;
        }
        dal.P_UPDATE_PEARL(-1 * Code.EasyDecode(gi.Price) * num);
        dal.P_TOOL_PURCHASE_UPDATE(type, num);

        PurchaseEffect(type);
        return 1;
    }


    public static void PurchaseEffect(int type)
    {
        BallsAdo dal = new BallsAdo();
        // Maps a shop item index to what it grants: pearls, an energy refill, revives, tool
        // counts, the gift bundle, or tool ratio and power upgrades. Indexes not listed grant
        // nothing.
        switch (type)
        {
            case 0:
                AddMoney(12000);
                break;
            case 1:
                RecoverEnergy();
                break;
            case 2:
                AddMoney(1500);
                AddRevife(1);
                break;
            case 3:
                BuyWave();
                break;
            case 4:
                BuyRocket();
                break;
            case 5:
                dal.P_TOOL_PURCHASE_UPDATE(5,1);
                PurchaseGift();
                break;
            case 6:
                AddMoney(20000);
                AddBombNum(40);
                AddWaveNum(40);
                AddRevife(10);

                // Marks this month's box as bought under a key of "box" followed by year and
                // month, set once per month.
                string dateStr = DateTime.Now.ToString("yyyyMM");
                string key = "box" + dateStr;
                if (PlayerPrefs.GetInt(key, 0) == 0)
                {
                    PlayerPrefs.SetInt(key, 1);
                }
                break;
            case 7:
                dal.P_TOOL_RATIO_UPDATE("xball", 0.01f);
                break;
            case 8:
                dal.P_TOOL_POWER_UPDATE(2, 1);
                break;
            case 9:
                dal.P_TOOL_POWER_UPDATE(1, 1);
                break;
            case 10:
                dal.P_TOOL_POWER_UPDATE(5, 1);
                break;
            case 11:
                dal.P_TOOL_POWER_UPDATE(3, 1);
                break;
            case 12:
                dal.P_TOOL_POWER_UPDATE(4, 1);
                break;

        }
    }

    //购买礼盒
    public static void BuyRocket()
    {
        // A bundle of 1500 pearls and 4 of tool type 1; GetUserTool(1) runs the tool init first.
        GetUserInfo();
        GetUserTool(1);
        AddMoney(1500);
        AddBombNum(4);
    }

    public static void BuyWave()
    {
        // A bundle of 1500 pearls and 4 of tool type 2, after the tool init.
        GetUserInfo();
        GetUserTool(2);
        AddMoney(1500);
        AddWaveNum(4);
    }

    public static void AddBombNum(int num)
    {
        BallsAdo dal = new BallsAdo();
        dal.P_UPDATE_TOOLS_NUM(1, num);
    }

    public static void AddWaveNum(int num)
    {
        BallsAdo dal = new BallsAdo();
        dal.P_UPDATE_TOOLS_NUM(2, num);
    }

    public static bool UseTools(int type)
    {
        BallsAdo dal = new BallsAdo();
        dal.P_USER_TOOLS_INIT();
        List<UserTool> gl = dal.P_TOOL_LIST_GET();
        // type is 1-based; a count of zero or less refuses, otherwise one is used up.
        if (gl[type - 1].Numb <= 0)
        {
            return false;
        }
        dal.P_UPDATE_TOOLS_NUM(type,-1);
        return true;
    }

    public static UserTool GetUserTool(int type)
    {
        BallsAdo dal = new BallsAdo();
        // The tool list is set up before reading; a type outside 1..Count throws
        // ArgumentOutOfRangeException from the list indexer.
        dal.P_USER_TOOLS_INIT();
        List<UserTool> gl = dal.P_TOOL_LIST_GET();
        if (gl[type-1] != null)
        {
            return gl[type - 1];
        }
        return null;
    }

    public static List<UserTool> GetGoodsList()
    {
        BallsAdo dal = new BallsAdo();
        return dal.P_TOOL_LIST_GET();
    }

    public static List<Achivement> GetAchivementList()
    {
        BallsAdo dal = new BallsAdo();
        return dal.P_ACHIVEMENT_LIST_GET();
    }

    public static AwardResult GetAward(int id)
    {
        BallsAdo dal = new BallsAdo();
        return dal.P_ACHIVEMENT_AWARD_GET(id);
    }

    public static List<Achivement> CheckAchivement(int type, int num)
    {
        BallsAdo dal = new BallsAdo();
        return dal.P_ACHIVEMENT_CHECK(type, num);
    }

    public static List<Achivement> CheckAchivements(int star)
    {
        BallsAdo dal = new BallsAdo();
        // Passes the current 1-based stage (CurrStage + 1), then this round's stars, fish count,
        // and the decoded score and pearls from ScoreManager.
        return dal.P_ACHIVEMENT_CHECK(
            UserInfo.CurrStage + 1, 
            star, 
            ScoreManager.instance.StageFish,
            Code.EasyDecode(ScoreManager.instance.CurrentScore),
            Code.EasyDecode(ScoreManager.instance.StagePearl));
    }

    public static void Sign(List<Reward> rewards)
    {
        for (int i = 0; i < rewards.Count; i++)
        {
            // typeid 0 means pearls; any other id is passed as the tool type to
            // P_UPDATE_TOOLS_NUM.
            if (rewards[i].typeid == 0)
            {
                AddMoney(rewards[i].num);
            }
            else
            {
                //检查是否是新工具，是则先init
                InitTools();
                BallsAdo dal = new BallsAdo();
                dal.P_UPDATE_TOOLS_NUM(rewards[i].typeid, rewards[i].num);
            }
        }
    }

    /// <summary>
    /// Pays the stage-clear reward. endReward is ((stage-1)*2+10) × firstMore × star, where
    /// firstMore is 2 on a first clear (stored high score 0). extra is endReward times 1 for a
    /// beaten record or times 2 when record is 1, and is 0 on a first clear. E.g. stage 3 with 2
    /// stars: a first clear pays 14×2×2 = 56 and no extra; a later record pays 28 + 28; record 1
    /// pays 28 + 56.
    /// </summary>
    public static void ExtraReward(int stage, int star, int score, out int endReward, out int extra, int record = 0)
    {
        int firstMore;
        int extraFlag = 0;
        int endRewardBase = (stage -1)*2+10;

        // Read before UpdateScore, so the comparisons below use the previous high score.
        List<UserScore> userScores = GetStageInfo();

        //判断是否破纪录
        if (score > userScores[stage - 1].HighScores)
        {
            extraFlag = 1;
        }

        if (record == 1)
        {
            extraFlag = 2;
        }

        //判断是否第一次
        firstMore = userScores[stage - 1].HighScores == 0 ? 2 : 1;
        // The score is recorded for UserInfo.CurrStage + 1, not for the stage argument, with the
        // decoded current score as treaNum.
        UpdateScore(UserInfo.CurrStage +1,
                star,
                score,
                Code.EasyDecode(ScoreManager.instance.CurrentScore));
        
        //计算双倍返还
        endReward = endRewardBase*firstMore * (star);
        extra = extraFlag * endReward;
        if (firstMore == 2)
        {
            extra = 0;
        }

        // Both parts are paid in one AddMoney call; the endReward out value does not include
        // extra.
        AddMoney(endReward + extra);
    }

    public static int StageReward()
    {
        GetUserInfo();
        int currStage = UserInfo.CurrStage + 1;
        if (currStage < 0)
        {
            return 0;
        }
        // The reward grows geometrically with the stage's position within its chapter:
        // StageBaseReward × StageRewardPercent^((stage-1) mod ChapterStageNum), truncated. E.g.
        // with base 100 and percent 2, the third stage of a chapter gives 400.
        int amount = (int)(Mathf.Pow(Constants.StageRewardPercent, (currStage-1) % Constants.ChapterStageNum) * Constants.StageBaseReward);
        List<UserScore> userScores = GetStageInfo();
        int winNum = userScores[currStage - 1].WinNum;
        float damp = 1;
        // Repeat wins reduce the payout: WinNum 2 halves it, 3 or more keeps a tenth, and 0 or 1
        // pays in full. E.g. 400 becomes 200 or 40.
        if (winNum == 2)
        {
            damp = 0.5f;
        }
        if (winNum >= 3)
        {
            damp = 0.1f;
        }
        amount = (int)(amount*damp);
        AddMoney(amount);
        return amount;
    }

}
