// A stand-in for Unity: rendering, sound, GUI and application parts that the game's scripts call.
// Nothing is drawn; a sound prints its clip's name.
using System;

namespace UnityEngine;

public class Material : Object
{
    public Color color;
}

public class Renderer : Component
{
    public Material sharedMaterial = new Material();
    bool ownMaterial;

    // Its own copy on first use, so a tint leaves the shared material as it is.
    public Material material
    {
        get
        {
            if (!ownMaterial)
            {
                Material copy = new Material();
                copy.color = sharedMaterial.color;
                sharedMaterial = copy;
                ownMaterial = true;
            }
            return sharedMaterial;
        }
    }
}

public class Canvas : Behaviour
{
}

public class AudioClip : Object
{
}

public class AudioSource : Behaviour
{
    public void PlayOneShot(AudioClip clip)
    {
        Console.WriteLine("sound: " + clip.name);
    }
}

public class Texture2D : Object
{
    public static Texture2D whiteTexture = new Texture2D();
}

public static class GUI
{
    public static Color color;

    public static void DrawTexture(Rect position, Texture2D image)
    {
    }
}

public static class Application
{
    public static void Quit()
    {
        Engine.quit = true;
    }
}

public class AsyncOperation
{
    public bool allowSceneActivation = true;
    internal string scene;
}

public class HideInInspector : Attribute
{
}
