/*
 * Drives the Select scene through a Player that taps named objects, waits and sends key commands,
 * then checks labels, PlayerPrefs and the user data that BallsBll stores. Most tests mark the
 * first-run guide as done in the setup action given to Host.Start, so the map opens directly. The
 * tutorial test leaves that step out so it can walk through the guide itself. Constants.GuideMode
 * is static, so the test that sets it clears it at the end, before the tests that follow read it.
 */
using System.Linq;
using BubbleGame.Scripts.View;
using UnityEngine;
using Xunit;

/// <summary>The Select scene: the level map, the shop, the pet, the settings and the guides.</summary>
public class SelectTests
{
    /// <summary>
    /// Setting UserGuide to 1 matches what TheFirstRunTutorialEndsOnTheStartBoard expects once the
    /// guide is finished, so tests that call this skip the guide.
    /// </summary>
    static void Done() { PlayerPrefs.SetInt("UserGuide", 1); }

    /// <summary>
    /// Returns null when no LevelMap is in the scene. Otherwise it returns one LevelBall for each
    /// entry of the map's balls, in that order, and the tests index the result by stage position.
    /// </summary>
    static LevelBall[] Stages { get { return Object.FindObjectOfType(typeof(LevelMap)) is LevelMap map ? map.balls.Select(b => b.GetComponent<LevelBall>()).ToArray() : null; } }

    /// <summary>
    /// Throws when no PopWindow exists, because the null cast is dereferenced, so read it only
    /// after a wait that lets the popup open.
    /// </summary>
    static string Popup { get { return ((PopWindow)Object.FindObjectOfType(typeof(PopWindow))).Content.text; } }

    [Fact]
    public void TheMapShowsOpenLockedAndClosedStages()
    {
        // UpdateStage(5) plus a three-star result on stage 1 should give full stars on the first
        // ball, the second ball lit as open, a lock on the sixth ball and a seventh ball that
        // cannot be clicked.
        Player p = Host.Start("Select", () => { Done(); BallsBll.UpdateStage(5); BallsBll.UpdateScore(1, 3, 500, 0, true); });
        LevelBall[] stages = Stages;
        Assert.Equal(72, stages.Length);
        Assert.True(stages[0].Stars[2].activeSelf);
        Assert.True(stages[1].BgOn.activeSelf);
        Assert.True(stages[5].Lock.gameObject.activeSelf);
        Assert.False(stages[6].GetComponent<UIButton>().isEnabled);
        Assert.Equal("3/18", Host.Find<UILabel>("StarTxt").text);
        Assert.Equal("5/5", Host.Find<UILabel>("Life").text);
    }

    [Fact]
    public void AStageStartsFromItsBoardAndCostsOneEnergy()
    {
        Player p = Host.Start("Select", () => { Done(); BallsBll.UpdateStage(5); });
        p.Tap("LevelBall(Clone)#6");
        p.Wait(0.5f);
        // Tapping a stage beyond the reached one opens the star-shortage popup instead of the
        // start board.
        Assert.Equal("还差10颗星星才能解锁下一关！\n重新挑战之前的关卡获得更多星星吧！", Popup);
        p.Tap("Button Close");
        p.Tap("LevelBall(Clone)#3");
        p.Wait(0.2f);
        // The confirm page shows the tapped stage's number. Starting it loads the Loading scene
        // and spends one of the five energy points, so 5 - 1 = 4.
        Assert.Equal("3", Host.Find<UILabel>("StageTxt").text);
        Assert.Equal(PageName.Confirm, Constants.CurrPage);
        p.Tap("Button Start");
        p.Wait(2);
        Assert.Equal("Loading", Engine.CurrentScene);
        // Refreshes UserInfo from storage before its fields are read.
        BallsBll.GetUserInfo();
        Assert.Equal(2, UserInfo.CurrStage);
        Assert.Equal(4, UserInfo.Energy);
    }

    [Fact]
    public void WithoutEnergyAStageDoesNotStart()
    {
        // AddEnergy(-5) empties all five points, so tapping the first stage only opens the
        // shortage popup and no Start Board.
        Player p = Host.Start("Select", () => { Done(); BallsBll.AddEnergy(-5); });
        p.Tap("LevelBall(Clone)");
        p.Wait(0.5f);
        Assert.Equal("体力不足，请购买体力或等待体力恢复", Popup);
        Assert.Null(GameObject.Find("Start Board"));
    }

