// Stand-in for Unity's 2D physics (UnityEngine), which can't run here: plain geometry for the queries
// that src/ makes, bodies moved by their velocity and trigger messages. No gravity, no collision response.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Collider2D : Behaviour
{
    public bool isTrigger;

    /// <summary>How far the point lies from the shape; 0 on or inside it.</summary>
    internal virtual float Distance(Vector2 point) => float.MaxValue;

    /// <summary>Where a ray from origin first meets the shape, within the distance.</summary>
    internal virtual bool Raycast(Vector2 origin, Vector2 direction, float distance, out float hitDistance, out Vector2 normal)
    {
        hitDistance = 0;
        normal = Vector2.zero;
        return false;
    }

    internal bool Overlaps(Collider2D other)
    {
        CircleCollider2D circle = other as CircleCollider2D;
        if (circle != null)
        {
            return Distance(circle.transform.position) <= circle.radius;
        }
        return this is CircleCollider2D && other.Overlaps(this);
    }
}

/// <summary>Centred on its transform.</summary>
public class CircleCollider2D : Collider2D
{
    public float radius = 0.5f;

    /// <summary>
    /// The radius is used as set, unscaled and with no offset, unlike Unity, where CircleCollider2D
    /// has an offset and its radius grows with the transform's scale.
    /// </summary>
    internal override float Distance(Vector2 point) => System.Math.Max(0, (point - (Vector2)transform.position).magnitude - radius);

    internal override bool Raycast(Vector2 origin, Vector2 direction, float distance, out float hitDistance, out Vector2 normal)
    {
        Vector2 fromCentre = origin - (Vector2)transform.position;
        float b = Dot(fromCentre, direction);
        float c = Dot(fromCentre, fromCentre) - radius * radius;
        float discriminant = b * b - c;
        hitDistance = c <= 0 ? 0 : -b - System.MathF.Sqrt(System.Math.Max(0, discriminant));
        normal = c <= 0 ? direction * -1 : (origin + direction * hitDistance - (Vector2)transform.position).normalized;
        return (c <= 0 || discriminant >= 0) && hitDistance >= 0 && hitDistance <= distance;
    }

    internal static float Dot(Vector2 a, Vector2 b) => a.x * b.x + a.y * b.y;
}

/// <summary>A polyline local to its transform.</summary>
public class EdgeCollider2D : Collider2D
{
    public Vector2[] points = { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };

    public void Reset()
    {
        points = new[] { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };
    }

    private IEnumerable<(Vector2, Vector2)> Segments()
    {
        for (int i = 0; i + 1 < points.Length; i++)
        {
            yield return (transform.TransformPoint(points[i]), transform.TransformPoint(points[i + 1]));
        }
    }

    internal override float Distance(Vector2 point)
    {
        float nearest = float.MaxValue;
        foreach ((Vector2 start, Vector2 end) in Segments())
        {
            Vector2 edge = end - start;
            float lengthSquared = CircleCollider2D.Dot(edge, edge);
            float t = lengthSquared == 0 ? 0 : Mathf.Clamp(CircleCollider2D.Dot(point - start, edge) / lengthSquared, 0, 1);
            nearest = System.Math.Min(nearest, (point - (start + edge * t)).magnitude);
        }
        return nearest;
    }

    internal override bool Raycast(Vector2 origin, Vector2 direction, float distance, out float hitDistance, out Vector2 normal)
    {
        hitDistance = float.MaxValue;
        normal = Vector2.zero;
        foreach ((Vector2 start, Vector2 end) in Segments())
        {
            Vector2 edge = end - start;
            float denominator = Cross(direction, edge);
            if (denominator == 0)
            {
                continue;
            }
            Vector2 toStart = start - origin;
            float t = Cross(toStart, edge) / denominator;
            float s = Cross(toStart, direction) / denominator;
            if (t >= 0 && t <= distance && s >= 0 && s <= 1 && t < hitDistance)
            {
                hitDistance = t;
                normal = new Vector2(-edge.y, edge.x).normalized;
                if (CircleCollider2D.Dot(normal, direction) > 0)
                {
                    normal = normal * -1;
                }
            }
        }
        return hitDistance != float.MaxValue;
    }

    private static float Cross(Vector2 a, Vector2 b) => a.x * b.y - a.y * b.x;
}

/// <summary>Moved by its velocity in the physics step only.</summary>
public class Rigidbody2D : Component
{
    public Vector2 velocity;
}

