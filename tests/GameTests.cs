// Each test plays the game through the host of the start, from a fresh launch with its own settings file.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Engine keeps its state in statics, so test parallelization is switched off for this assembly and
/// each test launches its own Host.
/// </summary>
public class GameTests
{
    static readonly string[] WordList = new StreamReader(typeof(Host).Assembly.GetManifestResourceStream("words.txt")).ReadToEnd().Split('\n');
    /// <summary>
    /// Marks the first play as done, so the guide canvas does not open and the timer runs at once.
    /// </summary>
    static readonly (string, int) Played = (Common.FIRST_PLAY, 1);
    const string Interstitial = "admob: interstitial YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID shown";

    static string Prefs(params (string key, int value)[] prefs)
    {
        // A unique temp file per call keeps launches from sharing settings; PlayerPrefs.Save
        // writes the values there before the Host's reset reopens it.
        string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
        PlayerPrefs.Open(file);
        foreach (var (key, value) in prefs) PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
        return file;
    }

    static Host Launch(params (string key, int value)[] prefs) => new Host(Prefs(prefs));

    static string[] Listed(Host host) => host.SearchList().Select(e => e.word).ToArray();

    // Where the word reads on the grid in a straight line: first and last cell, or null.
    static int[] Find(Host host, string word)
    {
        // Tries every start cell and each of the eight directions, checking bounds before
        // indexing, and returns the first match: a word read up-left from (2, 5) over three cells
        // gives [2, 5, 0, 3].
        string[,] g = host.Grid();
        int n = g.GetLength(0), last = word.Length - 1;
        for (int r = 0; r < n; r++)
            for (int c = 0; c < n; c++)
                for (int dr = -1; dr <= 1; dr++)
                    for (int dc = -1; dc <= 1; dc++)
                        if ((dr != 0 || dc != 0) && Enumerable.Range(0, word.Length).All(k =>
                                r + dr * k >= 0 && r + dr * k < n && c + dc * k >= 0 && c + dc * k < n && g[r + dr * k, c + dc * k] == word[k].ToString()))
                            return new[] { r, c, r + dr * last, c + dc * last };
        return null;
    }

    static string Drag(Host host, int r0, int c0, int r1, int c1)
    {
        // Only the up command's screen is returned; reports made during down and move were already
        // taken by their own draws.
        host.Do($"down {r0} {c0}");
        host.Do($"move {r1} {c1}");
        return host.Do("up");
    }

    static string Drag(Host host, int[] at) => Drag(host, at[0], at[1], at[2], at[3]);

    // The level's own six words are listed, but for one the game logs it cannot place; each listed word reads on the grid.
    static void AssertListsItsOwnWords(Host host, int level)
    {
        string[] listed = Listed(host);
        // Every listed word is one of the level's six, upper-cased; fewer than six are listed only
        // when the game has logged that it could not place one.
        Assert.Subset(WordList.Skip(level * 6).Take(6).Select(w => w.ToUpper()).ToHashSet(), listed.ToHashSet());
        Assert.True(listed.Length == 6 || host.Draw().Contains("Cannot find a solution !"));
        Assert.All(listed, w => Assert.NotNull(Find(host, w)));
    }

    static int MarkedCount(Host host) => host.Marked().Cast<bool>().Count(m => m);

    static void FindAll(Host host)
    {
        foreach (string word in Listed(host)) Drag(host, Find(host, word));
    }

    [Fact]
    public void StartOpensTheSavedLevelWithItsWords()
    {
        // Levels are saved from 0 and shown from 1, so saved level 2 shows as 3; the timer starts
        // at 2:10, which is 130 seconds.
        Host host = Launch((Common.CURR_LEVEL, 2), Played);
        Assert.Equal("3", host.Level);
        Assert.Equal("2:10", host.Timer);
        // 13 by 13 cells, each holding one upper-case letter.
        Assert.Equal(169, host.Grid().Cast<string>().Count(l => l.Length == 1 && char.IsAsciiLetterUpper(l[0])));
        AssertListsItsOwnWords(host, 2);
    }

    [Fact]
    public void EveryLevelPlacesItsOwnSixWordsInStraightLines()
    {
        for (int level = 0; level < Common.MAX_LEVEL; level++)
            AssertListsItsOwnWords(Launch((Common.CURR_LEVEL, level), Played), level);
    }

    [Fact]
    public void SavedLevelOf136StartsOverAtLevel1()
    {
        // Saved level 136 opens the words of saved level 0.
        Host host = Launch((Common.CURR_LEVEL, 136), Played);
        Assert.Equal("1", host.Level);
        AssertListsItsOwnWords(host, 0);
    }

