/*
 * Checks the paths that end at an outside service: billing calls recorded on
 * com.unity3d.player.UnityPlayer, analytics calls recorded on TalkingDataGA, ShareSDK sharing and
 * downloads through HttpManager. The recorded calls are compared as strings such as "Buy code
 * callback", and stored user data is read back through BallsBll.GetUserInfo. Where
 * UnityPlayer.paid is not set, the tests expect the billing call to be logged and nothing granted;
 * setting it makes purchases and revives succeed. The user-details request follows the
 * BUBBLE_SERVER environment variable, which one test points at a closed port.
 */
using System.IO;
using System.Linq;
using BubbleGame.Scripts.View;
using UnityEngine;
using Xunit;

/// <summary>The jobs that reach an outside service: billing, sharing, analytics and the game's web server.</summary>
public class ServiceTests
{
    /// <summary>
    /// Throws when no PopWindow is open, so read it only after the popup has had time to appear.
    /// </summary>
    static string Popup { get { return ((PopWindow)Object.FindObjectOfType(typeof(PopWindow))).Content.text; } }
    static void Done() { PlayerPrefs.SetInt("UserGuide", 1); }

    [Fact]
    public void TheFirstVisitOfTheDayGivesPearlsThenOffersTheGift()
    {
        // Pearls start at 10, so the daily bonus is UserInfo.Pearl - 10 and must lie between 200
        // and 799. A sign+yyyyMMdd key is stored as 1.
        Player p = Host.Start("Menu", Done);
        p.Wait(0.5f);
        BallsBll.GetUserInfo();
        Assert.InRange(UserInfo.Pearl - 10, 200, 799);
        Assert.Equal(1, PlayerPrefs.GetInt("sign" + System.DateTime.Now.ToString("yyyyMMdd")));
        Assert.Equal("今日首次登陆\n您获得" + (UserInfo.Pearl - 10) + "金币！", Popup);
        // Confirming the bonus popup opens the gift offer. Confirming that sends pay code 06 to
        // billing, and without payment ShopTools[5] records no purchase.
        p.Tap("Button Confirm");
        p.Wait(0.5f);
        Assert.Equal("畅玩礼包", Host.Find<UILabel>("Title").text);
        p.Tap("Button Confirm");
        p.Wait(0.5f);
        Assert.Contains("Buy YOUR_PAY_CODE_06 BuyCallBack", com.unity3d.player.UnityPlayer.Calls);
        Assert.Equal(0, ToolsManager.GetInstance().ShopTools[5].CurrBuyNum);
        // Starting Menu again on the same day finds the sign key and gives nothing, so pearls stay
        // unchanged.
        int pearls = UserInfo.Pearl;
        p.Start("Menu");
        p.Wait(0.5f);
        BallsBll.GetUserInfo();
        Assert.Equal(pearls, UserInfo.Pearl);
    }

    [Fact]
    public void EscapeOnTheMenuAsksThenQuits()
    {
        // No setup action is given. Escape asks for confirmation, and Confirm requests quit with
        // OnEnd as the last analytics call.
        Player p = Host.Start("Menu");
        p.Command("key Escape");
        Assert.Equal("点击确定退出游戏", Popup);
        p.Tap("Button Confirm");
        Assert.True(Engine.QuitRequested);
        Assert.Equal("OnEnd", TalkingDataGA.Calls.Last());
    }

    [Fact]
    public void TheAnalyticsSessionFollowsTheApplication()
    {
        // The shared call list is cleared so that indexes 0 and 1 hold this start's OnStart and
        // SetAccount calls.
        TalkingDataGA.Calls.Clear();
        Player p = Host.Start("Menu");
        Assert.Equal("OnStart YOUR_TALKINGDATA_APP_ID MM Market", TalkingDataGA.Calls[0]);
        Assert.StartsWith("SetAccount ", TalkingDataGA.Calls[1]);
        Assert.Equal(AccountType.ANONYMOUS, Constants.TkAcount.Type);
        // A pause ends the session and resuming starts a new one, checked each time on the last
        // recorded call.
        Engine.Broadcast("OnApplicationPause", true);
        Assert.Equal("OnEnd", TalkingDataGA.Calls.Last());
        Engine.Broadcast("OnApplicationPause", false);
        Assert.StartsWith("OnStart", TalkingDataGA.Calls.Last());
    }

