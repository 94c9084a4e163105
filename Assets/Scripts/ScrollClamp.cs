/*
 * Keeps a scrolled list inside limits whenever ScrollStart is called. In vertical mode, once the
 * first card given to SetCards reaches Min or below, it stops InventoryItems' slide area and snaps
 * SlideObject to a fixed local y, so SetCards must run first. In horizontal mode it clamps this
 * object's x using ProfileItems' card count.
 */
using UnityEngine;

public class ScrollClamp : MonoBehaviour
{
    public static ScrollClamp Instance;
    public enum TypeScroll
    {
        Horizontal,Vertical
    }
    public TypeScroll TypeOfScroll = TypeScroll.Vertical;
    public Transform SlideObject;

    public float Max = 100f;
    public float Min;

    Transform MyTranform;

    Transform FirstCard;
    Transform LastCard;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        MyTranform = transform;
    }

    public void SetCards(Transform First, Transform Last)
    {
        FirstCard = First;
        LastCard = Last;
    }

    public void ScrollStart(Vector2 vec)
    {
        if (TypeOfScroll == TypeScroll.Vertical)
        {
            Debug.Log("FirstCard " + FirstCard.name + " : " + FirstCard.position.y);
            Debug.Log("LastCard " + LastCard.name + " : " + LastCard.position.y);

            if (FirstCard.position.y <= Min)
            {
                InventoryItems.Instance.SlideArea.StopMovement();
                SlideObject.localPosition = new Vector3(SlideObject.localPosition.x, -129.95f);
            }
        }
        else
        {
            // The left limit grows with the square of the card count: 10 cards give 2.56, squared
            // and negated to -6.5536, and is never right of the right limit, fixed at -2.7.
            var leftLimit = ProfileItems.Instance.CardList.Count * 0.256f;
            leftLimit *= -leftLimit;
            // Mathf.Min keeps the range ordered. Six cards give -2.359, which is above -2.7, so x
            // is pinned at -2.7. Seven cards give about -3.211 and allow x in [-3.211, -2.7].
            MyTranform.position = new Vector3(Mathf.Clamp(MyTranform.position.x, Mathf.Min(leftLimit, -2.7f), -2.7f), MyTranform.position.y);
            Debug.Log(leftLimit);
        }

    }

}
