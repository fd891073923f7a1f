/*
 * Models a garrisoned building owned by an Identity. Once the game starts, an owned building turns
 * one point of durability into one troop every second. At zero durability it releases all its
 * troops as units, raises OnFurnitureDestroyed and destroys itself. Units arriving through
 * GarrisonUnit add to the garrison when friendly and subtract when hostile; dropping below zero
 * hands the building to the attacker and raises OnChangeOwner. The attackers and reinforcements
 * counters change only through the Add and Remove methods. A FurnitureUI instance shows troops and
 * durability and forwards button clicks back here.
 */
using UnityEngine;
using System.Collections;

public class Furniture : RTSEntity
{
    public int maxDurability;
    [HideInInspector]
    public int durability;
    public int troops;

    public GameObject FurnitureUIPrefab;
    public GameObject troopPrefab;
    public GameObject destroyParticlePrefab;

    private FurnitureUI UI;
    private Color originalUIColor;

    private Collider collider;

    private bool runningQueue;
    private const float creationCooldown = 1f;

    private int queue;

    [HideInInspector]
    public int attackers;
    [HideInInspector]
    public int reinforcements;
    [HideInInspector]
    public int AIReservedTroops;

    public delegate void OnChangeOwnerDelegate(Furniture obj, Identity oldOwner);
    public delegate void OnFurnitureDestroyedDelegate(Furniture obj);

    public static OnChangeOwnerDelegate OnChangeOwner;
    public static OnFurnitureDestroyedDelegate OnFurnitureDestroyed;

    void Start()
    {
        collider = GetComponent<Collider>();
        // MainController's mouse raycasts need a collider, so a BoxCollider is added when none
        // exists.
        if (collider == null)
        {
            collider = gameObject.AddComponent<BoxCollider>();
        }
        

        durability = maxDurability;
        
        if (FurnitureUIPrefab != null)
        {
            GameObject ui = Instantiate(FurnitureUIPrefab);
            // A scene object named FurnitureUIParent must exist whenever a UI prefab is set.
            ui.transform.SetParent(GameObject.Find("FurnitureUIParent").transform);
            UI = ui.GetComponent<FurnitureUI>();
            // The UI tracks a child named UIPivot when there is one, otherwise the furniture
            // itself.
            if (transform.FindChild("UIPivot") != null)
            {
                UI.owner = transform.FindChild("UIPivot").gameObject;
            } else
            {
                UI.owner = gameObject;
            }
            
            UI.label.text = troops.ToString();
            UI.furnitureHealth.maxValue = maxDurability;
            UI.furnitureHealth.value = durability;
            UI.OnNewUnitButtonClicked += QueueUnit;
            UI.OnMoveUnitsButtonClicked += UngarrisonUnits;
            UI.SetOwnerColor(IdentityColors.FromIdentity(owner));
        }

        MainController.OnGameStart += OnGameStart;
        if (MainController.skipCountdown)
        {
            OnGameStart();
        }
    }

    protected override void OnDestroy()
    {
        MainController.OnGameStart -= OnGameStart;

        base.OnDestroy();
    }

    private void OnGameStart()
    {
        // Unowned furniture produces nothing until captured; GarrisonUnit starts production at
        // that point.
        if (owner != Identity.None)
        {
            StartCoroutine(CreateUnitCoroutine());
        }
    }
    

    public override void Select()
    {
        base.Select();
        if (owner == Identity.Player && UI != null)
        {
            UI.Select(IdentityColors.FromIdentity(owner));
        }
    }

    public override void UnSelect()
    {
        base.UnSelect();
        if (UI != null)
        {
            UI.UnSelect();
        }
    }

    public void QueueUnit()
    {
        // Adds 5 while that stays below durability, otherwise adds the whole current durability.
        if (queue + 5 < durability)
        {
            queue += 5;
        } else
        {
            queue += durability;
        }
    }

    IEnumerator CreateUnitCoroutine()
    {
        // Flags that production is running, so a later capture does not start a second loop. The
        // loop ends only when the object is destroyed.
        runningQueue = true;
        while (true)
        {
            yield return new WaitForSeconds(creationCooldown);
            CreateNewUnit();

        }
    }

    private void CreateNewUnit()
    {
        troops++;

        durability--;
        if (UI != null)
        {
            UI.label.text = troops.ToString();
            UI.furnitureHealth.value = durability;
        }

        if (durability <= 0)
        {
            int i;
            // Each UngarrisonUnit call lowers troops by one, so this releases the whole garrison.
            for (i = troops; i > 0; i--)
            {
                UngarrisonUnit();
                
           }
            if (OnFurnitureDestroyed != null)
            {
                OnFurnitureDestroyed(this);
            }
            if (UI != null)
            {
                Destroy(UI.gameObject);
            }
            Destroy(gameObject);
            
            // Destroy takes effect at the end of the frame, so transform is still readable here.
            Instantiate(destroyParticlePrefab, transform.position, transform.rotation);
        }
        
    }

    private void UngarrisonUnits()
    {
        int i;
        for (i = 0; i < 5; i++)
        {
            UngarrisonUnit();
        }
    }

    public RTSUnit UngarrisonUnit()
    {
        if (troops <= 0)
        {
            return null;
        }

        GameObject newTroop = Instantiate(troopPrefab);
        newTroop.transform.position = transform.position;
        // Passing true also includes renderers on inactive children in the tint.
        Renderer[] rend = newTroop.GetComponentsInChildren<Renderer>(true);
        int i;
        for (i = 0; i < rend.Length; i++)
        {
            rend[i].material.color = IdentityColors.FromIdentity(owner);
        }
        RTSUnit rts = newTroop.GetComponent<RTSUnit>();
        // The owner is set before OnUnitCreated so that listeners can sort the unit by side.
        rts.owner = owner;

        if (RTSUnit.OnUnitCreated != null)
        {
            RTSUnit.OnUnitCreated(rts);
        }

        troops--;
        if (UI != null)
        {
            UI.label.text = troops.ToString();
        }
        return newTroop.GetComponent<RTSUnit>();
    }

    public void GarrisonUnit(RTSUnit unit)
    {
        if (unit.owner == owner)
        {

          

            troops++;
        }
        else
        {
            // Example: with 0 troops, one hostile arrival gives -1. The owner then flips and
            // troops becomes 1, which is the arriving unit.
            troops--;

            if (troops < 0)
            {
                Identity oldOwner = owner;
                owner = unit.owner;
                // Only Player-owned entities may stay selected, so the selection is dropped on
                // capture.
                UnSelect();
                troops = -troops;
                if (UI != null)
                {
                    UI.SetOwnerColor(IdentityColors.FromIdentity(owner));
                }

                // restart spawning if new
                if (!runningQueue)
                {
                    StartCoroutine(CreateUnitCoroutine());
                }

                if (OnChangeOwner != null)
                {

                    OnChangeOwner(this, oldOwner);
                }

            }

        }
        if (UI != null)
        {
            UI.label.text = troops.ToString();
        }
    }

    public void AddAttacker()
    {
        attackers++;
    }

    public void RemoveAttacker()
    {
        attackers--;
    }

    public void AddReinforcement()
    {
        reinforcements++;
    }

    public void RemoveReinforcement()
    {
        reinforcements--;
    }
}
