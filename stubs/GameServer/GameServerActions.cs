// The stand-in for the game's server: what each action of ServerController's protocol does to the
// state, and the answer it computes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;
using static GameServerState;

/// <summary>
/// Runs one request on the state. Answers are JSON objects with "server_time", or
/// {"error": locale key}; static_data is a zip and locale the locale file. Actions that change the
/// player answer the full player answer.
/// </summary>
internal class GameServerActions
{
    private static readonly string[] RatingColumns = { "rush_attacker_rating", "level", "rush_gold_grabbed_total", "rush_gold_grabbed_week" };

    private readonly GameServerState state;
    private readonly Dictionary<string, Func<JsonObject>> actions;
    private Dictionary<string, string> form;
    private JsonObject account;
    private JsonObject user;

    public GameServerActions(GameServerState state)
    {
        this.state = state;
        actions = new Dictionary<string, Func<JsonObject>>
        {
            ["static_version"] = () => new JsonObject { ["data"] = new JsonObject { ["static_version"] = Int(state.Static["static_version"]) } },
            ["user"] = () => state.Full(account),
            ["check_gp_id"] = CheckGpId,
            ["set_new_account"] = SetNewAccount,
            ["save_prev_account"] = () => Plain(() => state.GpIds[Text("gp_id")] = Int(user["id"])),
            ["collect_taxes"] = CollectTaxes,
            ["get_tax"] = () => state.Full(account),
            ["set_island"] = SetIsland,
            ["collect_task"] = CollectTask,
            ["tutorial_step"] = TutorialStep,
            ["tutorial_reward"] = TutorialReward,
            ["storyline_step"] = StorylineStep,
            ["buy_training_points"] = BuyTrainingPoints,
            ["buy_quest_points"] = BuyQuestPoints,
            ["buy_slot"] = BuySlot,
            ["hire_hero"] = HireHero,
            ["train_hero"] = TrainHero,
            ["item_puton"] = () => Dress(true),
            ["item_putoff"] = () => Dress(false),
            ["raid_list"] = () => RaidAnswer(Number("clan") != 0),
            ["raid_register"] = RaidRegister,
            ["raid_fight"] = RaidFight,
            ["rating"] = Rating,
            ["member_profile"] = MemberProfile,
            ["buy_pack"] = BuyPack,
            ["log"] = () => new JsonObject()
        };
    }

    public byte[] Handle(Dictionary<string, string> request, out string contentType)
    {
        form = request;
        account = state.Current;
        user = (JsonObject)account["user"];
        contentType = "application/json; charset=utf-8";
        string action = Text("action", string.Empty);
        JsonObject answer;
        try
        {
            if (action == "static_data")
            {
                contentType = "application/zip";
                return state.StaticZip();
            }
            if (action == "locale")
                return state.Locale(Text("lang", "en"));
            Func<JsonObject> run;
            if (!actions.TryGetValue(action, out run))
                throw new GameServerError("Error_UnknownAction");
            answer = run();
        }
        catch (GameServerError e)
        {
            answer = new JsonObject { ["error"] = e.Key };
        }
        catch (Exception)
        {
            answer = new JsonObject { ["error"] = "Error_BadRequest" };
        }
        answer["server_time"] = state.Now;
        return Encoding.UTF8.GetBytes(answer.ToJsonString());
    }

    /// <summary>
    /// Another account bound to the sign-in id is offered ("other"); an unbound id is bound to the
    /// current account.
    /// </summary>
    private JsonObject CheckGpId()
    {
        string gpId = Text("gp_id");
        int me = Int(user["id"]);
        int bound = state.BoundAccount(gpId, Text("device_id", string.Empty));
        JsonObject other = bound != 0 && bound != me ? state.Account(bound) : null;
        if (other == null && bound == 0)
            state.GpIds[gpId] = me;
        if (other == null)
            return new JsonObject();
        JsonNode them = other["user"];
        JsonObject summary = new JsonObject { ["id"] = bound, ["name"] = (string)them["name"] };
        foreach (string key in new[] { "level", "gold", "crystals" })
        {
            summary[key] = Int(them[key]);
        }
        summary["heroes"] = Arr(other, "heroes").Count;
        summary["sieges"] = Arr(other, "cities").Count;
        return new JsonObject { ["other"] = summary, ["sieges"] = Arr(account, "cities").Count };
    }

