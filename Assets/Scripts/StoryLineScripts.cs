/*
 * Runs one story-line step. StorylineController loads the current step from StaticData, overwrites
 * its text and answer labels from a localized StoryLangFile and shows one button per answer. It
 * then sends the chosen answer to the server and, when StoryLineUpdate fires, shows the result
 * with its rewards or the end window. StoryRewardItem formats one reward line for
 * RewardController. The order StartStep, then ButtonAnswer, then StoryLineUpdate matters because
 * StepAnswer reads curLine and curAnswer, which the first two set.
 */
using System.Collections.Generic;
using StaticClasses;
using UnityEngine;
using UnityEngine.UI;

 [System.Serializable]
    public class StoryLangFile : ScriptableObject
    {
        /// <summary>
        /// Indexed by step id; each entry holds a Desc and a result list matched by position to the
        /// step's results.
        /// </summary>
        public List<StorylineLang> localization = new List<StorylineLang>();

    }


public class StoryRewardItem : MonoBehaviour
{
    [SerializeField]
    private Image resIco;

    [SerializeField]
    private Text resText;

    [SerializeField]
    private string resLabel;

    public bool SetReward(int rewAmount)
    {
        // Zero hides the card. A negative amount stays visible but gets no plus sign, so 5 shows
        // as "+5 " and -5 as "-5 ", each followed by the localized label.
        gameObject.SetActive(!(rewAmount == 0));
        resText.text = StringConcatenator.Instance.Add(rewAmount > 0 ? "+" : string.Empty)
                                                  .Add(rewAmount.ToString())
                                                  .Add(" ")
                                                  .Add(TextController.Instance.getText(resLabel))
                                                  .getString();

        if (resLabel.Contains("Item") && rewAmount != 0)
        {
            // An item card shows the icon for Player.Instance.rewardItem, so its amount is only
            // the is_reward_item value.
            resIco.sprite = Storage.Instance.itemsIcons[Player.Instance.rewardItem];
        }
        return !(rewAmount == 0);
    }
}


public class StorylineController : MonoBehaviour
{
    [SerializeField]
    private GameObject messageContent;

    [SerializeField]
    private GameObject continueButton;

    [SerializeField]
    private Text messageText;

    [SerializeField]
    private GameObject buttonsContent;

    [SerializeField]
    private Text [] buttonText;

    [SerializeField]
    private RewardController rewardController;

    [SerializeField]
    private GameObject storyLineWindows;

    [SerializeField]
    private GameObject storyEndWindow;

    /// <summary>
    /// Static so that other code can fire it without a reference to this controller; Awake adds
    /// StepAnswer to it.
    /// </summary>
    public static System.Action StoryLineUpdate;

    private StoryLine curLine;
    private int curAnswer;

    private StoryLangFile curLangFile;

    private void Awake()
    {
        LoadLangFile();

        StoryLineUpdate += StepAnswer; // Подписка на действие в элементе
        ServerController.OnLanguageChange += LoadLangFile; // Подписка загрузку языка
    }

    public void StartStep()
    {
        ContentStates(isMessageActive: true, isButtonsActive: true, isContinueActive: false);
        curLine = StaticData.Instance.StorylineByID(Player.currentStorylineStepID);

        // Results are matched to localization entries by position, so the language file needs at
        // least as many result entries for this id as the step has results.
        curLine.description = curLangFile.localization[Player.currentStorylineStepID].Desc;
        int id = Player.currentStorylineStepID;
        for (int i = 0; i < curLine.results.Length; i++)
        {
            curLine.results[i].description = curLangFile.localization[id].result[i].res;
            curLine.results[i].name = curLangFile.localization[id].result[i].ans; 
        }

        messageText.text = curLine.description;

        StartChoose();
    }

    public void LoadLangFile()
    {
        // Language values above 2 fall back to 2; for example, language 4 loads the same file as
        // language 2. The cast expects the loaded asset to be a StoryLangFile.
        curLangFile = (StoryLangFile)Resources.Load("StoryLang/" + Storage.Instance.GetLanguageKey((MainController.CurrentLanguage > 2 ? 2 : MainController.CurrentLanguage)));
    }

    public void ButtonAnswer(int buttonID)
    {
        // Kept so that StepAnswer, which runs later through StoryLineUpdate, knows which result to
        // show and reward.
        curAnswer = buttonID;
        
        // Отправляем ответ на сервер
        ServerController.Instance.SendStorylineStep(curLine.results[buttonID].id);
    }

    private void StepAnswer()
    {
        ContentStates(isMessageActive: true, isButtonsActive: false, isContinueActive: true);
        
        messageText.text = curLine.results[curAnswer].description;
        // Once the step id is past the story count, the end window is shown and this answer's
        // rewards are skipped.
        if (Player.currentStorylineStepID > StaticData.Instance.StoryLinesCount()) // Если это последний шаг
        {
            ShowEndWidnow(isEnd: true);
            return;
        }

        RewardStep();
    }

    public void StartChoose()
    {
        for (int i = 0; i < buttonText.Length; i++)
        {
            // Buttons beyond the number of results have their parent hidden; for example, 4
            // buttons and 2 results leave buttons 2 and 3 hidden.
            bool isActiveButton = i < curLine.results.Length;
            buttonText[i].transform.parent.gameObject.SetActive(isActiveButton);
            if (isActiveButton)
            {
                buttonText[i].text = curLine.results[i].name;
            }
        }
    }

    private void RewardStep()
    {
        ContentStates(isMessageActive: true, isButtonsActive: false, isContinueActive: true);

        rewardController.StartReward(curLine.results[curAnswer]);
    }

    /// <summary>
    /// Hides the window and rewards, clears the waiting flag, and only then asks OnlineBuffer to
    /// refresh.
    /// </summary>
    public void EndStep()
    { 
        gameObject.SetActive(false);
        Player.isStorylineWait = false;
        Interface.Instance.StoryLineActive(false);
        rewardController.StopReward();

        OnlineBuffer.Instance.InvokeUpdate();
    }

    private void ContentStates(bool isMessageActive, bool isButtonsActive, bool isContinueActive)
    {
        messageContent.SetActive(isMessageActive);
        buttonsContent.SetActive(isButtonsActive);
        continueButton.SetActive(isContinueActive);
    }

    private void ShowEndWidnow(bool isEnd)
    {
        // The story window and the end window are exclusive: one is shown and the other hidden.
        storyLineWindows.SetActive(!isEnd);
        storyEndWindow.SetActive(isEnd); 
    }

    public void CloseWindow()
    {
        ShowEndWidnow(false);
        Interface.Instance.StoryLineActive(false);
    }
}
