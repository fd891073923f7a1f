/*
 * Runs the match and the player's mouse input. Start shows a three-second countdown under
 * UICanvas, then raises the static OnGameStart that Furniture and AIController use to begin
 * production and AI; Update ignores input while the countdown runs. Left click picks one entity by
 * raycast, and dragging draws a box that selects player units in OnGUI. Right click sends selected
 * units to a ground point or at a furniture. EntityDefeated shows the lose screen for the player,
 * or the victory screen once all three AI identities are defeated, and then disables the
 * controller.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class MainController : MonoBehaviour {

    private bool isSelecting = false;
    private Vector3 mousePosition1;


    public AudioClip walkSound;
    public AudioSource audioSource;

    public GameObject GameOverUI;
    public GameObject VictoryUI;
    public GameObject LoseUI;
    public GameObject CountdownUIPrefab;
    private Text countdownText;
    /// <summary>
    /// The flag is static, so it persists across scene loads. Awake sets it when this component
    /// starts disabled, telling Furniture and AIController to call their start handlers themselves;
    /// Start clears it otherwise.
    /// </summary>
    public static bool skipCountdown = false;

    // CODE FOR GAMEPLAY

    public delegate void GameStartDelegate();

    public static GameStartDelegate OnGameStart;

    bool waitingGameStart;

    int countdown = 3;

    Dictionary<Identity, bool> defeatedEntities = new Dictionary<Identity, bool>();

    void Awake()
    {
        // Awake runs even on a disabled component as long as its GameObject is active, while Start
        // does not. A disabled controller therefore never counts down or raises OnGameStart.
        if (!enabled)
        {
            skipCountdown = true;
        }
    }
    
    // Use this for initialization
    void Start () {
        skipCountdown = false;
        // Victory requires each of these three identities to be reported defeated.
        defeatedEntities.Add(Identity.AI1, false);
        defeatedEntities.Add (Identity.AI2, false);
        defeatedEntities.Add (Identity.AI3, false);

        GameObject uiParent = GameObject.Find("UICanvas");
        if (uiParent != null)
        {
            GameObject newCountdown = Instantiate(CountdownUIPrefab);
            // The countdown overlay is stretched to fill the canvas by zeroing its offsets.
            newCountdown.transform.SetParent(GameObject.Find("UICanvas").transform);
            ((RectTransform)newCountdown.transform).anchoredPosition = Vector2.zero;
            ((RectTransform)newCountdown.transform).offsetMax = Vector2.zero;
            ((RectTransform)newCountdown.transform).offsetMin = Vector2.zero;
            countdownText = newCountdown.GetComponent<Text>();
            StartCoroutine(StartCountCoroutine());
        } else
        {
            if (OnGameStart != null)
            {
                OnGameStart();
            }
        }

    }
    IEnumerator StartCountCoroutine()
    {
        waitingGameStart = true;
        // With countdown at 3, the text shows 2, 1 and 0 at one-second intervals before the game
        // starts.
        while (countdown > 0)
        {
            yield return new WaitForSeconds(1f);
            countdown--;
            if (countdownText != null)
            {
                countdownText.text = countdown.ToString();
            }
        }
        waitingGameStart = false;
        if (countdownText != null)
        {
            Destroy(countdownText.gameObject);
        }
        
        if (OnGameStart != null)
        {
            OnGameStart();
        }
    }
    
    void Update() {
        if (waitingGameStart)
        {
            return;
        }


        // Clicks are ignored while a UI element is the EventSystem's selected object. A click on
        // an RTSEntity makes it the only selection; a click on anything else clears the selection,
        // and a miss changes nothing.
        if (Input.GetMouseButtonDown(0) && EventSystem.current.currentSelectedGameObject == null)
        {
            if (!isSelecting)
            {
                // selects entity
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit))
                {
                    RTSEntity rts = hit.collider.gameObject.GetComponent<RTSEntity>();
                    if (rts != null)
                    {
                        // selection
                        RTSEntity.UnselectAll();
                        rts.Select();
                    } else
                    {
                        RTSEntity.UnselectAll();
                    }
                }
            }
            isSelecting = true;
            mousePosition1 = Input.mousePosition;
        }
        if (Input.GetMouseButtonUp (0))
        {
            isSelecting = false;
        }
        // Right click is ignored during a drag. Clicking the ground moves the selection and clears
        // its target so units do not attack. Clicking a furniture makes it the target of each
        // selected unit.
        if (Input.GetMouseButtonDown (1) && !isSelecting)
        {
            Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast (ray, out hit))
            {
                // moves all selected to a position
                List<RTSUnit> selected = RTSEntity.GetSelectedOfType<RTSUnit>();

                if (hit.collider.tag == "Ground" )
                {
                    int i;

                    for (i = 0; i < selected.Count; i++)
                    {
                        selected[i].GoTo(hit.point);

                        selected[i].SetTarget(null); // reset so no attack
                    }

                    if (selected.Count > 0)
                    {
                        audioSource.PlayOneShot(walkSound);
                    }
                } else if(hit.collider.gameObject.GetComponent<Furniture>() != null)
                {

                    int i;

                    for (i = 0; i < selected.Count; i++)
                    {
                        selected[i].SetTarget(hit.collider.gameObject.GetComponent<Furniture>());
                    }

                    if (selected.Count > 0)
                    {
                        audioSource.PlayOneShot(walkSound);
                    }
                }
            }
        }

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            RTSEntity.UnselectAll();
        }
    }

    void OnGUI() {
        if (isSelecting) {
            // Create a rect from both mouse positions
            var rect = Utils.GetScreenRect (mousePosition1, Input.mousePosition);
            Utils.DrawScreenRect (rect, new Color (0.8f, 0.8f, 0.95f, 0.25f));
            Utils.DrawScreenRectBorder (rect, 2, new Color (0.8f, 0.8f, 0.95f));

            // OnGUI may run several times per frame. Select ignores units already selected or not
            // owned by the player, so repeated calls only add new units, and the box never
            // deselects.
            GameObject[] gos = GameObject.FindGameObjectsWithTag("RTSUnit");
            for (int i = 0; i < gos.Length; i++) {
                if (IsWithinSelectionBounds (gos[i])) {
                    gos[i].GetComponent<RTSUnit>().Select();
                }
            }
        }
    }

    public bool IsWithinSelectionBounds (GameObject gameObject) {
        if (!isSelecting) {
            return false;
        }

        var camera = Camera.main;
        var viewportBounds = Utils.GetViewportBounds (camera, mousePosition1, Input.mousePosition);
        // The unit's position is converted to viewport coordinates and tested against the bounds
        // Utils builds from the drag start and the current mouse position.
        return viewportBounds.Contains (camera.WorldToViewportPoint (gameObject.transform.position));
    }

    public void EntityDefeated(Identity entity)
    {
        // Losing disables this component, which stops Update and OnGUI and so all input. It also
        // blocks a later victory through the enabled check.
        if (entity == Identity.Player)
        {
            GameOverUI.SetActive(true);
            LoseUI.SetActive(true);
            enabled = false;
        }
        else
        {
            defeatedEntities[entity] = true;
            bool victory = true;
            foreach(bool current in defeatedEntities.Values)
            {
                victory = victory && current;
            }
            if (victory && enabled)
            {
                GameOverUI.SetActive(true);
                VictoryUI.SetActive(true);
                enabled = false;
            }
        }
    }

}