    private JsonObject SetNewAccount()
    {
        int bound = state.BoundAccount(Text("gp_id"), Text("device_id", string.Empty));
        Check(bound != 0 && state.Account(bound) != null, "Error_NoAccount");
        return Plain(() => state.World["current"] = bound);
    }

    private JsonObject CollectTaxes()
    {
        Check(state.Now - Int(user["last_tax_time"]) >= Int(state.Static["config"]["taxes_cooldown"]), "Error_TaxesNotReady");
        Add(user, "gold", state.StoredTax(account));
        user["last_tax_time"] = state.Now;
        return state.Full(account);
    }

    private JsonObject SetIsland()
    {
        int id = Number("island_id");
        Check(Find(Arr(state.Static, "islands"), "ID", id) != null, "Error_UnknownIsland");
        user["island_id"] = id;
        return state.Full(account);
    }

    private JsonObject CollectTask()
    {
        JsonObject task = Find(Arr(account, "tasks"), "DynamicID", Number("task_id"));
        Check(task != null, "Error_UnknownTask");
        Check(Int(task["Progress"]) >= Int(task["ParameterMax"]), "Error_TaskNotDone");
        Reward(Int(task["RewardGold"]), Int(task["RewardCrystals"]), Int(task["RewardExp"]), 0);
        Arr(account, "tasks").Remove(task);
        return state.Full(account);
    }

    /// <summary>
    /// Records a tutorial as done (once, with a new record id); a guided tutorial then waits for
    /// its reward.
    /// </summary>
    private JsonObject TutorialStep()
    {
        int id = Number("tutorial_id");
        JsonArray done = Arr(account, "tutorials");
        if (Find(done, "id", id) == null)
            done.Add(new JsonObject { ["id"] = id, ["record"] = done.Select(t => Int(t["record"])).DefaultIfEmpty(9000).Max() + 1 });
        JsonObject guided = Find(Arr(account, "adv_tutorial"), "ID", id);
        if (guided != null)
            guided["isWaitForReward"] = true;
        return state.Full(account);
    }

    private JsonObject TutorialReward()
    {
        JsonObject record = Find(Arr(account, "tutorials"), "record", Number("record_id"));
        Check(record != null, "Error_UnknownTutorial");
        string id = Int(record["id"]).ToString(CultureInfo.InvariantCulture);
        JsonObject guided = Find(Arr(account, "adv_tutorial"), "ID", Int(record["id"]));
        Check(guided != null && Bool(guided["isWaitForReward"]), "Error_RewardTaken");
        Reward(Int(state.World["tutorial_rewards"]?[id]), 0, 0, 0);
        Arr(account, "adv_tutorial").Remove(guided);
        return state.Full(account);
    }

    /// <summary>
    /// Applies the rewards of one answer of the current step (an item reward adds a copy of that
    /// item) and moves on to the next step.
    /// </summary>
    private JsonObject StorylineStep()
    {
        JsonArray lines = Arr(state.Static, "storyline");
        int step = Int(user["storyline_step"]);
        JsonObject line = Find(lines, "id", step);
        JsonObject result = line == null ? null : Find(Arr(line, "results"), "id", Number("result_id"));
        Check(result != null, "Error_StorylineAnswer");
        Reward(Int(result["reward_gold"]), Int(result["reward_gems"]), Int(result["reward_exp"]), Int(result["reward_magic_dust"]));
        int itemId = Int(result["is_reward_item"]);
        JsonObject item = Find(Arr(account, "items"), "itemID", itemId);
        if (itemId != 0)
            user["reward_item"] = itemId;
        if (item != null)
            Arr(item, "copies").Add(new JsonObject { ["id"] = Copies().Select(c => Int(c["id"])).DefaultIfEmpty(100).Max() + 1, ["hero"] = 0, ["slot"] = 0 });
        user["storyline_step"] = step + 1;
        user["storyline_wait"] = Find(lines, "id", step + 1) != null;
        return state.Full(account);
    }

