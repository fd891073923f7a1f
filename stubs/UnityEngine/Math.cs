// A stand-in for Unity: the math types, the clock and random numbers that the game's scripts use.
using System;

namespace UnityEngine;

public struct Vector2
{
    public float x, y;
    public static Vector2 zero = new Vector2(0, 0);

    public Vector2(float x, float y)
    {
        this.x = x;
        this.y = y;
    }
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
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

    public static Vector3 operator *(float d, Vector3 a)
    {
        return a * d;
    }

    public static float Distance(Vector3 a, Vector3 b)
    {
        Vector3 d = a - b;
        return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
    }

    public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
    {
        float distance = Distance(current, target);
        if (distance <= maxDistanceDelta)
        {
            return target;
        }
        return current + (target - current) * (maxDistanceDelta / distance);
    }

    public static Vector3 Min(Vector3 a, Vector3 b)
    {
        return new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z));
    }

    public static Vector3 Max(Vector3 a, Vector3 b)
    {
        return new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z));
    }
}

// Holds Euler angles in degrees rather than a real quaternion; a vector turns about z, then x,
// then y, as in Unity. The default value is the identity.
public struct Quaternion
{
    float x, y, z;

    public static Quaternion Euler(float x, float y, float z)
    {
        Quaternion q = new Quaternion();
        q.x = x;
        q.y = y;
        q.z = z;
        return q;
    }

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        double r = q.z * Math.PI / 180;
        v = new Vector3((float)(v.x * Math.Cos(r) - v.y * Math.Sin(r)), (float)(v.x * Math.Sin(r) + v.y * Math.Cos(r)), v.z);
        r = q.x * Math.PI / 180;
        v = new Vector3(v.x, (float)(v.y * Math.Cos(r) - v.z * Math.Sin(r)), (float)(v.y * Math.Sin(r) + v.z * Math.Cos(r)));
        r = q.y * Math.PI / 180;
        return new Vector3((float)(v.x * Math.Cos(r) + v.z * Math.Sin(r)), v.y, (float)(v.z * Math.Cos(r) - v.x * Math.Sin(r)));
    }
}

public struct Color
{
    public float r, g, b, a;
    public static Color white = new Color(1, 1, 1);

    public Color(float r, float g, float b, float a = 1)
    {
        this.r = r;
        this.g = g;
        this.b = b;
        this.a = a;
    }
}

public struct Rect
{
    public float x, y, width, height;

    public Rect(float x, float y, float width, float height)
    {
        this.x = x;
        this.y = y;
        this.width = width;
        this.height = height;
    }
}

public struct Bounds
{
    Vector3 min, max;

    public void SetMinMax(Vector3 min, Vector3 max)
    {
        this.min = min;
        this.max = max;
    }

    public bool Contains(Vector3 point)
    {
        return point.x >= min.x && point.x <= max.x && point.y >= min.y && point.y <= max.y && point.z >= min.z && point.z <= max.z;
    }
}

public static class Mathf
{
    public static int Min(int a, int b)
    {
        return Math.Min(a, b);
    }

    public static float Clamp(float value, float min, float max)
    {
        return Math.Min(Math.Max(value, min), max);
    }
}

public static class Random
{
    /// <summary>
    /// Seeded with 1, so every run draws the same numbers; Unity seeds its generator differently on
    /// each start.
    /// </summary>
    static System.Random random = new System.Random(1);

    // The maximum is excluded.
    public static int Range(int min, int max)
    {
        return random.Next(min, max);
    }
}

// A simulated clock: every frame is one fixed step, so runs repeat exactly.
public static class Time
{
    public static float deltaTime = 1f / 32;
    /// <summary>
    /// This is a settable field, which Engine advances each frame; in Unity, Time.time is
    /// read-only.
    /// </summary>
    public static float time;
}

public class WaitForSeconds
{
    public float seconds;

    public WaitForSeconds(float seconds)
    {
        this.seconds = seconds;
    }
}

// Time is not scaled here, so a real-time wait is the same as a plain one.
public class WaitForSecondsRealtime : WaitForSeconds
{
    public WaitForSecondsRealtime(float seconds) : base(seconds)
    {
    }
}
