// The start: does the engine's part for this game and no more. It builds the scene (GameScene),
// loads it, runs frames at 60 a second, takes the player's input as typed commands, one a line,
// and prints what the screen shows after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using EasyMobile;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Game {
    const float FRAME = 1f / 60;
    const string HELP = "commands: press X, move X, release, click NAME, wait SECONDS, consent on|off on|off, ad watch|skip|close, pause, resume, quit";

    /// <summary>Loads the scene and runs its first half second; prefsPath, when given, holds the saved data.</summary>
    public Game(string prefsPath = null) {
        if (prefsPath != null) PlayerPrefs.path = prefsPath;
        // The default consent dialog's toggles, as the SDK's settings hold them: Facebook, then ads.
        Privacy.GetDefaultConsentDialog().toggleIds = new[] { "TG625511296", "TG511354880" };
        SceneManager.AddScene(GameScene.NAME, GameScene.Build);
        SceneManager.LoadScene(GameScene.NAME);
        Wait(0.5f);
    }

    public static void Main() {
        Game game = new Game();
        Console.WriteLine(HELP);
        Console.WriteLine(game.Screen());
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit") {
            Console.WriteLine(game.Do(line));
        }
    }

    static void Wait(float seconds) {
        for (int i = 0; i < Math.Round(seconds / FRAME); i++) Engine.Frame(FRAME);
    }

    /// <summary>A point X pixels across the screen, halfway up.</summary>
    static Vector3 Point(float x) => new Vector3(x, UnityEngine.Screen.height / 2f, 0);

    static bool? OnOff(string word) => word == "on" ? true : word == "off" ? false : null;

    /// <summary>Runs one command and answers with the screen, or with one line when it can't be read.</summary>
    public string Do(string line) {
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = w.Length > 0 ? w[0] : "";
        float n = 0;
        bool number = w.Length == 2 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out n) && n >= 0;
        switch (command) {
            case "press" when number:
                Input.SetMouseButton(true, Point(n));
                Engine.Frame(FRAME);
                break;
            case "move" when number:
                // The finger glides there over 0.1 s.
                float from = Input.mousePosition.x;
                for (int i = 1; i <= 6; i++) {
                    Input.mousePosition = Point(from + (n - from) * i / 6);
                    Engine.Frame(FRAME);
                }
                break;
            case "release" when w.Length == 1:
                Input.SetMouseButton(false, Input.mousePosition);
                Engine.Frame(FRAME);
                break;
            case "click" when w.Length == 2:
                if (!Click(w[1])) return "nothing to click named " + w[1];
                break;
            case "wait" when number:
                Wait(n);
                break;
            case "consent" when w.Length == 3 && OnOff(w[1]) != null && OnOff(w[2]) != null:
                if (!Privacy.GetDefaultConsentDialog().Complete(OnOff(w[1]).Value, OnOff(w[2]).Value)) return "no consent dialog is shown";
                Engine.Frame(FRAME);
                break;
            case "ad" when w.Length == 2 && (w[1] == "watch" || w[1] == "skip"):
                if (!Advertising.EndRewardedAd(w[1] == "watch")) return "no rewarded ad is shown";
                Engine.Frame(FRAME);
                break;
            case "ad" when w.Length == 2 && w[1] == "close":
                if (!Advertising.CloseInterstitial()) return "no interstitial is shown";
                Engine.Frame(FRAME);
                break;
            case "pause" when w.Length == 1:
                Engine.Pause(true);
                break;
            case "resume" when w.Length == 1:
                Engine.Pause(false);
                Engine.Frame(FRAME);
                break;
            default:
                return "can't read \"" + line.Trim() + "\"; " + HELP;
        }
        return Screen();
    }

    /// <summary>A button's click or a toggle's flip, when a player could reach it.</summary>
    static bool Click(string name) {
        GameObject go = GameObject.Find(name);
        Selectable s = go ? go.GetComponent<Selectable>() : null;
        if (s == null || !s.interactable) return false;
        // Its canvas when off, or a group that is not interactable, takes no clicks.
        for (Transform t = go.transform; t != null; t = t.parent) {
            Canvas c = t.GetComponent<Canvas>();
            CanvasGroup g = t.GetComponent<CanvasGroup>();
            if ((c != null && !c.enabled) || (g != null && !g.interactable)) return false;
            if (c != null) break;
        }
        // The finger goes down for a frame; as it lifts, the button takes the tap before the scripts' Update.
        Input.SetMouseButton(true, Input.mousePosition);
        Engine.Frame(FRAME);
        Input.SetMouseButton(false, Input.mousePosition);
        if (s is Toggle toggle) toggle.isOn = !toggle.isOn;
        else ((Button)s).onClick.Invoke();
        Engine.Frame(FRAME);
        return true;
    }

    static bool Shown(Transform t) {
        for (; t != null; t = t.parent) {
            CanvasGroup g = t.GetComponent<CanvasGroup>();
            if (!t.gameObject.activeInHierarchy || (g != null && g.alpha <= 0)) return false;
        }
        return true;
    }

    /// <summary>The shown canvases with their texts, the balloon, and what lies ahead of it.</summary>
    public string Screen() {
        List<string> lines = new List<string>();
        foreach (Canvas canvas in UnityEngine.Object.FindObjectsOfType<Canvas>().Where(c => c.enabled && Shown(c.transform))) {
            IEnumerable<string> parts = canvas.GetComponentsInChildren<Text>().Where(t => Shown(t.transform))
                .Select(t => t.gameObject.name + ": " + t.text)
                .Concat(canvas.GetComponentsInChildren<Slider>().Select(s => s.gameObject.name + ": " + s.value.ToString("0.00", CultureInfo.InvariantCulture)))
                .Concat(canvas.GetComponentsInChildren<NewBalloonBadgeScript>().Where(b => b.GetComponent<Image>().enabled).Select(b => "badge: NEW"));
            if (parts.Any()) lines.Add("[" + canvas.gameObject.name + "] " + string.Join(" | ", parts));
        }
        GameObject balloon = GameObject.Find("balloon");
        BalloonData bd = balloon.GetComponent<BalloonData>();
        Vector3 p = balloon.transform.position;
        string state = bd.won ? "won" : !bd.alive ? "popped" : bd.pressed ? "held" : "released";
        lines.Add(string.Format(CultureInfo.InvariantCulture, "balloon: height {0:0.0}, x {1:0.0}, size {2:0.000}, {3}{4}{5}{6}, look {7}", p.y, p.x,
            balloon.transform.localScale.x, state, bd.smallWarning ? ", too small" : "",
            balloon.transform.Find("smoke").GetComponent<ParticleSystem>().isPlaying ? ", smoke" : "",
            GameData.getInstance().inPowerup ? ", POWER-UP" : "", balloon.transform.Find("balloon_model").GetComponent<MeshRenderer>().material?.name));
        GameObject copy = GameObject.Find("balloon(Clone)");
        if (copy) lines.Add(string.Format(CultureInfo.InvariantCulture, "falling balloon: height {0:0.0}", copy.transform.position.y));
        IEnumerable<string> ahead = UnityEngine.Object.FindObjectsOfType<Collider>().Where(c => c.enabled && c.transform.position.y > p.y)
            .OrderBy(c => c.transform.position.y).Take(3)
            .Select(c => string.Format(CultureInfo.InvariantCulture, "{0} at x {1:0}, height {2:0}",
                (c.transform.parent ?? c.transform).gameObject.name.Replace("(Clone)", ""), c.transform.position.x, c.transform.position.y));
        lines.Add("ahead: " + string.Join("; ", ahead));
        return string.Join(Environment.NewLine, lines);
    }
}
