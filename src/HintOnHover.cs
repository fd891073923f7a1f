/*
 * Shows this object's hint in the shared HintText while the pointer is over it and clears the hint
 * on exit. It does this by adding PointerEnter and PointerExit entries to an EventTrigger, created
 * if the object lacks one.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class HintOnHover : MonoBehaviour {

    public string hint;
    private EventTrigger trigger;

    // Use this for initialization
    void Start () {
        trigger = GetComponent<EventTrigger>();
        if (trigger == null)
        {
            trigger = gameObject.AddComponent<EventTrigger>();
        }

        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerEnter;
        entry.callback.AddListener(OnMouseEnter);
        trigger.triggers.Add(entry);

        entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerExit;
        entry.callback.AddListener(OnMouseExit);
        trigger.triggers.Add(entry);
    }

    void OnMouseEnter (BaseEventData data)
    {
        // HintText.Instance is only set in HintText.Start, so that object must have started before
        // the first hover.
        HintText.Instance.SetHint(hint);
        data.Use();
    }

    void OnMouseExit (BaseEventData data)
    {
        HintText.Instance.SetHint(string.Empty);
        data.Use();
    }
}
