/*
 * Drives the main scene through TestKit.Start and a Player that runs scripted commands (call,
 * swipe, tap, wait, key), then checks what the game shows with TestKit.Shown, what it logged with
 * TestKit.Logged or Player.Log, what it saved in PlayerPrefs, and the engine objects themselves.
 * Run seeds HasPlayedTutorial so that Start goes straight into a run with the stick at the origin,
 * and the helpers FlipAndStand and FallOff chain commands into one landing or one fall. The tests
 * near the end skip the input and call the managers directly, reading or writing their private
 * fields by reflection, to pin the scoring, continue cost, high score, recycling and difficulty
 * rules.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The stick game through the main scene as the player builds it, then its rules.</summary>
public class MainTests
{
    /// <summary>
    /// The optional prefs action runs inside the same setup callback, after HasPlayedTutorial is
    /// set, so a caller can seed more saved values such as Gems or BestScore for that run.
    /// </summary>
    static Player Run(Action prefs = null)
    {
        var p = TestKit.Start("main", () => { PlayerPrefs.SetInt("HasPlayedTutorial", 1); prefs?.Invoke(); });
        p.Execute("call HomeScreen.OnStartClicked");
        return p;
    }

    /// <summary>
    /// Looked up by name on each access, so after Run starts a new player these refer to the new
    /// scene's objects.
    /// </summary>
    static Transform Stick { get { return GameObject.Find("Stick").transform; } }
    static Transform Moving { get { return GameObject.Find("Animated").transform; } }

    // The course piece the stick stands on.
    static Platform Under(Vector3 at)
    {
        // Takes the first active piece whose centre lies within half a tile of the point in both x
        // and z; First throws when the stick is over no piece, so a stray stick fails the test
        // with an exception rather than a false assertion.
        return Engine.Components().OfType<Platform>().First(x => x.isActiveAndEnabled
            && Mathf.Abs(x.transform.position.x - at.x) < MainScene.Tile / 2 && Mathf.Abs(x.transform.position.z - at.z) < MainScene.Tile / 2);
    }

    // One flip forward, then a tap in its second half that stands it up on the next upright turn.
    static void FlipAndStand(Player p)
    {
        // The 0.9 s wait puts the tap in the second half of the flip; the tests that wait 1.2 s
        // before tapping get a perfect hit instead.
        p.Execute("swipe 20 400");
        p.Execute("wait 0.9");
        p.Execute("tap");
        p.Execute("wait 0.5");
    }

    // A flip to the right off the straight opening: the stick falls and the run ends.
    static void FallOff(Player p)
    {
        // Three seconds is enough for the game over screen: the fall test sees it absent 1.5 s
        // after this swipe and shown by 3 s.
        p.Execute("swipe 400 30");
        p.Execute("wait 3");
    }

    static object Field(object o, string name)
    {
        // Finds only a non-public instance field on the object's own runtime type; a wrong name
        // gives a null FieldInfo and the GetValue call then throws NullReferenceException.
        return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
    }

    [Fact]
    public void StartShowsSavedScoresThemeAndMusic()
    {
        TestKit.Start("main", () => { PlayerPrefs.SetInt("BestScore", 7); PlayerPrefs.SetInt("Gems", 3); });
        Assert.Equal("7", TestKit.Shown("HomeScreen/BestScore"));
        Assert.Equal("3", TestKit.Shown("HomeScreen/Gems"));
        Assert.True(TestKit.Logged("Theme "));
        Assert.NotEqual(Color.clear, Shader.GetGlobalColor("_GroundColor"));
        Assert.True(TestKit.Logged("Sound Music"));
    }

    [Fact]
    public void TutorialWalksItsPanelsAndIsRecorded()
    {
        var p = TestKit.Start("main");
        // HasPlayedTutorial is not seeded here, so Start opens the tutorial rather than a run.
        p.Execute("call HomeScreen.OnStartClicked");
        foreach (var panel in new[] { "Swipe", "Tap", "Erect", "Fall" })
        {
            Assert.NotNull(TestKit.Shown("Tutorial/TutorialScreen/" + panel));
            p.Execute("call TutorialManager.OnNextPressed");
        }
        // After the fourth Next the tutorial closes, the flag is saved and the home screen
        // returns; Help reopens it from the first panel.
        Assert.Null(TestKit.Shown("Tutorial/TutorialScreen"));
        Assert.Equal(1, PlayerPrefs.GetInt("HasPlayedTutorial"));
        Assert.NotNull(TestKit.Shown("HomeScreen"));
        p.Execute("call HomeScreen.OnHelpClicked");
        Assert.NotNull(TestKit.Shown("Tutorial/TutorialScreen/Swipe"));
    }

    [Fact]
    public void RunStartsAtZeroWithTheOpeningPatternAndAReadyStick()
    {
        Run();
        Assert.Equal("0", TestKit.Shown("PlayScreen/Score"));
        var placed = Engine.Components().OfType<Platform>().Where(x => x.isActiveAndEnabled)
            .OrderBy(x => x.platformIndex).ToList();
        // Ten pieces are placed at the start, and the first six run straight along z one tile
        // apart from the origin.
        Assert.Equal(10, placed.Count);
        for (int i = 0; i < 6; i++)
            Assert.True(Vector3.Distance(new Vector3(0, 0, MainScene.Tile * i), placed[i].transform.position) < 1e-3f);
        Assert.Equal(Vector3.zero, Stick.position);
        // The stick stays kinematic until a swipe sets it going.
        Assert.True(Stick.GetComponent<Rigidbody>().isKinematic);
    }

    [Fact]
    public void SwipeFlipsTheStickScoringEachLandingWithTheCameraFollowing()
    {
        var p = Run();
        float cameraZ = Camera.main.transform.position.z;
        p.Execute("swipe 20 400");
        p.Execute("wait 2");
        Assert.Equal("2", TestKit.Shown("PlayScreen/Score"));
        // One forward flip moves the animated stick between 3 and 4.5 units along z without
        // drifting in x.
        Assert.InRange(Moving.position.z, 3f, 4.5f);
        Assert.InRange(Moving.position.x, -0.01f, 0.01f);
        Assert.True(Camera.main.transform.position.z > cameraZ + 1f);

        // A swipe too slow for one turn flips the stick under one turn: its loops keep their speed.
        p = Run();
        p.Execute("swipe 0 400 1.2");
        p.Execute("wait 1");
        Assert.Equal("1", TestKit.Shown("PlayScreen/Score"));
        Assert.Equal(0.8f, Moving.GetComponent<Animator>().speed);
    }

    [Fact]
    public void TapStandsTheStickUpAndAPerfectTapScoresMore()
    {
        var p = Run();
        FlipAndStand(p);
        Assert.True(TestKit.Logged("StickTop hit on Tap"));
        Assert.InRange(Stick.position.z, 1.7f, 2.13f);
        Assert.True(Stick.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal("1", TestKit.Shown("PlayScreen/Score"));

        p.Execute("swipe 20 400");
        p.Execute("wait 1.2");
        p.Execute("tap");
        Assert.True(TestKit.Logged("StickTop perfectly hit on Tap"));
        Assert.True(TestKit.Logged("Animation PerfectStop plays"));
        // Two landings, the gem on the third piece and the perfect stop.
        Assert.Equal("9", TestKit.Shown("PlayScreen/Score"));
    }

    [Fact]
    public void FallEndsTheRunOnTheGameOverScreen()
    {
        var p = Run(() => { PlayerPrefs.SetInt("Gems", 2); PlayerPrefs.SetInt("BestScore", 4); });
        FlipAndStand(p);
        // No new best after one landing; after the second the score passes the seeded best of 4
        // and NewBest is shown.
        Assert.Null(TestKit.Shown("PlayScreen/NewBest"));
        FlipAndStand(p);
        Assert.NotNull(TestKit.Shown("PlayScreen/NewBest"));
        p.Execute("swipe 400 30");
        p.Execute("wait 1.5");
        Assert.Null(TestKit.Shown("GameOverScreen"));
        p.Execute("wait 1.5");
        Assert.Equal("7", TestKit.Shown("GameOverScreen/Score"));
        // The gem count rises from the seeded 2 to 3, and the best is raised to the score of 7.
        Assert.Equal("3", TestKit.Shown("GameOverScreen/Gems"));
        Assert.Equal("7", TestKit.Shown("GameOverScreen/Best"));
        // The first continue costs 5, more than the 3 gems held, so the cost carries the red
        // marker.
        Assert.Equal("5 [red]", TestKit.Shown("GameOverScreen/Continue/Cost"));
        Assert.NotNull(TestKit.Shown("GameOverScreen/WatchAd"));
        Assert.True(TestKit.Logged("Leaderboard: score 7 posted"));
        // The continue offer lapses: it is gone 3.5 s later while the rest of the screen stays.
        p.Execute("wait 3.5");
        Assert.Null(TestKit.Shown("GameOverScreen/Continue"));
    }

    [Fact]
    public void PiecesBehindAreRecycledAheadAsTheStickAdvancesThroughATurn()
    {
        var p = Run();
        bool turned = false;
        // Up to twelve landings; a piece whose end point lies more than one unit to +x of its
        // centre is a right turn, and the loop stops after flipping right through it.
        for (int i = 0; i < 12 && !turned; i++)
        {
            var piece = Under(Stick.position);
            turned = piece.endPoint.position.x > piece.transform.position.x + 1f;
            p.Execute(turned ? "swipe 400 30" : "swipe 20 400");
            p.Execute("wait 1.2");
            p.Execute("tap");
            p.Execute("wait 0.5");
            // Each landing must advance exactly one piece: the new piece sits where the previous
            // piece ends.
            Assert.True(piece.endPoint.position == Under(Stick.position).transform.position);
        }
        Assert.True(turned);
        Assert.Null(TestKit.Shown("GameOverScreen"));
        var active = Engine.Components().OfType<Platform>().Where(x => x.isActiveAndEnabled).ToList();
        Assert.Equal(10, active.Count);
        // The origin piece has been recycled ahead, yet ten stay active and more than ten have
        // been placed in all.
        Assert.DoesNotContain(active, x => x.transform.position == Vector3.zero);
        Assert.True((int)Field(PlatformManagerOptimized.Instance, "placedPlatformsCount") > 10);
    }

    [Fact]
    public void FlippingThroughAGemCollectsIt()
    {
        var p = Run();
        p.Execute("swipe 20 400");
        p.Execute("wait 3.3");
        // One forward flip with a 3.3 s wait passes through a gem; it is counted on screen and
        // saved at once.
        Assert.True(TestKit.Logged("Sound Collect"));
        Assert.Equal("1", TestKit.Shown("PlayScreen/Gems"));
        Assert.Equal(1, PlayerPrefs.GetInt("Gems"));
        Assert.Equal("8", TestKit.Shown("PlayScreen/Score"));
    }

    [Fact]
    public void ContinueByGemsOrAdKeepsTheScoreRetryAndHome()
    {
        var p = Run(() => PlayerPrefs.SetInt("Gems", 12));
        FlipAndStand(p);
        FallOff(p);
        p.Execute("call GameOverScreen.OnUseGemsToContinueClicked");
        Assert.Equal("1", TestKit.Shown("PlayScreen/Score"));
        // Continuing with gems keeps the score of 1 and takes 5 of the 12 gems, leaving 7.
        Assert.Equal(7, PlayerPrefs.GetInt("Gems"));
        FallOff(p);
        // One continue was bought, so the cost has doubled to 10, above the 7 gems left; the click
        // that follows is refused, leaving the screen up and the gems unchanged.
        Assert.Equal("10 [red]", TestKit.Shown("GameOverScreen/Continue/Cost"));
        p.Execute("call GameOverScreen.OnUseGemsToContinueClicked");
        Assert.NotNull(TestKit.Shown("GameOverScreen"));
        Assert.Equal(7, PlayerPrefs.GetInt("Gems"));
        // The ad route still continues while the gems fall short.
        p.Execute("call GameOverScreen.OnWatchAdToContinueClicked");
        Assert.Equal("1", TestKit.Shown("PlayScreen/Score"));
        FallOff(p);
        p.Execute("call GameOverScreen.OnRetryClicked");
        // A new run: the coins carry over onto the first piece, whose gem is taken at once.
        Assert.Equal("5", TestKit.Shown("PlayScreen/Score"));
        FallOff(p);
        p.Execute("call GameOverScreen.OnHomeClicked");
        Assert.NotNull(TestKit.Shown("HomeScreen"));
    }

    [Fact]
    public void InterstitialAfterTheScheduledNumberOfGames()
    {
        var p = Run();
        FallOff(p);
        // No interstitial after the first game; over three games exactly one is logged.
        Assert.False(TestKit.Logged("Interstitial"));
        for (int i = 0; i < 2; i++)
        {
            p.Execute("call GameOverScreen.OnRetryClicked");
            FallOff(p);
        }
        Assert.Equal(1, Player.Log.Count(l => l.StartsWith("Interstitial")));
    }

    [Fact]
    public void HelpAfterFailsInARowUntilTheStickStandsUp()
    {
        var p = Run();
        for (int i = 0; i < 3; i++)
        {
            FallOff(p);
            p.Execute("call GameOverScreen.OnRetryClicked");
            // Help shows only on the run after the third fall in a row (i == 2), and standing the
            // stick up once hides it.
            Assert.Equal(i == 2, TestKit.Shown("PlayScreen/Help") != null);
        }
        FlipAndStand(p);
        Assert.Null(TestKit.Shown("PlayScreen/Help"));
    }

    [Fact]
    public void OptionsSoundAndQualityAreSavedAndRestored()
    {
        var p = TestKit.Start("main");
        p.Execute("call HomeScreen.OnOptionsClicked");
        Assert.Equal("ON", TestKit.Shown("OptionsScreen/Sound"));
        p.Execute("call OptionsScreen.OnSoundClicked");
        Assert.Equal("OFF", TestKit.Shown("OptionsScreen/Sound"));
        // Sound off is saved as the string "false" and mutes the background music source.
        Assert.Equal("false", PlayerPrefs.GetString("IsSoundOn"));
        Assert.True(AudioManager.instance.bgAudioSource.mute);
        Assert.Equal("GOOD", TestKit.Shown("OptionsScreen/Quality"));
        p.Execute("call OptionsScreen.OnQualityClicked");
        // Quality cycles GOOD, HIGH, LOW.
        Assert.Equal("HIGH", TestKit.Shown("OptionsScreen/Quality"));
        p.Execute("call OptionsScreen.OnQualityClicked");
        Assert.Equal("LOW", TestKit.Shown("OptionsScreen/Quality"));
        p.Execute("call OptionsScreen.OnHomeClicked");
        Assert.NotNull(TestKit.Shown("HomeScreen/SoundIcon [sound_off]"));

        string prefs = PlayerPrefs.path;
        // A second player started on the same prefs file must restore LOW as quality level 0 and
        // start with sound off, so no music is logged.
        new Player("main", prefs);
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        Assert.False(AudioManager.instance.isSoundOn);
        Assert.False(TestKit.Logged("Sound Music"));
    }

    [Fact]
    public void HomeSoundThemeAndLeaderboard()
    {
        var p = TestKit.Start("main");
        p.Execute("call HomeScreen.OnSoundClicked");
        Assert.NotNull(TestKit.Shown("HomeScreen/SoundIcon [sound_off]"));
        int theme = PlayerPrefs.GetInt("LastSelectedTheme");
        p.Execute("call HomeScreen.OnThemeSwitcherClicked");
        // The theme switcher saves a different theme index; with no score posted yet the
        // leaderboard logs that it has none.
        Assert.NotEqual(theme, PlayerPrefs.GetInt("LastSelectedTheme"));
        p.Execute("call HomeScreen.OnLeaderboardClicked");
        Assert.True(TestKit.Logged("Leaderboard: no scores"));
    }

    [Fact]
    public void InfoLinksOpen()
    {
        var p = TestKit.Start("main");
        p.Execute("call HomeScreen.OnInfoClicked");
        foreach (var button in new[] { "Share", "FB", "Website", "Rate" }) p.Execute("call InfoScreen.On" + button + "Clicked");
        var links = Player.Log.Where(l => l.StartsWith("OpenURL ")).ToList();
        // Each of the four buttons logs one OpenURL line; the store link ends with the app
        // identifier.
        Assert.Equal(4, links.Count);
        Assert.Contains(links, l => l.Contains("www.facebook.com"));
        Assert.Contains(links, l => l.Contains("www.example.com"));
        Assert.Contains(links, l => l.EndsWith("id=" + Application.identifier));
    }

    [Fact]
    public void EscapeTwiceWithinASecondQuits()
    {
        var p = Run();
        p.Execute("swipe 400 30");
        p.Execute("wait 1.2");
        p.Execute("key Escape");
        Assert.NotNull(TestKit.Shown("GUI: Press Again To Quit"));
        p.Execute("wait 3.5");
        // The quit prompt is still up 3.5 s after the key and gone by 5 s, by which time the fall
        // has reached the game over screen.
        Assert.NotNull(TestKit.Shown("GUI: Press Again To Quit"));
        p.Execute("wait 1.5");
        Assert.Null(TestKit.Shown("GUI: Press Again To Quit"));
        Assert.NotNull(TestKit.Shown("GameOverScreen"));
        // The first press after the prompt has cleared does not quit; a second press 0.5 s later
        // does.
        p.Execute("key Escape");
        Assert.False(p.Quit);
        p.Execute("wait 0.5");
        p.Execute("key Escape");
        Assert.True(p.Quit);
    }

    [Fact]
    public void PauseStopsGameTimeAndResumeRestartsIt()
    {
        var p = Run();
        p.Execute("swipe 20 400");
        p.Execute("call PlayScreen.OnPauseClicked");
        float z = Moving.position.z;
        p.Execute("wait 1");
        // Pausing mid-flip freezes the stick, so its z stays the same through a second of waiting.
        Assert.Equal(z, Moving.position.z);
        p.Execute("call PlayScreen.OnResumeClicked");
        p.Execute("wait 0.5");
        Assert.True(Moving.position.z > z + 0.5f);
    }

    [Fact]
    public void RPutsTheStickBackAtItsStart()
    {
        var p = Run();
        FlipAndStand(p);
        Assert.True(Stick.position.z > 1f);
        p.Execute("key R");
        // R puts the stick back at the origin, and the next forward flip still moves it more than
        // a unit without a perfect hit.
        Assert.Equal(Vector3.zero, Stick.position);
        p.Execute("swipe 20 400");
        p.Execute("wait 1");
        Assert.False(TestKit.Logged("perfectly"));
        Assert.True(Moving.position.z > 1f);
        Assert.Equal("2", TestKit.Shown("PlayScreen/Score"));
    }

    [Fact]
    public void ScoreWeighsTopplesGemsAndPerfectStops()
    {
        Run();
        var score = GamePlayManager.Instance.GameScore;
        score.OnTopple(); score.OnTopple(); score.OnCollected(); score.OnPerfect();
        // Weights: a topple is 1, a gem 5 and a perfect stop 2, so two topples, one gem and one
        // perfect give 2 + 5 + 2 = 9.
        Assert.Equal(2 * 1 + 5 + 2, score.GetScore());
        score.Reset();
        Assert.Equal(0, score.GetScore());
        // Reset zeroes the score, but the collected gem stays saved.
        Assert.Equal(1, PlayerPrefs.GetInt("Gems"));
    }

    [Fact]
    public void ContinueCostDoublesAndIsRedOnlyWhenTooDear()
    {
        Run(() => PlayerPrefs.SetInt("Gems", 10));
        var screen = UIManager.Instance.gameOverScreen;
        UIManager.Instance.ShowScreen(GameScreens.gameOver);
        // The cost doubles from 5 to 10 to 20 across continues; with 10 gems held, 10 is not red
        // and only 20 is, so red means more than the gems held, and the ad offer shows only on the
        // first game over.
        foreach (var (times, cost, red) in new[] { (1, "5", false), (2, "10", false), (3, "20", true) })
        {
            screen.UpdateInfo(GamePlayManager.Instance.GameScore, times);
            Assert.Equal(cost + (red ? " [red]" : ""), TestKit.Shown("GameOverScreen/Continue/Cost"));
            Assert.Equal(times == 1, TestKit.Shown("GameOverScreen/WatchAd") != null);
        }
    }

    [Fact]
    public void HighScoreNeedsToBeatTheSavedBest()
    {
        TestKit.Start("main", () => PlayerPrefs.SetInt("BestScore", 5));
        Assert.False(PlayerPrefsManager.CheckForHighScore(5));
        Assert.True(PlayerPrefsManager.CheckForHighScore(6));
        // Equalling the best is no high score; 6 beats 5 and is saved, so a second 6 no longer
        // counts.
        Assert.False(PlayerPrefsManager.CheckForHighScore(6));
        Assert.Equal(6, PlayerPrefs.GetInt("BestScore"));
    }

    [Fact]
    public void RecyclingStartsPastOffsetPlusBufferAndRenumbersThePieces()
    {
        Run();
        var manager = PlatformManagerOptimized.Instance;
        manager.CurrentTileIndex = 5;
        // Index 5 does not yet trigger recycling: still the 10 pieces placed at the start.
        Assert.Equal(10, (int)Field(manager, "placedPlatformsCount"));
        manager.CurrentTileIndex = 6;
        // Index 6 recycles two pieces from behind, so the count rises by two, the active pieces
        // are renumbered 0 to 9 and the nearest now sits two tiles out.
        Assert.Equal(12, (int)Field(manager, "placedPlatformsCount"));
        var active = Engine.Components().OfType<Platform>().Where(x => x.isActiveAndEnabled).OrderBy(x => x.platformIndex).ToList();
        Assert.Equal(Enumerable.Range(0, 10), active.Select(x => x.platformIndex));
        Assert.Equal(MainScene.Tile * 2, active[0].transform.position.z, 3);
    }

    [Fact]
    public void GroundTilesMoveAheadEveryRecycleDistance()
    {
        Run();
        var manager = PlatformManagerOptimized.Instance;
        manager.GetType().GetField("distanceTravelledInZ", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(manager, 25f);
        manager.CurrentTileIndex = 0;
        // With 25 units travelled in z, a tile change moves the first ground tile to z 40 and
        // leaves the second at 0.
        Assert.Equal(40f, manager.groundPool[0].position.z, 3);
        Assert.Equal(0f, manager.groundPool[1].position.z, 3);
    }

    [Fact]
    public void DifficultyRisesAtThresholdsAndStopsAtLevel2()
    {
        Run();
        var game = GamePlayManager.Instance;
        game.OnNewPlatformPlaced(14);
        // 14 placed pieces keep Level0 and 15 raise it to Level1; after 30 and then 100 it is
        // Level2, so 100 goes no higher.
        Assert.Equal(PlatformPatternDifficulty.Level0, game.Difficulty);
        game.OnNewPlatformPlaced(15);
        Assert.Equal(PlatformPatternDifficulty.Level1, game.Difficulty);
        game.OnNewPlatformPlaced(30);
        game.OnNewPlatformPlaced(100);
        Assert.Equal(PlatformPatternDifficulty.Level2, game.Difficulty);
    }
}
