// Stand-in for the Unity engine's Quaternion: a rotation, with Unity's Euler order (Z, then X, then Y) and product rules.
using System;

namespace UnityEngine
{
	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		public Vector3 eulerAngles
		{
			get
			{
				double n = Math.Sqrt((double)x * x + (double)y * y + (double)z * z + (double)w * w);
				if (n < 1e-20) return Vector3.zero;
				double qx = x / n, qy = y / n, qz = z / n, qw = w / n;
				double sinX = 2.0 * (qw * qx - qy * qz);
				double ex, ey, ez;
				if (sinX > 0.99999)
				{
					ex = Math.PI / 2.0; ez = 0.0;
					ey = Math.Atan2(2.0 * (qx * qy - qw * qz), 1.0 - 2.0 * (qy * qy + qz * qz));
				}
				else if (sinX < -0.99999)
				{
					ex = -Math.PI / 2.0; ez = 0.0;
					ey = Math.Atan2(-2.0 * (qx * qy - qw * qz), 1.0 - 2.0 * (qy * qy + qz * qz));
				}
				else
				{
					ex = Math.Asin(sinX);
					ey = Math.Atan2(2.0 * (qx * qz + qw * qy), 1.0 - 2.0 * (qx * qx + qy * qy));
					ez = Math.Atan2(2.0 * (qx * qy + qw * qz), 1.0 - 2.0 * (qx * qx + qz * qz));
				}
				return new Vector3(Wrap360(ex), Wrap360(ey), Wrap360(ez));
			}
			set { this = Euler(value); }
		}

		static float Wrap360(double radians)
		{
			double d = radians * (180.0 / Math.PI);
			d %= 360.0;
			if (d < 0.0) d += 360.0;
			float f = (float)d;
			return f >= 360f ? 0f : f;
		}

