/*
 * Holds the game state shared between screens in static fields and computes the tax figures.
 * UpdateTaxes sums hourly income from owned cities and buildings. It walks the configured tax
 * periods over the seconds since the last collect to find the stored gold, the current period and
 * its progress, then refreshes an open TaxesWindow. ServerController calls it whenever a user
 * arrives, and ResetTaxes and IsCanCollect work from the same LastTaxTime.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The game's state between screens: the language, the battle under way, the indicators and the
/// city taxes.
/// </summary>
public class MainController : MonoBehaviour
{
    public static MainController Instance;

    public static bool InBattle;
    public static BattleType CurrentBattle;
    public static int LastBattleKills;
    public static int KillsMyHeroes;

    public static float CurrentTaxesAmount;
    public static float TaxesPerHour;
    public static float TaxesPerHourBest;
    public static float SecondsToNextPeriod;
    public static float TaxesProgress;
    public static int TaxPeriodIndex;
    public static bool CanCollectTaxes;
    public static float LastTaxesCollect;

    public bool HireReady;

    public static int CurrentLanguage
    {
        get { return TextController.CurrentLocalization; }
        set { TextController.CurrentLocalization = value; }
    }

    public static bool QuestAvaliable
    {
        // True when any task is ready to collect; false before the balance exists.
        get { return BalanceController.Instance != null && BalanceController.Instance.Tasks.Exists(t => t.ProgressProcent >= 1f); }
    }

    public static bool ClanAvaliable
    {
        // True while ClanID is 0, which is what LoadLists stores when the answer's clan has no id.
        get { return ClanController.Instance.ClanID == 0; }
    }

    public static bool ClanWarAvaliable
    {
        get { return ClanWarController.Instance.IsHasClanWarNow(); }
    }

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Income per hour from the captured cities and the buildings in them; gold is stored since the
    /// last collect at the rate of each income period in turn.
    /// </summary>
    public void UpdateTaxes()
    {
        if (!ServerController.StaticLoaded)
            return;

        float income = 0;
        foreach (Island island in WorldController.Instance.Islands)
        {
            foreach (City city in island.CityList)
            {
                if (city.Owned)
                    income += city.Gold;
            }
        }
        foreach (BuildingInfo building in WorldController.Instance.Buildings)
        {
            income += building.GetTotalIncome();
        }

        int[] periods = StaticData.Instance.config.tax_periods;
        int[] rates = StaticData.Instance.config.tax_rates;
        // Clamped at zero, so a LastTaxTime ahead of ServerTime stores nothing.
        int elapsed = Mathf.Max(0, OnlineBuffer.ServerTime - OnlineBuffer.Instance.LastTaxTime);
        int start = 0;
        float stored = 0;
        // These defaults hold when the elapsed time outlasts every period: the index past the end,
        // no countdown and a full bar.
        TaxPeriodIndex = periods.Length;
        SecondsToNextPeriod = 0;
        TaxesProgress = 1f;
        for (int i = 0; i < periods.Length; i++)
        {
            // Each period stores income at its percentage rate for the seconds spent in it, and
            // tax_rates needs an entry for every period. With income 100 per hour, periods 3600
            // and 7200 at rates 100 and 50, and 5400 s elapsed: period 0 stores 100. Period 1 then
            // gets 1800 s and stores 25, so 125 in all, with index 1, 5400 s to the next period
            // and progress 0.25.
            int inPeriod = Mathf.Min(elapsed - start, periods[i]);
            stored += income * rates[i] / 100f * inPeriod / 3600f;
            if (elapsed - start < periods[i])
            {
                TaxPeriodIndex = i;
                SecondsToNextPeriod = periods[i] - inPeriod;
                TaxesProgress = (float)inPeriod / periods[i];
                break;
            }
            start += periods[i];
        }

        TaxesPerHourBest = income;
        // When the index has no rate, as after the last period with arrays of equal length, the
        // current hourly rate is 0. TaxesPerHourBest keeps the full, undiscounted income.
        TaxesPerHour = TaxPeriodIndex < rates.Length ? income * rates[TaxPeriodIndex] / 100f : 0;
        // Truncated to whole gold. Collecting needs both the cooldown to have passed and at least
        // 1 gold stored.
        CurrentTaxesAmount = (int)stored;
        CanCollectTaxes = IsCanCollect() && CurrentTaxesAmount > 0;

        if (TaxesWindow.Instance != null && TaxesWindow.Instance.gameObject.activeInHierarchy)
            TaxesWindow.Instance.UpdateWindow();
    }

    /// <summary>
    /// Collected: the stored gold is gone and the cooldown starts now.
    /// </summary>
    public void ResetTaxes()
    {
        // Only the local baseline moves, so the next UpdateTaxes counts from this moment.
        OnlineBuffer.Instance.LastTaxTime = OnlineBuffer.ServerTime;
        CurrentTaxesAmount = 0;
    }

    public bool IsCanCollect()
    {
        // The cooldown is counted in server seconds from LastTaxTime.
        return OnlineBuffer.ServerTime - OnlineBuffer.Instance.LastTaxTime >= BalanceController.TaxesCooldown;
    }

    /// <summary>
    /// Finds the object of that name under the pointer.
    /// </summary>
    public bool IsObjectSelected(string name, out GameObject obj)
    {
        // Raycasts all UI under the mouse position and returns the first hit whose name matches
        // exactly; obj is null when nothing matches.
        PointerEventData pointer = new PointerEventData(EventSystem.current);
        pointer.position = Input.mousePosition;
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(pointer, results);
        foreach (RaycastResult result in results)
        {
            if (result.gameObject.name == name)
            {
                obj = result.gameObject;
                return true;
            }
        }
        obj = null;
        return false;
    }
}
