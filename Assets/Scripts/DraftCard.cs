/*
 * Fills a raid wave card with the wave counter, a progress fill and one player's name, clan,
 * health and damage, then fires a trigger chosen by whether the clan is "NPC". RootOff later reads
 * that clan text back to hide the matching team root.
 */
using UnityEngine;
using UnityEngine.UI;

public class DraftCard : MonoBehaviour
{
	public Text Wave;
	public Image Indicator;
	public Text UserName;
	public Text UserClan;
	public Text UserHealth;
	public Text UserDamage;

	Animator MyAnimator;

	public void Awake()
	{
		MyAnimator = GetComponent<Animator> ();
		// Unscaled time lets the card animate even while Time.timeScale is zero.
		MyAnimator.updateMode = AnimatorUpdateMode.UnscaledTime;
	}

	public void SetInfo(int AllWave, int CurrentWave, string UserName, string UserClan, float UserHealth, float UserDamage)
	{
		// Makes the zero-based wave one-based: CurrentWave 2 of AllWave 5 shows "3/5" and fills
		// 0.6.
		CurrentWave = CurrentWave + 1;
		Wave.text = CurrentWave + "/" + AllWave;
		this.UserName.text = UserName;
		this.UserClan.text = UserClan;
		this.UserHealth.text = TextController.Instance.getText("Label_HealthPoints") + ": " + UserHealth.ToString();
		this.UserDamage.text = TextController.Instance.getText("Label_Report1") + ": " + UserDamage.ToString();


		Indicator.fillAmount = (float)CurrentWave / AllWave;

		MyAnimator.SetTrigger (UserClan == "NPC" ? "PlayAnim" : "PlayMyAnim");
	}

	public void RootOff()
	{
		if (UserClan.text == "NPC") {
			BattleInterface.Instance.RaidController.RootEnemyTeam.SetActive (false);
		} else {
			BattleInterface.Instance.RaidController.RootMyTeam.SetActive (false);
		}
	}

	void DoPause()
	{
	}
}
