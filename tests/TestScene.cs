using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The example's scene for a test: with the game server's stand-in, or with the server entry
/// pointing where nothing answers.
/// </summary>
public static class TestScene
{
    public static GameServer Server;

    /// <summary>
    /// A fresh server from its seed, and the scene started against it; the tick command moves its
    /// clock, as the example's moves the server it started.
    /// </summary>
    public static GameServer Start(string cacheFolder = null)
    {
        if (Server != null)
            Server.Stop();
        Program.Server = Server = new GameServer();
        Server.Start();
        Build(Server.Url, cacheFolder);
        return Server;
    }

    public static void Build(string serverUrl = "http://127.0.0.1:9/", string cacheFolder = null)
    {
        Scene.Build(serverUrl);
        EngineHost.PersistentDataPath = cacheFolder ?? Directory.CreateTempSubdirectory("game-test").FullName;
        Program.Settle();
    }

    /// <summary>
    /// What the example's show command prints for that object.
    /// </summary>
    public static string Show(string name)
    {
        StringWriter output = new StringWriter();
        TextWriter console = System.Console.Out;
        System.Console.SetOut(output);
        Program.Run(new[] { "show", name });
        System.Console.SetOut(console);
        return output.ToString();
    }

    /// <summary>
    /// One command of the example, then frames until its requests are answered.
    /// </summary>
    public static void Run(params string[] words)
    {
        Program.Run(words);
        Program.Settle();
    }

    /// <summary>
    /// The example's click command: that public method of the component on the object.
    /// </summary>
    public static void Click(params string[] words)
    {
        Run(new[] { "click" }.Concat(words).ToArray());
    }

    /// <summary>
    /// Signs in to the game service and takes the other account that the choice offers (Brenna).
    /// </summary>
    public static void SwitchAccount()
    {
        Click("GameServiceController", "LoginToGameService", "true");
        Click("SelectGameUser", "SendResult", "true");
        Click("SelectGameUser", "confirmOKPressed");
    }

    public static T Open<T>() where T : Component
    {
        T component = Scene.Get<T>();
        component.gameObject.SetActive(true);
        return component;
    }

    public static GameObject Prefab<T>() where T : Component
    {
        return Scene.Prefab(typeof(T));
    }
}
