/*
 * Each test starts the game through Play, which loads it afresh from a prefs file, then drives it
 * with text commands and checks the printed lines, the screen text, GameData through Data, and
 * scene objects through Find, All and Get. State passes between starts only through the prefs
 * path, so new Play(earlier.prefs) sees exactly what the earlier run saved. Returning and Started
 * build a player past the consent dialog and the tutorial, and Lose and Win move a started game to
 * either end. Play's assembly attribute turns off parallel tests, since every Play redirects the
 * one shared Console output.
 */
using System;
using System.Linq;
using Xunit;

/// <summary>The jobs of ../shared/JOBS.md, each through the scene that the example builds, driven as the example drives it.</summary>
public class JobTests {
    // A player who has answered the consent dialog and played once, so no tutorial shows.
    static string Returning(params string[] more) => Play.Saved(new[] { "setPrivacyFlags=1", "numGamesPlayed=1" }.Concat(more).ToArray());

    /// <summary>
    /// Builds a returning player with any extra saved lines and clicks play, so every caller begins
    /// in a running game with the tutorial skipped.
    /// </summary>
    static Play Started(params string[] saved) {
        Play play = new Play(Returning(saved));
        // The banner line is the sign that play really began; the test at 87 shows that a click
        // while the balloon menu is open only closes the menu.
        Assert.Contains("[ads] banner shown", play.Do("click play"));
        return play;
    }

    [Fact]
    public void StartLaysTheSavedLevelTheSameWayEachTime() {
        Play first = new Play(Returning());
        string printed = first.Printed();
        Assert.Contains("[analytics] initialized", printed);
        Assert.Contains("[facebook] app activated", printed);
        Assert.NotNull(first.Find("GameAnalytics(Clone)"));
        Assert.NotNull(first.Find("IronSourceEvents(Clone)"));
        Assert.NotNull(first.All("UnityEngine.Skybox")[0].material);
        // maxY is the finish height, read from GameData; level 1 with these saved values gives
        // 3350.
        float maxY = first.Data.maxY;
        Assert.Equal(3350f, maxY);
        dynamic[] obstacles = first.All("ObstacleScript");
        Assert.True(obstacles.Length > 5);
        // Every obstacle lies between 200 and maxY - 100, here 3250.
        Assert.All(obstacles, o => Assert.InRange((float)o.transform.position.y, 200f, maxY - 100));
        // Level 1 lays no power-up; the test at 176 finds one on level 5.
        Assert.Null(first.Find("powerup(Clone)"));
        // A pause followed by a resume reactivates the facebook app.
        Assert.Contains("[facebook] app activated", first.Do("pause") + first.Do("resume"));

        // The same prefs lay the same kinds at the same positions, so Layout is repeatable per
        // level and differs for level 2.
        Assert.Equal(first.Layout(), new Play(first.prefs).Layout());
        Assert.NotEqual(first.Layout(), new Play(Returning("currentLvl=2")).Layout());
    }

    [Fact]
    public void ConsentIsAskedUntilAnswered() {
        // With no prefs, Saved() writes an empty file, so setPrivacyFlags is unset and the dialog
        // appears.
        Play first = new Play();
        Assert.Contains("[consent] dialog shown", first.Printed());
        // The answer "off on" gives a facebook usage limit and grants both ad consents, while "on
        // off" at 50 revokes ad consent.
        string answered = first.Do("consent off on");
        Assert.Contains("[facebook] app event usage limited", answered);
        Assert.Contains("[ads] data privacy consent granted", answered);
        Assert.Contains("[consent] global data privacy consent granted", answered);
        // Once answered in this run, the dialog is not offered again.
        Assert.Equal("no consent dialog is shown", first.Do("consent on on"));

        // The answer reaches the prefs file, so the next start prints no consent lines at all.
        Play second = new Play(first.prefs);
        Assert.DoesNotContain("[consent]", second.Printed());
        Assert.Contains("[ads] data privacy consent revoked", new Play().Do("consent on off"));
    }

