/*
 * Base for selectable game objects with an owner. It keeps one static list of selected entities
 * shared by all subclasses. Only Player-owned entities can be selected, and destroyed ones remove
 * themselves in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class RTSEntity : MonoBehaviour {

    public Identity owner;

    public bool selected;

    private static List<RTSEntity> selectedEntities = new List<RTSEntity>();

    protected virtual void OnDestroy()
    {
        UnSelect();
    }

    public virtual void Select()
    {
        if (selected || owner != Identity.Player)
        {
            return;
        }
        selected = true;
        selectedEntities.Add(this);
    }

    public virtual void UnSelect()
    {
        selected = false;
        selectedEntities.Remove(this);
    }

    /// <summary>
    /// Returns the live shared list, not a copy.
    /// </summary>
    public static List<RTSEntity> GetSelected()
    {
        return selectedEntities;
    }


    /// <summary>
    /// Relies on each UnSelect removing the entity from the list; an override that skips
    /// base.UnSelect would make this loop endless.
    /// </summary>
    public static void UnselectAll()
    {
        while(selectedEntities.Count > 0)
        {
            selectedEntities[0].UnSelect();
        }
    }

    /// <summary>
    /// Builds a new list, so callers can keep it while the selection changes.
    /// </summary>
    public static List<T> GetSelectedOfType<T>() where T : RTSEntity
    {
        List<T> selected = new List<T>();
        int i;
        for (i = 0; i < selectedEntities.Count; i++)
        {
            if (selectedEntities[i] is T)
            {
                selected.Add((T)selectedEntities[i]);
            }
        }
        return selected;
    }
}
