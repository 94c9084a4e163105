/*
 * Keeps the last awakened instance globally and shows a given string in its text.
 */
using UnityEngine;
using UnityEngine.UI;

public class KingMoneyTutor : MonoBehaviour
{
    public Text MyText;

    public static KingMoneyTutor Instance;

    private void Awake()
    {
        Instance = this;
    }

    public void SetData(string TutorText)
    {
        MyText.text = TutorText;
    }
}
