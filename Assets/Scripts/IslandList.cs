/*
 * Shows the islands as a horizontal scrolling list of cards, one per active island. IslandList
 * sets the card layout, loads as many members as WorldController reports active islands, and
 * reloads and resets the list whenever it is enabled. Each IslandCard maps its zero-based Index to
 * a one-based island id. It draws the island's name, icon, captured-city progress and one of three
 * visual states. On Go it asks the server to switch to that island unless it is already the
 * current one.
 */
using UnityEngine;
using UnityEngine.UI;

public class IslandCard : ListMember {

    public Image Icon;
    public Image SelectRect;
    public Image BluePanel;
    public Text NameLabel;
    public Text ProgressLabel;
    public GameObject CapturedButton;

    void Start()
    {
        int id = Index + 1;
        transform.localScale = new Vector3(0.95f,0.95f,1);
    }

    public override void SetType(int i)
    {
        
    }

    public void Go()
    {
        int id = Index + 1;

        Debug.Log("Go:" + id);

        // Pressing Go on the current island does nothing; otherwise the switch is sent only if
        // Storage knows the island, and the taxes window is closed after the request.
        if (id != Player.Instance.GetCurrentIsland())
        {
            Island island = Storage.Instance.GetIsland(id);
            if (island != null)
            {
                ServerController.Instance.SetIsland(id);
                Interface.Instance.CloseTaxesWindow();
            }
        }
    }

    public override void UpdateInfo()
    {
        // List positions start at 0 while island ids start at 1, so Index 0 shows island 1.
        int id = Index + 1;

        Island island = Storage.Instance.GetIsland(id);

        if (island != null)
        {
			NameLabel.text = TextController.Instance.getText(island.IslandName);

			string idString = string.Empty + id;
			Sprite icon = Storage.Instance.GetIslandIcon(idString);
				
			if (icon != null)
			{
				Icon.sprite = icon;
				Icon.SetNativeSize();
			}
				
			// Progress reads captured cities over all cities; for example, 3 of 5 captured prints
			// 3/5.
			int max = island.CityList.Count;
			int cap = island.GetCapturedCount();
			
			ProgressLabel.text = string.Empty + cap + "/" + max;
			ProgressLabel.gameObject.SetActive(true);

			
			// Three states are checked in this order. A captured island shows the captured button
			// and a plain frame. An opened but uncaptured island shows the frame with the blue
			// material. Anything else hides the frame and greys the panel and icon with the
			// disabled material.
			if (island.IsCaptured())
			{
				CapturedButton.SetActive(true);

				SelectRect.material = null;
				SelectRect.gameObject.SetActive(true);

				BluePanel.material = null;
				Icon.material = null;
			}
			else if (island.IsOpenedIsland())
			{
				CapturedButton.SetActive(false);

				SelectRect.material = Interface.Instance.BlueMaterial;
				SelectRect.gameObject.SetActive(true);

				BluePanel.material = null;
				Icon.material = null;
			}
			else
			{
				CapturedButton.SetActive(false);

				SelectRect.material = null;
				SelectRect.gameObject.SetActive(false);

				BluePanel.material = Interface.Instance.DisabledMaterial;
				Icon.material = Interface.Instance.DisabledMaterial;
			}
        }
    }
}

public class IslandList : MemberList {

    int VisibleMembers = 3;
    int IslandCount = 2;

    public Vector3 Left = new Vector3(0, 83, 0);
    public float CardOffset = 44;
    public float RightOffset = 10;

    public int TempMaxIslands = 19;

    /// <summary>
    /// The island count is read before Load so the list is built with the right number of members.
    /// </summary>
    void Start () {
        IslandCount = WorldController.Instance.GetActiveIslandsCount();

        OnSelect += OnMemberSelect;

        SetParametersHorizontal(Left, CardOffset, VisibleMembers);
        SetRightOffset(RightOffset);

        UpdateList();
	}

    void UpdateList()
    {
        Load(IslandCount);
    }

    public void OnScroll(Vector2 dir)
    {
        OnScroll(dir,IslandCount);
    }

    /// <summary>
    /// A press is forwarded to the Go button only when pressing is allowed and an object is
    /// selected under the name Go.
    /// </summary>
    public override void OnPress()
    {
        if (IsAllowPress() == false)
            return;

        GameObject obj = null;

        if (MainController.Instance.IsObjectSelected("Go", out obj) && obj != null)
        {
            RaycastButton btn = obj.GetComponent<RaycastButton>();
            btn.Press();
        }
    }

	/// <summary>
	/// The count is read again here because the number of active islands can change while the list
	/// is hidden; ResetAll runs after the reload.
	/// </summary>
	void OnEnable(){
		IslandCount = WorldController.Instance.GetActiveIslandsCount();
		Debug.Log ("Island Count"+ IslandCount);
		UpdateList ();
		ResetAll ();
	}

    public void OnMemberSelect(ListMember member)
    {
        IslandCard card = (IslandCard)member;
        Debug.Log ("island" + (card.Index + 1));
    }

}
