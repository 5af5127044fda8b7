/*
 * Extension that lifts a Vector2 into a Vector3 with z set to 0.
 */
using UnityEngine;
public static class VectorExtensions
{
    public static Vector3 XYZ(this Vector2 vec)
    {
        return new Vector3(vec.x, vec.y, 0);
    }
}
