/*
 * Switches the tutorial area between a task button and a name panel. It also fills the panel from
 * a tutorial entry: a reward mark and rewards label when the entry waits for a reward, otherwise a
 * task label, plus the localized tutorial name.
 */
using EnumExtension;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TutorialButton : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI tutorName;
    [SerializeField]
    private Text tutorType;
    [SerializeField]
    private GameObject mark;
    [SerializeField]
    private GameObject taskButton;

    public void updateTutorButtonState(Tutorial tutor)
    {
        mark.SetActive(tutor.isWaitForReward);
        tutorType.text = TextController.Instance.getText(tutor.isWaitForReward ? "Label_Rewards" : "Label_Task");
        TextController.Instance.SetText(tutorName, TextController.Instance.getText(tutor.NameTutorial), TextController.TextParams.NONE);
    }

    public void tutorActive(bool isActive)
    {
        taskButton.SetActive(!isActive);
        // The name text's grandparent is the panel, shown exactly when the task button is hidden.
        tutorName.transform.parent.transform.parent.gameObject.SetActive(isActive);
    }
}
