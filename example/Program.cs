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
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Console.Write(Command(line));
        }
    }

    // Runs one input line and gives back what it prints.
    public static string Command(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return "";
        var arg = words.Length > 1 ? words[1] : "";
        var target = GameObject.Find(arg);
        string result = "";
        switch (words[0])
        {
            case "click":
                result = ZXInteraction.GlobalInteraction && EngineLoop.Click(target) ? "" : "nothing to click: " + arg + "\n";
                break;
            case "press":
                result = ZXInteraction.GlobalInteraction && Press(target) ? "" : "nothing to press: " + arg + "\n";
                break;
            case "wait":
                EngineLoop.Run(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture));
                return "";
            case "key":
                Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), arg), words[2] == "down");
                break;
            case "screen":
                UnityEngine.Screen.width = int.Parse(words[1]);
                UnityEngine.Screen.height = int.Parse(words[2]);
                break;
            case "swap":
                // A swap on the field, as the swap code (not in this repository) counts it.
                SessionAssistant.main.swapEvent++;
                break;
            case "show":
                return target ? Show(target) : "not on screen: " + arg + "\n";
            default:
                return "unknown command: " + words[0] + "\n";
        }
        EngineLoop.Frame();
        return result;
    }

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

    // The object's components' public fields, as the inspector shows them, then what is on screen under it.
    public static string Show(GameObject target)
    {
        var text = target.name + "\n";
        foreach (var c in target.GetComponents<Component>())
        {
            var fields = c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)
                .Select(f => f.Name + "=" + Value(f.GetValue(c)));
            text += "  [" + c.GetType().Name + "] " + string.Join(", ", fields) + "\n";
        }
        return text + Screen(target.transform, "  ");
    }

    static string Screen(Transform parent, string indent)
    {
        var text = "";
        foreach (Transform child in parent)
        {
            if (!child.gameObject.activeSelf) continue;
            var label = child.GetComponent<Text>() ? child.GetComponent<Text>().text
                : child.GetComponent<TMPro.TextMeshProUGUI>() ? child.GetComponent<TMPro.TextMeshProUGUI>().text : null;
            text += indent + "- " + child.name + (label != null ? ": \"" + label + "\"" : "") + "\n" + Screen(child, indent + "  ");
        }
        return text;
    }

    static string Value(object v)
    {
        if (v is UnityEngine.Object o) return o ? o.name : "null";
        if (v is string || v == null) return "\"" + v + "\"";
        if (v is IEnumerable list) return "[" + string.Join(", ", list.Cast<object>().Select(Value)) + "]";
        return v.ToString();
    }
}
