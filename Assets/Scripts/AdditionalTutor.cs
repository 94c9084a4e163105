/*
 * Runs a server-driven advanced tutorial on top of the map UI. The first entry of
 * BalanceController's advTutorial list picks a TutorialType, which is matched to an
 * inspector-configured TutorialInfo whose steps hold UnityEvent actions and arrow targets.
 * curTutorStep tracks progress: actionTutorial runs the current step's action, and settingArrow,
 * focusToCity, setDynamicArrowTarget and blackWindow move it forward. The public entry points act
 * only when isStarted, the type and the step all match. The check methods test game state and
 * report completion through sendEndTutor, and updateTutorial resets everything whenever
 * TextController notifies this observer.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using EnumExtension;
using UnityEngine.UI;
using UnityEngine.Events;

public class AdditionalTutor : MonoBehaviour, IObserver
{
    /// <summary>
    /// Set only by the first instance to reach Start; later instances leave it unchanged.
    /// </summary>
    public static AdditionalTutor Instance;

    /// <summary>
    /// Either the cast ID of advTutorial[0] or Empty. Every gated entry point and sendEndTutor
    /// compare against it.
    /// </summary>
    public TutorialType curTutorialType;

    [SerializeField]
    private GraphicRaycaster raycaster;  // to block user interact and unblock after window closing 
    [SerializeField]
    private GameObject panel;            // just a panel to hide clickble objects behind it 
    [SerializeField]
    private Text panelText;              // descripthion of every tut step appears here
    [SerializeField]
    public Arrow arrowController;  // contain arrow object and arrow coltroller

    /// <summary>
    /// Configured entries; setCurTutorial takes the first one whose type equals curTutorialType.
    /// </summary>
    [SerializeField]
    private TutorialInfo[] tutorial;    
    [SerializeField]
    private TutorialButton tutorButton;

    [Header("Coins")]
    public GameObject coinsPrefab;
    public RectTransform[] startPoints;
    public RectTransform coinsTarget;
    public RectTransform coinsContainer;

    /// <summary>
    /// True between startTutor and the next updateTutorial; actionTutorial, actionTutorialRepeating
    /// and checkTutorialCancel do nothing while it is false.
    /// </summary>
    private bool isStarted = false;
    /// <summary>
    /// Set by actionTutorialRepeating. While true, settingArrow keeps the step index in place and
    /// checkTutorialCancel ignores cancels.
    /// </summary>
    private bool isRepeating = false;
    /// <summary>
    /// A struct copy of the matched entry, but its steps array is the same array object as the
    /// entry's, so writes to a step's fields reach both.
    /// </summary>
    private TutorialInfo curTutorial = new TutorialInfo();
    /// <summary>
    /// Stays -1 until the first updateTutorial sets it to 0; it indexes curTutorial.steps.
    /// </summary>
    private int curTutorStep = -1;

    [System.Serializable]
    public struct Arrow
    {
        public RectTransform curTransform;
        public RectTransform originalParent;

        /// <summary>
        /// The arrow is drawn at 0.7 scale, so its offset from the target uses 0.7 of its half
        /// height.
        /// </summary>
        private const float ARROW_SCALE_FACTOR = 0.7f;

        /// <summary>
        /// Parents the arrow to the target and places it just outside the chosen side, measured
        /// from the target's rect centre in local space. Example: a target 100 high and an arrow 60
        /// high with Up give y = centre + 50 + 30 * 0.7 = centre + 71.
        /// </summary>
        public void setArrow(RectTransform target, Directions dir)
        {
            curTransform.gameObject.SetActive(true);
            curTransform.SetParent(target);

            Vector2 pos = Vector2.zero;  
            switch (dir)
            {
                case Directions.Up:
                    pos = new Vector2(target.rect.center.x, 
                                      target.rect.center.y + target.GetHeight() / 2 + curTransform.GetHeight() / 2 * ARROW_SCALE_FACTOR);
                    break;
                case Directions.Down:
                    pos = new Vector2(target.rect.center.x,
                                      target.rect.center.y - target.GetHeight() / 2 - curTransform.GetHeight() / 2 * ARROW_SCALE_FACTOR);
                    break;
                case Directions.Left:
                    // Left and Right still use the arrow's height, because the 90 or 270 degree
                    // rotation turns the arrow's height to lie along the x axis.
                    pos = new Vector2(target.rect.center.x - target.GetWidth() / 2 - curTransform.GetHeight() / 2 * ARROW_SCALE_FACTOR,
                                      target.rect.center.y);
                    break;
                case Directions.Right:
                    pos = new Vector2(target.rect.center.x + target.GetWidth() / 2 + curTransform.GetHeight() / 2 * ARROW_SCALE_FACTOR,
                                      target.rect.center.y);
                    break;
            }

            // The enum value is used directly as the Z angle in degrees.
            curTransform.eulerAngles = new Vector3(0, 0, (int)dir);
            // pos is in the target's local space, so it is converted to world space before it is
            // assigned to the world position.
            curTransform.position = target.TransformPoint(pos);
            curTransform.localScale = new Vector2(ARROW_SCALE_FACTOR, ARROW_SCALE_FACTOR);
        }

        /// <summary>
        /// Returns the arrow to its home parent so it no longer follows a target that may be
        /// destroyed or hidden.
        /// </summary>
        public void ResetArrow()
        {
            curTransform.SetParent(originalParent);
            curTransform.gameObject.SetActive(false);
        }

        // what side of target should arrow be looking at
        public enum Directions
        {
            Up = 0,
            Down = 180,
            Left = 90,
            Right = 270
        }
    }

    [System.Serializable]
    private struct TutorialInfo
    {
        public string name;
        public TutorialSteps[] steps;
        public TutorialType type;

        /// <summary>
        /// Invoked on every updateTutorial once this entry is matched.
        /// </summary>
        public UnityEvent endCondition;
    }

    [System.Serializable]
    private struct TutorialSteps
    {
        public RectTransform arrowTarget;
        public Arrow.Directions arrowDirection;

        public Rect buttonPos;
        public UnityEvent action;
    }

    /// <summary>
    /// Values are compared with the cast advTutorial ID, used as MyTutorials keys and sent to
    /// SetTutorialStep, so each one must equal its server ID.
    /// </summary>
    public enum TutorialType
    {
        Empty              = 0,
        CityCapture1       = 1010,
        CityCapture2       = 1020,
        CityCapture3       = 1090,
        CityCapture4       = 1120,
        CityCapture5       = 1140,
        CityCapture6       = 1200,
        CityCapture7       = 1250,
        CityCapture8       = 1270,

        Build1             = 1030,
        Build2             = 1040,
        Build3             = 1100,
        Build4             = 1130,
        Build5             = 1150,
        Build6             = 1210,
        Build7             = 1260,
        Build8             = 1280,

        Train1             = 1050,
        Quest1             = 1060,
        Quest2             = 1160,
        Quest3             = 1170,
        Quest4             = 1180,
        BuySlot            = 1070,
        BuyHero            = 1080,
        LevelUp1           = 1110,
        LevelUp2           = 1290,
        MagicUpdate        = 1190,
        OpenInfoTnventory  = 1240,
        CityCapture9       = 1300,
        CollectTax         = 1310,
        SearchClan         = 1320,
        AddCloth           = 1230,
        CraftCloth         = 1220,
    }

    /// <summary>
    /// Registers with TextController, so each notification from it reaches UpdateObserver and
    /// rebuilds the tutorial state.
    /// </summary>
    private void Start()
    {
        if (Instance == null) { Instance = this; }
        TextController.Instance.AddObserver(this);
    }

    /// <summary>
    /// Rebuilds everything from scratch: it hides the arrow and stops any run, then decides from
    /// server data whether a tutorial applies. It also serves as the cancel path for
    /// checkTutorialCancel and startTutor.
    /// </summary>
    public void updateTutorial()
    {
        curTutorStep = 0;

        arrowController.ResetArrow();
        isStarted = false;

        // If the data is not loaded yet, curTutorialType keeps its previous value while isStarted
        // is already false, so nothing can advance.
        if (OnlineBuffer.Instance.CurrentUserData == null || BalanceController.Instance == null) { return; }
        // Disable tutorial before loading 
        if (OnlineBuffer.Instance.CurrentUserData.island_id != 1 ||    // if player not on his home island
            BalanceController.Instance.advTutorial.Count == 0 ||       // if tutor not setted on Time Manager
            OnlineBuffer.Instance.CheckOldUser() ||                    // for old player 
            TutorialEngine.Instance.InProgress)
        {
            curTutorialType = TutorialType.Empty;
            tutorButton.tutorActive(false);
            return;
        }

        // Only the first advTutorial entry is ever used.
        tutorButton.updateTutorButtonState(BalanceController.Instance.advTutorial[0]);

        curTutorialType = (TutorialType)BalanceController.Instance.advTutorial[0].ID;

        tutorButton.tutorActive(true);

        // If no configured entry matches, curTutorial is the empty default and the tutorial stays
        // idle.
        setCurTutorial();
        if (curTutorial.type == TutorialType.Empty) { return; }
        // Runs the matched entry's endCondition listeners each time the tutorial is refreshed.
        curTutorial.endCondition.Invoke();
    }

    /// <summary>
    /// Many callers fire this for several types at once, and only the call that matches the running
    /// type and step invokes an action. It also clears isRepeating.
    /// </summary>
    public void actionTutorial(TutorialType tutor, int step)
    {
        if (isStarted && curTutorialType == tutor && curTutorStep == step)
        {
            isRepeating = false;
            curTutorial.steps[step].action.Invoke();
        }
    }

    /// <summary>
    /// Like actionTutorial, but with isRepeat true the step can run again without moving the step
    /// index.
    /// </summary>
    public void actionTutorialRepeating(TutorialType tutor, int step, bool isRepeat)
    {
        if (isStarted && curTutorialType == tutor && curTutorStep == step)
        {
            isRepeating = isRepeat;
            curTutorial.steps[step].action.Invoke();
        }
    }

    /// <summary>
    /// A cancel during a repeating step is ignored; otherwise a match restarts the tutorial through
    /// updateTutorial.
    /// </summary>
    public void checkTutorialCancel(TutorialType tutor, int step)
    {
        if (!isRepeating && isStarted && curTutorialType == tutor && curTutorStep == step)
        {
            updateTutorial();
        }
    }
  
    /// <summary>
    /// Acts as a toggle. When not started, it collects a pending reward or begins at step 0. When
    /// already started, it resets.
    /// </summary>
    public void startTutor()
    {
        if (!isStarted)
        {
            // This reads advTutorial[0], so the list must not be empty here.
            if (BalanceController.Instance.advTutorial[0].isWaitForReward)
            {
                collectReward();
                return;
            }
            isStarted = true;
            curTutorStep = 0;
            actionTutorial(curTutorialType, curTutorStep);
        }
        else { updateTutorial(); }
    }

    // called to focus a city on capture cities step
    public void focusToCity(int cityID)
    {
        // Pans the map to the city and points the arrow at it using the current step's direction,
        // then advances the step.
        Building city = MapController.Instance.getCity(cityID);
        MapController.Instance.MoveToBuilding(city);
        arrowController.setArrow(city.GetComponent<RectTransform>(), curTutorial.steps[curTutorStep].arrowDirection);
        curTutorStep++;
    }

    /// <summary>
    /// This call is not gated. It relies on curTutorStep being a valid index into the current
    /// steps.
    /// </summary>
    public void settingArrow()
    {
        arrowController.setArrow(curTutorial.steps[curTutorStep].arrowTarget, curTutorial.steps[curTutorStep].arrowDirection);
        if (!isRepeating) { curTutorStep++; }       
    }

    /// <summary>
    /// Points at the item the caller chose, found as a child of the step's configured container by
    /// index.
    /// </summary>
    public void setDynamicArrowTarget(int itemIndex)
    {   
        try
        {
            RectTransform target = null;
            switch (curTutorialType)
            {
                case TutorialType.Build1:
                case TutorialType.Quest1:
                    break;
                case TutorialType.Train1:
                case TutorialType.LevelUp1:
                case TutorialType.AddCloth:
                case TutorialType.OpenInfoTnventory:
                case TutorialType.LevelUp2:
                    target = curTutorial.steps[curTutorStep].arrowTarget.GetChild(itemIndex).GetComponent<RectTransform>();
                    break;
                case TutorialType.BuySlot:
                    // For BuySlot the arrow goes to a nested element of the slot item: child 3 of
                    // the item, then child 2 of that.
                    target = curTutorial.steps[curTutorStep].arrowTarget.GetChild(itemIndex).GetChild(3).GetChild(2).GetComponent<RectTransform>();
                    break;
            }

            // Build1 and Quest1 pick no target: their step goes on without the arrow.
            if (target != null) { arrowController.setArrow(target, curTutorial.steps[curTutorStep].arrowDirection); }

            // The step advances even when no arrow was set, which is the case for Build1, Quest1
            // and any type not listed.
            curTutorStep++;
        }
        catch(System.NullReferenceException e)
        {
            // When a lookup is null, the exception is logged and the step index stays where it
            // was.
            LogController.Log("Exception in AdditionalTutorial: " + e.ToString() + " : CURRENT STEP - " + curTutorialType, LogController.LogType.Exception);
        }
    }

    // called when all shows and then enable blackWindow panel
    public void blackWindow()
    {
        // Hides the arrow and blocks the UI behind the description panel, which shows the
        // localized Description of advTutorial[0].
        arrowController.curTransform.gameObject.SetActive(false);
        raycaster.enabled = true;
        panel.SetActive(true);
        panelText.text = TextController.Instance.getText(BalanceController.Instance.advTutorial[0].Description);
        // Advancing here means closeBlackWindow runs the step after the one that opened the
        // window.
        curTutorStep++;
    }

    // close black window and continue
    public void closeBlackWindow()
    {
        raycaster.enabled = false;
        panel.SetActive(false);
        // Re-enters the step flow at the step prepared by blackWindow; this only works while the
        // tutorial is still started.
        actionTutorial(curTutorialType, curTutorStep);
    }

    /// <summary>
    /// Points at the slot of the first item with a count of 4 or more, or at the container when
    /// there is none; the container's children are ordered by item level, starting at level 1.
    /// </summary>
    public void setCraftPos(RectTransform levelContainer)
    {
        Item craftItem = null;

        for (int i = 0; i < OnlineBuffer.Instance.itemsDB.Count; i++)
        {
            if (OnlineBuffer.Instance.itemsDB[i].itemCount >= 4)
            {
                craftItem = OnlineBuffer.Instance.itemsDB[i];
                break;
            }
        }

        // Children are indexed by level minus one, so an item of level 3 uses child 2.
        RectTransform target = craftItem == null ? levelContainer : levelContainer.GetChild(craftItem.itemLevel - 1).GetComponent<ItemLevelController>().getSlot(craftItem.itemID).GetComponent<RectTransform>();
        // Because the steps array is shared, this override also stays in the configured entry for
        // later runs.
        curTutorial.steps[curTutorStep].arrowTarget = target;
        settingArrow();
    }

    public void setInventoryCloth()
    {
        // The player's first item ID is used as an index into itemsDB.
        Item item = OnlineBuffer.Instance.itemsDB[Player.Instance.ItemsIDs[0]];
        RectTransform target = Inventory.Instance.ItemLevels[item.itemLevel - 1].getSlot(item.itemID).GetComponent<RectTransform>();
        curTutorial.steps[curTutorStep].arrowTarget = target;
        settingArrow();
    }

    // check all quest tutor stage
    public void checkQuestEnded()
    {
        // Uses thresholds of 3, 6, 9 and 12 on group 1 reputation. For example, a reputation of 7
        // reports Quest1 and Quest2, but sendEndTutor only forwards the one that is currently
        // active.
        QuestGroup group = BalanceController.Instance.GetQuestGroup(1);

        if (group.Reputation >= 3)
        {
            sendEndTutor(TutorialType.Quest1);

            if (group.Reputation >= 6)
            {
                sendEndTutor(TutorialType.Quest2);

                if (group.Reputation >= 9)
                {
                    sendEndTutor(TutorialType.Quest3);

                    if (group.Reputation >= 12)
                    {
                        sendEndTutor(TutorialType.Quest4);
                    }
                }
            }
        }
    }

    public void checkBuySlot()
    {
        if (Player.Instance.TeamSlots >= 3)
        {
            sendEndTutor(TutorialType.BuySlot);
        }
    }

    public void checkHeroBuy()
    {
        if (Player.Instance.AllHeroes.Count >= 3)
        {
            sendEndTutor(TutorialType.BuyHero);
        }
    }

    public void checkHeroLevelUp()
    {
        // Example: two heroes at level 5 or higher report LevelUp1, and three report both LevelUp1
        // and LevelUp2.
        int highLevelHeroes = 0;
        List<Hero> heroes = Player.Instance.AllHeroes;

        for(int i = 0; i < heroes.Count; i++)
        {
            if(heroes[i].Level >= 5) { highLevelHeroes++; }
        }

        if (highLevelHeroes >= 2) { sendEndTutor(TutorialType.LevelUp1); }
        if (highLevelHeroes >= 3) { sendEndTutor(TutorialType.LevelUp2); }
    }

    public void checkTaxes()
    {
        // Collected at least once: the last collect is later than the registration.
        if (OnlineBuffer.Instance.LastTaxTime > Player.Instance.GetRegisterTime())
        {
            sendEndTutor(TutorialType.CollectTax);
        }
    }

    public void checkMagicUpdate()
    {
        // Reports completion once battle branch 1 has gone above level 1.
        if(BalanceController.Instance.GetBattleBranch(1).Level > 1)
        {
            sendEndTutor(TutorialType.MagicUpdate);
        }
    }

    /// <summary>
    /// A city that is not owned reports nothing.
    /// </summary>
    public void checkCityCaptured(int cityID)
    {
        if (WorldController.Instance.GetCity(cityID).Owned)
        {
            endCityActionTutor(cityID, false);
        }
    }

    public void checkCityBuilded(int cityID)
    {
        if (WorldController.Instance.GetCity(cityID).GetBuildingCount() > 0)
        {
            endCityActionTutor(cityID, true);
        }
    }

    public void checkClothedItem()
    {
        if (OnlineBuffer.Instance.ClothAtUnit.Count > 0)
        {
            sendEndTutor(TutorialType.AddCloth);
        }
    }

    /// <summary>
    /// Reports completion on every call, with no state test.
    /// </summary>
    public void checkClan()
    {
        sendEndTutor(TutorialType.SearchClan);
    }

    /// <summary>
    /// Fans one event out to Build2 through Build8, so whichever of these is running reacts to it.
    /// Build1 is not included.
    /// </summary>
    public void allBuildCheck(int step, bool isCancel)
    {
        if (isCancel)
        {
            Instance.checkTutorialCancel(TutorialType.Build2, step);
            Instance.checkTutorialCancel(TutorialType.Build3, step);
            Instance.checkTutorialCancel(TutorialType.Build4, step);
            Instance.checkTutorialCancel(TutorialType.Build5, step);
            Instance.checkTutorialCancel(TutorialType.Build6, step);
            Instance.checkTutorialCancel(TutorialType.Build7, step);
            Instance.checkTutorialCancel(TutorialType.Build8, step);
        }
        else
        {
            Instance.actionTutorial(TutorialType.Build2, step);
            Instance.actionTutorial(TutorialType.Build3, step);
            Instance.actionTutorial(TutorialType.Build4, step);
            Instance.actionTutorial(TutorialType.Build5, step);
            Instance.actionTutorial(TutorialType.Build6, step);
            Instance.actionTutorial(TutorialType.Build7, step);
            Instance.actionTutorial(TutorialType.Build8, step);
        }
    }

    /// <summary>
    /// Covers all nine capture tutorials, so the same step event drives whichever capture tutorial
    /// is running.
    /// </summary>
    public void allCaptureCheck(int step, bool isCancel)
    {
        if (isCancel)
        {
            Instance.checkTutorialCancel(TutorialType.CityCapture1, step);
            Instance.checkTutorialCancel(TutorialType.CityCapture2, step);
            Instance.checkTutorialCancel(TutorialType.CityCapture3, step);
            Instance.checkTutorialCancel(TutorialType.CityCapture4, step);
            Instance.checkTutorialCancel(TutorialType.CityCapture5, step);
            Instance.checkTutorialCancel(TutorialType.CityCapture6, step);
            Instance.checkTutorialCancel(TutorialType.CityCapture7, step);
            Instance.checkTutorialCancel(TutorialType.CityCapture8, step);
            Instance.checkTutorialCancel(TutorialType.CityCapture9, step);
        }
        else
        {
            Instance.actionTutorial(TutorialType.CityCapture1, step);
            Instance.actionTutorial(TutorialType.CityCapture2, step);
            Instance.actionTutorial(TutorialType.CityCapture3, step);
            Instance.actionTutorial(TutorialType.CityCapture4, step);
            Instance.actionTutorial(TutorialType.CityCapture5, step);
            Instance.actionTutorial(TutorialType.CityCapture6, step);
            Instance.actionTutorial(TutorialType.CityCapture7, step);
            Instance.actionTutorial(TutorialType.CityCapture8, step);
            Instance.actionTutorial(TutorialType.CityCapture9, step);
        }
    }

    /// <summary>
    /// Does the same for the four quest tutorials.
    /// </summary>
    public void allQuestCheck(int step, bool isCancel)
    {
        if (isCancel)
        {
            Instance.checkTutorialCancel(TutorialType.Quest1, step);
            Instance.checkTutorialCancel(TutorialType.Quest2, step);
            Instance.checkTutorialCancel(TutorialType.Quest3, step);
            Instance.checkTutorialCancel(TutorialType.Quest4, step);
        }
        else
        {
            Instance.actionTutorial(TutorialType.Quest1, step);
            Instance.actionTutorial(TutorialType.Quest2, step);
            Instance.actionTutorial(TutorialType.Quest3, step);
            Instance.actionTutorial(TutorialType.Quest4, step);
        }
    }

    public void endCityActionTutor(int cityID, bool isBuilding)
    {
        // City IDs 2 to 9 map to the Nth Build or CityCapture tutorial, with N equal to the ID
        // minus 1. For example, city 5 with isBuilding gives Build4.
        TutorialType type = TutorialType.Empty;

        switch (cityID)
        {
            case (2): type = isBuilding ? TutorialType.Build1 : TutorialType.CityCapture1; break;
            case (3): type = isBuilding ? TutorialType.Build2 : TutorialType.CityCapture2; break;
            case (4): type = isBuilding ? TutorialType.Build3 : TutorialType.CityCapture3; break;
            case (5): type = isBuilding ? TutorialType.Build4 : TutorialType.CityCapture4; break;
            case (6): type = isBuilding ? TutorialType.Build5 : TutorialType.CityCapture5; break;
            case (7): type = isBuilding ? TutorialType.Build6 : TutorialType.CityCapture6; break;
            case (8): type = isBuilding ? TutorialType.Build7 : TutorialType.CityCapture7; break;
            case (9): type = isBuilding ? TutorialType.Build8 : TutorialType.CityCapture8; break;
            // City 10 maps to CityCapture9 whichever flag is passed.
            case (10): type = TutorialType.CityCapture9; break;
        }

        // Any other city ID stays Empty, which sendEndTutor ignores.
        sendEndTutor(type);
    }

    // set tutorial to current by tutor type
    private void setCurTutorial()
    {
        // Resetting first leaves an Empty-typed default when nothing matches, because the enum's
        // default value 0 is Empty.
        curTutorial = new TutorialInfo();
        for(int i = 0; i < tutorial.Length; i++)
        {
            if (tutorial[i].type == curTutorialType)
            {
                curTutorial = tutorial[i];
                break;
            }
        }
    }

    public void sendEndTutor(TutorialType type)
    {
        if (type == TutorialType.Empty) { return; }
        // Reports only the running tutorial, and only if MyTutorials has no entry for its ID yet,
        // so an already recorded completion is not sent again.
        if (curTutorialType == type && !OnlineBuffer.Instance.MyTutorials.ContainsKey((int)curTutorialType))
        {
            ServerController.Instance.SetTutorialStep((int)curTutorialType);
        }
    }

    #region Reward rain methods
    private void startCoinsFly()
    {
        // Spawns one coin at each start point, then sends them all toward coinsTarget.
        List<ObjectFlyController> controllers = new List<ObjectFlyController>();

        for (int i = 0; i < startPoints.Length; i++)
        {
            GameObject coin = Instantiate(coinsPrefab);
            coin.transform.SetParent(coinsContainer);
            // SetParent keeps the world transform, so the local scale is reset to one afterwards.
            coin.transform.localScale = Vector3.one;
            coin.transform.position = startPoints[i].position;
            controllers.Add(coin.GetComponent<ObjectFlyController>());
        }

        // Movement starts only after every coin has been created.
        for (int i = 0; i < controllers.Count; i++)
        {
            controllers[i].StartMoving(coinsTarget);
        }
    }

    private void collectReward()
    {
        if (curTutorialType == TutorialType.Empty) { return; }
        // The reward request uses the MyTutorials entry stored for the current type's ID.
        ServerController.Instance.RewardTutorial(OnlineBuffer.Instance.MyTutorials[(int)curTutorialType]);
        startCoinsFly();
    }
    #endregion

    public void UpdateObserver()
    {
        // A TextController notification triggers a full tutorial refresh.
        updateTutorial();  
    }
}
