/*
 * Plays whole levels through a scripted GameSession and checks three things: the text its state
 * dump returns, the save it writes, and static fields of the level, pause and camera classes. Each
 * test builds a session with a chosen save, launches it and opens a level from the Classic menu.
 * It then feeds pad steps, clicks, swipes, key presses and waits in order, because each assertion
 * depends on the time reached by the commands before it. Path and Level are the shared helpers,
 * and Yaw turns a camera transform into whole degrees.
 */
using UnityEngine;
using Xunit;

public class LevelTests
{
    // The pad's taps that walk the level-1 path (+x at camera angle 1).
    static string Path(GameSession game, int steps)
    {
        // Joins the text each Step returns, so callers can search one string for sounds or service
        // calls raised during the walk.
        string output = "";
        for (int i = 0; i < steps; i++)
        {
            output += game.Step(GameSession.Right);
        }
        return output;
    }

    static GameSession Level(int id, PlayerData save, string lang = "en_US.UTF-8")
    {
        // Launches with the given save and language, opens the level from the Classic menu and
        // waits 2 seconds before the caller's first step.
        GameSession game = new GameSession(lang).WithSave(save).Launch();
        game.Do("click Classic", "click Level" + id, "wait 2");
        return game;
    }

    [Fact]
    public void Level1IsPlayedWithThePadToTheCompleteScreenAndUnlocksTheNext()
    {
        using (GameSession game = Level(1, GameSession.Progress(0, 1)))
        {
            Assert.Contains("player: (0, 1, 0) camera angle 1", game.State());
            // Three steps along +x take the player from x 0 to x 3, where the asserts below expect
            // the complete screen.
            Path(game, 3);
            string end = game.Do("wait 1", "state");
            Assert.Contains("LevelId \"Level 01\"", end);
            Assert.Contains("TimeTrialUnlocked", end);
            Assert.Contains("player: (3, 1, 0)", end);
            PlayerData saved = game.Saved();
            // After the finish, dhthd holds jxcwh for level 1 and ltlgd for level 2, and yxabhw
            // equals 3.
            Assert.Equal(PlayerData.dablbh.jxcwh, saved.dhthd[1]);
            Assert.Equal(PlayerData.dablbh.ltlgd, saved.dhthd[2]);
            Assert.Equal(3, saved.yxabhw);

            Assert.Contains("LevelName \"Level 2\"", game.Do("click Next", "wait 1", "state"));
        }
    }

    [Fact]
    public void Level2IsSolvedByTurningTheCamera()
    {
        using (GameSession game = Level(2, GameSession.Progress(1, 2)))
        {
            // without a turn the path ends on the link tile
            Path(game, 2);
            Assert.Contains("player: (2, 1, 0) camera angle 1", game.State());

            // After the Left step, CamLeft turns angle 1 to 2, and the Down step then lands on z
            // 3, as the assert shows.
            game.Step(GameSession.Left);
            game.Do("click CamLeft", "wait 1");
            game.Step(GameSession.Down);
            Assert.Contains("player: (2, 1, 3) camera angle 2", game.State());
            game.Step(GameSession.Down);
            game.Step(GameSession.Down);
            // Two more Down steps end the level, shown by the complete screen's LevelId.
            Assert.Contains("LevelId \"Level 02\"", game.Do("wait 1", "state"));
        }
    }

    [Fact]
    public void FallingOffRestartsTheLevel()
    {
        using (GameSession game = Level(1, GameSession.Progress(0, 1)))
        {
            // Kept so the asserts below can show that the restart replaced the manager rather than
            // reusing it.
            LevelManager first = LevelManager.instance;
            game.Step(GameSession.Up);
            // Up at angle 1 walks off the level, and after 1 second the player's y is below zero.
            Assert.Contains("player: (0, -", game.Do("wait 1", "state"));
            // After 4 more seconds the player is back at the start, the old manager compares equal
            // to null and LevelManager.instance is set again.
            string restarted = game.Do("wait 4", "state");
            Assert.Contains("player: (0, 1, 0)", restarted);
            Assert.True(first == null);
            Assert.True(LevelManager.instance != null);
        }
    }

