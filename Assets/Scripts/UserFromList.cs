using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Fills one row of the users list. Each icon slot shows one of the member's heroes, ordered by the
/// reversed star comparer, with stars rated against the strongest hero. The row background, user
/// name and clan are set last.
/// </summary>
public class UserFromList : MonoBehaviour {
    [SerializeField]
    private HeroIcoInfo[] heroIcon;
    [SerializeField]
    private UserInfo userInfo;

    [SerializeField]
    private Assets userAssets;

    public void setUserInfo(PersonalRaidUser user, int index, bool isCurrent) {
        int Stars = 0;
        List<Hero> heroes = new List<Hero>();


        heroes.AddRange(user.GetAllUnits());

        // Sorting with Hero.StarsComparer and then reversing gives the opposite of that comparer's
        // order.
        heroes.Sort(Hero.StarsComparer);

        heroes.Reverse();

        // Only heroes with a UserID other than 0 count toward the maximum.
        float MaxStat = 0;
        foreach (Hero item in heroes) {
            if (item.UserID != 0) {
                if (MaxStat < item.GetPowerHero()) {
                    MaxStat = item.GetPowerHero();
                }
            }
        }

        for (int i = 0; i < heroIcon.Length; i++) {
            if (i < heroes.Count) {
                // Any panel instance gives the same result, since SetStars uses only its
                // arguments.
                Stars = RaidPanelController.Instance.SetStars(heroes[i].GetPowerHero(), MaxStat);
                heroIcon[i].parentGO.SetActive(true);
                heroIcon[i].ico.sprite = Storage.Instance.GetHeroMiniIcon(heroes[i].BasicClass);

                for (int j = 0; j < heroIcon[i].Stars.Length; j++) {
                    heroIcon[i].Stars[j].gameObject.SetActive(false);
                }
                // Stars light from the end: with five images and 3 stars, indices 2, 3 and 4
                // light. The star count must not exceed the images.
                for (int j = heroIcon[i].Stars.Length - Stars; j < heroIcon[i].Stars.Length; j++) {
                    heroIcon[i].Stars[j].gameObject.SetActive(true);
                }
            } else {
                heroIcon[i].parentGO.SetActive(false);
            }
        }

        // The current user's row is blue; other rows alternate, dark at even indices and light at
        // odd ones.
        userInfo.bg.sprite = isCurrent ? userAssets.blueBG : (index % 2) == 0 ? userAssets.darkBG : userAssets.lightBG;
        userInfo.userName.text = user.User.UserName;
        userInfo.userClan.text = user.User.ClanName;
    }

    [System.Serializable]
    private struct Assets {
        public Sprite darkBG;
        public Sprite lightBG;
        public Sprite blueBG;
    }

    [System.Serializable]
    private struct HeroIcoInfo {
        public GameObject parentGO;
        public Image ico;
        public Image[] Stars;
    }

    [System.Serializable]
    private struct UserInfo {
        public Text userName;
        public Text userClan;
        public Text heroesHP;
        public Text heroesDamage;
        public Image bg;
    }
}
