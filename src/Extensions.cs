using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Small helpers on transforms, collections, vectors and strings used across the game.
/// </summary>
public static class Extensions
{
    /// <summary>
    /// The direct children, in order.
    /// </summary>
    public static Transform[] Childs(this Transform transform)
    {
        Transform[] childs = new Transform[transform.childCount];
        for (int i = 0; i < childs.Length; i++)
        {
            childs[i] = transform.GetChild(i);
        }
        return childs;
    }

    /// <summary>
    /// A random element, or default (null for objects) when the array is empty.
    /// </summary>
    public static T RandomItem<T>(this T[] array)
    {
        return array.Length == 0 ? default(T) : array[Random.Range(0, array.Length)];
    }

    public static T RandomItem<T>(this List<T> list)
    {
        return list.Count == 0 ? default(T) : list[Random.Range(0, list.Count)];
    }

    /// <summary>
    /// Moves x and z each by a random amount in -range..range; y is kept.
    /// </summary>
    public static Vector3 RandomizeXZ(this Vector3 v, float range)
    {
        return new Vector3(v.x + Random.Range(-range, range), v.y, v.z + Random.Range(-range, range));
    }

    // Keep the named components and zero the rest.
    public static Vector3 XZ(this Vector3 v) { return new Vector3(v.x, 0, v.z); }
    public static Vector3 XY(this Vector3 v) { return new Vector3(v.x, v.y, 0); }
    public static Vector3 YZ(this Vector3 v) { return new Vector3(0, v.y, v.z); }
    public static Vector3 Y(this Vector3 v) { return new Vector3(0, v.y, 0); }

    // Keep the named components and put the argument into the first missing one:
    // eulerAngles.Y(pitch) gives (pitch, y, 0).
    public static Vector3 XZ(this Vector3 v, float y) { return new Vector3(v.x, y, v.z); }
    public static Vector3 XY(this Vector3 v, float z) { return new Vector3(v.x, v.y, z); }
    public static Vector3 YZ(this Vector3 v, float x) { return new Vector3(x, v.y, v.z); }
    public static Vector3 Y(this Vector3 v, float x) { return new Vector3(x, v.y, 0); }

    /// <summary>
    /// x and z of this vector with the y of other, e.g. a point level with other.
    /// </summary>
    public static Vector3 XZ(this Vector3 v, Vector3 other) { return new Vector3(v.x, other.y, v.z); }

    /// <summary>
    /// Parses what Vector3.ToString() writes: "(1.00, 2.00, 3.00)".
    /// </summary>
    public static Vector3 Vector3FromString(this string text)
    {
        string[] parts = text.Trim().Trim('(', ')').Split(',');
        return new Vector3(
            float.Parse(parts[0], CultureInfo.InvariantCulture),
            float.Parse(parts[1], CultureInfo.InvariantCulture),
            float.Parse(parts[2], CultureInfo.InvariantCulture));
    }
}
