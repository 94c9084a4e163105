/*
 * Shows one raid difficulty's card. setCardPersonal or setCardClan fills the reward texts and
 * stores the raid ID, setRaidStatus picks the background and the single control to show, and
 * timerUpdater writes the countdown. The register and start methods pass the stored ID and the
 * clan flag on to RaidController.
 */
using UnityEngine;
using UnityEngine.UI;

public class RaidCard : MonoBehaviour {

    public Text firstReardText;
    public Text secondRevardText;
    public Text raidName;
    public Text hpCount;
    public Image bg;
    public Button startSearchRaidButton;
    public Button startRaidButton;
    public GameObject raidTimerButton;
    public Text raidTimer;

    /// <summary>
    /// Set by the last setCard call and sent by registerToRaid, so a card must be filled before its
    /// button is used.
    /// </summary>
    int raidID;

    public void setCardPersonal(RaidsInfo.PersonalRaidRevard curRaidRevard, int difficulty) {
        // Called before MainController.TaxesPerHourBest is read for the gold reward.
        MainController.Instance.UpdateTaxes();

        // The gold reward is the tax percent times the best hourly taxes, so 0.5 times 200 shows
        // 100.
        firstReardText.text = (curRaidRevard.goldTaxPecent * MainController.TaxesPerHourBest).ToString();
        secondRevardText.text = curRaidRevard.magicDust.ToString();
	
		raidID = curRaidRevard.raidID;

        setRaidText(curRaidRevard.reward_hp_package, difficulty);
    }

    public void setCardClan(RaidsInfo curRaidInfo, int difficulty) {
        MainController.Instance.UpdateTaxes();

        // Only the first clan reward entry is read, so that list must not be empty.
        raidID = curRaidInfo.clanRaidRevard[0].raidID;

        firstReardText.text = StringConcatenator.Instance.Add("1 ").Add(TextController.Instance.getText("Label_Item"))
            .Add("\n").Add(curRaidInfo.clanRaidRevard[0].item_level.ToString()).Add(" ").Add(TextController.Instance.getText("Label_Lvl")).getString();

        setRaidText(curRaidInfo.clanRaidRevard[0].reward_hp_package, difficulty);
    }


    void setRaidText(int damageCount, int difficulty) {
        // Difficulty 2 reads the key "Label_Raids_Difficulty2". The reward line replaces the "<x>"
        // token in its template with the HP package.
        raidName.text = TextController.Instance.getText("Label_Raids_Difficulty" + difficulty);
        hpCount.text = TextController.Instance.getText("Label_Reward_Info").Replace("<x>", damageCount.ToString());
    }
	
	public void setRaidStatus(bool isActive, bool isClan, bool isCurrent) {
        // для неактивных рейдов
        bg.sprite = RaidController.Instance.raidCardNonActiveSprite;
        
		// All three controls start hidden, so at most one is shown below.
		startSearchRaidButton.gameObject.SetActive(false);
        startRaidButton.gameObject.SetActive(false);
        raidTimerButton.SetActive(false);

        int curPoints = (isClan ? Player.Instance.MyData.clanRaidPoints : Player.Instance.MyData.personalRaidPoints);
        int curUsers = (isClan ? OnlineBuffer.Instance.RaidsClanMembers.Count : OnlineBuffer.Instance.RaidsPersonalMembers.Count);
        int curraidID = (isClan ? OnlineBuffer.Instance.CurrentClanRaid.RaidID : OnlineBuffer.Instance.CurrentPersonalRaid.RaidID);

        // An active raid whose difficulty is not this card's keeps the non-active sprite and shows
        // no control.
        if (isActive) {
            // для активного
            if (isCurrent) {
                bg.sprite = RaidController.Instance.raidCardActiveSprite;

                switch( 
                    isClan ?
                        OnlineBuffer.Instance.CurrentClanRaid.isCanBePlayedClan() :
                        OnlineBuffer.Instance.CurrentPersonalRaid.isCanBePlayedPersonal()
                    ) {

                    // For a personal raid, missing mates shows the timer, while a clan card shows
                    // nothing. Any status without a case also leaves every control hidden.
                    case OnlineBuffer.RaidModel.RaidErrorStatus.NOT_ENOUGHT_MATES:
                        if (!isClan) {
                            raidTimerButton.SetActive(true);
                        }
                        break;
                    case OnlineBuffer.RaidModel.RaidErrorStatus.COOLDOWN:
                    case OnlineBuffer.RaidModel.RaidErrorStatus.NOT_ENOUGHT_POINTS:
                        raidTimerButton.SetActive(true);
                        break;
                    case OnlineBuffer.RaidModel.RaidErrorStatus.RAID_READY:
                        startRaidButton.gameObject.SetActive(true);
                        break;
                }
            }
        } else {
            // не ачтивный
            bg.sprite = RaidController.Instance.raidCardActiveSprite;
            startSearchRaidButton.gameObject.SetActive(true);
        }
    }


    public void timerUpdater(string time) {
        raidTimer.text = time;
    }

    public void registerToRaid(bool isClanRaid) {
        RaidController.Instance.RegisterToRaid(raidID, isClanRaid);
    }

    public void strartRaid(bool isClanRaid) {
        RaidController.Instance.StartFight(isClanRaid);
    }
}
