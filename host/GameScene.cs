// The Game scene and the prefabs that carry the game's components (balls, boss, effects), for the host's
// scene table. World units: the board is 50 wide and 88.8 high, the camera at its centre.
using System;
using UnityEngine;

public static partial class SceneTable
{
    /// <summary>
    /// Audios makes one AudioSource object per name, and the object's name is the entry itself.
    /// </summary>
    static readonly string[] AudioNames = { "BG Music", "Beam", "BeautifulFish", "Boss 1 Attack", "Boss 2 Attack", "Boss 3 Attack", "CDRunning",
        "ChangeLaunchBall", "Collide", "Comb_10", "Comb_11", "Comb_12", "Comb_13", "Comb_14", "Comb_15", "Comb_2", "Comb_3", "Comb_4", "Comb_5",
        "Comb_6", "Comb_7", "Comb_8", "Comb_9", "Comb_above_15", "Dangerous", "DestroyEmptyBall", "Destroy_3-8", "Destroy_above_9", "Dye", "Fish",
        "FlyBombBomb", "FlyBombShoot", "Freeze", "GameOver", "GetFlyBomb", "Lighting", "Pearl", "Pet", "Rebirth", "Reflect", "Shoot", "Slipt",
        "Success", "UseProp", "Vortex", "WindFireShoot", "readyGo" };

    /// <summary>The ball's drawn size: a ball scaled by Constants.scaleFactor spans one grid step (5.35).</summary>
    const float BallSize = 5.75f;

    /// <summary>
    /// Game and Select both call this, so each of those scenes builds its own "Audio" parent with
    /// the full set of sources.
    /// </summary>
    static void Audios()
    {
        GameObject audio = Obj("Audio");
        foreach (string name in AudioNames) Add<AudioSource>(name, audio);
    }

    /// <summary>
    /// A Renderer-carrying object at local (x, y) with z 0; it has no size set, unlike a prefab's
    /// Renderer.
    /// </summary>
    static GameObject Sprite(string name, GameObject parent, float x = 0, float y = 0)
    {
        GameObject go = Obj(name, parent, x, y);
        go.AddComponent<Renderer>();
        return go;
    }

    static tk2dTextMesh Text(string name, GameObject parent)
    {
        return Add<tk2dTextMesh>(name, parent);
    }

