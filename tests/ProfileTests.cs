/*
 * Checks the BallsBll profile calls against the new-player save: energy bounds and regeneration,
 * pearls, stage and score records, tools and nickname. Store.Fresh returns the save path, and
 * Store.Reload reads it again to show what was persisted.
 */
using System.Linq;
using BubbleGame.Scripts.View;
using Xunit;

public class ProfileTests
{
    [Fact]
    public void ProfileLoadsTheNewPlayerSaveAndKeepsWhatIsSaved()
    {
        string path = Store.Fresh();
        Assert.Equal("guest", UserInfo.Name);
        Assert.Equal(5, UserInfo.Energy);
        Assert.Equal(5, UserInfo.MaxEnergy);
        Assert.Equal(72, UserInfo.MaxStage);
        Assert.Equal(1, UserInfo.Distance);

        BallsBll.AddMoney(250);
        Store.Reload(path);
        // The new save starts with 10 pearls.
        Assert.Equal(10 + 250, UserInfo.Pearl);
        Assert.Equal("guest", UserInfo.Name);
    }

    [Fact]
    public void EnergyIsDeductedOnlyWhileThereIsEnoughAndStaysWithinItsBounds()
    {
        Store.Fresh();
        // 6 is more than the 5 available, so the deduction is refused and energy stays at 5.
        Assert.False(BallsBll.DeductEnergy(6));
        Assert.Equal(5, UserInfo.Energy);
        Assert.True(BallsBll.DeductEnergy(2));
        BallsBll.GetUserInfo();
        Assert.Equal(3, UserInfo.Energy);

        // Energy caps at MaxEnergy 5, MaxEnergy caps at 20 and floors at 5, and energy floors at
        // 0; RecoverEnergy refills to the maximum.
        BallsBll.AddEnergy(10);
        Assert.Equal(5, UserInfo.Energy);
        BallsBll.AddMaxEnergy(30);
        Assert.Equal(20, UserInfo.MaxEnergy);
        BallsBll.AddMaxEnergy(-100);
        Assert.Equal(5, UserInfo.MaxEnergy);
        BallsBll.AddEnergy(-9);
        Assert.Equal(0, UserInfo.Energy);
        BallsBll.RecoverEnergy();
        BallsBll.GetUserInfo();
        Assert.Equal(5, UserInfo.Energy);
    }

    [Fact]
    public void EnergyComesBackOneEveryTenMinutes()
    {
        Store.Fresh();
        bool added;
        // When energy is full there is nothing to count down, so the result is -1.
        Assert.Equal(-1, BallsBll.InitCount(out added));
        BallsBll.DeductEnergy(3);
        long now = System.DateTime.Now.Ticks / 10000000;
        // Ticks divided by 10^7 give seconds. Setting the timestamp 2·TimeDis+100 seconds back
        // restores two energy (2 → 4) and leaves TimeDis−100 seconds until the next one.
        UnityEngine.PlayerPrefs.SetString(Constants.TimePot, (now - 2 * Constants.TimeDis - 100).ToString());
        int left = BallsBll.InitCount(out added);
        Assert.True(added);
        Assert.Equal(Constants.TimeDis - 100, left);
        BallsBll.GetUserInfo();
        Assert.Equal(4, UserInfo.Energy);
    }

    [Fact]
    public void PearlsAreAddedAndDeductedButNeverBelowZero()
    {
        Store.Fresh();
        // A negative add or deduct is refused; 10 + 100 = 110 cannot cover 111, while 40 leaves
        // 70.
        Assert.False(BallsBll.AddMoney(-5));
        Assert.True(BallsBll.AddMoney(100));
        Assert.False(BallsBll.DeductMoney(111));
        Assert.False(BallsBll.DeductMoney(-1));
        Assert.True(BallsBll.DeductMoney(40));
        BallsBll.GetUserInfo();
        Assert.Equal(70, UserInfo.Pearl);
        Assert.Contains(TalkingDataGA.Calls, c => c.StartsWith("OnPurchase"));
        BallsBll.UpdateCoin(33);
        BallsBll.GetUserInfo();
        Assert.Equal(33, UserInfo.Coin);
    }

