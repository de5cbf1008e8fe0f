using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine's state is one scene: the tests run one at a time, each on a fresh scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test for each thing the player can do, each started as the example starts the game.
public class GameTests
{
    /// <summary>
    /// Assert.Equal compares these in order with Buttons().Keys.
    /// </summary>
    private static readonly string[] AfterRoundButtons = { "Spēlēt vēlreiz", "Iziet" };

    /// <summary>
    /// xUnit builds a new instance for each test, so this reset and bootstrap run before every
    /// test.
    /// </summary>
    public GameTests()
    {
        SceneRunner.Reset();
        new GameObject("Spēle").AddComponent<GameBootstrap>();
    }

    [Fact]
    public void StartScreenShowsRulesAndHudAndBuildsOneGame()
    {
        // Only active objects count, so texts on hidden panels can't satisfy the checks below.
        string[] texts = SceneRunner.Objects.Where(o => o.activeInHierarchy && o.GetComponent<Text>() != null).Select(o => o.GetComponent<Text>().text).ToArray();
        Assert.Contains("Burvju sēnes", texts);
        Assert.Contains("Vāc sēnes un izvairies no mušmirēm.", texts);
        // The rules text must match exactly, including the double spaces and the blank line.
        Assert.Contains("Parasta sēne  +1 punkts\nBurvju sēne  +5 punkti\nMušmire  -1 dzīvība\n\nTev ir 2 dzīvības un 60 sekundes.", texts);
        Assert.Contains("Kustini peli - roka ar nazi sekos kursoram.", texts);
        Assert.Equal((0, 0, 2), Hud());
        Assert.Equal("Laiks: 60", Text("Laiks"));
        Assert.Equal(new[] { "Sākt spēli" }, Buttons().Keys);
        Assert.True(Live("Meža fons").activeInHierarchy);

        // Before the start button is pressed, moving the mouse and a second of frames must leave
        // the hand at the origin and the timer untouched.
        Input.mousePosition = new Vector3(300f, 900f, 0f);
        Wait(1f);
        Assert.Equal(Vector2.zero, Hand());
        Assert.Equal("Laiks: 60", Text("Laiks"));

        // A second bootstrap may add only its own object, and the scene must still hold one
        // MagicMushroomGame.
        int objectCount = SceneRunner.Objects.Count;
        new GameObject("Otrā spēle").AddComponent<GameBootstrap>();
        Assert.Equal(objectCount + 1, SceneRunner.Objects.Count);
        Assert.Single(SceneRunner.Objects, o => o.GetComponent<MagicMushroomGame>() != null);
    }

    [Fact]
    public void StartButtonStartsRoundMusicAndTimer()
    {
        Click("Sākt spēli");

        Assert.False(Live("Sākuma ekrāns").activeInHierarchy);
        Assert.Equal(new[] { "Beigt spēli" }, Buttons().Keys);
        Assert.True(MusicPlaying());
        // With 58.5 s left the display must read 59.
        Wait(1.5f);
        Assert.Equal("Laiks: 59", Text("Laiks"));
    }

    [Fact]
    public void HandFollowsMouseInsidePlayArea()
    {
        Click("Sākt spēli");

        Input.mousePosition = new Vector3(1440f, 700f, 0f);
        Wait(0.5f);
        Vector2 underMouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Assert.Equal(underMouse.x, Hand().x, 2);
        Assert.Equal(underMouse.y, Hand().y, 2);

        // The mouse at the screen's corner is outside the play area, so the hand stops at its
        // edge: x = -15.5 × 0.47 = -7.285, y = -8.4 × 0.48 = -4.032.
        Input.mousePosition = Vector3.zero;
        Wait(0.5f);
        Assert.Equal(-15.5f * 0.47f, Hand().x, 2);
        Assert.Equal(-8.4f * 0.48f, Hand().y, 2);
    }

