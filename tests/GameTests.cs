/*
 * xUnit tests that play the GamePlay host through its text commands and check status strings,
 * component fields, PlayerPrefs and printed output. The constructor clears PlayerPrefs, event
 * listeners, the revive count and ad readiness, captures Console output and then loads the scene,
 * so every test starts from a fresh game. Frame counts convert at 60 per second.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
    private readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        // State is reset before GamePlay.Start, so the scene load sees clean values.
        PlayerPrefs.DeleteAll();
        EventManager.EventDispatcher.ClearAllListener();
        GameDataMgr.Revive = 0;
        AdAssistant.Instance.videoReady = true;
        System.Console.SetOut(output);
        GamePlay.Start();
    }

    /// <summary>
    /// Select is lazy. ToArray runs every command in order, and [^1] keeps only the last status, so
    /// earlier error strings go unchecked.
    /// </summary>
    private static string Run(params string[] commands) => commands.Select(GamePlay.Command).ToArray()[^1];

    /// <summary>
    /// Reads the number after key=, e.g. "score=12.5 ..." gives 12.5. The first match wins, and an
    /// absent key makes float.Parse throw.
    /// </summary>
    private static float Number(string status, string key) => float.Parse(Regex.Match(status, key + "=([-0-9.]+)").Groups[1].Value);

    private static T[] All<T>(string name) where T : Component => Object.FindObjectsOfType<T>().Where(c => c.name.StartsWith(name)).ToArray();

    [Fact]
    public void CarSpeedsUpPassesTheStartLineAndScores()
    {
        Assert.Contains("sound: startGame", output.ToString());
        Run("frames 60");
        Assert.Equal(4f, CharacterManager.Instance.currentSpeed, 0.1f);
        string status = Run("frames 30");
        Assert.True(status.StartsWith("page=GamePage") && CharacterManager.Instance.isReady);
        // 150 frames is 2.5 s, so at rateScore 10 the score should grow by 25.
        float score = Number(status, "score") + 25;
        Assert.Equal(score, Number(Run("frames 150"), "score"), 1f);
        Assert.Equal(5f, CharacterManager.Instance.currentSpeed, 0.1f);
        Assert.InRange(Camera.main.transform.position.y, 1f, CharacterManager.Instance.transform.position.y - 3);
    }

    [Fact]
    public void WheelTurnsAloneBeforeTheStartThenTheCarTooAndBothSettleOnRelease()
    {
        CharacterManager car = CharacterManager.Instance;
        // Before the start only the wheel turns: the car's angle prints 0.0 while the wheel reads
        // 270.0.
        Assert.Contains(",0.0 wheel=270.0", Run("touch 540 700", "frames 1", "touch 880 360", "frames 1"));
        Run("release", "frames 100", "touch 540 700", "frames 1", "touch 880 360", "frames 1");
        Assert.InRange(car.rotAngle, -30f, -20f);
        Assert.Empty(All<Transform>("Tutorial"));
        Run("release", "frames 1");
        Assert.False(car.isTouching);
        Assert.InRange(car.rotAngle, -10f, 0f);
        // A wheel angle just under 360, e.g. 359.96, prints as 360.0 with F1, so this means the
        // wheel is back at about zero.
        Assert.Contains("wheel=360.0", Run("frames 120"));
        Assert.True(TouchMgr.GetPos(0).x == float.MinValue && TouchMgr.IsUp(0) && !TouchMgr.IsUpBegan(0));
    }

    [Fact]
    public void RoadTakesTheThirdColourAndLaysTheStartThenMapsAsTheCarNears()
    {
        Run("frames 1");
        SpriteRenderer[] roads = All<SpriteRenderer>("road_");
        // Camera red 0.2 and road blue 0.2 both come from the third colour, where 0.1 × 2 = 0.2.
        // The roads show alpha 1, though the list gives 0.
        Assert.Equal(0.2f, Camera.main.backgroundColor.r, 0.001f);
        Assert.All(roads, r => Assert.Equal(new Color(0.5f, 0.5f, 0.2f, 1), r.color));
        Assert.Equal(new[] { 1.95f, 9.75f, 11.7f }, new[] { 0, 4, 5 }.Select(i => (float)System.Math.Round(roads[i].transform.position.y, 3)));
        Assert.Equal(345f, roads[7].transform.eulerAngles.z, 0.01f);
        Assert.Equal(10, roads.Length);
        Assert.Equal(15, Number(Run("frames 240"), "roads"));
    }

    [Fact]
    public void CoinIsCountedPooledAndShownButNotByADeadCar()
    {
        Run("frames 1");
        Collider2D[] coins = All<Collider2D>("coin");
        Assert.Contains("coin=2001", Run("hit coin"));
        Assert.Contains("sound: Coin", output.ToString());
        Assert.Equal(2001, PlayerPrefs.GetInt("Coin"));
        // The hit coin is the one despawned, and GetItem hands that same object back from the
        // pool, active again.
        GameObject taken = coins.Single(c => !c.gameObject.activeSelf).gameObject;
        Assert.True(ContentMgr.Instance.GetItem("coin") == taken && taken.activeSelf);
        GameMgr.Instance.Die();
        Assert.Contains("coin=2001", Run("hit coin"));
    }

    [Fact]
    public void CrashHidesTheCarAndShowsTheScoreAndABestThatOnlyRises()
    {
        AdAssistant.Instance.videoReady = false;
        float score = Number(Run("frames 240"), "score");
        Assert.Contains($"page=GameOverPage score={score} final={score} best={score} ", Run("hit Road", "frames 60"));
        Assert.False(CharacterManager.Instance.isAlive || CharacterManager.Instance.gameObject.activeSelf);
        Assert.Contains("sound: Dead", output.ToString());
        PlayerPrefs.SetInt("HighScore", 1000);
        GameMgr.Instance.Die();
        // The stored best of 1000 is expected to stay rather than drop to the run's score.
        Assert.Contains($"final={score} best=1000 ", Run("frames 1"));
    }

    [Fact]
    public void FirstDeathOffersAContinueThatShowsTheVideoAndRevivesOnceThroughTheFader()
    {
        GameMgr before = GameMgr.Instance;
        // The continue offer's fill starts at 0.90 and reads 0.72 a second later. After Continue
        // it holds at 0.72 while the fader runs.
        Assert.Contains("buttons=False continue=True fill=0.90", Run("frames 100", "hit Road"));
        Assert.Contains("revive=1 buttons=True continue=False fill=0.72", Run("frames 60", "click Continue"));
        Assert.Contains("video: watched", output.ToString());
        Assert.Contains("fill=0.72", Run("frames 10"));
        // The scene reloads only after the fade, so GameMgr is the same instance 10 frames after
        // Continue and a new one 120 frames later.
        Assert.Same(before, GameMgr.Instance);
        Assert.Contains("page=GamePage", Run("frames 120"));
        Assert.NotSame(before, GameMgr.Instance);
        Assert.Contains("buttons=True continue=False", Run("hit Road"));
    }

    [Fact]
    public void NewGameReloadsWithReviveAndScoreResetSoTheOfferReturnsUntilItRunsOutOrNoVideoIsReady()
    {
        GameDataMgr.Revive = GameDataMgr.Score = 5;
        GameMgr before = GameMgr.Instance;
        Run("frames 100", "hit Road", "click NewGame", "frames 40");
        Assert.NotSame(before, GameMgr.Instance);
        Assert.Equal(0, GameDataMgr.Revive + GameDataMgr.Score);
        // Left alone for 305 frames, about 5 s, the offer runs out: the fill reads 0.00 and the
        // buttons show instead.
        Assert.Contains("buttons=True continue=False fill=0.00", Run("frames 100", "hit Road", "frames 305"));
        AdAssistant.Instance.videoReady = false;
        Assert.Contains("buttons=True continue=False", Run("click NewGame", "frames 140", "hit Road"));
    }

    [Fact]
    public void ShopBuysWhatTheCoinsCoverAndSelectsUnlockedCars()
    {
        // Item 2 costs 5000, more than the 2000 coins a fresh game is expected to hold, so nothing
        // is bought.
        Assert.Contains("shop=2000 count=2000 ", Run("frames 1", "click Item 2"));
        Assert.False(GameDataMgr.FirstLaunchGame);
        Transform[] items = All<Button>("Item").Select(b => b.transform).ToArray();
        Assert.Equal("1500", items[1].GetChild(1).GetChild(0).GetComponent<Text>().text);
        // Buying item 1 for 1500 leaves 500. It shows the car, hides the lock, stores car_1 = 1
        // and moves the Dot under the item.
        Assert.Contains("shop=500 ", Run("click Item 1"));
        Assert.Equal("car_1 False 1 wheel_1 True", $"{items[1].GetChild(0).GetComponent<Image>().sprite.name} {items[1].GetChild(1).gameObject.activeSelf} "
            + $"{PlayerPrefs.GetInt("car_1")} {All<Image>("SelectedWheel")[0].sprite.name} {items[1] == All<Transform>("Dot")[0].parent}");
        Assert.Contains("selected=car_0 ", Run("click Item 0"));
        Run("click Item 1");
        Engine.Load("GamePlay");
        Assert.Contains("selected=car_1 drawn=car_1/wheel_1 ", Run("frames 15"));
        Assert.Same(All<Button>("Item")[1].transform, All<Transform>("Dot")[0].parent);
    }

    [Fact]
    public void RewardVideoGivesTenCoinsAndAToastForASecondAndAHalf()
    {
        // The toast is still up 82 frames in. By 92 frames, about 1.53 s, it has gone.
        Assert.Contains("toast=Gets 10 Gem", Run("frames 1", "click Reward", "frames 81"));
        Assert.Contains("count=2010 ", Run("frames 10"));
        Assert.EndsWith("toast=", Run("frames 1"));
        AdAssistant.Instance.videoReady = false;
        // With no video ready, the Reward button should be absent from the active buttons, so the
        // click reports an error.
        Assert.StartsWith("error", Run("frames 1", "click Reward"));
    }

    [Fact]
    public void GemCountsOnceAndOnlyForTheCharacter()
    {
        // The gem is built by hand outside the scene. A contact from a non-character collider
        // should not count, and a repeat contact from the car should not count again.
        var gem = new GameObject("Gem").AddComponent<Gem>();
        gem.isActive = true;
        gem.anim = gem.gameObject.AddComponent<Animator>();
        gem.gameObject.SendMessage("OnTriggerEnter2D", new GameObject("Other").AddComponent<Collider2D>());
        gem.gameObject.SendMessage("OnTriggerEnter2D", CharacterManager.Instance.carCollider);
        gem.gameObject.SendMessage("OnTriggerEnter2D", CharacterManager.Instance.carCollider);
        Assert.Equal("1 1 1", $"{CharacterManager.Instance.gem} {CharacterManager.Instance.lastGemCollected} {PlayerPrefs.GetInt("Gem")}");
        Assert.Single(Regex.Matches(output.ToString(), "animation: Disappear"));
    }

    [Fact]
    public void MapBuilderWritesTheNextFreeMapThatTheRoadLays()
    {
        // A fresh temporary folder becomes current, so GenMap writes under it. Deleting Map0
        // leaves the second map for the road to lay.
        Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
        var builder = new GameObject("Builder").AddComponent<MapBuilder>();
        Transform piece = new GameObject("road_2").transform;
        piece.SetParent(builder.transform);
        piece.localPosition = new Vector3(0.12345f, 2, 7);
        piece.localEulerAngles = new Vector3(0, 0, 30);
        builder.GenMap();
        builder.GenMap();
        File.Delete("Assets/Resources/GameJSONData/Map0.json");
        Engine.Load("GamePlay");
        Run("frames 1");
        Transform laid = All<SpriteRenderer>("road_2")[0].transform;
        Assert.Equal("0.123,11.75,0,30", $"{laid.position.x},{laid.position.y:F2},{laid.position.z},{laid.eulerAngles.z}");
    }

    [Fact]
    public void CameraEasesToItsTargetsShakesInPlaceAndResets()
    {
        Transform cam = new GameObject("Camera").transform, chamber = new GameObject("Chamber").transform, dad = new GameObject("Dad").transform;
        cam.position = dad.position = new Vector3(1, 2, -10);
        chamber.position = new Vector3(5, 2, 0);
        CameraManager manager = cam.gameObject.AddComponent<CameraManager>();
        manager.chamberTransform = chamber;
        manager.dadTransform = dad;
        manager.offsetTransform = new GameObject("Offset").transform;
        manager.lerpSpeed = manager.chamberLerpSpeed = 30;
        manager.shakeTime = manager.shakeRadius = 1;
        Run("frames 1");
        Assert.Equal(2f, cam.position.x, 0.001f);
        chamber.position = dad.position = cam.position;
        manager.Shake();
        Run("frames 10");
        // Mid-shake the camera stays within shakeRadius 1 of its dad point. By 100 frames it is
        // back on that point, and Init returns it to x 1.
        Assert.InRange(Vector2.Distance(cam.position, dad.position), 0.001f, 1f);
        Run("frames 90");
        Assert.InRange(Vector2.Distance(cam.position, dad.position), 0f, 0.001f);
        manager.Init();
        Assert.Equal(1f, cam.position.x);
    }

    [Fact]
    public void TimerRunsTheTaskOnceAfterTheDelay()
    {
        int runs = 0;
        Timer.Schedule(GameMgr.Instance, 0.5f, () => runs++);
        // 25 frames is about 0.42 s, short of the 0.5 s delay. 95 frames, about 1.58 s, is past
        // it, yet the task should have run only once.
        Run("frames 25");
        Assert.Equal(0, runs);
        Run("frames 70");
        Assert.Equal(1, runs);
    }
}
