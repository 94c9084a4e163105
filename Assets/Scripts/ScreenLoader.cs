/*
 * Shows or hides the Back object through a static Instance assigned in Awake.
 */
using UnityEngine;

public class ScreenLoader : MonoBehaviour
{
    public static ScreenLoader Instance;
    public GameObject Back;
	
    void Awake()
    {
        Instance = this;
    }

    public void SetActive(bool Active)
    {
        Back.SetActive(Active);
    }
	
}
