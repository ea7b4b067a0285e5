using UnityEngine;

namespace Selvevo.Extensions
{
    /// <summary>
    /// 
    /// Vector3 extensions class
    /// 
    /// </summary>
    public static class Vector3Extensions
    {
        /// <summary>
        /// Returns a copy of this vector trimmed to its X axis (y &amp; z = 0).
        /// </summary>
        /// <param name="v">this vector instance</param>
        /// <returns></returns>
        public static Vector3 TrimmedToX(this Vector3 v)
        {
            // Vector3 is a struct, so the caller's vector is left unchanged and the modified copy
            // is returned.
            v.y = v.z = 0f;

            return v;
        }

        /// <summary>
        /// Returns a copy of this vector trimmed to its Y axis (x &amp; z = 0)
        /// </summary>
        /// <param name="v">this vector instance</param>
        /// <returns></returns>
        public static Vector3 TrimmedToY(this Vector3 v)
        {
            v.x = v.z = 0f;

            return v;
        }

        /// <summary>
        /// Returns a copy of this vector trimmed to its Z axis (x &amp; y = 0)
        /// </summary>
        /// <param name="v">this vector instance</param>
        /// <returns></returns>
        public static Vector3 TrimmedToZ(this Vector3 v)
        {
            v.x = v.y = 0f;

            return v;
        }

        /// <summary>
        /// Returns a copy of this vector trimmed to its X-Z axes (x &amp; z only, y = 0)
        /// </summary>
        /// <param name="v">this vector instance</param>
        /// <returns></returns>
        public static Vector3 TrimmedToXZ(this Vector3 v)
        {
            // Projects onto the horizontal plane, e.g. (3, 5, 2) becomes (3, 0, 2).
            v.y = 0f;

            return v;
        }

        /// <summary>
        /// Returns a copy of this vector trimmed to a custom mask
        /// </summary>
        /// <param name="v">this vector instance</param>
        /// <param name="axesMask">the x-y-z axes mask to apply where 0 = no axis, 1 = axis</param>
        /// <returns></returns>
        public static Vector3 TrimmedToAxesMask(this Vector3 v, Vector3 axesMask)
        {
            // Multiplies component by component, e.g. (3, 5, 2) masked by (1, 0, 1) gives (3, 0,
            // 2). A mask that is not 0 or 1 scales the vector instead of trimming it.
            v.Scale(axesMask);

            return v;
        }

        /// <summary>
        /// Checks whether this vector is a valid instance to be used as an axes mask vector (combination of 0 and 1 components only)
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
        public static bool IsValidVectorMask(this Vector3 v)
        {
            // Exact float comparison, so a value such as 0.9999 counts as invalid.
            return (v.x == 1f || v.x == 0f) && (v.y == 1f || v.y == 0f) && (v.z == 1f || v.z == 0f);
        }

        /// <summary>
        /// Scales this vector to a given vector
        /// </summary>
        /// <param name="v"></param>
        /// <param name="scaleVector"></param>
        /// <returns></returns>
        public static Vector3 ScaledTo(this Vector3 v, Vector3 scaleVector)
        {
            v.Scale(scaleVector);

            return v;
        }

        /// <summary>
        /// Returns out the normalized direction of this vector, and the original length of this vector
        /// </summary>
        /// <param name="v"></param>
        /// <param name="direction"></param>
        /// <param name="length"></param>
        public static void ToDirectionAndLength(this Vector3 v, out Vector3 direction, out float length)
        {
            // For (3, 4, 0) the length is 5 and the direction is (0.6, 0.8, 0). A zero vector
            // divides by zero, which gives NaN components.
            length = v.magnitude;
            direction = v / length;
        }

        /// <summary>
        /// Sets the value of this vector with a new value based on a given axes mask
        /// </summary>
        /// <param name="v"></param>
        /// <param name="newVector"></param>
        /// <param name="axesMask"></param>
        public static void SetVectorByAxesMask(this ref Vector3 v, Vector3 newVector, Vector3 axesMask)
        {
            v = v.TrimmedToAxesMask(Vector3.one - axesMask) + newVector.TrimmedToAxesMask(axesMask);
        }
    }
}
