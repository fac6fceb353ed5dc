/*
 * Sizes objectToScale to the current age's scale from ageAbility, once at Start and again on each
 * SetScale call, while the rig itself is kept at unit scale.
 */
using UnityEngine;

// Changes scale of object for different age
public class CameraRigAgeScaler : MonoBehaviour {
    private static CameraRigAgeScaler instance;
    public static CameraRigAgeScaler Instance {
        get {
            if (instance == null) instance = FindObjectOfType<CameraRigAgeScaler>();
            return instance;
        }
    }
    public AgeAbility ageAbility;
    public Transform objectToScale;

    void Start () {
        SetScale();
    }

    public void SetScale()
    {
        transform.localScale = Vector3.one;
        objectToScale.localScale = Vector3.one * ageAbility.currentAge.scale;
    }
}
