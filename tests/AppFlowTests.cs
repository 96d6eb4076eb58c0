/*
 * Runs the app's scene flow from the splash through the menu and the loading screen to the game
 * scene, plus the additive loader, and checks scenes, save flags and native calls.
 */
using UnityEngine;
using Xunit;

public class AppFlowTests
{
    [Fact]
    public void SplashWidensANarrowScreenThenLoadsTheMenu()
    {
        Player p = Host.Start("LaunchScene");
        // The scene is checked as soon as it starts, before any Wait, so a larger size shows the
        // camera was widened on the first frame.
        Assert.True(Camera.main.orthographicSize > 1.06f);
        p.Wait(1);
        Assert.Equal("LaunchScene", Engine.CurrentScene);
        p.Wait(1.5f);
        Assert.Equal("Menu", Engine.CurrentScene);
        Assert.NotNull(GameObject.Find("MainMenuManager"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void EnterOnANewPlayersSavePlaysTheTutorialStage()
    {
        Player p = Host.Start("Menu");
        Constants.GuideMode = false;
        Assert.Equal("", p.Tap("Button Enter"));
        p.Run(2);
        Assert.True(Constants.GuideMode);
        Assert.True(Constants.FromGame);
        Assert.Equal("Loading", Engine.CurrentScene);
    }

    [Fact]
    public void TheLoadingBarFillsThenTheGameSceneIsAskedFor()
    {
        Player p = Host.Start("Loading");
        p.Wait(0.75f);
        UIProgressBar bar = Host.Find<UIProgressBar>("Progress Bar");
        Assert.InRange(bar.value, 0.45f, 0.6f);
        Assert.Contains(Host.Find<UISprite>("Ball").spriteName, new[] { "红", "黄", "橙", "白", "粉", "蓝", "绿" });
        Assert.Contains("SetCallBackObj Game Manager", com.unity3d.player.UnityPlayer.Calls);
        p.Wait(1);
        Assert.Equal("Game", Engine.CurrentScene);
    }

    [Fact]
    public void TheAdditiveLoaderLoadsTheSavedSceneAndDropsItsScreen()
    {
        Store.Fresh();
        // The additive loader reads this key to choose what to load, so the menu's manager should
        // appear under the Load scene.
        PlayerPrefs.SetString("LoadingScene", "Menu");
        Player p = new Player();
        // The player is built directly here rather than through Host.Start, so logs are thrown
        // away instead of kept.
        Engine.Log = s => { };
        p.Start("Load");
        p.Wait(0.3f);
        Assert.Equal("Load", Engine.CurrentScene);
        Assert.NotNull(GameObject.Find("MainMenuManager"));
        Assert.Null(GameObject.Find("UI Root (2D) Loading"));
        ParticleSystem bubbles = Host.Find<ParticleSystem>("Load Bubble Particle");
        // The bubbles emit while loading and stop once the loaded screen is shown, about two
        // seconds in.
        Assert.True(bubbles.enableEmission);
        p.Wait(1.6f);
        Assert.False(bubbles.enableEmission);
    }
}
