using UnityEngine;

/// <summary>
/// Flies its object to a target over Duration seconds, then destroys it (the coins of a reward).
/// </summary>
public class ObjectFlyController : MonoBehaviour
{
    public float Duration = 0.7f;

    private RectTransform target;
    private Vector3 start;
    private float elapsed;

    public void StartMoving(RectTransform target)
    {
        this.target = target;
        start = transform.position;
        elapsed = 0;
    }

    void Update()
    {
        if (target == null)
            return;

        elapsed += Time.deltaTime;
        float t = Duration > 0 ? elapsed / Duration : 1f;
        transform.position = Vector3.Lerp(start, target.position, t);

        if (t >= 1f)
        {
            target = null;
            Destroy(gameObject);
        }
    }
}
