/*
 * Support for time-limited offers. stockInfo holds which offer the online buffer last reported,
 * and stockData holds one offer's contents plus its start time and length. Stock drives the offer
 * button: UpdateStock shows it and picks the offer data by id. Within the offer window, for a
 * player with a fraction on the main screen outside the tutorial, it also opens the shares window
 * a second later. FixedUpdate then refreshes the countdown once per second and hides the button
 * when the window ends.
 */
using UnityEngine;
using System;

using UnityEngine.UI;

public class stockInfo
{
    public int stock_tempId;
    public int stockId;
    public int StartTime;

    public stockInfo() 
    {

    }
}

public class stockData
{
    public static stockData Instance;

    public int id;
    public string name;
    public int startTime;
    public int timeLenght;
    public int price;
    public int gems;
    public int gold;
    public int goldTaxHour;
    public int magicDust;
    public int heroCount;
    public int heroPrimaryStatMin;
    public int heroPrimaryStatMax;
    public int heroSecondaryStatMin;
    public int heroSecondaryStatMax;
    public int heroUnitRarenessId;
    public int heroLevel;

    public stockData() 
    {
    }

    /// <summary>
    /// The finish time is an offset from the player's registration time, not an absolute time;
    /// callers add GetRegisterTime to it.
    /// </summary>
    public int GetFinishTime()
    {
        return startTime + timeLenght;
    }
}

public class Stock : MonoBehaviour
{
    public Text buttonText;
	public GameObject StockButton;
    public static string TimerText;

    stockData data;
    float lastTime;

    public static bool StockLoaded = false;
    public static Stock Instance = null;

    void Awake() 
    {
        Instance = this;
    }

    public void UpdateStock()
    {
        if (OnlineBuffer.StockAvaliable)
        {
            stockInfo info = OnlineBuffer.Instance.LastStock;

            StockButton.SetActive(true);
            StockLoaded = true;
            // Offer ids start at 1 while StockData is zero-based, so id 1 reads element 0.
            data = ServerController.Instance.StockData[info.stockId - 1];

            int regTime = Player.Instance.GetRegisterTime();
            if (Player.FractionID > 0 && 
                TutorialEngine.Instance.InProgress == false &&
                Interface.InterfaceMode == Interface.UIMode.Main &&
                OnlineBuffer.ServerTime < regTime + data.GetFinishTime())
            {
                // Invoke finds OpenShares by its name string after one second, so renaming the
                // method breaks this call.
                Invoke("OpenShares", 1.0f);
            }
        }
        else
        {
            StockButton.SetActive(false);
        }
        // going to activate items
        Invoke("LoadItems", 1.0f);
    }
    private void LoadItems() {
        InventoryItems.Instance.ItemsCreate();
    }

    public void OpenShares()
    {
        stockData data = ServerController.Instance.StockData[OnlineBuffer.Instance.LastStock.stockId - 1];
        // The shares window receives true when the offer's heroLevel is 0.
        Interface.Instance.OpenSharesWindow(data.heroLevel == 0);
    }

    public void BuyStock()
    {
        stockInfo info = OnlineBuffer.Instance.LastStock;
        // Buys through the shop product mapped to the offer id; nothing happens if there is no
        // such product.
        ProductVO product = ShopController.Instance.GetActionItem(info.stockId);

        if (product != null)
        {
            ShopController.Instance.BuyItem(product.packageName);
        }
    }

    public void Close()
    {
        Interface.Instance.CloseSharesWindow();
    }
	
	public void CloseButton()
	{
		StockButton.SetActive(false);
	}

    void FixedUpdate()
    {
        // Runs the countdown at most once per second of scaled game time.
        if (Time.time - lastTime >= 1.0f)
        {
            lastTime = Time.time;

            if (OnlineBuffer.StockAvaliable && StockLoaded)
            {
                int regTime = Player.Instance.GetRegisterTime();

                if (OnlineBuffer.Instance.StockInfo[0] != null &&
                    data != null)
                {
                    if (OnlineBuffer.ServerTime < regTime + data.GetFinishTime())
                    {
                        // Example: registered at 1000, finish offset 7200, server time 2000 gives
                        // 6200 seconds left, shown as 01:43:20.
                        double secondsLeft = regTime + data.GetFinishTime() - OnlineBuffer.ServerTime;

                        if (secondsLeft < 0)
                        {
                            secondsLeft = 0;
                        }

                        TimeSpan timeLeft = TimeSpan.FromSeconds(secondsLeft);

                        // The hours count the days too: 25 hours remaining prints as 25.
                        string h = ((int)timeLeft.TotalHours).ToString();
                        string m = timeLeft.Minutes.ToString();
                        string s = timeLeft.Seconds.ToString();

                        // Below ten hours the total equals the Hours component, so that component
                        // gets the leading zero.
                        if (timeLeft.TotalHours < 10)
                        {
                            h = "0" + timeLeft.Hours.ToString();
                        }
                        if (timeLeft.Minutes < 10)
                        {
                            m = "0" + timeLeft.Minutes.ToString();
                        }
                        if (timeLeft.Seconds < 10)
                        {
                            s = "0" + timeLeft.Seconds.ToString();
                        }

                        TimerText = h + ":" + m + ":" + s;
                        buttonText.text = TimerText;

						StockButton.SetActive(true);
                    }
                    else
                    {
						StockButton.SetActive(false);
                    }
                }
            }
        }
    }
}