    [Fact]
    public void FirstGameShowsTheTutorialUntilATap() {
        // Only the privacy flag is saved and numGamesPlayed is absent, so this start counts as the
        // first game.
        Play play = new Play(Play.Saved("setPrivacyFlags=1"));
        string started = play.Do("click play");
        Assert.Contains("[analytics] progression Start level_1", started);
        Assert.Contains("[haptic] HeavyImpact", started);
        Assert.Contains("[tutorial]", started);
        Assert.DoesNotContain("[main_menu]", started);
        // Clicking play raises numGamesPlayed from 0 to 1 and saves it, as 70 confirms on the next
        // start.
        Assert.Equal(1, (int)play.Data.numGamesPlayed);
        Assert.Contains("[tutorial]", play.Do("wait 2"));
        // The tap that closes the tutorial does not hold the balloon: 0.1 s later it reports
        // released, and only the next press reports held.
        Assert.DoesNotContain("[tutorial]", play.Do("press 540"));
        Assert.Contains("released", play.Do("wait 0.1"));
        Assert.Contains("held", play.Do("press 540"));

        Play timedOut = new Play(Play.Saved("setPrivacyFlags=1"));
        timedOut.Do("click play");
        // Without a tap the tutorial is still up at 2 s but gone by 3 s.
        Assert.DoesNotContain("[tutorial]", timedOut.Do("wait 3"));
        Assert.Equal(1, (int)new Play(play.prefs).Data.numGamesPlayed);
    }

    [Fact]
    public void StartingUnlocksBalloonsByGamesAndDays() {
        // Clicking play raises 99 games to 100, which unlocks balloon index 5 and sets the
        // newBalloon badge flag.
        Play hundredth = Started("numGamesPlayed=99");
        Assert.True(hundredth.Data.unlockedBalloons[5]);
        Assert.True(hundredth.Data.newBalloon);

        // lastDayPlayed is stored as DateTime ticks; going back 30 hours with a streak of 2 makes
        // the start count as a further day and unlock key 4.
        string yesterday = DateTime.Now.AddHours(-30).Ticks.ToString();
        Assert.True(Started("consecutiveDays=2", "lastDayPlayed=" + yesterday).Data.unlockedBalloons.ContainsKey(4));
        // Two hours back keeps consecutiveDays at 2 and unlocks nothing.
        Play earlierToday = Started("consecutiveDays=2", "lastDayPlayed=" + DateTime.Now.AddHours(-2).Ticks);
        Assert.Equal(2, (int)earlierToday.Data.consecutiveDays);
        Assert.False(earlierToday.Data.unlockedBalloons.ContainsKey(4));
        // Three days back breaks the streak, so it restarts at 1.
        Assert.Equal(1, (int)Started("consecutiveDays=2", "lastDayPlayed=" + DateTime.Now.AddDays(-3).Ticks).Data.consecutiveDays);
    }

    [Fact]
    public void ATapWhileChoosingABalloonOnlyClosesTheMenu() {
        Play play = new Play(Returning());
        play.Do("click balloons");
        // With the menu open, clicking play starts nothing and shows no banner.
        Assert.DoesNotContain("[ads] banner shown", play.Do("click play"));
        Assert.False(play.Data.inBalloonMenu);
        // After 0.1 s the main menu is back and a second click starts the game.
        Assert.Contains("[main_menu]", play.Do("wait 0.1"));
        Assert.Contains("[ads] banner shown", play.Do("click play"));
    }

