using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A scrolling list of ListMember cards made from CardPrefab under SlideObject, with one selected
/// card. Cards are kept on reload; the ones not needed are hidden.
/// </summary>
public class MemberList : MonoBehaviour
{
    public GameObject CardPrefab;
    public GameObject SlideObject;
    public ScrollRect SlideArea;

    public List<ListMember> CardList = new List<ListMember>();
    public ListMember SelectedMember;

    public event Action<ListMember> OnSelect;

    // Every card ever made; CardList holds the shown ones.
    private List<ListMember> pool = new List<ListMember>();

    private bool horizontal;
    private Vector3 leftPosition;
    private Vector3 origin;
    private float cardOffset;
    private int visibleCount = 1;
    private float rightOffset;
    private float lastScrollTime = -10f;

    // A press this soon after a scroll is taken as the end of a drag, not as a press.
    private const float PressDelay = 0.2f;

    public void Load(int count)
    {
        CardList.Clear();
        for (int i = 0; i < count; i++)
        {
            ListMember card;
            if (i < pool.Count)
            {
                card = pool[i];
            }
            else
            {
                GameObject go = Instantiate(CardPrefab);
                go.transform.SetParent(SlideObject.transform);
                go.transform.localScale = Vector3.one;
                card = go.GetComponent<ListMember>();
                pool.Add(card);
            }

            card.List = this;
            card.Index = i;
            if (horizontal)
                card.transform.localPosition = leftPosition + new Vector3(cardOffset * i, 0, 0);
            card.gameObject.SetActive(true);
            card.UpdateInfo();
            CardList.Add(card);
        }

        for (int i = count; i < pool.Count; i++)
        {
            if (pool[i] == SelectedMember)
                SelectedMember = null;
            pool[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Lays cards out in a row: the first at left, each next one offset further right, with
    /// visible of them fitting the view.
    /// </summary>
    public void SetParametersHorizontal(Vector3 left, float offset, int visible)
    {
        horizontal = true;
        leftPosition = left;
        cardOffset = offset;
        visibleCount = Mathf.Max(1, visible);
        origin = SlideObject.transform.localPosition;
    }

    public void SetRightOffset(float offset)
    {
        rightOffset = offset;
    }

    /// <summary>
    /// Keeps the row inside its bounds: from its start position to the point where the last of
    /// count cards (plus the right offset) is in view.
    /// </summary>
    public void OnScroll(Vector2 dir, int count)
    {
        lastScrollTime = Time.time;
        if (!horizontal)
            return;

        float min = origin.x;
        if (count > visibleCount)
            min -= (count - visibleCount) * cardOffset + rightOffset;

        Vector3 pos = SlideObject.transform.localPosition;
        float x = Mathf.Clamp(pos.x, min, origin.x);
        if (x != pos.x)
        {
            if (SlideArea != null)
                SlideArea.StopMovement();
            SlideObject.transform.localPosition = new Vector3(x, pos.y, pos.z);
        }
    }

    public bool IsAllowPress()
    {
        return Time.time - lastScrollTime > PressDelay;
    }

    /// <summary>
    /// A press on the list; IslandList forwards it to the Go button under the pointer.
    /// </summary>
    public virtual void OnPress()
    {
    }

    public void Select(ListMember member)
    {
        SelectedMember = member;
        foreach (ListMember card in CardList)
        {
            if (card != member)
                card.MakeReset();
        }
        member.MakeSelected();

        if (OnSelect != null)
            OnSelect(member);
    }

    public void ResetAll()
    {
        SelectedMember = null;
        foreach (ListMember card in CardList)
            card.MakeReset();
    }
}
