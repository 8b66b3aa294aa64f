// The Unity player's part: a fresh start of the game with its data folder, the frame loop, and the
// commands of the example, each turned into frames, touches, keys, clicks or typing.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Player
{
    /// <summary>
    /// Every tap and swipe begins at this point; the later phases of a swipe move only along x from
    /// it.
    /// </summary>
    static readonly Vector2 ScreenCentre = new Vector2(540, 960);

    /// <summary>
    /// Scenes.Register has to run before LoadScene, because it is what hands the builder for
    /// "Loading" to StandIn.RegisterScene.
    /// </summary>
    public Player(string dataPath, TextWriter output = null)
    {
        StandIn.Boot(dataPath, typeof(GameManager).Assembly, typeof(GoogleMobileAds.Api.MobileAds).Assembly,
            typeof(GooglePlayGames.PlayGamesPlatform).Assembly, typeof(UnityEngine.Purchasing.UnityPurchasing).Assembly,
            typeof(Assets.SimpleAndroidNotifications.NotificationManager).Assembly);
        // A null writer falls back to the console, so Program can pass none.
        StandIn.Out = output ?? Console.Out;
        Scenes.Register();
        StandIn.LoadScene("Loading");
    }

    public void Run(string line)
    {
        // The split keeps at most three words, so the typed text keeps its spaces: "type Canvas/x
        // hello world" gives words[2] = "hello world". A blank line leaves no words, and
        // FirstOrDefault then gives null.
        string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case null: break;
            // The invariant culture makes "0.5" read the same under any system locale.
            case "wait": Wait(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture)); break;
            // Two frames: Began at the centre, then Ended, moved by the optional second word; "tap
            // 50" ends at (590, 960).
            case "tap": Touch(ScreenCentre, TouchPhase.Began, TouchPhase.Ended); break;
            // Three frames; "swipe 200" gives Began at (540, 960), then Moved and Ended at (740,
            // 960).
            case "swipe": Touch(ScreenCentre, TouchPhase.Began, TouchPhase.Moved, TouchPhase.Ended); break;
            // The word must match a KeyCode member name exactly, such as "Escape".
            case "key": Frame(() => Input.KeysDown.Add(Enum.Parse<KeyCode>(words[1]))); break;
            case "click": Click(words[1]); break;
            case "type": Type(words[1], words.Length > 2 ? words[2] : ""); break;
            case "show": Show(); break;
            case "pause": StandIn.Pause(true); break;
            case "resume": StandIn.Pause(false); break;
            case "quit": Frame(Application.Quit); break;
            default: StandIn.Out.WriteLine("unknown command: " + line); break;
        }

        // It reads the optional x offset from the captured words, and 0 when there is none.
        void Touch(Vector2 at, params TouchPhase[] phases)
        {
            float dx = words.Length > 1 ? float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture) : 0;
            foreach (TouchPhase phase in phases)
            {
                Vector2 position = phase == TouchPhase.Began ? at : new Vector2(at.x + dx, at.y);
                // Each phase is its own frame, and each lambda gets that iteration's position and
                // phase.
                Frame(() => Input.Touches.Add(new UnityEngine.Touch { position = position, phase = phase }));
            }
        }
    }

    void Wait(float seconds)
    {
        // The frame count is seconds divided by FrameTime, rounded; with a frame time of 0.02,
        // "wait 0.5" steps 25 frames. Zero or negative waits step none, and the loop stops early
        // once the game has quit.
        for (int i = (int)Math.Round(seconds / StandIn.FrameTime); i > 0 && !StandIn.HasQuit; i--) StandIn.Step();
    }

    // What the player does comes in one frame and is gone in the next.
    void Frame(Action input)
    {
        // Once the game has quit, input neither runs nor advances time.
        if (StandIn.HasQuit) return;
        StandIn.Guard(input);
        // The input is added before the step, so that frame is the one that sees it.
        StandIn.Step();
        Input.Touches.Clear();
        Input.KeysDown.Clear();
    }

    // The tuning panel is drawn under Canvas, so it is seen only while Canvas is hidden.
    static bool Visible(GameObject target) =>
        target != null && target.activeInHierarchy && !(Root(target).name == "Modify" && GameObject.Find("Canvas") != null);

    /// <summary>
    /// It climbs to the topmost transform, which Visible uses to tell whether the target belongs to
    /// the "Modify" panel.
    /// </summary>
    static Transform Root(GameObject target)
    {
        Transform root = target.transform;
        while (root.parent != null) root = root.parent;
        return root;
    }

    /// <summary>
    /// GameObject.Find gives null for a missing path, and Visible turns that into false. Only a
    /// control that is present, visible and interactable is returned; each other case prints why
    /// and returns null.
    /// </summary>
    static T Control<T>(string path) where T : Selectable
    {
        GameObject target = GameObject.Find(path);
        T control = Visible(target) ? target.GetComponent<T>() : null;
        if (control == null) StandIn.Out.WriteLine("no " + typeof(T).Name + " on the screen at " + path);
        else if (!control.interactable) StandIn.Out.WriteLine(path + " is not interactable");
        return control != null && control.interactable ? control : null;
    }

    void Click(string path)
    {
        Button button = Control<Button>(path);
        // When there is no usable button, no frame is stepped at all.
        if (button != null) Frame(button.onClick.Invoke);
    }

    void Type(string path, string text)
    {
        InputField field = Control<InputField>(path);
        if (field != null) Frame(() =>
        {
            field.text = text;
            // onEndEdit gets the same text, as finishing an edit would, and that is what the
            // tuning panel's fields listen on.
            field.onEndEdit.Invoke(text);
        });
    }

    public void Show()
    {
        StandIn.Out.WriteLine("--- screen");
        // The roots are copied to a list first; each path starts at the root's name, so a printed
        // path can be given back to click or type.
        foreach (GameObject root in StandIn.Roots().ToList()) Show(root.transform, root.name);
        StandIn.Out.WriteLine("sounds: " + string.Join(", ", AudioSource.Played));
        // Clearing the list means each listing shows only the sounds played since the one before.
        AudioSource.Played.Clear();
        StandIn.Out.WriteLine("---");
    }

    static void Show(Transform target, string path)
    {
        // A hidden object's whole subtree is skipped, and its children are not visited.
        if (!Visible(target.gameObject)) return;
        // A UI Text is preferred over a TextMesh, and newlines become spaces so each entry stays
        // on one line.
        string text = target.GetComponent<Text>()?.text ?? target.GetComponent<TextMesh>()?.text;
        if (text != null) StandIn.Out.WriteLine(path + ": " + text.Replace("\n", " "));
        InputField field = target.GetComponent<InputField>();
        if (field != null) StandIn.Out.WriteLine(path + " = " + field.text + (field.interactable ? "" : " (disabled)"));
        Button button = target.GetComponent<Button>();
        if (button != null) StandIn.Out.WriteLine("[button] " + path + (button.interactable ? "" : " (not interactable)"));
        foreach (Transform child in target) Show(child, path + "/" + child.name);
    }
}
