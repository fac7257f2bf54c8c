/*
 * Connects the game to Google Play Games through Unity's Social API. Start builds a Play Games
 * configuration with saved games enabled, initializes and activates the platform so Social calls
 * are routed to it, then signs the local user in. A successful sign-in re-reports achievements
 * derived from GameManager.playerData. Other code reaches the component through the static
 * instance to report named achievements, submit scores and open leaderboard screens; each of these
 * maps a string or integer onto a fixed ID with a switch. Every result callback discards its
 * success flag, so nothing here reacts to a rejected report.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class SocialManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start rather than Awake, so it stays null until this component's Start has run;
    /// code calling through it from another Awake sees null.
    /// </summary>
    public static SocialManager instance;

    void Start()
    {
        instance = this;
        
        //modifies to Google Play Games call
        PlayGamesClientConfiguration configuration = new PlayGamesClientConfiguration.Builder().EnableSavedGames().Build();
        // InitializeInstance has to come before Activate, and both before Login, because Activate
        // makes Play Games the active Social platform; authenticating earlier would go through
        // Unity's default platform instead.
        PlayGamesPlatform.InitializeInstance(configuration);
        PlayGamesPlatform.Activate();
         
        // Called once from Start, but Login is public and static, so other code can call it again
        // later to retry sign-in.
        Login();
    }

    //logs player into Google Play Games
    public static void Login()
    {
        // Authentication completes asynchronously and the delegate runs later with the result; on
        // failure nothing further happens here and there is no retry.
        Social.localUser.Authenticate(delegate (bool success)
        {
            //when player is logged in
            if (success)
            {
                // Runs only after a successful sign-in, so progress held in playerData is pushed
                // to the service each time sign-in succeeds.
                UnlockPreviousAchievements();
            }
        });
    }

    //checks previously unlocked achievements and unlocks accordingly
    public static void UnlockPreviousAchievements()
    {
        // The authenticated check lets this be called at any time; when no user is signed in it
        // reports nothing.
        if (Social.localUser.authenticated)
        {
            // SetStepsAtLeast raises an incremental achievement to the given step count but never
            // lowers it, so resending the same yxabhw value on every login is harmless. Both IDs
            // receive the same count.
            PlayGamesPlatform.Instance.SetStepsAtLeast("ACHIEVEMENT_ID_01", GameManager.playerData.yxabhw, (bool success) => { });
            PlayGamesPlatform.Instance.SetStepsAtLeast("ACHIEVEMENT_ID_02", GameManager.playerData.yxabhw, (bool success) => { });
            // Reporting 100.0 unlocks a standard achievement outright. This one needs jzhl above
            // 1, so a value of 0 or 1 reports nothing.
            if (GameManager.playerData.jzhl > 1) { Social.ReportProgress("ACHIEVEMENT_ID_03", 100.0, (bool success) => { }); }
            // Only an exact match reports here: a jzhl of 36 or 38 skips this unlock.
            if (GameManager.playerData.jzhl == 37) { Social.ReportProgress("ACHIEVEMENT_ID_04", 100.0, (bool success) => { }); }
            if (GameManager.playerData.hyimcxih) { Social.ReportProgress("ACHIEVEMENT_ID_05", 100.0, (bool success) => { }); }
        }
    }

    //submit achievement progress to Google Play Games
    public void ReportAchievement(string name)
    {
        // The log runs before the switch, so an unrecognised name is still logged but reports
        // nothing.
        Debug.Log("Submitted achievement: " + name);

        // Matching is exact and case-sensitive: "Oiled" or "oiled " falls through every case
        // without any error.
        switch (name)
        {
            case "miscalculation":
                Social.ReportProgress("ACHIEVEMENT_ID_MISCALCULATION", 100.0, (bool success) => { });
                break;
            case "oiled":
                Social.ReportProgress("ACHIEVEMENT_ID_OILED", 100.0, (bool success) => { });
                break;
            case "spoderman":
                Social.ReportProgress("ACHIEVEMENT_ID_SPODERMAN", 100.0, (bool success) => { });
                break;
            case "tumbling":
                Social.ReportProgress("ACHIEVEMENT_ID_TUMBLING", 100.0, (bool success) => { });
                break;
        }
    }
    
    //show leaderboard of corresponding level to which it is called
    public void ShowLeaderboard(bool endurance, int levelID)
    {
        // In endurance mode only the time leaderboards for levels 1 to 3 are opened; the moves
        // leaderboards that SubmitScoreToLeaderboards writes are not opened from here.
        if (endurance)
        {
            switch (levelID)
            {
                case 1: PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_ENDURANCE_1_TIME"); break;
                case 2: PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_ENDURANCE_2_TIME"); break;
                case 3: PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_ENDURANCE_3_TIME"); break;
            }
        }
        else
        {
            // Valid IDs are 1 to 29 and 900 to 905; any other value, such as 0 or 30, opens no
            // screen. This list matches the two-argument SubmitScoreToLeaderboards, so adding a
            // level means adding a case to both switches.
            switch (levelID)
            {
                case 1: PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_LEVEL_1"); break;
                case 2: PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_LEVEL_2"); break;
                case 3: PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_LEVEL_3"); break;
                case 4: PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_LEVEL_4"); break;
                case 5: PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_LEVEL_5"); break;
                case 6: PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_LEVEL_6"); break;
                case 7: PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_LEVEL_7"); break;
                case 8: PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_LEVEL_8"); break;
                case 9: PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_LEVEL_9"); break;
                case 10: PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_LEVEL_10"); break;
                case 11: PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_LEVEL_11"); break;
                case 12: PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_LEVEL_12"); break;
                case 13: PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_LEVEL_13"); break;
                case 14: PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_LEVEL_14"); break;
                case 15: PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_LEVEL_15"); break;
                case 16: PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_LEVEL_16"); break;
                case 17: PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_LEVEL_17"); break;
                case 18: PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_LEVEL_18"); break;
                case 19: PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_LEVEL_19"); break;
                case 20: PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_LEVEL_20"); break;
                case 21: PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_LEVEL_21"); break;
                case 22: PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_LEVEL_22"); break;
                case 23: PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_LEVEL_23"); break;
                case 24: PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_LEVEL_24"); break;
                case 25: PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_LEVEL_25"); break;
                case 26: PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_LEVEL_26"); break;
                case 27: PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_LEVEL_27"); break;
                case 28: PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_LEVEL_28"); break;
                case 29: PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_LEVEL_29"); break;
                case 900: PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_LEVEL_900"); break;
                case 901: PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_LEVEL_901"); break;
                case 902: PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_LEVEL_902"); break;
                case 903: PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_LEVEL_903"); break;
                case 904: PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_LEVEL_904"); break;
                case 905: PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_LEVEL_905"); break;
            }
        }
    }

    //submit score to leaderboard of corresponding level to which it is called
    public void SubmitScoreToLeaderboards(int timeRem, int moveCount, int difficulty)
    {
        // Each difficulty sends two scores: for difficulty 2, timeRem goes to ENDURANCE_2_TIME and
        // moveCount to ENDURANCE_2_MOVES. Any difficulty other than 1, 2 or 3 submits nothing. The
        // overload is chosen by argument count: three ints reach this endurance version, two reach
        // the per-level one below.
        switch (difficulty)
        {
            case 1:
                // Social.ReportScore takes a long, so the int score is widened implicitly.
                Social.ReportScore(timeRem, "LEADERBOARD_ID_ENDURANCE_1_TIME", (bool success) => { });
                Social.ReportScore(moveCount, "LEADERBOARD_ID_ENDURANCE_1_MOVES", (bool success) => { });
                break;
            case 2:
                Social.ReportScore(timeRem, "LEADERBOARD_ID_ENDURANCE_2_TIME", (bool success) => { });
                Social.ReportScore(moveCount, "LEADERBOARD_ID_ENDURANCE_2_MOVES", (bool success) => { });
                break;
            case 3:
                Social.ReportScore(timeRem, "LEADERBOARD_ID_ENDURANCE_3_TIME", (bool success) => { });
                Social.ReportScore(moveCount, "LEADERBOARD_ID_ENDURANCE_3_MOVES", (bool success) => { });
                break;
        }
    }

    /// <summary>
    /// Submits timeTaken to the single board for levelID. As in ShowLeaderboard, only 1 to 29 and
    /// 900 to 905 match, and any other level ID is dropped silently. Unlike the endurance overload,
    /// no moves score is sent.
    /// </summary>
    public void SubmitScoreToLeaderboards(int timeTaken, int levelID)
    {
        switch (levelID)
        {
            case 1: Social.ReportScore(timeTaken, "LEADERBOARD_ID_LEVEL_1", (bool success) => { }); break;
            case 2: Social.ReportScore(timeTaken, "LEADERBOARD_ID_LEVEL_2", (bool success) => { }); break;
            case 3: Social.ReportScore(timeTaken, "LEADERBOARD_ID_LEVEL_3", (bool success) => { }); break;
            case 4: Social.ReportScore(timeTaken, "LEADERBOARD_ID_LEVEL_4", (bool success) => { }); break;
            case 5: Social.ReportScore(timeTaken, "LEADERBOARD_ID_LEVEL_5", (bool success) => { }); break;
            case 6: Social.ReportScore(timeTaken, "LEADERBOARD_ID_LEVEL_6", (bool success) => { }); break;
            case 7: Social.ReportScore(timeTaken, "LEADERBOARD_ID_LEVEL_7", (bool success) => { }); break;
            case 8: Social.ReportScore(timeTaken, "LEADERBOARD_ID_LEVEL_8", (bool success) => { }); break;
            case 9: Social.ReportScore(timeTaken, "LEADERBOARD_ID_LEVEL_9", (bool success) => { }); break;
            case 10: Social.ReportScore(timeTaken, "LEADERBOARD_ID_LEVEL_10", (bool success) => { }); break;
            case 11: Social.ReportScore(timeTaken, "LEADERBOARD_ID_LEVEL_11", (bool success) => { }); break;
            case 12: Social.ReportScore(timeTaken, "LEADERBOARD_ID_LEVEL_12", (bool success) => { }); break;
            case 13: Social.ReportScore(timeTaken, "LEADERBOARD_ID_LEVEL_13", (bool success) => { }); break;
            case 14: Social.ReportScore(timeTaken, "LEADERBOARD_ID_LEVEL_14", (bool success) => { }); break;
            case 15: Social.ReportScore(timeTaken, "LEADERBOARD_ID_LEVEL_15", (bool success) => { }); break;
            case 16: Social.ReportScore(timeTaken, "LEADERBOARD_ID_LEVEL_16", (bool success) => { }); break;
            case 17: Social.ReportScore(timeTaken, "LEADERBOARD_ID_LEVEL_17", (bool success) => { }); break;
            case 18: Social.ReportScore(timeTaken, "LEADERBOARD_ID_LEVEL_18", (bool success) => { }); break;
            case 19: Social.ReportScore(timeTaken, "LEADERBOARD_ID_LEVEL_19", (bool success) => { }); break;
            case 20: Social.ReportScore(timeTaken, "LEADERBOARD_ID_LEVEL_20", (bool success) => { }); break;
            case 21: Social.ReportScore(timeTaken, "LEADERBOARD_ID_LEVEL_21", (bool success) => { }); break;
            case 22: Social.ReportScore(timeTaken, "LEADERBOARD_ID_LEVEL_22", (bool success) => { }); break;
            case 23: Social.ReportScore(timeTaken, "LEADERBOARD_ID_LEVEL_23", (bool success) => { }); break;
            case 24: Social.ReportScore(timeTaken, "LEADERBOARD_ID_LEVEL_24", (bool success) => { }); break;
            case 25: Social.ReportScore(timeTaken, "LEADERBOARD_ID_LEVEL_25", (bool success) => { }); break;
            case 26: Social.ReportScore(timeTaken, "LEADERBOARD_ID_LEVEL_26", (bool success) => { }); break;
            case 27: Social.ReportScore(timeTaken, "LEADERBOARD_ID_LEVEL_27", (bool success) => { }); break;
            case 28: Social.ReportScore(timeTaken, "LEADERBOARD_ID_LEVEL_28", (bool success) => { }); break;
            case 29: Social.ReportScore(timeTaken, "LEADERBOARD_ID_LEVEL_29", (bool success) => { }); break;
            case 900: Social.ReportScore(timeTaken, "LEADERBOARD_ID_LEVEL_900", (bool success) => { }); break;
            case 901: Social.ReportScore(timeTaken, "LEADERBOARD_ID_LEVEL_901", (bool success) => { }); break;
            case 902: Social.ReportScore(timeTaken, "LEADERBOARD_ID_LEVEL_902", (bool success) => { }); break;
            case 903: Social.ReportScore(timeTaken, "LEADERBOARD_ID_LEVEL_903", (bool success) => { }); break;
            case 904: Social.ReportScore(timeTaken, "LEADERBOARD_ID_LEVEL_904", (bool success) => { }); break;
            case 905: Social.ReportScore(timeTaken, "LEADERBOARD_ID_LEVEL_905", (bool success) => { }); break;
        }
    }
}
