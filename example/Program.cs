/*
 * Drives the built scene from standard input. Main builds the scene and runs one frame, then for
 * each line echoes it with "> " and prints what Command returns. Command maps the first word to a
 * click, press, wait, key, screen, swap, win or show action on the object named by the second
 * word, then runs one frame so the action's effects appear before the next line. Show, Members,
 * Value and Screen turn an object into text: its components' fields and properties, then its
 * visible children.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: runs the frame loop over the scene and takes typed input, one line at a time.
/// </summary>
public static class Program
{
    public static void Main()
    {
        MapScene.Build();
        EngineLoop.Frame();
        string line;
        // Reading stops at the end of input, when ReadLine returns null.
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Console.Write(Command(line));
        }
    }

    // Runs one input line and gives back what it prints.
    public static string Command(string line)
    {
        // Repeated spaces are dropped, so "click  Play1" is two words.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return "";
        var arg = words.Length > 1 ? words[1] : "";
        // The object is looked up for every command, even those that take none; it is null when no
        // name matches.
        var target = GameObject.Find(arg);
        string result = "";
        switch (words[0])
        {
            case "click":
                // Clicks and presses are refused while ZXInteraction.GlobalInteraction is false;
                // an empty result means success.
                result = ZXInteraction.GlobalInteraction && EngineLoop.Click(target) ? "" : "nothing to click: " + arg + "\n";
                break;
            case "press":
                result = ZXInteraction.GlobalInteraction && Press(target) ? "" : "nothing to press: " + arg + "\n";
                break;
            case "wait":
                EngineLoop.Run(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture));
                // wait returns here, skipping the frame below.
                return "";
            case "key":
                Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), arg), words[2] == "down");
                break;
            case "screen":
                // Qualified because this class has its own Screen method.
                UnityEngine.Screen.width = int.Parse(words[1]);
                UnityEngine.Screen.height = int.Parse(words[2]);
                break;
            case "swap":
                // A swap on the field, as the swap code (not in this repository) counts it.
                if (ZXInteraction.GlobalInteraction) SessionAssistant.main.swapEvent++;
                else result = "input is held\n";
                break;
            case "win":
                LevelProfile.main = Level.all[int.Parse(arg)].FirstStageProfile;
                SessionAssistant.main.YouWinHack();
                break;
            case "show":
                // show and unknown commands return before the frame.
                return target ? Show(target) : "not on screen: " + arg + "\n";
            default:
                return "unknown command: " + words[0] + "\n";
        }
        // Every other command ends with one frame, so, for example, a page shown by a press is in
        // place for the next show.
        EngineLoop.Frame();
        return result;
    }

    /// <summary>
    /// Tries the object's Button, then its Toggle; a non-interactable one counts as nothing to
    /// press. Flipping isOn raises the Toggle's onValueChanged, which is how a collections tab
    /// reaches its page.
    /// </summary>
    static bool Press(GameObject target)
    {
        if (!target) return false;
        var button = target.GetComponent<Button>();
        if (button && button.interactable)
        {
            button.onClick.Invoke();
            return true;
        }
        var toggle = target.GetComponent<Toggle>();
        if (toggle && toggle.interactable)
        {
            toggle.isOn = !toggle.isOn;
            return true;
        }
        return false;
    }

    // The object's components' public fields and the game's own properties, as the inspector shows them,
    // then what is on screen under it.
    public static string Show(GameObject target)
    {
        var text = target.name + "\n";
        foreach (var c in target.GetComponents<Component>())
        {
            text += "  [" + c.GetType().Name + "] " + Members(c, 0) + "\n";
        }
        return text + Screen(target.transform, "  ");
    }

    static string Members(object o, int depth)
    {
        // Private fields count only when marked [SerializeField].
        var fields = o.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField)))
            .Select(f => f.Name + "=" + Value(f.GetValue(o), depth));
        if (o is Behaviour b) fields = fields.Prepend("enabled=" + b.enabled);
        // Properties declared in Component's assembly are skipped, leaving the game's own;
        // indexers are skipped because they need arguments.
        var properties = o.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public)
            .Where(p => p.DeclaringType.Assembly != typeof(Component).Assembly && p.GetIndexParameters().Length == 0)
            .Select(p => p.Name + "=" + Value(p.GetValue(o), depth));
        return string.Join(", ", fields.Concat(properties));
    }

    static string Screen(Transform parent, string indent)
    {
        var text = "";
        foreach (Transform child in parent)
        {
            // A child with activeSelf false is left out together with its whole subtree.
            if (!child.gameObject.activeSelf) continue;
            var label = child.GetComponent<Text>() ? child.GetComponent<Text>().text
                : child.GetComponent<TMPro.TextMeshProUGUI>() ? child.GetComponent<TMPro.TextMeshProUGUI>().text : null;
            text += indent + "- " + child.name + (label != null ? ": \"" + label + "\"" : "") + "\n" + Screen(child, indent + "  ");
        }
        return text;
    }

    static string Value(object v, int depth)
    {
        // Unity objects print by name; a destroyed one tests false and prints "null".
        if (v is UnityEngine.Object o) return o ? o.name : "null";
        // Strings are caught here before the IEnumerable case, which would otherwise list their
        // characters.
        if (v is string || v == null) return "\"" + v + "\"";
        var type = v.GetType();
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(System.Collections.Generic.KeyValuePair<,>))
            return Value(type.GetProperty("Key").GetValue(v), depth) + ": " + Value(type.GetProperty("Value").GetValue(v), depth);
        if (v is IEnumerable list) return "[" + string.Join(", ", list.Cast<object>().Select(x => Value(x, depth))) + "]";
        // Only the game's serializable classes are opened, at most three levels deep; deeper ones
        // print with ToString.
        if (type.IsClass && type.IsSerializable && type.Assembly != typeof(object).Assembly && depth < 3) return "{" + Members(v, depth + 1) + "}";
        return v.ToString();
    }
}
