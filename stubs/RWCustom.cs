// Stand-in for RWCustom, the game's maths helpers: IntVector2 and the Custom colour and vector functions.
using UnityEngine;

namespace RWCustom
{
	public struct IntVector2
	{
		public int x, y;
		public IntVector2(int x, int y) { this.x = x; this.y = y; }
		public static bool operator ==(IntVector2 a, IntVector2 b) => a.x == b.x && a.y == b.y;
		public static bool operator !=(IntVector2 a, IntVector2 b) => !(a == b);
		public override bool Equals(object o) => o is IntVector2 v && this == v;
		public override int GetHashCode() => x * 397 ^ y;
		public override string ToString() => "(" + x + ", " + y + ")";
	}

	public static partial class Custom
	{
		public static RainWorld rainWorld;

		public static Vector3 RGB2HSL(Color c)
		{
			float max = Mathf.Max(c.r, Mathf.Max(c.g, c.b)), min = Mathf.Min(c.r, Mathf.Min(c.g, c.b));
			float l = (max + min) / 2f, d = max - min;
			if (d == 0f)
				return new Vector3(0f, 0f, l);
			float s = l > 0.5f ? d / (2f - max - min) : d / (max + min);
			float h;
			if (max == c.r)
				h = (c.g - c.b) / d + (c.g < c.b ? 6f : 0f);
			else if (max == c.g)
				h = (c.b - c.r) / d + 2f;
			else
				h = (c.r - c.g) / d + 4f;
			return new Vector3(h / 6f, s, l);
		}

		public static Color HSL2RGB(float h, float s, float l)
		{
			h -= (float)System.Math.Floor(h);
			if (s == 0f)
				return new Color(l, l, l);
			float q = l < 0.5f ? l * (1f + s) : l + s - l * s, p = 2f * l - q;
			return new Color(Hue(p, q, h + 1f / 3f), Hue(p, q, h), Hue(p, q, h - 1f / 3f));
		}

		static float Hue(float p, float q, float t)
		{
			if (t < 0f) t += 1f;
			if (t > 1f) t -= 1f;
			if (t < 1f / 6f) return p + (q - p) * 6f * t;
			if (t < 0.5f) return q;
			if (t < 2f / 3f) return p + (q - p) * (2f / 3f - t) * 6f;
			return p;
		}

		public static Vector2 RNV()
		{
			float a = Random.value * 2f * Mathf.PI;
			return new Vector2((float)System.Math.Cos(a), (float)System.Math.Sin(a));
		}

		public static bool DistLess(Vector2 a, Vector2 b, float dist)
		{
			float dx = a.x - b.x, dy = a.y - b.y;
			return dx * dx + dy * dy < dist * dist;
		}

		public static Vector2 DirVec(Vector2 from, Vector2 to) => (to - from).normalized;

		public static Vector2 PerpendicularVector(Vector2 v)
		{
			v = v.normalized;
			return new Vector2(-v.y, v.x);
		}

		public static Vector2 rotateVectorDeg(Vector2 v, float degrees)
		{
			double r = degrees * System.Math.PI / 180.0, c = System.Math.Cos(r), s = System.Math.Sin(r);
			return new Vector2((float)(v.x * c - v.y * s), (float)(v.x * s + v.y * c));
		}

		public static Color hexToColor(string hex)
		{
			return new Color(System.Convert.ToInt32(hex.Substring(0, 2), 16) / 255f, System.Convert.ToInt32(hex.Substring(2, 2), 16) / 255f, System.Convert.ToInt32(hex.Substring(4, 2), 16) / 255f);
		}
	}
}