    [Fact]
    public void HoldingDeflatesAndDragsReleasingInflatesAndRises() {
        Play play = Started();
        // A press at x 540 held for 0.5 s deflates the balloon and trails smoke.
        string held = play.Do("press 540") + play.Do("wait 0.5");
        Assert.Contains("held, smoke", held);
        Assert.Contains("[sound] deflate", held);
        Assert.True(play.Balloon.transform.localScale.x < 0.1f);
        play.Do("move 300");
        float x = play.Balloon.transform.position.x;
        // Moving the finger from 540 to 300 moves the balloon to a higher x.
        Assert.True(x > 20, "a finger moving left on the screen moves the balloon to a higher x");
        play.Do("move 0");
        // The right-hand bound for x at the current size, e.g. scale 0.05 gives 100 - 11.84 - 9 =
        // 79.16; dragging to 0 pushes further but stays within half a unit of it.
        float lane = 100 - 236.89f * play.Balloon.transform.localScale.x - 9;
        Assert.InRange((float)play.Balloon.transform.position.x, x, lane + 0.5f);

        play.Do("move 540");
        Assert.True(play.Balloon.transform.position.x < x);
        float y = play.Balloon.transform.position.y, score = play.Data.currentScore;
        // Releasing inflates the balloon back above 0.09 in scale and lets it rise freely for 3 s.
        string released = play.Do("release") + play.Do("wait 3");
        Assert.Contains("[sound] inflate", released);
        Assert.Contains("released", released);
        Assert.True(play.Balloon.transform.localScale.x > 0.09f);
        float climbed = play.Balloon.transform.position.y - y;
        Assert.True(climbed > 100);
        // Score grows 25 per unit climbed, compared after rounding to whole numbers, so a 200-unit
        // climb adds 5000.
        Assert.Equal(25, ((float)play.Data.currentScore - score) / climbed, 0);
        // The camera trails the balloon by a fixed 111.6 units in y.
        Assert.Equal((float)play.Balloon.transform.position.y, (float)play.Find("camera").transform.position.y + 111.6f, 0);
        Assert.Contains("design unlock_balloon:balloon_stars", released);

        // Touch sets raw Input.touches phases instead of press and move commands.
        Play touched = Started();
        touched.Touch("Began", 540);
        touched.Do("wait 0.02");
        touched.Touch("Moved", 300);
        touched.Do("wait 0.02");
        touched.Touch("Stationary", 300);
        touched.Do("wait 0.02");
        // After a Stationary phase the balloon's x no longer changes, even over a further 0.5 s.
        float still = touched.Balloon.transform.position.x;
        touched.Do("wait 0.5");
        Assert.Equal(still, (float)touched.Balloon.transform.position.x);

        // audioOn=0 silences every sound line on press, release and rise.
        Play silent = Started("audioOn=0");
        Assert.DoesNotContain("[sound]", silent.Do("press 540") + silent.Do("release") + silent.Do("wait 1"));
    }

    /// <summary>
    /// Holding for 3.2 s shrinks the balloon until it drops, and by then the lose screen is up,
    /// since 144 to 148 show it appears between 2.2 and 3.2 s.
    /// </summary>
    static string Lose(Play play) => play.Do("press 540") + play.Do("wait 3.2");

    [Fact]
    public void TooSmallFallsAndTooBigPops() {
        Play play = Started();
        // After 2.2 s held, the balloon has popped and is falling, but the lose screen waits
        // another second.
        string fallen = play.Do("press 540") + play.Do("wait 2.2");
        Assert.Contains("popped", fallen);
        Assert.Contains("falling balloon", fallen);
        Assert.DoesNotContain("[lose_screen]", fallen);
        Assert.Contains("[lose_screen]", play.Do("wait 1"));
        // Once lost, the balloon model's renderer is turned off.
        Assert.False(play.Get(play.Find("balloon_model"), "UnityEngine.MeshRenderer").enabled);

        Play big = Started();
        // Setting scale 0.39 directly makes the balloon pop within 0.2 s, and its clone is
        // removed.
        big.Balloon.transform.localScale = big.Vector(0.39f, 0.39f, 0.39f);
        Assert.Contains("popped", big.Do("wait 0.2"));
        Assert.Null(big.Find("balloon(Clone)"));
        Assert.Contains("[lose_screen]", big.Do("wait 1"));
    }

