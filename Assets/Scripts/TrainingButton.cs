/*
 * Drives one training button. On enable it shows the training's localised name. When pressed it
 * starts training for TrainingID and advances the related tutorials. Select, Deselect and
 * SetDisabled swap the button image between the sprites held by TrainingWindow. The Button
 * component is fetched lazily because these methods can run before Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrainingButton : MonoBehaviour
{
    public int TrainingID = 1;

    private Button button;
    public Text NameLabel;

    private bool Avaliable;

	// Use this for initialization
	void Start ()
    {
        button = gameObject.GetComponent<Button>();
	}

    private void OnEnable()
    {
        var trainStats = BalanceController.Instance.GetTrainingStats(TrainingID);
        if(trainStats != null)
        {
            NameLabel.text = TextController.Instance.getText(trainStats.Name);
        }
    }

    public void Train()
    {
        // An ID of 0 means no training is attached, so the press does nothing.
        if (TrainingID != 0)
        {
            AdditionalTutor.Instance.actionTutorialRepeating(AdditionalTutor.TutorialType.Train1, 3, BalanceController.FreeTrainCount > 0);
            Interface.Instance.TrainHero(TrainingID);
        }
    }

    public void SetAvaliable(bool value)
    {
        // Only a change from unavailable to available resets the sprite to normal; any other
        // change just stores the flag.
        if (!Avaliable && value)
            Deselect();

        Avaliable = value;
    }

    public void Select()
    {
        if (button == null)
            button = gameObject.GetComponent<Button>();

        if (button != null)
        {
            button.image.sprite = TrainingWindow.Instance.SelectedButton;
            // The parent's RefreshButtons receives this component's hash code as its argument.
            SendMessageUpwards("RefreshButtons", this.GetHashCode());
        }

        // Tutorial step 17 finishes only while the tutorial is running and is at that step.
        if(TutorialController.InProgress && TutorialController.Step == 17)
            TutorialController.Instance.FinishStep(17);
    }

    public void Deselect()
    {
        if (button == null)
            button = gameObject.GetComponent<Button>();

        button.image.sprite = TrainingWindow.Instance.NormalButton;
    }

    public void SetDisabled()
    {
        if (button == null)
            button = gameObject.GetComponent<Button>();

        if (button != null)
            button.image.sprite = TrainingWindow.Instance.DisabledButton;
    }
}
