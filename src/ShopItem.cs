/*
 * Base for a shop tile that displays a mannequin through a RawImage. Initialize runs its body
 * once, creating a mannequin when none is assigned and showing its texture. Start calls it, then
 * sets the named animator bool to true and fires the named trigger when their flags are on.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ShopItem : MonoBehaviour
{
    public RawImage skinImage;
    public Camera camera;
    public Transform mannequinTarget;
    public bool setAnimationBool;
    public string animationBoolToSet;
    public bool setAnimationTrigger;
    public string animationTriggerToSet;
    
    [ColorBackground(ColorBackground.ColorType.DebugOnly)]
    public Mannequin mannequin;
    
    protected bool initialized;

    public virtual void Initialize()
    {
        if (!initialized)
        {
            initialized = true;
            if (mannequin == null)
            {
                Mannequin.CreateMannequin(this);
            }
            skinImage.texture = mannequin.texture;
        }
    }

    public void Start()
    {
        Initialize();
        if (setAnimationBool)
        {
            mannequin.animator.SetBool(animationBoolToSet, true);
        }
        if (setAnimationTrigger)
        {
            mannequin.animator.SetTrigger(animationTriggerToSet);
        }
    }
}
