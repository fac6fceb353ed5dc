/*
 * Pointer callbacks from UI event triggers add up drag movement between frames. Update turns that
 * sum into currentVector, scaled by multiplier and divided by screen height, then clears the sum
 * for the next frame.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Отвечает за вычисление вектора джойстика
/// </summary>
public class ControlsPanel : MonoBehaviour
{
    private static ControlsPanel instance;
    public static ControlsPanel Instance
    {
        get
        {
            if (instance == null) instance = FindObjectOfType<ControlsPanel>();
            return instance;
        }
    }

    public Vector3 currentVector;
    public Transform moveTarget;
    public Transform moveTargetX;
    public float multiplier = 5;
    public bool active { get; private set; }

    private Vector2 deltaVector2;
    private Vector2 lastPoint;

    public void PointerDown(BaseEventData eventData)
    {
        var pointerData = eventData as PointerEventData;
        lastPoint = pointerData.position;
        active = true;
    }

    public void Drag(BaseEventData eventData)
    {
        var pointerData = eventData as PointerEventData;
        // Previous minus current, so the sum points against the drag: moving from x 100 to 130
        // adds (-30, 0).
        deltaVector2 += lastPoint - pointerData.position;
        lastPoint = pointerData.position;
        active = true;
    }

    public void PointerExit(BaseEventData eventData)
    {
        active = false;
        currentVector = Vector3.zero;
    }

    public void Update()
    {
        // A sum of (-30, 0), multiplier 5 and a screen 1080 high give about (-0.14, 0, 0).
        currentVector = multiplier * deltaVector2 / Screen.height;
        deltaVector2 = Vector2.zero;
    }
}
