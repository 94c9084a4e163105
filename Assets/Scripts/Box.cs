/*
 * Each frame, destroys its game object once its world-space height drops below -2.
 */
using UnityEngine;

[System.Serializable]
public class Box : MonoBehaviour
{
    public virtual void Update()
    {
        if (transform.position.y < -2f)
            Destroy(gameObject);
    }

    public virtual void Main()
    {
    }
}
