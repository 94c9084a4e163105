// Stand-in for UnityEngine.Input, Touch and KeyCode: pointer, keys and touches come from the host
// (EngineHost.SetMousePosition, PressMouse, HoldKey, SetTouches).
using System.Collections.Generic;

namespace UnityEngine;

public static class Input
{
    internal static Vector3 mousePositionValue;
    internal static int pressPending;
    private static int down, up, held;
    internal static readonly HashSet<KeyCode> keysPending = new();
    private static readonly HashSet<KeyCode> keys = new();
    internal static Touch[] touchList = new Touch[0];

    // A press shows as down and held in its frame and as up in the next one.
    internal static void BeginFrame()
    {
        up = held & ~pressPending;
        held = down = pressPending;
        pressPending = 0;
        keys.UnionWith(keysPending);
        keysPending.Clear();
    }

    internal static void EndFrame()
    {
        down = up = 0;
        keys.Clear();
    }

    internal static void Reset()
    {
        mousePositionValue = Vector3.zero;
        pressPending = down = up = held = 0;
        keysPending.Clear();
        keys.Clear();
        touchList = new Touch[0];
    }

    public static Vector3 mousePosition => mousePositionValue;
    public static bool anyKeyDown => keys.Count > 0 || down != 0;
    public static int touchCount => touchList.Length;
    public static Touch[] touches => (Touch[])touchList.Clone();
    public static Touch GetTouch(int index) => touchList[index];
    public static bool GetMouseButtonDown(int button) => (down & (1 << button)) != 0;
    public static bool GetMouseButtonUp(int button) => (up & (1 << button)) != 0;
    public static bool GetMouseButton(int button) => (held & (1 << button)) != 0;
    public static bool GetKey(KeyCode key) => keys.Contains(key);
    public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
    public static float GetAxis(string axisName) => 0f;
}

public enum TouchPhase
{
    Began,
    Moved,
    Stationary,
    Ended,
    Canceled
}

public struct Touch
{
    public int fingerId { get; set; }
    public Vector2 position { get; set; }
    public Vector2 deltaPosition { get; set; }
    public TouchPhase phase { get; set; }
}

public enum KeyCode
{
    None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
    Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
    A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
    Delete = 127,
    Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
    KeypadPeriod, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
    UpArrow, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
    F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
    RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
    Mouse0 = 323, Mouse1, Mouse2
}
