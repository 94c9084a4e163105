/*
 * Shows a castle's status on the clan war map. SetStatus records the status and hides the flag for
 * Hidden. It colours the flag for Enemy, Captured and UnderAttack, and shows the attack mark only
 * while the castle is under attack.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A castle on the clan war map, coloured by its status.
/// </summary>
public class ClanBuilding : MonoBehaviour
{
    public int CityID;
    public CastleStatus Status;

    public Image Flag;
    public GameObject AttackMark;
    public Color EnemyColor = Color.red;
    public Color CapturedColor = Color.green;
    public Color AttackColor = Color.yellow;

    public void SetStatus(CastleStatus status)
    {
        Status = status;

        if (Flag != null)
        {
            Flag.gameObject.SetActive(status != CastleStatus.Hidden);
            // Any other visible status keeps whatever colour the flag already had.
            if (status == CastleStatus.Enemy)
                Flag.color = EnemyColor;
            else if (status == CastleStatus.Captured)
                Flag.color = CapturedColor;
            else if (status == CastleStatus.UnderAttack)
                Flag.color = AttackColor;
        }
        if (AttackMark != null)
            AttackMark.SetActive(status == CastleStatus.UnderAttack);
    }
}
