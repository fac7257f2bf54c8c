/*
 * Checks the main menu's launch, side panels, locks, settings, reset and service screens by
 * sending clicks, waits and taps to a GameSession and searching its state dump. A button name
 * followed directly by a newline means the button has no state tags, so "button Endurance\n"
 * asserts that it is plainly enabled. Saves come from GameSession.Progress, with fields edited
 * before Launch. Some tests relaunch the same session to see what survives.
 */
using System.IO;
using Xunit;

public class MenuTests
{
    [Fact]
    public void LaunchLoadsTheSaveAndReachesTheMainMenu()
    {
        using (GameSession game = new GameSession())
        {
            game.WithSave(GameSession.Progress(0, 1)).Launch();
            // With Progress(0, 1), Tutorial and Level1 are plain and Level2 is masked, and the
            // loaded dhthd holds ltlgd for level 1.
            string state = game.Do("click Classic", "wait 1", "state");

            Assert.Contains("scene: MainMenu", state);
            Assert.Contains("button Tutorial\n", state);
            Assert.Contains("button Level1\n", state);
            Assert.Contains("button Level2 [Mask/Hidden]", state);
            Assert.Equal(PlayerData.dablbh.ltlgd, GameManager.playerData.dhthd[1]);
        }
    }

    [Fact]
    public void SideMenusOpenWithTheSplitAnimationAndSwitch()
    {
        using (GameSession game = new GameSession())
        {
            game.Launch();
            // Before any click, the side panel sits at x 440 with width 0.
            Assert.Contains("SidePanel [x 440 width 0]", game.State());

            // At 0.2 seconds the slide is mid-way, at neither end. By 0.7 seconds the side panel
            // reaches x 0 and the main panel spans 360.
            string half = game.Do("click Classic", "wait 0.2", "state");
            Assert.DoesNotContain("SidePanel [x 440", half);
            Assert.DoesNotContain("SidePanel [x 0", half);

            string split = game.Do("wait 0.5", "state");
            Assert.Contains("MainPanel [x 0 width 360]", split);
            Assert.Contains("SidePanel [x 0 width 0]", split);
            Assert.Contains("button Classic (not interactable)", split);
            Assert.Contains("ClassicMenu", split);

            // Switching to Credits swaps the menu and makes Classic clickable again, with the
            // panel left where it was.
            string credits = game.Do("click Credits", "state");
            Assert.Contains("CreditsMenu", credits);
            Assert.DoesNotContain("ClassicMenu", credits);
            Assert.Contains("button Classic\n", credits);
            Assert.Contains("SidePanel [x 0 width 0]", credits);
        }
    }

    [Fact]
    public void LockedButtonsAreDimmedAndTheirNoticesHideAfterThreeSecondsOrATap()
    {
        using (GameSession game = new GameSession())
        {
            game.Launch();
            // Without a save, both locked buttons report disabled and dimmed, and clicking them
            // opens no menu and no notice.
            string menu = game.Do("click Endurance", "click TimeTrial", "state");
            Assert.Contains("button Endurance (disabled) (dimmed)", menu);
            Assert.Contains("button TimeTrial (disabled) (dimmed)", menu);
            Assert.DoesNotContain("EnduranceMenu", menu);
            Assert.DoesNotContain("Notice", menu);

            game.Do("click Classic");
            // The locked-level notice is still up at 2.8 seconds and gone by 3.1.
            Assert.Contains("ClassicNotice", game.Do("click Level3", "wait 2.8", "state"));
            Assert.DoesNotContain("ClassicNotice", game.Do("wait 0.3", "state"));

            Assert.Contains("ClassicNotice", game.Do("click Level900", "state"));
            // A tap removes the notice canvas before its timer runs out.
            Assert.DoesNotContain("NoticeCanvas", game.Do("tap 600 400", "state"));
        }
    }

    [Fact]
    public void UnlockedEnduranceAndTimeTrialMenusOpen()
    {
        using (GameSession game = new GameSession())
        {
            PlayerData data = GameSession.Progress(1, 2);
            // With hyimcxih set on a Progress(1, 2) save, both menus open. Time trial button 2
            // then shows the plain notice and button 30 the special one.
            data.hyimcxih = true;
            game.WithSave(data).Launch();

            Assert.Contains("EnduranceMenu", game.Do("click Endurance", "state"));
            string trials = game.Do("click TimeTrial", "wait 1", "state");
            Assert.Contains("TimeTrialMenu", trials);
            Assert.Contains("TimeTrialNotice", game.Do("click TimeTrialBtn 2", "state"));
            Assert.Contains("TimeSpecialNotice", game.Do("click TimeTrialBtn 30", "state"));
        }
    }

