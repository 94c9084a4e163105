// The host's part: builds in code the scene that Unity would load, and resets the game's statics
// between scenes. The example and the tests build the same scene.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static partial class Scene
{
    /// <summary>
    /// The parts the scene shows from the start; every other object waits inactive until something
    /// opens it, as windows, cards and panels do.
    /// </summary>
    private static readonly HashSet<string> Shown = new HashSet<string>
    {
        "ServerController", "ServerLoaderController", "GameServiceController", "TextController",
        "MainController", "Interface", "Storage", "MapController", "FightController", "SoundController",
        "ScreenLoader", "StatusPanel", "AdditionalTutor", "TutorialController", "Stock", "TestControll",
        "VKToolsEngine", "UIDRAGGER", "PinchZoom", "InventoryItems", "ProfileItems", "TutorialButton",
        "ManagePanel", "BuildingTutorial", "test"
    };

    private static readonly Assembly Game = typeof(ServerController).Assembly;

    public static readonly Dictionary<string, GameObject> Objects = new Dictionary<string, GameObject>();

    /// <summary>
    /// One object per component class, named after it; the fields a scene would fill get blank
    /// placeholders; the server entry points at serverUrl.
    /// </summary>
    public static void Build(string serverUrl)
    {
        EngineHost.Reset();
        ResetStatics();
        Objects.Clear();

        List<Type> types = Game.GetTypes()
            .Where(t => typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition)
            .OrderBy(t => t.Name).ToList();
        foreach (Type type in types)
        {
            GameObject go = new GameObject(type.Name);
            go.SetActive(false);
            go.AddComponent(type);
            Objects[type.Name] = go;
        }
        foreach (GameObject go in Objects.Values)
        {
            foreach (Component c in go.GetComponents<Component>())
            {
                Fill(c, go.transform);
            }
        }

        Interface ui = Get<Interface>();
        ui.MessageLabel.transform.SetParent(ui.MessageWindow.transform, false);
        ui.MessageButtonLabel.transform.SetParent(ui.MessageWindow.transform, false);
        // Windows start hidden, the placeholder ones under Interface too.
        ui.CloseAllWindows();

        Get<InventoryItems>().CardPrefab = Prefab(typeof(ItemSlot));
        Get<ProfileItems>().CardPrefab = Prefab(typeof(MiniProfile));
        Get<TaskList>().CardPrefab = Prefab(typeof(TaskCard));
        Get<RushRatingWindow>().CardPrefab = Prefab(typeof(RushRatingCard));

        WireTaxes();
        WireRaids();
        WireRatings();
        WireStory();
        WireShop();
        WireInventory();
        WireViews();

        ServerController server = Get<ServerController>();
        server.Server = ServerController.ServerUrls.RELEASE;
        server.ServerAddresses = new[] { serverUrl, serverUrl };
        server.SelectUser = Get<SelectGameUser>();

        foreach (KeyValuePair<string, GameObject> pair in Objects)
        {
            if (Shown.Contains(pair.Key))
                pair.Value.SetActive(true);
        }
    }

    // What each part of the scene needs (prefabs, arrays, components on placeholders), one
    // file a part: SceneTaxes.cs and so on.
    static partial void WireTaxes();
    static partial void WireRaids();
    static partial void WireRatings();
    static partial void WireStory();
    static partial void WireShop();
    static partial void WireInventory();
    static partial void WireViews();

    /// <summary>
    /// A prefab of one component, its fields filled like the scene's.
    /// </summary>
    public static GameObject Prefab(Type type)
    {
        GameObject prefab = EngineHost.CreatePrefab(type.Name);
        Fill(prefab.AddComponent(type), prefab.transform);
        return prefab;
    }

    public static T Get<T>() where T : Component
    {
        return Objects[typeof(T).Name].GetComponent<T>();
    }

    /// <summary>
    /// Every null field that a scene would fill: a window field named after a scene object gets
    /// that object; other objects and components get a blank child; serializable structs and
    /// classes are filled inside.
    /// </summary>
    private static void Fill(object target, Transform parent, int depth = 0)
    {
        if (depth > 3)
            return;
        for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
        {
            foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsDefined(typeof(HideInInspector)))
                {
                    object value = field.GetValue(target);
                    object filled = Placeholder(field.FieldType, field.Name, value, parent, depth);
                    if (filled != value || field.FieldType.IsValueType)
                        field.SetValue(target, filled);
                }
            }
        }
    }

    /// <summary>
    /// How many placeholders an empty array of objects gets.
    /// </summary>
    public const int ArraySize = 6;

    private static object Placeholder(Type type, string name, object value, Transform parent, int depth)
    {
        Type element = type.GetElementType();
        if (type.IsArray && (value == null || ((Array)value).Length == 0) && (typeof(UnityEngine.Object).IsAssignableFrom(element) || IsSerializable(element)))
        {
            Array array = Array.CreateInstance(element, ArraySize);
            for (int i = 0; i < ArraySize; i++)
            {
                array.SetValue(Placeholder(element, name + i, null, parent, depth), i);
            }
            return array.GetValue(0) == null ? value : array;
        }
        bool isNull = value == null || (value is UnityEngine.Object o && !o);
        if (type == typeof(GameObject))
        {
            if (!isNull)
                return value;
            GameObject window;
            if (Objects.TryGetValue(name, out window))
                return window;
            return Child(name, parent).gameObject;
        }
        if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
        {
            if (!isNull)
                return value;
            GameObject child = Child(name, parent).gameObject;
            if (typeof(Transform).IsAssignableFrom(type))
                return child.transform;
            Component component = child.AddComponent(type);
            Fill(component, child.transform, depth + 1);
            return component;
        }
        if (typeof(ScriptableObject).IsAssignableFrom(type) || type == typeof(Sprite) || type == typeof(Material))
        {
            if (!isNull)
                return value;
            object blank = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : Activator.CreateInstance(type);
            ((UnityEngine.Object)blank).name = name;
            return blank;
        }
        if (typeof(UnityEngine.Events.UnityEventBase).IsAssignableFrom(type) && value == null && !type.IsAbstract)
            return Activator.CreateInstance(type);
        if (IsSerializable(type))
        {
            if (value == null)
            {
                if (type.GetConstructor(Type.EmptyTypes) == null && !type.IsValueType)
                    return null;
                value = Activator.CreateInstance(type);
            }
            Fill(value, Child(name, parent), depth);
        }
        return value;
    }

    private static bool IsSerializable(Type type)
    {
        return type.IsDefined(typeof(SerializableAttribute)) && type.Namespace == null && !type.IsEnum && !type.IsPrimitive;
    }

    private static Transform Child(string name, Transform parent)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent, false);
        return child.transform;
    }

    /// <summary>
    /// The game keeps its singletons and events in statics; a new scene starts them afresh.
    /// </summary>
    private static void ResetStatics()
    {
        foreach (Type type in Game.GetTypes().Where(t => !t.IsGenericTypeDefinition))
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (field.IsLiteral || field.IsInitOnly)
                    continue;
                if (typeof(Delegate).IsAssignableFrom(field.FieldType) || (field.Name == "Instance" && typeof(MonoBehaviour).IsAssignableFrom(field.FieldType)))
                    field.SetValue(null, null);
            }
        }
        OnlineBuffer.Instance = new OnlineBuffer();
        Player.Instance = new Player();
        StaticData.Instance = null;
        BalanceController.Instance = null;
        WorldController.Instance = new WorldController();
        LeagueController.Instance = new LeagueController();
        ClanController.Instance = new ClanController();
        ClanWarController.Instance = new ClanWarController();
        ShopController.Instance = new ShopController();
        ServerController.StaticLoaded = false;
        TutorialController.InProgress = false;
        MainController.InBattle = false;
        MainController.CurrentBattle = BattleType.None;
        Interface.InterfaceMode = Interface.UIMode.Team;
    }
}
