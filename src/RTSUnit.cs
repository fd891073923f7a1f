using UnityEngine;

/// <summary>
/// A troop. It walks to a point, a base or an enemy unit. At a base it garrisons and is removed; at
/// an enemy unit both are removed.
/// </summary>
public class RTSUnit : RTSEntity
{
    public float speed;
    public Furniture furnitureTarget;
    public GameObject target;

    private Vector3 destination;
    private bool reinforcing;

    public delegate void OnUnitCreatedDelegate(RTSUnit unit);
    public delegate void OnUnitDestroyedDelegate(RTSUnit unit);

    public static OnUnitCreatedDelegate OnUnitCreated;
    public static OnUnitDestroyedDelegate OnUnitDestroyed;

    void Start()
    {
        // Without an order the unit stays where it was released.
        destination = transform.position;
    }

    public void GoTo(Vector3 point)
    {
        destination = point;
    }

    public void SetTarget(Furniture newTarget)
    {
        // The count on the previous base is taken back as it was made.
        if (furnitureTarget != null)
        {
            if (reinforcing)
            {
                furnitureTarget.RemoveReinforcement();
            }
            else
            {
                furnitureTarget.RemoveAttacker();
            }
        }

        // Null clears both targets; the GoTo point stays.
        furnitureTarget = newTarget;
        target = null;
        if (newTarget != null)
        {
            target = newTarget.gameObject;
            reinforcing = newTarget.owner == owner;
            if (reinforcing)
            {
                newTarget.AddReinforcement();
            }
            else
            {
                newTarget.AddAttacker();
            }
        }
    }

    void Update()
    {
        Vector3 goal = destination;
        if (target != null)
        {
            goal = target.transform.position;
        }
        transform.position = Vector3.MoveTowards(transform.position, goal, speed * Time.deltaTime);

        if (target != null && Vector3.Distance(transform.position, goal) < 0.01f)
        {
            if (furnitureTarget != null)
            {
                furnitureTarget.GarrisonUnit(this);
            }
            else
            {
                // An enemy unit: both are removed.
                Destroy(target);
            }
            Destroy(gameObject);
        }
    }

    protected override void OnDestroy()
    {
        SetTarget(null);
        if (OnUnitDestroyed != null)
        {
            OnUnitDestroyed(this);
        }
        base.OnDestroy();
    }
}