    /// <summary>
    /// Builds the Game scene's object tree, then wires the component fields that link the managers,
    /// the interface and the tutorial; the objects are created in order, so the later managers see
    /// everything placed above them.
    /// </summary>
    static void Game()
    {
        // created first, so that they wake before BallGroupManager
        GameObject scoreObj = Obj("scoreManager");
        ScoreManager score = scoreObj.AddComponent<ScoreManager>();
        GameObject logicObj = Obj("Game Logic");
        GameLogic logic = logicObj.AddComponent<GameLogic>();

        // The camera sits at z -10, in front of the board; its orthographic size 44.4 is half the
        // board's 88.8 height, so it sees y from -44.4 to 44.4.
        GameObject cameraObj = Obj("tk2dCamera", null, 0, 0, -10);
        Camera cam = cameraObj.AddComponent<Camera>();
        cam.orthographicSize = 44.4f;

        // the board
        Obj("Sprite BG", null, 0, -2, 5).AddComponent<BoxCollider>();
        GameObject groupObj = Obj("Ball Group");
        // Start Point is placed far above the visible top (y 115) and 21.4 to the left; Boss Scale
        // Center undoes that offset, so with the group at the origin it lands at world (0, 123).
        GameObject start = Obj("Start Point", groupObj, -21.4f, 115f);
        GameObject bossCenter = Obj("Boss Scale Center", start, 21.4f, 8f);
        // Screen Top Point at y 43 lies just inside the camera's top edge (44.4); the manager and
        // the tutorial share it.
        GameObject bossStop = Obj("Boss Stop Point", null, 0, 25f);
        GameObject screenTop = Obj("Screen Top Point", null, 0, 43f);
        Obj("Move To Point");
        Obj("Bomb Icon Point", null, -20f, 40f);
        Sprite("Sprite Ready", null, 0, 60);
        Sprite("Sprite Go", null, 0, 60);

        // the launcher and its paths
        GameObject launcher = Obj("Launch Ball Manager");
        // The path points are top-level objects, not children of the launcher; the P1 and P2 sets
        // mirror each other across x 0, and points 4 and 5 sit on the centre line.
        PathController path = launcher.AddComponent<PathController>();
        Obj("Path Point C 1", null, -10f, -40f);
        Obj("Path Point C 2", null, -7f, -40f);
        Obj("Path Point C 3", null, -4f, -38f);
        Obj("Path Point P1 1", null, -20f, -40f);
        Obj("Path Point P1 2", null, -15f, -40f);
        Obj("Path Point P1 3", null, -8f, -38f);
        Obj("Path Point P2 1", null, 20f, -40f);
        Obj("Path Point P2 2", null, 15f, -40f);
        Obj("Path Point P2 3", null, 8f, -38f);
        Obj("Path Point 4", null, 0, -38f);
        Obj("Path Point 5", null, 0, -33f);
        // ScreenFit lays the launcher's parts out from this anchor for the screen's shape
        GameObject bottom = Obj("Bottom Anchor", null, 0, -48f);
        Obj("Jun", bottom);
        Sprite("Sprite Ball Bottom", bottom);
        Sprite("Buttom Prop 1", bottom);
        Sprite("Buttom Prop 2", bottom);
        bottom.AddComponent<ScreenFit>();
        GameObject bubble = Obj("Bubble Particle");
        bubble.AddComponent<ParticleEmitter>();
        Obj("Fix 1 Position", null, -15f, -30f);
        Obj("Fix 2 Position", null, 15f, -30f);
        Add<ParticleEmitter>("Bubble Particle Fixed 1");
        Add<ParticleEmitter>("Bubble Particle Fixed 2");
        // The Game scene's audio sources are made here, after the launcher objects and before the
        // interface.
        Audios();

        // the interface
        GameObject root = UIRoot();
        // Game UI Control is a top-level object, not a child of the root; the buttons below name
        // it as their target until the loop at the end rewires them.
        GameObject uiObj = Obj("Game UI Control");
        GameUIControl ui = uiObj.AddComponent<GameUIControl>();
        uiObj.AddComponent<GameWidget>();
        // Panel leaves each of these panels active; nothing here hides Pause, Success or Fail.
        GameObject pause = Panel("Panel(Pause)", root);
        Button("Button Play", pause, uiObj, "Game_Play");
        Button("Button Restart", pause, uiObj, "Game_Restart");
        Button("Button Menu", pause, uiObj, "Game_ReturnMenu");
        GameObject success = Panel("Panel(Success)", root);
        Button("Button Menu", success, uiObj, "Game_ReturnMenu");
        Button("Button Restart", success, uiObj, "Game_Restart");
        Button("Button Play", success, uiObj, "Game_PlayNextLevel");
        Button("Button Share", success, uiObj, "Share");
        Button("Button Sina Share", success, uiObj, "SinaSucShare");
        Button("Button We Share", success, uiObj, "WeSucShare");
        Button("Button Friend Share", success, uiObj, "FriendSucShare");
        // Star1 to Star3 are plain sprites on the success panel.
        for (int i = 1; i <= 3; i++) Sprite("Star" + i, success);
        Sprite("Sprite (text_suc)", success);
        Sprite("BackLight", success);
        foreach (string label in new[] { "Label Score", "Label TopScore", "Label Coin", "Label StageScore", "Label TimeScore", "Label PetScore", "Label Suc Stage" })
            Label(label, success);
        GameObject fail = Panel("Panel(Fail)", root);
        Label("Label Stage", fail);
        Label("Label Percent", fail);
        Button("Button Restart", fail, uiObj, "Game_Restart");
        Button("Button Menu", fail, uiObj, "Game_ReturnMenu");
        Button("Button Sina Share", fail, uiObj, "SinaFailShare");
        Button("Button We Share", fail, uiObj, "WeFailShare");
        Button("Button Friend Share", fail, uiObj, "FirendFailShare");
        Panel("Panel(Black BG)", root).AddComponent<UISprite>();
        // The Mask is a bare collider under the interface root.
        Obj("Mask", root).AddComponent<BoxCollider>();
        GameObject hud = Obj("HUD", root);
        Button("Button Pause", hud, uiObj, "Game_Pause");
        // The two prop buttons carry a tk2dSprite beside their button parts.
        GameObject prop1 = Button("Sprite Prop 1", hud, uiObj, "UseProPerty_1");
        prop1.AddComponent<tk2dSprite>();
        GameObject prop2 = Button("Sprite Prop 2", hud, uiObj, "UseProPerty_2");
        prop2.AddComponent<tk2dSprite>();
        Button("Sprite Buy Button", hud, uiObj, "BuyFlyBomb");
        Button("Sprite Buy Button 2", hud, uiObj, "BuyWave");
        Button("Sprite Change Ball", hud, uiObj, "ChangeCommonLaunchBall");
        Sprite("Lack Coin", hud);
        Sprite("Prop CD", hud);
        Sprite("Prop CD2", hud);
        foreach (string text in new[] { "Text Pearl", "Text Score", "Text Level", "Text Prop 1", "Text Prop 2" }) Text(text, hud);
        Sprite("Sprite Danger", hud);

        // the star bar
        GameObject barObj = Obj("Star Bar", hud);
        // The bar carries both the progress bar and StarBar; each of the three ranks starts with
        // its Star child hidden, and the score manager made at the top gets the bar.
        barObj.AddComponent<tk2dUIProgressBar>();
        StarBar bar = barObj.AddComponent<StarBar>();
        bar.Rank1 = Rank("Rank1", barObj);
        bar.Rank2 = Rank("Rank2", barObj);
        bar.Rank3 = Rank("Rank3", barObj);
        score.Bar = bar;

        // the in-game tutorial
        GameObject guideObj = Obj("Tools Guide", root);
        ToolsGuide guide = guideObj.AddComponent<ToolsGuide>();
        guide.Content = Label("Guide Content", guideObj);
        guide.Pointer = Sprite("Pointer", guideObj);
        guide.Anchor = Obj("Anchor", guideObj);
        // The tutorial's click area is a sprite with a collider and a message that calls
        // TriggerAction on the tutorial object, which is the same call its background collider
        // makes.
        guide.ClickArea = Add<UISprite>("ClickArea", guideObj);
        guide.ClickArea.gameObject.AddComponent<BoxCollider>();
        UIButtonMessage next = guide.ClickArea.gameObject.AddComponent<UIButtonMessage>();
        next.target = guideObj;
        next.functionName = "TriggerAction";
        guide.MaskBlack = Add<UITexture>("MaskBlack", guideObj).gameObject;
        guide.BgCollider = Button("BgCollider", guideObj, guideObj, "TriggerAction");
        guide.ChangeIcon = Sprite("ChangeIcon", guideObj);
        guide.Mask = Obj("Guide Mask", guideObj);
        guide.Area = Obj("Area", guideObj);
        guide.GuideTools = Obj("GuideTools", guideObj);
        // The tutorial and the ball group share the same Screen Top Point.
        guide.Top = screenTop;
        // The tutorial is hidden only after all its fields are wired.
        guideObj.SetActive(false);

        // the managers
        BallGroupManager group = cameraObj.AddComponent<BallGroupManager>();
        group.startTransform = start.transform;
        group.ballGroupTran = groupObj.transform;
        group.screenTopPoint = screenTop.transform;
        group.bossCenterPoint = bossCenter.transform;
        group.bossStopPoint = bossStop.transform;
        group.Guide = guide;
        ParticleControl particle = cameraObj.AddComponent<ParticleControl>();
        cameraObj.AddComponent<AudioControl>();
        logic.ballGroupManager = group;
        logic.greyShader = new Shader();

        // The launcher and the tutorial hold references to each other.
        LaunchBallManager launch = launcher.AddComponent<LaunchBallManager>();
        launch.Guide = guide;
        guide.Luanch = launch;

        GameObject managerObj = Obj("Game Manager");
        GameManager manager = managerObj.AddComponent<GameManager>();
        manager.group = group;
        manager.particle = particle;
        // Pay adds the PayHandler to the Game Manager object, and the handler's UI is then set to
        // the game interface's control.
        PayHandler pay = Pay(managerObj, root);
        pay.UI = ui;

        // the interface's buttons find their target, Game UI Control, when they start
        foreach (UIButtonMessage button in root.GetComponentsInChildren<UIButtonMessage>(true))
            if (button.target == uiObj)
            {
                // Every button under the root that targets Game UI Control loses its fixed target
                // and gets GetFunctionTarget instead; the search includes inactive objects, and
                // the tutorial's buttons target the tutorial object, so they keep their targets.
                button.target = null;
                button.gameObject.AddComponent<GetFunctionTarget>();
            }
    }

