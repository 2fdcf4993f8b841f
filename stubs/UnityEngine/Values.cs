// Stand-in for Unity's engine (UnityEngine), which can't run here: the value types, attributes and
// timing that the scripts in src/ use. Written from src/'s calls, not from Unity's source.
using System;
using Numerics = System.Numerics;

namespace UnityEngine;

public struct Vector2
{
    public float x;
    public float y;

    public Vector2(float x, float y)
    {
        this.x = x;
        this.y = y;
    }

    public static Vector2 zero => new Vector2(0, 0);
    public static Vector2 one => new Vector2(1, 1);
    public static Vector2 up => new Vector2(0, 1);
    public static Vector2 down => new Vector2(0, -1);
    public static Vector2 right => new Vector2(1, 0);

    public float magnitude => MathF.Sqrt(x * x + y * y);

    public Vector2 normalized
    {
        get
        {
            float m = magnitude;
            return m > 1e-5f ? this / m : zero;
        }
    }

    public static Vector2 Lerp(Vector2 a, Vector2 b, float t)
    {
        t = Mathf.Clamp(t, 0, 1);
        return a + (b - a) * t;
    }

    public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
    public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
    public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
    public static bool operator ==(Vector2 a, Vector2 b) => (a - b).magnitude < 1e-5f;
    public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

    public override bool Equals(object other) => other is Vector2 && this == (Vector2)other;
    public override int GetHashCode() => HashCode.Combine(x, y);
    /// <summary>
    /// Trailing zeros are dropped here, so one and a half prints as 1.5, unlike Unity, which pads
    /// every component to a fixed number of decimals.
    /// </summary>
    public override string ToString() => "(" + x.ToString("0.##") + ", " + y.ToString("0.##") + ")";
}

/// <summary>
/// No ToString is overridden here, so a Vector3 prints its type name, unlike Unity, which prints
/// its components.
/// </summary>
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

    public static Vector3 zero => new Vector3(0, 0, 0);
    public static Vector3 one => new Vector3(1, 1, 1);
    public static Vector3 right => new Vector3(1, 0, 0);

    public float magnitude => MathF.Sqrt(x * x + y * y + z * z);

    public Vector3 normalized
    {
        get
        {
            float m = magnitude;
            return m > 1e-5f ? this / m : zero;
        }
    }

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
    public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
    public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

    internal Numerics.Vector3 ToNumerics() => new Numerics.Vector3(x, y, z);
    internal static Vector3 From(Numerics.Vector3 v) => new Vector3(v.X, v.Y, v.Z);

    public override bool Equals(object other) => other is Vector3 && this == (Vector3)other;
    public override int GetHashCode() => HashCode.Combine(x, y, z);
}

public struct Quaternion
{
    internal Numerics.Quaternion value;

    internal Quaternion(Numerics.Quaternion value) => this.value = value;

    public static Quaternion identity => new Quaternion(Numerics.Quaternion.Identity);

    /// <summary>Degrees, turned about z, then x, then y.</summary>
    public static Quaternion Euler(Vector3 euler)
    {
        const float rad = MathF.PI / 180;
        return new Quaternion(Numerics.Quaternion.CreateFromYawPitchRoll(euler.y * rad, euler.x * rad, euler.z * rad));
    }

    public Vector3 eulerAngles
    {
        get
        {
            Numerics.Quaternion q = value;
            float sinX = Math.Clamp(2 * (q.W * q.X - q.Y * q.Z), -1, 1);
            float x = MathF.Asin(sinX);
            float y = MathF.Atan2(2 * (q.W * q.Y + q.X * q.Z), 1 - 2 * (q.X * q.X + q.Y * q.Y));
            float z = MathF.Atan2(2 * (q.W * q.Z + q.X * q.Y), 1 - 2 * (q.X * q.X + q.Z * q.Z));
            return new Vector3(Degrees(x), Degrees(y), Degrees(z));
        }
    }

    private static float Degrees(float radians)
    {
        float d = radians * 180 / MathF.PI;
        d = ((d % 360) + 360) % 360;
        // Float noise just below a whole turn reads as 0.
        return d > 359.999f ? 0 : d;
    }

    public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
    {
        Numerics.Vector3 from = fromDirection.normalized.ToNumerics();
        Numerics.Vector3 to = toDirection.normalized.ToNumerics();
        if (from == Numerics.Vector3.Zero || to == Numerics.Vector3.Zero)
        {
            return identity;
        }
        float dot = Numerics.Vector3.Dot(from, to);
        Numerics.Vector3 axis = Numerics.Vector3.Cross(from, to);
        if (axis.Length() < 1e-6f)
        {
            if (dot > 0)
            {
                return identity;
            }
            // Opposite directions: half a turn about any axis at right angles to them.
            axis = Numerics.Vector3.Cross(from, Numerics.Vector3.UnitX);
            if (axis.Length() < 1e-6f)
            {
                axis = Numerics.Vector3.Cross(from, Numerics.Vector3.UnitY);
            }
        }
        float angle = MathF.Acos(Math.Clamp(dot, -1, 1));
        return new Quaternion(Numerics.Quaternion.CreateFromAxisAngle(Numerics.Vector3.Normalize(axis), angle));
    }

    public static Quaternion Lerp(Quaternion a, Quaternion b, float t) => new Quaternion(Numerics.Quaternion.Lerp(a.value, b.value, Mathf.Clamp(t, 0, 1)));

    internal static Quaternion Inverse(Quaternion q) => new Quaternion(Numerics.Quaternion.Inverse(q.value));

    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.value * b.value);
    public static Vector3 operator *(Quaternion q, Vector3 v) => Vector3.From(Numerics.Vector3.Transform(v.ToNumerics(), q.value));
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

    public static Color white => new Color(1, 1, 1, 1);

    public static Color Lerp(Color from, Color to, float t)
    {
        t = Mathf.Clamp(t, 0, 1);
        return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
    }
}

public static class Mathf
{
    public static float Abs(float f) => Math.Abs(f);
    public static float Clamp(float value, float min, float max) => Math.Max(min, Math.Min(max, value));
    /// <summary>
    /// A difference of 540 gives -180 here, as IEEERemainder rounds 1.5 turns to 2, unlike Unity,
    /// which returns 180 for it.
    /// </summary>
    public static float DeltaAngle(float current, float target) => (float)Math.IEEERemainder(target - current, 360);
}

public struct LayerMask
{
    public int value;

    public static implicit operator int(LayerMask mask) => mask.value;
    public static implicit operator LayerMask(int value) => new LayerMask { value = value };

    /// <summary>The layer's index from the project's layer names (Host.Layer), -1 when unknown.</summary>
    public static int NameToLayer(string layerName)
    {
        foreach (var layer in Host.layerNames)
        {
            if (layer.Value == layerName)
            {
                return layer.Key;
            }
        }
        return -1;
    }
}

public struct RaycastHit2D
{
    public Collider2D collider;
    public Vector2 point;
    public Vector2 normal;
    public float distance;

    public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
}

[AttributeUsage(AttributeTargets.Field)]
public class SerializeField : Attribute
{
}

[AttributeUsage(AttributeTargets.Field)]
public class TooltipAttribute : Attribute
{
    public TooltipAttribute(string tooltip)
    {
    }
}

public static class Time
{
    internal static double now;

    public static float deltaTime { get; internal set; }
    public static float time => (float)now;
}

public class WaitForSeconds
{
    internal float seconds;

    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public class Coroutine
{
    internal System.Collections.IEnumerator routine;
    internal MonoBehaviour owner;
    internal bool done;
    internal long yieldFrame;
    internal double resumeTime;
}
