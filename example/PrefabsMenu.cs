/*
 * Builds the settings and rate panels as prefabs. Each panel starts as a parentless image that
 * catches touches and gets its controller component. Its child buttons carry persistent listeners
 * that name controller methods, and the controller's fields point at the children it updates.
 * Sliders and toggles call handlers when their value changes, and the music slider also reports
 * pointer-up through an EventTrigger. Each finished root goes to Build.Prefab.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The menu prefabs that Home, LevelManager and Play open: the settings panel and the rate panel.
public static partial class Prefabs
{
    /// <summary>
    /// Sets both the length of the preview array and how many hidden previews are made.
    /// </summary>
    private const int settingsControlSchemes = 6;

    // Buttons are typed as `click SettingsPanel(Clone) METHOD`; sliders and toggles by their names.
    // The panels catch the touches meant for what lies below them.
    public static GameObject SettingsPanel()
    {
        GameObject root = MenuPanel("SettingsPanel", 1000, 1700);
        // global:: is needed because the method SettingsPanel hides the type of the same name
        // inside Prefabs.
        var panel = root.AddComponent<global::SettingsPanel>();
        Transform t = root.transform;
        Build.Text("Title", t, "Settings", 0, 780);

        panel.sliderButtonOn = Build.Sprite("SliderButtonOn");
        panel.sliderButtonOff = Build.Sprite("SliderButtonOff");
        // The handle image comes back through out and fills the panel's matching image field.
        panel.sliderSoundVolume = SettingsSlider(t, "SliderSoundVolume", "Sound", 600, panel, "CurrentSoundVolume", out panel.sliderButtonSoundImg);
        panel.sliderMusicVolume = SettingsSlider(t, "SliderMusicVolume", "Music", 450, panel, "CurrentMusicVolume", out panel.sliderButtonMusicImg);
        // Only the music slider gets a pointer-up entry. Host's slide command sends an up after
        // setting the value, and the EventTrigger passes that up to CurrentMusicVolumePointerUp.
        var trigger = panel.sliderMusicVolume.gameObject.AddComponent<EventTrigger>();
        var pointerUp = new EventTrigger.Entry { eventID = EventTriggerType.PointerUp };
        Build.On(pointerUp.callback, panel, "CurrentMusicVolumePointerUp");
        trigger.triggers.Add(pointerUp);

        panel.toggleEnvironmentShadows = SettingsToggle(t, "ToggleEnvironmentShadows", "Shadows", 300, panel, "ToggleEnvironmentShadows");
        panel.toggleInvertCameraYAxis = SettingsToggle(t, "ToggleInvertCameraYAxis", "Invert camera Y", 180, panel, "ToggleInvertCameraYAxis");
        panel.toggleAutoGearShift = SettingsToggle(t, "ToggleAutoGearShift", "Automatic gear shift", 60, panel, "ToggleAutoGearShift");

        Build.Button("ButtonChangeSteeringWheelDegree", t, -200, -80, panel, "ButtonChangeSteeringWheelDegree");
        // Starts showing 540°.
        panel.textSteeringWheelDegree = Build.Text("TextSteeringWheelDegree", t, "540°", 200, -80);

        // The control scheme previews, one shown at a time, with the arrows between them.
        Transform controls = Build.Ui("Controls", t, 0, -350, 800, 300).transform;
        Build.Button("ButtonSelectControlArrowLeft", controls, -350, 0, panel, "ButtonSelectControlArrowLeft");
        Build.Button("ButtonSelectControlArrowRight", controls, 350, 0, panel, "ButtonSelectControlArrowRight");
        panel.controlObjs = new GameObject[settingsControlSchemes];
        // All six previews are built hidden at the same spot, so showing any single one overlaps
        // nothing else.
        for (int i = 0; i < settingsControlSchemes; i++)
        {
            panel.controlObjs[i] = Build.Image("Control" + i, controls, 0, 0, 500, 250, false).gameObject;
        }
        panel.controlTweak1 = Build.Image("ControlTweak1", controls, 0, -180, 500, 80, false).gameObject;

        Build.Button("CheckForUpdates", t, -250, -700, panel, "CheckForUpdates");
        Build.Button("ButtonCloseSettingsPanel", t, 360, 780, panel, "ButtonCloseSettingsPanel");
        return Build.Prefab(root);
    }

    // Typed as `click RateContr(Clone) ButtonRate` or `ButtonClosePrefab`.
    public static GameObject RatePanel()
    {
        GameObject root = MenuPanel("RateContr", 900, 700);
        var rate = root.AddComponent<RateContr>();
        Build.Text("TextRate", root.transform, "Do you like the game? Rate it!", 0, 200);
        Build.Button("ButtonRate", root.transform, 0, -150, rate, "ButtonRate");
        Build.Button("ButtonClosePrefab", root.transform, 320, 280, rate, "ButtonClosePrefab");
        return Build.Prefab(root);
    }

    /// <summary>
    /// With raycastTarget on, the panel is the topmost touchable over whatever lies below, while
    /// its own buttons, being its children, still take clicks.
    /// </summary>
    private static GameObject MenuPanel(string name, float width, float height)
    {
        Image image = Build.Image(name, null, 0, 0, width, height);
        image.raycastTarget = true;
        return image.gameObject;
    }

    /// <summary>
    /// The label at x -300 and the slider at x 150 share row height y, and the slider's values run
    /// up to 10. The handle is a child centred on the slider and does not catch touches.
    /// </summary>
    private static Slider SettingsSlider(Transform parent, string name, string label, float y, global::SettingsPanel panel, string handler, out Image button)
    {
        Build.Text(name + "Label", parent, label, -300, y);
        Slider slider = Build.Ui(name, parent, 150, y, 500, 60).AddComponent<Slider>();
        slider.maxValue = 10f;
        Build.On(slider.onValueChanged, panel, handler);
        button = Build.Image(name + "Button", slider.transform, 0, 0, 60, 60);
        return slider;
    }

    /// <summary>
    /// The toggle sits on an image that does not catch touches, so it is driven with Host's toggle
    /// command rather than a click.
    /// </summary>
    private static Toggle SettingsToggle(Transform parent, string name, string label, float y, global::SettingsPanel panel, string handler)
    {
        Build.Text(name + "Label", parent, label, -200, y);
        Toggle toggle = Build.Image(name, parent, 300, y, 100, 100).gameObject.AddComponent<Toggle>();
        Build.On(toggle.onValueChanged, panel, handler);
        return toggle;
    }
}
