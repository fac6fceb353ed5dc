/*
 * Moves the camera each frame onto a proxy transform that stays under the original parent, so the
 * camera follows the parent's motion. In hardRig mode the rotation is copied outright; otherwise
 * only the pitch is blended halfway toward the camera's starting pitch.
 */
using UnityEngine;

public class CameraRig : MonoBehaviour
{
    // Если включён, то повороты player переданы камере без интерполяции
    public bool hardRig;
    // Объект, по которому будет рассчитана траектория относительно ландшафта, впоследствии уже камера будет следовать за rigReplacer
    private Transform rigReplacer;
    private Vector3 originRotation;

    void Awake()
    {
        rigReplacer = new GameObject("rigReplacer").transform;
        rigReplacer.Set(transform, false, false);
        rigReplacer.SetParent(transform.parent);
        originRotation = transform.eulerAngles;
        transform.SetParent(null);
    }

    void Update()
    {
        transform.position = rigReplacer.position;
        if (hardRig)
        {
            transform.rotation = rigReplacer.rotation;
        }
        else
        {
            float xRotation = Mathf.Lerp(rigReplacer.eulerAngles.x, originRotation.x, 0.5f);
            // When the two angles sit on opposite sides of 180, one of them is raised by 360 so
            // the halfway point goes the short way round. For example, replacer 10 and origin 350
            // give Lerp(370, 350, 0.5) = 360.
            if (rigReplacer.eulerAngles.x < 180 && originRotation.x > 180) xRotation = Mathf.Lerp(rigReplacer.eulerAngles.x + 360, originRotation.x, 0.5f);
            if (rigReplacer.eulerAngles.x > 180 && originRotation.x < 180) xRotation = Mathf.Lerp(rigReplacer.eulerAngles.x, originRotation.x + 360, 0.5f);
            Quaternion rotation = Quaternion.Euler(rigReplacer.eulerAngles.Y(xRotation));
            transform.rotation = rotation;
        }
    }
}