    [Fact]
    public void FirstPlayShowsTheGuideAndLaterStartsSkipIt()
    {
        string prefs = Prefs();
        Host host = new Host(prefs);
        Assert.StartsWith("Guide", host.Shown);
        Assert.DoesNotContain("banner shown", host.Draw());
        // While the guide is open the timer holds at 2:10; after GotIt, two seconds bring it to
        // 2:08.
        host.Do("wait 2");
        Assert.Equal("2:10", host.Timer);
        Assert.Contains("admob: banner shown", host.Do("tap GotIt"));
        Assert.Equal("", host.Shown);
        host.Do("wait 2");
        Assert.Equal("2:08", host.Timer);

        // A second launch with the same file skips the guide and shows the banner at once.
        host = new Host(prefs);
        Assert.Equal("", host.Shown);
        Assert.Contains("admob: banner shown", host.Draw());
        host.Do("wait 1");
        Assert.Equal("2:09", host.Timer);
    }

    [Fact]
    public void DraggingInAnyOfTheEightDirectionsSelectsTheLettersOnTheLine()
    {
        Host host = Launch(Played);
        string[,] g = host.Grid();
        foreach (var (dr, dc) in new[] { (0, 1), (1, 1), (1, 0), (1, -1), (0, -1), (-1, -1), (-1, 0), (-1, 1) })
        {
            // From the centre cell of the 13 by 13 grid, three cells in any direction stay on it,
            // so each drag selects four letters.
            host.Do("down 6 6");
            host.Do($"move {6 + 3 * dr} {6 + 3 * dc}");
            Assert.Equal(string.Concat(Enumerable.Range(0, 4).Select(k => g[6 + k * dr, 6 + k * dc])), host.Slide);
            host.Do("up");
        }
        Assert.EndsWith("commands: down R C, move R C, up, tap NAME, wait S, quit\n", host.Do("down 6 x"));
        Assert.EndsWith("commands: down R C, move R C, up, tap NAME, wait S, quit\n", host.Do("wait x"));
    }

    [Fact]
    public void ReleasingOnAListedWordMarksItFadesItAndPlaysTheFoundSound()
    {
        Host host = Launch(Played);
        string word = Listed(host)[0];
        int[] at = Find(host, word);
        string output = Drag(host, at);
        bool[,] marked = host.Marked();
        int steps = Math.Max(Math.Abs(at[2] - at[0]), Math.Abs(at[3] - at[1]));
        // steps is the line's length in cells less one, so each delta divided by it is -1, 0 or 1:
        // [2, 5, 0, 3] gives steps 2 and a step of (-1, -1).
        Assert.All(Enumerable.Range(0, word.Length), k => Assert.True(marked[at[0] + (at[2] - at[0]) / steps * k, at[1] + (at[3] - at[1]) / steps * k]));
        // No cell beyond the word is marked.
        Assert.Equal(word.Length, MarkedCount(host));
        Assert.Contains((word, true), host.SearchList());
        Assert.Contains("sound: found", output);
        Assert.Equal("", host.Slide);
    }

    [Fact]
    public void AWordDraggedBackwardsOrFoundAgainDoesNotCount()
    {
        Host host = Launch(Played);
        string word = Listed(host)[0];
        int[] at = Find(host, word);
        // Dragged from its last letter back to its first, the word reads reversed and marks
        // nothing.
        Drag(host, at[2], at[3], at[0], at[1]);
        Assert.Equal(0, MarkedCount(host));
        Assert.Contains((word, false), host.SearchList());
        Drag(host, at);
        // Found a second time, the word plays the touch sound and the marked count stays the same.
        Assert.Contains("sound: touch", Drag(host, at));
        Assert.Equal(word.Length, MarkedCount(host));
    }

    [Fact]
    public void ASelectionRunningOffTheGridKeepsOnlyTheLettersOnIt()
    {
        Host host = Launch(Played);
        string[,] g = host.Grid();
        host.Do("down 0 1");
        // Column -3 lies off the grid to the left; only cells (0, 1) and (0, 0) are on the line.
        host.Do("move 0 -3");
        Assert.Equal(g[0, 1] + g[0, 0], host.Slide);
    }

