using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The clan raid chest: one icon and name per dropped item, spare places hidden.
/// </summary>
public class ChestRewardController : MonoBehaviour
{
    public Image[] Icons;
    public Text[] Names;

    public void showReward(List<Item> items)
    {
        int count = items != null ? items.Count : 0;
        for (int i = 0; i < Icons.Length; i++)
        {
            bool shown = i < count;
            Icons[i].gameObject.SetActive(shown);
            if (shown)
                Icons[i].sprite = items[i].ico;

            if (i < Names.Length)
            {
                Names[i].gameObject.SetActive(shown);
                if (shown)
                    Names[i].text = items[i].Name;
            }
        }
    }
}