    [Fact]
    public void ObstaclesPopTheBalloonAndBreakOnceClimbedPast() {
        Play play = Started();
        // Left alone for 6 s, the balloon rises and breaks the obstacles it passes; the last
        // "ahead:" listing holds no triangle.
        string climbed = play.Do("wait 6");
        Assert.Contains("[sound] break", climbed);
        Assert.Contains("[sound] wood", climbed);
        Assert.DoesNotContain("triangle", climbed.Substring(climbed.LastIndexOf("ahead:")));
        // Within a further 3.5 s it hits an obstacle and the lose screen shows.
        string hit = play.Do("wait 3.5");
        Assert.Contains("popped", hit);
        Assert.Contains("[lose_screen]", hit);
        // Watching the rewarded ad revives the balloon, which is released and rising again.
        play.Do("click retry_circle");
        play.Do("ad watch");
        Assert.Contains("released", play.Do("wait 2.5"));

        Play silent = Started("audioOn=0");
        Assert.DoesNotContain("[sound]", silent.Do("wait 6"));
    }

    [Fact]
    public void ThePowerUpRisesFastBreaksAheadAndEnds() {
        Play play = Started("currentLvl=5");
        dynamic power = play.Find("powerup(Clone)");
        float y = power.transform.position.y;
        // Placing the balloon 30 units below the power-up collects it within 0.5 s.
        play.Teleport(power.transform.position.x, y - 30);
        string started = play.Do("wait 0.5");
        Assert.Contains("POWER-UP", started);
        Assert.Contains("[sound] powerup", started);
        Assert.Null(play.Find("powerup(Clone)"));
        Assert.True(play.Get(play.Find("powerup_particles"), "UnityEngine.ParticleSystem").isPlaying);
        float top = play.Balloon.transform.position.y;
        // Every obstacle lower than 450 above the balloon has lost all its colliders, so it can no
        // longer pop it.
        Assert.All(play.All("ObstacleScript").Where(o => o.transform.position.y < top + 450),
            o => Assert.Empty(((System.Collections.IEnumerable)o.GetComponentsInChildren<UnityEngine.Collider>()).Cast<object>()));
        // The power-up still runs 2.4 s later, by which time the balloon has risen more than 400,
        // and it has ended 0.2 s after that.
        string rest = play.Do("wait 2.4");
        Assert.Contains("POWER-UP", rest);
        Assert.True(play.Balloon.transform.position.y - top > 400);
        Assert.DoesNotContain("POWER-UP", play.Do("wait 0.2"));
        Assert.False(play.Get(play.Find("powerup_particles"), "UnityEngine.ParticleSystem").isPlaying);
    }

    /// <summary>
    /// Placing the balloon 40 below maxY reaches the finish within 0.5 s.
    /// </summary>
    static string Win(Play play) {
        play.Teleport(0, play.Data.maxY - 40);
        return play.Do("wait 0.5");
    }

    [Fact]
    public void TheFinishWinsAndLoadsTheNextLevel() {
        Play play = Started("passedLevelStreak=3");
        string won = Win(play);
        Assert.Contains("won", won);
        Assert.Contains("progress: 1.00", won);
        // The next level is saved at the moment of winning, before it loads.
        Assert.Equal(2, (int)new Play(play.prefs).Data.currentLvl);
        string next = play.Do("wait 1");
        Assert.Contains("level: LVL. 2", next);
        // The streak rises from 3 to 4, which unlocks the stripes balloon, matching the
        // four-in-a-row challenge at 304.
        Assert.Contains("design unlock_balloon:balloon_stripes", next);
        Assert.Equal(4, (int)play.Data.passedLevelStreak);
        // The loaded level lays out exactly as a fresh start at level 2.
        Assert.Equal(new Play(Returning("currentLvl=2")).Layout(), play.Layout());
    }

