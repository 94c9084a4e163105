/*
 * Writes the given stay, reserve and death counts into their three text fields as plain numbers.
 */
using UnityEngine;
using UnityEngine.UI;

public class RaidDataPanel : MonoBehaviour {
	public Text StayCount;
	public Text ReserveCount;
	public Text DeathCount;

	public void Set(int Stay, int Reserver, int Death)
	{
		StayCount.text = Stay.ToString ();

		ReserveCount.text = Reserver.ToString ();

		DeathCount.text = Death.ToString ();
	}
}
