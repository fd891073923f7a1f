// A stand-in for Unity: the camera, the screen, ray casts against box colliders and the input that
// the start program sets.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public static class Screen
{
    public static int width = 800;
    public static int height = 600;
}

// A plain top-down projection centred under the camera: the screen's height spans twice the
// camera's height in world units, whatever way the camera turns.
public class Camera : Behaviour
{
    public float nearClipPlane = 0.3f;
    public float farClipPlane = 1000;

    public static Camera main
    {
        get
        {
            GameObject[] found = GameObject.FindGameObjectsWithTag("MainCamera");
            return found.Length > 0 ? found[0].GetComponent<Camera>() : null;
        }
    }

    float unitsPerPixel
    {
        get { return 2 * transform.position.y / Screen.height; }
    }

    public Ray ScreenPointToRay(Vector3 point)
    {
        Vector3 eye = transform.position;
        return new Ray(new Vector3(eye.x + (point.x - Screen.width / 2f) * unitsPerPixel, eye.y, eye.z + (point.y - Screen.height / 2f) * unitsPerPixel));
    }

    public Vector3 WorldToViewportPoint(Vector3 point)
    {
        Vector3 eye = transform.position;
        return new Vector3((point.x - eye.x) / (unitsPerPixel * Screen.width) + 0.5f, (point.z - eye.z) / (unitsPerPixel * Screen.height) + 0.5f, eye.y - point.y);
    }

    public Vector3 ScreenToViewportPoint(Vector3 point)
    {
        return new Vector3(point.x / Screen.width, point.y / Screen.height, point.z);
    }
}

// Every ray points straight down, as the camera casts them.
public struct Ray
{
    public Vector3 origin;

    public Ray(Vector3 origin)
    {
        this.origin = origin;
    }
}

public struct RaycastHit
{
    public Collider collider;
    public Vector3 point;
}

public class Collider : Component
{
}

// An axis-aligned box of this size around the object's position.
public class BoxCollider : Collider
{
    public Vector3 size = new Vector3(1, 1, 1);
}

public static class Physics
{
    // Hits the highest box top below the ray's origin.
    public static bool Raycast(Ray ray, out RaycastHit hit)
    {
        hit = new RaycastHit();
        List<Component> boxes = Engine.Components(typeof(BoxCollider));
        int i;
        for (i = 0; i < boxes.Count; i++)
        {
            Vector3 centre = boxes[i].transform.position;
            Vector3 half = ((BoxCollider)boxes[i]).size * 0.5f;
            float top = centre.y + half.y;
            if (Math.Abs(ray.origin.x - centre.x) <= half.x && Math.Abs(ray.origin.z - centre.z) <= half.z && top <= ray.origin.y && (hit.collider == null || top > hit.point.y))
            {
                hit.collider = (Collider)boxes[i];
                hit.point = new Vector3(ray.origin.x, top, ray.origin.z);
            }
        }
        return hit.collider != null;
    }
}

public enum KeyCode
{
    None,
    Escape
}

// Set by the start program; the frame loop clears the buttons and keys after each frame.
public static class Input
{
    public static Vector3 mousePosition;
    public static int buttonDown = -1;
    public static int buttonUp = -1;
    public static KeyCode keyUp;
    public static Dictionary<string, float> axes = new Dictionary<string, float>();

    public static bool GetMouseButtonDown(int button)
    {
        return buttonDown == button;
    }

    public static bool GetMouseButtonUp(int button)
    {
        return buttonUp == button;
    }

    public static bool GetKeyUp(KeyCode key)
    {
        return keyUp == key;
    }

    public static float GetAxis(string axisName)
    {
        float value;
        axes.TryGetValue(axisName, out value);
        return value;
    }
}
