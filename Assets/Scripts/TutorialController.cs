/*
 * Runs a numbered tutorial overlay. BeginStep records the step in the static Step, shows only the
 * windows and backgrounds whose TutorialWindow Code equals it, and prepares the scene for certain
 * steps. FinishStep then starts the next step, hides the overlay at pause points or ends the
 * tutorial, and undoes per-step setup. StartTutorial lowers and saves the music volume, blocks map
 * scrolling and begins step 1. FinishAll restores the volume, re-enables scrolling and destroys
 * the overlay.
 */
using MovementEffects;
using System.Collections.Generic;
using UnityEngine;

public class TutorialController : MonoBehaviour
{
    public static TutorialController Instance;
    public List<TutorialWindow> TutorialBack;
    public List<TutorialWindow> TutorialWindows;
    public AudioSource WorldMusic;
    public GameObject AllTutorial;
    public static bool InProgress;
    /// <summary>
    /// Holds the last number passed to BeginStep; FinishAll does not reset it.
    /// </summary>
    public static int Step;
    public Canvas TutorialCanvas;

    public GameObject TutorialPrefab;
    public Transform TutorialRoot;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    void Start()
    {
        if (AllTutorial != null)
        {
            AllTutorial.SetActive(false);
        }
    }

    /// <summary>
    /// The step equal to TutorialWindows.Count ends everything, e.g. with 33 windows, finishing
    /// step 33 calls FinishAll. Steps 5, 6, 13 and any step above 30 hide the overlay instead of
    /// starting the next step, and the step-specific actions below run after that choice.
    /// </summary>
    public void FinishStep(int number)
    {
        // Any exception is only logged, so the tutorial stays in whatever state it had reached.
        try
        {
            if (number > 0)
            {
                if (number == TutorialWindows.Count)
                {
                    FinishAll();
                }
                else
                {
                    if (number == 5 || number == 6 || number == 13 || number > 30)
                    {
                        AllTutorial.SetActive(false);
                    }
                    else
                    {
                        BeginStep(number + 1);
                    }
                }
                if (number == 2)
                {
                    ManagePanel.Instance.ToDefaultLayer();
                }
                if (number == 6)
                {
                    AllTutorial.SetActive(false);
                    FightController.Instance.PauseHeroes(false);
                }
                if (number == 13)
                {
                    AllTutorial.SetActive(false);
                }
                if (number == 20)
                {
                    Interface.Instance.CloseAllWindows();
                    Interface.Instance.ShowLeagueList();
                }
                if (number == 23)
                {
                    Interface.Instance.CloseAllWindows();
                    Interface.Instance.SetStatusMode(0);

                }
                if (number == 26)
                {
                    Interface.Instance.CloseAllWindows();
                    Interface.Instance.SetStatusMode(0);
                }
                // The overlay hidden just before, since 31 is above 30, is shown again because
                // BeginStep reactivates AllTutorial: step 32 runs if the first building card is
                // not constructed, otherwise step 33.
                if (number == 31)
                {
                    foreach(var card in BuildingsWindow.Instance.panel.cardList)
                    {
                        print("Constructed: " + card.isAlreadyConstructed);
                    }

                    if (!BuildingsWindow.Instance.panel.cardList[0].isAlreadyConstructed)
                    {
                        BeginStep(32);
                    }
                    else
                    {
                        BeginStep(33);
                    }
                }
                if (number == 32)
                {
                    // Index 31 is a list position, not a step Code.
                    TutorialBack[31].gameObject.SetActive(false);
                    TutorialWindows[31].gameObject.SetActive(false);
                }
            }
        }
        catch (System.Exception e)
        {
            Debug.Log("Exception when finish tutorial step: " + e);
        }
    }

    public void FinishAll()
    {
        InProgress = false;
        AllTutorial.SetActive(false);
        MapController.Instance.EnableScroll();
        if (QuestWindow.Instance != null)
        {
            QuestWindow.Instance.EnableScroll();
        }
        if (AllTutorial != null)
        {
            Destroy(AllTutorial);
        }

        // Saving to PlayerPrefs keeps the restored 0.5 volume across sessions.
        WorldMusic.volume = 0.5f;
        PlayerPrefs.SetFloat("MusicVolume", 0.5f);
    }

    public void StartTutorial()
    {
        // Music drops to 0.25 for the tutorial and is saved, so it stays lowered until FinishAll
        // restores it.
        WorldMusic.volume = 0.25f;
        PlayerPrefs.SetFloat("MusicVolume", 0.25f);

        InProgress = true;
        PlayerPrefs.SetString("OnNotific", "on");
        AllTutorial.SetActive(true);
        BeginStep(1);
        if (MapController.Instance != null)
        {
            MapController.Instance.DisableScroll();
        }
    }

    public void BeginStep(int number)
    {
        Step = number;
        foreach (var tutorialwindow in TutorialWindows)
        {
            // Every entry is toggled, so a window from the previous step is hidden and any windows
            // sharing the Code show together.
            tutorialwindow.gameObject.SetActive(tutorialwindow.GetComponent<TutorialWindow>().Code == number);
        }
        foreach (var backwindow in TutorialBack)
        {
            backwindow.gameObject.SetActive(backwindow.GetComponent<TutorialWindow>().Code == number);
        }
        AllTutorial.SetActive(true);
        if (number == 2)
        {
            ManagePanel.Instance.ToFrontLayer();
        }
        if (number == 4)
        {
            MapController.Instance.MoveToFirstCity();
        }
        if (number == 6)
        {
            // Step 6 renders the overlay through the fight camera and pauses the heroes; step 7
            // switches back to the main camera, and FinishStep(6) unpauses them.
            TutorialCanvas.worldCamera = FightController.CurrentCamera;
            FightController.Instance.PauseHeroes(true);
        }
        if (number == 7)
        {
            TutorialCanvas.worldCamera = Camera.main;
        }

        if (number == 31)
        {
            Interface.Instance.BackgroundPress();
            MapController.Instance.MoveToFirstCaptured();
        }
    }
}
