/*
 * Shows a pooled list of raid members, one row per entry in the personal or clan dictionary.
 * setUsers grows the pool to the member count, fills rows in order and hides the rest; Awake must
 * create the pool before setUsers runs.
 */
using UnityEngine;
using System.Linq;

public class UserPanelList : MonoBehaviour {
    public Transform container;

    public GameObject raidUserPrefab;

    private PoolManager<UserFromList> usersPool;

    void Awake() {
        usersPool = new PoolManager<UserFromList>(container, raidUserPrefab);
    }

    public void setUsers(bool isClan, int userID) {
        System.Collections.Generic.Dictionary<int, PersonalRaidUser> users = !isClan ? OnlineBuffer.Instance.RaidsPersonalMembers : OnlineBuffer.Instance.RaidsClanMembers;
        usersPool.checkPoolResize(users.Count);

        int i = 0;
        // Strongest first by the first unit's power; the row matching userID is highlighted.
        var sortedUsers = users.OrderByDescending(pair => pair.Value.getUnit(0).GetPowerHero());
        foreach (var user in sortedUsers) {
            usersPool.getFromPool(i).setUserInfo(user.Value, i, user.Value.User.UserID == userID);
            i++;
        }
        // Hides pooled rows from i onward, e.g. rows left over from an earlier fill that had more
        // members.
        usersPool.backToPool(i);
    }

    public void closePanle() {
        gameObject.SetActive(false);
    }

}