    [Fact]
    public void ARealMoneyPurchaseReachesTheBillingWhichTakesNoPayment()
    {
        // Without paid set, the shop's Buy sends pay code 01 with LevelManager as callback object,
        // leaves pearls at 10 and shows no popup.
        Player p = Host.Start("Select", Done);
        p.Tap("Button Shop");
        p.Wait(0.2f);
        p.Tap("Button Buy");
        p.Wait(0.5f);
        Assert.Contains("Buy YOUR_PAY_CODE_01 BuyCallBack", com.unity3d.player.UnityPlayer.Calls);
        Assert.Contains("SetCallBackObj LevelManager", com.unity3d.player.UnityPlayer.Calls);
        BallsBll.GetUserInfo();
        Assert.Equal(10, UserInfo.Pearl);
        Assert.Null(Object.FindObjectOfType(typeof(PopWindow)));
    }

    [Fact]
    public void APaidPurchaseGrantsItsItem()
    {
        Player p = Host.Start("Select", Done);
        // With paid set, Buy adds 12000 pearls (10 + 12000), shows success and logs
        // OnChargeSuccess.
        com.unity3d.player.UnityPlayer.paid = true;
        p.Tap("Button Shop");
        p.Wait(0.2f);
        p.Tap("Button Buy");
        p.Wait(0.5f);
        BallsBll.GetUserInfo();
        Assert.Equal(10 + 12000, UserInfo.Pearl);
        Assert.Equal("购买成功", Popup);
        Assert.Contains(TalkingDataGA.Calls, c => c.StartsWith("OnChargeSuccess order"));
        p.Tap("Button Confirm");
        p.Wait(0.3f);
        // The gift then raises MaxEnergy to 10 and tool 1 to 10, and removes GiftIcon.
        p.Tap("Button Gift");
        p.Tap("Button Confirm");
        p.Wait(0.5f);
        BallsBll.GetUserInfo();
        Assert.Equal(10, UserInfo.MaxEnergy);
        Assert.Equal(10, BallsBll.GetUserTool(1).Numb);
        Assert.False(GameObject.Find("GiftIcon") != null);
    }

    [Fact]
    public void APaidReviveBringsTheStageBack()
    {
        // The level JSON gets an extra speed member of 6, and billing's callback target is set to
        // the Game Manager object. After 30 s a Confirm button is expected; with paid set, tapping
        // it returns the game to START with 15 each of tools 1 and 2 and none of tool 8.
        Player p = Stage.Play("r0 2 2 2 2 2 2 2 2 2\nr1 3 3 1 1 255 3 3 3 3", Stage.Order("2&2", ",\"speed\":6"));
        com.unity3d.player.UnityPlayer.paid = true;
        MMPay.GetInstance().SetCallBackName("Game Manager");
        p.Wait(30);
        p.Tap("Button Confirm");
        p.Wait(3);
        Assert.Equal(GameState.START, Stage.Manager.gameState);
        Assert.Equal(15, BallsBll.GetUserTool(1).Numb);
        Assert.Equal(15, BallsBll.GetUserTool(2).Numb);
        Assert.Equal(0, BallsBll.GetUserTool(8).Numb);
    }

    [Fact]
    public void CustomerServiceIsCalledAfterConfirming()
    {
        // The number is passed to CallService only after the confirmation popup is accepted.
        Player p = Host.Start("Select", Done);
        p.Tap("Button Setting");
        p.Tap("Button Service");
        Assert.Equal("点击确认拨打客服热线", Popup);
        p.Tap("Button Confirm");
        Assert.Equal("CallService 12345678900", com.unity3d.player.UnityPlayer.Calls.Last());
    }

    [Fact]
    public void ASharedResultIsRewardedOnceADayAndAFailedShareSaysSo()
    {
        // Shooting the key ball with a 10 s wait leads to the result panel whose share buttons are
        // tapped next. ShareSDK holds seven config entries at that point.
        Player p = Stage.Play("r0 2 2 2 2 2 2 2 2 2\nr1 3 3 1 1 255 3 3 3 3", Stage.Order("2&2"));
        Assert.Equal(7, cn.sharesdk.unity3d.ShareSDK.Config.Count);
        Stage.Shoot(p, Stage.Group.GetRealPos(new VectorCoor(4, 1)), 10);
        File.Delete(Application.persistentDataPath + "/screencapture.jpg");
        // The first share of the day rewards one tool, either tool 1 or tool 2, so their sum is 1.
        // A second share the same day only reports success, and clearing ShareSDK's config makes
        // the third share fail.
        p.Tap("Button Sina Share");
        p.Wait(0.5f);
        Assert.StartsWith("恭喜您获得", Popup);
        Assert.Equal(1, BallsBll.GetUserTool(1).Numb + BallsBll.GetUserTool(2).Numb);
        p.Tap("Button Confirm");
        p.Wait(0.3f);
        p.Tap("Button We Share");
        p.Wait(0.5f);
        Assert.Equal("分享成功！", Popup);
        p.Tap("Button Confirm");
        p.Wait(0.3f);
        cn.sharesdk.unity3d.ShareSDK.Config.Clear();
        p.Tap("Button Friend Share");
        p.Wait(0.5f);
        Assert.Equal("分享失败！", Popup);
    }

