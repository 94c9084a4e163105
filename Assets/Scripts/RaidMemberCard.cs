/*
 * Shows one raid member's name, level, hero icon and star rating. It keeps the user ID and clan
 * flag so that a press opens the users list for that member.
 */
using UnityEngine;
using UnityEngine.UI;

public class RaidMemberCard : MonoBehaviour {
    public Image heroIcon;
    public Text playerName;
    public Text playerLevel;
    public Image[] Stars;

    int userID;
    bool isClanUsers;

    public void setCard(PersonalRaidUser user, bool isClanUser,int StarsCount) {
        isClanUsers = isClanUser;
        userID = user.User.UserID;

        playerName.text = user.User.UserName;
        playerLevel.text = user.User.Level.ToString();

        // The icon uses the member's last unit, so a member needs at least one unit.
        Hero h = user.getUnit(user.GetAllUnits().Length - 1);

        heroIcon.sprite = Storage.Instance.GetHeroMiniIcon(h.BasicClass);
        heroIcon.SetNativeSize();

        for (int i = 0; i < Stars.Length; i++) {
            Stars[i].gameObject.SetActive(false);
        }

        // Lights the first StarsCount images, up to six from SetStars, so Stars needs that many.
        for (int i = 0; i < StarsCount; i++) {
            Stars[i].gameObject.SetActive(true);
        }
    }

    public void userPressed() {
        RaidController.Instance.openUsersList(isClanUsers, userID);
    }
}
