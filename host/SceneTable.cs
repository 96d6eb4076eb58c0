// The host's scene table: for each scene that the code loads, the objects that the code finds by name, their
// components and the fields that the scene file would wire; and the prefabs that carry the game's components.
using System;
using UnityEngine;

public static partial class SceneTable
{
    /// <summary>
    /// Maps scene names to builders; Game and Select are added by the two prefab methods called
    /// below.
    /// </summary>
    public static void Register()
    {
        Engine.Scenes["LaunchScene"] = Splash;
        Engine.Scenes["Menu"] = Menu;
        Engine.Scenes["Loading"] = Loading;
        Engine.Scenes["Load"] = Load;
        Engine.Scenes["SceneTest"] = SceneTest;
        Engine.Scenes["httptest"] = HttpTest;
        // The build order lists eight scenes.
        Engine.BuildOrder.Clear();
        Engine.BuildOrder.AddRange(new[] { "LaunchScene", "Menu", "Select", "Loading", "Game", "Load", "SceneTest", "httptest" });
        // The windows and prefabs are made between BeginLoad and EndLoad.
        Engine.BeginLoad();
        // The two window prefabs are kept in static fields, which Menu, Select and Pay read when a
        // scene is built, so Register has to run before any scene loads.
        PopWindowPrefab = Window("PopWindow", false);
        GiftWindowPrefab = Window("GiftWindow", true);
        Resources.Register("Prefab/UI Prefabs/PopWindow Game", Window("PopWindow Game", false));
        Resources.Register("Prefab/UI Prefabs/GiftWindow Game", Window("GiftWindow Game", true));
        RegisterGamePrefabs();
        RegisterSelectPrefabs();
        Engine.EndLoad();
    }

    public static GameObject PopWindowPrefab, GiftWindowPrefab;

    // ---- helpers ----
    public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        // The position given is local, so for a child it is relative to the parent.
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    public static T Add<T>(string name, GameObject parent = null) where T : Component
    {
        return Obj(name, parent).AddComponent<T>();
    }

    /// <summary>
    /// The label's text defaults to empty, so Player.Show skips such a label until something sets
    /// its text.
    /// </summary>
    public static UILabel Label(string name, GameObject parent, string text = "")
    {
        UILabel l = Add<UILabel>(name, parent);
        l.text = text;
        return l;
    }

    public static GameObject Panel(string name, GameObject parent, bool active = true)
    {
        // Each panel carries a UIPanel, which is how Player.Show lists it among the open panels
        // while it is active.
        GameObject go = Obj(name, parent);
        go.AddComponent<UIPanel>();
        go.SetActive(active);
        return go;
    }

    /// <summary>An NGUI button: a collider and a UIButtonMessage that calls function on target.</summary>
    public static GameObject Button(string name, GameObject parent, GameObject target, string function)
    {
        GameObject go = Obj(name, parent);
        go.AddComponent<BoxCollider>();
        go.AddComponent<UIButton>();
        // Player.IsControl treats any object with a UIButtonMessage as tappable, so every button
        // made here shows up among the controls.
        UIButtonMessage m = go.AddComponent<UIButtonMessage>();
        m.target = target;
        m.functionName = function;
        return go;
    }

    /// <summary>
    /// Each window's Confirm and Close buttons call the window root itself; the gift kind also gets
    /// Title and Icon.
    /// </summary>
    static GameObject Window(string name, bool gift)
    {
        GameObject root = Panel(name, null);
        PopWindow w = gift ? root.AddComponent<GiftWindow>() : root.AddComponent<PopWindow>();
        w.Content = Label("Content", root);
        if (gift)
        {
            ((GiftWindow)w).Title = Label("Title", root);
            ((GiftWindow)w).Icon = Add<UISprite>("Icon", root);
        }
        Button("Button Confirm", root, root, "Confirm");
        Button("Button Close", root, root, "Close");
        // The window registers itself under "Prefab/UI Prefabs/" plus its name.
        Resources.Register("Prefab/UI Prefabs/" + name, root);
        return root;
    }

    /// <summary>The interface's root: it lies behind the board's camera, so its colliders never take the board's rays.</summary>
    static GameObject UIRoot(string name = "UI Root (2D)")
    {
        // The root carries a UIPanel, so it also counts as a panel when it is shown.
        GameObject root = Obj(name, null, 0, 0, -100);
        root.AddComponent<UIPanel>();
        return root;
    }

    // ---- scenes ----
    static void Splash()
    {
        // The splash gets a camera of orthographic size 1, and its animation time is set to 2.
        Camera cam = Add<Camera>("Main Camera");
        cam.orthographicSize = 1;
        Add<LaunchScene>("LaunchScene").animTime = 2f;
    }

    static void Menu()
    {
        GameObject root = UIRoot();
        Add<Camera>("Camera", root);
        GameObject manager = Obj("MainMenuManager");
        // The menu gets both window prefabs and its root, and its Enter button sits on the Index
        // panel.
        MenuManager menu = manager.AddComponent<MenuManager>();
        menu.PopWindow = PopWindowPrefab;
        menu.GiftWindow = GiftWindowPrefab;
        menu.Root = root;
        menu.Index = Panel("Index", root);
        Pay(manager, root);
        Button("Button Enter", menu.Index, manager, "Enter");
    }

    /// <summary>
    /// Adds a PayHandler to the given manager object and wires it with the pop window, the root and
    /// that manager.
    /// </summary>
    static PayHandler Pay(GameObject manager, GameObject root)
    {
        PayHandler pay = manager.AddComponent<PayHandler>();
        pay.Window = PopWindowPrefab;
        pay.Root = root;
        pay.Manager = manager;
        return pay;
    }

    static void Loading()
    {
        GameObject root = UIRoot();
        // The loading manager gets a progress bar and a ball sprite, and the label starts with
        // "Loading...".
        LoadingManager loading = Add<LoadingManager>("Loading Manager", root);
        loading.Bar = Add<UIProgressBar>("Progress Bar", root);
        loading.Ball = Add<UISprite>("Ball", root);
        Label("Label Loading", root, "Loading...");
    }

    static void SceneTest()
    {
        GameObject root = UIRoot();
        GameObject tester = Obj("Test Scene", root);
        // The test scene's Download and Start buttons call the tester object, which reads the
        // Input label.
        TestScene test = tester.AddComponent<TestScene>();
        test.label = Label("Input", root);
        test.Result = Label("Result", root);
        Button("Button Download", root, tester, "DownLoad");
        Button("Button Start", root, tester, "StartGame");
    }

    static void HttpTest()
    {
        Obj("HttpManager").AddComponent<HttpManager>();
        Obj("httptest").AddComponent<httptest>();
    }

    static void Load()
    {
        // The Load scene uses its own root name, a loading label, a particle system and the
        // LoadScene component.
        GameObject ui = UIRoot("UI Root (2D) Loading");
        Label("Label Loading", ui, "Loading...");
        Add<ParticleSystem>("Load Bubble Particle");
        Add<LoadScene>("Load");
    }
}
