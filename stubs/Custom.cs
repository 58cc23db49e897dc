// Plain stand-in of the game's math helpers (RWCustom), computed for real, for running the plug-in here.
using UnityEngine;

namespace RWCustom
{
    public struct IntVector2
    {
        public int x, y;
        public IntVector2(int x, int y) { this.x = x; this.y = y; }
        public override string ToString() => $"({x}, {y})";
    }

    public static class Custom
    {
        public static float Dist(Vector2 a, Vector2 b) => Vector2.Distance(a, b);
        public static bool DistLess(Vector2 a, Vector2 b, float dist) => (a - b).sqrMagnitude < dist * dist;
        public static Vector2 DirVec(Vector2 from, Vector2 to) => (to - from).normalized;
        public static int IntClamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
        public static float LerpMap(float value, float fromA, float fromB, float toA, float toB) => Mathf.Lerp(toA, toB, Mathf.InverseLerp(fromA, fromB, value));

        /// <summary>Degrees from straight up, clockwise.</summary>
        public static float AimFromOneVectorToAnother(Vector2 from, Vector2 to) => (float)(System.Math.Atan2(to.x - from.x, to.y - from.y) * 180.0 / System.Math.PI);
        public static Vector2 DegToVec(float degrees) => new Vector2(Mathf.Sin(degrees * Mathf.Deg2Rad), Mathf.Cos(degrees * Mathf.Deg2Rad));
        public static Vector2 RNV() => DegToVec(Random.value * 360f);
        public static Vector2 PerpendicularVector(Vector2 v) => new Vector2(-v.y, v.x).normalized;

        /// <summary>Turns v clockwise by the given degrees, the same way as AimFromOneVectorToAnother counts.</summary>
        public static Vector2 RotateAroundOrigo(Vector2 v, float degrees)
        {
            float c = Mathf.Cos(degrees * Mathf.Deg2Rad), s = Mathf.Sin(degrees * Mathf.Deg2Rad);
            return new Vector2(v.x * c + v.y * s, v.y * c - v.x * s);
        }

        /// <summary>Signed distance from point to the line through a and b.</summary>
        public static float DistanceToLine(Vector2 point, Vector2 a, Vector2 b)
        {
            float length = Vector2.Distance(a, b);
            return length == 0f ? Vector2.Distance(point, a) : ((b.x - a.x) * (a.y - point.y) - (a.x - point.x) * (b.y - a.y)) / length;
        }

        public static Vector2 HorizontalCrossPoint(Vector2 a, Vector2 b, float y) => b.y == a.y ? a : a + (b - a) * ((y - a.y) / (b.y - a.y));
        public static Vector2 VerticalCrossPoint(Vector2 a, Vector2 b, float x) => b.x == a.x ? a : a + (b - a) * ((x - a.x) / (b.x - a.x));

        /// <summary>Where the move from b to a first enters the rect: left and bottom hold the point,
        /// right and top the normal of the side it came through. A move that never enters gives a.</summary>
        public static FloatRect RectCollision(Vector2 a, Vector2 b, FloatRect rect)
        {
            Vector2 d = a - b;
            float enter = 0f, exit = 1f, nx = 0f, ny = 0f;
            if (!Slab(b.x, d.x, rect.left, rect.right, ref enter, ref exit, ref nx, ref ny, true) || !Slab(b.y, d.y, rect.bottom, rect.top, ref enter, ref exit, ref nx, ref ny, false))
            {
                return new FloatRect(a.x, a.y, 0f, 0f);
            }
            Vector2 hit = b + d * enter;
            return new FloatRect(hit.x, hit.y, nx, ny);
        }

        static bool Slab(float start, float delta, float min, float max, ref float enter, ref float exit, ref float nx, ref float ny, bool horizontal)
        {
            if (delta == 0f)
            {
                return start >= min && start <= max;
            }
            float t1 = (min - start) / delta, t2 = (max - start) / delta;
            float near = Mathf.Min(t1, t2), far = Mathf.Max(t1, t2);
            if (near > enter)
            {
                enter = near;
                nx = horizontal ? -Mathf.Sign(delta) : 0f;
                ny = horizontal ? 0f : -Mathf.Sign(delta);
            }
            exit = Mathf.Min(exit, far);
            return enter <= exit;
        }

        public static Vector3 RGB2HSL(Color color)
        {
            float max = Mathf.Max(color.r, Mathf.Max(color.g, color.b)), min = Mathf.Min(color.r, Mathf.Min(color.g, color.b));
            float l = (max + min) / 2f, d = max - min;
            if (d == 0f)
            {
                return new Vector3(0f, 0f, l);
            }
            float s = l > 0.5f ? d / (2f - max - min) : d / (max + min);
            float h = max == color.r ? (color.g - color.b) / d + (color.g < color.b ? 6f : 0f) : max == color.g ? (color.b - color.r) / d + 2f : (color.r - color.g) / d + 4f;
            return new Vector3(h / 6f, s, l);
        }

        public static Color HSL2RGB(float h, float s, float l)
        {
            if (s == 0f)
            {
                return new Color(l, l, l);
            }
            float q = l < 0.5f ? l * (1f + s) : l + s - l * s, p = 2f * l - q;
            return new Color(Hue(p, q, h + 1f / 3f), Hue(p, q, h), Hue(p, q, h - 1f / 3f));
        }

        static float Hue(float p, float q, float t)
        {
            t = t < 0f ? t + 1f : t > 1f ? t - 1f : t;
            return t < 1f / 6f ? p + (q - p) * 6f * t : t < 0.5f ? q : t < 2f / 3f ? p + (q - p) * (2f / 3f - t) * 6f : p;
        }
    }
}

public struct FloatRect
{
    public float left, bottom, right, top;
    public FloatRect(float left, float bottom, float right, float top) { this.left = left; this.bottom = bottom; this.right = right; this.top = top; }
    public FloatRect Grow(float by) => new FloatRect(left - by, bottom - by, right + by, top + by);
    public bool Vector2Inside(Vector2 v) => v.x >= left && v.x <= right && v.y >= bottom && v.y <= top;
}
