/*
 * Small helpers returning copies of Unity colours and vectors with one part changed, or a
 * dimension added (z set to 0) or dropped.
 */
using UnityEngine;

// Small helpers on Unity value types.
public static class UnityExtensions
{
    public static Color NewA(this Color c, float a) { return new Color(c.r, c.g, c.b, a); }
    public static Vector3 OffsetX(this Vector3 v, float dx) { return new Vector3(v.x + dx, v.y, v.z); }
    public static Vector3 ToV3(this Vector2 v) { return new Vector3(v.x, v.y, 0); }
}

namespace u3dxPluginsCore
{
    public static class VectorExtensions
    {
        public static Vector2 ToV2(this Vector3 v) { return new Vector2(v.x, v.y); }
    }
}