    [Fact]
    public void PauseStopsTheTimerResumeCountsDownAndExitAsksFirst()
    {
        PlayerData save = GameSession.Progress(1, 2);
        using (GameSession game = new GameSession().WithSave(save).Launch())
        {
            // Opens the first time trial, lets 1.5 seconds of it run, then pauses.
            game.Do("click TimeTrial", "wait 0.5", "click TimeTrialBtn", "wait 1.5", "click Pause");
            float paused = LevelManager.timeTaken;
            string menu = game.Do("wait 2", "state");
            Assert.Contains("PauseMenu", menu);
            // Two seconds in the pause menu leave timeTaken unchanged and timeScale at 0.
            Assert.Equal(paused, LevelManager.timeTaken);
            Assert.Equal(0f, Time.timeScale);

            // Resume starts a countdown instead of play: it shows 3 at once and 1 after 2.5
            // seconds, with the timer still frozen.
            Assert.Contains("CountdownText \"3\"", game.Do("click Resume", "state"));
            Assert.Contains("CountdownText \"1\"", game.Do("wait 2.5", "state"));
            Assert.Equal(paused, LevelManager.timeTaken);
            // One more second ends the countdown and the timer runs again. Pause stays locked for
            // 13 seconds after Resume, and by 14 seconds it shows its cooldown fill at 0.
            string running = game.Do("wait 1", "state");
            Assert.DoesNotContain("Countdown", running);
            Assert.True(LevelManager.timeTaken > paused);
            Assert.Contains("button Pause (not interactable)", running);
            Assert.Contains("button Pause (not interactable)", game.Do("wait 9.5", "state"));
            Assert.Contains("button Pause [Cooldown (fill 0)]", game.Do("wait 1", "state"));

            // Exit opens a warning first, and ExitNo closes it while staying in the level scene.
            Assert.Contains("ExitWarning", game.Do("click Pause", "click Exit", "state"));
            string stay = game.Do("click ExitNo", "state");
            Assert.DoesNotContain("ExitWarning", stay);
            Assert.Contains("scene: Level", stay);
            // ExitYes loads the main menu with timeScale back at 1, so leaving from a pause does
            // not leave the game frozen.
            Assert.Contains("scene: MainMenu", game.Do("click Exit", "click ExitYes", "wait 0.1", "state"));
            Assert.Equal(1f, Time.timeScale);
        }
    }

    [Fact]
    public void TheBackKeyAndLosingTheScreenPauseOutsideTheCooldown()
    {
        using (GameSession game = Level(1, GameSession.Progress(0, 1)))
        {
            // Escape pauses at once at the level start. After Resume and the 4 second wait,
            // neither Escape nor going to the background pauses.
            Assert.Contains("PauseMenu", game.Do("key Escape", "state"));
            game.Do("click Resume", "wait 4");
            Assert.DoesNotContain("PauseMenu", game.Do("key Escape", "background", "state"));

            // Ten more seconds pass the cooldown. Returning to the foreground still does not
            // pause, but going to the background does and sets PauseManager.isPaused.
            game.Do("foreground", "wait 10");
            Assert.DoesNotContain("PauseMenu", game.Do("foreground", "state"));
            Assert.Contains("PauseMenu", game.Do("background", "state"));
            Assert.True(PauseManager.isPaused);
        }
    }

    [Fact]
    public void SwipesMoveAndTurnAsEachControlTypeReadsThem()
    {
        using (GameSession game = new GameSession())
        {
            // type 0: the pad moves, a sideways swipe turns
            PlayerPrefsManager.ControlType = 0;
            game.WithSave(GameSession.Progress(0, 1)).Launch();
            game.Do("click Classic", "click Level1", "wait 2");
            game.Step(GameSession.Right);
            // A rightward swipe of 200 pixels turns the camera from angle 1 to 4, and the leftward
            // one turns it back.
            game.Do("swipe 900 400 1100 400", "wait 1");
            Assert.Contains("player: (1, 1, 0) camera angle 4", game.State());
            Assert.Contains("camera angle 1", game.Do("swipe 1100 400 900 400", "wait 1", "state"));

            // type 1: no pad; a swipe up and right moves along +x, a flat one does nothing
            PlayerPrefsManager.ControlType = 1;
            game.Launch();
            game.Do("click Classic", "click Level1", "wait 2");
            Assert.DoesNotContain("DownBtn", game.State());
            // The diagonal swipe, 150 pixels in both x and y, steps one tile along +x. The flat
            // 200 pixel swipe leaves the player in place.
            game.Do("swipe 600 300 750 450", "wait 0.5");
            Assert.Contains("player: (1, 1, 0) camera angle 1", game.State());
            game.Do("swipe 600 300 800 300", "wait 0.5");
            Assert.Contains("player: (1, 1, 0) camera angle 1", game.State());
            // the tap that pauses ends its touch: a tap after the resume is no swipe
            game.Do("click Pause", "click Resume", "wait 3.5", "tap 600 400", "wait 0.5");
            Assert.Contains("player: (1, 1, 0) camera angle 1", game.State());

            // type 3: the left half moves, the right half turns
            PlayerPrefsManager.ControlType = 3;
            game.Launch();
            game.Do("click Classic", "click Level1", "wait 2");
            Assert.Contains("ScreenSplit", game.State());
            // The left-half swipe moves one tile, and the leftward swipe from x 1000 to 800 on the
            // right half turns angle 1 to 2.
            game.Do("swipe 200 300 350 450", "wait 0.5");
            game.Do("swipe 1000 300 800 300", "wait 1");
            Assert.Contains("player: (1, 1, 0) camera angle 2", game.State());
        }
    }

