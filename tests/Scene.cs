using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Looks into the open scene of the start program.
static class Scene
{
    public static Furniture Base(string name)
    {
        return GameObject.Find(name).GetComponent<Furniture>();
    }

    public static List<RTSUnit> Units(Identity side)
    {
        return Engine.Components(typeof(RTSUnit)).ConvertAll(delegate (Component unit) { return (RTSUnit)unit; }).FindAll(delegate (RTSUnit unit) { return unit.owner == side; });
    }
}
