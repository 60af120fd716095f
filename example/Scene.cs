// The scene that Unity would load, built in code since scene files are not written: the objects,
// names, tags and wiring that the scripts look up. Art and sound are blank placeholders.
using UnityEngine;

public static class Scene
{
    public static readonly string[] Clips = { "title", "main", "attack", "jump", "hit", "gameover", "step1", "step2", "pain", "button" };

    // Builds the scene under an inactive root, then activates it so Awake and OnEnable run in order.
    public static GameObject Build()
    {
        GameObject root = new GameObject("AppManager");
        root.SetActive(false);
        Transform r = root.transform;
        AppManager app = root.AddComponent<AppManager>();
        GameControllor gc = root.AddComponent<GameControllor>();
        root.AddComponent<AudioSource>();
        root.AddComponent<BackgroundMusicController>();
        GameSwitch gameSwitch = root.AddComponent<GameSwitch>();
        GameObject effect = Make("EffectMusic", r, 0, 0);
        effect.AddComponent<AudioSource>();
        effect.AddComponent<EffectMusicController>();
        tk2dCamera uiCamera = Make("UICamera", r, 0, 0).AddComponent<tk2dCamera>();
        tk2dUIManager uiManager = Make("UIManager", r, 0, 0).AddComponent<tk2dUIManager>();

        GameObject title = Make("TitleScene", r, 0, 0);
        TitleSceneManager tsm = title.AddComponent<TitleSceneManager>();
        tsm.startBt = Button("StartBt", title.transform);
        tsm.volumeBt = Button("VolumBt", title.transform);
        tsm.rankBt = Button("RankBt", title.transform);
        GameObject rank = Make("RankPanel", title.transform, 0, 10);
        rank.AddComponent<RanKManager>();
        rank.AddComponent<tk2dTextMesh>();
        tsm.rankPanel = rank.transform;
        tsm.uiCamera = uiCamera;

        GameObject main = Make("MainScene", r, 0, 0);
        MainSceneManager msm = main.AddComponent<MainSceneManager>();
        GameObject cam = Make("MainCamera", main.transform, 0, 0);
        cam.transform.localPosition = new Vector3(0, 0, -10);
        msm.camera = cam.AddComponent<Camera>();
        msm.cameraPos = cam.transform.position;
        msm.speed = 2;
        GameObject exame = Make("ExameGround", cam.transform, -6, -4);
        exame.tag = "ExameGround";
        exame.AddComponent<BoxCollider2D>().isTrigger = true;
        msm.mainBg = Make("MainBg", main.transform, 0, 0).transform;
        msm.guide = Make("Guide", main.transform, 0, 0).transform;
        msm.clouds = new Transform[4];
        for (int i = 0; i < 4; i++) msm.clouds[i] = Make("Cloud" + i, cam.transform, 0, 1.5f + i * 0.5f).transform;
        msm.pauseBt = Button("PauseBt", main.transform);
        msm.pauseBt.gameObject.SetActive(false);
        msm.backToTileBt = Button("BacktoTitleBt", main.transform);
        msm.mainVolBt = Button("MainVolumeBt", main.transform);
        msm.score = Make("Score", main.transform, 0, 0).AddComponent<tk2dTextMesh>();
        GameObject pause = Make("PausePanel", main.transform, 0, 0);
        msm.resumeBt = Button("ResuemBt", pause.transform);
        pause.SetActive(false);
        msm.pausePanel = pause.transform;
        msm.uiCamera = uiCamera;
        msm.uiManager = uiManager;
        GameObject state = StartState(main.transform);
        GroundManager gm = Make("GroundManager", main.transform, 0, 0).AddComponent<GroundManager>();
        gm.preGround = state.transform.Find("Ground");

        // prefabs rest under a hidden holder, so nothing in them runs or is found
        GameObject prefabs = Make("Prefabs", r, 0, 0);
        prefabs.SetActive(false);
        float[] widths = { 12, 16, 20, 14, 18 };
        gm.ground = new Transform[5];
        for (int i = 0; i < 5; i++) gm.ground[i] = Ground("Ground" + i, prefabs.transform, widths[i], 0);
        gm.enermy = new Transform[] { Enermy<BlueEnermy>("BlueEnermy", "Enermy1", prefabs.transform), Enermy<RedEnermy>("RedEnermy", "Enermy2", prefabs.transform) };
        gc.startState = StartState(prefabs.transform).transform;
        gc.groundManager = gm;
        gc.mainScenePart1 = Make("MainScenePart1", prefabs.transform, 0, 0).AddComponent<tk2dSpriteCollectionData>();
        gc.clips = new AudioClip[Clips.Length];
        for (int i = 0; i < Clips.Length; i++) gc.clips[i] = new AudioClip(Clips[i]);
        app.mainSceneManage = msm;
        gameSwitch.mainSquare = main;
        gameSwitch.uiManager = uiManager.gameObject;
        main.SetActive(false);

        root.SetActive(true);
        return root;
    }

    static GameObject Make(string name, Transform parent, float x, float y)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static tk2dUIItem Button(string name, Transform parent)
    {
        return Make(name, parent, 0, 0).AddComponent<tk2dUIItem>();
    }

    // the hero a little left of the camera, on the first ground
    static GameObject StartState(Transform parent)
    {
        GameObject state = Make("StartState", parent, 0, 0);
        GameObject hero = Make("Hero", state.transform, -2, 0);
        Hero h = hero.AddComponent<Hero>();
        h.jump_Times = 2;
        h.jumpForce = new Vector2(0, 300);
        hero.AddComponent<Rigidbody2D>();
        hero.AddComponent<BoxCollider2D>().size = new Vector2(1, 1);
        foreach (string part in new[] { "Body", "HeroLeg" })
        {
            GameObject p = Make(part, hero.transform, 0, 0);
            p.AddComponent<tk2dSprite>().spriteName = "stick1";
            p.AddComponent<tk2dSpriteAnimator>();
        }
        Ground("Ground", state.transform, 12, -1);
        return state;
    }

    static Transform Ground(string name, Transform parent, float width, float y)
    {
        GameObject g = Make(name, parent, 0, y);
        g.tag = "Ground";
        Ground ground = g.AddComponent<Ground>();
        ground.maxHeight = 1;
        ground.minHeight = -3;
        g.AddComponent<tk2dSprite>().size = new Vector3(width, 1, 0);
        g.AddComponent<BoxCollider2D>().size = new Vector2(width, 1);
        return g.transform;
    }

    static Transform Enermy<T>(string name, string tag, Transform parent) where T : Component, new()
    {
        GameObject e = Make(name, parent, 0, 0);
        e.tag = tag;
        e.AddComponent<T>();
        e.AddComponent<tk2dSpriteAnimator>();
        BoxCollider2D box = e.AddComponent<BoxCollider2D>();
        box.size = new Vector2(1, 1.2f);
        box.isTrigger = true;
        return e.transform;
    }
}
