/*
 * Builds and refreshes a rush rating list of RushRatingCard objects from a JSON array, and handles
 * scrolling, a per-card popup and sort requests for that list. getRushUsers sends the first
 * message to CreateRushRatingList, which spawns one card per entry and sets RushInit. Every later
 * message goes to UpdateRushRatingList, which rewrites the existing cards in place. pressSort
 * raycasts under the pointer for a column header and asks ServerController for that column. The
 * popup is toggled by additonalPanelActive and closed by OnScroll and OpenProfile, and Awake
 * registers the window in the static Instance.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class RushRatingWindow : MemberList {
    public void OnScroll(Vector2 dir) {
        // The popup stays where openAdditionalPanel placed it, so it is hidden before the list
        // moves.
        if(additionalPanel.activeSelf) {
            additionalPanel.SetActive(false);
        }
        VerticalScroll(dir);
    }

    public void getRushUsers(SimpleJSON.JSONNode message) {
        // After the first build the number of cards stays fixed and only their contents change.
        if(!RushInit) {
            CreateRushRatingList(message);
        } else {
            UpdateRushRatingList(message);
        }
    }
    #region enum;
    [System.Serializable]
    public class but {
        public Button button1;
        public Text text1;
        public Button button2;
        public Text text2;
    }
    [System.Serializable]
    public class labels {
        public Text heroLvl;
        public Image arrowHeroLvl;
        public Text total;
        public Image arrowTotal;
        public Text glory;
        public Image arrowGlory;
    }
    #endregion;
    public Text titleWindow;
    List<RushRatingCard> RushCards = new List<RushRatingCard>();
    public static RushRatingWindow Instance;
    public Transform topPosition;
    public Transform bottomMax;
    public GameObject additionalPanel;
    Vector3 startPosition;
    Vector2 pointDir;
    bool Instantiates;
    /// <summary>
    /// Set by CreateRushRatingList; from then on getRushUsers routes data to UpdateRushRatingList.
    /// </summary>
    bool RushInit;
    public Image whiteEffect;
    #region metods
    void Awake() {
        Instance = this;
        // Captured before any scrolling; VerticalScroll snaps the list back to this position when
        // it is dragged past topPosition.
        startPosition = SlideObject.transform.position;
    }

    /// <summary>
    /// The same call toggles the popup: it opens at pos when hidden and closes otherwise.
    /// </summary>
    public void additonalPanelActive(Transform pos) {
        if(!additionalPanel.activeSelf){
            openAdditionalPanel(pos);
        } else {
            closeAdditionalPanel();
        }
    }

    /// <summary>
    /// Closes the popup, then opens the profile for the userID stored on the card that
    /// SelectedMember points to.
    /// </summary>
    public void OpenProfile() {
        closeAdditionalPanel();
        Player.Instance.OpenMemberProfile(SelectedMember.GetComponent<RushRatingCard>().userID);
    }

    #region ScrollMetods;
    void VerticalScroll(Vector2 dir) {
        pointDir = dir;
        // dir is replaced by the direction of the list's local offset, so the branch depends on
        // which side of its parent's origin the list sits, not on the scroll delta, which is only
        // kept in pointDir.
        dir = SlideObject.transform.localPosition.normalized;
        if(dir.y > 0) {
            // Past a fixed world y of 66.52 the drag stops and the list is pinned at bottomMax.
            if(SlideObject.transform.position.y >= 66.52f) {
                SlideArea.StopMovement();
                SlideObject.transform.position = bottomMax.position;
            }
        } else if(dir.y < 0) {
            // At or below topPosition the drag stops and the list returns to where it was at
            // Awake.
            if(SlideObject.transform.position.y <= topPosition.transform.position.y) {
                SlideArea.StopMovement();
                SlideObject.transform.position = startPosition;
            }
        }
    }
    #endregion;

    #region PopUpPanel
    public void openAdditionalPanel(Transform pos) {
        Debug.Log("Open Profile Panel");
        additionalPanel.transform.position = pos.position;
        additionalPanel.SetActive(true);
    }
    public void closeAdditionalPanel() {
        Debug.Log("Close Profile Panel");
        additionalPanel.SetActive(false);
    }
    #endregion;
    

    public void Close() {
        Interface.Instance.CloseRatingWindow();
    }

    public void CloseRushRating() {
        Interface.Instance.CloseRushRatingWindow();
    }

    float GetListHeight(int member = 0) {
        float Height = 0;
        int CardCount = CardList.Count;
        // A positive member measures only the first member cards, while 0 or less measures all of
        // CardList. Each card adds its height plus a 0.25 gap, so three cards of height 2 give
        // 6.75.
        if(member > 0) {
            CardCount = member;
        }
        for(int i = 0; i < CardCount; i++) {
            Height += CardList[i].gameObject.GetComponent<RectTransform>().GetHeight() + 0.25f;
        }
        return Height;
    }

    public void CreateRushRatingList(SimpleJSON.JSONNode messages) {
        Debug.Log("Create Rating");
        Debug.Log("Message Count: " + messages.Count);

        RushRatingCard CurrentPlayer;
        SimpleJSON.JSONNode data;
        GameObject CurrentCard;
        Transform thisPos = topPosition;
        // Each card spawns below the previous one by the prefab's y scale minus 0.25; with a scale
        // of 1 the cards land 0.75, 1.5 and 2.25 below topPosition.
        Vector3 offset = new Vector3(0, CardPrefab.transform.localScale.y - 0.25f);
        for(int i = 0; i < messages.Count; i++) {
            data = messages[i];
            CurrentCard = Instantiate<GameObject> (CardPrefab, thisPos.position-offset, Quaternion.identity);
            // The card is parented after it spawns at a world position, so it keeps that position
            // under SlideObject; its scale is then reset to one.
            CurrentCard.transform.SetParent(SlideObject.transform);
            CurrentCard.transform.localScale = Vector3.one;
            CurrentPlayer = CurrentCard.GetComponent<RushRatingCard>();
            // Rank follows the order of the message array, starting at 1.
            CurrentPlayer.rank.text = (i + 1).ToString();
            if(data["clan_country"] != null) {
                CurrentPlayer.clan.sprite = Storage.Instance.GetCountryIcon(data["clan_country"].AsInt);
            } else {
                CurrentPlayer.clan.gameObject.SetActive(false);
            }
            CurrentPlayer.name.text = data["name"];
            CurrentPlayer.attacker_rating.text = data["rush_attacker_rating"];
            CurrentPlayer.level.text = data["level"];
            CurrentPlayer.total_grabbed.text = data["rush_gold_grabbed_total"];
            CurrentPlayer.week_grabbed.text = data["rush_gold_grabbed_week"];
            CurrentPlayer.userID = data["id"].AsInt;
            // The next card is placed relative to this one, which chains the layout down the list.
            thisPos = CurrentCard.transform;
            RushCards.Add(CurrentPlayer);
        }
        RushInit = true;
    }

    public void UpdateRushRatingList(SimpleJSON.JSONNode messages) {
        Debug.Log("Update Rating");
        Debug.Log("Update Count:" + RushCards.Count);
        RushRatingCard CurrentPlayer;
        SimpleJSON.JSONNode data;
        // Only as many entries are read as there are cards from the first build, so extra entries
        // in a longer message are not shown.
        for(int i = 0; i < RushCards.Count; i++) {
            data = messages[i];
            CurrentPlayer = RushCards[i];
            CurrentPlayer.rank.text = (i + 1).ToString();
            if(data["clan_country"] != null) {
                CurrentPlayer.clan.sprite = Storage.Instance.GetCountryIcon(data["clan_country"].AsInt);
                // Re-enabled because an earlier fill may have hidden the icon for a player without
                // clan_country.
                CurrentPlayer.clan.gameObject.SetActive(true);
            } else {
                CurrentPlayer.clan.gameObject.SetActive(false);
            }
            CurrentPlayer.name.text = data["name"];
            CurrentPlayer.attacker_rating.text = data["rush_attacker_rating"];
            CurrentPlayer.level.text = data["level"];
            CurrentPlayer.total_grabbed.text = data["rush_gold_grabbed_total"];
            CurrentPlayer.week_grabbed.text = data["rush_gold_grabbed_week"];
            CurrentPlayer.userID = data["id"].AsInt;
        }
    }

    public void pressSort() {
        PointerEventData pointer = new PointerEventData(EventSystem.current);
        pointer.position = Input.mousePosition;
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(pointer, results);
        // Each hit tagged Detect sends its GameObject name as the column, so several tagged hits
        // under the pointer send several requests.
        foreach(var item in results) {
            if(item.gameObject.tag == "Detect") {
                sorted(item.gameObject.name);
            }
        }
    }

    public void OpenRushTop() {
        // The ordinary rating window is closed before the rush rating window opens.
        Interface.Instance.CloseRatingWindow();
        Interface.Instance.OpenRushRatingWindow();
    }

    public void whiteEffectTransform(float x, float size) {
        whiteEffect.transform.position = new Vector3(x, whiteEffect.transform.position.y);
    }

    public void sorted(string column) {
        ServerController.Instance.RatingUsersGet(column, true);
    }
    #endregion;
}
