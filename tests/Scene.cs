using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Looks into the open scene of the start program.
static class Scene
{
    // Level1 with the AI1 and AI2 sides held back, run to the game's start.
    public static void Calm()
    {
        Scenes.Register();
        Engine.scenes["Calm"] = delegate { Engine.scenes["Level1"](); GameObject.Find("AI AI1").SetActive(false); GameObject.Find("AI AI2").SetActive(false); };
        Engine.Load("Calm");
        Engine.Run(3 + Time.deltaTime);
    }

    public static Furniture Base(string name)
    {
        return GameObject.Find(name).GetComponent<Furniture>();
    }

    public static List<RTSUnit> Units(Identity side)
    {
        return Engine.Components(typeof(RTSUnit)).ConvertAll(delegate (Component unit) { return (RTSUnit)unit; }).FindAll(delegate (RTSUnit unit) { return unit.owner == side; });
    }
}
