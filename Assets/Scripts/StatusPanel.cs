/*
 * Top status bar showing gold, crystals, level, magic dust, the league label and timer, and quest
 * and clan indicators. It refreshes on enable once static data is loaded, and on language change.
 * FixedUpdate also refreshes it at most once per real-time second while out of battle in team
 * mode. The league part depends on whether the player has joined: joined players get a green or
 * orange button, a battles-left count or a countdown, and a raised label; others get no buttons or
 * timer.
 */
using UnityEngine;
using System;

using UnityEngine.UI;

public class StatusPanel : MonoBehaviour
{
    public static StatusPanel Instance;

    public Text GoldLabel;
    public Text CrystalLabel;
    public Text GloryLabel;
    public Text TimerLabel;
    public Text LeagueLabel;
    public Text DustLabel;

    public GameObject IndicatorQuest;
    public GameObject IndicatorClan;
    public GameObject IndicatorClanWar;
    public GameObject GreenButton;
    public GameObject OrangeButton;

    /// <summary>
    /// Stamp of the last periodic refresh, in seconds of real time since startup.
    /// </summary>
    float LastUpdate = 0;

    Vector3 LabelPosWithoutTimer = new Vector3(0.0f, 1.0f, 0.0f);
    Vector3 LabelPosWithTimer = new Vector3(0.0f, 7.0f, 0.0f);
    
    void Awake()
    {
        // Only the first panel registers as the instance and subscribes to language changes; it
        // unsubscribes when destroyed.
        if (Instance == null)
        {
            Instance = this;
            ServerController.OnLanguageChange += UpdatePanel;
        }
    }

    private void OnDestroy()
    {
        ServerController.OnLanguageChange -= UpdatePanel;
    }

    private void Start()
    {
        UpdateIndicators();
    }

	private void OnEnable()
	{
        if (ServerController.StaticLoaded)
        {
            UpdatePanel();
        }
	}

    public void FixedUpdate()
    {
        // realtimeSinceStartup ignores Time.timeScale, so the one-second refresh keeps running
        // even when game time is slowed or paused.
        if (!MainController.InBattle &&
            ServerController.StaticLoaded &&
            Interface.InterfaceMode == Interface.UIMode.Team &&
            Time.realtimeSinceStartup - LastUpdate >= 1)
        {
            LastUpdate = Time.realtimeSinceStartup;
            UpdatePanel();
        }
    }

    public void PressProfile()
    {
        Interface.Instance.OpenMyProfile();
    }

    public void UpdateIndicators()
    {
        IndicatorQuest.SetActive(MainController.QuestAvaliable);
        IndicatorClan.SetActive(MainController.ClanAvaliable);
        IndicatorClanWar.SetActive(MainController.ClanWarAvaliable);
    }

    public void UpdatePanel()
    {
        if (Player.Instance != null)
        {
            GoldLabel.text = Player.Instance.Gold.ToString();
            CrystalLabel.text = Player.Instance.Crystals.ToString();
            GloryLabel.text = Player.Instance.Level.ToString();
            DustLabel.text = Player.Instance.MagicDust.ToString();

            string label = LeagueController.Instance.GetLeagueText();
            // League text may contain <n> markers, which become spaces for this single-line label.
            label = label.Replace("<n>", " ");
            LeagueLabel.text = label;

            if (LeagueController.Instance.isJoined())
            {
				// Tournament states 1 and 2 show the orange button; any other state shows the
				// green one.
				if(LeagueController.TournamentState == 1 || LeagueController.TournamentState == 2)
				{
					GreenButton.SetActive(false);
                    OrangeButton.SetActive(true);
				}
				else
				{
					GreenButton.SetActive(true);
					OrangeButton.SetActive(false);
				}

                // In state 2 with battles remaining, the timer slot shows the number of battles
                // left instead of a time.
                if (LeagueController.TournamentState == 2 && LeagueController.BattlesLeft > 0)
                {
					TimerLabel.text = string.Empty + LeagueController.BattlesLeft;
					TimerLabel.gameObject.SetActive(true);
                }
                else
                {
                    int timer = LeagueController.Instance.GetLeagueTimer();
                    TimeSpan t1 = Interface.GetTimeSpan(timer);

                    // Duration makes the span positive, so a negative timer still prints as a
                    // positive time.
                    TimerLabel.text = t1.Duration().ToString();
                    TimerLabel.gameObject.SetActive(true);

                }

                // The label is moved up to 7 to make room for the timer; without a timer it sits
                // at 1.
                LeagueLabel.transform.localPosition = LabelPosWithTimer;

            }
            else
            {
                GreenButton.SetActive(false);
                OrangeButton.SetActive(false);
                TimerLabel.gameObject.SetActive(false);
                LeagueLabel.transform.localPosition = LabelPosWithoutTimer;
            }
        }

        // Indicators are refreshed even when there is no player instance.
        UpdateIndicators();
    }
}
