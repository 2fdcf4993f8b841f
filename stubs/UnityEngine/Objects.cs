// Stand-in for Unity's engine (UnityEngine), which can't run here: objects, components, behaviours and
// transforms, as the scripts in src/ use them. The scene itself is kept by Host.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class Object
{
    private string objectName;
    internal bool destroyed;

    public virtual string name
    {
        get { return objectName; }
        set { objectName = value; }
    }

    internal virtual bool IsAlive() => !destroyed;

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) => Host.Copy(original, null, true, position, rotation);

    public static GameObject Instantiate(GameObject original, Transform parent) => Host.Copy(original, parent, false, Vector3.zero, Quaternion.identity);

    /// <summary>Takes effect at the end of the frame.</summary>
    public static void Destroy(Object obj)
    {
        GameObject gameObject = obj as GameObject;
        if (gameObject != null && !Host.pendingDestroy.Contains(gameObject))
        {
            Host.pendingDestroy.Add(gameObject);
        }
    }

    // A destroyed object equals null, as in Unity.
    public static bool operator ==(Object a, Object b)
    {
        bool aIsNull = (object)a == null || !a.IsAlive();
        bool bIsNull = (object)b == null || !b.IsAlive();
        if (aIsNull || bIsNull)
        {
            return aIsNull && bIsNull;
        }
        return ReferenceEquals(a, b);
    }

    public static bool operator !=(Object a, Object b)
    {
        return !(a == b);
    }

    public static implicit operator bool(Object obj) => obj != null;

    public override bool Equals(object other) => ReferenceEquals(this, other);

    public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
}

public sealed class GameObject : Object
{
    internal readonly List<Component> components = new List<Component>();
    internal bool inScene;
    internal bool active = true;
    public int layer;
    public string tag = "Untagged";

    public GameObject(string name) : this(name, true)
    {
    }

    internal GameObject(string name, bool inScene)
    {
        this.name = name;
        transform = new Transform();
        transform.gameObject = this;
        components.Add(transform);
        if (inScene)
        {
            this.inScene = true;
            Host.objects.Add(this);
        }
    }

    public Transform transform { get; private set; }

    public bool activeSelf => active;

    public bool activeInHierarchy => inScene && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public void SetActive(bool value)
    {
        if (active != value)
        {
            Host.ChangeActive(this, () => active = value);
        }
    }

    public bool CompareTag(string tag) => this.tag == tag;

    public T AddComponent<T>() where T : Component
    {
        return (T)Host.Add(this, typeof(T));
    }

    public T GetComponent<T>()
    {
        foreach (Component component in components)
        {
            if (component is T found)
            {
                return found;
            }
        }
        return default(T);
    }

    public T GetComponentInParent<T>()
    {
        for (Transform t = transform; t != null; t = t.parent)
        {
            T found = t.gameObject.GetComponent<T>();
            if (found != null)
            {
                return found;
            }
        }
        return default(T);
    }

    /// <summary>The components on this object and its children that are active in the hierarchy.</summary>
    public T[] GetComponentsInChildren<T>()
    {
        List<T> found = new List<T>();
        foreach (GameObject gameObject in Host.Hierarchy(this))
        {
            if (gameObject.activeInHierarchy)
            {
                foreach (Component component in gameObject.components)
                {
                    if (component is T match)
                    {
                        found.Add(match);
                    }
                }
            }
        }
        return found.ToArray();
    }

    public static GameObject Find(string name)
    {
        foreach (GameObject gameObject in Host.objects)
        {
            if (gameObject.name == name && gameObject.activeInHierarchy)
            {
                return gameObject;
            }
        }
        return null;
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }

    public Transform transform => gameObject.transform;

    public string tag => gameObject.tag;

    public override string name => gameObject.name;

    internal override bool IsAlive() => gameObject != null && !gameObject.destroyed;

    public bool CompareTag(string tag) => gameObject.CompareTag(tag);

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();

    public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
}

public class Behaviour : Component
{
    internal bool isEnabled = true;

    /// <summary>Turning it off sends OnDisable only; the coroutines go on.</summary>
    public bool enabled
    {
        get { return isEnabled; }
        set
        {
            if (isEnabled != value)
            {
                isEnabled = value;
                Host.EnabledChanged(this);
            }
        }
    }
}

public class MonoBehaviour : Behaviour
{
    internal bool awoken;
    internal bool started;

    /// <summary>Runs at once to the first yield; on an inactive object it runs nothing and returns null.</summary>
    public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);

    public void StopCoroutine(Coroutine routine) => routine.done = true;

    public static void print(object message) => System.Console.WriteLine(message);
}

/// <summary>Position, rotation and scale are kept local to the parent, so a child moves, turns and
/// scales with it.</summary>
public class Transform : Component
{
    internal Vector3 localPosition;
    internal Quaternion localRotation = Quaternion.identity;
    public Vector3 localScale = Vector3.one;
    internal readonly List<Transform> children = new List<Transform>();

    public Transform parent { get; internal set; }

    public Transform root => parent == null ? this : parent.root;

    public Vector3 position
    {
        get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
        set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
    }

    public Quaternion rotation
    {
        get { return parent == null ? localRotation : parent.rotation * localRotation; }
        set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
    }

    public Vector3 eulerAngles
    {
        get { return rotation.eulerAngles; }
        set { rotation = Quaternion.Euler(value); }
    }

    public Vector3 right
    {
        get { return rotation * Vector3.right; }
        set { rotation = Quaternion.FromToRotation(Vector3.right, value); }
    }

    /// <summary>Keeps the world position and rotation.</summary>
    public void SetParent(Transform newParent)
    {
        Vector3 worldPosition = position;
        Quaternion worldRotation = rotation;
        if (parent != null)
        {
            parent.children.Remove(this);
        }
        parent = newParent;
        if (parent != null)
        {
            parent.children.Add(this);
        }
        position = worldPosition;
        rotation = worldRotation;
    }

    internal Vector3 TransformPoint(Vector3 point)
    {
        Vector3 scaled = new Vector3(point.x * localScale.x, point.y * localScale.y, point.z * localScale.z);
        Vector3 local = localRotation * scaled + localPosition;
        return parent == null ? local : parent.TransformPoint(local);
    }

    internal Vector3 InverseTransformPoint(Vector3 point)
    {
        Vector3 local = parent == null ? point : parent.InverseTransformPoint(point);
        Vector3 unrotated = Quaternion.Inverse(localRotation) * (local - localPosition);
        return new Vector3(Divide(unrotated.x, localScale.x), Divide(unrotated.y, localScale.y), Divide(unrotated.z, localScale.z));
    }

    private static float Divide(float value, float scale) => scale == 0 ? 0 : value / scale;
}
