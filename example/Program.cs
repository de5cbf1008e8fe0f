// The game's start: a console host that does Unity's part. It loads the scene (an object with GameBootstrap),
// runs frames in game time, takes the mouse from typed commands and prints what the screen holds.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    private const string Usage = "Commands: move X Y | click X Y | wait S (screen pixels of 1920x1080, origin bottom-left; S in seconds)";

    public static void Main()
    {
        // Invariant culture, so "0.5" parses the same on any system and times print with a point.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        new GameObject("Spēle").AddComponent<GameBootstrap>();
        PrintScreen();

        string line;
        // Ends at the end of input or once the game has called Application.Quit.
        while (!Application.quitCalled && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            float first = 0f;
            float second = 0f;
            // Both numbers must parse, so "move 10" or "click a b" falls through to the usage
            // line.
            bool hasPoint = words.Length == 3 && float.TryParse(words[1], out first) && float.TryParse(words[2], out second);
            if (hasPoint && (words[0] == "move" || words[0] == "click"))
            {
                Input.mousePosition = new Vector3(first, second, 0f);
                if (words[0] == "click")
                {
                    // A click is one frame with the left button down, e.g. 1/60 s at 60 frames a
                    // second; a move runs no frame.
                    SceneRunner.Frame(1f / Application.targetFrameRate, true);
                }
            }
            else if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], out first))
            {
                // Frames of 1/targetFrameRate seconds, rounded: "wait 1.5" at 60 runs 90 frames.
                // It stops early if the game quits.
                for (int frame = 0; frame < Math.Round(first * Application.targetFrameRate) && !Application.quitCalled; frame++)
                {
                    SceneRunner.Frame(1f / Application.targetFrameRate);
                }
            }
            else
            {
                Console.WriteLine(Usage);
                // A bad command prints no screen.
                continue;
            }

            PrintScreen();
        }
    }

    // Each active UI text, each active button with its label and the screen point of its centre,
    // and each active sprite object with its name and screen point.
    private static void PrintScreen()
    {
        Console.WriteLine($"--- {Time.time:0.00} s");
        foreach (GameObject gameObject in SceneRunner.Objects)
        {
            if (!gameObject.activeInHierarchy)
            {
                continue;
            }

            Text text = gameObject.GetComponent<Text>();
            if (text != null && text.text != "")
            {
                Console.WriteLine($"text: {text.text.Replace("\n", " | ")}");
            }

            Button button = gameObject.GetComponent<Button>();
            if (button != null)
            {
                Vector2 center = gameObject.GetComponent<RectTransform>().screenRect.center;
                Console.WriteLine($"button: {button.GetComponentInChildren<Text>().text} at {center.x:0} {center.y:0}");
            }

            if (gameObject.GetComponent<SpriteRenderer>() != null)
            {
                Vector3 point = Camera.main.WorldToScreenPoint(gameObject.transform.position);
                Console.WriteLine($"sprite: {gameObject.name} at {point.x:0} {point.y:0}");
            }
        }
    }
}
