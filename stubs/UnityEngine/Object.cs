// A stand-in for Unity: objects, components and the scene graph that the game's scripts use.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class Object
{
    public string name;
    internal bool destroyed;

    // A destroyed object equals null, as in Unity.
    public static bool operator ==(Object a, Object b)
    {
        bool aNull = (object)a == null || a.destroyed;
        bool bNull = (object)b == null || b.destroyed;
        if (aNull || bNull)
        {
            return aNull && bNull;
        }
        return (object)a == (object)b;
    }

    public static bool operator !=(Object a, Object b)
    {
        return !(a == b);
    }

    public static T Instantiate<T>(T original) where T : Object
    {
        // Only a GameObject can be cloned in this stub, and a component passed in fails the cast,
        // whereas Unity clones the component's object and returns the copy's component.
        return (T)(Object)Engine.Clone((GameObject)(Object)original);
    }

    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
    {
        GameObject copy = Engine.Clone((GameObject)(Object)original);
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        return (T)(Object)copy;
    }

    // Deferred to the end of the frame.
    public static void Destroy(Object obj)
    {
        // Only a GameObject can be destroyed in this stub, whereas Unity also destroys a single
        // component.
        Engine.destroying.Add((GameObject)obj);
    }

    // An array of the element type asked for, so that callers can cast it.
    public static Object[] FindObjectsOfType(Type type)
    {
        List<Component> found = Engine.Components(type);
        Object[] result = (Object[])Array.CreateInstance(type, found.Count);
        found.ToArray().CopyTo(result, 0);
        return result;
    }
}

public class GameObject : Object
{
    public string tag = "Untagged";
    internal bool active = true;
    internal List<Component> components = new List<Component>();

    public GameObject(string name, params Type[] types)
    {
        this.name = name;
        Attach(Array.IndexOf(types, typeof(RectTransform)) < 0 ? new Transform() : new RectTransform());
        transform = (Transform)components[0];
        Engine.objects.Add(this);
        int i;
        for (i = 0; i < types.Length; i++)
        {
            if (types[i] != typeof(RectTransform))
            {
                AddComponent(types[i]);
            }
        }
    }

    public Transform transform { get; internal set; }

    public bool activeSelf
    {
        get { return active; }
    }

    internal bool activeInHierarchy
    {
        get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
    }

    public void SetActive(bool value)
    {
        active = value;
    }

    internal void Attach(Component component)
    {
        component.gameObject = this;
        components.Add(component);
    }

    public T AddComponent<T>() where T : Component
    {
        return (T)AddComponent(typeof(T));
    }

    public Component AddComponent(Type type)
    {
        Component component = (Component)Activator.CreateInstance(type);
        Attach(component);
        if (!Engine.building)
        {
            Engine.Awake(component);
        }
        return component;
    }

    public T GetComponent<T>()
    {
        return (T)(object)components.Find(delegate (Component component) { return component is T; });
    }

    /// <summary>
    /// includeInactive is ignored, so inactive children are always searched, whereas Unity skips
    /// them when it is false.
    /// </summary>
    public T[] GetComponentsInChildren<T>(bool includeInactive)
    {
        List<T> found = new List<T>();
        int i;
        for (i = 0; i < components.Count; i++)
        {
            if (components[i] is T)
            {
                found.Add((T)(object)components[i]);
            }
        }
        for (i = 0; i < transform.children.Count; i++)
        {
            found.AddRange(transform.children[i].gameObject.GetComponentsInChildren<T>(includeInactive));
        }
        return found.ToArray();
    }

    /// <summary>
    /// Matches the exact name only, whereas Unity's Find also takes a hierarchy path.
    /// </summary>
    public static GameObject Find(string name)
    {
        return Engine.objects.Find(delegate (GameObject go) { return go.name == name && go.activeInHierarchy; });
    }

    public static GameObject[] FindGameObjectsWithTag(string tag)
    {
        return Engine.objects.FindAll(delegate (GameObject go) { return go.tag == tag && go.activeInHierarchy; }).ToArray();
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }

    public Transform transform
    {
        get { return gameObject.transform; }
    }

    public string tag
    {
        get { return gameObject.tag; }
    }

    public T GetComponent<T>()
    {
        return gameObject.GetComponent<T>();
    }

    public T GetComponentInParent<T>()
    {
        Transform current = transform;
        while (current != null && current.GetComponent<T>() == null)
        {
            current = current.parent;
        }
        return current == null ? default(T) : current.GetComponent<T>();
    }
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool awoken;
    internal bool started;

    public void StartCoroutine(IEnumerator routine)
    {
        Engine.StartCoroutine(this, routine);
    }
}

public class Transform : Component
{
    public Vector3 position;
    public Quaternion rotation;
    internal Transform parent;
    internal List<Transform> children = new List<Transform>();

    public Vector3 right
    {
        get { return rotation * new Vector3(1, 0, 0); }
    }

    public Vector3 forward
    {
        get { return rotation * new Vector3(0, 0, 1); }
    }

    /// <summary>
    /// A null parent throws here, whereas Unity accepts null and moves the object to the scene
    /// root.
    /// </summary>
    public void SetParent(Transform newParent)
    {
        if (parent != null)
        {
            parent.children.Remove(this);
        }
        parent = newParent;
        parent.children.Add(this);
    }

    public Transform FindChild(string name)
    {
        return children.Find(delegate (Transform child) { return child.gameObject.name == name; });
    }
}

public class RectTransform : Transform
{
    public Vector2 anchoredPosition;
    public Vector2 offsetMin;
    public Vector2 offsetMax;
    public Rect rect;
}