    [Fact]
    public void OneRequestPerUrlWithItsParametersAndCallbacksOnce()
    {
        Player p = Host.Start("httptest");
        p.Wait(0.5f);
        HttpManager http = Host.Find<HttpManager>("HttpManager");
        int ok = 0, failed = 0;
        WWW seen = null;
        // Both requests for the same URL get their own success callback and parameter, so ok
        // reaches 2. The missing file fires only its failure callback, where translateNetCode
        // gives 2.
        http.AddDownRequest("http://levels.example/5.txt", (w, param) => { ok++; seen = w; Assert.Equal("a", param); }, w => failed++, "a");
        http.AddDownRequest("http://levels.example/5.txt", (w, param) => { ok++; Assert.Equal("b", param); }, w => failed++, "b");
        http.AddDownRequest("http://levels.example/99.txt", (w, param) => ok++, w => { failed++; Assert.Equal(2, HttpManager.translateNetCode(w)); });
        p.Wait(1);
        Assert.Equal(2, ok);
        Assert.Equal(1, failed);
        Assert.StartsWith("r0 ", seen.text);

        // After the first download has finished, the same URL can be requested again and succeeds
        // each time, taking ok from 2 to 4.
        http.AddDownRequest("http://levels.example/6.txt", (w, param) => ok++, w => failed++);
        p.Run(1);
        http.AddDownRequest("http://levels.example/6.txt", (w, param) => ok++, w => failed++);
        p.Run(1);
        Assert.Equal(4, ok);
    }

    [Fact]
    public void TheLevelTesterDownloadsAStageAndPlaysIt()
    {
        // Level 99 does not exist and level 5 does. The file saved at the path stored under
        // FilePath must have the same text as Resources/Levels/5.txt.
        Player p = Host.Start("SceneTest");
        p.Command("type Input 99");
        p.Tap("Button Download");
        p.Wait(1);
        Assert.Equal("File not found", Host.Find<UILabel>("Result").text);
        p.Command("type Input 5");
        p.Tap("Button Download");
        p.Wait(1);
        Assert.Equal("Download Success", Host.Find<UILabel>("Result").text);
        Assert.Equal(File.ReadAllText(Path.Combine(Resources.Root, "Levels", "5.txt")), File.ReadAllText(PlayerPrefs.GetString("FilePath")));
        // Start plays level index 5 in Game, and leaving through the menu returns to SceneTest.
        // TestMode is static, so it is cleared afterwards.
        p.Tap("Button Start");
        p.Wait(3.5f);
        Assert.Equal("Game", Engine.CurrentScene);
        Assert.Equal(5, Stage.Group.levelIndex);
        p.Command("key Escape");
        p.Tap("Button Menu");
        p.Run(2);
        Assert.Equal("SceneTest", Engine.CurrentScene);
        Constants.TestMode = false;
    }

    [Fact]
    public void TheUserDetailsMessageOrTheErrorIsShown()
    {
        Player p = Host.Start("httptest");
        p.Wait(0.5f);
        // With the default server, the label greets a guest.
        Assert.Equal("hello guest", Host.Find<httptest>("httptest").laTxt);
        string server = System.Environment.GetEnvironmentVariable("BUBBLE_SERVER");
        // Binding to port 0 lets the system pick a free port. Stopping the listener leaves nothing
        // listening there, so a request to it cannot connect.
        System.Net.Sockets.TcpListener closed = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        closed.Start();
        string port = ((System.Net.IPEndPoint)closed.LocalEndpoint).Port.ToString();
        closed.Stop();
        System.Environment.SetEnvironmentVariable("BUBBLE_SERVER", "http://127.0.0.1:" + port + "/");
        // The old BUBBLE_SERVER value is restored in finally, so a failing assertion does not
        // leave later tests pointed at the closed port.
        try
        {
            p.Start("httptest");
            p.Wait(0.5f);
            Assert.Equal("Couldn't connect to server", Host.Find<httptest>("httptest").laTxt);
        }
        finally { System.Environment.SetEnvironmentVariable("BUBBLE_SERVER", server); }
    }
}
