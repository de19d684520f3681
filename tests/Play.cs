using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One game on the host's scene, with its saved data in a temp folder. Start() is a start of the game
// process: engine and static state fresh, saved data kept.
public sealed class Play : IDisposable
{
    public readonly string DataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    // Slides (screen pixels) that solve each stage of the stage files, per level and stage.
    public static readonly Dictionary<(int, int), string[]> Solutions = new Dictionary<(int, int), string[]>
    {
        [(0, 0)] = new[] { "260 594 260 694" },
        [(0, 1)] = new[] { "360 494 260 494" },
        [(0, 2)] = new[] { "260 594 260 494", "460 594 460 494" },
        [(0, 3)] = new[] { "360 694 260 694", "360 494 460 494" },
        [(0, 4)] = new[] { "360 494 260 494", "360 694 260 694", "360 594 360 694" },
        [(1, 0)] = new[] { "360 694 460 694", "260 594 260 694" },
        [(1, 1)] = new[] { "360 594 460 594", "360 694 460 694", "360 494 260 494" },
        [(1, 2)] = new[] { "460 594 460 694", "260 594 260 694", "360 694 460 694" },
        [(1, 3)] = new[] { "310 523 410 523", "310 623 310 723", "310 523 410 523", "310 723 210 723" },
    };

    public Play()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", DataDir);
        Start();
    }

    public void Start()
    {
        EngineHost.Reset();
        EngineHost.LogToStderr = false;
        Kochava.Tracker.SentEvents.Clear();
        Firebase.Analytics.FirebaseAnalytics.LoggedEvents.Clear();
        AdLog.Shown.Clear();
        Megacool.Reset();
        SceneBuilder.Register();
        EngineHost.LoadScene(0);
        EngineHost.Run(0.2f);
    }

    public string Do(params string[] commands) => string.Join("\n", commands.Select(HostCommands.Run));

    public GameObject Obj(string name) => HostCommands.Find(name);

    public T Get<T>(string name) where T : Component => Obj(name).GetComponent<T>();

    public bool Shown(string name) => Obj(name).activeInHierarchy;

    public string Text(string name) => Get<UnityEngine.UI.Text>(name).text;

    public GameDataPlayControl Data => Singleton<GameDataPlayControl>.Instance;

    public PlayMain Main => Get<PlayMain>("GameMain");

    public string Screen => HostCommands.Show();

    // Colours of the play board, row by row.
    public int[,] Board()
    {
        var board = (GameObject[,])typeof(PlayMain).GetField("GameBoard", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Main);
        var colours = new int[board.GetLength(0), board.GetLength(1)];
        for (int i = 0; i < board.GetLength(0); i++)
            for (int j = 0; j < board.GetLength(1); j++)
                colours[i, j] = (int)board[i, j].GetComponent<Block>().CurrentColor;
        return colours;
    }

    // Takes today's daily reward (it opens on every new day) and closes the intro story.
    public void ToTitle()
    {
        Do("wait 1");
        if (Shown("RewardView")) Do("tap DailyReward1Button", "wait 2.5");
        if (Shown("IntroView")) Do("call IntroView IntroView.CloseIntroView");
    }

    // From the title to a started stage (stage is 0-based), tutorial steps given back to play.
    public void OpenStage(int level, int stage)
    {
        ToTitle();
        Do("tap PlayButton", "tap LevelCell" + level, "tap StageCell_" + (stage + 1));
        if (Shown("SubGameView")) Do("call GameMain TutorialManager.PlayTutorialStage");
    }

    // Plays the stage's solution, then waits for the success window.
    public void Solve(int level, int stage)
    {
        foreach (var drag in Solutions[(level, stage)]) Do("drag " + drag);
        Do("wait 2");
    }

    public void AssertNoErrors() => Assert.True(EngineHost.Errors.Count == 0, string.Join("\n", EngineHost.Errors));

    public void Dispose()
    {
        EngineHost.Reset();
        try { Directory.Delete(DataDir, true); } catch (IOException) { }
    }
}