    [Fact]
    public void MushroomsAppearEveryIntervalAndExpire()
    {
        Click("Sākt spēli");
        float startTime = Time.time;
        Input.mousePosition = new Vector3(0f, 1080f, 0f);
        Dictionary<CollectibleItem, float> born = new Dictionary<CollectibleItem, float>();
        List<float> spawnTimes = new List<float>();
        HashSet<CollectibleType> expired = new HashSet<CollectibleType>();

        // Steps frame by frame until a Common and a Danger mushroom have each expired untouched;
        // Time.time below 55 caps the loop.
        while (!(expired.Contains(CollectibleType.Common) && expired.Contains(CollectibleType.Danger)) && Time.time < 55f)
        {
            (int, int, int) hud = Hud();
            // The HUD is read before the frame so that a collection during it shows up as a
            // change.
            Wait(1f / 60f);
            foreach (CollectibleItem item in Mushrooms().Where(m => !born.ContainsKey(m)))
            {
                born[item] = Time.time;
                spawnTimes.Add(Time.time);
                // Spawn area: x within ±15.5 × 0.45 = ±6.975, y from -8.4 × 0.42 = -3.528 to 8.4 ×
                // 0.34 = 2.856.
                Assert.InRange(item.transform.position.x, -15.5f * 0.45f, 15.5f * 0.45f);
                Assert.InRange(item.transform.position.y, -8.4f * 0.42f, 8.4f * 0.34f);
            }

            // Unity's overloaded == reports destroyed objects as null, which picks the items that
            // went during this frame; they still serve as dictionary keys.
            foreach (CollectibleItem gone in born.Keys.Where(m => m == null).ToList())
            {
                // A mushroom that the hand collected changes the HUD in the frame it goes.
                if (Hud() == hud)
                {
                    float lifeTime = gone.ItemType == CollectibleType.Danger ? 7f : 9f;
                    // Danger mushrooms live 7 s, the others 9 s; the range allows 0.01 s early to
                    // 0.02 s late, about one frame at 60 fps.
                    Assert.InRange(Time.time - born[gone], lifeTime - 0.01f, lifeTime + 0.02f);
                    expired.Add(gone.ItemType);
                }

                born.Remove(gone);
            }
        }

        Assert.Contains(CollectibleType.Common, expired);
        Assert.Contains(CollectibleType.Danger, expired);
        // The first mushroom must appear in the first frame after the start click: 1/60 ≈ 0.0167 s
        // at 60 fps.
        Assert.InRange(spawnTimes[0] - startTime, 0.01f, 0.02f);
        for (int i = 1; i < spawnTimes.Count; i++)
        {
            // Gaps of 0.89 to 0.92 s allow 54 or 55 frames at 60 fps (0.9 or 0.9167 s).
            Assert.InRange(spawnTimes[i] - spawnTimes[i - 1], 0.89f, 0.92f);
        }
    }

    [Fact]
    public void HandCollectsMushroomsUntilLivesRunOut()
    {
        Click("Sākt spēli");
        HashSet<CollectibleItem> seen = new HashSet<CollectibleItem>();
        HashSet<CollectibleType> collected = new HashSet<CollectibleType>();

        // Runs until the round-over message is set or Time.time reaches 55.
        while (Text("Ziņojums") == "" && Time.time < 55f)
        {
            Wait(1f / 60f);
            // Takes the last mushroom in scene order; seen.Add returns false for one already
            // judged, so each is judged once.
            CollectibleItem target = Mushrooms().LastOrDefault();
            if (target == null || !seen.Add(target))
            {
                continue;
            }

            // Both kinds of sēne first, then each Mušmire, each one alone on the field.
            bool bothKindsCollected = collected.Contains(CollectibleType.Common) && collected.Contains(CollectibleType.Magic);
            if (target.ItemType == CollectibleType.Danger ? !bothKindsCollected : collected.Contains(target.ItemType))
            {
                continue;
            }

            (int score, int mushrooms, int lives) before = Hud();
            CollectAlone(target);
            (int, int, int) expected = target.ItemType == CollectibleType.Danger ? (before.score, before.mushrooms, before.lives - 1)
                : (before.score + (target.ItemType == CollectibleType.Magic ? 5 : 1), before.mushrooms + 1, before.lives);
            Assert.Equal(expected, Hud());
            collected.Add(target.ItemType);
        }

        (int score, int mushrooms, int lives) end = Hud();
        // Lives start at 2, so the round ends after the second Mušmire, by which point all three
        // kinds are in the set.
        Assert.Equal(3, collected.Count);
        Assert.Equal(0, end.lives);
        Assert.Equal($"Dzīvības beidzās! Rezultāts: {end.score} punkti, savāktas sēnes: {end.mushrooms}.", Text("Ziņojums"));
        Assert.Equal(AfterRoundButtons, Buttons().Keys);
        Assert.False(MusicPlaying());

        // After the round, no remaining mushroom may expire, and the hand must stay put although
        // the mouse moves.
        List<CollectibleItem> left = Mushrooms();
        Vector2 hand = Hand();
        Input.mousePosition = Vector3.zero;
        Wait(2f);
        Assert.Subset(new HashSet<CollectibleItem>(left), new HashSet<CollectibleItem>(Mushrooms()));
        Assert.Equal(hand, Hand());
    }

