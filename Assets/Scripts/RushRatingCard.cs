/*
 * One row of the rush rating list whose press toggles the rating window's shared additional panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class RushRatingCard : ListMember
{
	public Text rank;
	public Text level;
	public Text name;
	public Text attacker_rating;
	public Text week_grabbed;
	public Text total_grabbed;
	public int userID;
	public Image clan;
	public Transform down;

	/// <summary>
	/// The window writes the card's texts from the server's list.
	/// </summary>
	public override void UpdateInfo()
	{
	}

	public void OnPress()
	{
		Debug.Log("press");
		// An open panel closes on any card's press, even one another card opened.
		if (RushRatingWindow.Instance.additionalPanel.activeSelf)
		{
			RushRatingWindow.Instance.closeAdditionalPanel();
		}
		else
		{
			// Set before opening, so the window already knows which card sent its down transform.
			RushRatingWindow.Instance.SelectedMember = this;
			RushRatingWindow.Instance.openAdditionalPanel(down);
		}
	}
}