    [Fact]
    public void InterstitialsWaitForEnoughGames() {
        // Starting raises games to 11 against a last interstitial at 5; this win only loads one,
        // and the second game (12) shows it and records 12.
        Play play = Started("numGamesPlayed=10", "lastInsterstitialShown=5");
        Assert.Contains("[ads] interstitial loaded", Win(play) + play.Do("wait 1"));
        Assert.Contains("LVL. 2", play.Do("wait 0.2") + play.Do("click play"));
        string shown = Win(play) + play.Do("wait 1");
        Assert.Contains("[ads] interstitial shown", shown);
        // While the interstitial is up, the screen stays on the won state until the ad is closed,
        // which then loads level 3.
        Assert.Contains(", won", play.Do("wait 2"));
        Assert.Contains("level: LVL. 3", play.Do("ad close"));
        Assert.Equal(12, (int)play.Data.lastInsterstitialShown);

        // A last interstitial at 7 is too recent for game 11, so nothing is even loaded.
        Play early = Started("numGamesPlayed=10", "lastInsterstitialShown=7");
        Assert.DoesNotContain("[ads] interstitial", Win(early) + early.Do("wait 1"));
    }

    [Fact]
    public void TheLoseScreenCountsDownTheContinueOnce() {
        Play play = Started();
        string lost = Lose(play);
        // The first loss offers a continue counting down from 5, one step per second.
        Assert.Contains("timer_text: 5", lost);
        Assert.DoesNotContain("GAME OVER", lost);
        Assert.Contains("timer_text: 4", play.Do("wait 1"));
        Assert.Contains("[ads] rewarded ad shown", play.Do("click retry_circle"));
        string revived = play.Do("ad watch");
        // The watched ad revives the balloon at size 0.100, released.
        Assert.Contains("size 0.100, released", revived);
        Assert.DoesNotContain("[lose_screen]", revived);
        string again = Lose(play);
        // A second loss in the same game goes straight to GAME OVER with no countdown.
        Assert.Contains("GAME OVER", again);
        Assert.DoesNotContain("timer_text", again);
        Assert.Contains("[analytics] progression Fail", play.Do("wait 3"));

        Play waited = Started();
        Lose(waited);
        // Letting the count run from 5 through 1 ends the game, and Fail is logged one second
        // later.
        Assert.Contains("timer_text: 1", waited.Do("wait 4"));
        Assert.Contains("[analytics] progression Fail", waited.Do("wait 1"));

        Play skipped = Started();
        Lose(skipped);
        skipped.Do("click retry_circle");
        // Skipping the ad shows GAME OVER, and Fail follows between 2.9 and 3.1 s later.
        Assert.Contains("GAME OVER", skipped.Do("ad skip"));
        Assert.DoesNotContain("[analytics] progression Fail", skipped.Do("wait 2.9"));
        Assert.Contains("[analytics] progression Fail", skipped.Do("wait 0.2"));

        Play noAd = Started();
        // With no rewarded ad ready, clicking retry revives the balloon at once.
        noAd.SetStatic("EasyMobile.Advertising", "rewardedAdReady", false);
        Lose(noAd);
        string revivedAtOnce = noAd.Do("click retry_circle");
        Assert.Contains("released", revivedAtOnce);
        Assert.DoesNotContain("[lose_screen]", revivedAtOnce);
    }

