/*
 * Keeps a UI element over a world object. Every LateUpdate, it sets the element's anchored
 * position to the owner's viewport position scaled by the canvas size; viewport (0.5, 0.25) on a
 * 1920 by 1080 canvas gives (960, 270). LateUpdate runs after objects have moved, and Start must
 * run first to find the RectTransforms.
 */
using UnityEngine;

public class ObjectUI : MonoBehaviour
{
    public GameObject owner;

    private RectTransform rtransform;
    private RectTransform canvasRect;

    // Use this for initialization
    protected void Start()
    {
        rtransform = GetComponent<RectTransform>();
        canvasRect = GetComponentInParent<Canvas>().GetComponent<RectTransform>();
    }

    // Update is called once per frame
    void LateUpdate()
    {
        Vector3 world = Camera.main.WorldToViewportPoint(owner.transform.position);
        rtransform.anchoredPosition = new Vector2(canvasRect.rect.width * world.x, canvasRect.rect.height * world.y);
    }
}