    private JsonObject BuyTrainingPoints()
    {
        int count = Number("count");
        Check(count > 0, "Error_BadCount");
        JsonNode pack = state.World["training_points_pack"];
        int size = Math.Max(1, Int(pack["count"]));
        Spend("crystals", (count * Int(pack["gems"]) + size - 1) / size);
        Add(user, "training_points", count);
        return state.Full(account);
    }

    private JsonObject BuyQuestPoints()
    {
        int count = Number("count");
        Check(count > 0, "Error_BadCount");
        Spend("crystals", Int(account["quest_points"]["gems"]));
        Add(user, "quest_points", count);
        return state.Full(account);
    }

    private JsonObject BuySlot()
    {
        JsonObject slot = Find(Arr(state.Static, "slots"), "ID", Int(user["team_slots"]) + 1);
        Check(slot != null, "Error_NoSlot");
        Spend("gold", Int(slot["NeedGold"]));
        Add(user, "team_slots", 1);
        return state.Full(account);
    }

    /// <summary>
    /// A new level 1 hero from the hire offer in that slot, its class's stat raised by its rarity;
    /// it joins the battle team while the team has a free slot.
    /// </summary>
    private JsonObject HireHero()
    {
        JsonObject offer = Find(Arr(state.World, "hire_offers"), "slot", Number("slot"));
        Check(offer != null, "Error_UnknownOffer");
        Spend("gold", Int(offer["price"]));
        JsonArray heroes = Arr(account, "heroes");
        int rare = Int(offer["RareLevel"]);
        int basicClass = Int(offer["BasicClass"]);
        JsonArray stats = new JsonArray();
        for (int stat = 1; stat <= 5; stat++)
        {
            stats.Add(new JsonObject { ["id"] = stat, ["value"] = stat == 5 ? 100 + 40 * rare : stat == basicClass ? 10 + 4 * rare : 5 + rare });
        }
        heroes.Add(new JsonObject
        {
            ["HeroID"] = heroes.Select(h => Int(h["HeroID"])).DefaultIfEmpty(0).Max() + 1,
            ["UserID"] = Int(user["id"]),
            ["Level"] = 1,
            ["RareLevel"] = rare,
            ["BasicClass"] = basicClass,
            ["battle"] = heroes.Count(h => Bool(h["battle"])) < Int(user["team_slots"]),
            ["stats"] = stats
        });
        return state.Full(account);
    }

    /// <summary>
    /// Pays the training's gold Price, adds its Stats (strength, agility, intellect, speed) to the
    /// hero and records it in "trainings"; a hero trains once at a time.
    /// </summary>
    private JsonObject TrainHero()
    {
        int heroId = Number("hero_id");
        JsonObject hero = Find(Arr(account, "heroes"), "HeroID", heroId);
        JsonObject training = Find(Arr(state.Static, "trainings"), "ID", Number("training_id"));
        JsonArray records = Arr(account, "trainings");
        Check(hero != null, "Error_UnknownHero");
        Check(training != null, "Error_UnknownTraining");
        Check(!records.Any(r => Int(r["hero_id"]) == heroId && Int(r["end_time"]) > state.Now), "Error_HeroTraining");
        Spend("gold", Int(training["Price"]));
        JsonArray gains = Arr(training, "Stats");
        for (int i = 0; i < gains.Count; i++)
        {
            JsonObject stat = Find(Arr(hero, "stats"), "id", i + 1);
            if (stat == null && Int(gains[i]) != 0)
                Arr(hero, "stats").Add(stat = new JsonObject { ["id"] = i + 1, ["value"] = 0 });
            if (stat != null)
                stat["value"] = Num(stat["value"]) + Int(gains[i]);
        }
        records.Add(new JsonObject { ["hero_id"] = heroId, ["training_id"] = Int(training["ID"]), ["start_time"] = state.Now, ["end_time"] = state.Now + Int(training["Length"]) });
        return state.Full(account);
    }

