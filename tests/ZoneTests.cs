/*
 * Walks the player through the three track zones with held axes and checks the printed log of tile
 * creation and destruction and of zone shows and hides. The Zone constants are chained: each test
 * replays the earlier zones before feeding its own, because every test starts a fresh game. Zone 1
 * lays tiles along z and zone 2 along x after a right turn. Zone 3 lays along z again after a left
 * turn and then hands back to zone 1.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The three zones lay, end, clear and hand over the track (GameManager, GameManager2,
/// GameManager3).</summary>
public class ZoneTests
{
    const string Zone1 = Game.ToMatch + "Vertical=1 *550\n";
    /// <summary>
    /// Each later zone first holds Horizontal at 1 or -1 to turn, then holds Vertical to run
    /// forward.
    /// </summary>
    const string Zone2 = "Horizontal=1 *50\nVertical=1 *700\n";
    const string Zone3 = "Horizontal=-1 *50\nVertical=1 *700\n";

    /// <summary>What was printed from the line that holds from up to the one that holds to.</summary>
    static string Between(string printed, string from, string to)
    {
        // A missing from fails the test with from as the message. The slice starts at from and
        // runs to the end of the first to after it, so to's own text is included.
        int start = printed.IndexOf(from);
        Assert.True(start >= 0, from);
        return printed.Substring(start, printed.IndexOf(to, start) + to.Length - start);
    }

    static int Count(string printed, string pattern)
    {
        // Counts the non-overlapping matches of the regular expression in the printed text.
        return Regex.Matches(printed, pattern).Count;
    }

    [Fact]
    public void Zone1LaysAlongZEndsClearsAndHandsOverToZone2()
    {
        string laid = Game.Start("\n");
        Assert.Contains("GameManager tile1(Clone) created at (0.00, 0.00, 0.00)\n", laid);
        // The second tile may be any of tile2 to tile5, so the pattern accepts each of them; it is
        // laid at z 120, 120 beyond the first tile.
        Assert.Matches(@"GameManager tile[2-5]\(Clone\) created at \(0.00, 0.00, 120.00\)", laid);
        string printed = Game.Feed(Zone1);
        // Running forward lays the next tile at z 150, and tile1 is destroyed after it.
        Assert.Matches(@"GameManager tile[2-5]\(Clone\) created at \(0.00, 0.00, 150.00\)\n.* GameManager tile1\(Clone\) destroyed\n", printed);
        // The clearing phase begins with tile0 at z 300 and ends when the zone hides. Zone 2 shows
        // and lays its first tile at x 30 within that span.
        string clear = Between(printed, "GameManager tile0(Clone) created at (0.00, 0.00, 300.00)\n", "GameManager hidden\n");
        Assert.Contains("GameManager2 shown\n", clear);
        Assert.Contains("GameManager2 tile1(Clone) created at (30.00, 0.00, 0.00)\n", clear);
        Assert.Equal(6, Count(clear, @"GameManager tile5\(Clone\) created"));
        Vector3 at = Game.Scene.Player.transform.position;
        // After the handover the player sits at x -1, within 5 units of the z origin.
        Assert.Equal(-1, at.x, 3);
        Assert.InRange(at.z, 0, 5);
        Assert.Equal(10, Game.Scene.Zone1.GetComponent<GameManager>().LimitMAX);
        Assert.False(Game.Scene.Zone1.activeSelf);
    }

    [Fact]
    public void Zone2LaysAlongXEndsClearsAndHandsOverToZone3()
    {
        Game.Start(Zone1);
        string printed = Game.Feed(Zone2);
        Assert.Matches(@"GameManager2 tile[2-5]\(Clone\) created at \(60.00, 0.00, 0.00\)", printed);
        // Zone 2's clear begins with tile0 at x 210, hands over to zone 3, and lays seven tile5
        // pieces before hiding.
        string clear = Between(printed, "GameManager2 tile0(Clone) created at (210.00, 0.00, 0.00)\n", "GameManager2 hidden\n");
        Assert.Contains("GameManager3 shown\n", clear);
        Assert.Contains("GameManager3 tile1(Clone) created at (0.00, 0.00, 30.00)\n", clear);
        Assert.Equal(7, Count(clear, @"GameManager2 tile5\(Clone\) created"));
        Vector3 at = Game.Scene.Player.transform.position;
        Assert.Equal(0, at.z, 3);
        Assert.InRange(at.x, 0, 25);
        Assert.Equal(10, Game.Scene.Zone2.GetComponent<GameManager2>().LimitMAX);
        Assert.False(Game.Scene.Zone2.activeSelf);
    }

    [Fact]
    public void Zone3LaysAlongZEndsClearsAndHandsBackToZone1()
    {
        Game.Start(Zone1 + Zone2);
        string printed = Game.Feed(Zone3);
        Assert.Matches(@"GameManager3 tile[2-5]\(Clone\) created at \(0.00, 0.00, 60.00\)", printed);
        // Zone 3's clear runs until zone 1 shows again. Zone 1 then hides zone 3 and starts laying
        // again from z 0.
        string clear = Between(printed, "GameManager3 tile0(Clone) created at (0.00, 0.00, 210.00)\n", "GameManager shown\n");
        Assert.Equal(7, Count(clear, @"GameManager3 tile5\(Clone\) created"));
        Assert.Matches(@"GameManager shown\n.* GameManager3 hidden\n.* GameManager tile[2-5]\(Clone\) created at \(0.00, 0.00, 0.00\)\n", printed);
        Vector3 at = Game.Scene.Player.transform.position;
        Assert.Equal(0, at.x, 3);
        Assert.InRange(at.z, 0, 25);
        Assert.True(Game.Scene.Zone1.activeSelf);
        Assert.False(Game.Scene.Zone3.activeSelf);
    }
}