    /// <summary>
    /// Each rank is a RankStar object with a Star sprite child that starts hidden.
    /// </summary>
    static RankStar Rank(string name, GameObject parent)
    {
        RankStar rank = Add<RankStar>(name, parent);
        rank.Star = Sprite("Star", rank.gameObject);
        rank.Star.SetActive(false);
        return rank;
    }

    // ---- prefabs ----
    static GameObject Prefab(string path, params Type[] components)
    {
        // The prefab is named after the last segment of its path, so "Prefab/New Ball/Fish 4"
        // becomes "Fish 4".
        GameObject go = Obj(System.IO.Path.GetFileName(path));
        // Every prefab, effects included, gets a Renderer sized to one ball (BallSize square)
        // before its components are added.
        go.AddComponent<Renderer>().size = new Vector3(BallSize, BallSize, 1);
        // The components are added in the order given.
        foreach (Type t in components) go.AddComponent(t);
        // The prefab is registered under its full path.
        Resources.Register(path, go);
        return go;
    }

    /// <summary>
    /// The colour goes to whichever of CommonBall, DyeBall and SplitBall the prefab carries; any
    /// other component keeps its own default.
    /// </summary>
    static void Ball(string path, BallColor color, params Type[] components)
    {
        GameObject go = Prefab(path, components);
        CommonBall common = go.GetComponent<CommonBall>();
        if (common != null) common.type = color;
        DyeBall dye = go.GetComponent<DyeBall>();
        if (dye != null) dye.color = color;
        SplitBall split = go.GetComponent<SplitBall>();
        if (split != null) split.color = color;
    }

