/*
 * Holds a static Instance, set in Awake, with a community URL, login button text and a button
 * group; FixedUpdate has an empty body.
 */
using UnityEngine;
using SimpleJSON;
using UnityEngine.UI;

public class VKToolsEngine : MonoBehaviour
{
    public static VKToolsEngine Instance;

    public string CommunityUrl = string.Empty;
    public Text LoginButtonText;

    public GameObject VKButtons;

    void Awake()
    {
        Instance = this;
    }

    public void FixedUpdate()
    {
    }
}
