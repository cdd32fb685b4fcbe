/*
 * Plays the game end to end through Game, which starts the host in a folder of its own with a
 * chosen PlayerPrefs text and returns what the host printed for each typed tap, drag, wait or show
 * line. Each test seeds the saved values it needs, passes the start screen, then checks the
 * printed screen tree, the sound, ad and URL messages, and the values written back to
 * PlayerPrefs.txt. Halves come from the level data files, so nodes are found by the text they
 * show, not by fixed names. Each Game is disposed at the end of its using, which closes the host's
 * input and waits for it to exit.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// One test a job of the game, through the host as a player uses it, then the rules the jobs rest on.
public class GameTests
{
    /// <summary>
    /// Names the home screen must list exactly once each, as whole lines of show output, after a
    /// retry and a return home.
    /// </summary>
    static readonly string[] Kept = { "AudioPlay", "Ads", "AdmobRewardedAds", "RewardAds" };

    [Fact]
    public void StartScreenResetsTheAdCounterAndStartOpensTheGame()
    {
        // The seeded 1 reads back as 0 before any input, since Game reads the boot output first,
        // so opening the start screen alone writes the reset.
        using var game = new Game("ADS_SHOW_COUNT=1");
        Assert.Equal("0", game.Prefs()["ADS_SHOW_COUNT"]);
        Assert.Contains("sound: click", game.Do("tap btn_start"));
        string screen = game.Do("show");
        Assert.Contains("GameFace", screen);
        Assert.DoesNotContain("btn_start", screen);
    }

    [Fact]
    public void ALevelOpensWithItsHalvesHiddenWordsAndACountdown()
    {
        // CURR_LEVEL counts from zero: a saved 3 is shown as LEVEL 4 and lays out level_3's pairs.
        using var game = new Game("CURR_LEVEL=3\nMAX_REACH_LEVEL=3");
        Assert.Contains("AdMob banner: shown", game.Do("tap btn_start", "wait 2.5"));
        string screen = game.Do("show");
        Assert.Contains("level \"LEVEL 4\"", screen);
        Assert.Contains("time \"38\"", screen);
        // Words stay out of the screen tree until their pair is joined.
        Assert.DoesNotContain("word", screen);
        for (int side = 0; side < 2; side++)
        {
            // Sorting both sides keeps the check independent of where each half is placed on
            // screen.
            var shown = Regex.Matches(screen, @"node_" + (side == 0 ? "left" : "right") + @"_\d \[\w+\]\n\s+text ""(\w+)""").Select(m => m.Groups[1].Value);
            Assert.Equal(Game.Pairs(3).Select(p => p[side]).OrderBy(h => h), shown.OrderBy(h => h));
        }
    }

    [Fact]
    public void ARightPairDrawsItsLineAlertsAndRevealsTheWord()
    {
        using var game = new Game();
        game.Do("tap btn_start", "wait 0.5");
        string[] pair = Game.Pairs(0)[0];
        string left = game.Node("left", pair[0]), right = game.Node("right", pair[1]);
        game.Do("drag " + left + " " + right);
        // After 0.8 s the alert shows the two halves joined and marked right; two seconds later it
        // is gone, the word is revealed, both nodes stay pressed and the line stays.
        string alert = game.Do("wait 0.8", "show");
        Assert.Contains("line_0 line", alert);
        Assert.Matches(@"frame_alert\(Clone\) \[frame_alert\]\n\s+text """ + pair[0] + pair[1] + @"""\n\s+right", alert);
        string after = game.Do("wait 2", "show");
        Assert.Contains("word \"" + pair[0] + pair[1] + "\"", after);
        Assert.Contains(left + " [node_pressed]", after);
        Assert.Contains(right + " [node_pressed]", after);
        Assert.Contains("line_0 line", after);
        Assert.DoesNotContain("frame_alert", after);
    }

    [Fact]
    public void AWrongPairOrAnEarlyReleaseIsUndoneAndAJoinedNodeStaysJoined()
    {
        using var game = new Game();
        game.Do("tap btn_start", "wait 0.5");
        string[][] pairs = Game.Pairs(0);
        string left = game.Node("left", pairs[0][0]);
        // The left half of pair 0 dropped on the right half of pair 1 spells a wrong word; after
        // the alert the node goes back to node_left and no line is left.
        game.Do("drag " + left + " " + game.Node("right", pairs[1][1]));
        Assert.Matches("text \"" + pairs[0][0] + pairs[1][1] + "\"\n\\s+wrong", game.Do("wait 0.8", "show"));
        string after = game.Do("wait 2", "show");
        Assert.Contains(left + " [node_left]", after);
        Assert.DoesNotContain(" line ", after);
        Assert.DoesNotContain("frame_alert", after);

        // Dropping on another left node is undone at once, with no wait needed.
        game.Do("drag " + left + " " + game.Node("left", pairs[1][0]));
        after = game.Do("show");
        Assert.Contains(left + " [node_left]", after);
        Assert.DoesNotContain(" line ", after);

        // Once joined, the left node ignores a new drag: no click sound and no second line.
        game.Join(pairs[0]);
        game.Do("wait 3");
        Assert.DoesNotContain("sound: click", game.Do("drag " + left + " " + game.Node("right", pairs[1][1])));
        Assert.DoesNotContain("line_1 line", game.Do("show"));
    }

    [Fact]
    public void WinningALevelShowsItsWordsAndTheProgressOutlivesARestart()
    {
        string folder;
        using (var game = new Game())
        {
            // Passing this folder again skips writing PlayerPrefs.txt, so the second run reads the
            // progress the first one saved.
            folder = game.Folder;
            game.Do("tap btn_start", "wait 0.5");
            Assert.Contains("AdMob banner: hidden", game.Win(0));
            // Skips the panel's next line, then reads its level and its words, which are each pair
            // joined, in data file order, separated by ", ".
            Match panel = Regex.Match(game.Do("show"), @"frame_success\(Clone\).*\n.*\n\s+level ""(.*)""\n\s+words ""(.*)""");
            Assert.Equal("LEVEL 1", panel.Groups[1].Value);
            Assert.Equal(string.Join(", ", Game.Pairs(0).Select(p => p[0] + p[1])), panel.Groups[2].Value);
        }
        using var again = new Game(folder: folder);
        Assert.Equal("1", again.Prefs()["CURR_LEVEL"]);
        Assert.Equal("1", again.Prefs()["MAX_REACH_LEVEL"]);
        Assert.Contains("level \"LEVEL 2\"", again.Do("tap btn_start", "wait 0.5", "show"));
    }

    [Fact]
    public void TheSuccessPanelRatesAndGoesHome()
    {
        using var game = new Game();
        game.Do("tap btn_start", "wait 0.5");
        game.Win(0);
        Assert.Contains("open URL: https://play.google.com/store/apps/details?id=com.example.wordgame", game.Do("tap btn_rate"));
        Assert.Contains("btn_start", game.Do("tap btn_home", "wait 0.5", "show"));
    }

    [Fact]
    public void TheLevelListOpensUnlockedLevelsOnly()
    {
        using var game = new Game();
        game.Do("tap btn_start", "wait 0.5");
        game.Win(0);
        string list = game.Do("tap btn_next", "wait 0.5", "show");
        // After winning level 0, btn_1 shows "2" and btn_2 has empty text and a lock; tapping
        // btn_2 leaves the list up, tapping btn_1 opens LEVEL 2.
        Assert.Matches(@"btn_1\n\s+Text ""2""\n\s+btn_2\n\s+Text """"\n\s+lock", list);
        Assert.Contains("btn_2", game.Do("tap btn_2", "wait 0.5", "show"));
        string level = game.Do("tap btn_1", "wait 0.5", "show");
        Assert.Contains("level \"LEVEL 2\"", level);
        Assert.DoesNotContain("btn_2", level);
    }

    [Fact]
    public void TimeOutShowsGameOverWhichRatesRetriesAndGoesHome()
    {
        using var game = new Game();
        // The drag at 38.5 s comes before the game-over panel, which is up after the 3 s wait; a
        // later drag gives no click.
        game.Do("tap btn_start", "wait 38.5", "drag node_left_0 node_right_0");
        Assert.Matches(@"title ""TIME OUT""\n\s+level ""LEVEL 1""", game.Do("wait 3", "show"));
        Assert.DoesNotContain("sound: click", game.Do("drag node_left_1 node_right_1"));
        Assert.Contains("open URL", game.Do("tap btn_rate"));
        string again = game.Do("tap btn_retry", "wait 0.5", "show");
        Assert.DoesNotContain("frame_gameover", again);
        Assert.Contains("time \"40\"", again);
        // Waiting 41 s times the retried level out again, so btn_home is tapped on the game-over
        // panel.
        Assert.Contains("btn_start", game.Do("wait 41", "tap btn_home", "wait 0.5", "show"));
    }

    [Fact]
    public void AVideoAfterTimeOutGivesThirtySecondsMoreAndPlayGoesOn()
    {
        using var game = new Game();
        // With REWARD_COUNT unset the video comes from Unity Ads; it adds 30 s, so 1.5 s later the
        // clock reads 29 and pairs can still be joined.
        game.Do("tap btn_start", "wait 42");
        Assert.Contains("Unity Ads: rewardedVideo played to its end", game.Do("tap btn_video"));
        string after = game.Do("wait 1.5", "show");
        Assert.DoesNotContain("frame_gameover", after);
        Assert.Contains("time \"29\"", after);
        string[] pair = Game.Pairs(0)[0];
        game.Join(pair);
        Assert.Contains("word \"" + pair[0] + pair[1] + "\"", game.Do("wait 3", "show"));
    }

    [Fact]
    public void AnOddRewardCountTakesTheVideoFromAdMob()
    {
        using var game = new Game("REWARD_COUNT=1");
        string video = game.Do("tap btn_start", "wait 42", "tap btn_video");
        Assert.Contains("AdMob rewarded video: played to its end", video);
        Assert.DoesNotContain("Unity Ads", video);
        Assert.Contains("time \"29\"", game.Do("wait 1.5", "show"));
    }

    [Fact]
    public void AdsLoadAtStartShowEverySecondLevelEndAndStayOneOfEach()
    {
        using var game = new Game();
        Assert.Contains("AdMob banner: loaded", game.Boot);
        Assert.Contains("AdMob banner: hidden", game.Boot);
        // The interstitial loads once at the first level start, is not shown at the first
        // time-out, is not loaded again on retry, and is shown at the second time-out.
        Assert.Contains("AdMob interstitial: loaded", game.Do("tap btn_start", "wait 0.5"));
        Assert.DoesNotContain("interstitial: shown", game.Do("wait 41"));
        Assert.DoesNotContain("interstitial: loaded", game.Do("tap btn_retry", "wait 0.5"));
        Assert.Contains("AdMob interstitial: shown", game.Do("wait 41"));
        string home = game.Do("tap btn_home", "wait 0.5", "show");
        Assert.All(Kept, name => Assert.Single(Regex.Matches(home, "^" + name + "$", RegexOptions.Multiline)));
    }

    [Fact]
    public void TheLevelMovesOnButNotPastTheLastAndTheReachGrowsOnlyOnTheNewest()
    {
        using (var last = new Game("CURR_LEVEL=117\nMAX_REACH_LEVEL=117"))
        {
            last.Do("tap btn_start", "wait 0.5");
            // Level 117 is the last: winning it keeps CURR_LEVEL at 117 while MAX_REACH_LEVEL
            // becomes 118.
            last.Win(117);
            Assert.Equal("117", last.Prefs()["CURR_LEVEL"]);
            Assert.Equal("118", last.Prefs()["MAX_REACH_LEVEL"]);
        }
        using var replay = new Game("CURR_LEVEL=0\nMAX_REACH_LEVEL=5");
        replay.Do("tap btn_start", "wait 0.5");
        // Replaying level 0 with a reach of 5 moves CURR_LEVEL to 1 but leaves the reach at 5.
        replay.Win(0);
        Assert.Equal("1", replay.Prefs()["CURR_LEVEL"]);
        Assert.Equal("5", replay.Prefs()["MAX_REACH_LEVEL"]);
    }
}
