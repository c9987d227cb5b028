// Helpers that the scene builders share: plain objects, UI rectangles on an overlay canvas (positions
// in screen pixels), blank placeholder art and silent clips named as the game plays them.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Build
{
    public static GameObject Obj(string name, Transform parent = null, string tag = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        if (tag != null) go.tag = tag;
        go.SetActive(active);
        return go;
    }

    public static GameObject Obj(string name, Transform parent, Vector3 localPosition, string tag = null, bool active = true)
    {
        GameObject go = Obj(name, parent, tag, active);
        go.transform.localPosition = localPosition;
        return go;
    }

    // A full-screen overlay canvas: its centre sits at the screen's centre.
    public static GameObject Canvas(string name = "Canvas")
    {
        GameObject go = Ui(name, null, Screen.width / 2f, Screen.height / 2f, Screen.width, Screen.height);
        go.AddComponent<CanvasScaler>();
        return go;
    }

    public static GameObject Ui(string name, Transform parent, float x = 0, float y = 0, float width = 100, float height = 100, bool active = true)
    {
        var go = new GameObject(name, typeof(RectTransform));
        var rt = (RectTransform)go.transform;
        if (parent != null) rt.SetParent(parent, false);
        rt.localPosition = new Vector3(x, y, 0);
        rt.sizeDelta = new Vector2(width, height);
        go.SetActive(active);
        return go;
    }

    // Placeholder art; it catches touches (covers what lies below) only when told to.
    public static Image Image(string name, Transform parent, float x = 0, float y = 0, float width = 100, float height = 100, bool active = true)
    {
        Image image = Ui(name, parent, x, y, width, height, active).AddComponent<Image>();
        image.sprite = Sprite(name);
        image.raycastTarget = false;
        return image;
    }

    // A button on screen: a touch-catching image whose click calls the target's method (with arg).
    public static Button Button(string name, Transform parent, float x, float y, Object target, string method, object arg = null, bool active = true)
    {
        Image image = Image(name, parent, x, y, 240, 120, active);
        image.raycastTarget = true;
        Button button = image.gameObject.AddComponent<Button>();
        On(button.onClick, target, method, arg);
        return button;
    }

    public static Text Text(string name, Transform parent, string text, float x = 0, float y = 0, bool active = true)
    {
        Text label = Ui(name, parent, x, y, 300, 60, active).AddComponent<Text>();
        label.text = text;
        return label;
    }

    // A fading overlay as every scene has one.
    public static SceneFading Fading(Transform canvas, string name = "Fading")
    {
        Image image = Image(name, canvas, 0, 0, Screen.width, Screen.height, false);
        image.gameObject.AddComponent<CanvasRenderer>();
        image.raycastTarget = true;
        SceneFading fading = image.gameObject.AddComponent<SceneFading>();
        fading.fadeSpeed = 0.5f;
        return fading;
    }

    public static void On(UnityEventBase ev, Object target, string method, object arg = null) => ev.AddPersistentListener(target, method, arg);
    public static GameObject Prefab(GameObject go) => Engine.MakePrefab(go);
    public static Sprite Sprite(string name) => new Sprite { name = name };
    public static AudioClip Clip(string name, float length = 1f) => new AudioClip(name, length);
    public static Texture2D Texture(string name) => new Texture2D(4, 4) { name = name };
}
