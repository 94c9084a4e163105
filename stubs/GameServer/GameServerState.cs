// The stand-in for the game's server: its state (the accounts of seed.json, the static data), its
// clock, and what it computes from them (taxes, the full player answer).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

/// <summary>
/// The server's data: World is seed.json (accounts, sign-in ids, raid members, rating, clan war)
/// with its relative times made absolute at load; Static is StaticData.json.
/// </summary>
internal class GameServerState
{
    private const string Defaults = "{\"cities\":[],\"tasks\":[],\"adv_tutorial\":[],\"tutorials\":[],"
        + "\"league\":{\"state\":0,\"battles_left\":0,\"joined\":false,\"end_time\":0},\"clan\":{\"id\":0,\"name\":\"\",\"regions\":0},"
        + "\"stock\":{\"id\":0,\"start_time\":0},\"quest_points\":{\"id\":0,\"gems\":0},"
        + "\"rush\":{\"rush_attacker_rating\":0,\"rush_gold_grabbed_total\":0,\"rush_gold_grabbed_week\":0},"
        + "\"raids\":{\"personal\":{\"raid_id\":0,\"last_fight\":0},\"clan\":{\"raid_id\":0,\"last_fight\":0}},"
        + "\"heroes\":[],\"items\":[],\"trainings\":[]}";

