/*
 * Shows the player's accumulated taxes and lets them collect them. While enabled, the window calls
 * MainController's tax update once per second. It redraws from MainController, OnlineBuffer and
 * BalanceController values when it is enabled and whenever the server reports a map update.
 * Collecting requires the same condition that turns the button green. A successful collect tells
 * the server, resets local taxes, refreshes the cities and plays a coin-flight animation.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TaxesWindow : MonoBehaviour
{
    public static TaxesWindow Instance;

    public Text GoldTotal;
    public Text GoldPerHour;
    public ColorBar IncomeProgress;
    public Text IncomeText;
    public Text ButtonTimerLabel;
    public GameObject CollectActive;
    public GameObject CollectDisabled;

    public Sprite GreenButton;
    public Sprite GreyButton;
    public GameObject CollectButton;

    /// <summary>
    /// Keys 0 to 6 map tax period indices to the seven inspector colours; the dictionary is filled
    /// in Awake only.
    /// </summary>
    public Dictionary<int, Color> PeriodColors = new Dictionary<int, Color>();
    public Color Color1;
    public Color Color2;
    public Color Color3;
    public Color Color4;
    public Color Color5;
    public Color Color6;
    public Color Color7;

    public GameObject coinsPrefab;
    public RectTransform[] startPoints;
    public RectTransform coinsTarget;
    public RectTransform coinsContainer;

    private void Awake()
    {
        // Only the first instance registers itself and fills PeriodColors; a later duplicate keeps
        // an empty colour dictionary, so it never recolours the progress bar.
        if (Instance == null)
        {
            Instance = this;
            PeriodColors.Add(0, Color1);
            PeriodColors.Add(1, Color2);
            PeriodColors.Add(2, Color3);
            PeriodColors.Add(3, Color4);
            PeriodColors.Add(4, Color5);
            PeriodColors.Add(5, Color6);
            PeriodColors.Add(6, Color7);
        }
    }

    private void OnEnable()
    {
        MainController.LastTaxesCollect = OnlineBuffer.ServerTime;
        // Cancelling first leaves exactly one repeating UpdateTaxes call; the first runs with no
        // delay and the rest run every second.
        CancelInvoke("UpdateTaxes");
        InvokeRepeating("UpdateTaxes", 0f, 1f);
        UpdateWindow();
    }

    private void OnDisable()
    {
        CancelInvoke("UpdateTaxes");
        AdditionalTutor.Instance.checkTutorialCancel(AdditionalTutor.TutorialType.CollectTax, 3);
    }

	// Use this for initialization
	void Start ()
    {
        // These subscriptions stay while the window is disabled and are removed when it is
        // destroyed.
        ServerController.OnTaskUpdate += UpdateTaxes;
        ServerController.OnMapUpdated += UpdateWindow;
	}

    private void OnDestroy()
    {
        ServerController.OnTaskUpdate -= UpdateTaxes;
        ServerController.OnMapUpdated -= UpdateWindow;
    }

    public void Collect()
    {
        // This is the same check UpdateWindow uses to pick the green sprite, so a grey button
        // never collects; zero taxes also block collection.
        if (MainController.Instance.IsCanCollect() && MainController.CurrentTaxesAmount > 0f)
        {
            ServerController.Instance.CollectTaxes();
            MainController.Instance.ResetTaxes();
            SoundController.Instance.PlaySound("TaxCollect");
            // Collecting stays blocked locally until something else sets CanCollectTaxes again.
            MainController.CanCollectTaxes = false;
            MapController.Instance.UpdateCities();

            startCoinsFly();
        }
    }

    private void startCoinsFly()
    {
        List<ObjectFlyController> flyControllers = new List<ObjectFlyController>();
        for(int i = 0; i < startPoints.Length; i++)
        {
            // One coin is spawned per start point, so an empty startPoints array plays no
            // animation.
            GameObject go = Instantiate(coinsPrefab);
            go.transform.SetParent(coinsContainer);
            // Parenting can change the local scale, so it is reset to one, and the coin is then
            // placed at the start point's world position.
            go.transform.localScale = Vector3.one;
            go.transform.position = startPoints[i].position;

            flyControllers.Add(go.GetComponent<ObjectFlyController>());
        }

        // Every coin is created before any starts moving, so they all set off together.
        for(int i = 0; i < flyControllers.Count; i++)
        {
            flyControllers[i].StartMoving(coinsTarget);
        }
    }

    public void UpdateTaxes()
    {
        MainController.Instance.UpdateTaxes();
    }

    public void UpdateWindow()
    {
        GoldTotal.text = MainController.CurrentTaxesAmount.ToString();
        // The fraction is truncated, so 12.9 shows as "+ 12".
        int perHour = (int)MainController.TaxesPerHour;
        GoldPerHour.text = "+ " + perHour.ToString();

        TimeSpan ts;

        // For example, with a cooldown of 3600 and 600 seconds elapsed, the remaining 3000 goes to
        // the timer label and the disabled state is shown.
        int elapsed = OnlineBuffer.ServerTime - OnlineBuffer.Instance.LastTaxTime;
        if(elapsed < BalanceController.TaxesCooldown)
        {
            ts = Interface.GetTimeSpan(BalanceController.TaxesCooldown - elapsed);
            // Duration() makes the span non-negative before it is formatted.
            ButtonTimerLabel.text = ts.Duration().ToString();

            CollectDisabled.SetActive(true);
            CollectActive.SetActive(false);
        }
        else
        {
            CollectDisabled.SetActive(false);
            CollectActive.SetActive(true);
        }

        ts = Interface.GetTimeSpan((int)MainController.SecondsToNextPeriod);
        IncomeText.text = ts.Duration().ToString();
        IncomeProgress.SetProgress(MainController.TaxesProgress);

        if (MainController.Instance.IsCanCollect() && MainController.CurrentTaxesAmount > 0f)
        {
            CollectButton.GetComponent<Image>().sprite = GreenButton;
        }
        else
        {
            CollectButton.GetComponent<Image>().sprite = GreyButton;
        }

        int periodIndex = MainController.TaxPeriodIndex;
        // A period index with no colour leaves the bar with its previous colour.
        if(PeriodColors.ContainsKey(periodIndex))
        {
            IncomeProgress.SetColor(PeriodColors[periodIndex]);
        }
    }

    public void CloseWindow()
    {
        Interface.Instance.CloseTaxesWindow();
    }

    public void CheckServerTax()
    {
        ServerController.Instance.GetServerTax();
    }
}
