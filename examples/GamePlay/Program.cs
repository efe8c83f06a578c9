/*
 * Builds a playable GamePlay scene and then steers it one command at a time from standard input.
 * Start must run first: it finds the project folder, registers Build as the scene's builder and
 * loads it. Build keeps the car, pages, labels and buttons in static fields, and Command and
 * Status read those fields, so both need a loaded scene. The frames command feeds a simulated
 * single finger into Input.touches at each 1/60 s step. The click and hit commands call button
 * listeners and trigger handlers directly, with no input system or physics.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// Does the engine's part: builds the GamePlay scene, runs frames, hands on the finger, clicks and contacts.
public static class GamePlay
{
    /// <summary>
    /// Build sets these on every load of the scene, and Command and Status read them. A reload runs
    /// Build again and points them at the new objects.
    /// </summary>
    private static CharacterManager car;
    private static Text score, final, best, coin, shopCoin, gemCount, toast;
    private static GameObject buttons, continueButton;
    private static Image countdown;
    private static List<GameObject> pages;
    private static Vector2 fingerPos;
    private static TouchPhase? phase;

    public static void Main()
    {
        Start();
        Console.WriteLine("start -> " + Status());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                Console.WriteLine(line + " -> " + Command(line));
            }
            catch (Exception e) when (e is FormatException or IndexOutOfRangeException)
            {
                Console.WriteLine(line + " -> error: " + e.Message);
            }
        }
    }

    // Loads GamePlay in the Unity project folder.
    public static void Start()
    {
        // Climbs from the binary's folder to the first ancestor holding src/Assets and makes its
        // src folder current, so relative asset paths resolve. If no ancestor has one, dir becomes
        // null and the loop throws.
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (!Directory.Exists(Path.Combine(dir.FullName, "src", "Assets")))
            dir = dir.Parent;
        Directory.SetCurrentDirectory(Path.Combine(dir.FullName, "src"));
        phase = null;
        // Load runs Build while the engine is loading, so no Awake or OnEnable fires until the
        // whole scene exists.
        Engine.Scenes["GamePlay"] = Build;
        Engine.Load("GamePlay");
    }

    public static string Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "frames":
                // Each frame publishes the finger, steps 1/60 s, then advances the phase: Began
                // and Moved become Moved, and Ended becomes null. E.g. "touch 5 5" then "frames 3"
                // gives Began, Moved, Moved; "release" then "frames 1" gives one Ended frame and
                // then no touch.
                for (int i = int.Parse(words[1]); i > 0; i--)
                {
                    Input.touches = phase == null ? new Touch[0] : new[] { new Touch { position = fingerPos, phase = phase.Value } };
                    Engine.Step(1f / 60);
                    if (phase != null)
                        phase = phase == TouchPhase.Ended ? null : TouchPhase.Moved;
                }
                break;
            case "touch":
                fingerPos = new Vector2(float.Parse(words[1]), float.Parse(words[2]));
                // A touch while the finger is down counts as a move rather than a new touch.
                phase = phase == null ? TouchPhase.Began : TouchPhase.Moved;
                break;
            case "release":
                if (phase != null)
                    phase = TouchPhase.Ended;
                break;
            case "click":
                // Picks, by an optional index (default 0), among active buttons whose name starts
                // with the word, in FindObjectsOfType order. E.g. "click Item 2" gives the third
                // shop item, and an index past the end yields null.
                Button button = Object.FindObjectsOfType<Button>().Where(b => b.name.StartsWith(words[1])).ElementAtOrDefault(words.Length > 2 ? int.Parse(words[2]) : 0);
                if (button == null)
                    return "error: no active button " + words[1];
                button.onClick.Invoke();
                break;
            case "hit":
                // The active collider with the tag that lies nearest the car is sent as
                // OnTriggerEnter2D to every MonoBehaviour on the car's object.
                Collider2D other = Object.FindObjectsOfType<Collider2D>().Where(c => c.tag == words[1])
                    .OrderBy(c => Vector2.Distance(c.transform.position, car.transform.position)).FirstOrDefault();
                if (other == null)
                    return "error: no active collider tagged " + words[1];
                car.gameObject.SendMessage("OnTriggerEnter2D", other);
                break;
            default:
                return "error: unknown command";
        }
        return Status();
    }

    public static string Status()
    {
        Transform t = car.transform;
        // page is the first page, in Build's order, that is active itself. roads counts only
        // active road sprites, so the templates are left out. toast shows text only while the
        // toast is visible.
        return $"page={pages.FirstOrDefault(p => p.activeSelf)?.name} score={score.text} final={final.text} best={best.text} coin={coin.text} shop={shopCoin.text} count={gemCount.text} "
            + $"roads={Object.FindObjectsOfType<SpriteRenderer>().Count(r => r.name.StartsWith("road_"))} "
            + $"car={t.position.x:F2},{t.position.y:F2},{t.eulerAngles.z:F1} wheel={car.steeringWheelTransform.eulerAngles.z:F1} revive={GameDataMgr.Revive} "
            + $"buttons={buttons.activeInHierarchy} continue={continueButton.activeInHierarchy} fill={countdown.fillAmount:F2} selected={GameDataMgr.CarSelect} "
            + $"drawn={car.carImgSprite.sprite?.name}/{car.steeringWheelImg.sprite?.name} toast={(toast.gameObject.activeInHierarchy ? toast.text : "")}";
    }

    private static void Build()
    {
        // The templates sit under an inactive root, so they never wake or update and
        // FindObjectsOfType skips them. ContentMgr instantiates clones under its own active
        // object.
        GameObject prefabs = Make("Prefabs");
        prefabs.SetActive(false);
        var content = new List<GameObject>();
        for (int i = 0; i < 4; i++)
        {
            GameObject road = Make("road_" + i, prefabs.transform);
            road.AddComponent<SpriteRenderer>().size = new Vector2(2, 2);
            // Each road template has a child tagged Road with a collider, and "hit Road" targets
            // it.
            Make("Edge", road.transform, "Road").AddComponent<Collider2D>();
            content.Add(road);
        }
        content.Add(Make("coin", prefabs.transform, "coin"));
        content[4].AddComponent<Collider2D>();
        Add<ContentMgr>(Make("ContentMgr"), "prefabs", content);
        GameObject audio = Make("AudioManager");
        List<AudioClip> clips = "startGame Coin Dead".Split(' ').Select(n => new AudioClip { name = n }).ToList();
        Add<AudioManager>(audio, "audioSource", audio.AddComponent<AudioSource>(), "clips", clips);
        Make("TouchMgr").AddComponent<TouchMgr>();
        Add<SceneFader>(Make("SceneFader"), "fadeImage", Make("Fade").AddComponent<Image>(), "fadeTime", 0.5f);
        GameObject toastPanel = Make("ToastPanel");
        Add<Toast>(Make("Toast"), "panel", toastPanel, "txtMessage", toast = Label("Text", toastPanel.transform));
        toastPanel.SetActive(false);

        GameObject home = Make("HomePage"), gamePage = Make("GamePage"), overPage = Make("GameOverPage");
        pages = new List<GameObject> { home, gamePage, overPage };
        Add<UIManager>(Make("UIManager"), "pages", pages);
        var cars = new List<Car>();
        for (int i = 0; i < 3; i++)
            cars.Add(new Car { IDCar = "car_" + i, Cost = new[] { 0, 1500, 5000 }[i], ImageCar = new Sprite { name = "car_" + i }, ImageVolang = new Sprite { name = "wheel_" + i } });
        // Child 0 of a shop item is Picture and child 1 is Lock, whose child 0 is the price label.
        // Tests reach them by these indices.
        GameObject item = Make("Item", prefabs.transform);
        item.AddComponent<Button>();
        Image picture = Make("Picture", item.transform).AddComponent<Image>();
        picture.sprite = new Sprite { name = "locked" };
        Add<CarUnlock>(item, "imgCarLock", picture, "txtCost", Label("Price", Make("Lock", item.transform).transform));
        GameObject shop = Make("Shop", home.transform);
        ShopManager shopMgr = Add<ShopManager>(shop, "objCarPref", item, "carContainer", Make("Cars", shop.transform).transform, "dotSelected", Make("Dot", shop.transform).transform,
            "imgCarSelected", Make("SelectedWheel", shop.transform).AddComponent<Image>(), "txtCurrentCoin", shopCoin = Label("Coin", shop.transform));
        // ListCar is set after AddComponent. Build runs while loading, so this still comes before
        // ShopManager's Awake.
        shopMgr.ListCar = cars;
        GameObject plus = Make("Reward", Make("RewardButton", home.transform).transform);
        // The Button sits on the Reward child, while WatchAds belongs to the RewardButton
        // component on its parent, so "click Reward" reaches it.
        plus.AddComponent<Button>().onClick.AddListener(Add<RewardButton>(plus.transform.parent.gameObject, "plusButton", plus).WatchAds);
        Add<GemCount>(Make("GemCount", home.transform), "gameText", gemCount = Label("Text", home.transform));

        GameObject carObj = Make("Car", null, "Character");
        GameObject wheel = Make("SteeringWheel");
        RectTransform wheelRect = wheel.AddComponent<RectTransform>();
        wheelRect.anchoredPosition = new Vector2(0, -600);
        car = Add<CharacterManager>(carObj, "tutorialObj", Make("Tutorial"), "shop", shopMgr, "maxSpeed1", 4f, "speedStep1", 4f, "timeToStartSpeedUp", 3f, "maxSpeed2", 6f,
            "speedStep2", 1f, "angleMultiplier", 0.5f, "rotateLerpSpeed", 5f, "maxAngle", 30f, "maxAngleWhenRelease", 10f, "wheelReturnLerpSpeed", 5f);
        carObj.AddComponent<CharacterCollision>();
        car.carCollider = carObj.AddComponent<Collider2D>();
        car.charAnim = carObj.transform;
        car.carImgSprite = carObj.AddComponent<SpriteRenderer>();
        car.steeringWheelTransform = car.wheelRect = wheelRect;
        car.steeringWheelImg = wheel.AddComponent<Image>();

        GameObject cam = Make("Main Camera");
        cam.AddComponent<Camera>();
        Add<CameraFollower>(cam, "carTransform", carObj.transform, "distance", 3f, "speed", 5f, "lineStart", Make("StartLine"));
        var colors = new List<GameColor>();
        for (int i = 0; i < 3; i++)
            colors.Add(new GameColor { cameraColor = new Color(0.1f * i, 0.2f, 0.3f), roadColor = new Color(0.5f, 0.5f, 0.1f * i, 0) });
        Add<RoadManager>(Make("RoadManager"), "ListColors", colors, "distanceStart", 5, "carTransform", carObj.transform);

        buttons = Make("Buttons", overPage.transform);
        GameObject newGame = Make("NewGame", buttons.transform);
        newGame.AddComponent<Button>().onClick.AddListener(newGame.AddComponent<SceneMgr>().NewGame);
        continueButton = Make("Continue", overPage.transform);
        countdown = Make("Time", continueButton.transform).AddComponent<Image>();
        // The gameplay and game-over pages each get a label named Score. Status tells them apart
        // through the score and final fields, not by name.
        GameMgr gameMgr = Add<GameMgr>(Make("GameMgr"), "gameOverCurrentScore", final = Label("Score", overPage.transform), "gameOverBestScore", best = Label("Best", overPage.transform),
            "txtCurrentScore", score = Label("Score", gamePage.transform), "txtCurrentCoin", coin = Label("Coin", gamePage.transform), "txtBestScore", Label("Best", home.transform),
            "buttonsObj", buttons, "continueButton", continueButton, "spriteTime", countdown, "rateScore", 10f);
        continueButton.AddComponent<Button>().onClick.AddListener(gameMgr.OnContinueButton);
        // These pages are hidden while loading, so no OnDisable is sent and the load does not wake
        // the components under them.
        gamePage.SetActive(false);
        overPage.SetActive(false);
    }

    private static GameObject Make(string name, Transform parent = null, string tag = null)
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.SetParent(parent);
        return go;
    }

    private static Text Label(string name, Transform parent) => Make(name, parent).AddComponent<Text>();

    // Adds a component with its serialized fields (private ones too) set, as a scene load does before Awake.
    private static T Add<T>(GameObject go, params object[] fields) where T : Component, new()
    {
        T c = go.AddComponent<T>();
        // Fields come as name and value pairs in turn. GetField finds members of T and non-private
        // inherited ones, so a private field of a base class, or a misspelt name, gives null and
        // the call throws.
        for (int i = 0; i < fields.Length; i += 2)
            typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(c, fields[i + 1]);
        return c;
    }
}
