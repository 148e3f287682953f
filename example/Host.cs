// The console host: plays the engine's part for the scripts in src/. It builds each scene's
// objects, runs frames through stubs/UnityEngine and turns typed lines into button clicks.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Keeps no scene state of its own: the objects live in the engine's static lists, so Start must
/// run before Click or Print find anything, and a second Start throws away everything the first one
/// built.
/// </summary>
public static class Host
{
    /// <summary>
    /// Every frame the host runs advances game time by this much, so a typed line costs one 0.1 s
    /// frame and "wait 2" runs 20 frames.
    /// </summary>
    public const float FrameLength = 0.1f;
    // The colours the scenes set on the scripts; placeholders for the art.
    private static readonly Color Gold = new Color(1f, 0.8f, 0f), Grey = new Color(0.5f, 0.5f, 0.5f), Blue = new Color(0.2f, 0.4f, 1f);

    public static void Main(string[] args)
    {
        bool quit = false;
        // Application.Quit raises quitting, which sets this flag, so the loop below stops before
        // reading another line.
        Application.quitting += () => quit = true;
        // A first argument that is not an integer makes int.Parse throw before anything is built.
        Start(args.Length > 0 ? int.Parse(args[0]) : 0);
        Print();
        string line;
        // Stops at end of input, where ReadLine gives null, or after a quit.
        while (!quit && (line = Console.ReadLine()) != null)
        {
            // A bad line only prints the error. Script exceptions arrive unwrapped, so their own
            // type name is shown.
            try
            {
                Click(line.Trim());
            }
            catch (Exception e)
            {
                Console.WriteLine(e.GetType().Name + ": " + e.Message);
            }
            // After a quit no further frame runs and nothing is printed.
            if (!quit)
            {
                // One frame after each line lets a scene loaded by the click run its Awake and
                // Start before the printout.
                Engine.Frame(FrameLength);
                Print();
            }
        }
    }

    // As the game starts: a fresh run opens the menu, scene 0, then the scene asked for.
    public static void Start(int scene)
    {
        // Reset also removes objects kept by DontDestroyOnLoad, so a second Start begins as empty
        // as the first.
        Engine.Reset();
        AdManager.Instance = null; // statics start empty in a fresh run
        // Must be set before the first LoadScene, which calls it to create the objects.
        Engine.SceneBuilder = Build;
        SceneManager.LoadScene(0);
        // This frame runs the menu's Awake and Start. Anything they mark with DontDestroyOnLoad
        // survives the second load below, while the rest of the menu is removed.
        Engine.Frame(FrameLength);
        if (scene != 0)
        {
            SceneManager.LoadScene(scene);
            Engine.Frame(FrameLength);
        }
    }

