/*
 * Three xUnit facts each launch a GameSession, open the tutorial from the Classic menu and check
 * the text it returns: animation and sound lines, panels, buttons and player position. The first
 * runs every lesson through to the end panel and the save, the second checks the respawn after a
 * fall, and the third checks that the Escape menu pauses, resumes or leaves.
 */
using UnityEngine;
using Xunit;

public class TutorialTests
{
    [Fact]
    public void TheTutorialTeachesMovingAndTurningThenSavesItClearedAndLevel1Unlocked()
    {
        using (GameSession game = new GameSession().Launch())
        {
            string texts = game.Do("click Classic", "click Tutorial", "wait 10");
            Assert.Contains("animation: Welcome\n", texts);
            Assert.Contains("animation: Basics\n", texts);
            Assert.DoesNotContain("Movement", texts);
            // no moving before the movement lesson
            game.Step(GameSession.Right);
            Assert.Contains("player: (0, 1, 0)", game.State());

            string lesson = game.Do("wait 1.5", "state");
            Assert.Contains("animation: Movement", lesson);
            Assert.Contains("DownBtn", lesson);
            Assert.DoesNotContain("CamControls", lesson);
            game.Step(GameSession.Right);
            string turn = game.Do("wait 12", "state");
            // After the Movement lesson starts, one right step moves the player one unit along x,
            // from (0, 1, 0) to (1, 1, 0).
            Assert.Contains("player: (1, 1, 0)", turn);
            Assert.Contains("animation: Great\nanimation: Angles\nanimation: Rotate", turn);
            Assert.Contains("CamControls", turn);

            string goal = game.Do("click CamLeft", "wait 8");
            Assert.Contains("animation: Great\nsound: switch\nanimation: Goal", goal);
            // One CamLeft click leaves currentAngle at 2 and hides the active object before the
            // goal step.
            Assert.Equal(2, TutorialManager.instance.currentAngle);
            Assert.False(TutorialManager.instance.active.activeSelf);

            // The down step's output is joined with the wait's output, so the end panel and
            // complete sound can show up in either.
            string end = game.Step(GameSession.Down) + game.Do("wait 1", "state");
            Assert.Contains("EndPanel [x 0 width 0]", end);
            Assert.Contains("sound: complete", end);
            PlayerData saved = game.Saved();
            // Saved dhthd entries 0 and 1 must hold jxcwh and ltlgd once the tutorial ends.
            Assert.Equal(PlayerData.dablbh.jxcwh, saved.dhthd[0]);
            Assert.Equal(PlayerData.dablbh.ltlgd, saved.dhthd[1]);

            Assert.Contains("button Level1\n", game.Do("click MainMenu", "wait 0.1", "click Classic", "wait 0.1", "state"));
        }
    }

    [Fact]
    public void FallingOffTheTutorialFloorPutsThePlayerBackAtTheStart()
    {
        using (GameSession game = new GameSession().Launch())
        {
            game.Do("click Classic", "click Tutorial", "wait 11.5");
            game.Do(GameSession.Down, "wait 1");
            // One second after the down step at 11.5 seconds, y below zero shows the player left
            // the floor.
            Assert.True(PlayerBehaviour.instance.transform.position.y < 0);
            Assert.Contains("player: (0, 1, 0)", game.Do("wait 4", "state"));
        }
    }

    [Fact]
    public void TheTutorialsExitMenuResumesOrLeaves()
    {
        using (GameSession game = new GameSession().Launch())
        {
            game.Do("click Classic", "click Tutorial", "wait 0.5");
            Assert.Contains("ExitMenu", game.Do("key Escape", "wait 3", "state"));
            Assert.Equal(0f, Time.timeScale);
            // With timeScale at 0, two seconds pass with no animation line.
            Assert.DoesNotContain("animation:", game.Do("wait 2"));

            game.Do("click ExitNo");
            Assert.Equal(1f, Time.timeScale);
            Assert.Contains("animation: Welcome", game.Do("wait 1"));

            Assert.Contains("scene: MainMenu", game.Do("key Escape", "click ExitYes", "wait 0.1", "state"));
            Assert.Equal(1f, Time.timeScale);
            // ExitYes loads MainMenu, sets timeScale back to 1 and clears GameManager.tutorial.
            Assert.False(GameManager.tutorial);
        }
    }
}
