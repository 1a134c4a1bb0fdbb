using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using Xunit;
using WindowsGame6;

/// <summary>
/// Drives Game1 in its real window as a player does, pressing the mouse with xdotool, and reads
/// its private fields. One class, so the tests run one after another on the one pointer.
/// </summary>
public class GameTests
{
    static readonly int[] Board = { 1, 1, 1, 0, 2, 2, 2 };
    static readonly int[] Swapped = { 2, 2, 2, 0, 1, 1, 1 };

    [Fact]
    public void StartLeavesTheInstructionsAndRunsTheCountdown()
    {
        Play(game =>
        {
            Assert.True(Get<bool>(game, "inicia"));
            Assert.Equal(0, Get<double>(game, "tiempo"));
            // A press on the hidden board moves nothing; the start button lies clear of its slots.
            Press(game, 290, 385);
            Press(game, 375, 405);
            Assert.False(Get<bool>(game, "inicia"));
            Assert.Equal(Board, Get<int[]>(game, "arr"));
            Assert.True(Get<double>(game, "tiempo") > 0);
        });
    }

    [Fact]
    public void FiguresStepOrJumpForwardIntoTheGapOnly()
    {
        Play(game =>
        {
            Press(game, 375, 405);
            Slot(game, 2);
            Assert.Equal(new[] { 1, 1, 0, 1, 2, 2, 2 }, Get<int[]>(game, "arr"));
            Slot(game, 4);
            Assert.Equal(new[] { 1, 1, 2, 1, 0, 2, 2 }, Get<int[]>(game, "arr"));
            Slot(game, 5);
            Assert.Equal(new[] { 1, 1, 2, 1, 2, 0, 2 }, Get<int[]>(game, "arr"));
            Slot(game, 3);
            Assert.Equal(new[] { 1, 1, 2, 0, 2, 1, 2 }, Get<int[]>(game, "arr"));
            // Neither end figure can move, and a press between two slots hits none.
            Slot(game, 0);
            Slot(game, 6);
            Press(game, 100, 352);
            Assert.Equal(new[] { 1, 1, 2, 0, 2, 1, 2 }, Get<int[]>(game, "arr"));
        });
    }

    [Fact]
    public void ResetRestoresTheBoardButNotTheCountdown()
    {
        Play(game =>
        {
            Press(game, 375, 405);
            Slot(game, 2);
            Slot(game, 4);
            double before = Get<double>(game, "tiempo");
            Press(game, 85, 190);
            Assert.Equal(Board, Get<int[]>(game, "arr"));
            Assert.True(Get<double>(game, "tiempo") > before);
        });
    }

    [Fact]
    public void PlayAgainAfterAWinStartsAFreshGame()
    {
        Play(game =>
        {
            Press(game, 375, 405);
            Solve(game);
            Assert.False(Get<bool>(game, "jugando"));
            Press(game, 450, 125);
            Assert.Equal(Board, Get<int[]>(game, "arr"));
            Assert.True(Get<double>(game, "tiempo") < 1);
            Assert.Equal(0, Get<int>(game, "gameover"));
            Slot(game, 2);
            Assert.Equal(new[] { 1, 1, 0, 1, 2, 2, 2 }, Get<int[]>(game, "arr"));
        });
    }

    [Fact]
    public void SwappingTheTeamsWinsAndFreezesPlay()
    {
        Play(game =>
        {
            Press(game, 375, 405);
            Solve(game);
            Assert.Equal(Swapped, Get<int[]>(game, "arr"));
            Assert.False(Get<bool>(game, "jugando"));
            Assert.Equal(1, Get<int>(game, "gameover"));
            Press(game, 85, 190);
            Assert.Equal(Swapped, Get<int[]>(game, "arr"));
        });
    }

    [Fact]
    public void CountdownEndsInGameOverAfterSixtySeconds()
    {
        Play(game =>
        {
            Press(game, 375, 405);
            var clock = Stopwatch.StartNew();
            while (Get<int>(game, "gameover") == 0 && clock.Elapsed.TotalSeconds < 80)
                Thread.Sleep(100);
            Assert.Equal(1, Get<int>(game, "gameover"));
            Assert.True(Get<double>(game, "tiempo") >= 60);
            Assert.False(Get<bool>(game, "jugando"));
            Slot(game, 2);
            Assert.Equal(Board, Get<int[]>(game, "arr"));
        });
    }

    static void Solve(Game1 game)
    {
        foreach (int slot in new[] { 2, 4, 5, 3, 1, 0, 2, 4, 6, 5, 3, 1, 2, 4, 3 })
            Slot(game, slot);
    }

    static void Slot(Game1 game, int slot) => Press(game, 120 * slot + 40, 352);

    static T Get<T>(Game1 game, string field) =>
        (T)typeof(Game1).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game);

    /// <summary>Presses the left button at a point of the window, held long enough for Update to see it.</summary>
    static void Press(Game1 game, int x, int y)
    {
        var window = game.Window.ClientBounds;
        Process.Start("xdotool", $"mousemove {window.X + x} {window.Y + y} mousedown 1 sleep 0.2 mouseup 1 sleep 0.1").WaitForExit();
    }

    /// <summary>
    /// The one thread that every game runs on, as MonoGame binds its graphics to the first thread
    /// that uses them. The games are not disposed: a window's GL context made after another's
    /// was torn down crashes Mesa, and the process ends with the tests anyway.
    /// </summary>
    static readonly BlockingCollection<Action> GameThread = StartGameThread();

    static BlockingCollection<Action> StartGameThread()
    {
        var work = new BlockingCollection<Action>();
        new Thread(() => { foreach (Action run in work.GetConsumingEnumerable()) run(); }) { IsBackground = true }.Start();
        return work;
    }

    /// <summary>Runs Game1 on the game thread until the body is done.</summary>
    static void Play(Action<Game1> body)
    {
        Game1 game = null;
        Exception failure = null;
        var done = new ManualResetEventSlim();
        GameThread.Add(() =>
        {
            try
            {
                game = new Game1();
                game.Run();
            }
            catch (Exception e) { failure = e; }
            done.Set();
        });
        try
        {
            while (failure == null && (game == null || Get<object>(game, "spriteBatch") == null))
                Thread.Sleep(50);
            Thread.Sleep(500);
            if (failure == null)
                body(game);
        }
        finally
        {
            game?.Exit();
            done.Wait();
        }
        if (failure != null)
            throw failure;
    }
}
