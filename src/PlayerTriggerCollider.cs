using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps a list of objects inside the trigger and tells each checker about every enter and exit.
/// </summary>
public class PlayerTriggerCollider : MonoBehaviour 
{
    public List<GameObject> collidedObjects;       // список игровых объектов, котороые соприкасаются с коллайдером

    public List<Ability> itemCheckers;           // список возможных способностей игрока, при выполнении которых его действия считаются выполненными

    void OnTriggerEnter(Collider col)
    {
        // The list holds each object once even if several of its colliders enter.
        if (!collidedObjects.Contains(col.gameObject))
        {
            collidedObjects.Add(col.gameObject);
        }

        for (int i = 0; i < itemCheckers.Count; i++)
        {
            itemCheckers[i].CheckItem(col.gameObject);
        }
    }

    void OnTriggerExit(Collider col)
    {
        collidedObjects.Remove(col.gameObject);

        for (int i = 0; i < itemCheckers.Count; i++)
        {
            itemCheckers[i].UncheckItem(col.gameObject);
        }
    }

    /// <summary>
    /// Lets other code report an exit the physics engine will not send, such as when an object is
    /// removed while still inside.
    /// </summary>
    public void PseudoOnTriggerExit(Collider col)
    {
        OnTriggerExit(col);
    }
}
