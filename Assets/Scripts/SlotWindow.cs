/*
 * Team slot purchase window. On enable it loads the slot at CurrentIndex from the balance data,
 * shows its gold price and advances the buy-slot tutorial. Disabling it lets the tutorial check
 * for cancellation.
 */
using UnityEngine;

using UnityEngine.UI;

public class SlotWindow : MonoBehaviour 
{
    public Text PriceLabel;

    TeamSlot SlotInfo;

    int CurrentIndex = 3;

    private void OnEnable()
    {
        UpdateWindow();
        AdditionalTutor.Instance.actionTutorial(AdditionalTutor.TutorialType.BuySlot,1);
    }

    private void OnDisable()
    {
        AdditionalTutor.Instance.checkTutorialCancel(AdditionalTutor.TutorialType.BuySlot,2);
    }

    public void Buy()
    {
        // Buying needs gold at least equal to the price; otherwise the missing amount is shown,
        // e.g. a price of 500 with 320 gold asks for 180 more.
        if (SlotInfo.NeedGold <= Player.Instance.Gold)
        {
            ServerController.Instance.BuyTeamSlot();
            Close();
        }
        else
        {
            Interface.Instance.ShowNeedResource(SlotInfo.NeedGold - Player.Instance.Gold, ResourceType.Gold);
        }
    }

    void UpdateWindow()
    {
        SlotInfo = BalanceController.Instance.GetSlot(CurrentIndex);
        PriceLabel.text = SlotInfo.NeedGold.ToString();
    }

    /// <summary>
    /// The price is only read in OnEnable, so the index must be set before the window is enabled;
    /// otherwise it defaults to 3.
    /// </summary>
    public void SetSlotInfo(int index)
    {
        CurrentIndex = index;
    }

	public void Close()
	{
		Interface.Instance.CloseSlotWindow();
	}
}
