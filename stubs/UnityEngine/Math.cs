// A stand-in for the Unity engine: the value types that the scripts use.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 back { get { return new Vector3(0, 0, -1); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 left { get { return new Vector3(-1, 0, 0); } }

		/// <summary>
		/// An index other than 0 or 1 gives z here, unlike Unity, which throws
		/// IndexOutOfRangeException; this stub also has no setter.
		/// </summary>
		public float this[int index]
		{
			get { return index == 0 ? x : index == 1 ? y : z; }
		}

		public float magnitude
		{
			get { return (float)Math.Sqrt(x * x + y * y + z * z); }
		}

		public Vector3 normalized
		{
			get { return magnitude > 1E-05f ? this * (1 / magnitude) : new Vector3(0, 0, 0); }
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 a, float d)
		{
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		// Equal within Unity's tolerance.
		public static bool operator ==(Vector3 a, Vector3 b)
		{
			Vector3 difference = a - b;
			return difference.x * difference.x + difference.y * difference.y + difference.z * difference.z < 9.99999944E-11f;
		}

		public static bool operator !=(Vector3 a, Vector3 b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return other is Vector3 && this == (Vector3)other;
		}

		public override int GetHashCode()
		{
			return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode();
		}

		public static float Distance(Vector3 a, Vector3 b)
		{
			return (a - b).magnitude;
		}

		// The angle in degrees between two directions.
		public static float Angle(Vector3 from, Vector3 to)
		{
			// A zero vector normalizes to zero here, so the dot is 0 and the angle comes out 90
			// degrees, unlike Unity, which returns 0 when either vector is near zero.
			Vector3 a = from.normalized;
			Vector3 b = to.normalized;
			float dot = Math.Clamp(a.x * b.x + a.y * b.y + a.z * b.z, -1f, 1f);
			return (float)(Math.Acos(dot) * 180 / Math.PI);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}

	public struct Bounds
	{
		public Vector3 min;
		public Vector3 max;

		public Bounds(Vector3 center, Vector3 size)
		{
			min = center - size * 0.5f;
			max = center + size * 0.5f;
		}

		public bool Contains(Vector3 point)
		{
			for (int i = 0; i < 3; i++)
			{
				if (point[i] < min[i] || point[i] > max[i])
					return false;
			}
			return true;
		}

		public bool Intersects(Bounds other)
		{
			for (int i = 0; i < 3; i++)
			{
				if (min[i] > other.max[i] || max[i] < other.min[i])
					return false;
			}
			return true;
		}

		// Where a ray from origin along direction first meets the box, by the slab method.
		internal bool IntersectRay(Vector3 origin, Vector3 direction, out float distance)
		{
			float near = 0;
			float far = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(direction[i]) < 1E-06f)
				{
					if (origin[i] < min[i] || origin[i] > max[i])
						far = -1;
				}
				else
				{
					float first = (min[i] - origin[i]) / direction[i];
					float second = (max[i] - origin[i]) / direction[i];
					near = Math.Max(near, Math.Min(first, second));
					far = Math.Min(far, Math.Max(first, second));
				}
			}
			distance = near;
			return near <= far;
		}
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color green { get { return new Color(0, 1, 0, 1); } }
		public static Color yellow { get { return new Color(1, 0.92f, 0.016f, 1); } }
		public static Color red { get { return new Color(1, 0, 0, 1); } }
	}
}
