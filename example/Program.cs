// The start program: it does the host's part. It builds the scenes (Scenes.cs), runs the frames,
// feeds the mouse and keyboard from the commands typed on standard input and prints the screen.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public static class Program
{
    /// <summary>
    /// Draws the screen after the menu's first frame, then runs each input line as a command and
    /// redraws. The loop stops at the end of input, at a line "quit", or once Engine.quit is set. A
    /// failing command, such as one missing its numbers, prints its message and the loop goes on.
    /// </summary>
    public static void Main()
    {
        Start("Menu");
        Console.Write(Show());
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("cannot run '" + line + "': " + e.Message);
            }
            Console.Write(Show());
        }
    }

    // Opens a scene and runs its first frame.
    public static void Start(string scene)
    {
        // Register must fill Engine.scenes before Load looks the name up; an unregistered name
        // makes that lookup throw.
        Scenes.Register();
        Engine.Load(scene);
        // This frame runs every Start and the first Update, so the first screen shows the scene
        // already playing.
        Engine.Frame();
    }

    public static void Run(string line)
    {
        // Runs of spaces are dropped, so "  wait   2" gives two words; a command with too few
        // words throws an index error that Main reports.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        switch (words[0])
        {
            case "wait":
                // With the fixed step of 1/32 second, "wait 1" runs 32 frames, and "wait 0.01"
                // rounds to none.
                Engine.Run(Number(words[1]));
                break;
            case "click":
            case "rclick":
                // Press in one frame and release in the next at the same point, so Engine finds
                // the same object under the mouse both times; it sends OnMouseUp only for button
                // 0.
                int button = words[0] == "click" ? 0 : 1;
                Mouse(Point(words, 1), button, -1);
                Mouse(Point(words, 1), -1, button);
                break;
            case "drag":
                // Press at the first point (words 1 and 2), move to the second (words 3 and 4) in
                // a frame with no button change, then release there, as in "drag 10 20 300 400".
                Mouse(Point(words, 1), 0, -1);
                Mouse(Point(words, 3), -1, -1);
                Mouse(Point(words, 3), -1, 0);
                break;
            case "key":
                // The key is named as in the enum, as "key Escape"; Frame clears it at its end, so
                // it counts for that one frame.
                Input.keyUp = (KeyCode)Enum.Parse(typeof(KeyCode), words[1]);
                Engine.Frame();
                break;
            case "axis":
                // The axis name is every word between the command and the last word, which is the
                // value: "axis Mouse ScrollWheel 0.5" sets "Mouse ScrollWheel" to 0.5. No frame
                // runs here.
                Input.axes[string.Join(" ", words, 1, words.Length - 2)] = Number(words[words.Length - 1]);
                break;
            case "press":
                Button press = Control(words).GetComponent<Button>();
                // Skips the mouse and calls the method named on the button directly; GetMethod
                // with a name alone finds only public methods, and Invoke passes no arguments.
                press.target.GetType().GetMethod(press.method).Invoke(press.target, null);
                Engine.Frame();
                break;
            case "hover":
                Control(words).GetComponent<EventTrigger>().OnPointerEnter(new PointerEventData());
                Engine.Frame();
                break;
            case "unhover":
                Control(words).GetComponent<EventTrigger>().OnPointerExit(new PointerEventData());
                Engine.Frame();
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }

    // The screen: the scene and time, the bases, the units of each side, the countdown, the hint,
    // the camera and the end screens that show.
    public static string Show()
    {
        StringBuilder screen = new StringBuilder();
        screen.AppendLine(Engine.activeScene + "  time " + Number(Time.time));
        GameObject countdown = GameObject.Find("Countdown");
        if (countdown != null)
        {
            screen.AppendLine("countdown " + countdown.GetComponent<Text>().text);
        }
        foreach (Furniture building in Engine.Components(typeof(Furniture)))
        {
            FurnitureUI panel = Panel(building.gameObject);
            screen.Append("base " + building.gameObject.name + "  " + building.owner);
            if (panel != null)
            {
                RectTransform place = (RectTransform)panel.transform;
                screen.Append("  troops " + panel.label.text + "  health " + panel.furnitureHealth.value + "  at " + Point(place.anchoredPosition.x, place.anchoredPosition.y) + (panel.selectedUI.activeSelf ? "  selected" : ""));
            }
            else
            {
                screen.Append("  troops " + building.troops + "  durability " + building.durability);
            }
            screen.AppendLine();
        }
        Identity side;
        // Walks the enum from Player to AI3 and leaves out None.
        for (side = Identity.Player; side <= Identity.AI3; side++)
        {
            int count = 0, selected = 0;
            string places = "";
            foreach (RTSUnit unit in Engine.Components(typeof(RTSUnit)))
            {
                if (unit.owner == side)
                {
                    count++;
                    selected += unit.selected ? 1 : 0;
                    // Viewport coordinates times the screen size give pixel points. Only the
                    // player's units get them, and they can be typed back into click or drag.
                    Vector3 view = Camera.main.WorldToViewportPoint(unit.transform.position);
                    places += side == Identity.Player ? " " + Point(view.x * Screen.width, view.y * Screen.height) : "";
                }
            }
            if (count > 0)
            {
                screen.AppendLine("units " + side + " " + count + " (" + selected + " selected)" + places);
            }
        }
        GameObject hint = GameObject.Find("HintText");
        if (hint != null && !string.IsNullOrEmpty(hint.GetComponent<Text>().text))
        {
            screen.AppendLine("hint " + hint.GetComponent<Text>().text);
        }
        Vector3 eye = Camera.main.transform.position;
        screen.AppendLine("camera (" + Number(eye.x) + ", " + Number(eye.y) + ", " + Number(eye.z) + ")");
        // Each level hides these at its start; an end screen is printed once Find returns it.
        foreach (string end in new string[] { "GameOverUI", "VictoryUI", "LoseUI" })
        {
            if (GameObject.Find(end) != null)
            {
                screen.AppendLine(end);
            }
        }
        return screen.ToString();
    }

    // The panel that follows a base.
    public static FurnitureUI Panel(GameObject building)
    {
        // The first FurnitureUI on an active object whose owner is that base; List.Find gives null
        // when there is none.
        return (FurnitureUI)Engine.Components(typeof(FurnitureUI)).Find(delegate (Component panel) { return ((FurnitureUI)panel).owner == building; });
    }

    // NAME, or NAME BASE for the control of that name on the panel of that base.
    static GameObject Control(string[] words)
    {
        if (words.Length > 2)
        {
            // "press New West" finds the child named New on the panel that follows West.
            return Panel(GameObject.Find(words[2])).transform.FindChild(words[1]).gameObject;
        }
        return GameObject.Find(words[1]);
    }

    // A frame with the mouse at a point, a button pressed or released (-1 for none).
    static void Mouse(Vector3 at, int down, int up)
    {
        // Frame sets both buttons back to -1 at its end, so each call is one frame of input.
        Input.mousePosition = at;
        Input.buttonDown = down;
        Input.buttonUp = up;
        Engine.Frame();
    }

    static Vector3 Point(string[] words, int at)
    {
        return new Vector3(Number(words[at]), Number(words[at + 1]), 0);
    }

    static string Point(float x, float y)
    {
        // Math.Round rounds halves to even: 12.5 prints as 12 and 3.5 as 4.
        return "(" + Math.Round(x) + "," + Math.Round(y) + ")";
    }

    static float Number(string text)
    {
        // The invariant culture reads "0.5" the same way in every locale.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    static string Number(float value)
    {
        // Gives up to two decimals with trailing zeros dropped: 2 gives "2", 0.5 gives "0.5" and
        // 1.03125 gives "1.03".
        return value.ToString("0.##", CultureInfo.InvariantCulture);
    }
}
