// Stand-in for UnityEngine.Input, Touch and KeyCode: pointer and keys come from the host
// (EngineHost.SetMousePosition, PressMouse, HoldKey, SetTouches).
using System.Collections.Generic;

namespace UnityEngine;

public static class Input
{
    internal static bool pressPending;
    private static bool down;
    internal static readonly HashSet<KeyCode> keysPending = new();
    private static readonly HashSet<KeyCode> keys = new();
    internal static Touch[] touchList = new Touch[0];

    // A press shows as down in the frame after it.
    internal static void BeginFrame()
    {
        down = pressPending;
        pressPending = false;
        keys.UnionWith(keysPending);
        keysPending.Clear();
    }

    internal static void EndFrame()
    {
        down = false;
        keys.Clear();
    }

    internal static void Reset()
    {
        mousePosition = Vector3.zero;
        pressPending = down = false;
        keysPending.Clear();
        keys.Clear();
        touchList = new Touch[0];
    }

    public static Vector3 mousePosition { get; internal set; }
    public static int touchCount => touchList.Length;
    public static Touch GetTouch(int index) => touchList[index];
    public static bool GetMouseButtonDown(int button) => button == 0 && down;
    public static bool GetKey(KeyCode key) => keys.Contains(key);
}

public struct Touch
{
    public Vector2 position, deltaPosition;
}

public enum KeyCode
{
    KeypadMinus = 269,
    KeypadPlus = 270
}