    [Fact]
    public void EnergyComesBackWhileTheMapIsOpen()
    {
        // DateTime ticks are 100 ns each, so dividing by 10,000,000 gives whole seconds, the unit
        // written to Constants.TimePot.
        long now = System.DateTime.Now.Ticks / 10000000;
        // Two points are spent and the stored time is 605 seconds old. After 1.5 s the label is
        // expected at 4/5, one point regained, while CountsTxt still shows a (m:ss) countdown.
        Player p = Host.Start("Select", () => { Done(); BallsBll.AddEnergy(-2); PlayerPrefs.SetString(Constants.TimePot, (now - 600 - 5).ToString()); });
        p.Wait(1.5f);
        Assert.Equal("4/5", Host.Find<UILabel>("Life").text);
        Assert.Matches(@"^\(\d+:\d\d\)$", Host.Find<UILabel>("CountsTxt").text);
    }

    [Fact]
    public void TheShopListsItsTwoBoards()
    {
        // Two bombs are added so the ArrowNum label on the tool board can be checked as 2.
        Player p = Host.Start("Select", () => { Done(); BallsBll.AddBombNum(2); });
        p.Tap("Button Shop");
        p.Wait(0.2f);
        // The tool board holds seven items and the power-up board holds six. Their first prices
        // and level are read from the ShopItem fields.
        Assert.Equal(7, GameObject.Find("Tool Board").GetComponentsInChildren<ShopItem>().Length);
        Assert.Equal("2", Host.Find<UILabel>("ArrowNum").text);
        Assert.Equal("6 元", GameObject.Find("Tool Board").GetComponentsInChildren<ShopItem>()[0].Price.text);
        p.Tap("Button PowerUp");
        p.Wait(0.2f);
        ShopItem[] power = GameObject.Find("PowerUp Board").GetComponentsInChildren<ShopItem>();
        Assert.Equal(6, power.Length);
        Assert.Equal("1200金币", power[0].Price.text);
        Assert.Equal("Lv0", power[0].Lv.text);
    }

    [Fact]
    public void APowerUpIsBoughtWithPearlsUpToItsMaximum()
    {
        Player p = Host.Start("Select", Done);
        p.Tap("Button Shop");
        p.Tap("Button PowerUp");
        p.Wait(0.2f);
        // With only the starting pearls, this purchase is refused and the popup begins with the
        // coin-shortage text.
        p.Tap("Button CoinBuy#2");
        p.Wait(0.5f);
        Assert.StartsWith("金币不足", Popup);
        p.Tap("Button Close");
        p.Wait(0.5f);
        // 5000 is added while the shop stays open. The purchase then costs 4800, leaving 10 + 5000
        // - 4800 = 210, and raises the decoded BombCircle to 3.
        BallsBll.AddMoney(5000);
        p.Tap("Button CoinBuy#2");
        p.Wait(0.5f);
        Assert.Equal("购买成功", Popup);
        Assert.Equal(3, Code.EasyDecode(Constants.BombCircle));
        BallsBll.GetUserInfo();
        Assert.Equal(10 + 5000 - 4800, UserInfo.Pearl);
        p.Tap("Button Confirm");
        p.Wait(0.5f);
        // Buying the same item again is refused with the maximum-count popup.
        p.Tap("Button CoinBuy#2");
        p.Wait(0.5f);
        Assert.Equal("已达到最大购买次数", Popup);
    }

    [Fact]
    public void FeedingThePetRaisesItsLevelAndItsRewards()
    {
        // Starts from Menu so that the Enter button's change to Select is covered as well.
        Player p = Host.Start("Menu", Done);
        p.Tap("Button Enter");
        p.Wait(0.5f);
        Assert.Equal("Select", Engine.CurrentScene);
        p.Tap("Button Pet");
        // Ten feeds with 0.7 s between them should bring the pet to level 1. That level shows +6
        // energy and one skill page, and logs a SetLevel 1 analytics call.
        for (int i = 0; i < 10; i++) { p.Tap("Button Feed"); p.Wait(0.7f); }
        Assert.Equal("1", Host.Find<UILabel>("LvTxt").text);
        Assert.Equal("体力 +6", Host.Find<UILabel>("TotalLife").text);
        Assert.Equal(1, Object.FindObjectOfType(typeof(SkillList)) is SkillList list ? list.TotalPage : 0);
        Assert.Contains("SetLevel 1", TalkingDataGA.Calls);
    }

