// A stand-in for Unity's player loop, driven by the start program: it builds the registered scenes,
// runs the frames on a simulated clock, steps coroutines and carries out destroys and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
    public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
    public static string activeScene;
    public static bool quit;
    internal static List<GameObject> objects = new List<GameObject>();
    internal static List<GameObject> destroying = new List<GameObject>();
    internal static List<AsyncOperation> operations = new List<AsyncOperation>();
    internal static bool building;
    internal static string loading;
    static List<Routine> routines = new List<Routine>();
    static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
    static GameObject pressed;
    static int frames;

    class Routine
    {
        public MonoBehaviour owner;
        public IEnumerator body;
        public float until;
    }

    // Destroys the open scene, builds the named one and then wakes what it holds.
    public static void Load(string scene)
    {
        loading = null;
        operations.Clear();
        destroying.AddRange(objects);
        DestroyPending();
        activeScene = scene;
        building = true;
        scenes[scene]();
        building = false;
        List<Component> built = Components(typeof(Component));
        int i;
        for (i = 0; i < built.Count; i++)
        {
            Awake(built[i]);
        }
    }

    // Takes a scene-built object and its children out of the scene, to serve as a prefab.
    public static void MakePrefab(GameObject prefab)
    {
        objects.Remove(prefab);
        int i;
        for (i = 0; i < prefab.transform.children.Count; i++)
        {
            MakePrefab(prefab.transform.children[i].gameObject);
        }
    }

    public static void Run(float seconds)
    {
        int i;
        for (i = 0; i < (int)Math.Round(seconds / Time.deltaTime); i++)
        {
            Frame();
        }
    }

    public static void Frame()
    {
        Each(Components(typeof(MonoBehaviour)), "Start");
        // OnMouseUp goes to the object under the mouse at both press and release.
        if (Input.buttonDown == 0)
        {
            pressed = UnderMouse();
        }
        if (Input.buttonUp == 0 && pressed != null && UnderMouse() == pressed)
        {
            Each(pressed.components, "OnMouseUp");
        }
        Each(Components(typeof(MonoBehaviour)), "Update");
        Routine[] due = routines.ToArray();
        int i;
        for (i = 0; i < due.Length; i++)
        {
            if (due[i].owner == null || (due[i].until <= Time.time && !Step(due[i])))
            {
                routines.Remove(due[i]);
            }
        }
        Each(Components(typeof(MonoBehaviour)), "LateUpdate");
        Each(Components(typeof(MonoBehaviour)), "OnGUI");
        DestroyPending();
        Input.buttonDown = -1;
        Input.buttonUp = -1;
        Input.keyUp = KeyCode.None;
        Time.time = ++frames * Time.deltaTime;
        for (i = 0; i < operations.Count; i++)
        {
            if (operations[i].allowSceneActivation)
            {
                loading = operations[i].scene;
            }
        }
        // The new scene's first frame runs before anything shows.
        if (loading != null)
        {
            Load(loading);
            Frame();
        }
    }

    static void Each(List<Component> parts, string message)
    {
        int i;
        for (i = 0; i < parts.Count; i++)
        {
            MonoBehaviour behaviour = parts[i] as MonoBehaviour;
            // Start once on a component that has not started, the rest only on started ones. An
            // object that was inactive at the load wakes before its first Start.
            if (behaviour != null && behaviour.enabled && behaviour.started == (message != "Start"))
            {
                Awake(behaviour);
                behaviour.started = true;
                Send(behaviour, message);
            }
        }
    }

    static GameObject UnderMouse()
    {
        RaycastHit hit;
        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
        {
            return hit.collider.gameObject;
        }
        return null;
    }

    // Looks the message up from the most derived class upward and calls the first found. An
    // exception is printed, as Unity logs it, and the frame goes on.
    static void Send(Component target, string message)
    {
        string key = target.GetType().FullName + "." + message;
        MethodInfo method;
        if (!methods.TryGetValue(key, out method))
        {
            Type type;
            for (type = target.GetType(); method == null && type != typeof(MonoBehaviour) && type != null; type = type.BaseType)
            {
                method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            }
            methods[key] = method;
        }
        if (method != null)
        {
            try
            {
                method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
        }
    }

    internal static void Awake(Object part)
    {
        MonoBehaviour behaviour = part as MonoBehaviour;
        if (behaviour != null && !behaviour.awoken)
        {
            behaviour.awoken = true;
            Send(behaviour, "Awake");
        }
    }

    internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
    {
        Routine routine = new Routine();
        routine.owner = owner;
        routine.body = body;
        if (Step(routine))
        {
            routines.Add(routine);
        }
    }

    // Runs the coroutine to its next yield; false once it has ended.
    static bool Step(Routine routine)
    {
        try
        {
            if (!routine.body.MoveNext())
            {
                return false;
            }
        }
        catch (Exception e)
        {
            Console.Error.WriteLine(e);
            return false;
        }
        WaitForSeconds wait = routine.body.Current as WaitForSeconds;
        routine.until = Time.time + (wait == null ? 0 : wait.seconds);
        return true;
    }

    static void DestroyPending()
    {
        while (destroying.Count > 0)
        {
            GameObject go = destroying[0];
            destroying.RemoveAt(0);
            if (go.destroyed)
            {
                continue;
            }
            int i;
            for (i = 0; i < go.transform.children.Count; i++)
            {
                destroying.Add(go.transform.children[i].gameObject);
            }
            for (i = 0; i < go.components.Count; i++)
            {
                MonoBehaviour behaviour = go.components[i] as MonoBehaviour;
                if (behaviour != null && behaviour.awoken)
                {
                    Send(behaviour, "OnDestroy");
                }
                go.components[i].destroyed = true;
            }
            go.destroyed = true;
            objects.Remove(go);
        }
    }

    // A fresh instance of each component with its public fields copied; those that referred
    // inside the original point at the clone's parts.
    internal static GameObject Clone(GameObject original)
    {
        Dictionary<Object, Object> map = new Dictionary<Object, Object>();
        GameObject copy = Copy(original, map);
        foreach (KeyValuePair<Object, Object> pair in map)
        {
            if (pair.Key is Component)
            {
                FieldInfo[] fields = pair.Key.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public);
                int i;
                for (i = 0; i < fields.Length; i++)
                {
                    object value = fields[i].GetValue(pair.Key);
                    Object mapped;
                    if (value is Object && map.TryGetValue((Object)value, out mapped))
                    {
                        value = mapped;
                    }
                    fields[i].SetValue(pair.Value, value);
                }
            }
        }
        foreach (Object part in map.Values)
        {
            Awake(part);
        }
        return copy;
    }

    static GameObject Copy(GameObject original, Dictionary<Object, Object> map)
    {
        GameObject copy = new GameObject(original.name);
        copy.tag = original.tag;
        copy.active = original.active;
        copy.components.Clear();
        map[original] = copy;
        int i;
        for (i = 0; i < original.components.Count; i++)
        {
            Component part = (Component)Activator.CreateInstance(original.components[i].GetType());
            copy.Attach(part);
            map[original.components[i]] = part;
        }
        copy.transform = (Transform)copy.components[0];
        for (i = 0; i < original.transform.children.Count; i++)
        {
            Copy(original.transform.children[i].gameObject, map).transform.SetParent(copy.transform);
        }
        return copy;
    }

    // The components of a type on the active objects of the open scene.
    public static List<Component> Components(Type type)
    {
        List<Component> found = new List<Component>();
        int i, j;
        for (i = 0; i < objects.Count; i++)
        {
            for (j = 0; j < objects[i].components.Count && objects[i].activeInHierarchy; j++)
            {
                if (type.IsInstanceOfType(objects[i].components[j]))
                {
                    found.Add(objects[i].components[j]);
                }
            }
        }
        return found;
    }
}