    // "Name [argument]" calls the public method Name of a script in the scene; "wait S" runs S seconds.
    private static void Click(string line)
    {
        // At most two parts, so the argument may hold spaces: "Operator btn add" gives the method
        // Operator and the argument "btn add".
        var words = line.Split(' ', 2);
        string argument = words.Length > 1 ? words[1] : "";
        if (words[0] == "wait")
        {
            // Seconds become a whole number of frames: "wait 2" runs 20 frames, and "wait 0.04"
            // rounds 0.4 to 0 and runs none. The invariant culture makes "." the decimal mark, and
            // a non-number throws into Main's catch.
            for (int i = (int)Math.Round(float.Parse(argument, CultureInfo.InvariantCulture) / FrameLength); i > 0; i--)
            {
                Engine.Frame(FrameLength);
            }
            return;
        }
        // Objects are searched in creation order and their scripts in the order added, so the
        // first script that declares the name wins.
        foreach (var obj in Engine.Objects)
        {
            foreach (var script in obj.GetComponents<MonoBehaviour>())
            {
                // DeclaredOnly skips members inherited from the engine base classes, so only a
                // script's own methods can be clicked.
                var method = script.GetType().GetMethod(words[0], BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (method != null)
                {
                    var parameters = method.GetParameters();
                    // Only the first parameter is ever filled: an int parameter gets the parsed
                    // argument, any other type gets the raw string. A method without parameters
                    // ignores the argument.
                    object[] values = parameters.Length == 0 ? null
                        : new object[] { parameters[0].ParameterType == typeof(int) ? int.Parse(argument) : argument };
                    method.Invoke(script, BindingFlags.DoNotWrapExceptions, null, values, null);
                    // Returns at once: the call may have loaded a scene and changed the list being
                    // enumerated.
                    return;
                }
            }
        }
        Console.WriteLine("No script in this scene has " + words[0]);
    }

    private static void Print()
    {
        // Only roots start a branch; each child is printed under its parent by the recursive
        // overload.
        foreach (var obj in Engine.Objects)
        {
            if (obj.transform.parent == null)
            {
                Print(obj, "");
            }
        }
        Console.WriteLine();
    }

    private static void Print(GameObject obj, string indent)
    {
        // An inactive object is left out together with its whole subtree.
        if (!obj.activeSelf)
        {
            return;
        }
        string line = indent + obj.name;
        var text = obj.GetComponent<Text>();
        if (text != null)
        {
            line += " \"" + text.text + "\"";
        }
        var button = obj.GetComponent<Button>();
        if (button != null)
        {
            // Names the button's image colour through Name, e.g. the default white prints as
            // "[white]".
            line += " [" + Name(button.image.color) + "]";
        }
        // Struct equality compares x, y and z, so only objects moved away from the origin show a
        // position.
        if (!obj.transform.position.Equals(Vector3.zero))
        {
            line += " at " + obj.transform.position;
        }
        Console.WriteLine(line);
        for (int i = 0; i < obj.transform.childCount; i++)
        {
            Print(obj.transform.GetChild(i).gameObject, indent + "  ");
        }
    }

    /// <summary>
    /// Looks a colour up by exact equality in a table whose two arrays share indexes, e.g. (0.5,
    /// 0.5, 0.5, 1) is index 6, "grey". A colour off by any fraction prints "other".
    /// </summary>
    private static string Name(Color color)
    {
        string[] names = { "white", "red", "green", "cyan", "magenta", "gold", "grey", "blue" };
        Color[] colors = { Color.white, Color.red, Color.green, Color.cyan, Color.magenta, Gold, Grey, Blue };
        int i = Array.IndexOf(colors, color);
        return i < 0 ? "other" : names[i];
    }

    // Builds scene n with the objects its script finds by name and those its public fields take.
    public static void Build(int scene)
    {
        var prefabs = Make("Prefabs");
        // Scripts under an inactive holder never get Awake, Start or Update, since the engine runs
        // only objects active in the hierarchy. Only clones placed at the root run.
        prefabs.SetActive(false);
        if (scene == 0 || scene == 4)
        {
            // The menu scenes hold the AdManager; its Awake runs before the menu's Start.
            Make("AdManager").AddComponent<AdManager>();
            MakeText("txt_HighScore");
            var window = Make("SettingWindow");
            var panel = Make("SettingPanel", window);
            // Both window and panel begin inactive, so the window's script does not start until
            // the window is switched on.
            panel.SetActive(false);
            window.AddComponent<ActivateOnEnable>().EasyTweenStart = panel.AddComponent<EasyTween>();
            window.SetActive(false);
            var click = Sound("MenuClickSound", prefabs);
            if (scene == 4)
            {
                // The newer menu gets only the window and the click sound: no level buttons and no
                // Tick.
                var newMenu = Make("MainMenu").AddComponent<NewMainMenuManager>();
                newMenu.SettingWindow = window;
                newMenu.MenuClickSound = click;
                return;
            }
            var menu = Make("MainMenu").AddComponent<MainMenuManager>();
            menu.SettingWindow = window;
            menu.MenuClickSound = click;
            // The buttons sit at y 300, 200 and 100 so the Tick's y shows which level is picked;
            // the tests compare the two.
            menu.E = MakeButton("btn Easy", 300);
            menu.M = MakeButton("btn Medium", 200);
            menu.H = MakeButton("btn Hard", 100);
            menu.Tick = Make("Tick");
            // Only the Tick's y changes with the level, so this x stays put.
            menu.Tick.transform.position = new Vector3(-150, 0, 0);
            menu.DifficultyLevelColor = Gold;
            menu.NotSelectedColor = Grey;
        }
        else if (scene == 1)
        {
            var game = Make("GameManager").AddComponent<GameManagerC>();
            game.btns = Board();
            game.TA = MakeText("txt_Answer");
            game.gameOver = Make("GameOver");
            // The order of these five children matters: the tests read the final score as child 4,
            // which is txt_FinalScore.
            MakeText("txt_GameOver", game.gameOver, "Game Over");
            Make("btn Menu", game.gameOver);
            Make("btn NewGame", game.gameOver);
            Make("Background", game.gameOver);
            MakeText("txt_FinalScore", game.gameOver);
            game.areYouSure = Make("AreYouSure");
            MakeText("txt_Sure", game.areYouSure, "Back to the menu?");
            game.TimerDefaultColor = Blue;
            game.CorrectAnswerSound = Sound("CorrectAnswerSound", prefabs);
            game.NumberClickSound = Sound("NumberClickSound", prefabs);
            game.WrongAnswerSound = Sound("WrongAnswerSound", prefabs);
            game.NewGameStart = Sound("NewGameStart", prefabs);
            game.TimeOut = Sound("TimeOut", prefabs);
            game.MenuClickSound = Sound("MenuClickSound", prefabs);
            game.ResetSound = Sound("ResetSound", prefabs);
        }
        else if (scene == 2)
        {
            var pager = Make("HowToPlay").AddComponent<HowToPlayController>();
            for (int i = 0; i < 4; i++)
            {
                // Fills the pager's four page slots in order, "Image 1" to "Image 4".
                pager.Images[i] = Make("Image " + (i + 1));
            }
            pager.MenuClickSound = Sound("MenuClickSound", prefabs);
        }
        else if (scene == 3)
        {
            var tutorial = Make("Tutorial").AddComponent<Train>();
            // The returned cells are dropped; the tutorial script gets no reference to them here.
            Board();
            tutorial.TM = new GameObject[10];
            for (int i = 0; i < 10; i++)
            {
                tutorial.TM[i] = Make("Step " + i);
            }
            // Steps 8 and 10, indexes 7 and 9, carry texts that the tutorial completes with its
            // results.
            MakeText("txt8", tutorial.TM[7], "You reached the target with ");
            MakeText("txt5.5", tutorial.TM[9], "You scored ");
            tutorial.FailedMessage = Make("FailedMessage");
            tutorial.SpecialButton = Make("SpecialButton");
            tutorial.NumberColor = Color.cyan;
            tutorial.ButtonClickSound = Sound("ButtonClickSound", prefabs);
            tutorial.CorrectAnswerSOund = Sound("CorrectAnswerSound", prefabs);
            tutorial.WrongAnswerSound = Sound("WrongAnswerSound", prefabs);
        }
    }

    // The 16 cells "btn (i)" with their texts "Text i", the operators, the clock and the score.
    private static Button[] Board()
    {
        var cells = new Button[16];
        for (int i = 0; i < 16; i++)
        {
            cells[i] = MakeButton("btn (" + i + ")", 0);
            MakeText("Text " + i, cells[i].gameObject);
        }
        foreach (var name in new[] { "btn add", "btn sub", "btn mul", "btn div" })
        {
            MakeButton(name, 0);
        }
        // The clock's text sits under btn_Time, so the clock's colour is that button's image
        // colour.
        MakeText("txt_time", MakeButton("btn_Time", 0).gameObject);
        MakeText("txt_Score");
        return cells;
    }

    private static GameObject Make(string name, GameObject parent = null)
    {
        var obj = new GameObject(name);
        // Without a parent this sets a null parent, which makes the object a root.
        obj.transform.SetParent(parent?.transform);
        return obj;
    }

    private static Text MakeText(string name, GameObject parent = null, string text = "")
    {
        var component = Make(name, parent).AddComponent<Text>();
        component.text = text;
        return component;
    }

    private static Button MakeButton(string name, float y)
    {
        var button = Make(name).AddComponent<Button>();
        button.transform.position = new Vector3(0, y, 0);
        return button;
    }

    // A sound prefab under the inactive holder: its clones play, then destroy themselves.
    private static GameObject Sound(string name, GameObject prefabs)
    {
        var sound = Make(name, prefabs);
        sound.AddComponent<TimerSoundDestroy>();
        return sound;
    }
}
