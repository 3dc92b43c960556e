/*
 * Tests load the plug-in by reflection and check that RunManager.SetRunLevel never picks the two
 * blocked levels. They also check that it leaves the caller's list unchanged, even when the call
 * throws.
 */
using System;
using System.Collections.Generic;
using HarmonyLib;
using NoSunstoneValley;
using Xunit;

public class PluginTests : IDisposable
{
    /// <summary>
    /// A single instance lets Assert.Same prove that the exception thrown is this one and not a
    /// wrapper.
    /// </summary>
    private static readonly Exception Failure = new InvalidOperationException();
    private readonly Plugin plugin = new Plugin();
    private readonly Level desert = new Level { name = "level - DESERT" };
    private readonly Level resort = new Level { NarrativeName = "sunstone VALLEY resort" };
    private readonly Level manor = new Level();

    /// <summary>
    /// xUnit builds a new instance for each test, so every test runs between Awake and OnDestroy.
    /// </summary>
    public PluginTests()
    {
        Call("Awake");
    }

    public void Dispose()
    {
        Call("OnDestroy");
    }

    private void Call(string method)
    {
        AccessTools.Method(typeof(Plugin), method).Invoke(plugin, null);
    }

    private static void Throw() { throw Failure; }

    /// <summary>
    /// The choice is made forty times, and afterwards the manager must still hold the very same
    /// list object.
    /// </summary>
    private static List<Level> Picks(List<Level> levels)
    {
        RunManager manager = new RunManager { levels = levels };
        List<Level> picks = new List<Level>();
        for (int i = 0; i < 40; i++)
        {
            manager.SetRunLevel();
            picks.Add(manager.levelCurrent);
        }
        Assert.Same(levels, manager.levels);
        return picks;
    }

    [Fact]
    public void PickSkipsBlockedLevels()
    {
        List<Level> levels = new List<Level> { desert, resort, null, manor };
        List<Level> picks = Picks(levels);
        Assert.DoesNotContain(desert, picks);
        Assert.DoesNotContain(resort, picks);
        // The list keeps its order and its null entry after the choices.
        Assert.Equal(new[] { desert, resort, null, manor }, levels);
    }

    [Fact]
    public void NothingElseLeftKeepsFullList()
    {
        // If no unblocked level is left, blocked levels may still be picked.
        Assert.Contains(desert, Picks(new List<Level> { desert, resort, null }));
    }

    [Fact]
    public void ThrowingPickRestoresList()
    {
        Harmony thrower = new Harmony("tests");
        thrower.Patch(typeof(RunManager).GetMethod("SetRunLevel"), new HarmonyMethod(Throw));
        try
        {
            RunManager manager = new RunManager { levels = { desert, manor } };
            List<Level> levels = manager.levels;
            Assert.Same(Failure, Assert.Throws<InvalidOperationException>(manager.SetRunLevel));
            Assert.Same(levels, manager.levels);
        }
        finally
        {
            // This removes only the "tests" patches.
            thrower.UnpatchSelf();
        }
    }

    [Fact]
    public void UnloadPicksBlockedLevelsAgain()
    {
        // Dispose calls OnDestroy again, so unloading must survive a second call.
        Call("OnDestroy");
        Assert.Contains(desert, Picks(new List<Level> { desert, manor }));
    }
}
