/*
 * Hands out inspector-assigned sprites and prefabs, using the given number directly as an array
 * index. Island, country, language and clan-map lookups are forwarded to WorldController,
 * StaticData and TextController. Awake publishes the instance, so callers going through Instance
 * need this component to have woken first. An index outside an array throws
 * IndexOutOfRangeException.
 */
using UnityEngine;

/// <summary>
/// Hands out the sprites and prefabs that the scene gives it, and names from the static data.
/// </summary>
public class Storage : MonoBehaviour
{
    public static Storage Instance;

    public Sprite[] IslandIcons;
    public Sprite[] HeroMiniIcons;
    public Sprite[] CountryIcons;
    public Sprite[] LeagueIcons;
    public Sprite[] QuestGroupIcons;
    public Sprite[] TaskIcons;
    public Sprite[] itemsIcons;
    public GameObject[] ClanBuildings;

    void Awake()
    {
        Instance = this;
    }

    public MapStructure ClanWarMap
    {
        // Read anew on each call, so it follows StaticData.Instance if that is replaced.
        get { return StaticData.Instance.clan_war_map; }
    }

    private static Sprite Pick(Sprite[] sprites, int index)
    {
        return sprites[index];
    }

    public Island GetIsland(int id)
    {
        return WorldController.Instance.GetIsland(id);
    }

    public Sprite GetIslandIcon(string id)
    {
        // Island ids count from 1 and icons from 0, so id "3" picks IslandIcons[2]; a non-numeric
        // id makes int.Parse throw.
        return Pick(IslandIcons, int.Parse(id) - 1);
    }

    public Sprite GetHeroMiniIcon(int basicClass) { return Pick(HeroMiniIcons, basicClass); }
    public Sprite GetCountryIcon(int country) { return Pick(CountryIcons, country); }
    public Sprite GetLeagueIcon(int league) { return Pick(LeagueIcons, league); }
    public Sprite GetQuestGroupIcon(int group) { return Pick(QuestGroupIcons, group); }
    public Sprite GetTaskIcon(int taskType) { return Pick(TaskIcons, taskType); }

    /// <summary>
    /// The locale key of a country's name.
    /// </summary>
    public string GetCountry(int code)
    {
        return StaticData.Instance.countries[code];
    }

    public string GetLanguage(int code)
    {
        foreach (LanguageType language in TextController.Instance.LanguageList.Values)
        {
            if (language.ID == code)
                return language.Name;
        }
        // Falls back to the LangNumbers name of the code; a code with no such enum member prints
        // as its number.
        return ((LangNumbers)code).ToString();
    }

    /// <summary>
    /// The key of a language's files, e.g. "en" for 0.
    /// </summary>
    public string GetLanguageKey(int code)
    {
        return ((LangNumbers)code).ToString().ToLowerInvariant();
    }

    public HexInfo GetClanMapHex(int x, int y)
    {
        return ClanWarMap.GetHex(x, y);
    }

    public GameObject GetClanBuilding(int cityType)
    {
        return ClanBuildings[cityType];
    }
}
