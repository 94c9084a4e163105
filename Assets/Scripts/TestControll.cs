/*
 * Switches between two panels each time ChangePanel runs. state starts at 0 with Panel1 shown, so
 * the first call shows Panel2.
 */
using UnityEngine;

public class TestControll : MonoBehaviour {

    int state;
    public GameObject Panel1;
    public GameObject Panel2;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void ChangePanel()
    {
        if(state == 0)
        {
            state = 1;
            Panel1.SetActive(false);
            Panel2.SetActive(true);
        }
        else
        {
            state = 0;
            Panel1.SetActive(true);
            Panel2.SetActive(false);
        }
    }
}
