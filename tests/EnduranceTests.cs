/*
 * Endurance mode is exercised from a save with ids 0 to 29 cleared and hyimcxih set. Each test
 * enters Endurance at one difficulty and drives it with pad taps, camera turns and waits through
 * GameSession. It then checks the printed state and sounds, the static counters on
 * EnduranceLevelManager and the save file on disk. Play holds the known path through each level,
 * so runs can be walked level by level. The tests cover the clock, the time bonuses, move
 * counting, the secret floors and what a finished, failed or restarted run leaves behind.
 */
using UnityEngine;
using Xunit;

public class EnduranceTests
{
    /// <summary>
    /// The Ready countdown is still running when this returns; most tests wait 3 s before their
    /// first counted step.
    /// </summary>
    static GameSession Run(string difficulty)
    {
        PlayerData save = GameSession.Progress(29);
        save.hyimcxih = true;
        GameSession game = new GameSession().WithSave(save).Launch();
        game.Do("click Endurance", "click " + difficulty);
        return game;
    }

    // Plays the current level's path to its goal, with a step onto its secret floor and back if
    // asked, and waits for the fall to the next one.
    static string Play(GameSession game, int level, bool secret = false)
    {
        string output = "";
        if (level == 2)
        {
            // Level 2's path starts with one step right and a camera turn to the left, and three
            // steps down then finish it.
            output += game.Step(GameSession.Right) + game.Do("click CamLeft", "wait 0.6");
            for (int i = 0; i < 3; i++)
            {
                output += game.Step(GameSession.Down);
            }
        }
        else
        {
            // Level 1 takes 2 + 1 = 3 steps right, level 3 takes 2, level 4 takes 3 and level 5
            // takes 4, and the pattern repeats every three levels.
            int steps = 2 + level % 3;
            if (secret)
            {
                // The detour up onto the secret floor and back down replaces the first right step,
                // so level 1 becomes Right, Up, Down, Right, Right.
                output += game.Step(GameSession.Right) + game.Step(GameSession.Up) + game.Step(GameSession.Down);
                steps--;
            }
            for (int i = 0; i < steps; i++)
            {
                output += game.Step(GameSession.Right);
            }
        }
        // 3.8 s covers the fall to the next level; the first test checks the new level id after
        // the same total wait.
        return output + game.Do("wait 3.8");
    }

    [Fact]
    public void AnEasyRunIsReadyThenGoesThroughAll29LevelsAndKeepsItsBestTime()
    {
        using (GameSession game = Run("Easy"))
        {
            string ready = game.State();
            Assert.Contains("Seconds \"45\"", ready);
            Assert.Contains("Ready \"Ready\"", ready);
            Assert.Contains("Go \"Go!\"", game.Do("wait 2.2", "state"));
            // This step comes while Go is still shown, and the player stays at the start; it is
            // not counted, since the three right steps below give exactly three moves.
            game.Step(GameSession.Right);
            Assert.Contains("player: (0, 1, 0)", game.State());
            string going = game.Do("wait 0.6", "state");
            Assert.DoesNotContain("Go \"Go!\"", going);
            Assert.Contains("Seconds \"44\"", going);

            // the secret floor is gone on easy; turns are no moves
            Assert.Null(GameSession.Find("Secret"));
            game.Do("click CamLeft", "wait 0.6", "click CamRight", "wait 0.6");
            Assert.Equal(0, EnduranceLevelManager.movesTaken);

            // From here to the level check, 3 × 0.4 + 1 + 2.8 = 5 s pass; with the 6 s bonus, the
            // range allows the clock to have run for 4 to 5.5 of them.
            float before = EnduranceLevelManager.timeRemaining;
            for (int i = 0; i < 3; i++)
            {
                game.Step(GameSession.Right);
            }
            Assert.Contains("TimeGivenValue \"+ 06\"00\"", game.Do("wait 1", "state"));
            game.Do("wait 2.8");
            Assert.Equal(2, EnduranceLevelManager.instance._levelData.levelId);
            Assert.Equal(3, EnduranceLevelManager.movesTaken);
            Assert.InRange(EnduranceLevelManager.timeRemaining, before + 6 - 5.5f, before + 6 - 4);

            string output = "";
            // Each level is first checked to be the current one before its path is walked, so a
            // wrong path shows up at the next level's check.
            for (int level = 2; level <= 29; level++)
            {
                Assert.Equal(level, EnduranceLevelManager.instance._levelData.levelId);
                output += Play(game, level);
            }
            string end = output + game.Do("state");
            float left = EnduranceLevelManager.timeRemaining;
            Assert.Contains("Result \"Complete\"", end);
            Assert.Contains("Difficulty \"Easy\"", end);
            Assert.Contains("NewBest", end);
            // The time score is the remaining time in hundredths of a second, floored: 12.345 s
            // left gives 1234.
            Assert.Contains("play games: score " + Mathf.FloorToInt(left * 100) + " on LEADERBOARD_ID_ENDURANCE_1_TIME", end);
            Assert.Contains("play games: score " + EnduranceLevelManager.movesTaken + " on LEADERBOARD_ID_ENDURANCE_1_MOVES", end);
            Assert.Contains("play games: achievement ACHIEVEMENT_HIKER_ID 100%", end);
            Assert.DoesNotContain("ACHIEVEMENT_PROFESSIONAL_MAPPER_ID", end);
            // Only the Easy best time is written; the Normal one stays 0.
            Assert.Equal(left, game.Saved().enduranceBestTimeEasy);
            Assert.Equal(0f, game.Saved().enduranceBestTimeNormal);

            // Replay goes back to level 1 with a full 45 s and no moves.
            string replay = game.Do("click Replay", "wait 0.1", "state");
            Assert.Contains("Seconds \"45\"", replay);
            Assert.Contains("Moves \"0\"", replay);
            Assert.Equal(1, EnduranceLevelManager.instance._levelData.levelId);
        }
    }