    [Fact]
    public void MusicAndSoundSwitchesAreKeptAndApplied()
    {
        Player p = Host.Start("Select", Done);
        p.Tap("Button Setting");
        // Music starts at full volume. Music Off stores 0 under IsMusicOn, mutes BG Music and
        // swaps the button to its pressed sprite.
        Assert.Equal(1f, GameObject.Find("BG Music").GetComponent<AudioSource>().volume);
        p.Tap("Button Music Off");
        Assert.Equal(0, PlayerPrefs.GetInt("IsMusicOn"));
        Assert.Equal(0f, GameObject.Find("BG Music").GetComponent<AudioSource>().volume);
        Assert.Equal("音乐关闭按下", Host.Find<UISprite>("Button Music Off").spriteName);
        // The slider value is set directly and then tapped. The later Music On expects BG Music at
        // that 0.5 level instead of 1.
        Host.Find<UISlider>("Sound Slider").value = 0.5f;
        p.Tap("Sound Slider");
        p.Tap("Button Music On");
        Assert.Equal(0.5f, GameObject.Find("BG Music").GetComponent<AudioSource>().volume);
        // Sound Off is checked on the global AudioListener volume, not on a single source.
        p.Tap("Button Sound Off");
        Assert.Equal(0f, AudioListener.volume);
        p.Tap("Button About");
        Assert.NotNull(GameObject.Find("Us Panel"));
        p.Tap("Button Close About");
        Assert.Null(GameObject.Find("Us Panel"));
    }

    [Fact]
    public void TheGuidePagesListEveryKindOfBall()
    {
        Player p = Host.Start("Select", Done);
        p.Tap("Button Guide");
        p.Wait(0.2f);
        // The guide lists 19 BallsItem rows under Scrow. Only the last row's Line is checked as
        // shown, and the guide becomes the current page.
        BallsItem[] items = GameObject.Find("Scrow").GetComponentsInChildren<BallsItem>();
        Assert.Equal(19, items.Length);
        Assert.Equal("彩虹球", items[0].Img.spriteName);
        Assert.True(items[18].Line.gameObject.activeSelf);
        Assert.Equal(PageName.Guide, Constants.CurrPage);
    }

    [Fact]
    public void TheFirstRunTutorialEndsOnTheStartBoard()
    {
        // Done is not called, so UserGuide is unset and the guide runs. The setup only gives
        // Constants.TkAcount an account.
        Player p = Host.Start("Select", () => Constants.TkAcount = TDGAAccount.SetAccount("menu"));
        // Three ClickArea taps advance the guide to the pet panel. Tapping its background closes
        // the panel with the pet at level 1, no pearls and no popup open.
        for (int i = 0; i < 3; i++) p.Tap("ClickArea");
        Assert.NotNull(GameObject.Find("Pet Panel"));
        p.Tap("BgCollider");
        p.Wait(1);
        BallsBll.GetUserInfo();
        Assert.Equal(1, Pet.Level);
        Assert.Equal(0, UserInfo.Pearl);
        Assert.Null(Object.FindObjectOfType(typeof(PopWindow)));
        // Two more taps finish the guide: UserGuide becomes 1, the Start Board opens and Menu
        // Guide is gone.
        p.Tap("ClickArea");
        p.Tap("ClickArea");
        p.Wait(0.2f);
        Assert.Equal(1, PlayerPrefs.GetInt("UserGuide"));
        Assert.NotNull(GameObject.Find("Start Board"));
        Assert.Null(GameObject.Find("Menu Guide"));
    }

    [Fact]
    public void TheTutorialStageCanBePlayedAgain()
    {
        Player p = Host.Start("Select", Done);
        // Replaying the tutorial sets Constants.GuideMode and goes to Loading. The flag is cleared
        // at the end for later tests.
        p.Tap("Button Tutorial");
        p.Run(2);
        Assert.True(Constants.GuideMode);
        Assert.Equal("Loading", Engine.CurrentScene);
        Constants.GuideMode = false;
    }

    [Fact]
    public void EscapeGoesBackPageByPageToTheMenu()
    {
        // No money is added, so CoinBuy#2 opens the shortage popup, which Confirm closes. The
        // first Escape then leaves the shop for the Level Panel and the second returns to Menu.
        Player p = Host.Start("Select", Done);
        p.Tap("Button Shop");
        p.Tap("Button PowerUp");
        p.Tap("Button CoinBuy#2");
        p.Wait(0.5f);
        p.Tap("Button Confirm");
        p.Wait(0.5f);
        p.Command("key Escape");
        Assert.NotNull(GameObject.Find("Level Panel"));
        Assert.Null(GameObject.Find("Shop Panel"));
        p.Command("key Escape");
        Assert.Equal("Menu", Engine.CurrentScene);
    }

    [Fact]
    public void BackToTheMapFromAStage()
    {
        // Starts inside Game. Escape and Button Menu lead back to Select, leave LoadingScene set
        // to Menu and set Constants.FromGame.
        Player p = Host.Start("Game", Done);
        p.Wait(3.5f);
        p.Command("key Escape");
        p.Tap("Button Menu");
        p.Run(2);
        Assert.Equal("Select", Engine.CurrentScene);
        Assert.Equal("Menu", PlayerPrefs.GetString("LoadingScene"));
        Assert.True(Constants.FromGame);
    }
}
