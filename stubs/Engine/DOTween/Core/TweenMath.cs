// Stand-in helper for DOTween (the plug-in is not available here): linear interpolation of the value types the shortcuts tween.
using UnityEngine;

namespace DG.Tweening.Core
{
    internal static class TweenMath
    {
        public static float Lerp(float from, float to, float ratio)
        {
            return from + (to - from) * ratio;
        }

        public static Vector2 Lerp(Vector2 from, Vector2 to, float ratio)
        {
            return new Vector2(Lerp(from.x, to.x, ratio), Lerp(from.y, to.y, ratio));
        }

        public static Vector3 Lerp(Vector3 from, Vector3 to, float ratio)
        {
            return new Vector3(Lerp(from.x, to.x, ratio), Lerp(from.y, to.y, ratio), Lerp(from.z, to.z, ratio));
        }

        public static Color Lerp(Color from, Color to, float ratio)
        {
            return new Color(Lerp(from.r, to.r, ratio), Lerp(from.g, to.g, ratio), Lerp(from.b, to.b, ratio), Lerp(from.a, to.a, ratio));
        }

        // Normalized linear blend of two rotations (the short way round).
        public static Quaternion Lerp(Quaternion from, Quaternion to, float ratio)
        {
            if (ratio >= 1f)
            {
                return to;
            }
            float sign = from.x * to.x + from.y * to.y + from.z * to.z + from.w * to.w < 0f ? -1f : 1f;
            float x = Lerp(from.x, to.x * sign, ratio);
            float y = Lerp(from.y, to.y * sign, ratio);
            float z = Lerp(from.z, to.z * sign, ratio);
            float w = Lerp(from.w, to.w * sign, ratio);
            float length = (float)System.Math.Sqrt(x * x + y * y + z * z + w * w);
            if (length < 1e-6f)
            {
                return to;
            }
            Quaternion result = Quaternion.identity;
            result.Set(x / length, y / length, z / length, w / length);
            return result;
        }

        // Shake around the start value that dies down and ends where it began.
        public static Vector3 Punch(Vector3 start, Vector3 punch, float ratio, int vibrato)
        {
            if (ratio >= 1f)
            {
                return start;
            }
            // A sine of vibrato half-waves fading linearly to zero, with no elasticity, whereas
            // DOTween's punch runs through discrete points built from vibrato and elasticity.
            float strength = (float)System.Math.Sin(ratio * System.Math.PI * System.Math.Max(1, vibrato)) * (1f - ratio);
            return new Vector3(start.x + punch.x * strength, start.y + punch.y * strength, start.z + punch.z * strength);
        }
    }
}