    [Fact]
    public void RoundEndsWhenTimeRunsOut()
    {
        Click("Sākt spēli");
        Input.mousePosition = new Vector3(0f, 1080f, 0f);
        Wait(59.5f);
        Assert.Equal("", Text("Ziņojums"));

        Wait(0.6f);
        (int score, int mushrooms, int lives) end = Hud();
        Assert.Equal($"Laiks beidzās! Rezultāts: {end.score} punkti, savāktas sēnes: {end.mushrooms}.", Text("Ziņojums"));
        Assert.Equal("Laiks: 0", Text("Laiks"));
        Assert.False(MusicPlaying());
    }

    [Fact]
    public void EndButtonEndsRoundAndClickBesideItChangesNothing()
    {
        Click("Sākt spēli");
        Wait(1f);
        // A click at (1500, 42) beside the end button must leave the round running.
        Click(new Vector2(1500f, 42f));
        Assert.Equal(new[] { "Beigt spēli" }, Buttons().Keys);
        Assert.Equal("", Text("Ziņojums"));

        Click("Beigt spēli");
        (int score, int mushrooms, int lives) end = Hud();
        Assert.Equal($"Spēle pārtraukta! Rezultāts: {end.score} punkti, savāktas sēnes: {end.mushrooms}.", Text("Ziņojums"));
        Assert.Equal(AfterRoundButtons, Buttons().Keys);
        Assert.False(MusicPlaying());
        // The timer must stay frozen once the round is ended.
        string timeLeft = Text("Laiks");
        Wait(2f);
        Assert.Equal(timeLeft, Text("Laiks"));
    }

    [Fact]
    public void PlayAgainStartsFreshRound()
    {
        Click("Sākt spēli");
        // Waits until a Common or Magic mushroom is on the field, with 30 s of game time as a cap.
        while (!Mushrooms().Any(m => m.ItemType != CollectibleType.Danger) && Time.time < 30f)
        {
            Wait(1f / 60f);
        }

        CollectAlone(Mushrooms().First(m => m.ItemType != CollectibleType.Danger));
        Wait(2f);
        Assert.NotEqual((0, 0, 2), Hud());
        Click("Beigt spēli");
        // Mushrooms left on the field here make the later Assert.Empty show that "Spēlēt vēlreiz"
        // clears them.
        Assert.NotEmpty(Mushrooms());

        Click("Spēlēt vēlreiz");
        Assert.Equal((0, 0, 2), Hud());
        Assert.Equal("Laiks: 60", Text("Laiks"));
        Assert.Empty(Mushrooms());
        Assert.Equal(Vector2.zero, Hand());
        Assert.True(MusicPlaying());
        Assert.Equal(new[] { "Beigt spēli" }, Buttons().Keys);
        Wait(1.5f);
        Assert.Equal("Laiks: 59", Text("Laiks"));
    }