    [Fact]
    public void OnNormalTurnsCountAndTheSecretFloorAddsTimeOnceAndUnlocksItsLevel()
    {
        using (GameSession game = Run("Normal"))
        {
            Assert.Contains("Seconds \"30\"", game.State());
            // On Normal, the 3 s wait lets the countdown pass, and the two camera turns then count
            // as two moves.
            game.Do("wait 3", "click CamLeft", "wait 0.6", "click CamRight", "wait 0.6");
            Assert.Equal(2, EnduranceLevelManager.movesTaken);

            game.Step(GameSession.Right);
            float before = EnduranceLevelManager.timeRemaining;
            // From one step right, Up reaches level 1's secret floor, as in Play.
            string secret = game.Step(GameSession.Up) + game.Do("state");
            Assert.Contains("sound: secret", secret);
            Assert.Contains("SecretUnlocked", secret);
            Assert.Contains("TimeGivenValue \"+ 05\"00\"", secret);
            Assert.Contains("play games: achievement SECRET_PATHFINDER_ACHIEVEMENT_ID 100%", secret);
            // The 5 s bonus less up to 0.6 s of clock time around the 0.4 s roll gives the range
            // of +4.4 to +5.
            Assert.InRange(EnduranceLevelManager.timeRemaining, before + 4.4f, before + 5);
            // Id 900 now holds ltlgd, the value Progress writes for ids given as unlocked.
            Assert.Equal(PlayerData.dablbh.ltlgd, game.Saved().dhthd[900]);

            // once only
            game.Step(GameSession.Down);
            before = EnduranceLevelManager.timeRemaining;
            // A second visit plays no sound, and the roll only costs time.
            string again = game.Step(GameSession.Up);
            Assert.DoesNotContain("sound: secret", again);
            Assert.True(EnduranceLevelManager.timeRemaining < before);
        }
    }