    /// <summary>
    /// The stand-in can confirm no receipt with a store, so it refuses every pack and credits none.
    /// </summary>
    private JsonObject BuyPack()
    {
        throw new GameServerError("Error_ReceiptRefused");
    }

    /// <summary>
    /// item_puton: a free copy goes on the hero's slot; item_putoff: a worn copy comes off.
    /// </summary>
    private JsonObject Dress(bool on)
    {
        int copyId = Number("item_id");
        JsonObject copy = Copies().FirstOrDefault(c => copyId != 0 && Int(c["id"]) == copyId);
        Check(copy != null, "Error_UnknownItem");
        Check(on == (Int(copy["hero"]) == 0), on ? "Error_ItemWorn" : "Error_ItemNotWorn");
        int heroId = on ? Number("hero_id") : 0;
        int slot = on ? Number("slot_id") : 0;
        if (on)
        {
            Check(Find(Arr(account, "heroes"), "HeroID", heroId) != null, "Error_UnknownHero");
            Check(!Copies().Any(c => Int(c["hero"]) == heroId && Int(c["slot"]) == slot), "Error_SlotBusy");
        }
        // A plain answer: the client dresses or undresses the slot itself (UIDRAGGER).
        return Plain(() =>
        {
            copy["hero"] = heroId;
            copy["slot"] = slot;
        });
    }

    private IEnumerable<JsonObject> Copies()
    {
        return Arr(account, "items").SelectMany(i => Arr(i, "copies")).OfType<JsonObject>();
    }

    /// <summary>
    /// The full answer with the player's raid of that kind and its members: the seed's members,
    /// and the player once registered.
    /// </summary>
    private JsonObject RaidAnswer(bool isClan)
    {
        string kind = isClan ? "clan" : "personal";
        JsonNode raid = account["raids"][kind];
        JsonArray members = new JsonArray(Arr(state.World["raid_members"], kind).Select(m => m.DeepClone()).ToArray());
        if (Int(raid["raid_id"]) != 0)
            members.Add(state.RaidMember(account));
        return With(With(state.Full(account), "raid", raid.DeepClone()), "members", members);
    }

    private JsonObject RaidRegister()
    {
        bool isClan = Number("clan") != 0;
        int difficulty = Number("difficulty");
        int level = Int(user["level"]);
        JsonNode raid = account["raids"][isClan ? "clan" : "personal"];
        JsonObject info = Arr(state.Static, "raids").OfType<JsonObject>().FirstOrDefault(r => Int(r["difficulty"]) == difficulty && Int(r["level_from"]) <= level && level <= Int(r["level_to"]));
        Check(!isClan || Int(account["clan"]["id"]) != 0, "Error_NoClan");
        Check(Int(raid["raid_id"]) == 0, "Error_RaidRegistered");
        Check(info != null, "Error_UnknownRaid");
        raid["raid_id"] = RaidId(info);
        raid["last_fight"] = 0;
        return RaidAnswer(isClan);
    }