    [Fact]
    public void ALossSavesTheBestResetsTheMatchAndReloadsTheLevel() {
        Play play = Started("numGamesPlayed=5", "passedLevelStreak=2", "highscore=100");
        string layout = play.Layout();
        play.SetStatic("EasyMobile.Advertising", "interstitialReady", true);
        Lose(play);
        float score = play.Data.currentScore;
        play.Do("click retry_circle");
        play.Do("ad skip");
        string restarted = play.Do("wait 3");
        // The leaderboard gets the score rounded, which also becomes the saved highscore.
        Assert.Contains("[leaderboard] score " + Math.Round(score), restarted);
        Assert.Contains("[analytics] progression Fail level_1", restarted);
        Assert.Contains("[ads] interstitial shown", restarted);
        // A loss zeroes both the pass streak and the current score.
        Assert.Equal(0, (int)play.Data.passedLevelStreak);
        Assert.Equal(0f, (float)play.Data.currentScore);
        Assert.Equal((int)Math.Round(score), (int)new Play(play.prefs).Data.highscore);

        // Closing the interstitial reloads the same level with the same layout and shows the new
        // best.
        string reloaded = play.Do("ad close");
        Assert.Contains("best: " + Math.Round(score), reloaded);
        Assert.Equal(layout, play.Layout());
        // The first play click after the reload shows no banner; after 0.1 s a second click does.
        Assert.DoesNotContain("[ads] banner shown", play.Do("click play"));
        Assert.Contains("[ads] banner shown", play.Do("wait 0.1") + play.Do("click play"));
    }

    [Fact]
    public void ChoosingABalloonPutsItOnWhenUnlocked() {
        Play play = new Play(Returning("unlockedBalloons=1", "newBalloon=1"));
        // A saved newBalloon flag shows the NEW badge on the menu.
        Assert.Contains("badge: NEW", play.Do("wait 0"));
        float stand = play.Find("balloon_stand").transform.position.y;
        string open = play.Do("click balloons");
        Assert.Contains("[balloon_menu]", open);
        Assert.Contains("[haptic]", open);
        Assert.DoesNotContain("[main_menu]", open);
        // Opening the balloon menu moves the stand and clears the saved badge flag.
        Assert.NotEqual(stand, (float)play.Find("balloon_stand").transform.position.y);
        Assert.False(new Play(play.prefs).Data.newBalloon);

        // A locked balloon shows its challenge and the worn look stays balloon_red.
        string locked = play.Do("click balloon2");
        Assert.Contains("challenge: PASS 4 LEVELS IN A ROW", locked);
        Assert.Contains("look balloon_red", locked);
        Assert.Contains("look balloon_stars", play.Do("click balloon1"));
        // Choosing an unlocked balloon also recolours the explosion particles.
        Assert.Equal(1f, (float)play.Get(play.Find("explosion"), "UnityEngine.ParticleSystem").main.startColor.colorMin.g);
        Assert.Contains("[main_menu]", play.Do("click close"));
        // The chosen look is saved and worn on the next start.
        Assert.Contains("look balloon_stars", new Play(play.prefs).Do("wait 0"));
    }

    [Fact]
    public void SettingsToggleAudioAndVibration() {
        Play play = new Play(Returning());
        dynamic button = play.Get(play.Find("settings"), "UnityEngine.UI.Button");
        // Clicking settings disables its button for the 0.3 s opening, so a second click finds
        // nothing to press.
        Assert.Contains("[haptic]", play.Do("click settings"));
        Assert.False(button.interactable);
        Assert.Equal("nothing to click named settings", play.Do("click settings"));
        string opened = play.Do("wait 0.3");
        Assert.Contains("audio_label: AUDIO (ON) | vibrate_label: VIBRATE (ON)", opened);
        Assert.True(button.interactable);
        Assert.Contains("AUDIO (OFF)", play.Do("click audio_toggle"));
        Assert.Contains("VIBRATE (OFF)", play.Do("click vibration_toggle"));
        string closed = play.Do("click settings");
        Assert.DoesNotContain("audio_label", play.Do("wait 0.3"));
        // With both toggles off, closing settings and starting play give no haptic or sound lines.
        Assert.DoesNotContain("[haptic]", closed);
        Assert.DoesNotContain("[sound]", closed);
        string started = play.Do("click play");
        Assert.DoesNotContain("[haptic]", started);
        Assert.DoesNotContain("[sound]", started);
        Play next = new Play(play.prefs);
        next.Do("click settings");
        // Both toggles are saved and read back as off.
        Assert.Contains("AUDIO (OFF) | vibrate_label: VIBRATE (OFF)", next.Do("wait 0.3"));
    }

