/*
 * Sends every request as a POST form carrying the action, device id and user id, and passes each
 * answer down one path. A transport error shows a retry message and an error field shows its text.
 * Otherwise ApplyAnswer stores the time, user and lists in the shared singletons, then the
 * request's callback runs and OnlineBuffer's update is raised. Connecting runs in order: static
 * version, static data from the loader or the server, locale, then the user, because the balance,
 * world and item code need static data before user lists are parsed. The public methods map game
 * actions to action names and refresh the UI through static events once answers arrive.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// Talks to the game server: each request is a POST form to the URL of the Server entry, each
/// answer is stored in OnlineBuffer, Player and the controllers, then the events are raised.
/// Start connects: static data, locale, then the player.
/// </summary>
public class ServerController : MonoBehaviour
{
    public static ServerController Instance;

    public enum ServerUrls
    {
        DEV,
        RELEASE
    }

    public ServerUrls Server = ServerUrls.RELEASE;
    /// <summary>
    /// The address of each ServerUrls entry, in the enum's order; a setting of the scene.
    /// </summary>
    public string[] ServerAddresses = new string[2];
    public ServerLoaderController Loader;
    public SelectGameUser SelectUser;

    /// <summary>
    /// Set only at the end of LoadStatic; UpdateTaxes and RefreshStatus do nothing until then.
    /// </summary>
    public static bool StaticLoaded;
    /// <summary>
    /// Static callbacks raised after particular answers have been stored, so screens can redraw.
    /// </summary>
    public static Action OnTaskUpdate;
    public static Action OnMapUpdated;
    public static Action OnPersonalRaidUpdate;
    public static Action OnClanRaidUpdate;
    public static Action OnLanguageChange;

    /// <summary>
    /// Holds the static_version answer, parsed by JsonUtility from the shape {data:
    /// {static_version}}.
    /// </summary>
    public StaticParser staticParser = new StaticParser();
    public List<stockData> StockData = new List<stockData>();

    [Serializable]
    public class StaticParser
    {
        public StaticFile staticFile = new StaticFile();
    }

    [Serializable]
    public class StaticFile
    {
        public StaticVersion data = new StaticVersion();
    }

    [Serializable]
    public class StaticVersion
    {
        public int static_version;
    }

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        Connect();
    }

    private string Url
    {
        // The enum value indexes ServerAddresses, so DEV reads entry 0 and RELEASE reads entry 1.
        get { return ServerAddresses[(int)Server]; }
    }

    #region Connect
    public void Connect()
    {
        // Stops every running coroutine, both requests and any half-done connect, so a retry
        // starts from the beginning.
        StopAllCoroutines();
        StartCoroutine(Connecting());
    }

    private IEnumerator Connecting()
    {
        // The loading screen stays up until the user answer arrives or a request fails.
        ScreenLoader.Instance.SetActive(true);

        WWW www = Post("static_version");
        yield return www;
        // On a transport error, Failed shows a message whose button calls Connect again, and the
        // connect stops here.
        if (Failed(www))
            yield break;
        staticParser.staticFile = JsonUtility.FromJson<StaticFile>(www.text);

        Loader.GetStaticVersion();
        string staticText;
        // When Loader.IsResorcesStatic is true, the static file is downloaded and passed through
        // UpdateStaticFile, which returns the text. Otherwise GetStaticText supplies it.
        if (Loader.IsResorcesStatic())
        {
            www = Post("static_data");
            yield return www;
            if (Failed(www))
                yield break;
            staticText = Loader.UpdateStaticFile(www);
        }
        else
        {
            staticText = Loader.GetStaticText();
        }
        LoadStatic(staticText);

        // A failed locale request does not stop the connect. The last cached localization is
        // parsed instead, and nothing is parsed when there is none.
        www = Post("locale", "lang", TextController.UserLanguage);
        yield return www;
        if (www.error == null)
            TextController.CachedLocalization = www.text;
        if (TextController.CachedLocalization != null)
        {
            TextController.Instance.ParseLanguageFile(JSONNode.Parse(TextController.CachedLocalization));
            if (OnLanguageChange != null)
                OnLanguageChange();
        }

        // The user request runs on its own; the game service connection starts at once without
        // waiting for it.
        ConnectPhase2();
        GameServiceController._instance.StartConnection();
    }

    private void LoadStatic(string text)
    {
        // The balance is created here, before any user answer, because LoadLists writes the tasks,
        // tutorials and reputations into it.
        StaticData.Instance = JsonUtility.FromJson<StaticData>(text);
        BalanceController.Instance = new BalanceController(StaticData.Instance);
        WorldController.Instance.Load(StaticData.Instance);
        StockData = new List<stockData>(StaticData.Instance.stocks);
        ShopController.Instance.InitStore(StaticData.Instance.products);
        StaticLoaded = true;
    }

    /// <summary>
    /// Loads the player, after sign-in or a change of account.
    /// </summary>
    public void ConnectPhase2()
    {
        // Runs after Connecting and again when an account is chosen. ApplyAnswer reloads the whole
        // user before this callback runs.
        Send("user", null, answer =>
        {
            ScreenLoader.Instance.SetActive(false);
            if (Stock.Instance != null)
                Stock.Instance.UpdateStock();
            // The overlay is gone once the first-run tutorial has finished in this run.
            if (!OnlineBuffer.Instance.CurrentUserData.tutorial_done && !TutorialController.InProgress && TutorialController.Instance.AllTutorial != null)
                TutorialController.Instance.StartTutorial();
            // The localization's observers (the guided tutorial) show the loaded player.
            TextController.Instance.NotifyObservers();
            // The map redraws with the cities just marked owned.
            RaiseMapUpdate();
        });
    }

    /// <summary>
    /// The request failed: the message window says so, and its button connects again.
    /// </summary>
    private bool Failed(WWW www)
    {
        if (www.error == null)
            return false;
        LogController.Log("Server error: " + www.error, LogController.LogType.Error);
        ScreenLoader.Instance.SetActive(false);
        // Logs the error, hides the loader and offers a reconnect through the message button. The
        // caller must stop whenever this returns true.
        Interface.Instance.ShowMessageWindow(1, TextController.Instance.getText("msg.server.2"), TextController.Instance.getText("Label_Connect"), Connect);
        return true;
    }
    #endregion

    #region Requests
    private WWW Post(string action, params object[] fields)
    {
        WWWForm form = new WWWForm();
        form.AddField("action", action);
        form.AddField("device_id", SystemInfo.deviceUniqueIdentifier);
        form.AddField("user_id", OnlineBuffer.Instance.CurrentUserData.id);
        // Fields are name, value pairs, and every name must be a string for the cast. A trailing
        // name without a value is dropped, and values go through ToString, so {"count", 3} adds
        // count=3.
        for (int i = 0; fields != null && i + 1 < fields.Length; i += 2)
        {
            form.AddField((string)fields[i], fields[i + 1].ToString());
        }
        // Every request goes to the same URL; the action field chooses what the server does.
        return new WWW(Url, form);
    }

    /// <summary>
    /// Sends a request; its answer is stored, then onAnswer runs and the buffer's update is raised.
    /// </summary>
    private void Send(string action, object[] fields = null, Action<JSONNode> onAnswer = null)
    {
        // Post starts the request at once, and the coroutine only waits for it.
        StartCoroutine(Sending(Post(action, fields), onAnswer));
    }

    private IEnumerator Sending(WWW www, Action<JSONNode> onAnswer)
    {
        yield return www;
        if (Failed(www))
            yield break;
        JSONNode answer = JSONNode.Parse(www.text);
        // An answer with a non-empty error field shows the localized text for that key and applies
        // nothing, so the callback and the update event are skipped.
        if (answer["error"] != null && answer["error"].Value != string.Empty)
        {
            Interface.Instance.ShowMessageWindow(1, TextController.Instance.getText(answer["error"].Value));
            yield break;
        }
        // Data is stored first, so both the callback and the OnUpdate listeners read the new
        // values.
        ApplyAnswer(answer);
        if (onAnswer != null)
            onAnswer(answer);
        OnlineBuffer.Instance.InvokeUpdate();
    }

    /// <summary>
    /// Stores every part of an answer that it holds.
    /// </summary>
    private void ApplyAnswer(JSONNode answer)
    {
        // server_time is applied before the user, so UpdateTaxes below measures against the new
        // time.
        if (answer["server_time"] != null)
            OnlineBuffer.ServerTime = answer["server_time"].AsInt;
        JSONNode user = answer["user"];
        // Lists are parsed only from answers that carry a user. Other answers change only the
        // server time.
        if (user != null)
        {
            OnlineBuffer.Instance.CurrentUserData = JsonUtility.FromJson<UserData>(user.ToString());
            OnlineBuffer.Instance.LastTaxTime = OnlineBuffer.Instance.CurrentUserData.last_tax_time;
            Player.currentStorylineStepID = OnlineBuffer.Instance.CurrentUserData.storyline_step;
            Player.isStorylineWait = OnlineBuffer.Instance.CurrentUserData.storyline_wait;
            Player.FractionID = OnlineBuffer.Instance.CurrentUserData.fraction_id;
            // Cities are marked owned before the taxes are computed, because UpdateTaxes sums the
            // owned cities.
            WorldController.Instance.SetOwned(answer["cities"]);
            LoadLists(answer);
            if (MainController.Instance != null)
                MainController.Instance.UpdateTaxes();
        }
    }

    private void LoadLists(JSONNode answer)
    {
        BalanceController balance = BalanceController.Instance;
        // Tasks and advTutorial are replaced with new lists. MyTutorials is rebuilt to map each
        // tutorial id to its record.
        balance.Tasks = FromJsonArray<TaskInfo>(answer["tasks"]);
        balance.advTutorial = FromJsonArray<Tutorial>(answer["adv_tutorial"]);
        OnlineBuffer.Instance.MyTutorials.Clear();
        foreach (JSONNode tutorial in answer["tutorials"].AsArray)
        {
            OnlineBuffer.Instance.MyTutorials[tutorial["id"].AsInt] = tutorial["record"].AsInt;
        }

        JSONNode league = answer["league"];
        // The league id comes from the user data and the rest from the league node.
        LeagueController.CurrentLeague = OnlineBuffer.Instance.CurrentUserData.league_id;
        LeagueController.TournamentState = league["state"].AsInt;
        LeagueController.BattlesLeft = league["battles_left"].AsInt;
        LeagueController.Instance.Joined = league["joined"].AsBool;
        LeagueController.Instance.EndTime = league["end_time"].AsInt;

        JSONNode clan = answer["clan"];
        ClanController.Instance.ClanID = clan["id"].AsInt;
        ClanController.Instance.ClanName = clan["name"].Value;
        ClanController.Instance.RegionsCount = clan["regions"].AsInt;
        OnlineBuffer.Instance.ClanMembers = FromJsonArray<RushUser>(clan["members"]);

        JSONNode stock = answer["stock"];
        // A stock id of 0 or a missing stock means there is no offer. StockInfo then stays empty
        // and LastStock keeps its old value.
        OnlineBuffer.StockAvaliable = stock["id"].AsInt > 0;
        OnlineBuffer.Instance.StockInfo.Clear();
        if (OnlineBuffer.StockAvaliable)
        {
            stockInfo info = new stockInfo();
            info.stockId = stock["id"].AsInt;
            info.StartTime = stock["start_time"].AsInt;
            OnlineBuffer.Instance.StockInfo.Add(info);
            OnlineBuffer.Instance.LastStock = info;
        }
        OnlineBuffer.Instance.QuestPointsOffer.ID = answer["quest_points"]["id"].AsInt;
        OnlineBuffer.Instance.QuestPointsOffer.Gems = answer["quest_points"]["gems"].AsInt;
        // Reputations is rebuilt by group id for GetQuestGroup to read.
        balance.Reputations.Clear();
        foreach (JSONNode group in answer["reputation"].AsArray)
        {
            balance.Reputations[group["id"].AsInt] = group["value"].AsInt;
        }

        JSONNode war = answer["clan_war"];
        // ClanID1 takes the first clan's id even when it is 0, while ParseWarClan turns a clan
        // with id 0 into null.
        ClanWarController.Instance.ClanID1 = war["clan1"]["id"].AsInt;
        ClanWarController.Instance.Clan1 = ParseWarClan(war["clan1"]);
        ClanWarController.Instance.Clan2 = ParseWarClan(war["clan2"]);
        ClanWarController.Instance.EndTime = war["end_time"].AsInt;

        // Heroes are kept by HeroID, as cards hold them.
        List<Hero> known = new List<Hero>(Player.Instance.AllHeroes);
        // Both lists are rebuilt from the answer. BattleHeroes holds the same Hero objects as
        // AllHeroes, for the heroes flagged battle.
        Player.Instance.AllHeroes.Clear();
        Player.Instance.BattleHeroes.Clear();
        foreach (JSONNode node in answer["heroes"].AsArray)
        {
            // A hero already known by HeroID is reused and refilled; otherwise a new one is made.
            Hero hero = ParseHero(node, known.Find(h => h.HeroID == node["HeroID"].AsInt));
            Player.Instance.AllHeroes.Add(hero);
            if (node["battle"].AsBool)
                Player.Instance.BattleHeroes.Add(hero);
        }
        // Items load after heroes because their bonuses are applied to heroes looked up in
        // AllHeroes.
        LoadItems(answer["items"]);
        // ClanWarController listeners are told only after every list is in place.
        if (ClanWarController.OnDataUpdate != null)
            ClanWarController.OnDataUpdate();
    }

    private static ClanWarController.WarClan ParseWarClan(JSONNode clan)
    {
        return clan["id"].AsInt == 0 ? null : new ClanWarController.WarClan { ClanID = clan["id"].AsInt, Name = clan["name"].Value, Regions = clan["regions"].AsInt };
    }

    /// <summary>
    /// A hero as the server sends it: {HeroID, UserID, Level, RareLevel, BasicClass, stats: [{id, value}]};
    /// a known hero is filled anew, its item bonuses left for LoadItems.
    /// </summary>
    private static Hero ParseHero(JSONNode node, Hero hero = null)
    {
        // Every bonus set is replaced, so the stats are rebuilt from the node alone and the item
        // bonuses stay empty until LoadItems adds them.
        hero = hero ?? new Hero();
        hero.Stats = new BonusEffect();
        hero.ItemBonus = new BonusEffect();
        hero.ItemHeroBonus = new BonusEffect();
        hero.HeroID = node["HeroID"].AsInt;
        hero.UserID = node["UserID"].AsInt;
        hero.Level = node["Level"].AsInt;
        hero.RareLevel = node["RareLevel"].AsInt;
        hero.BasicClass = node["BasicClass"].AsInt;
        foreach (JSONNode stat in node["stats"].AsArray)
        {
            hero.Stats.AddEffect(stat["id"].AsInt, stat["value"].AsFloat);
        }
        return hero;
    }

    /// <summary>
    /// The player's items, {itemID, itemLevel, Name, ItemStatID, ItemStatValue, copies: [{id, hero,
    /// slot}]}; the copies worn go to ClothAtUnit. Item objects are kept, as cards hold them.
    /// </summary>
    private void LoadItems(JSONNode items)
    {
        OnlineBuffer buffer = OnlineBuffer.Instance;
        // ClothAtUnit is rebuilt to map each worn copy id to its item. itemsDB keeps the items
        // that this answer does not mention.
        buffer.ClothAtUnit.Clear();
        Player.Instance.ItemsIDs.Clear();
        foreach (JSONNode node in items.AsArray)
        {
            int id = node["itemID"].AsInt;
            Item item;
            if (!buffer.itemsDB.TryGetValue(id, out item))
            {
                item = new Item();
                item.itemID = id;
                // A new item takes its icon from Storage by item id.
                item.ico = Storage.Instance.itemsIcons[id];
                buffer.itemsDB[id] = item;
            }
            item.itemLevel = node["itemLevel"].AsInt;
            item.Name = TextController.Instance.getText(node["Name"].Value);
            item.ItemStatID = node["ItemStatID"].AsInt;
            item.ItemStatValue = node["ItemStatValue"].AsFloat;
            item.itemsOnHero.Clear();
            foreach (JSONNode copy in node["copies"].AsArray)
            {
                item.itemsOnHero[copy["id"].AsInt] = new Item.ItemOnHero { heroID = copy["hero"].AsInt, heroSlot = copy["slot"].AsInt };
                // Copies with hero 0 are in the inventory, so only worn copies go into
                // ClothAtUnit.
                if (copy["hero"].AsInt != 0)
                    buffer.ClothAtUnit[copy["id"].AsInt] = item;
                // Runs for every copy, worn or not, with the hero whose HeroID equals the copy's
                // hero, or null when none does. The fourth argument is true for stat ids above 7,
                // the StatType range.
                InventoryItems.Instance.SetClothBonuses(item.ItemStatID, Player.Instance.AllHeroes.Find(h => h.HeroID == copy["hero"].AsInt), item.ItemStatValue, item.ItemStatID > 7, true, item);
            }
            // itemCount comes from GetFreeCount once all copies are recorded.
            item.itemCount = item.GetFreeCount();
            Player.Instance.ItemsIDs.Add(id);
        }
    }

    /// <summary>
    /// Always builds new Hero objects, used for raid members and enemy teams.
    /// </summary>
    private static List<Hero> ParseHeroes(JSONNode array)
    {
        List<Hero> heroes = new List<Hero>();
        foreach (JSONNode node in array.AsArray)
        {
            heroes.Add(ParseHero(node));
        }
        return heroes;
    }

    private static List<T> FromJsonArray<T>(JSONNode array)
    {
        List<T> list = new List<T>();
        // A null array gives an empty list. Each element is parsed again through JsonUtility from
        // its JSON text.
        for (int i = 0; array != null && i < array.Count; i++)
        {
            list.Add(JsonUtility.FromJson<T>(array[i].ToString()));
        }
        return list;
    }
    #endregion

    #region Game
    public void CollectTaxes()
    {
        Send("collect_taxes", null, answer => RaiseMapUpdate());
    }

    public void GetServerTax()
    {
        Send("get_tax");
    }

    public void SetIsland(int islandID)
    {
        Send("set_island", new object[] { "island_id", islandID }, answer => RaiseMapUpdate());
    }

    private void RaiseMapUpdate()
    {
        if (OnMapUpdated != null)
            OnMapUpdated();
    }

    /// <summary>
    /// The dynamic id is sent as task_id.
    /// </summary>
    public void CollectTaskReward(int dynamicID)
    {
        Send("collect_task", new object[] { "task_id", dynamicID }, answer =>
        {
            if (OnTaskUpdate != null)
                OnTaskUpdate();
        });
    }

    public void SetTutorialStep(int tutorialID)
    {
        Send("tutorial_step", new object[] { "tutorial_id", tutorialID }, answer => TextController.Instance.NotifyObservers());
    }

    public void RewardTutorial(int recordID)
    {
        Send("tutorial_reward", new object[] { "record_id", recordID }, answer => TextController.Instance.NotifyObservers());
    }

    public void SendStorylineStep(int resultID)
    {
        Send("storyline_step", new object[] { "result_id", resultID }, answer => StorylineController.StoryLineUpdate());
    }

    public void BuyTrainingPoints(int count)
    {
        Send("buy_training_points", new object[] { "count", count });
    }

    public void BuyQuestPoints(int count)
    {
        Send("buy_quest_points", new object[] { "count", count });
    }

    public void BuyPack(string packageName, string receipt)
    {
        Send("buy_pack", new object[] { "package", packageName, "receipt", receipt });
    }

    public void HireHero(int slot)
    {
        Send("hire_hero", new object[] { "slot", slot });
    }

    public void BuyTeamSlot()
    {
        Send("buy_slot", null, answer =>
        {
            HeroPanel.Instance.Refresh();
            TextController.Instance.NotifyObservers();
        });
    }

    public void TrainHero(int heroID, int trainingID)
    {
        Send("train_hero", new object[] { "hero_id", heroID, "training_id", trainingID });
    }

    public void ItemPuton(int serverItemID, int heroID, int slotID, GameObject container)
    {
        // The container's view changes only after the server accepts; the callback captures
        // container and the item id.
        Send("item_puton", new object[] { "item_id", serverItemID, "hero_id", heroID, "slot_id", slotID }, answer => UIDRAGGER.Instance.AddItem(container, serverItemID));
    }

    public void ItemPutoff(int serverItemID, GameObject container)
    {
        // The cloth leaves the view only after the server accepts.
        Send("item_putoff", new object[] { "item_id", serverItemID }, answer => UIDRAGGER.Instance.RemoveCloth());
    }

    public void SendLog(int type, string text, bool isCritical)
    {
        Send("log", new object[] { "type", type, "text", text, "critical", isCritical ? 1 : 0 });
    }

    public void GetMemberProfile(int userID)
    {
        Send("member_profile", new object[] { "member_id", userID }, answer => Interface.Instance.OpenMemberProfile(answer["member"]));
    }

    public void RatingUsersGet(string column, bool isRush)
    {
        Send("rating", new object[] { "sort", column, "rush", isRush ? 1 : 0 }, answer => RushRatingWindow.Instance.getRushUsers(answer["users"]));
    }
    #endregion

    #region Raids
    public void GetRaidPersonalList() { SendRaid("raid_list", false); }
    public void GetRaidClanList() { SendRaid("raid_list", true); }
    public void RaidPersonalRegister(int difficulty) { SendRaid("raid_register", false, "difficulty", difficulty); }
    public void RaidClanRegister(int difficulty) { SendRaid("raid_register", true, "difficulty", difficulty); }

    public void RaidPersonalFight() { SendFight(false); }
    public void RaidClanFight() { SendFight(true); }

    /// <summary>
    /// The answer holds the player's raid of that kind and its members.
    /// </summary>
    private void SendRaid(string action, bool isClan, params object[] fields)
    {
        // The clan flag is added after the caller's fields. For a clan raid_register with
        // difficulty 2, the form carries difficulty=2 and clan=1.
        List<object> all = new List<object>(fields) { "clan", isClan ? 1 : 0 };
        Send(action, all.ToArray(), answer =>
        {
            OnlineBuffer.RaidModel raid = isClan ? OnlineBuffer.Instance.CurrentClanRaid : OnlineBuffer.Instance.CurrentPersonalRaid;
            raid.RaidID = answer["raid"]["raid_id"].AsInt;
            raid.LastFightTime = answer["raid"]["last_fight"].AsInt;
            // Filled in place: the raid panels keep the dictionary they were given.
            Dictionary<int, PersonalRaidUser> members = isClan ? OnlineBuffer.Instance.RaidsClanMembers : OnlineBuffer.Instance.RaidsPersonalMembers;
            members.Clear();
            foreach (JSONNode member in answer["members"].AsArray)
            {
                PersonalRaidUser raider = new PersonalRaidUser();
                raider.setUser(JsonUtility.FromJson<RushUser>(member["user"].ToString()));
                raider.SetAllUnits(ParseHeroes(member["heroes"]));
                // Members are keyed by user id, so a repeated user keeps its last entry.
                members[raider.User.UserID] = raider;
            }
            // The event field is read when the answer arrives, so handlers added while the request
            // was pending are called too.
            Action update = isClan ? OnClanRaidUpdate : OnPersonalRaidUpdate;
            if (update != null)
                update();
        });
    }

    private void SendFight(bool isClan)
    {
        // Records the player's gold at send time, before any answer replaces the user data.
        FightController.Instance.gold = Player.Instance.Gold;
        Send("raid_fight", new object[] { "clan", isClan ? 1 : 0 }, answer =>
        {
            OnlineBuffer.Instance.EnemyTeam = ParseHeroes(answer["enemy"]);
            // The clan raid's chest, by item id; none for a personal raid.
            OnlineBuffer.Instance.itemsDropAfterRaid.Clear();
            foreach (JSONNode item in answer["chest"].AsArray)
            {
                // Chest entries are item ids looked up in itemsDB, which must already hold every
                // one of them.
                OnlineBuffer.Instance.itemsDropAfterRaid.Add(OnlineBuffer.Instance.itemsDB[item.AsInt]);
            }
        });
    }
    #endregion

    #region Sign-in
    /// <summary>
    /// Tells the server the sign-in id; when it is bound to another account, the player chooses.
    /// </summary>
    public void checkGooglePlayID()
    {
        Send("check_gp_id", new object[] { "gp_id", Social.localUser.id }, answer =>
        {
            JSONNode other = answer["other"];
            // With no other account there is nothing to choose.
            if (other == null)
                return;
            UserData me = OnlineBuffer.Instance.CurrentUserData;
            // The other account fills the false side and this account the true side. This
            // account's sieges come from the top level of the answer.
            SelectUser.SetData(false, other["heroes"].AsInt, other["id"].AsInt, other["name"].Value, other["sieges"].AsInt, other["level"].AsInt, other["gold"].AsInt, other["crystals"].AsInt);
            SelectUser.SetData(true, Player.Instance.AllHeroes.Count, me.id, me.name, answer["sieges"].AsInt, me.level, me.gold, me.crystals);
            SelectUser.gameObject.SetActive(true);
        });
    }

    public void setNewAccount()
    {
        // Both choices reload the user through ConnectPhase2 once the server answers.
        Send("set_new_account", new object[] { "gp_id", Social.localUser.id }, answer => ConnectPhase2());
    }

    public void savePrevAccount()
    {
        Send("save_prev_account", new object[] { "gp_id", Social.localUser.id }, answer => ConnectPhase2());
    }
    #endregion
}