    [Fact]
    public void OneRunCollectsAllSixSecretFloorsAndTheLastSecretLevelThenOpensFromTheClassicMenu()
    {
        using (GameSession game = Run("Normal"))
        {
            game.Do("wait 3");
            // The secret detour is taken on every level except 2, whose path in Play has none.
            for (int level = 1; level <= 7; level++)
            {
                string output = Play(game, level, level != 2);
                if (level == 2)
                {
                    continue;
                }
                // Level 1 unlocks id 900 and level n from 3 on unlocks 898 + n, so levels 3 to 7
                // give 901 to 905: six ids in all.
                int unlocked = level == 1 ? 900 : 898 + level;
                Assert.Contains("SECRET_PATHFINDER_ACHIEVEMENT_ID", output);
                Assert.Equal(PlayerData.dablbh.ltlgd, game.Saved().dhthd[unlocked]);
                // Only the sixth secret, on level 7, brings the master achievement.
                Assert.Equal(level == 7, output.Contains("SECRET_MASTER_ACHIEVEMENT_ID"));
            }

            // Pause, Exit and the confirmation leave the run; Classic then opens level 905, the
            // one the last secret unlocked.
            game.Do("click Pause", "wait 0.5", "click Exit", "click ExitYes", "wait 1", "click Classic", "click Level905", "wait 3");
            for (int i = 0; i < 4; i++)
            {
                game.Step(GameSession.Right);
            }
            Assert.Contains("LevelId \"Level 905\"", game.Do("wait 1", "state"));
            // Four steps right finish level 905, which is then saved as jxcwh, the value Progress
            // writes for cleared ids.
            Assert.Equal(PlayerData.dablbh.jxcwh, game.Saved().dhthd[905]);
        }
    }

    [Fact]
    public void OnFrenziedEveryStepCostsTwoSecondsAndTheSecretFloorTen()
    {
        using (GameSession game = Run("Frenzied"))
        {
            Assert.Contains("Seconds \"60\"", game.State());
            game.Do("wait 3");
            float before = EnduranceLevelManager.timeRemaining;
            game.Step(GameSession.Right);
            // A step costs 2 s plus the 0.4 s wait, so the clock drops by 2 to 2.6 s.
            Assert.InRange(EnduranceLevelManager.timeRemaining, before - 2.6f, before - 2);

            before = EnduranceLevelManager.timeRemaining;
            game.Step(GameSession.Up);
            // The secret floor adds 10 s while the step still costs its 2 s, giving before + 7.4
            // to before + 8.
            Assert.InRange(EnduranceLevelManager.timeRemaining, before + 10 - 2.6f, before + 10 - 2);
            // Both steps count as moves, including the one onto the secret floor.
            Assert.Equal(2, EnduranceLevelManager.movesTaken);
        }
    }

    [Fact]
    public void RunningOutOfTimeSoundsTheAlarmThenFailsTheRun()
    {
        using (GameSession game = Run("Normal"))
        {
            // 22 s into a 30 s Normal run, countdown included, no alarm has sounded yet.
            string calm = game.Do("wait 22");
            Assert.DoesNotContain("sound: alarm", calm);
            string alarm = game.Do("wait 12", "state");
            // Splitting on the alarm text gives one piece more than it occurs; 10 or 11 alarms are
            // accepted within these 12 s.
            Assert.InRange(alarm.Split("sound: alarm").Length - 1, 10, 11);
            Assert.Contains("Result \"Failed\"", alarm);
            // A failed run shows dashes in place of its time, posts no score and saves no best
            // time.
            Assert.Contains("TimeRemaining \"--\"--\"", alarm);
            Assert.DoesNotContain("NewBest", alarm);
            Assert.DoesNotContain("play games: score", alarm);
            Assert.Equal(0f, game.Saved().enduranceBestTimeNormal);
            Assert.False(GameManager.isInGame);
        }
    }

    [Fact]
    public void ADeathRestartsTheLevelAndCounts()
    {
        using (GameSession game = Run("Easy"))
        {
            game.Do("wait 3");
            // Play leaves the player at the start of level 2.
            Play(game, 1);
            float before = EnduranceLevelManager.timeRemaining;
            // Down from level 2's start leads off the floor, so the player dies.
            game.Step(GameSession.Down);
            string restarted = game.Do("wait 4.5", "state");
            Assert.Equal(1, EnduranceLevelManager.deathCount);
            Assert.Equal(2, EnduranceLevelManager.instance._levelData.levelId);
            Assert.Contains("player: (0, 1, 0)", restarted);
            // 0.4 + 4.5 = 4.9 s pass and the range allows 4 to 5.5 s off the clock; the death adds
            // no time.
            Assert.InRange(EnduranceLevelManager.timeRemaining, before - 5.5f, before - 4);
            // The restart skips the Ready countdown.
            Assert.DoesNotContain("Ready", restarted);
        }
    }
}