		public static Quaternion Euler(float x, float y, float z)
		{
			double hx = x * (Math.PI / 360.0), hy = y * (Math.PI / 360.0), hz = z * (Math.PI / 360.0);
			double sx = Math.Sin(hx), cx = Math.Cos(hx), sy = Math.Sin(hy), cy = Math.Cos(hy), sz = Math.Sin(hz), cz = Math.Cos(hz);
			return new Quaternion(
				(float)(cy * sx * cz + sy * cx * sz),
				(float)(sy * cx * cz - cy * sx * sz),
				(float)(cy * cx * sz - sy * sx * cz),
				(float)(cy * cx * cz + sy * sx * sz));
		}
		public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			float m = axis.magnitude;
			if (m < 1E-06f) return identity;
			double h = angle * (Math.PI / 360.0);
			float s = (float)Math.Sin(h) / m;
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(h));
		}

		public static Quaternion LookRotation(Vector3 forward) { return LookRotation(forward, Vector3.up); }
		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
		{
			float m = forward.magnitude;
			// A zero forward gives identity here without any message; Unity also returns identity,
			// but logs that the look rotation viewing vector is zero.
			if (m < 1E-05f) return identity;
			Vector3 f = forward / m;
			Vector3 r = Vector3.Cross(upwards, f);
			float rm = r.magnitude;
			if (rm < 1E-06f) return FromToRotation(Vector3.forward, f);
			r /= rm;
			Vector3 u = Vector3.Cross(f, r);
			return FromMatrix(r.x, u.x, f.x, r.y, u.y, f.y, r.z, u.z, f.z);
		}

		static Quaternion FromMatrix(float m00, float m01, float m02, float m10, float m11, float m12, float m20, float m21, float m22)
		{
			double trace = m00 + m11 + m22, s;
			if (trace > 0.0)
			{
				s = Math.Sqrt(trace + 1.0) * 2.0;
				return new Quaternion((float)((m21 - m12) / s), (float)((m02 - m20) / s), (float)((m10 - m01) / s), (float)(s / 4.0));
			}
			if (m00 > m11 && m00 > m22)
			{
				s = Math.Sqrt(1.0 + m00 - m11 - m22) * 2.0;
				return new Quaternion((float)(s / 4.0), (float)((m01 + m10) / s), (float)((m02 + m20) / s), (float)((m21 - m12) / s));
			}
			if (m11 > m22)
			{
				s = Math.Sqrt(1.0 + m11 - m00 - m22) * 2.0;
				return new Quaternion((float)((m01 + m10) / s), (float)(s / 4.0), (float)((m12 + m21) / s), (float)((m02 - m20) / s));
			}
			s = Math.Sqrt(1.0 + m22 - m00 - m11) * 2.0;
			return new Quaternion((float)((m02 + m20) / s), (float)((m12 + m21) / s), (float)(s / 4.0), (float)((m10 - m01) / s));
		}

		public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
		{
			Vector3 a = fromDirection.normalized, b = toDirection.normalized;
			if (a == Vector3.zero || b == Vector3.zero) return identity;
			float d = Vector3.Dot(a, b);
			if (d >= 0.999999f) return identity;
			if (d <= -0.999999f)
			{
				Vector3 axis = Vector3.Cross(a, Vector3.right);
				if (axis.sqrMagnitude < 1E-06f) axis = Vector3.Cross(a, Vector3.up);
				return AngleAxis(180f, axis);
			}
			Vector3 c = Vector3.Cross(a, b);
			return Normalized(new Quaternion(c.x, c.y, c.z, 1f + d));
		}

		static Quaternion Normalized(Quaternion q)
		{
			float m = (float)Math.Sqrt(Dot(q, q));
			if (m < 1E-10f) return identity;
			return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
		}

		public static Quaternion Slerp(Quaternion from, Quaternion to, float t)
		{
			t = Mathf.Clamp01(t);
			float cos = Dot(from, to);
			if (cos < 0f) { cos = -cos; to = new Quaternion(-to.x, -to.y, -to.z, -to.w); }
			if (cos > 0.9995f) return Lerp(from, to, t);
			double theta = Math.Acos(cos), s = Math.Sin(theta);
			float wa = (float)(Math.Sin((1.0 - t) * theta) / s), wb = (float)(Math.Sin(t * theta) / s);
			return Normalized(new Quaternion(from.x * wa + to.x * wb, from.y * wa + to.y * wb, from.z * wa + to.z * wb, from.w * wa + to.w * wb));
		}

		public static Quaternion Lerp(Quaternion from, Quaternion to, float t)
		{
			t = Mathf.Clamp01(t);
			if (Dot(from, to) < 0f) to = new Quaternion(-to.x, -to.y, -to.z, -to.w);
			float u = 1f - t;
			return Normalized(new Quaternion(from.x * u + to.x * t, from.y * u + to.y * t, from.z * u + to.z * t, from.w * u + to.w * t));
		}

		public static Quaternion Inverse(Quaternion rotation)
		{
			float n = Dot(rotation, rotation);
			if (n < 1E-20f) return rotation;
			return new Quaternion(-rotation.x / n, -rotation.y / n, -rotation.z / n, rotation.w / n);
		}

		public static float Dot(Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }
		/// <summary>
		/// This stub always takes the arc cosine, so two nearly equal rotations can give a small
		/// angle above 0; Unity returns exactly 0 once the dot product is within about 1e-6 of 1.
		/// </summary>
		public static float Angle(Quaternion a, Quaternion b) { return Mathf.Acos(Mathf.Min(Mathf.Abs(Dot(a, b)), 1f)) * 2f * Mathf.Rad2Deg; }

		public static Quaternion operator *(Quaternion lhs, Quaternion rhs)
		{
			return new Quaternion(
				lhs.w * rhs.x + lhs.x * rhs.w + lhs.y * rhs.z - lhs.z * rhs.y,
				lhs.w * rhs.y + lhs.y * rhs.w + lhs.z * rhs.x - lhs.x * rhs.z,
				lhs.w * rhs.z + lhs.z * rhs.w + lhs.x * rhs.y - lhs.y * rhs.x,
				lhs.w * rhs.w - lhs.x * rhs.x - lhs.y * rhs.y - lhs.z * rhs.z);
		}

		public static Vector3 operator *(Quaternion rotation, Vector3 point)
		{
			float x2 = rotation.x * 2f, y2 = rotation.y * 2f, z2 = rotation.z * 2f;
			float xx = rotation.x * x2, yy = rotation.y * y2, zz = rotation.z * z2;
			float xy = rotation.x * y2, xz = rotation.x * z2, yz = rotation.y * z2;
			float wx = rotation.w * x2, wy = rotation.w * y2, wz = rotation.w * z2;
			return new Vector3(
				(1f - (yy + zz)) * point.x + (xy - wz) * point.y + (xz + wy) * point.z,
				(xy + wz) * point.x + (1f - (xx + zz)) * point.y + (yz - wx) * point.z,
				(xz - wy) * point.x + (yz + wx) * point.y + (1f - (xx + yy)) * point.z);
		}

		public override bool Equals(object other) { return other is Quaternion q && x.Equals(q.x) && y.Equals(q.y) && z.Equals(q.z) && w.Equals(q.w); }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1); }
		public override string ToString() { return "(" + Mathf.Format(x, "F1") + ", " + Mathf.Format(y, "F1") + ", " + Mathf.Format(z, "F1") + ", " + Mathf.Format(w, "F1") + ")"; }
	}
}
