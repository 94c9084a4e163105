/*
 * Scales a map object by a two-finger pinch or by the keypad plus and minus keys, keeping the
 * scale between MinZoom and MaxZoom. Each change sets MapController.Scale, then calls
 * MapController.Instance.NormalizeMapPosition, then sets the object's localScale x and y. So the
 * map controller works with the new scale before the object is resized. While two fingers touch,
 * the ScrollRect is stopped and disabled so dragging does not pan the map, and it is enabled again
 * once one or no touch remains.
 */
using UnityEngine;
using UnityEngine.UI;

public class PinchZoom : MonoBehaviour
{
    public GameObject ZoomObject;

    public ScrollRect ScrollObject;

    public float orthoZoomSpeed = 0.5f;
    /// <summary>
    /// A larger localScale draws the map bigger, so MaxZoom (0.55) is the closest view and also the
    /// starting scale.
    /// </summary>
    float MinZoom = 0.25f;
    float MaxZoom = 0.55f;
    private void Start()
    {
        // Only the controller's scale is set here; the object's localScale stays as it is until
        // the first zoom or SetDefautScale.
        MapController.Scale = MaxZoom;
    }

    /// <summary>
    /// Resets to MaxZoom with the same three steps, in the same order, as a zoom change.
    /// </summary>
    public void SetDefautScale()
    {
        float _zoom = MaxZoom;
        MapController.Scale =_zoom;
        MapController.Instance.NormalizeMapPosition();
        ZoomObject.transform.localScale = new Vector3(_zoom, _zoom, 1);

    }
    // Update is called once per frame
    void Update()
    {
        // A pinch is ignored while the tutorial runs. With three or more touches neither branch
        // runs, so the ScrollRect keeps whatever enabled state it had.
        if (Input.touchCount == 2 && !TutorialEngine.Instance.InProgress)
        {
            ScrollObject.StopMovement();
            ScrollObject.enabled = false;
            // Store both touches.
            Touch touchZero = Input.GetTouch(0);
            Touch touchOne = Input.GetTouch(1);

            // Find the position in the previous frame of each touch.
            Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
            Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

            // Find the magnitude of the vector (the distance) between the touches in each frame.
            float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
            float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

            // Find the difference in the distances between each frame.
            float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;

            // Fingers moving apart make deltaMagnitudeDiff negative, so the scale grows. Example:
            // a distance of 100 going to 120 px at a 0.02 s frame gives -20 × 0.5 × 0.02 = -0.2,
            // so scale 0.3 becomes 0.5.
            float Zoom = deltaMagnitudeDiff * orthoZoomSpeed * Time.deltaTime;
            // The current scale is read from x alone, which works because every write in this
            // class sets x and y equal.
            float NewZoom = ZoomObject.transform.localScale.x - Zoom;
            NewZoom = Mathf.Clamp(NewZoom, MinZoom, MaxZoom);
            MapController.Scale = NewZoom;
            MapController.Instance.NormalizeMapPosition();
            ZoomObject.transform.localScale = new Vector3(NewZoom, NewZoom, 1);
        }
        else if (Input.touchCount <= 1)
        {
            ScrollObject.enabled = true;
            if (Input.GetKey(KeyCode.KeypadMinus))
            {
                // This step has no Time.deltaTime factor: 0.5 × 0.1 = 0.05 per frame while the key
                // is held, so the zoom speed follows the frame rate.
                float Zoom = orthoZoomSpeed * 0.1f;
                float NewZoom = ZoomObject.transform.localScale.x - Zoom;
                NewZoom = Mathf.Clamp(NewZoom, MinZoom, MaxZoom);
                MapController.Scale = NewZoom;
                MapController.Instance.NormalizeMapPosition();
                ZoomObject.transform.localScale = new Vector3(NewZoom, NewZoom, 1);
            }

            // If both keys are held in one frame, this block adds back what the minus block
            // removed, unless clamping shortened that first step.
            if (Input.GetKey(KeyCode.KeypadPlus))
            {
                float Zoom = -orthoZoomSpeed * 0.1f;
                float NewZoom = ZoomObject.transform.localScale.x - Zoom;
                NewZoom = Mathf.Clamp(NewZoom, MinZoom, MaxZoom);
                MapController.Scale = NewZoom;
                MapController.Instance.NormalizeMapPosition();
                ZoomObject.transform.localScale = new Vector3(NewZoom, NewZoom, 1);
            }
        }
    }
}
