// The host's part of the engine: registers the scenes, runs frames and turns typed commands into
// the touches, keys and app events that a phone would give the game.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Keeps state between commands: the two settings below and the set of objects a touch is under way
/// on, so a down in one command and an up in a later one pair up.
/// </summary>
public static class Host
{
    // Settings that point outside the game, from the environment.
    public static string adListAddress = "";
    /// <summary>
    /// A level text given on the command line wins over LEVEL_STRING; with neither, this stays
    /// null.
    /// </summary>
    public static string levelString;

    public static void Boot(string firstScene, string levelStr)
    {
        // Saves go under GAME_DATA when it is set, otherwise under a .parking-game folder in the
        // user's home.
        Application.persistentDataPath = Env("GAME_DATA", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".parking-game"));
        adListAddress = Env("AD_LIST_URL", "");
        levelString = levelStr ?? Environment.GetEnvironmentVariable("LEVEL_STRING");
        // INSTALLED_APPS is a comma-separated list with empty entries dropped, so "a,,b" adds a
        // and b.
        AndroidDevice.installedPackages.AddRange(Env("INSTALLED_APPS", "").Split(',', StringSplitOptions.RemoveEmptyEntries));
        // The seed is applied only when RANDOM_SEED parses as an int; otherwise Unity's random
        // state is left alone.
        if (int.TryParse(Env("RANDOM_SEED", ""), out int seed)) UnityEngine.Random.InitState(seed);
        // Fixed price texts keyed by product ID.
        StoreStandIn.prices[Purchaser.PRODUCT_V_1_0_SKIP_LEVEL_ADD_4] = "0.99 €";
        StoreStandIn.prices[Purchaser.PRODUCT_V_1_0_SKIP_LEVEL_ADD_10] = "1.99 €";
        StoreStandIn.prices[Purchaser.PRODUCT_V_1_0_SKIP_LEVEL_ADD_30] = "3.99 €";
        StoreStandIn.prices[Purchaser.PRODUCT_V_1_0_NO_ADS] = "1.99 €";
        StoreStandIn.prices[Purchaser.PRODUCT_V_1_0_UNLOCK_LEVEL_PACK_4] = "0.99 €";

