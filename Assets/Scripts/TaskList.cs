using UnityEngine;

/// <summary>
/// The player's tasks as TaskCards, loaded when shown and again when the server updates them.
/// </summary>
public class TaskList : MemberList
{
    void Awake()
    {
        ServerController.OnTaskUpdate += UpdateList;
    }

    void OnEnable()
    {
        UpdateList();
    }

    public void UpdateList()
    {
        if (BalanceController.Instance != null && gameObject.activeInHierarchy)
            Load(BalanceController.Instance.Tasks.Count);
    }
}
