// The host's part: Unity's player as a console program. It builds the scene, runs the start,
// then reads one command a line from standard input and prints what it shows (see README).
// Without a server URL it starts the game server's stand-in on a free loopback port.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// The server's stand-in that the example started, whose clock tick moves; null for a server
    /// given by URL.
    /// </summary>
    public static GameServer Server;

    public static void Main(string[] args)
    {
        string url = args.Length > 0 ? args[0] : null;
        if (url == null)
        {
            Server = new GameServer();
            Server.Start();
            url = Server.Url;
        }
        Scene.Build(url);
        Settle();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
                continue;
            try
            {
                Run(words);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + (e.InnerException ?? e).Message);
            }
            Settle();
        }
        if (Server != null)
            Server.Stop();
    }

    /// <summary>
    /// Runs frames until the requests under way are answered and two frames pass without a new one.
    /// </summary>
    public static void Settle()
    {
        int idle = 0;
        for (int i = 0; i < 100 && idle < 2; i++)
        {
            int started = EngineHost.RequestsStarted;
            EngineHost.RunFrame();
            idle = EngineHost.RequestsStarted == started && EngineHost.PendingRequests == 0 ? idle + 1 : 0;
        }
    }

    public static void Run(string[] words)
    {
        switch (words[0])
        {
            case "open":
            case "close":
                Find(words[1]).SetActive(words[0] == "open");
                break;
            case "click":
                Click(Find(words[1]), words[2], words.Skip(3).ToArray());
                break;
            case "tick":
                // The server's clock moves with the game's, by the whole seconds passed, a second at a
                // time, so that requests sent during the tick see the same time.
                for (float left = Number(words[1]); left > 0; left--)
                {
                    int before = (int)Time.time;
                    EngineHost.Tick(Math.Min(1f, left));
                    if (Server != null)
                        Server.AdvanceTime((int)Time.time - before);
                }
                break;
            case "move":
                Find(words[1]).transform.position = new Vector3(Number(words[2]), Number(words[3]), Number(words[4]));
                break;
            case "point":
                GameObject[] targets = words.Skip(1).Select(Find).ToArray();
                EngineHost.SetRaycastTargets(targets);
                EngineHost.SetMousePosition(targets[0].transform.position);
                EngineHost.PressMouse();
                break;
            case "key":
                EngineHost.HoldKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                break;
            case "show":
                Show(Find(words[1]).transform, words[1]);
                break;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                break;
        }
    }

    /// <summary>
    /// A scene object by name, or by path from one ("Interface/MessageWindow"); "Name#2" is the
    /// second child of that name.
    /// </summary>
    public static GameObject Find(string name)
    {
        string[] path = name.Split('/');
        GameObject root;
        if (!Scene.Objects.TryGetValue(path[0], out root))
            root = GameObject.Find(path[0]);
        if (root == null)
            throw new ArgumentException("no object " + path[0]);
        Transform found = root.transform;
        foreach (string part in path.Skip(1))
        {
            // "IslandCard(Clone)#2": the second child of that name.
            string[] nth = part.Split('#');
            found = found == null ? null : Enumerable.Range(0, found.childCount).Select(found.GetChild).Where(c => c.name == nth[0]).ElementAtOrDefault(nth.Length > 1 ? int.Parse(nth[1]) - 1 : 0);
        }
        if (found == null)
            throw new ArgumentException("no object " + name);
        return found.gameObject;
    }

    /// <summary>
    /// Calls a public method of a component on the object, as a button does.
    /// </summary>
    public static void Click(GameObject target, string method, string[] args)
    {
        // "onClick" presses the object's button: its listeners run when it is interactable.
        Button button = target.GetComponent<Button>();
        if (method == "onClick" && button != null)
        {
            if (button.interactable)
                button.onClick.Invoke();
            return;
        }
        foreach (MonoBehaviour component in target.GetComponents<MonoBehaviour>())
        {
            MethodInfo info = component.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(m => m.Name == method && m.GetParameters().Length == args.Length);
            if (info == null)
                continue;
            object[] values = info.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
            try
            {
                info.Invoke(component, values);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return;
        }
        throw new ArgumentException("no method " + method + " on " + target.name);
    }

    private static float Number(string value)
    {
        return float.Parse(value, CultureInfo.InvariantCulture);
    }

    private static object Convert(string value, Type type)
    {
        if (type.IsEnum)
            return Enum.Parse(type, value, true);
        if (value.StartsWith("{"))
            return typeof(JsonUtility).GetMethod("FromJson").MakeGenericMethod(type).Invoke(null, new object[] { value });
        return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Prints every active object under the root with its text, if any, and its scale where it is
    /// not 1 (a zoom, a pulse, an icon's size): "path: text (scale x)", "path: scale x y".
    /// </summary>
    public static void Show(Transform t, string path)
    {
        if (!t.gameObject.activeInHierarchy)
            return;
        string text = TextOf(t.gameObject);
        string x = t.localScale.x.ToString("0.###", CultureInfo.InvariantCulture);
        string y = t.localScale.y.ToString("0.###", CultureInfo.InvariantCulture);
        if (x != "1" || y != "1")
        {
            string scale = "scale " + x + (y == x ? "" : " " + y);
            text = text == null ? scale : text + " (" + scale + ")";
        }
        Console.WriteLine(text == null ? path : path + ": " + text.Replace("\n", "\\n"));
        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            Show(child, path + "/" + child.name);
        }
    }

    private static string TextOf(GameObject go)
    {
        Text text = go.GetComponent<Text>();
        if (text != null)
            return text.text;
        TMP_Text tmp = go.GetComponent<TMP_Text>();
        if (tmp != null)
            return tmp.text;
        InputField input = go.GetComponent<InputField>();
        return input != null ? input.text : null;
    }
}