    /// <summary>
    /// Spends a raid point (once no fight falls in the current cooldown window) and answers the
    /// raid's enemies: 2 + difficulty heroes above the player's level; for a clan raid the chest,
    /// item_count ids of the player's items of the raid's item_level.
    /// </summary>
    private JsonObject RaidFight()
    {
        bool isClan = Number("clan") != 0;
        JsonNode raid = account["raids"][isClan ? "clan" : "personal"];
        string points = isClan ? "clanRaidPoints" : "personalRaidPoints";
        int cooldown = Int(state.Static["config"][isClan ? "clan_raid_cooldown" : "personal_raid_cooldown"]);
        JsonObject info = Arr(state.Static, "raids").OfType<JsonObject>().FirstOrDefault(r => RaidId(r) == Int(raid["raid_id"]));
        Check(Int(raid["raid_id"]) != 0 && info != null, "Error_NotRegistered");
        Check(Int(user[points]) > 0, "Error_NoRaidPoints");
        Check(Int(raid["last_fight"]) < state.Now - state.Now % cooldown, "Error_RaidCooldown");
        Add(user, points, -1);
        raid["last_fight"] = state.Now;
        int difficulty = Int(info["difficulty"]);
        int level = Int(user["level"]) + difficulty;
        JsonArray enemy = new JsonArray();
        for (int i = 0; i < 2 + difficulty; i++)
        {
            JsonArray stats = new JsonArray(new JsonObject { ["id"] = 1 + i % 3, ["value"] = 4 * level }, new JsonObject { ["id"] = 5, ["value"] = 40 * level * difficulty });
            enemy.Add(new JsonObject { ["HeroID"] = 9000 + 10 * difficulty + i, ["UserID"] = 0, ["Level"] = level, ["RareLevel"] = difficulty + 1, ["BasicClass"] = 1 + i % 3, ["stats"] = stats });
        }
        JsonNode chest = isClan ? Arr(info, "clan").FirstOrDefault() : null;
        JsonNode[] items = Arr(account, "items").Where(i => Int(i["itemLevel"]) == Int(chest?["item_level"])).Select(i => (JsonNode)Int(i["itemID"])).Take(Int(chest?["item_count"])).ToArray();
        return With(With(state.Full(account), "enemy", enemy), "chest", new JsonArray(items));
    }

    private static int RaidId(JsonObject info)
    {
        JsonNode first = Arr(info, "personal").FirstOrDefault() ?? Arr(info, "clan").FirstOrDefault();
        return first == null ? 0 : Int(first["raidID"]);
    }

    private JsonObject Rating()
    {
        string column = Text("sort");
        Check(RatingColumns.Contains(column), "Error_UnknownColumn");
        JsonNode[] sorted = state.Rating().OrderByDescending(u => Num(u[column])).ThenBy(u => Int(u["id"])).ToArray<JsonNode>();
        return new JsonObject { ["users"] = new JsonArray(sorted) };
    }

    private JsonObject MemberProfile()
    {
        int id = Number("member_id");
        JsonObject member = state.Rating().FirstOrDefault(u => Int(u["id"]) == id);
        Check(member != null, "Error_UnknownMember");
        return new JsonObject { ["member"] = member };
    }

    private string Text(string name, string fallback = null)
    {
        string value;
        if (form.TryGetValue(name, out value))
            return value;
        Check(fallback != null, "Error_BadRequest");
        return fallback;
    }

    private int Number(string name)
    {
        return int.Parse(Text(name), NumberStyles.Integer, CultureInfo.InvariantCulture);
    }

    private static void Check(bool condition, string error)
    {
        if (!condition)
            throw new GameServerError(error);
    }

    private void Spend(string key, int amount)
    {
        Check(Int(user[key]) >= amount, key == "gold" ? "Error_NotEnoughGold" : "Error_NotEnoughCrystals");
        Add(user, key, -amount);
    }

    private void Reward(int gold, int crystals, int exp, int dust)
    {
        Add(user, "gold", gold);
        Add(user, "crystals", crystals);
        Add(user, "exp", exp);
        Add(user, "magic_dust", dust);
    }

    private static JsonObject Plain(Action change)
    {
        change();
        return new JsonObject();
    }

    private static JsonObject With(JsonObject answer, string key, JsonNode value)
    {
        answer[key] = value;
        return answer;
    }
}