        // Each scene name maps to the method that builds its objects, and the map is filled before
        // the first scene is loaded.
        SceneManager.sceneBuilders["Hads"] = HadsScene.Build;
        SceneManager.sceneBuilders["Home"] = HomeScene.Build;
        SceneManager.sceneBuilders["LevelManager"] = LevelManagerScene.Build;
        SceneManager.sceneBuilders["LoadingLevel"] = LoadingLevelScene.Build;
        SceneManager.sceneBuilders["Play"] = PlayScene.Build;
        SceneManager.sceneBuilders["LevelCreation"] = LevelCreationScene.Build;
        Engine.LoadScene(firstScene);
    }

    /// <summary>
    /// An unset variable gives the fallback, but a variable set to an empty string gives the empty
    /// string.
    /// </summary>
    private static string Env(string name, string fallback) => Environment.GetEnvironmentVariable(name) ?? fallback;

    // Runs one typed command; false once the game has quit.
    public static bool Execute(string line)
    {
        // Splitting drops empty words, so extra spaces do not matter; a blank line or one starting
        // with # returns at once and runs no frame.
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return true;
        try
        {
            switch (w[0])
            {
                case "wait":
                    // Seconds become a rounded count of frames: with a frame time of 0.02, wait
                    // 0.5 runs 25 frames. The loop stops early once the game asks to quit, and a
                    // negative or very small wait runs none.
                    for (int i = (int)Math.Round(float.Parse(w[1], CultureInfo.InvariantCulture) / Engine.frameTime); i > 0 && !Engine.quitRequested; i--) Engine.Frame();
                    break;
                case "click":
                    // Everything after the method name is one argument: click X M a b passes the
                    // string "a b", and click X M 4 passes the int 4.
                    Click(Find(w[1]), w[2], w.Length > 3 ? Arg(string.Join(" ", w.Skip(3))) : null);
                    break;
                case "down": case "up": case "enter": case "exit": case "begindrag": case "drag": case "enddrag":
                    // The numbers after the name are coordinates: two give the touch position, and
                    // four add a drag delta.
                    Pointer(w[0], Find(w[1]), w.Skip(2).Select(n => float.Parse(n, CultureInfo.InvariantCulture)).ToArray());
                    break;
                case "toggle":
                    Find(w[1]).GetComponent<Toggle>().isOn = w[2] == "on";
                    break;
                case "slide":
                    // A scrollbar only takes the value. A slider is first marked as touched,
                    // because Pointer refuses an up on an object no touch started on, and then
                    // gets a pointer-up so that its up handlers run.
                    if (Find(w[1]).GetComponent<Scrollbar>() is Scrollbar bar) { bar.value = float.Parse(w[2], CultureInfo.InvariantCulture); break; }
                    Find(w[1]).GetComponent<Slider>().value = float.Parse(w[2], CultureInfo.InvariantCulture);
                    touched.Add(Find(w[1]));
                    Pointer("up", Find(w[1]), new float[] { 0, 0 });
                    break;
                case "key":
                    // Key names match KeyCode ignoring case, and an unknown name throws an
                    // ArgumentException that gets reported. Two frames run here, and the trailing
                    // frame below is skipped for keys.
                    Input.PressKey(Enum.Parse<KeyCode>(w[1], true));
                    Engine.Frame();
                    Engine.Frame();
                    break;
                case "trigger": case "untrigger":
                    // Both names must resolve to objects with colliders; untrigger sends the exit
                    // message instead of the enter.
                    Trigger(w[0] == "trigger" ? "OnTriggerEnter" : "OnTriggerExit", Find(w[1]), Find(w[2]));
                    break;
                case "focus":
                    // "on" gives true and any other word gives false, both here and for pause.
                    Engine.SendToAll("OnApplicationFocus", w[1] == "on");
                    break;
                case "pause":
                    Engine.SendToAll("OnApplicationPause", w[1] == "on");
                    break;
                case "look":
                    // With no name, every root's tree is printed; the roots are copied first so
                    // the listing is taken from a fixed snapshot.
                    if (w.Length > 1) LookInto(Find(w[1]));
                    else foreach (GameObject root in Engine.roots.ToArray()) Look(root, 0);
                    break;
                case "quit":
                    // Returns before the trailing frame, which ends the read loop in Program.
                    return false;
                default:
                    Console.WriteLine("[host] unknown command: " + w[0]);
                    break;
            }
            // A touch, a key or an app event takes its frame, as on a phone.
            if (w[0] != "wait" && w[0] != "look" && w[0] != "key") Engine.Frame();
        }
        catch (Exception e) when (e is HostException || e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
        {
            // Only these exception kinds are caught and printed; any other escapes Execute. A
            // failing command also skips its trailing frame. Too few words, as in a bare click,
            // raise IndexOutOfRangeException and print "missing argument".
            Console.WriteLine("[host] " + (e is IndexOutOfRangeException ? "missing argument" : e.Message));
        }
        // Also false when the game asked to quit during this command.
        return !Engine.quitRequested;
    }

    /// <summary>
    /// Marks the host's own failures so the catch filter prints their message.
    /// </summary>
    private class HostException : Exception
    {
        public HostException(string message) : base(message) { }
    }

    private static object Arg(string text)
    {
        // Int is tried before float, so "4" becomes an int, "2.5" a float, and anything else stays
        // a string. That type is what Calls receives when buttons are matched.
        if (int.TryParse(text, out int i)) return i;
        if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) return f;
        return text;
    }

    // Finds an object by name or path ("Parent/Child"), an active one first.
    public static GameObject Find(string name)
    {
        // PathOf gives "/Root/Parent/Child", so "Parent/Child" matches through the "/" suffix and
        // a plain name matches either way.
        var all = Engine.AllObjects().Where(g => g.name == name || PathOf(g).EndsWith("/" + name)).ToList();
        // Among the matches, the first active one in Engine.AllObjects order wins, then the first
        // inactive one; no match throws a HostException.
        return all.FirstOrDefault(g => g.activeInHierarchy) ?? all.FirstOrDefault() ?? throw new HostException("no object " + name);
    }

    /// <summary>
    /// Recurses up to the root and puts "/" before each level's name.
    /// </summary>
    private static string PathOf(GameObject g) => (g.transform.parent == null ? "" : PathOf(g.transform.parent.gameObject)) + "/" + g.name;

    // A press on an active button on screen that calls the object's method, unless something drawn over it takes the touch.
    private static void Click(GameObject target, string method, object arg)
    {
        // Only enabled buttons on active objects count, and the first whose persistent onClick
        // entries match the target, method and argument is taken.
        Button button = Engine.AllObjects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Button>())
            .FirstOrDefault(b => b != null && b.enabled && b.onClick.Calls(target, method, arg))
            ?? throw new HostException("no button on screen calls " + target.name + " " + method + (arg == null ? "" : " " + arg));
        // The hit test is made at the button's own position. A top object that is the button or
        // one of its children lets the click through; anything else, such as an open panel, takes
        // it.
        GameObject top = TopmostTouchable(button.transform.position);
        if (top != null && !top.transform.IsChildOf(button.transform))
        {
            Console.WriteLine("[host] the touch lands on " + top.name);
            return;
        }
        button.onClick.Invoke();
    }

    // A touch starts (down, enter, begindrag) on what lies under the point; the rest of it (drag,
    // up, exit, enddrag) goes to what it started on.
    private static readonly HashSet<GameObject> touched = new HashSet<GameObject>();

    /// <summary>
    /// The point is in screen pixels. For the starting kinds, a touchable image drawn over the
    /// target takes the touch instead.
    /// </summary>
    private static void Pointer(string kind, GameObject target, float[] p)
    {
        var data = new PointerEventData(null) { position = new Vector2(p[0], p[1]) };
        if (kind == "down" || kind == "enter" || kind == "begindrag")
        {
            GameObject top = TopmostTouchable(data.position);
            if (top != null && !top.transform.IsChildOf(target.transform))
            {
                Console.WriteLine("[host] the touch lands on " + top.name);
                target = top;
            }
            else if (target.transform is RectTransform rt && !Hit(rt, data.position))
            {
                // Reached only when nothing foreign covers the point and the target's rect misses
                // it; targets without a RectTransform skip this test.
                throw new HostException("the touch misses " + target.name);
            }
            // One set serves every kind, so any ending kind on an object clears a touch started by
            // any starting kind on it.
            touched.Add(target);
        }
        else if (!touched.Contains(target))
        {
            // A drag, up, exit or enddrag with no earlier start on the same object is refused.
            throw new HostException(target.name + " is not being touched");
        }
        if (kind == "up" || kind == "exit" || kind == "enddrag") touched.Remove(target);
        // Four numbers add a delta: drag X 100 200 5 0 moves by (5, 0).
        if (p.Length > 3) data.delta = new Vector2(p[2], p[3]);
        // The mouse button is released before the up handlers run.
        if (kind == "up") Input.ReleaseMouseButton();
        // Only the target's own active, enabled components hear the event; parents are not
        // searched.
        foreach (MonoBehaviour mb in target.GetComponents<MonoBehaviour>().Where(m => m.isActiveAndEnabled))
        {
            switch (kind)
            {
                case "down": (mb as IPointerDownHandler)?.OnPointerDown(data); break;
                case "up": (mb as IPointerUpHandler)?.OnPointerUp(data); break;
                case "enter": (mb as IPointerEnterHandler)?.OnPointerEnter(data); break;
                case "exit": (mb as IPointerExitHandler)?.OnPointerExit(data); break;
                case "begindrag": (mb as IBeginDragHandler)?.OnBeginDrag(data); break;
                case "drag": (mb as IDragHandler)?.OnDrag(data); break;
                case "enddrag": (mb as IEndDragHandler)?.OnEndDrag(data); break;
            }
        }
    }

    // As the event system does it: the last drawn active image that catches touches under the point.
    private static GameObject TopmostTouchable(Vector2 point)
    {
        // Objects later in Engine.AllObjects order count as drawn later, so the last match is on
        // top. Disabled images, inactive objects and images with raycastTarget off are passed
        // over.
        return Engine.AllObjects().LastOrDefault(g => g.activeInHierarchy && g.transform is RectTransform rt
            && g.GetComponent<Image>() is Image i && i.enabled && i.raycastTarget && Hit(rt, point));
    }

    /// <summary>
    /// Moves the screen point into the rect's local space and tests it against the rect; a point at
    /// the object's own position maps to (0, 0).
    /// </summary>
    private static bool Hit(RectTransform rt, Vector2 point) => rt.rect.Contains(rt.InverseTransformPoint(point));

    // Both sides of a trigger contact hear of it, and so does the body each collider belongs to.
    private static void Trigger(string message, GameObject a, GameObject b)
    {
        // Each side needs a collider on the named object itself.
        Collider ca = a.GetComponent<Collider>() ?? throw new HostException(a.name + " has no collider");
        Collider cb = b.GetComponent<Collider>() ?? throw new HostException(b.name + " has no collider");
        // The pair runs both ways, so each side gets the other's collider as its argument.
        foreach (var (self, other) in new[] { (ca, cb), (cb, ca) })
        {
            Rigidbody body = self.attachedRigidbody;
            // When the collider sits on its rigidbody's object, Distinct keeps that object from
            // hearing the message twice. Without a rigidbody, only the collider's object hears it.
            foreach (GameObject g in new[] { self.gameObject, body?.gameObject }.Where(g => g != null).Distinct())
            {
                foreach (MonoBehaviour mb in g.GetComponents<MonoBehaviour>().Where(m => m.isActiveAndEnabled))
                {
                    // The handler is looked up by name, public or not, and a component without one
                    // is skipped.
                    MethodInfo m = mb.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    // An exception in a handler is unwrapped and logged, so the remaining handlers
                    // still run.
                    try { m?.Invoke(mb, new object[] { other }); }
                    catch (TargetInvocationException e) { Engine.LogException(e.InnerException); }
                }
            }
        }
    }

    // The screen: every active object, with its text and image.
    private static void Look(GameObject go, int depth)
    {
        // An object switched off itself hides its whole subtree.
        if (!go.activeSelf) return;
        // Newlines are escaped so that each object stays on one output line.
        string text = go.GetComponent<Text>() is Text t ? " \"" + t.text.Replace("\n", "\\n") + "\"" : "";
        string image = go.GetComponent<Image>() is Image i && i.sprite != null ? " [" + i.sprite.name + "]" : "";
        // Renderers add the pixel size of their main texture.
        if (go.GetComponent<Renderer>()?.sharedMaterial.mainTexture is Texture picture) image += " [" + picture.width + "x" + picture.height + "]";
        Console.WriteLine(new string(' ', depth * 2) + go.name + text + image);
        foreach (Transform child in go.transform) Look(child.gameObject, depth + 1);
    }

    private static void LookInto(GameObject go)
    {
        // Position and rotation are world values.
        Console.WriteLine(go.name + (go.activeInHierarchy ? "" : " (inactive)") + " tag " + go.tag + " at " + go.transform.position + " rot " + go.transform.eulerAngles);
        foreach (Component c in go.GetComponents<Component>())
        {
            // Public fields include inherited ones. Properties are limited to those declared by
            // the component's own type that are readable and take no index.
            var values = c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)
                .Select(f => f.Name + "=" + Show(f.GetValue(c)))
                .Concat(c.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)
                    .Where(p => p.GetIndexParameters().Length == 0 && p.CanRead)
                    .Select(p => p.Name + "=" + Show(p.GetValue(c))));
            Console.WriteLine("  " + c.GetType().Name + ": " + string.Join(", ", values));
        }
    }

    /// <summary>
    /// Unity objects compare to null through their own equality, so destroyed ones print as null.
    /// Collections, arrays included, print only their count, e.g. [5]. Other values use the
    /// invariant culture.
    /// </summary>
    private static string Show(object v) => v switch
    {
        null => "null",
        UnityEngine.Object o => o == null ? "null" : o.name,
        string s => "\"" + s + "\"",
        System.Collections.ICollection c => "[" + c.Count + "]",
        _ => Convert.ToString(v, CultureInfo.InvariantCulture),
    };
}
