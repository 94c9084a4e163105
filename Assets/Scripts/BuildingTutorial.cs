/*
 * Drives scripted click-through tutorials chosen by ID. StartTutor looks up a configured step list
 * and shows the background, and each MakeStep call first performs the click saved by the previous
 * step. It then either finishes or lays out the arrow, mask cutout, next button and localized text
 * for the current step. IsPassRaycasts is false for the whole run. EndTutor reports the ID to the
 * server, and after tutorial 1000 it can chain into 1001 or 1002.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class BuildingTutorial : MonoBehaviour
{
    public static BuildingTutorial THIS;

    public GameObject bg;
    public RectTransform mask;
    public RectTransform button;
    public RectTransform text;
    public AdditionalTutor.Arrow arrowController;

    /// <summary>
    /// Searched by ID in FindTutor; the first match wins.
    /// </summary>
    public TutorialInfo[] tutorInfos;
    private TutorialInfo curTutor;

    /// <summary>
    /// Click saved by one step and performed at the start of the next MakeStep call.
    /// </summary>
    private Button nextStepButton;
    private int curStep = -1;

    private HeroCard heroCard;
    private HireCard hireCard;

    private bool isPassRaycasts = true;
    public bool IsPassRaycasts { get { return isPassRaycasts; } }

    // Use this for initialization
    void Awake()
    {
        THIS = this;
    }

    /// <summary>
    /// Raycasts stop passing through from this point until EndTutor runs.
    /// </summary>
    public void StartTutor(int ID)
    {
        curTutor = FindTutor(ID);
        curStep = 0;
        isPassRaycasts = false;
        bg.SetActive(true);
        MakeStep();
    }

    /// <summary>
    /// Example with three steps: calls one to three show steps 0 to 2, and the fourth call performs
    /// the saved click and then ends the tutorial.
    /// </summary>
    public void MakeStep()
    {
        if (nextStepButton)
        {
            nextStepButton.onClick.Invoke();
        }

        if (heroCard)
        {
            heroCard.Press();
            heroCard = null;
        }
        if (hireCard)
        {
            hireCard.Press();
            hireCard = null;
        }

        nextStepButton = null;

        if (curStep == curTutor.steps.Length)
        {
            EndTutor();
            return;
        }

        bg.SetActive(true);

        // This is a struct copy, so replacing maskTarget below does not change the configured
        // step.
        Step step = curTutor.steps[curStep];

        if (step.arrowTarget != null)
        {
            arrowController.setArrow(step.arrowTarget, step.dir);
        }
        else
        {
            arrowController.ResetArrow();
        }

        if (step.maskTarget != null)
        {
            if (step.root != null)
            {
                // With a root set, the highlighted element is chosen at runtime by child index,
                // and its Button becomes the next click.
                Transform child = step.root.GetChild(step.childPos);
                step.maskTarget = child.GetComponent<RectTransform>();
                nextStepButton = child.GetComponent<Button>();

                // A hero card child is pressed through HeroCard instead of a button click.
                if (child.name.Equals("HeroCardBotomPanel(Clone)"))
                {
                    nextStepButton = null;
                    heroCard = child.GetComponent<HeroCard>();
                }
            }

            mask.gameObject.SetActive(true);
            mask.SetWidth(step.maskTarget.GetWidth());
            mask.SetHeight(step.maskTarget.GetHeight());

            // Here the mask copies the target's anchors and pivot position. Otherwise it is
            // centred on the target's rect centre in world space.
            if (step.isMaskPosNew)
            {
                mask.anchorMin = step.maskTarget.anchorMin;
                mask.anchorMax = step.maskTarget.anchorMax;
                mask.position = step.maskTarget.position;
            }
            else
            {
                mask.position = step.maskTarget.TransformPoint(step.maskTarget.rect.center);
            }

            if (step.buttonToClick)
            {
                nextStepButton = step.buttonToClick;
            }
        }
        else
        {
            mask.gameObject.SetActive(false);
        }

        // A zero buttonPos hides the next button.
        button.gameObject.SetActive(step.buttonPos != Vector2.zero);
        button.localPosition = step.buttonPos;

        // A zero text width hides the text. The text key uses the one-based step number, so
        // tutorial 1000 at its first step reads "Tutorial.Name.1000.1".
        if (step.textPos.width != 0)
        {
            text.gameObject.SetActive(true);
            text.localPosition = new Vector3(step.textPos.x, step.textPos.y);
            text.SetWidth(step.textPos.width);
            text.SetHeight(step.textPos.height);

            TextMeshProUGUI textMesh = text.GetComponent<TextMeshProUGUI>();

            TextController.Instance.SetText(textMesh, TextController.Instance.getText("Tutorial.Name." + curTutor.ID + "." + (curStep + 1)), TextController.TextParams.ISMUSEO);
        }
        else
        {
            text.gameObject.SetActive(false);
        }

        curStep++;
    }

    /// <summary>
    /// Returns null when no configured entry has the ID.
    /// </summary>
    private TutorialInfo FindTutor(int ID)
    {
        for (int i = 0; i < tutorInfos.Length; i++)
        {
            if (tutorInfos[i].ID == ID)
            {
                return tutorInfos[i];
            }
        }

        return null;
    }

    private void EndTutor()
    {
        isPassRaycasts = true;

        bg.SetActive(false);
        AdditionalTutor.Instance.arrowController.ResetArrow();
        // The finished ID is reported to the server.
        ServerController.Instance.SetTutorialStep(curTutor.ID);

        if (curTutor.ID == 1000)
        {
            if (!MainController.Instance.HireReady)
            {
                // Starts 1001 when the hero card at index 2 is still a locked slot; otherwise it
                // starts 1002.
                if (HeroPanel.Instance.CardList[2].SlotType == HeroCard.LockedSlot)
                    StartTutor(1001);
                else
                    StartTutor(1002);               
            }
        }           
    }


    [System.Serializable]
    public class TutorialInfo
    {
        public int ID;
        public Step[] steps;
    }

    [System.Serializable]
    public struct Step
    {
        public RectTransform arrowTarget;
        public AdditionalTutor.Arrow.Directions dir;

        public RectTransform maskTarget;
        public Vector2 buttonPos;
        public Rect textPos;
        public Button buttonToClick;
        public Transform root;
        public int childPos;
        public bool isMaskPosNew;
    }
}