    /// <summary>
    /// Registers the Game scene builder and the prefabs the game loads by path.
    /// </summary>
    static void RegisterGamePrefabs()
    {
        Engine.Scenes["Game"] = Game;
        // The names and colours arrays pair up by index: at i 0 the loop makes "Prefab/Red Ball",
        // "Prefab/Red D Ball" and "Prefab/Red S Ball", all with BallColor.RED, so seven colours
        // give 21 prefabs.
        string[] names = { "Red", "Green", "Blue", "Golden", "Purple", "Orange", "SkyBlue" };
        BallColor[] colors = { BallColor.RED, BallColor.GREEN, BallColor.BLUE, BallColor.GOLDEN, BallColor.PURPLE, BallColor.ORANGE, BallColor.SKYBLUE };
        for (int i = 0; i < names.Length; i++)
        {
            Ball("Prefab/" + names[i] + " Ball", colors[i], typeof(CommonBall));
            Ball("Prefab/" + names[i] + " D Ball", colors[i], typeof(DyeBall));
            Ball("Prefab/" + names[i] + " S Ball", colors[i], typeof(SplitBall));
        }
        Ball("Prefab/Treasure", BallColor.KEY, typeof(CommonBall));
        Ball("Prefab/Empty Ball", BallColor.Empty, typeof(CommonBall));
        Prefab("Prefab/Coin", typeof(CoinBall));
        Ball("Prefab/Color Ball", BallColor.X, typeof(ColorXBall));
        Prefab("Prefab/Vortex", typeof(TrapBall));
        // The wind-fire ring is registered with a rotation speed of 720.
        Prefab("Prefab/Wind-Fire Ring", typeof(WindBall), typeof(WindFireRotate)).GetComponent<WindFireRotate>().speed = 720;
        Prefab("Prefab/Fly Bomb", typeof(BombBall), typeof(BombFlyEffect));
        Prefab("Prefab/skull", typeof(SkullBall));
        Prefab("Prefab/fish", typeof(FishBall));
        Prefab("Prefab/Beam", typeof(BeamBall));
        Ball("Prefab/Double", BallColor.X, typeof(ColorXBall), typeof(DoubleBall));
        Prefab("Prefab/Freeze", typeof(FreezeBall));
        Prefab("Prefab/Lighting", typeof(LightningBall));
        Ball("Prefab/Magic", BallColor.X, typeof(MagicFixedBall), typeof(MagicBall));
        Prefab("Prefab/Wind", typeof(ShockWaveBall));
        // Each fish prefab gets a "Fish Animation" child that its AnimalBall points to.
        foreach (string fish in new[] { "Prefab/New Ball/Fish 4", "Prefab/New Ball/Fish 5" })
            { GameObject f = Prefab(fish, typeof(AnimalBall)); f.GetComponent<AnimalBall>().fishAnimation = Obj("Fish Animation", f); }
        // Plant 1 to Plant 3 each carry a WoodXBall.
        for (int i = 1; i <= 3; i++) Prefab("Prefab/New Ball/Plant " + i, typeof(WoodXBall));
        Prefab("Prefab/New Ball/Treasure 2", typeof(TreasureBall));

        // effects that carry a component
        Prefab("Particle/Key Effect", typeof(KeyBallEffect));
        // The pearl effect carries an Animator, and its coin field points to a "Coin" child with a
        // CoinFlyEffect.
        GameObject pearl = Prefab("Particle/Pearl Ball Bomb Fx", typeof(Animator), typeof(CoinBallEffect));
        pearl.GetComponent<CoinBallEffect>().treasureCoin = Add<CoinFlyEffect>("Coin", pearl);
        Prefab("Particle/Treasure Box Effect", typeof(TreasureBoxEffect));
        Prefab("Particle/Fish Ball Bomb Fx", typeof(FishBallEffect));
        // These three effects take their paths from Constants, so they register wherever those
        // names point.
        Prefab(Constants.freezeBallEffectPrefabName, typeof(FreezeBallEffect));
        Prefab(Constants.ShockWaveBallEffectPrefabName, typeof(ShockWaveBallEffect));
        Prefab(Constants.lightningFxPrefabName, typeof(LightningBallEffect));
        GameObject beam = Prefab("Particle/Beam Destroy Common Ball", typeof(BeamBallDestroyCommonBallEffect));
        BeamBallDestroyCommonBallEffect beamFx = beam.GetComponent<BeamBallDestroyCommonBallEffect>();
        beamFx.haloSprite = Add<tk2dSprite>("Halo", beam);
        beamFx.destroyCommonBallAnim = Add<tk2dSpriteAnimator>("Anim", beam);
        // The beam effect's animator has autoplay turned off, and its halo is a separate
        // tk2dSprite child.
        beamFx.destroyCommonBallAnim.playAutomatically = false;
        // The combo prefab carries only the Renderer, with a text sprite child and a number sprite
        // child that has a tk2dTextMesh.
        GameObject comb = Prefab("Particle/Sprit Comb");
        Sprite("Sprite Comb Text", comb);
        Sprite("Sprite Comb Num", comb).AddComponent<tk2dTextMesh>();
        Prefab("Prefab/Sprite Rebirth");
        Tk2dAnimatorAutoPlay autoPlay = Prefab("Particle/Beam Ball Bomb Fx", typeof(tk2dSpriteAnimator), typeof(Tk2dAnimatorAutoPlay)).GetComponent<Tk2dAnimatorAutoPlay>();
        // The autoplay component is wired to the animator on its own object.
        autoPlay.anim = autoPlay.GetComponent<tk2dSpriteAnimator>();
        // The ribbon effect destroys itself after 3; the star effect after 2, and it renders at
        // queue 3100.
        Prefab("Particle/Full Screen Ribbn", typeof(GameObjectAutoDestory)).GetComponent<GameObjectAutoDestory>().time = 3;
        GameObject stars = Prefab("Particle/Pt_Show_Star", typeof(SZUIRenderQueue), typeof(GameObjectAutoDestory));
        stars.GetComponent<SZUIRenderQueue>().renderQueue = 3100;
        stars.GetComponent<GameObjectAutoDestory>().time = 2;
        Prefab("Particle/Pt_levelup_Star", typeof(ParticleSystem), typeof(ParticleSystemAutoDestory));
        // The Boss gets its Animator, a Smile animator child and six sprite parts.
        GameObject boss = Prefab("Prefab/Boss", typeof(Animator), typeof(Boss));
        Boss b = boss.GetComponent<Boss>();
        b.animator = boss.GetComponent<Animator>();
        b.Smile = Add<tk2dSpriteAnimator>("Smile", boss);
        // Each part name must match a public instance field of Boss exactly; otherwise GetField
        // returns null and SetValue throws.
        foreach (string part in new[] { "LeftHand", "RightHand", "LeftHorn", "RightHorn", "Tile", "Light" })
            typeof(Boss).GetField(part).SetValue(b, Sprite(part, boss));
    }
}