    [Fact]
    public void SettingsChangeAndSurviveARestart()
    {
        using (GameSession game = new GameSession())
        {
            game.WithSave(GameSession.Progress(0)).Launch();
            game.Do("click Settings", "click Control1", "click Colour2", "click Mute", "click InvertCam");
            // Each click updates PlayerPrefsManager at once, as the tuple assert shows before any
            // relaunch.
            Assert.Equal((1, 2, true, true), (PlayerPrefsManager.ControlType, PlayerPrefsManager.PlayerColour, PlayerPrefsManager.Mute, PlayerPrefsManager.InvertCam));

            // The relaunch rebuilds the settings screen from the stored values. The chosen control
            // is not interactable, colour 2 shows its Selected mark while colour 0 hides it, and
            // the sound and camera icons show their changed states.
            game.Launch();
            string settings = game.Do("click Settings", "state");
            Assert.Contains("button Control1 (not interactable)", settings);
            Assert.Contains("ControlDesc1", settings);
            Assert.Contains("button Colour2 [Selected]", settings);
            Assert.Contains("button Colour0 [Selected (hidden)]", settings);
            Assert.Contains("button Mute [SoundOn (hidden)]", settings);
            Assert.Contains("button InvertCam [CamNormal (hidden)]", settings);

            // muted, the tutorial's landing makes no sound; unmuted it does
            Assert.DoesNotContain("sound:", game.Do("click Classic", "click Tutorial", "wait 3"));
            game.Launch();
            game.Do("click Settings", "click Mute");
            Assert.Contains("sound: thud", game.Do("click Classic", "click Tutorial", "wait 3"));
        }
    }

    [Fact]
    public void ResetProgressAsksThenClearsTheSaveAndLocksTheButtons()
    {
        using (GameSession game = new GameSession())
        {
            PlayerData data = GameSession.Progress(3, 4);
            data.hyimcxih = true;
            game.WithSave(data).Launch();
            Assert.Contains("button Endurance\n", game.State());

            // Reset asks first. ResetNo closes the notice, and the save still holds its five dhthd
            // entries.
            Assert.Contains("ResetProgNotice", game.Do("click Settings", "click ResetProgress", "state"));
            Assert.DoesNotContain("ResetProgNotice", game.Do("click ResetNo", "state"));
            Assert.Equal(5, game.Saved().dhthd.Count);

            // ResetYes empties dhthd, clears hyimcxih and dims both buttons again on the same
            // screen.
            string reset = game.Do("click ResetProgress", "click ResetYes", "state");
            Assert.Contains("ProgResettedNotice", reset);
            Assert.Contains("button Endurance (disabled) (dimmed)", reset);
            Assert.Contains("button TimeTrial (disabled) (dimmed)", reset);
            Assert.Empty(game.Saved().dhthd);
            Assert.False(game.Saved().hyimcxih);
        }
    }

    [Fact]
    public void TheTimeTrialListShowsMedalsAndBestTimesFromTheSave()
    {
        using (GameSession game = new GameSession())
        {
            PlayerData data = GameSession.Progress(2);
            // Level 1 has three true flags and level 2 one. With kuxy 2, agdt 1 and oxdi 1 the
            // count reads 4.
            data.hyimbgc[1] = new PlayerTimeTrial(1, 75.234f, true, true, true, false);
            data.hyimbgc[2] = new PlayerTimeTrial(2, 125.5f, true, false, false, false);
            data.kuxy = 2;
            data.agdt = 1;
            data.oxdi = 1;
            game.WithSave(data).Launch();

            string list = game.Do("click TimeTrial", "wait 1", "state");
            Assert.Contains("MedalCount \"4 / 140\"", list);
            // Best times show as minutes, seconds and hundredths, so 75.234 becomes 01'15"23 and
            // 125.5 becomes 02'05"50. A level with no record has a hidden button.
            Assert.Contains("button TimeTrialBtn [Icon, Name \"Level 1\", BestTimeLabel \"Best\", BestTimeLabel/BestTime \"01'15\"23\", Medals/Bronze, Medals/Silver, Medals/Gold]", list);
            Assert.Contains("Name \"Level 2\", BestTimeLabel \"Best\", BestTimeLabel/BestTime \"02'05\"50\", Medals/Bronze]", list);
            Assert.Contains("button TimeTrialBtn [Hidden]", list);
            // bronze pushed right behind the higher medals
            UnityEngine.Transform first = GameSession.Find("TimeTrialBtn");
            Assert.Equal(20f, first.FindChild("Medals").FindChild("Bronze").localPosition.x);
        }
    }

    [Fact]
    public void HiScoresAndAchievementsShowTheServiceScreensWithWhatItHolds()
    {
        using (GameSession game = new GameSession())
        {
            PlayerData data = GameSession.Progress(1);
            data.jzhl = 2;
            data.yxabhw = 40;
            data.hyimcxih = true;
            // Do with no commands returns what launching printed: the sign-in and the achievements
            // reported from the save's values.
            string launch = game.WithSave(data).Launch().Do();
            Assert.Contains("play games: signed in", launch);
            // yxabhw 40 is reported as 40 steps on ACHIEVEMENT_ID_01, and ACHIEVEMENT_ID_04 is not
            // reported for this save.
            Assert.Contains("play games: achievement ACHIEVEMENT_ID_01 steps 40", launch);
            Assert.Contains("play games: achievement ACHIEVEMENT_ID_03 100%", launch);
            Assert.DoesNotContain("ACHIEVEMENT_ID_04", launch);
            Assert.Contains("play games: achievement ACHIEVEMENT_ID_05 100%", launch);

            string achievements = game.Do("click Achievements");
            // The achievements screen lists four entries, with ACHIEVEMENT_ID_02 at 40, and the
            // leaderboards screen lists none.
            Assert.Contains("play games: achievements screen (4)", achievements);
            Assert.Contains("  ACHIEVEMENT_ID_02 40", achievements);
            Assert.Contains("play games: leaderboards screen (0)", game.Do("click HiScores"));
        }
    }
}
