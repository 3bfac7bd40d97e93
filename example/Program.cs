// The host's part of the game, in place of Unity's player: builds the scenes as the editor's
// scene files would, runs the frames, turns typed lines into clicks and key presses, and prints
// the board as a plain stand-in for the renderer.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Console lines are read on a background thread into a queue, so frames keep running while
    /// nothing is typed. At most one command is taken per frame. The loop ends when input closes or
    /// a command returns false; the reader thread is background, so it does not keep the process
    /// alive.
    /// </summary>
    public static void Main()
    {
        Install();
        Engine.Load(0);
        Console.WriteLine("Type space to start (README.md lists the commands).");
        BlockingCollection<string> typed = new BlockingCollection<string>();
        new Thread(() =>
        {
            for (string line; (line = Console.ReadLine()) != null;) typed.Add(line);
            // Marking the queue complete makes IsCompleted true once the last line is taken, which
            // ends the loop.
            typed.CompleteAdding();
        }) { IsBackground = true }.Start();
        string shown = "";
        while (!typed.IsCompleted)
        {
            if (typed.TryTake(out string line))
            {
                // A failing command, such as "tiles" with no number or "click" with a non-numeric
                // coordinate, is printed and the game goes on.
                try { if (!Command(line)) return; }
                catch (Exception e) { Console.WriteLine(e.Message); }
            }
            Engine.Frame();
            string view = Render();
            // The view is printed only when it differs from the last one, so an unchanged board is
            // not repeated every frame.
            if (view != shown) Console.Write(shown = view);
            // Each frame advances game time by deltaTime, so sleeping that long keeps play near
            // real time: 1/30 s gives 33 ms.
            Thread.Sleep((int)(Time.deltaTime * 1000));
        }
    }

    public static void Install()
    {
        // The array index is the build index: 0 the splash screen, 1 the menu, 2 the game. Main
        // and the tests load 0 first, and "create" calls ChangeScene(2).
        Engine.Scenes = new Action[] { Splash, Menu, Game };
    }

    /// <summary>Turns a typed line into the input or the button click it stands for; false on
    /// quit.</summary>
    public static bool Command(string line)
    {
        // An empty or blank line gives no words, so no case matches and the line just costs one
        // frame.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        GameObject found = GameObject.Find("ClickManager");
        // menu is null outside the menu scene. The lambdas below use it only through Press, whose
        // buttons exist only in that scene; "tiles" checks it directly.
        ClickManager menu = found == null ? null : found.GetComponent<ClickManager>();
        switch (words.FirstOrDefault())
        {
            case "quit": return false;
            // The key stays held only until the end of the next frame, when Input is cleared.
            case "space": Input.PressKey(KeyCode.Space); break;
            case "local": Press("LocalButton", () => { menu.SetMulti(false); menu.ActivarBotonJugador(); }); break;
            case "multi":
                Press("MultiButton", () =>
                {
                    // The address is the second word; "multi" alone leaves the field empty.
                    menu.inputText.text = words.Length > 1 ? words[1] : "";
                    menu.SetMulti(true);
                    menu.ActivarBotonJugador();
                });
                break;
            case "prey": Press("P1Button", () => menu.SetPlayerLevel()); break;
            case "hunter": Press("P2Button", () => menu.SetHunterLevel()); break;
            case "tiles":
                if (menu != null)
                {
                    menu.SetTiles(words[1]);
                    menu.ActivarBotonCreate();
                }
                break;
            case "create": Press("CreateButton", () => menu.ChangeScene(2)); break;
            // The invariant culture makes "5.45" parse the same in every locale. The stub camera
            // turns screen (x, y) into a ray straight down at world (x, z).
            case "click": Input.Click(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture)); break;
            case "menu":
                found = GameObject.Find("GameController");
                GameController game = found == null ? null : found.GetComponent<GameController>();
                // "menu" is ignored unless a win panel is showing, so it only works once a game is
                // over.
                if (game != null && (game.player1Win.activeSelf || game.player2Win.activeSelf)) game.ChangeScene(1);
                break;
        }
        return true;
    }

    /// <summary>A button's click runs only while the button is there and interactable.</summary>
    static void Press(string button, Action click)
    {
        GameObject found = GameObject.Find(button);
        // Find returns only active objects, so a deactivated button cannot be pressed. Each name
        // passed here has a Button from Menu.
        if (found != null && found.GetComponent<Button>().IsInteractable()) click();
    }

    /// <summary>The board a row a line (P prey-held, H hunter-held, . free) with the x and y to
    /// click, the trap items, then the texts that show.</summary>
    public static string Render()
    {
        StringBuilder view = new StringBuilder();
        // The board size comes from the map script's static, which the game sets.
        int n = MapGenerateScript.casillas;
        // The board is printed only once cell 1_1 exists, that is, after the game scene has built
        // it.
        if (GameObject.Find("Casilla_1_1") != null)
        {
            view.Append("\nx:  ");
            // The header numbers are the x to click, and the row labels, top row first, are the y.
            // Cell 3_5 sits at world x 4, z 3, so "click 4 3" hits it.
            for (int x = 0; x < n; x++) view.AppendFormat("{0,3}", x);
            for (int row = n; row >= 1; row--)
            {
                view.AppendFormat("\ny{0,2}:", row);
                for (int column = 1; column <= n; column++)
                {
                    GameObject cell = GameObject.Find("Casilla_" + row + "_" + column);
                    // The cell state's integer value indexes ".PH", so state 2 prints H. A missing
                    // cell prints blank.
                    view.AppendFormat("{0,3}", cell == null ? ' ' : ".PH"[(int)cell.GetComponent<CellState>().state]);
                }
            }
            view.Append('\n');
        }
        // Objects are visited in creation order, and only active ones are shown. A hidden win
        // panel's text therefore appears only once the panel is activated.
        foreach (GameObject o in Engine.Objects.Where(o => o.activeSelf))
        {
            if (o.CompareTag("Items"))
                view.AppendFormat("trap item {0} at x {1} y {2}{3}\n", o.name, o.transform.position.x, o.transform.position.z, o.GetComponent<Light>().enabled ? " (selected)" : "");
            Text text = o.GetComponent<Text>();
            if (text != null)
                view.AppendFormat("{0}: {1}\n", o.name, text.text);
        }
        return view.ToString();
    }

    static void Splash()
    {
        new GameObject("SplashScreen").AddComponent<SplashScreenScript>();
    }

    static void Menu()
    {
        foreach (string name in new[] { "LocalButton", "MultiButton", "P1Button", "P2Button", "CreateButton" })
            new GameObject(name).AddComponent<Button>().interactable = name == "LocalButton" || name == "MultiButton";
        GameObject ipText = new GameObject("IPText");
        ipText.AddComponent<IPTextScript>().iptext = ipText.AddComponent<Text>();
        GameObject menu = new GameObject("ClickManager");
        // This field receives the address typed after "multi".
        menu.AddComponent<ClickManager>().inputText = new GameObject("IPField").AddComponent<Text>();
        menu.AddComponent<CreateButtonScript>();
    }

    /// <summary>
    /// Objects are made in this order, and the next frame runs their Start methods in the same
    /// order.
    /// </summary>
    static void Game()
    {
        GameObject turnText = new GameObject("TurnText");
        turnText.AddComponent<Text>();
        TurnTextScript turnTextScript = turnText.AddComponent<TurnTextScript>();

        GameObject controller = new GameObject("GameController") { tag = "GameController" };
        turnTextScript.gameController = controller;
        GameController game = controller.AddComponent<GameController>();
        MapGenerateScript map = controller.AddComponent<MapGenerateScript>();
        // Tiles are prefabs held outside the scene, so only their clones form the board.
        map.whiteTile = Tile("WhiteTile");
        map.blackTile = Tile("BlackTile");
        TurnManager turns = controller.AddComponent<TurnManager>();
        // Both cameras are tagged MainCamera. Camera.main returns the first active one, so which
        // camera is current depends on which is active.
        turns.cam1 = Camera("Camera1");
        turns.cam2 = Camera("Camera2");
        controller.AddComponent<NetManager>();
        controller.AddComponent<PlayerRespawnController>();
        // An RPC line carries the sender's object name, so the peer runs it on its own object
        // named GameController.
        controller.AddComponent<NetworkView>();

        game.audio = new GameObject("Music");
        game.audio.AddComponent<AudioController>();
        foreach (float length in new[] { 30f, 30f, 10f, 10f, 10f })
            game.audio.AddComponent<AudioSource>().clipLength = length;
        game.player1Win = Panel("Player1Win", "The prey wins");
        game.player2Win = Panel("Player2Win", "The hunter wins");

        GameObject units = new GameObject("UnitController") { tag = "UnitController" };
        UnitController unitController = units.AddComponent<UnitController>();
        unitController.gameController = controller;
        unitController.tramp = Engine.Prefab("Tramp");
        unitController.tramp.AddComponent<ItemController>();
        unitController.tramp.AddComponent<Collider>();

        foreach (string name in new[] { "Player", "Player2", "Hunter", "Hunter2", "Hunter3", "Hunter4" })
        {
            // Two prey tagged Player and four hunters tagged Hunter. The names are what Find and
            // the tests look up.
            GameObject piece = new GameObject(name) { tag = name.StartsWith("Player") ? "Player" : "Hunter" };
            piece.AddComponent<PlayerController>();
            piece.AddComponent<Animator>();
            piece.AddComponent<AudioSource>().clipLength = 0.5f;
            piece.AddComponent<AudioSource>().clipLength = 0.5f;
            // A piece's box is 0.8 wide and 2 high. With equal centres its top is above a tile's
            // 0.1, so a click on an occupied cell hits the piece. A piece at x 6 spans 5.6 to 6.4,
            // so a click at x 5.45 misses it.
            piece.AddComponent<Collider>().size = new Vector3(0.8f, 2, 0.8f);
            piece.AddComponent<Animation>();
            piece.AddComponent<AnimationController>();
        }

        GameObject item = Engine.Prefab("Trap");
        item.tag = "Items";
        item.AddComponent<Light>().enabled = false;
        // luz points at its own object. Instantiate redirects such fields to the copy, so each
        // clone's luz is that clone.
        item.AddComponent<TrampLight>().luz = item;
        item.AddComponent<Collider>();
        game.Items = new[] { item };
    }

    static GameObject Tile(string name)
    {
        GameObject tile = Engine.Prefab(name);
        tile.AddComponent<CellState>();
        tile.AddComponent<Animator>();
        tile.AddComponent<Collider>().size = new Vector3(1, 0.2f, 1);
        return tile;
    }

    static Camera Camera(string name)
    {
        return new GameObject(name) { tag = "MainCamera" }.AddComponent<Camera>();
    }

    static GameObject Panel(string name, string text)
    {
        GameObject panel = new GameObject(name);
        panel.AddComponent<Text>().text = text;
        // The panel starts hidden, so neither Find nor Render sees it until the game activates it.
        panel.SetActive(false);
        return panel;
    }
}
