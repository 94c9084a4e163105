using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One card of a MemberList: it knows its list and its index there and draws itself in UpdateInfo.
/// </summary>
public abstract class ListMember : MonoBehaviour
{
    public int Index;
    public int Type;
    public Image BackImage;
    [HideInInspector]
    public MemberList List;

    public Color SelectedColor = new Color(1f, 0.9f, 0.5f, 1f);
    public Color NormalColor = Color.white;

    public abstract void UpdateInfo();

    public virtual void SetType(int i)
    {
        Type = i;
    }

    public virtual void MakeSelected()
    {
        if (BackImage != null)
            BackImage.color = SelectedColor;
    }

    public virtual void MakeReset()
    {
        if (BackImage != null)
            BackImage.color = NormalColor;
    }

    /// <summary>
    /// Deselects this card: the list forgets it as its selection and the card drops its look.
    /// </summary>
    public void Reset()
    {
        if (List != null && List.SelectedMember == this)
            List.SelectedMember = null;
        MakeReset();
    }

    /// <summary>
    /// The card's own press: selects it in its list.
    /// </summary>
    public void Press()
    {
        if (List != null)
            List.Select(this);
    }
}
