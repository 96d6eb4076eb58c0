// The Select scene (the level map, the shop, the pet, the settings, the guides) and its prefabs, for the host's
// scene table.
using UnityEngine;

public static partial class SceneTable
{
    /// <summary>
    /// These are built once in RegisterSelectPrefabs and reused by each Select build, so Select
    /// depends on that call having run first.
    /// </summary>
    static GameObject levelBallPrefab, shopItemPrefab, powerItemPrefab, skillRowPrefab, ballsItemPrefab;

    static void RegisterSelectPrefabs()
    {
        Engine.Scenes["Select"] = Select;

        // The level ball has a collider and a UIButton but no UIButtonMessage; its three stars are
        // UISprite children named Star1 to Star3.
        levelBallPrefab = Obj("LevelBall");
        LevelBall ball = levelBallPrefab.AddComponent<LevelBall>();
        levelBallPrefab.AddComponent<BoxCollider>();
        levelBallPrefab.AddComponent<UIButton>();
        ball.LevelTxt = Label("Level Text", levelBallPrefab);
        ball.Stars = new GameObject[3];
        for (int i = 0; i < 3; i++) ball.Stars[i] = Add<UISprite>("Star" + (i + 1), levelBallPrefab).gameObject;
        ball.BgOff = Add<UISprite>("BgOff", levelBallPrefab).gameObject;
        ball.BgOn = Add<Animator>("BgOn", levelBallPrefab).gameObject;
        ball.Lock = Add<UISprite>("Lock", levelBallPrefab);
        Resources.Register("Prefab/UI Prefabs/LevelBall", levelBallPrefab);

        // The shop and power items share one layout and differ only in the button: "Button Buy"
        // calls Buy and "Button CoinBuy" calls CoinBuy, each on the item itself.
        shopItemPrefab = ShopItemPrefab("ShopItem", "Buy");
        powerItemPrefab = ShopItemPrefab("PowerItem", "CoinBuy");

        // SkillBall is a top-level sprite registered as its own prefab and referenced by the skill
        // row.
        GameObject skillBall = Add<UISprite>("SkillBall", null).gameObject;
        Resources.Register("Prefab/UI Prefabs/SkillBall", skillBall);
        skillRowPrefab = Obj("SkillRow");
        skillRowPrefab.AddComponent<SkillRow>().SkillBall = skillBall;
        Resources.Register("Prefab/UI Prefabs/SkillRow", skillRowPrefab);

        ballsItemPrefab = Obj("BallsItem");
        BallsItem item = ballsItemPrefab.AddComponent<BallsItem>();
        item.Img = Add<UISprite>("Img", ballsItemPrefab);
        item.Content = Label("Content", ballsItemPrefab);
        item.Line = Add<UISprite>("Line", ballsItemPrefab);
        // The BallsItem's divider line starts hidden.
        item.Line.gameObject.SetActive(false);
        Resources.Register("Prefab/UI Prefabs/BallsItem", ballsItemPrefab);
    }

    static GameObject ShopItemPrefab(string name, string buy)
    {
        GameObject go = Obj(name);
        ShopItem item = go.AddComponent<ShopItem>();
        item.Icon = Add<UISprite>("Icon", go);
        item.Content = Label("Content", go);
        item.Price = Label("Price", Obj("Price Bg", go));
        item.Buyforbidden = Add<UISprite>("Buyforbidden", go).gameObject;
        item.Lv = Label("Lv", go);
        Button("Button " + buy, go, go, buy);
        Resources.Register("Prefab/UI Prefabs/" + name, go);
        return go;
    }

