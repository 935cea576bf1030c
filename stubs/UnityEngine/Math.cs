// Stands in for the engine's vector, rotation and number helpers: only the members that src/ calls.
using System;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3 (float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        /// <summary>
        /// A zero vector gives NaN components in this stub, since it divides by a zero length,
        /// unlike Unity, which returns a zero vector when the length is too small to normalize.
        /// </summary>
        public Vector3 normalized {
            get { return this / (float)Math.Sqrt (x * x + y * y + z * z); }
        }

        public static Vector3 operator + (Vector3 a, Vector3 b)
        {
            return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator - (Vector3 a, Vector3 b)
        {
            return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator * (Vector3 a, float d)
        {
            return new Vector3 (a.x * d, a.y * d, a.z * d);
        }

        public static Vector3 operator / (Vector3 a, float d)
        {
            return new Vector3 (a.x / d, a.y / d, a.z / d);
        }
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion (float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        /// <summary>
        /// Angles in degrees (0 to 360), turned about z first, then x, then y.
        /// </summary>
        public Vector3 eulerAngles {
            get {
                return new Vector3 (Degrees (Math.Asin (Math.Clamp (2 * (w * x - y * z), -1f, 1f))),
                    Degrees (Math.Atan2 (2 * (x * z + w * y), 1 - 2 * (x * x + y * y))),
                    Degrees (Math.Atan2 (2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));
            }
            set {
                var half = Math.PI / 360;
                double cx = Math.Cos (value.x * half), sx = Math.Sin (value.x * half);
                double cy = Math.Cos (value.y * half), sy = Math.Sin (value.y * half);
                double cz = Math.Cos (value.z * half), sz = Math.Sin (value.z * half);
                x = (float)(cy * sx * cz + sy * cx * sz);
                y = (float)(sy * cx * cz - cy * sx * sz);
                z = (float)(cy * cx * sz - sy * sx * cz);
                w = (float)(cy * cx * cz + sy * sx * sz);
            }
        }

        internal static float Degrees (double radians)
        {
            return (float)((radians * 180 / Math.PI % 360 + 360) % 360);
        }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;

        public static float Min (float a, float b)
        {
            return Math.Min (a, b);
        }

        public static float Max (float a, float b)
        {
            return Math.Max (a, b);
        }

        public static float Sin (float f)
        {
            return (float)Math.Sin (f);
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random ();

        /// <summary>
        /// Both ends can come out.
        /// </summary>
        public static float Range (float min, float max)
        {
            return min + (max - min) * random.Next (0x1000001) / 0x1000000;
        }

        /// <summary>
        /// The upper end never comes out.
        /// </summary>
        public static int Range (int min, int max)
        {
            return random.Next (min, max);
        }
    }
}
