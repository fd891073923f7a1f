// The start program's scenes, built in code the way Unity would load them from scene files.
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Each builder runs while Engine.Load marks the scene as building, and Load then wakes the active
/// objects it made.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Prefabs sets these and Base reads them, so every builder calls Prefabs before its first
    /// Base.
    /// </summary>
    static GameObject troop;
    static GameObject particle;

    public static void Register()
    {
        Engine.scenes["Menu"] = Menu;
        // The names and places pair by index with the owners in Level. In Level1, West at (-16, 0,
        // -6) is the player's, East is AI1's, North is AI2's and Center is unowned.
        Engine.scenes["Level1"] = delegate { Level("Level1", new string[] { "West", "East", "North", "Center" }, new Vector3(-16, 0, -6), new Vector3(16, 0, 6), new Vector3(0, 0, 14), new Vector3(0, 0, 0)); };
        Engine.scenes["Level2"] = delegate { Level("Level2", new string[] { "South", "North", "East", "West" }, new Vector3(0, 0, -14), new Vector3(0, 0, 14), new Vector3(18, 0, 0), new Vector3(-18, 0, 0)); };
    }

    // The Play and Exit buttons over a battle of AI1 against AI2, with a disabled MainController.
    static void Menu()
    {
        // While it is disabled, Engine's frames give it no Start or Update, though Load still
        // sends it Awake. The menu's AIs get no controller.
        new GameObject("MainController", typeof(MainController)).GetComponent<MainController>().enabled = false;
        View();
        Prefabs();
        // Play is a box with a collider, so a click at its screen point can reach the
        // MenuButtonLoad through OnMouseUp.
        LoadLevel(Box("Play", new Vector3(0, 2, 3), new Vector3(6, 1, 2)));
        Box("Exit", new Vector3(0, 2, -3), new Vector3(6, 1, 2), typeof(MenuButtonExit));
        Base("West", Identity.AI1, 13, new Vector3(-16, 0, 0), null);
        Base("East", Identity.AI2, 13, new Vector3(16, 0, 0), null);
        AI(Identity.AI1, null);
        AI(Identity.AI2, null);
    }

    // Bases of Player, AI1, AI2 and none at the places given, in that order. The AI sides start
    // stronger, so that they turn on the player's base once they have taken the unowned one.
    static void Level(string scene, string[] names, params Vector3[] places)
    {
        MainController main = new GameObject("MainController", typeof(MainController)).GetComponent<MainController>();
        RTSCamera view = View().AddComponent<RTSCamera>();
        view.movementSpeed = 10;
        view.zoomSpeed = 40;
        view.lowLimit = new Vector3(-20, 10, -20);
        view.highLimit = new Vector3(20, 30, 20);
        // The box is 200 by 1 by 200 and centred half a unit down, so its top lies at y 0, the
        // height the bases are placed at.
        Box("Ground", new Vector3(0, -0.5f, 0), new Vector3(200, 1, 200)).tag = "Ground";
        new GameObject("EventSystem", typeof(EventSystem));
        main.audioSource = new GameObject("Audio", typeof(AudioSource)).GetComponent<AudioSource>();
        main.walkSound = new AudioClip();
        main.walkSound.name = "walk";

        GameObject canvas = new GameObject("UICanvas", typeof(RectTransform), typeof(Canvas));
        ((RectTransform)canvas.transform).rect = new Rect(0, 0, Screen.width, Screen.height);
        UI("FurnitureUIParent", canvas);
        UI("HintText", canvas, typeof(Text), typeof(HintText));
        // The end screens are built active and get their buttons; they are hidden below, once they
        // are wired.
        main.GameOverUI = UI("GameOverUI", canvas);
        main.VictoryUI = UI("VictoryUI", canvas);
        main.LoseUI = UI("LoseUI", canvas);
        ComponentLoadScene toMenu = UI("Menu", main.GameOverUI, typeof(ComponentLoadScene)).GetComponent<ComponentLoadScene>();
        toMenu.Scene = "Menu";
        Wire(toMenu, "LoadScene", "Back to the menu");
        // Next gets the same random level loader as the menu's Play box, and its button calls that
        // loader's OnMouseUp, the message a click sends.
        Wire(LoadLevel(UI("Next", main.VictoryUI)), "OnMouseUp", "On to the next level");
        ComponentLoadScene retry = UI("Retry", main.LoseUI, typeof(ComponentLoadScene)).GetComponent<ComponentLoadScene>();
        // Retry reloads the level being built.
        retry.Scene = scene;
        retry.preload = true;
        Wire(retry, "LoadScene", "Play this level again");
        main.GameOverUI.SetActive(false);
        main.VictoryUI.SetActive(false);
        main.LoseUI.SetActive(false);

        main.CountdownUIPrefab = new GameObject("Countdown", typeof(RectTransform), typeof(Text));
        main.CountdownUIPrefab.GetComponent<Text>().text = "3";
        // Once MakePrefab takes it out of the scene, the countdown is no longer among the scene's
        // objects and does not show by itself.
        Engine.MakePrefab(main.CountdownUIPrefab);
        Prefabs();
        GameObject panel = new GameObject("Panel", typeof(RectTransform), typeof(FurnitureUI));
        FurnitureUI ui = panel.GetComponent<FurnitureUI>();
        ui.label = UI("Label", panel, typeof(Text)).GetComponent<Text>();
        ui.furnitureHealth = UI("Health", panel, typeof(Slider)).GetComponent<Slider>();
        // The fill image sits under the slider as its child.
        ui.furnitureHealth.fillRect = (RectTransform)UI("Fill", ui.furnitureHealth.gameObject, typeof(RectTransform), typeof(Image)).transform;
        ui.selectedUI = UI("Selected", panel);
        ui.selectedUI.SetActive(false);
        Wire(UI("New", panel, typeof(Button)).GetComponent<Button>(), ui, "NewUnitButtonClicked", "Queue new troops");
        Wire(UI("Move", panel, typeof(Button)).GetComponent<Button>(), ui, "AttackButtonClicked", "Send out 5 troops");
        // The panel's fields point at its own children; when Engine clones it, those references
        // are moved to the copy's children.
        Engine.MakePrefab(panel);

        Identity[] owners = { Identity.Player, Identity.AI1, Identity.AI2, Identity.None };
        // The player and the unowned base start with 10 troops, AI1 and AI2 with 13.
        int[] troops = { 10, 13, 13, 10 };
        int i;
        for (i = 0; i < owners.Length; i++)
        {
            Base(names[i], owners[i], troops[i], places[i], panel);
        }
        // Makes four controllers, Player to AI3, each with the MainController; only the player's
        // is marked isPlayer, and AI3 has no base in either level.
        for (i = (int)Identity.Player; i <= (int)Identity.AI3; i++)
        {
            AI((Identity)i, main);
        }
    }

    static GameObject View()
    {
        GameObject view = new GameObject("Main Camera", typeof(Camera));
        view.tag = "MainCamera";
        view.transform.position = new Vector3(0, 20, 0);
        // The camera sits 20 up and is turned 60 degrees about x.
        view.transform.rotation = Quaternion.Euler(60, 0, 0);
        return view;
    }

    static void Prefabs()
    {
        // The troop prefab has the RTSUnit tag, a speed of 4 and a child Body with a Renderer;
        // MakePrefab takes that child out of the scene as well.
        troop = new GameObject("Troop", typeof(RTSUnit), typeof(BoxCollider));
        troop.tag = "RTSUnit";
        troop.GetComponent<RTSUnit>().speed = 4;
        new GameObject("Body", typeof(Renderer)).transform.SetParent(troop.transform);
        Engine.MakePrefab(troop);
        particle = new GameObject("Particle", typeof(DestroyOnDelay));
        particle.GetComponent<DestroyOnDelay>().delay = 2;
        Engine.MakePrefab(particle);
    }

    static GameObject Box(string name, Vector3 place, Vector3 size, params Type[] types)
    {
        GameObject box = new GameObject(name, types);
        box.transform.position = place;
        // Every box gets a collider of the given size on top of the listed components.
        box.AddComponent<BoxCollider>().size = size;
        return box;
    }

    static void Base(string name, Identity owner, int troops, Vector3 place, GameObject panel)
    {
        // Each base is a 3 by 2 by 3 box with a maximum durability of 60 and the current scene's
        // prefabs; the menu passes no panel.
        Furniture furniture = Box(name, place, new Vector3(3, 2, 3), typeof(Furniture)).GetComponent<Furniture>();
        furniture.owner = owner;
        furniture.maxDurability = 60;
        furniture.troops = troops;
        furniture.FurnitureUIPrefab = panel;
        furniture.troopPrefab = troop;
        furniture.destroyParticlePrefab = particle;
    }

    static void AI(Identity identity, MainController controller)
    {
        // The object is named after the side, as "AI AI1".
        AIController ai = new GameObject("AI " + identity, typeof(AIController)).GetComponent<AIController>();
        ai.identity = identity;
        ai.isPlayer = identity == Identity.Player;
        ai.controller = controller;
    }

    // Loads Level1 or Level2 at random, never the open one.
    static MenuButtonLoad LoadLevel(GameObject button)
    {
        MenuButtonLoad load = button.AddComponent<MenuButtonLoad>();
        load.scene = "Level";
        load.randomize = true;
        load.maxRandom = 2;
        return load;
    }

    static GameObject UI(string name, GameObject parent, params Type[] types)
    {
        GameObject ui = new GameObject(name, types);
        ui.transform.SetParent(parent.transform);
        return ui;
    }

    // A button on the target's object that calls method on it.
    static void Wire(Component target, string method, string hint)
    {
        Wire(target.gameObject.AddComponent<Button>(), target, method, hint);
    }

    static void Wire(Button button, Component target, string method, string hint)
    {
        // Program's press command calls this method by name on the target, so it has to be public
        // and take no arguments.
        button.target = target;
        button.method = method;
        button.gameObject.AddComponent<HintOnHover>().hint = hint;
    }
}