    private static readonly JsonDocumentOptions ReadOptions = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };

    public readonly string Folder;
    public readonly JsonObject Static;
    public readonly JsonObject World;
    public readonly string StaticText;
    public int Offset;

    public GameServerState(string folder)
    {
        Folder = folder;
        StaticText = File.ReadAllText(Path.Combine(folder, "StaticData.json"));
        Static = Parse(StaticText);
        World = Parse(File.ReadAllText(Path.Combine(folder, "seed.json")));
        HashSet<string> timeKeys = new HashSet<string>(Arr(World, "relative_time_keys").Select(k => (string)k));
        MakeTimesAbsolute(World, timeKeys, Now);
        JsonObject defaults = Parse(Defaults);
        foreach (JsonObject account in Arr(World, "accounts").Cast<JsonObject>())
        {
            foreach (KeyValuePair<string, JsonNode> pair in defaults)
            {
                if (account[pair.Key] == null)
                    account[pair.Key] = pair.Value.DeepClone();
            }
        }
    }

    public int Now
    {
        get { return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds() + Offset; }
    }

    public JsonObject GpIds
    {
        get { return (JsonObject)World["gp_ids"]; }
    }

    public JsonObject Current
    {
        get { return Account(Int(World["current"])); }
    }

    public JsonObject Account(int id)
    {
        return Arr(World, "accounts").Cast<JsonObject>().FirstOrDefault(a => Int(a["user"]["id"]) == id);
    }

    /// <summary>
    /// The account a sign-in id is bound to, or 0; "{device_id}" in a bound id stands for the
    /// device that asks.
    /// </summary>
    public int BoundAccount(string gpId, string deviceId)
    {
        foreach (KeyValuePair<string, JsonNode> pair in GpIds)
        {
            if (pair.Key == gpId)
                return Int(pair.Value);
        }
        foreach (KeyValuePair<string, JsonNode> pair in GpIds)
        {
            if (pair.Key.Contains("{device_id}") && pair.Key.Replace("{device_id}", deviceId ?? string.Empty) == gpId)
                return Int(pair.Value);
        }
        return 0;
    }

    #region Taxes
    /// <summary>
    /// Gold per hour: the Gold of the captured cities, plus each building's GoldReward for every
    /// captured city that holds it (MainController.UpdateTaxes).
    /// </summary>
    public float Income(JsonObject account)
    {
        JsonArray cities = Arr(account, "cities");
        HashSet<int> owned = new HashSet<int>(cities.Select(c => Int(c["id"])));
        float income = 0;
        foreach (JsonNode island in Arr(Static, "islands"))
        {
            foreach (JsonNode city in island["CityList"].AsArray())
            {
                if (owned.Contains(Int(city["ID"])))
                    income += Int(city["Gold"]);
            }
        }
        foreach (JsonNode building in Arr(Static, "buildings"))
        {
            int id = Int(building["ID"]);
            int holders = cities.Where(c => Arr(c, "buildings").Any(b => Int(b) == id)).Select(c => Int(c["id"])).Distinct().Count();
            if (Int(building["GoldReward"]) > 0)
                income += Int(building["GoldReward"]) * holders;
        }
        return income;
    }

    /// <summary>
    /// The gold stored since last_tax_time, period by period at each period's rate, truncated.
    /// </summary>
    public int StoredTax(JsonObject account)
    {
        JsonNode config = Static["config"];
        int[] periods = config["tax_periods"].AsArray().Select(Int).ToArray();
        int[] rates = config["tax_rates"].AsArray().Select(Int).ToArray();
        float income = Income(account);
        int elapsed = Math.Max(0, Now - Int(account["user"]["last_tax_time"]));
        int start = 0;
        float stored = 0;
        for (int i = 0; i < periods.Length; i++)
        {
            int inPeriod = Math.Min(elapsed - start, periods[i]);
            if (inPeriod <= 0)
                break;
            stored += income * rates[i] / 100f * inPeriod / 3600f;
            if (elapsed - start < periods[i])
                break;
            start += periods[i];
        }
        return (int)stored;
    }
    #endregion

    #region Answers
    /// <summary>
    /// The full player answer: the user, the captured cities, lists, league, clan, offer, clan war,
    /// heroes and items.
    /// </summary>
    public JsonObject Full(JsonObject account)
    {
        JsonObject answer = new JsonObject();
        foreach (string key in new[] { "user", "cities", "tasks", "adv_tutorial", "tutorials", "league", "clan", "stock", "quest_points", "heroes", "items" })
        {
            answer[key] = account[key].DeepClone();
        }
        JsonObject war = (JsonObject)World["clan_war"];
        bool atWar = Int(account["clan"]["id"]) != 0 && war != null && Int(war["clan2"]["id"]) != 0;
        JsonObject none = new JsonObject { ["id"] = 0, ["name"] = string.Empty, ["regions"] = 0 };
        answer["clan_war"] = new JsonObject
        {
            ["clan1"] = atWar ? account["clan"].DeepClone() : none.DeepClone(),
            ["clan2"] = atWar ? war["clan2"].DeepClone() : none.DeepClone(),
            ["end_time"] = atWar ? Int(war["end_time"]) : 0
        };
        return answer;
    }

    /// <summary>
    /// The account as a raid member: {user: {UserID, UserName, ClanName, Level, LeagueID}, heroes}.
    /// </summary>
    public JsonObject RaidMember(JsonObject account)
    {
        JsonNode user = account["user"];
        JsonArray heroes = new JsonArray(Arr(account, "heroes").Where(h => Bool(h["battle"])).Select(h => h.DeepClone()).ToArray());
        return new JsonObject
        {
            ["user"] = new JsonObject
            {
                ["UserID"] = Int(user["id"]),
                ["UserName"] = (string)user["name"],
                ["ClanName"] = (string)account["clan"]["name"],
                ["Level"] = Int(user["level"]),
                ["LeagueID"] = Int(user["league_id"])
            },
            ["heroes"] = heroes
        };
    }

    /// <summary>
    /// The rating list: the seed's players and the current player, with the rush columns.
    /// </summary>
    public List<JsonObject> Rating()
    {
        List<JsonObject> users = Arr(World, "rating").Select(u => (JsonObject)u.DeepClone()).ToList();
        JsonObject me = (JsonObject)Current["rush"].DeepClone();
        me["id"] = Int(Current["user"]["id"]);
        me["name"] = (string)Current["user"]["name"];
        me["level"] = Int(Current["user"]["level"]);
        users.Add(me);
        return users;
    }

    public byte[] StaticZip()
    {
        using (MemoryStream memory = new MemoryStream())
        {
            using (ZipArchive zip = new ZipArchive(memory, ZipArchiveMode.Create, true))
            {
                using (Stream entry = zip.CreateEntry("StaticData.json").Open())
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(StaticText);
                    entry.Write(bytes, 0, bytes.Length);
                }
            }
            return memory.ToArray();
        }
    }

    public byte[] Locale(string lang)
    {
        string file = Path.Combine(Folder, "locale_" + Path.GetFileName(lang ?? "en") + ".json");
        if (!File.Exists(file))
            file = Path.Combine(Folder, "locale_en.json");
        return File.ReadAllBytes(file);
    }
    #endregion

    #region JSON helpers
    public static JsonObject Parse(string text)
    {
        return (JsonObject)JsonNode.Parse(text, null, ReadOptions);
    }

    public static double Num(JsonNode node)
    {
        if (node == null)
            return 0;
        switch (node.GetValueKind())
        {
            case JsonValueKind.Number:
                return double.Parse(node.ToJsonString(), CultureInfo.InvariantCulture);
            case JsonValueKind.String:
                double value;
                return double.TryParse(node.GetValue<string>(), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
            case JsonValueKind.True:
                return 1;
            default:
                return 0;
        }
    }

    public static int Int(JsonNode node)
    {
        return (int)Num(node);
    }

    public static bool Bool(JsonNode node)
    {
        return Num(node) != 0;
    }

    public static JsonArray Arr(JsonNode parent, string key)
    {
        return parent[key] as JsonArray ?? new JsonArray();
    }

    /// <summary>
    /// The first object of the array whose key holds that number.
    /// </summary>
    public static JsonObject Find(JsonArray array, string key, int value)
    {
        return array.OfType<JsonObject>().FirstOrDefault(o => Int(o[key]) == value);
    }

    public static void Add(JsonNode parent, string key, int amount)
    {
        parent[key] = Int(parent[key]) + amount;
    }

    private static void MakeTimesAbsolute(JsonNode node, HashSet<string> keys, int now)
    {
        if (node is JsonObject obj)
        {
            foreach (string key in obj.Select(p => p.Key).ToList())
            {
                if (keys.Contains(key) && obj[key] != null && obj[key].GetValueKind() == JsonValueKind.Number && Int(obj[key]) != 0)
                    obj[key] = now + Int(obj[key]);
                else
                    MakeTimesAbsolute(obj[key], keys, now);
            }
        }
        else if (node is JsonArray array)
        {
            foreach (JsonNode item in array)
            {
                MakeTimesAbsolute(item, keys, now);
            }
        }
    }
    #endregion
}
