/*
 * Provides transform and component helpers. The Lerp methods move a transform part of the way
 * toward a target's position and rotation on each call, and Set snaps it there, optionally copying
 * the scale or reparenting. CopyComponent adds a component of the original's runtime type and
 * copies its public fields by reflection.
 */
using System.Reflection;
using UnityEngine;
public static class TransformExtensions
{
    /// <summary>
    /// Each call covers the fraction damping of the remaining gap, clamped to 0..1, so 0.1 called
    /// every frame closes 10% of the remaining distance per frame.
    /// </summary>
    public static void Lerp(this Transform transform, Transform target, float damping)
    {
        transform.position = Vector3.Lerp(transform.position, target.position, damping);
        transform.rotation = Quaternion.Lerp(transform.rotation, target.rotation, damping);
    }
    public static void Lerp(this Transform transform, Transform target, float positionDamping, float rotationDamping)
    {
        transform.position = Vector3.Lerp(transform.position, target.position, positionDamping);
        transform.rotation = Quaternion.Lerp(transform.rotation, target.rotation, rotationDamping);
    }
    public static void Set(this Transform transform, Transform target, bool setScale = false, bool setParent = false)
    {
        transform.position = target.position;
        transform.rotation = target.rotation;
        if (setScale)
            transform.localScale = target.localScale;
        if (setParent)
            transform.SetParent(target);
    }
    public static T CopyComponent<T>(this GameObject go, T original, GameObject destination) where T : Component
    {
        // The runtime type is used instead of T, so a subclass is added and copied as its full
        // type.
        System.Type type = original.GetType();
        var dst = destination.AddComponent(type) as T;
        // GetFields with no flags returns only public instance and static fields, so properties
        // and private fields are not copied.
        FieldInfo[] fields = type.GetFields();
        foreach (var field in fields)
            field.SetValue(dst, field.GetValue(original));
        return dst;
    }
    public static Vector3 ToVector3(Transform transform)
    {
        return transform.position;
    }
}
