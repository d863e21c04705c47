using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using Core;
using DebugMenu;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

/// <summary>
/// The start: plays the engine's part. Builds "Main Menu", then runs each command read from
/// standard input, one a line, each followed by one frame.
/// </summary>
public static class Program
{
    private const string Usage = "commands: connect N | disconnect N | press N BUTTON | hold N BUTTON | release N BUTTON | " +
        "axis N AXIS VALUE (N 0: the keyboard's axis) | key NAME | select OBJECT | click OBJECT | hover OBJECT | " +
        "load SCENE | debug METHOD | run SECONDS | show [OBJECT] | quit";

    private static readonly string[] joysticks = new string[PlayerManager.MaxPlayerCount];
    private static GameObject hovered;
    private static bool sceneLoaded;

    public static void Main()
    {
        Console.WriteLine(Usage);
        Start();
        string line;
        while (!Application.QuitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            if (string.IsNullOrWhiteSpace(line) || line.StartsWith('#')) continue;
            Console.WriteLine($"> {line}");
            Command(line);
        }
        if (Application.QuitRequested) Console.WriteLine("The game asked to quit.");
    }

    /// <summary>Builds and starts "Main Menu", as a new start of the program.</summary>
    public static void Start()
    {
        Array.Fill(joysticks, "");
        hovered = null;
        Application.QuitRequested = false;
        Scenes.Register();
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            sceneLoaded = true;
            Console.WriteLine($"Scene \"{scene.name}\" loaded.");
        };
        SceneManager.LoadScene("Main Menu");
        Frame();
    }

    /// <summary>One frame, and one more after a scene load, so that the new scene has started.</summary>
    private static void Frame()
    {
        sceneLoaded = false;
        Engine.Frame();
        if (sceneLoaded) Engine.Frame();
    }

    /// <summary>Runs one command line; all but run and show are followed by a frame.</summary>
    public static void Command(string line)
    {
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            if (Run(words, string.Join(' ', words.Skip(1)))) Frame();
        }
        catch (Exception e) when (e is FormatException or IndexOutOfRangeException)
        {
            Console.WriteLine($"Bad command \"{line}\". {Usage}");
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    /// <summary>Runs one command; returns whether a frame follows it.</summary>
    private static bool Run(string[] words, string rest)
    {
        switch (words[0])
        {
            case "connect":
            case "disconnect":
                joysticks[int.Parse(words[1]) - 1] = words[0] == "connect" ? $"Gamepad {words[1]}" : "";
                Input.SetJoystickNames(joysticks.ToArray());
                return true;
            case "press":
                Input.PressButton($"{words[2]} {words[1]}");
                return true;
            case "hold":
                Input.HoldButton($"{words[2]} {words[1]}");
                return true;
            case "release":
                Input.ReleaseButton($"{words[2]} {words[1]}");
                return true;
            case "axis":
                Input.SetAxis(words[1] == "0" ? words[2] : $"{words[2]} {words[1]}", float.Parse(words[3]));
                return true;
            case "key":
                Input.PressButton(words[1]);
                return true;
            case "select":
                return Find(rest, go => EventSystem.current.SetSelectedGameObject(go));
            case "click":
                return Find(rest, go => ExecuteEvents.Execute<IPointerClickHandler>(go, new PointerEventData(), (h, d) => h.OnPointerClick((PointerEventData)d)));
            case "hover":
                return Find(rest, go =>
                {
                    ExecuteEvents.Execute<IPointerExitHandler>(hovered, new PointerEventData(), (h, d) => h.OnPointerExit((PointerEventData)d));
                    hovered = go;
                    ExecuteEvents.Execute<IPointerEnterHandler>(go, new PointerEventData(), (h, d) => h.OnPointerEnter((PointerEventData)d));
                });
            case "load":
                LoadingScreen.Instance.LoadScene(rest, null);
                return true;
            case "debug":
                DebugMenuManager.Instance.Invoke(rest);
                return true;
            case "run":
                Engine.Run(float.Parse(words[1]));
                return false;
            case "show":
                if (words.Length == 1) ShowScene();
                else Find(rest, ShowObject);
                return false;
            default:
                Console.WriteLine($"Unknown command \"{words[0]}\". {Usage}");
                return false;
        }
    }

    private static bool Find(string name, Action<GameObject> action)
    {
        var go = GameObject.Find(name);
        if (go == null)
        {
            Console.WriteLine($"No active object \"{name}\".");
            return false;
        }
        action(go);
        return true;
    }

    private static void ShowScene()
    {
        Console.WriteLine($"Scene \"{SceneManager.GetActiveScene().name}\", screen {Screen.width}x{Screen.height} {Screen.fullScreenMode}:");
        foreach (var go in Object.FindObjectsOfType<Transform>().Where(t => t.parent == null)) ShowTree(go, 1);
    }

    private static void ShowTree(Transform transform, int depth)
    {
        Console.WriteLine($"{new string(' ', depth * 2)}{transform.name}");
        for (var i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).gameObject.activeSelf) ShowTree(transform.GetChild(i), depth + 1);
        }
    }

    /// <summary>The object's components with their fields, as an inspector shows them.</summary>
    private static void ShowObject(GameObject go)
    {
        Console.WriteLine($"{go.name} (tag {go.tag}) at {go.transform.position}, rotation {go.transform.rotation}");
        foreach (var component in go.GetComponents<Component>())
        {
            Console.WriteLine($"  {component.GetType().Name}");
            Console.Write(Fields(component, "    "));
        }
    }

    private static string Fields(object target, string indent)
    {
        var text = "";
        for (var type = target.GetType(); type != typeof(Component) && type != typeof(Object); type = type.BaseType)
        {
            foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                text += $"{indent}{field.Name.Replace("k__BackingField", "").Trim('<', '>')}: {Format(field.GetValue(target))}\n";
            }
        }
        return text;
    }

    private static string Format(object value) => value switch
    {
        null => "None",
        Object o when o == null => "None (destroyed)",
        Component or GameObject => ((Object)value).name,
        Object asset => $"{asset.name} {{ {Fields(asset, "").Replace("\n", "; ")}}}",
        string s => $"\"{s}\"",
        IEnumerable items => $"[{string.Join(", ", items.Cast<object>().Take(8).Select(Format))}{(items.Cast<object>().Count() > 8 ? ", ..." : "")}]",
        _ => value.ToString()
    };
}