    [Fact]
    public void TheTurnButtonsTurnTheCameraTheOtherWayWithInvertCamera()
    {
        using (GameSession game = Level(1, GameSession.Progress(0, 1)))
        {
            // CamLeft goes from 1 to 2, then CamRight goes back and on to 4, so the angles wrap
            // around. Yaw checks that the camera's actual rotation equals CAM_ANGLE_2.
            Assert.Contains("camera angle 2", game.Do("click CamLeft", "wait 1", "state"));
            Assert.Equal(CameraBehaviour.CAM_ANGLE_2, Yaw(CameraBehaviour.instance.transform));
            Assert.Contains("camera angle 1", game.Do("click CamRight", "wait 1", "state"));
            Assert.Contains("camera angle 4", game.Do("click CamRight", "wait 1", "state"));

            PlayerPrefsManager.InvertCam = true;
            // With InvertCam set mid-level, CamLeft now lowers the angle from 4 to 3, the way
            // CamRight did before.
            Assert.Contains("camera angle 3", game.Do("click CamLeft", "wait 1", "state"));
            Assert.Contains("camera angle 4", game.Do("click CamRight", "wait 1", "state"));
        }
    }

    /// <summary>
    /// Rotates the forward axis by the transform and takes atan2 of x over z in degrees. It rounds,
    /// then adds 360 before the modulo so the result lies in 0 to 359: a forward of (-1, 0, 0)
    /// gives -90, then 270.
    /// </summary>
    static int Yaw(Transform t)
    {
        Vector3 f = t.rotation * Vector3.forward;
        return ((int)System.Math.Round(System.Math.Atan2(f.x, f.z) * 180 / System.Math.PI) + 360) % 360;
    }

    [Fact]
    public void ATimeTrialEarnsMedalsByTheLevelsTimesKeepsTheBestAndReportsTheScore()
    {
        using (GameSession game = new GameSession().WithSave(GameSession.Progress(1, 2)).Launch())
        {
            game.Do("click TimeTrial", "wait 0.5", "click TimeTrialBtn", "wait 1.5");
            Assert.Contains("TimerPanel", game.State());
            string end = Path(game, 3) + game.Do("wait 2", "state");
            PlayerTimeTrial record = game.Saved().hyimbgc[1];
            float best = record.bgch;
            LevelData level = LevelManager.instance._levelData;
            Assert.Contains("NewRecord", end);
            // The expected score is the best time floored to hundredths, times 10; the
            // multiplication binds before the string concatenation. For example, a best of 2.345
            // seconds gives 234, then 2340.
            Assert.Contains("play games: score " + Mathf.FloorToInt(best * 100) * 10 + " on LEADERBOARD_ID_LEVEL_1", end);
            // Gold and Dev lines appear exactly when the saved best is within the level's goldTime
            // and devTime, while Bronze is expected whatever the time.
            Assert.Equal(best <= level.goldTime, end.Contains("      Gold\n"));
            Assert.Equal(best <= level.devTime, end.Contains("      Dev\n"));
            Assert.Contains("      Bronze\n", end);
            Assert.Equal((true, true), (record.kuxy, record.agdt));
            Assert.Equal(1, game.Saved().kuxy);

            // a slower run keeps the record and counts no medal twice
            game.Do("click Replay", "wait 4");
            // After a 4 second wait the replay walks the same path, which leaves bgch and the kuxy
            // total unchanged and plays no medal sound.
            string slower = Path(game, 3) + game.Do("wait 2", "state");
            Assert.DoesNotContain("NewRecord", slower);
            Assert.Equal(best, game.Saved().hyimbgc[1].bgch);
            Assert.Equal(1, game.Saved().kuxy);
            Assert.DoesNotContain("sound: medal", slower);
        }
    }

    [Fact]
    public void FinishingTheLastLevelSetsTheChallengeFinished()
    {
        using (GameSession game = Level(29, GameSession.Progress(28, 29)))
        {
            // Level 29 takes four steps. Its complete screen has no usable Next, reports the
            // challenge achievement and sets hyimcxih.
            string end = Path(game, 4) + game.Do("wait 1", "state");
            Assert.Contains("button Next (not interactable)", end);
            Assert.Contains("play games: achievement ACHIEVEMENT_ID_FINISHED_CHALLENGE 100%", end);
            Assert.True(game.Saved().hyimcxih);
            // The plain Endurance line shows the button is no longer disabled once hyimcxih is
            // set.
            Assert.Contains("button Endurance\n", game.Do("click MainMenu", "wait 0.1", "state"));
        }
    }

    [Theory]
    [InlineData("ja_JP.UTF-8", "ステージ 1", "jp")]
    [InlineData("zh_TW.UTF-8", "關卡 1", "zh_tw")]
    [InlineData("zh_HK.UTF-8", "关卡 1", "zh_cn")]
    public void LevelNamesShowInTheSystemLanguage(string lang, string name, string font)
    {
        using (GameSession game = Level(1, GameSession.Progress(0, 1), lang))
        {
            Assert.Contains("LevelName \"" + name + "\"", game.State());
            Assert.Equal(font, LevelManager.instance.levelNameText.font.name);
        }
    }
}