    /// <summary>
    /// Builds the level-select scene around one LevelManager and wires its fields panel by panel;
    /// Top Bar, World Panel, Level Panel, Shop Panel and Pet Panel stay active, and the others are
    /// hidden once they are built.
    /// </summary>
    static void Select()
    {
        GameObject root = UIRoot();
        Add<Camera>("Camera", root);
        Audios();
        GameObject managerObj = Obj("LevelManager");
        LevelManager m = managerObj.AddComponent<LevelManager>();
        Pay(managerObj, root);
        // The manager's audio control lives on a separate "Audio Control" object, apart from the
        // "Audio" sources that Audios made.
        m._audios = Obj("Audio Control").AddComponent<AudioControl>();
        m.Root = root;
        m.PopWindow = PopWindowPrefab;
        m.GiftWindow = GiftWindowPrefab;

        // the top bar
        GameObject hud = Panel("Top Bar", root);
        m.Money = Label("Money", hud);
        m.Life = Label("Life", hud);
        m.StarTxt = Label("StarTxt", hud);
        m.CountsTxt = Label("CountsTxt", hud);
        // The "-1" label starts hidden.
        m.MinusTxt = Label("MinusTxt", hud, "-1");
        m.MinusTxt.gameObject.SetActive(false);
        m.FlyHeart = Add<UISprite>("FlyHeart", hud).gameObject;
        Obj("HeartPath", hud, 100, 200);
        GameObject startGame = Obj("StartGame", hud, 0, -300);
        // The start ripple has three circle sprites, c1 to c3, under an object at y -300 in the
        // top bar.
        Circle ripple = startGame.AddComponent<Circle>();
        ripple.c1 = Add<UISprite>("c1", startGame).gameObject;
        ripple.c2 = Add<UISprite>("c2", startGame).gameObject;
        ripple.c3 = Add<UISprite>("c3", startGame).gameObject;
        // The gift icon is a button that calls BuyGift and carries an Animator.
        m.GiftIcon = Button("GiftIcon", hud, managerObj, "BuyGift");
        m.GiftIcon.AddComponent<Animator>();
        // Each pair is a button name and the LevelManager method it calls.
        foreach (string[] b in new[] { new[] { "Button Shop", "ShowShopPage" }, new[] { "Button Pet", "ShowPetPage" }, new[] { "Button Setting", "ShowSetting" },
                 new[] { "Button Guide", "ShowGuidePage" }, new[] { "Button Back", "GoBack" }, new[] { "Button Map", "ShowLevelPage" },
                 new[] { "Button Tutorial", "EnterGuideStage" } })
            Button(b[0], hud, managerObj, b[1]);

        // the level map
        m.WorldPannel = Panel("World Panel", root);
        m.LevelPanel = Panel("Level Panel", root);
        m.MapObj = Obj("Map", m.LevelPanel);
        m.Map = m.MapObj.AddComponent<LevelMap>();
        // The map spawns from the shared level-ball prefab.
        m.Map.Ball = levelBallPrefab;
        // Makes twenty cloud sprites, Clouds3 to Clouds22, on the level panel.
        for (int i = 3; i <= 22; i++) Add<UISprite>("Clouds" + i, m.LevelPanel);

        // the start board
        m.StartBoard = Panel("Start Board", root);
        m.StageTxt = Label("StageTxt", m.StartBoard);
        m.StagePetLv = Label("StagePetLv", m.StartBoard);
        m.StageScoreAdd = Label("StageScoreAdd", m.StartBoard);
        m.StageTopScore = Label("StageTopScore", m.StartBoard);
        Button("Button Start", m.StartBoard, managerObj, "NormalStart");
        Button("Button Cancel", m.StartBoard, managerObj, "HideStartBoard");
        // The start board is hidden after its labels and its Start and Cancel buttons are in
        // place.
        m.StartBoard.SetActive(false);

        // the shop
        m.ShopPanel = Panel("Shop Panel", root);
        m.Coin = Label("Coin", m.ShopPanel);
        m.ArrowNum = Label("ArrowNum", m.ShopPanel);
        m.WindNum = Label("WindNum", m.ShopPanel);
        m.ReviveNum = Label("ReviveNum", m.ShopPanel);
        // The Normal and PowerUp buttons get a UISprite on the button object, and the manager
        // keeps that sprite.
        m.NormalBtn = Button("Button Normal", m.ShopPanel, managerObj, "ShowNormalBoard").AddComponent<UISprite>();
        m.PowerBtn = Button("Button PowerUp", m.ShopPanel, managerObj, "ShowPowerUpBoard").AddComponent<UISprite>();
        m.NormalBoard = Obj("Tool Board", m.ShopPanel);
        // Each board's item prefab is the matching shop or power item built at registration.
        m.NormalBoard.AddComponent<ToolBoard>().Tool = shopItemPrefab;
        m.PowerBoard = Obj("PowerUp Board", m.ShopPanel);
        m.PowerBoard.AddComponent<PowerUpBoard>().Tool = powerItemPrefab;
        foreach (string[] b in new[] { new[] { "Button Gift", "BuyGift" }, new[] { "Button Arrow", "BuyArrow" }, new[] { "Button Wave", "BuyWave" }, new[] { "Button Coin", "BuyCoin" } })
            Button(b[0], m.ShopPanel, managerObj, b[1]);

        // the pet
        m.PetPanel = Panel("Pet Panel", root);
        // Thirteen labels are set by field name, so each name must match a public instance field
        // of LevelManager exactly, or GetField returns null and SetValue throws.
        foreach (string name in new[] { "Health", "FeedMoney", "Property", "ScoreAdd", "CurrExp", "NeedExp", "LvTxt", "SkillLvText", "SkillContent",
                 "SkillScoreAdd", "SkillEnergyAdd", "TotalLife", "TotalScoreAdd" })
            typeof(LevelManager).GetField(name).SetValue(m, Label(name, m.PetPanel));
        m.SkillImg = Add<UISprite>("SkillImg", m.PetPanel);
        m.ExpBar = Add<UIProgressBar>("ExpBar", m.PetPanel);
        m.PetSprite = Add<Animator>("PetSprite", m.PetPanel).gameObject;
        GameObject skills = Obj("Skill List", m.PetPanel);
        skills.AddComponent<UIScrollView>();
        m.Skills = skills.AddComponent<SkillList>();
        m.Skills.SkillRow = skillRowPrefab;
        // Tab 0 is "Tab Next", which calls ShowNextTab, and tab 1 is "Tab Owned", which calls
        // ShowOweTab; each tab gets its own Container child.
        m.Tabs = new SkillTab[2];
        for (int i = 0; i < 2; i++)
        {
            GameObject tab = Button(i == 0 ? "Tab Next" : "Tab Owned", m.PetPanel, managerObj, i == 0 ? "ShowNextTab" : "ShowOweTab");
            tab.AddComponent<UISprite>();
            m.Tabs[i] = tab.AddComponent<SkillTab>();
            m.Tabs[i].Container = Obj("Container", tab);
        }
        foreach (string[] b in new[] { new[] { "Button Feed", "FeedPet" }, new[] { "Button Next Row", "NextSkillRow" }, new[] { "Button Previous Row", "PreSkillRow" } })
            Button(b[0], m.PetPanel, managerObj, b[1]);

        // the settings and the about panel
        m.SettingPannel = Panel("Setting Panel", root);
        // The sound slider and the four music and sound buttons are buttons that call the manager,
        // and the manager keeps the slider or sprite added to each.
        m.soundValue = Button("Sound Slider", m.SettingPannel, managerObj, "ChangeVolume").AddComponent<UISlider>();
        m.MusicOnBtn = Button("Button Music On", m.SettingPannel, managerObj, "MusicOn").AddComponent<UISprite>();
        m.MusicOffBtn = Button("Button Music Off", m.SettingPannel, managerObj, "MusicOff").AddComponent<UISprite>();
        m.AudioOnBtn = Button("Button Sound On", m.SettingPannel, managerObj, "AudioOn").AddComponent<UISprite>();
        m.AudioOffBtn = Button("Button Sound Off", m.SettingPannel, managerObj, "AudioOff").AddComponent<UISprite>();
        Button("Button About", m.SettingPannel, managerObj, "ShowUsPannel");
        Button("Button Service", m.SettingPannel, managerObj, "ShowCallConfirm");
        Button("Button Close Setting", m.SettingPannel, managerObj, "HideSetting");
        m.SettingPannel.SetActive(false);
        m.UsPannel = Panel("Us Panel", root);
        Label("About", m.UsPannel, "About");
        Button("Button Close About", m.UsPannel, managerObj, "CloseUs");
        // The settings and about panels are both hidden after they are built.
        m.UsPannel.SetActive(false);

        // the guide pages of ball kinds
        m.GuidePage = Panel("Guide Page", root);
        BallsGuidePage guide = m.GuidePage.AddComponent<BallsGuidePage>();
        // The guide page lists ball kinds from the BallsItem prefab under its "Scrow" object.
        guide.Item = ballsItemPrefab;
        guide.Scrow = Obj("Scrow", m.GuidePage);
        m.GuidePage.SetActive(false);

        // the first-run tutorial
        m.GuidePannel = Panel("Menu Guide", root);
        MenuGuide menuGuide = m.GuidePannel.AddComponent<MenuGuide>();
        menuGuide.Content = Label("Guide Content", m.GuidePannel);
        menuGuide.Pointer = Add<UISprite>("Pointer", m.GuidePannel).gameObject;
        menuGuide.Anchor = Obj("Anchor", m.GuidePannel);
        // The click area and the background collider both call NextStep on the guide panel itself,
        // not on the manager.
        menuGuide.ClickArea = Button("ClickArea", m.GuidePannel, m.GuidePannel, "NextStep").AddComponent<UISprite>();
        menuGuide.MaskBlack = Add<UITexture>("MaskBlack", m.GuidePannel).gameObject;
        menuGuide.BgCollider = Button("BgCollider", m.GuidePannel, m.GuidePannel, "NextStep");
        m.GuidePannel.SetActive(false);
    }
}
