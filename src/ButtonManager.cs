/*
 * Turns on-screen input into game actions and scene changes. Input code sets isMovementDown and
 * playerMoveKey, directly or through OnPlayerMoveDown. Update then moves the player on every frame
 * that the flag stays set and the player is free, counting each move, while SwitchCam turns the
 * level view. Behaviour branches on the static mode flags in GameManager (tutorial, endurance,
 * time trial), which the Load methods set just before loading a scene, so the managers in that
 * scene see the right mode. Menu handlers gate entry on values in GameManager.playerData.
 */
using UnityEngine;

public class ButtonManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the latest instance; ControlsManager reaches the movement state through it.
    /// </summary>
    public static ButtonManager instance;

    /// <summary>
    /// Held state of a movement input; it stays true until a release clears it, and Update acts on
    /// it every frame.
    /// </summary>
    [HideInInspector] public bool isMovementDown;
    /// <summary>
    /// Direction index 0 to 3 of the last press; ControlsManager also reads it to know which button
    /// to raise again on release.
    /// </summary>
    [HideInInspector] public int playerMoveKey;

    private void Awake()
    {
        instance = this;
    }

    private void Update()
    {
        // Holding a direction repeats moves: each frame where the player is stationary and no
        // rotation is running starts the next step, so a held press walks continuously.
        if(isMovementDown)
        {
            if(!GameManager.endurance)
            {
                // The tutorial reads rotation state from TutorialManager instead of LevelManager,
                // so the check follows whichever manager the mode uses.
                if(PlayerBehaviour.instance.isStationary && !((GameManager.tutorial) ? TutorialManager.instance.isRotating : LevelManager.instance.isRotating))
                {
                    PlayerBehaviour.instance.MovePlayerPos(playerMoveKey);
                    // The counter rises once per move, and its running total, not an increment, is
                    // passed as the step count for both walking achievements.
                    GameManager.playerData.yxabhw++;
                    GooglePlayGames.PlayGamesPlatform.Instance.SetStepsAtLeast("ACHIEVEMENT_ID_WALKER", GameManager.playerData.yxabhw, success => { });
                    GooglePlayGames.PlayGamesPlatform.Instance.SetStepsAtLeast("ACHIEVEMENT_ID_MARATHON_WALKER", GameManager.playerData.yxabhw, success => { });
                }
            }
            else
            {
                if(PlayerBehaviour.instance.isStationary && !EnduranceLevelManager.instance.isRotating)
                {
                    PlayerBehaviour.instance.MovePlayerPos(playerMoveKey);
                    EnduranceLevelManager.instance.IncrementMove();
                    // Endurance moves also feed the endurance move count but report no achievement
                    // steps here.
                    GameManager.playerData.yxabhw++;

                    // On hard each move costs two seconds of the endurance clock, so 60 s left
                    // becomes 58 s after one step.
                    if(EnduranceLevelManager._difficulty == (int)EnduranceLevelManager.Difficulty.hard)
                    {
                        EnduranceLevelManager.timeRemaining -= 2;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only keys 0 to 3 are copied; any other key keeps the previous playerMoveKey but still sets
    /// the held flag. Outside a game the call does nothing.
    /// </summary>
    public void OnPlayerMoveDown(int _key)
    {
        if(GameManager.isInGame)
        {
            switch(_key)
            {
                case 0:
                    playerMoveKey = 0;
                    break;
                case 1:
                    playerMoveKey = 1;
                    break;
                case 2:
                    playerMoveKey = 2;
                    break;
                case 3:
                    playerMoveKey = 3;
                    break;
            }

            isMovementDown = true;
        }
    }

    /// <summary>
    /// Clears only the held flag so Update stops stepping; the last key is kept.
    /// </summary>
    public void OnPlayerMoveUp()
    {
        isMovementDown = false;
    }

    /// <summary>
    /// dir true turns by +1 and false by -1, each flipped when InvertCam is on. Nothing happens
    /// while a turn runs or the player is not stationary, and a level that forbids rotation shows
    /// the no-rotate notice instead.
    /// </summary>
    public void SwitchCam(bool dir)
    {
        if(GameManager.isInGame)
        {
            if(!GameManager.endurance)
            {
                if(!LevelManager.instance.isRotating && PlayerBehaviour.instance.isStationary)
                {
                    if(LevelManager.instance.ableToRotate)
                    {
                        if(dir)
                        {
                            LevelManager.instance.ChangeAngle(PlayerPrefsManager.InvertCam ? -1 : 1);
                        }
                        else
                        {
                            LevelManager.instance.ChangeAngle(PlayerPrefsManager.InvertCam ? 1 : -1);
                        }
                    }
                    else
                    {
                        ShowInfotext.ShowNoRotateInfotext();
                    }
                }
            }
            else
            {
                if(!EnduranceLevelManager.instance.isRotating && PlayerBehaviour.instance.isStationary)
                {
                    if(EnduranceLevelManager.instance.ableToRotate)
                    {
                        if(dir)
                        {
                            EnduranceLevelManager.instance.ChangeAngle(PlayerPrefsManager.InvertCam ? -1 : 1);
                        }
                        else
                        {
                            EnduranceLevelManager.instance.ChangeAngle(PlayerPrefsManager.InvertCam ? 1 : -1);
                        }

                        // Outside easy, a camera turn counts as a move in endurance.
                        if(EnduranceLevelManager._difficulty != (int)EnduranceLevelManager.Difficulty.easy)
                        {
                            EnduranceLevelManager.instance.IncrementMove();
                        }
                    }
                    else
                    {
                        ShowInfotext.ShowNoRotateInfotext();
                    }
                }
            }
        }
    }

    /// <summary>
    /// The tutorial also marks the game as running, which OnPlayerMoveDown and SwitchCam require.
    /// </summary>
    public void LoadTutorial()
    {
        GameManager.tutorial = true;
        GameManager.endurance = false;
        GameManager.timeTrial = false;
        GameManager.isInGame = true;
        UnityEngine.SceneManagement.SceneManager.LoadScene("Tutorial");
    }

    /// <summary>
    /// Opens only levels that have an entry in dhthd. The level data is found by id and handed to
    /// LevelManager through its static field before the scene loads; First throws if no level has
    /// that id.
    /// </summary>
    public void LoadLevel(int i)
    {
        if(GameManager.playerData.dhthd.ContainsKey(i))
        {
            GameManager.endurance = false;
            GameManager.timeTrial = false;
            GameManager.tutorial = false;
            LevelManager._levelDataToLoad = System.Linq.Enumerable.First(GameManager._levelData, data => data.levelId == i);
            UnityEngine.SceneManagement.SceneManager.LoadScene("Level");
        }
        else
        {
            MenuManager.instance.ShowClassicNotice();
        }
    }

    public void LoadEnduranceMode(int i)
    {
        GameManager.endurance = true;
        GameManager.timeTrial = false;
        GameManager.tutorial = false;
        GameManager.isInGame = true;
        EnduranceLevelManager._difficulty = i;
        // Endurance always begins at the level with id 1, and the difficulty is stored statically
        // for EnduranceLevelManager to read when the scene starts.
        EnduranceLevelManager._levelDataToLoad = System.Linq.Enumerable.First(GameManager._levelData, data => data.levelId == 1);
        UnityEngine.SceneManagement.SceneManager.LoadScene("Endurance");
    }

    public void LoadTimeTrial(int i)
    {
        // Unrecorded ids of 900 and above get their own notice.
        if(!GameManager.playerData.dhthd.ContainsKey(i))
        {
            if(i >= 900)
            {
                MenuManager.instance.ShowTimeSpecialNotice();
            }
            else
            {
                MenuManager.instance.ShowTimeTrialNotice();
            }
        }
        else
        {
            // A recorded entry is not enough: it must equal PlayerData.dablbh.jxcwh, otherwise the
            // same notice as for an unrecorded id is shown.
            if(GameManager.playerData.dhthd[i] == PlayerData.dablbh.jxcwh)
            {
                GameManager.tutorial = false;
                GameManager.endurance = false;
                GameManager.timeTrial = true;
                LevelManager._levelDataToLoad = System.Linq.Enumerable.First(GameManager._levelData, data => data.levelId == i);
                UnityEngine.SceneManagement.SceneManager.LoadScene("Level");
            }
            else
            {
                MenuManager.instance.ShowTimeTrialNotice();
            }
        }
    }

    /// <summary>
    /// Each side menu swaps its content in and plays the split animation only while just one menu
    /// is shown.
    /// </summary>
    public void LoadClassicMenu()
    {
        MenuManager.SwitchSideContent("classic");
        if(!MenuManager.instance.hasTwoMenus)
        {
            MenuManager.StartSplitMenuAnim();
        }
    }

    public void LoadEnduranceMenu()
    {
        // The endurance menu opens only when the hyimcxih flag is set.
        if(GameManager.playerData.hyimcxih)
        {
            MenuManager.SwitchSideContent("endurance");
            if(!MenuManager.instance.hasTwoMenus)
            {
                MenuManager.StartSplitMenuAnim();
            }
        }
        else
        {
            MenuManager.instance.ShowEnduranceNotice();
        }
    }

    public void LoadTimeTrialsMenu()
    {
        // Time trials open only once level 1 has an entry equal to jxcwh; both failing cases show
        // the same notice.
        if(!GameManager.playerData.dhthd.ContainsKey(1))
        {
            MenuManager.instance.ShowTimeFirstNotice();
        }
        else
        {
            if(GameManager.playerData.dhthd[1] == PlayerData.dablbh.jxcwh)
            {
                MenuManager.SwitchSideContent("timeTrial");
                if(!MenuManager.instance.hasTwoMenus)
                {
                    MenuManager.StartSplitMenuAnim();
                }
            }
            else
            {
                MenuManager.instance.ShowTimeFirstNotice();
            }
        }
    }

    public void LoadSettingsMenu()
    {
        MenuManager.SwitchSideContent("settings");
        if(!MenuManager.instance.hasTwoMenus)
        {
            MenuManager.StartSplitMenuAnim();
        }
    }

    public void LoadHiScoresMenu()
    {
        // Without an authenticated Social user, the button starts a login instead of opening the
        // UI, so a second press is needed after signing in.
        if(UnityEngine.Social.localUser.authenticated)
        {
            UnityEngine.Social.ShowLeaderboardUI();
        }
        else
        {
            SocialManager.Login();
        }
    }

    public void LoadAchievements()
    {
        if(UnityEngine.Social.localUser.authenticated)
        {
            UnityEngine.Social.ShowAchievementsUI();
        }
        else
        {
            SocialManager.Login();
        }
    }

    public void LoadCreditsMenu()
    {
        MenuManager.SwitchSideContent("credits");
        if(!MenuManager.instance.hasTwoMenus)
        {
            MenuManager.StartSplitMenuAnim();
        }
    }

    /// <summary>
    /// Clears all four mode flags so the menu scene starts with no mode active.
    /// </summary>
    public void LoadMainMenu()
    {
        GameManager.isInGame = false;
        GameManager.endurance = false;
        GameManager.tutorial = false;
        GameManager.timeTrial = false;
        UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenu");
    }
}
