/*
 * Drives one identity's side. It keeps lists of its own and other sides' furniture and units, kept
 * current by static events from Furniture and RTSUnit. When the side is not the player, it runs a
 * loop every 0.2 seconds that reinforces threatened bases, attacks weak enemy furniture with spare
 * garrison troops, and gives idle units a target. Furniture owned at Start, or captured later,
 * gets 100 QueueUnit calls. After a loss it reports defeat to MainController once it holds neither
 * furniture nor units. Handlers are added in Start and removed in OnDestroy, because the static
 * events would otherwise keep calling a destroyed object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AIController : MonoBehaviour
{
    public Identity identity;
    private Furniture[] allFurniture;
    private List<Furniture> myFurniture = new List<Furniture>();
    private List<Furniture> enemyFurniture = new List<Furniture>();
    private List<RTSUnit> myUnits = new List<RTSUnit>();
    private List<RTSUnit> enemyUnits = new List<RTSUnit>();
    /// <summary>
    /// When set, the side still tracks its lists and reports defeat, but OnGameStart never starts
    /// the AI loop.
    /// </summary>
    public bool isPlayer;

    public MainController controller;

    void Start () {
        Furniture.OnChangeOwner += OnFurnitureChangedOwner;
        Furniture.OnFurnitureDestroyed += OnFurnitureDestroyed;

        RTSUnit.OnUnitCreated += OnUnitCreated;
        RTSUnit.OnUnitDestroyed += OnUnitDestroyed;

        allFurniture = (Furniture[])GameObject.FindObjectsOfType(typeof(Furniture)); // catch any furniture that might already be in scene

        int i;
        for(i = 0; i < allFurniture.Length; i++)
        {
            if (allFurniture[i].owner == identity)
            {
                // this was already garrisoned by our AI
                myFurniture.Add(allFurniture[i]);

                int j;
                // Each QueueUnit call adds 5 to the furniture's queue, or its whole durability
                // once 5 more would reach it.
                for (j = 0; j < 100; j++)
                {
                    allFurniture[i].QueueUnit();
                }

            } else
            {
                enemyFurniture.Add(allFurniture[i]);
            }
        }


        MainController.OnGameStart += OnGameStart;

        // With the countdown skipped, MainController never raises OnGameStart, so the handler is
        // called directly.
        if (MainController.skipCountdown)
        {
            OnGameStart();
        }

    }

    private void OnGameStart()
    {
        if (!isPlayer)
        {
            StartCoroutine(AICoroutine());
        }
    }

    void OnDestroy()
    {
        Furniture.OnChangeOwner -= OnFurnitureChangedOwner;
        Furniture.OnFurnitureDestroyed -= OnFurnitureDestroyed;

        RTSUnit.OnUnitCreated -= OnUnitCreated;
        RTSUnit.OnUnitDestroyed -= OnUnitDestroyed;

        MainController.OnGameStart -= OnGameStart;
    }


    public IEnumerator AICoroutine()
    {
        // The loop ends for good once the side has no furniture and no units.
        // WaitForSecondsRealtime keeps the 0.2 second period independent of Time.timeScale.
        while (myFurniture.Count > 0 || myUnits.Count > 0)
        {
            yield return new WaitForSecondsRealtime(0.2f);
            ProcessAI();
        }
    }

    /// <summary>
    /// Rebuilds the plan from scratch each tick. sortedEnemy and sortedSelf pair an index into
    /// enemyFurniture or myFurniture with its durability, sorted from highest to lowest, so they
    /// hold only while those lists stay unchanged. reserved maps each own index to the troops left
    /// after reinforcing, and totalReserved is their sum.
    /// </summary>
    private void ProcessAI ()
    {
        List<KeyValuePair<int,int>> sortedEnemy = new List<KeyValuePair<int, int>>();
        List<KeyValuePair<int, int>> sortedSelf = new List<KeyValuePair<int, int>>();
        Dictionary<int, int> reserved = new Dictionary<int, int>();

        int totalReserved = 0;

        int i;
        // sort enemy furniture
        for (i = 0; i < enemyFurniture.Count; i++)
        {
            sortedEnemy.Add(new KeyValuePair<int, int>(i, enemyFurniture[i].durability));
        }
        sortedEnemy.Sort(delegate (KeyValuePair<int, int> pair1, KeyValuePair<int, int> pair2)
        {
            return pair2.Value.CompareTo(pair1.Value);
        });


        for (i = 0; i < myFurniture.Count; i++)
        {
            // sort my furniture
            sortedSelf.Add(new KeyValuePair<int, int>(i,myFurniture[i].durability));
            // crude way to clear previous reservations
            myFurniture[i].AIReservedTroops = 0;

            // any troops that are not sending to a operation should be left at home in case the home is attacked!
            myFurniture[i].AIReservedTroops = Mathf.Min(myFurniture[i].troops, myFurniture[i].attackers);
        }
        sortedSelf.Sort(delegate (KeyValuePair<int, int> pair1, KeyValuePair<int, int> pair2)
        {
            return pair2.Value.CompareTo(pair1.Value);
        });

        // starting from the weakest one, supply each other as much as needed
        for (i = sortedSelf.Count - 1; i >= 0; i--)
        {
            // calculate how much troops we have to send
            int available = 0;
            // A base that cannot hold even with incoming reinforcements gives away all its troops.
            // One with more troops than attackers offers only the surplus, e.g. 20 troops against
            // 5 attackers leaves 15. Otherwise it offers none.
            if (myFurniture[sortedSelf[i].Key].troops + myFurniture[sortedSelf[i].Key].reinforcements < myFurniture[sortedSelf[i].Key].attackers)
            {
                available = myFurniture[sortedSelf[i].Key].troops;
                
            }
            else if (myFurniture[sortedSelf[i].Key].troops > myFurniture[sortedSelf[i].Key].attackers)
            {
                available = myFurniture[sortedSelf[i].Key].troops - myFurniture[sortedSelf[i].Key].attackers;
            }

            int j;
            // Only entries before i, which have higher durability, receive help. The amount is the
            // shortfall plus a margin of 5: with 12 attackers, 4 troops and 2 reinforcements, it
            // sends min(available, 11).
            for (j = 0; j < i; j++)
            {

                // try to reinforce
                if (myFurniture[sortedSelf[j].Key].troops + myFurniture[sortedSelf[j].Key].reinforcements < myFurniture[sortedSelf[j].Key].attackers)
                {
                    int toSend = Mathf.Min(available, myFurniture[sortedSelf[j].Key].attackers - (myFurniture[sortedSelf[j].Key].troops + myFurniture[sortedSelf[j].Key].reinforcements) + 5);
                    available -= toSend;
                    SendTroops(myFurniture[sortedSelf[i].Key], myFurniture[sortedSelf[j].Key], toSend);
                    
                    if (available <= 0)
                    {
                        break;
                    }
                    
                }

            }

            // now we have the final amount of troops available
            reserved.Add(sortedSelf[i].Key, available);
            totalReserved += available;
        }

        // process strong points of the enemy
        for (i = 0; i < sortedEnemy.Count; i++)
        {
            Furniture target = enemyFurniture[sortedEnemy[i].Key];

            // only start sending resources once we have enough
            if (target.troops + target.reinforcements < totalReserved * 0.7)
            {

                int toSend = target.troops + target.reinforcements + 5;

                int j;
                // Draws from each own base in list order, up to its reservation, until toSend
                // reaches zero; later bases then send zero. With reservations 10 and 15, the 17
                // troops leave as 10 and 7.
                for (j = 0; j < myFurniture.Count; j++)
                {

                    int res = 0;
                    reserved.TryGetValue(j, out res);

                    int currSend = Mathf.Min(res, toSend);

                    SendTroops(myFurniture[j], enemyFurniture[sortedEnemy[i].Key], currSend);
                    toSend -= currSend;
                    totalReserved -= currSend;
                    reserved[j] -= currSend;
                }
            }
        }

        // Units without a base target are sent to a random own base, or at a random enemy unit
        // once no base is left, while one exists.
        for (i = 0; i < myUnits.Count; i++)
        {
            if (myUnits[i].furnitureTarget == null)
            {
                // no target, need new order
                if (myFurniture.Count > 0)
                {
                    myUnits[i].SetTarget(myFurniture[Random.Range(0, myFurniture.Count)]);
                } else if (enemyUnits.Count > 0)
                {
                    myUnits[i].target = enemyUnits[Random.Range(0, enemyUnits.Count)].gameObject;
                }
            }
        }
    }

    /// <summary>
    /// Releases one unit at a time from origin and aims it at target. UngarrisonUnit returns null
    /// once origin has no troops, so fewer than count units may leave.
    /// </summary>
    private void SendTroops(Furniture origin, Furniture target, int count)
    {
        int i;
        for (i = 0; i < count; i ++)
        {
            RTSUnit newunit = origin.UngarrisonUnit();

            if (newunit != null)
            {
                newunit.SetTarget(target);
            }
        }
    }

    private void OnFurnitureChangedOwner(Furniture obj, Identity oldOwner)
    {
        
        // Furniture this side lost moves to the enemy list and furniture it gained moves back. A
        // change between two other sides leaves both lists as they are.
        if (myFurniture.Contains(obj))
        {
            // captured
            enemyFurniture.Add(obj);
            myFurniture.Remove(obj);
        } else if (obj.owner == identity)
        {
            // captured
            enemyFurniture.Remove(obj);
            myFurniture.Add(obj);

            int i;
            for (i = 0; i < 100; i++)
            {
                obj.QueueUnit();
            }
        }
        CheckDefeat();
    }

    private void OnFurnitureDestroyed(Furniture obj)
    {

        // Anything not ours is removed from the enemy list; List.Remove does nothing if it is
        // absent.
        if (myFurniture.Contains(obj))
        {
            myFurniture.Remove(obj);
        }
        else
        {
            enemyFurniture.Remove(obj);
        }
        CheckDefeat();
    }

    private void OnUnitCreated(RTSUnit unit)
    {
        // Furniture.UngarrisonUnit sets the owner before raising OnUnitCreated, so the unit lands
        // in the right list.
        if (unit.owner == identity)
        {
            myUnits.Add(unit);
        }
        else
        {
            enemyUnits.Add(unit);
        }
    }

    private void OnUnitDestroyed(RTSUnit unit)
    {
        if (unit.owner == identity)
        {
            myUnits.Remove(unit);
        }
        else
        {
            enemyUnits.Remove(unit);
        }
        CheckDefeat();
    }

    private void CheckDefeat()
    {
        if (myUnits.Count == 0 && myFurniture.Count == 0 && controller != null)
        {
            controller.EntityDefeated(identity);
        }
    }
}
