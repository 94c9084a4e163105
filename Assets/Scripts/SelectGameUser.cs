/*
 * Shows two accounts side by side, lets the player pick one, and after confirmation tells
 * ServerController which account to keep. SetData fills one panel. SendResult copies the chosen
 * panel into the confirmation window and records the choice. confirmOKPressed then acts on that
 * recorded choice.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectGameUser : MonoBehaviour
{

	public Text confirmName;
	public Text confirmGold;
	public Text confirmLevel;

	bool isSetNewAccount = false;

	[System.Serializable]
	public struct UserPanel
	{
		public Text NameUser;
		public Text IdUser;
		public Text UserLevel;
		public Text SiegesCount;
		public Text HeroesCount;
		public Text goldAmount;
		public Text crystalsAmount;
	}

	public UserPanel RightUser = new UserPanel();
	public UserPanel LeftUser = new UserPanel();

	public void SetData(bool IsSecondPanel, int HeroCount, int UserID, string UserName, int SiegesCount, int LevelUser, int gold, int crystals)
	{
		// UserPanel is a struct, so this is a copy. Its fields are Text references, though, so
		// setting .text still updates the shown labels.
		UserPanel panel = IsSecondPanel ? RightUser : LeftUser;
		panel.HeroesCount.text = HeroCount + "";
		panel.IdUser.text = UserID + "";
		panel.NameUser.text = UserName;
		panel.SiegesCount.text = SiegesCount + "";
		panel.UserLevel.text = LevelUser + "";

		panel.goldAmount.text = gold + "";
		panel.crystalsAmount.text = crystals + "";
	}

	public void SendResult(bool leftPanel)
	{
		// Choosing the left panel means a new account is set; choosing the right one keeps the
		// previous account.
		isSetNewAccount = leftPanel;

		UserPanel panel = !leftPanel ? RightUser : LeftUser;

		confirmName.text = panel.NameUser.text;
		confirmGold.text = panel.goldAmount.text;
		confirmLevel.text = panel.UserLevel.text;


		Interface.Instance.OpenConfirmWindow();
		Interface.Instance.Chat.SetActive(true);
	}

	public void confirmOKPressed()
	{
		if (isSetNewAccount)
		{
			ServerController.Instance.setNewAccount();
		}
		else
		{
			ServerController.Instance.savePrevAccount();
		}

		// Whichever account is chosen, the interface then returns to status mode 0 and closes
		// every window.
		Interface.Instance.SetStatusMode(0);
		Interface.Instance.CloseAllWindows();
	}
}
