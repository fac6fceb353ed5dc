/*
 * Base for shop panels with empty virtual hooks for setup, opening and closing; initialized lets
 * subclasses run setup only once.
 */
using UnityEngine;

public class ShopPanel : MonoBehaviour
{
    protected bool initialized;

    public virtual void Initialize()
    {
    }

    public virtual void OnOpen()
    {
    }

    public virtual void OnClose()
    {
    }
}
