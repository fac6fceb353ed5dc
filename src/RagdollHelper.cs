/*
 * Collects the joints, rigidbodies and colliders under a root object and switches the bodies
 * between frozen and physics-driven. The constructor freezes every body. The TurnOn overloads
 * release all bodies and push them with an explosion force, defaulting the centre to the root's
 * position and the force to 0.
 */
using UnityEngine;

/// <summary>
/// Перечисление и хранение компонентов рэгдолла.
/// </summary>
[System.Serializable]
public class RagdollHelper
{
    public GameObject rootObject;
    public CharacterJoint[] joints;
    public Rigidbody[] rbs;
    public Collider[] colliders;

    public RagdollHelper(GameObject _rootObject)
    {
        rootObject = _rootObject;

        //Перечисление всех компонентов.
        joints = rootObject.GetComponentsInChildren<CharacterJoint>();
        rbs = rootObject.GetComponentsInChildren<Rigidbody>();
        colliders = rootObject.GetComponentsInChildren<Collider>();

        //Включить кинематику у всех компонентов.
        foreach (Rigidbody rb in rbs)
        {
            rb.isKinematic = true;
            rb.constraints = RigidbodyConstraints.FreezeAll;
            rb.useGravity = false;
        }
    }
    //Выключение кинематики у всех компонентов.
    public void TurnOn()
    {
        // With a force of 0, this only releases the bodies without pushing them.
        TurnOn(0);
    }
    /// <summary>
    /// Every body is released and has its velocity zeroed before any force is applied, so the push
    /// acts on bodies that are no longer kinematic; the explosion radius is fixed at 100.
    /// </summary>
    public void TurnOn(Vector3 explosionPosition, float explosionForce)
    {
        foreach (Rigidbody rb in rbs)
        {
            rb.constraints = RigidbodyConstraints.None;
            rb.isKinematic = false;
            rb.useGravity = true;
            rb.velocity = Vector3.zero;
        }
        foreach (Rigidbody rb in rbs)
            rb.AddExplosionForce(explosionForce, explosionPosition, 100);
    }
    public void TurnOn(float explosionForce)
    {
        TurnOn(rootObject.transform.position, explosionForce);
    }
}
