using System.IO;
using UnityEngine;

/// <summary>
/// The example's scene for a test, with the server entry pointing where nothing answers.
/// </summary>
public static class TestScene
{
    public static void Build(string serverUrl = "http://127.0.0.1:9/")
    {
        Scene.Build(serverUrl);
        EngineHost.PersistentDataPath = Directory.CreateTempSubdirectory("game-test").FullName;
        Program.Settle();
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
