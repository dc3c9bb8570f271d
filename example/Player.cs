// The Unity player's part: the build order, the boot, and the typed commands.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Player
{
    /// <summary>
    /// Scene names in build order: the three screens, then st1 to st15 from Range(1, 15), then six
    /// more screens, 24 names in all. Scenes.Build matches the screen names and treats any other
    /// name as a stage, reading its number from the third character on.
    /// </summary>
    public static readonly string[] BuildOrder =
        new[] { "OP", "Title", "StageSelect" }
        .Concat(Enumerable.Range(1, 15).Select(i => "st" + i))
        .Concat(new[] { "Ending", "BadEnd", "TrueEnd", "Result", "Collection", "AllClear" }).ToArray();

    /// <summary>A tap is followed by this much play, as a player's taps are apart.</summary>
    const float Settle = 0.25f;

    /// <summary>Boots into a scene; with no prefs file the store in memory is kept as it is.</summary>
    public static void Boot(string scene, string prefsFile)
    {
        // Engine.Reset runs before anything else here, so the prefs path, scene list and scene
        // builder are all assigned after it.
        Engine.Reset();
        if (prefsFile != null) PlayerPrefs.FilePath = prefsFile;
        Engine.Scenes = BuildOrder;
        Engine.SceneBuilder = Scenes.Build;
        // The ad manager is created before the first scene loads and passed to DontDestroyOnLoad,
        // so it stays across every later Engine.Load.
        var ads = new GameObject("AdManager");
        ads.AddComponent<AdManager>();
        UnityEngine.Object.DontDestroyOnLoad(ads);
        // One Frame follows the load, so Boot returns with a frame already run in the new scene.
        Engine.Load(scene);
        Engine.Frame();
    }

    public static void Command(string line)
    {
        // Splitting on spaces with empty entries dropped means extra spaces are ignored. A blank
        // line gives no words and does nothing. Each command reads its arguments by index, so it
        // needs as many words as it reads.
        var w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        switch (w[0])
        {
            // A tap is a hold of zero seconds. If Point finds the object missing or off screen, it
            // returns null and Touch does nothing.
            case "tap": Touch(Point(w[1]), 0); break;
            case "tap2": Touch2(Point(w[1]), Point(w[2])); break;
            case "hold": Touch(Point(w[1]), F(w[2])); break;
            // The accelerometer vector is set and one frame runs. Nothing here resets it, so it
            // stays until the next tilt.
            case "tilt": Input.acceleration = new Vector3(F(w[1]), F(w[2]), F(w[3])); Engine.Frame(); break;
            // The text is taken from the trimmed line after its first four characters and trimmed
            // again, so inner spacing is kept: "type  a  b" gives "a  b".
            case "type": Type(line.Trim().Substring(4).Trim()); break;
            case "wait": Engine.Run(F(w[1])); break;
            // A fourth word becomes the one argument. With only three words, a method with no
            // parameters is looked up.
            case "send": Send(w[1], w[2], w.Length > 3 ? w[3] : null); break;
            case "pause": Engine.Broadcast("OnApplicationPause", true); Engine.Frame(); break;
            case "resume": Engine.Broadcast("OnApplicationPause", false); Engine.Frame(); break;
            case "show": View.Show(); break;
            default: Engine.Print("unknown command " + w[0]); break;
        }
    }

    /// <summary>
    /// Uses the invariant culture, so a dot is the decimal separator whatever the host's locale.
    /// </summary>
    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static Vector2? Point(string name)
    {
        var g = GameObject.Find(name);
        if (g == null || !View.OnScreen(g.transform.position))
        {
            Engine.Print(name + " is not on screen");
            return null;
        }
        var p = g.transform.position;
        // Only x and y are kept, each scaled by Camera.PixelsPerUnit. With a value of 100, an
        // object at (3.2, 4.8) would be tapped at (320, 480).
        return new Vector2(p.x * Camera.PixelsPerUnit, p.y * Camera.PixelsPerUnit);
    }

    static UnityEngine.Touch Finger(int id, Vector2 p, TouchPhase phase) =>
        new UnityEngine.Touch { fingerId = id, position = p, phase = phase };

    /// <summary>One finger down (the mouse button with it, as a phone gives Unity), held, then lifted.</summary>
    static void Touch(Vector2? at, float hold)
    {
        if (at == null) return;
        var p = at.Value;
        // The mouse moves and presses together with finger 0, so scripts that read either input
        // see the press. The button is down for the Began frame only.
        Input.mousePosition = p;
        Input.mouseButtonDown = true;
        Input.touches = new[] { Finger(0, p, TouchPhase.Began) };
        Engine.Frame();
        Input.mouseButtonDown = false;
        // The number of Stationary frames is hold divided by FrameStep, rounded. A 1-second hold
        // with a step of 0.02 gives 50. A tap's hold of 0 gives none, so Began and Ended fall on
        // consecutive frames.
        for (int n = (int)Math.Round(hold / Engine.FrameStep); n > 0; n--)
        {
            Input.touches = new[] { Finger(0, p, TouchPhase.Stationary) };
            Engine.Frame();
        }
        Input.touches = new[] { Finger(0, p, TouchPhase.Ended) };
        Engine.Frame();
        // Touches are cleared after the Ended frame so the lift is seen once. Settle then runs
        // before the next command.
        Input.touches = new UnityEngine.Touch[0];
        Engine.Run(Settle);
    }

    static void Touch2(Vector2? a, Vector2? b)
    {
        // Both points must resolve, or nothing is pressed. The mouse follows only the first
        // finger.
        if (a == null || b == null) return;
        Input.mousePosition = a.Value;
        Input.mouseButtonDown = true;
        Input.touches = new[] { Finger(0, a.Value, TouchPhase.Began), Finger(1, b.Value, TouchPhase.Began) };
        Engine.Frame();
        Input.mouseButtonDown = false;
        // There is no hold: both fingers begin in one frame and end in the next.
        Input.touches = new[] { Finger(0, a.Value, TouchPhase.Ended), Finger(1, b.Value, TouchPhase.Ended) };
        Engine.Frame();
        Input.touches = new UnityEngine.Touch[0];
        Engine.Run(Settle);
    }

    static void Type(string text)
    {
        // The first active object in Engine.Objects order that has a UIInput gets the text. Any
        // other active field is left alone.
        var input = Engine.Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<UIInput>()).FirstOrDefault(i => i != null);
        if (input == null) { Engine.Print("no input field is on screen"); return; }
        input.value = text;
        Engine.Print("typed " + input.value);
        Engine.Frame();
    }

    /// <summary>The engine's SendMessage: every script on the object that has the method gets it.</summary>
    static void Send(string name, string method, string arg)
    {
        // An active object with the name is preferred. Only when none is active is an inactive one
        // used, so a message can still reach a hidden object.
        var g = Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy) ?? Engine.Objects.FirstOrDefault(o => o.name == name);
        if (g == null) { Engine.Print("no object " + name); return; }
        bool sent = false;
        foreach (var b in g.GetComponents<MonoBehaviour>())
        {
            // The method is matched by name and by parameter count: 1 if an argument was given,
            // otherwise 0.
            var m = Engine.FindMethod(b.GetType(), method, arg == null ? 0 : 1);
            if (m == null) continue;
            var args = arg == null ? new object[0]
                : new[] { Convert.ChangeType(arg, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
            Engine.Send(b, method, args);
            sent = true;
        }
        if (!sent) Engine.Print(name + " has no " + method);
        // The frame runs whether or not anything was sent.
        Engine.Frame();
    }
}
