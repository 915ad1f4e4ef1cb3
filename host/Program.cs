// The start: does Unity's part and no more. It registers the two scenes, loads the first and
// plays them from typed commands, one a line, each a player's touch or time passing.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    // Frames run after each touch, so its animations play out before the next command.
    const float afterTouch = 0.5f;
    static bool hasFocus = true;

    public static void Main()
    {
        // Set for both the default and the current thread, so that float.Parse in Number and the
        // "0.##" and "X2" formats in look always use a period as the decimal separator, whatever
        // the machine's locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        // Scene index 0 only exists once Register has added it, so this call must come before
        // LoadScene(0).
        Scenes.Register();
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        string line;
        // ReadLine returns null when the input ends, which leaves the loop just as "quit" does, so
        // Engine.Quit still runs.
        while ((line = Console.ReadLine()) != null)
        {
            // Strips a carriage return left by CRLF input, so a last word such as "on" in "focus
            // on" compares equal.
            line = line.TrimEnd('\r');
            // Blank lines and lines starting with "#" are skipped without an echo, so a command
            // script can hold its own comments.
            if (line.Trim().Length == 0 || line.StartsWith("#")) continue;
            // The command is echoed before it runs, so whatever it prints appears under it.
            Console.WriteLine("> " + line);
            if (line.Trim() == "quit") break;
            // The third word runs to the end of the line: the text typed may hold spaces.
            try { Execute(line.Split(' ', 3)); }
            catch (Exception e) { Engine.LogException(e); }
            Engine.Flush();
        }
        Engine.Quit();
    }

    static void Execute(string[] words)
    {
        // The argument is empty when only a command word is given. Commands that read words[2]
        // throw when it is missing, and Main catches that.
        string arg = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "tap": Tap(arg); break;
            // "type name" with no text sets the field to an empty string.
            case "type": Find<InputField>(arg, input => input.text = words.Length > 2 ? words[2] : ""); break;
            case "slide": Find<Slider>(arg, slider => slider.value = float.Parse(words[2], CultureInfo.InvariantCulture)); break;
            case "drag":
                // One finger at a fixed point (540, 960), moved by the two numbers. For example,
                // "drag 10 -5" gives deltaPosition (10, -5). Because the third word runs to the
                // end of the line, any extra word makes float.Parse throw.
                Touches(new Touch { position = new Vector2(540, 960), deltaPosition = new Vector2(Number(arg), Number(words[2])) });
                break;
            case "pinch":
                // Before the move the two fingers sit 1000 apart, at x = 40 and x = 1040, and each
                // moves d/2 outward. For example, "pinch 100" puts them at -10 and 1090 with
                // deltas -50 and +50. A negative d moves them toward each other.
                float d = Number(arg);
                Touches(new Touch { position = new Vector2(40 - d / 2, 960), deltaPosition = new Vector2(-d / 2, 0) },
                        new Touch { position = new Vector2(1040 + d / 2, 960), deltaPosition = new Vector2(d / 2, 0) });
                break;
            // wait, look and unknown commands return early, so no afterTouch frames run after
            // them.
            case "wait": Wait(Number(arg)); return;
            case "focus":
                // Any argument other than "on", including none, turns focus off.
                hasFocus = arg == "on";
                Engine.Focus(hasFocus);
                break;
            case "cross": AMEvents.Ad.ClickCross(); break;
            case "look": Look(); return;
            default: Console.WriteLine("unknown command: " + words[0]); return;
        }
        // Only with focus do frames run after the action. Without focus, no frame runs after the
        // touch.
        if (hasFocus) Engine.Run(afterTouch);
    }

    /// <summary>The components of a kind on the given objects.</summary>
    static IEnumerable<T> All<T>(IEnumerable<GameObject> objects) where T : Component
    {
        // Objects without the component are dropped, and only the first matching component of each
        // object is taken.
        return objects.Select(o => o.GetComponent<T>()).Where(c => c != null);
    }

    static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

    /// <summary>
    /// Time passing. With focus the game runs its frames; without it the app is in the background,
    /// so no frame runs and only the clock moves, for real.
    /// </summary>
    static void Wait(float seconds)
    {
        // The same number of seconds either runs frames or only sleeps the thread, depending on
        // the last focus command.
        if (hasFocus) Engine.Run(seconds);
        else Thread.Sleep(TimeSpan.FromSeconds(seconds));
    }

    /// <summary>The fingers stay for one frame, then lift.</summary>
    static void Touches(params Touch[] touches)
    {
        // The touches are set for exactly one frame of FrameTime and then cleared by calling
        // SetTouches with no arguments.
        Engine.SetTouches(touches);
        Engine.Frame(Engine.FrameTime);
        Engine.SetTouches();
    }

    static void Tap(string name)
    {
        // Only the first EventSystem found is checked. A disabled one is taken to mean the UI is
        // switched off, and the tap is refused.
        var eventSystem = All<EventSystem>(Engine.Objects).FirstOrDefault();
        if (eventSystem != null && !eventSystem.enabled)
        {
            Console.WriteLine("the UI takes no taps while fingers are on the camera");
            return;
        }
        Find<Selectable>(name, selectable =>
        {
            // A toggle is flipped by setting isOn, and a button has its onClick invoked directly.
            // Any other Selectable, such as a Slider, is found but nothing happens to it.
            if (!selectable.IsActive() || !selectable.IsInteractable())
                Console.WriteLine(name + " is not interactable");
            else if (selectable is Toggle toggle)
                toggle.isOn = !toggle.isOn;
            else if (selectable is Button button)
                button.onClick.Invoke();
        });
    }

    static void Find<T>(string name, Action<T> act) where T : Component
    {
        // Matches by exact name among visible objects only. If several match, the first in
        // Engine.Objects that has a T wins. An object with the right name but no T counts as not
        // found.
        var target = All<T>(Engine.Objects.Where(o => o.name == name && Visible(o))).FirstOrDefault();
        if (target == null) Console.WriteLine("nothing named " + name + " to touch on screen");
        else act(target);
    }

    /// <summary>Active, not scaled to nothing and not faded out, itself or any parent.</summary>
    static bool Visible(GameObject go)
    {
        if (!go.activeInHierarchy) return false;
        // Walks from the object up to the root. A zero x or y scale, or a CanvasGroup with alpha
        // 0, at any level hides everything below it; z scale is ignored.
        for (var t = go.transform; t != null; t = t.parent)
        {
            var group = t.GetComponent<CanvasGroup>();
            if (t.localScale.x == 0 || t.localScale.y == 0 || (group != null && group.alpha == 0)) return false;
        }
        return true;
    }

    static void Look()
    {
        var shown = Engine.Objects.Where(Visible).ToList();
        // Texts that are empty or fully transparent are skipped, such as an error message whose
        // alpha is still 0.
        foreach (var text in All<Text>(shown).Where(t => t.text != "" && t.color.a > 0))
            Console.WriteLine(text.name + ": " + text.text + Tint(text.color));
        foreach (var input in All<InputField>(shown))
            Console.WriteLine(input.name + ": [" + input.text + "]");
        foreach (var toggle in All<Toggle>(shown))
            Console.WriteLine(toggle.name + ": " + (toggle.isOn ? "on" : "off"));
        foreach (var slider in All<Slider>(shown))
            Console.WriteLine(slider.name + ": " + slider.value.ToString("0.##"));
        var buttons = All<Button>(shown).Where(b => b.IsActive() && b.IsInteractable());
        Console.WriteLine("buttons: " + string.Join(", ", buttons.Select(b => b.name)));
        // Popups, huts, animators, audio and the camera are listed from all objects, visible or
        // not.
        var popups = All<PopupModel>(Engine.Objects).Where(p => p.isVisible);
        Console.WriteLine("open popups: " + string.Join(", ", popups.Select(p => p.name)));
        foreach (var hut in All<DecorativeHutView>(Engine.Objects))
            Console.WriteLine("hut " + hut.name + ": " + (hut.buildPlace.activeSelf ? "build place" : "stage " + (Array.FindIndex(hut.skins, s => s.activeSelf) + 1)));
        if (Scenes.arrow != null && Visible(Scenes.arrow.gameObject))
            Console.WriteLine("tutorial arrow on: " + Scenes.arrow.parent.name);
        foreach (var animator in All<Animator>(Engine.Objects).Where(a => a.state != null))
            Console.WriteLine("animation " + animator.name + ": " + animator.state);
        foreach (var audio in All<AudioSource>(Engine.Objects))
            Console.WriteLine("audio " + audio.name + ": volume " + audio.volume.ToString("0.##") + (audio.loop && audio.isPlaying ? ", playing" : ""));
        var cam = All<Camera>(Engine.Objects).FirstOrDefault();
        if (cam != null)
            Console.WriteLine("camera: " + (Vector2)cam.transform.localPosition + " size " + cam.orthographicSize.ToString("0.##"));
    }

    static string Tint(Color c)
    {
        // Pure white gives no suffix. Otherwise each channel is scaled by 255 and truncated, and
        // alpha is ignored. For example, (1, 0.21, 0) gives 255, 53, 0, which prints " [#FF3500]".
        return c.r == 1 && c.g == 1 && c.b == 1 ? "" : string.Format(" [#{0:X2}{1:X2}{2:X2}]", (int)(c.r * 255), (int)(c.g * 255), (int)(c.b * 255));
    }
}