    [Fact]
    public void ExitQuitsAndTheProgramEnds()
    {
        // Through the example itself: start, end the round, click beside the buttons, then "Iziet".
        SceneRunner.Reset();
        // "jump" is not one of the listed commands; the help line is checked in the output below.
        StringReader input = new StringReader("jump 1 2\nclick 960 346\nclick 1802 42\nclick 960 600\nclick 1085 58\nwait 1\n");
        StringWriter output = new StringWriter();
        Console.SetIn(input);
        Console.SetOut(output);

        Program.Main();

        Assert.True(Application.quitCalled);
        // The last line must still be unread, so Main has to return after the quitting click
        // without reading further input.
        Assert.Equal("wait 1", input.ReadLine());
        Assert.Contains("Commands: move X Y | click X Y | wait S", output.ToString());
    }

    // The other mushrooms go first, so that the hand touches only this one on its way.
    private static void CollectAlone(CollectibleItem target)
    {
        foreach (CollectibleItem other in Mushrooms().Where(m => m != target))
        {
            UnityEngine.Object.Destroy(other.gameObject);
        }

        // One frame lets the destroys take effect before the hand moves.
        Wait(1f / 60f);
        // The hand then gets up to 60 frames to reach the target, and the loop stops early once
        // the target is gone.
        Input.mousePosition = Camera.main.WorldToScreenPoint(target.transform.position);
        for (int frame = 0; frame < 60 && target != null; frame++)
        {
            Wait(1f / 60f);
        }

        // Fails if the hand did not reach the target within those frames.
        Assert.True(target == null);
    }

    private static void Wait(float seconds)
    {
        // The frame count is seconds × targetFrameRate, rounded: at 60 fps, 1/60 s is one frame
        // and 1.5 s is 90 frames.
        for (int frame = 0; frame < Math.Round(seconds * Application.targetFrameRate); frame++)
        {
            SceneRunner.Frame(1f / Application.targetFrameRate);
        }
    }

    private static void Click(Vector2 screenPoint)
    {
        Input.mousePosition = screenPoint;
        SceneRunner.Frame(1f / Application.targetFrameRate, true);
    }

    private static void Click(string label)
    {
        // The dictionary indexer throws KeyNotFoundException if no active button has this label.
        Click(Buttons()[label]);
    }

    // The active buttons by label, with the screen point of their centre.
    private static Dictionary<string, Vector2> Buttons()
    {
        // The key is the text of the button's first Text child, so ToDictionary throws if two
        // active buttons share a label; the value is the centre of its screenRect.
        return SceneRunner.Objects
            .Where(o => o.activeInHierarchy && o.GetComponent<Button>() != null)
            .ToDictionary(o => o.GetComponent<Button>().GetComponentInChildren<Text>().text, o => o.GetComponent<RectTransform>().screenRect.center);
    }

    private static GameObject Live(string name)
    {
        // Searches all objects, active or not; First throws if none has this name.
        return SceneRunner.Objects.First(o => o.name == name);
    }

    private static string Text(string name)
    {
        return Live(name).GetComponent<Text>().text;
    }

    private static int Number(string name)
    {
        // Takes the second space-separated word, so a text such as "Laiks: 60" gives 60; int.Parse
        // throws if that word is not a number.
        return int.Parse(Text(name).Split(' ')[1]);
    }

    private static (int score, int mushrooms, int lives) Hud()
    {
        return (Number("Punkti"), Number("Sēnes"), Number("Dzīvības"));
    }

    private static Vector2 Hand()
    {
        // Converting to Vector2 drops z.
        return Live("Roka ar nazi").transform.position;
    }

    private static bool MusicPlaying()
    {
        return Live("Trippy fona mūzika").GetComponent<AudioSource>().isPlaying;
    }

    private static List<CollectibleItem> Mushrooms()
    {
        // Every object carrying a CollectibleItem, in scene order.
        return SceneRunner.Objects.Select(o => o.GetComponent<CollectibleItem>()).Where(m => m != null).ToList();
    }
}
