/*
 * One row of the task list: the card at Index shows the task at that position in the balance
 * controller's sorted task list. It fills in the localized name, description, rewards and icon. A
 * task whose progress fraction reaches 1 shows the collect button on the green sprite; an
 * unfinished one shows progress counts, the blue sprite and the disabled material. Collect sends
 * the shown task's DynamicID to the server.
 */
using System;
using UnityEngine;

using UnityEngine.UI;

public class TaskCard : ListMember
{
    public Text TaskName;
    public Text TaskDesc;
    public Text RewardGold;
    public Text RewardCrystal;
    public Text RewardExp;
    public Image Icon;
    public GameObject CollectButton;
    public Image Background;
    public Text ProgressNow;
    public GameObject ProgressPanel;
    public Sprite BlueButton;
    public Sprite GreenButton;

    public TaskInfo CurrentTask;

    public override void SetType(int i)
    {
        
    }

    public void Collect()
    {
        ServerController.Instance.CollectTaskReward(CurrentTask.DynamicID);
    }

    public override void MakeSelected()
    {
        
    }

    public override void UpdateInfo() 
    {
        int id = Index;

        TaskInfo FTask = BalanceController.Instance.GetSortedTask(id);

        if (FTask != null)
        {
            // CurrentTask is replaced only when a task exists at this index, so Collect uses the
            // last task this card showed.
            CurrentTask = FTask;
            TaskType type = BalanceController.Instance.GetTaskType(FTask.TypeID);

            if (type != null)
            {
                TaskName.text = TextController.Instance.getText(type.Name);

                // The description key is built from the type id, e.g. type 7 reads Tasks7.des, and
                // <x> is replaced by the task's target value.
                string desc = TextController.Instance.getText("Tasks" + FTask.TypeID + ".des");
                desc = desc.Replace("<x>", string.Empty + CurrentTask.ParameterMax);

                TaskDesc.text = desc;
                RewardGold.text = string.Empty + FTask.RewardGold;
                RewardCrystal.text = string.Empty + FTask.RewardCrystals;
                RewardExp.text = string.Empty + FTask.RewardExp;

                // ProgressProcent is compared as a fraction, so 1.0 or more counts as complete.
                if (FTask.ProgressProcent >= 1.0f)
                {
                    //Complete
                    CollectButton.SetActive(true);
                    ProgressPanel.SetActive(false);

                    Background.material = null;
                    BackImage.sprite = GreenButton;
                }
                else
                {
                    //In Progress
                    CollectButton.SetActive(false);
                    // Example: 3 done out of a target of 10 prints 3/10.
                    ProgressNow.text = string.Empty + FTask.Progress + "/" + FTask.ParameterMax;
                    ProgressPanel.SetActive(true);

                    Background.material = Interface.Instance.DisabledMaterial;
                    BackImage.sprite = BlueButton;
                }

                Sprite getIcon = Storage.Instance.GetTaskIcon(FTask.TypeID);

                if (getIcon != null)
                {
                    Icon.sprite = getIcon;
                    Icon.SetNativeSize();
                }
            }
        }
    }
}