    [Fact]
    public void CompletingTheLevelSavesItShowsSuccessAndNextOpensTheNextLevel()
    {
        string prefs = Prefs(Played);
        Host host = new Host(prefs);
        FindAll(host);
        // The success canvas shows after a second of waiting, together with the interstitial and
        // the banner being hidden.
        string output = host.Do("wait 1");
        Assert.Equal("Success: Level 1", host.Shown);
        Assert.Contains(Interstitial, output);
        Assert.Contains("admob: banner hidden", output);
        Assert.Contains("sound: click", host.Do("tap Next"));
        Assert.Equal("2", host.Level);
        // A new launch on the same file reads the saved level and replaces the first Host's scene.
        Assert.Equal("2", new Host(prefs).Level);
    }

    [Fact]
    public void TheTimerCountsDownAndAtZeroStopsTouchAndOffersBonusTime()
    {
        Host host = Launch(Played);
        host.Do("wait 1");
        Assert.Equal("2:09", host.Timer);
        // 64 more seconds from 2:09 give 1:05, and 65 more reach 0:00.
        host.Do("wait 64");
        Assert.Equal("1:05", host.Timer);
        host.Do("wait 65");
        Assert.Equal("0:00", host.Timer);
        host.Do("down 0 0");
        host.Do("move 0 3");
        // At zero a drag selects nothing.
        Assert.Equal("", host.Slide);
        string output = host.Do("wait 0.2");
        Assert.StartsWith("Bonus time", host.Shown);
        Assert.Contains("admob: interstitial YOUR_ADMOB_EXTRA_INTERSTITIAL_AD_UNIT_ID shown", output);
    }

    [Fact]
    public void WatchAdAddsSixtySecondsAndTheGameGoesOn()
    {
        Host host = Launch(Played);
        // Waiting 130.2 seconds runs out the 130 second timer, with a few frames over for the
        // bonus canvas to open.
        host.Do("wait 130.2");
        string output = host.Do("tap WatchAd");
        Assert.Contains("sound: click", output);
        Assert.Contains("unity ads: rewardedVideo shown", output);
        // The ad is watched within the tap, so the minute is added at once and the canvas closes.
        Assert.Equal("1:00", host.Timer);
        Assert.Equal("", host.Shown);
        host.Do("wait 1");
        Assert.Equal("0:59", host.Timer);
        Assert.Contains("sound: found", Drag(host, Find(host, Listed(host)[0])));
    }

    [Fact]
    public void WatchAdTakesAdMobOnAnOddRewardCountAndUnityAdsOnAnEvenOne()
    {
        // A saved reward count of 1 sends the first WatchAd to AdMob, and the networks then
        // alternate; waiting 60.2 seconds spends the added minute so bonus time opens again.
        Host host = Launch(Played, (Common.KEY_REWARD_COUNT, 1));
        host.Do("wait 130.2");
        foreach (string shown in new[] { "admob: rewarded video", "unity ads: rewardedVideo", "admob: rewarded video" })
        {
            Assert.Contains(shown, host.Do("tap WatchAd"));
            Assert.Equal("1:00", host.Timer);
            host.Do("wait 60.2");
        }
    }

    [Fact]
    public void ClosingBonusTimeShowsGameOverAndRetryOpensTheSameLevel()
    {
        // Saved level 4 shows as 5; Retry reopens it with a full timer and no canvas.
        Host host = Launch((Common.CURR_LEVEL, 4), Played);
        host.Do("wait 130.2");
        Assert.Contains("sound: click", host.Do("tap BonusTimeClose"));
        string output = host.Do("wait 0.2");
        Assert.StartsWith("Game over", host.Shown);
        Assert.Contains(Interstitial, output);
        Assert.Contains("sound: click", host.Do("tap Retry"));
        Assert.Equal("5", host.Level);
        Assert.Equal("2:10", host.Timer);
        Assert.Equal("", host.Shown);
    }

    [Fact]
    public void RateOpensTheStorePage()
    {
        Host host = Launch(Played);
        FindAll(host);
        host.Do("wait 1");
        string output = host.Do("tap Rate");
        Assert.Contains("sound: click", output);
        Assert.Contains("link opened: " + Common.linkStr, output);
    }

    [Fact]
    public void ButtonsClickAFindPlaysTheFoundSoundAndAMissTheTouchSound()
    {
        // Without Played the guide is open, so it is closed first.
        Host host = Launch();
        Assert.Contains("sound: click", host.Do("tap GotIt"));
        int[] at = Find(host, Listed(host)[0]);
        // A reversed drag is a miss and plays the touch sound; the forward drag finds the word and
        // does not.
        Assert.Contains("sound: touch", Drag(host, at[2], at[3], at[0], at[1]));
        Assert.DoesNotContain("sound: touch", Drag(host, at));
    }
}
