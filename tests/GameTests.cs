/*
 * Each test drives the example's scenes in-process through Program.Command and Engine.Frame, then
 * checks scene objects, cell states, the saved XML and the captured console. The constructor
 * resets the statics that persist between tests and starts from the splash scene. Parallel runs
 * are disabled because the engine, the console and these statics are shared. The network test also
 * starts a second copy of the example as a child process and reads its printed board.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test types the example's commands into its scenes, as a player would.</summary>
public class GameTests
{
    /// <summary>
    /// Console output is captured here. Tests search it for logged exceptions and for network
    /// messages.
    /// </summary>
    readonly StringWriter log = new StringWriter();

    public GameTests()
    {
        // Each test saves file.xml to a fresh folder, so no settings leak from an earlier test.
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        TurnManager.playerTurnCount = 0;
        GameController.playerCount = 2;
        Console.SetOut(log);
        Program.Install();
        Engine.Load(0);
    }

    static void Type(params string[] lines)
    {
        foreach (string line in lines)
        {
            Program.Command(line);
            // One frame follows each line, so held input and an end-of-frame scene load take
            // effect before the next command.
            Engine.Frame();
        }
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Frame();
    }

    /// <summary>A turn is two clicks, "x y x y": what to select, then where it goes.</summary>
    static void Turns(params string[] turns)
    {
        foreach (string[] xy in turns.Select(t => t.Split(' ')))
            Type("click " + xy[0] + " " + xy[1], "click " + xy[2] + " " + xy[3]);
    }

    static void NewGame(string role, string tiles = "tiles 8")
    {
        // "space" leaves the splash screen. The trailing empty line runs one frame after "create".
        Type("space", "local", role, tiles, "create", "");
    }

    static T Get<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
    /// <summary>
    /// Cells are named Casilla_row_column.
    /// </summary>
    static CellState.State Cell(int row, int column) { return Get<CellState>("Casilla_" + row + "_" + column).state; }
    static XElement Saved() { return XElement.Load(Path.Combine(Application.persistentDataPath, "file.xml")); }
    static GameController Game() { return Get<GameController>("GameController"); }

    [Fact]
    public void SplashOpensTheMenuWhichSavesTheChoicesAndLoadsTheGame()
    {
        Type("");
        Assert.Null(GameObject.Find("ClickManager"));
        Type("space", "");
        // Parsing throws unless IPText shows an address, and it must be IPv4.
        Assert.Equal(AddressFamily.InterNetwork, IPAddress.Parse(Get<Text>("IPText").text).AddressFamily);
        Type("local", "prey", "tiles 8", "create");
        Assert.Equal("Prey", (string)Saved().Element("PlayerRole"));
        Assert.Equal("8", (string)Saved().Element("Tiles"));
        Assert.NotNull(GameObject.Find("GameController"));
    }

    [Fact]
    public void GameBuildsTheBoardFromTheSavedSettings()
    {
        NewGame("hunter");
        // 8 tiles give an 8 by 8 board of 64 cells.
        Assert.Equal(64, Engine.Objects.Count(o => o.CompareTag("Cell")));
        // Row 3, column 5 lies at x 4, z 3: x is column minus 1 and z is the row.
        Assert.Equal(new Vector3(4, 0, 3), GameObject.Find("Casilla_3_5").transform.position);
        Assert.Equal(GameController.PlayerType.hunter, Game().player);

        Engine.Load(1);
        Type("local", "prey", "create", "");
        // With no "tiles" in this round, no board is built.
        Assert.DoesNotContain(Engine.Objects, o => o.CompareTag("Cell"));

        Engine.Load(1);
        Type("local", "tiles 8", "create", "");
        Assert.Equal(64, Engine.Objects.Count(o => o.CompareTag("Cell")));
        // With no role typed, the hunter role chosen earlier still holds.
        Assert.Equal(GameController.PlayerType.hunter, Game().player);
    }

    [Fact]
    public void SelectedPieceMovesToAFreeDiagonalAndTheTurnPasses()
    {
        NewGame("prey");
        PlayerController prey = Get<PlayerController>("Player");
        // Clicking x 3, y 2 is straight ahead of Player, not diagonal, so the piece stays put and
        // the turn does not pass.
        Turns("3 1 3 2");
        Assert.Equal((1, 4), (prey.posX, prey.posY));
        Assert.Equal(0, TurnManager.playerTurnCount);

        // x 2, y 2 is row 2, column 3, a free diagonal; the cells change at once.
        Type("click 2 2");
        Assert.Equal((2, 3), (prey.posX, prey.posY));
        Assert.Equal((CellState.State.libre, CellState.State.cerrado_aliado), (Cell(1, 4), Cell(2, 3)));
        // The piece then glides over these frames, and only on arrival does the turn and the
        // camera change.
        Frames(31);
        Assert.Equal((2f, 2f), (prey.transform.position.x, prey.transform.position.z));
        Assert.Equal(1, TurnManager.playerTurnCount);
        Assert.Equal("Camera2", Camera.main.name);
        Assert.Equal("Player 2 Moves", Get<Text>("TurnText").text);
    }

    [Fact]
    public void PreyClosedInIsTakenOutComesBackAndTheHunterWinsWhenBothAreOut()
    {
        NewGame("prey");
        AudioSource[] music = Get<AudioController>("Music").sound;
        // Player2 goes to the corner 1_8, and a trap closes its one diagonal.
        Turns("5 1 6 2", "0 8 1 7", "6 2 7 1", "1 -1 6 2");
        Type("");
        Assert.Null(GameObject.Find("Player2"));
        Assert.Equal(CellState.State.libre, Cell(1, 8));
        // Losing a prey starts one of the short tracks and stops both main ones.
        Assert.Contains(music.Skip(2), track => track.isPlaying);
        Assert.DoesNotContain(music.Take(2), track => track.isPlaying);

        Turns("3 1 2 2", "1 7 2 6", "2 2 3 1", "1 -1 4 2");
        Type("");
        Assert.NotNull(GameObject.Find("Player2"));
        // The prey is back on cell 1_8.
        Assert.Equal(CellState.State.cerrado_aliado, Cell(1, 8));

        Turns("7 1 6 2", "1 -1 2 2", "6 2 7 1", "1 -1 6 2");
        Frames(46);
        Assert.True(Game().player2Win.activeSelf);
        Assert.False(Game().player1Win.activeSelf);

        // A second game from the menu needs both prey out again.
        Type("menu");
        NewGame("prey");
        Turns("5 1 6 2", "0 8 1 7", "6 2 7 1", "1 -1 6 2");
        Frames(46);
        // One prey out is not enough here, so the earlier game's count did not carry over.
        Assert.False(Game().player2Win.activeSelf);
    }

    [Fact]
    public void WhenOneMainTrackEndsTheOtherStarts()
    {
        NewGame("prey");
        AudioSource[] music = Get<AudioController>("Music").sound;
        Assert.True(music[0].isPlaying && !music[1].isPlaying);
        // Two frames past the 30 s main clip, about 902 frames of 1/30 s each.
        Frames((int)(music[0].clipLength / Time.deltaTime) + 2);
        Assert.True(!music[0].isPlaying && music[1].isPlaying);
    }

    [Fact]
    public void HunterLaysATrapOnAFreeCellOnlyAndItGoesAfterItsTurns()
    {
        NewGame("prey");
        Turns("5 1 6 2");
        // x 1, y -1 is where the trap item sits; clicking it selects it.
        Type("click 1 -1");
        Assert.True(Get<Light>("Trap(Clone)").enabled);
        // The trap lands on row 2, column 3, and the turn count reaches 2.
        Type("click 2 2");
        Assert.Equal(CellState.State.cerrado_enemigo, Cell(2, 3));
        Assert.Equal(new Vector3(2, 1, 2), GameObject.Find("Tramp(Clone)").transform.position);
        Assert.Equal(2, TurnManager.playerTurnCount);

        // The second trap aims at an occupied cell, so only the prey's move counts.
        Turns("6 2 7 1", "1 -1 2 2");
        Assert.Single(Engine.Objects, o => o.name == "Tramp(Clone)");
        Assert.Equal(3, TurnManager.playerTurnCount);

        // The hunter's next turn clears the trap and frees its cell.
        Turns("0 8 1 7");
        Assert.Null(GameObject.Find("Tramp(Clone)"));
        Assert.Equal(CellState.State.libre, Cell(2, 3));
    }

    [Fact]
    public void PreyOnTheLastRowAtColumnOneWinsWithNoException()
    {
        NewGame("prey");
        // The prey walks up to row 8, column 1 (x 0, y 8) while a hunter steps back and forth.
        Turns("3 1 2 2", "0 8 1 7", "2 2 1 3", "1 7 2 6", "1 3 0 4", "6 8 7 7", "0 4 1 5",
            "7 7 6 8", "1 5 0 6", "6 8 7 7", "0 6 1 7", "7 7 6 8", "1 7 0 8");
        Frames(46);
        Assert.True(Game().player1Win.activeSelf);
        // Engine.Safely logs a thrown exception's type name, which contains "Exception".
        Assert.DoesNotContain("Exception", log.ToString());

        Type("menu");
        NewGame("prey");
        // The new game starts again with Player 1 to move.
        Assert.Equal("Player 1 Moves", Get<Text>("TurnText").text);
    }

    [Fact]
    public void PreyCannotStepOntoTheOtherPreysStartingCell()
    {
        NewGame("prey");
        // The click lands on the edge of cell 1_6, beside Player2's collider.
        Turns("3 1 4 2", "0 8 1 7", "4 2 5.45 1");
        // The prey stays on row 2, column 5, where "4 2" put it.
        Assert.Equal((2, 5), (Get<PlayerController>("Player").posX, Get<PlayerController>("Player").posY));
        Assert.Equal(2, TurnManager.playerTurnCount);
    }

    [Fact]
    public void MenuSavesTheNetworkedChoiceAndTheTypedAddress()
    {
        Type("space", "multi 127.0.0.1", "hunter", "tiles 8", "create");
        Assert.Equal("127.0.0.1", (string)Saved().Element("Ip"));
        Assert.True(bool.Parse((string)Saved().Element("Multiplayer")));

        Engine.Load(1);
        Type("local", "hunter", "tiles 8", "create");
        Assert.False(bool.Parse((string)Saved().Element("Multiplayer")));

        Engine.Load(1);
        // "multi" with no address still saves a networked game.
        Type("multi", "hunter", "tiles 8", "create", "");
        Assert.True(Game().isMulti);
    }

    [Fact]
    public void NetworkedMovesReachTheOtherSideAndBothShowTheSameTurn()
    {
        Type("space", "multi localhost", "prey", "tiles 8", "create");
        // This side must be listening before the child connects.
        Until(() => log.ToString().Contains("Server Initializied"));
        ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true
        };
        // On Linux, .NET places ApplicationData under XDG_CONFIG_HOME, so the child saves its
        // file.xml elsewhere.
        start.Environment["XDG_CONFIG_HOME"] = Directory.CreateTempSubdirectory().FullName;
        StringBuilder hunterSide = new StringBuilder();
        using Process hunter = Process.Start(start);
        hunter.OutputDataReceived += (sender, e) => { lock (hunterSide) hunterSide.AppendLine(e.Data); };
        hunter.BeginOutputReadLine();
        // Only text printed after the mark counts, so an older board cannot satisfy a wait.
        Func<int, string> saidSince = mark => { lock (hunterSide) return hunterSide.ToString(mark, hunterSide.Length - mark); };
        try
        {
            // The child takes one queued line per frame.
            foreach (string line in new[] { "space", "multi localhost", "hunter", "tiles 8", "create" })
                hunter.StandardInput.WriteLine(line);
            Until(() => saidSince(0).Contains("Server Joined"));

            int mark = hunterSide.Length;
            Turns("3 1 2 2");
            Until(() => Get<Text>("TurnText").text == "Player 2 Moves"
                && saidSince(mark).Contains("y 2:  .  .  P  .  .  .  .  .") && saidSince(mark).Contains("TurnText: Player 2 Moves"));

            mark = hunterSide.Length;
            hunter.StandardInput.WriteLine("click 0 8");
            hunter.StandardInput.WriteLine("click 1 7");
            Until(() => Get<PlayerController>("Hunter").posX == 7 && Get<Text>("TurnText").text == "Player 1 Moves"
                && saidSince(mark).Contains("TurnText: Player 1 Moves"));
            Assert.Equal(2, TurnManager.playerTurnCount);

            // The hunter lays a trap, and the turn passes on this side too.
            mark = hunterSide.Length;
            Turns("2 2 1 3");
            Until(() => saidSince(mark).Contains("TurnText: Player 2 Moves"));
            hunter.StandardInput.WriteLine("click 1 -1");
            hunter.StandardInput.WriteLine("click 4 2");
            // This side saw the hunter's trap as a turn too.
            Until(() => TurnManager.playerTurnCount == 4 && Get<Text>("TurnText").text == "Player 1 Moves");
        }
        finally
        {
            hunter.StandardInput.WriteLine("quit");
            // "quit" ends the child's main loop; otherwise it is killed after 5 s.
            if (!hunter.WaitForExit(5000)) hunter.Kill();
        }
    }

    /// <summary>Runs this side's frames until the condition holds, for up to 30 seconds.</summary>
    static void Until(Func<bool> condition)
    {
        DateTime deadline = DateTime.Now.AddSeconds(30);
        while (!condition())
        {
            Assert.True(DateTime.Now < deadline, "timed out");
            // Running frames lets this side poll the network, and the short sleep gives the child
            // and the reader threads time to work.
            Engine.Frame();
            Thread.Sleep(10);
        }
    }
}