public static class Physics2D
{
    private static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
    internal static HashSet<(Collider2D, Collider2D)> overlapping = new HashSet<(Collider2D, Collider2D)>();

    public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
    {
        (int, int) pair = (System.Math.Min(layer1, layer2), System.Math.Max(layer1, layer2));
        if (ignore)
        {
            ignoredLayers.Add(pair);
        }
        else
        {
            ignoredLayers.Remove(pair);
        }
    }

    /// <summary>
    /// With no mask given, every layer is searched here and in the other queries, unlike Unity,
    /// whose default mask leaves out the Ignore Raycast layer.
    /// </summary>
    public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = -1)
    {
        return Colliders(layerMask).Where(c => c.Distance(point) <= radius).ToArray();
    }

    public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = -1)
    {
        return OverlapCircleAll(point, radius, layerMask).FirstOrDefault();
    }

    /// <summary>The first collider that the circle touches on its way; a distance of 0 is an overlap test.</summary>
    public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask = -1)
    {
        Collider2D[] colliders = Colliders(layerMask).ToArray();
        Vector2 step = direction.normalized;
        float travelled = 0;
        // Each step is as long as the gap to the nearest collider, so the circle never passes one.
        while (colliders.Length > 0 && travelled <= distance)
        {
            Vector2 centre = origin + step * travelled;
            Collider2D nearest = colliders.OrderBy(c => c.Distance(centre)).First();
            float gap = nearest.Distance(centre) - radius;
            if (gap <= 1e-4f)
            {
                // point holds the circle's centre at contact and normal stays zero here, unlike
                // Unity, which puts the contact on the collider in point, the centre in centroid,
                // and sets a surface normal.
                return new RaycastHit2D { collider = nearest, point = centre, distance = travelled };
            }
            if (step == Vector2.zero)
            {
                break;
            }
            travelled += gap;
        }
        return new RaycastHit2D();
    }

    /// <summary>The nearest hit, with its point and normal.</summary>
    public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask = -1)
    {
        RaycastHit2D nearest = new RaycastHit2D();
        Vector2 step = direction.normalized;
        foreach (Collider2D collider in Colliders(layerMask))
        {
            if (collider.Raycast(origin, step, distance, out float hitDistance, out Vector2 normal) && (!nearest || hitDistance < nearest.distance))
            {
                nearest = new RaycastHit2D { collider = collider, point = origin + step * hitDistance, normal = normal, distance = hitDistance };
            }
        }
        return nearest;
    }

    /// <summary>Enabled colliders on active objects whose layer the mask selects.</summary>
    private static IEnumerable<Collider2D> Colliders(int layerMask)
    {
        return Host.objects.SelectMany(o => o.components).OfType<Collider2D>()
            .Where(c => c.enabled && c.gameObject.activeInHierarchy && ((layerMask >> c.gameObject.layer) & 1) != 0).ToList();
    }

    /// <summary>Bodies move by velocity; a pair that began to overlap, one of them a trigger, gets OnTriggerEnter2D.</summary>
    internal static void Step(float deltaTime)
    {
        foreach (Rigidbody2D body in Host.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<Rigidbody2D>().ToArray())
        {
            body.transform.position = body.transform.position + (Vector3)(body.velocity * deltaTime);
        }
        Collider2D[] colliders = Colliders(-1).ToArray();
        HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
        List<(Collider2D, Collider2D)> entered = new List<(Collider2D, Collider2D)>();
        for (int i = 0; i < colliders.Length; i++)
        {
            for (int j = i + 1; j < colliders.Length; j++)
            {
                Collider2D a = colliders[i];
                Collider2D b = colliders[j];
                int low = System.Math.Min(a.gameObject.layer, b.gameObject.layer);
                int high = System.Math.Max(a.gameObject.layer, b.gameObject.layer);
                // Pairs need no Rigidbody2D here and only entering is reported, unlike Unity,
                // which sends trigger messages only when one of the pair has a Rigidbody2D, and
                // also sends stay and exit messages.
                if ((a.isTrigger || b.isTrigger) && !ignoredLayers.Contains((low, high)) && a.Overlaps(b))
                {
                    now.Add((a, b));
                    if (!overlapping.Contains((a, b)))
                    {
                        entered.Add((a, b));
                    }
                }
            }
        }
        overlapping = now;
        foreach ((Collider2D a, Collider2D b) in entered)
        {
            Host.SendToObject(a.gameObject, "OnTriggerEnter2D", b);
            Host.SendToObject(b.gameObject, "OnTriggerEnter2D", a);
        }
    }
}
