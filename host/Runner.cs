/*
 * Drives the game from text commands. The constructor boots the engine, registers the scenes and
 * loads scene 0. Execute turns each line into touches, key presses, pause broadcasts or engine
 * frames, so game time passes only in the frames a command runs. Click finds a button by name
 * through the active hierarchy and invokes it after a touch. State prints the scene, the UI under
 * each active Canvas root, the player's position and camera angle, and the on-screen pad;
 * Describe, Parts and What turn one transform at a time into indented text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Launches the game and carries out a player's commands: waits, taps, swipes, clicks on buttons,
/// the back key, losing the screen, and printing what the screen shows.
/// </summary>
public class Runner
{
    // Where `click` touches: a corner away from the on-screen pad.
    static readonly Vector3 ButtonTouch = new Vector3(Camera.ScreenWidth - 10, Camera.ScreenHeight - 10, 0);

    public Runner()
    {
        // Scenes must be registered before scene 0 is loaded; the five frames run the Loading
        // scene before the first command is read.
        Engine.Boot();
        Scenes.Register();
        UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(0);
        Frames(5);
    }

    void Frames(int n)
    {
        for (int i = 0; i < n; i++)
        {
            Engine.Step();
        }
    }

    void Touch(bool down, float x, float y, int frames)
    {
        // The touch state is set first and the frames run after, so scripts see the new state on
        // each of those frames.
        Input.SetTouch(down, new Vector3(x, y, 0));
        Frames(frames);
    }

    public void Execute(string line)
    {
        // Words are split on runs of spaces; an empty line, or one whose first word starts with #,
        // does nothing.
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#"))
        {
            return;
        }
        try
        {
            switch (w[0])
            {
                case "wait":
                    // Seconds become a whole number of frames. With a frame time of 0.02 s, "wait
                    // 0.5" runs 25 frames, and "wait 0.01" gives 0.5, which Math.Round's default
                    // rounding to even turns into 0.
                    Frames((int)Math.Round(Num(w[1]) / Engine.FrameTime));
                    break;
                case "click":
                    // The optional third word picks among buttons of the same name, counting from
                    // 1.
                    Click(w[1], w.Length > 2 ? int.Parse(w[2]) : 1);
                    break;
                case "tap":
                    // A tap holds the touch down for five frames, then lifts it for one.
                    Touch(true, Num(w[1]), Num(w[2]), 5);
                    Touch(false, Num(w[1]), Num(w[2]), 1);
                    break;
                case "swipe":
                    // A swipe presses at the start for a frame, then moves in five equal steps,
                    // the last on the end point. "swipe 100 200 600 200" touches x 200, 300, 400,
                    // 500 and 600, holds at 600 for five frames, then lifts.
                    Touch(true, Num(w[1]), Num(w[2]), 1);
                    for (int i = 1; i <= 5; i++)
                    {
                        Touch(true, Num(w[1]) + (Num(w[3]) - Num(w[1])) * i / 5, Num(w[2]) + (Num(w[4]) - Num(w[2])) * i / 5, 1);
                    }
                    Touch(true, Num(w[3]), Num(w[4]), 5);
                    Touch(false, Num(w[3]), Num(w[4]), 1);
                    break;
                case "hold":
                case "drag":
                    // The touch stays down at the point until a later release.
                    Touch(true, Num(w[1]), Num(w[2]), 1);
                    break;
                case "release":
                    // The touch lifts wherever Input.mousePosition is, so release needs no
                    // coordinates.
                    Touch(false, Input.mousePosition.x, Input.mousePosition.y, 1);
                    break;
                case "key":
                    // Key names parse regardless of case. The key is down for one frame and is up
                    // again before the next command runs any frames.
                    KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), w[1], true);
                    Input.SetKey(key, true);
                    Frames(1);
                    Input.SetKey(key, false);
                    break;
                case "background":
                    Engine.Broadcast("OnApplicationPause", true);
                    Frames(1);
                    break;
                case "foreground":
                    Engine.Broadcast("OnApplicationPause", false);
                    Frames(1);
                    break;
                case "state":
                    Console.Write(State());
                    break;
                default:
                    Console.WriteLine("unknown command: " + w[0]);
                    break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
        {
            // Missing words, numbers that don't parse and unknown key names land here; any other
            // exception is not caught.
            Console.WriteLine("bad command: " + line.Trim());
        }
    }

    static float Num(string s)
    {
        // The invariant culture keeps "0.5" meaning one half whatever the machine's locale.
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    // Taps the Nth active button of that name: a touch, then the click on release.
    void Click(string name, int n)
    {
        List<Button> found = new List<Button>();
        // Buttons are gathered depth first, root by root, so N counts in hierarchy order.
        foreach (GameObject root in Engine.Roots())
        {
            Collect(root.transform, found, name);
        }
        if (n < 1 || n > found.Count)
        {
            Console.WriteLine("no button " + name + (n > 1 ? " " + n : ""));
            return;
        }
        Button button = found[n - 1];
        // The touch goes down at ButtonTouch for one frame, then lifts with no frame between the
        // lift and the click.
        Touch(true, ButtonTouch.x, ButtonTouch.y, 1);
        Input.SetTouch(false, ButtonTouch);
        // The touch frame can destroy or deactivate the button or make it non-interactable, so it
        // is checked again; the bool test is false for a destroyed object.
        if (button && button.gameObject.activeInHierarchy && button.enabled && button.interactable)
        {
            button.onClick.Invoke();
        }
        // The closing frame lets the click's effects run before the next command.
        Frames(1);
    }

    static void Collect(Transform t, List<Button> found, string name)
    {
        // An inactive object hides its whole subtree, so a button is found only when it and every
        // ancestor are active.
        if (!t.gameObject.activeSelf)
        {
            return;
        }
        Button b = t.GetComponent<Button>();
        if (b != null && t.name == name)
        {
            found.Add(b);
        }
        foreach (Transform child in ChildrenOf(t))
        {
            Collect(child, found, name);
        }
    }

    static List<Transform> ChildrenOf(Transform t)
    {
        // Children are copied into a list in child-index order.
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < t.childCount; i++)
        {
            list.Add(t.GetChild(i));
        }
        return list;
    }

    /// <summary>What the screen shows: the scene, the shown UI, the player and the on-screen pad.</summary>
    public string State()
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine("scene: " + Engine.activeSceneName);
        foreach (GameObject root in Engine.Roots())
        {
            // Only active roots named Canvas are printed, their children starting at depth 1,
            // which is two spaces of indent.
            if (root.name == "Canvas" && root.activeSelf)
            {
                foreach (Transform child in ChildrenOf(root.transform))
                {
                    Describe(child, 1, sb);
                }
            }
        }
        if (PlayerBehaviour.instance)
        {
            Vector3 p = PlayerBehaviour.instance.transform.position;
            // The angle comes from the first of the three managers that exists.
            int angle = LevelManager.instance ? LevelManager.instance.currentAngle
                : TutorialManager.instance ? TutorialManager.instance.currentAngle
                : EnduranceLevelManager.instance.currentAngle;
            // "0.##" prints up to two decimals and drops trailing zeros: 1.50 shows as 1.5 and
            // 2.00 as 2.
            sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "player: ({0:0.##}, {1:0.##}, {2:0.##}) camera angle {3}", p.x, p.y, p.z, angle));
        }
        if (ControlsManager.instance && ControlsManager.instance.gameObject.activeInHierarchy)
        {
            ControlsManager c = ControlsManager.instance;
            StringBuilder pad = new StringBuilder();
            // Pad buttons are listed down, left, right, up. Each one's world position is projected
            // through the controls camera and rounded to whole pixels; if none is active, only the
            // control type is printed.
            foreach (Transform b in new[] { c.downBtn, c.leftBtn, c.rightBtn, c.upBtn })
            {
                if (b.gameObject.activeInHierarchy)
                {
                    Vector3 s = c.cam.WorldToScreenPoint(b.position);
                    pad.Append(string.Format(CultureInfo.InvariantCulture, " {0} ({1:0}, {2:0})", b.name, s.x, s.y));
                }
            }
            sb.AppendLine("controls: control type " + PlayerPrefsManager.ControlType + (pad.Length > 0 ? ";" + pad : ""));
        }
        return sb.ToString();
    }

    // Animations print when played; an object that only holds one is not described.
    static void Describe(Transform t, int depth, StringBuilder sb)
    {
        // Skipping an Animation holder also skips everything under it.
        if (!t.gameObject.activeSelf || t.GetComponent<Animation>() != null)
        {
            return;
        }
        // Each depth level adds two spaces.
        StringBuilder line = new StringBuilder(new string(' ', depth * 2));
        Button button = t.GetComponent<Button>();
        line.Append(What(t, button != null));
        if (button != null)
        {
            // a button's parts, on its line
            List<string> parts = new List<string>();
            foreach (Transform child in ChildrenOf(t))
            {
                Parts(child, "", parts);
            }
            // a cover hides the rest of the button
            string cover = parts.Find(p => p.EndsWith("Hidden"));
            if (cover != null)
            {
                parts = new List<string> { cover };
            }
            if (parts.Count > 0)
            {
                line.Append(" [" + string.Join(", ", parts) + "]");
            }
            sb.AppendLine(line.ToString());
            // A button's children never get lines of their own; they appear only inside its
            // brackets.
            return;
        }
        sb.AppendLine(line.ToString());
        foreach (Transform child in ChildrenOf(t))
        {
            Describe(child, depth + 1, sb);
        }
    }

    static void Parts(Transform t, string path, List<string> parts)
    {
        // The button's own "Text" label is left out because What already shows it in quotes; a
        // child named Text deeper down is kept.
        if (!t.gameObject.activeSelf || (path == "" && t.name == "Text"))
        {
            return;
        }
        // A part is listed when it has a Text or an Image or is a leaf, prefixed by the names
        // above it. The time trial button's BestTimeLabel gives a part starting BestTimeLabel
        // "Best", and its child gives one starting BestTimeLabel/BestTime.
        if (t.GetComponent<Text>() != null || t.GetComponent<Image>() != null || t.childCount == 0)
        {
            parts.Add(path + What(t, false));
        }
        foreach (Transform child in ChildrenOf(t))
        {
            Parts(child, path + t.name + "/", parts);
        }
    }

    static string What(Transform t, bool isButton)
    {
        Text text = t.GetComponent<Text>();
        Image image = t.GetComponent<Image>();
        RectTransform rect = t.GetComponent<RectTransform>();
        StringBuilder line = new StringBuilder();
        if (isButton)
        {
            Button button = t.GetComponent<Button>();
            // The label is the child named Text that Build.Btn adds; it is printed only when its
            // text differs from the button's name.
            Text label = t.FindChild("Text") ? t.FindChild("Text").GetComponent<Text>() : null;
            line.Append("button " + t.name);
            if (label != null && label.text != t.name)
            {
                line.Append(" \"" + label.text + "\"");
            }
            if (!button.enabled)
            {
                line.Append(" (disabled)");
            }
            if (!button.interactable)
            {
                line.Append(" (not interactable)");
            }
            // A label with alpha below 1 marks the button as dimmed.
            if (label != null && label.color.a < 1f)
            {
                line.Append(" (dimmed)");
            }
        }
        else if (text != null)
        {
            line.Append(t.name + " \"" + text.text + "\"");
        }
        else
        {
            line.Append(t.name);
            // An image counts as hidden when it is disabled or fully transparent, like the alpha-0
            // colour marks that Scenes.Settings makes.
            if (image != null && (!image.enabled || image.color.a == 0f))
            {
                line.Append(" (hidden)");
            }
            // Fill is shown only below 1, such as " (fill 0.25)", or " (fill 0)" for the pause
            // cooldown as built.
            if (image != null && image.fillAmount < 1f)
            {
                line.Append(string.Format(CultureInfo.InvariantCulture, " (fill {0:0.##})", image.fillAmount));
            }
        }
        if (rect != null)
        {
            // Anchored x and width are rounded to whole units.
            line.Append(string.Format(CultureInfo.InvariantCulture, " [x {0:0} width {1:0}]", rect.anchoredPosition.x, rect.sizeDelta.x));
        }
        return line.ToString();
    }
}
