// The stand-in for the game's server: its state (the accounts of seed.json, the static data), its
// clock, and what it computes from them (taxes, the full player answer, the rating).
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
/// World is seed.json (accounts, sign-in ids, raid members, rating, clan war) with its relative
/// times made absolute at load, each account completed from "account_defaults"; Static is
/// StaticData.json.
/// </summary>
internal class GameServerState
{
    public readonly string Folder;
    public readonly string StaticText;
    public readonly JsonObject Static;
    public readonly JsonObject World;
    public int Offset;

    public GameServerState(string folder)
    {
        Folder = folder;
        StaticText = File.ReadAllText(Path.Combine(folder, "StaticData.json"));
        Static = Parse(StaticText);
        World = Parse(File.ReadAllText(Path.Combine(folder, "seed.json")));
        MakeTimesAbsolute(World, new HashSet<string>(Arr(World, "relative_time_keys").Select(k => (string)k)), Now);
        foreach (JsonNode account in Arr(World, "accounts"))
        {
            foreach (KeyValuePair<string, JsonNode> pair in (JsonObject)World["account_defaults"])
            {
                account[pair.Key] = account[pair.Key] ?? pair.Value.DeepClone();
            }
        }
    }

    /// <summary>
    /// Real Unix seconds plus the offset that AdvanceTime moves.
    /// </summary>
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
        return Arr(World, "accounts").OfType<JsonObject>().FirstOrDefault(a => Int(a["user"]["id"]) == id);
    }

    /// <summary>
    /// The account a sign-in id is bound to, or 0; "{device_id}" in a bound id stands for the
    /// device that asks. An exact binding wins.
    /// </summary>
    public int BoundAccount(string gpId, string deviceId)
    {
        JsonNode exact = GpIds[gpId];
        JsonNode pattern = GpIds.FirstOrDefault(p => p.Key.Contains("{device_id}") && p.Key.Replace("{device_id}", deviceId) == gpId).Value;
        return Int(exact ?? pattern);
    }

    /// <summary>
    /// Gold per hour as MainController.UpdateTaxes counts it: the Gold of the captured cities, plus
    /// each building's GoldReward (when above 0) for every captured city that holds it.
    /// </summary>
    public float Income(JsonObject account)
    {
        JsonArray cities = Arr(account, "cities");
        HashSet<int> owned = new HashSet<int>(cities.Select(c => Int(c["id"])));
        int gold = Arr(Static, "islands").SelectMany(i => Arr(i, "CityList")).Where(c => owned.Contains(Int(c["ID"]))).Sum(c => Int(c["Gold"]));
        foreach (JsonNode building in Arr(Static, "buildings"))
        {
            int id = Int(building["ID"]);
            int holders = cities.Where(c => Arr(c, "buildings").Any(b => Int(b) == id)).Select(c => Int(c["id"])).Distinct().Count();
            gold += Math.Max(0, Int(building["GoldReward"])) * holders;
        }
        return gold;
    }

    /// <summary>
    /// The gold stored since last_tax_time, period by period at each period's rate, truncated.
    /// </summary>
    public int StoredTax(JsonObject account)
    {
        int[] periods = Arr(Static["config"], "tax_periods").Select(Int).ToArray();
        int[] rates = Arr(Static["config"], "tax_rates").Select(Int).ToArray();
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

    /// <summary>
    /// The full player answer; the clan war is the player's clan against the seed's "clan_war".
    /// </summary>
    public JsonObject Full(JsonObject account)
    {
        JsonObject answer = new JsonObject();
        foreach (string key in new[] { "user", "cities", "tasks", "adv_tutorial", "tutorials", "league", "clan", "stock", "quest_points", "reputation", "heroes", "items" })
        {
            answer[key] = account[key].DeepClone();
        }
        JsonNode war = World["clan_war"];
        bool atWar = Int(account["clan"]["id"]) != 0 && Int(war?["clan2"]?["id"]) != 0;
        JsonNode none = Parse("{\"id\":0,\"name\":\"\",\"regions\":0}");
        answer["clan_war"] = new JsonObject
        {
            ["clan1"] = atWar ? account["clan"].DeepClone() : none.DeepClone(),
            ["clan2"] = atWar ? war["clan2"].DeepClone() : none,
            ["end_time"] = atWar ? Int(war["end_time"]) : 0
        };
        return answer;
    }

    /// <summary>
    /// The account as a raid member: {user: {UserID, UserName, ClanName, Level, LeagueID}, heroes
    /// (the battle team)}.
    /// </summary>
    public JsonObject RaidMember(JsonObject account)
    {
        JsonNode user = account["user"];
        JsonObject member = new JsonObject { ["UserID"] = Int(user["id"]), ["UserName"] = (string)user["name"], ["ClanName"] = (string)account["clan"]["name"] };
        member["Level"] = Int(user["level"]);
        member["LeagueID"] = Int(user["league_id"]);
        JsonNode[] heroes = Arr(account, "heroes").Where(h => Bool(h["battle"])).Select(h => h.DeepClone()).ToArray();
        return new JsonObject { ["user"] = member, ["heroes"] = new JsonArray(heroes) };
    }

    /// <summary>
    /// The rating list: the seed's players and the current player with its "rush" columns.
    /// </summary>
    public List<JsonObject> Rating()
    {
        List<JsonObject> users = Arr(World, "rating").Select(u => (JsonObject)u.DeepClone()).ToList();
        JsonNode user = Current["user"];
        JsonObject me = new JsonObject { ["id"] = Int(user["id"]), ["name"] = (string)user["name"], ["level"] = Int(user["level"]) };
        foreach (KeyValuePair<string, JsonNode> column in (JsonObject)Current["rush"])
        {
            me[column.Key] = column.Value.DeepClone();
        }
        users.Add(me);
        return users;
    }

    public byte[] StaticZip()
    {
        using (MemoryStream memory = new MemoryStream())
        {
            using (ZipArchive zip = new ZipArchive(memory, ZipArchiveMode.Create, true))
            using (Stream entry = zip.CreateEntry("StaticData.json").Open())
            {
                entry.Write(Encoding.UTF8.GetBytes(StaticText));
            }
            return memory.ToArray();
        }
    }

    /// <summary>
    /// locale_{lang}.json, or locale_en.json for a language without a file.
    /// </summary>
    public byte[] Locale(string lang)
    {
        string file = Path.Combine(Folder, "locale_" + Path.GetFileName(lang) + ".json");
        return File.ReadAllBytes(File.Exists(file) ? file : Path.Combine(Folder, "locale_en.json"));
    }

    public static JsonObject Parse(string text)
    {
        return (JsonObject)JsonNode.Parse(text, null, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
    }

    /// <summary>
    /// A number, a numeric string or a boolean as a number; anything else (or null) is 0.
    /// </summary>
    public static double Num(JsonNode node)
    {
        JsonValueKind kind = node == null ? JsonValueKind.Null : node.GetValueKind();
        string text = kind == JsonValueKind.String ? node.GetValue<string>() : kind == JsonValueKind.Number ? node.ToJsonString() : null;
        double value;
        return kind == JsonValueKind.True ? 1 : double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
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
        return parent?[key] as JsonArray ?? new JsonArray();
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
        JsonObject obj = node as JsonObject;
        foreach (string key in obj == null ? new List<string>() : obj.Select(p => p.Key).ToList())
        {
            if (keys.Contains(key) && obj[key]?.GetValueKind() == JsonValueKind.Number && Int(obj[key]) != 0)
                obj[key] = now + Int(obj[key]);
            else
                MakeTimesAbsolute(obj[key], keys, now);
        }
        foreach (JsonNode item in node as JsonArray ?? new JsonArray())
        {
            MakeTimesAbsolute(item, keys, now);
        }
    }
}
