// Stand-in for the Unity engine (UnityEngine): vectors, rotations, colours and the math helpers the game calls.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float _x, float _y)
        {
            x = _x;
            y = _y;
        }

        public static Vector2 zero => new Vector2(0f, 0f);
        public float magnitude => (float)Math.Sqrt(x * x + y * y);

        public static float Distance(Vector2 _a, Vector2 _b) => (_a - _b).magnitude;
        public static Vector2 operator +(Vector2 _a, Vector2 _b) => new Vector2(_a.x + _b.x, _a.y + _b.y);
        public static Vector2 operator -(Vector2 _a, Vector2 _b) => new Vector2(_a.x - _b.x, _a.y - _b.y);
        public static Vector2 operator *(Vector2 _a, float _d) => new Vector2(_a.x * _d, _a.y * _d);
        public static implicit operator Vector3(Vector2 _v) => new Vector3(_v.x, _v.y, 0f);
        public static implicit operator Vector2(Vector3 _v) => new Vector2(_v.x, _v.y);
        /// <summary>
        /// Prints at most two decimals and drops trailing zeros, as in (1, 2.5). Unity instead
        /// prints a fixed number of decimals, as in (1.00, 2.50).
        /// </summary>
        public override string ToString() => $"({x:0.##}, {y:0.##})";
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float _x, float _y, float _z = 0f)
        {
            x = _x;
            y = _y;
            z = _z;
        }

        public static Vector3 zero => new Vector3(0f, 0f, 0f);
        public static Vector3 one => new Vector3(1f, 1f, 1f);
        public static Vector3 right => new Vector3(1f, 0f, 0f);
        public static Vector3 up => new Vector3(0f, 1f, 0f);
        public static Vector3 forward => new Vector3(0f, 0f, 1f);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

        public static Vector3 Scale(Vector3 _a, Vector3 _b) => new Vector3(_a.x * _b.x, _a.y * _b.y, _a.z * _b.z);
        public static Vector3 Lerp(Vector3 _a, Vector3 _b, float _t) => _a + (_b - _a) * Mathf.Clamp(_t, 0f, 1f);
        public static Vector3 Cross(Vector3 _a, Vector3 _b) => new Vector3(_a.y * _b.z - _a.z * _b.y, _a.z * _b.x - _a.x * _b.z, _a.x * _b.y - _a.y * _b.x);
        public static Vector3 operator +(Vector3 _a, Vector3 _b) => new Vector3(_a.x + _b.x, _a.y + _b.y, _a.z + _b.z);
        public static Vector3 operator -(Vector3 _a, Vector3 _b) => new Vector3(_a.x - _b.x, _a.y - _b.y, _a.z - _b.z);
        public static Vector3 operator -(Vector3 _a) => new Vector3(-_a.x, -_a.y, -_a.z);
        public static Vector3 operator *(Vector3 _a, float _d) => new Vector3(_a.x * _d, _a.y * _d, _a.z * _d);
        public static Vector3 operator *(float _d, Vector3 _a) => _a * _d;
        public static Vector3 operator /(Vector3 _a, float _d) => new Vector3(_a.x / _d, _a.y / _d, _a.z / _d);
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float _x, float _y, float _z, float _w)
        {
            x = _x;
            y = _y;
            z = _z;
            w = _w;
        }

        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        /// <summary>Degrees, applied about z, then x, then y, as the engine does.</summary>
        public static Quaternion Euler(float _x, float _y, float _z)
        {
            double _h = Math.PI / 360.0;
            Quaternion _qx = new Quaternion((float)Math.Sin(_x * _h), 0f, 0f, (float)Math.Cos(_x * _h));
            Quaternion _qy = new Quaternion(0f, (float)Math.Sin(_y * _h), 0f, (float)Math.Cos(_y * _h));
            Quaternion _qz = new Quaternion(0f, 0f, (float)Math.Sin(_z * _h), (float)Math.Cos(_z * _h));
            return _qy * _qx * _qz;
        }

        public static Quaternion Euler(Vector3 _euler) => Euler(_euler.x, _euler.y, _euler.z);

        public Vector3 eulerAngles
        {
            get
            {
                double _ex = Math.Asin(Math.Clamp(2.0 * (w * x - y * z), -1.0, 1.0));
                double _ey = Math.Atan2(2.0 * (x * z + w * y), 1.0 - 2.0 * (x * x + y * y));
                double _ez = Math.Atan2(2.0 * (x * y + w * z), 1.0 - 2.0 * (x * x + z * z));
                return new Vector3(Degrees(_ex), Degrees(_ey), Degrees(_ez));
            }
        }

        private static float Degrees(double _radians) => (float)((_radians * 180.0 / Math.PI + 360.0) % 360.0);

        public static Quaternion Inverse(Quaternion _q) => new Quaternion(-_q.x, -_q.y, -_q.z, _q.w);

        public static Quaternion Lerp(Quaternion _a, Quaternion _b, float _t)
        {
            _t = Mathf.Clamp(_t, 0f, 1f);
            float _sign = _a.x * _b.x + _a.y * _b.y + _a.z * _b.z + _a.w * _b.w < 0f ? -1f : 1f;
            Quaternion _q = new Quaternion(_a.x + (_sign * _b.x - _a.x) * _t, _a.y + (_sign * _b.y - _a.y) * _t, _a.z + (_sign * _b.z - _a.z) * _t, _a.w + (_sign * _b.w - _a.w) * _t);
            float _length = (float)Math.Sqrt(_q.x * _q.x + _q.y * _q.y + _q.z * _q.z + _q.w * _q.w);
            return new Quaternion(_q.x / _length, _q.y / _length, _q.z / _length, _q.w / _length);
        }

        public static Quaternion operator *(Quaternion _a, Quaternion _b) => new Quaternion(
            _a.w * _b.x + _a.x * _b.w + _a.y * _b.z - _a.z * _b.y,
            _a.w * _b.y - _a.x * _b.z + _a.y * _b.w + _a.z * _b.x,
            _a.w * _b.z + _a.x * _b.y - _a.y * _b.x + _a.z * _b.w,
            _a.w * _b.w - _a.x * _b.x - _a.y * _b.y - _a.z * _b.z);

        public static Vector3 operator *(Quaternion _q, Vector3 _v)
        {
            Vector3 _u = new Vector3(_q.x, _q.y, _q.z);
            Vector3 _t = 2f * Vector3.Cross(_u, _v);
            return _v + _q.w * _t + Vector3.Cross(_u, _t);
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float _r, float _g, float _b, float _a = 1f)
        {
            r = _r;
            g = _g;
            b = _b;
            a = _a;
        }

        public static Color white => new Color(1f, 1f, 1f);
        public static Color red => new Color(1f, 0f, 0f);
        public static Color green => new Color(0f, 1f, 0f);
        public static Color yellow => new Color(1f, 0.92f, 0.016f);

        public static Color Lerp(Color _a, Color _b, float _t)
        {
            _t = Mathf.Clamp(_t, 0f, 1f);
            return new Color(_a.r + (_b.r - _a.r) * _t, _a.g + (_b.g - _a.g) * _t, _a.b + (_b.b - _a.b) * _t, _a.a + (_b.a - _a.a) * _t);
        }

        /// <summary>
        /// Trims decimals the same way, unlike Unity, whose RGBA output always shows a fixed number
        /// of decimals.
        /// </summary>
        public override string ToString() => $"RGBA({r:0.##}, {g:0.##}, {b:0.##}, {a:0.##})";
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float _x, float _y, float _width, float _height)
        {
            x = _x;
            y = _y;
            width = _width;
            height = _height;
        }
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;
        public const float NegativeInfinity = float.NegativeInfinity;

        public static bool Approximately(float _a, float _b) => Math.Abs(_b - _a) < Math.Max(1e-6f * Math.Max(Math.Abs(_a), Math.Abs(_b)), float.Epsilon * 8f);
        public static float Lerp(float _a, float _b, float _t) => _a + (_b - _a) * Clamp(_t, 0f, 1f);
        public static float Clamp(float _value, float _min, float _max) => _value < _min ? _min : (_value > _max ? _max : _value);
        public static int Clamp(int _value, int _min, int _max) => _value < _min ? _min : (_value > _max ? _max : _value);
        public static float Sqrt(float _value) => (float)Math.Sqrt(_value);
    }

    /// <summary>Seeded by the host, so runs and tests repeat.</summary>
    public static class Random
    {
        /// <summary>
        /// Until InitState is called, the generator starts from seed 0, so every run draws the same
        /// numbers. Unity instead seeds its generator differently at each start.
        /// </summary>
        internal static System.Random _random = new System.Random(0);

        public static void InitState(int _seed)
        {
            _random = new System.Random(_seed);
        }

        /// <summary>The upper bound is excluded.</summary>
        public static int Range(int _min, int _max) => _max <= _min ? _min : _random.Next(_min, _max);

        /// <summary>Both bounds are included.</summary>
        public static float Range(float _min, float _max) => _min + (float)_random.NextDouble() * (_max - _min);
    }
}
