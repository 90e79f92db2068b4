// Stand-in for Unity's Quaternion (engine not available here): x, y, z, w, made from and read back as Euler angles.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Holds a rotation as x, y, z, w built from half-angles in degrees. == counts q and -q as
    /// equal when their dot product is within 1e-6, while Equals needs all four fields to match
    /// exactly.
    /// </summary>
    public struct Quaternion : IEquatable<Quaternion>
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        public Vector3 eulerAngles
        {
            get
            {
                // Z-X-Y order as Unity; enough for the 2D rotations the game uses.
                float sinr = 2f * (w * x + y * z);
                float cosr = 1f - 2f * (x * x + y * y);
                float ex = (float)Math.Atan2(sinr, cosr);
                float sinp = 2f * (w * y - z * x);
                float ey = Math.Abs(sinp) >= 1f ? (float)(Math.Sign(sinp) * Math.PI / 2) : (float)Math.Asin(sinp);
                float siny = 2f * (w * z + x * y);
                float cosy = 1f - 2f * (y * y + z * z);
                float ez = (float)Math.Atan2(siny, cosy);
                // For a turn about z only, Euler(0,0,90) gives (0,0,0.7071,0.7071), and reading it
                // back gives siny=1 and cosy=0, so 90. Euler(0,0,-90) reads back as 270 after
                // Wrap.
                return new Vector3(Wrap(ex * Mathf.Rad2Deg), Wrap(ey * Mathf.Rad2Deg), Wrap(ez * Mathf.Rad2Deg));
            }
            set { this = Euler(value); }
        }

        static float Wrap(float a)
        {
            a %= 360f;
            return a < 0f ? a + 360f : a;
        }

        public static Quaternion Euler(float x, float y, float z)
        {
            double rx = x * Mathf.Deg2Rad / 2, ry = y * Mathf.Deg2Rad / 2, rz = z * Mathf.Deg2Rad / 2;
            double cx = Math.Cos(rx), sx = Math.Sin(rx), cy = Math.Cos(ry), sy = Math.Sin(ry), cz = Math.Cos(rz), sz = Math.Sin(rz);
            return new Quaternion(
                (float)(sx * cy * cz - cx * sy * sz),
                (float)(cx * sy * cz + sx * cy * sz),
                (float)(cx * cy * sz - sx * sy * cz),
                (float)(cx * cy * cz + sx * sy * sz));
        }

        public static Quaternion Euler(Vector3 euler)
        {
            return Euler(euler.x, euler.y, euler.z);
        }

        public void Set(float newX, float newY, float newZ, float newW)
        {
            x = newX;
            y = newY;
            z = newZ;
            w = newW;
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
                a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static bool operator ==(Quaternion lhs, Quaternion rhs)
        {
            return Math.Abs(lhs.x * rhs.x + lhs.y * rhs.y + lhs.z * rhs.z + lhs.w * rhs.w) > 0.999999f;
        }

        public static bool operator !=(Quaternion lhs, Quaternion rhs) { return !(lhs == rhs); }

        public bool Equals(Quaternion other) { return x == other.x && y == other.y && z == other.z && w == other.w; }
        public override bool Equals(object other) { return other is Quaternion && Equals((Quaternion)other); }
        public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1); }
        public override string ToString() { return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ", " + z.ToString("F1") + ", " + w.ToString("F1") + ")"; }
    }
}