    [Fact]
    public void TheHudCountsUpToTheScoreAndShowsTheLevel() {
        Play play = Started("highscore=123", "currentLvl=3");
        string start = play.Do("wait 0");
        // The bar's end labels show the current level and the next.
        Assert.Contains("start_level: 3 | end_level: 4", start);
        play.Do("wait 1");
        float score = play.Data.currentScore;
        int shown = int.Parse(System.Text.RegularExpressions.Regex.Match(play.Do("wait 0"), @"score: (\d+)").Groups[1].Value);
        // The score text counts up toward the real score, so after one second it lies between 1
        // and that score.
        Assert.InRange(shown, 1, score);
        Assert.Contains("best: 123 | level: LVL. 3", new Play(play.prefs).Printed() + new Play(play.prefs).Do("wait 0"));
        // The progress text is parsed with the invariant culture because it prints a '.' decimal
        // point.
        float bar = float.Parse(System.Text.RegularExpressions.Regex.Match(play.Do("wait 0.5"), @"progress: ([\d.]+)").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
        // Progress is (balloonY - minY) / (maxY - minY), compared to two decimal places.
        Assert.Equal((play.Data.balloonY - play.Data.minY) / (play.Data.maxY - play.Data.minY), bar, 2);
    }

    [Fact]
    public void SavedDataIsThereOnTheNextStart() {
        // The fields are set on GameData directly and written by saveData, then each is compared
        // through reflection on the next start.
        Play first = new Play();
        dynamic gd = first.Data;
        gd.audioOn = false;
        gd.vibrationOn = false;
        gd.highscore = 4321;
        gd.currentLvl = 7;
        gd.unlockedBalloons[2] = true;
        gd.unlockedBalloons[5] = true;
        gd.chosenBalloonIndex = 5;
        gd.newBalloon = true;
        gd.numGamesPlayed = 42;
        gd.consecutiveDays = 2;
        gd.lastDayPlayed = new DateTime(2026, 12, 1, 8, 30, 0);
        gd.setPrivacyFlags = true;
        gd.lastInsterstitialShown = 40;
        gd.passedLevelStreak = 3;
        gd.saveData();

        dynamic next = new Play(first.prefs).Data;
        foreach (string field in new[] { "audioOn", "vibrationOn", "highscore", "currentLvl", "chosenBalloonIndex", "newBalloon", "numGamesPlayed",
                "consecutiveDays", "lastDayPlayed", "setPrivacyFlags", "lastInsterstitialShown", "passedLevelStreak" })
            Assert.Equal(gd.GetType().GetField(field).GetValue(gd), next.GetType().GetField(field).GetValue(next));
        // Only the unlocked balloon keys come back, here 2 and 5.
        Assert.Equal(new[] { 2, 5 }, ((System.Collections.Generic.IEnumerable<int>)next.unlockedBalloons.Keys).OrderBy(k => k));
    }

    [Fact]
    public void DragPlaneFollowsTheLargerAxis() {
        // Builds the analysis from a pointer delta alone and returns its plane.
        UI.Pagination.DragEventAnalysis.eDragPlane Plane(float x, float y) =>
            new UI.Pagination.DragEventAnalysis(new UnityEngine.EventSystems.PointerEventData { delta = new UnityEngine.Vector2(x, y) }).DragPlane;
        // The larger absolute component decides the plane: (-6, 5) is horizontal, (3, -5)
        // vertical, and equal sizes as in (4, -4) give None.
        Assert.Equal(UI.Pagination.DragEventAnalysis.eDragPlane.Horizontal, Plane(-6, 5));
        Assert.Equal(UI.Pagination.DragEventAnalysis.eDragPlane.Vertical, Plane(3, -5));
        Assert.Equal(UI.Pagination.DragEventAnalysis.eDragPlane.None, Plane(4, -4));
    }
}
