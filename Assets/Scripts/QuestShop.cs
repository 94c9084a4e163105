/*
 * Quest shop window that registers itself as the static instance on Awake. Each time it is
 * enabled, it fills its quest point card from the online buffer's purchase offer. Its video and
 * close buttons are routed to the interface.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using CodeStage.AntiCheat.ObscuredTypes;

public class QuestShop : MonoBehaviour
{
    public QuestPointCard PointCard;
    public Image VideoBack;
    public Image VideoIcon;

    public static QuestShop Instance = null;

    public QuestShop()
    {
    }

    public void Awake()
    {
        Instance = this;
    }

    private void OnEnable()
    {
        UpdateWindow();
    }

    public void UpdateWindow()
    {
        Player.QuestsPurchasing purchase = OnlineBuffer.Instance.GetBuyQuestPoints();

		QuestPointPack pack = new QuestPointPack ();
		pack.ID = purchase.ID;
		pack.Price = purchase.Gems;

        if (pack != null)
        {
            // The card always shows a count of 20, with the offer's gem cost as the price.
            PointCard.SetInfo(20, pack.Price);
        }
    }

    //Video ADS code
    public void ShowVideo()
    {
		// The first branch is taken only when more than four hours (4 * 3600 seconds) have passed
		// by server time since the last watched video; otherwise an ad error message is shown.
		if ((OnlineBuffer.Instance.CurrentUserData.lastWatchVideoTime + (4 * 3600)) < OnlineBuffer.ServerTime)
        {
			Debug.Log("Video Ads is not supported at this platform");
        }
        else
        {
            Interface.Instance.ShowMessageWindow(1, TextController.Instance.getText("Label_AdError"), string.Empty);
        }
    }

    public void Close()
    {
        Interface.Instance.CloseQuestShop();
    }
}
