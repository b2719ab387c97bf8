// The typed commands that stand in for the keyboard, the mouse and the screen (see README.md).
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs one typed command against the scene that Host is running, and prints the results or any
/// errors to the console.
/// </summary>
public static class Commands
{
    /// <summary>
    /// An empty or all-space line has no words, so FirstOrDefault gives null and nothing runs. Only
    /// format, argument and index errors become "bad command"; any other exception type goes on to
    /// the caller.
    /// </summary>
    public static void Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.FirstOrDefault())
            {
                case null:
                    break;
                case "press":
                    // Each further word must match a KeyCode member exactly, and all the named
                    // keys go down together in a single frame. For example, "press E Tab" presses
                    // both, while a bare "press" just runs one frame with no keys.
                    Host.Frame(words.Skip(1).Select(Enum.Parse<KeyCode>).ToArray());
                    break;
                case "axis":
                    // Both axes stay held for every later frame until the next axis command. "axis
                    // 1" alone throws IndexOutOfRangeException and is reported as a bad command.
                    Host.Axis(Number(words[1]), Number(words[2]));
                    break;
                case "wait":
                    // Seconds are turned into a frame count: "wait 0.5" gives 0.5 / (1/60) = 30
                    // frames. A wait of about half a frame or less rounds to 0 and runs no frame.
                    for (int i = (int)Math.Round(Number(words[1]) / Host.FrameTime); i > 0 && !Host.quit; i--)
                    {
                        Host.Frame();
                    }
                    break;
                case "click":
                    // If the target has no Button, GetComponent gives null and the call throws
                    // inside the action. Use logs that exception and still runs the frame.
                    Use(words[1], o => o.GetComponent<Button>().onClick.Invoke());
                    break;
                case "set":
                    // The value is the rest of the line after the name, so it may hold spaces:
                    // "set InputField two words" sets "two words".
                    Use(words[1], o => Set(o, line.Substring(line.IndexOf(words[1]) + words[1].Length).Trim()));
                    break;
                case "send":
                    // An optional fourth word is parsed as a float and passed to the method;
                    // without it, the method gets null.
                    Use(words[1], o => o.SendMessage(words[2], words.Length > 3 ? Number(words[3]) : null));
                    break;
                case "show":
                    Show(words.Length > 1 ? words[1] : null);
                    break;
                default:
                    Console.WriteLine("unknown command: " + line);
                    break;
            }
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
        {
            Console.WriteLine("bad command: " + line);
        }
    }

    /// <summary>
    /// Invariant culture keeps "0.5" meaning one half whatever the machine's locale is.
    /// </summary>
    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    // Acts on the active object of that name, as a user would, then runs one frame.
    static void Use(string name, Action<GameObject> act)
    {
        // Only an active object can be a target. With duplicate names, the first one created wins,
        // because Host.Objects keeps creation order.
        var target = Host.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        if (target == null)
        {
            Console.WriteLine(Host.Objects.Any(o => o.name == name) ? name + " is hidden" : "no object " + name);
            return;
        }
        try
        {
            // A parse error inside Set also lands here, so it is logged like a script error rather
            // than reported as a bad command.
            act(target);
        }
        catch (Exception e)
        {
            Host.Log(e);
        }
        // The frame runs even after a failed action, so Update, coroutines, destroys and scene
        // loads settle before the next command.
        Host.Frame();
    }

    static void Set(GameObject o, string value)
    {
        // Slider, Toggle and Dropdown are tried in that order. Any other object is treated as an
        // input field; if it has none, the assignment throws and Use logs it.
        if (o.TryGetComponent(out Slider slider)) slider.value = Number(value);
        else if (o.TryGetComponent(out Toggle toggle)) toggle.isOn = bool.Parse(value);
        else if (o.TryGetComponent(out Dropdown dropdown)) dropdown.value = int.Parse(value);
        else o.GetComponent<TMP_InputField>().text = value;
    }

    static void Show(string name)
    {
        if (name == null)
        {
            Console.WriteLine($"scene {Host.Scene}, {Screen.currentResolution} {(Screen.fullScreen ? "full screen" : "windowed")}, skybox {RenderSettings.skybox?.name ?? "none"}, volume {AudioListener.volume}");
            // Each active object gets one line. Describe adds the state of the component kinds it
            // knows, and every other component adds nothing.
            foreach (var o in Host.Objects.Where(o => o.activeInHierarchy))
            {
                Console.WriteLine(o.name + " " + o.transform.position + string.Concat(o.GetComponents<Component>().Select(Describe)));
            }
            return;
        }
        foreach (var o in Host.Objects.Where(o => o.name == name))
        {
            Console.WriteLine($"{o.name} {(o.activeInHierarchy ? "active" : "hidden")} at {o.transform.position}, tag {o.tag}, layer {o.layer}");
            foreach (var c in o.GetComponents<Component>())
            {
                Console.WriteLine("  " + c.GetType().Name);
                // IsSubclassOf is false for Component itself, so the members that Component and
                // Object declare are left out.
                foreach (var member in c.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance).Where(m => m.DeclaringType.IsSubclassOf(typeof(Component))))
                {
                    // Methods, events and indexers get typeof(void) as a marker, which the next
                    // check skips as a Type.
                    object value = member is FieldInfo f ? f.GetValue(c) : member is PropertyInfo p && p.GetIndexParameters().Length == 0 ? p.GetValue(c) : typeof(void);
                    if (value is Type || value is Delegate || value?.GetType().Name.StartsWith("UnityEvent") == true) continue;
                    Console.WriteLine($"    {member.Name} = {Format(value)}");
                }
            }
        }
    }

    /// <summary>
    /// Gives a short state text for each known component kind; a Slider at 0.5, for example, adds "
    /// value 0.5". An Animator or Animation with an empty state adds nothing.
    /// </summary>
    static string Describe(Component c) => c switch
    {
        TMP_Text text => $" text \"{text.text.Replace("\n", "\\n")}\"",
        TMP_InputField field => $" input \"{field.text}\"",
        Slider slider => $" value {slider.value}",
        Toggle toggle => $" on {toggle.isOn}",
        Dropdown dropdown => $" option {dropdown.value} \"{dropdown.shownText}\" of [{string.Join(", ", dropdown.options.Select(d => d.text))}]",
        Image image => $" fill {image.fillAmount:0.###}",
        Animator animator when animator.state != "" => $" animator {animator.state}",
        Animation animation when animation.state != "" => $" animation {animation.state}",
        Outline outline => $" outline {(outline.enabled ? "on" : "off")}",
        AudioSource audio => $" audio {(audio.isPlaying ? "playing" : "stopped")} at {audio.volume}",
        _ => ""
    };

    /// <summary>
    /// UnityEngine.Object's == counts a destroyed object as null. Strings are matched before
    /// IEnumerable so they are quoted rather than split into characters, and IDictionary is matched
    /// before IEnumerable so each pair prints as key: value. Nested collections are formatted
    /// recursively.
    /// </summary>
    static string Format(object value) => value switch
    {
        null => "null",
        UnityEngine.Object o when o == null => "null",
        Component c => c.gameObject.name,
        UnityEngine.Object o => o.name,
        string s => "\"" + s + "\"",
        Quaternion q => $"({q.x:F2}, {q.y:F2}, {q.z:F2}, {q.w:F2})",
        LayerMask mask => "mask " + mask.value,
        IDictionary items => "[" + string.Join(", ", items.Keys.Cast<object>().Select(key => Format(key) + ": " + Format(items[key]))) + "]",
        IEnumerable items => "[" + string.Join(", ", items.Cast<object>().Select(Format)) + "]",
        _ => Convert.ToString(value, CultureInfo.InvariantCulture)
    };
}