    [Fact]
    public void StagesOnlyRiseAndScoresKeepTheBest()
    {
        Store.Fresh();
        BallsBll.UpdateStage(3);
        // A lower stage does not replace the higher one.
        BallsBll.UpdateStage(1);
        BallsBll.GetUserInfo();
        Assert.Equal(3, UserInfo.Stage);
        // The current stage is capped at the reached stage 3, and a request for 2 gives 1.
        BallsBll.UpdateCurrStage(9);
        Assert.Equal(3, UserInfo.CurrStage);
        BallsBll.UpdateCurrStage(2);
        Assert.Equal(1, UserInfo.CurrStage);
        BallsBll.UpdateStage(500);
        // Stage 500 is held at 71, one below MaxStage 72.
        Assert.Equal(71, UserInfo.Stage);
        BallsBll.UpdateMaxStage(40);
        Assert.Equal(40, UserInfo.MaxStage);
        Assert.Equal(71, UserInfo.Stage);

        // After two results on stage 2, the best star count and high score are kept, the last
        // score is overwritten, and the treasure and win counts add up.
        BallsBll.UpdateScore(2, 2, 900, 1, true);
        BallsBll.UpdateScore(2, 1, 400, 1, true);
        UserScore s = BallsBll.GetStageInfo()[1];
        Assert.Equal(2, s.Star);
        Assert.Equal(900, s.HighScores);
        Assert.Equal(400, s.LastScore);
        Assert.Equal(2, s.TreaNum);
        Assert.Equal(2, s.WinNum);
        Assert.Equal(72, BallsBll.GetStageInfo().Count);
        Assert.Equal(10, BallsBll.GetStageInfo()[5].UnlockNum);
        // Only a score strictly above the 900 high score counts.
        Assert.True(BallsBll.CheckScore(2, 901));
        Assert.False(BallsBll.CheckScore(2, 900));
        BallsBll.UpdateCrown(2);
        Assert.Equal(1, BallsBll.GetStageInfo()[1].IsCrown);
    }

    [Fact]
    public void ToolsAreCountedUsedAndRefusedWhenNoneAreLeft()
    {
        Store.Fresh();
        // A tool with none owned is refused; a bomb is tool 1 and a wave is tool 2.
        Assert.False(BallsBll.UseTools(1));
        BallsBll.AddBombNum(2);
        BallsBll.AddWaveNum(1);
        Assert.True(BallsBll.UseTools(1));
        Assert.Equal(1, BallsBll.GetUserTool(1).Numb);
        Assert.Equal(1, BallsBll.GetUserTool(2).Numb);
        Assert.Equal(8, BallsBll.GetGoodsList().Count);
        // Goods id 0 and a count of 0 are both refused.
        Assert.False(BallsBll.BuyGoods(0, 1));
        Assert.False(BallsBll.BuyGoods(1, 0));
        Assert.True(BallsBll.BuyGoods(3, 2));
        Assert.Equal(2, BallsBll.GetUserTool(3).Numb);
    }

    [Fact]
    public void RenameKeepsTheNameAndIgnoresAnEmptyOne()
    {
        string path = Store.Fresh();
        BallsBll.UpdateNick("泡泡王");
        // The empty name is ignored and the earlier one survives a reload, as do the & and :
        // characters.
        BallsBll.UpdateNick("");
        Store.Reload(path);
        Assert.Equal("泡泡王", UserInfo.Name);
        BallsBll.UpdateNick("Tom&Jerry:2");
        Store.Reload(path);
        Assert.Equal("Tom&Jerry:2", UserInfo.Name);
        Assert.Equal(5, UserInfo.Energy);
    }
}
