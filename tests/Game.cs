using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The game keeps its state in statics, as Unity scripts do, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A start of the game through the example, as the player runs it, in a data folder of its own.
public class Game : IDisposable
{
    public readonly string Data = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
    readonly StringWriter output = new StringWriter();
    int read;

    public Player Player { get; private set; }

    public Game() => Start();

    // A start in the same data folder, as after the app was closed.
    public void Start()
    {
        Player = new Player(Data, output);
        UnityEngine.Random.InitState(7);
    }

    // Starts and waits for the menu; a first start shows How to play, which is closed.
    public Game Menu()
    {
        Run("wait 2.5");
        if (Visible("Canvas/dHowToPlay")) Run("click Canvas/dHowToPlay/bClose");
        return this;
    }

    public Game Run(params string[] commands)
    {
        foreach (string command in commands) Player.Run(command);
        return this;
    }

    // What was printed since the last call.
    public string Log()
    {
        string all = output.ToString(), since = all.Substring(read);
        read = all.Length;
        return since;
    }

    public string Screen()
    {
        Log();
        Player.Show();
        return Log();
    }

    // bStart, the countdown, then each can tapped with a twentieth of its fuse left (EXPLOSIVE).
    public Game Fly(int cans)
    {
        Run("click Canvas/bStart", "wait 2.98", "wait 1.44", "tap");
        for (int i = 1; i < cans; i++) Run("wait 2.92", "tap");
        return this;
    }

    // Each can tapped with about a third of its fuse left (SWEET), then the flight to its end.
    public Game FlyShort(int cans)
    {
        Run("click Canvas/bStart", "wait 2.98");
        for (int i = 0; i < cans; i++) Run("wait 1", "tap");
        return Run("wait 15");
    }

    public static bool Visible(string path) => GameObject.Find(path) != null;

    public static T Find<T>(string path) => GameObject.Find(path).GetComponent<T>();

    public static string Text(string path) => Find<UnityEngine.UI.Text>(path).text;

    public static GameManager.StageData Stage(int stage = -1) => GameManager.gameData.Sdata[stage < 0 ? GameManager.gameData.Stage : stage];

    public void Dispose()
    {
        Assert.True(StandIn.Errors.Count == 0, string.Join("\n", StandIn.Errors));
        Directory.Delete(Data, true);
    }
}
