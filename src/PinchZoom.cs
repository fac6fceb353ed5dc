using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Two fingers zoom the map camera and one finger pans it.
/// </summary>
public class PinchZoom : MonoBehaviour
{
    public float perspectiveZoomSpeed = 0.5f;
    public float orthoZoomSpeed = 0.5f;        // The rate of change of the orthographic size in orthographic mode.
    public float screenScale;
    public float minZoom = 7f;
    float maxZoom = 1f;

    public Camera mapCamera;
    RectTransform rect;
    Vector3 mouseStartPos;

    private void Awake()
    {
        screenScale = Screen.width;
        rect = GetComponent<RectTransform>();
        // The starting orthographic size becomes the largest allowed. minZoom, 7 by default, is
        // the smallest.
        maxZoom = mapCamera.orthographicSize;
    }

    void Update()
    {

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
            float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;
            Vector2 oldAP = rect.anchoredPosition / transform.localScale.x;


            // Change the orthographic size based on the change in distance between the touches.

            mapCamera.orthographicSize += deltaMagnitudeDiff * orthoZoomSpeed;
            // Keep the orthographic size within the zoom limits.
            if (mapCamera.orthographicSize > maxZoom)
                mapCamera.orthographicSize = maxZoom;
            else if (mapCamera.orthographicSize < minZoom)
                mapCamera.orthographicSize = minZoom;

            rect.anchoredPosition = oldAP * transform.localScale.x;
        }
        else if (Input.touchCount == 1)
        {
            Touch touch = Input.GetTouch(0);

            // Moves the camera against the drag on X and Z, 5 units per pixel at the largest size.
            // At half that size it moves 2.5 units per pixel, so panning slows as the map zooms
            // in.
            Vector2 offset = touch.deltaPosition * 5;
            offset *= mapCamera.orthographicSize / maxZoom;
            mapCamera.transform.position -= new Vector3(offset.x, 0, offset.y);
        }
    }
}
