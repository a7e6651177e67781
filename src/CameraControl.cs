/*
 * Pans and zooms the attached camera from touch input every frame. Update turns a one-finger swipe
 * into movement on the X and Z axes and a two-finger pinch into a change of orthographic size,
 * both scaled by Time.deltaTime and the sensitivity fields. SwipeInput keeps the last touch
 * position between frames, so each reading is the movement since the previous frame.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour
{
    public float sensitivityMove;
    public float sensitivityZoom;
    public Vector2 minMaxZoom;
    
    private Camera cam;

    /// <summary>
    /// Screen rectangles where a touch produces no swipe; lastPosition is not updated while the
    /// touch stays inside one.
    /// </summary>
    public RectTransform[] swipeDeadzones;
    public float minSwipeDist;
    private Vector2 lastPosition;
    private Vector3 input;

    private float swipeDistHorizontal;
    private float swipeDistVertical;

    void Start()
    {
        cam = GetComponent<Camera>();
    }

    void Update()
    {
        input = Vector3.zero;

        Vector2 swipeInput = SwipeInput();

        input.x = -swipeInput.x;
        input.z = -swipeInput.y;
        // The pinch value also lands in input.y, so the next line moves the transform vertically
        // as well as the orthographic size changing.
        input.y = -PinchZoom();

        transform.position += input * Time.deltaTime * sensitivityMove;

        // With an input.y of 1, sensitivityZoom 5 and a 0.02 s frame, the size grows by 0.1, then
        // is kept within minMaxZoom.x to minMaxZoom.y.
        cam.orthographicSize = Mathf.Clamp(cam.orthographicSize + input.y * Time.deltaTime * sensitivityZoom, minMaxZoom.x, minMaxZoom.y);
    }

    Vector2 SwipeInput()
    {
        if (Input.touchCount == 0) return Vector2.zero;

        Touch t = Input.touches[0];

        foreach(RectTransform r in swipeDeadzones)
        {
            if (RectTransformUtility.RectangleContainsScreenPoint(r, t.position)) return Vector2.zero;
        }

        if (t.phase == TouchPhase.Began)
        {
            lastPosition = t.position;
            return Vector2.zero;
        }

        swipeDistHorizontal = t.position.x - lastPosition.x;
        swipeDistVertical = t.position.y - lastPosition.y;

        lastPosition = t.position;

        // Movements under minSwipeDist pixels count as zero; larger ones are clamped to -1..1, so
        // a 30 px drag and a 3 px drag pan at the same speed.
        if (Mathf.Abs(swipeDistHorizontal) < minSwipeDist) swipeDistHorizontal = 0;
        if (Mathf.Abs(swipeDistVertical) < minSwipeDist) swipeDistVertical = 0;

        return new Vector2(Mathf.Clamp(swipeDistHorizontal, -1f, 1f), Mathf.Clamp(swipeDistVertical, -1f, 1f));
    }

    float PinchZoom()
    {
        float zoom = 0f;

        // If there are two touches on the device...
        if (Input.touchCount == 2)
        {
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
            float deltaMagnitudeDiff = (prevTouchDeltaMag - touchDeltaMag);

            zoom = deltaMagnitudeDiff;
        }

        // Distance changes under 0.1 px are ignored; fingers spreading apart by 4 px give -4,
        // which clamps to -1.
        if (zoom > -0.1f && zoom < 0.1f) return 0;

        return Mathf.Clamp(zoom, -1f, 1f);
    }
}
