// The host's part: builds the objects that the editor scenes Splash, Home, Game and Test1 would hold, with the values a
// designer would have set in the inspector. Roots are built inactive and switched on at the end, so that Awake sees
// its fields set, as when Unity loads a scene.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Parentless objects of the scene being built; Obj fills it and Build switches every entry on
    /// at the end.
    /// </summary>
    static readonly List<GameObject> roots = new List<GameObject>();
    /// <summary>
    /// Set by the host's test1 command: element 0 becomes Test1.mUrl, element 1 becomes recName.
    /// </summary>
    public static string[] test1 = { "", "" };

    public static void Register()
    {
        Engine.RegisterScene("Splash", () => Build(Splash));
        Engine.RegisterScene("Home", () => Build(Home));
        Engine.RegisterScene("Game", () => Build(Game));
        Engine.RegisterScene("Test1", () => Build(Test1));
    }

    static void Build(Action build)
    {
        // Clearing first keeps roots of an earlier scene from being switched on again.
        roots.Clear();
        build();
        // Roots go active only after the builder has set every field, so each component's Awake
        // sees the designer values; the loop runs over a copy of the list.
        foreach (var go in roots.ToArray()) go.SetActive(true);
    }

    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
    {
        var go = new GameObject(name);
        // A root is made inactive before any component is added; a child takes its own flag at
        // once but cannot wake while its root is off.
        if (parent == null) { go.SetActive(false); roots.Add(go); }
        else { go.transform.SetParent(parent, false); go.SetActive(active); }
        go.transform.localPosition = new Vector3(x, y);
        return go;
    }

    static T Add<T>(GameObject go, Action<T> set = null) where T : Component
    {
        var c = go.AddComponent<T>();
        // The setter runs right after AddComponent, while the object is still inactive in the
        // hierarchy, so its values are in place before Awake.
        set?.Invoke(c);
        return c;
    }

    static Sprite Art(string name) => new Sprite { name = name };
    /// <summary>
    /// Numbering starts at 1: Art("box", 6) gives box1 to box6.
    /// </summary>
    static Sprite[] Art(string prefix, int count) => Enumerable.Range(1, count).Select(i => Art(prefix + i)).ToArray();
    static GameObject Button(string name, Transform parent, Action click, bool active = true)
    {
        var go = Obj(name, parent, active: active);
        // The sprite is named after the lowercased button name, e.g. "More" gives "more".
        Add<Image>(go, i => i.sprite = Art(name.ToLower()));
        // The listener checks click for null, so a button built with no action still takes presses
        // and does nothing.
        Add<Button>(go).onClick.AddListener(() => click?.Invoke());
        return go;
    }
    static Transform Canvas()
    {
        var canvas = Obj("Canvas");
        Add<Canvas>(canvas);
        // A match value of 1 makes the CanvasScaler follow screen height.
        Add<CanvasScaler>(canvas, s => s.matchWidthOrHeight = 1);
        return canvas.transform;
    }
    /// <summary>
    /// The MainCamera tag is what lets Camera.main find it, as Host.Screen does.
    /// </summary>
    static void Camera() => Add<Camera>(Obj("Main Camera")).tag = "MainCamera";
    static void Background()
    {
        var bg = Obj("Bg");
        // The renderer starts on bg3 while BgChanged is given bg1 to bg3 and a deplay of 0.5.
        Add<SpriteRenderer>(bg, r => r.sprite = Art("bg3"));
        Add<BgChanged>(bg, b => { b.SpriteFrames = Art("bg", 3).ToList(); b.deplay = 0.5f; });
    }

    static void Splash()
    {
        Camera();
        Add<SplashController>(Obj("SplashController"));
        // The manager comes from the GameManager resource rather than from Obj, so it is not in
        // roots and Build never switches it on.
        var manager = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("GameManager"));
        manager.name = "GameManager";
    }

    static void Home()
    {
        Camera();
        Background();
        var canvas = Canvas();
        var home = Add<HomeController>(Obj("HomeController"));
        home.BestTest = Add<Text>(Obj("Best", canvas, 0, 4));
        home.Handle = Add<Image>(Obj("Handle", canvas, 0, -1));
        var cat = Obj("Cat", canvas, 0, 1);
        Add<Image>(cat);
        Add<UGUISpriteAnimation>(cat);
        home.catAnima = Add<CatAnima>(cat);
        var hat = Obj("Hat", cat.transform, 0, 1);
        Add<Image>(hat);
        Add<UGUISpriteAnimation>(hat);
        Add<Image>(Obj("Coin", canvas, -2, 4), i => i.sprite = Art("coin"));
        Button("More", canvas, () => home.ShowMoreBtn());
        // Share, Help and Music start inactive; Share and Music have no click action.
        home.shareBtn = Button("Share", canvas, null, false);
        home.helpBtn = Button("Help", canvas, () => GameManager.instance.OpenHelp(), false);
        home.musicBtn = Button("Music", canvas, null, false);
        home.Challenge = Button("Challenge", canvas, () => home.ClickChallengeBtn());
        home.Gift = Button("Gift", canvas, () => home.ClickGiftBtn());
        home.Shop = Button("Shop", canvas, () => home.ClickShopBtn());
        foreach (var b in new[] { home.Challenge, home.Gift, home.Shop }) Add<TweenScale>(b);
        // Dragging on Start carries the target scene "Game".
        Add<DragEvent>(Obj("Start", canvas, 0, -3), d => d.targetScene = "Game");
        home.shopCanvas = Obj("ShopCanvas", canvas).transform;
        var ribbons = Obj("CaidaiObj");
        Add<ParticleSystem>(Obj("Ribbons1", ribbons.transform));
        Add<ParticleSystem>(Obj("Ribbons2", ribbons.transform));
        var paw = Obj("Paw", canvas, 2, -5);
        Add<Image>(paw, i => i.sprite = Art("paw"));
        // StartPostion equals the build position (2, -5); LastPosition is straight above it at (2,
        // 5).
        Add<PawMove>(paw, p => { p.speed = 2; p.StartPostion = new Vector2(2, -5); p.LastPosition = new Vector2(2, 5); });
    }

    static void Game()
    {
        // GameManager.instance must already exist, since handLayer, catLayer and lockedTypes are
        // read from it below.
        var gm = GameManager.instance;
        Camera();
        Background();
        var canvas = Canvas();
        var game = Add<GameController>(Obj("GameController"));
        game.scoreText = Add<Text>(Obj("Score", canvas, 0, 4));
        Add<BetterOutline>(game.scoreText.gameObject, o => o.effectColor = Color.black);
        game.stacking = Add<Text>(Obj("Stacking", canvas, 0, 3, false));
        Add<Stacking>(game.stacking.gameObject, s => { s.amount = new Vector3(0.2f, 0.2f, 0); s.time = 0.5f; });
        game.stacked = Add<Text>(Obj("Stacked", canvas, 0, 2), t => t.color = new Color(1, 1, 1, 0));
        Add<Stacked>(game.stacked.gameObject);
        game.image = Add<Image>(Obj("Fade", canvas, active: false), i => { i.color = Color.black; i.sprite = Art("fade"); });
        Add<TweenFade>(game.image.gameObject);
        // Born and Recycle are roots, not canvas children, at y 6 and -6.
        game.Born = Obj("Born", null, 0, 6).transform;
        game.Recycle = Obj("Recycle", null, 0, -6).transform;
        game.deplay = 1;
        game.gravityScale = 1;
        game.boxes = Art("box", 6);
        game.balls = Art("ball", 4);
        game.fishes = Art("fish", 3);
        game.pm2d = Enumerable.Range(0, 3).Select(i => new PhysicsMaterial2D { name = "pm" + i }).ToArray();
        var rotate = Obj("Rotate", null, 0, 3);
        Add<TweenRotate>(rotate);

        T Spawner<T>(string piece, float x = 0) where T : Component
        {
            // Each spawner is a root named after its type at y 6, with prefab loaded from
            // Resources/Pieces/<piece> and set by reflection.
            var s = Add<T>(Obj(typeof(T).Name, null, x, 6));
            typeof(T).GetField("prefab").SetValue(s, Resources.Load<GameObject>("Pieces/" + piece));
            // A field is set only when the type declares it: GetField returns null otherwise and
            // ?. skips it; the values are boxed floats so SetValue matches float fields.
            foreach (var (field, value) in new (string, object)[] { ("deplay", 1f), ("xMin", -2f), ("xMax", 2f), ("minScale", 0.4f), ("maxScale", 0.6f) })
                typeof(T).GetField(field)?.SetValue(s, value);
            return s;
        }
        game.broderSpwan = Spawner<BroderSpwan>("Broder");
        game.sphereSpwan = Spawner<SphereSpwan>("Sphere");
        game.cubeSpwan = Spawner<CubeSpwan>("Cube");
        game.fishSpwan = Spawner<FishSpwan>("Fish");
        game.rotateSpwan = Spawner<RotateBron>("DanJuan");
        game.rotateSpwan.Parent = rotate.transform;
        game.rotateSpwan.OnePosition = new Vector2(-2, 5);
        game.rotateSpwan.TwoPosition = new Vector2(2, 5);
        game.coinSpawn = Spawner<CoinSpawn>("Coin");
        game.pillSpawn = Spawner<PillSpawn>("Pill");
        Spawner<AddScoreSpawn>("AddScore");
        Spawner<BlingSpawn>("Bling");
        var locked = Spawner<LockedSpawn>("Locked");
        locked.CanCreat = gm.lockedTypes.Count == 0;   // endless rounds only: challenge levels keep their own rules
        // This runs after Spawner, so the locked spawner's deplay of 2 replaces the 1 set there.
        locked.deplay = 2;
        locked.Parent = game.Born;

        var hand = Obj("Hand", null, 0, -0.5f);
        hand.layer = gm.handLayer;
        // Gravity scale 0 keeps the hand body from falling.
        Add<Rigidbody2D>(hand, r => r.gravityScale = 0);
        Add<BoxCollider2D>(hand);
        game.hand = Add<HandPlayer>(hand, h => h.handSprite = Add<SpriteRenderer>(hand));
        game.hand.particle = Add<ParticleSystem>(Obj("Particle", hand.transform));
        game.hand.handles = Obj("Handles", hand.transform, active: false);
        for (int i = 0; i < 12; i++)
        {
            // Two rows of six: i % 6 gives x = (0 - 2.5) * 0.8 = -2 up to (5 - 2.5) * 0.8 = 2 in
            // steps of 0.8; i below 6 sits at y 0.5, the rest at -0.5; all start inactive under
            // the inactive Handles.
            var extra = Obj("Hand" + i, game.hand.handles.transform, (i % 6 - 2.5f) * 0.8f, i < 6 ? 0.5f : -0.5f, false);
            extra.layer = gm.handLayer;
            Add<SpriteRenderer>(extra);
            Add<TweenFade>(extra);
            Add<BoxCollider2D>(extra);
        }

        var cat = Obj("Cat", null, 0, -3);
        cat.layer = gm.catLayer;
        game.render = Add<SpriteRenderer>(cat);
        // The cat's collider is a trigger.
        Add<BoxCollider2D>(cat, c => c.isTrigger = true);
        game.CatHand = Add<SpriteRenderer>(Obj("CatHand", cat.transform), r => r.sprite = Art("cathand"));
        game.mouth = Obj("Mouth", cat.transform, 0, 0.5f);
        game.Hat = Add<SpriteRenderer>(Obj("Hat", cat.transform, 0, 1));
        game.hatDownAnima = Obj("HatDown", cat.transform, active: false);
        Add<ParticleSystem>(Obj("collision"));
    }

    static void Test1()
    {
        Camera();
        var cube = Obj("Cube", null, 1, 2);
        Add<SpriteRenderer>(cube, r => r.sprite = Art("cube"));
        // The Test1 component gets the cube built above and the two arguments in test1.
        Add<Test1>(Obj("Test1"), t => { t.cube = cube; t.mUrl = test1[0]; t.recName = test1[1]; });
    }
}
